/*
 * Holds the answer given to a question: free text plus the list of options chosen, each with its
 * own text.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class QRisposta
	{
		#region Dichiarazioni

		string mTesto;
		List<QModelloXRisposta> mRisposteAssociate;

		public string Testo
		{
			get { return mTesto; }
			set { mTesto = value; }
		}

		public List<QModelloXRisposta> RisposteAssociate
		{
			get { return mRisposteAssociate; }
		} 
		#endregion Dichiarazioni

		#region Costruttori
		/// <summary>
		/// Testo stays null here. Only the list is created, and it exists after either constructor.
		/// </summary>
		public QRisposta()
		{
			mRisposteAssociate = new List<QModelloXRisposta>();
		}

		public QRisposta(
            string testo)
		{
			mTesto = testo;
			mRisposteAssociate = new List<QModelloXRisposta>();
		}
		#endregion Costruttori
	}
}
