//=============================================================================
// Sostituto (stand-in) di Belikov.GenuineChannels.
// La libreria Genuine Channels è di terze parti e non è disponibile: qui ci
// sono soltanto i tipi e i membri usati da UtilityComFacGui (ConfiguraCanaleClient,
// ConfiguraCanaleServer, ConfiguraSicurezzaClient).
// Il trasporto è passato al TcpChannel di System.Runtime.Remoting: il canale
// "gtcp" accetta URL gtcp:// e li gira come tcp:// al TcpChannel interno.
// Chiavi, sessioni di sicurezza e log non hanno effetto (niente DES, niente
// compressione); le proprietà proprie di Genuine vengono ignorate.
//=============================================================================
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;

using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.Security;

namespace Belikov.GenuineChannels.Logbook
{
	//=========================================================================
	public static class GenuineLoggingServices
	{
		// Nessun log: il sostituto non scrive file
		public static void SetUpLoggingToFile(string nomeFile, string opzioni)
		{
		}
	}
}

namespace Belikov.GenuineChannels.Connection
{
	//=========================================================================
	public enum GenuineConnectionType
	{
		None = 0,
		Persistent = 1,
	}
}

namespace Belikov.GenuineChannels.Security
{
	//=========================================================================
	public interface IKeyProvider
	{
	}

	//=========================================================================
	public interface IKeyStore
	{
		void SetKey(string nome, IKeyProvider provider);
	}

	//=========================================================================
	public class KeyProvider_Basic : IKeyProvider
	{
	}

	//=========================================================================
	public class KeyProvider_KnownSymmetric : IKeyProvider
	{
		// L'algoritmo non viene usato: il sostituto non cripta
		public KeyProvider_KnownSymmetric(SymmetricAlgorithm algoritmo)
		{
		}
	}

	//=========================================================================
	public class KeyProvider_SelfEstablishingSymmetric : IKeyProvider
	{
	}

	//=========================================================================
	public enum SecuritySessionAttributes
	{
		None = 0,
		EnableCompression = 1,
	}

	//=========================================================================
	public class SecuritySessionParameters
	{
		/// <summary>
		/// This stub drops every argument. In Genuine Channels these values define the session
		/// (name, compression, timeouts, connection type), so here the settings a caller passes
		/// have no effect.
		/// </summary>
		public SecuritySessionParameters(string nome, SecuritySessionAttributes attributi, TimeSpan timeout,
			GenuineConnectionType tipoConnessione, string nomeConnessione, TimeSpan chiusuraDopoInattivita,
			string utenteRemoto)
		{
		}
	}

	//=========================================================================
	public static class SecuritySessionServices
	{
		public static SecuritySessionParameters DefaultSecuritySession { get; set; }
	}
}

namespace Belikov.GenuineChannels.DotNetRemotingLayer
{
	//=========================================================================
	public interface ITransportContext
	{
		IKeyStore IKeyStore { get; }
	}

	//=========================================================================
	// Contesto di trasporto: tiene soltanto le chiavi registrate
	internal class ContestoTrasporto : ITransportContext, IKeyStore
	{
		private readonly Dictionary<string, IKeyProvider> chiavi = new Dictionary<string, IKeyProvider>();

		public IKeyStore IKeyStore
		{
			get { return this; }
		}

		public void SetKey(string nome, IKeyProvider provider)
		{
			lock (chiavi)
				chiavi[nome] = provider;
		}
	}

	//=========================================================================
	public abstract class BasicChannelWithSecurity
	{
		private readonly ITransportContext contesto = new ContestoTrasporto();

		public ITransportContext ITransportContext
		{
			get { return contesto; }
		}
	}
}

namespace Belikov.GenuineChannels.GenuineHttp
{
	//=========================================================================
	// Usato solo in un test "is": nessuna implementazione
	public class GenuineHttpClientChannel : BasicChannelWithSecurity
	{
	}
}

namespace Belikov.GenuineChannels.GenuineTcp
{
	//=========================================================================
	// Canale "gtcp": gira tutto a un TcpChannel interno, traducendo gli URL
	public class GenuineTcpChannel : BasicChannelWithSecurity, IChannelSender, IChannelReceiver
	{
		private const string Nome = "gtcp";
		private const string SchemaGenuine = "gtcp://";
		private const string SchemaTcp = "tcp://";

		private readonly TcpChannel canale;

