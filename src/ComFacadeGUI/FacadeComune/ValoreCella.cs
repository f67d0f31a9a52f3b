/*
 * Serializable value that pairs a row identifier with a column name and that cell's value. The
 * column name is fixed at construction, while the row identifier and the value can be reassigned.
 */
using System;
using frwsys;
using frwsys2;

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public struct ValoreCella
	{
		private int mXOIDRiga;
		private string mNomeColonna;
		private object mValore;

		public ValoreCella(int XOIDRiga, string nomeColonna, object valore)
		{
			mNomeColonna = nomeColonna;
			mXOIDRiga = XOIDRiga;
			mValore = valore;
		}
		public int XOIDRiga
		{
			get
			{
				return this.mXOIDRiga;
			}
			set
			{
				this.mXOIDRiga = value;
			}
		}
		public string NomeColonna
		{
			get
			{
				return this.mNomeColonna;
			}
		}
		public object Valore
		{
			get
			{
				return this.mValore;
			}
			set
			{
				this.mValore = value;
			}
		}
	}
}
