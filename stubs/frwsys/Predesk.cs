// Sostituto della libreria frwsys del produttore (non disponibile): servizi del data center "Live",
// un servizio esterno. Le risposte sono lette dalle impostazioni del server (chiavi "Live.*"), così che
// il ramo Live del codice del progetto possa girare.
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
	/// Sessione Live: parametri del data center dalle impostazioni Live.RepoServer, Live.RepoUser, Live.RepoPwd
	/// </summary>
	public static class SessioneLive
	{
		public static DTODataCenter GetParDataCenter()
		{
			DTODataCenter dataCenter = new DTODataCenter();
			dataCenter.RepoServer = ImpostazioniApplicazione.LeggiPercorso("Live.RepoServer");
			// Il repository è una cartella: il codice vi accoda direttamente "Start"
			if (!string.IsNullOrEmpty(dataCenter.RepoServer) && !dataCenter.RepoServer.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				dataCenter.RepoServer += System.IO.Path.DirectorySeparatorChar;
			dataCenter.RepoUser = ImpostazioniApplicazione.Leggi("Live.RepoUser");
			dataCenter.RepoPwd = ImpostazioniApplicazione.Leggi("Live.RepoPwd");
			return dataCenter;
		}
	}

	/// <summary>
	/// Connessione alla cartella condivisa del repository: la cartella è già raggiungibile (montata
	/// prima dell'avvio), quindi la connessione non ha nulla da fare
	/// </summary>
	public class NetworkConnection : IDisposable
	{
		public NetworkConnection(string cartella, NetworkCredential credenziali)
		{
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Interrogazione DNS dei record SRV: la risposta è l'impostazione Live.RecordSRV
	/// </summary>
	public static class nDnsQuery
	{
		public static string GetSRVRecords(string nome)
		{
			return ImpostazioniApplicazione.Leggi("Live.RecordSRV");
		}
	}

	/// <summary>
	/// Configurazione Live: versioni dalle impostazioni Live.VersioneRepository, Live.VersioneApplicazione,
	/// Live.VersioneStart, Live.VersioneStartCorrente, Live.Versione
	/// </summary>
	public static class ConfigurazioneLive
	{
		public static void GetVersioneClientLive(ref string appRepoVersion, ref string currentAppVersion, ref string startVersion, ref string currentStartVersion, ref string liveVersion)
		{
			appRepoVersion = ImpostazioniApplicazione.Leggi("Live.VersioneRepository");
			currentAppVersion = ImpostazioniApplicazione.Leggi("Live.VersioneApplicazione");
			startVersion = ImpostazioniApplicazione.Leggi("Live.VersioneStart");
			currentStartVersion = ImpostazioniApplicazione.Leggi("Live.VersioneStartCorrente");
			liveVersion = ImpostazioniApplicazione.Leggi("Live.Versione");
		}
	}
}
