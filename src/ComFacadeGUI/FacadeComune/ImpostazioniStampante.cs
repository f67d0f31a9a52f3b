/*
 * Holds the serializable configuration for one printer, for both ordinary and fiscal devices. The
 * constructors fix the printer kind and, for fiscal printers, the fiscal model plus one of three
 * channels: serial port parameters, a protocol XML string, or file-based output with a program
 * path. After construction, callers tune a large set of public read/write options covering receipt
 * layout, timeouts, Ethernet connection, email delivery, row sorting and error handling. The
 * nested ParametriSeriale struct stores serial settings as System.IO.Ports enum values. It is
 * built either from per-model presets or from this class's own Parita, BitDiStop and
 * ControlloDiFlusso enums, and the static Get... helpers convert the System.IO.Ports values back
 * into those enums. InfoReport is a separate small holder of report column names, ordering and a
 * detail flag.
 */
namespace ComFacadeGUI.FacadeComune
{
    using frwsys;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    /// <summary>
    /// Marked serializable, like the nested ParametriSeriale, so the whole settings object can be
    /// persisted and restored as a field graph. Any type stored in a field, such as the payment
    /// list items, must also be serializable for that to succeed.
    /// </summary>
    [Serializable]
    public class ImpostazioniStampante
    {
        public bool VirgolaImporti { get; set; }
        /// <summary>
        /// Holds the caller's array reference itself; the property hands back the same instance, so
        /// edits to its elements are seen by every holder of these settings.
        /// </summary>
        private char[] mCaratteriPulisciSchermo;
        /// <summary>
        /// Nullable so that "not configured" (null) stays distinct from an explicit delay of 0.
        /// </summary>
        private int? mDelayCarattereStampa;
        /// <summary>
        /// A struct, so when no constructor assigns it the field is the all-zero value: port name
        /// null and rates 0, which makes Seriale.IsNullo report true.
        /// </summary>
        private ParametriSeriale mParametriSeriale;
        private string mNomeStampante;
        /// <summary>
        /// Set to 1 by every constructor except the one taking numeroCopie, which stores the given
        /// value unchecked.
        /// </summary>
        private short mNumeroCopie;
        /// <summary>
        /// Assigned only by the two constructors that take an XML string; the XmlProtocollo
        /// property has no setter, so it stays null for all other constructors.
        /// </summary>
        private string mXmlProtocollo;
        /// <summary>
        /// Left at its zero value, WindowsDriver, by the constructors that don't pass a type; the
        /// fiscal constructors force Fiscale.
        /// </summary>
        private TipoStampante mTipoStampante;
        /// <summary>
        /// Zero value is TipoStampanteFiscale.Nessuna, which is what non-fiscal constructors leave
        /// here.
        /// </summary>
        private TipoStampanteFiscale mTipoStampanteFiscale;
        /// <summary>
        /// These three strings start empty rather than null, so readers can use them without a null
        /// check unless a setter later stores null.
        /// </summary>
        private string mFullPathOutputFiscale = string.Empty;
        private string mPathProgrammaDaAvviare = string.Empty;
        private string mRigheCortesiaStampanteFiscale = string.Empty;
        private bool mNascondiCampiVuotiInRigheCortesia = true;
        /// <summary>
        /// Retry count and wait for the file-based fiscal mode start at 3 and 1; the setters accept
        /// any int, including 0 or negatives.
        /// </summary>
        private int mFiscaleSuFileTentativi = 3;
        private int mFiscaleSuFileSecontiAttesa = 1;
        private FormatoDescrizioneRigaScontrino mFormatoRigaScontrino;
        private FormatoDescrizioneRigaScontrino mFormatoRigaAggiuntivaScontrino;
        private bool mIsStampaRigaAggiuntivaScontrino;
        private bool mIsRaggruppaPerReparti;
        private int mDitronPortaLogica;
        private bool mRaggruppaStampeSuFile;
        private int mNumeroColonne;
        private ModalitaOperativaStampaFatturaSuFiscale mModalitaStampaFatturaSuFiscale;
        private bool mIsStampaDettaglioPagamentiScontrino;
        private bool mIsSupportaEscPos;
        private bool mIsSovrascriviFileAlTimeout;
        /// <summary>
        /// Timeout defaults of 40, 30 and (below) 4 are only initial values; the setters overwrite
        /// them without range checks.
        /// </summary>
        private int mTimeoutInvioRigheXonXoff = 40;
        private int mTimeoutStampaGrafica = 30;
        private string mPathFileEsitoFiscaleSuFile = string.Empty;
        private ModalitaFileEsito mModalitaFileEsito;
        private int mTimeoutCheckFileEsito = 4;
        private bool mIsStampaStorniComeSconti;
        private bool mIsStampaComponenti;
        /// <summary>
        /// TipoConnessione has no member numbered 0, so until the setter runs this field holds 0,
        /// which matches neither Seriale (1) nor Ethernet (2).
        /// </summary>
        private TipoConnessione mTipoConnessione;
        /// <summary>
        /// Zero value of TipoProtocolloEth is TCP, so TCP is in effect until the setter is called.
        /// </summary>
        private TipoProtocolloEth mProtocolloEth;
        private string mIndirizzoIP;
        private int mPortaEth;
        private bool mTaglioCartaParziale;
        private bool mStorniPerRiga;
        private bool mResoArticoloComeSconto;
        /// <summary>
        /// Initialized explicitly because the enum has no member numbered 0; without this line the
        /// field would hold the unnamed value 0 instead of Lunga (1).
        /// </summary>
        private EnumModalitaChiusuraGiornalieraDitron mModalitaChiusuraGiornalieraDitron = EnumModalitaChiusuraGiornalieraDitron.Lunga;
        private bool mIsStampaDettaglioRiepilogativa;
        /// <summary>
        /// Null until a list is assigned; readers of ImpostazionePagamenti must handle null.
        /// </summary>
        private List<ImpostazionePagamento> mImpostazionePagamenti;
        private int mNumeroColonneDescrizioneVendita;
        private int mDelayAggiuntivoComandi;
        private bool mIsStampaPDF;
        private bool mInviaEmail;
        private string mEmailDestinatario;
        private string mEmailMittente;
        private string mEmailServerSMTP;
        private bool mEmailAbilitaSSL;
        /// <summary>
        /// Starts true, so the user and password fields below are not the default choice.
        /// </summary>
        private bool mEmailUsaCredenzialiPredefinite = true;
        private string mEmailCredenzialiUtente;
        private string mEmailCredenzialiPassword;
        private string mEmailOggetto;
        private string mEmailBody;
        private string mEmailNomeFileAllegato;
        private bool mInviaNumeroFattura;
        private TipoOrdinamentoRigheConto mTipoOrdinamentoRigheConto;
        private bool mIsOrdinamentoDiscendente;
        private GestioneErroriStampa mGestioneErrori;
        private bool mIsStampaCausaleSconto;

