// Sostituto della libreria frwsys del produttore (non disponibile): impostazioni dell'applicazione
// lette dalle appSettings del file di configurazione del programma (App.config).
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace frwsys
{
	/// <summary>
	/// Tipo di canale remoto del server
	/// </summary>
	public enum TipoCanale
	{
		Genuine, Tcp, Http
	}

	/// <summary>
	/// Tipo di processo che ospita il server
	/// </summary>
	public enum TipoHost
	{
		Applicazione, Servizio, IIS
	}

	/// <summary>
	/// Canale remoto impostato nel file di configurazione
	/// </summary>
	public struct CanaleRemoto
	{
		public bool isNullo;
		public TipoCanale tipo;
		public int porta;
		public bool debug;
	}

	/// <summary>
	/// Impostazioni dell'applicazione lette dal file di configurazione
	/// </summary>
	public static class ImpostazioniApplicazione
	{
		//---------------------------------------------------------------------------
		internal static string Leggi(string chiave)
		{
			if (LettoreFileConfigurazione.DisabilitaFileConfigurazione)
				return null;
			return ConfigurationManager.AppSettings[chiave];
		}

		//---------------------------------------------------------------------------
		internal static string LeggiPercorso(string chiave)
		{
			string valore = Leggi(chiave);
			if (string.IsNullOrEmpty(valore))
				return valore;
			// I percorsi relativi sono riferiti alla cartella del programma
			return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, valore));
		}

		public static string FileLog { get { return LeggiPercorso("FileLog"); } }

		public static long DimensioneMassimaLogFile
		{
			get
			{
				string valore = Leggi("DimensioneMassimaLogFile");
				return string.IsNullOrEmpty(valore) ? 0 : Convert.ToInt64(valore);
			}
		}

		public static string AssemblyFrwfui { get { return LeggiPercorso("AssemblyFrwfui"); } }

		public static string CartellaInstallazione { get { return LeggiPercorso("CartellaInstallazione"); } }

		public static string CartellaClient { get { return LeggiPercorso("CartellaClient"); } }

		public static string CartellaClientStart { get { return LeggiPercorso("CartellaClientStart"); } }

		public static bool IsLive { get { return Leggi("IsLive") == "true"; } }

		/// <summary>
		/// Cartella dei giornali delle stampanti fiscali simulate (frwStampe); senza impostazione, la cartella del programma
		/// </summary>
		public static string CartellaGiornaliStampanti
		{
			get { return LeggiPercorso("CartellaGiornaliStampanti") ?? AppDomain.CurrentDomain.BaseDirectory; }
		}

		public static TipoHost HostAttivo { get { return TipoHost.Applicazione; } }

		/// <summary>
		/// Canale remoto: tipo, porta e debug (CanaleRemoto.Tipo, CanaleRemoto.Porta, CanaleRemoto.Debug)
		/// </summary>
		public static CanaleRemoto CanaleRemoto
		{
			get
			{
				CanaleRemoto canale = new CanaleRemoto();
				string tipo = Leggi("CanaleRemoto.Tipo");
				canale.isNullo = string.IsNullOrEmpty(tipo);
				if (!canale.isNullo)
				{
					canale.tipo = (TipoCanale)Enum.Parse(typeof(TipoCanale), tipo, true);
					canale.porta = Convert.ToInt32(Leggi("CanaleRemoto.Porta"));
					canale.debug = Leggi("CanaleRemoto.Debug") == "true";
				}
				return canale;
			}
		}

		/// <summary>
		/// Opzioni libere dell'applicazione: "chiave=valore;chiave=valore"
		/// </summary>
		public static IDictionary OpzioniApplicazione
		{
			get
			{
				Hashtable opzioni = new Hashtable();
				string valore = Leggi("OpzioniApplicazione");
				if (!string.IsNullOrEmpty(valore))
					foreach (string coppia in valore.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					{
						string[] parti = coppia.Split(new char[] { '=' }, 2);
						opzioni[parti[0].Trim()] = parti.Length > 1 ? parti[1].Trim() : string.Empty;
					}
				return opzioni;
			}
		}
	}

	/// <summary>
	/// Lettore del file di configurazione
	/// </summary>
	public static class LettoreFileConfigurazione
	{
		/// <summary>
		/// Modalità standalone: il file di configurazione non viene letto
		/// </summary>
		public static bool DisabilitaFileConfigurazione = false;
	}

	/// <summary>
	/// Diagnostica dell'applicazione
	/// </summary>
	public static class Diagnostica
	{
		public static TraceSwitch traceSwitch = new TraceSwitch("frwsys", "Livello di trace del framework", "Info");
	}

	/// <summary>
	/// Informazioni sull'utente collegato
	/// </summary>
	[Serializable]
	public class InfoUtente
	{
		public string NomeUtente;
		public string IdRichiedente;

		public InfoUtente(string nomeUtente, string idRichiedente)
		{
			NomeUtente = nomeUtente;
			IdRichiedente = idRichiedente;
		}
	}
}
