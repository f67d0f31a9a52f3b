// Sostituto della libreria frwStampe del produttore (stampanti, non disponibile): gestori delle stampanti
// non fiscali, dei display e il registro delle stampe. Il lavoro vero dei gestori arriva con l'issue 7:
// qui ci sono solo i membri che servono a compilare.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;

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
	/// Stampante POS su porta seriale o di rete
	/// </summary>
	public class GestoreStampantiPOS
	{
		public enum TipoInterfaccia { SERIAL, TCPIP, UDP }

		public int DelayAggiuntivoComandi { get; set; }

		public void ImpostaSeriale(string porta, int bitPerSecondo, int bitDiDati, Parity parita, StopBits bitDiStop, Handshake controlloFlusso) { throw new NotImplementedException("issue 7"); }
		public void ImpostaEthernet(string indirizzo, int porta) { throw new NotImplementedException("issue 7"); }
		public void InizioStampa() { throw new NotImplementedException("issue 7"); }
		public void StampaComando(string comando) { throw new NotImplementedException("issue 7"); }
		public void FineStampa() { throw new NotImplementedException("issue 7"); }
	}

	/// <summary>
	/// Display cliente su porta seriale
	/// </summary>
	public class MiniDisplay : GestoreStampantiPOS
	{
		public char[] caratteriPulisciSchermo;
		public int stampCharDelay;

		public MiniDisplay(string nome, EnumLingua lingua) { }
	}

	/// <summary>
	/// Display cliente OPOS
	/// </summary>
	public class OPOSLineDisplay
	{
		public OPOSLineDisplay(string nome) { }

		public void VisualizzaMessaggio(string messaggio) { throw new NotImplementedException("issue 7"); }
	}

	/// <summary>
	/// Stampante con driver del sistema operativo
	/// </summary>
	public class GestoreStampantiDriver
	{
		public GestoreStampantiDriver(string nomeStampante, EnumLingua lingua) { }

		public void Stampa(PrintDocument documento) { throw new NotImplementedException("issue 7"); }
		public void Stampa(PrintDocument documento, int timeout) { throw new NotImplementedException("issue 7"); }
		public void Stampa(string[] righe) { throw new NotImplementedException("issue 7"); }
		public void Stampa(string riga) { throw new NotImplementedException("issue 7"); }
	}
}
