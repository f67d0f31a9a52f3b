/*
 * Describes one report subtotal: the metric column it aggregates, its aggregation function and the
 * break columns it groups by. CompareTo acts as an equality test rather than an ordering,
 * returning 0 for matching settings and 1 otherwise, and Clone returns a copy with its own break
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Descrizione di riepilogo per FrwSubTotale.
	/// </summary>
	[Serializable]
	public class FrwSubTotale : IComparable
	{
		#region Attributi privati
		private string mNome;
		private string mNomeColonnaMetrica;
		private FAggregazioneSubTot mFunzioneAggregazione;
		private IList mListaRotture;
		#endregion Attributi privati

		/// <summary>
		/// The break list is stored by reference, so later changes by the caller show through
		/// ListaRotture.
		/// </summary>
		public FrwSubTotale(string nome, string nomeColonnaMetrica, FAggregazioneSubTot funzione, IList listaRotture)
		{
			mNome = nome;
			mNomeColonnaMetrica = nomeColonnaMetrica;
			mFunzioneAggregazione = funzione;
			mListaRotture = listaRotture;
		}

		public string Nome
		{
			get { return mNome; }
			set { mNome = value; }
		}

		public string NomeColonnaMetrica
		{
			get { return mNomeColonnaMetrica; }
			set { mNomeColonnaMetrica = value; }
		}

		public FAggregazioneSubTot FunzioneAggregazione { get { return mFunzioneAggregazione; } }

		public IList ListaRotture { get { return mListaRotture; } }

		#region Metodi IComparable


		public int CompareTo(Object obj)
		{
			if (obj is FrwSubTotale)
			{
				FrwSubTotale item = (FrwSubTotale)obj;

				// When automatic title replacement is on, names are ignored, so subtotals
				// differing only in name compare as equal.
				if (ValoreStampa.SostituzioneAutomaticaTitoliReport == false && mNome != item.mNome)
				{
					return 1;
				}
				if (mNomeColonnaMetrica != item.mNomeColonnaMetrica)
				{
					return 1;
				}
				if (FunzioneAggregazione != item.FunzioneAggregazione)
				{
					return 1;
				}
				// Two null lists match; one null or differing counts give 1. Entries compare in
				// order by ToString, e.g. [A,B] against [A,C] gives 1 at index 1.
				if ((ListaRotture != null && item.ListaRotture == null) ||
					(ListaRotture == null && item.ListaRotture != null) ||
					(ListaRotture != null && item.ListaRotture != null && ListaRotture.Count != item.ListaRotture.Count))
				{
					return 1;
				}
				else if (ListaRotture != null)
				{
					for (int w = 0; w < ListaRotture.Count; w++)
					{
						if (ListaRotture[w].ToString() != item.ListaRotture[w].ToString())
						{
							return 1;
						}
					}
				}
			}
			else
			{
				// A null argument also lands here, since the type test fails.
				throw new Exception("FrwSubTotale.CompareTo: Il tipo passato non è corretto.");
			}
			return 0;
		}

		#endregion Metodi IComparable


		public FrwSubTotale Clone()
		{
			// A null list stays null; each entry is cast to String, so the list must hold strings.
			List<String> rotture = null;
			if (this.ListaRotture != null)
			{
				rotture = new List<String>();
				foreach (String rottura in this.ListaRotture)
				{
					rotture.Add(rottura);
				}
			}

			return new FrwSubTotale(
				this.Nome,
				this.NomeColonnaMetrica,
				this.FunzioneAggregazione,
				rotture);
		}
	}
}
