using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta i campi della griglia che generano un evento
    /// </summary>
    [Serializable()]
    public enum EventoCampo
    {

        /// <summary>
        /// Il campo ha acquisito il focus
        /// </summary>
        GETFOCUS,
        /// <summary>
        /// Il campo ha perso il focus
        /// </summary>
        LOSTFOCUS,
        /// <summary>
        /// Il valore del campo e' cambiato
        /// </summary>
        VALOREMODIFICATO,
        /// <summary>
        /// E' stato premuto un tasto funzione quando il focus era sul campo
        /// </summary>
        PRESSIONETASTOFUNZIONE,

        /// <summary>
        /// The undocumented members continue the implicit count: CLICKCONTESTO = 4 up to CARICA =
        /// 12. New members go after CARICA so these numbers stay the same.
        /// </summary>
        CLICKCONTESTO,

        DRAGDROPSTART,

        DRAGDROPSTOPINT,

        DRAGDROPSTOPEST,

        CLICK,

        CARICERCA,

        SELEZIONEMODIFICATA,

        DOPPIOCLICK,

        CARICA,

    }
}
