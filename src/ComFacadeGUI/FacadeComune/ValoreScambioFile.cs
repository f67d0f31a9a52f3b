/*
 * Carries one file exchange. A request holds the content plus the executable, input, output and
 * error paths, and a result holds the outcome plus the content.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class ValoreScambioFile
	{
		#region Properties

		public string Contenuto { get; set; }
		public string PercorsoEseguibile { get; set; }
		public string PercorsoIn { get; set; }
		public string PercorsoOut { get; set; }
		public string PercorsoErrore { get; set; }

		public EsitoScambioFile Esito { get; set; }

		#endregion Properties

		#region Costruttori
		public ValoreScambioFile(
            string contenuto,
            string percorsoEseguibile,
            string percorsoIn,
            string percorsoOut,
            string percorsoErrore = "")
		{
			Contenuto = contenuto;
			PercorsoEseguibile = percorsoEseguibile;
			PercorsoIn = percorsoIn;
			PercorsoOut = percorsoOut;
			PercorsoErrore = percorsoErrore;
		}

		public ValoreScambioFile(
            EsitoScambioFile esito,
            string contenuto)
		{
			// In this form every path stays null. The first constructor leaves Esito at its
			// default value.
			Esito = esito;
			Contenuto = contenuto;
		}
		#endregion Costruttori
	}
}
