/*
 * Facade categories, implicitly numbered 0 (Documento) to 5 (MessaggioPopup).
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum CategoriaFacade
    {
        Documento,
        Navigazione,
        BarraStrumenti,
        BarraMenu,
        FinestraMessaggio,
        MessaggioPopup
    }
}
