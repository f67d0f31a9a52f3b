/*
 * Serializable planning selection modes, implicitly numbered 0 (Completa) to 2 (Comanda).
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public enum EnumModalitaSelezionePlanningDG
    {
        Completa,
        Uscite,
        Comanda
    }
}
