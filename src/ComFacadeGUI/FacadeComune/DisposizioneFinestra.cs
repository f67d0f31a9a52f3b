using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Specifica come una finestra di dettaglio entità deve essere aperta nel GUIClient
    /// </summary>
    [Serializable()]
    public enum DisposizioneFinestra
    {
        /// <summary>
        /// L'elemento viene aperto sbalzato all'interno dello spazio del client, 
        /// se già esistente viene messo in primo piano
        /// </summary>
        Sovrapposta = 0,
        /// <summary>
        /// L'elemento viene aperto sbalzato all'interno dello spazio del client 
        /// in modale, se già esistente viene messo in primo piano
        /// </summary>
        SovrappostaModaleClient = 1,
        /// <summary>
        /// L'elemento viene agganciato sul lato destro dello spazio del client e diviso
        /// verticalmente, se già esistente viene messo in primo piano
        /// </summary>
        AffiancataVerticale = 2,
        /// <summary>
        /// L'elemento viene agganciato sul lato basso del client shiftando verso l'alto
        /// i contenuti preesistenti, se già esistente viene messo in primo piano
        /// </summary>
        AffiancataOrrizzontale = 3,
        /// <summary>
        /// L'elemento viene aperto sbalzato all'interno dello spazio del client in modale, 
        /// se già esistente viene messo in primo piano, il modale blocca tutto il client a causa dei 
        /// vincoli di .net
        /// </summary>
        ModaleSessione = 4,
        /// <summary>
        /// Compatibilità con i valori precedenti 
        /// </summary>
        ModaleClient = 5,
        /// <summary>
        /// l'elemento viene aperto nel primo pianodi windows
        /// </summary>
        PrimoPianoFinestra = 6,
        /// <summary>
        /// Compatibilità con i valori precedenti 
        /// </summary>
        PrimoPianoClient = 7,
        /// <summary>
        /// Compatibilità con i valori precedenti 
        /// </summary>
        TagFinestra = 8,
        /// <summary>
        /// Compatibilità con i valori precedenti 
        /// </summary>
        TagClient = 9,
        /// <summary>
        /// Indicazione per il client che ridimensioni la finestra in modo automatico dal basso verso l'alto
        /// </summary>
        PopUpBassoDestra = 10,
        /// <summary>
        /// Indicazione per il client che ridimensioni la finestra in modo automatico dal basso verso l'alto
        /// </summary>
        PopUpAltoDestra = 11,
        /// <summary>
        /// Indicazione per il client che ridimensioni la finestra in modo automatico dal basso verso l'alto
        /// </summary>
        PopUpBassoSinistra = 12,
        /// <summary>
        /// Indicazione per il client che ridimensioni la finestra in modo automatico dal basso verso l'alto
        /// </summary>
        PopUpAltoSinistra = 13,

        /// <summary>
        /// The values are explicit and contiguous from 0 to 14, and the next free number is 15. The
        /// enum is Serializable, so each number must keep its meaning. The members marked for
        /// compatibility keep 5, 7, 8 and 9 mapped to a name. If one is removed, a stored number is
        /// left without a member, and Enum.IsDefined then returns false for it.
        /// </summary>
        ModaleFinestra = 14,
    }
}
