using System;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Rappresenta un elemento memorizzato in una ValoreLista e utilizzato per memorizzare gli elementi di una lista/tabella.
	/// Funziona sia se la lista/tabella contiene solo testo che nel caso in cui contiene anche immagini.
	/// </summary>
	[Serializable]
	public class ElementoLista : IComparable
	{
		private string mTesto;
		private TipoImmagine mTipoImmagine;

		/// <summary>
		/// Imposta l'immagine ad una immagine nulla.
		/// </summary>
		/// <param name="testo">Testo della cella.</param>
		public ElementoLista(string testo)
		{
			mTesto = testo;
			mTipoImmagine = TipoImmagine.Nulla;
		}

		/// <summary>
		/// Imposta il testo ed una immagine nella cella.
		/// </summary>
		/// <param name="testo">Testo da visualizzare nella cella.</param>
		/// <param name="immagine">Immagine da visualizzare nella cella.</param>
		public ElementoLista(string testo, TipoImmagine immagine)
		{
			mTesto = testo;
			mTipoImmagine = immagine;
		}

		#region Metodi interfaccia IComparable
		/// <summary>
		/// Orders by text alone, so the image never affects sorting. ValoreLista.Ordina relies on
		/// this order.
		/// </summary>
		public int CompareTo(Object obj)
		{
			if (obj is ElementoLista)
			{
				// A null text on this element throws NullReferenceException. A null text on the
				// other element sorts before this one.
				return mTesto.CompareTo(((ElementoLista)obj).Testo);
			}
			// Null and any other type are rejected here.
			throw new ArgumentException("Parametro di input non valido, non è un ElementoLista.");
		}
		#endregion

		/// <summary>
		/// Restituisce il testo della cella
		/// </summary>
		public string Testo { get { return mTesto; } }
		/// <summary>
		/// Restituisce o imposta l'immagine da inserire nella cella
		/// </summary>
		public TipoImmagine Immagine
		{
			set { mTipoImmagine = value; }
			get { return mTipoImmagine; }
		}
	}
}
