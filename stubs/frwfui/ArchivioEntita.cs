// Sostituto dell'application server del framework (frwfui): archivio delle entità scritte e lette dai
// programmi esterni (servizi GetEntita, PutEntita ed esecuzione di query), tenuto per la vita del processo.
// Gli attributi di ogni meta entità e il loro tipo vengono dalle impostazioni del server:
// chiave "MetaEntita.<Nome>", valore "Attributo=Tipo;..." (Tipo: Stringa, Intero, Lungo, Decimale, Booleano,
// Data, ByteArray, Enumerazione:<NomeEnum>); gli attributi annidati hanno il nome appiattito (A_B_Foglia).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using BrokerEntitaRemote;

namespace frwfui
{
	internal static class ArchivioEntita
	{
		private static readonly CultureInfo mCultura = new CultureInfo("it-IT");
		private static readonly Dictionary<string, List<Dictionary<string, string>>> mEntita = new Dictionary<string, List<Dictionary<string, string>>>();

		/// <summary>
		/// Attributi (nome appiattito) e tipo della meta entità
		/// </summary>
		private static Dictionary<string, string> GetMetaEntita(string nome)
		{
			string valore = ConfigurationManager.AppSettings["MetaEntita." + nome];
			if (string.IsNullOrEmpty(valore))
				throw new frwsys.ErroreInterno("Meta entità sconosciuta: " + nome);
			return valore.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(coppia => coppia.Split('='))
				.ToDictionary(coppia => coppia[0].Trim(), coppia => coppia[1].Trim());
		}

		private static List<Dictionary<string, string>> GetElenco(string nome)
		{
			List<Dictionary<string, string>> elenco;
			if (!mEntita.TryGetValue(nome, out elenco))
			{
				elenco = new List<Dictionary<string, string>>();
				mEntita.Add(nome, elenco);
			}
			return elenco;
		}

		/// <summary>
		/// Valore tipizzato del testo scritto dal client (date e decimali in it-IT)
		/// </summary>
		private static object Converti(string testo, string tipo)
		{
			if (string.IsNullOrEmpty(testo))
				return null;
			switch (tipo)
			{
				case "Intero": return int.Parse(testo, CultureInfo.InvariantCulture);
				case "Lungo": return long.Parse(testo, CultureInfo.InvariantCulture);
				case "Decimale": return decimal.Parse(testo, mCultura);
				case "Data": return DateTime.Parse(testo, mCultura);
				case "Booleano": return bool.Parse(testo);
				case "ByteArray": return Convert.FromBase64String(testo);
				default: return testo;
			}
		}

		private static Type GetTipo(string tipo)
		{
			switch (tipo)
			{
				case "Intero": return typeof(int);
				case "Lungo": return typeof(long);
				case "Decimale": return typeof(decimal);
				case "Data": return typeof(DateTime);
				case "Booleano": return typeof(bool);
				case "ByteArray": return typeof(byte[]);
				default: return typeof(string);
			}
		}

		/// <summary>
		/// Appiattisce gli elementi dell'entità in percorso (A_B_Foglia) e testo
		/// </summary>
		private static void Appiattisci(XmlNode nodo, string percorso, Dictionary<string, string> valori)
		{
			foreach (XmlNode figlio in nodo.ChildNodes.OfType<XmlElement>())
			{
				string nome = percorso == string.Empty ? figlio.Name : percorso + "_" + figlio.Name;
				if (figlio.ChildNodes.OfType<XmlElement>().Any())
					Appiattisci(figlio, nome, valori);
				else
					valori[nome] = figlio.InnerText;
			}
		}

		//---------------------------------------------------------------------------
		public static void PutEntita(XmlNode richiesta)
		{
			lock (mEntita)
				foreach (XmlNode nodoEntita in richiesta.SelectNodes("PUT/ListaElementi/*"))
				{
					GetMetaEntita(nodoEntita.Name);
					Dictionary<string, string> valori = new Dictionary<string, string>();
					Appiattisci(nodoEntita, string.Empty, valori);
					GetElenco(nodoEntita.Name).Add(valori);
				}
		}

