namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Definisce lo stato di apertura o chiusura corrente delle tag di uno specifico pannello.
    /// </summary>
    public enum StatoPannelloTag
    {
        /// <summary>
        /// Il pàannello tag è aperto.
        /// </summary>
        Aperto,
        /// <summary>
        /// Il pannello tag è chiuso.
        /// </summary>
        Chiuso,
        /// <summary>
        /// Nascosto is 2 and ValorePrecedente is 3, whereas StatoBarra gives ValorePrecedente the
        /// value 2.
        /// </summary>
        Nascosto,
        ValorePrecedente
    }
}