        /// <summary>
        /// Minimal constructor: only name and one copy; type stays WindowsDriver and Seriale stays
        /// the all-zero struct.
        /// </summary>
        public ImpostazioniStampante(string nomeStampante)
        {
            this.mNomeStampante = nomeStampante;
            this.mNumeroCopie = 1;
        }

        /// <summary>
        /// Same as the name-only constructor but lets the caller pick the printer type; fiscal
        /// model and serial data remain unset.
        /// </summary>
        public ImpostazioniStampante(string nomeStampante, TipoStampante tipo)
        {
            this.mNomeStampante = nomeStampante;
            this.mTipoStampante = tipo;
            this.mNumeroCopie = 1;
        }

        /// <summary>
        /// Unlike the other constructors, copies are taken from the argument, so 0 or a negative
        /// value is stored as given; type stays WindowsDriver.
        /// </summary>
        public ImpostazioniStampante(string nomeStampante, short numeroCopie)
        {
            this.mNomeStampante = nomeStampante;
            this.mNumeroCopie = numeroCopie;
        }

        /// <summary>
        /// Fiscal printer reached over a serial port; the caller supplies a ParametriSeriale,
        /// typically built with one of the struct's constructors.
        /// </summary>
        public ImpostazioniStampante(string nomeStampante, TipoStampanteFiscale tipo, ParametriSeriale seriale)
        {
            this.mNomeStampante = nomeStampante;
            this.mNumeroCopie = 1;
            this.mTipoStampante = TipoStampante.Fiscale;
            this.mTipoStampanteFiscale = tipo;
            this.mParametriSeriale = seriale;
        }

        /// <summary>
        /// Fiscal printer described by a protocol XML string instead of serial parameters; Seriale
        /// stays the all-zero struct, so IsNullo is true.
        /// </summary>
        public ImpostazioniStampante(string nomeStampante, TipoStampanteFiscale tipo, string xmlProtocollo)
        {
            this.mNomeStampante = nomeStampante;
            this.mNumeroCopie = 1;
            this.mTipoStampante = TipoStampante.Fiscale;
            this.mTipoStampanteFiscale = tipo;
            this.mXmlProtocollo = xmlProtocollo;
        }

        /// <summary>
        /// File-based fiscal mode: the model is fixed to FiscaleSuFile, and the output path,
        /// program path and protocol XML are taken from the arguments.
        /// </summary>
        public ImpostazioniStampante(string nomeStampante, string pathOutput, string pathProgramma, string xmlProtocollo)
        {
            this.mNomeStampante = nomeStampante;
            this.mNumeroCopie = 1;
            this.mTipoStampante = TipoStampante.Fiscale;
            this.mTipoStampanteFiscale = TipoStampanteFiscale.FiscaleSuFile;
            this.mFullPathOutputFiscale = pathOutput;
            this.mPathProgrammaDaAvviare = pathProgramma;
            this.mXmlProtocollo = xmlProtocollo;
        }

