using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta gli eventi relativi ad una griglia
    /// </summary>
    [Serializable()]
    public enum EventoGriglia
    {
        /// <summary>
        /// E' stato modificato il valore di una certa cella
        /// </summary>
        CELLAMODIFICATA,
        /// <summary>
        /// E' stato modificato il valore di una riga della griglia
        /// </summary>
        RIGAMODIFICATA,
        /// <summary>
        /// E' stato invocato il comando di aggiunta di un associativa
        /// </summary>
        CREAASSOCIAZIONE,
        /// <summary>
        /// La griglia ha cambiato completamente il contenuto
        /// Ad esempio il caricamento o l'applicazione di un filtro
        /// </summary>
        TABELLAMODIFICATA,
        /// <summary>
        /// La riga della griglia ha ottenuto il focus
        /// </summary>
        GETFOCUSRIGA,
        /// <summary>
        /// La riga della griglia ha perso il focus
        /// </summary>
        LOSTFOCUSRIGA,
        /// <summary>
        /// E' stata richiesta l'apertura di un servizio di dettaglio associato
        /// a un singolo elemento della griglia
        /// </summary>
        APERTURADETTAGLIO,
        /// <summary>
        /// E' stato cliccato su una colonna della griglia
        /// </summary>
        CLICKCOLONNA,
        /// <summary>
        /// La colonna connessa (nascosta o spostata, anche via gesture) è stata modificata
        /// Tutte le colonne con questo evento devono terminare con MODIFICATA
        /// </summary>
        SELEZIONECOLMODIFICATA,
        /// <summary>
        /// E' stato invocato il menu contestuale su una colonna della griglia
        /// </summary>
        CLICKCONTESTOCOLONNA,
        /// <summary>
        /// E' stato modificato il contenuto della colonna di ricerca (filtro rapido)
        /// </summary>
        CARICERCA,
        /// <summary>
        /// E' stata modificata la gestione dell'ordinamento di una colonna
        /// </summary>
        ORDINAMENTOMODIFICATO,
        /// <summary>
        /// E' stato modificato il filtro della griglia o della colonna su un attributo
        /// </summary>
        FILTROMODIFICATO,
        /// <summary>
        /// È stata modificata la dimensione di una colonna
        /// </summary>
        DIMENSIONECOLONNAMODIFICATA,
        /// <summary>
        /// È stata fatta richiesta di una pagina specifica
        /// </summary>
        RICHIESTAPAGINA,
        /// <summary>
        /// È stato modificato l'ordine con il quale vengono mostrate le colonne a video da parte dell'utente
        /// </summary>
        ORDINECOLONNAMODIFICATO
        
    }
}
