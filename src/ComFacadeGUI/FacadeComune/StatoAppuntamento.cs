/*
 * Appointment states with explicit values 1 to 8, so 0, the default, has no name.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public enum StatoAppuntamento
    {        
        Normale = 1,
        Evidenziato1 = 2,
        Evidenziato2 = 3,
        Evidenziato3 = 4,
        Evidenziato4 = 5,
        Evidenziato5 = 6,
        Barrato = 7,
        Evidenziato6 = 8,
    }
}
