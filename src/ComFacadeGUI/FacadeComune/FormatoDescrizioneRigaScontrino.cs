/*
 * Receipt-line description formats with explicit contiguous values 0 to 24. Members 15 to 21 are
 * the NoValuta counterparts of 5 to 11, each offset by 10; for example, CodicePrezzoUnitarioUDM =
 * 6 pairs with CodicePrezzoUnitarioUDMNoValuta = 16.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum FormatoDescrizioneRigaScontrino
    {
        Automatico = 0,
        Codice = 1,
        Descrizione = 2,
        DescrizioneSecondaria = 3,
        Matricola = 4,
        AutomaticoPrezzoUnitarioUDM = 5,
        CodicePrezzoUnitarioUDM = 6,
        DescrizionePrezzoUnitarioUDM = 7,
        DescrizioneSecondariaPrezzoUnitarioUDM = 8,
        CodiceQtaXPrezzoUnitarioUDM = 9,
        DescrizioneQtaXPrezzoUnitarioUDM = 10,
        DescrizioneSecondariaQtaXPrezzoUnitarioUDM = 11,
        Varianti = 12,
        QtaXPrezzoUnitarioUDM = 13,
        QtaXPrezzoUnitario = 14,
        AutomaticoPrezzoUnitarioUDMNoValuta = 15,
        CodicePrezzoUnitarioUDMNoValuta = 16,
        DescrizionePrezzoUnitarioUDMNoValuta = 17,
        DescrizioneSecondariaPrezzoUnitarioUDMNoValuta = 18,
        CodiceQtaXPrezzoUnitarioUDMNoValuta = 19,
        DescrizioneQtaXPrezzoUnitarioUDMNoValuta = 20,
        DescrizioneSecondariaQtaXPrezzoUnitarioUDMNoValuta = 21,
        TipoSpesaSanitaria = 22,
        CodiceTipoSpesaSanitaria = 23,
        DescrizioneTipoSpesaSanitaria = 24
    }
}
