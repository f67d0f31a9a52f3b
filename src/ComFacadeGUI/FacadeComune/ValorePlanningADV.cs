/*
 * Carries the state of a planning calendar and the changes the user makes to it, passing them
 * between the GUI and its caller. Each public constructor sets a TipoValore and fills only the
 * fields that kind of change needs. The three Completo constructors build a full state with
 * default shifts, a 30-minute grain and an empty tooltip table. AggiornaValore merges a partial
 * value into an earlier full one according to the new value's kind, and edits the appointment
 * table in place for row edits and deletions. Custom serialization writes every field by name and
 * packs the two dictionaries as serialized Hashtables. Static helpers compute week and month
 * ranges and find custom columns in a tree, either by name or by a path of names joined by a
 * separator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using ComFacadeGUI.FacadeComune.StruttureComuni;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// The runtime calls GetObjectData to write and the protected constructor to read. Any field
    /// added to the class must be handled in both, using the same key string, or it will be lost or
    /// fail on deserialization.
    /// </summary>
    [Serializable]
    public class ValorePlanningADV : ISerializable
    {
        #region "Nomi colonne reservate datatable planningADV"

        /// <summary>
        /// These are keys into ValoreRiga.Valori. For ModificaAppuntamento, AggiornaValore copies a
        /// value into the matching typed row column only when its key is present, so a partial edit
        /// leaves the other columns as they were. The values are unboxed with direct casts: Titolo,
        /// Testo and ColonnaCustom as String, Inizio and Fine as DateTime, Master and Stato as
        /// Int32. A boxed value of another type throws.
        /// </summary>
        public const string NomeColonnaTitolo = "Titolo";
        public const string NomeColonnaTesto = "Testo";
        public const string NomeColonnaInizio = "Inizio";
        public const string NomeColonnaFine = "Fine";
        public const string NomeColonnaMaster = "Master";
        public const string NomeColonnaCustom = "ColonnaCustom";
        public const string NomeColonnaStato = "Stato";
        public const string NomeColonnaTooltip = "Tooltip";
        public const string NomeColonnaIsGiornaliero = "IsGiornaliero";

        #endregion
        #region "Membri privati"

        /// <summary>
        /// The Completo constructors fill this through CreaTurniPredefiniti. The other constructors
        /// leave it null, and GetObjectData then writes a null entry instead of a serialized
        /// Hashtable.
        /// </summary>
        private Dictionary<DayOfWeek, List<TurnoPlanningADV>> mTurniLavorativi; //Orari di lavoro per ogni giorno
        private TipoValorePlanningADV mTipoValore; //Tipo di valore di output di PlanningADVCalendarioVuoto
        private Int32 mGranularita; //Minuti totali
        private TipoVisualizzazionePlanningADV mTipoVisualizzazione; //Intervallo, Weeek, giorno normale o custom
        private List<ColonnaPlanningADV> mColonneCustom; //Colonne del calendario (solo nel caso di tipo giorno custom).
        /// <summary>
        /// The ModificaSelezione and ClickColonnaCustom constructors set this, and AggiornaValore
        /// copies it for both kinds, including when it is null.
        /// </summary>
        private ColonnaPlanningADVSelezionata mColonnaCustomSelezionata;
        private Boolean mIsPannelloMeseVisibile;
        private DateTime mSelezioneCalendarioDa = DateTime.Now; //Valore iniziale (sarà aggiornato quando verrà impostato il calendario)
        private DateTime mSelezioneCalendarioA = DateTime.Now; //id.
        /// <summary>
        /// Holds appointment ids. For a CancellaAppuntamento value, a non-null list makes
        /// AggiornaValore delete each listed id instead of the single AppuntamentoModificato row.
        /// The Completo constructors set it to null explicitly.
        /// </summary>
        private List<Int32> mSelezioneAppuntamenti;
        private DsAppuntamentiADV.DtAppuntamentiADVDataTable mAppuntamenti; //Appuntamenti dell'intervallo selezionato
        /// <summary>
        /// Set by the appointment-action constructor. AggiornaValore reads its XOIDRiga and Valori
        /// for ModificaAppuntamento and for single-row deletion, and stores the row itself for
        /// NuovoAppuntamento.
        /// </summary>
        private ValoreRiga mAppuntamentoModificato;
        private DateTime mDataInizio; //Inizio dell'intervallo selezionato
        private DateTime mDataFine; //Fine dell'intervallo selezionato
        /// <summary>
        /// Defaults to true. The Completo range constructor sets it to false when the range spans
        /// one to six whole days, and a ModificaTipoVisualizzazione value overwrites it.
        /// </summary>
        private Boolean mIsSoloOrarioLavorativo = true;
        private TipoVisualizzazioneAppuntamentiGiornalieri mVisualizzazioneAppuntamentiGiornalieri = TipoVisualizzazioneAppuntamentiGiornalieri.Piccolo;
        private Int32 mSogliaOverbooking;
        private Boolean mRichiediStampa;
        /// <summary>
        /// Nullable so that a ModificaTipoVisualizzazione value can carry no target. AggiornaValore
        /// copies null as well, so such a value clears any earlier target.
        /// </summary>
        private Int32? mGranularitaCorrente;
        private Int32? mLarghezzaColonneCorrente;

        /// <summary>
        /// Dati del tooltip degli orari di pianificazione della vista giorno.
        /// La chiave contiene un istante dell'orario che viene mostrato nella vista giorno.
        /// Il valore contiene del testo che viene mostrato nel tooltip.
        /// </summary>
        private Dictionary<DateTime, String> mTooltipOrario;

        #endregion
        #region "Deserializzazione"

        /// <summary>
        /// Rebuilds the object from the keys GetObjectData writes, so every key read here must be
        /// present in the stream. Enum fields, written as enum values, are read back with GetInt32
        /// and cast. The two dictionaries arrive as byte arrays; they are deserialized into
        /// Hashtables and their entries copied into new typed dictionaries through
        /// PopolaDictionary.
        /// </summary>
        protected ValorePlanningADV(SerializationInfo info,
            StreamingContext context)
        {
            // A fresh dictionary is created before it is filled, so its entries come only from the
            // stream and not from field initializers.
            this.mTurniLavorativi = new Dictionary<DayOfWeek, List<TurnoPlanningADV>>();
            UtilityComFacGui.PopolaDictionary(this.mTurniLavorativi,
                (Hashtable)frwsys.Utility.DeserializzaOggetto((Byte[])info.GetValue("mTurniLavorativi", typeof(Byte[]))));
            this.mTipoValore = (TipoValorePlanningADV)info.GetInt32("mTipoValore");
            this.mGranularita = info.GetInt32("mGranularita");
            this.mTipoVisualizzazione = (TipoVisualizzazionePlanningADV)info.GetInt32("mTipoVisualizzazione");
            this.mColonneCustom = (List<ColonnaPlanningADV>)info.GetValue("mColonneCustom", typeof(List<ColonnaPlanningADV>));
            this.mColonnaCustomSelezionata = (ColonnaPlanningADVSelezionata)info.GetValue("mColonnaCustomSelezionata", typeof(ColonnaPlanningADVSelezionata));
            this.mIsPannelloMeseVisibile = info.GetBoolean("mIsPannelloMeseVisibile");
            this.mSelezioneCalendarioDa = info.GetDateTime("mSelezioneCalendarioDa");
            this.mSelezioneCalendarioA = info.GetDateTime("mSelezioneCalendarioA");
            this.mSelezioneAppuntamenti = (List<Int32>)info.GetValue("mSelezioneAppuntamenti", typeof(List<Int32>));
            this.mAppuntamenti = (DsAppuntamentiADV.DtAppuntamentiADVDataTable)info.GetValue("mAppuntamenti", typeof(DsAppuntamentiADV.DtAppuntamentiADVDataTable));
            this.mAppuntamentoModificato = (ValoreRiga)info.GetValue("mAppuntamentoModificato", typeof(ValoreRiga));
            this.mDataInizio = info.GetDateTime("mDataInizio");
            this.mDataFine = info.GetDateTime("mDataFine");
            this.mIsSoloOrarioLavorativo = info.GetBoolean("mIsSoloOrarioLavorativo");
            this.mVisualizzazioneAppuntamentiGiornalieri = (TipoVisualizzazioneAppuntamentiGiornalieri)info.
                GetInt32("mVisualizzazioneAppuntamentiGiornalieri");
            this.mSogliaOverbooking = info.GetInt32("mSogliaOverbooking");
            this.mRichiediStampa = info.GetBoolean("mRichiediStampa");
            // These are read with GetValue and a nullable type rather than GetInt32, because the
            // stored value may be null.
            this.mGranularitaCorrente = (Int32?)info.GetValue("mGranularitaCorrente", typeof(Int32?));
            this.mLarghezzaColonneCorrente = (Int32?)info.GetValue("mLarghezzaColonneCorrente", typeof(Int32?));

            this.mTooltipOrario = new Dictionary<DateTime, String>();
            UtilityComFacGui.PopolaDictionary(this.mTooltipOrario,
                (Hashtable)frwsys.Utility.DeserializzaOggetto((Byte[])info.GetValue("mTooltipOrario", typeof(Byte[]))));
        }

        #endregion
        #region "Serializzazione"

        /// <summary>
        /// Serializzazione
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The dictionary is wrapped in a Hashtable and turned into bytes by SerializzaOggetto.
            // The reading constructor reverses this with DeserializzaOggetto and a Hashtable cast,
            // so both sides must keep the same shape.
            if (this.mTurniLavorativi != null)
            {
                info.AddValue("mTurniLavorativi", frwsys.Utility.SerializzaOggetto(new Hashtable(this.mTurniLavorativi)));
            }
            else
            {
                info.AddValue("mTurniLavorativi", null);
            }
            // Enum fields are added as boxed enum values. The reading constructor uses GetInt32 on
            // them, relying on SerializationInfo to convert the stored value to Int32.
            info.AddValue("mTipoValore", this.mTipoValore);
            info.AddValue("mGranularita", this.mGranularita);
            info.AddValue("mTipoVisualizzazione", this.mTipoVisualizzazione);
            // Reference fields, including the appointment DataTable and the selected column, are
            // added directly. Their types must therefore be serializable themselves, and null
            // references are written as null.
            info.AddValue("mColonneCustom", this.mColonneCustom);
            info.AddValue("mColonnaCustomSelezionata", this.mColonnaCustomSelezionata);
            info.AddValue("mIsPannelloMeseVisibile", this.mIsPannelloMeseVisibile);
            info.AddValue("mSelezioneCalendarioDa", this.mSelezioneCalendarioDa);
            info.AddValue("mSelezioneCalendarioA", this.mSelezioneCalendarioA);
            info.AddValue("mSelezioneAppuntamenti", this.mSelezioneAppuntamenti);
            info.AddValue("mAppuntamenti", this.mAppuntamenti);
            info.AddValue("mAppuntamentoModificato", this.mAppuntamentoModificato);
            info.AddValue("mDataInizio", this.mDataInizio);
            info.AddValue("mDataFine", this.mDataFine);
            info.AddValue("mIsSoloOrarioLavorativo", this.mIsSoloOrarioLavorativo);
            info.AddValue("mVisualizzazioneAppuntamentiGiornalieri", this.mVisualizzazioneAppuntamentiGiornalieri);
            info.AddValue("mSogliaOverbooking", this.mSogliaOverbooking);
            info.AddValue("mRichiediStampa", this.mRichiediStampa);
            info.AddValue("mGranularitaCorrente", this.mGranularitaCorrente);
            info.AddValue("mLarghezzaColonneCorrente", this.mLarghezzaColonneCorrente);

            // The tooltip table is handled like the shift dictionary: it is wrapped and converted
            // to bytes when present, and written as a null entry otherwise.
            if (this.mTooltipOrario != null)
            {
                info.AddValue("mTooltipOrario", frwsys.Utility.SerializzaOggetto(new Hashtable(this.mTooltipOrario)));
            }
            else
            {
                info.AddValue("mTooltipOrario", null);
            }
        }

        #endregion
        #region "Proprietà"

        /// <summary>
        /// Dati del tooltip degli orari di pianificazione della vista giorno.
        /// La chiave contiene un istante dell'orario che viene mostrato nella vista giorno.
        /// Il valore contiene del testo che viene mostrato nel tooltip.
        /// </summary>
        public Dictionary<DateTime, String> TooltipOrario
        {
            // There is only a getter, so callers fill the dictionary in place. It is empty after a
            // Completo constructor and null after the other constructors until deserialization.
            get { return this.mTooltipOrario; }
        }

        /// <summary>
        /// Indica se e' richiesta la stampa dopo il riordino della lista.
        /// </summary>
        public Boolean RichiediStampa
        {
            get { return this.mRichiediStampa; }
            set { this.mRichiediStampa = value; }
        }

        /// <summary>
        /// Soglia per la visualizzazione del pannello di warning per l'overbooking.
        /// </summary>
        public Int32 SogliaOverbooking
        {
            get { return this.mSogliaOverbooking; }
            set { this.mSogliaOverbooking = value; }
        }

        /// <summary>
        /// Granularità del calendario 
        /// </summary>
        public Int32 Granularita
        {
            // The grain in minutes. The Completo constructors set 30, and a ModificaSelezione
            // value carries a new grain that AggiornaValore copies onto the earlier value.
            get { return this.mGranularita; }
            set { this.mGranularita = value; }
        }

        /// <summary>
        /// Tipo di visualizzazione attualmente scelto dall'utente
        /// </summary>
        public TipoVisualizzazionePlanningADV TipoVisualizzazione
        {
            get { return this.mTipoVisualizzazione; }
            set { this.mTipoVisualizzazione = value; }
        }
        /// <summary>
        /// Colonne personalizzate
        /// </summary>
        public List<ColonnaPlanningADV> ColonneCustom
        {
            get { return this.mColonneCustom; }
            set { this.mColonneCustom = value; }
        }
        /// <summary>
        /// Indica se il pannello del mese è visibile.
        /// </summary>
        public Boolean IsPannelloMeseVisibile
        {
            get { return this.mIsPannelloMeseVisibile; }
            set { this.mIsPannelloMeseVisibile = value; }
        }
        /// <summary>
        /// Tipo di valore restituito (in base all'input immesso dall'utente).
        /// </summary>
        public TipoValorePlanningADV TipoValore
        {
            // Read-only, because it is fixed by whichever constructor was used. It chooses the
            // branch AggiornaValore takes.
            get { return this.mTipoValore; }
        }
        /// <summary>
        /// Data inizio del calendario (selezionata dall'utente)
        /// </summary>
        public DateTime SelezioneCalendarioDa
        {
            get { return this.mSelezioneCalendarioDa; }
            set { this.mSelezioneCalendarioDa = value; }
        }
        /// <summary>
        /// Data fine del calendario (selezionata dall'utente)
        /// </summary>
        public DateTime SelezioneCalendarioA
        {
            get { return this.mSelezioneCalendarioA; }
            set { this.mSelezioneCalendarioA = value; }
        }
        /// <summary>
        /// Lista dei xoid selezionati dall'utente durante la vista customgiorno
        /// </summary>
        public List<Int32> SelezioneAppuntamenti
        {
            get { return this.mSelezioneAppuntamenti; }
            set { this.mSelezioneAppuntamenti = value; }
        }
        /// <summary>
        /// Selezione colonna custom dell'utente
        /// </summary>
        public ColonnaPlanningADVSelezionata ColonnaCustomSelezionata
        {
            get { return this.mColonnaCustomSelezionata; }
            set { this.mColonnaCustomSelezionata = value; }
        }
        /// <summary>
        /// Datatable degli appuntamenti
        /// </summary>
        public DsAppuntamentiADV.DtAppuntamentiADVDataTable Appuntamenti
        {
            get { return this.mAppuntamenti; }
            // The setter is internal, so outside this assembly the table can be replaced only
            // through AggiornaValore with a ModificaAppuntamenti value.
            internal set { this.mAppuntamenti = value; }
        }
        /// <summary>
        /// Singolo appuntamento modificato
        /// </summary>
        public ValoreRiga AppuntamentoModificato
        {
            get { return this.mAppuntamentoModificato; }
            // The setter is internal. AggiornaValore uses it to store the row carried by a
            // NuovoAppuntamento value.
            internal set { this.mAppuntamentoModificato = value; }
        }
        /// <summary>
        /// Data di inizio dell'intervallo selezionato
        /// </summary>
        public DateTime DataInizio
        {
            get { return this.mDataInizio; }
            set{ this.mDataInizio = value; }
        }
        /// <summary>
        /// Data di fine dell'intervallo selezionato
        /// </summary>
        public DateTime DataFine
        {
            get { return this.mDataFine; }
            set { this.mDataFine = value; }
        }
        /// <summary>
        /// Indica se visualizzare l'appuntamento solo quando ho una colonna personalizzata a pieno
        /// </summary>
        public Boolean IsSoloOrarioLavorativo
        {
            get { return this.mIsSoloOrarioLavorativo; }
            set { this.mIsSoloOrarioLavorativo = value; }
        }
        /// <summary>
        /// Indica se visualizzare o meno gli appuntamenti giornalieri nelle visyualizzazioni a giorno
        /// </summary>
        public TipoVisualizzazioneAppuntamentiGiornalieri VisualizzazioneAppuntamentiGiornalieri
        {
            get { return this.mVisualizzazioneAppuntamentiGiornalieri; }
            set { this.mVisualizzazioneAppuntamentiGiornalieri = value; }
        }
        /// <summary>
        /// Granularità target
        /// </summary>
        public Int32? GranularitaCorrente
        {
            get { return this.mGranularitaCorrente; } 
            // The setter is private. AggiornaValore can still assign it because it is a member of
            // this class.
            private set { this.mGranularitaCorrente = value; }
        }
        /// <summary>
        /// Larghezza colonne target
        /// </summary>
        public Int32? LarghezzaColonneCorrente
        {
            get { return this.mLarghezzaColonneCorrente; }
            set { this.mLarghezzaColonneCorrente = value; }
        }
        /// <summary>
        /// Dictionary degli orari lavorativi pre impostati
        /// </summary>
        public Dictionary<DayOfWeek, List<TurnoPlanningADV>> TurniLavorativi
        {
            // Replacing the whole dictionary here also replaces what GetObjectData serializes.
            // Deserialization always builds a new dictionary.
            get { return this.mTurniLavorativi; }
            set { this.mTurniLavorativi = value; }
        }

        #endregion
        #region "Costruttori"

        /// <summary>
        /// Costruttore per tipo valore ModificaIntervallo.
        /// </summary>
        /// <param name="dataInizio">Data inizio del nuovo intervallo selezionato</param>
        /// <param name="dataFine">Data fine del nuovo intervallo selezionato</param>
        public ValorePlanningADV(DateTime dataInizio, DateTime dataFine)
        {
            // A partial value: only the kind and the range are set, and every other field keeps
            // its default. AggiornaValore copies DataInizio and DataFine from it.
            this.mTipoValore = TipoValorePlanningADV.ModificaIntervallo;
            this.mDataInizio = dataInizio;
            this.mDataFine = dataFine;
        }
        /// <summary>
        /// Costruttore per tipo valore ModificaSelezione.
        /// </summary>
        /// <param name="dataInizio"></param>
        /// <param name="dataFine"></param>
        public ValorePlanningADV(DateTime dataInizio, DateTime dataFine,
                                 List<Int32> xoidAppuntamenti, Boolean isPannelloMeseVisibile,
                                 Int32 granularita)
        {
            // The dates go into the selection fields, not DataInizio and DataFine, because those
            // are what AggiornaValore copies for this kind. ColonnaCustomSelezionata stays null
            // here, and AggiornaValore will copy that null over any earlier column.
            this.mTipoValore = TipoValorePlanningADV.ModificaSelezione;
            this.mSelezioneCalendarioDa = dataInizio;
            this.mSelezioneCalendarioA = dataFine;
            this.mSelezioneAppuntamenti = xoidAppuntamenti;
            this.mIsPannelloMeseVisibile = isPannelloMeseVisibile;
            this.mGranularita = granularita;
        }
        /// <summary>
        /// Costruttore per tipo valore ModificaSelezione.
        /// </summary>
        /// <param name="dataInizio"></param>
        /// <param name="dataFine"></param>
        /// <param name="colonnaCustomSelezionata"></param>
        public ValorePlanningADV(DateTime dataInizio, DateTime dataFine,
                                 ColonnaPlanningADVSelezionata colonnaCustomSelezionata, List<Int32> xoidAppuntamenti,
                                 Boolean isPannelloMeseVisibile, Int32 granularita)
        {
            // Same as the previous overload, but it also carries the selected custom column, so
            // the merge keeps a real column instead of null.
            this.mTipoValore = TipoValorePlanningADV.ModificaSelezione;
            this.mSelezioneCalendarioDa = dataInizio;
            this.mSelezioneCalendarioA = dataFine;
            this.mSelezioneAppuntamenti = xoidAppuntamenti;
            this.mIsPannelloMeseVisibile = isPannelloMeseVisibile;
            this.mGranularita = granularita;
            this.mColonnaCustomSelezionata = colonnaCustomSelezionata;
        }
        /// <summary>
        /// Costruttore per TipoValore ClickColonnaCustom.
        /// </summary>
        /// <param name="colonnaCustomSelezionata"></param>
        public ValorePlanningADV(ColonnaPlanningADVSelezionata colonnaCustomSelezionata)
        {
            // Only the column is set. AggiornaValore copies nothing else for ClickColonnaCustom.
            this.mTipoValore = TipoValorePlanningADV.ClickColonnaCustom;
            this.mColonnaCustomSelezionata = colonnaCustomSelezionata;
        }
        /// <summary>
        /// Costruttore per tipi di valori NuovoAppuntamento, ModificaAppuntamento, ApriAppuntamento, CancellaAppuntamento
        /// </summary>
        /// <param name="appuntamento"></param>
        /// <param name="tipoValore"></param>
        public ValorePlanningADV(ValoreRiga appuntamento, TipoValorePlanningADV tipoValore)
        {
            // The kind is stored before it is checked, but an invalid kind throws
            // ErroreInternoApplicazione, so no object is produced. For CancellaAppuntamento,
            // mSelezioneAppuntamenti stays null, which makes AggiornaValore delete the single row
            // identified by appuntamento.XOIDRiga.
            this.mTipoValore = tipoValore;
            if (tipoValore == TipoValorePlanningADV.NuovoAppuntamento ||
                tipoValore == TipoValorePlanningADV.ModificaAppuntamento ||
                tipoValore == TipoValorePlanningADV.ApriAppuntamento ||
                tipoValore == TipoValorePlanningADV.CancellaAppuntamento)
            {
                mAppuntamentoModificato = appuntamento;
            }
            else
            {
                throw new frwsys.ErroreInternoApplicazione("Tipo valore non valido. Utilizzare un altro costruttore.");
            }
        }
        /// <summary>
        /// Costruttore per tipi di valore CancellaAppuntamento
        /// </summary>
        /// <param name="xoidAppuntamenti"></param>
        /// <param name="tipoValore"></param>
        public ValorePlanningADV(List<Int32> xoidAppuntamenti, TipoValorePlanningADV tipoValore)
        {
            // Only CancellaAppuntamento is accepted. The id list makes AggiornaValore delete each
            // listed appointment rather than a single row.
            this.mTipoValore = tipoValore;
            if (tipoValore == TipoValorePlanningADV.CancellaAppuntamento)
            {
                mSelezioneAppuntamenti = xoidAppuntamenti;
            }
            else
            {
                throw new frwsys.ErroreInternoApplicazione("Tipo valore non valido. Utilizzare un altro costruttore.");
            }
        }
        /// <summary>
        /// Costruttore per tipo di valore ModificaTipoVisualizzazione
        /// </summary>
        /// <param name="tipoVisualizzazione"></param>
        /// <param name="isSoloOrarioLavorativo"></param>
        /// <param name="visualizzazioneAppuntamentiGiornalieri"></param>
        public ValorePlanningADV(TipoVisualizzazionePlanningADV tipoVisualizzazione, Boolean isSoloOrarioLavorativo,
            TipoVisualizzazioneAppuntamentiGiornalieri visualizzazioneAppuntamentiGiornalieri,
            Int32? granularitaCorrente, Int32? larghezzaColonneCorrente)
        {
            // All five view settings are stored and later copied together by AggiornaValore,
            // including null targets for grain and column width.
            this.mTipoValore = TipoValorePlanningADV.ModificaTipoVisualizzazione;
            this.mTipoVisualizzazione = tipoVisualizzazione;
            this.mIsSoloOrarioLavorativo = isSoloOrarioLavorativo;
            this.mVisualizzazioneAppuntamentiGiornalieri = visualizzazioneAppuntamentiGiornalieri;
            this.mGranularitaCorrente = granularitaCorrente;
            this.mLarghezzaColonneCorrente = larghezzaColonneCorrente;
        }

        /// <summary>
        /// Costruttore per TipoValore è ModificaAppuntamenti
        /// </summary>
        /// <param name="dtAppuntamenti"></param>
        public ValorePlanningADV(DsAppuntamentiADV.DtAppuntamentiADVDataTable dtAppuntamenti)
        {
            // The whole table is carried, and AggiornaValore replaces the earlier table with it by
            // reference.
            this.mTipoValore = TipoValorePlanningADV.ModificaAppuntamenti;
            this.mAppuntamenti = dtAppuntamenti;
        }
        /// <summary>
        /// Builds a full state for a date range and infers the view from the whole days between
        /// dataInizio and dataFine.
        /// </summary>
        public ValorePlanningADV(DateTime dataInizio, DateTime dataFine,
                                 DsAppuntamentiADV.DtAppuntamentiADVDataTable appuntamenti)
        {
            this.mSogliaOverbooking = 0;
            this.mTipoValore = TipoValorePlanningADV.Completo;
            this.mDataInizio = dataInizio;
            this.mDataFine = dataFine;
            this.mAppuntamenti = appuntamenti;

            // TimeSpan.Days truncates. Monday 00:00 to Sunday 23:59:59, as GetIntervalloSettimana
            // returns, is 6 days 23:59:59, so Days is 6: the view is Settimana and
            // IsSoloOrarioLavorativo becomes false. An exact seven-day span gives Days 7 and keeps
            // it true, and anything under 24 hours gives 0 and Giorno. A negative span also falls
            // into the under-7 branch.
            TimeSpan intervallo = dataFine - dataInizio;
            if (intervallo.Days == 0)
            {
                this.mTipoVisualizzazione = TipoVisualizzazionePlanningADV.Giorno;
            }
            else if (intervallo.Days == 7)
            {
                this.mTipoVisualizzazione = TipoVisualizzazionePlanningADV.Settimana;
            }
            // SETTIMANA visualizza anche meno di 7 giorni
            else if (intervallo.Days < 7)
            {
                this.mTipoVisualizzazione = TipoVisualizzazionePlanningADV.Settimana;
                this.mIsSoloOrarioLavorativo = false;
            }
            else
            {
                this.mTipoVisualizzazione = TipoVisualizzazionePlanningADV.Intervallo;
            }

            this.mSelezioneAppuntamenti = null;
            this.mTooltipOrario = new Dictionary<DateTime, String>();
            // Defaults are set after the view is chosen: shifts for every weekday, no selection,
            // month panel hidden and a 30-minute grain.
            this.CreaTurniPredefiniti();
            this.mIsPannelloMeseVisibile = false;
            this.mGranularita = 30;
        }
        /// <summary>
        /// Single-day custom-column state. DataFine becomes the same calendar day at 23:59:59, so
        /// the range runs from dataPlanning, with its time of day, to the end of that day.
        /// </summary>
        public ValorePlanningADV(DateTime dataPlanning,
                                 DsAppuntamentiADV.DtAppuntamentiADVDataTable appuntamenti,
                                 List<ColonnaPlanningADV> colonneCustom)
        {
            this.mSogliaOverbooking = 0;
            this.mTipoValore = TipoValorePlanningADV.Completo;
            this.mDataInizio = dataPlanning;
            this.mDataFine = new DateTime(dataPlanning.Year, dataPlanning.Month, dataPlanning.Day, 23, 59, 59);
            this.mAppuntamenti = appuntamenti;
            this.mColonneCustom = colonneCustom;
            this.mIsPannelloMeseVisibile = false;
            this.mTipoVisualizzazione = TipoVisualizzazionePlanningADV.GiornoCustom;
            this.mTooltipOrario = new Dictionary<DateTime, String>();
            mSelezioneAppuntamenti = null;
            this.CreaTurniPredefiniti();
            this.mGranularita = 30;
        }

        /// <summary>
        /// Same as the single-day overload but keeps the caller's range. The view is GiornoCustom
        /// whatever the length of the range.
        /// </summary>
        public ValorePlanningADV(DateTime dataInizio, DateTime dataFine,
                                       DsAppuntamentiADV.DtAppuntamentiADVDataTable appuntamenti,
                                       List<ColonnaPlanningADV> colonneCustom)
        {
            this.mSogliaOverbooking = 0;
            this.mTipoValore = TipoValorePlanningADV.Completo;
            this.mDataInizio = dataInizio;
            this.mDataFine = dataFine;
            this.mAppuntamenti = appuntamenti;
            this.mColonneCustom = colonneCustom;
            this.mIsPannelloMeseVisibile = false;
            this.mTipoVisualizzazione = TipoVisualizzazionePlanningADV.GiornoCustom;
            this.mTooltipOrario = new Dictionary<DateTime, String>();
            mSelezioneAppuntamenti = null;
            this.CreaTurniPredefiniti();
            this.mGranularita = 30;
        }

        #endregion
        #region "Metodi pubblici"
        /// <summary>
        /// Crea gli orari di lavoro pre impostati
        /// </summary>
        private void CreaTurniPredefiniti()
        {
            // Builds one 08:00–18:00 shift dated today and adds it to a separate list for each of
            // the seven days. The lists are distinct, but all of them hold the same
            // TurnoPlanningADV instance, so changing that object's state affects every day.
            TurnoPlanningADV turnoLavorativo = new TurnoPlanningADV(new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 8, 0, 0),
                new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 18, 0, 0));
            // A new dictionary replaces any existing one instead of being merged with it.
            // Dictionary.Add would throw on a repeated DayOfWeek, so each day appears once.
            this.mTurniLavorativi = new Dictionary<DayOfWeek, List<TurnoPlanningADV>>();

            List<TurnoPlanningADV> turniPerGiorno = new List<TurnoPlanningADV>();
 
            turniPerGiorno.Add(turnoLavorativo);
            this.mTurniLavorativi.Add(DayOfWeek.Monday, turniPerGiorno);
            // A new list after each Add keeps the days from sharing one list, so adding a shift to
            // one day does not add it to the others.
            turniPerGiorno = new List<TurnoPlanningADV>();
            
            turniPerGiorno.Add(turnoLavorativo);
            this.mTurniLavorativi.Add(DayOfWeek.Friday, turniPerGiorno);
            turniPerGiorno = new List<TurnoPlanningADV>();
            
            turniPerGiorno.Add(turnoLavorativo);
            this.mTurniLavorativi.Add(DayOfWeek.Saturday, turniPerGiorno);
            turniPerGiorno = new List<TurnoPlanningADV>();
            
            turniPerGiorno.Add(turnoLavorativo);
            this.mTurniLavorativi.Add(DayOfWeek.Sunday, turniPerGiorno);
            turniPerGiorno = new List<TurnoPlanningADV>();
            
            turniPerGiorno.Add(turnoLavorativo);
            this.mTurniLavorativi.Add(DayOfWeek.Thursday, turniPerGiorno);
            turniPerGiorno = new List<TurnoPlanningADV>();
            
            turniPerGiorno.Add(turnoLavorativo);
            this.mTurniLavorativi.Add(DayOfWeek.Tuesday, turniPerGiorno);
            turniPerGiorno = new List<TurnoPlanningADV>();
            
            turniPerGiorno.Add(turnoLavorativo);
            this.mTurniLavorativi.Add(DayOfWeek.Wednesday, turniPerGiorno);
        }
        #endregion
        #region "Metodi statici"
        /// <summary>
        /// Aggiorna il valore (vecchio) mediante i nuovi valori passato come parametro.
        /// </summary>
        /// <param name="nuovo"></param>
        public static ValorePlanningADV AggiornaValore(ValorePlanningADV vecchio, 
            ValorePlanningADV nuovo)
        {
            // Merges nuovo into vecchio according to nuovo's kind. For Completo the result is
            // nuovo itself and vecchio is left untouched, so callers must use the return value.
            // For the other kinds vecchio is changed in place and returned. Nullo and any kind not
            // listed return vecchio unchanged. nuovo is always dereferenced, and every case except
            // Completo and Nullo dereferences vecchio.
            switch (nuovo.mTipoValore)
            {
                case TipoValorePlanningADV.Completo: //Aggiornamento totale
                    vecchio = nuovo;
                    break;

                case TipoValorePlanningADV.ModificaSelezione:
                    // All six selection fields are copied as they are, nulls included, so the
                    // selection in vecchio is replaced entirely.
                    vecchio.SelezioneCalendarioA = nuovo.SelezioneCalendarioA;
                    vecchio.SelezioneCalendarioDa = nuovo.SelezioneCalendarioDa;
                    vecchio.ColonnaCustomSelezionata = nuovo.ColonnaCustomSelezionata;
                    vecchio.SelezioneAppuntamenti = nuovo.SelezioneAppuntamenti;
                    vecchio.IsPannelloMeseVisibile = nuovo.IsPannelloMeseVisibile;
                    vecchio.Granularita = nuovo.Granularita;
                    break;

                case TipoValorePlanningADV.ClickColonnaCustom:
                    vecchio.ColonnaCustomSelezionata = nuovo.ColonnaCustomSelezionata;
                    break;

                case TipoValorePlanningADV.ModificaTipoVisualizzazione:
                    vecchio.TipoVisualizzazione = nuovo.TipoVisualizzazione;
                    vecchio.IsSoloOrarioLavorativo = nuovo.IsSoloOrarioLavorativo;
                    vecchio.VisualizzazioneAppuntamentiGiornalieri = nuovo.VisualizzazioneAppuntamentiGiornalieri;
                    vecchio.GranularitaCorrente = nuovo.GranularitaCorrente;
                    vecchio.LarghezzaColonneCorrente = nuovo.LarghezzaColonneCorrente;
                    break;

                case TipoValorePlanningADV.ModificaAppuntamenti:
                    vecchio.Appuntamenti = nuovo.Appuntamenti;
                    break;

                case TipoValorePlanningADV.ModificaAppuntamento:

                    // Finds the row through DataTable.Select on XOID, with the id quoted in the
                    // filter. vecchio.Appuntamenti must be non-null, and only the first matching
                    // row is updated.
                    DataRow[] righe = vecchio.Appuntamenti.Select("XOID = '" + nuovo.AppuntamentoModificato.XOIDRiga + "'");
                    if (righe.Length > 0)
                    {
                        DsAppuntamentiADV.DtAppuntamentiADVRow riga = (DsAppuntamentiADV.DtAppuntamentiADVRow)righe[0];
                        // Each column is written only when its key appears in Valori, so a
                        // ValoreRiga carrying just Inizio and Fine moves the appointment without
                        // touching its text.
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaTitolo))
                        {
                            riga.Titolo = (String)nuovo.AppuntamentoModificato.Valori[NomeColonnaTitolo];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaTesto))
                        {
                            riga.Testo = (String)nuovo.AppuntamentoModificato.Valori[NomeColonnaTesto];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaInizio))
                        {
                            riga.Inizio = (DateTime)nuovo.AppuntamentoModificato.Valori[NomeColonnaInizio];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaFine))
                        {
                            riga.Fine = (DateTime)nuovo.AppuntamentoModificato.Valori[NomeColonnaFine];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaCustom))
                        {
                            riga.ColonnaCustom = (String)nuovo.AppuntamentoModificato.Valori[NomeColonnaCustom];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaMaster))
                        {
                            riga.Master = (Int32)nuovo.AppuntamentoModificato.Valori[NomeColonnaMaster];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaStato))
                        {
                            riga.Stato = (Int32)nuovo.AppuntamentoModificato.Valori[NomeColonnaStato];
                        }
                    }
                    else
                    {
                        // An id missing from the table throws instead of adding a row.
                        throw new frwsys.ErroreInternoApplicazione("Modifica di un appuntamento non presente nel datatablew degli appuntamenti.");
                    }

                    break;

                case TipoValorePlanningADV.NuovoAppuntamento:
                    // The new appointment is only stored on vecchio. It is not added to the
                    // appointment table here.
                    vecchio.AppuntamentoModificato = nuovo.AppuntamentoModificato;
                    break;

                case TipoValorePlanningADV.CancellaAppuntamento:
                    // With no id list, the row of AppuntamentoModificato is removed. With a list,
                    // each id is looked up in turn. In both paths a row is removed only when
                    // exactly one row matches, so ids that are missing or appear more than once
                    // are skipped without error.
                    if (nuovo.mSelezioneAppuntamenti == null)
                    {
                        DataRow[] righeCancellate = vecchio.Appuntamenti.Select("XOID = '" + nuovo.AppuntamentoModificato.XOIDRiga + "'");
                        if (righeCancellate.Length == 1)
                        {
                            vecchio.Appuntamenti.RemoveDtAppuntamentiADVRow((DsAppuntamentiADV.DtAppuntamentiADVRow)righeCancellate[0]);
                        }
                    }
                    else
                    foreach (Int32 xoid in nuovo.mSelezioneAppuntamenti)
                    {
                        // Here the id is put into the filter unquoted, so it is compared as a
                        // number.
                        DataRow[] riga = vecchio.Appuntamenti.Select("XOID = " + xoid);
                        if (riga.Length == 1)
                        {
                            vecchio.Appuntamenti.RemoveDtAppuntamentiADVRow((DsAppuntamentiADV.DtAppuntamentiADVRow)riga[0]);
                        }
                    }
                    break;

                case TipoValorePlanningADV.ModificaIntervallo:
                    // Only the visible range changes. The appointment table stays as it was until
                    // a ModificaAppuntamenti or Completo value arrives.
                    vecchio.DataInizio = nuovo.DataInizio;
                    vecchio.DataFine = nuovo.DataFine;
                    break;

                case TipoValorePlanningADV.Nullo:
                    break;
            }

            return vecchio;
        }

        /// <summary>
        /// Restituisce l'intervallo definito dalla settimana attraverso il parametro di output.
        /// </summary>
        /// <param name="dataInput"></param>
        /// <param name="intervallo"></param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "dataPartenza")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "dataFine")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static void GetIntervalloSettimana(DateTime dataInput, out DateTime inizioSettimana, out DateTime fineSettimana)
        {
            // Computes a Monday-to-Sunday week: the start is Monday at 00:00 and the end is Sunday
            // at 23:59:59. DayOfWeek numbers Sunday as 0, so Sunday is handled separately: the
            // start goes back six days and the end is Sunday itself.
            if (dataInput.DayOfWeek == DayOfWeek.Sunday)
            {
                inizioSettimana = new DateTime(dataInput.Year, dataInput.Month, dataInput.Day, 0, 0, 0).Subtract(new TimeSpan(6, 0, 0, 0));
                fineSettimana = new DateTime(dataInput.Year, dataInput.Month, dataInput.Day, 23, 59, 59);
            }
            else
            {
                // Example: Wednesday is 3, so the start is 3 - 1 = 2 days earlier, Monday, and the
                // end is 7 - 3 = 4 days later, Sunday.
                inizioSettimana = new DateTime(dataInput.Year, dataInput.Month, dataInput.Day, 0, 0, 0).Subtract(new TimeSpan((Int32)dataInput.DayOfWeek - 1, 0, 0, 0));
                fineSettimana = new DateTime(dataInput.Year, dataInput.Month, dataInput.Day, 23, 59, 59).AddDays(7 - (Int32)dataInput.DayOfWeek);
            }
        }

        /// <summary>
        /// Restituisce l'intervallo come parametro di output in base al mese dell'anno dell'input.
        /// </summary>
        /// <param name="dataInput"></param>
        /// <param name="inizio"></param>
        /// <param name="fine"></param>
        public static void GetIntervalloMese(DateTime dataInput, out DateTime inizio, out DateTime fine)
        {
            // Both ends fall at midnight. The end is the last day of the month at 00:00, so for a
            // 30-day month the range is day 1 to day 30, both at 00:00.
            inizio = new DateTime(dataInput.Year, dataInput.Month, 1);
            fine = new DateTime(dataInput.Year, dataInput.Month, DateTime.DaysInMonth(dataInput.Year, dataInput.Month));
        }

        #endregion
        #region "Metodi statici privati"

        /// <summary>
        /// Walks a path of column names joined by the same separator literal that GetColonnaCustom
        /// uses to build cammino. Each segment is looked for only among the current level
        /// (livelloStop 1), and the walk then descends into that column's SottoAlbero. Returns the
        /// last column matched, or null for an empty path or as soon as a segment is not found.
        /// </summary>
        public static ColonnaPlanningADV GetColonnaCustomFromPath(List<ColonnaPlanningADV> albero,  String pathColonna)
        {
            ColonnaPlanningADV colonnaCustom = null;
            if (pathColonna == String.Empty)
            {
                return colonnaCustom;
            }

            List<ColonnaPlanningADV> path = albero;
            foreach (String nomeColonna in frwsys.Utility.DividiPath(pathColonna, "(t%64&jh"))
            {
                colonnaCustom = ValorePlanningADV.GetColonnaCustom(path, nomeColonna, 1);
                if (colonnaCustom == null)
                {
                    return colonnaCustom;
                }
                // The next segment is searched only among the children of the column just matched,
                // so equal names in different branches are told apart by their path.
                path = colonnaCustom.SottoAlbero;
            }

            return colonnaCustom;

        }

        /// <summary>
        /// Rintraccia e restituisce una ColonnaCustom a partire dal nome stringa di una personalizzata.
        /// Se non viene trovata restituisce null.
        /// </summary>
        /// <param name="albero"></param>
        /// <param name="nomeColonna"></param>
        /// <param name="livelloStop"></param>
        public static ColonnaPlanningADV GetColonnaCustom(List<ColonnaPlanningADV> albero,
            String nomeColonna, Int32 livelloStop)
        {
            // The public overload starts at level 1 and discards the path that was found.
            String cammino = String.Empty;
            return ValorePlanningADV.GetColonnaCustom(albero, nomeColonna, livelloStop, 1, ref cammino);
        }
        /// <summary>
        /// Rintraccia e restituisce una ColonnaCustom a partire dal nome stringa di una personalizzata.
        /// Se non viene trovata restituisce null.
        /// </summary>
        /// <param name="albero"></param>
        /// <param name="nomeColonna"></param>
        /// <param name="livelloStop"></param>
        private static ColonnaPlanningADV GetColonnaCustom(List<ColonnaPlanningADV> albero, 
            String nomeColonna, 
            Int32 livelloStop, 
            Int32 livelloAttuale, ref String cammino)
        {
            // Searches depth-first in list order: each column is compared by Testo before its
            // children are searched. Children are searched only while livelloAttuale <
            // livelloStop, so livelloStop 1 scans only the top level and 2 adds one level below
            // it. The first match wins, and every SottoAlbero read must be non-null.
            ColonnaPlanningADV ret;
            String appCammino;
            foreach (ColonnaPlanningADV cpa in albero)
            {
                // appCammino restarts from the caller's cammino for each sibling, so a branch that
                // fails leaves none of its names in the path.
                appCammino = cammino;
                if (cpa.Testo == nomeColonna)
                {
                    // On a match, cammino becomes the parent path plus this column's name, or just
                    // the name at the top level.
                    if (appCammino != String.Empty)
                        cammino = appCammino + "(t%64&jh" + cpa.Testo;
                    else
                        cammino = cpa.Testo;
                    return cpa;
                }
                if (cpa.SottoAlbero.Count > 0 && livelloAttuale < livelloStop)
                {
                    if (appCammino != String.Empty)
                        appCammino = appCammino + "(t%64&jh" + cpa.Testo;
                    else
                        appCammino = cpa.Testo;

                    // Example: column A has child B, and the search is for B with livelloStop 2. A
                    // does not match, so appCammino becomes "A". The level-2 call finds B and sets
                    // its cammino, which is appCammino here, to A, the separator and B. That value
                    // is then copied into this call's cammino.
                    ret = ValorePlanningADV.GetColonnaCustom(cpa.SottoAlbero, nomeColonna, livelloStop, livelloAttuale + 1, ref appCammino);
                    if (ret != null)
                    {
                        cammino = appCammino;
                        return ret;
                    }
                }
            }
            // Returns null when no column at the searched levels matches, and cammino is left as
            // the caller passed it.
            return null;
        }

        #endregion
    }
}
