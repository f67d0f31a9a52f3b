// Sostituto della libreria frwStampe del produttore (stampanti, non disponibile): gestori delle stampanti
// non fiscali, dei display e il registro delle stampe. GestoreStampantiDriver consegna le stampe allo spooler
// del sistema (CUPS): i PrintDocument con la stampa di System.Drawing, i testi come lavori grezzi (lp -o raw)
// sulla coda col nome della stampante. I display cliente sono dispositivi: il sostituto scrive quello che
// mostrano nel file <CartellaGiornaliStampanti>/<nome display>.display.txt.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;

namespace frwStampe
{
	/// <summary>
	/// Gestore delle stampanti fiscali: la sua libreria contiene i modelli XML dei documenti su file
	/// </summary>
	public class GestoreStampantiFiscali
	{
	}

	/// <summary>
	/// Registro delle stampe: una riga per messaggio nel file &lt;cartella&gt;/&lt;nome&gt;.log, se creato con Crea
	/// </summary>
	public static class LogStampe
	{
		private static readonly Dictionary<string, string> mFile = new Dictionary<string, string>();

		public static void Crea(string cartella, string nome)
		{
			lock (mFile)
				mFile[nome] = Path.Combine(cartella, nome + ".log");
		}

		public static void Scrivi(string messaggio, string nome)
		{
			lock (mFile)
				if (mFile.ContainsKey(nome))
					File.AppendAllText(mFile[nome], DateTime.Now.ToString("s") + " " + messaggio + Environment.NewLine);
		}
	}

	/// <summary>
	/// Stampante POS su porta seriale: i comandi (testo) partono come byte Windows-1252 tra InizioStampa e FineStampa
	/// </summary>
	public class GestoreStampantiPOS
	{
		public enum TipoInterfaccia { SERIAL, TCPIP, UDP }

		internal static readonly Encoding Codifica = Encoding.GetEncoding(1252);

		private string mPorta;
		private int mBitPerSecondo, mBitDiDati;
		private Parity mParita;
		private StopBits mBitDiStop;
		private Handshake mControlloFlusso;
		private Stream mFlusso;

		public void ImpostaSeriale(string porta, int bitPerSecondo, int bitDiDati, Parity parita, StopBits bitDiStop, Handshake controlloFlusso)
		{
			mPorta = porta;
			mBitPerSecondo = bitPerSecondo;
			mBitDiDati = bitDiDati;
			mParita = parita;
			mBitDiStop = bitDiStop;
			mControlloFlusso = controlloFlusso;
		}

		public void InizioStampa()
		{
			mFlusso = Apri();
		}

		/// <summary>
		/// Flusso verso il dispositivo: la porta seriale impostata
		/// </summary>
		protected virtual Stream Apri()
		{
			SerialPort seriale = new SerialPort(mPorta, mBitPerSecondo, mParita, mBitDiDati, mBitDiStop) { Handshake = mControlloFlusso };
			seriale.Open();
			return seriale.BaseStream;
		}

		public void StampaComando(string comando)
		{
			byte[] dati = Codifica.GetBytes(comando);
			mFlusso.Write(dati, 0, dati.Length);
			mFlusso.Flush();
		}

		public void FineStampa()
		{
			if (mFlusso != null)
				mFlusso.Dispose();
			mFlusso = null;
		}
	}

	/// <summary>
	/// Display cliente su porta seriale. Sostituto: non apre la porta, ogni stampa riscrive il file del display
	/// (GetPathDisplay) con quello che mostra; caratteriPulisciSchermo e stampCharDelay si conservano soltanto.
	/// </summary>
	public class MiniDisplay : GestoreStampantiPOS
	{
		public char[] caratteriPulisciSchermo;
		public int stampCharDelay;

		private readonly string mNome;

		public MiniDisplay(string nome, EnumLingua lingua)
		{
			mNome = nome;
		}

		/// <summary>
		/// File con quello che mostra il display con questo nome
		/// </summary>
		public static string GetPathDisplay(string nome)
		{
			return Path.Combine(frwsys.ImpostazioniApplicazione.CartellaGiornaliStampanti, nome + ".display.txt");
		}

		protected override Stream Apri()
		{
			return File.Create(GetPathDisplay(mNome));
		}
	}

	/// <summary>
	/// Display cliente OPOS. Sostituto: il messaggio riscrive il file del display (MiniDisplay.GetPathDisplay)
	/// </summary>
	public class OPOSLineDisplay
	{
		private readonly string mNome;

		public OPOSLineDisplay(string nome)
		{
			mNome = nome;
		}

		public void VisualizzaMessaggio(string messaggio)
		{
			File.WriteAllText(MiniDisplay.GetPathDisplay(mNome), messaggio, GestoreStampantiPOS.Codifica);
		}
	}

	/// <summary>
	/// Stampante con driver del sistema operativo: la coda di stampa (CUPS) col nome della stampante
	/// </summary>
	public class GestoreStampantiDriver
	{
		private readonly string mNome;

		public GestoreStampantiDriver(string nomeStampante, EnumLingua lingua)
		{
			mNome = nomeStampante;
		}

		/// <summary>
		/// Stampa il documento sulla stampante (System.Drawing.Printing; sotto Mono, CUPS)
		/// </summary>
		public void Stampa(PrintDocument documento)
		{
			if (documento.PrinterSettings.PrinterName != mNome)
				documento.PrinterSettings.PrinterName = mNome;
			documento.Print();
		}

		/// <summary>
		/// Come Stampa(documento), ma attende al massimo timeout secondi: poi TimeoutException (la stampa prosegue)
		/// </summary>
		public void Stampa(PrintDocument documento, int timeout)
		{
			Task stampa = Task.Run(() => Stampa(documento));
			try
			{
				if (!stampa.Wait(TimeSpan.FromSeconds(timeout)))
					throw new TimeoutException(string.Format("Stampa su {0} non terminata in {1} secondi", mNome, timeout));
			}
			catch (AggregateException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>
		/// Un lavoro grezzo con le righe, ciascuna chiusa da CR LF
		/// </summary>
		public void Stampa(string[] righe)
		{
			Stampa(string.Concat(righe.Select(r => r + "\r\n")));
		}

		/// <summary>
		/// Un lavoro grezzo col testo così com'è (righe o comandi ESC/POS), in byte Windows-1252: `lp -d nome -o raw`
		/// </summary>
		public void Stampa(string testo)
		{
			ProcessStartInfo info = new ProcessStartInfo("lp", "-d " + mNome + " -o raw")
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			using (Process lp = Process.Start(info))
			{
				Task<string> errore = lp.StandardError.ReadToEndAsync();
				lp.StandardOutput.ReadToEndAsync();
				byte[] dati = GestoreStampantiPOS.Codifica.GetBytes(testo);
				lp.StandardInput.BaseStream.Write(dati, 0, dati.Length);
				lp.StandardInput.Close();
				if (!lp.WaitForExit(30000))
				{
					lp.Kill();
					throw new TimeoutException("lp non ha consegnato la stampa alla coda " + mNome);
				}
				if (lp.ExitCode != 0)
					throw new InvalidOperationException("Stampa sulla coda " + mNome + " non riuscita: " + errore.Result.Trim());
			}
		}
	}
}
