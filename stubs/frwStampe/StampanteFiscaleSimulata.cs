// Sostituto della libreria frwStampe del produttore (stampanti, non disponibile): stampante fiscale simulata.
// Le stampanti sono dispositivi: qui ogni modello è una sottoclasse di questa, che scrive ogni comando ricevuto,
// con i suoi argomenti, nel giornale della stampante (il suo rotolo di carta: <CartellaGiornaliStampanti>/<nome>.txt)
// e tiene lo stato che il codice rilegge (documento aperto, numeri di scontrino e di chiusura, stato della
// stampante e dell'RT, aliquote IVA e reparti). Lo stato è per nome di stampante e vive quanto il processo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using frwStampe.Enumerazioni;

namespace frwStampe
{
	/// <summary>
	/// Stampante fiscale simulata, base di tutti i modelli
	/// </summary>
	public class StampanteFiscaleSimulata : IStampanteFiscale
	{
		/// <summary>
		/// Stato del dispositivo, condiviso da tutte le istanze con lo stesso nome
		/// </summary>
		public class Dispositivo
		{
			public StatoStampante Stato = StatoStampante.OnLine;
			public StatoScontrino Documento = StatoScontrino.StampatoFiscale;
			public int NumeroScontrino;
			public int NumeroChiusura = 1;
			public int FilePendenti;
			public bool IsPeriodoInattivo;
			public string Matricola = "99MEY000001";
			public List<IvaDTO> Aliquote = new List<IvaDTO>();
			public List<RepartoDTO> Reparti = new List<RepartoDTO>();
		}

		private static readonly Dictionary<string, Dispositivo> mDispositivi = new Dictionary<string, Dispositivo>();

		private readonly string mNome;

		protected StampanteFiscaleSimulata(string nome, EnumLingua lingua, int numeroColonne = 32)
		{
			mNome = nome;
			NumeroColonne = numeroColonne;
			IsLanciaEccezioneInErrore = true;
		}

		/// <summary>
		/// Stato del dispositivo con questo nome
		/// </summary>
		public static Dispositivo GetDispositivo(string nome)
		{
			lock (mDispositivi)
			{
				if (!mDispositivi.ContainsKey(nome))
					mDispositivi.Add(nome, new Dispositivo());
				return mDispositivi[nome];
			}
		}

		/// <summary>
		/// File del giornale della stampante con questo nome
		/// </summary>
		public static string GetPathGiornale(string nome)
		{
			return Path.Combine(frwsys.ImpostazioniApplicazione.CartellaGiornaliStampanti, nome + ".txt");
		}

		protected Dispositivo Stato
		{
			get { return GetDispositivo(mNome); }
		}

		/// <summary>
		/// Scrive il comando con i suoi argomenti nel giornale
		/// </summary>
		protected void Comando(string nome, params object[] argomenti)
		{
			string riga = nome + "(" + string.Join("; ", argomenti.Select(Formatta)) + ")";
			lock (mDispositivi)
				File.AppendAllText(GetPathGiornale(mNome), riga + Environment.NewLine);
		}

