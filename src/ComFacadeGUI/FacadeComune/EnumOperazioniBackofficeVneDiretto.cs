/*
 * Power-of-two values that can be combined bitwise, with Chiusura taking 8 between 4 and 16.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum EnumOperazioniBackofficeVneDiretto
    {
        Nessuna = 0,
        Caricamento = 1,
        SvuotamentoMonete = 2,
        SvuotamentoBanconote = 4,
        Chiusura = 8,
        SvuotamentoCassettoMonete = 16,
        SvuotamentoCassettoBanconote = 32
    }
}
