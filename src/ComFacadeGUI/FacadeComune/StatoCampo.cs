using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che identificano lo stato di un campo
    /// </summary>
    [Serializable()]
    public enum StatoCampo
    {
        /// <summary>
        /// Il campo e' vuoto, null o DBNull
        /// </summary>
        VUOTO,
        /// <summary>
        /// Il valore del campo e' coerente con lo stato applicativo
        /// </summary>
        COERENTE,
        /// <summary>
        /// Il valore del campo e' INCOERENTE con lo stato applicativo
        /// </summary>
        INCOERENTE
    }
}
