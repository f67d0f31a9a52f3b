/*
 * Builds the interface part of a response as a tree of objects, addressed by paths whose segments
 * are joined by a separator string. AggiungiElemento walks an element's path from the top-level
 * dictionary, creating any missing object on the way with a type chosen from the element category
 * and the depth. It then hands the element to the object found and passes the resulting response
 * kind to the root object, if that root is a document. AggiungiOggetto, CancellaOggetto and
 * FindOggetto place, remove and look up whole objects by the same paths, and Clone copies the
 * tree.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.IO;


	[Serializable()]
	public class RispostaInterfaccia : Risposta
	{
		private ListDictionary oggetti;

		public RispostaInterfaccia(long idRichiesta) : base(idRichiesta)
		{
			oggetti = new ListDictionary();
		}

		
		public RispostaInterfaccia Clone(bool propagaOggettiInterni)
		{
			// The copy keeps the request id and client. Each top-level object is cloned through
			// Oggetto.Clone, so when propagaOggettiInterni is true, nested children are shared
			// instead of copied.
			RispostaInterfaccia result =new RispostaInterfaccia(IdRichiesta);
			result.ComClient = this.ComClient;
			IDictionaryEnumerator e= oggetti.GetEnumerator();
			while(e.MoveNext())
			{
				Oggetto o = ((Oggetto)e.Value).Clone(propagaOggettiInterni);
				result.oggetti.Add(e.Key, o);
			}
			return result;
		}

		public IDictionary Oggetti
		{
			get
			{
				return oggetti;
			}
		}

		public void AggiungiElemento(DatiElemento datiElemento)
		{

			// The element goes to the object at its full path, which is created if needed. The
			// root object is then resolved again only to report the response kind to it.
			TipoRisposta tipoRisposta = GetOggetto(datiElemento).AggiungiElemento(datiElemento);
			ComDocumento nuovoDocumento = GetComDocumento(datiElemento);
			if(nuovoDocumento != null)
			{
				nuovoDocumento.ImpostaTipoRisposta(tipoRisposta);
			}
		}

		// Metodi privati

		private TipoOggettoFacade GetTipoOggetto(DatiElemento datiElemento,int livello)
		{
			
			// Depth is 1-based. In a document, 1 is the window, 2 a grouping, 3 a tab and 4 to 6
			// controls: window, grouping, tab, field resolves the field at depth 4 to Campo.
			// Navigation and menu bars use the bar at depth 1 and a node or item at any deeper
			// level. Toolbars allow only two levels, and message windows and popups allow one.
			switch(datiElemento.categoria)
			{
				case CategoriaFacade.Documento :
					switch(livello)
					{
						case 1:
							return TipoOggettoFacade.FinestraDettaglio;
						case 2:
							return TipoOggettoFacade.Raggruppamento;
						case 3:
							return TipoOggettoFacade.Scheda;
						case 4 : case 5:
							return TipoOggettoFacade.Campo;
						case 6:
							return TipoOggettoFacade.Campo;
						default :
							throw new frwsys.ErroreInternoFramework("Caso non supportato");
					}
				case CategoriaFacade.Navigazione:
					if(livello == 1) return TipoOggettoFacade.Navigatore;
					return TipoOggettoFacade.NodoNavigatore;
				case CategoriaFacade.BarraMenu:
					if(livello == 1) return TipoOggettoFacade.BarraMenu;
					return TipoOggettoFacade.MenuItem;
				case CategoriaFacade.BarraStrumenti:
					switch(livello)
					{
						case 1:
							return TipoOggettoFacade.BarraStrumenti;
						case 2:
							return TipoOggettoFacade.Bottone;
						default :
							throw new frwsys.ErroreInternoFramework("Caso non supportato");
					}
				case CategoriaFacade.FinestraMessaggio:
					if(livello == 1) return TipoOggettoFacade.FinestraMessaggio;
                    throw new frwsys.ErroreInternoFramework("Caso non supportato");
				case CategoriaFacade.MessaggioPopup:
                    if (livello == 1) return TipoOggettoFacade.MessaggioPopup;
                    throw new frwsys.ErroreInternoFramework("Caso non supportato");
				default :
					throw new frwsys.ErroreInternoFramework("Caso non supportato");
			}
		}

		private Oggetto GetOggetto(DatiElemento datiElemento)
		{
			return GetOggettoPrivata(datiElemento.nomeOggetto,datiElemento);
		}

		private ComDocumento GetComDocumento(DatiElemento datiElemento)
		{			
			// Only the first path segment is used, so this resolves, or creates, the root object.
			IList oggettiPerPath = frwsys.Utility.DividiPath(datiElemento.nomeOggetto,"$%&sns!-");
			Oggetto nuovoOggetto = GetOggettoPrivata((string)oggettiPerPath[0],datiElemento);
			if(nuovoOggetto is ComDocumento)
				return (ComDocumento)nuovoOggetto;
			else 
				return null;
		}
		public void AggiungiOggetto(Oggetto oggetto)
		{
			// A path is required to know where the object goes.
			if(oggetto.Path == string.Empty)
				throw new frwsys.ErroreInterno("RispostaInterfaccia.AggiungiOggetto: l'oggetto indicato non ha la path impostata");
			IDictionary contenitoreSuc;
			string pathDaUtilizzare;
			// With a separator, everything before the last one names the parent, which is found or
			// created as a document element with isRispostaIDE set, and the last segment becomes
			// the key. Without a separator, the object goes at the top level. An existing object
			// with the same key is replaced.
			if(oggetto.Path.IndexOf("$%&sns!-") > -1)
			{
				string pathOgg = oggetto.Path.Substring(0,oggetto.Path.LastIndexOf("$%&sns!-"));
				pathDaUtilizzare = oggetto.Path.Substring(oggetto.Path.LastIndexOf("$%&sns!-")+"$%&sns!-".Length);
				DatiElemento datiElemento =new DatiElemento(CategoriaFacade.Documento,pathOgg,null,null);
				datiElemento.isRispostaIDE = true;
				contenitoreSuc = GetOggettoPrivata(pathOgg,datiElemento).OggettiInterni;
			}
			else
			{
				contenitoreSuc = Oggetti;
				pathDaUtilizzare = oggetto.Path;
			}
			contenitoreSuc[pathDaUtilizzare] = oggetto;
		}

		public void CancellaOggetto(string path)
		{
			if(path == string.Empty)
				throw new frwsys.ErroreInterno("RispostaInterfaccia.CancellaOggetto: parametro di input 'path' non impostato");
			IDictionary contenitoreSuc;
			string pathDaUtilizzare;
			if(path.IndexOf("$%&sns!-") > -1)
			{
				string pathOgg = path.Substring(0,path.LastIndexOf("$%&sns!-"));
				pathDaUtilizzare = path.Substring(path.LastIndexOf("$%&sns!-")+"$%&sns!-".Length);
				// Unlike in AggiungiOggetto, the parent must already exist, because FindOggetto
				// throws otherwise.
				contenitoreSuc = FindOggetto(pathOgg).OggettiInterni;
			}
			else
			{
				contenitoreSuc = Oggetti;
				pathDaUtilizzare = path;
			}
			// Removing a missing key throws instead of being ignored.
			if(contenitoreSuc.Contains(pathDaUtilizzare))
				contenitoreSuc.Remove(pathDaUtilizzare);
			else
				throw new frwsys.ErroreInterno("RispostaInterfaccia.CancellaOggetto: oggetto da cancellare non trovato");
		}

		public Oggetto FindOggetto(string path)
		{
			IList listaOggetti = frwsys.Utility.DividiPath(path, "$%&sns!-");
			if(listaOggetti.Count > 0)
			{
				Oggetto o = null;
				IDictionary contenitoriScorrere = oggetti;
				// Each segment must exist at its level. The object of the last segment is
				// returned.
				foreach(string pathOgg in listaOggetti)
				{
					o = (Oggetto)contenitoriScorrere[pathOgg];
					if(o != null)
						contenitoriScorrere = o.OggettiInterni;
					else
						throw new frwsys.ErroreInterno("RispostaInterfaccia.FindOggetto: oggetto non trovato");
				}
				return o;
			}
			else
				throw new frwsys.ErroreInterno("RispostaInterfaccia.FindOggetto: parametro di input 'path' non corretto o non impostato");
		}

		private Oggetto GetOggettoPrivata(string path, DatiElemento datiElemento)
		{
			// Scorro ece per trovare il documento della risposta
			IList oggettiPerPath = frwsys.Utility.DividiPath(path,"$%&sns!-");
			int index=0;
			Oggetto nuovoOggetto = null;
			IDictionary contenitoriScorrere = oggetti;
			// index is the 1-based depth passed to GetTipoOggetto. A missing segment is created
			// and added before the walk descends into it, so later segments are created inside it.
			// With isRispostaIDE set, each created object receives the whole path being resolved,
			// not the path up to its own segment.
			for(int i =0; i < oggettiPerPath.Count;i++)
			{
				string nomeDinamico = (string)oggettiPerPath[i];
				index++;
				nuovoOggetto =(Oggetto)contenitoriScorrere[nomeDinamico];
				if (nuovoOggetto != null)
					contenitoriScorrere = nuovoOggetto.OggettiInterni;
				else
				{
					nuovoOggetto = CreaOggetto(GetTipoOggetto(datiElemento,index));
					if(datiElemento.isRispostaIDE) nuovoOggetto.Path = path;
					contenitoriScorrere.Add(nomeDinamico, nuovoOggetto);
					contenitoriScorrere =nuovoOggetto.OggettiInterni;
				}
			}
			// Returns the object of the last segment, or null when the path yields no segments.
			return nuovoOggetto;
		}

		private Oggetto CreaOggetto(TipoOggettoFacade tipoOggetto)
		{
			// Maps each object kind to a new, empty instance with no path. Any kind not listed
			// throws.
			switch(tipoOggetto)
			{
				case TipoOggettoFacade.FinestraDettaglio :
					return new ComDocumento(); 
				case TipoOggettoFacade.Raggruppamento :
					return new ComRaggruppamento(); 
				case TipoOggettoFacade.Scheda :
					return new ComScheda(); 
				case TipoOggettoFacade.Contenitore :
					return new ComContenitore(); 
				case TipoOggettoFacade.Campo :
					return new ComControllo(); 
				case TipoOggettoFacade.Navigatore :
					return new ComNavigatore(); 
				case TipoOggettoFacade.NodoNavigatore :
					return new ComNodoNavigatore(); 
				case TipoOggettoFacade.BarraStrumenti  :
					return new ComBarraStrumenti(); 
				case TipoOggettoFacade.Bottone :
					return new ComBottone(); 
				case TipoOggettoFacade.BarraMenu :
					return new ComBarraMenu(); 
				case TipoOggettoFacade.MenuItem :
					return new ComMenuItem(); 
                case TipoOggettoFacade.FinestraMessaggio :
                    return new ComFinestraMessaggio();
                case TipoOggettoFacade.MessaggioPopup:
                    return new ComMessaggioPopup();
                default :
					throw new System.Exception("Non supportato");
			}
		}
	}
}
