// Sostituto della libreria frwsys del produttore (non disponibile): funzioni di utilità, lingue,
// arrotondamenti e tipi di supporto chiamati dal codice del progetto.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

namespace frwsys
{
	/// <summary>
	/// Lingue gestite dal framework
	/// </summary>
	[Serializable]
	public enum Lingua
	{
		NonSet, it, ItalianoBase, EnglishUSA, UK
	}

	/// <summary>
	/// Sigla della lingua (suffisso delle risorse multilingua)
	/// </summary>
	public static class LinguaSigla
	{
		public static string GetSigla(Lingua lingua)
		{
			switch (lingua)
			{
				case Lingua.EnglishUSA:
				case Lingua.UK:
					return "en";
				default:
					return "it";
			}
		}
	}

	/// <summary>
	/// Filtro sulle date (granularità del confronto)
	/// </summary>
	[Serializable]
	public enum FiltroDateTime
	{
		anno, mese, giorno, ora, minuto
	}

	/// <summary>
	/// Operatori relazionali dei filtri
	/// </summary>
	[Serializable]
	public enum OperatoriRelazionali
	{
		uguale, diverso, maggiore, maggioreUguale, minore, minoreUguale, like
	}

	/// <summary>
	/// Vettore nullo: sentinella confrontata per riferimento
	/// </summary>
	public static class VettoreNullo
	{
		public static readonly byte[] Value = new byte[0];
	}

	/// <summary>
	/// Estensioni delle date
	/// </summary>
	public static class DateTimeExtension
	{
		/// <summary>
		/// Marca temporale utilizzabile come nome di cartella o di file
		/// </summary>
		public static string ToTimeStamp(this DateTime data)
		{
			return data.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Arrotondamenti
	/// </summary>
	public static class Arrotondamenti
	{
		public static decimal ArrotondamentoMatematico(decimal valore, int decimali)
		{
			return Math.Round(valore, decimali, MidpointRounding.AwayFromZero);
		}
	}

	/// <summary>
	/// Funzioni di utilità
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// Nome della cultura corrente del framework
		/// </summary>
		public static string NomeCulturaCorrente
		{
			get { return CultureInfo.CurrentCulture.Name; }
		}

		//---------------------------------------------------------------------------
		public static byte[] SerializzaOggetto(object oggetto)
		{
			if (oggetto == null)
				return null;
			using (MemoryStream ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, oggetto);
				return ms.ToArray();
			}
		}

		//---------------------------------------------------------------------------
		public static object DeserializzaOggetto(byte[] dati)
		{
			if (dati == null)
				return null;
			using (MemoryStream ms = new MemoryStream(dati))
				return new BinaryFormatter().Deserialize(ms);
		}

		/// <summary>
		/// Divide un percorso nei suoi elementi secondo il separatore (anche di più caratteri)
		/// </summary>
		public static IList DividiPath(string path, string separatore)
		{
			ArrayList elementi = new ArrayList();
			if (!string.IsNullOrEmpty(path))
				elementi.AddRange(path.Split(new string[] { separatore }, StringSplitOptions.None));
			return elementi;
		}

		/// <summary>
		/// Divide un percorso nel cammino (tutti gli elementi tranne l'ultimo) e nell'ultimo elemento
		/// </summary>
		public static void DividiPath(string path, string separatore, out ArrayList cammino, out string ultimo)
		{
			cammino = (ArrayList)DividiPath(path, separatore);
			ultimo = null;
			if (cammino.Count > 0)
			{
				ultimo = (string)cammino[cammino.Count - 1];
				cammino.RemoveAt(cammino.Count - 1);
			}
		}

		private static Dictionary<Type, Array> mValoriEnum = new Dictionary<Type, Array>();

		/// <summary>
		/// Valori di un'enumerazione, letti una volta sola
		/// </summary>
		public static Array EnumGetValuesFast(Type tipo)
		{
			lock (mValoriEnum)
			{
				Array valori;
				if (!mValoriEnum.TryGetValue(tipo, out valori))
				{
					valori = Enum.GetValues(tipo);
					mValoriEnum.Add(tipo, valori);
				}
				return (Array)valori.Clone();
			}
		}

		private static readonly int[] mValoriDispariCodiceFiscale = { 1, 0, 5, 7, 9, 13, 15, 17, 19, 21, 2, 4, 18, 20, 11, 3, 6, 8, 12, 14, 16, 10, 22, 25, 24, 23 };

		/// <summary>
		/// Codice fiscale italiano di persona fisica: 16 caratteri, l'ultimo è il carattere di controllo
		/// </summary>
		public static bool ControllaCodiceFiscale(string codice)
		{
			if (codice == null || !Regex.IsMatch(codice.ToUpperInvariant(), "^[A-Z0-9]{15}[A-Z]$"))
				return false;
			codice = codice.ToUpperInvariant();
			int somma = 0;
			for (int i = 0; i < 15; i++)
			{
				int valore = char.IsDigit(codice[i]) ? codice[i] - '0' : codice[i] - 'A';
				somma += i % 2 == 0 ? mValoriDispariCodiceFiscale[valore] : valore;
			}
			return codice[15] == 'A' + somma % 26;
		}

		/// <summary>
		/// Partita IVA italiana: 11 cifre, l'ultima è la cifra di controllo
		/// </summary>
		public static bool ControllaPartitaIva(string partitaIva)
		{
			if (partitaIva == null || !Regex.IsMatch(partitaIva, "^[0-9]{11}$"))
				return false;
			int somma = 0;
			for (int i = 0; i < 11; i++)
			{
				int cifra = partitaIva[i] - '0';
				if (i % 2 == 1)
					cifra = cifra * 2 > 9 ? cifra * 2 - 9 : cifra * 2;
				somma += cifra;
			}
			return somma % 10 == 0;
		}

		/// <summary>
		/// Suddivide una stringa in righe di al più numeroColonne caratteri
		/// </summary>
		public static string[] SuddividiStringaInRighe(string testo, int numeroColonne)
		{
			List<string> righe = new List<string>();
			if (testo == null)
				testo = string.Empty;
			for (int i = 0; i < testo.Length; i += numeroColonne)
				righe.Add(testo.Substring(i, Math.Min(numeroColonne, testo.Length - i)));
			if (righe.Count == 0)
				righe.Add(string.Empty);
			return righe.ToArray();
		}
	}
}

namespace frwsys2 { }
namespace frwsys2.Exceptions { }
namespace frwsys.Bari { }
namespace frwsys.JALNEROFrw { }
namespace frwsys.Gui.Stampe { }
namespace frwsys.Generali { }
namespace frwsys.Enumerazioni { }
