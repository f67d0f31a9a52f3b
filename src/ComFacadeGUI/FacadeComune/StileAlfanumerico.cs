/*
 * Alphanumeric field styles, implicitly numbered from Standard = 0 to ValidazioneInvio = 2.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable()]
    public enum StileAlfanumerico
    {
        Standard,
        Buffer,
        ValidazioneInvio
    }
}
