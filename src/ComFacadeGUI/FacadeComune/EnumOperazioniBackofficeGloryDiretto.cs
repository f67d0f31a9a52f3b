/*
 * Power-of-two values that can be combined bitwise; no member uses 8.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum EnumOperazioniBackofficeGloryDiretto
    {
        Nessuna = 0,
        Caricamento = 1,
        SvuotamentoMonete = 2,
        SvuotamentoBanconote = 4,
        SvuotamentoCassettoMonete = 16,
        SvuotamentoCassettoBanconote = 32
    }
}
