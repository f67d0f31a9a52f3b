using System;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Dati di accesso a frw (utente e password) cifrati con la chiave pubblica del server
	/// </summary>
	[Serializable()]
	public class DatiLogin
	{
		private byte[] mDatiCifrati;

		public DatiLogin(byte[] datiCifrati)
		{
			// The array reference is stored as given, so later changes the caller makes to it show
			// through DatiCifrati.
			mDatiCifrati = datiCifrati;
		}

		public byte[] DatiCifrati
		{
			get { return mDatiCifrati; }
		}
	}

	/// <summary>
	/// Dettagli del client necessari al server
	/// </summary>
	[Serializable()]
	public class InfoClient
	{
	}

	/// <summary>
	/// Livelli di criptazione del canale remoto
	/// </summary>
	[Serializable()]
	public enum LivelloCriptazione
	{
		None, Des, SelfEstablishing
	}
}