		private static string Formatta(object valore)
		{
			if (valore is decimal)
				return ((decimal)valore).ToString("0.00", CultureInfo.InvariantCulture);
			if (valore is DateTime)
				return ((DateTime)valore).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
			if (valore is string[])
				return string.Join(" | ", (string[])valore);
			if (valore is Enum)
				// Primo nome dichiarato: gli alias di pari valore si scrivono tutti allo stesso modo
				return valore.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).First(c => c.GetValue(null).Equals(valore)).Name;
			return Convert.ToString(valore, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Apre un documento sulla stampante
		/// </summary>
		protected void Apri(string nome, StatoScontrino documento, params object[] argomenti)
		{
			Comando(nome, argomenti);
			Stato.Documento = documento;
		}

		/// <summary>
		/// Chiude il documento aperto: un documento fiscale prende il numero successivo
		/// </summary>
		protected void Chiudi(string nome, params object[] argomenti)
		{
			Comando(nome, argomenti);
			if (Stato.Documento == StatoScontrino.InAttesa || Stato.Documento == StatoScontrino.FatturaAperta)
				Stato.NumeroScontrino++;
			Stato.Documento = StatoScontrino.StampatoFiscale;
		}

		/// <summary>
		/// Annulla il documento aperto senza numerarlo
		/// </summary>
		protected void Annulla(string nome)
		{
			Comando(nome);
			Stato.Documento = StatoScontrino.StampatoFiscale;
		}

		/// <summary>
		/// Il protocollo XML di un modello programmabile, se c'è, deve essere un documento XML
		/// </summary>
		protected static void LeggiProtocollo(string xmlProtocollo)
		{
			if (!string.IsNullOrEmpty(xmlProtocollo))
				new System.Xml.XmlDocument().LoadXml(xmlProtocollo);
		}

		public void ImpostaSeriale(string porta, int bitPerSecondo, int bitDiDati, Parity parita, StopBits bitDiStop, Handshake controlloFlusso)
		{
			Comando("ImpostaSeriale", porta, bitPerSecondo, bitDiDati, parita, bitDiStop, controlloFlusso);
		}

		public void ImpostaEthernet(string indirizzo, int porta) { Comando("ImpostaEthernet", indirizzo, porta); }

		#region Capacità del modello

		public bool IsLanciaEccezioneInErrore { get; set; }
		public bool IsRegistratoreTelematico { get; set; }
		public object Tag { get; set; }
		public DateTime DataCorrente { set { Comando("DataCorrente", value); } }

		public int NumeroColonne { get; set; }

		public virtual int NumeroColonneDescrizioneVendita { get { return NumeroColonne - 10; } }
		public int NumeroColonneDescrizioneAggiuntiva { get { return NumeroColonne; } }
		public int NumMaxRigheFisse { get { return 8; } }
		public virtual EnumGestionePagamenti GestionePagamenti { get { return EnumGestionePagamenti.TipoPagamento; } }
		public virtual bool IsSupportaEthernet { get { return false; } }
		public virtual bool IsStampeNonFiscaliAbilitate { get { return true; } }
		public virtual bool IsScontriniSospesiAbilitati { get { return false; } }
		public virtual bool IsGestisceRigheVenditaZero { get { return false; } }
		public virtual bool IsGestisceStorniPerReparto { get { return false; } }
		public virtual bool IsGestisceComandoInvioXmlChiusure { get { return false; } }
		public virtual bool IsGestisceFattureSuFiscale { get { return true; } }
		public virtual bool IsGestisceProgrammazione { get { return false; } }
		public virtual bool IsGestisceModalitaRT { get { return false; } }
		public virtual bool IsDupliceCopiaFatturaAutomatica { get { return false; } }
		public virtual bool IsComunicazioneBidirezionale() { return true; }
		public int GetNumeroColonneDisplay() { return 20; }

		public void GetIndicePagamento(TipoPagamento tipo, out string numero, out string indice)
		{
			numero = ((int)tipo + 1).ToString();
			indice = "1";
		}

		#endregion

		#region Comunicazione e stato

		public void InizioComunicazione() { Comando("InizioComunicazione"); }
		public void FineComunicazione() { Comando("FineComunicazione"); }

		public void Inizializza(int portaLogica, bool fineStampante, bool isLog, int modalitaChiusura, bool inviaNumeroFattura)
		{
			Comando("Inizializza", portaLogica, fineStampante, isLog, modalitaChiusura, inviaNumeroFattura);
		}

		public object InizializzaParametri(object[] parametri)
		{
			Comando("InizializzaParametri", parametri.Select(Formatta).ToArray());
			return parametri;
		}

		public StatoStampante GetStatoStampante() { return Stato.Stato; }

		public void GetStati(ref StatoStampante stato, ref StatoScontrino scontrino)
		{
			// In linea la stampante risponde "in attesa" di comandi
			stato = Stato.Stato == StatoStampante.OnLine ? StatoStampante.InAttesa : Stato.Stato;
			scontrino = Stato.Documento;
		}

		public int GetNumeroScontrino() { return Stato.NumeroScontrino; }
		public int? GetNumeroChiusuraCorrente() { return Stato.NumeroChiusura; }
		public bool IsPeriodoInattivoRT() { return Stato.IsPeriodoInattivo; }

		public bool LeggiStato(Dictionary<ValoreStampanteFiscale, object> datiFiscali, Dictionary<ValoreRT, object> datiRT)
		{
			return LeggiStatoFiscale(datiFiscali) && LeggiStatoRT(datiRT);
		}

		public bool LeggiStatoFiscale(Dictionary<ValoreStampanteFiscale, object> datiFiscali)
		{
			datiFiscali[ValoreStampanteFiscale.MatricolaFiscale] = Stato.Matricola;
			return true;
		}

		public bool LeggiStatoRT(Dictionary<ValoreRT, object> datiRT)
		{
			datiRT[ValoreRT.StatoRT] = Stato.FilePendenti;
			return true;
		}

		public object LeggiValoreStatoFiscale(ValoreStampanteFiscale valore) { return Stato.Matricola; }

		public StatoRegistratoreTelematico GetStatoRiepilogativoRT()
		{
			StatoRegistratoreTelematico stato = new StatoRegistratoreTelematico();
			stato.NumeroFilePendenti = Stato.FilePendenti;
			stato.StatoRiepilogativo = Stato.FilePendenti > 0 ? StatoRiepilogativoRT.RT_FILE_PENDENTI_RILEVATI : StatoRiepilogativoRT.RT_IN_SERVIZIO;
			stato.Messaggio = string.Empty;
			return stato;
		}

		public List<IvaDTO> LeggiAliquote() { return new List<IvaDTO>(Stato.Aliquote); }

		public void ScriviAliquote(List<IvaDTO> aliquote)
		{
			Comando("ScriviAliquote", (object)aliquote.Select(a => a.Numero + "=" + Formatta(a.Percentuale) + " " + a.Natura).ToArray());
			Stato.Aliquote = new List<IvaDTO>(aliquote);
		}

		public List<RepartoDTO> LeggiReparti(int numeroReparti) { return Stato.Reparti.Take(numeroReparti).ToList(); }

		public void ScriviReparti(List<RepartoDTO> reparti)
		{
			Comando("ScriviReparti", (object)reparti.Select(r => r.Numero + "=" + r.Descrizione + " IVA " + r.NumeroIva).ToArray());
			Stato.Reparti = new List<RepartoDTO>(reparti);
		}

		#endregion

		#region Comandi

		public void AnnullaScontrino() { Annulla("AnnullaScontrino"); }
		public void AnnullaFattura() { Annulla("AnnullaFattura"); }
		public void StampaLetturaReparti() { Comando("StampaLetturaReparti"); }

		public bool ChiusuraGiornaliera()
		{
			Comando("ChiusuraGiornaliera");
			Stato.NumeroChiusura++;
			Stato.NumeroScontrino = 0;
			return true;
		}

		public void InviaChiusurePendenti()
		{
			Comando("InviaChiusurePendenti");
			Stato.FilePendenti = 0;
		}

		public void AperturaCassetto() { Comando("AperturaCassetto"); }
		public void VisualizzaMessaggioDisplay(string messaggio) { Comando("VisualizzaMessaggioDisplay", messaggio); }
		public void Deposito(decimal importo) { Comando("Deposito", importo); }
		public void PrelievoCassa(decimal importo) { Comando("PrelievoCassa", importo); }
		public void SetNumeroFattura(int numero) { Comando("SetNumeroFattura", numero); }
		public void RistampaScontrino() { Comando("RistampaScontrino"); }
		public void StampaDGFE(DateTime dal, DateTime al) { Comando("StampaDGFE", dal, al); }
		public void StampaDGFE(DateTime data, int dalNumero, int alNumero) { Comando("StampaDGFE", data, dalNumero, alNumero); }

		#endregion

		#region Documenti

		public void InizioStampaNonFiscale(bool stampaIntestazione) { Apri("InizioStampaNonFiscale", StatoScontrino.StampatoNonFiscale, stampaIntestazione); }
		public void StampaStringa(string riga) { Comando("StampaStringa", riga); }

		public void FineStampaNonFiscale()
		{
			Comando("FineStampaNonFiscale");
			if (Stato.Documento == StatoScontrino.StampatoNonFiscale)
				Stato.Documento = StatoScontrino.StampatoFiscale;
		}

		public void InizioStampaFiscale() { Apri("InizioStampaFiscale", StatoScontrino.InAttesa); }

		public void StampaRigaArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura)
		{
			Comando("StampaRigaArticolo", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura);
		}

