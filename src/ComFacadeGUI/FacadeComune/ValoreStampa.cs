/*
 * Holds one print job, which is either a table with a C1Report XML layout, raw printer strings or
 * a fiscal command, and moves it between processes by binary serialization to Base64. Layout
 * generation builds C1Report objects from DataViews: column widths are measured with GDI+, the
 * page is set from PageSettings, and groups and aggregates come from FrwSubTotali. The result is
 * stored as a "Reports" XML string in Impostazioni. Export loads that XML back through LoadReport,
 * binds the tables and detail subreports, and renders to a file or stream. Before export,
 * GetValoreStampaXC1 renames columns across the whole TableFacade tree and ControllaImpostazioni
 * prunes the XML.
 */
using System;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics;
using System.IO;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using Ax.System;
using C1.C1Report;
using Microsoft.Win32;
using frwServer.Comune;
using frwsys;
using ComFacadeLogic;
using System.Drawing.Imaging;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Gestisce la stampa verso stampante di un datatable con report.
	/// E' inoltre in grado di presentare il risultato possibile 
	/// di anteprima a schermo
	/// </summary>
    [Serializable]
    public sealed class ValoreStampa : ISerializable
	{
    /// <summary>
    /// Each instance copies the four static settings below when it is constructed. During
    /// deserialization the stored values then overwrite them. Later changes to the statics do not
    /// reach existing instances; NumGrafici, NumGauge and the menu and title properties read these
    /// copies.
    /// </summary>
    private int mNumGraficiSupportati = NumGraficiSupportati;
    private int mNumGaugeSupportati = NumGaugeSupportati;
    private bool mMostraGerarchiaVociMenu = MostraGerarchiaVociMenu;
    private bool mSostituzioneAutomaticaTitoliReport = SostituzioneAutomaticaTitoliReport;

    /// <summary>
    /// Process-wide defaults. A value of -1 for the chart or gauge count means no limit, because
    /// ControllaImpostazioni removes custom fields only when the limit differs from -1. LoadReport
    /// reads SostituzioneAutomaticaTitoliReport directly rather than through the instance copy.
    /// </summary>
    public static int NumGraficiSupportati = -1;
    public static int NumGaugeSupportati = -1;
    public static bool MostraGerarchiaVociMenu = true;
    public static bool SostituzioneAutomaticaTitoliReport = false;

    #region Campi

    /// <summary>
    /// Upper bound on the columns considered when measuring widths and placing fields. It is also
    /// subtracted, in hundredths of an inch, from the page size built for the RTF layout.
    /// </summary>
    private const int MaxColLayoutTabellare = 20;
    /// <summary>
    /// Format for a subreport link expression. With {0} = "IdOrdine" and {1} = "Id" it yields
    /// "[IdOrdine] = '" &amp; [Id] &amp; "'", a report expression whose value is the filter text
    /// for the detail rows.
    /// </summary>
    private const string TestoConnessioneReport = "\"[{0}] = '\" & [{1}] & \"'\"";
    /// <summary>
    /// Horizontal gap in twips between adjacent fields. In pixel terms CalcolaLarghezzaColonne
    /// rounds 50/15 to 3 and adds 1.
    /// </summary>
    private const int DistanzaTraCampi = 50;
    /// <summary>
    /// Width in pixels given to every column when widths are not measured; PixelToTwips turns 200
    /// px into 3000 twips.
    /// </summary>
    private const int LarghezzaColonneStandard = 200;

		private TableFacade mTestata;
		private string mImpostazioni;
    /// <summary>
    /// Decides whether GetObjectData writes the table. The data constructors set it and one
    /// serialization resets it. It is not itself serialized, so a deserialized instance starts with
    /// it false.
    /// </summary>
    private bool mIsFonteModificata;
    private TipoStampa mTipoStampa;
    private ImpostazioniStampante mImpostazioniStampante;
    private ComandoFiscale mComandoFiscale;
    private TipoDocumentoFiscale mTipoDocumentoFiscale;
    /// <summary>
    /// Not serialized. A deserialized instance gets this initializer value again, since field
    /// initializers also run in the serialization constructor.
    /// </summary>
    private string mStringaValuta = "EURO";
    private object mValoreComandoFiscale;
    private string[] mValoreStringaDaStampare;
    private string[] mValoreStringaTicketPos;
    private bool mStampaAsincrona;
    private bool mIsRicalcolaLayout;
    /// <summary>
    /// Stored and serialized as a Hashtable byte array; this class only exposes it through
    /// ListaComandiEscPos.
    /// </summary>
    Dictionary<string, int> mListaComandiEscPos = new Dictionary<string, int>();
    private string mDescrizioneLayout;
    private bool mIsStampaScontrinoFiscale;
    private bool mIsGestioneErroriServer;
    private string mMessaggioDisplay = string.Empty;
    Dictionary<string, object> mDizParametriStampaClient = new Dictionary<string, object>();
    Dictionary<CampoDescrizioneCustomStampa, string> mDizDescrizioni = new Dictionary<CampoDescrizioneCustomStampa, string>();

    private bool mForzaAggiornamentoSubtotali;
    private bool mStampaSoloSeDocumentoInCorso;
    #endregion

		#region Metodi statici per serializzazione

		/// <summary>
		/// Questo costruttore è stato aggiunto per implementare l'interfaccia <see cref="ISerializable"/>
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		private ValoreStampa(SerializationInfo info, StreamingContext context)
		{
			// Reads the same keys GetObjectData writes, so a key renamed on one side only stops
			// the other side from finding it. mTestata arrives null whenever the sender's table
			// was unchanged or had already been sent once.
			mTestata =  (TableFacade)info.GetValue("mTestata", typeof(TableFacade));
			mImpostazioni = info.GetString("mImpostazioni");
			mTipoStampa = (TipoStampa) info.GetValue("mTipoStampa", typeof(TipoStampa));
			mImpostazioniStampante = (ImpostazioniStampante) info.GetValue("mImpostazioniStampante", typeof(ImpostazioniStampante));
			mValoreStringaDaStampare = (string[]) info.GetValue("mValoreStringaDaStampare", typeof(string[]));
			// The key ends in "2" while the field name does not; GetObjectData uses the same key,
			// and the two must stay in step.
			mValoreStringaTicketPos = (string[]) info.GetValue("mValoreStringaTicketPos2", typeof(string[]));
			mStampaAsincrona = info.GetBoolean("mStampaAsincrona");
			mComandoFiscale = (ComandoFiscale) info.GetValue("mComandoFiscale", typeof(ComandoFiscale));
			mTipoDocumentoFiscale = (TipoDocumentoFiscale) info.GetValue("mTipoDocumentoFiscale", typeof(TipoDocumentoFiscale));
			mValoreComandoFiscale= info.GetValue("mValoreComandoFiscale", typeof(object));
			mIsRicalcolaLayout = info.GetBoolean("mIsRicalcolaLayout");
      mListaComandiEscPos = new Dictionary<string, int>();
      // The dictionaries travel as byte arrays made by Utility.SerializzaOggetto from a Hashtable.
      // Here each array goes back through Utility.DeserializzaOggetto, and
      // UtilityComFacGui.PopolaDictionary copies its entries into a fresh typed dictionary.
      UtilityComFacGui.PopolaDictionary(mListaComandiEscPos, (Hashtable)Utility.DeserializzaOggetto((byte[])info.GetValue("mListaComandiEscPos", typeof(byte[]))));
      mMessaggioDisplay = info.GetString("mMessaggioDisplay");
			mDescrizioneLayout = info.GetString("mDescrizioneLayout");
      mIsStampaScontrinoFiscale = info.GetBoolean("mIsStampaScontrinoFiscale");
      mIsGestioneErroriServer = info.GetBoolean("mIsGestioneErroriServer");
      mDizParametriStampaClient = new Dictionary<string, object>();
      UtilityComFacGui.PopolaDictionary(mDizParametriStampaClient, (Hashtable)Utility.DeserializzaOggetto((byte[])info.GetValue("mDizParametriStampaClient", typeof(byte[]))));
      mDizDescrizioni = new Dictionary<CampoDescrizioneCustomStampa, string>();
      UtilityComFacGui.PopolaDictionary(mDizDescrizioni, (Hashtable)Utility.DeserializzaOggetto((byte[])info.GetValue("mDizDescrizioni", typeof(byte[]))));
      mForzaAggiornamentoSubtotali = info.GetBoolean("mForzaAggiornamentoSubtotali");
      mStampaSoloSeDocumentoInCorso = info.GetBoolean("mStampaSoloSeDocumentoInCorso");
      // Overwrites the values the field initializers copied from the local statics, so the
      // receiver keeps the sender's limits and flags.
      mNumGraficiSupportati = info.GetInt32("mNumGraficiSupportati");
      mNumGaugeSupportati = info.GetInt32("mNumGaugeSupportati");
      mMostraGerarchiaVociMenu = info.GetBoolean("mMostraGerarchiaVociMenu");
      mSostituzioneAutomaticaTitoliReport = info.GetBoolean("mSostituzioneAutomaticaTitoliReport");
		}

    /// <summary>
    /// Metodo derivato da <see cref="ISerializable"/>
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The table is written only once per change: after the write the flag is cleared, so
      // serializing the same instance again sends null for mTestata. Callers who need the data
      // sent again must set IsFonteModificata to true first.
      if (mIsFonteModificata && mTestata != null)
      {
        info.AddValue("mTestata", mTestata);
        mIsFonteModificata = false;
      }
      else info.AddValue("mTestata", null);
      info.AddValue("mImpostazioni", mImpostazioni);
      info.AddValue("mTipoStampa", mTipoStampa);
      info.AddValue("mImpostazioniStampante", mImpostazioniStampante);
      info.AddValue("mValoreStringaDaStampare", mValoreStringaDaStampare);
      info.AddValue("mValoreStringaTicketPos2", mValoreStringaTicketPos);
      info.AddValue("mStampaAsincrona", mStampaAsincrona);
      info.AddValue("mComandoFiscale", mComandoFiscale);
      info.AddValue("mTipoDocumentoFiscale", mTipoDocumentoFiscale);
      info.AddValue("mValoreComandoFiscale", mValoreComandoFiscale);
      info.AddValue("mIsRicalcolaLayout", mIsRicalcolaLayout);
      // Typed dictionaries are copied into a Hashtable and serialized separately to a byte array;
      // the constructor reverses this for the same three keys.
      info.AddValue("mListaComandiEscPos", Utility.SerializzaOggetto(new Hashtable(mListaComandiEscPos)));
      info.AddValue("mMessaggioDisplay", mMessaggioDisplay);
      info.AddValue("mDescrizioneLayout", mDescrizioneLayout);
      info.AddValue("mIsStampaScontrinoFiscale", mIsStampaScontrinoFiscale);
      info.AddValue("mIsGestioneErroriServer", mIsGestioneErroriServer);
      info.AddValue("mDizParametriStampaClient", Utility.SerializzaOggetto(new Hashtable(mDizParametriStampaClient)));
      info.AddValue("mDizDescrizioni", Utility.SerializzaOggetto(new Hashtable(mDizDescrizioni)));
      info.AddValue("mForzaAggiornamentoSubtotali", mForzaAggiornamentoSubtotali);
      info.AddValue("mStampaSoloSeDocumentoInCorso", mStampaSoloSeDocumentoInCorso);
      info.AddValue("mNumGraficiSupportati", mNumGraficiSupportati);
      info.AddValue("mNumGaugeSupportati", mNumGaugeSupportati);
      info.AddValue("mMostraGerarchiaVociMenu", mMostraGerarchiaVociMenu);
      info.AddValue("mSostituzioneAutomaticaTitoliReport", mSostituzioneAutomaticaTitoliReport);
    }

    /// <summary>
    /// Serializza l'istanza corrente trasformandola in una stringa Base64
    /// </summary>
    /// <returns>stringa Base64 di ValoreStampa</returns>
    public string Serializza()
    {
      string valore = string.Empty;
      using (MemoryStream memStream = new MemoryStream())
      {
        // BinaryFormatter writes the object graph through GetObjectData, so producing the string
        // also clears IsFonteModificata as a side effect.
        BinaryFormatter binFormatter = new BinaryFormatter();
        binFormatter.Serialize(memStream, this);
        // Serialize leaves the position at the end, so the stream is rewound before its whole
        // content is copied into the byte array in one Read.
        memStream.Position = 0;

        byte[] read = new byte[memStream.Length];
        memStream.Read(read, 0, (int)memStream.Length);
        valore = System.Convert.ToBase64String(read);
      }
      return valore;
    }

    /// <summary>
    /// Deserializza una stringa Base64 convertendola in un'istanza di tipo <see cref="ValoreStampa"/>
    /// </summary>
    /// <param name="valore">stringa Base64</param>
    /// <returns>
    /// Istanza di tipo <see cref="ValoreStampa"/>
    /// </returns>
    public static ValoreStampa Deserializza(string valore)
    {
      ValoreStampa vs = null;
      using (MemoryStream memStream = new MemoryStream())
      {
        BinaryFormatter binFormatter = new BinaryFormatter();
        // FromBase64String throws FormatException on text that is not Base64. The decoded bytes
        // are written, the stream is rewound, and the private serialization constructor rebuilds
        // the instance.
        byte[] write = Convert.FromBase64String(valore);
        memStream.Write(write, 0, write.Length);
        memStream.Position = 0;
        vs = (ValoreStampa)binFormatter.Deserialize(memStream);
      }
      return vs;
    }
    #endregion

    #region Costruttori
    /// <summary>
    /// Tabular print. The table, grouping and title are wrapped in a new TableFacade marked as
    /// modified, so it is sent with the next serialization; no layout is generated here.
    /// </summary>
    public ValoreStampa (DataTable fonteDati, string impostazioni, FrwSubTotali raggruppamenti, string titoloStampa)
		{
      mTipoStampa = TipoStampa.Tabulato;
      mIsFonteModificata = true;
      mTestata = new TableFacade(fonteDati, raggruppamenti, titoloStampa, string.Empty, string.Empty);
      mImpostazioni = impostazioni;
      ImpostazioniStampante = null;
      mStampaAsincrona = false;
    }

    public ValoreStampa(TipoStampa tipoStampa, TableFacade testata, ArrayList detail, string impostazioni)
    {
      // Row count must match the detail type: one row needs DettaglioSingolo and more than one
      // needs DettaglioMultiplo. For example, three rows with DettaglioSingolo throws. An empty
      // table passes this check with any type.
      if ((testata.Tabella.Rows.Count == 1 && tipoStampa != TipoStampa.DettaglioSingolo)
        || (testata.Tabella.Rows.Count > 1 && tipoStampa != TipoStampa.DettaglioMultiplo))
      {
        throw new ErroreInternoApplicazione("Tipo di stampa non coerente con i dati di testata");
      }
      mTipoStampa = tipoStampa;
      mIsFonteModificata = true;
      mTestata = testata;
      mImpostazioni = impostazioni;
      ImpostazioniStampante = null;
      mStampaAsincrona = false;
      // The detail list is attached to the caller's TableFacade itself, replacing any detail it
      // already had.
      testata.Detail = detail;
    }

    /// <summary>
    /// Layout-only instance. Without a table IsFonteNulla is true, Detail returns an empty list,
    /// and mTipoStampa keeps its enum default.
    /// </summary>
    public ValoreStampa(string impostazioni)
    {
      mIsFonteModificata = false;
      mTestata = null;
      mImpostazioni = impostazioni;
      ImpostazioniStampante = null;
      mStampaAsincrona = false;
      mValoreStringaDaStampare = null;
      mValoreStringaTicketPos = null;
    }

    /// <summary>
    /// Raw text payload for the printer; the second array becomes ValoreStringaTicketPos. Assigning
    /// Impostazioni later clears both.
    /// </summary>
    public ValoreStampa(string[] stringheStampante, string[] stringheStampante2 = null)
    {
      mValoreStringaDaStampare = stringheStampante;
      mValoreStringaTicketPos = stringheStampante2;
      mStampaAsincrona = false;
    }

    /// <summary>
    /// Fiscal command instance. Command None throws, and so does a printer whose Tipo is not
    /// Fiscale. stampante must not be null because its Tipo is read directly.
    /// </summary>
    public ValoreStampa(ImpostazioniStampante stampante, ComandoFiscale comando, object valoreComando)
    {
      mComandoFiscale = comando;
      mValoreComandoFiscale = valoreComando;
      if (comando == ComandoFiscale.None)
      {
        throw new ErroreInternoApplicazione(string.Format(@"Utilizzare altro costruttore per il comando fiscale ""{0}"".", comando.ToString()));
      } 
      
      if (stampante.Tipo != ImpostazioniStampante.TipoStampante.Fiscale)
      {
        throw new ErroreInternoApplicazione("Non è possibile eseguire un comando fiscale su una stampante non fiscale.");
      }

      ImpostazioniStampante = stampante;
      mStampaAsincrona = false;
    }
    #endregion

		#region Proprietà pubbliche

		/// <summary>
		/// Restituisce la testata (tabella principale).
		/// </summary>
		public TableFacade Testata
		{
			get {return mTestata;}
		}

		/// <summary>
		/// Proprietà che indica se la stampa deve essere gestita in modo asincrono.
		/// Questa proprietà, di default impostata a falso, viene gestita in automatico
		/// in varie fasi del processo di stampa.
		/// Modificare questa proprietà solo se si è in grado di gestire la stampa dal punto
		/// di vista dell'interfaccia utente, altrimenti possono verificarsi situazioni di 
		/// stallo delle finestre che richiedono l'assegnamento del focus e/o il coniglio della
		/// coda dei messaggi per visualizarzione e altre anomalie.
		/// </summary>
		public bool StampaAsincrona
		{
			get
			{
				return mStampaAsincrona;
			}
			set
			{
				mStampaAsincrona = value;
			}
		}

		public string Impostazioni
		{
		  get {return mImpostazioni;}
		  // Assigning a layout discards both raw string payloads, so an instance never carries a
		  // new layout together with earlier strings. The instance ControllaImpostazioni also goes
		  // through this setter.
		  set 
		  {
		    mImpostazioni = value;
		    if (mValoreStringaDaStampare != null)
		    {
		      mValoreStringaDaStampare = null;
		    }

        if (mValoreStringaTicketPos != null)
        {
          mValoreStringaTicketPos = null;
        }
		  }
		}

    public string[] StringaDaStampare
    {
      get {return mValoreStringaDaStampare;}
      set { mValoreStringaDaStampare = value; }
    }

    public string[] ValoreStringaTicketPos
    {
      get {return mValoreStringaTicketPos;}
      set { mValoreStringaTicketPos = value; }
    }

    public ComandoFiscale Comando
    {
      get { return mComandoFiscale; }
    }

    public object ValoreComandoFiscale
    {
      get { return mValoreComandoFiscale; }
    }

    public ImpostazioniStampante ImpostazioniStampante
    {
      get {return mImpostazioniStampante;}
      set {mImpostazioniStampante = value;}
    }

    public bool IsFonteModificata
    {
      get { return mIsFonteModificata; }
      set { mIsFonteModificata = value; }
    }

    /// <summary>
    /// With no header table a new empty list is returned on each call, so items added to it are not
    /// kept.
    /// </summary>
    public ArrayList Detail
    {
      get
      {
        if (mTestata == null)
        {
          return new ArrayList();
        }
        return mTestata.Detail;
      }
    }

    public TipoStampa TipoStampa
    {
      get {return mTipoStampa;}
    }

    public bool IsFonteNulla
    {
      get
      {
        // True when there is no header, no table, or a table without columns. A table with columns
        // but no rows does not count as null.
        return (mTestata == null || mTestata.Tabella == null || mTestata.Tabella.Columns.Count == 0);
      }
    }

    public bool IsRicalcolaLayout
    {
      get {return mIsRicalcolaLayout; }
      set { mIsRicalcolaLayout = value; }
    }

    public string MessaggioDisplay
    {
      get {return mMessaggioDisplay; }
      set { mMessaggioDisplay = value; }
    }

    public string DescrizioneLayout
    {
      get { return mDescrizioneLayout; }
      set { mDescrizioneLayout = value; }
    }
    
    public bool IsStampaScontrinoFiscale
    {
      get { return mIsStampaScontrinoFiscale; }
      set { mIsStampaScontrinoFiscale = value; }
    }

    public bool IsGestioneErroriServer
    {
      get { return mIsGestioneErroriServer; }
      set { mIsGestioneErroriServer = value; }
    }

    public Dictionary<string, object> ParametriStampaClient
    {
      get { return mDizParametriStampaClient; }
      // GetObjectData copies this dictionary, like DizDescrizioni below, into a Hashtable, whose
      // constructor throws ArgumentNullException if null was assigned here.
      set { mDizParametriStampaClient = value; }
    }

    public Dictionary<CampoDescrizioneCustomStampa, string> DizDescrizioni
    {
      get { return mDizDescrizioni; }
      set { mDizDescrizioni = value; }
    }

    public bool StampaSoloSeDocumentoInCorso
    {
      get { return mStampaSoloSeDocumentoInCorso; }
      set { mStampaSoloSeDocumentoInCorso = value; }
    }

    public Dictionary<string,int> ListaComandiEscPos
    {
      get { return mListaComandiEscPos; }
    }
    
    public TipoDocumentoFiscale TipoDocFiscale
    {
      get
      {
        return mTipoDocumentoFiscale;
      }
      set
      {
        mTipoDocumentoFiscale = value;
      }
    }

    public bool ForzaAggiornamentoSubtotali
    {
      get { return mForzaAggiornamentoSubtotali; }
      set { mForzaAggiornamentoSubtotali = value; }
    }

    public string StringaValuta
    {
      get { return mStringaValuta; }
      set { mStringaValuta = value; }
    }

    public int NumGauge
    {
      get { return mNumGaugeSupportati; }
    }

    public int NumGrafici
    {
      get { return mNumGraficiSupportati; }
    }

    public bool MostraGerarchiaVociMenuStampa
    {
      get { return mMostraGerarchiaVociMenu; }
    }

    public bool SostituzioneAutomaticaTitoli
    {
      get { return mSostituzioneAutomaticaTitoliReport; }
    }
    #endregion

    #region Metodi per esportazione in c1

    /// <summary>
    /// Prepares the data for a C1Report layout by renaming columns in place across the header and
    /// its whole detail tree. It returns this same instance, so the caller's DataTables are changed
    /// too.
    /// </summary>
    public ValoreStampa GetValoreStampaXC1()
    {
      if (this.Testata != null)
      {
        SetValoreStampaXC1Ricorsivo(this.Testata);
      }

      return this;
    }

    /// <summary>
    /// Depth-first: each table is converted before its children, and null children are skipped.
    /// </summary>
    private void SetValoreStampaXC1Ricorsivo(TableFacade tab)
    {
      if (tab != null)
      {
        TrasformaTableFacade(tab);

        if (tab.Detail != null)
        {
          foreach (TableFacade item in tab.Detail)
          {
            if (item != null)
            {
              SetValoreStampaXC1Ricorsivo(item);
            }
          }
        }
      }
    }

    /// <summary>
    /// Key and master names follow the same rule as the columns, so link filters built from them
    /// still match the renamed columns.
    /// </summary>
    private void TrasformaTableFacade(TableFacade tabella)
    {
      if (!string.IsNullOrEmpty(tabella.NomeColonnaMaster))
      {
        tabella.NomeColonnaMaster = TrasformaNomeColonna(tabella.NomeColonnaMaster);
      }

      if (!string.IsNullOrEmpty(tabella.NomeColonnaChiave))
      {
        tabella.NomeColonnaChiave = TrasformaNomeColonna(tabella.NomeColonnaChiave);
      }

      foreach (DataColumn dc in tabella.Tabella.Columns)
      {
        dc.ColumnName = TrasformaNomeColonna(dc.ColumnName);

        // DataColumn.Caption reports ColumnName while no caption has been set, so after renaming
        // such a header shows the converted name. This branch only fills captions that were
        // explicitly set to empty.
        if (dc.Caption == string.Empty)
        {
          dc.Caption = dc.ColumnName;
        }
      }

      // Internal helper columns are removed if present, so they neither become report fields nor
      // count toward the width and column limits.
      if (tabella.Tabella.Columns.Contains("aq3_soglia_3qa"))
      {
        tabella.Tabella.Columns.Remove("aq3_soglia_3qa");
      }

      if (tabella.Tabella.Columns.Contains("frwStatoRigaTabella"))
      {
        tabella.Tabella.Columns.Remove("frwStatoRigaTabella");
      }

      if (tabella.Tabella.Columns.Contains("frwIndentazioneRigaTabella"))
      {
        tabella.Tabella.Columns.Remove("frwIndentazioneRigaTabella");
      }

      if (tabella.Tabella.Columns.Contains("frwLinkAperturaDettaglio"))
      {
        tabella.Tabella.Columns.Remove("frwLinkAperturaDettaglio");
      }

      // Break and metric names in the grouping are rewritten as well; otherwise ImpostaSubtotale
      // would not find the renamed columns.
      if (tabella.SubTotali != null && !tabella.SubTotali.IsNullo)
      {
        for (int i = 0; i < tabella.SubTotali.ListaRotture.Count; i++)
        {
          tabella.SubTotali.ListaRotture[i] = TrasformaNomeColonna((string)tabella.SubTotali.ListaRotture[i]);
        }

        if (tabella.SubTotali.SubTotali != null)
        {
          foreach (FrwSubTotale sub in tabella.SubTotali.SubTotali)
          {
            sub.NomeColonnaMetrica = TrasformaNomeColonna(sub.NomeColonnaMetrica);

            for (int i = 0; i < sub.ListaRotture.Count; i++)
            {
              sub.ListaRotture[i] = TrasformaNomeColonna((string)sub.ListaRotture[i]);
            }
          }
        }
      }
    }

    /// <summary>
    /// Trasforma le colonne in campi spostabili all’interno del report. Il nome può contenere
    /// solo lettere (ammesse anche maiuscole e cifre) e il carattere underscore.
    /// </summary>
    /// <param name="nomeColonna"></param>
    /// <returns></returns>
    public static string TrasformaNomeColonna(string nomeColonna)
    {
      // nomeColonna must not be null. Example: " Sconto (%) " trims to "Sconto (%)", then becomes
      // "Sconto_(%)", "Sconto__%)", "Sconto__%_" and finally "Sconto___perc_". Characters other
      // than the six replaced pass through unchanged.
      string value = nomeColonna.Trim();
      value = value.Replace(".", "_");
      value = value.Replace(" ", "_");
      value = value.Replace("(", "_");
      value = value.Replace(")", "_");
      value = value.Replace("%", "_perc");
      value = value.Replace("/", "_");

      // Leading underscores are stripped, so "(Totale)" gives "_Totale_" and then "Totale_". A
      // name made only of replaced characters ends empty and becomes "nd".
      while (value.StartsWith("_"))
      {
        value = value.Remove(0, 1);
      }

      if (string.IsNullOrEmpty(value))
      {
        value = "nd";
      }

      return value;
    }



    /// <summary>
    /// Each title is a localized resource for the given language passed through string.Format with
    /// no arguments, so braces in the resource text are read as format syntax. CreaLayout uses
    /// these titles as section names, and ImpostaSubtotale uses them for group sections.
    /// </summary>
    public static string TitoloHeaderDocumento(frwsys.Lingua lingua)
    {
      return string.Format(MultilinguaAsm.GetRisorsa("TitoloHeaderDocumento", lingua));
    }

    public static string TitoloHeaderPagina(frwsys.Lingua lingua)
    {
      return string.Format(MultilinguaAsm.GetRisorsa("TitoloHeaderPagina", lingua));
    }

    public static string TitoloDettagli(frwsys.Lingua lingua)
    {
      return string.Format(MultilinguaAsm.GetRisorsa("TitoloDettagli", lingua));
    }

    public static string TitoloFooterPagina(frwsys.Lingua lingua)
    {
      return string.Format(MultilinguaAsm.GetRisorsa("TitoloFooterPagina", lingua));
    }

    public static string TitoloFooterDocumento(frwsys.Lingua lingua)
    {
      return string.Format(MultilinguaAsm.GetRisorsa("TitoloFooterDocumento", lingua));
    }

    public static string TitoloHeaderGruppo(frwsys.Lingua lingua)
    {
      return string.Format(MultilinguaAsm.GetRisorsa("TitoloHeaderGruppo", lingua));
    }
    
    public static string TitoloFooterGruppo(frwsys.Lingua lingua)
    {
      return string.Format(MultilinguaAsm.GetRisorsa("TitoloFooterGruppo", lingua));
    }
    
    /// <summary>
    /// Options for CreaLayout: whether the first group forces a page break after its footer,
    /// whether detail sections also show columns with underscores in their names, and an optional
    /// EMF type. When EmfType is null the report keeps its own setting.
    /// </summary>
    public struct OpzioniGenerazioneLayout
    {
      private bool mIsAggiungiRotturaSubtotale;
      private bool mIsVisualizzaTutteColonneDetail;
      private EmfType? mEmfType;
      public OpzioniGenerazioneLayout(bool isAggiungiRotturaSubtotale, bool isVisualizzaTutteColonneDetail, EmfType? emfType = null)
      {
        mIsAggiungiRotturaSubtotale = isAggiungiRotturaSubtotale;
        mIsVisualizzaTutteColonneDetail = isVisualizzaTutteColonneDetail;
        mEmfType = emfType;
      }

      public bool IsAggiungiRotturaSubtotale
      {
        get { return mIsAggiungiRotturaSubtotale; }
      }

      public bool IsVisualizzaTutteColonneDetail
      {
        get { return mIsVisualizzaTutteColonneDetail; }
      }

      public EmfType? EmfType 
      {
        get { return mEmfType; }
      }
      /// <summary>
      /// Both flags are false and there is no EMF type; the overloads that take no options use
      /// this.
      /// </summary>
      public static OpzioniGenerazioneLayout GetDefault()
      {
        return new OpzioniGenerazioneLayout(false, false);
      }
    }

    public void CreaLayoutDefault(frwsys.Lingua lingua)
    {
      CreaLayoutDefault(OpzioniGenerazioneLayout.GetDefault(), lingua);
    }

    /// <summary>
    /// Builds the default layout and stores it as XML in mImpostazioni without going through the
    /// setter, so raw strings are left alone. A Panel supplies a Graphics that is used only to
    /// measure text for column widths. A header table is required, and for non-tabular prints every
    /// detail item must be a TableFacade.
    /// </summary>
    public void CreaLayoutDefault(OpzioniGenerazioneLayout opzioni, frwsys.Lingua lingua)
    {
      Panel p = new Panel();
      Graphics g = p.CreateGraphics();

      IList detailReport = null;
      PageSettings ps = new PageSettings();
      // Custom A4 in hundredths of an inch: 21 cm / 2.54 × 100 = 826.77, truncated to 826, and
      // 29.7 cm gives 1169. Margins of 78 mean 0.78 inch, which ImpostaPagina turns into 1123
      // twips.
      ps.PaperSize = new PaperSize(PaperKind.Custom.ToString(), (int)(CmToPollici(21) * 100), (int)(CmToPollici(29.7) * 100));
      ps.Margins.Left = ps.Margins.Right = 78;
      ps.Margins.Bottom = ps.Margins.Top = ps.Margins.Left;

      C1Report report = new C1Report();
      if (opzioni.EmfType.HasValue)
      {
        report.EmfType = opzioni.EmfType.Value;
      }
      report.CompatibilityOptions.StretchBarCodesAsImages = true;

      if (mTipoStampa == TipoStampa.Tabulato)
      {
        // Tables with seven or more columns switch to landscape. ImpostaPagina then swaps paper
        // width and height, so the usable width grows from 9648 to 14588 twips.
        if (!ps.Landscape && Testata.Tabella.Columns.Count > 6)
        {
          ps.Landscape = true;
        }
        // Column names are converted before layout, so field names and expressions match the names
        // GetValoreStampaXC1 gives the data at export time.
        TrasformaTableFacade(this.Testata);
        CreaLayout(this.Testata.TitoloStampa, new DataView(this.mTestata.Tabella), report, this.mTestata.SubTotali, true, false, true, ps, g, opzioni, lingua);
      }
      else
      {
        // Master of a detail print: a form layout without groups. Each detail table with a master
        // column is then added as a subreport field below the master fields.
        CreaLayout(this.Testata.TitoloStampa, new DataView(this.mTestata.Tabella), report, FrwSubTotali.GetSubTotaliNulli(), false, false, true, ps, g, opzioni, lingua);

        report.ReportName = this.Testata.TitoloStampa;
        if (Detail != null)
        {
          detailReport = new ArrayList(Detail.Count);
          // Subreport fields are stacked vertically. The first starts 400 twips below the detail
          // section height, and each next one 400 twips below the previous field's bottom. With a
          // 650-twip section and 1000-twip fields they sit at 1050 and 2450.
          double y = report.Sections[SectionTypeEnum.Detail].Height + 400;
          for (int i = 0; i < Detail.Count; i++)
          {
            TableFacade tab = (TableFacade)Detail[i];
            // Details without a master column are skipped, together with their own nested details.
            if (!string.IsNullOrEmpty(tab.NomeColonnaMaster))
            {
              DataView dwDetail = new DataView(tab.Tabella);

              C1Report repDetail = new C1Report(); ;
              if (opzioni.EmfType.HasValue)
              {
                repDetail.EmfType = opzioni.EmfType.Value;
              }
              repDetail.CompatibilityOptions.StretchBarCodesAsImages = true;
              CreaLayout(tab.TitoloStampa, dwDetail, repDetail, tab.SubTotali, true, true, true, ps, g, lingua);

              repDetail.ReportName = tab.TitoloStampa;
              // Link expression: with master column "IdOrdine" and key "Id" the field text is
              // "[IdOrdine] = '" & [Id] & "'". The field is named after the detail title, which
              // LoadReport uses to reattach the subreport.
              string filter = string.Format("\"[{0}] = '" + "\"" + " & [{1}] & \"'\"", tab.NomeColonnaMaster, this.Testata.NomeColonnaChiave);
              C1.C1Report.Field field = report.Sections[SectionTypeEnum.Detail].Fields.Add(tab.TitoloStampa, filter, 100d, y, report.Layout.Width - 200d, 1000);

              field.Subreport = repDetail;
              field.CanGrow = true;

              y += field.Height + 400;

              detailReport.Add(repDetail);
              // Nested details are laid out and saved as separate reports in the same XML, but
              // only first-level details get a subreport field here.
              CreaDetailRicorsivo(tab.Detail, detailReport, ps, g, lingua);
            }
          }
        }
      }

      // All reports are written under one "Reports" root; LoadReport later treats the first as the
      // master and finds details by name.
      MemoryStream ms = new MemoryStream();
      XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.UTF8);
      xtw.Formatting = Formatting.Indented;
      xtw.Indentation = 2;
      xtw.WriteStartDocument();
      xtw.WriteStartElement("Reports");

      if (this.TipoStampa == TipoStampa.Tabulato)
      {
        report.ReportName = mTestata.TitoloStampa;
        report.Save(xtw, true);
      }
      else
      {
        // In detail prints the master and every detail report have CustomHeight reset to 0 before
        // being saved.
        report.Layout.CustomHeight = 0;
        report.Save(xtw, true, false);

        if (detailReport != null)
        {
          foreach (C1Report repDetail in detailReport)
          {
            repDetail.Layout.CustomHeight = 0;
            repDetail.Save(xtw, true);
          }
        }
      }
      xtw.WriteEndElement();
      xtw.Close();
      ms.Close();
      // The UTF-8 writer starts with a byte-order mark, which GetString keeps as a leading
      // character; the check below drops it.
      string impostazioni = Encoding.UTF8.GetString(ms.ToArray());
      // Serve per evitare errore XML su parsing delle impostazioni
      if (impostazioni[0] != '<')
      {
        impostazioni = impostazioni.Remove(0, 1);
      }
      mImpostazioni = impostazioni;
      g.Dispose();
    }

    /// <summary>
    /// Adds one report per table in the subtree, depth-first, to the flat list, using the same page
    /// settings. These reports are only saved to the XML; no link field is created for them here.
    /// </summary>
    private void CreaDetailRicorsivo(IList listaDetail, IList listaReport, PageSettings pageSettings, Graphics g, frwsys.Lingua lingua)
    {
      if (listaDetail != null)
      {
        foreach (TableFacade tab in listaDetail)
        {
          DataView dwDetail = new DataView(tab.Tabella);
          C1Report repDetail = new C1Report();

          repDetail.CompatibilityOptions.StretchBarCodesAsImages = true;
          CreaLayout(tab.TitoloStampa, dwDetail, repDetail, tab.SubTotali, true, true, true, pageSettings, g, lingua);
          repDetail.ReportName = tab.TitoloStampa;

          listaReport.Add(repDetail);
          CreaDetailRicorsivo(tab.Detail, listaReport, pageSettings, g, lingua);
        }
      }
    }

    /// <summary>
    /// Prunes the stored layout with this instance's chart and gauge limits. The result goes
    /// through the Impostazioni setter, which also clears both raw string arrays.
    /// </summary>
    public void ControllaImpostazioni()
    {
      Impostazioni = ControllaImpostazioni(this.Impostazioni, this.NumGrafici, this.NumGauge);
    }

    public static void CreaLayout(string titolo, DataView dv, C1Report report, FrwSubTotali subtotali, bool isStampaTabulato, bool isDetail, bool isAdattaColonne, PageSettings pageSettings, Graphics g, frwsys.Lingua lingua)
    {
      CreaLayout(titolo, dv, report, subtotali, isStampaTabulato, isDetail, isAdattaColonne, pageSettings, g, OpzioniGenerazioneLayout.GetDefault(), lingua);
    }

    /// <summary>
    /// Rebuilds the report from scratch: sections get localized names, the font becomes Tahoma 8,
    /// and the DataView becomes the data source. Page width comes from pageSettings through
    /// ImpostaPagina or, when null, from A4, in landscape for tabular masters with more than six
    /// columns. isStampaTabulato chooses a column grid with subtotals over a label/value form.
    /// isDetail chooses the lighter style used for subreports.
    /// </summary>
    public static void CreaLayout(string titolo, DataView dv, C1Report report, FrwSubTotali subtotali, bool isStampaTabulato, bool isDetail, bool isAdattaColonne, PageSettings pageSettings, Graphics g, OpzioniGenerazioneLayout opzioni, frwsys.Lingua lingua)
    {
      report.Clear();

      report.Sections[SectionTypeEnum.Header].Name = TitoloHeaderDocumento(lingua);

      report.Sections[SectionTypeEnum.Footer].Name = TitoloFooterDocumento(lingua);
      report.Sections[SectionTypeEnum.PageHeader].Name = TitoloHeaderPagina(lingua);
      report.Sections[SectionTypeEnum.PageFooter].Name = TitoloFooterPagina(lingua);
      report.Sections[SectionTypeEnum.Detail].Name = TitoloDettagli(lingua);
      report.Font.Name = "Tahoma";
      report.Font.Size = 8;
      report.ReportName = titolo;
      report.DataSource.Recordset = dv as Object;
      double larghezzaPagina = 0;

      if (pageSettings != null)
      {
        ImpostaPagina(ref report, pageSettings, ref larghezzaPagina);
      }
      else
      {
        report.Layout.PaperSize = PaperKind.A4;
        if (isStampaTabulato && !isDetail && dv.Table.Columns.Count > 6)
        {
          report.Layout.Orientation = OrientationEnum.Landscape;
        }
        // Usable width in twips is the layout width minus both margins; with page settings
        // ImpostaPagina returns the same quantity.
        larghezzaPagina = report.Layout.Width - (report.Layout.MarginLeft + report.Layout.MarginRight);
      }
      //Determino le dimensioni delle colonne in base al numero massimo di caratteri
      IDictionary<string, int> listaDimensioniColonne = GetListaDimensioniColonne(report, dv, isDetail, true, isAdattaColonne, g);
      Section section = report.Sections[SectionTypeEnum.Header];
      section.Visible = true;

      //Se il tipo di stampa è su più RecordSet utilizzo un header più evoluto
      //come stile grafico
      C1.C1Report.Field field;
      // Masters get a silver title band 1440 twips (one inch) high across the layout width, plus a
      // page footer with a calculated "Pagina n di m" text and a rule. Details get column captions
      // in their header and no page footer.
      if (!isDetail)
      {
        section.BackColor = Color.Silver;
        section.Height = 1440;

        field = section.Fields.Add("Titolo", report.ReportName, double.Parse("0"), double.Parse("0"), report.Layout.Width, 1440d);
        field.Align = FieldAlignEnum.CenterCenter;
        field.Font = new Font("Arial", 24, FontStyle.Bold);
        field.ForeColor = Color.White;

        section = report.Sections[SectionTypeEnum.Footer];
        section.Height = 250;
        section.Visible = true;

        section = report.Sections[SectionTypeEnum.PageFooter];
        section.Height = 500;
        section.Visible = true;

        field = section.Fields.Add("Pagina", "\"Pagina \" & Page & \" di \" & Pages", double.Parse("0"), 420, report.Layout.Width, 300);
        field.Calculated = true;
        field.Align = FieldAlignEnum.CenterCenter;
        field.Width = report.Layout.Width - field.Left;

        field = section.Fields.Add("Linea", "", double.Parse("0"), double.Parse("0"), report.Layout.Width, 20);
        field.LineSlant = LineSlantEnum.BackSlant;
        field.BorderStyle = BorderStyleEnum.Solid;
        field.BorderColor = Color.FromArgb(0, 0, 100);
      }
      else
      {
        ImpostaCampiSezione(dv, SectionTypeEnum.Header, report, listaDimensioniColonne, isDetail, opzioni.IsVisualizzaTutteColonneDetail);
        section = report.Sections[SectionTypeEnum.PageFooter];
        section.Visible = false;
      }

      // Tabular layout: the master shows column captions in a 500-twip page header while details
      // hide it. The detail section gets one calculated field per column and is 330 twips high.
      if (isStampaTabulato)
      {
        section = report.Sections[SectionTypeEnum.PageHeader];
        if (!isDetail)
        {
          section.Height = 500;
          section.Visible = true;

          //Imposta i campi della sezione
          ImpostaCampiSezione(dv, SectionTypeEnum.PageHeader, report, listaDimensioniColonne, isDetail, opzioni.IsVisualizzaTutteColonneDetail);
        }
        else
        {
          section.Height = 1;
          section.Visible = false;
        }

        section = report.Sections[SectionTypeEnum.Detail];
        section.Height = 330;
        section.Visible = true;
        section.BackColor = Color.White;
        ImpostaCampiSezione(dv, SectionTypeEnum.Detail, report, listaDimensioniColonne, isDetail, opzioni.IsVisualizzaTutteColonneDetail);
      }
      else
      {
        section = report.Sections[SectionTypeEnum.Detail];
        section.Height = 300;
        section.Visible = true;
        section.BackColor = Color.White;

        // Form layout: the usable width minus 350 twips is split into four slots, and each column
        // takes a label slot and a value slot, so one row holds two columns. With 10000 twips each
        // slot is 2412 wide, and the value of the second column starts at 100 + 3·2412 + 3·50 =
        // 7486.
        int left = 100;
        int larghezzaColonna = (int)((larghezzaPagina - left * 2 - 150) / 4);
        int indiceColonna = 0;
        int riga = 0;

        foreach (DataColumn dc in dv.Table.Columns)
        {
          // XOID and names with more than one underscore are skipped. Because spaces become
          // underscores, "Data di nascita" turns into "Data_di_nascita" and is not shown.
          if (dc.ColumnName != "XOID" && dc.ColumnName.Split('_').Length <= 2)
          {
            field = section.Fields.Add(dc.Caption, dc.Caption + ":", left + larghezzaColonna * indiceColonna + DistanzaTraCampi * indiceColonna, left + 300 * riga + (DistanzaTraCampi * riga), larghezzaColonna, 300d);
            field.Tag = dc.ColumnName;
            field.Font.Bold = true;
            field.Align = FieldAlignEnum.RightCenter;
            indiceColonna++;

            field = section.Fields.Add(dc.ColumnName, dc.ColumnName, left + larghezzaColonna * indiceColonna + DistanzaTraCampi * indiceColonna, left + 300 * riga + (DistanzaTraCampi * riga), larghezzaColonna, 300d);
            field.ForeColor = Color.Black;
            field.Align = FieldAlignEnum.LeftCenter;
            field.Calculated = true;
            field.Tag = dc.ColumnName;
            indiceColonna++;

            field.Format = GetFormatoCampo(dc.DataType);

            // After two columns the index reaches 4 and wraps. The next row sits 350 twips lower
            // (300 high plus 50 gap), and the section grows by the same amount.
            if (indiceColonna >= 3)
            {
              indiceColonna = 0;
              riga++;
              section.Height += 350;
            }
          }
        }
      }

      if (isStampaTabulato)
      {
        // Groups and aggregates are added only to tabular layouts; the option decides whether the
        // first group breaks the page.
        ImpostaSubtotale(dv, report, subtotali, lingua, opzioni.IsAggiungiRotturaSubtotale);
      }
    }

    /// <summary>
    /// Public variant that measures widths itself and never shows underscore columns in detail
    /// sections.
    /// </summary>
    public static void ImpostaCampiSezione(DataView dv, SectionTypeEnum tipoSezione, C1Report report, bool isDetail, bool isAdattaColonne, Graphics g)
    {

      IDictionary<string, int> listaLarghezzeColonne = GetListaDimensioniColonne(report, dv, isDetail, true, isAdattaColonne, g);
      ImpostaCampiSezione(dv, tipoSezione, report, listaLarghezzeColonne, isDetail, false);
    }

    public static void ImpostaSubtotale(DataView dv, C1Report report, FrwSubTotali subtotali, frwsys.Lingua lingua)
    {
      ImpostaSubtotale(dv, report, subtotali, lingua, false);
    }

    /// <summary>
    /// Adds one C1Report group per break column found in the view, in list order. It then adds
    /// aggregate fields for each subtotal to group footers and, if CalcolaTotali is set, to the
    /// report footer. Positions follow the matching detail fields, so the Detail section must
    /// already hold its fields. Nothing happens when subtotali is null or IsNullo.
    /// </summary>
    public static void ImpostaSubtotale(DataView dv, C1Report report, FrwSubTotali subtotali, frwsys.Lingua lingua, bool isPageBreakPrimoRaggruppamento)
    {
      if (subtotali != null && !subtotali.IsNullo)
      {
        string nomeColonna = string.Empty;

        Section sezione = report.Sections.Detail;

        // Determino su quale campo impostare il recordset del datapopup
        double posizioniLeft = 0;
        bool isFirstRaggruppamento = true;

        IEnumerator enumerator = subtotali.ListaRotture.GetEnumerator();
        while (enumerator.MoveNext())
        {
          nomeColonna = (string)enumerator.Current;
          if (dv.Table.Columns.Contains(nomeColonna))
          {
            // The group header is aligned with the column's detail field. When the column has no
            // detail field, the position of the previous break column, or 0, is reused.
            if (sezione.Fields.Contains(dv.Table.Columns[nomeColonna].ColumnName))
            {
              posizioniLeft = sezione.Fields[dv.Table.Columns[nomeColonna].ColumnName].Left;
            }

            // Creo un gruppo su cui raggruppare con la colonna.
            C1.C1Report.Group gruppo = report.Groups.Add(nomeColonna, nomeColonna, SortEnum.Ascending);

            gruppo.SectionHeader.Visible = true;
            // Sections are numbered by the groups created so far; for example, the second group
            // gets the localized header title followed by " 2".
            gruppo.SectionHeader.Name = string.Format("{0} {1}", ValoreStampa.TitoloHeaderGruppo(lingua), report.Groups.Count.ToString());
            gruppo.SectionFooter.Name = string.Format("{0} {1}", ValoreStampa.TitoloFooterGruppo(lingua), report.Groups.Count.ToString());

            // The sort is read from the view's Sort text. With "Cliente DESC, Data" the Cliente
            // group sorts descending and the Data group ascending; a column not mentioned gets
            // NoSort.
            if (dv.Sort.IndexOf(nomeColonna + " DESC") >= 0)
            {
              gruppo.Sort = SortEnum.Descending;
            }
            else if (dv.Sort.IndexOf(nomeColonna) >= 0)
            {
              gruppo.Sort = SortEnum.Ascending;
            }
            else
            {
              gruppo.Sort = SortEnum.NoSort;
            }
            Section gruppoHeader = gruppo.SectionHeader;
            gruppoHeader.Height = 500;
            C1.C1Report.Field campo = gruppoHeader.Fields.Add(nomeColonna, nomeColonna, posizioniLeft, double.Parse("0"), report.Layout.Width - posizioniLeft, 500);
            campo.Calculated = true;
            campo.Align = FieldAlignEnum.LeftCenter;
            campo.BorderStyle = BorderStyleEnum.Solid;
            campo.BorderColor = Color.Black;
            campo.MarginLeft = 100;
            campo.Anchor = AnchorEnum.Right;

            // Only the first group created can get the page break, and only when the caller asks
            // for it.
            if (isFirstRaggruppamento && isPageBreakPrimoRaggruppamento)
            {
              gruppo.SectionFooter.ForcePageBreak = ForcePageBreakEnum.After;
            }
            isFirstRaggruppamento = false;
          }
        }

        // imposto i sottotali a piè del gruppo.
        if (subtotali.SubTotali != null)
        {
          int contatore = 0;
          enumerator.Reset();
          // The same variable now walks the subtotal list; contatore counts only subtotals that
          // produce fields.
          enumerator = subtotali.SubTotali.GetEnumerator();
          Section gruppoFooter = null;
          string title = string.Empty;
          string calcolo = string.Empty;
          while (enumerator.MoveNext())
          {
            FrwSubTotale sub = (FrwSubTotale)enumerator.Current;
            if (dv.Table.Columns.Contains(sub.NomeColonnaMetrica))
            {
              // Builds the report aggregate for the metric column. Somma on "Importo" gives
              // "Sum(Importo)", while DevianzaCampionaria gives a text expression prefixed with
              // "StDevP = ".
              switch (sub.FunzioneAggregazione)
              {
                case FAggregazioneSubTot.Conteggio:
                  calcolo = "Count(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.Devianza:
                  calcolo = "StDev(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.DevianzaCampionaria:
                  calcolo = "\"" + "StDevP = " + "\"" + " & StDevP(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.Massimo:
                  calcolo = "Max(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.Media:
                  calcolo = "Avg(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.Minimo:
                  calcolo = "Min(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.Nessuna:
                case FAggregazioneSubTot.Percentuale: // nessuna formula: non riusa quella del subtotale precedente
                  calcolo = string.Empty;
                  break;
                case FAggregazioneSubTot.Somma:
                  calcolo = "Sum(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.Varianza:
                  calcolo = "Var(" + sub.NomeColonnaMetrica + ")";
                  break;
                case FAggregazioneSubTot.VarianzaCampionaria:
                  calcolo = "VarP(" + sub.NomeColonnaMetrica + ")";
                  break;
              }

              DataColumn colonnaSelezionata = dv.Table.Columns[sub.NomeColonnaMetrica];
              title = sub.Nome;

              double posizioneLeft = 0;
              double larghezza = 0;

              // Aggregates are added only for metrics that have a detail field and a formula, so
              // Nessuna and Percentuale produce no field and do not advance contatore.
              if (sezione.Fields.Contains(colonnaSelezionata.ColumnName) && !string.IsNullOrEmpty(calcolo))
              {
                if (sezione.Fields.Contains(colonnaSelezionata.ColumnName))
                {
                  C1.C1Report.Field campo = sezione.Fields[colonnaSelezionata.ColumnName];
                  posizioneLeft = campo.Left;
                  larghezza = campo.Width;
                }
                else
                {
                  posizioneLeft = 0;
                  larghezza = report.Layout.Width;
                }

                // Grand totals go in the report footer once per metric column. A second subtotal
                // on the same column is skipped because its field name already exists. The title
                // sits at 0 and the value at 250, each 240 twips high.
                if (subtotali.CalcolaTotali)
                {
                  Section totali = report.Sections[SectionTypeEnum.Footer];

                  // aggiungo testo e campo calcolato (get 'somma').

                  if (!totali.Fields.Contains("TitoloSubTotGen" + colonnaSelezionata.ColumnName))
                  {
                    C1.C1Report.Field field = totali.Fields.Add("TitoloSubTotGen" + colonnaSelezionata.ColumnName, title, posizioneLeft, double.Parse("0"), larghezza, 240d);
                    field.Align = FieldAlignEnum.RightCenter;
                    field.Calculated = false;
                    field.Tag = colonnaSelezionata.ColumnName;
                    field.CanGrow = true;

                    field = totali.Fields.Add("SubTotGen" + colonnaSelezionata.ColumnName, calcolo, posizioneLeft, 250, larghezza, 240d);
                    field.Calculated = true;
                    field.Align = FieldAlignEnum.RightCenter;
                    field.Tag = colonnaSelezionata.ColumnName;
                    field.Format = GetFormatoCampo(colonnaSelezionata.DataType);
                    field.Anchor = AnchorEnum.Left;
                  }

                }

                // The footer used is that of the last break in the subtotal's own list. With
                // breaks "Area" and "Cliente" the fields go to the Cliente group footer, found in
                // report.Groups by the name the group was added with.
                int countColRotture = sub.ListaRotture.Count;
                string colonnaRottura = string.Empty;
                if (countColRotture == 1)
                {
                  colonnaRottura = sub.ListaRotture[0] as string;
                }
                else if (countColRotture > 1)
                {
                  colonnaRottura = sub.ListaRotture[countColRotture - 1] as string;
                }

                if (!string.IsNullOrEmpty(colonnaRottura))
                {
                  gruppoFooter = report.Groups[colonnaRottura].SectionFooter;
                  gruppoFooter.Visible = true;
                  gruppoFooter.Height = 500;
                  // Names carry the running counter, so several subtotals in one footer stay
                  // distinct: "TitoloSubTot0" and "SubTot0", then "TitoloSubTot1" and so on.
                  C1.C1Report.Field field = gruppoFooter.Fields.Add("TitoloSubTot" + contatore, title, posizioneLeft, double.Parse("0"), larghezza, 240d);
                  field.Align = FieldAlignEnum.RightCenter;
                  field.Calculated = false;
                  field.Font.Italic = true;
                  field.Font.Size = 8;
                  field.CanGrow = true;

                  field = gruppoFooter.Fields.Add("SubTot" + contatore, calcolo, posizioneLeft, 250, larghezza, 240d);
                  field.Calculated = true;
                  field.Align = FieldAlignEnum.RightCenter;
                  field.Format = GetFormatoCampo(colonnaSelezionata.DataType);
                  field.Anchor = AnchorEnum.Left;
                }

                contatore++;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Format string stored in the layout. int uses "###,###", the other IsNumerico types use "N",
    /// and DateTime uses the current culture's short date pattern at layout time. Any other type
    /// gets an empty format.
    /// </summary>
    public static string GetFormatoCampo(Type tipo)
    {
      string valore = string.Empty;
      if (tipo == typeof(int))
      {
        valore = "###,###";
      }
      else if (IsNumerico(tipo))
      {
        valore = "N";
      }
      else if (tipo == typeof(DateTime))
      {
        valore = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
      }

      return valore;
    }

    /// <summary>
    /// Only these five types count. short, byte, uint and similar return false and get no numeric
    /// format from GetFormatoCampo.
    /// </summary>
    public static bool IsNumerico(Type tipo)
    {
      if (tipo == typeof(int) ||
          tipo == typeof(double) ||
          tipo == typeof(float) ||
          tipo == typeof(decimal) ||
          tipo == typeof(long))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Formulas per conversioni twips
    /// </summary>
    /// <param name="pollici"></param>
    /// <returns></returns>
    public static double PolliciToTwips(double pollici)
    {
      // 1440 twips per inch, so 0.78 inch gives 1123.2.
      return (1440 * pollici);
    }

    public static double TwipsToPixel(double twips)
    {
      // 15 twips per pixel corresponds to 96 pixels per inch (1440/96); 9648 twips gives 643.2 px.
      return (twips / 15);
    }

    public static int PixelToTwips(int pixel)
    {
      return pixel * 15;
    }

    /// <summary>
    /// 2.54 cm per inch, so 21 cm gives about 8.27.
    /// </summary>
    public static double CmToPollici(double cm)
    {
      return cm / 2.54;
    }

    public static double TwipsToPollici(int twips)
    {
      // Divides as double, so 1000 twips gives about 0.694 inch.
      return twips / 1440.0;
    }

    /// <summary>
    /// Rewrites the stored XML directly, bypassing the Impostazioni setter, so raw strings are
    /// kept.
    /// </summary>
    public void EspandiSezione(string nomeSezione, params string[] titoliSezioniDaMantenere)
    {
      mImpostazioni = ValoreStampa.EspandiSezioneLayout(mImpostazioni, nomeSezione, titoliSezioniDaMantenere);
    }

    public void RimuoviCampi(TipoMantenimentoCampiLayout mantenimentoCampi = TipoMantenimentoCampiLayout.Nessuno, params string[] titoliCampiDaMantenere)
    {
      mImpostazioni = ValoreStampa.RimuoviCampiLayout(mImpostazioni, mantenimentoCampi, titoliCampiDaMantenere);
    }
    #region Metodi di appoggio locali

    /// <summary>
    /// Returns widths in pixels per column name, scaled to fill larghezzaPagina (also in pixels)
    /// minus the gaps. Each width is the larger of the caption and the widest cell measured with
    /// Control.DefaultFont, capped at 500. At most 20 columns are considered, and detail tables
    /// skip names containing underscores.
    /// </summary>
    private static IDictionary<string, int> CalcolaLarghezzaColonne(DataView dv, double larghezzaPagina, bool isDetail, bool isIncludiHeader, Graphics g)
    {
      // 50 twips is 3.33 px, which rounds to 3 and is then increased to 4 px per gap.
      int distanzaSingolaColonna = Convert.ToInt32(TwipsToPixel(DistanzaTraCampi)) + 1;
      const int larghezzaMax = 500;
      int larghezzaCampo = 0;

      DataTable dt = dv.Table as DataTable;
      IDictionary<string, int> listaCol = new Dictionary<string, int>(dt.Columns.Count);
      int larghezzaMaxCol;

      int larghezzaMaxHeader = 10;
      int larghezzaColonna = 0;

      // Subtracts one gap per column, less one pixel, so eight columns remove 8·4 − 1 = 31 px.
      // From twenty columns on, the cap applies.
      if (dt.Columns.Count < MaxColLayoutTabellare)
      {
        larghezzaPagina -= dt.Columns.Count * distanzaSingolaColonna - 1;
      }
      else
      {
        larghezzaPagina -= MaxColLayoutTabellare * distanzaSingolaColonna - 1;
      }

      int count = 0;

      foreach (DataColumn dc in dt.Columns)
      {
        count++;
        if (count > MaxColLayoutTabellare)
        {
          break;
        }
        if (!isDetail || !dc.ColumnName.Contains("_"))
        {

          larghezzaColonna = 0;
          larghezzaMaxCol = 0;

          if (isIncludiHeader)
          {
            // Without headers, the starting 10 px is the fallback for empty tables. With headers
            // it is the caption width plus a 4 px margin.
            larghezzaMaxHeader = 0;

            larghezzaMaxHeader = (int)g.MeasureString(dc.Caption, Control.DefaultFont).Width;
            larghezzaMaxHeader += 4; // Margine per evitare sforamenti
          }

          if (dt.Rows.Count > 0)
          {
            // Every row is measured as cell text plus 6 px, but the scan stops at the first value
            // wider than 500 px, since the column will be capped anyway. For example, a caption of
            // 80 px and a widest cell of 64 px give 80.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
              string valoreColonna = dt.Rows[i][dc.ColumnName].ToString();
              larghezzaCampo = (int)g.MeasureString(valoreColonna, Control.DefaultFont).Width;
              larghezzaCampo += 6; // Margine per evitare sforamenti

              if (larghezzaMaxCol < larghezzaCampo)
              {
                larghezzaMaxCol = larghezzaCampo;
              }

              if (larghezzaMaxCol > larghezzaMax)
              {
                break;
              }
            }
            if (larghezzaMaxCol > larghezzaMax)
            {
              larghezzaColonna = larghezzaMax;
            }
            else
            {
              if (larghezzaMaxHeader > larghezzaMaxCol)
              {
                larghezzaColonna = larghezzaMaxHeader;
              }
              else
              {
                larghezzaColonna = larghezzaMaxCol;
              }
            }
          }
          else
          {
            larghezzaColonna = larghezzaMaxHeader;
          }

          listaCol.Add(dc.ColumnName, larghezzaColonna);
        }
      }
      // Scaling comes after measurement, so the widths sum to the available width whether the
      // measured widths were smaller or larger.
      RidimensionaColonne(ref listaCol, larghezzaPagina);
      return listaCol;
    }

    /// <summary>
    /// Scales all widths by one factor: 100 and 300 with a target of 800 give 200% and results of
    /// 200 and 600. Convert.ToInt32 rounds halves to even, so the sum can differ by about a pixel
    /// per column. For an empty list the factor is infinite, but nothing is computed.
    /// </summary>
    private static void RidimensionaColonne(ref IDictionary<string, int> listaColonne, double larghezzaTotaleFinale)
    {
      int larghezzaTotaleParziale = 0;
      foreach (KeyValuePair<string, int> kvp in listaColonne)
      {
        larghezzaTotaleParziale += kvp.Value;
      }

      double percentuale = (100.00 * larghezzaTotaleFinale) / larghezzaTotaleParziale;
      // New values are collected separately because assigning entries of a dictionary while
      // enumerating it invalidates the enumerator.
      Dictionary<string, int> nuovaListaColonne = new Dictionary<string, int>();
      foreach (KeyValuePair<string, int> kvp in listaColonne)
      {
        double calcoloLarghezza = (percentuale * kvp.Value) / 100;
        nuovaListaColonne.Add(kvp.Key, Convert.ToInt32(calcoloLarghezza));
      }
      foreach (KeyValuePair<string, int> kvp in nuovaListaColonne)
      {
        listaColonne[kvp.Key] = kvp.Value;
      }
    }

    /// <summary>
    /// Uses measured widths when isAdattaColonne is true and 200 px per column otherwise. In detail
    /// mode the keys exclude underscore columns either way, and the placement code reads widths
    /// back by column name.
    /// </summary>
    private static IDictionary<string, int> GetListaDimensioniColonne(C1Report report, DataView dv, bool isDetail, bool isAdattaColonne, bool isIncludiHeader, Graphics g)
    {
      IDictionary<string, int> listaLarghezzeColonne;
      if (isAdattaColonne)
      {
        // report.Layout.Width is in twips, set by ImpostaPagina or the A4 default, so it is
        // converted to pixels for measurement.
        listaLarghezzeColonne = CalcolaLarghezzaColonne(dv, TwipsToPixel(report.Layout.Width), isDetail, isIncludiHeader, g);
      }
      else
      {
        listaLarghezzeColonne = new Dictionary<string, int>(dv.Table.Columns.Count);
        foreach (DataColumn dataColumn in dv.Table.Columns)
        {
          if (!isDetail || !dataColumn.ColumnName.Contains("_"))
          {
            listaLarghezzeColonne.Add(dataColumn.ColumnName, LarghezzaColonneStandard);
          }
        }
      }
      return listaLarghezzeColonne;
    }

    /// <summary>
    /// Places one field per column from left to right, starting at 100 twips and advancing by each
    /// width plus 50. Detail sections get calculated fields bound to the column name and formatted
    /// by type. Header sections get caption labels plus a rule at 400 twips. Widths come in pixels
    /// and are multiplied by 15, so 120 px becomes 1800 twips.
    /// </summary>
    private static void ImpostaCampiSezione(DataView dv, SectionTypeEnum tipoSezione, C1Report report, IDictionary<string, int> listaLarghezzeColonne, bool isDetail, bool isVisualizzaTutteColonneDetail)
    {
      C1.C1Report.Field field;

      int left = 100;
      int larghezzaTotaleColonne = 0;
      Section section = report.Sections[tipoSezione];

      int countCol = 0;
      if (tipoSezione == SectionTypeEnum.Detail)
      {
        foreach (DataColumn dataColumn in dv.Table.Columns)
        {
          countCol++;
          // Placement stops at the twenty-first column or at the first column that would go past
          // the layout width; narrower columns after it are not tried.
          if (countCol > MaxColLayoutTabellare)
          {
            return;
          }

          if (isVisualizzaTutteColonneDetail || !isDetail || !dataColumn.ColumnName.Contains("_"))
          {
            if (dataColumn.ColumnName != "XOID")
            {
              int larghezzaColonna = PixelToTwips(listaLarghezzeColonne[dataColumn.ColumnName]);
              if (larghezzaColonna > 0)
              {
                if ((larghezzaTotaleColonne + larghezzaColonna) > report.Layout.Width)
                {
                  return;
                }
                field = section.Fields.Add(dataColumn.ColumnName, dataColumn.ColumnName, left + larghezzaTotaleColonne, double.Parse("50"), larghezzaColonna, 300);
                field.ForeColor = Color.Black;
                field.Calculated = true;
                field.Tag = dataColumn.ColumnName;
                larghezzaTotaleColonne += larghezzaColonna + DistanzaTraCampi;

                field.Format = GetFormatoCampo(dataColumn.DataType);

                // Text aligns left and the five numeric types align right, both at the bottom;
                // other types keep the default alignment.
                if (dataColumn.DataType == typeof(string))
                {
                  field.Align = FieldAlignEnum.LeftBottom;
                }
                else if (dataColumn.DataType == typeof(int) ||
                    dataColumn.DataType == typeof(long) ||
                    dataColumn.DataType == typeof(decimal) ||
                    dataColumn.DataType == typeof(double) ||
                    dataColumn.DataType == typeof(float))
                {
                  field.Align = FieldAlignEnum.RightBottom;
                }
                field.CanGrow = true;
              }//if (larghezzaColonna > 0)
            }//if (dataColumn.ColumnName != "XOID"
          }//if (isVisualizzaTutteColonneDetail || !isDetail || !dataColumn.ColumnName.Contains("_"))
        }//foreach (DataColumn dataColumn
      }
      else
      {
        foreach (DataColumn dataColumn in dv.Table.Columns)
        {
          countCol++;
          if (countCol > MaxColLayoutTabellare)
          {
            break;
          }

          if (!isDetail || !dataColumn.ColumnName.Contains("_"))
          {
            if (dataColumn.ColumnName != "XOID")
            {
              int larghezzaColonna = PixelToTwips(listaLarghezzeColonne[dataColumn.ColumnName]);
              if (larghezzaColonna > 0)
              {
                if ((larghezzaTotaleColonne + larghezzaColonna) > report.Layout.Width)
                {
                  break;
                }
                // Header labels are named after the caption while Tag keeps the column name, which
                // AggiornaCaption uses to refresh the text.
                field = section.Fields.Add(dataColumn.Caption, dataColumn.Caption, left + larghezzaTotaleColonne, double.Parse("50"), larghezzaColonna, 300);
                field.Tag = dataColumn.ColumnName;
                larghezzaTotaleColonne += larghezzaColonna + DistanzaTraCampi;
                field.CanGrow = true;
              }
            }
          }
        }//foreach (DataColumn dataColumn in dv.Table.Columns)

        // Horizontal rule under the captions, spanning the full layout width.
        field = section.Fields.Add("LineaHeader", "", double.Parse("0"), double.Parse("400"), report.Layout.Width, 20);
        field.LineSlant = LineSlantEnum.BackSlant;
        field.LineWidth = 50;
        field.BorderStyle = BorderStyleEnum.Solid;
        field.BorderColor = Color.FromArgb(100, 100, 100);
      }
    }

    /// <summary>
    /// Converts PageSettings values, given in hundredths of an inch, to twips on the report,
    /// swapping width and height in landscape. The usable width between the margins comes back in
    /// larghezza. Custom A4 826×1169 with margins of 78 in portrait gives a width of 11894, margins
    /// of 1123 and a usable width of 9648 twips.
    /// </summary>
    private static void ImpostaPagina(ref C1Report report, PageSettings ps, ref double larghezza)
    {
      double altezza = 0;
      if (!ps.Landscape)
      {
        report.Layout.Orientation = OrientationEnum.Portrait;
        larghezza = PolliciToTwips(ps.PaperSize.Width / 100.0);
        altezza = PolliciToTwips(ps.PaperSize.Height / 100.0);
      }
      else
      {
        report.Layout.Orientation = OrientationEnum.Landscape;
        larghezza = PolliciToTwips(ps.PaperSize.Height / 100.0);
        altezza = PolliciToTwips(ps.PaperSize.Width / 100.0);
      }
      double marginTop = PolliciToTwips(ps.Margins.Top / 100.0);
      double marginBottom = PolliciToTwips(ps.Margins.Bottom / 100.0);
      double marginLeft = PolliciToTwips(ps.Margins.Left / 100.0);
      double marginRight = PolliciToTwips(ps.Margins.Right / 100.0);

      // Rounds away from zero, so 1123.2 becomes 1123 and exact halves go up.
      marginTop = Math.Round(marginTop, MidpointRounding.AwayFromZero);
      marginBottom = Math.Round(marginBottom, MidpointRounding.AwayFromZero);
      marginLeft = Math.Round(marginLeft, MidpointRounding.AwayFromZero);
      marginRight = Math.Round(marginRight, MidpointRounding.AwayFromZero);
      larghezza = Math.Round(larghezza, MidpointRounding.AwayFromZero);
      altezza = Math.Round(altezza, MidpointRounding.AwayFromZero);

      if (larghezza - marginLeft - marginRight == 0)
      {// toppa per errori di calcolo
        // When no width is left between the margins, the top, left and right margins drop to 0.3
        // inch, 432 twips.
        double margini = PolliciToTwips(0.3);
        marginTop = margini;
        marginRight = margini;
        marginLeft = margini;
      }

      // Only Custom paper carries explicit dimensions; for standard kinds the report relies on the
      // kind set below.
      if (ps.PaperSize.Kind == PaperKind.Custom)
      {
        report.Layout.CustomHeight = altezza >= 0 ? altezza : 0;
        report.Layout.CustomWidth = larghezza;
      }

      report.Layout.MarginTop = marginTop;
      report.Layout.MarginBottom = marginBottom;
      report.Layout.MarginLeft = marginLeft;
      report.Layout.MarginRight = marginRight;

      larghezza = larghezza - marginLeft;
      larghezza = larghezza - marginRight;
      altezza -= marginTop;
      altezza -= marginBottom;

      report.Layout.PaperSize = ps.PaperSize.Kind;
      // Layout.Width becomes the usable width, which CreaLayout and the field placement compare
      // positions against.
      report.Layout.Width = larghezza;
    }

    /// <summary>
    /// Builds an RTF rendering of a row table sized to fit a field of a stored layout. It loads
    /// report nomeReportRiga from xmlImpostazioni and takes font and size from field nomeCampoRTF.
    /// It then lays out header captions and one detail line per row and renders to RTF. Any
    /// failure, including a missing report or field, is traced and returns an empty string.
    /// </summary>
    public static string CreaRTFLayoutStruttura(DataTable dtDettaglioRiga, string xmlImpostazioni, string nomeReportRiga, string nomeCampoRTF)
    {
      string rtfLayout = string.Empty;
      try
      {
        if (dtDettaglioRiga != null && !string.IsNullOrEmpty(xmlImpostazioni))
        {
          XmlDocument doc = new XmlDocument();
          doc.LoadXml(xmlImpostazioni);
          C1Report reportRiga = new C1Report();

          reportRiga.CompatibilityOptions.StretchBarCodesAsImages = true;
          reportRiga.Load(doc, nomeReportRiga);
          if (reportRiga.Fields.Count > 0)
          {
            Field campoRTF = reportRiga.Fields[nomeCampoRTF];

            if (campoRTF != null)
            {
              C1Report report = new C1Report();
              report.CompatibilityOptions.StretchBarCodesAsImages = true;
              DataView dataView = new DataView(dtDettaglioRiga);

              Panel p = new Panel();
              Graphics g = p.CreateGraphics();

              report.Font.Name = campoRTF.Font.Name;
              report.Font.Size = campoRTF.Font.Size;
              report.DataSource.Recordset = dtDettaglioRiga as Object;
              double larghezzaPaginaAttuale = 0;

              PageSettings ps = new PageSettings();
              // Page size equals the field size in hundredths of an inch, less 20: a field 2880
              // twips wide is 2 inches, 200, so 180. With zero margins the whole page is usable.
              ps.PaperSize = new PaperSize(PaperKind.Custom.ToString(),
                (int)(TwipsToPollici((int)campoRTF.Width) * 100) - MaxColLayoutTabellare,
                (int)(TwipsToPollici((int)campoRTF.Height) * 100) - MaxColLayoutTabellare);
              ps.Margins.Left = ps.Margins.Right = 0;
              ps.Margins.Bottom = ps.Margins.Top = ps.Margins.Left;

              ImpostaPagina(ref report, ps, ref larghezzaPaginaAttuale);

              IDictionary<string, int> listaLarghezzeColonne;

              // Uses the standard 200 px per column when the columns fit the field's pixel width;
              // otherwise it measures widths without captions and scales them to the layout width.
              // Five columns need 1000 px, and a 9000-twip field is only 600 px, so widths are
              // measured.
              if (dataView.Table.Columns.Count * LarghezzaColonneStandard > TwipsToPixel(campoRTF.Width))
              {
                listaLarghezzeColonne = GetListaDimensioniColonne(report, dataView, true, true, false, g);
              }
              else
              {
                listaLarghezzeColonne = new Dictionary<string, int>(dataView.Table.Columns.Count);
                foreach (DataColumn dataColumn in dataView.Table.Columns)
                {
                  listaLarghezzeColonne.Add(dataColumn.ColumnName, LarghezzaColonneStandard);
                }
              }

              report.Sections.Header.Visible = true;
              report.Sections.Footer.Visible = false;
              report.Sections.PageHeader.Visible = false;
              report.Sections.PageFooter.Visible = false;
              Section section = report.Sections.Detail;
              section.Height = 200;
              section.Visible = true;

              // Horizontal positions are the running total, starting at 100 twips; left stays 0
              // and only appears in the overflow check.
              int left = 0;
              double larghezzaTotaleColonne = 100;

              for (int i = 0; i < dtDettaglioRiga.Columns.Count; i++)
              {
                if (i > MaxColLayoutTabellare)
                {
                  break;
                }
                DataColumn dataColumn = dtDettaglioRiga.Columns[i];
                C1.C1Report.Field field;
                if (dataColumn.ColumnName != "XOID")
                {
                  int larghezzaPixel;
                  // Columns without a width entry are skipped, which covers underscore names in
                  // the measured case.
                  if (!listaLarghezzeColonne.TryGetValue(dataColumn.ColumnName, out larghezzaPixel))
                  {
                    continue;
                  }
                  int larghezzaColonna = PixelToTwips(larghezzaPixel);
                  if ((left + larghezzaColonna) > report.Layout.Width)
                  {
                    break;
                  }
                  // The first column gets no caption. Its value is right-aligned and bold, with a
                  // thin vertical line drawn 25 twips from its left edge.
                  if (i != 0)
                  {
                    field = report.Sections.Header.Fields.Add(dataColumn.Caption, dataColumn.Caption, larghezzaTotaleColonne + left, double.Parse("50"), larghezzaColonna, 300);
                    field.Tag = dataColumn.ColumnName;
                    field.Font.Bold = true;

                    if (dataColumn.DataType == typeof(string))
                    {
                      field.Align = FieldAlignEnum.LeftBottom;
                    }
                    else
                    {
                      field.Align = FieldAlignEnum.RightBottom;
                    }
                  }
                  // Detail fields are "[Name]" expressions bound to the column, 160 twips high
                  // inside a 200-twip section.
                  field = report.Sections.Detail.Fields.Add(dataColumn.ColumnName, "[" + dataColumn.ColumnName + "]", larghezzaTotaleColonne + left, double.Parse("20"), larghezzaColonna, report.Sections.Detail.Height - 40);
                  field.Calculated = true;
                  field.Tag = dataColumn.ColumnName;

                  field.Format = GetFormatoCampo(dataColumn.DataType);

                  if (dataColumn.DataType == typeof(string))
                  {
                    field.Align = FieldAlignEnum.LeftBottom;
                  }

                  if (i == 0)
                  {
                    field.Align = FieldAlignEnum.RightBottom;
                    field.Font.Bold = true;
                    double leftLinea = field.Left;
                    field = report.Sections.Detail.Fields.Add("LineaVerticale", "", leftLinea + 25, 0, 10, section.Height);
                    field.LineSlant = LineSlantEnum.BackSlant;
                    field.LineWidth = 50;
                    field.SetZOrder(true);
                  }

                  larghezzaTotaleColonne += larghezzaColonna + DistanzaTraCampi;
                }
              }

              g.Dispose();

              MemoryStream ms = new MemoryStream();

              report.RenderToStream(ms, FileFormatEnum.Rtf);

              byte[] dati = new byte[ms.Length];
              ms.Seek(0, System.IO.SeekOrigin.Begin);
              ms.Read(dati, 0, (int)ms.Length);

              // The RTF bytes are decoded with Encoding.Default, the system ANSI code page on .NET
              // Framework.
              rtfLayout = Encoding.Default.GetString(dati);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Diagnostica.traceSwitch.TraceError, "Errore CreaRTFLayoutStruttura: " + ex.ToString());
      }
      return rtfLayout;
    }
    #endregion

    #region Export
    /// <summary>
    /// Esporta l'ultima stampa fatta in formato excel con il nome stabilito
    /// </summary>
    /// <param name="pathDestinazione"></param>
    /// <param name="vs"></param>
    /// <param name="nomeFoglio"></param>
    public static void EsportaExcel(string pathDestinazione, ValoreStampa vs, string nomeFoglio)
    {
      // Goes through the sheet-name overload, which needs an existing layout and throws otherwise.
      EsportaLayout(pathDestinazione, vs, TipoEsportazione.Excel, nomeFoglio);
    }

    /// <summary>
    /// Exports to a memory stream. If no layout exists a default one is generated first; then names
    /// are converted and the layout is pruned with the instance limits. Detail tables are not
    /// passed, so LoadReport binds only the master.
    /// </summary>
    public static System.IO.Stream EsportaLayout(ValoreStampa vs, TipoEsportazione formato, frwsys.Lingua lingua)
    {
      if (vs == null)
      {
        throw new ErroreInternoApplicazione("Valore stampa nullo");
      }
      if (string.IsNullOrEmpty(vs.Impostazioni))
      {
        vs.CreaLayoutDefault(lingua);
      }
      vs.GetValoreStampaXC1();
      vs.ControllaImpostazioni();
      return EsportaLayout(string.Empty, vs.Impostazioni, vs.Testata, formato);
    }

    /// <summary>
    /// Esporta l'ultima stampa fatta nel formato passato come parametro, incluso il dettaglio
    /// </summary>
    /// <param name="pathDestinazione"></param>
    /// <param name="vs"></param>
    /// <param name="formato"></param>
    public static System.IO.Stream EsportaLayout(string pathDestinazione, ValoreStampa vs, TipoEsportazione formato)
    {
      return EsportaLayout(pathDestinazione, vs, formato, true);
    }

    /// <summary>
    /// Esporta le informazioni contenute all'interno di un datatable in base alle impostazioni salvate
    /// </summary>
    /// <param name="pathDestinazione"></param>
    /// <param name="impostazioni"></param>
    /// <param name="tabella"></param>
    /// <param name="formato"></param>
    public static System.IO.Stream EsportaLayout(string pathDestinazione, string impostazioni, System.Data.DataTable tabella, TipoEsportazione formato)
    {
      // Prunes with the static limits because there is no instance. The plain table is wrapped in
      // a TableFacade without details, and its column names are used as they are.
      impostazioni = ControllaImpostazioni(impostazioni);
      return EsportaLayout(pathDestinazione, impostazioni, new TableFacade(tabella), formato);
    }

    /// <summary>
    /// The layout must already exist. A non-empty sheet name switches Excel exports to XlsFilter,
    /// while an empty one keeps the plain Xls or Xlsx format. Details are not bound.
    /// </summary>
    private static System.IO.Stream EsportaLayout(string pathDestinazione, ValoreStampa vs, TipoEsportazione formato, string nomeFoglio)
    {
      if (vs == null || string.IsNullOrEmpty(vs.Impostazioni))
      {
        throw new ErroreInternoApplicazione("Valore stampa nullo o impostazioni layout non presenti");
      }
      vs.GetValoreStampaXC1();
      vs.ControllaImpostazioni();
      return EsportaLayout(pathDestinazione, vs.Impostazioni, vs.Testata, formato, null, nomeFoglio);
    }

    /// <summary>
    /// Renders the master and its details in memory and wraps the result in ReportImages. Unlike
    /// the other exports, column names are not converted first.
    /// </summary>
    public static ReportImages EsportaLayout(ValoreStampa vs)
    {
      vs.ControllaImpostazioni();
      C1Report report = LoadReport(vs.Impostazioni, vs.Testata, vs.Detail);
      report.Render();
      return new ReportImages(report);
    }

    /// <summary>
    /// Esporta l'ultima stampa fatta nel formato passato come parametro, se specificato include il dettaglio
    /// </summary>
    /// <param name="pathDestinazione"></param>
    /// <param name="vs"></param>
    /// <param name="formato"></param>
    /// <param name="esportaDetail">Indica se va esportato il dettaglio del report</param>
    public static System.IO.Stream EsportaLayout(string pathDestinazione, ValoreStampa vs, TipoEsportazione formato, bool esportaDetail)
    {
      // Without details, the sheet-name overload runs with an empty name and needs an existing
      // layout. With details, the column names across the tree are converted and the layout is
      // pruned before loading.
      if (!esportaDetail)
      {
        return EsportaLayout(pathDestinazione, vs, formato, string.Empty);
      }
      else
      {
        vs.GetValoreStampaXC1();
        vs.ControllaImpostazioni();
        return EsportaLayout(pathDestinazione, vs.Impostazioni, vs.Testata, formato, vs.Detail);
      }
    }

    /// <summary>
    /// Rebuilds a C1Report from the layout XML. The first report in the document is the master,
    /// bound to a view of the table sorted by the order saved in its Tag. Each detail table is
    /// loaded by its TitoloStampa from the same document and attached as the subreport of master
    /// fields with that name.
    /// </summary>
    private static C1Report LoadReport(string impostazioni, TableFacade tabella, ArrayList detail)
    {
      C1Report report = new C1Report();
      report.CompatibilityOptions.StretchBarCodesAsImages = true;
      XmlDocument doc = new XmlDocument();
      doc.PreserveWhitespace = true;
      doc.LoadXml(impostazioni);
      string[] reportNames = report.GetReportInfo(doc);

      // No report in the XML means the settings cannot be used, and the exception stops the
      // export.
      if (reportNames.Length == 0)
      {
        throw new ErroreInternoApplicazione("Impostazioni layout non valide");
      }
      report.Load(doc, reportNames[0]);
      DataView dv = new DataView(tabella.Tabella);

      PaperKind kind;
      // A missing or malformed Tag leaves the view unsorted, and any error here is ignored.
      try
      {
        InfoReport info = LeggiInfoReport(report);

        if (info != null && !string.IsNullOrEmpty(info.Ordinamento))
        {
          dv.Sort = info.Ordinamento;
        }
      }
      catch
      {
      }

      report.DataSource.Recordset = dv;
      kind = report.Layout.PaperSize;

      // Standard kinds are set through RawKind so the print document uses the layout's paper and
      // orientation. Custom sizes apply only when both custom dimensions are non-zero; otherwise
      // the document defaults stay.
      if (kind != PaperKind.Custom)
      {
        PaperSize paperSize = new PaperSize();
        paperSize.RawKind = (int)kind;
        PrintDocument pd = report.Document;
        pd.DefaultPageSettings.PaperSize = paperSize;
        pd.DefaultPageSettings.Landscape = report.Layout.Orientation == OrientationEnum.Landscape;
      }
      else if (report.Layout.CustomWidth != 0 && report.Layout.CustomHeight != 0)
      {
        PaperSize paperSize = new PaperSize("Custom", Convert.ToInt32(report.Layout.CustomWidth), Convert.ToInt32(report.Layout.CustomHeight));
        PrintDocument pd = report.Document;
        pd.DefaultPageSettings.PaperSize = paperSize;
        pd.DefaultPageSettings.Landscape = report.Layout.Orientation == OrientationEnum.Landscape;
      }

      // Reads the static flag, so the current process setting applies rather than the value copied
      // into the instance.
      if (ValoreStampa.SostituzioneAutomaticaTitoliReport)
      {
        AggiornaCaption(report, dv);
      }

      if (detail != null)
      {
        // Any failure while attaching details is swallowed. The master is returned with whatever
        // subreports were attached before the failure.
        try
        {
          string nomeColonnaChiave = tabella.NomeColonnaChiave;
          foreach (TableFacade tabellaDetail in detail)
          {
            C1Report reportDetail = new C1Report();
            reportDetail.CompatibilityOptions.StretchBarCodesAsImages = true;
            reportDetail.ReportName = tabellaDetail.TitoloStampa;
            reportDetail.Load(doc, tabellaDetail.TitoloStampa);

            DataView dvDetail = new DataView(tabellaDetail.Tabella);
            try
            {
              InfoReport infoDetail = LeggiInfoReport(reportDetail);

              if (infoDetail != null && !string.IsNullOrEmpty(infoDetail.Ordinamento))
              {
                dvDetail.Sort = infoDetail.Ordinamento;
              }
            }
            catch
            {
            }
            reportDetail.DataSource.Recordset = dvDetail;
            // The filter is cleared because the link expression in the master field chooses the
            // rows for each master row.
            reportDetail.DataSource.Filter = string.Empty;

            if (kind != PaperKind.Custom)
            {
              PaperSize paperSize = new PaperSize();
              paperSize.RawKind = (int)kind;
              PrintDocument pd = reportDetail.Document;
              pd.DefaultPageSettings.PaperSize = paperSize;
              pd.DefaultPageSettings.Landscape = reportDetail.Layout.Orientation == OrientationEnum.Landscape;
            }
            else if (reportDetail.Layout.CustomWidth != 0 && reportDetail.Layout.CustomHeight != 0)
            {
              PaperSize paperSize = new PaperSize("Custom", Convert.ToInt32(reportDetail.Layout.CustomWidth), Convert.ToInt32(reportDetail.Layout.CustomHeight));
              PrintDocument pd = reportDetail.Document;
              pd.DefaultPageSettings.PaperSize = paperSize;
              pd.DefaultPageSettings.Landscape = reportDetail.Layout.Orientation == OrientationEnum.Landscape;
            }

            //Riassegno al campo dell'oggetto detail
            foreach (C1.C1Report.Field field in report.Fields)
            {
              if (field.Name == reportDetail.ReportName)
              {
                field.Subreport = reportDetail;

                // Rewrites the link from the current key and master names, for example "[IdOrdine]
                // = '" & [Id] & "'", so the field follows the current column names even if the
                // saved text differs.
                if (!string.IsNullOrEmpty(nomeColonnaChiave) && !string.IsNullOrEmpty(tabellaDetail.NomeColonnaMaster))
                {
                  string filter = string.Format("\"[{0}] = '" + "\"" + " & [{1}] & \"'\"", tabellaDetail.NomeColonnaMaster, nomeColonnaChiave);
                  if (field.Text != filter)
                  {
                    field.Text = filter;
                  }
                }
              }
            }

            if (ValoreStampa.SostituzioneAutomaticaTitoliReport)
            {
              AggiornaCaption(reportDetail, dvDetail);
            }
          }
        }
        catch
        {
        }
      }

      return report;
    }

    /// <summary>
    /// Esporta l'ultima stampa fatta nel formato passato come parametro, se specificato include il dettaglio
    /// </summary>
    /// <param name="pathDestinazione"></param>
    /// <param name="impostazioni"></param>
    /// <param name="tabella"></param>
    /// <param name="formato"></param>
    /// <param name="detail"></param>
    private static System.IO.Stream EsportaLayout(string pathDestinazione, string impostazioni, TableFacade tabella, TipoEsportazione formato, ArrayList detail = null, String nomeFoglio = null)
    {
      // With a destination path the output goes to the file and the method returns null; without
      // one it returns a MemoryStream.
      System.IO.Stream ms = null;
      if (string.IsNullOrEmpty(pathDestinazione))
      {
        ms = new System.IO.MemoryStream();
      }

      if (string.IsNullOrEmpty(impostazioni))
      {
        throw new ErroreInternoApplicazione("Impostazioni layout non presenti");
      }
      C1Report report = LoadReport(impostazioni, tabella, detail);

      C1.C1Report.FileFormatEnum fileFormat = FileFormatEnum.Text;
      C1.C1Report.ExportFilter export = null;
      switch (formato)
      {
        case TipoEsportazione.Excel:

          // A sheet name needs XlsFilter, which writes either to the path or to the memory stream
          // created above; without a name the plain Xls format is used.
          if (string.IsNullOrEmpty(nomeFoglio))
          {
            fileFormat = FileFormatEnum.Xls;
          }
          else
          {
            if (!string.IsNullOrEmpty(pathDestinazione))
            {
              export = new C1.C1Report.XlsFilter(pathDestinazione);
            }
            else
            {
              export = new C1.C1Report.XlsFilter(ms);
            }
            (export as C1.C1Report.XlsFilter).SheetName = nomeFoglio;
          }
          break;
        case TipoEsportazione.Excel2007:
          if (string.IsNullOrEmpty(nomeFoglio))
          {
            fileFormat = FileFormatEnum.Xlsx;
          }
          else
          {
            if (!string.IsNullOrEmpty(pathDestinazione))
            {
              export = new C1.C1Report.XlsFilter(pathDestinazione);
            }
            else
            {
              export = new C1.C1Report.XlsFilter(ms);
            }
            (export as C1.C1Report.XlsFilter).SheetName = nomeFoglio;
            (export as C1.C1Report.XlsFilter).OpenXml = true;
          }
          break;
        case TipoEsportazione.PDF:
          fileFormat = FileFormatEnum.Pdf;
          break;
        case TipoEsportazione.Testo:
          fileFormat = FileFormatEnum.Text;
          break;
        case TipoEsportazione.HTML:
          fileFormat = FileFormatEnum.Html;
          break;
        case TipoEsportazione.HTMLDrillDown:
          fileFormat = FileFormatEnum.DrilldownViewer;
          break;
        case TipoEsportazione.HTMLPaged:
          fileFormat = FileFormatEnum.PagedViewer;
          break;
        // HtmlFilter writes to the path or to the memory stream, with EncodeHtml set to false.
        case TipoEsportazione.HTMLInterpretato:
          if (!string.IsNullOrEmpty(pathDestinazione))
          {
            export = new C1.C1Report.HtmlFilter(pathDestinazione);
          }
          else
          {
            export = new C1.C1Report.HtmlFilter(ms);
          }
          (export as C1.C1Report.HtmlFilter).EncodeHtml = false;
          break;
        case TipoEsportazione.TIFF:
          fileFormat = FileFormatEnum.Tiff;
          break;

        // Any value not listed throws after the report has already been loaded, so a new
        // TipoEsportazione member needs a case here.
        default:
          throw new ErroreInternoApplicazione("Formato di output non gestito");
      }

      if (export != null)
      {
        report.RenderToFilter(export);
      }
      else
      {
        // For stream output a new MemoryStream replaces the one created at the start, and it is
        // rewound so callers read from the beginning.
        if (string.IsNullOrEmpty(pathDestinazione))
        {
          ms = new System.IO.MemoryStream();
          report.RenderToStream(ms, fileFormat, true);
          ms.Position = 0;
        }
        else
        {
          report.RenderToFile(pathDestinazione, fileFormat, true);
        }
      }
      return ms;
    }
    #endregion

    /// <summary>
    /// Legge le informazioni del report e le trasforma in oggetto tipizzato
    /// </summary>
    /// <param name="report">Report da cui leggere le informazioni</param>
    /// <returns>InfoReport contenente le informazioni lette</returns>
    public static InfoReport LeggiInfoReport(C1Report report)
    {
      // Parses the Tag written by ScriviInfoReport: "Id|IdOrdine|True|Data DESC" gives key Id,
      // master IdOrdine, IsDetail true and order "Data DESC". Returns null when the Tag is
      // missing, empty or contains "InfoReport". A shorter or malformed Tag fills only the parts
      // before the failure, so "Id|IdOrdine" sets the two names and leaves the rest at their
      // defaults.
      InfoReport info = null;
      if (report.Tag != null && !string.IsNullOrEmpty(report.Tag.ToString()) && !report.Tag.ToString().Contains("InfoReport"))
      {
        info = new InfoReport();
        try
        {
          // Empty entries are kept, so "||False|" yields empty names, IsDetail false and an empty
          // order.
          string[] campiInfoReport = report.Tag.ToString().Split(new string[] { "|" }, StringSplitOptions.None);
          info.NomeColonnaChiave = campiInfoReport[0];
          info.NomeColonnaMaster = campiInfoReport[1];
          info.IsDetail = bool.Parse(campiInfoReport[2]);
          info.Ordinamento = campiInfoReport[3];

        }
        catch
        {
        }
      }
      return info;
    }

    /// <summary>
    /// Scrive le informazioni nel report nella stringa C1Report.tag
    /// </summary>
    /// <param name="report">Report su cui eseguire l'operazione</param>
    /// <param name="info">Informazioni da scrivere: colonna chiave, colonna del master, indicazione di dettaglio e ordinamento</param>
    public static void ScriviInfoReport(C1Report report, InfoReport info)
    {
      string valore = string.Empty;
      if (info != null)
      {
        // Joined with "|" in the order LeggiInfoReport reads back; a null info clears the Tag.
        valore = info.NomeColonnaChiave + "|" + info.NomeColonnaMaster + "|" + info.IsDetail.ToString() + "|" + info.Ordinamento;
      }
      report.Tag = valore;
    }

    /// <summary>
    /// Binds dt sorted by the order saved in the Tag. If there is no order, or DataView rejects the
    /// sort expression, the table is bound unsorted. A null report does nothing.
    /// </summary>
    public static void ImpostaDataSourceOrdinato(C1Report report, DataTable dt)
    {
      if (report != null)
      {
        try
        {
          InfoReport info = LeggiInfoReport(report);

          if (info != null && !string.IsNullOrEmpty(info.Ordinamento))
          {
            DataView dv = new DataView(dt);
            dv.Sort = info.Ordinamento;
            report.DataSource.Recordset = dv;
          }
          else
          {
            report.DataSource.Recordset = dt;
          }
        }
        catch
        {
          report.DataSource.Recordset = dt;
        }
      }
    }

    public static int GetNumeroGrafici(string impostazioni)
    {
      return GetNumeroCampo(impostazioni, @"ReportCustomFields.Chart.CustomChart");
    }

    public static int GetNumeroGauge(string impostazioni)
    {
      return GetNumeroCampo(impostazioni, @"ReportCustomFields.Gauge.CustomGauge");
    }

    /// <summary>
    /// Counts matches of expr anywhere in the XML text, so occurrences outside field definitions
    /// count too, and each '.' in the pattern matches any character. impostazioni must not be null.
    /// </summary>
    private static int GetNumeroCampo(string impostazioni, string expr)
    {
      Regex rx = new Regex(expr);
      return rx.Matches(impostazioni).Count;
    }

    /// <summary>
    /// Returns the layout with dangling subreport fields removed and charts and gauges trimmed to
    /// the limits. Null limits fall back to the static defaults, -1 means no limit and 0 removes
    /// them all. When nothing changes or parsing fails, the input string is returned as is, keeping
    /// its formatting and XML declaration; otherwise XDocument.ToString() output is returned, which
    /// omits the declaration.
    /// </summary>
    public static string ControllaImpostazioni(string impostazioni, int? numGraficiSupportati = null, int? numGaugeSupportati = null)
    {
      try
      {
        // Gestione eventuale report senza alcuna impostazione:
        // serve per evitare eccezioni su parsing
        if (string.IsNullOrEmpty(impostazioni))
        {
          return impostazioni;
        }

        bool isModified = false;
        XDocument doc = XDocument.Parse(impostazioni);
        // Names of every report in the document, used to find subreport fields that point nowhere;
        // a Report without a Name element throws, and the catch below returns the input.
        List<string> reportNames = doc.Elements("Reports").Elements("Report").Select(el => el.Element("Name").Value).ToList();

        // A field whose Subreport element names a report, rather than containing one, is removed
        // when no report in the document has that name.
        foreach (var item in doc.Elements("Reports").Elements("Report").Elements("Fields").Elements("Field")
          .Where(el => !string.IsNullOrEmpty((string)el.Element("Subreport")) && el.Element("Subreport").Element("Report") == null)
          .Select(el => new { Nome = el.Element("Subreport").Value, Elemento = el }).ToList())
        {
          if (!reportNames.Contains(item.Nome))
          {
            item.Elemento.Remove();
            isModified = true;
          }
        }

        if (numGraficiSupportati == null)
          numGraficiSupportati = NumGraficiSupportati;
        // Counts run across all reports in the document, and the earliest fields in document order
        // are removed: five charts with a limit of three lose the first two.
        if (numGraficiSupportati != -1)
        {
          var fieldsChartMultipl = doc.Elements("Reports").Elements("Report").Elements("Fields").Elements("Field")
            .Where(el => el.Element("CustomField") != null && el.Element("CustomField").Attribute("class").Value.Equals("ReportCustomFields.Chart.CustomChart")).ToList();
          if (fieldsChartMultipl.Count > 0)
            if (fieldsChartMultipl.Count > numGraficiSupportati.Value)
            {
              int numRemove = fieldsChartMultipl.Count - numGraficiSupportati.Value;
              for (int i = 0; i < numRemove; i++)
              {
                fieldsChartMultipl[i].Remove();
                isModified = true;
              }
            }
        }
        if (numGaugeSupportati == null)
          numGaugeSupportati = NumGaugeSupportati;
        if (numGaugeSupportati != -1)
        {
          var fieldsGaugeMultipl = doc.Elements("Reports").Elements("Report").Elements("Fields").Elements("Field")
            .Where(el => el.Element("CustomField") != null && el.Element("CustomField").Attribute("class").Value.Equals("ReportCustomFields.Gauge.CustomGauge")).ToList();
          if (fieldsGaugeMultipl.Count > 0)
            if (fieldsGaugeMultipl.Count > numGaugeSupportati.Value)
            {
              int numRemove = fieldsGaugeMultipl.Count - numGaugeSupportati.Value;
              for (int i = 0; i < numRemove; i++)
              {
                fieldsGaugeMultipl[i].Remove();
                isModified = true;
              }
            }
        }

        if (isModified)
        {
          return doc.ToString();
        }

        return impostazioni;
      }
      catch
      {
        return impostazioni;
      }
    }

    /// <summary>
    /// Sets the child's text if the child exists, otherwise appends a new child; container must not
    /// be null.
    /// </summary>
    private static void AddOrModifyElement(XElement container, string key, string value)
    {
      if (container.Element(key) != null)
      {
        container.Element(key).Value = value;
      }
      else
      {
        container.Add(new XElement(key, value));
      }
    }

    /// <summary>
    /// Makes one section of the first report take the combined height of all its sections. With
    /// heights 1440, 500, 330, 500 and 250 the named section becomes 3020 high and loses its
    /// background color. Every other section not in the keep list gets height 0 and is hidden. Kept
    /// sections keep their height, which still counts in the total. nomeSezione must match a Name,
    /// otherwise AddOrModifyElement receives null.
    /// </summary>
    public static string EspandiSezioneLayout(string impostazioni, string nomeSezione, params string[] titoliSezioniDaMantenere)
    {
      List<object> titoliDaMantenere = new List<object>();
      titoliDaMantenere.AddRange(titoliSezioniDaMantenere);

      XDocument doc = XDocument.Parse(impostazioni);
      XElement report = doc.Root.Element("Report");

      XElement sezioneEspanso = null;
      int altezzaTotale = 0;

      // Lista delle varie sezioni contenute nel report
      foreach (XElement section in report.Element("Sections").Elements("Section"))
      {
        string titoloSezione = section.Element("Name").Value;

        if (section.Element("Height") != null)
        {
          altezzaTotale += Convert.ToInt32(section.Element("Height").Value);
        }
        if (titoloSezione.Equals(nomeSezione))
        {
          if (section.Element("BackColor") != null)
          {
            section.Element("BackColor").Remove();
          }
          sezioneEspanso = section;
        }
        else
        {
          if (!titoliDaMantenere.Contains(titoloSezione))
          {
            AddOrModifyElement(section, "Height", 0.ToString());
            AddOrModifyElement(section, "Visible", false.ToString());
          }
        }
      }
      AddOrModifyElement(sezioneEspanso, "Height", ((int)altezzaTotale).ToString());
      return doc.ToString();
    }

    /// <summary>
    /// A field of the first report survives only if it is a chart with the Grafici flag set, a
    /// gauge with the Gauge flag set, or its Name is in the list; every other field is removed.
    /// With the default Nessuno and no names, every field goes.
    /// </summary>
    public static string RimuoviCampiLayout(string impostazioni, TipoMantenimentoCampiLayout mantenimentoCampi = TipoMantenimentoCampiLayout.Nessuno, params string[] titoliCampiDaMantenere)
    {
      List<string> titoliDaMantenere = new List<string>();
      titoliDaMantenere.AddRange(titoliCampiDaMantenere);

      XDocument doc = XDocument.Parse(impostazioni);
      XElement report = doc.Root.Element("Report");

      // Matches are collected first and removed afterwards, because removing elements while
      // Elements() is being enumerated would disturb that enumeration.
      List<XElement> listaDaEliminare = new List<XElement>();
      foreach (XElement field in report.Element("Fields").Elements("Field"))
      {
        bool elMantenere = true;

        if ((mantenimentoCampi & TipoMantenimentoCampiLayout.Grafici) == TipoMantenimentoCampiLayout.Grafici
          && field.Element("CustomField") != null
          && field.Element("CustomField").Attribute("class").Value.Equals("ReportCustomFields.Chart.CustomChart"))
        {
          elMantenere = false;
        }

        if ((mantenimentoCampi & TipoMantenimentoCampiLayout.Gauge) == TipoMantenimentoCampiLayout.Gauge
          && field.Element("CustomField") != null
          && field.Element("CustomField").Attribute("class").Value.Equals("ReportCustomFields.Gauge.CustomGauge"))
        {
          elMantenere = false;
        }

        if (field.Element("Name") != null && titoliDaMantenere.Contains(field.Element("Name").Value))
        {
          elMantenere = false;
        }

        if (elMantenere)
        {
          listaDaEliminare.Add(field);
        }
      }
      foreach (XElement item in listaDaEliminare)
      {
        item.Remove();
      }
      return doc.ToString();
    }


    /// <summary>
    /// Fields are matched to columns through Tag, which holds the column name. Non-calculated
    /// fields are header labels: they take the column's current Caption, or are hidden if the
    /// column is gone. Calculated fields are values: they are hidden and emptied when the column is
    /// missing, and get the column name as expression when empty. Fields without a Tag are left
    /// alone.
    /// </summary>
    public static void AggiornaCaption(C1Report report, DataView dv)
    {
      foreach (C1.C1Report.Field field in report.Fields)
      {
        if (field.Tag != null)
        {
          if (!field.Calculated) // field legati alla sezione di header
          {
            if (dv.Table.Columns.Contains((string)field.Tag))
            {
              field.Visible = true;
              field.Text = dv.Table.Columns[(string)field.Tag].Caption;
            }
            else
            {
              field.Visible = false;
            }
          }
          else if (field.Calculated) // field legati alla sezione di detail
          {
            if (!dv.Table.Columns.Contains((string)field.Tag))
            {
              field.Visible = false;
              field.Text = string.Empty;
            }
            else if (string.IsNullOrEmpty(field.Text) && dv.Table.Columns.Contains((string)field.Tag))
            {
              field.Visible = true;
              field.Text = dv.Table.Columns[(string)field.Tag].ColumnName;
            }
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// String keys for account document data. Several names share one text: Sconto, RigaScontoRiga
    /// and RigaSconto are all "Sconto"; Ricevuto and RigaTotale are both "Ricevuto"; RigaDesc and
    /// StornoDescrizione are both "Descrizione".
    /// </summary>
    private struct CostantiConto
    {
      public const string RistoNome = "Ristorante.Nome";
      public const string RistoRagSoc = "Ristorante.Anagrafica.RagioneSociale";
      public const string RistoIndirizzo = "Ristorante.Anagrafica.Indirizzo";
      public const string RistoCap = "Ristorante.Anagrafica.Cap";
      public const string RistoCitta = "Ristorante.Anagrafica.Citta";
      public const string RistoProvincia = "Ristorante.Anagrafica.Provincia";
      public const string RistoPartitaIva = "Ristorante.Anagrafica.PartitaIva";
      public const string CliRagSoc = "Cliente.Anagrafica.RagioneSociale";
      public const string CliCap = "Cliente.Anagrafica.Cap";
      public const string CliCitta = "Cliente.Anagrafica.Citta";
      public const string CliIndirizzo = "Cliente.Anagrafica.Indirizzo";
      public const string CliPiva = "Cliente.Anagrafica.PartitaIva";
      public const string CliProv = "Cliente.Anagrafica.Provincia";
      public const string TipoDocumentoConto = "TipoDocumentoConto";
      public const string DataValidita = "DataValidita";
      public const string DataUltimaModifica = "DataUltimaModifica";
      public const string Nota = "Nota";
      public const string TotaleImponibile = "TotaleImponibile";
      public const string TotaleIva = "TotaleIva";
      public const string Resto = "Resto";
      public const string Sconto = "Sconto";
      public const string Sospeso = "Sospeso";
      public const string TotaleDocumento = "TotaleDocumento";
      public const string TotaleDaPagare = "TotaleDaPagare";
      public const string TotaleIncassato = "TotaleIncassato";
      public const string TotaleStorno = "TotaleStorno";
      public const string Ricevuto = "Ricevuto";
      public const string NumeroProgressivo = "NumeroProgressivo";
      public const string NumeroTavolo = "Tavolo.Numero";
      public const string RigaQta = "Quantita";
      public const string RigaDesc = "Descrizione";
      public const string RigaPrzUnitario = "PrezzoUnitario";
      public const string RigaScontoRiga = "Sconto";
      public const string RigaTotaleRiga = "TotaleDiRiga";
      public const string RigaReparto = "RepartoStampaFiscale";
      public const string RigaTotale = "Ricevuto";
      public const string RigaSconto = "Sconto";
      public const string IvaPercentuale = "IvaPercentuale";
      public const string Imponibile = "Imponibile";
      public const string IvaEuro = "IvaEuro";
      public const string StornoDescrizione = "Descrizione";
      public const string StornoImporto = "Importo";
      public const string StornoNumeroRiga = "NumeroRiga";
    }

    private delegate void DelegateStampa();

    /// <summary>
    /// Each value maps to a branch in the private EsportaLayout. Excel and Excel2007 switch to
    /// XlsFilter when a sheet name is given, and Excel2007 also sets OpenXml.
    /// </summary>
    public enum TipoEsportazione
    {
      Excel,
      PDF,
      Testo,
      HTML,
      TIFF,
      Excel2007,
      HTMLDrillDown,
      HTMLPaged,
      HTMLInterpretato
    }
  }
}
