namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta gli eventi relativi al navigatore
    /// </summary>
    public enum EventoNavigatore
    {
        /// <summary>
        /// By declaration order CLICKNODO is 0, DOPPIOCLICKNODO 1 and CLICKCONTESTO 2.
        /// </summary>
        CLICKNODO,
        DOPPIOCLICKNODO,
        CLICKCONTESTO
    }
}
