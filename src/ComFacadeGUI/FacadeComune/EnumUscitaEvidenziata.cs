/*
 * Serializable highlight mode; NonAttiva = 0 is the default value.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public enum EnumUscitaEvidenziata
    {
        NonAttiva,
        AttivaSenzaColore,
        AttivaConColore
    }
}
