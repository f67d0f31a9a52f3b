/*
 * Models a grouping inside a window. The factory methods build one with a full set of default
 * properties and a path joined to the window path by the separator string. AggiungiElemento stores
 * single properties and reports whether each change is static or dynamic GUI, and Merge combines
 * two groupings. During Merge, inner objects are matched only by the part of their key before a
 * second marker string, so children whose keys differ only after that marker are merged instead of
 * being added side by side.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	[Serializable()]
	public class ComRaggruppamento : Oggetto
	{
		public static ComRaggruppamento GetIstanzaDefault(string pathFinestra, string nome, TipoAncoraggioRaggruppamento ancoraggio, int ordineAncoraggio, Coordinate dimensione)
		{
			// The stored name gets an R prefix: nome "Dati" gives "RDati". That prefixed name is
			// both the NOME property and the last path segment.
			string nomeDinamico = "R" + nome;
			return new ComRaggruppamento(pathFinestra + "$%&sns!-" + nomeDinamico) 
			{
				proprieta = 
				{
					{ProprietaRaggruppamento.NOME, nomeDinamico},
					{ProprietaRaggruppamento.ANCORAGGIO, ancoraggio},
					{ProprietaRaggruppamento.ORDINEANCORAGGIO, ordineAncoraggio},
					{ProprietaRaggruppamento.POSIZIONE, new Coordinate(0,0)},
					{ProprietaRaggruppamento.DIMENSIONE, dimensione}
				}
			};
		}

		/// <summary>
		/// Free-positioned variant: it has no anchoring (Nullo, order 0) and uses the name without
		/// a prefix.
		/// </summary>
		public static ComRaggruppamento GetIstanzaDefault(string pathFinestra, string nome, Coordinate posizione, Coordinate dimensione)
		{
			return new ComRaggruppamento(pathFinestra + "$%&sns!-" + nome) 
			{
				proprieta = 
				{
					{ProprietaRaggruppamento.NOME, nome},
					{ProprietaRaggruppamento.ANCORAGGIO, TipoAncoraggioRaggruppamento.Nullo},
					{ProprietaRaggruppamento.ORDINEANCORAGGIO, 0},
					{ProprietaRaggruppamento.POSIZIONE, posizione},
					{ProprietaRaggruppamento.DIMENSIONE, dimensione}
				}
			};
		}


		public ComRaggruppamento() : base()
		{
		}

		public ComRaggruppamento(string path) : base(path)
		{
		}


		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			TipoRisposta result = TipoRisposta.NonImpostato;

			// Typed property ids are stored and classified. String ids are accepted only for the
			// two reserved flag names, and any other id, or id type, throws.
			if (datiElemento.idElemento.GetType() == typeof(ProprietaRaggruppamento))
			{
				proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;
				result = CalcolaTipoRisposta((ProprietaRaggruppamento)datiElemento.idElemento);
			}
			else if (datiElemento.idElemento.GetType() == typeof(string))
			{
				if ((string)datiElemento.idElemento == "propdistruttocomfacgui" || (string)datiElemento.idElemento == "propnuovocomfacgui")
				{
					ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
				}
				else
				{
					throw new Exception("Errore interno");
				}
			}
			else
			{
				throw new Exception("Errore interno");
			}
			return result;	
		}

		/// <summary>
		/// calcola il tipo di risposta in base all'oggetto indicato
		/// </summary>
		/// <param name="proprieta"></param>
		/// <returns></returns>
		public static TipoRisposta CalcolaTipoRisposta(ProprietaRaggruppamento proprieta)
		{
			// Name, anchoring, anchoring order, position and size count as static. Visibility,
			// enablement, active tab and scroll values count as dynamic. Any other value throws.
			switch(proprieta)
			{
				case ProprietaRaggruppamento.NOME :
				case ProprietaRaggruppamento.ANCORAGGIO :
				case ProprietaRaggruppamento.ORDINEANCORAGGIO :
				case ProprietaRaggruppamento.POSIZIONE :
				case ProprietaRaggruppamento.DIMENSIONE :
					return TipoRisposta.GuiStatica;
				case ProprietaRaggruppamento.VISIBILE :
				case ProprietaRaggruppamento.ABILITATO :
				case ProprietaRaggruppamento.SCHEDAATTIVA :
				case ProprietaRaggruppamento.SCROLLAUTOMATICO :
				case ProprietaRaggruppamento.SCROLLPOSIZIONE :
					return TipoRisposta.GuiDinamica;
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
			// This repeats the base merge, except that inner objects are looked up through
			// GetNomeDinamico instead of by exact key match.
			if (this == risposta2)
			{
				throw new frwsys.ErroreInternoFramework("Oggetto.Merge: gli oggetti di partenza e di destinazione non possono coincidere");
			}
			// A merged object is marked new and not destroyed, whatever the flags of either side
			// were.
			nuovo = true;
			distrutto = false;
			MergeCollection(risposta2.Proprieta, ref proprieta, sovrascriviProprieta);
			if (risposta2.OggettiInterni != null)
			{
				if (oggettiInterni == null) oggettiInterni = new HybridDictionary();
				IDictionaryEnumerator enumerator2 = risposta2.OggettiInterni.GetEnumerator();
				while(enumerator2.MoveNext())
				{					
					string nomeDin = GetNomeDinamico(oggettiInterni,(string)enumerator2.Key);
					// An empty result means no existing key shares the prefix. The incoming child
					// is then added, as the same instance, only when aggiungiOggettiInterni is
					// true.
					if(nomeDin != string.Empty)
						((Oggetto)oggettiInterni[nomeDin]).Merge((Oggetto)enumerator2.Value,sovrascriviProprieta,aggiungiOggettiInterni);
					else if(aggiungiOggettiInterni)
						oggettiInterni[enumerator2.Key] = enumerator2.Value;
				}
			}
		}

		/// <summary>
		/// Returns the first key in schede whose part before the marker equals that of
		/// nomeDinamico2, or string.Empty if none does. For example, "A" plus marker plus "1"
		/// matches an existing "A" plus marker plus "7". A key without the marker is compared
		/// whole.
		/// </summary>
		private string GetNomeDinamico(HybridDictionary schede, string nomeDinamico2)
		{
			string nomeDin;
			IDictionaryEnumerator en = schede.GetEnumerator();
			int index = nomeDinamico2.IndexOf("sdNj,#");
			if(index > -1) 
				nomeDin = nomeDinamico2.Substring(0, index);
			else 
				nomeDin = nomeDinamico2;
			
			while(en.MoveNext())
			{
				string s = (string)en.Key;
				index = s.IndexOf("sdNj,#");
				string nomeDin2;
				if(index > -1)
					nomeDin2 = s.Substring(0, index);
				else
					nomeDin2 = s;
				
				if(nomeDin2 == nomeDin) return s;
			}
			return string.Empty;

		}
	}
}
