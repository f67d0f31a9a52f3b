using System;
using System.Drawing;

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// Colore di un elemento grafico; null = colore di default
	/// </summary>
	[Serializable()]
	public struct Colore
	{
		/// <summary>
		/// A null value means the default colour; the parameterless constructor and default(Colore)
		/// also leave it null.
		/// </summary>
		private Color? mValore;

		public Colore()
		{
		}

		public Colore(Color? valore)
		{
			mValore = valore;
		}

		public Color? Valore
		{
			get { return mValore; }
		}
	}

	/// <summary>
	/// Coordinate (posizione o dimensione) di un elemento grafico
	/// </summary>
	[Serializable()]
	public class Coordinate
	{
		private int mX;
		private int mY;

		/// <summary>
		/// X and Y are set only here and never change; the same type holds either a position or a
		/// size.
		/// </summary>
		public Coordinate(int x, int y)
		{
			mX = x;
			mY = y;
		}

		public int X
		{
			get { return mX; }
		}

		public int Y
		{
			get { return mY; }
		}
	}

	/// <summary>
	/// Elementi di interfaccia comunicati al client
	/// </summary>
	[Serializable()]
	public class ElementiInterfaccia
	{
	}

	/// <summary>
	/// Richiesta di valutazione della soddisfazione dell'utente
	/// </summary>
	[Serializable()]
	public class SoddisfazioneUtente
	{
	}

	/// <summary>
	/// Argomenti dell'evento di login di un operatore
	/// </summary>
	public class LoginUtenteEventArgs : EventArgs
	{
	}
}

namespace ComFacadeGUI.FacadeComando { }
