/*
 * A questionnaire: a title and its questions, kept in a SortedDictionary so they are listed in
 * ascending key order.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class ValoreQuestionario
	{
		#region Dichiarazioni

		string mTitolo;
		SortedDictionary<int, QModelloDomanda> mDomande;

		public string Titolo
		{
			get { return mTitolo; }
			set { mTitolo = value; }
		}

		public SortedDictionary<int, QModelloDomanda> Domande
		{
			get { return mDomande; }
		} 

		#endregion Dichiarazioni

		#region Costruttori
		public ValoreQuestionario(string titolo)
		{
			mTitolo = titolo;

			// Created here and exposed without a setter, so callers fill this same dictionary.
			mDomande = new SortedDictionary<int, QModelloDomanda>();
		}
		#endregion Costruttori
	}
}
