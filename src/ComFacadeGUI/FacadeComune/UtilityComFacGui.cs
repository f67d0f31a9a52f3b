/*
 * Configures .NET Remoting for both ends of a GUI facade. The client side builds one channel,
 * picked by the URI scheme, and maps BrokerFacade to that URI. The server side builds a channel
 * from application settings and publishes BrokerFacade as a singleton, then opens a second plain
 * TCP channel on the next port for GestoreVersioni. Both sides first register the types allowed
 * inside DataSet deserialization. For a GenuineTcpChannel they also store three key providers
 * under the names of LivelloCriptazione values, and ConfiguraSicurezzaClient later selects one of
 * them by that same name. The serializable value classes are the data exchanged with the GUI;
 * ValoreCA sends its row table only while flagged as modified.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;

using frwsys;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.GenuineHttp;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.Logbook;
using Belikov.GenuineChannels.Security;
using System.Security.Cryptography;
using System.Reflection;
using System.Data;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Summary description for Utility.
	/// </summary>
	//=================================================================================
	public abstract class UtilityComFacGui
	{
		//=================================================================================
		public static void PopolaDictionary(IDictionary dic, IDictionary values)
		{
			// Copies every entry of values into dic; null or empty values leaves dic untouched,
			// and dic.Add throws on a key already present in dic, so the two dictionaries must not
			// share keys.
			if (values != null && values.Count > 0)
			{
				IDictionaryEnumerator ide = values.GetEnumerator();

				while(ide.MoveNext())
					dic.Add(ide.Key, ide.Value);
			}
		}

		//---------------------------------------------------------------------------
		public static void TroncaFileLog(string path, long dimMax)
		{
			// A missing log needs no trimming.
			if (!File.Exists(path))
				return;

			// A limit of zero means the caller wants no log at all, so the file is deleted instead
			// of trimmed.
			if (dimMax == 0)
			{
				File.Delete(path);
				return;
			}

			FileInfo fi = new FileInfo(path);
			// Files at or under the limit are left as they are.
			if (fi.Length <= dimMax)
				return;

			// Keeps the newer second half. For example, a 10 MB file with a 4 MB limit gives
			// troncar 5 MB, so the last 5 MB survive; with a 2 MB limit it still keeps 5 MB,
			// because one call halves the file rather than cutting it down to dimMax.
			long troncar = Convert.ToInt64(fi.Length / 2);
			// Guards very small files: a length of 2 or 3 gives troncar 1, and the method returns
			// without touching them.
			if (troncar <= 1 || fi.Length-troncar <= 0)
				return;

			// The log is renamed first so a fresh file can be created under the original path
			// while the old content is still readable.
			string nome = path + ".old";
			File.Move(path, nome);
			
			FileStream fsw = null;
			FileStream fsr = null;

			try
			{
				// FileShare.None keeps other writers off the new log while the tail is copied into
				// it.
				fsw = File.Open(path, FileMode.Create, FileAccess.ReadWrite , FileShare.None);
				fsr = File.Open(nome, FileMode.Open, FileAccess.Read, FileShare.Read);

				// Skips the older first half; everything read from here on is written to the new
				// file.
				fsr.Seek(troncar, SeekOrigin.Begin);

				// Copies in 1 MiB chunks; only the i bytes actually read are written on each pass.
				int tB = 1024*1024;
				byte[] buffer = new byte[tB];
				
				int i;
				while((i = fsr.Read(buffer, 0, tB)) > 0)
				{
					fsw.Write(buffer, 0, i);
					buffer = new byte[tB];
				}
			}
			finally
			{
				if (fsw != null)
					fsw.Close();
				
				if (fsr != null)
					fsr.Close();

				// The renamed copy is deleted in every case, including when copying throws, so
				// afterwards only what reached the new file remains.
				if (File.Exists(nome))
					File.Delete(nome);
			}
			return;
		}

		//---------------------------------------------------------------------------
		public static void ConfiguraCanaleClient(string uri, bool debug)
		{
			// Must run before any DataSet carrying these value types is received over the channel.
			AddDatasetException();

			IChannel chan;

			// Genuine Channels options. They reach only the gtcp channel below; the tcp and http
			// cases build their channels from an empty Hashtable.
			IDictionary dic = new Hashtable();

			dic["ReconnectionTries"] = "10";
			dic["NoSizeChecking"] = "true";
			dic["InvocationTimeout"] = "1800000";
			dic["ClosePersistentConnectionAfterInactivity"] = 6000000;

			// Debug mode swaps in larger connect and reconnect timeouts, turns on a ping after
			// inactivity, and sets TcpReadRequestBeforeProcessing to true.
			if (debug)
			{
				dic["ConnectTimeout"] = "1000000";
				dic["MaxTimeSpanToReconnect"] = "1000000";
				dic["PersistentConnectionSendPingAfterInactivity"] = "1000000";
				dic["TcpReadRequestBeforeProcessing"] = "true"; //debug
			}
			else
			{
				dic["ConnectTimeout"] = "60000";
				dic["MaxTimeSpanToReconnect"] = "60000";
				dic["TcpReadRequestBeforeProcessing"] = "false";
			}

			string protocollo = uri.Substring(0, uri.IndexOf("://")).ToLower();
			switch (protocollo)
			{
				//se devo cambiare il canale anche dal client devo rivedere ancora il metodo GetChannel in BrokerFacade
				case "gtcp" :
					chan = new GenuineTcpChannel(dic, null, null);
					// In debug mode the Genuine channel also logs to a fixed file on the client
					// machine.
					if (debug)
						GenuineLoggingServices.SetUpLoggingToFile(@"C:\Deployment\Client\CanaleClient.log", null);
					break;
				case "tcp" :
					chan = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(new Hashtable(), null, null);
					break;
				case "ghttp" :
					// Genuine HTTP and shared memory are recognised but rejected as internal
					// errors, while unknown schemes raise a client error.
					throw new ErroreInterno("Non supportato");
				case "http":
					// The HTTP channel gets binary formatters for both client and server sinks.
					IServerChannelSinkProvider proover = new BinaryServerFormatterSinkProvider();
					IClientChannelSinkProvider procv = new BinaryClientFormatterSinkProvider();
					chan = new System.Runtime.Remoting.Channels.Http.HttpChannel(new Hashtable(), (IClientChannelSinkProvider) procv, (IServerChannelSinkProvider)proover);
					break;
				case "gshmem" :
					throw new ErroreInterno("Non supportato");
				default :
					throw new ErroreClient("Canale remoto non previsto");
			}
			// Each Genuine channel's key store gets one provider per encryption level, named by
			// the LivelloCriptazione value's text. The server does the same, so the name a client
			// chooses must exist on both ends.
			if (chan is GenuineTcpChannel || chan is GenuineHttpClientChannel)
			{
				IKeyProvider provider_none = new KeyProvider_Basic();
				((BasicChannelWithSecurity)chan).ITransportContext.IKeyStore.SetKey(LivelloCriptazione.None.ToString(), provider_none);

				// DES provider in ECB mode using the key from ChiaveDes. The server builds it the
				// same way, so both ends end up with the same key.
				IKeyProvider provider_des = new KeyProvider_KnownSymmetric(
					new System.Security.Cryptography.DESCryptoServiceProvider() {Key = ChiaveDes(), Mode = CipherMode.ECB});
				((BasicChannelWithSecurity)chan).ITransportContext.IKeyStore.SetKey(LivelloCriptazione.Des.ToString(), provider_des);

				IKeyProvider provider_selfestablishing = new KeyProvider_SelfEstablishingSymmetric();
				((BasicChannelWithSecurity)chan).ITransportContext.IKeyStore.SetKey(LivelloCriptazione.SelfEstablishing.ToString(), provider_selfestablishing);
			}

			// Passing false leaves Remoting's ensureSecurity off; any protection comes from the
			// key providers and the default security session.
			ChannelServices.RegisterChannel(chan, false);

			// From here on, creating a BrokerFacade in this AppDomain produces a proxy to the
			// object at uri instead of a local instance.
			RemotingConfiguration.RegisterWellKnownClientType(new WellKnownClientTypeEntry(typeof(ComFacadeGUI.FacadeComune.Protocollo.BrokerFacade), uri));
		}

		//---------------------------------------------------------------------------
		public static void ConfiguraSicurezzaClient(InfoSicurezza infoSicurezza)
		{
			SecuritySessionAttributes ssa;
			// Compression is the only session attribute this method can turn on.
			if (infoSicurezza.abilitaCompressione)
				ssa = SecuritySessionAttributes.EnableCompression;
			else
				ssa = SecuritySessionAttributes.None;

			// Sets the process-wide default session for Genuine channels. The key provider name is
			// the enum's text, so it resolves to one of the providers stored in the channel setup;
			// the connection type is persistent.
			Belikov.GenuineChannels.Security.SecuritySessionServices.DefaultSecuritySession = 
				new SecuritySessionParameters(
						infoSicurezza.livelloCriptazione.ToString(),
						ssa,
						TimeSpan.MinValue, 
						Belikov.GenuineChannels.Connection.GenuineConnectionType.Persistent,
						null,
						TimeSpan.MinValue, string.Empty);
		}

		//---------------------------------------------------------------------------
		static private void AddDatasetException()
		{
			// Types carried inside DataSet or DataTable columns; DataSet deserialization rejects
			// custom types that are not in this list.
			Type[] types = new Type[]
			{
				typeof(Colore),
				typeof(Coordinate),
				typeof(ValoreBarcodeScanner),
				typeof(ValoreBarraProgressione),
				typeof(ValoreCA),
				typeof(ValoreCellaPolimorfica),
				typeof(ValoreCF),
				typeof(ValoreCombo),
				typeof(ValoreComboAlbero),
				typeof(ValoreContenitoreImmagine),
				typeof(ValoreDisplayPOS),
				typeof(ValoreInputPos),
				typeof(ValoreScambioFile),
				typeof(ValoreCella),
				typeof(ValoreRiga),
			};

			// Stored under the AppDomain key that System.Data reads for extra allowed DataSet
			// types; each call replaces the array stored before.
			System.AppDomain.CurrentDomain.SetData("System.Data.DataSetDefaultAllowedTypes", types);
		}
		
		//---------------------------------------------------------------------------
		public static void ConfiguraCanaleServer()
		{
			// The server cannot start without a configured channel, so a missing setting fails
			// before anything is registered.
			if (frwsys.ImpostazioniApplicazione.CanaleRemoto.isNullo)
				throw new frwsys.ErroreFileConfigurazione("Il canale remoto non è stato impostato nel file di configurazione");
			
			AddDatasetException();

			// With custom errors off, remote callers receive the full server exception details
			// rather than a generic message.
			RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;

			IDictionary dic = new Hashtable();
			
			IChannel chan;

			BinaryServerFormatterSinkProvider bs;
			BinaryClientFormatterSinkProvider br;

			switch (ImpostazioniApplicazione.CanaleRemoto.tipo)
			{
				//se devo cambiare il canale anche dal client devo rivedere ancora il metodo GetChannel in BrokerFacade
				case TipoCanale.Genuine:
					// Same Genuine options as the client, plus the listening port. There is no
					// ReconnectionTries here, and ConnectTimeout is set only in debug mode.
					dic["port"] = frwsys.ImpostazioniApplicazione.CanaleRemoto.porta.ToString();
					dic["NoSizeChecking"] = "true";
					dic["InvocationTimeout"] = "1800000";
					dic["ClosePersistentConnectionAfterInactivity"] = 6000000;

					if (frwsys.ImpostazioniApplicazione.CanaleRemoto.debug)
					{
						dic["ConnectTimeout"] = "1000000";
						dic["PersistentConnectionSendPingAfterInactivity"] = "1000000";
						dic["MaxTimeSpanToReconnect"] = "1000000";
						dic["TcpReadRequestBeforeProcessing"] = "true"; //debug
					}
					else
					{
						dic["TcpReadRequestBeforeProcessing"] = "false";
					}

					bs = new BinaryServerFormatterSinkProvider();
					// Full filter level lets clients send types that Low refuses, such as object
					// references and delegates, to BrokerFacade.
					bs.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
					br = new BinaryClientFormatterSinkProvider();
					chan = new GenuineTcpChannel(dic, br, bs);
					// Channel logging is enabled only when a configuration file is in use and the
					// AbilitaLogGC option is exactly "true"; the cast throws if that option holds
					// a non-string value.
					if (
						// Non sono in modalità standalone
						!frwsys.LettoreFileConfigurazione.DisabilitaFileConfigurazione && 
						frwsys.ImpostazioniApplicazione.OpzioniApplicazione.Contains("AbilitaLogGC") &&
						(string) frwsys.ImpostazioniApplicazione.OpzioniApplicazione["AbilitaLogGC"] == "true"
						)
					{
						GenuineLoggingServices.SetUpLoggingToFile(
							string.Format("{0}\\CanaleServer.log", frwsys.ImpostazioniApplicazione.CartellaInstallazione), null);
					}
					break;
				case TipoCanale.Tcp:
					bs = new BinaryServerFormatterSinkProvider();
					bs.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
					br = new BinaryClientFormatterSinkProvider();
					dic["port"] = frwsys.ImpostazioniApplicazione.CanaleRemoto.porta.ToString();
					chan = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(dic, br, bs);
					break;
				case TipoCanale.Http:
					// Under IIS no port is put in the options, since the hosting web server owns
					// the listening port.
					if (frwsys.ImpostazioniApplicazione.HostAttivo != TipoHost.IIS)
						dic["port"] = frwsys.ImpostazioniApplicazione.CanaleRemoto.porta.ToString();
					bs = new BinaryServerFormatterSinkProvider();
					bs.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
					br = new BinaryClientFormatterSinkProvider();
					chan = new System.Runtime.Remoting.Channels.Http.HttpChannel(dic, br, bs);
					break;
				default:
					throw new frwsys.ErroreInternoFramework("Caso non previsto");
			}

			// Same three key providers as on the client, registered under the same names, so a
			// client's chosen level has a matching provider here.
			if (chan is GenuineTcpChannel || chan is GenuineHttpClientChannel)
			{
				// nessun livello di sicurezza
				IKeyProvider provider_none = new KeyProvider_Basic();
				((BasicChannelWithSecurity)chan).ITransportContext.IKeyStore.SetKey(LivelloCriptazione.None.ToString(), provider_none);

				// Crittazione DES
				IKeyProvider provider_des = new KeyProvider_KnownSymmetric(
					new System.Security.Cryptography.DESCryptoServiceProvider() {Key = ChiaveDes(), Mode = CipherMode.ECB});
				((BasicChannelWithSecurity)chan).ITransportContext.IKeyStore.SetKey(LivelloCriptazione.Des.ToString(), provider_des);
				
				// autostabilisci
				IKeyProvider provider_selfestablishing = new KeyProvider_SelfEstablishingSymmetric();
				((BasicChannelWithSecurity)chan).ITransportContext.IKeyStore.SetKey(LivelloCriptazione.SelfEstablishing.ToString(), provider_selfestablishing);
			}

			ChannelServices.RegisterChannel(chan, false);

			// Published at object URI "BrokerFacade" as a singleton, so every client call reaches
			// one shared instance; client URIs must end with this name.
			RemotingConfiguration.RegisterWellKnownServiceType(
				new WellKnownServiceTypeEntry(typeof(ComFacadeGUI.FacadeComune.Protocollo.BrokerFacade), "BrokerFacade",	WellKnownObjectMode.Singleton));
			

			dic = new Hashtable();
			// The version channel listens one port above the main one; for example, a configured
			// 9000 gives 9000 for BrokerFacade and 9001 here.
			int porta = frwsys.ImpostazioniApplicazione.CanaleRemoto.porta+1;
			dic["port"] = porta.ToString();
			// A distinct channel name lets this second channel register next to the first without
			// a name clash.
			dic["name"] = "GestoreVersioni";
			bs = new BinaryServerFormatterSinkProvider();
			// Low filter level: this endpoint accepts only the restricted set of deserializable
			// types.
			bs.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
			br = new BinaryClientFormatterSinkProvider();
			chan = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(dic, br, bs);
			ChannelServices.RegisterChannel(chan, false);
			RemotingConfiguration.RegisterWellKnownServiceType(
				new WellKnownServiceTypeEntry(typeof(ComFacadeGUI.Starter.GestoreVersioni), "GestoreVersioni",	WellKnownObjectMode.Singleton));

			return;
		}

		//---------------------------------------------------------------------------
		static private byte[] ChiaveDes()
		{
			// Returns a new 8-byte array on each call, which is DES's key size. Client and server
			// both call it, so their DES providers get identical keys.
			return new byte[]{Convert.ToByte(1), Convert.ToByte(2), Convert.ToByte(3), Convert.ToByte(4), Convert.ToByte(5), Convert.ToByte(6), Convert.ToByte(7), Convert.ToByte(8)};
		}
	}
	
	//=================================================================================
	[Serializable]
	public struct InfoSicurezza
	{
		public bool abilitaCompressione;
		public LivelloCriptazione livelloCriptazione;

		/// <summary>
		/// The default asks for no compression and the None level, which matches the provider
		/// registered as provider_none.
		/// </summary>
		public static InfoSicurezza GetDefault()
		{
			return new InfoSicurezza() {abilitaCompressione = false, livelloCriptazione = LivelloCriptazione.None};
		}
	}

	/// <summary>
	/// Summary description for ValoreBarcodeScanner.
	/// </summary>
	//=================================================================================
	[Serializable]
    public class ValoreBarcodeScanner
    {
		private string codice;

		public string Codice
		{
			get { return codice; }
			set { codice = value; }
		}

		private bool bloccoScanner;

		public bool BloccoScanner
		{
			get { return bloccoScanner; }
			set { bloccoScanner = value; }
		}

		private bool attivaSuono;

		public bool AttivaSuono
		{
			get { return attivaSuono; }
			set { attivaSuono = value; }
		}

		/// <summary>
		/// Stores the code to show together with the scanner-lock and sound flags; the
		/// single-argument constructor sets both flags to false.
		/// </summary>
		public ValoreBarcodeScanner(string codice, bool blocco, bool suono)
		{
			Codice = codice;
			BloccoScanner = blocco;
			AttivaSuono = suono;
		}

		/// <summary>
		/// Crea un ValoreBarcodeScanner impostando le proprietà
		/// BloccoScanner e AttivaSuono a false
		/// </summary>
		/// <param name="codice">Codice da editare nel controllo</param>
		public ValoreBarcodeScanner(string codice) : this(codice, false, false)
		{

		}
    }

	/// <summary>
	/// Summary description for ValoreBarraProgressione.
	/// </summary>
	//=================================================================================
	[Serializable]
	public class ValoreBarraProgressione
	{
		private int mValore;
		public int Valore
		{
			get { return mValore;}
			set { mValore = value; }
		}

		private TipoBarraProgressione mTipoBarra;
		public TipoBarraProgressione TipoBarra
		{
			get { return mTipoBarra;}
			set { mTipoBarra = value;}
		}

		/// <summary>
		/// Maximum stays 100 unless the two-argument constructor sets it.
		/// </summary>
		private int mMassimo = 100;
		public int Massimo
		{
			get { return mMassimo; }
			set { mMassimo = value; }
		}


		public ValoreBarraProgressione()
		{
			// Parameterless form: a continuous bar with value 0.
			this.TipoBarra = TipoBarraProgressione.Continua;
		}
		
		public ValoreBarraProgressione(int valore)
		{
			// Only the upper bound is checked, so negative values are accepted; the maximum stays
			// at 100.
			if(valore>100)
				throw new frwsys.ErroreUtente ("Il valore deve essere compreso tra 0 e 100.");
			this.Valore =valore;
			this.TipoBarra = TipoBarraProgressione.Avanzamento;
		}

		public ValoreBarraProgressione(int valore,int massimo)
		{
			// Only valore <= massimo is enforced: (150, 200) is accepted, while (5, 3) throws.
			if(massimo<valore)
				throw new frwsys.ErroreUtente ("Il valore corrente non può superare il valore massimo.");
			this.Valore =valore;			
			this.Massimo = massimo;
			this.TipoBarra = TipoBarraProgressione.Avanzamento;
		}
    }

    /// <summary>
    /// Summary description for ValoreBio.
    /// </summary>
    //=================================================================================
    [Serializable]
    public class ValoreBio
    {
		//---------------------------------------------------------------------------
		private byte[] mDati = null;
		/// <summary>
		/// Distinguishes the empty instance built by the parameterless constructor from one that
		/// carries data.
		/// </summary>
		private bool mIsNullo = false;
		private TipoOperazioneBio mtipoOperazione;

		//---------------------------------------------------------------------------
		public byte[] Dati	{get { return mDati;}}
		public bool IsNullo	{get { return mIsNullo;}}
		public TipoOperazioneBio TipoOperazione	{get { return mtipoOperazione;}}

		//---------------------------------------------------------------------------
		public ValoreBio(byte[] dati, TipoOperazioneBio to)
		{
            mDati = dati;
			mIsNullo = false;
			mtipoOperazione = to;
		}

		//---------------------------------------------------------------------------
		public ValoreBio()
		{
            // TipoOperazione keeps its enum default in the empty instance.
            mIsNullo = true;
            mDati = null;
		}
	}

	/// <summary>
	/// Summary description for ValoreCA.
	/// </summary>
	//=================================================================================
	[Serializable]
	public sealed class ValoreCA: System.Runtime.Serialization.ISerializable, System.Xml.Serialization.IXmlSerializable
    {
		//---------------------------------------------------------------------------
		private TableFacade mListaRI;
		/// <summary>
		/// Besides the row table wrapped in TableFacade, the class holds the inquiry list and its
		/// selected index, the decode column name, the text filter, the selected row id and the
		/// flags that control whether the table is sent or must be reloaded.
		/// </summary>
		private IList mListaIndagini;
		private int mSelectedIndexListaIndagini;
		private string mNomeColonnaDecodifica;
		private TipoModificaCA mTipoModificaCA;
		private string mValoreTesto;
		private int mXOIDRigaSelezionata;
		private bool mAnnullaListaRI;
		private bool mIsListaRIModificata;
		private TipologiaCA mTipoCA;
		private bool mIsListaRICompleta;
		private bool mForzaRiletturaListaRI;

		//default per la deserializzazione
		//---------------------------------------------------------------------------
        private ValoreCA()
        {
        }


		//default per la deserializzazione
		//---------------------------------------------------------------------------
        private ValoreCA(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
			// Reads back exactly the keys that GetObjectData writes. mIsListaRIModificata is never
			// stored, so a deserialized instance starts with it false, and mListaRI is null
			// whenever the sender omitted the table.
			mListaRI                    = (TableFacade)info.GetValue("mListaRI", typeof(TableFacade));
			mListaIndagini				= (IList)info.GetValue("mListaIndagini", typeof(IList));
			mXOIDRigaSelezionata		= info.GetInt32("mXOIDRigaSelezionata");
			mSelectedIndexListaIndagini = info.GetInt32("mSelectedIndexListaIndagini");
			mNomeColonnaDecodifica		= info.GetString("mNomeColonnaDecodifica");
			mValoreTesto				= info.GetString("mValoreTesto");
			mTipoModificaCA             = (TipoModificaCA)info.GetValue("mTipoModificaCA", typeof(TipoModificaCA));
			mAnnullaListaRI				= info.GetBoolean("mAnnullaListaRI");
			mIsListaRICompleta			= info.GetBoolean("mIsListaRICompleta");
			mTipoCA						= (TipologiaCA)info.GetValue("mTipoCA", typeof (TipologiaCA));
			mForzaRiletturaListaRI		= info.GetBoolean("mForzaRiletturaListaRI");
        }

		//---------------------------------------------------------------------------
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The table goes out only while it is flagged as modified and present, and sending it
            // clears the flag. Serializing the same instance twice therefore carries the table the
            // first time and null the second, unless IsListaRIModificata is set again in between.
            if (mIsListaRIModificata == true && mListaRI != null)
            {
                info.AddValue("mListaRI", mListaRI);
                mIsListaRIModificata = false;
            }
			else
                info.AddValue("mListaRI", null);

            // All other fields are written on every serialization.
            info.AddValue("mListaIndagini", mListaIndagini);
			info.AddValue("mXOIDRigaSelezionata", mXOIDRigaSelezionata);
			info.AddValue("mSelectedIndexListaIndagini", mSelectedIndexListaIndagini);
			info.AddValue("mNomeColonnaDecodifica", mNomeColonnaDecodifica);
			info.AddValue("mValoreTesto", mValoreTesto);
			info.AddValue("mTipoModificaCA", mTipoModificaCA);
			info.AddValue("mAnnullaListaRI", mAnnullaListaRI);
			info.AddValue("mIsListaRICompleta", mIsListaRICompleta);
			info.AddValue("mTipoCA", mTipoCA);
			info.AddValue("mForzaRiletturaListaRI", mForzaRiletturaListaRI);
        }

		//---------------------------------------------------------------------------
		public ValoreCA(
            DataTable listaRI,
            bool isListaRICompleta,
            int xoid,
            string valoreTesto,
            System.Collections.IList listaIndagini,
            int selectedIndexListaIndagini,
            string nomeColonnaDecodifica)
		{
			// Every table-bearing constructor sets the modified flag, so the first serialization
			// carries the table to the other side.
			this.mForzaRiletturaListaRI = false;
			this.mIsListaRIModificata = true;
			this.mAnnullaListaRI = false;
            this.mListaRI = new TableFacade(listaRI);
            this.mListaIndagini = listaIndagini;
			this.mSelectedIndexListaIndagini = selectedIndexListaIndagini;
			this.mNomeColonnaDecodifica = nomeColonnaDecodifica;
			this.mTipoModificaCA = ComFacadeGUI.FacadeComune.TipoModificaCA.Nulla;
			this.mValoreTesto = valoreTesto;
			this.mXOIDRigaSelezionata = xoid;
			this.mTipoCA = ComFacadeGUI.FacadeComune.TipologiaCA.Normale;
			// Here the caller states whether the table holds every possible row.
			this.mIsListaRICompleta = isListaRICompleta;
        }

		//---------------------------------------------------------------------------
		public ValoreCA(
			System.Data.DataTable listaRI,
			int xoid,
			string valoreTesto,
			System.Collections.IList listaIndagini,
			int selectedIndexListaIndagini,
			string nomeColonnaDecodifica)
		{
			this.mForzaRiletturaListaRI = false;
			this.mIsListaRIModificata = true;
			this.mAnnullaListaRI = false;
			this.mListaRI = new TableFacade(listaRI);
			this.mListaIndagini = listaIndagini;
			this.mSelectedIndexListaIndagini = selectedIndexListaIndagini;
			this.mNomeColonnaDecodifica = nomeColonnaDecodifica;
			this.mTipoModificaCA = ComFacadeGUI.FacadeComune.TipoModificaCA.Nulla;
			this.mValoreTesto = valoreTesto;
			this.mXOIDRigaSelezionata = xoid;
			this.mTipoCA = ComFacadeGUI.FacadeComune.TipologiaCA.Normale;

			// Calcolo eventuale stato di completamento della lista modificata, se
			// il valoreTesto è stringa vuota (ovvero è assente il filtro testuale) e listRI non è nullo
			// devo assumere che quella contenuta dentro al ValoreCA è dimagnitudine idoneaa soddisfare
			// tutte le richieste di aggiornamento del filtro a file di indagine (quindi diciamo completa)
			if(listaRI != null && valoreTesto == string.Empty)
			{
				// A null valoreTesto counts as a filter: only the exact empty string, together
				// with a non-null table, marks the list as complete.
				mIsListaRICompleta = true;
			}
			else
			{
				mIsListaRICompleta = false;
			}
		}

		//---------------------------------------------------------------------------
		public ValoreCA(
			System.Data.DataTable listaRI,
			int xoid,
			string valoreTesto,
			string nomeColonnaDecodifica)
		{
			this.mForzaRiletturaListaRI = false;
			this.mIsListaRIModificata = true;
			this.mAnnullaListaRI = false;
			this.mListaRI = new TableFacade(listaRI);
			// Without an inquiry list, a one-item list "Tutto" is used, and it is selected at
			// index 0.
			string[] tutto = {"Tutto"};
			this.mListaIndagini = tutto;
			this.mSelectedIndexListaIndagini = 0;
			this.mNomeColonnaDecodifica = nomeColonnaDecodifica;
			this.mTipoModificaCA = ComFacadeGUI.FacadeComune.TipoModificaCA.Nulla;
			this.mValoreTesto = valoreTesto;
			this.mXOIDRigaSelezionata = xoid;
			this.mTipoCA = ComFacadeGUI.FacadeComune.TipologiaCA.Normale;

			// Calcolo eventuale stato di completamento della lista modificata, se
			// il valoreTesto è stringa vuota (ovvero è assente il filtro testuale) e listRI non è nullo
			// devo assumere che quella contenuta dentro al ValoreCA è dimagnitudine idoneaa soddisfare
			// tutte le richieste di aggiornamento del filtro a file di indagine (quindi diciamo completa)
			if(listaRI != null && valoreTesto == string.Empty)
			{
				mIsListaRICompleta = true;
			}
			else
			{
				mIsListaRICompleta = false;
			}
		}

		//---------------------------------------------------------------------------
		public ValoreCA(
            TipoModificaCA tipoModifica,
            int selectedIndexListaIndagini,
            int xoid,
            string ricerca)
		{
		  	// Builds a change request with no table to send; the modified flag stays false.
		  	this.mForzaRiletturaListaRI = false;
			this.mIsListaRICompleta = false;
			this.mIsListaRIModificata = false;
			this.mAnnullaListaRI = false;
			this.mTipoCA = ComFacadeGUI.FacadeComune.TipologiaCA.Normale;
            this.mTipoModificaCA = tipoModifica;

            // Ricerca, Indagine and XOID each store and check their own value, then jump to
            // Cancellazione, which clears the list, the inquiries and the decode column. For
            // example, XOID with xoid 12 gives mXOIDRigaSelezionata 12 and mListaRI null, while
            // xoid -1 throws.
            switch (tipoModifica)
            {
                case ComFacadeGUI.FacadeComune.TipoModificaCA.Ricerca:
					this.mValoreTesto = ricerca;
                    goto case ComFacadeGUI.FacadeComune.TipoModificaCA.Cancellazione;

                case ComFacadeGUI.FacadeComune.TipoModificaCA.Indagine:
					if(selectedIndexListaIndagini < 0)
                        throw new frwsys.ErroreClient("Modifica CA non valida, indicare selectedIndexListaIndagini>=0 per TipoModificaCA.Indagine");
					this.mSelectedIndexListaIndagini = selectedIndexListaIndagini;
                    goto case ComFacadeGUI.FacadeComune.TipoModificaCA.Cancellazione;

                case ComFacadeGUI.FacadeComune.TipoModificaCA.XOID:
					if(xoid < 0)
                        throw new frwsys.ErroreClient("Modifica CA non valida, indicare xoid>=0 per TipoModificaCA.XOID");
					this.mXOIDRigaSelezionata = xoid;
                    goto case ComFacadeGUI.FacadeComune.TipoModificaCA.Cancellazione;

				case ComFacadeGUI.FacadeComune.TipoModificaCA.Nulla:
                    throw new frwsys.ErroreClient("Modifica nulla non consentita");

                case ComFacadeGUI.FacadeComune.TipoModificaCA.Cancellazione:
                    this.mListaRI = null;
                    this.mListaIndagini = null;
                    this.mNomeColonnaDecodifica = string.Empty;
                    break;

                default:
                    throw new frwsys.ErroreInternoFramework("Caso non previsto");
            }
		}

		//---------------------------------------------------------------------------
		public bool CheckColonnaDecodifica(System.Data.DataTable listaRI)
		{
			// False when no table is given or when the table lacks the column named by
			// mNomeColonnaDecodifica.
			if (listaRI		!= null				&& 
				listaRI.Columns.Contains(mNomeColonnaDecodifica))
				return true;

			return false;
		}

		//---------------------------------------------------------------------------
		public string NomeColonnaDecodifica		{get { return this.mNomeColonnaDecodifica; }}
		public TipoModificaCA TipoModificaCA	{get { return this.mTipoModificaCA; }}

		// Se true la mListaRI contenuta rappresenta una lista avente tutti i record possibili,
		// altrimenti mListaRI non è completa (proviene da un'aggiornamento dietro filtro testuale
		// per esempio)
		//---------------------------------------------------------------------------
		public bool IsListaRICompleta
		{
			get { return this.mIsListaRICompleta;}
			set {this.mIsListaRICompleta = value;}
		}

		//---------------------------------------------------------------------------
		public bool ForzaRiletturaListaRI
		{
			get { return this.mForzaRiletturaListaRI;}
			set {this.mForzaRiletturaListaRI = value ;}
		}

		//---------------------------------------------------------------------------
		public TipologiaCA TipoCA
		{
			get {return mTipoCA;} 
			set{
				// A non-Normale (tree) type needs the row indentation column, but only when a
				// wrapped table is present; with no table, any value is accepted.
				if (value != ComFacadeGUI.FacadeComune.TipologiaCA.Normale &&
					this.mListaRI != null && this.mListaRI.Tabella != null && !this.mListaRI.Tabella.Columns.Contains("frwIndentazioneRigaTabella"))
					throw new frwsys.ErroreInterno("Per impostare il CA in modalità albero è necessario che la lista contenga la colonna di indentazione riga");
				mTipoCA = value;
			}
		}

		//---------------------------------------------------------------------------
		public IList ListaIndagini
		{
			get { return this.mListaIndagini; }
			set { this.mListaIndagini = value; }
		}

		//---------------------------------------------------------------------------
		public DataTable ListaRI
		{
			get 
			{
				// Null after Cancellazione or AnnullaListaRI, or in a deserialized instance whose
				// sender omitted the table.
				if (this.mListaRI == null)
					return null;
				else
					return this.mListaRI.Tabella; 
			}
		}

		//---------------------------------------------------------------------------
		public int SelectedIndexListaIndagini
		{
			get { return this.mSelectedIndexListaIndagini; }
			set { this.mSelectedIndexListaIndagini = value; }
		}

		//---------------------------------------------------------------------------
		public int XOIDRigaSelezionata
		{
			get { return this.mXOIDRigaSelezionata; }
			set { this.mXOIDRigaSelezionata = value; }
		}

		//---------------------------------------------------------------------------
		public string ValoreTesto
		{
			get { return this.mValoreTesto; }
			set { this.mValoreTesto = value; }
		}

		//---------------------------------------------------------------------------
		public bool AnnullaListaRI
		{
			get { return this.mAnnullaListaRI; }
			set 
			{ 
				// Only true has an effect, and once set the flag cannot be cleared through this
				// setter. It drops the table and sets the selected row to -1 when there is no text
				// filter, or to -2 when there is one.
				if (value == true)
				{
					this.mListaRI = null;
					this.mAnnullaListaRI = true;
					if (string.IsNullOrEmpty(this.mValoreTesto))
						this.mXOIDRigaSelezionata = -1;
					else
						// Piglio il primo della lista
						this.mXOIDRigaSelezionata = -2;

					// Anche se richiesto specificatamente di annullare la mListaRI devo assumere che
					// la lista interna non sia completa. Per tanto nello stato di lista incompleta si puo'
					// verificare uno dei casi seguenti:
					// a) mListaRI contiene solo le righe che soddisfano il filtro testuale dell'indagine selezionta
					// b) mListaRI è null quindi siccome non sono in grado di definire se lo stato
					//	  sia completo oppure no assumo la più restrittiva e verifico di riprendere
					//    la lista in ogeni caso 
					this.mIsListaRICompleta = false;
				}
			}
		}


		//---------------------------------------------------------------------------
		public bool IsListaRIModificata
		{
			// Setting this to true makes the next GetObjectData include the table again, provided
			// one is present.
			get { return this.mIsListaRIModificata; }
			set { this.mIsListaRIModificata = value; }
		}
		
		
		//-----------------------------------------------------------------------
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			// Returning null is the usual answer for IXmlSerializable implementations that supply
			// no schema.
			return null;
		}

		//-----------------------------------------------------------------------
		public void ReadXml(System.Xml.XmlReader reader)
		{
		}

		//-----------------------------------------------------------------------
		public void WriteXml(System.Xml.XmlWriter writer)
		{
		}
	}
}