		/// <summary>
		/// Verifica un filtro della richiesta GET sul valore dell'attributo
		/// </summary>
		private static bool Soddisfa(object valore, XmlNode filtro, string tipo)
		{
			string operatore = filtro.SelectSingleNode("OPERATORE").InnerText;
			XmlNode nodoValore = filtro.SelectSingleNode("VALORE");
			object atteso = nodoValore == null ? null : Converti(nodoValore.InnerText, tipo);
			switch (operatore)
			{
				case "IN":
				case "NOTIN":
					bool presente = filtro.SelectNodes("VALORI/VALORE").Cast<XmlNode>().Any(v => Equals(Converti(v.InnerText, tipo), valore));
					return presente == (operatore == "IN");
				case "BETWEEN":
					return Confronta(valore, Converti(filtro.SelectSingleNode("PRIMO-VALORE").InnerText, tipo)) >= 0
						&& Confronta(valore, Converti(filtro.SelectSingleNode("SECONDO-VALORE").InnerText, tipo)) <= 0;
				case "IS":
					return valore == null;
				case "ISNOT":
					return valore != null;
				case "anno":
				case "mese":
				case "giorno":
				case "ora":
				case "minuto":
					return valore != null && StessoPeriodo((DateTime)valore, (DateTime)atteso, operatore);
				default:
					return SoddisfaRelazione(valore, operatore, atteso);
			}
		}

