/*
 * Pairs an answer option with the text entered for it.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class QModelloXRisposta
	{
		#region Dichiarazioni

		string mTesto;
		QModelloRisposta mRispostaAssociata;

		public string Testo
		{
			get { return mTesto; }
			set { mTesto = value; }
		}

		public QModelloRisposta RispostaAssociata
		{
			get { return mRispostaAssociata; }
			set { mRispostaAssociata = value; }
		} 
		#endregion Dichiarazioni

		#region Costruttori
		public QModelloXRisposta(
            QModelloRisposta rispostaAssociata)
		{
			// Empty rather than null, so readers of Testo need no null check when the option has
			// no typed text.
			mTesto = string.Empty;
			mRispostaAssociata = rispostaAssociata;
		}

		public QModelloXRisposta(
            QModelloRisposta rispostaAssociata,
            string testo)
		{
			mTesto = testo;
			mRispostaAssociata = rispostaAssociata;
		}
		#endregion Costruttori
	}
}
