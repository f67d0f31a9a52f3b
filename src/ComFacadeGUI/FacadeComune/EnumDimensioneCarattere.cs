/*
 * Serializable font-size enum; Normale = 0 is the default value.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public enum EnumDimensioneCarattere
    {
        Normale,
        Piccolo,
        Grande
    }
}
