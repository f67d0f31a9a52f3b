/*
 * Login kinds with explicit values 0 to 2; UtentePassword is the default.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum EnumTipoLogin
    {
        UtentePassword = 0,
        Biometrico = 1,
        CodiceTessera = 2
    }
}
