using ComFacadeGUI.FacadeComando;
using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta' della finestra di dettaglio di una GuiCommuEntita
    /// </summary>
    [Serializable()]
    public enum ProprietaFinestraDettaglioEntita
    {
        /// <summary>
        /// Il nome della finestra
        /// </summary>
        NOME,
        /// <summary>
        /// Il titolo della finestra
        /// </summary>
        TITOLO,
        /// <summary>
        /// La validazione della finestra
        /// </summary>
        VALIDAZIONE,
        /// <summary>
        /// Se il campo e' editabile
        /// </summary>
        ABILITATO,
        /// <summary>
        /// se il campo e' visibile
        /// </summary>
        VISIBILE,
        /// <summary>
        /// Il ridimensionamento dei raggruppamenti
        /// </summary>
        RIDIMENSIONAMENTORAGGRUPPAMENTI,
        /// <summary>
        /// Se la finestra e' attiva (ha il focus)
        /// </summary>
        ATTIVA,
        /// <summary>
        /// Specifica la disposizione della finestra nell'interfaccia grafica.
        /// </summary>
        DISPOSIZIONEFINESTRA,
        /// <summary>
        /// Specifica la finestra che apre la finestra corrente.
        /// </summary>
        PADRE,
        /// <summary>
        ///Determina se il nuovo componente è un detail
        /// </summary>
        ISDETAIL,
        /// <summary>
        /// Identifica la sessione di appartenenza della finestra
        /// </summary>
        IDSESSIONE,
        /// <summary>
        /// Indica lo stile della schermata
        /// </summary>
        STILE,
        /// <summary>
        /// Indica se il client può utilizzare una tastiera a video
        /// </summary>
        ABILITATASTIERATOUCH,
        /// <summary>
        /// Indica se il focus deve essere posizionato in un campo input
        /// lo si vede partire dalla root della finestra come nodo e si
        /// scende nell'albero
        /// 
        /// Attenzione ad abilitare il getfocus , moltoinvasiva per la sessione semply
        /// focus potrebbe soppiantare.
        /// </summary>
        PATHCAMPOFOCUS,
        /// <summary>
        /// Path del bottone della finestra associato all'invio
        /// </summary>
        PATHBOTTONEINVIO,
        /// <summary>
        /// Path del bottone della finestra associato all'esc
        /// </summary>
        PATHBOTTONEESC,
        /// <summary>
        /// Abilita il comando al client
        /// </summary>
        ABILITAESPORTAZIONEEXCEL,
        /// <summary>
        /// Suono di apertura finestra
        /// </summary>
        SUONOAPERTURA,
    }
}
