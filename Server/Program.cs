using System;
using System.Threading;
using ComFacadeGUI.FacadeComune;
using ComFacadeGUI.FacadeComune.Protocollo;

namespace ComFacadeGUI.Server
{
	/// <summary>
	/// Avvio del server: pubblica il BrokerFacade e il GestoreVersioni sul canale remoto configurato
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Istanza di verifica: file di log e broker interno
			BrokerFacade prova = new BrokerFacade(true);
			if (prova.Errore != string.Empty)
			{
				Console.Error.WriteLine(prova.Errore);
				return 1;
			}

			UtilityComFacGui.ConfiguraCanaleServer();
			Console.WriteLine("Server in ascolto sulla porta {0}", frwsys.ImpostazioniApplicazione.CanaleRemoto.porta);

			new ManualResetEvent(false).WaitOne();
			return 0;
		}
	}
}
