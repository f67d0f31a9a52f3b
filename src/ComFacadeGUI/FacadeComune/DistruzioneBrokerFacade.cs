using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Definisce la firma dei metodi che gestiscono l'evento relativo alla distruzione di una BrokerFacade
    /// </summary>
    /// <param name="mittente">BrokerFacade mittente.</param>
    /// <param name="argomenti">Argomenti dell'evento.</param>
    public delegate void DistruzioneBrokerFacade(object mittente, EventArgs argomenti);
}
