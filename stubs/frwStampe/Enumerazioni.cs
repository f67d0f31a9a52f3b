// Sostituto della libreria frwStampe del produttore (stampanti, non disponibile): enumerazioni.
// Il resto della libreria arriva con l'issue "PrinterManager: fiscal printing" (issue 6).
namespace frwStampe.Enumerazioni
{
	/// <summary>
	/// Tipi di pagamento della stampante fiscale
	/// </summary>
	public enum TipoPagamento
	{
		Contanti, Assegno, CartaDiCredito, Bancomat, BuonoPasto, Altro
	}
}
