using System;
using frwStampe.Enumerazioni;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Esito di una stampa fiscale: stato della stampante, numeri di scontrino e di chiusura e valore letto dal comando
	/// </summary>
	[Serializable()]
	public class EsitoStampa
	{
		private ValoreEsito mEsito;
		private StatoStampante mStatoStampante;
		private int mNumeroScontrino;
		/// <summary>
		/// This is nullable, unlike NumeroScontrino, so callers must handle a missing closing
		/// number.
		/// </summary>
		private int? mNumeroChiusura;
		private bool mIsRegistratoreTelematico;

		/// <summary>
		/// Every value is fixed at construction. Only ValoreOut can be set afterwards.
		/// </summary>
		public EsitoStampa(ValoreEsito esito, ValoreStampa valore, StatoStampante statoStampante, int numeroScontrino, int? numeroChiusura, bool isRegistratoreTelematico)
		{
			mEsito = esito;
			mStatoStampante = statoStampante;
			mNumeroScontrino = numeroScontrino;
			mNumeroChiusura = numeroChiusura;
			mIsRegistratoreTelematico = isRegistratoreTelematico;
		}

		public ValoreEsito Esito
		{
			get { return mEsito; }
		}

		public StatoStampante StatoStampante
		{
			get { return mStatoStampante; }
		}

		public int NumeroScontrino
		{
			get { return mNumeroScontrino; }
		}

		public int? NumeroChiusura
		{
			get { return mNumeroChiusura; }
		}

		public bool IsRegistratoreTelematico
		{
			get { return mIsRegistratoreTelematico; }
		}

		/// <summary>
		/// Valore letto dalla stampante dai comandi che leggono (stato, matricola, aliquote, reparti, chiusura)
		/// </summary>
		public object ValoreOut { get; set; }
	}
}
