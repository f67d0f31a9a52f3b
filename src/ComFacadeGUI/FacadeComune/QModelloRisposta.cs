/*
 * One answer option of a question: its position, its text, and whether it takes free text.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class QModelloRisposta
    {
        #region Dichiarazioni

        int mOrdine;
		string mTesto;
		/// <summary>
		/// Set through the constructor. It marks an option that lets the user type their own text.
		/// </summary>
		bool mIsAperta;

		public int Ordine
		{
			get { return mOrdine; }
			set { mOrdine = value; }
		}

		public string Testo
		{
			get { return mTesto; }
			set { mTesto = value; }
		}

		public bool IsAperta
		{
			get { return mIsAperta; }
			set { mIsAperta = value; }
		} 
		#endregion Dichiarazioni

		#region Costruttori
		public QModelloRisposta(
            int ordine,
            string testo,
            bool isAperta)
		{
			mOrdine = ordine;
			mTesto = testo;
			mIsAperta = isAperta;
		}
		#endregion Costruttori
	}
}
