// Sostituto della libreria frwStampe del produttore (stampanti, non disponibile): enumerazioni.
// I file del progetto usano due grafie per alcuni valori (es. Sconto e mSconto): sono alias di pari valore.

// Enumerazioni.X risolto allo stesso modo in tutti i file (namespace frwStampe.Enumerazioni)
global using Enumerazioni = frwStampe.Enumerazioni;

namespace frwStampe.Enumerazioni
{
	/// <summary>
	/// Tipi di pagamento della stampante fiscale
	/// </summary>
	public enum TipoPagamento
	{
		Contanti, Assegno, CartaDiCredito, Bancomat, BuonoPasto, Altro, Omaggio,
		tpContanti = Contanti, Assegni = Assegno, CartaCredito = CartaDiCredito, BuoniPasto = BuonoPasto
	}

	/// <summary>
	/// Stato della stampante
	/// </summary>
	public enum StatoStampante
	{
		OnLine, InAttesa, Attesa, PresenzaCarta, OffLine, RistampaCartaEsaurita
	}

	/// <summary>
	/// Stato del documento sulla stampante: StampatoFiscale quando nessun documento è aperto
	/// </summary>
	public enum StatoScontrino
	{
		StampatoFiscale, InAttesa, StampatoNonFiscale, FatturaAperta
	}

	/// <summary>
	/// Modo in cui la stampante riceve i pagamenti
	/// </summary>
	public enum EnumGestionePagamenti
	{
		MultiPayment, TipoPagamento, NumeroEIndice, NumeroEIndiceSepCategoria, Evo, Ditron, DitronAbzeroDue
	}

	/// <summary>
	/// Tipi di codice a barre
	/// </summary>
	public enum EnumCodiciABarre
	{
		EAN8, EAN13, Code39, EAN128, Code128,
		cbEAN128 = EAN128, BarcodeCode128 = Code128
	}

	/// <summary>
	/// Modificatori di riga e di subtotale
	/// </summary>
	public enum Modificatori
	{
		Sconto, Maggiorazione, ScontoImporto, MaggiorazioneImporto, Costo,
		mSconto = Sconto
	}

	/// <summary>
	/// Valori dello stato fiscale
	/// </summary>
	public enum ValoreStampanteFiscale
	{
		MatricolaFiscale
	}

	/// <summary>
	/// Valori dello stato del registratore telematico
	/// </summary>
	public enum ValoreRT
	{
		StatoRT
	}

	/// <summary>
	/// Stato riepilogativo del registratore telematico
	/// </summary>
	public enum StatoRiepilogativoRT
	{
		RT_IN_SERVIZIO, RT_FILE_PENDENTI_RILEVATI
	}

	/// <summary>
	/// Formati di stampa del testo (Epson, Custom, RCH)
	/// </summary>
	public enum FormatoStringaEpson
	{
		StampaNonFiscale
	}

	public enum FormatoStringaCustom
	{
		NonFiscaleDoppiaAltezza, NonFiscaleDoppiaLarghezza
	}

	public enum FormatoStringaRCH
	{
		NonFiscaleDoppiaAltezza
	}
}
