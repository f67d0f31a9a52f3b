/*
 * Print-description field enum with a single member, MaggiorazioneSubtotale, equal to 0.
 */
namespace ComFacadeGUI.FacadeComune
{
    public enum CampoDescrizioneCustomStampa
    {
        MaggiorazioneSubtotale
    }
}
