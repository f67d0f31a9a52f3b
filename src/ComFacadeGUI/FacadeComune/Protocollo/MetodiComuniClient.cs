using System;
using System.Collections.Generic;

namespace ComFacadeGUI.FacadeComune.Protocollo
{
    /// <summary>
    /// Oggetto Client che viene serializzato nelle richieste
    /// </summary>
    [Serializable]
    public class ComClient
    {
        // Imposta se la chiusura del client avvia lunagent
        private bool pChiusura;
        // Project.lunagent da avviare
        private string pAvviaLUAgent;
        // Flag per aprire la tastiera touch
        private bool mApriTastieraTouch;
        // Titolo del LayOut Collegato
        private string pTitolo;
        // Elementi nell'interfaccia del solo collegato
        private ElementiInterfaccia mElementiInterfaccia;
        // Nominativo dell'utente per il pub
        private string mTMPNominativoUtente;
        // Restituisce o imposta le informazioni di sicurezza del client
        private InfoSicurezza mInfoSicurezza;
        // Stato del client
        private StatoClient mStatoClient;
        // Vero sse la richiesta è per il Passepartout Utenti.
        private bool mIsPUB;
        // Id installazione del Client
        private string mIDInstallazione;
        // Tipo del prodotto (1 = Custom, 0 = Retail)
        private int mTipoProdotto;
        // Il nome della pagina o il tag del PUB da aprire
        private string mApriFinestraPUB;
        // File da aprire nel client
        private string mApriFile;
        // Indica se il client è in modalità comodato
        private bool mIsComodato;
        /// <summary>
        /// Text shown at startup; empty means no popup.
        /// </summary>
        private string mMessaggioPopup;
        private bool mPopupModale;
        /// <summary>
        /// NonSet until a language is assigned.
        /// </summary>
        private frwsys.Lingua mLinguaUtente;
        /// <summary>
        /// The only reference member that starts out null; readers must allow for it.
        /// </summary>
        private SoddisfazioneUtente mSoddisfazioneUtente;
        /// <summary>
        /// A non-generic list. Its elements must themselves be serializable for ComClient to be
        /// sent.
        /// </summary>
        private System.Collections.IList mDispositiviServer;

