/*
 * Models a tab of a grouping. The factory builds one with default properties. AggiungiElemento
 * routes each element to the properties, the default actions or the dynamic actions by its
 * tipoElemento and classifies the change. Merge combines both action sets and then hands
 * properties and children to the base merge. The two action dictionaries start null and are
 * created only when first written, so Azioni and AzioniDinamiche can return null.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	[Serializable()]
	public class ComScheda : Oggetto
	{
		private HybridDictionary mAzioni;
		private HybridDictionary mAzioniDinamiche;
		
		public static ComScheda GetIstanzaDefault(string pathRaggruppamento, string nome, int ordine)
		{			
			// The name gets an S prefix. An empty grouping path leaves the tab path empty instead
			// of starting it with the separator.
			string nomeDinamico = "S" + nome;
			string path = "";
			if(pathRaggruppamento == string.Empty)
				path = string.Empty;
			else
				path = pathRaggruppamento + "$%&sns!-" + nomeDinamico;

			return new ComScheda(path)
				{
					proprieta =
						{
							{ProprietaScheda.NOME, nomeDinamico},
							{ProprietaScheda.DISPOSIZIONEAUTOMATICACAMPI, false},
							{ProprietaScheda.ORDINE, ordine},
							{ProprietaScheda.TITOLO, "Nuova scheda"},
							{ProprietaScheda.VALIDAZIONE, false}
						}
				};
		}


		public ComScheda() : base()
		{
			mAzioni = null;
			mAzioniDinamiche = null;		
		}

		public ComScheda(string path) : base(path)
		{
			mAzioni = null;
			mAzioniDinamiche = null;
		}

		/// <summary>
		/// Proprietà
		/// </summary>
		public IDictionary Azioni
		{
			get
			{
				return mAzioni;
			}
		}
		public IDictionary AzioniDinamiche
		{
			get
			{
				return mAzioniDinamiche;
			}
		}

		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			TipoRisposta result = TipoRisposta.NonImpostato;
			if ((datiElemento.idElemento.GetType() == typeof(string)) && 
				((string)datiElemento.idElemento == "propdistruttocomfacgui" || (string)datiElemento.idElemento == "propnuovocomfacgui"))
			{
				ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
			}
			else
			{
				switch(datiElemento.tipoElemento)
				{
					// Every action, default or dynamic, is classified as a dynamic GUI change.
					case ComponenteOggetto.AzioneDinamica:
						if (mAzioniDinamiche == null) mAzioniDinamiche = new HybridDictionary();
						mAzioniDinamiche[datiElemento.idElemento] = datiElemento.valoreElemento;
						result = TipoRisposta.GuiDinamica;
						break;
					case ComponenteOggetto.AzioneDefault:
						if (mAzioni == null) mAzioni = new HybridDictionary();
						mAzioni[datiElemento.idElemento] = datiElemento.valoreElemento;
						result = TipoRisposta.GuiDinamica;
						break;
					case ComponenteOggetto.Proprieta:
						proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;
						// For properties, idElemento must be a ProprietaScheda, otherwise the cast
						// throws.
						result = CalcolaTipoRisposta((ProprietaScheda)datiElemento.idElemento);
						break;
					default:
						throw new frwsys.ErroreInternoFramework("Caso non previsto");
				}
			}
			return result;	
		}

		/// <summary>
		/// calcola il tipo di risposta in base all'oggetto indicato
		/// </summary>
		/// <param name="proprieta"></param>
		/// <returns></returns>
		public static TipoRisposta CalcolaTipoRisposta(ProprietaScheda proprieta)
		{
			// Title, enablement, visibility and validation count as dynamic. Name, order and
			// automatic field layout count as static.
			switch(proprieta)
			{
				case ProprietaScheda.TITOLO:
				case ProprietaScheda.ABILITATO:
				case ProprietaScheda.VISIBILE:
				case ProprietaScheda.VALIDAZIONE:
					return TipoRisposta.GuiDinamica;
				case ProprietaScheda.NOME :
				case ProprietaScheda.ORDINE :
				case ProprietaScheda.DISPOSIZIONEAUTOMATICACAMPI:
					return TipoRisposta.GuiStatica;
				default:
					throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto",proprieta.ToString()));
			}
		}

		/// <summary>
		/// Metodo di Merge
		/// </summary>
		/// <param name="risposta2"></param>
		/// <param name="sovrascriviProprieta"></param>
		public override void Merge(Oggetto risposta2, bool sovrascriviProprieta, bool aggiungiOggettiInterni)
		{
			ComScheda scheda = risposta2 as ComScheda;
			// Only another ComScheda is accepted, because its private action dictionaries are read
			// directly.
			if (!(risposta2 is ComScheda))
			{
				throw new frwsys.ErroreInternoFramework(String.Format("Parametro di input errato: {0}",risposta2.GetType().ToString()));
			}
			// MergeCollection creates the target when it is null and the source is not, so a merge
			// can make Azioni or AzioniDinamiche non-null.
			MergeCollection(scheda.mAzioni,ref mAzioni,sovrascriviProprieta);
			MergeCollection(scheda.mAzioniDinamiche,ref mAzioniDinamiche,sovrascriviProprieta);
			// The base call runs last. It merges properties and children, marks this tab new and
			// rejects merging a tab into itself.
			base.Merge(risposta2, sovrascriviProprieta, aggiungiOggettiInterni);
		} 
		
	}
}
