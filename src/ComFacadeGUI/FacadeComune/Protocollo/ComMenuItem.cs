/*
 * Represents a menu item. It stores ProprietaMenuItem properties and sends the two reserved marker
 * strings to ImpostaNuovoDistrutto. Every id of any other type throws, and every successful call
 * returns NonImpostato.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;

	[Serializable]
	public class ComMenuItem : Oggetto
	{
		public ComMenuItem() : base() 
		{}

		public ComMenuItem(string path) : base(path) 
		{}

		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			if (datiElemento.idElemento.GetType() == typeof(ProprietaMenuItem))
			{
				// The id is checked first, then either overwritten or added, so the latest value
				// for an id always wins without a duplicate-key failure.
				if (proprieta.Contains(datiElemento.idElemento))
					proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;
				else
					proprieta.Add(datiElemento.idElemento, datiElemento.valoreElemento);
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
