using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Questa classe contiene i valori di input per la chiamata da Windows ad un eseguibile
    /// dbMexalDesk
    /// </summary>
    [Serializable()]
    public class ValoreMexalDesk
    {

        /// <summary>
        /// Percorso dell'eseguibile di dbMexalDesk
        /// </summary>
        private string mPathMexalDesk;

        /// <summary>
        /// I comandi che si vogliono eseguire
        /// </summary>  
        private string mComandi;

        /// <summary>
        /// Crea l'oggetto che contiene tutti i parametri di input per dbMexalDesk
        /// </summary>
        /// <param name="pathMexalDesk">Il percorso di localizzazione dell'eseguibile dbMexalDesk</param>
        /// <param name="comandi">I comandi da eseguire</param>
        public ValoreMexalDesk(string pathMexalDesk, string comandi)
        {
            // Both values are stored exactly as given, with no checks, so null or empty text is
            // accepted.
            this.mPathMexalDesk = pathMexalDesk;
            this.mComandi = comandi;
        }

        /// <summary>
        /// string
        /// </summary>
        public string PathMexalDesk
        {
            get { return this.mPathMexalDesk; }
            // Both properties can be set, so an instance can be changed after construction.
            set { this.mPathMexalDesk = value; }
        }

        /// <summary>
        /// string
        /// </summary>
        public string Comandi
        {
            get { return this.mComandi; }
            set { this.mComandi = value; }
        }
    }
}
