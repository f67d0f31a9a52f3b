/*
 * Base of every response object. Each holds a property dictionary and a dictionary of inner
 * objects keyed by name, together with new and destroyed flags, a path and a modification kind.
 * Merge copies another object's properties and recursively merges children that have matching
 * keys. Clone uses Merge to fill a fresh instance of the same concrete type.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	
	[Serializable()]
	public abstract class Oggetto
	{
		protected HybridDictionary oggettiInterni;
		protected HybridDictionary proprieta;
		protected bool nuovo;
		protected bool distrutto;
		private string mPath;
		private string mPathOggettoCopiato;
		private TipoModificaOggetto mTipoModifica;

		public Oggetto()
		{
			oggettiInterni = new HybridDictionary();
			proprieta = new HybridDictionary();
			nuovo = false;
			distrutto = false;
			mPath = string.Empty;
			mTipoModifica = TipoModificaOggetto.Nulla;
			mPathOggettoCopiato = string.Empty;
		}

		public Oggetto(string path)
		{
			oggettiInterni = new HybridDictionary();
			proprieta = new HybridDictionary();
			nuovo = false;
			distrutto = false;
			mPath = path;
			mTipoModifica = TipoModificaOggetto.Nulla;
			mPathOggettoCopiato = string.Empty;
		}

		public string Path
		{
			get
			{
				return mPath;
			}
			set
			{
				mPath = value;
			}
		}

		public string PathOggettoCopiato
		{
			get
			{
				return mPathOggettoCopiato;
			}
			set
			{
				mPathOggettoCopiato = value;
			}

		}

		public TipoModificaOggetto  TipoModifica
		{
			get
			{
				return mTipoModifica;
			}
			set
			{
				mTipoModifica = value;
			}

		}

		// Metodi pubblici

		public abstract TipoRisposta AggiungiElemento(DatiElemento datiElemento);


		/// <summary>
		/// Merging also marks this object new and not destroyed. An object cannot be merged into
		/// itself.
		/// </summary>
		public virtual void Merge(Oggetto risposta2, bool sovrascriviProprieta, bool aggiungiOggettiInterni)
		{
			if (this == risposta2)
			{
				throw new frwsys.ErroreInternoFramework("Oggetto.Merge: gli oggetti di partenza e di destinazione non possono coincidere");
			}
			nuovo = true;
			distrutto = false;
			MergeCollection(risposta2.proprieta, ref proprieta, sovrascriviProprieta);
			if (risposta2.oggettiInterni != null)
			{
				if (oggettiInterni == null) oggettiInterni = new HybridDictionary();
				// Analizza contenitori risposta
				IDictionaryEnumerator enumerator2 = risposta2.oggettiInterni.GetEnumerator();
				// Children present on both sides merge recursively with the same flags. A missing
				// child is added as the incoming instance itself, not as a copy.
				while(enumerator2.MoveNext())
				{					
					// verifica se l'elemento esiste nell'oggetto corrente
					if (oggettiInterni.Contains(enumerator2.Key))
					{
						// chiama merge dell'oggetto interno
						((Oggetto)oggettiInterni[enumerator2.Key]).Merge((Oggetto)enumerator2.Value,sovrascriviProprieta,aggiungiOggettiInterni);
					}
					else if (aggiungiOggettiInterni)
					{
						// l'elemento non esiste, lo aggiunge
						oggettiInterni.Add(enumerator2.Key, enumerator2.Value);
					}
				}
			}
		}

		/// <summary>
		/// Copies entries from partenza to arrivo. New keys always go in, and existing keys are
		/// replaced only when sovrascriviProprieta is true. A null source leaves arrivo untouched,
		/// even if it is null. Otherwise a null arrivo is created first, which is why it is passed
		/// by ref.
		/// </summary>
		public static void MergeCollection(HybridDictionary partenza, ref HybridDictionary arrivo, bool sovrascriviProprieta)
		{
			if (partenza != null)
			{
				if (arrivo == null) arrivo = new HybridDictionary();
				// Analizza le collection
				IDictionaryEnumerator enumerator1 = partenza.GetEnumerator();
				while(enumerator1.MoveNext())
				{
					if (arrivo.Contains(enumerator1.Key))
					{
						if (sovrascriviProprieta)
						{
							arrivo[enumerator1.Key] = enumerator1.Value;
						}
					}
					else
					{
						arrivo.Add(enumerator1.Key, enumerator1.Value);
					}
				}
			}
		}

		
		// Metodi protetti
		protected void ImpostaNuovoDistrutto(string proprieta, bool valore)
		{
			// Only the two reserved names are accepted; any other name throws.
			if ((proprieta) == "propnuovocomfacgui")
			{
				nuovo = valore;
			}
			else if ((proprieta) == "propdistruttocomfacgui")
			{
				distrutto = valore;
			}
			else
			{
				throw new Exception("Errore interno");
			}		
		}

		// Proprietà pubbliche
		public HybridDictionary OggettiInterni
		{
			get
			{
				return oggettiInterni;
			}
		}


		public HybridDictionary Proprieta
		{
			get
			{
				return proprieta;
			}
		}

		public bool Distrutto
		{
			get
			{
				return distrutto;
			}
		}

		public bool Nuovo
		{
			get
			{
				return nuovo;
			}
		}

		/// <summary>
		/// Only ComControllo, ComScheda, ComRaggruppamento and ComDocumento can be cloned. The copy
		/// receives every property and is marked new. Children are copied only when
		/// propagaOggettiInterni is true, and even then as the same instances, not deep copies.
		/// </summary>
		public Oggetto Clone(bool propagaOggettiInterni)
		{
			Oggetto result;
			if (this is ComControllo)
			{
				result = new ComControllo(); 
			}
			else if (this is ComScheda)
			{
				result = new ComScheda(); 
			}
			else if (this is ComRaggruppamento)
			{
				result = new ComRaggruppamento(); 
			}
			else if (this is ComDocumento)
			{
				result = new ComDocumento(); 
			}
			else
			{
				throw new frwsys.ErroreInternoFramework("Tipo oggetto non supportato");
			}
			result.Merge(this, true, propagaOggettiInterni);
			return result;
		}
	}
}
