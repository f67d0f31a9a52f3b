/*
 * Represents a message window. It stores only ProprietaFinestraMessaggio properties, accepts the
 * two reserved marker strings, leaves its inherited inner-object collection null and never reports
 * a response kind.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;

	[Serializable]
	public class ComFinestraMessaggio : Oggetto
	{
		/// <summary>
		/// Leaves the inherited inner-object collection null.
		/// </summary>
		public ComFinestraMessaggio() : base() 
		{
			this.oggettiInterni = null;
		}

		public ComFinestraMessaggio(string path) : base(path) 
		{
			this.oggettiInterni = null;
		}

		/// <summary>
		/// The type test is exact, so only ids whose runtime type is ProprietaFinestraMessaggio are
		/// stored, overwriting through the indexer. Any other non-marker id throws a plain
		/// Exception.
		/// </summary>
		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			if (datiElemento.idElemento.GetType() == typeof(ProprietaFinestraMessaggio))
			{
				proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;
			}
			else if (datiElemento.idElemento.GetType() == typeof(string))
			{
				if ((string)datiElemento.idElemento == "propdistruttocomfacgui" || (string)datiElemento.idElemento == "propnuovocomfacgui")
					this.ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
				else
					throw new System.Exception("Errore interno");
			}
			else
				throw new System.Exception("Errore interno");
			
			return TipoRisposta.NonImpostato;
		}
	}
}
