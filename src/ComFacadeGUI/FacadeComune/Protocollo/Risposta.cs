/*
 * Base response to one request, identified by its request id. It can also carry print values, kept
 * in the order they were added, and one Excel export request, where the last one set replaces any
 * earlier one.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Generic;


	[Serializable()]
	public class Risposta : IRisposta
	{
		private ComClient pComClient;
		private ArrayList mValoreStampa;
		private EsportazioneExcel mEsportazioneExcel;
		private long mIdRichiesta;
		private bool mIsRispostaAsincrona;

		public Risposta(long idRichiesta, ComClient comClient)
		{
			pComClient = comClient;
			mIdRichiesta = idRichiesta;
			mValoreStampa = null;
			mEsportazioneExcel = null;
			mIsRispostaAsincrona = false;
		}

		public Risposta(long idRichiesta)
		{
			pComClient = null;
			mIdRichiesta = idRichiesta;
			mValoreStampa = null;
			mEsportazioneExcel = null;
			mIsRispostaAsincrona = false;
		}

		public bool IsRispostaAsincrona
		{
			get
			{
				return mIsRispostaAsincrona;
			}
			set
			{
				mIsRispostaAsincrona = value;
			}
		}

		public long IdRichiesta
		{
			get
			{
				return mIdRichiesta;
			}
		}

		public ComClient ComClient
		{
			get
			{
				return pComClient;
			}
			set
			{
				pComClient = value;
			}
		}

		/// <summary>
		/// The list is created on first use.
		/// </summary>
		public void AggiungiRispostaStampa(ValoreStampa vs)
		{
			if(mValoreStampa == null) mValoreStampa = new ArrayList();
			mValoreStampa.Add(vs);
		}

		public void EseguiEsportazioneExcel(string pathGriglia, bool isDragDrop)
		{
			mEsportazioneExcel = new EsportazioneExcel();
			mEsportazioneExcel.PathGriglia = pathGriglia;
			mEsportazioneExcel.IsDragDrop = isDragDrop;
		}

		public EsportazioneExcel GetEsportazioneExcel()
		{
			return mEsportazioneExcel;
		}

		public IList GetRispostaStampa()
		{
			if (mValoreStampa != null) 
			{
				return mValoreStampa;
			}
			else 
			{
				// With no print values an empty array is returned, so callers never receive null.
				return new ValoreStampa[0];
			}
		}

		[Serializable()]
		public class EsportazioneExcel
		{
			public string PathGriglia;
			public bool IsDragDrop;
		}
	}
}
