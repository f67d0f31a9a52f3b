using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Indica la tipologia di disposizione del Layout grafico delle maschere.
    /// </summary>
    [Serializable()]
    public enum StileFinestra
    {
        /// <summary>
        /// E' lo stile Standard
        /// </summary>
        Normale,
        /// <summary>
        /// Testi in font medio
        /// </summary>
        FontMedio,
        /// <summary>
        /// Attivazione layout in modalità Touch Screen.
        /// </summary>
        TouchScreen,
        /// <summary>
        /// Attivazione layout per SmartPhone
        /// </summary>
        Smartphone
    }
}
