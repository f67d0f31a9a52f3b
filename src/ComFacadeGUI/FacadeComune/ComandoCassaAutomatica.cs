/*
 * Automatic cash-machine commands, implicitly numbered from Nessuno = 0 (also the default) to
 * SvuotamentoCassettoBanconote = 15. Inserting a member mid-list shifts every later value.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum ComandoCassaAutomatica
    {
        Nessuno,
        Pagamento,
        ApriBackoffice,
        ErogaDenaro,
        RiepilogoLivelliCassa,
        SvuotamentoMonete,
        SvuotamentoBanconote,
        AttivaCaricamento,
        DisattivaCaricamento,
        ChiusuraCassa,
        CheckPagamentiInCorso,
        AnnullaPagamentiInCorso,
        SvuotamentoMoneteFondoCassa,
        SvuotamentoBanconoteFondoCassa,
        SvuotamentoCassettoMonete,
        SvuotamentoCassettoBanconote
    }
}
