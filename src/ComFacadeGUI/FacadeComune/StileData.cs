using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che definiscono la formattazione grafica di un EditData
    /// </summary>
    [Serializable()]
    public enum StileData
    {

        /// <summary>
        /// By declaration order DataLunga is 0 up to Custom 4.
        /// </summary>
        DataLunga,
        DataCorta,
        DataOra,
        Ora,
        Custom
    }
}
