using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta' di un campo modificabili da un comando
    /// </summary>
    [Serializable()]
    public enum ProprietaCampo
    {
        /// <summary>
        /// Il nome del campo
        /// </summary>
        NOME,
        /// <summary>
        /// L'ancoraggio del campo
        /// </summary>
        ANCORAGGIO,
        /// <summary>
        /// Il tipo GUI del campo
        /// </summary>
        TIPOGUI,
        /// <summary>
        /// TipoValore del campo
        /// </summary>
        TIPOVALORE,
        /// <summary>
        /// Se il campo e' editabile
        /// </summary>
        ABILITATO,
        /// <summary>
        /// se il campo e' visibile
        /// </summary>
        VISIBILE,
        /// <summary>
        /// Il valore del campo
        /// </summary>
        VALORE,
        /// <summary>
        /// Lo stato attuale per verificare lo stato di coerenza
        /// </summary>
        STATO,
        /// <summary>
        /// Le dimensioni del campo
        /// </summary>
        DIMENSIONE,
        /// <summary>
        /// L'ordine di inserimento del campo
        /// </summary>
        ORDINE,
        /// <summary>
        /// La posizione del riquadro del campo
        /// </summary>
        POSIZIONE,
        /// <summary>
        /// La path composta dal nome dell'entita primaria separate da ':' e poi i campi chiave.
        /// Il nome entita'primaria viene utilizzato come SearcherKey di primo livello sul tavolo di gioco
        /// Ad esempio se si tratta di un campo utente-password con chiave primaria l'utente il campo sara'
        /// composto da UtenteMGAssociativa:UtenteMGCompleto.NomeAccesso.NomeAccesso
        /// </summary>
        CHIAVE,

        /// <summary>
        /// Evento generato da un campo entrando nel suo focus
        /// </summary>
        GETFOCUS,
        /// <summary>
        /// Evento generato da un campo perdendo il focus
        /// </summary>
        LOSTFOCUS,
        /// <summary>
        /// Indica se e quale validazione simbolica dovra' avere il campo
        /// </summary>
        VALIDAZIONE,
        /// <summary>
        /// Indica il titolo del campo da visualizzare sia nella label che nell'etichetta di errore
        /// </summary>
        TITOLO,
        /// <summary>
        /// Indica lo stile del campo
        /// </summary>
        STILE,

        /// <summary>
        /// The undocumented members continue the implicit count: IMMAGINEASSOCIATA 17 up to
        /// SOLALETTURA 23. GETFOCUS and LOSTFOCUS are 12 and 13 here but 0 and 1 in EventoCampo, so
        /// values cannot be cast between the two enums.
        /// </summary>
        IMMAGINEASSOCIATA,

        TIPODRAGDROP,

        ESTENSIONE,

        MASCHERAINPUT,

        MULTILINEA,

        ISPASSWORD,

        SOLALETTURA,

        /// <summary>
        /// Selezione per campi di tipo ricerca
        /// </summary>
        SELEZIONE,
        /// <summary>
        /// After SELEZIONE = 24 come ISSELEZIONEMULTIPLA = 25 and NOTIFICASELEZIONE = 26. Inserting
        /// a member above shifts every later number, so append instead.
        /// </summary>
        ISSELEZIONEMULTIPLA,
        NOTIFICASELEZIONE
    }
}
