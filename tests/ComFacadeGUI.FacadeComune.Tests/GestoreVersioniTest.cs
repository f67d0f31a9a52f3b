/*
 * Tests that start a ServerDiProva, fill a client folder under its directory and call the version
 * manager through a .NET Remoting TCP proxy. AvviaServer builds the files, Connetti registers the
 * client channel once per process and returns the proxy, and LeggiZip unpacks downloaded archives
 * for comparison. The first test checks version tables, zip downloads and the errors for bad
 * paths, missing users and missing files. The second passes live settings and checks that folders
 * and parameters follow them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using ComFacadeGUI.Starter;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.CSharp;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Aggiornamento automatico dei client contro il server avviato in un altro processo
	/// </summary>
	public class GestoreVersioniTest
	{
		/// <summary>
		/// Lock and flag shared by all tests, so the TCP client channel is registered only once per
		/// process; registering it a second time would fail.
		/// </summary>
		private static readonly object mBlocco = new object();
		private static bool mIsCanaleRegistrato;

		/// <summary>
		/// Avvia il server e prepara la cartella dei client: un assembly con versione, un file di testo,
		/// una sottocartella e la cartella Start
		/// </summary>
		private static ServerDiProva AvviaServer(string cartella, string impostazioni)
		{
			ServerDiProva server = new ServerDiProva(impostazioni);
			string client = Path.Combine(server.Cartella, cartella);
			Directory.CreateDirectory(Path.Combine(client, "Lingue"));
			Directory.CreateDirectory(Path.Combine(client, "Start"));
			CompilerParameters parametri = new CompilerParameters();
			parametri.OutputAssembly = Path.Combine(client, "Modulo.dll");
			CompilerResults risultato = new CSharpCodeProvider().CompileAssemblyFromSource(parametri,
				"[assembly: System.Reflection.AssemblyFileVersion(\"1.2.3.4\")] public class Modulo { }");
			Assert.False(risultato.Errors.HasErrors);
			File.WriteAllText(Path.Combine(client, "Leggimi.txt"), "testo");
			File.WriteAllText(Path.Combine(client, "Lingue", "en.txt"), "english");
			File.WriteAllText(Path.Combine(client, "Start", "Start.txt"), "avvio");
			return server;
		}

		private static IGestoreVersioni Connetti(ServerDiProva server)
		{
			lock (mBlocco)
			{
				if (!mIsCanaleRegistrato)
					ChannelServices.RegisterChannel(new TcpClientChannel("versioni", null), false);
				mIsCanaleRegistrato = true;
			}
			// Builds a proxy only; the server is first contacted when a method is called on it.
			// The endpoint uses the port after server.Porta.
			return (IGestoreVersioni)Activator.GetObject(typeof(IGestoreVersioni), string.Format("tcp://127.0.0.1:{0}/GestoreVersioni", server.Porta + 1));
		}

		/// <summary>
		/// Maps each entry name to its text; a repeated entry name would make Hashtable.Add throw.
		/// </summary>
		private static Hashtable LeggiZip(byte[] zip)
		{
			Hashtable contenuto = new Hashtable();
			using (ZipFile file = new ZipFile(new MemoryStream(zip)))
				foreach (ZipEntry voce in file)
					using (StreamReader lettore = new StreamReader(file.GetInputStream(voce)))
						contenuto.Add(voce.Name, lettore.ReadToEnd());
			return contenuto;
		}

		[Fact]
		public void ClientLeggeVersioniEScaricaIFile()
		{
			using (ServerDiProva server = AvviaServer("Client", string.Empty))
			{
				IGestoreVersioni gestore = Connetti(server);
				Assert.Equal("RISPOSTA MESSAGGIO BENVENUTO ORBITA FRW", gestore.GetMessaggioBenvenuto("ciao"));
				// Login is user name, fixed separator and password joined, then encrypted with the
				// server's public key.
				byte[] login = UtilityStarter.CriptaMessaggio(gestore.GetChiavePubblica(), "mario" + "1%&6ym!-" + "segreta");

				Hashtable versioni = gestore.GetVersioniClient(new Version(1, 0));
				Assert.Equal(new Version(1, 2, 3, 4), versioni["Modulo.dll"]);
				// Non-assembly files are listed with a null version.
				Assert.True(versioni.ContainsKey("Leggimi.txt") && versioni["Leggimi.txt"] == null);
				Assert.True(versioni.ContainsKey(@"Lingue\en.txt"));
				Assert.True(gestore.GetVersioniClientStart(new Version(1, 0)).ContainsKey("Start.txt"));

				Hashtable zip = LeggiZip(gestore.GetAssemblyClient(login, new ArrayList { "Leggimi.txt", @"Lingue\en.txt" }));
				Assert.Equal("testo", zip["Leggimi.txt"]);
				Assert.Equal("english", zip["Lingue/en.txt"]);

				Hashtable zipStart = LeggiZip(gestore.GetAssemblyClientStart(login));
				// Single throws unless the Start archive holds exactly one entry.
				Assert.Equal("avvio", zipStart.Values.Cast<string>().Single());

				// A relative path leaving the client folder is rejected.
				Exception fuori = Assert.ThrowsAny<Exception>(() => gestore.GetAssemblyClient(login, new ArrayList { @"..\Server.log" }));
				Assert.Contains("il client ha richiesto un file non valido", fuori.Message);
				// Same message without the user part, so the server finds no user.
				byte[] senzaUtente = UtilityStarter.CriptaMessaggio(gestore.GetChiavePubblica(), "1%&6ym!-" + "segreta");
				Assert.Contains("Utente non indicato", Assert.ThrowsAny<Exception>(() => gestore.GetAssemblyClient(senzaUtente, new ArrayList { "Leggimi.txt" })).Message);
				Assert.Contains("Utente non indicato", Assert.ThrowsAny<Exception>(() => gestore.GetAssemblyClientStart(senzaUtente)).Message);
				Exception assente = Assert.ThrowsAny<Exception>(() => gestore.GetAssemblyClient(login, new ArrayList { "Manca.dll" }));
				Assert.Contains("il client ha richiesto un file non presente", assente.Message);
			}
		}

		[Fact]
		public void InModalitaLiveLeCartelleEIParametriVengonoDalDataCenter()
		{
			// The client folder is named Repo, the same value as Live.RepoServer.
			string live = @"<add key=""IsLive"" value=""true"" />
    <add key=""Live.RepoServer"" value=""Repo"" />
    <add key=""Live.RepoUser"" value=""utente"" />
    <add key=""Live.RecordSRV"" value=""http://repo.prova"" />
    <add key=""Live.VersioneRepository"" value=""R1"" />
    <add key=""Live.VersioneApplicazione"" value=""2.0"" />
    <add key=""Live.VersioneStart"" value=""S1"" />
    <add key=""Live.VersioneStartCorrente"" value=""1.5"" />";
			using (ServerDiProva server = AvviaServer("Repo", live))
			{
				IGestoreVersioni gestore = Connetti(server);
				Assert.Equal(new Version(1, 2, 3, 4), gestore.GetVersioniClient(new Version(1, 0))["Modulo.dll"]);
				Assert.True(gestore.GetVersioniClientStart(new Version(1, 0)).ContainsKey("Start.txt"));

				Hashtable parametri = gestore.GetParametriClientLive();
				Assert.Equal("OK", parametri["Esito"]);
				// Built as RecordSRV + "/R1/2.0/S1/" from VersioneRepository, VersioneApplicazione
				// and VersioneStart.
				Assert.Equal("http://repo.prova/R1/2.0/S1/", parametri["http"]);
				// Start.exe carries VersioneStartCorrente.
				Assert.Equal("1.5", parametri["Start.exe"]);
			}
		}
	}
}
