/*
 * Represents a navigator. It holds the inherited properties plus one ListDictionary of default
 * actions, exposed through Azioni and created on first use. AggiungiElemento sends the two
 * reserved marker strings to ImpostaNuovoDistrutto and otherwise stores default actions and
 * properties by id. Properties are stored without being classified. Every call that completes
 * returns NonImpostato, so callers get no indication of which part of the GUI changed.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	[Serializable]
	public class ComNavigatore : Oggetto
	{
		/// <summary>
		/// Null until the first AzioneDefault element arrives; a repeated id replaces the earlier
		/// action.
		/// </summary>
		private ListDictionary azioni;
		
		public ComNavigatore() : base()
		{
			this.azioni = null;
		}

		public ComNavigatore(string path) : base(path)
		{
			this.azioni = null;
		}

		/// <summary>
		/// Returns the internal table itself, or null when no default action has been added.
		/// </summary>
		public IDictionary Azioni
		{
			get
			{
				return this.azioni;
			}
		}

		/// <summary>
		/// Only the marker check depends on the id being a string. Default actions and properties
		/// are stored the same way for string and non-string ids, and unlisted kinds throw.
		/// </summary>
		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			if (datiElemento.idElemento.GetType() == typeof(string))
			{
				if ((string)datiElemento.idElemento == "propdistruttocomfacgui" || (string)datiElemento.idElemento == "propnuovocomfacgui")
					this.ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
				else
				{
					switch (datiElemento.tipoElemento)
					{
						case ComponenteOggetto.AzioneDefault:
						{
							if (this.azioni == null)
								this.azioni = new ListDictionary();

							this.azioni[datiElemento.idElemento] = datiElemento.valoreElemento;
						}
						break;
						case ComponenteOggetto.Associazione:
						{
							throw new System.Exception("Da fare");
						}
						case ComponenteOggetto.Proprieta:
						{
							this.proprieta[datiElemento.idElemento] = datiElemento.valoreElemento; 
						}
						break;
						default: throw new frwsys.ErroreInternoFramework("Caso non previsto");
					}
				}
			}
			else
			{
				switch (datiElemento.tipoElemento)
				{
					case ComponenteOggetto.AzioneDefault:
					{
						if (this.azioni == null)
							this.azioni = new ListDictionary();

						this.azioni[datiElemento.idElemento] = datiElemento.valoreElemento;
					}
					break;
					case ComponenteOggetto.Associazione:
					{
						throw new System.Exception("Da fare");
					}
					case ComponenteOggetto.Proprieta:
					{
						this.proprieta[datiElemento.idElemento] = datiElemento.valoreElemento; 
					}
					break;
					default: throw new frwsys.ErroreInternoFramework("Caso non previsto");
				}
			}
			
			return TipoRisposta.NonImpostato;
		}
	}
}
