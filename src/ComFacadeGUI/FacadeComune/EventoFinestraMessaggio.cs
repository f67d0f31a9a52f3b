using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta gli eventi relativi ad una finestra messaggio
    /// </summary>
    [Serializable()]
    public enum EventoFinestraMessaggio
    {
        /// <summary>
        /// Chiudi is the only member, value 0, which is also the default.
        /// </summary>
        Chiudi
    }
}
