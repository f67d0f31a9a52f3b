/*
 * Explicit values 1 and 2, so the default 0 matches no member.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public enum StileAppuntamentoADV
    {        
        Normale = 1,
        Evidenziato = 2
    }
}
