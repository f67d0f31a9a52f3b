using System;
using System.Collections;
using System.Collections.Generic;

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class FrwSubTotali : IComparable
	{

		#region Attributi privati

		private IList mListaRotture;

		/// <summary>
		/// Lista delle colonne per cui effettuare il subtotale
		/// </summary>
		private IList subtotali;

		/// <summary>
		/// Indica se calcolare i totali
		/// </summary>
		private bool mCalcolaTotali;

		#endregion Attributi privati

		#region Metodi pubblici

		/// <summary>
		/// Ritorna un oggetto <see cref="FrwSubTotali" /> nullo: Utilizzato per inizializzare l'attributo
		/// dell'oggetto di amministrazione.
		/// </summary>
		/// <returns>FrwSubTotali</returns>
		public static FrwSubTotali GetSubTotaliNulli()
		{
			// Null breaks make IsNullo true. This is the empty placeholder.
			return new FrwSubTotali(null, null, false);
		}

		/// <summary>
		/// Costruttore pubblico
		/// </summary>
		/// <param name="listaRotture">Lista delle colonne su cui effettuare la rottura</param>
		/// <param name="subTotali">Lista delle colonne su cui effettuare il subtotale</param>
		/// <param name="calcolaTotali">Variabile booleana che informa se effettuare il totale</param>
		public FrwSubTotali(IList listaRotture, IList subTotali, bool calcolaTotali)
		{
			mCalcolaTotali = calcolaTotali;
			mListaRotture = listaRotture;
			subtotali = subTotali;
		}

		/// <summary>
		/// Costruttore pubblico: senza totali
		/// </summary>
		/// <param name="listaRotture">Rotture</param>
		public FrwSubTotali(IList listaRotture)
		{
			mListaRotture = listaRotture;
			subtotali = null;
			mCalcolaTotali = false;
		}

		#endregion Metodi pubblici

		#region Proprieta' pubbliche

		/// <summary>
		/// Ritorna la lista delle rotture
		/// </summary>
		public IList ListaRotture { get { return mListaRotture; } }

		/// <summary>
		/// Ritorna la lista dei subtotali
		/// </summary>
		public IList SubTotali { get { return subtotali; } }

		/// <summary>
		/// Ritorna l'attributo CalcolaTotali
		/// </summary>
		public bool CalcolaTotali { get { return mCalcolaTotali; } }

		/// <summary>
		/// Indica se l'oggetto è nullo
		/// </summary>
		public bool IsNullo
		{
			get
			{
				// Only the break list decides emptiness. Subtotals and CalcolaTotali are not
				// checked.
				if (mListaRotture == null)
					return true;
				return false;
			}
		}

		#endregion Proprieta' pubbliche

		#region Metodi IComparable

		/// <summary>
		/// Confronta due oggetti della stessa tipologia e ritorna un intero in base all'esito del confronto stesso
		/// </summary>
		/// <param name="obj">L'oggetto per il confronto</param>
		/// <returns>0 e uguale, 1 diverso</returns>
		public int CompareTo(Object obj)
		{
			// Returns 0 when equal and 1 otherwise, never negative. The totals flag is checked
			// first, then breaks, then subtotals.
			if (obj is FrwSubTotali)
			{
				FrwSubTotali top = (FrwSubTotali)obj;

				if (mCalcolaTotali != top.mCalcolaTotali)
				{
					return 1;
				}
				else
				{
					// A null list differs from a non-null one, even an empty one. Equal counts are
					// required before the indexed loop.
					if ((ListaRotture != null && top.ListaRotture == null)
						|| (ListaRotture == null && top.ListaRotture != null)
						|| (ListaRotture != null && top.ListaRotture != null && ListaRotture.Count != top.ListaRotture.Count))
					{
						return 1;
					}
					else if (ListaRotture != null)
					{
						for (int q = 0; q < ListaRotture.Count; q++)
						{
							if (ListaRotture[q].ToString() != top.ListaRotture[q].ToString())
							{
								return 1;
							}
						}
					}

					if ((SubTotali != null && top.SubTotali == null)
						|| (SubTotali == null && top.SubTotali != null)
						|| (SubTotali != null && top.SubTotali != null && SubTotali.Count != top.SubTotali.Count))
					{
						return 1;
					}
					else if (SubTotali != null && top.SubTotali != null)
					{
						for (int w = 0; w < SubTotali.Count; w++)
						{
							// Subtotals are matched by position. Each entry on both sides must be
							// a FrwSubTotale, or the cast or its CompareTo throws.
							if (((FrwSubTotale)SubTotali[w]).CompareTo(top.SubTotali[w]) > 0)
								return 1;
						}
					}

				}
			}
			else
			{
				throw new Exception("FrwSubTotale.CompareTo: Il tipo passato non è corretto.");
			}
			return 0;
		}

		#endregion Metodi IComparable

		#region cloning

		/// <summary>
		/// Breaks are copied as strings and each subtotal is cloned, so the copy shares no list
		/// with this object. Null lists stay null, which keeps IsNullo unchanged.
		/// </summary>
		public FrwSubTotali Clone()
		{
			List<String> rotture = null;

			if (this.ListaRotture != null)
			{
				rotture = new List<String>();
				foreach (String rottura in this.ListaRotture)
				{
					rotture.Add(rottura);
				}
			}

			List<FrwSubTotale> subtotali = null;

			if (this.SubTotali != null)
			{
				subtotali = new List<FrwSubTotale>();
				foreach (FrwSubTotale subTotale in this.SubTotali)
				{
					subtotali.Add(subTotale.Clone());
				}
			}

			return new FrwSubTotali(rotture, subtotali, this.CalcolaTotali);
		}

		#endregion cloning

	}
}
