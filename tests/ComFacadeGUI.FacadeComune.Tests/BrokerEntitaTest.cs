/*
 * Checks the entity broker against a server started in another process: articles written through
 * BrokerEntita are read back by filters, as tabular lists and through counters, and a login is
 * done through BrokerFacade. Each xUnit test gets a fresh instance, so each test starts its own
 * server and stops it in Dispose. Every Fact only passes the server port to a public static method
 * that AltroDominio.Esegui runs by reflection in a new application domain. Each such method first
 * builds a BrokerEntita through Connetti and only then creates any BrokerFacade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using BrokerEntitaRemote;
using ComFacadeGUI.FacadeComune.Protocollo;
using ComFacadeGUI.Starter;
using EntitaBusiness;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Entità, liste e progressivi di un programma esterno contro il server avviato in un altro processo
	/// </summary>
	public class BrokerEntitaTest : IDisposable
	{
		/// <summary>
		/// The setting describes Articolo to the server as field=type pairs, with Stato typed as an
		/// enumeration of StatoArticolo; the names must match the properties of the Articolo class.
		/// </summary>
		private readonly ServerDiProva mServer = new ServerDiProva(
			@"<add key=""MetaEntita.Articolo"" value=""Codice=Stringa;Prezzo=Decimale;DataCreazione=Data;Quantita=Intero;Stato=Enumerazione:StatoArticolo;Fornitore_Nome=Stringa"" />");

		public void Dispose()
		{
			mServer.Dispose();
		}

		/// <summary>
		/// Connection data is user, password, a TCP channel, the loopback host and the test port.
		/// The assembly that defines Articolo and ListaArticolo is passed so that reads come back
		/// as those types.
		/// </summary>
		private static BrokerEntita Connetti(int porta)
		{
			return new BrokerEntita(new DatiConnessione("mario", "segreta", frwsys.TipoCanale.Tcp, "127.0.0.1", porta), typeof(Articolo).Assembly);
		}

		/// <summary>
		/// The login text is the user name, a fixed separator and the password, encrypted with the
		/// RSA public key the broker returns. An empty user gives a text that the server rejects.
		/// </summary>
		private static DatiLogin Login(BrokerFacade broker, string utente)
		{
			return new DatiLogin(UtilityStarter.CriptaMessaggio((RSAParameters)broker.GetChiavePubblica(), utente + "1%&6ym!-" + "segreta"));
		}

		/// <summary>
		/// Data shared by the filter tests: A1 costs 1.5 and is dated 5 March 2024, A2 costs 20 and
		/// is dated 1 April, B3 costs 7.25 and is dated 6 March. Only A1 has a quantity, a state
		/// and a supplier. Both the single-entity and the list overloads of Scrivi are exercised.
		/// </summary>
		private static void ScriviArticoli(BrokerEntita broker)
		{
			broker.Scrivi(new Articolo { Codice = "A1", Prezzo = 1.5m, DataCreazione = new DateTime(2024, 3, 5, 10, 30, 0), Quantita = 3, Stato = StatoArticolo.Sospeso, Fornitore_Nome = "Rossi" });
			ListaArticolo lista = new ListaArticolo();
			lista.Add(new Articolo { Codice = "A2", Prezzo = 20m, DataCreazione = new DateTime(2024, 4, 1) });
			lista.Add(new Articolo { Codice = "B3", Prezzo = 7.25m, DataCreazione = new DateTime(2024, 3, 6) });
			broker.Scrivi(lista);
		}

		[Fact]
		public void ScriveELeggeEntitaEListePerFiltri()
		{
			AltroDominio.Esegui(GetType(), "ScriveELegge", mServer.Porta);
		}

		public static void ScriveELegge(int porta)
		{
			BrokerEntita broker = Connetti(porta);
			ScriviArticoli(broker);

			IEntita entita;
			ILista lista;
			// One match comes back as the entity with a null list.
			broker.Leggi("Articolo", new ISelezione[] { new Selezione("Codice", Operatore.uguale, "A1") }, out entita, out lista);
			Articolo articolo = Assert.IsType<Articolo>(entita);
			Assert.Null(lista);
			Assert.Equal(1.5m, articolo.Prezzo);
			Assert.Equal(new DateTime(2024, 3, 5, 10, 30, 0), articolo.DataCreazione);
			Assert.Equal(3, articolo.Quantita);
			Assert.Equal(StatoArticolo.Sospeso, articolo.Stato);
			Assert.Equal("Rossi", articolo.Fornitore_Nome);

			// The IN over all three codes combined with a price between 5 and 25 drops A1 (1.5)
			// and keeps A2 (20) and B3 (7.25). With more than one match the entity is null and the
			// list holds them in this order.
			broker.Leggi("Articolo", new ISelezione[] { new Selezione("Codice", Operatore.IN, new ArrayList { "A1", "A2", "B3" }), new SelezioneBetween("Prezzo", 5m, 25m) }, out entita, out lista);
			Assert.Null(entita);
			Assert.Equal(new[] { "A2", "B3" }, Assert.IsType<ListaArticolo>(lista).Cast<Articolo>().Select(a => a.Codice));

			// Granularità della data: stesso giorno
			broker.Leggi("Articolo", new ISelezione[] { new SelezioneData("DataCreazione", OperatoreData.giorno, new DateTime(2024, 3, 5)) }, out entita, out lista);
			// B3, dated 6 March, falls outside the day even though it is the next day.
			Assert.Equal("A1", Assert.IsType<Articolo>(entita).Codice);

			// With no match, both outputs are null rather than an empty list.
			broker.Leggi("Articolo", new ISelezione[] { new Selezione("Codice", Operatore.like, "Z%") }, out entita, out lista);
			Assert.Null(entita);
			Assert.Null(lista);

			// Codice carries MetaChiaveLogica, so writing without it fails, and the message names
			// the missing key.
			Exception senzaChiave = Assert.ThrowsAny<Exception>(() => broker.Scrivi(new Articolo { Prezzo = 1m }));
			Assert.Contains("Codice", senzaChiave.Message);
		}

		[Fact]
		public void LeggiListaRestituisceColonneEFiltri()
		{
			AltroDominio.Esegui(GetType(), "LeggiLista", mServer.Porta);
		}

		public static void LeggiLista(int porta)
		{
			BrokerEntita broker = Connetti(porta);
			ScriviArticoli(broker);

			RichiestaLista richiesta = new RichiestaLista();
			richiesta.AddColonneChiave("Articolo");
			richiesta.AddColonna("Codice");
			richiesta.AddColonna("Prezzo");
			// The price filter (greater than 5) keeps A2 and B3. The March 2024 month filter then
			// drops A2, dated April, leaving only B3.
			richiesta.SetFiltroColonna("Prezzo", frwsys.OperatoriRelazionali.maggiore, 5m);
			richiesta.SetFiltroColonnaDateTime("DataCreazione", frwsys.FiltroDateTime.mese, new DateTime(2024, 3, 1));
			DataTable tabella = broker.LeggiLista(richiesta);
			Assert.Equal("Articolo", tabella.TableName);
			// Only the two columns added explicitly come back.
			Assert.Equal(2, tabella.Columns.Count);
			Assert.Equal("B3", tabella.Rows.Cast<DataRow>().Single()["Codice"]);
			Assert.Equal(7.25m, tabella.Rows[0]["Prezzo"]);

			// filtro su una batteria: vale sulla colonna che nomina
			richiesta = new RichiestaLista();
			richiesta.AddColonneChiave("Articolo");
			richiesta.AddColonna("Codice");
			richiesta.SetFiltroColonna("Codice", frwsys.OperatoriRelazionali.uguale, "A1", "Articolo");
			Assert.Equal("A1", broker.LeggiLista(richiesta).Rows.Cast<DataRow>().Single()["Codice"]);
		}

		[Fact]
		public void ProgressiviSiIncrementanoDecrementanoESiLeggono()
		{
			AltroDominio.Esegui(GetType(), "Progressivi", mServer.Porta);
		}

		public static void Progressivi(int porta)
		{
			BrokerEntita brokerEntita = Connetti(porta);
			BrokerFacade broker = new BrokerFacade();
			DatiLogin login = Login(broker, "mario");
			// The counter key is the Articolo with Codice A1.
			KProgressivo[] chiavi = { new KProgressivo("Articolo", new Dictionary<string, object> { { "Codice", "A1" } }, true) };
			IDProgressivo carico = new IDProgressivo(chiavi, "Carico", typeof(int));

			// Trace for counter Carico under N1: start 0, +10 gives 10, +5m gives 15 (a decimal
			// amount is accepted on an int counter), -3 gives 12.
			Assert.Equal(0, broker.ServiceGetValoreProgressivo(login, "N1", carico));
			Assert.Equal(10, broker.ServiceIncrementaValoreProgressivo(login, "N1", carico, 10));
			Assert.Equal(15, broker.ServiceIncrementaValoreProgressivo(login, "N1", carico, 5m));
			Assert.Equal(12, broker.ServiceDecrementaValoreProgressivo(login, "N1", carico, 3));
			// The same counter under N2 is still 0, so N1 and N2 hold separate values.
			Assert.Equal(0, broker.ServiceGetValoreProgressivo(login, "N2", carico));
			broker.ServiceIncrementaValoreProgressivo(login, "N2", new IDProgressivo(chiavi, "Scarico", typeof(decimal)), 2.5m);

			// With an empty second argument, A1 reports Carico 12 from N1 and Scarico 2.5 from N2
			// together. B3, which was never counted, is present with 0 rather than missing.
			Dictionary<string, ValoreProgressivi> progressivi = brokerEntita.GetProgressivi(new List<string> { "A1", "B3" }, string.Empty, DateTime.Today);
			Assert.Equal(12m, progressivi["A1"].Carico);
			Assert.Equal(2.5m, progressivi["A1"].Scarico);
			Assert.Equal(0m, progressivi["B3"].Carico);
		}

		[Fact]
		public void ServiceLoginRestituisceLUtente()
		{
			AltroDominio.Esegui(GetType(), "ServiceLogin", mServer.Porta);
		}

		public static void ServiceLogin(int porta)
		{
			// The returned broker is discarded; it is built only so that it runs before the
			// BrokerFacade below, as in Progressivi.
			Connetti(porta);
			BrokerFacade broker = new BrokerFacade();
			// The second argument comes back as the requester id of the user info.
			frwsys.InfoUtente utente = broker.ServiceLogin(Login(broker, "mario"), "negozio1");
			Assert.Equal("mario", utente.NomeUtente);
			Assert.Equal("negozio1", utente.IdRichiedente);
			// Unlike NuovaConnessione, a login without a user name fails here with an exception.
			Assert.ThrowsAny<Exception>(() => broker.ServiceLogin(Login(broker, string.Empty), "negozio1"));
		}
	}
}
