using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta del raggruppamento di una finstra
    /// </summary>
    [Serializable()]
    public enum ProprietaRaggruppamento
    {
        /// <summary>
        /// Il nome del raggruppamento
        /// </summary>
        NOME,
        /// <summary>
        /// Rappresenta la posizione del raggruppamento
        /// </summary>
        POSIZIONE,
        /// <summary>
        /// Rappresenta le dimensioni del raggruppamento
        /// </summary>
        DIMENSIONE,
        /// <summary>
        /// Rappresenta l'ancoraggio nel contenitore parent
        /// </summary>
        ANCORAGGIO,
        /// <summary>
        /// Rappresenta l'ordine dell'ancoraggio
        /// </summary>
        ORDINEANCORAGGIO,
        /// <summary>
        /// Indica la visibilita'
        /// </summary>
        VISIBILE,
        /// <summary>
        /// Indica se il raggruppamento e' abilitato all'immissione di dati
        /// </summary>
        ABILITATO,
        /// <summary>
        /// Nel caso di controllo a schede, seleziona quella da visualizzare
        /// </summary>
        SCHEDAATTIVA,
        /// <summary>
        /// Scorrimento automatico del raggruppamento
        /// </summary>
        SCROLLAUTOMATICO,
        /// <summary>
        /// Posizione di scorrimento del raggruppamento
        /// </summary>
        SCROLLPOSIZIONE
    }
}
