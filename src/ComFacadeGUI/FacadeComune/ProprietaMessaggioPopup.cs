using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta' di un messaggio popup
    /// </summary>
    [Serializable()]
    public enum ProprietaMessaggioPopup
    {
        /// <summary>
        /// Titolo is 0 up to Modale 6; append new members after Modale.
        /// </summary>
        Titolo,
        Messaggio,
        Tipo,
        Padre,
        ChiudiPopupPrecedente,
        TimeoutChiusura,
        Modale
    }
}
