/*
 * Describes one payment setting, identified either by a payment number and index or by a payment
 * type. Each of the two constructors sets one of these two forms and leaves the other at zero or
 * null.
 */
#region Using Directives

using System;
using frwStampe.Enumerazioni;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
	public class ImpostazionePagamento
	{
		#region Properties

		public int IdPagamento { get; private set; }
		public int NumeroPagamento { get; private set; }
		public int IndicePagamento { get; private set; }
		/// <summary>
		/// Null when the object is built from a number and an index. Only the second constructor
		/// sets it.
		/// </summary>
		public TipoPagamento? TipoPagamento { get; private set; }
		#endregion Properties

		#region Costruttori
		public ImpostazionePagamento(
            int idPagamento,
            int numeroPagamento,
            int indicePagamento = 0)
		{
			IdPagamento = idPagamento;
			NumeroPagamento = numeroPagamento;
			IndicePagamento = indicePagamento;
			TipoPagamento = null;
		}

		public ImpostazionePagamento(
            int idPagamento,
            frwStampe.Enumerazioni.TipoPagamento tipo)
		{
			IdPagamento = idPagamento;
			// Number and index are fixed at zero, so callers tell the two forms apart by whether
			// TipoPagamento is null.
			NumeroPagamento = 0;
			IndicePagamento = 0;
			TipoPagamento = tipo;
		}
		#endregion Costruttori
	}
}
