using System;


namespace ComFacadeGUI.FacadeComune.Protocollo
{    
    /// <summary>
    /// Tipo di risposta
    /// </summary>
    [Serializable]
    [Flags]
    public enum TipoRisposta
    {
        /// <summary>
        /// Nessun Protocollo
        /// </summary>
        NonImpostato = 0x0,

        /// <summary>
        /// Protocollo di gui 
        /// </summary>
        GuiStatica = 0x1,

        /// <summary>
        /// Protocollo di gui dinamico
        /// </summary>
        GuiDinamica = 0x2,

        /// <summary>
        /// Protocollo di dati
        /// </summary>
        Dati = 0x4,        
    }
    /// <summary>
    /// Tipo di modifica
    /// </summary>
    [Serializable]
    public enum TipoModificaOggetto
    {
        /// <summary>
        /// Nessuna
        /// </summary>
        Nulla,

        /// <summary>
        /// Nuova
        /// </summary>
        Nuovo,

        /// <summary>
        /// Modifica
        /// </summary>
        Modifica,

        /// <summary>
        /// Cancella
        /// </summary>
        Cancella,

        /// <summary>
        /// Impostato
        /// </summary>
        NuovoEsistente,

        /// <summary>
        /// Inserimento
        /// </summary>
        Inserimento,

        /// <summary>
        /// Inserimento scheda
        /// </summary>
        SchedaInserita,

        /// <summary>
        /// Copia
        /// </summary>
        Copia,

        /// <summary>
        /// Incolla
        /// </summary>
        Incolla,

        /// <summary>
        /// Modifica nome
        /// </summary>
        MoficaNome,

        /// <summary>
        /// Modifica path
        /// </summary>
        ModicaPath,

        /// <summary>
        /// Posizione e dimensione scheda
        /// </summary>
        SpostaDimensiona
    }

    /// <summary>
    /// Definisce le componenti di un indagine
    /// </summary>
    public enum ComponenteOggetto
    {
        /// <summary>
        /// Associazione
        /// </summary>
        Associazione,

        /// <summary>
        /// Azione di default
        /// </summary>
        AzioneDefault,

        /// <summary>
        /// Azione Speciale
        /// </summary>
        AzioneSpeciale,

        /// <summary>
        /// Azione Dinamica
        /// </summary>
        AzioneDinamica,

        /// <summary>
        /// Proprietà
        /// </summary>
        Proprieta,
        
        /// <summary>
        /// Tipo della risposta
        /// </summary>        
        TipoRisposta
    }
}
