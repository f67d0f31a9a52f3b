using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// By declaration order Titolo is 0, Messaggio 1, Tipo 2 and TastoDefault 3; append new members
    /// after TastoDefault.
    /// </summary>
    [Serializable()]
    public enum ProprietaFinestraMessaggio
    {
        /// <summary>
        /// titolo della finestra
        /// </summary>
        Titolo,
        /// <summary>
        /// messaggio da visualizzare
        /// </summary>
        Messaggio,
        /// <summary>
        /// tipo del messaggio, da mostrare icona
        /// </summary>
        Tipo,
        /// <summary>
        /// Impostazione del tasto bottone di default da utilizzare nella finestra.
        /// Valore di default: nessuno.
        /// </summary>
        TastoDefault
    }
}
