/*
 * Represents a popup message. It accepts ProprietaMessaggioPopup properties and the two reserved
 * marker strings, and throws for anything else. Like the message window, it keeps the inherited
 * inner-object collection null and returns NonImpostato for every accepted element.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;

	[Serializable]
	public class ComMessaggioPopup : Oggetto
	{
		public ComMessaggioPopup() : base() 
		{
			// The inherited inner-object collection is set to null in both constructors.
			this.oggettiInterni = null;
		}

		public ComMessaggioPopup(string path) : base(path) 
		{
			this.oggettiInterni = null;
		}

		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			// The runtime type must match exactly. The value either overwrites the stored one or
			// is added, so repeated ids keep the last value.
			if (datiElemento.idElemento.GetType() == typeof(ProprietaMessaggioPopup))
			{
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
