// Sostituto dell'application server del framework (frwfui): progressivi (contatori) per negozio,
// tenuti per la vita del processo.
using System;
using System.Collections.Generic;
using System.Globalization;
using BrokerEntitaRemote;

namespace frwfui
{
	internal static class Progressivi
	{
		private static readonly Dictionary<string, object> mValori = new Dictionary<string, object>();

		private static string GetChiave(string negozio, IDProgressivo idProgressivo)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2:o}|{3:o}", negozio, idProgressivo, idProgressivo.Da, idProgressivo.A);
		}

		private static object ValoreDefault(Type tipo)
		{
			return tipo.IsValueType ? Activator.CreateInstance(tipo) : null;
		}

		public static object GetValore(string negozio, IDProgressivo idProgressivo)
		{
			lock (mValori)
			{
				object valore;
				return mValori.TryGetValue(GetChiave(negozio, idProgressivo), out valore) ? valore : ValoreDefault(idProgressivo.Tipo);
			}
		}

		/// <summary>
		/// Somma (o sottrae) il valore al progressivo, nel tipo del progressivo, e restituisce il nuovo valore
		/// </summary>
		public static object Aggiungi(string negozio, IDProgressivo idProgressivo, object valore, int segno)
		{
			lock (mValori)
			{
				decimal corrente = Convert.ToDecimal(GetValore(negozio, idProgressivo) ?? 0m);
				object nuovo = Convert.ChangeType(corrente + segno * Convert.ToDecimal(valore), idProgressivo.Tipo);
				mValori[GetChiave(negozio, idProgressivo)] = nuovo;
				return nuovo;
			}
		}

		/// <summary>
		/// Carico, scarico, inventario ed esistenza dei codici articolo: i progressivi con quei nomi della meta entità
		/// Articolo (chiave Codice) e, se indicato, del Magazzino (chiave Codice), sommati su tutti i negozi
		/// </summary>
		public static Dictionary<string, ValoreProgressivi> GetProgressivi(List<string> codiciArticolo, string nomeMagazzino)
		{
			Dictionary<string, ValoreProgressivi> risultato = new Dictionary<string, ValoreProgressivi>();
			foreach (string codice in codiciArticolo)
			{
				List<KProgressivo> chiavi = new List<KProgressivo>();
				chiavi.Add(new KProgressivo("Articolo", new Dictionary<string, object> { { "Codice", codice } }, true));
				if (!string.IsNullOrEmpty(nomeMagazzino))
					chiavi.Add(new KProgressivo("Magazzino", new Dictionary<string, object> { { "Codice", nomeMagazzino } }, false));

				ValoreProgressivi valori = new ValoreProgressivi();
				valori.Carico = Somma(new IDProgressivo(chiavi.ToArray(), "Carico", typeof(decimal)));
				valori.Scarico = Somma(new IDProgressivo(chiavi.ToArray(), "Scarico", typeof(decimal)));
				valori.Inventario = Somma(new IDProgressivo(chiavi.ToArray(), "Inventario", typeof(decimal)));
				valori.Esistenza = Somma(new IDProgressivo(chiavi.ToArray(), "Esistenza", typeof(decimal)));
				risultato.Add(codice, valori);
			}
			return risultato;
		}

		private static decimal Somma(IDProgressivo idProgressivo)
		{
			string suffisso = GetChiave(string.Empty, idProgressivo);
			decimal somma = 0;
			lock (mValori)
				foreach (KeyValuePair<string, object> valore in mValori)
					if (valore.Key.Substring(valore.Key.IndexOf('|')) == suffisso)
						somma += Convert.ToDecimal(valore.Value);
			return somma;
		}
	}
}
