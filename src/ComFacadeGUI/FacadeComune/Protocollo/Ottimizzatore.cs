/*
 * Prunes a response before use. For every top-level object it walks the object tree. Wherever an
 * object is explicitly invisible or sits under an invisible grouping, it removes every property
 * except the visibility key, clears the object's action dictionaries, and drops or prunes its
 * children. A document flagged as a complete static response is left as it is, together with its
 * whole subtree. Objects of any other type are skipped along with their children.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;

	/// <summary>
	/// Summary description for Ottimizzatore.
	/// </summary>
	public abstract class Ottimizzatore
	{
		/// <summary>
		/// Only RispostaInterfaccia responses are changed; any other response passes through
		/// untouched.
		/// </summary>
		public static void OttimizzaRisposta(Risposta risposta)
		{
			if (risposta is RispostaInterfaccia)
			{
				IDictionaryEnumerator serve = ((RispostaInterfaccia)risposta).Oggetti.GetEnumerator();
				while(serve.MoveNext())
				{
					OttimizzaOggetto((Oggetto)serve.Value, false);
				}
			}
		}

		/// <summary>
		/// raggruppamentoInvisibile is true when an ancestor grouping was hidden, which prunes this
		/// object regardless of its own visibility.
		/// </summary>
		private static void OttimizzaOggetto(Oggetto oggetto, bool raggruppamentoInvisibile)
		{
			object chiaveVisibile;
			IList listaProprietaDaPulire;
			IList listaProprietaDaPulireSePresente;
			IList listaProprietaDaPulireColonne;

			// Verifica se sono coinvolto e determina le chiavi da utilizzare
			if (oggetto is ComDocumento)
			{
				// Verifica se non è stato aggiornato staticamente
				if (((ComDocumento)oggetto).IsRispostaStaticaCompleta)
				{
					return;
				}
				// Each type picks its own visibility key and the full list of its property enum
				// values to remove. Controls also remove any grid and column property keys found
				// in the same dictionary.
				chiaveVisibile = ProprietaFinestraDettaglioEntita.VISIBILE;
				listaProprietaDaPulire = (ProprietaFinestraDettaglioEntita[])frwsys.Utility.EnumGetValuesFast(typeof(ProprietaFinestraDettaglioEntita));
				listaProprietaDaPulireSePresente = null;
				listaProprietaDaPulireColonne = null;
			}
			else if (oggetto is ComRaggruppamento)
			{
				chiaveVisibile = ProprietaRaggruppamento.VISIBILE;
				listaProprietaDaPulire = (ProprietaRaggruppamento[])frwsys.Utility.EnumGetValuesFast(typeof(ProprietaRaggruppamento));
				listaProprietaDaPulireSePresente = null;
				listaProprietaDaPulireColonne = null;
			}
			else if (oggetto is ComScheda)
			{

				chiaveVisibile = ProprietaScheda.VISIBILE;
				listaProprietaDaPulire = (ProprietaScheda[])frwsys.Utility.EnumGetValuesFast(typeof(ProprietaScheda));
				listaProprietaDaPulireSePresente = null;
				listaProprietaDaPulireColonne = null;
			}
			else if (oggetto is ComControllo)
			{
				chiaveVisibile = ProprietaCampo.VISIBILE;
				listaProprietaDaPulire = (ProprietaCampo[])frwsys.Utility.EnumGetValuesFast(typeof(ProprietaCampo));
				listaProprietaDaPulireSePresente = (ProprietaGriglia[])frwsys.Utility.EnumGetValuesFast(typeof(ProprietaGriglia));
				listaProprietaDaPulireColonne = (ProprietaColonna[])frwsys.Utility.EnumGetValuesFast(typeof(ProprietaColonna));
			}
			else 
			{
				return;
			}

			// An object is pruned only when its visibility key is present and false, or when an
			// ancestor was hidden; a missing key counts as visible. For example, VISIBILE=false on
			// a tab removes TITOLO and ORDINE but keeps VISIBILE itself.
			if ((oggetto.Proprieta[chiaveVisibile] != null && !(bool)oggetto.Proprieta[chiaveVisibile]) | raggruppamentoInvisibile)
			{
				foreach(object prop in listaProprietaDaPulire)
				{
					if(oggetto.Proprieta.Contains(prop) && !prop.Equals(chiaveVisibile))
					{
						// The STILE property of a control is kept even when the control is hidden.
						if (!(prop is ProprietaCampo && (ProprietaCampo)prop == ProprietaCampo.STILE))
						{
							oggetto.Proprieta.Remove(prop);
						}
					}
				}
				if(listaProprietaDaPulireSePresente != null)
				{
					foreach(object prop in listaProprietaDaPulireSePresente)
					{
						if(oggetto.Proprieta.Contains(prop))
						{
							oggetto.Proprieta.Remove(prop);
						}
					}
				}
				if(	listaProprietaDaPulireColonne != null)
				{
					foreach(object propCol in listaProprietaDaPulireColonne)
					{
						if(oggetto.Proprieta.Contains(propCol))
						{
							oggetto.Proprieta.Remove(propCol);
						}
					}
				}
							
				if(oggetto is ComDocumento)
				{
					if(((ComDocumento)oggetto).Associazioni != null) ((ComDocumento)oggetto).Associazioni.Clear();
					if(((ComDocumento)oggetto).AzioniDefault != null) ((ComDocumento)oggetto).AzioniDefault.Clear();
					if(((ComDocumento)oggetto).AzioniDinamiche != null) ((ComDocumento)oggetto).AzioniDinamiche.Clear();
					if(((ComDocumento)oggetto).AzioniSpeciali != null) ((ComDocumento)oggetto).AzioniSpeciali.Clear();
				}
				else if(oggetto is ComScheda)
				{
					if(((ComScheda)oggetto).Azioni != null) ((ComScheda)oggetto).Azioni.Clear();
					if(((ComScheda)oggetto).AzioniDinamiche != null) ((ComScheda)oggetto).AzioniDinamiche.Clear();
				}
				else if(oggetto is ComControllo)
				{
					if(((ComControllo)oggetto).Azioni != null) ((ComControllo)oggetto).Azioni.Clear();
					if(((ComControllo)oggetto).AzioniDinamiche != null) ((ComControllo)oggetto).AzioniDinamiche.Clear();
				}
				
				if (oggetto.OggettiInterni != null)
				{
					// A hidden grouping keeps its children but prunes each of them as hidden. Any
					// other hidden object loses all of its children.
					if(oggetto is ComRaggruppamento)
					{
						IDictionaryEnumerator serveThisTOO2 = oggetto.OggettiInterni.GetEnumerator();
						while(serveThisTOO2.MoveNext())
						{
							OttimizzaOggetto((Oggetto)serveThisTOO2.Value, true);
						}
					}
					else
					{
						//svuota voci interne del campo
						oggetto.OggettiInterni.Clear();
					}
				}
			}
			else if (oggetto.OggettiInterni != null)
			{
				// Visible objects keep everything, and their children are checked with the
				// inherited flag reset to false.
				IDictionaryEnumerator serveThisTOO = oggetto.OggettiInterni.GetEnumerator();
				while(serveThisTOO.MoveNext())
				{
					OttimizzaOggetto((Oggetto)serveThisTOO.Value, false);
				}
			}
		}
	}
}
