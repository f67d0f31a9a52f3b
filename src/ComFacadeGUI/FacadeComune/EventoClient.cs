/*
 * Client events are implicitly numbered from Chiusura = 0 to ErroreStampa = 11. Adding a member
 * mid-list changes the value of every later member.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta gli eventi relativi al client
    /// </summary>
    [Serializable()]
    public enum EventoClient
    {
        Chiusura,
        ChiusuraContesto,
        ChiusuraNavigatore,
        ChiusuraBarraStato,
        ChiusuraBarraStrumenti,
        Polling,
        Sospendi,
        Riattiva,
        RiconoscimentoUtente,
        NotificaErrore,
        SoddisfazioneUtente,
        ErroreStampa
    }
}
