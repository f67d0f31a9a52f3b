using ComFacadeGUI.FacadeComando;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Rappresenta le proprieta' del navigatore
    /// </summary>
    public enum ProprietaNavigatore
    {
        /// <summary>
        /// Il nome del navigatore
        /// </summary>
        NOME,
        /// <summary>
        /// Il titolo del navigatore
        /// </summary>
        TITOLO
    }
}
