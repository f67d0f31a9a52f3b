// Sostituto dell'application server del framework (frwfui), che non fa parte di questo repository:
// il BrokerFacade lo carica dall'assembly indicato in AssemblyFrwfui e gli passa le richieste.
// Serve la sessione GUI e i servizi per i programmi esterni; lo stato è statico perché il BrokerFacade ricostruisce il broker interno
// quando i client connessi scendono a zero.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using BrokerEntitaRemote;
using ComFacadeGUI.FacadeComune;
using ComFacadeGUI.FacadeComune.Protocollo;

namespace frwfui
{
	public class BrokerFacadeInterno : IBrokerFacade
	{
		private const string SeparatoreLogin = @"1%&6ym!-";

		private static readonly object mBlocco = new object();
		private static readonly RSACryptoServiceProvider mRsa = new RSACryptoServiceProvider();
		private static readonly Dictionary<ulong, string> mClient = new Dictionary<ulong, string>();
		private static ulong mUltimoIdClient = 0;

		public string GetMessaggioBenvenuto(string messaggio)
		{
			return "RISPOSTA MESSAGGIO BENVENUTO PASSEPARTOUT FRW";
		}

		/// <summary>
		/// Chiave pubblica con cui i client cifrano i dati di login
		/// </summary>
		public object GetChiavePubblica()
		{
			return mRsa.ExportParameters(false);
		}

		/// <summary>
		/// Decifra i dati di login: utente e password separati dal separatore di login
		/// </summary>
		private static void DecriptaLogin(DatiLogin datiLogin, out string nome, out string password)
		{
			string testo = Encoding.Unicode.GetString(mRsa.Decrypt(datiLogin.DatiCifrati, false));
			int indiceSeparatore = testo.IndexOf(SeparatoreLogin);
			nome = indiceSeparatore == -1 ? testo : testo.Substring(0, indiceSeparatore);
			password = indiceSeparatore == -1 ? string.Empty : testo.Substring(indiceSeparatore + SeparatoreLogin.Length);
		}

		public IRisposta NuovaConnessione(IGuiBroker guiBroker, DatiLogin datiLogin, InfoClient infoClient, out ulong idClient)
		{
			idClient = 0;
			string nome, password;
			try
			{
				DecriptaLogin(datiLogin, out nome, out password);
			}
			catch (CryptographicException)
			{
				return new ErroreClientServer(-1, TipoErrore.UtentePasswordErrati, "Dati di login non validi");
			}
			if (nome == string.Empty)
				return new ErroreClientServer(-1, TipoErrore.UtentePasswordErrati, "Utente non indicato");

			lock (mBlocco)
			{
				idClient = ++mUltimoIdClient;
				mClient.Add(idClient, nome);
			}
			Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceInfo, string.Format("Connesso il client {0} dell'utente {1}", idClient, nome));

			ComClient comClient = new ComClient();
			comClient.TMPNominativoUtente = nome;
			return new Risposta(0, comClient);
		}

		public IRisposta ChiusuraConnessione(ulong idClient)
		{
			lock (mBlocco)
			{
				if (!mClient.Remove(idClient))
					return new ErroreClientServer(-1, TipoErrore.ClientNonConnesso, "Client non connesso");
			}
			return new Risposta(0);
		}

		public IRisposta InoltraRichiesta(IRichiesta richiesta)
		{
			lock (mBlocco)
			{
				if (!mClient.ContainsKey(richiesta.IdClient))
					return new ErroreClientServer(richiesta.IdRichiesta, TipoErrore.ClientNonConnesso, "Client non connesso");
			}
			return new Risposta(richiesta.IdRichiesta);
		}

		/// <summary>
		/// Il sostituto non produce stampe sul server: nessuna stampa in coda
		/// </summary>
		public byte[] RichiediStampa()
		{
			return null;
		}

		/// <summary>
		/// Il sostituto non produce stampe sul server: nessuna stampa da annullare
		/// </summary>
		public byte[] AnnullaRichiesta()
		{
			return null;
		}

		public int ClientConnessi
		{
			get { lock (mBlocco) return mClient.Count; }
		}

		public bool IsAlive()
		{
			return true;
		}

		/// <summary>
		/// Utente dei dati di login; dati non decifrabili o senza utente vengono rifiutati
		/// </summary>
		private static string VerificaLogin(DatiLogin datiLogin)
		{
			string nome, password;
			DecriptaLogin(datiLogin, out nome, out password);
			if (nome == string.Empty)
				throw new frwsys.ErroreUtente("Utente non indicato");
			return nome;
		}

		public frwsys.InfoUtente ServiceLogin(DatiLogin datiLogin, string idRichiedente)
		{
			return new frwsys.InfoUtente(VerificaLogin(datiLogin), idRichiedente);
		}

		public Dictionary<string, ValoreProgressivi> ServiceGetProgressivi(DatiLogin datiLogin, List<string> codiciArticolo, string nomeMagazzino, DateTime data)
		{
			VerificaLogin(datiLogin);
			return Progressivi.GetProgressivi(codiciArticolo, nomeMagazzino);
		}

		public object ServiceGetValoreProgressivo(DatiLogin datiLogin, string negozio, IDProgressivo idProgressivo)
		{
			VerificaLogin(datiLogin);
			return Progressivi.GetValore(negozio, idProgressivo);
		}

		public object ServiceIncrementaValoreProgressivo(DatiLogin datiLogin, string negozio, IDProgressivo idProgressivo, object valore)
		{
			VerificaLogin(datiLogin);
			return Progressivi.Aggiungi(negozio, idProgressivo, valore, 1);
		}

		public object ServiceDecrementaValoreProgressivo(DatiLogin datiLogin, string negozio, IDProgressivo idProgressivo, object valore)
		{
			VerificaLogin(datiLogin);
			return Progressivi.Aggiungi(negozio, idProgressivo, valore, -1);
		}

		public DataTable ServiceExecuteQuery(DatiLogin datiLogin, RichiestaLista input)
		{
			VerificaLogin(datiLogin);
			return ArchivioEntita.EseguiQuery(input);
		}

		/// <summary>
		/// Servizi richiesti in XML dai programmi esterni: GetEntita e PutEntita
		/// </summary>
		public string RichiestaServizio(string parXml)
		{
			XmlDocument richiesta = new XmlDocument();
			richiesta.XmlResolver = null;
			richiesta.LoadXml(parXml);
			VerificaLogin(new DatiLogin(Convert.FromBase64String(richiesta.SelectSingleNode("RichiestaServizio/DatiLogin").InnerText)));
			XmlNode datiRichiesta = richiesta.SelectSingleNode("RichiestaServizio/DatiRichiesta");
			switch (richiesta.SelectSingleNode("RichiestaServizio/Servizio").InnerText)
			{
				case "GetEntita":
					return ArchivioEntita.GetEntita(datiRichiesta);
				case "PutEntita":
					ArchivioEntita.PutEntita(datiRichiesta);
					return "<RispostaServizio><DatiRisposta /></RispostaServizio>";
				default:
					throw new frwsys.ErroreInterno("Servizio non previsto");
			}
		}
	}
}
