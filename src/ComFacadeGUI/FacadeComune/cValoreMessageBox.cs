using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// valore trasmettibile,utilizzato per le personalizzazioni
    /// </summary>
    [Serializable()]
    public class ValoreMessageBox
    {
        #region Attributi 
        /// <summary>
        /// valore id
        /// </summary>
        private string mID;


        /// <summary>
        /// indirizzo 
        /// </summary>
        private string mIndirizzo;

        /// <summary>
        /// valore della porta
        /// </summary>
        private string mPorta;

        /// <summary>
        /// Indicare quali pagine visualizzare nellla message box
        /// </summary>
        private EnumTabControllo mTabVisibili;

        /// <summary>
        /// Indica se la message box lancia solo in lettura
        /// </summary>
        private bool mSolaLettura;

        /// <summary>
        /// Dice se ci si è connessi tramite il configuratore
        /// </summary>
        private bool mIsConfiguratore;

        #endregion

        #region Costruttori

        /// <summary>
        /// Costruttore
        /// </summary>
        public ValoreMessageBox(string id, string indirizzo, string porta)
            : this(id, indirizzo, porta, false, EnumTabControllo.Default, false)
        {
        }

        /// <summary>
        /// Costruttore Solo In Lettura
        /// </summary>
        public ValoreMessageBox(string id, string indirizzo, string porta, bool solaLettura)
            : this(id, indirizzo, porta, solaLettura, EnumTabControllo.Default, false)
        {
        }

        /// <summary>
        /// Costruttore con indicazione schede da visualizzare
        /// </summary>
        public ValoreMessageBox(string id, string indirizzo, string porta, EnumTabControllo tabVisibili)
            : this(id, indirizzo, porta, false, tabVisibili, false)
        {
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        public ValoreMessageBox(string id, string indirizzo, string porta, bool solaLettura, EnumTabControllo tabVisibili, bool isConfiguratore)
        {
            // The shorter constructors pass Default tabs (all three), not read-only and not
            // configurator, unless they override one of these.
            mID = id;
            mIndirizzo = indirizzo;
            mPorta = porta;
            mTabVisibili = tabVisibili;
            mSolaLettura = solaLettura;
            mIsConfiguratore = isConfiguratore;
        }

        #endregion

        #region EnumTabControllo
        /// <summary>
        /// This is a Flags enum, so values combine with '|'. Default is 1 + 2 + 4 = 7, meaning all
        /// three tabs. Test a single tab with '&amp;' rather than '==', because Default is itself a
        /// combination.
        /// </summary>
        [Flags()]
        public enum EnumTabControllo
        {
            Default = Funzioni + Amministrazione + Configurazione,
            Funzioni = 1,
            Amministrazione = 2,
            Configurazione = 4
        }
        #endregion

        /// <summary>
        /// id del valore
        /// </summary>
        public string ID
        {
            get { return mID; }
        }

        /// <summary>
        /// Indirizzo
        /// </summary>
        public string Indirizzo
        {
            // The address and port are kept as plain strings. No format or range is checked here.
            get { return mIndirizzo; } 
        }

        /// <summary>
        /// porta
        /// </summary>
        public string Porta
        {
            get { return mPorta; }
        }

        /// <summary>
        /// Dice se la message box lancia solo in lettura
        /// </summary>
        public bool SolaLettura
        {
            get { return mSolaLettura; }
        }

        /// <summary>
        /// Quali pagine nella message box vengono visualizzate
        /// </summary>
        public EnumTabControllo TabVisibili
        {
            get { return mTabVisibili; }
        }

        /// <summary>
        /// Dice se ci si è connessi tramite il configuratore
        /// </summary>
        public bool IsConfiguratore
        {
            get { return mIsConfiguratore; }
        }

    }
}
