/*
 * Runs one GUI client session against a server in another process, once per channel type. The
 * server's channel setting and the client's URL scheme are paired in the InlineData. The session
 * connects, reads the welcome message and the server log, logs in, forwards requests, and closes
 * the connection. It runs in a new domain, because the client channel can be configured only once
 * per domain.
 */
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
	public class BrokerFacadeTest
	{
		[Theory]
		[InlineData("Genuine", "gtcp")]
		[InlineData("Tcp", "tcp")]
		public void ClientSiConnetteInoltraRichiesteEChiude(string tipoCanale, string protocollo)
		{
			// The server folder is passed so the session can read the log file that the server
			// writes there.
			using (ServerDiProva server = new ServerDiProva(string.Format(@"<add key=""CanaleRemoto.Tipo"" value=""{0}"" />", tipoCanale)))
				AltroDominio.Esegui(GetType(), "Sessione", protocollo, server.Porta, server.Cartella);
		}

		public static void Sessione(string protocollo, int porta, string cartella)
		{
			// The URL is built from the scheme, the loopback host and the server port, and points
			// at the BrokerFacade object.
			UtilityComFacGui.ConfiguraCanaleClient(string.Format("{0}://127.0.0.1:{1}/BrokerFacade", protocollo, porta), false);
			BrokerFacade broker = new BrokerFacade();

			Assert.Equal("RISPOSTA MESSAGGIO BENVENUTO PASSEPARTOUT FRW", broker.GetMessaggioBenvenuto("ciao"));
			Assert.Contains("Creato oggetto remoto BrokerFacade primario", File.ReadAllText(Path.Combine(cartella, "Server.log")));
			// con il canale Tcp il GestoreVersioni risponde sulla porta successiva allo stesso canale client
			if (protocollo == "tcp")
				Assert.Equal("RISPOSTA MESSAGGIO BENVENUTO ORBITA FRW", ((IGestoreVersioni)Activator.GetObject(typeof(IGestoreVersioni),
					string.Format("tcp://127.0.0.1:{0}/GestoreVersioni", porta + 1))).GetMessaggioBenvenuto("ciao"));

			RSAParameters chiave = (RSAParameters)broker.GetChiavePubblica();
			ulong idRifiutato;
			DatiLogin senzaUtente = new DatiLogin(UtilityStarter.CriptaMessaggio(chiave, "1%&6ym!-" + "segreta"));
			// A missing user does not throw: the error comes back as an ErroreClientServer, and
			// the client id stays 0.
			ErroreClientServer rifiuto = Assert.IsType<ErroreClientServer>(broker.NuovaConnessione(null, senzaUtente, new InfoClient(), out idRifiutato));
			Assert.Equal(TipoErrore.UtentePasswordErrati, rifiuto.TipoErrore);
			Assert.Equal(0UL, idRifiutato);

			DatiLogin login = new DatiLogin(UtilityStarter.CriptaMessaggio(chiave, "mario" + "1%&6ym!-" + "segreta"));
			ulong idClient;
			// A successful login returns a Risposta carrying the user name and a nonzero client
			// id, and it counts as one connected client.
			IRisposta connessione = broker.NuovaConnessione(null, login, new InfoClient(), out idClient);
			Assert.IsType<Risposta>(connessione);
			Assert.Equal("mario", ((Risposta)connessione).ComClient.TMPNominativoUtente);
			Assert.True(idClient > 0);
			Assert.Equal(1, broker.ClientConnessi);

			IRisposta risposta = broker.InoltraRichiesta(new Richiesta(7, idClient, 1));
			Assert.IsType<Risposta>(risposta);
			// The reply carries back the id of its request (7).
			Assert.Equal(7, risposta.IdRichiesta);

			// An id that was never assigned is answered with ClientNonConnesso.
			ErroreClientServer errore = Assert.IsType<ErroreClientServer>(broker.InoltraRichiesta(new Richiesta(8, idClient + 100, 1)));
			Assert.Equal(TipoErrore.ClientNonConnesso, errore.TipoErrore);

			// After closing, the count drops back to 0 and the old id is refused like an unknown
			// one.
			broker.ChiusuraConnessione(idClient);
			Assert.Equal(0, broker.ClientConnessi);
			Assert.IsType<ErroreClientServer>(broker.InoltraRichiesta(new Richiesta(9, idClient, 1)));
		}
	}
}
