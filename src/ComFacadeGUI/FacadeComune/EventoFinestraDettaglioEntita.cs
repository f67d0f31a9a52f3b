using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta gli eventi relativi ad una finestra di dettaglio di una entita
    /// </summary>
    [Serializable()]
    public enum EventoFinestraDettaglioEntita
    {
        /// <summary>
        /// La finestra ha acquisito il focus
        /// </summary>
        GETFOCUS,
        /// <summary>
        /// La finestra ha perso il focus
        /// </summary>
        LOSTFOCUS,
        /// <summary>
        /// E' stata inviata una richiesta di chiusura della finestra 
        /// (Attenzione non vengono presi i reali eventi di chiusura della finestra
        /// (clic sulla X, comando di chiusura)
        /// </summary>
        CHIUDI,
        /// <summary>
        /// E' stato cliccato il destro sulla finestra
        /// </summary>
        CLICKCONTESTO,
        /// <summary>
        /// E' stato cliccato generata una richiesta GUISTATICA
        /// </summary>
        GUISTATICA,
        /// <summary>
        /// Evento di esportazione in Excel
        /// </summary>
        ESEGUIESPORTAZIONEEXCEL,
        /// <summary>
        /// Acquisizione anagrafica e invio chiusura finestra
        /// </summary>
        SALVACHIUDI,
    }
}