        /// <summary>
        /// Converts a System.IO.Ports Parity into this class's Parita, one member for each of the
        /// five known values; for example Parity.Odd gives Dispari.
        /// </summary>
        public static Parita GetParitaFromParity(Parity parity)
        {
            switch (parity)
            {
                case Parity.None:
                    return Parita.Nessuna;

                case Parity.Odd:
                    return Parita.Dispari;

                case Parity.Even:
                    return Parita.Pari;

                case Parity.Mark:
                    return Parita.Mark;

                case Parity.Space:
                    return Parita.Spazio;
            }
            // Reached only for a Parity value outside the five named cases, which then reads as no
            // parity.
            return Parita.Nessuna;
        }

        /// <summary>
        /// Converts StopBits into BitDiStop one to one; ParametriSeriale's second constructor
        /// performs the reverse mapping.
        /// </summary>
        public static BitDiStop GetBitDiStopFromStopBits(StopBits stopBits)
        {
            switch (stopBits)
            {
                case StopBits.None:
                    return BitDiStop.Nessuna;

                case StopBits.One:
                    return BitDiStop.Uno;

                case StopBits.Two:
                    return BitDiStop.Due;

                case StopBits.OnePointFive:
                    return BitDiStop.UnoPuntoCinque;
            }
            // Fallback for any StopBits value not named above.
            return BitDiStop.Nessuna;
        }

        /// <summary>
        /// Converts Handshake into ControlloDiFlusso. Both RTS variants become Hardware, so the
        /// combined RTS+XON/XOFF mode is not preserved: passing Hardware back into ParametriSeriale
        /// yields plain RequestToSend.
        /// </summary>
        public static ControlloDiFlusso GetControlloDiFlussoFromHandshake(Handshake handshake)
        {
            switch (handshake)
            {
                case Handshake.None:
                    return ControlloDiFlusso.Nessuno;

                case Handshake.XOnXOff:
                    return ControlloDiFlusso.XonXoff;

                case Handshake.RequestToSend:
                case Handshake.RequestToSendXOnXOff:
                    return ControlloDiFlusso.Hardware;
            }
            // Fallback for any unnamed Handshake value.
            return ControlloDiFlusso.Nessuno;
        }

        /// <summary>
        /// Getter and setter pass the array reference through without copying; null is allowed and
        /// is the initial value.
        /// </summary>
        public char[] CaratteriPulisciSchermo
        {
            get
            {
                return this.mCaratteriPulisciSchermo;
            }
            set
            {
                this.mCaratteriPulisciSchermo = value;
            }
        }

        public int? DelayCarattereStampa
        {
            get
            {
                return this.mDelayCarattereStampa;
            }
            set
            {
                this.mDelayCarattereStampa = value;
            }
        }

        public string NomeStampante
        {
            get
            {
                return this.mNomeStampante;
            }
            set
            {
                this.mNomeStampante = value;
            }
        }

        /// <summary>
        /// No validation: any short, including 0 or negative, is stored.
        /// </summary>
        public short NumeroCopie
        {
            get
            {
                return this.mNumeroCopie;
            }
            set
            {
                this.mNumeroCopie = value;
            }
        }

        /// <summary>
        /// Setter is private, so only this class can change the printer type; the constructors
        /// write the field directly.
        /// </summary>
        public TipoStampante Tipo
        {
            get
            {
                return this.mTipoStampante;
            }
            private set
            {
                this.mTipoStampante = value;
            }
        }

        /// <summary>
        /// Read-only from outside like Tipo; the fiscal model is decided by which constructor was
        /// used.
        /// </summary>
        public TipoStampanteFiscale TipoFiscale
        {
            get
            {
                return this.mTipoStampanteFiscale;
            }
            private set
            {
                this.mTipoStampanteFiscale = value;
            }
        }

        /// <summary>
        /// Returns a copy of the struct. Because ParametriSeriale exposes only getters, changing a
        /// serial setting means assigning a whole new struct here.
        /// </summary>
        public ParametriSeriale Seriale
        {
            get
            {
                return this.mParametriSeriale;
            }
            set
            {
                this.mParametriSeriale = value;
            }
        }

        /// <summary>
        /// No setter: the protocol XML can only come from a constructor.
        /// </summary>
        public string XmlProtocollo
        {
            get
            {
                return this.mXmlProtocollo;
            }
        }

        public string FullPathOutputFiscale
        {
            get
            {
                return this.mFullPathOutputFiscale;
            }
            set
            {
                this.mFullPathOutputFiscale = value;
            }
        }

