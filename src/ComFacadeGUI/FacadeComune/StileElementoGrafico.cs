using System;
using ComFacadeGUI.FacadeComando;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che identificano le significatività di questo elemento
    /// </summary>
    [Serializable()]
    public enum StileElementoGrafico
    {
        /// <summary>
        /// Values 0 to 3 by declaration order; the Bold variants are 2 and 3.
        /// </summary>
        SeparatoreCampiVerticale,
        SeparatoreCampiOrizzontale,  
        SeparatoreCampiVerticaleBold,
        SeparatoreCampiOrizzontaleBold
             
    }
}
