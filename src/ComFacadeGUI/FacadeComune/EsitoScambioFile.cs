/*
 * File-exchange outcomes, implicitly numbered OK = 0 to Annullato = 3.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum EsitoScambioFile
    {
        OK,
        KO,
        Errore,
        Annullato
    }
}
