using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta gli eventi relativi ad una scheda
    /// </summary>
    [Serializable()]
    public enum EventoScheda
    {
        /// <summary>
        /// La scheda ha ottenuto il focus
        /// </summary>
        GETFOCUS,
        /// <summary>
        /// La scheda ha perso il focus
        /// </summary>
        LOSTFOCUS,
        /// <summary>
        /// E' stato cliccato il tasto destro del mouse sopra di una scheda
        /// </summary>
        CLICKCONTESTO
    }
}
