/*
 * A response reporting an error for a request. It carries the request id, the error kind and a
 * message, all fixed at construction.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;

	[Serializable()]
	public class ErroreClientServer : Risposta
	{
		private TipoErrore mTipoErrore;
		private string mMessagio;

		public ErroreClientServer(long idRichiesta, TipoErrore tipoErrore, string messaggio) :
            base(idRichiesta)
		{
            mTipoErrore =tipoErrore;
			mMessagio = messaggio;
		}

		public TipoErrore TipoErrore
		{
			get
			{
				return mTipoErrore;
			}
		}

		public string Messaggio
		{
			get
			{
				return mMessagio;
			}
		}
	}
}
