using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta' di un elemento del menu
    /// </summary>
    [Serializable()]
    public enum ProprietaMenuItem
    {
        /// <summary>
        /// Nome is 0 up to Aiuto 6; new members go at the end.
        /// </summary>
        Nome,
        Testo,
        Abilitato,
        Visibile,
        Ordine,
        Tipo,
        Aiuto
    }
}
