using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che identificano tutte le possibili significatività dello stato di un EditPanel.
    /// </summary>
    [Serializable()]
    public enum StatoBordoEP
    {
        /// <summary>
        /// By declaration order Normale is 0, Evidenziato 1 and EvidenziatoLampeggiante 2.
        /// </summary>
        Normale,
        Evidenziato,
        EvidenziatoLampeggiante
    }
}