		private static int Confronta(object valore, object atteso)
		{
			if (valore == null)
				return atteso == null ? 0 : -1;
			return Comparer.Default.Compare(valore, Convert.ChangeType(atteso, valore.GetType(), CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Operatori relazionali, con lo stesso nome in Operatore e in frwsys.OperatoriRelazionali
		/// </summary>
		private static bool SoddisfaRelazione(object valore, string operatore, object atteso)
		{
			switch (operatore)
			{
				case "uguale": return Confronta(valore, atteso) == 0;
				case "diverso": return Confronta(valore, atteso) != 0;
				case "maggiore": return valore != null && Confronta(valore, atteso) > 0;
				case "maggioreUguale": return valore != null && Confronta(valore, atteso) >= 0;
				case "minore": return valore != null && Confronta(valore, atteso) < 0;
				case "minoreUguale": return valore != null && Confronta(valore, atteso) <= 0;
				case "like":
					string modello = "^" + Regex.Escape(Convert.ToString(atteso, CultureInfo.InvariantCulture)).Replace("%", ".*").Replace("_", ".") + "$";
					return valore != null && Regex.IsMatch(Convert.ToString(valore, CultureInfo.InvariantCulture), modello, RegexOptions.IgnoreCase);
				default:
					throw new frwsys.ErroreInterno("Operatore non previsto: " + operatore);
			}
		}

		/// <summary>
		/// Due date nello stesso anno, mese, giorno, ora o minuto
		/// </summary>
		private static bool StessoPeriodo(DateTime valore, DateTime atteso, string granularita)
		{
			string[] formati = { "anno", "yyyy", "mese", "yyyyMM", "giorno", "yyyyMMdd", "ora", "yyyyMMddHH", "minuto", "yyyyMMddHHmm" };
			string formato = formati[Array.IndexOf(formati, granularita) + 1];
			return valore.ToString(formato, CultureInfo.InvariantCulture) == atteso.ToString(formato, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Risposta GET: le entità del tipo richiesto che soddisfano tutti i filtri, con il TipoAttributo di ogni valore
		/// </summary>
		public static string GetEntita(XmlNode richiesta)
		{
			string nome = richiesta.SelectSingleNode("GET/ENTITA").InnerText;
			Dictionary<string, string> meta = GetMetaEntita(nome);
			XmlNodeList filtri = richiesta.SelectNodes("GET/FILTRI/FILTRO[NOME-ATTRIBUTO]");

			XmlDocument risposta = new XmlDocument();
			XmlNode datiRisposta = risposta.AppendChild(risposta.CreateElement("RispostaServizio")).AppendChild(risposta.CreateElement("DatiRisposta"));
			XmlNode contenitore = null;
			lock (mEntita)
				foreach (Dictionary<string, string> valori in GetElenco(nome))
				{
					bool isSelezionata = filtri.Cast<XmlNode>().All(filtro =>
					{
						string attributo = filtro.SelectSingleNode("NOME-ATTRIBUTO").InnerText;
						string testo;
						valori.TryGetValue(attributo, out testo);
						return Soddisfa(Converti(testo, meta[attributo]), filtro, meta[attributo]);
					});
					if (!isSelezionata)
						continue;
					if (contenitore == null)
						contenitore = datiRisposta.AppendChild(risposta.CreateElement("Lista" + nome));
					contenitore.AppendChild(ScriviEntita(risposta, nome, meta, valori));
				}
			return risposta.OuterXml;
		}

		private static XmlNode ScriviEntita(XmlDocument doc, string nome, Dictionary<string, string> meta, Dictionary<string, string> valori)
		{
			XmlElement nodoEntita = doc.CreateElement(nome);
			foreach (KeyValuePair<string, string> attributo in meta)
			{
				XmlElement padre = nodoEntita;
				string[] percorso = attributo.Key.Split('_');
				for (int i = 0; i < percorso.Length - 1; i++)
				{
					XmlElement figlio = (XmlElement)padre.SelectSingleNode(percorso[i]);
					if (figlio == null)
					{
						figlio = (XmlElement)padre.AppendChild(doc.CreateElement(percorso[i]));
						figlio.SetAttribute("TipoAttributo", "Entita");
					}
					padre = figlio;
				}
				XmlElement foglia = (XmlElement)padre.AppendChild(doc.CreateElement(percorso[percorso.Length - 1]));
				string[] tipo = attributo.Value.Split(':');
				foglia.SetAttribute("TipoAttributo", tipo[0]);
				if (tipo.Length > 1)
					foglia.SetAttribute("TipoEnumerazione", tipo[1]);
				string testo;
				if (valori.TryGetValue(attributo.Key, out testo))
					foglia.InnerText = testo;
			}
			return nodoEntita;
		}

		/// <summary>
		/// Tabella delle colonne richieste delle entità della meta entità che soddisfano i filtri
		/// </summary>
		public static DataTable EseguiQuery(RichiestaLista richiesta)
		{
			Dictionary<string, string> meta = GetMetaEntita(richiesta.NomeMetaEntita);
			DataTable tabella = new DataTable(richiesta.NomeMetaEntita);
			foreach (string colonna in richiesta.ArrayColonne)
				tabella.Columns.Add(colonna, GetTipo(meta[colonna]));

			lock (mEntita)
				foreach (Dictionary<string, string> valori in GetElenco(richiesta.NomeMetaEntita))
				{
					Func<string, object> valore = colonna =>
					{
						string testo;
						valori.TryGetValue(colonna, out testo);
						return Converti(testo, meta[colonna]);
					};
					bool isSelezionata =
						richiesta.ArrayFiltri.Cast<FiltroColonna>().All(f => SoddisfaRelazione(valore(f.nomeColonna), f.filtro.ToString(), f.valore))
						&& richiesta.ArrayFiltriBetween.Cast<FiltroBW>().All(f => Confronta(valore(f.nomeColonna), f.primoValore) >= 0 && Confronta(valore(f.nomeColonna), f.secondoValore) <= 0)
						&& richiesta.ArrayFiltriData.Cast<FiltroDT>().All(f => valore(f.nomeColonna) != null && StessoPeriodo((DateTime)valore(f.nomeColonna), f.valore, f.filtro.ToString()))
						// i filtri di batteria valgono sulla colonna che nominano, come quelli semplici
						&& richiesta.ArrayFiltriBatteria.Cast<FiltroColonnaBatt>().All(f => SoddisfaRelazione(valore(f.nomeColonna), f.filtro.ToString(), f.valore))
						&& richiesta.ArrayFiltriBetweenBatt.Cast<FiltroBWBatt>().All(f => Confronta(valore(f.nomeColonna), f.primoValore) >= 0 && Confronta(valore(f.nomeColonna), f.secondoValore) <= 0)
						&& richiesta.ArrayFiltriDataBatt.Cast<FiltroDTBatt>().All(f => valore(f.nomeColonna) != null && StessoPeriodo((DateTime)valore(f.nomeColonna), f.valore, f.filtro.ToString()));
					if (isSelezionata)
						tabella.Rows.Add(richiesta.ArrayColonne.Cast<string>().Select(c => valore(c) ?? DBNull.Value).ToArray());
				}
			return tabella;
		}
	}
}
