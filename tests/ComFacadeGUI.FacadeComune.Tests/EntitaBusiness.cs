using System;
using BrokerEntitaRemote;

// Entità di business del programma esterno che usa il BrokerEntita (il chiamante passa il suo assembly)
namespace EntitaBusiness
{
	public enum StatoArticolo
	{
		Attivo, Sospeso
	}

	/// <summary>
	/// Every value property is nullable, so a field that was never set stays distinct from zero,
	/// from MinValue and from the first enum value.
	/// </summary>
	public class Articolo : Entita
	{
		[MetaChiaveLogica]
		public string Codice { get; set; }
		public decimal? Prezzo { get; set; }
		public DateTime? DataCreazione { get; set; }
		public int? Quantita { get; set; }
		public StatoArticolo? Stato { get; set; }
		public string Fornitore_Nome { get; set; }
	}

	public class ListaArticolo : ListaEntitaDetail
	{
	}
}
