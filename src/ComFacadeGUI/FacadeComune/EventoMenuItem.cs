using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta gli eventi relativi ad un elemento del menu
    /// </summary>
    [Serializable()]
    public enum EventoMenuItem
    {
        /// <summary>
        /// E' stato cliccato l'elemento di menu
        /// </summary>
        Click
    }
}
