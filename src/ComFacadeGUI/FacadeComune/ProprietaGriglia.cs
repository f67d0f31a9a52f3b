using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta' della griglia
    /// </summary>
    [Serializable()]
    public enum ProprietaGriglia
    {
        /// <summary>
        /// Informazioni sull'ordinamento delle righe
        /// </summary>
        ORDINAMENTO,
        /// <summary>
        /// Informazioni sulla griglia di filtro caricata
        /// </summary>
        FILTRO,
        /// <summary>
        /// Abilita ordinamento client
        /// </summary>
        ISORDINAMENTOCLIENTABILITATO,
        /// <summary>
        /// Evento scatenato alla modifica dell'evento GETFOCUS riga
        /// </summary>
        GETFOCUSRIGA,
        /// <summary>
        /// Evento scatenato alla modifica dell'evento LOSTFOCUS riga
        /// </summary>
        LOSTFOCUSRIGA,
        /// <summary>
        /// Nome della colonna che rappresenta il navigatore solo ["[Nessuna]"]
        /// </summary>
        NOMECOLONNAANCORATA,
        /// <summary>
        /// Notifica l'evento di selezione scatenato sulla colonna al client [eventoClick]
        /// </summary>
        TIPONOTIFICASELCOL,
        /// <summary>
        /// Rappresenta l'identificativo colonna selezionato (valorizzato solo se viene selezionata la colonna)
        /// </summary>
        COLONNASELEZIONATA,
        /// <summary>
        /// Indica se la griglia e' in grado di accettare inserimenti
        /// </summary>
        ISINSERIMENTOABILITATO,
        /// <summary>
        /// Indica se la griglia e' in grado di accettare cancellazioni
        /// </summary>
        ISCANCELLAZIONEABILITATA,
        /// <summary>
        /// La proprieta della griglia selezionata per un grafico, string[] 
        /// attributo x attributo y
        /// </summary>
        GRAFICO,
        /// <summary>
        /// Determina se generare l il comando di apertura del dettaglio sulla griglia background
        /// </summary>
        ISAPERTURADETTAGLIOABILITATA,
        /// <summary>
        /// Determina automaticamente il riordinamento delle colonne dalla posizione
        /// </summary>
        RIGENERACOLONNE,
        /// <summary>
        /// Numero pagina attuale della griglia
        /// </summary>
        PAGINAATTUALE,
        /// <summary>
        /// Numero pagine totali della griglia
        /// </summary>
        PAGINETOTALI,
        /// <summary>
        /// Righe totali create dalla query
        /// </summary>
        RIGHETOTALI,
        /// <summary>
        /// Abilita la griglia alla modifica del proprio layout
        /// </summary>
        ISMODIFICALAYOUT
    }
}
