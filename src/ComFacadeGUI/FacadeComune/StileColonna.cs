using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che specificano lo stile grafico della colonna nella Griglia
    /// ORDINE STABILITO
    /// </summary>
    [Serializable()]
    public enum StileColonna
    {
        /// <summary>
        /// Names shared with StatoRigaTabella carry the same numbers; 8 to 11 are not assigned
        /// here.
        /// </summary>
        Normale = 1,
        Evidenziato1 = 2,
        Evidenziato2 = 3,
        Evidenziato3 = 4,
        Evidenziato4=12,
        Evidenziato5=13,
        Evidenziato6=14,
        SecondoPiano1 = 5,
        SecondoPiano2 = 6,
        SecondoPiano3 = 7
    }

}
