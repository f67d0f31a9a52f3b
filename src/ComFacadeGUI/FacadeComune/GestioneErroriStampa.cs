/*
 * Print-error handling modes, implicitly numbered from Manuale = 0 to AutomaticaConIgnora = 2.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum GestioneErroriStampa
    {
        Manuale,
        AutomaticaConAnnullo,
        AutomaticaConIgnora
    }
}
