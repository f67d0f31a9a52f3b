namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Definisce la firma dei metodi che gestiscono l'evento relativo al login di un operatore
    /// </summary>
    /// <param name="mittente">IInterprete emittente.</param>
    /// <param name="argomenti">Argomenti dell'evento.</param>
    public delegate void LoginUtente(object mittente, LoginUtenteEventArgs argomenti);
}
