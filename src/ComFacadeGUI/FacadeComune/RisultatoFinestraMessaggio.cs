using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta il tasto scelto dall'utente in una finestra messaggio
    /// </summary>
    [Serializable()]
    public enum RisultatoFinestraMessaggio
    {
        /// <summary>
        /// Ok is 0, so an unset result reads as Ok rather than Annulla.
        /// </summary>
        Ok,
        Si,
        No,
        Annulla
    }
}