        /// <summary>
        /// Costruttore
        /// </summary>
        public ComClient()
        {
            // Every member gets a default so a freshly built client serializes with known values.
            // Strings start as empty text, not null.
            mApriTastieraTouch = false;
            pChiusura = false;
            pAvviaLUAgent = "";
            pTitolo = "";
            mElementiInterfaccia = new ElementiInterfaccia();
            // Security information starts from GetDefault until the server assigns its own.
            mInfoSicurezza = InfoSicurezza.GetDefault();
            mStatoClient = StatoClient.Attivo;
            mTMPNominativoUtente = "";
            mIsPUB = false;
            mIDInstallazione = "";
            // 0 means Retail according to the field comment, so Retail is the default.
            mTipoProdotto = 0;
            mApriFinestraPUB = "";
            mApriFile = "";
            mIsComodato = false;
            mMessaggioPopup = string.Empty;
            mPopupModale = false;
            mLinguaUtente = frwsys.Lingua.NonSet;
            mSoddisfazioneUtente = null;
            // An empty ArrayList, so callers can add devices without a null check.
            mDispositiviServer = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Lista dei dispositivi collegati al Server
        /// </summary>
        public System.Collections.IList DispositiviServer
        {
            get { return mDispositiviServer; }
            // The setter accepts any list, including null, replacing the empty default.
            set { mDispositiviServer = value; }
        }

        /// <summary>
        /// Contiene la soddisfazione utente
        /// </summary>
        public SoddisfazioneUtente SoddisfazioneUtente
        {
            get { return mSoddisfazioneUtente; }
            set { mSoddisfazioneUtente = value; }
        }

        /// <summary>
        /// Lingua dell'utente
        /// </summary>
        public frwsys.Lingua LinguaUtente
        {
            get { return mLinguaUtente; }
            set { mLinguaUtente = value; }
        }

        /// <summary>
        /// Nominativo dell'utente per il PUB
        /// </summary>
        public string TMPNominativoUtente
        {
            get { return mTMPNominativoUtente; }
            set { mTMPNominativoUtente = value; }
        }

        /// <summary>
        /// Il nome della pagina da aprire nel PUB (eventualmente piu' uno spazio seguito dalla ditta) o il tag del PUB da aprire
        /// Per dentro ad una valorizzazione.brw, se non contiene spazi, utilizza interfaccia di default, altrimenti il primo elemento viene considerato il nome della pagina (e va aggiunto il .wrs) e il secondo elemento la ditta (che andra' in testata)
        /// </summary>
        public string ApriFinestraPUB
        {
            get { return mApriFinestraPUB; }
            set { mApriFinestraPUB = value; }
        }

        /// <summary>
        /// [Evoluzione] file .brw da aprire
        /// </summary>
        public string ApriFile
        {
            get { return mApriFile; }
            set { mApriFile = value; }
        }

        /// <summary>
        /// Restituisce il valore che indica a quale tipo di applicazione il client vuole accedere (true Passepartout,false TeamBox/FrameworkClient)
        /// </summary>
        public bool IsPUB
        {
            get { return mIsPUB; }
            set { mIsPUB = value; }
        }

        /// <summary>
        /// Id installazione del Client
        /// </summary>
        public string IDInstallazione
        {
            get { return mIDInstallazione; }
            set { mIDInstallazione = value; }
        }

        /// <summary>
        /// Tipo prodotto
        /// </summary>
        public int TipoProdotto
        {
            // Only 0 and 1 are described; other values are not checked here.
            get { return mTipoProdotto; }
            set { mTipoProdotto = value; }
        }

        /// <summary>
        /// Stato del client
        /// </summary>
        public StatoClient Stato
        {
            get { return mStatoClient; }
            set { mStatoClient = value; }
        }

        /// <summary>
        /// Restituisce o imposta le informazioni di sicurezza del client
        /// </summary>
        public InfoSicurezza InfoSicurezza
        {
            get { return mInfoSicurezza; }
            set { mInfoSicurezza = value; }
        }

        /// <summary>
        /// Imposta se la chiusura del client avvia lunagent
        /// </summary>
        public bool Chiusura
        {
            get { return pChiusura; }
            set { pChiusura = value; }
        }

        /// <summary>
        /// Project.lunagent da avviare
        /// </summary>
        public string AvviaLUAgent
        {
            get { return pAvviaLUAgent; }
            set { pAvviaLUAgent = value; }
        }

        /// <summary>
        /// Flag per aprire la tastiera touch
        /// </summary>
        public bool ApriTastieraTouch
        {
            get { return mApriTastieraTouch; }
            set { mApriTastieraTouch = value; }
        }

        /// <summary>
        /// Indica se il client è in modalità comodato
        /// </summary>
        public bool IsComodato
        {
            get { return mIsComodato; }
            set { mIsComodato = value; }
        }

        /// <summary>
        /// Titolo del LayOut Collegato
        /// </summary>
        public string Titolo
        {
            get { return pTitolo; }
            set { pTitolo = value; }
        }

        /// <summary>
        /// Elementi nell'interfaccia del solo collegato
        /// </summary>
        public ElementiInterfaccia ElementiInterfaccia
        {
            get { return mElementiInterfaccia; }
            set { mElementiInterfaccia = value; }
        }
        /// <summary>
        /// Messaggi da visualizzare all'avvio
        /// </summary>
        public string MessaggioPopup
        {
            get { return mMessaggioPopup; }
            set { mMessaggioPopup = value; }
        }

        /// <summary>
        /// Indica se il PopupMessaggiEcLock viene visualizzato come modale
        /// </summary>
        public bool PopupModale
        {
            get { return mPopupModale; }
            set { mPopupModale = value; }
        }
    }

    /// <summary>
    /// Oggetto contenitore
    /// </summary>
    [Serializable]
    public class ComContenitore : Oggetto
    {
        #region Costruttori

        /// <summary>
        /// Costruttore senza parametri
        /// </summary>
        public ComContenitore() : base() { }

        #endregion

        /// <summary>
        /// A container never accepts elements through this path; every call throws.
        /// </summary>
        public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
        {
            throw new frwsys.ErroreInternoFramework("Non supportato");
        }
    }

}
