using System;
using System.Collections;
using System.Security.Cryptography;

namespace ComFacadeGUI.Starter
{
	/// <summary>
	/// Servizio di aggiornamento automatico dei client
	/// </summary>
	public interface IGestoreVersioni
	{
		string GetMessaggioBenvenuto(string messaggio);
		Hashtable GetVersioniClient(Version versioneStart);
		Hashtable GetVersioniClientStart(Version versioneStart);
		byte[] GetAssemblyClient(byte[] login, IList fileRichiesti);
		byte[] GetAssemblyClientStart(byte[] login);
		RSAParameters GetChiavePubblica();
		Hashtable GetParametriClientLive();
	}

	public abstract class UtilityStarter
	{
		/// <summary>
		/// Cifra il messaggio con la chiave pubblica del server (speculare a GestoreVersioni.DecriptaMessaggio)
		/// </summary>
		public static byte[] CriptaMessaggio(RSAParameters chiavePubblica, string messaggio)
		{
			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
			{
				rsa.ImportParameters(chiavePubblica);
				// UTF-16 and PKCS#1 v1.5 padding must match DecriptaMessaggio. With the default
				// 1024-bit key the plaintext is at most 117 bytes, that is 58 characters.
				return rsa.Encrypt(new System.Text.UnicodeEncoding().GetBytes(messaggio), false);
			}
		}
	}
}
