using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// NOME is 0 up to VALIDAZIONE 6. ABILITATO, VISIBILE and ORDINE are 2, 3 and 4 here, but 4, 5
    /// and 9 in ProprietaCampo.
    /// </summary>
    [Serializable()]
    public enum ProprietaScheda
    {
        /// <summary>
        /// Il nome della scheda
        /// </summary>
        NOME,
        /// <summary>
        /// Il titolo della scheda
        /// </summary>
        TITOLO,
        /// <summary>
        /// Se la scheda e' editabile
        /// </summary>
        ABILITATO,
        /// <summary>
        /// Se la scheda e' visibile
        /// </summary>
        VISIBILE,
        /// <summary>
        /// L'ordine di inserimento della scheda
        /// </summary>
        ORDINE,
        /// <summary>
        /// Gestione della disposizione automatica interna tramite il template
        /// </summary>
        DISPOSIZIONEAUTOMATICACAMPI,
        /// <summary>
        /// Validazione della scheda
        /// </summary>
        VALIDAZIONE,
    }
}
