using System;
using System.IO;
using System.Security.Cryptography;
using ComFacadeGUI.FacadeComune.Protocollo;
using ComFacadeGUI.Starter;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Sessione GUI di un client contro il server avviato in un altro processo
	/// </summary>
	public class BrokerFacadeTest : IDisposable
	{
		private readonly ServerDiProva mServer = new ServerDiProva();

		public void Dispose()
		{
			mServer.Dispose();
		}

		[Fact]
		public void ClientSiConnetteInoltraRichiesteEChiude()
		{
			UtilityComFacGui.ConfiguraCanaleClient(string.Format("gtcp://127.0.0.1:{0}/BrokerFacade", mServer.Porta), false);
			BrokerFacade broker = new BrokerFacade();

			Assert.Equal("RISPOSTA MESSAGGIO BENVENUTO PASSEPARTOUT FRW", broker.GetMessaggioBenvenuto("ciao"));
			Assert.Contains("Creato oggetto remoto BrokerFacade primario", File.ReadAllText(Path.Combine(mServer.Cartella, "Server.log")));

			RSAParameters chiave = (RSAParameters)broker.GetChiavePubblica();
			ulong idRifiutato;
			DatiLogin senzaUtente = new DatiLogin(UtilityStarter.CriptaMessaggio(chiave, "1%&6ym!-" + "segreta"));
			ErroreClientServer rifiuto = Assert.IsType<ErroreClientServer>(broker.NuovaConnessione(null, senzaUtente, new InfoClient(), out idRifiutato));
			Assert.Equal(TipoErrore.UtentePasswordErrati, rifiuto.TipoErrore);
			Assert.Equal(0UL, idRifiutato);

			DatiLogin login = new DatiLogin(UtilityStarter.CriptaMessaggio(chiave, "mario" + "1%&6ym!-" + "segreta"));
			ulong idClient;
			IRisposta connessione = broker.NuovaConnessione(null, login, new InfoClient(), out idClient);
			Assert.IsType<Risposta>(connessione);
			Assert.Equal("mario", ((Risposta)connessione).ComClient.TMPNominativoUtente);
			Assert.True(idClient > 0);
			Assert.Equal(1, broker.ClientConnessi);

			IRisposta risposta = broker.InoltraRichiesta(new Richiesta(7, idClient, 1));
			Assert.IsType<Risposta>(risposta);
			Assert.Equal(7, risposta.IdRichiesta);

			ErroreClientServer errore = Assert.IsType<ErroreClientServer>(broker.InoltraRichiesta(new Richiesta(8, idClient + 100, 1)));
			Assert.Equal(TipoErrore.ClientNonConnesso, errore.TipoErrore);

			broker.ChiusuraConnessione(idClient);
			Assert.Equal(0, broker.ClientConnessi);
			Assert.IsType<ErroreClientServer>(broker.InoltraRichiesta(new Richiesta(9, idClient, 1)));
		}
	}
}
