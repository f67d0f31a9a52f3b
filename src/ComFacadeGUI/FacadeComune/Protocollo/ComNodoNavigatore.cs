/*
 * Holds one navigator node of a response, with its properties in the inherited dictionary and its
 * default actions in a separate ListDictionary, each filled one element at a time through
 * AggiungiElemento.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	[Serializable()]
	public class ComNodoNavigatore : Oggetto
	{
		private ListDictionary mAzioniSpecifiche;

		public ComNodoNavigatore() : base()
		{
			mAzioniSpecifiche = new ListDictionary();
		}

		public ComNodoNavigatore(string path) : base(path)
		{
			mAzioniSpecifiche = new ListDictionary();
		}
		///  Proprietà
		public IDictionary AzioniSpecifiche
		{
			get
			{
				return mAzioniSpecifiche;
			}
		}

		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			// The two reserved string ids set the new or destroyed flag instead of being stored.
			// idElemento must be non-null, since GetType is called on it, and valoreElemento must
			// then be a bool.
			if ((datiElemento.idElemento.GetType() == typeof(string)) && 
				((string)datiElemento.idElemento == "propdistruttocomfacgui" || (string)datiElemento.idElemento == "propnuovocomfacgui"))
			{
				ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
			}
			else
			{
				switch(datiElemento.tipoElemento)
				{
					case ComponenteOggetto.AzioneDefault:
						if (mAzioniSpecifiche == null) mAzioniSpecifiche = new ListDictionary();
						mAzioniSpecifiche[datiElemento.idElemento] = datiElemento.valoreElemento;
						break;
					case ComponenteOggetto.Proprieta:
						proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;
						break;
					default:
						throw new frwsys.ErroreInternoFramework("Caso non previsto");
				}
			}
			// The answer is always NonImpostato, whatever was stored.
			return TipoRisposta.NonImpostato;
		}
	}
}
