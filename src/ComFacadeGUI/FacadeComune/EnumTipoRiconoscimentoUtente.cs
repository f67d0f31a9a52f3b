/*
 * User recognition kind with a single member, CallerID, equal to 0.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum EnumTipoRiconoscimentoUtente
    {
        CallerID
    }
}