        /// <summary>
        /// No setter: the program path is set only by the file-based constructor and is otherwise
        /// the empty string.
        /// </summary>
        public string PathProgrammaDaAvviare
        {
            get
            {
                return this.mPathProgrammaDaAvviare;
            }
        }

        public string RigheCortesiaStampanteFiscale
        {
            get
            {
                return this.mRigheCortesiaStampanteFiscale;
            }
            set
            {
                this.mRigheCortesiaStampanteFiscale = value;
            }
        }

        public bool NascondiCampiVuotiInRigheCortesia
        {
            get
            {
                return this.mNascondiCampiVuotiInRigheCortesia;
            }
            set
            {
                this.mNascondiCampiVuotiInRigheCortesia = value;
            }
        }

        public int FiscaleSuFileTentativi
        {
            get
            {
                return this.mFiscaleSuFileTentativi;
            }
            set
            {
                this.mFiscaleSuFileTentativi = value;
            }
        }

        /// <summary>
        /// Paired with FiscaleSuFileTentativi; the two values are plain stored numbers with no
        /// checks.
        /// </summary>
        public int FiscaleSuFileSecontiAttesa
        {
            get
            {
                return this.mFiscaleSuFileSecontiAttesa;
            }
            set
            {
                this.mFiscaleSuFileSecontiAttesa = value;
            }
        }

        public FormatoDescrizioneRigaScontrino FormatoRigaScontrino
        {
            get
            {
                return this.mFormatoRigaScontrino;
            }
            set
            {
                this.mFormatoRigaScontrino = value;
            }
        }

        public FormatoDescrizioneRigaScontrino FormatoRigaAggiuntivaScontrino
        {
            get
            {
                return this.mFormatoRigaAggiuntivaScontrino;
            }
            set
            {
                this.mFormatoRigaAggiuntivaScontrino = value;
            }
        }

        /// <summary>
        /// Flag that goes with FormatoRigaAggiuntivaScontrino above; the pair is stored
        /// independently, with no consistency check between them.
        /// </summary>
        public bool IsStampaRigaAggiuntivaScontrino
        {
            get
            {
                return this.mIsStampaRigaAggiuntivaScontrino;
            }
            set
            {
                this.mIsStampaRigaAggiuntivaScontrino = value;
            }
        }

        public bool IsRaggruppaPerReparti
        {
            get
            {
                return this.mIsRaggruppaPerReparti;
            }
            set
            {
                this.mIsRaggruppaPerReparti = value;
            }
        }

        /// <summary>
        /// Defaults to 0 and is stored unchecked.
        /// </summary>
        public int DitronPortaLogica
        {
            get
            {
                return this.mDitronPortaLogica;
            }
            set
            {
                this.mDitronPortaLogica = value;
            }
        }

        public bool RaggruppaStampeSuFile
        {
            get
            {
                return this.mRaggruppaStampeSuFile;
            }
            set
            {
                this.mRaggruppaStampeSuFile = value;
            }
        }

        public int NumeroColonne
        {
            get
            {
                return this.mNumeroColonne;
            }
            set
            {
                this.mNumeroColonne = value;
            }
        }

        public ModalitaOperativaStampaFatturaSuFiscale ModalitaStampaFatturaSuFiscale
        {
            get
            {
                return this.mModalitaStampaFatturaSuFiscale;
            }
            set
            {
                this.mModalitaStampaFatturaSuFiscale = value;
            }
        }

        public bool IsStampaDettaglioPagamentiScontrino
        {
            get
            {
                return this.mIsStampaDettaglioPagamentiScontrino;
            }
            set
            {
                this.mIsStampaDettaglioPagamentiScontrino = value;
            }
        }

        public bool IsSupportaEscPos
        {
            get
            {
                return this.mIsSupportaEscPos;
            }
            set
            {
                this.mIsSupportaEscPos = value;
            }
        }

        public bool IsSovrascriviFileAlTimeout
        {
            get
            {
                return this.mIsSovrascriviFileAlTimeout;
            }
            set
            {
                this.mIsSovrascriviFileAlTimeout = value;
            }
        }

        public int TimeoutInvioRigheXonXoff
        {
            get
            {
                return this.mTimeoutInvioRigheXonXoff;
            }
            set
            {
                this.mTimeoutInvioRigheXonXoff = value;
            }
        }

        public int TimeoutStampaGrafica
        {
            get
            {
                return this.mTimeoutStampaGrafica;
            }
            set
            {
                this.mTimeoutStampaGrafica = value;
            }
        }

        public string PathFileEsitoFiscaleSuFile
        {
            get
            {
                return this.mPathFileEsitoFiscaleSuFile;
            }
            set
            {
                this.mPathFileEsitoFiscaleSuFile = value;
            }
        }

