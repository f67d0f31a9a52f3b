// Sostituto della libreria frwsys del produttore (non disponibile): servizi del data center "Live",
// un servizio esterno. Arrivano con l'issue "Client auto-update service (GestoreVersioni)" (issue 5).
using System;
using System.Net;

namespace frwsys.Predesk
{
	/// <summary>
	/// Parametri del data center
	/// </summary>
	public class DTODataCenter
	{
		public string RepoServer;
		public string RepoUser;
		public string RepoPwd;
	}

	/// <summary>
	/// Sessione Live
	/// </summary>
	public static class SessioneLive
	{
		public static DTODataCenter GetParDataCenter()
		{
			throw new NotImplementedException("issue 5");
		}
	}

	/// <summary>
	/// Connessione alla cartella condivisa del repository
	/// </summary>
	public class NetworkConnection : IDisposable
	{
		public NetworkConnection(string cartella, NetworkCredential credenziali)
		{
			throw new NotImplementedException("issue 5");
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Interrogazione DNS
	/// </summary>
	public static class nDnsQuery
	{
		public static string GetSRVRecords(string nome)
		{
			throw new NotImplementedException("issue 5");
		}
	}

	/// <summary>
	/// Configurazione Live
	/// </summary>
	public static class ConfigurazioneLive
	{
		public static void GetVersioneClientLive(ref string appRepoVersion, ref string currentAppVersion, ref string startVersion, ref string currentStartVersion, ref string liveVersion)
		{
			throw new NotImplementedException("issue 5");
		}
	}
}
