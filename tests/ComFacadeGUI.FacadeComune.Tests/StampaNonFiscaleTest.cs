/*
 * Drives PrinterManager.Stampa end to end against real outside endpoints: a CUPS queue named PDF
 * whose output is read back with PdfPig, a temporary folder plus a local fake SMTP server, a raw
 * CUPS queue aimed at a local TCP listener, and the file a customer display writes. Each test
 * builds a ValoreStampa, either from Tabulato or from text lines, and sets its
 * ImpostazioniStampante. It then prints through a fresh manager from Stampe. Most tests then wait
 * for the output with Server.Attendi or StampatiSuPdf, both of which stop after a bounded time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using frwStampe;
using frwsys;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;
using Tipo = ComFacadeGUI.FacadeComune.ImpostazioniStampante.TipoStampante;
using TipoFiscale = ComFacadeGUI.FacadeComune.ImpostazioniStampante.TipoStampanteFiscale;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Stampe non fiscali di PrinterManager: report sulla coda CUPS PDF (cups-pdf), PDF ed e-mail, testo e ESC/POS
	/// su una coda grezza verso un server TCP del test, display cliente
	/// </summary>
	public class StampaNonFiscaleTest
	{
		/// <summary>
		/// Single-byte code page shared by the fake printer and the SMTP server, so each received
		/// byte becomes one char and expected strings with escape codes compare directly.
		/// </summary>
		private static readonly Encoding Byte = Encoding.GetEncoding(28591);

		/// <summary>
		/// A new manager for every print, rooted at the test binaries folder. The comodato flag is
		/// what the tests see as the COMODATO mark on reports and as the extra line on text
		/// receipts.
		/// </summary>
		private static PrinterManager Stampe(bool comodato, Lingua lingua = Lingua.it)
		{
			return new PrinterManager(AppDomain.CurrentDomain.BaseDirectory, comodato, lingua);
		}

		/// <summary>
		/// Tabulato di 7 colonne (quindi in orizzontale) per reparto, con il subtotale dell'importo, l'ultima colonna
		/// </summary>
		private static ValoreStampa Tabulato(ImpostazioniStampante impostazioni)
		{
			DataTable tabella = new DataTable("Vendite");
			foreach (string colonna in new[] { "Reparto", "Articolo", "Descrizione", "Fornitore", "Marca", "Quantita", "Importo" })
				tabella.Columns.Add(colonna, colonna == "Importo" ? typeof(decimal) : typeof(string));
			// Both rows share the Cartoleria department, so the Reparto subtotal is a single
			// group: 3.5 + 0.8 = 4.3, which the report test looks for.
			tabella.Rows.Add("Cartoleria", "Penna", "Penna a sfera blu", "Rossi Srl", "Bic", "2", 3.5m);
			tabella.Rows.Add("Cartoleria", "Gomma", "Gomma bianca", "Verdi Spa", "Staedtler", "1", 0.8m);
			ValoreStampa vs = new ValoreStampa(tabella, null, new FrwSubTotali(new ArrayList { "Reparto" },
				new[] { new FrwSubTotale("Totale", "Importo", FAggregazioneSubTot.Somma, new ArrayList { "Reparto" }) }, true), "Vendite");
			vs.CreaLayoutDefault(Lingua.it);
			vs.ImpostazioniStampante = impostazioni;
			return vs;
		}

		/// <summary>
		/// Server TCP su 127.0.0.1, porta scelta dal sistema: serve una connessione alla volta e ne conserva il risultato
		/// </summary>
		private sealed class Server : IDisposable
		{
			/// <summary>
			/// Port 0 lets the OS pick a free port; Porta reads it back after Start.
			/// </summary>
			private readonly TcpListener mAscolto = new TcpListener(IPAddress.Loopback, 0);
			private readonly List<string> mRicevuti = new List<string>();

			public Server(Func<NetworkStream, string> servi)
			{
				mAscolto.Start();
				// Accept loop on a background thread: connections are served one after another,
				// and each result is appended under lock. Dispose calls Stop, which makes
				// AcceptTcpClient throw, and the empty catch turns that into the thread's exit.
				new Thread(() =>
				{
					try
					{
						while (true)
							using (TcpClient cliente = mAscolto.AcceptTcpClient())
							{
								// A 10 s read timeout keeps a handler such as Smtp from blocking
								// forever. Any exception from a handler leaves the while loop, so
								// the server stops accepting after it.
								cliente.ReceiveTimeout = 10000;
								string ricevuto = servi(cliente.GetStream());
								lock (mRicevuti)
									mRicevuti.Add(ricevuto);
							}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
			}

			public int Porta { get { return ((IPEndPoint)mAscolto.LocalEndpoint).Port; } }

			/// <summary>
			/// I risultati, appena sono almeno quanti (al massimo 30 s)
			/// </summary>
			public string[] Attendi(int quanti)
			{
				// Polls every 100 ms up to 300 times, about 30 s. It returns whatever has arrived
				// even if that is fewer than quanti, so callers must assert on the count
				// themselves.
				for (int i = 0; i < 300 && Ricevuti.Length < quanti; i++)
					Thread.Sleep(100);
				return Ricevuti;
			}

			/// <summary>
			/// Snapshot copy taken under the same lock the accept thread uses.
			/// </summary>
			public string[] Ricevuti { get { lock (mRicevuti) return mRicevuti.ToArray(); } }

			public void Dispose() { mAscolto.Stop(); }
		}

		/// <summary>
		/// Stampante di rete: tutti i byte ricevuti, uno per carattere
		/// </summary>
		private static string Leggi(NetworkStream flusso)
		{
			// Reads until the client closes its side, so each connection, that is each job the
			// queue sends, yields one string.
			MemoryStream dati = new MemoryStream();
			flusso.CopyTo(dati);
			return Byte.GetString(dati.ToArray());
		}

		/// <summary>
		/// Server SMTP minimo: risponde sempre di sì e restituisce il messaggio (DATA)
		/// </summary>
		private static string Smtp(NetworkStream flusso)
		{
			// Replies 220 on connect and 354 on DATA, then collects lines up to the lone dot. It
			// answers 250 to every other command, and also once the DATA body ends.
			StreamReader lettore = new StreamReader(flusso, Byte);
			StreamWriter scrittore = new StreamWriter(flusso, Byte) { AutoFlush = true, NewLine = "\r\n" };
			StringBuilder messaggio = new StringBuilder();
			scrittore.WriteLine("220 prova");
			// Stops on QUIT, or when the client closes the stream and ReadLine returns null.
			for (string riga; (riga = lettore.ReadLine()) != null && !riga.StartsWith("QUIT");)
			{
				if (riga.StartsWith("DATA"))
				{
					scrittore.WriteLine("354 avanti");
					for (string dati; (dati = lettore.ReadLine()) != "."; )
						messaggio.AppendLine(dati);
				}
				scrittore.WriteLine("250 ok");
			}
			scrittore.WriteLine("221 ciao");
			return messaggio.ToString();
		}

		/// <summary>
		/// Runs the command directly and fails the test unless it exits with 0 within 30 s; the
		/// assertion message shows the command line.
		/// </summary>
		private static void Esegui(string comando, string argomenti)
		{
			using (Process processo = Process.Start(new ProcessStartInfo(comando, argomenti) { UseShellExecute = false }))
				Assert.True(processo.WaitForExit(30000) && processo.ExitCode == 0, comando + " " + argomenti);
		}

		/// <summary>
		/// Testi dei PDF che cups-pdf scrive (Out ${HOME}/PDF) per le stampe fatte da stampa (al massimo 60 s); poi li cancella
		/// </summary>
		private static string[] StampatiSuPdf(Action stampa, Func<Page, string> pagina = null)
		{
			// cups-pdf output folder under the user's home, matching its Out setting.
			string cartella = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			Func<string[]> pdf = () => Directory.Exists(cartella) ? Directory.GetFiles(cartella, "*.pdf") : new string[0];
			// Snapshot taken before printing, so only files created by this print are picked up.
			string[] prima = pdf();
			stampa();
			// Polls every 100 ms, up to 600 times (about 60 s).
			for (int i = 0; i < 600; i++, Thread.Sleep(100))
			{
				try
				{
					string[] nuovi = pdf().Except(prima).ToArray();
					if (nuovi.Length > 0)
					{
						// Opening throws while cups-pdf is still writing; the catch then retries
						// on the next tick. Each file's pages are joined into one string, using
						// pagina when it is given and the page text otherwise.
						string[] testi = nuovi.Select(f => { using (PdfDocument d = PdfDocument.Open(f)) return string.Concat(d.GetPages().Select(pagina ?? (p => p.Text))); }).ToArray();
						// Deleting after reading means the next call's before-snapshot does not
						// have to exclude these files.
						Array.ForEach(nuovi, File.Delete);
						return testi;
					}
				}
				catch (Exception) { }   // PDF non ancora finito
			}
			throw new TimeoutException("Nessun PDF da cups-pdf in " + cartella);
		}

		[Fact]
		public void ReportSullaCodaCupsConFiligranaComodatoSeChiesta()
		{
			// Every page's text is prefixed with its orientation from width against height.
			// StartsWith below therefore checks the first page, and Single requires exactly one
			// PDF.
			string con = StampatiSuPdf(() => Stampe(true).Stampa(Tabulato(new ImpostazioniStampante("PDF", Tipo.WindowsDriver))),
				p => (p.Width > p.Height ? "orizzontale " : "verticale ") + p.Text).Single();
			// pagina orizzontale del layout, con l'ultima colonna: importi e subtotale del reparto
			Assert.StartsWith("orizzontale", con);
			Assert.Contains("Penna", con);
			// Expected amounts use the current culture's N format; 4.3 is the Cartoleria subtotal.
			Assert.Contains(0.8m.ToString("N"), con);
			Assert.Contains(4.3m.ToString("N"), con);
			Assert.Contains("COMODATO", con);
			// Timeout 0: nessun timeout
			string senza = StampatiSuPdf(() => Stampe(false).Stampa(Tabulato(new ImpostazioniStampante("PDF", Tipo.WindowsDriver) { TimeoutStampaGrafica = 0 }))).Single();
			// The same report printed without comodato carries no COMODATO mark.
			Assert.Contains("Penna", senza);
			Assert.DoesNotContain("COMODATO", senza);
		}

		[Fact]
		public void PdfInFullPathOutputFiscaleEInvioEmailSeChiesto()
		{
			// Unique temporary folder, so a Vendite.pdf left by an earlier run cannot satisfy the
			// checks.
			string cartella = Path.Combine(Path.GetTempPath(), "StampaPdf" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(cartella);
			using (Server smtp = new Server(Smtp))
			{
				ImpostazioniStampante pdf = new ImpostazioniStampante("PDF", Tipo.WindowsDriver)
				{
					IsStampaPDF = true, FullPathOutputFiscale = cartella, EmailNomeFileAllegato = "Vendite", EmailMittente = "cassa@negozio.it",
					EmailDestinatario = "cliente@esempio.it", EmailServerSMTP = "127.0.0.1:" + smtp.Porta, EmailOggetto = "Documento", EmailBody = "In allegato",
					EmailUsaCredenzialiPredefinite = false, EmailCredenzialiUtente = "cassa", EmailCredenzialiPassword = "segreta"   // Mono: niente credenziali predefinite
				};
				// Expected path: the FullPathOutputFiscale folder plus EmailNomeFileAllegato with
				// .pdf.
				string file = Path.Combine(cartella, "Vendite.pdf");
				Stampe(false).Stampa(Tabulato(pdf));
				using (PdfDocument documento = PdfDocument.Open(file))
					Assert.Contains("Penna", documento.GetPage(1).Text);
				// With InviaEmail still off, no SMTP session has reached the fake server; this is
				// checked without waiting.
				Assert.Empty(smtp.Ricevuti);

				pdf.InviaEmail = true;
				Stampe(false).Stampa(Tabulato(pdf));
				// Waits up to about 30 s for a session and requires exactly one message.
				string messaggio = smtp.Attendi(1).Single();
				Assert.Contains("Subject: Documento", messaggio);
				Assert.Contains("name=Vendite.pdf", messaggio);
				// Once the MIME line breaks are removed, the Base64 of the saved file must appear
				// in the mail, which proves the attachment equals the file on disk.
				Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(file)), messaggio.Replace("\r\n", "").Replace("\n", ""));
			}
			Directory.Delete(cartella, true);
		}

		[Fact]
		public void TestoEComandiEscPosSullaCodaGrezza()
		{
			using (Server stampante = new Server(Leggi))
			{
				// Coda CUPS grezza verso il server del test
				Process.Start(new ProcessStartInfo("lpadmin", "-x Testuale") { UseShellExecute = false, RedirectStandardError = true }).WaitForExit(30000);
				// Recreates the raw queue on the listener's port; the removal just before it
				// ignores its result because the queue may not exist. The abort-job policy drops a
				// failed job instead of stopping the queue.
				Esegui("lpadmin", "-p Testuale -E -v socket://127.0.0.1:" + stampante.Porta + " -o printer-error-policy=abort-job");
				try
				{
					// Testuale: un lavoro per copia, riga del comodato a metà, € con il comando ESC/POS
					Stampe(true).Stampa(new ValoreStampa(new[] { "Totale 5 €", "Grazie" })
					{
						ImpostazioniStampante = new ImpostazioniStampante("Testuale", Tipo.Testuale) { NumeroCopie = 2, IsSupportaEscPos = true }
					});
					// Expected text of one copy: the euro becomes an ESC/POS sequence, the
					// comodato line sits between the two lines, and every line ends in CRLF.
					string copia = "Totale 5 \u001Bt\u0013\u00D5\r\n**Merce in comodato d'uso**\r\nGrazie\r\n";
					// NumeroCopie 2 gives two identical jobs, hence two connections.
					Assert.Equal(new[] { copia, copia }, stampante.Attendi(2));

					// Receipt, asincrona: dopo ogni riga i comandi ESC/POS, ognuno un lavoro; senza comodato, € in Windows-1252
					ValoreStampa scontrino = new ValoreStampa(new[] { "Riga 1 €\n", "Riga 2\n" })
					{
						ImpostazioniStampante = new ImpostazioniStampante("Testuale", Tipo.Receipt), StampaAsincrona = true
					};
					scontrino.ListaComandiEscPos.Add("\u001Bd\u0002", 10);
					// The asynchronous print returns null at once, so its jobs are collected
					// through Attendi.
					Assert.Null(Stampe(true).Stampa(scontrino));
					// Six connections in all: the two earlier copies, then each line followed by
					// the command as its own job. Skip(2) drops the copies, and the assertion
					// relies on the jobs arriving in order.
					Assert.Equal(new[] { "Riga 1 \u0080\n", "\u001Bd\u0002", "Riga 2\n", "\u001Bd\u0002" }, stampante.Attendi(6).Skip(2));
				}
				finally
				{
					// Runs in finally, so the queue is removed even when an assertion fails.
					Esegui("lpadmin", "-x Testuale");
				}
			}
		}

		[Fact]
		public void DisplayClienteMostraLaPrimaRiga()
		{
			// Both display kinds, serial MiniDisplay and OPOS, are expected to write to the file
			// named by MiniDisplay.GetPathDisplay.
			ImpostazioniStampante mini = new ImpostazioniStampante("Display1", TipoFiscale.MiniDisplay, new ImpostazioniStampante.ParametriSeriale(1, TipoFiscale.MiniDisplay));
			ImpostazioniStampante opos = new ImpostazioniStampante("Display2", TipoFiscale.DisplayOPOS, (string)null);
			foreach (ImpostazioniStampante display in new[] { mini, opos })
			{
				string file = MiniDisplay.GetPathDisplay(display.NomeStampante);
				// Deleting first makes the read below prove that the file came from this print.
				File.Delete(file);
				Stampe(false).Stampa(new ValoreStampa(new[] { "Totale 4,00", "Grazie" }) { ImpostazioniStampante = display });
				// Only the first of the two lines ends up on the display.
				Assert.Equal("Totale 4,00", File.ReadAllText(file));
			}
		}

		[Fact]
		public void ImpostazioniVuoteDannoErroreLocalizzato()
		{
			ValoreStampa righe = new ValoreStampa(new[] { "Riga" });
			// The same missing-settings error is expected, with its message in the manager's
			// language.
			Assert.Equal("Impostazioni di stampa non specificate", Assert.Throws<ErroreInternoApplicazione>(() => Stampe(false).Stampa(righe)).Message);
			Assert.Equal("Print settings are missing", Assert.Throws<ErroreInternoApplicazione>(() => Stampe(false, Lingua.EnglishUSA).Stampa(righe)).Message);
		}
	}
}