        /// <summary>
        /// Default is ModalitaFileEsito.Nessuno, the enum's zero member.
        /// </summary>
        public ModalitaFileEsito ModalitaEsito
        {
            get
            {
                return this.mModalitaFileEsito;
            }
            set
            {
                this.mModalitaFileEsito = value;
            }
        }

        public int TimeoutCheckFileEsito
        {
            get
            {
                return this.mTimeoutCheckFileEsito;
            }
            set
            {
                this.mTimeoutCheckFileEsito = value;
            }
        }

        public bool IsStampaStorniComeSconti
        {
            get
            {
                return this.mIsStampaStorniComeSconti;
            }
            set
            {
                this.mIsStampaStorniComeSconti = value;
            }
        }

        public bool IsStampaComponenti
        {
            get
            {
                return this.mIsStampaComponenti;
            }
            set
            {
                this.mIsStampaComponenti = value;
            }
        }

        /// <summary>
        /// Reads 0 (no named member) until assigned; see the field comment.
        /// </summary>
        public TipoConnessione TipoConnessioneStampante
        {
            get
            {
                return this.mTipoConnessione;
            }
            set
            {
                this.mTipoConnessione = value;
            }
        }

        public TipoProtocolloEth ProtocolloEth
        {
            get
            {
                return this.mProtocolloEth;
            }
            set
            {
                this.mProtocolloEth = value;
            }
        }

        public string IndirizzoIP
        {
            get
            {
                return this.mIndirizzoIP;
            }
            set
            {
                this.mIndirizzoIP = value;
            }
        }

        public int PortaEth
        {
            get
            {
                return this.mPortaEth;
            }
            set
            {
                this.mPortaEth = value;
            }
        }

        public bool TaglioCartaParziale
        {
            get
            {
                return this.mTaglioCartaParziale;
            }
            set
            {
                this.mTaglioCartaParziale = value;
            }
        }

        public bool StorniPerRiga
        {
            get
            {
                return this.mStorniPerRiga;
            }
            set
            {
                this.mStorniPerRiga = value;
            }
        }

        public bool ResoArticoloComeSconto
        {
            get
            {
                return this.mResoArticoloComeSconto;
            }
            set
            {
                this.mResoArticoloComeSconto = value;
            }
        }

        /// <summary>
        /// Returns Lunga unless changed, thanks to the field initializer.
        /// </summary>
        public EnumModalitaChiusuraGiornalieraDitron ModalitaChiusuraGiornalieraDitron
        {
            get
            {
                return this.mModalitaChiusuraGiornalieraDitron;
            }
            set
            {
                this.mModalitaChiusuraGiornalieraDitron = value;
            }
        }

        public bool IsStampaDettaglioRiepilogativa
        {
            get
            {
                return this.mIsStampaDettaglioRiepilogativa;
            }
            set
            {
                this.mIsStampaDettaglioRiepilogativa = value;
            }
        }

        public int NumeroColonneDescrizioneVendita
        {
            get
            {
                return this.mNumeroColonneDescrizioneVendita;
            }
            set
            {
                this.mNumeroColonneDescrizioneVendita = value;
            }
        }

        public int DelayAggiuntivoComandi
        {
            get
            {
                return this.mDelayAggiuntivoComandi;
            }
            set
            {
                this.mDelayAggiuntivoComandi = value;
            }
        }

        /// <summary>
        /// The getter hands out the stored list itself, so adding or removing items changes these
        /// settings directly.
        /// </summary>
        public List<ImpostazionePagamento> ImpostazionePagamenti
        {
            get
            {
                return this.mImpostazionePagamenti;
            }
            set
            {
                this.mImpostazionePagamenti = value;
            }
        }

        public bool IsStampaPDF
        {
            get
            {
                return this.mIsStampaPDF;
            }
            set
            {
                this.mIsStampaPDF = value;
            }
        }

        public bool InviaEmail
        {
            get
            {
                return this.mInviaEmail;
            }
            set
            {
                this.mInviaEmail = value;
            }
        }

        public string EmailDestinatario
        {
            get
            {
                return this.mEmailDestinatario;
            }
            set
            {
                this.mEmailDestinatario = value;
            }
        }

        public string EmailMittente
        {
            get
            {
                return this.mEmailMittente;
            }
            set
            {
                this.mEmailMittente = value;
            }
        }

        public string EmailServerSMTP
        {
            get
            {
                return this.mEmailServerSMTP;
            }
            set
            {
                this.mEmailServerSMTP = value;
            }
        }

        public bool EmailAbilitaSSL
        {
            get
            {
                return this.mEmailAbilitaSSL;
            }
            set
            {
                this.mEmailAbilitaSSL = value;
            }
        }

        public bool EmailUsaCredenzialiPredefinite
        {
            get
            {
                return this.mEmailUsaCredenzialiPredefinite;
            }
            set
            {
                this.mEmailUsaCredenzialiPredefinite = value;
            }
        }

