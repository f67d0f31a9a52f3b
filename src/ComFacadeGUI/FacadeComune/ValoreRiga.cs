/*
 * Serializable value that pairs a row identifier with a HybridDictionary of the row's values. The
 * dictionary is the same instance passed to the constructor.
 */
using System;
using System.Collections.Specialized;

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public struct ValoreRiga
	{
		private int mXOIDRiga;
		private HybridDictionary mValori;

		public ValoreRiga(HybridDictionary valori, int xoidRiga)
		{
			mValori = valori;
			mXOIDRiga = xoidRiga;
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
		public HybridDictionary Valori
		{
			get
			{
				return this.mValori;
			}
		}
	}
}
