/*
 * Cinque = 1 and implicit numbering give SeiOre = 9. DodiciOre is fixed at 11, leaving 10 unused,
 * and VentiquattroOre follows at 12.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable()]
    public enum Granularita
    {
        Cinque = 1,
        Sei,
        Dieci,
        Quindici,
        Venti,
        Trenta,
        Sessanta,
        Automatico,
        SeiOre,
        DodiciOre = 11,
        VentiquattroOre
    }
}