        public string EmailCredenzialiUtente
        {
            get
            {
                return this.mEmailCredenzialiUtente;
            }
            set
            {
                this.mEmailCredenzialiUtente = value;
            }
        }

        public string EmailCredenzialiPassword
        {
            get
            {
                return this.mEmailCredenzialiPassword;
            }
            set
            {
                this.mEmailCredenzialiPassword = value;
            }
        }

        public string EmailOggetto
        {
            get
            {
                return this.mEmailOggetto;
            }
            set
            {
                this.mEmailOggetto = value;
            }
        }

        public string EmailBody
        {
            get
            {
                return this.mEmailBody;
            }
            set
            {
                this.mEmailBody = value;
            }
        }

        public string EmailNomeFileAllegato
        {
            get
            {
                return this.mEmailNomeFileAllegato;
            }
            set
            {
                this.mEmailNomeFileAllegato = value;
            }
        }

        public bool InviaNumeroFattura
        {
            get
            {
                return this.mInviaNumeroFattura;
            }
            set
            {
                this.mInviaNumeroFattura = value;
            }
        }

        /// <summary>
        /// Paired with IsOrdinamentoDiscendente; both are stored as given with no cross-check.
        /// </summary>
        public TipoOrdinamentoRigheConto OrdinamentoRigheConto
        {
            get
            {
                return this.mTipoOrdinamentoRigheConto;
            }
            set
            {
                this.mTipoOrdinamentoRigheConto = value;
            }
        }

        public bool IsOrdinamentoDiscendente
        {
            get
            {
                return this.mIsOrdinamentoDiscendente;
            }
            set
            {
                this.mIsOrdinamentoDiscendente = value;
            }
        }

        public GestioneErroriStampa GestioneErrori
        {
            get
            {
                return this.mGestioneErrori;
            }
            set
            {
                this.mGestioneErrori = value;
            }
        }

        public bool IsStampaCausaleSconto
        {
            get
            {
                return this.mIsStampaCausaleSconto;
            }
            set
            {
                this.mIsStampaCausaleSconto = value;
            }
        }

        /// <summary>
        /// These auto-properties start false and have no backing logic.
        /// </summary>
        public bool IsUsaComandoStampaIntestazioneDocNonFisc { get; set; }

        public bool IsDescrizioneAggiuntivaACapo { get; set; }

        public bool IsGeneraLog { get; set; }

        public bool IsRegistratoreTelematico { get; set; }

        /// <summary>
        /// Serial port settings stored as System.IO.Ports values. All fields are private with
        /// getters only, so a value is fixed once constructed; its default (all-zero) value reports
        /// IsNullo as true.
        /// </summary>
        [Serializable]
        public struct ParametriSeriale
        {
            /// <summary>
            /// Built as "COM" plus the port number given to a constructor; the value 3, for
            /// example, gives "COM3".
            /// </summary>
            private string mNomePorta;
            private int mBitPerSecondo;
            private short mBitDiDati;
            private Parity mParita;
            private StopBits mBitDiStop;
            private Handshake mControlloDiFlusso;

