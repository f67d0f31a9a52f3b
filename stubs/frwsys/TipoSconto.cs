// Sostituto della libreria frwsys del produttore (non disponibile): classificazione del testo digitato
// sul tastierino POS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace frwsys
{
	/// <summary>
	/// Testo del tastierino POS per sconti e importi:
	///		"12,5" o "12.5"		numero positivo
	///		"-3"				numero negativo
	///		"10%"				percentuale
	///		"10+5+2,5"			numeri concatenati
	/// Il separatore decimale è quello della cultura del framework (Utility.NomeCulturaCorrente);
	/// sono accettati anche ',' e '.', perché il tastierino non ha separatori delle migliaia.
	/// </summary>
	public class TipoSconto
	{
		[Serializable]
		public enum TipoValoreSconto
		{
			NonValido, NumeroPositivo, NumeroNegativo, NumeroPercentuale, NumeriConcatenati
		}

		public static TipoValoreSconto GetTipoFromValore(string valore)
		{
			List<decimal> numeri;
			return Analizza(valore, out numeri);
		}

		/// <summary>
		/// "12,5" → 12,5
		/// </summary>
		public static decimal GetNumeroPositivo(string valore)
		{
			return Leggi(valore, TipoValoreSconto.NumeroPositivo)[0];
		}

		/// <summary>
		/// "-3" → -3
		/// </summary>
		public static decimal GetNumeroNegativo(string valore)
		{
			return Leggi(valore, TipoValoreSconto.NumeroNegativo)[0];
		}

		/// <summary>
		/// "10%" → 10
		/// </summary>
		public static decimal GetPercentuale(string valore)
		{
			return Leggi(valore, TipoValoreSconto.NumeroPercentuale)[0];
		}

		/// <summary>
		/// "10+5+2,5" → 10, 5, 2,5
		/// </summary>
		public static List<decimal> GetNumeriConcatenati(string valore)
		{
			return Leggi(valore, TipoValoreSconto.NumeriConcatenati);
		}

		//---------------------------------------------------------------------------
		private static List<decimal> Leggi(string valore, TipoValoreSconto tipoAtteso)
		{
			List<decimal> numeri;
			TipoValoreSconto tipo = Analizza(valore, out numeri);
			if (tipo != tipoAtteso)
				throw new ErroreInternoApplicazione("Il valore '" + valore + "' è di tipo " + tipo + " e non " + tipoAtteso);
			return numeri;
		}

		//---------------------------------------------------------------------------
		private static TipoValoreSconto Analizza(string valore, out List<decimal> numeri)
		{
			numeri = new List<decimal>();
			string testo = (valore ?? string.Empty).Trim();

			TipoValoreSconto tipo = TipoValoreSconto.NumeroPositivo;
			if (testo.StartsWith("-"))
			{
				tipo = TipoValoreSconto.NumeroNegativo;
				testo = testo.Substring(1);
			}
			else if (testo.EndsWith("%"))
			{
				tipo = TipoValoreSconto.NumeroPercentuale;
				testo = testo.Substring(0, testo.Length - 1);
			}
			else if (testo.Contains("+"))
			{
				tipo = TipoValoreSconto.NumeriConcatenati;
			}

			string[] parti = testo.Split('+');
			if (parti.Length > 1 && tipo != TipoValoreSconto.NumeriConcatenati)
				return TipoValoreSconto.NonValido;

			foreach (string parte in parti)
			{
				decimal numero;
				if (!ProvaNumero(parte, out numero))
				{
					numeri.Clear();
					return TipoValoreSconto.NonValido;
				}
				numeri.Add(tipo == TipoValoreSconto.NumeroNegativo ? -numero : numero);
			}
			return tipo;
		}

		//---------------------------------------------------------------------------
		// Solo cifre con al più un separatore decimale, senza segno
		private static bool ProvaNumero(string testo, out decimal numero)
		{
			numero = 0;
			string separatore = new CultureInfo(Utility.NomeCulturaCorrente).NumberFormat.NumberDecimalSeparator;
			string normalizzato = testo.Trim().Replace(separatore, ".").Replace(',', '.');
			return Regex.IsMatch(normalizzato, @"^([0-9]+\.?[0-9]*|\.[0-9]+)$") &&
				decimal.TryParse(normalizzato, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out numero);
		}
	}
}
