/*
 * POS reader states, implicitly numbered from DaEseguire = 0 to RichiestaAzione = 4.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable()]
    public enum StatoLettorePOS
    {
        DaEseguire,
        Annullato,
        Fallito,
        Eseguito,
        RichiestaAzione
    }
}