		public void Reso(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura)
		{
			Comando("Reso", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura);
		}

		public void StornaRigaArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, string descrizioneAggiuntiva)
		{
			Comando("StornaRigaArticolo", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura, descrizioneAggiuntiva);
		}

		public void StampaModificatoreRiga(Modificatori tipo, int reparto, decimal importo, string descrizione, decimal aliquotaIva, string natura, string descrizioneAggiuntiva)
		{
			Comando("StampaModificatoreRiga", tipo, reparto, importo, descrizione, aliquotaIva, natura, descrizioneAggiuntiva);
		}

		public void StampaDescrizioneAggiuntivaArticolo(string descrizione) { Comando("StampaDescrizioneAggiuntivaArticolo", descrizione); }
		public void StampaSubtotale() { Comando("StampaSubtotale"); }

		public void StampaModificatore(Modificatori tipo, decimal importo, string descrizione = "", string descrizioneAggiuntiva = "")
		{
			Comando("StampaModificatore", tipo, importo, descrizione, descrizioneAggiuntiva);
		}

		public void AvanzamentoCarta(int righe) { Comando("AvanzamentoCarta", righe); }

		public bool StampaCodFiscPIva(string codice)
		{
			Comando("StampaCodFiscPIva", codice);
			return true;
		}

