using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che specificano come devono essere disposti la scritta e la casella di spunta di un campo
    /// </summary>
    [Serializable()]
    public enum StileCheck
    {
        /// <summary>
        /// Default is 0, so an unset field already reads as Default.
        /// </summary>
        Default,
        TestoDestra,
        TestoSinistra,
        TestoAlto,
        TestoBasso,
        Bottone
    }
}
