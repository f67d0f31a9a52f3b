using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// SnapToGrid is 0 and MostraGriglia is fixed at 2; value 1 names no member.
    /// </summary>
    [Serializable()]
    public enum ProprietaDesigner
    {
        /// <summary>
        /// stabilisce se il redesigner deve attivare l'aggancio dei punti sulla griglia
        /// </summary>
        SnapToGrid,
        /// <summary>
        /// casella di spunta che indica se il riedesigner visualizzerà la griglia sulla colonna, attivandola o disattivando
        /// </summary>
        MostraGriglia = 2,
    }
}
