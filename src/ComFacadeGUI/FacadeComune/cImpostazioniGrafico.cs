using System;
using System.Collections;

namespace ComFacadeGUI.FacadeComune 
{
    using frwsys;

    /// <summary>
    /// Raccolta dei parametri necessari e sufficienti per disegnare un grafico
    /// ad es. lato client dopo aver inviato i dati con le interrogazioni alle facade
    /// </summary>
    /// <remarks>
    /// Da passare con i dati delle interrogazioni
    /// </remarks>
    [Serializable()]
    public class ImpostazioniGrafico
    {
        /// <summary>
        /// Modo in cui disegnare il grafico, ad es. "barre", ...
        /// </summary>
        string mLayout;

        /// <summary>
        /// Colonna da cui prendere le etichette x sotto il grafico
        /// </summary>
        string mColonnaX;

        /// <summary>
        /// Colonna da cui prendere i valori del grafico
        /// </summary>
        string mColonnaY;

        /// <summary>
        /// Colonna da cui prendere i valori del grafico (3 dati)
        /// </summary>
        string mColonnaY1;

        /// <summary>
        /// Colonna da cui prendere i valori del grafico (3 dati)
        /// </summary>
        string mColonnaY2;

        /// <summary>
        /// Third extra value column. It is an empty string unless set through the eight-argument
        /// constructor.
        /// </summary>
        string mColonnaY3;

        /// <summary>
        /// Colonna da cui prendere la chiave per avere la serie
        /// </summary>
        string mColonnaSerie;

        /// <summary>
        /// Lista di valori di chiave utile per calcolare la
        /// somma dei valori di Y
        /// </summary>
        System.Collections.ArrayList mValoriSerie;

        /// <summary>
        /// per far capire se l'origine dell'asse YZ è lo 0 o il minimo
        /// </summary>
        private bool mOrigineAutomatica;

        /// <summary>
        /// Ricrea le impostazioni a partire dal loro binario
        /// </summary>
        public static ImpostazioniGrafico CreaDaStream(byte[] stream)
        {
            // The bytes are expected to come from GetStream. The cast throws InvalidCastException
            // if they hold an object of another type.
            return (ImpostazioniGrafico)Utility.DeserializzaOggetto(stream);
        }

        /// <summary>
        /// Restituisce le impostazioni in binario risultanti dall'istanza corrente
        /// </summary>
        public byte[] GetStream()
        {
            // Produces the bytes that CreaDaStream turns back into an instance.
            return Utility.SerializzaOggetto(this);
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        public ImpostazioniGrafico(string layout, string colonnaX, string colonnaY, string colonnaSerie)
        {

            // Extra Y columns default to an empty string, not null, and ValoriSerie is null. In
            // every constructor OrigineAutomatica stays false until its setter is called.
            this.mLayout = layout;
            this.mColonnaX = colonnaX;
            this.mColonnaY = colonnaY;
            this.mColonnaY1 = string.Empty;
            this.mColonnaY2 = string.Empty;
            this.mColonnaY3 = string.Empty;
            this.mColonnaSerie = colonnaSerie;
            this.mValoriSerie = null;
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        public ImpostazioniGrafico(string layout, string colonnaX, string colonnaY, string colonnaSerie, System.Collections.ArrayList valoriSerie)
        {
            // The list is stored by reference, so later changes the caller makes to it show up in
            // these settings.
            this.mLayout = layout;
            this.mColonnaX = colonnaX;
            this.mColonnaY = colonnaY;
            this.mColonnaY1 = string.Empty;
            this.mColonnaY2 = string.Empty;
            this.mColonnaY3 = string.Empty;
            this.mColonnaSerie = colonnaSerie;
            this.mValoriSerie = valoriSerie;
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        public ImpostazioniGrafico(string layout, string colonnaX, string colonnaY, string colonnaY1, string colonnaY2, string colonnaY3, string colonnaSerie, ArrayList valoriSerie)
        {
            // All three extra Y columns are taken from the caller as given, including null.
            this.mLayout = layout;
            this.mColonnaX = colonnaX;
            this.mColonnaY = colonnaY;
            this.mColonnaY1 = colonnaY1;
            this.mColonnaY2 = colonnaY2;
            this.mColonnaY3 = colonnaY3;
            this.mColonnaSerie = colonnaSerie;
            this.mValoriSerie = valoriSerie;
        }

        #region PROPRIETA'

        /// <summary>
        /// boolean che dice se l'origine dell'asse YZ è lo 0 o il minimo
        /// </summary>
        public bool OrigineAutomatica
        {
            get { return mOrigineAutomatica; }
            set { mOrigineAutomatica = value; }
        }

        /// <summary>
        /// Modo in cui disegnare il grafico, ad es. "barre", ...
        /// </summary>
        public string Layout
        {
            get { return mLayout; }
        }

        /// <summary>
        /// Campo da cui prendere le etichette x sotto il grafico
        /// </summary>
        public string ColonnaX
        {
            get { return mColonnaX; }
        }

        /// <summary>
        /// Campo da cui prendere i valori del grafico
        /// </summary>
        public string ColonnaY
        {
            get { return mColonnaY; }
        }

        /// <summary>
        /// Colonna da cui prendere i valori del grafico (3 dati)
        /// </summary>
        public string ColonnaY1
        {
            get { return mColonnaY1; }
        }

        /// <summary>
        /// Colonna da cui prendere i valori del grafico (3 dati)
        /// </summary>
        public string ColonnaY2
        {
            get { return mColonnaY2; }
        }

        /// <summary>
        /// Colonna da cui prendere i valori del grafico (3 dati)
        /// </summary>
        public string ColonnaY3
        {
            get { return mColonnaY3; }
        }
        /// <summary>
        /// Colonna da cui prendere la chiave per avere la serie
        /// </summary>
        public string ColonnaSerie
        {
            get { return mColonnaSerie; }
        }

        /// <summary>
        /// Lista di valori di chiave utile per calcolare la
        /// somma dei valori di Y
        /// </summary>
        public System.Collections.ArrayList ValoriSerie
        {
            // Returns the stored list itself, not a copy. It is null when the four-argument
            // constructor was used.
            get { return mValoriSerie; }
        }
        #endregion
    }
}
