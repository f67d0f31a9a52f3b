using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che identificano tutte le possibili significatività dello stato di in interno di un EditPanel.
    /// </summary>
    [Serializable()]
    public enum StatoInternoEP
    {
        /// <summary>
        /// Value order differs from declaration order: SecondoPiano1 to 3 are 5 to 7, and
        /// Evidenziato4 and 5 are 8 and 9.
        /// </summary>
        Normale = 1,
        Evidenziato1 = 2,
        Evidenziato2 = 3,
        Evidenziato3 = 4,
        Evidenziato4 = 8,
        Evidenziato5 = 9,
        SecondoPiano1 = 5,
        SecondoPiano2 = 6,
        SecondoPiano3 = 7,
        Custom = 10
    }
}
