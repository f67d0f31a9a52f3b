using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che definiscono se il display deve mostrare la tastiera e come deve essere fatta
    /// </summary>
    [Serializable()]
    [Flags()]
    public enum StileDisplayPOS
    {
        /// <summary>
        /// Niente rappresentazione tastiera
        /// </summary>
        NoTastiera = 0x0000,
        /// <summary>
        /// Tastiera con 6 righe a video
        /// </summary>
        Tastiera6Righe = 0x0001,
        /// <summary>
        /// Tastiera con 5 righe a video
        /// </summary>
        Tastiera5Righe = 0x0002,
        /// <summary>
        /// Tastiera con 4 righe a video
        /// </summary>
        Tastiera4Righe = 0x0003,
        /// <summary>
        /// Tastiera con 3 righe a video
        /// </summary>
        Tastiera3Righe = 0x0004
    }
}
