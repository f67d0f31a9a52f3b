namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Definisce la firma dei metodi che ricevono una risposta asincrona
    /// </summary>
    /// <param name="risposta">Risposta ricevuta.</param>
    public delegate void DelegateRiceviRispostaAsincrona(IRisposta risposta);
}
