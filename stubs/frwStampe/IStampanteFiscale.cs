// Sostituto della libreria frwStampe del produttore (stampanti, non disponibile): interfaccia comune
// delle stampanti fiscali e dei registratori telematici, con i tipi che i suoi membri scambiano.
using System;
using System.Collections.Generic;
using frwStampe.Enumerazioni;

namespace frwStampe
{
	/// <summary>
	/// Lingue dei messaggi delle stampanti (stessi nomi di frwsys.Lingua)
	/// </summary>
	public enum EnumLingua
	{
		NonSet, it, ItalianoBase, EnglishUSA, UK
	}

	/// <summary>
	/// Aliquota IVA programmata sulla stampante
	/// </summary>
	[Serializable]
	public class IvaDTO
	{
		public int Numero { get; set; }
		public decimal Percentuale { get; set; }
		public string Natura { get; set; }
	}

	/// <summary>
	/// Reparto programmato sulla stampante
	/// </summary>
	[Serializable]
	public class RepartoDTO
	{
		public int Numero { get; set; }
		public string Descrizione { get; set; }
		public int NumeroIva { get; set; }
	}

	/// <summary>
	/// Stato riepilogativo del registratore telematico
	/// </summary>
	[Serializable]
	public class StatoRegistratoreTelematico
	{
		public int NumeroFilePendenti { get; set; }
		public StatoRiepilogativoRT StatoRiepilogativo { get; set; }
		public string Messaggio { get; set; }
	}

	/// <summary>
	/// Stampante fiscale o registratore telematico
	/// </summary>
	public interface IStampanteFiscale
	{
		#region Capacità e impostazioni

		bool IsLanciaEccezioneInErrore { get; set; }
		bool IsRegistratoreTelematico { get; set; }
		int NumeroColonne { get; set; }
		int NumeroColonneDescrizioneVendita { get; }
		int NumeroColonneDescrizioneAggiuntiva { get; }
		int NumMaxRigheFisse { get; }
		object Tag { get; set; }
		DateTime DataCorrente { set; }
		EnumGestionePagamenti GestionePagamenti { get; }
		bool IsSupportaEthernet { get; }
		bool IsStampeNonFiscaliAbilitate { get; }
		bool IsScontriniSospesiAbilitati { get; }
		bool IsGestisceRigheVenditaZero { get; }
		bool IsGestisceStorniPerReparto { get; }
		bool IsGestisceComandoInvioXmlChiusure { get; }
		bool IsGestisceFattureSuFiscale { get; }
		bool IsGestisceProgrammazione { get; }
		bool IsGestisceModalitaRT { get; }
		bool IsDupliceCopiaFatturaAutomatica { get; }
		bool IsComunicazioneBidirezionale();
		int GetNumeroColonneDisplay();
		void GetIndicePagamento(TipoPagamento tipo, out string numero, out string indice);

		#endregion

		#region Comunicazione e stato

		void InizioComunicazione();
		void FineComunicazione();
		void Inizializza(int portaLogica, bool fineStampante, bool isLog, int modalitaChiusura, bool inviaNumeroFattura);
		object InizializzaParametri(object[] parametri);
		StatoStampante GetStatoStampante();
		void GetStati(ref StatoStampante stato, ref StatoScontrino scontrino);
		int GetNumeroScontrino();
		int? GetNumeroChiusuraCorrente();
		bool IsPeriodoInattivoRT();
		bool LeggiStato(Dictionary<ValoreStampanteFiscale, object> datiFiscali, Dictionary<ValoreRT, object> datiRT);
		bool LeggiStatoFiscale(Dictionary<ValoreStampanteFiscale, object> datiFiscali);
		bool LeggiStatoRT(Dictionary<ValoreRT, object> datiRT);
		object LeggiValoreStatoFiscale(ValoreStampanteFiscale valore);
		StatoRegistratoreTelematico GetStatoRiepilogativoRT();
		List<IvaDTO> LeggiAliquote();
		void ScriviAliquote(List<IvaDTO> aliquote);
		List<RepartoDTO> LeggiReparti(int numeroReparti);
		void ScriviReparti(List<RepartoDTO> reparti);

		#endregion

		#region Comandi

		void AnnullaScontrino();
		void AnnullaFattura();
		void StampaLetturaReparti();
		bool ChiusuraGiornaliera();
		void InviaChiusurePendenti();
		void AperturaCassetto();
		void VisualizzaMessaggioDisplay(string messaggio);
		void Deposito(decimal importo);
		void PrelievoCassa(decimal importo);
		void SetNumeroFattura(int numero);
		void RistampaScontrino();
		void StampaDGFE(DateTime dal, DateTime al);
		void StampaDGFE(DateTime data, int dalNumero, int alNumero);

		#endregion

		#region Documenti

		void InizioStampaNonFiscale(bool stampaIntestazione);
		void StampaStringa(string riga);
		void FineStampaNonFiscale();
		void InizioStampaFiscale();
		void StampaRigaArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura);
		void Reso(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura);
		void StornaRigaArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, string descrizioneAggiuntiva);
		void StampaModificatoreRiga(Modificatori tipo, int reparto, decimal importo, string descrizione, decimal aliquotaIva, string natura, string descrizioneAggiuntiva);
		void StampaDescrizioneAggiuntivaArticolo(string descrizione);
		void StampaSubtotale();
		void StampaModificatore(Modificatori tipo, decimal importo, string descrizione, string descrizioneAggiuntiva);
		void AvanzamentoCarta(int righe);
		bool StampaCodFiscPIva(string codice);
		void StampaCodiceLotteria(string codice);
		void StampaRigheFisse(string[] righe);
		bool StampaBarcode(string codice, EnumCodiciABarre tipo);
		void ComandoPreStampaPagamenti();
		void StampaPagamento(decimal importo, TipoPagamento tipo, string descrizione, decimal totale);
		void StampaPagamento(decimal importo, int numeroPagamento, int indicePagamento, string descrizione, decimal totale);
		void StampaPagamentoAnnulloResoRT(decimal importo, TipoPagamento tipo, string descrizione, decimal totale = 0);
		void ChiudiScontrino(bool taglioTotale);
		void FineStampaFiscale();
		void StampaIntestazione();
		void InizioFattura(string numero, decimal totale);
		void FineFattura(string numero, decimal totale);
		void InizioNotaDiCredito(string numero, decimal totale);
		bool FineNotaDiCredito(string numero, decimal totale);
		void ResoDocumentoCommerciale(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT);
		void AnnulloDocumentoCommerciale(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT);

		#endregion
	}
}
