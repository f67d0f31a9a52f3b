using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta' di un contenitore modificabili da un comando
    /// </summary>
    [Serializable()]
    public enum ProprietaContenitore
    {
        /// <summary>
        /// Il nome del contenitore
        /// </summary>
        NOME,
        /// <summary>
        /// Il titolo del padre/scheda del contenitore
        /// </summary>
        TITOLO,
        /// <summary>
        /// La presenza del bordo nel contenitore
        /// </summary>
        BORDO,
        /// <summary>
        /// La posizione del contenitore
        /// </summary>
        POSIZIONE,
        /// <summary>
        /// Le dimensioni del contenitore
        /// </summary>
        DIMENSIONE,
        /// <summary>
        /// Gestione della disposizione automatica interna tramite il template
        /// </summary>
        DISPOSIZIONEAUTOMATICACAMPI,

        
    }
}
