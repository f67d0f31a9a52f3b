using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Struttura rappresentante un turno del planning.
    /// I vari turni utilizzati possono essere legati a particolari
    /// giorni specifici.
    /// </summary>
    [Serializable]
    public struct TurnoPlanningADV
    {
        /// <summary>
        /// Indica l'ora di inizio di questo turno.
        /// </summary>
        public DateTime OraInizio;

        /// <summary>
        /// Indica l'ora di fine di questo turno.
        /// </summary>
        public DateTime OraFine;


        /// <summary>
        /// Costruisce un'istanza della struttura TurnoPlanningADV.
        /// </summary>
        /// <param name="oraInizio"></param>
        /// <param name="oraFine"></param>
        public TurnoPlanningADV(DateTime oraInizio, DateTime oraFine)
        {
            // Values are stored as given: nothing here requires OraFine to follow OraInizio, and
            // the DateTime Kind is kept unchanged.
            this.OraInizio = oraInizio;
            // A default instance, built without this constructor, has both times equal to
            // DateTime.MinValue.
            this.OraFine = oraFine;
        }

    }
}
