/*
 * Models one questionnaire question: its order, number, nesting level, text and kind. It holds the
 * answer options the question offers and, once set, the answer given. The options sit in a
 * SortedDictionary, so walking it yields them in ascending key order.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class QModelloDomanda
	{
		#region Dichiarazioni

		public enum QTipoDomanda
		{
			Aperta,
			SceltaSingola,
			SceltaMultipla,
			Nota
		}

		int mOrdine;
		string mNumero;
		int mLivello;
		string mTesto;
		QTipoDomanda mTipo;
		/// <summary>
		/// Created in the constructor and exposed read-only, so callers add options to this same
		/// instance.
		/// </summary>
		SortedDictionary<int, QModelloRisposta> mModelliRisposta;

		/// <summary>
		/// Null until a caller assigns the answer.
		/// </summary>
		QRisposta mRisposta;
		
		public int Ordine
		{
			get { return mOrdine; }
			set { mOrdine = value; }
		}

		public string Numero
		{
			get { return mNumero; }
			set { mNumero = value; }
		}

		public int Livello
		{
			get { return mLivello; }
			set { mLivello = value; }
		}
		
		public string Testo
		{
			get { return mTesto; }
			set { mTesto = value; }
		}

		public QTipoDomanda Tipo
		{
			get { return mTipo; }
			set { mTipo = value; }
		}
		
		public SortedDictionary<int, QModelloRisposta> ModelliRisposta
		{
			get { return mModelliRisposta; }
		}

		public QRisposta Risposta
		{
			get { return mRisposta; }
			set { mRisposta = value; }
		} 
		#endregion Dichiarazioni

		#region Costruttori
		public QModelloDomanda()
		{
			mModelliRisposta = new SortedDictionary<int, QModelloRisposta>();
		}
		#endregion Costruttori
	}
}
