// Sostituto della libreria frwsys del produttore (non disponibile): classificazione del testo digitato
// sul tastierino POS. Arriva con l'issue "GUI protocol and value classes: build and jobs" (issue 3).
using System;
using System.Collections.Generic;

namespace frwsys
{
	public class TipoSconto
	{
		[Serializable]
		public enum TipoValoreSconto
		{
			NonValido, NumeroPositivo, NumeroNegativo, NumeroPercentuale, NumeriConcatenati
		}

		public static TipoValoreSconto GetTipoFromValore(string valore) { throw new NotImplementedException("issue 3"); }
		public static decimal GetNumeroPositivo(string valore) { throw new NotImplementedException("issue 3"); }
		public static decimal GetNumeroNegativo(string valore) { throw new NotImplementedException("issue 3"); }
		public static decimal GetPercentuale(string valore) { throw new NotImplementedException("issue 3"); }
		public static List<decimal> GetNumeriConcatenati(string valore) { throw new NotImplementedException("issue 3"); }
	}
}
