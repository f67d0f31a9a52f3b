/*
 * Serializable sound choices; Nessuno = 0 is also the default value.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public enum EnumTipoSuonoPlanningDG
    {
        Nessuno,
        Tipo1,
        Tipo2,
        Tipo3
    }
}