		public void StampaCodiceLotteria(string codice) { Comando("StampaCodiceLotteria", codice); }
		public void StampaRigheFisse(string[] righe) { Comando("StampaRigheFisse", (object)righe); }

		public bool StampaBarcode(string codice, EnumCodiciABarre tipo)
		{
			Comando("StampaBarcode", codice, tipo);
			return true;
		}

		public void ComandoPreStampaPagamenti() { Comando("ComandoPreStampaPagamenti"); }

		public void StampaPagamento(decimal importo, TipoPagamento tipo, string descrizione, decimal totale = 0)
		{
			Comando("StampaPagamento", importo, tipo, descrizione, totale);
		}

		public void StampaPagamento(decimal importo, int numeroPagamento, int indicePagamento, string descrizione, decimal totale)
		{
			Comando("StampaPagamento", importo, numeroPagamento, indicePagamento, descrizione, totale);
		}

		public void StampaPagamentoAnnulloResoRT(decimal importo, TipoPagamento tipo, string descrizione, decimal totale = 0)
		{
			Comando("StampaPagamentoAnnulloResoRT", importo, tipo, descrizione, totale);
		}

		public void ChiudiScontrino(bool taglioTotale) { Chiudi("ChiudiScontrino", taglioTotale); }
		public void FineStampaFiscale() { Chiudi("FineStampaFiscale"); }
		public void StampaIntestazione() { Comando("StampaIntestazione"); }
		public void InizioFattura(string numero, decimal totale) { Apri("InizioFattura", StatoScontrino.FatturaAperta, numero, totale); }
		public void FineFattura(string numero, decimal totale) { Chiudi("FineFattura", numero, totale); }
		public void InizioNotaDiCredito(string numero, decimal totale) { Apri("InizioNotaDiCredito", StatoScontrino.InAttesa, numero, totale); }

		public bool FineNotaDiCredito(string numero, decimal totale)
		{
			Chiudi("FineNotaDiCredito", numero, totale);
			return true;
		}

		public void ResoDocumentoCommerciale(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT)
		{
			Apri("ResoDocumentoCommerciale", StatoScontrino.InAttesa, numeroChiusura, numeroDocumento, data, matricolaRT);
		}

		public void AnnulloDocumentoCommerciale(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT)
		{
			Apri("AnnulloDocumentoCommerciale", StatoScontrino.InAttesa, numeroChiusura, numeroDocumento, data, matricolaRT);
		}

		#endregion
	}
}