            /// <summary>
            /// Fills in the serial settings preset for a known fiscal model; models without a case
            /// here raise an error instead of getting guessed values.
            /// </summary>
            public ParametriSeriale(int nomePorta, ImpostazioniStampante.TipoStampanteFiscale tipoStampante)
            {
                this.mNomePorta = "COM" + nomePorta.ToString();
                switch (tipoStampante)
                {
                    case TipoStampanteFiscale.FiscaleEpsonFP90:
                        // 0x9600 is 38400 bits per second, with 8 data bits, no parity, one stop
                        // bit and RTS hardware flow control.
                        this.mBitPerSecondo = 0x9600;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.None;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.RequestToSend;
                        break;

                    case TipoStampanteFiscale.FiscaleXonXoff:
                    case TipoStampanteFiscale.FiscaleXonXoffDiretto:
                    case TipoStampanteFiscale.XonXoff3i:
                        // 0x2580 is 9600 bits per second; these three XON/XOFF models share 8-N-1
                        // with software flow control.
                        this.mBitPerSecondo = 0x2580;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.None;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.XOnXOff;
                        break;

                    case TipoStampanteFiscale.FiscaleCustom:
                        // 0x4b00 is 19200 bits per second; this model uses odd parity, unlike the
                        // others, with RTS flow control.
                        this.mBitPerSecondo = 0x4b00;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.Odd;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.RequestToSend;
                        break;

                    case TipoStampanteFiscale.RegCassaSweda:
                        // 0x960 is 2400 bits per second, with 7 data bits and even parity: the
                        // only preset with fewer than 8 data bits.
                        this.mBitPerSecondo = 0x960;
                        this.mBitDiDati = 7;
                        this.mParita = Parity.Even;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.None;
                        break;

                    case TipoStampanteFiscale.RegCassaMicrelec:
                        // 9600 bits per second, 8-N-1 and no flow control, the same as the RCH
                        // case below.
                        this.mBitPerSecondo = 0x2580;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.None;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.None;
                        break;

                    case TipoStampanteFiscale.FiscaleAxon:
                    case TipoStampanteFiscale.FiscaleAxon57mm:
                    case TipoStampanteFiscale.FiscaleAxonSF20:
                    case TipoStampanteFiscale.AxonEdoplus:
                        // 0x1c200 is 115200 bits per second, shared by the four Axon-related
                        // models, 8-N-1 with no flow control.
                        this.mBitPerSecondo = 0x1c200;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.None;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.None;
                        break;

                    case TipoStampanteFiscale.RegCassaOlivetti57mm:
                    case TipoStampanteFiscale.RegCassaOlivetti80mm:
                        this.mBitPerSecondo = 0x2580;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.None;
                        // Two stop bits here, the only preset that differs from one stop bit.
                        this.mBitDiStop = StopBits.Two;
                        this.mControlloDiFlusso = Handshake.None;
                        break;

                    case TipoStampanteFiscale.RegCassaRCH:
                    case TipoStampanteFiscale.RCHPrintF:
                        this.mBitPerSecondo = 0x2580;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.None;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.None;
                        break;

                    case TipoStampanteFiscale.MiniDisplay:
                        // 19200 bits per second like the custom preset, but with no parity and no
                        // flow control.
                        this.mBitPerSecondo = 0x4b00;
                        this.mBitDiDati = 8;
                        this.mParita = Parity.None;
                        this.mBitDiStop = StopBits.One;
                        this.mControlloDiFlusso = Handshake.None;
                        break;

                    // Reached for models with no case above, such as FiscaleSuFile,
                    // RegCassaDitron, DisplayOPOS or Nessuna; construction fails with
                    // ErroreInternoApplicazione.
                    default:
                        throw new ErroreInternoApplicazione("Non ci sono impostazioni di default per il tipo specificato.");
                }
            }

            /// <summary>
            /// Builds the settings from explicit values, mapping the class's own enums onto
            /// System.IO.Ports types. Speed and data bits are stored unchecked, so passing 0 yields
            /// a struct whose IsNullo is true.
            /// </summary>
            public ParametriSeriale(int nomePorta, int bitPerSecondo, short bitDiDati, ImpostazioniStampante.Parita parita, ImpostazioniStampante.BitDiStop bitDiStop, ImpostazioniStampante.ControlloDiFlusso controlloDiFlusso)
            {
                this.mNomePorta = "COM" + nomePorta.ToString();
                this.mBitPerSecondo = bitPerSecondo;
                this.mBitDiDati = bitDiDati;
                // Nessuna and any unnamed value fall into the default, giving Parity.None.
                switch (parita)
                {
                    case ImpostazioniStampante.Parita.Pari:
                        this.mParita = Parity.Even;
                        break;

                    case ImpostazioniStampante.Parita.Dispari:
                        this.mParita = Parity.Odd;
                        break;

                    case ImpostazioniStampante.Parita.Mark:
                        this.mParita = Parity.Mark;
                        break;

                    case ImpostazioniStampante.Parita.Spazio:
                        this.mParita = Parity.Space;
                        break;

                    default:
                        this.mParita = Parity.None;
                        break;
                }
                // Nessuna, or any value not listed, becomes StopBits.None.
                switch (bitDiStop)
                {
                    case ImpostazioniStampante.BitDiStop.Uno:
                        this.mBitDiStop = StopBits.One;
                        break;

                    case ImpostazioniStampante.BitDiStop.UnoPuntoCinque:
                        this.mBitDiStop = StopBits.OnePointFive;
                        break;

                    case ImpostazioniStampante.BitDiStop.Due:
                        this.mBitDiStop = StopBits.Two;
                        break;

                    default:
                        this.mBitDiStop = StopBits.None;
                        break;
                }
                // Nessuno, or any unlisted value, means no flow control; Hardware maps to plain
                // RTS, never to the combined RTS+XON/XOFF mode.
                switch (controlloDiFlusso)
                {
                    case ImpostazioniStampante.ControlloDiFlusso.Hardware:
                        this.mControlloDiFlusso = Handshake.RequestToSend;
                        break;

                    case ImpostazioniStampante.ControlloDiFlusso.XonXoff:
                        this.mControlloDiFlusso = Handshake.XOnXOff;
                        break;

                    default:
                        this.mControlloDiFlusso = Handshake.None;
                        break;
                }
            }

