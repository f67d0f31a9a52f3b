/*
 * Represents a document response. It holds the inherited properties plus four tables created on
 * first use: associations, default actions, special actions and dynamic actions. It also keeps a
 * static name, a version, a completeness flag and an accumulated TipoRisposta. AggiungiElemento
 * sends each element to one of these. Elements of kind TipoRisposta set the scalar fields, and
 * properties are classified by the ProprietaFinestraDettaglioEntita overload of
 * CalcolaTipoRisposta. Merge and ImpostaTipoRisposta combine response kinds with a bitwise OR, so
 * the accumulated value only ever gains flags.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;

	[Serializable]
	public class ComDocumento : Oggetto
	{
		/// <summary>
		/// Empty until a NomeStatico element arrives. Every '.' is then replaced by '-', so "a.b.c"
		/// is stored as "a-b-c".
		/// </summary>
		private string mNomeStatico;
		
		/// <summary>
		/// Stored with the same dot replacement, so "1.2" is stored as "1-2".
		/// </summary>
		private string mVersione;
		
		/// <summary>
		/// Changed only by a bitwise OR in Merge and ImpostaTipoRisposta; nothing here clears a
		/// flag once it is set.
		/// </summary>
		private TipoRisposta mTipoRisposta;

		/// <summary>
		/// Set only by the IsRispostaStaticaCompleta element. Merge leaves this flag, the static
		/// name and the version of the target unchanged.
		/// </summary>
		private bool mIsRispostaStaticaCompleta;
		
		// Associazioni

		private HybridDictionary associazioni;
		/// <summary>
		/// Like associazioni above, these tables stay null until AggiungiElemento or Merge fills
		/// them, and the public properties return them as they are.
		/// </summary>
		private HybridDictionary azioniDefault;
		private HybridDictionary azioniSpeciali;

		private HybridDictionary mAzioniDinamiche;

		#region properties

		public string NomeStatico
		{
			get { return this.mNomeStatico; }
		}

		public string Versione
		{
			get { return this.mVersione; }
		}

		internal TipoRisposta TipoRisposta
		{
			get
			{
				return mTipoRisposta; 
			}
		}

		public bool IsRispostaStaticaCompleta
		{
			get
			{
				return this.mIsRispostaStaticaCompleta; 
			}
		}

		#endregion

		/// <summary>
		/// Unlike ComControllo.Merge, this runs the base merge first and merges the four tables
		/// afterwards. It then ORs the source's response kinds into this one, so merging
		/// GuiDinamica into GuiStatica leaves both set.
		/// </summary>
		public override void Merge(Oggetto risposta2, bool sovrascriviProprieta, bool aggiungiOggettiInterni)
		{
			ComDocumento rispostaSorgente = risposta2 as ComDocumento;

			if (rispostaSorgente == null)
				throw new frwsys.ErroreInternoFramework(String.Format("Parametro di input errato: {0}", risposta2.GetType().ToString()));

			base.Merge(risposta2, sovrascriviProprieta, aggiungiOggettiInterni);

			this.mTipoRisposta |= rispostaSorgente.TipoRisposta;
			
			Oggetto.MergeCollection(rispostaSorgente.associazioni, ref this.associazioni, sovrascriviProprieta);
			Oggetto.MergeCollection(rispostaSorgente.azioniDefault, ref this.azioniDefault, sovrascriviProprieta);
			Oggetto.MergeCollection(rispostaSorgente.azioniSpeciali, ref this.azioniSpeciali, sovrascriviProprieta);
			Oggetto.MergeCollection(rispostaSorgente.mAzioniDinamiche, ref this.mAzioniDinamiche, sovrascriviProprieta);
		}

		public ComDocumento() : base()
		{
			this.mNomeStatico = string.Empty;

			this.mVersione = string.Empty;

			this.mTipoRisposta = TipoRisposta.NonImpostato;

			this.mIsRispostaStaticaCompleta = false;

			this.associazioni = null;
			
			this.azioniDefault = null;

			this.azioniSpeciali = null;

			this.mAzioniDinamiche = null;
		}
		
		public ComDocumento(string path) : base(path)
		{
			this.mNomeStatico = string.Empty;

			this.mVersione = string.Empty;

			this.mTipoRisposta = TipoRisposta.NonImpostato;

			this.mIsRispostaStaticaCompleta = false;

			this.associazioni = null;
			
			this.azioniDefault = null;

			this.azioniSpeciali = null;

			this.mAzioniDinamiche = null;
		}

		public IDictionary Associazioni
		{
			get
			{
				return this.associazioni; 
			}
		}
		
		public IDictionary AzioniDefault
		{
			get
			{
				return this.azioniDefault; 
			}
		}

		public IDictionary AzioniSpeciali
		{
			get
			{
				return this.azioniSpeciali; 
			}
		}
		
		public IDictionary AzioniDinamiche
		{
			get
			{
				return this.mAzioniDinamiche;
			}
		}

		/// <summary>
		/// Routes elements like the control version, with two extra kinds. Associazione fills the
		/// association table and reports GuiStatica. AzioneSpeciale fills the special actions and
		/// reports GuiDinamica. Property ids are cast to ProprietaFinestraDettaglioEntita for
		/// classification, after the value is stored. Elements of kind TipoRisposta set scalar
		/// fields and leave the result as NonImpostato.
		/// </summary>
		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			TipoRisposta tipoRisposta = TipoRisposta.NonImpostato;

			if (datiElemento.idElemento.GetType() == typeof(string))
			{
				if ((string)datiElemento.idElemento == "propdistruttocomfacgui" ||
					(string)datiElemento.idElemento == "propnuovocomfacgui")
				{
					this.ImpostaNuovoDistrutto((string)datiElemento.idElemento, (bool)datiElemento.valoreElemento);
				}
				else
				{
					switch (datiElemento.tipoElemento)
					{	
						case ComponenteOggetto.AzioneDinamica:
						{
							if (this.mAzioniDinamiche == null)
								this.mAzioniDinamiche = new HybridDictionary();

							this.mAzioniDinamiche[datiElemento.idElemento] = datiElemento.valoreElemento;

							tipoRisposta = TipoRisposta.GuiDinamica;
						}
						break;
						case ComponenteOggetto.AzioneDefault:
						{
							if (this.azioniDefault == null)
								this.azioniDefault = new HybridDictionary();

							this.azioniDefault[datiElemento.idElemento] = datiElemento.valoreElemento;

							tipoRisposta = TipoRisposta.GuiDinamica;
						}
						break;
						case ComponenteOggetto.AzioneSpeciale:
						{
							if (this.azioniSpeciali == null)
								this.azioniSpeciali = new HybridDictionary();

							this.azioniSpeciali[datiElemento.idElemento] = datiElemento.valoreElemento;

							tipoRisposta = TipoRisposta.GuiDinamica;
						}
						break;
						case ComponenteOggetto.Associazione:
						{
							if (this.associazioni == null)
								this.associazioni = new HybridDictionary();

							this.associazioni[datiElemento.idElemento] = datiElemento.valoreElemento;

							tipoRisposta = TipoRisposta.GuiStatica;
						}
						break;						
						case ComponenteOggetto.Proprieta:
						{
							this.proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;

							tipoRisposta = ComDocumento.CalcolaTipoRisposta((ProprietaFinestraDettaglioEntita)datiElemento.idElemento);
						}
						break;
						case ComponenteOggetto.TipoRisposta:
						{
							// Only three ids are accepted. The value must be a string for the
							// first two and a bool for the third; any other id throws with its
							// name.
							switch ((string)datiElemento.idElemento)
							{
								case "NomeStatico": 
									this.mNomeStatico = ((string)datiElemento.valoreElemento).Replace(".", "-"); 
									break;
								case "VersioneComDocumento": 
									this.mVersione = ((string)datiElemento.valoreElemento).Replace(".", "-"); 
									break;
								case "IsRispostaStaticaCompleta": 
									this.mIsRispostaStaticaCompleta = (bool)datiElemento.valoreElemento; 
									break;
								default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", datiElemento.idElemento.ToString()));
							}
						}
						break;
						default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", datiElemento.tipoElemento.ToString()));
					}
				}
			}
			else
			{
				switch (datiElemento.tipoElemento)
				{	
					case ComponenteOggetto.AzioneDinamica:
					{
						if (this.mAzioniDinamiche == null)
							this.mAzioniDinamiche = new HybridDictionary();

						this.mAzioniDinamiche[datiElemento.idElemento] = datiElemento.valoreElemento;

						tipoRisposta = TipoRisposta.GuiDinamica;
					}
					break;
					case ComponenteOggetto.AzioneDefault:
					{
						if (this.azioniDefault == null)
							this.azioniDefault = new HybridDictionary();

						this.azioniDefault[datiElemento.idElemento] = datiElemento.valoreElemento;

						tipoRisposta = TipoRisposta.GuiDinamica;
					}
					break;
					case ComponenteOggetto.AzioneSpeciale:
					{
						if (this.azioniSpeciali == null)
							this.azioniSpeciali = new HybridDictionary();

						this.azioniSpeciali[datiElemento.idElemento] = datiElemento.valoreElemento;

						tipoRisposta = TipoRisposta.GuiDinamica;
					}
					break;
					case ComponenteOggetto.Associazione:
					{
						if (this.associazioni == null)
							this.associazioni = new HybridDictionary();

						this.associazioni[datiElemento.idElemento] = datiElemento.valoreElemento;

						tipoRisposta = TipoRisposta.GuiStatica;
					}
					break;						
					case ComponenteOggetto.Proprieta:
					{
						this.proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;

						tipoRisposta = ComDocumento.CalcolaTipoRisposta((ProprietaFinestraDettaglioEntita)datiElemento.idElemento);
					}
					break;
					case ComponenteOggetto.TipoRisposta:
					{
						switch ((string)datiElemento.idElemento)
						{
							case "NomeStatico": 
								this.mNomeStatico = ((string)datiElemento.valoreElemento).Replace(".", "-"); 
								break;
							case "VersioneComDocumento": 
								this.mVersione = ((string)datiElemento.valoreElemento).Replace(".", "-"); 
								break;
							case "IsRispostaStaticaCompleta": 
								this.mIsRispostaStaticaCompleta = (bool)datiElemento.valoreElemento; 
								break;
							default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", datiElemento.idElemento.ToString()));
						}
					}
					break;
					default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", datiElemento.tipoElemento.ToString()));
				}
			}

			return tipoRisposta;
		}

		/// <summary>
		/// Adds flags rather than replacing them: calling this with GuiStatica and then with Dati
		/// leaves both set.
		/// </summary>
		internal void ImpostaTipoRisposta(TipoRisposta tipoRisposta)
		{
			this.mTipoRisposta |= tipoRisposta;
		}

		/// <summary>
		/// Properties that change visible state, parent, session, focus path, Excel export, touch
		/// keyboard or opening sound are dynamic. Name, validation, group resizing, ISDETAIL and
		/// the enter and escape button paths are static. None is reported as Dati, and unlisted ids
		/// throw.
		/// </summary>
		public static TipoRisposta CalcolaTipoRisposta(ProprietaFinestraDettaglioEntita proprieta)
		{
			switch (proprieta)
			{
				case ProprietaFinestraDettaglioEntita.ABILITATO:
				case ProprietaFinestraDettaglioEntita.TITOLO:
				case ProprietaFinestraDettaglioEntita.VISIBILE:
				case ProprietaFinestraDettaglioEntita.ATTIVA:
				case ProprietaFinestraDettaglioEntita.DISPOSIZIONEFINESTRA:
				case ProprietaFinestraDettaglioEntita.PADRE:
				case ProprietaFinestraDettaglioEntita.IDSESSIONE:
				case ProprietaFinestraDettaglioEntita.STILE:
				case ProprietaFinestraDettaglioEntita.ABILITATASTIERATOUCH: 
				case ProprietaFinestraDettaglioEntita.PATHCAMPOFOCUS:
				case ProprietaFinestraDettaglioEntita.ABILITAESPORTAZIONEEXCEL:
				case ProprietaFinestraDettaglioEntita.SUONOAPERTURA:
					return TipoRisposta.GuiDinamica;
				case ProprietaFinestraDettaglioEntita.NOME:
				case ProprietaFinestraDettaglioEntita.VALIDAZIONE: 
				case ProprietaFinestraDettaglioEntita.RIDIMENSIONAMENTORAGGRUPPAMENTI:
				case ProprietaFinestraDettaglioEntita.ISDETAIL:
				case ProprietaFinestraDettaglioEntita.PATHBOTTONEINVIO:
				case ProprietaFinestraDettaglioEntita.PATHBOTTONEESC:
					return TipoRisposta.GuiStatica;
				default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", proprieta.ToString())); 
			}
		}
	}
}
