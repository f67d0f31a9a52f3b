/*
 * Carries either the full state of a planning control or a single change to it, with the kind held
 * in mTipoValore. Each constructor fixes that kind and fills only the fields the kind needs.
 * AggiornaValore then merges a new value into an old one, copying only those fields.
 * ModificaAppuntamento and CancellaAppuntamento look up rows by XOID in the old value's
 * Appuntamenti table, so the old value must already hold a table, such as one set by a Completo
 * value. GetIntervalloSettimana is a standalone helper that gives the Monday-to-Sunday bounds
 * around a date.
 */
using System;
using ComFacadeGUI.FacadeComune.StruttureComuni.DsAppuntamenti;
using frwsys;
using System.Collections.Generic;
using System.Data;



namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Struttura rappresentante un valore di tipo 'ValorePlanning'.
    /// A seconda del tipo di modifica del valore, cambia la modifica
    /// che interviene in tutto il controllo.
    /// </summary>
    [Serializable]
    public class ValorePlanning
    {
        /// <summary>
        /// These names are the keys AggiornaValore looks up in AppuntamentoModificato.Valori for
        /// ModificaAppuntamento; Titolo, Testo and ColonnaCustom must hold strings, Inizio and Fine
        /// DateTime, Master and Stato boxed int, or the casts there throw InvalidCastException.
        /// </summary>
        public const string NomeColonnaTitolo = "Titolo";
        public const string  NomeColonnaTesto = "Testo";
        public const string NomeColonnaInizio = "Inizio";
        public const string NomeColonnaFine = "Fine";
        public const string NomeColonnaMaster = "Master";
        public const string NomeColonnaCustom = "ColonnaCustom";
        public const string NomeColonnaStato = "Stato";
        public const string NomeColonnaTooltip = "Tooltip";

        

        


        /// <summary>
        /// Day-visibility flags read by IsGiornoLavorativo; only the two Completo constructors set
        /// them, so every other kind of value leaves them all false.
        /// </summary>
        private bool mIsLunedi;
        private bool mIsMartedi;
        private bool mIsMercoledi;
        private bool mIsGiovedi;
        private bool mIsVenerdi;
        private bool mIsSabato;
        private bool mIsDomenica;
        /// <summary>
        /// Chosen by the constructor and exposed read-only, so a value's kind cannot change later;
        /// AggiornaValore switches on it to decide what to copy.
        /// </summary>
        private TipoValorePlanning mTipoValore;
        /// <summary>
        /// The Completo constructors set these to today's date at 08:00 and 18:00, so the date part
        /// is the construction day, not the planning day.
        /// </summary>
        private DateTime mOraLavoroDa;
        private DateTime mOraLavoroA;
        private Granularita mGranularita;
        private TipoVisualizzazionePlanning mTipoVisualizzazione;
        private List<string> mColonneCustom;        
        private bool mIsPannelloMeseVisibile;
        /// <summary>
        /// Starting from DateTime.Now means values built by constructors that never touch the
        /// selection still carry the current time instead of DateTime.MinValue.
        /// </summary>
        private DateTime mSelezioneCalendarioDa = DateTime.Now;
        private DateTime mSelezioneCalendarioA = DateTime.Now;
        private string mColonnaCustomSelezionata;
        /// <summary>
        /// XOIDs of the selected appointments; null in Completo values, and in CancellaAppuntamento
        /// a null list picks the single-row deletion through AppuntamentoModificato instead of
        /// deleting by list.
        /// </summary>
        private List<int> mSelezioneAppuntamenti;
        private DtAppuntamentiDataTable mAppuntamenti;
        private ValoreRiga mAppuntamentoModificato;
        private DateTime mDataInizio;
        private DateTime mDataFine;
        /// <summary>
        /// Defaults to true; it is cleared only by the Completo constructor for spans shorter than
        /// seven days, or by the view-type constructor's argument.
        /// </summary>
        private bool mIsSoloOrarioLavorativo = true;
        private int mNumeroPaginaCustom;
       

        #region "Proprieta"

        public bool IsLunedi
        {
            get { return mIsLunedi; }
            set { mIsLunedi = value; }
        }

        public bool IsMartedi
        {
            get { return mIsMartedi; }
            set { mIsMartedi = value; }
        }

        public bool IsMercoledi
        {
            get { return mIsMercoledi; }
            set { mIsMercoledi = value; }
        }

        public bool IsGiovedi
        {
            get { return mIsGiovedi; }
            set { mIsGiovedi = value; }
        }

        public bool IsVenerdi
        {
            get { return mIsVenerdi; }
            set { mIsVenerdi = value; }
        }

        public bool IsSabato
        {
            get { return mIsSabato; }
            set { mIsSabato = value; }
        }

        public bool IsDomenica
        {
            get { return mIsDomenica; }
            set { mIsDomenica = value; }
        }

        public DateTime OraLavoroDa
        {
            get { return mOraLavoroDa; }
            set { mOraLavoroDa = value; }
        }

        public DateTime OraLavoroA
        {
            get { return mOraLavoroA; }
            set { mOraLavoroA = value; }
        }

        public Granularita Granularita
        {
            get { return mGranularita; }
            set { mGranularita = value; }
        }

        public TipoVisualizzazionePlanning TipoVisualizzazione
        {
            get { return mTipoVisualizzazione; }
            set { mTipoVisualizzazione = value; }
        }

        /// <summary>
        /// Filled only by the GiornoCustom constructor; other kinds leave it null.
        /// </summary>
        public List<string> ColonneCustom
        {
            get { return mColonneCustom; }
            set { mColonneCustom = value; }
        }

        public bool IsPannelloMeseVisibile
        {
            get { return mIsPannelloMeseVisibile; }
            set { mIsPannelloMeseVisibile = value; }
        }

        public TipoValorePlanning TipoValore
        {
            get { return mTipoValore; }
        }

        /// <summary>
        /// The internal setter lets code in this assembly, such as AggiornaValore, move the
        /// selection while callers outside only read it.
        /// </summary>
        public DateTime SelezioneCalendarioDa
        {
            get { return mSelezioneCalendarioDa; }
            internal set { mSelezioneCalendarioDa = value; }
        }

        public DateTime SelezioneCalendarioA
        {
            get { return mSelezioneCalendarioA; }
            internal set { mSelezioneCalendarioA = value; }
        }

    

        public List<int> SelezioneAppuntamenti
        {
            get { return mSelezioneAppuntamenti; }
            set { mSelezioneAppuntamenti = value; }
        }

        public string ColonnaCustomSelezionata
        {
            get { return mColonnaCustomSelezionata; }
            set { mColonnaCustomSelezionata = value; }
        }

        /// <summary>
        /// Replaced wholesale by ModificaAppuntamenti and edited row by row by ModificaAppuntamento
        /// and CancellaAppuntamento in AggiornaValore.
        /// </summary>
        public DtAppuntamentiDataTable Appuntamenti
        {
            get { return mAppuntamenti; }
            internal set { mAppuntamenti = value; }
        }

        /// <summary>
        /// Holds the row a ValoreRiga-based change refers to; it stays null in values built from a
        /// list of XOIDs.
        /// </summary>
        public ValoreRiga AppuntamentoModificato
        {
            get { return mAppuntamentoModificato; }
            internal set { mAppuntamentoModificato = value; }
        }

        public DateTime DataInizio
        {
            get { return mDataInizio; }
            set { mDataInizio = value; }
        }
        

        public DateTime DataFine
        {
            get { return mDataFine;  }
            set { mDataFine = value; }
        }


        /// <summary>
        ///  Se impostato a FALSE utilizza tutti e 24 le ore per determinare la GUI.
        /// </summary>
        public bool IsSoloOrarioLavorativo
        {
            get { return mIsSoloOrarioLavorativo; }
            set { mIsSoloOrarioLavorativo = value; }
        }

        /// <summary>
        /// Paired with ColonnaCustomSelezionata; only the seven-argument selection constructor sets
        /// it, and AggiornaValore copies it on every ModificaSelezione.
        /// </summary>
        public int NumeroPaginaCustom
        {
            get { return mNumeroPaginaCustom; }
            set { mNumeroPaginaCustom = value; }
        }


        #endregion

        #region "Costruttori"

        /// <summary>
        /// Costruttore chiamato quando modifico l'intervallo visualizzato in planning.
        /// </summary>
        /// <param name="dataInizio"></param>
        /// <param name="dataFine"></param>
        public ValorePlanning(DateTime dataInizio, DateTime dataFine)
        {
            // AggiornaValore copies only DataInizio and DataFine for this kind, leaving view type
            // and appointments as they were.
            mTipoValore = TipoValorePlanning.ModificaIntervallo;
            mDataInizio = dataInizio;
            mDataFine = dataFine;
        }

        public ValorePlanning(DateTime dataInizio, DateTime dataFine,  List<int> xoidAppuntamenti,
           bool isPannelloMeseVisibile,  Granularita granularita)
        {
            // The two dates go into the calendar selection, not into DataInizio/DataFine;
            // ColonnaCustomSelezionata stays null and NumeroPaginaCustom 0, and since
            // AggiornaValore copies them too, applying this value clears any earlier custom column
            // and page.
            mTipoValore = TipoValorePlanning.ModificaSelezione;
            mSelezioneCalendarioDa = dataInizio;
            mSelezioneCalendarioA = dataFine;
            mSelezioneAppuntamenti = xoidAppuntamenti;
            mIsPannelloMeseVisibile = isPannelloMeseVisibile;
           
            mGranularita = granularita;
            
        }


        /// <summary>
        /// Same as the previous overload but also carries the selected custom column and its page
        /// number, so both survive the ModificaSelezione merge.
        /// </summary>
        public ValorePlanning(DateTime dataInizio, DateTime dataFine, string nomeColonnaCustom, int numPagina,  List<int> xoidAppuntamenti,
           bool isPannelloMeseVisibile,  Granularita granularita)
        {
            mTipoValore = TipoValorePlanning.ModificaSelezione;
            mSelezioneCalendarioDa = dataInizio;
            mSelezioneCalendarioA = dataFine;
            mSelezioneAppuntamenti = xoidAppuntamenti;
            mIsPannelloMeseVisibile = isPannelloMeseVisibile;
            
            mGranularita = granularita;
            mColonnaCustomSelezionata = nomeColonnaCustom;
			mNumeroPaginaCustom = numPagina;
       
        }




        public ValorePlanning(ValoreRiga appuntamento, TipoValorePlanning tipoValore)
        {
            mTipoValore = tipoValore;

            // Only these four kinds use a single row; any other kind throws
            // ErroreInternoApplicazione so a value cannot be built with fields its kind would
            // ignore.
            if (tipoValore == TipoValorePlanning.NuovoAppuntamento || 
                tipoValore == TipoValorePlanning.ModificaAppuntamento ||
                tipoValore == TipoValorePlanning.ApriAppuntamento ||
                tipoValore == TipoValorePlanning.CancellaAppuntamento)
            {   
                mAppuntamentoModificato = appuntamento;
            }
            else
            {
                throw new ErroreInternoApplicazione("Tipo valore non valido. Utilizzare un altro costruttore.");
            }

            
        }

        public ValorePlanning(List<int> xoidAppuntamenti, TipoValorePlanning tipoValore)
        {
            mTipoValore = tipoValore;

            // Only bulk deletion uses a list; AppuntamentoModificato stays null here, so
            // AggiornaValore must take the list branch, which it does because the list is the
            // branch test.
            if(tipoValore == TipoValorePlanning.CancellaAppuntamento)
            {
                mSelezioneAppuntamenti = xoidAppuntamenti;
            }
            else
            {
                throw new ErroreInternoApplicazione("Tipo valore non valido. Utilizzare un altro costruttore.");
            }

        }

        /// <summary>
        /// Costruttore utilizzato quando cambia il tipo di visualizzazione
        /// da parte dell'utente (Giorno, settimana, Soli Turni Lavorativi...).
        /// </summary>
        /// <param name="tipoVisualizzazione"></param>
        /// <param name="isSoloOrarioLavorativo">Indica se la visualizzazione potrà mostrare tutte e 24 le ore di un giorno o se solo quelle lavorative.</param>
        public ValorePlanning(TipoVisualizzazionePlanning tipoVisualizzazione, bool isSoloOrarioLavorativo)
        {
            // AggiornaValore copies exactly these two fields for this kind.
            mTipoValore = TipoValorePlanning.ModificaTipoVisualizzazione;
            mTipoVisualizzazione = tipoVisualizzazione;
            mIsSoloOrarioLavorativo = isSoloOrarioLavorativo;
        }

        /// <summary>
        /// Costruttore chiamato quando l'utente modifica un appuntamento nel planning.
        /// </summary>
        /// <param name="dtAppuntamenti"></param>
        public ValorePlanning(DtAppuntamentiDataTable dtAppuntamenti)
        {
            // The table reference itself is stored; AggiornaValore puts the same object into the
            // old value, so later row edits through either value affect both.
            mTipoValore = TipoValorePlanning.ModificaAppuntamenti;
            mAppuntamenti = dtAppuntamenti;
        }

        /// <summary>
        /// Costruttore unico. Obbliga a dare tutte le informazioni disponibili durante la chiamata in fase
        /// di creazione del valore.
        /// </summary>
        /// <param name="dataInizio"></param>
        /// <param name="dataFine"></param> 
        /// <param name="appuntamenti"></param>
        public ValorePlanning(DateTime dataInizio, DateTime dataFine, DtAppuntamentiDataTable appuntamenti)
        {
            mTipoValore = TipoValorePlanning.Completo;
            mDataInizio = dataInizio;
            mDataFine = dataFine;
            mAppuntamenti = appuntamenti;

            // TimeSpan.Days counts whole days and drops the rest, which decides the view below.
            TimeSpan ts = dataFine - dataInizio;

            // Examples: 1 Mar 00:00 to 1 Mar 23:59 gives 0, Giorno; 1 Mar to 8 Mar at the same
            // hour gives 7, Settimana within working hours; 1 Mar to 4 Mar gives 3, Settimana over
            // 24 hours; 1 Mar to 15 Mar gives 14, Intervallo. A Monday 00:00 to Sunday 23:59:59
            // range from GetIntervalloSettimana gives 6, so it lands in the 24-hour week branch.
            if(ts.Days == 0)
            {
                mTipoVisualizzazione = TipoVisualizzazionePlanning.Giorno;
            }
            else if(ts.Days == 7)
            {
                mTipoVisualizzazione= TipoVisualizzazionePlanning.Settimana;
            }
            else if(ts.Days < 7)
            {
                // A negative span, with dataFine before dataInizio, has negative Days and also
                // ends up in this branch.
                mTipoVisualizzazione = TipoVisualizzazionePlanning.Settimana;
                mIsSoloOrarioLavorativo = false;
            }
            else
            {
                mTipoVisualizzazione = TipoVisualizzazionePlanning.Intervallo;
            }    

            // A full value starts with no appointment selected, the month panel hidden and only
            // Monday to Friday visible.
            mSelezioneAppuntamenti = null;
            mIsPannelloMeseVisibile = false;

            this.IsLunedi = true;
            this.IsMartedi = true;
            this.IsMercoledi = true;
            this.IsGiovedi = true;
            this.IsVenerdi = true;
            this.IsSabato = false;
            this.IsDomenica = false;

            // Working hours and a thirty-minute granularity are fixed defaults here; later changes
            // come through the setters or a ModificaSelezione value for the granularity.
            mOraLavoroDa = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 8, 0, 0);
            mOraLavoroA = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 18, 0, 0);
            mGranularita = Granularita.Trenta;
            


        }

        /// <summary>
        /// Costruttore unico. Obbliga a dare tutte le informazioni disponibili durante la chiamata in fase
        /// di creazione del valore.
        /// </summary>
        /// <param name="dataPlanning"></param>
        /// <param name="appuntamenti"></param>
        /// <param name="colonneCustom"></param>
        public ValorePlanning(DateTime dataPlanning, DtAppuntamentiDataTable appuntamenti, List<string> colonneCustom)
        {
            // Single-day view split into custom columns: start and end are the same date, all
            // seven days are visible, and IsSoloOrarioLavorativo keeps its field default of true.
            mTipoValore = TipoValorePlanning.Completo;
            mDataInizio = dataPlanning;
            mDataFine = dataPlanning;
            mAppuntamenti = appuntamenti;            
            mColonneCustom = colonneCustom;
            mIsPannelloMeseVisibile = false;

            mTipoVisualizzazione = TipoVisualizzazionePlanning.GiornoCustom;


            mSelezioneAppuntamenti = null;
            this.IsLunedi = true;
            this.IsMartedi = true;
            this.IsMercoledi = true;
            this.IsGiovedi = true;
            this.IsVenerdi = true;
            this.IsSabato = true;
            this.IsDomenica = true;

            mOraLavoroDa = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 8, 0, 0);
            mOraLavoroA = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 18, 0, 0);
            mGranularita = Granularita.Trenta;



        }

        #endregion



        #region "Shared"

        /// <summary>
        /// Most kinds edit vecchio in place and return it; Completo returns nuovo and leaves
        /// vecchio untouched, so callers must use the return value. Kinds with no case here, such
        /// as ApriAppuntamento, return vecchio unchanged.
        /// </summary>
        public static ValorePlanning AggiornaValore(ValorePlanning vecchio, ValorePlanning nuovo)
        {
            switch (nuovo.mTipoValore)
            {
                case TipoValorePlanning.Completo:
                    vecchio = nuovo;
                    break;

                // Every selection field is overwritten, nulls included, so the new value must
                // carry the whole selection, not just what changed.
                case TipoValorePlanning.ModificaSelezione:
                    vecchio.SelezioneCalendarioA = nuovo.SelezioneCalendarioA;
                    vecchio.SelezioneCalendarioDa = nuovo.SelezioneCalendarioDa;
                    vecchio.ColonnaCustomSelezionata = nuovo.ColonnaCustomSelezionata;
                    vecchio.SelezioneAppuntamenti = nuovo.SelezioneAppuntamenti;
                    vecchio.IsPannelloMeseVisibile = nuovo.IsPannelloMeseVisibile;
                    vecchio.Granularita = nuovo.Granularita;
					vecchio.NumeroPaginaCustom = nuovo.NumeroPaginaCustom;
                  

                    break;

                case TipoValorePlanning.ModificaTipoVisualizzazione:
                    vecchio.TipoVisualizzazione = nuovo.TipoVisualizzazione;
                    vecchio.IsSoloOrarioLavorativo = nuovo.IsSoloOrarioLavorativo;
                    break;

                case TipoValorePlanning.ModificaAppuntamenti:
                    vecchio.Appuntamenti = nuovo.Appuntamenti;
                    break;

                case TipoValorePlanning.ModificaAppuntamento:
                // Looks up the row by XOID written as a quoted literal in a DataTable.Select
                // filter; exactly one match is required, otherwise the method throws.
                DataRow[] drArr= vecchio.Appuntamenti.Select("XOID = '" + nuovo.AppuntamentoModificato.XOIDRiga + "'");
                    
                    if(drArr.Length == 1)
                    {

                        DtAppuntamentiRow dtRow = (DtAppuntamentiRow) drArr[0];

                        // Only columns whose key is present in Valori are written, so a partial
                        // ValoreRiga updates just those fields of the row.
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaTitolo))
                        {
                            dtRow.Titolo = (string) nuovo.AppuntamentoModificato.Valori[NomeColonnaTitolo];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaTesto))
                        {
                            dtRow.Testo = (string) nuovo.AppuntamentoModificato.Valori[NomeColonnaTesto];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaInizio))
                        {
                            dtRow.Inizio = (DateTime) nuovo.AppuntamentoModificato.Valori[NomeColonnaInizio];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaFine))
                        {
                            dtRow.Fine = (DateTime) nuovo.AppuntamentoModificato.Valori[NomeColonnaFine];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaCustom))
                        {
                            dtRow.ColonnaCustom = (string) nuovo.AppuntamentoModificato.Valori[NomeColonnaCustom];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaMaster))
                        {
                            dtRow.Master = (int) nuovo.AppuntamentoModificato.Valori[NomeColonnaMaster];
                        }
                        if (nuovo.AppuntamentoModificato.Valori.Contains(NomeColonnaStato))
                        {
                            dtRow.Stato = (int) nuovo.AppuntamentoModificato.Valori[NomeColonnaStato];
                        }
                    }
                    else
                    {
                        throw new ErroreInternoApplicazione("Modifica di un appuntamento non presente nel datatablew degli appuntamenti.");
                    }

                    break;

                // The new row is only recorded in AppuntamentoModificato; nothing is added to the
                // Appuntamenti table here.
                case TipoValorePlanning.NuovoAppuntamento:
                    vecchio.AppuntamentoModificato = nuovo.AppuntamentoModificato;
                    break;

                case TipoValorePlanning.CancellaAppuntamento:

                    // A null list means the change came from the ValoreRiga constructor, so the
                    // single row is found through AppuntamentoModificato; no match or several
                    // matches removes nothing and raises no error.
                    if (nuovo.mSelezioneAppuntamenti == null)
                    {
                        DataRow[] drSingolo = vecchio.Appuntamenti.Select("XOID = '" + nuovo.AppuntamentoModificato.XOIDRiga + "'");

                        if (drSingolo.Length == 1)
                        {
                            vecchio.Appuntamenti.RemoveDtAppuntamentiRow((DtAppuntamentiRow) drSingolo[0]);
                        }
                    }
                    else
                    foreach(int xoid in nuovo.mSelezioneAppuntamenti)
                    {
                        // Each XOID is compared as an unquoted number; XOIDs with no matching row
                        // are skipped, so a partly stale list still deletes the rows that exist.
                        DataRow[] dr = vecchio.Appuntamenti.Select("XOID = " + xoid);

                        if(dr.Length == 1)
                        {
                            vecchio.Appuntamenti.RemoveDtAppuntamentiRow((DtAppuntamentiRow) dr[0]);
                        }
                    }

               

                    break;

                case TipoValorePlanning.ModificaIntervallo:

                    // Only the displayed range moves; TipoVisualizzazione stays as it was even if
                    // the new span would suit another view.
                    vecchio.DataInizio = nuovo.DataInizio;
                    vecchio.DataFine= nuovo.DataFine;                   

                    break;

            }
            return vecchio;
        }



        /// <summary>
        /// Indica se il giorno della settimana specificato è da visualizzare nel planning nella selezione corrente.
        /// </summary>
        /// <param name="giorno"></param>
        /// <returns></returns>
        public bool IsGiornoLavorativo(DayOfWeek giorno)
        {
            // Maps the day to its visibility flag; a day whose flag is false returns false, and so
            // does any value outside the seven cases.
            bool ret = false;

            switch(giorno)
            {
                case System.DayOfWeek.Monday:
                    if(this.IsLunedi)
                    {
                        ret = true;
                    }
                    break;

                case System.DayOfWeek.Tuesday:
                    if (this.IsMartedi)
                    {
                        ret = true;
                    }
                    break;

                case System.DayOfWeek.Wednesday:
                    if (this.IsMercoledi)
                    {
                        ret = true;
                    }
                    break;

                case System.DayOfWeek.Thursday:
                    if (this.IsGiovedi)
                    {
                        ret = true;
                    }
                    break;

                case System.DayOfWeek.Friday:
                    if (this.IsVenerdi)
                    {
                        ret = true;
                    }
                    break;

                case System.DayOfWeek.Saturday:
                    if (this.IsSabato)
                    {
                        ret = true;
                    }
                    break;

                case System.DayOfWeek.Sunday:
                    if (this.IsDomenica)
                    {
                        ret = true;
                    }
                    break;
            }

            return ret;        
        }





        /// <summary>
        /// Calcola l'intervallo di una settimana completa (Lunedì-Domenica) partendo da un
        /// valore Data generico
        /// </summary>
        /// <param name="dataInput">DateTime. Valore iniziale rappresentante una possibile data
        /// all'interno di una Settimana</param>
        /// <param name="inizioSettimana">OUT DateTime. Indica l'inizio della settimana corrente (Lunedì)</param>
        /// <param name="fineSettimana">OUT DateTime. indica la fine della settimana corrente (Domenica)</param>
        public static void GetIntervalloSettimana(DateTime dataInput, out DateTime inizioSettimana,
            out DateTime fineSettimana)
        {
            //numero del giorno della settimana: Domenica è 0, Lunedì è 1 ... Sabato è 6
            int dow = (int) dataInput.DayOfWeek;

            //Caso particolare se la data corrente è Domenica: l'inizio è il lunedì
            //di 6 giorni prima e la fine è la data stessa
            if (dow == 0)
            {
                // Example: Sunday 10 March 15:30 gives Monday 4 March 00:00 to Sunday 10 March
                // 23:59:59; the input time is discarded because the dates are rebuilt from year,
                // month and day, and DateTime arithmetic handles month and year boundaries.
                inizioSettimana = (new DateTime(dataInput.Year, dataInput.Month,
                                                dataInput.Day, 0, 0, 0))
                    .Subtract(new TimeSpan(6, 0, 0, 0));
                fineSettimana = new DateTime(dataInput.Year, dataInput.Month, dataInput.Day, 23, 59, 59);
                // Returning here is needed: with dow 0 the general formula would subtract minus
                // one day and add seven, giving the following Monday to Sunday. For other days,
                // e.g. Wednesday 12 March (dow 3), the start is 12 minus 2 = Monday 10 at 00:00
                // and the end 12 plus 4 = Sunday 16 at 23:59:59.
                return;
            }

            //Se non è Domenica: tolgo i giorni di distanza dal lunedì precedente
            //es: se oggi è mercoledì devo togliere 2 giorni
            inizioSettimana = (new DateTime(dataInput.Year, dataInput.Month,
                                            dataInput.Day, 0, 0, 0))
                .Subtract(new TimeSpan(dow - 1, 0, 0, 0));

            //La fine della settimana è la Domenica successiva
            fineSettimana =
                (new DateTime(dataInput.Year, dataInput.Month, dataInput.Day, 23, 59, 59)).AddDays(
           7  - dow);
        }


      

        #endregion

       
    }
}
