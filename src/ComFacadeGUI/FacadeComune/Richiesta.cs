/*
 * Holds the request, client and session identifiers of one client request, fixed by the
 * constructor and read-only afterwards, and is serializable so it can be passed by value.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Richiesta di un client inoltrata al broker
	/// </summary>
	[Serializable()]
	public class Richiesta : IRichiesta
	{
		private long mIdRichiesta;
		private ulong mIdClient;
		private ulong mIdSessione;

		public Richiesta(long idRichiesta, ulong idClient, ulong idSessione)
		{
			mIdRichiesta = idRichiesta;
			mIdClient = idClient;
			mIdSessione = idSessione;
		}

		public long IdRichiesta
		{
			get { return mIdRichiesta; }
		}

		public ulong IdClient
		{
			get { return mIdClient; }
		}

		public ulong IdSessione
		{
			get { return mIdSessione; }
		}
	}
}