		//---------------------------------------------------------------------
		public GenuineTcpChannel(IDictionary proprieta, IClientChannelSinkProvider clientProvider,
			IServerChannelSinkProvider serverProvider)
		{
			// Delle proprietà Genuine si tiene solo la porta
			IDictionary props = new Hashtable();
			props["name"] = Nome;
			if (proprieta != null && proprieta.Contains("port"))
				props["port"] = proprieta["port"];

			canale = new TcpChannel(props, clientProvider, serverProvider);
		}

		//---------------------------------------------------------------------
		// gtcp://... -> tcp://...; null se l'URL non è gtcp
		internal static string ATcp(string url)
		{
			if (url == null || !url.StartsWith(SchemaGenuine, StringComparison.OrdinalIgnoreCase))
				return null;
			return SchemaTcp + url.Substring(SchemaGenuine.Length);
		}

		// tcp://... -> gtcp://...
		private static string AGenuine(string url)
		{
			if (url == null || !url.StartsWith(SchemaTcp, StringComparison.OrdinalIgnoreCase))
				return url;
			return SchemaGenuine + url.Substring(SchemaTcp.Length);
		}

		private static string[] AGenuine(string[] urls)
		{
			if (urls == null)
				return new string[0];
			string[] ris = new string[urls.Length];
			for (int i = 0; i < urls.Length; i++)
				ris[i] = AGenuine(urls[i]);
			return ris;
		}

		//---------------------------------------------------------------------
		// IChannel
		public string ChannelName
		{
			get { return Nome; }
		}

		public int ChannelPriority
		{
			get { return canale.ChannelPriority; }
		}

		public string Parse(string url, out string objectURI)
		{
			objectURI = null;
			string urlTcp = ATcp(url);
			if (urlTcp == null)
				return null;
			return AGenuine(canale.Parse(urlTcp, out objectURI));
		}

		//---------------------------------------------------------------------
		// IChannelSender
		public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
		{
			objectURI = null;

			// Senza URL si cerca un indirizzo gtcp nei dati del canale remoto
			if (url == null)
			{
				IChannelDataStore dati = remoteChannelData as IChannelDataStore;
				if (dati == null || dati.ChannelUris == null)
					return null;
				foreach (string uri in dati.ChannelUris)
				{
					if (ATcp(uri) != null)
					{
						url = uri;
						break;
					}
				}
			}

			// Gli URL non gtcp restano agli altri canali (per esempio "tcp")
			string urlTcp = ATcp(url);
			if (urlTcp == null)
				return null;

			IMessageSink sink = canale.CreateMessageSink(urlTcp, remoteChannelData, out objectURI);
			if (sink == null)
				return null;
			return new SinkGenuine(sink);
		}

		//---------------------------------------------------------------------
		// IChannelReceiver
		public object ChannelData
		{
			get
			{
				ChannelDataStore dati = canale.ChannelData as ChannelDataStore;
				if (dati == null)
					return null;
				return new ChannelDataStore(AGenuine(dati.ChannelUris));
			}
		}

		public string[] GetUrlsForUri(string objectURI)
		{
			if (canale.ChannelData == null)
				return new string[0];
			return AGenuine(canale.GetUrlsForUri(objectURI));
		}

		public void StartListening(object data)
		{
			canale.StartListening(data);
		}

		public void StopListening(object data)
		{
			canale.StopListening(data);
		}

		//=====================================================================
		// Riscrive "__Uri" da gtcp:// a tcp:// prima di passare il messaggio:
		// altrimenti il server risponde "Requested service not found"
		private class SinkGenuine : IMessageSink
		{
			private readonly IMessageSink successivo;

			public SinkGenuine(IMessageSink successivo)
			{
				this.successivo = successivo;
			}

			private static void Traduci(IMessage msg)
			{
				string urlTcp = ATcp(msg.Properties["__Uri"] as string);
				if (urlTcp != null)
					msg.Properties["__Uri"] = urlTcp;
			}

			public IMessageSink NextSink
			{
				get { return successivo; }
			}

			public IMessage SyncProcessMessage(IMessage msg)
			{
				Traduci(msg);
				return successivo.SyncProcessMessage(msg);
			}

			public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
			{
				Traduci(msg);
				return successivo.AsyncProcessMessage(msg, replySink);
			}
		}
	}
}

namespace GenuineChannels.Logging
{
	// Deve solo esistere: "using GenuineChannels.Logging;" non ne usa nulla
}
