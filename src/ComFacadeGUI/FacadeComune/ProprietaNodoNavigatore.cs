using ComFacadeGUI.FacadeComando;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// By declaration order NOME is 0 up to HELP 4. Add new members after HELP so these numbers
    /// stay the same.
    /// </summary>
    public enum ProprietaNodoNavigatore
    {
        /// <summary>
        /// Il nome del nodo
        /// </summary>
        NOME,
        /// <summary>
        /// Il titolo del nodo
        /// </summary>
        TITOLO,
        /// <summary>
        /// L'ordine di inserimento del nodo
        /// </summary>
        ORDINE,
        /// <summary>
        /// Tipologia di nodo
        /// </summary>
        TIPO,
        /// <summary>
        /// Ancora di help (ex path di help precedente)
        /// </summary>
        HELP
          
    }
}
