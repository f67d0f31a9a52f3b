// Sostituto dell'application server del framework (frwfui), che non fa parte di questo repository:
// il BrokerFacade lo carica dall'assembly indicato in AssemblyFrwfui e gli passa le richieste.
// Serve la sessione GUI; lo stato è statico perché il BrokerFacade ricostruisce il broker interno
// quando i client connessi scendono a zero.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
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

		public frwsys.InfoUtente ServiceLogin(DatiLogin datiLogin, string idRichiedente)
		{
			throw new NotImplementedException("issue 4");
		}

		public Dictionary<string, ValoreProgressivi> ServiceGetProgressivi(DatiLogin datiLogin, List<string> codiciArticolo, string nomeMagazzino, DateTime data)
		{
			throw new NotImplementedException("issue 4");
		}

		public object ServiceGetValoreProgressivo(DatiLogin datiLogin, string negozio, IDProgressivo idProgressivo)
		{
			throw new NotImplementedException("issue 4");
		}

		public object ServiceIncrementaValoreProgressivo(DatiLogin datiLogin, string negozio, IDProgressivo idProgressivo, object valore)
		{
			throw new NotImplementedException("issue 4");
		}

		public object ServiceDecrementaValoreProgressivo(DatiLogin datiLogin, string negozio, IDProgressivo idProgressivo, object valore)
		{
			throw new NotImplementedException("issue 4");
		}

		public DataTable ServiceExecuteQuery(DatiLogin datiLogin, RichiestaLista input)
		{
			throw new NotImplementedException("issue 4");
		}

		public string RichiestaServizio(string parXml)
		{
			throw new NotImplementedException("issue 4");
		}
	}
}