            /// <summary>
            /// The getters expose the stored values only; the struct has no setters, so it cannot
            /// be changed after construction.
            /// </summary>
            public string NomePorta
            {
                get
                {
                    return this.mNomePorta;
                }
            }
            public int BitPerSecondo
            {
                get
                {
                    return this.mBitPerSecondo;
                }
            }
            public short BitDiDati
            {
                get
                {
                    return this.mBitDiDati;
                }
            }
            public Parity Parita
            {
                get
                {
                    return this.mParita;
                }
            }
            public StopBits BitDiStop
            {
                get
                {
                    return this.mBitDiStop;
                }
            }
            public Handshake ControlloDiFlusso
            {
                get
                {
                    return this.mControlloDiFlusso;
                }
            }
            /// <summary>
            /// True when the struct carries no usable settings: an empty or null port name, or a
            /// speed or data-bit count of 0. For example, default(ParametriSeriale) has a null name
            /// and gives true; "COM1" at 9600 with 8 data bits gives false.
            /// </summary>
            public bool IsNullo
            {
                get
                {
                    return string.IsNullOrEmpty(this.mNomePorta) || ((this.mBitPerSecondo == 0) || (this.mBitDiDati == 0));
                }
            }
        }

        /// <summary>
        /// Implicit numbering starts at Nessuna = 0, so inserting members ahead of existing ones
        /// would shift the stored numbers.
        /// </summary>
        public enum BitDiStop
        {
            Nessuna,
            Uno,
            UnoPuntoCinque,
            Due
        }

        public enum ControlloDiFlusso
        {
            Nessuno,
            Hardware,
            XonXoff
        }

        /// <summary>
        /// No member has the value 0, which is why the field above needs an initializer; Lunga is
        /// 1.
        /// </summary>
        public enum EnumModalitaChiusuraGiornalieraDitron
        {
            Corta = 2,
            Lunga = 1,
            Media = 3
        }

        /// <summary>
        /// Explicit numbers keep Nessuno at 0, so an unset field means no outcome mode.
        /// </summary>
        public enum ModalitaFileEsito
        {
            Errore = 2,
            Nessuno = 0,
            Successo = 1
        }

        /// <summary>
        /// Modalita1 is 0 and is therefore the value in effect until the setter is used.
        /// </summary>
        public enum ModalitaOperativaStampaFatturaSuFiscale
        {
            Modalita1 = 0,
            Modalita2 = 1,
            Modalita3 = 2,
            Modalita4 = 3
        }

        /// <summary>
        /// Implicitly numbered with Pari first, so the zero value of Parita is even parity, not
        /// Nessuna; code that relies on the default value gets Pari.
        /// </summary>
        public enum Parita
        {
            Pari,
            Mark,
            Nessuna,
            Dispari,
            Spazio
        }

        /// <summary>
        /// Numbering starts at 1; no member stands for 0.
        /// </summary>
        public enum TipoConnessione
        {
            Seriale = 1,
            Ethernet = 2
        }

        /// <summary>
        /// TCP is numbered 0 and is therefore the default protocol.
        /// </summary>
        public enum TipoProtocolloEth
        {
            HTTP = 2,
            TCP = 0,
            UDP = 1
        }

        /// <summary>
        /// WindowsDriver is 0, the type left by constructors that don't set one.
        /// </summary>
        public enum TipoStampante
        {
            WindowsDriver,
            Fiscale,
            Receipt,
            Testuale
        }

        /// <summary>
        /// Values are fixed explicitly and listed out of numeric order, so the declaration order
        /// has no effect; Nessuna is 0 and is the default model.
        /// </summary>
        public enum TipoStampanteFiscale
        {
            AxonEdoplus = 0x18,
            DaisyPerfectM = 0x16,
            DisplayOPOS = 0x10,
            FiscaleAsemEpson = 15,
            FiscaleAxon = 13,
            FiscaleAxon57mm = 0x11,
            FiscaleAxonSF20 = 0x13,
            FiscaleCustom = 3,
            FiscaleEpsonFP90 = 2,
            FiscaleSuFile = 5,
            FiscaleXonXoff = 1,
            FiscaleXonXoffDiretto = 12,
            MiniDisplay = 10,
            NixdotfRTOne = 0x15,
            Nessuna = 0,
            RCHPrintF = 20,
            RegCassaDitron = 11,
            RegCassaMicrelec = 6,
            RegCassaOlivetti57mm = 7,
            RegCassaOlivetti80mm = 8,
            RegCassaRCH = 9,
            RegCassaSweda = 4,
            StampantePosNet = 0x12,
            XonXoff3i = 0x17
        }
    }

    /// <summary>
    /// Plain holder of four report settings with no logic or validation; every property starts null
    /// or false.
    /// </summary>
    public class InfoReport
    {
        public string NomeColonnaChiave { get; set;}
        public string NomeColonnaMaster { get; set;}
        public string Ordinamento { get; set;}
        public bool IsDetail { get; set;}

    }
}
