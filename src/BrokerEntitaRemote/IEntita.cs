namespace BrokerEntitaRemote
{
	/// <summary>
	/// Entità di business letta e scritta tramite il BrokerEntita
	/// </summary>
	public interface IEntita
	{
	}

	/// <summary>
	/// Lista di entità di business (gli elementi sono aggiunti con Add)
	/// </summary>
	public interface ILista : System.Collections.IEnumerable
	{
	}

	/// <summary>
	/// Selezione (filtro) sulle entità
	/// </summary>
	public interface ISelezione
	{
	}
}
