namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Definisce tutti i tipi di risposta che sono inviabili alla GUIBroker
    /// </summary>
    public interface IRisposta
    {
        /// <summary>
        /// Same long type as IRichiesta.IdRichiesta, so a reply can be matched to its request.
        /// </summary>
        long IdRichiesta { get; }
    }
}
