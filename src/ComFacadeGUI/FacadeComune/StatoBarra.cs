namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Definisce lo stato corrente di una barra (di stato, navigazione o strumenti).
    /// </summary>
    public enum StatoBarra
    {
        /// <summary>
        /// La barra è aperta.
        /// </summary>
        Aperto,
        /// <summary>
        /// La barra è chiusa.
        /// </summary>
        Chiuso
        , ValorePrecedente
    }
}
