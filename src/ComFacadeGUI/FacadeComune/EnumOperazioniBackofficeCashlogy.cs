/*
 * Values are powers of two, so they can be combined bitwise. 4 is skipped, and without [Flags] a
 * combination prints as a number.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum EnumOperazioniBackofficeCashlogy
    {
        Nessuna = 0,
        Stato = 1,
        Carico = 2,
        PrelievoContante = 8,
        PrelievoBanconote = 16,
        Svuotamento = 32,
        ErogareCambio = 64,
        ChiusuraFondoCassa = 128,
        Log = 256,
        AzzerareMonete = 512,
        Statistiche = 1024,
        Manutenzione = 2048
    }
}
