/*
 * Represents a GUI control as an Oggetto. Besides the inherited property table, it holds two
 * tables of actions that are created on first use: default actions and dynamic actions.
 * GetIstanzaDefault builds a control with a full set of default properties. When no name is given,
 * it derives the name from the control type, and it builds a path under the owning card.
 * AggiungiElemento writes one incoming element into the right table and returns a TipoRisposta
 * classifying the change. To get that value it relies on the CalcolaTipoRisposta overloads, which
 * map each property id to static GUI, dynamic GUI or data. Merge folds another control's action
 * tables into this one and then hands over to the base merge.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	
	[Serializable]
	public class ComControllo : Oggetto
	{
		// Associazioni
		private HybridDictionary mAzioni;

		/// <summary>
		/// Dynamic actions keyed by element id. Like mAzioni above, this table is null until
		/// AggiungiElemento receives the first element of that kind, so code reading
		/// AzioniDinamiche must allow for null.
		/// </summary>
		private HybridDictionary mAzioniDinamiche;
		
		/// <summary>
		/// Builds a control with every default property filled in. Example: pathScheda "S1",
		/// tipoControllo TipoGui.BOTTONE and nome null give the name "B" and the title "B", and the
		/// path is "S1", then the fixed separator string, then "B".
		/// </summary>
		public static ComControllo GetIstanzaDefault(string pathScheda, TipoGui tipoControllo, string nome, int ordine, Coordinate posizione, Coordinate dimensione)
		{
			// Calcolo il nome dinamicamente

			string nomeAutomatico;

			// Only a null or empty nome triggers the automatic name. In this branch, appending
			// nome adds nothing, so every unnamed control of one type gets the same bare prefix,
			// for example "CB" for each combo.
			if (nome == null || nome == "")
			{
				switch (tipoControllo)
				{
					case TipoGui.CONTROLLOCOMBO: nomeAutomatico = "CB" + nome; break;
					case TipoGui.COMBOALBERO: nomeAutomatico = "CBA" + nome; break;
					case TipoGui.ALFANUMERICO: nomeAutomatico = "ALFA" + nome; break;
					case TipoGui.EDITORHTML: nomeAutomatico = "HT" + nome; break;
					case TipoGui.DISPLAYPOS: nomeAutomatico = "DP" + nome; break;
					case TipoGui.SCAMBIOFILE: nomeAutomatico = "SF" + nome; break;
					case TipoGui.BROWSER: nomeAutomatico = "BW" + nome; break;
					case TipoGui.BOTTONE: nomeAutomatico = "B" + nome; break;
					case TipoGui.CONTROLLOASSOCIAZIONE: nomeAutomatico = "CA" + nome; break;
					case TipoGui.CONTROLLOFILE: nomeAutomatico = "CF" + nome; break;
					case TipoGui.CONTROLLOGALLERIAIMMAGINI: nomeAutomatico = "GI" + nome; break;
					case TipoGui.LETTOREBIO: nomeAutomatico = "LB" + nome; break;
					case TipoGui.LETTOREPOS: nomeAutomatico = "LPOS" + nome; break;
					case TipoGui.CASHMATIC: nomeAutomatico = "CM" + nome; break;
					case TipoGui.BARCODESCANNER: nomeAutomatico = "SCAN" + nome; break;
					case TipoGui.CONTENITOREIMMAGINE: nomeAutomatico = "IMG" + nome; break;
					case TipoGui.BARRAPROGRESSIONE: nomeAutomatico = "BP" + nome; break;
					case TipoGui.MEXALDESK: nomeAutomatico = "MD" + nome; break;
					case TipoGui.TASTIERATOUCH: nomeAutomatico = "TT" + nome; break;
					case TipoGui.TASTIERAPOS: nomeAutomatico = "TP" + nome; break;
					case TipoGui.CONTROLLOPLANIMETRICO: nomeAutomatico = "CP" + nome; break;
					case TipoGui.CONTROLLOQUESTIONARIO: nomeAutomatico = "Q" + nome; break;
					case TipoGui.PLANNING: nomeAutomatico = "PL" + nome; break;
					case TipoGui.PLANNINGADV: nomeAutomatico = "PLA" + nome; break;
					case TipoGui.PLANNINGDG: nomeAutomatico = "PDG" + nome; break;
					case TipoGui.PLANNINGTIMELINE: nomeAutomatico = "PLT" + nome; break;
					case TipoGui.CONTROLLOMESSAGEBOX: nomeAutomatico = "PMB" + nome; break;
					case TipoGui.CONTROLLOCHECK: nomeAutomatico = "CK" + nome; break;
					case TipoGui.CONTROLLORADIO: nomeAutomatico = "CR" + nome; break;
					case TipoGui.DATA: nomeAutomatico = "D" + nome; break;
					case TipoGui.DESIGNER: nomeAutomatico = "DES" + nome; break;
					case TipoGui.ELEMENTOGRAFICO: nomeAutomatico = "EG" + nome; break;
					case TipoGui.ETICHETTA: nomeAutomatico = "E" + nome; break;
					case TipoGui.ETICHETTALINK: nomeAutomatico = "LNK" + nome; break;
					case TipoGui.GRIGLIA: nomeAutomatico = "DG" + nome; break;
					case TipoGui.GRIGLIAASSOCIATIVA: nomeAutomatico = "DGA" + nome; break;
					case TipoGui.LISTA: nomeAutomatico = "L" + nome; break;
					case TipoGui.LISTAALBERO: nomeAutomatico = "TREE" + nome; break;
					case TipoGui.LISTAALBEROTAB: nomeAutomatico = "LAT" + nome; break;
					case TipoGui.NUMERICODECIMALE: nomeAutomatico = "ND" + nome; break;
					case TipoGui.INPUTPOS: nomeAutomatico = "IP" + nome; break;
					case TipoGui.NUMERICOPIENO: nomeAutomatico = "NP" + nome; break;
					case TipoGui.NUMERICOUDM: nomeAutomatico = "NUDM" + nome; break;
					case TipoGui.NUMERICOINTERO: nomeAutomatico = "NI" + nome; break;
					case TipoGui.CONTROLLOCOLORE: nomeAutomatico = "CC" + nome; break;
					case TipoGui.CONTROLLOPATH: nomeAutomatico = "PH" + nome; break;
					case TipoGui.COMPONENTERFID: nomeAutomatico = "RFID" + nome; break;
					case TipoGui.CONTROLLOWEBCAM: nomeAutomatico = "CW" + nome; break;
					// A TipoGui with no prefix above fails only when no name is supplied. A
					// non-empty nome skips this switch, so any type is accepted in that case.
					default: throw new frwsys.ErroreInterno("Tipo Gui non gestito");
				}
			}
			else
				nomeAutomatico = nome;

			string pathControllo;

			// An empty card path leaves the control path empty; the control is then not placed
			// under any card. A null pathScheda is not equal to String.Empty, so it takes the
			// second branch, and Format turns the null into nothing, leaving just the separator
			// followed by the name.
			if (pathScheda == String.Empty)
				pathControllo = String.Empty;
			else
				pathControllo = String.Format("{0}{1}{2}", pathScheda, "$%&sns!-", nomeAutomatico);

			ComControllo controllo = new ComControllo(pathControllo);

			// The same generated or supplied name is stored both as NOME and as TITOLO, so a new
			// control shows its own name as its title.
			controllo.proprieta.Add(ProprietaCampo.NOME, nomeAutomatico);
			controllo.proprieta.Add(ProprietaCampo.ISPASSWORD, false);
			controllo.proprieta.Add(ProprietaCampo.ISSELEZIONEMULTIPLA, false);
			controllo.proprieta.Add(ProprietaCampo.MASCHERAINPUT, String.Empty);
			controllo.proprieta.Add(ProprietaCampo.MULTILINEA, false);
			controllo.proprieta.Add(ProprietaCampo.NOTIFICASELEZIONE, TipoNotificaSelezione.ACCODABILE);
			controllo.proprieta.Add(ProprietaCampo.ORDINE, ordine);
			controllo.proprieta.Add(ProprietaCampo.POSIZIONE, posizione);
			controllo.proprieta.Add(ProprietaCampo.DIMENSIONE, dimensione);

			// Only the combo control starts read-only; every other type starts editable.
			if (tipoControllo == TipoGui.CONTROLLOCOMBO)
				controllo.proprieta.Add(ProprietaCampo.SOLALETTURA, true);
			else
				controllo.proprieta.Add(ProprietaCampo.SOLALETTURA, false);

			controllo.proprieta.Add(ProprietaCampo.TIPOGUI, tipoControllo);
			controllo.proprieta.Add(ProprietaCampo.TITOLO, nomeAutomatico);

			// Validazione

			if (tipoControllo == TipoGui.GRIGLIA) // Griglia
				controllo.proprieta.Add(ProprietaCampo.VALIDAZIONE, TipoValidazioneGriglia.Riga);
			else if (tipoControllo == TipoGui.GRIGLIAASSOCIATIVA) // GrigliaAssociativa
				controllo.proprieta.Add(ProprietaCampo.VALIDAZIONE, TipoValidazioneGriglia.Associativa);
			else
				controllo.proprieta.Add(ProprietaCampo.VALIDAZIONE, TipoValidazioneCampo.ACCODABILE);

			// Stile

			if (tipoControllo == TipoGui.ETICHETTA) // Etichetta
				controllo.proprieta.Add(ProprietaCampo.STILE, StileEtichetta.TestoDxMedio);
			else if (tipoControllo == TipoGui.ELEMENTOGRAFICO) // ElementoGrafico
				controllo.proprieta.Add(ProprietaCampo.STILE, StileElementoGrafico.SeparatoreCampiOrizzontale);
			else if (tipoControllo == TipoGui.CONTROLLOCHECK) // CheckBox
				controllo.proprieta.Add(ProprietaCampo.STILE, StileCheck.Default);
			else if (tipoControllo == TipoGui.CONTROLLORADIO) // RadioButton
				controllo.proprieta.Add(ProprietaCampo.STILE, StileRadio.Default);

			// Labels, graphic elements, checks and radios get a STILE entry. Every other type
			// comes back with no STILE key at all, so readers must not assume the key exists.
			return controllo;
		}
		
		/// <summary>
		/// Both action tables start null; AggiungiElemento or Merge fills them later.
		/// </summary>
		public ComControllo() : base()
		{
			this.mAzioni = null;

			this.mAzioniDinamiche = null;
		}
		
		/// <summary>
		/// Used by GetIstanzaDefault, which passes the computed path, possibly empty, to the base
		/// class.
		/// </summary>
		public ComControllo(string path) : base(path)
		{
			this.mAzioni = null;

			this.mAzioniDinamiche = null;
		}

		/// <summary>
		/// Returns the internal table itself rather than a copy, or null if no default action has
		/// been added or merged.
		/// </summary>
		public IDictionary Azioni
		{
			get
			{
				return this.mAzioni;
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
		/// Routes one element by its id and kind. A string id equal to either reserved marker skips
		/// the kind switch and goes to ImpostaNuovoDistrutto; the value must then be a bool, and
		/// the call returns NonImpostato. Any other id is stored according to its kind. Actions go
		/// to their tables and report GuiDinamica. Properties go to the base table and report what
		/// CalcolaTipoRisposta gives for the id. Writing through the indexer means a repeated id
		/// replaces the earlier value. Any other kind throws.
		/// </summary>
		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			TipoRisposta tipoRisposta = TipoRisposta.NonImpostato;

			// Only ids whose runtime type is exactly string are compared with the markers. Ids of
			// any other type go straight to the kind switch in the else branch.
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
							if (this.mAzioni == null)
								this.mAzioni = new HybridDictionary();

							this.mAzioni[datiElemento.idElemento] = datiElemento.valoreElemento;

							tipoRisposta = TipoRisposta.GuiDinamica;
						}
						break;
						case ComponenteOggetto.Proprieta:
						{
							// The value is stored before the id is classified. If
							// CalcolaTipoRisposta throws for this id, the value is already in the
							// property table.
							this.proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;

							tipoRisposta = ComControllo.CalcolaTipoRisposta(datiElemento.idElemento);
						}
						break;
						default:
							throw new frwsys.ErroreInternoFramework("Caso non previsto");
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
						if (this.mAzioni == null)
							this.mAzioni = new HybridDictionary();

						this.mAzioni[datiElemento.idElemento] = datiElemento.valoreElemento;

						tipoRisposta = TipoRisposta.GuiDinamica;
					}
					break;
					case ComponenteOggetto.Proprieta:
					{
						this.proprieta[datiElemento.idElemento] = datiElemento.valoreElemento;

						tipoRisposta = ComControllo.CalcolaTipoRisposta(datiElemento.idElemento);
					}
					break;
					default:
						throw new frwsys.ErroreInternoFramework("Caso non previsto");
				}
			}

			return tipoRisposta;
		}
		
		/// <summary>
		/// Dispatches on the runtime type of the id to the typed overloads below. An id of any
		/// other type, a string for example, throws with the id's text in the message.
		/// </summary>
		public static TipoRisposta CalcolaTipoRisposta(object proprieta)
		{
			if (proprieta is ProprietaCampo)
				return ComControllo.CalcolaTipoRisposta((ProprietaCampo)proprieta);
			else if (proprieta is ProprietaGriglia)
				return ComControllo.CalcolaTipoRisposta((ProprietaGriglia)proprieta);
			else if (proprieta is ProprietaColonna)
				return ComControllo.CalcolaTipoRisposta((ProprietaColonna)proprieta);
			else
				throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", proprieta.ToString())); 
		}

		/// <summary>
		/// Classifies a control property. ANCORAGGIO and STILE return GuiStatica and GuiDinamica
		/// combined with a bitwise OR. State such as VISIBILE, TITOLO or SELEZIONE is dynamic only.
		/// The other listed properties, such as NOME and POSIZIONE, are static only. VALORE and
		/// STATO are the only properties reported as Dati, and any unlisted property throws.
		/// </summary>
		public static TipoRisposta CalcolaTipoRisposta(ProprietaCampo proprieta)
		{
			switch (proprieta)
			{
				case ProprietaCampo.ANCORAGGIO:
				case ProprietaCampo.STILE: return TipoRisposta.GuiStatica | TipoRisposta.GuiDinamica;

				case ProprietaCampo.ABILITATO:
				case ProprietaCampo.ESTENSIONE:
				case ProprietaCampo.SOLALETTURA:
				case ProprietaCampo.TITOLO:
				case ProprietaCampo.VISIBILE:
				case ProprietaCampo.SELEZIONE: return TipoRisposta.GuiDinamica;

				case ProprietaCampo.CHIAVE:
				case ProprietaCampo.DIMENSIONE:
				case ProprietaCampo.GETFOCUS:
				case ProprietaCampo.IMMAGINEASSOCIATA:
				case ProprietaCampo.LOSTFOCUS:
				case ProprietaCampo.NOME:
				case ProprietaCampo.ORDINE:
				case ProprietaCampo.POSIZIONE:
				case ProprietaCampo.TIPODRAGDROP:
				case ProprietaCampo.TIPOGUI:
				case ProprietaCampo.TIPOVALORE:
				case ProprietaCampo.MASCHERAINPUT:
				case ProprietaCampo.MULTILINEA:
				case ProprietaCampo.ISSELEZIONEMULTIPLA:
				case ProprietaCampo.ISPASSWORD:
				case ProprietaCampo.VALIDAZIONE:
				case ProprietaCampo.NOTIFICASELEZIONE: return TipoRisposta.GuiStatica;

				case ProprietaCampo.STATO:
				case ProprietaCampo.VALORE: return TipoRisposta.Dati;

				default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", proprieta.ToString())); 
			}
		}

		/// <summary>
		/// Same mapping as the ProprietaCampo overload except for DIMENSIONE and ORDINE. For a
		/// column these two report both static and dynamic GUI, where the control mapping reports
		/// static only. POSIZIONE stays static.
		/// </summary>
		public static TipoRisposta CalcolaTipoRispostaColonna(ProprietaCampo proprieta)
		{
			switch (proprieta)
			{
				case ProprietaCampo.ANCORAGGIO:
				case ProprietaCampo.DIMENSIONE:
				case ProprietaCampo.ORDINE:
				case ProprietaCampo.STILE: return TipoRisposta.GuiStatica | TipoRisposta.GuiDinamica;

				case ProprietaCampo.ABILITATO:
				case ProprietaCampo.ESTENSIONE:
				case ProprietaCampo.SOLALETTURA:
				case ProprietaCampo.TITOLO:
				case ProprietaCampo.VISIBILE:
				case ProprietaCampo.SELEZIONE: return TipoRisposta.GuiDinamica;

				case ProprietaCampo.CHIAVE:
				case ProprietaCampo.POSIZIONE:
				case ProprietaCampo.GETFOCUS:
				case ProprietaCampo.IMMAGINEASSOCIATA:
				case ProprietaCampo.LOSTFOCUS:
				case ProprietaCampo.NOME:
				case ProprietaCampo.TIPODRAGDROP:
				case ProprietaCampo.TIPOGUI:
				case ProprietaCampo.TIPOVALORE:
				case ProprietaCampo.MASCHERAINPUT:
				case ProprietaCampo.MULTILINEA:
				case ProprietaCampo.ISSELEZIONEMULTIPLA:
				case ProprietaCampo.ISPASSWORD:
				case ProprietaCampo.VALIDAZIONE:
				case ProprietaCampo.NOTIFICASELEZIONE: return TipoRisposta.GuiStatica;

				case ProprietaCampo.STATO:
				case ProprietaCampo.VALORE: return TipoRisposta.Dati;

				default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", proprieta.ToString())); 
			}
		}

		/// <summary>
		/// Selection, filter, sort, chart, column regeneration, paging counters and layout editing
		/// are dynamic. The enabling flags, row focus events, anchored column name and
		/// column-selection notification are static. No grid property is reported as Dati.
		/// </summary>
		public static TipoRisposta CalcolaTipoRisposta(ProprietaGriglia proprieta)
		{
			switch (proprieta)
			{
				case ProprietaGriglia.COLONNASELEZIONATA:
				case ProprietaGriglia.FILTRO:
				case ProprietaGriglia.ORDINAMENTO:
				case ProprietaGriglia.GRAFICO: 
				case ProprietaGriglia.RIGENERACOLONNE: 
				case ProprietaGriglia.PAGINAATTUALE: 
				case ProprietaGriglia.PAGINETOTALI: 
				case ProprietaGriglia.RIGHETOTALI:
				case ProprietaGriglia.ISMODIFICALAYOUT:
				return TipoRisposta.GuiDinamica; 

				case ProprietaGriglia.ISAPERTURADETTAGLIOABILITATA:
				case ProprietaGriglia.ISCANCELLAZIONEABILITATA:
				case ProprietaGriglia.ISINSERIMENTOABILITATO:
				case ProprietaGriglia.ISORDINAMENTOCLIENTABILITATO:
				case ProprietaGriglia.GETFOCUSRIGA:
				case ProprietaGriglia.LOSTFOCUSRIGA:
				case ProprietaGriglia.NOMECOLONNAANCORATA:
				case ProprietaGriglia.TIPONOTIFICASELCOL: return TipoRisposta.GuiStatica;

				default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", proprieta.ToString())); 
			}
		}

		/// <summary>
		/// CELLEDISABILITATE and STILE are dynamic. The bound column name, DISABILITAFILTRORAPIDO
		/// and ISPOLIMORFICA are static.
		/// </summary>
		public static TipoRisposta CalcolaTipoRisposta(ProprietaColonna proprieta)
		{
			switch (proprieta)
			{
				case ProprietaColonna.CELLEDISABILITATE:
				case ProprietaColonna.STILE: return TipoRisposta.GuiDinamica;
				
				case ProprietaColonna.NOMECOLONNABIND:
				case ProprietaColonna.DISABILITAFILTRORAPIDO:
				return TipoRisposta.GuiStatica;
				
				case ProprietaColonna.ISPOLIMORFICA: 
				return TipoRisposta.GuiStatica;

				default: throw new frwsys.ErroreInternoFramework(String.Format("Caso '{0}' non previsto", proprieta.ToString())); 
			}
		}

		/// <summary>
		/// Accepts only another ComControllo; any other Oggetto subtype throws with its type name.
		/// The action tables are merged before the base merge. Passing the fields by ref lets
		/// MergeCollection assign them directly, and sovrascriviProprieta is handed through to
		/// decide collisions.
		/// </summary>
		public override void Merge(Oggetto risposta2, bool sovrascriviProprieta, bool aggiungiOggettiInterni)
		{
			ComControllo rispostaSorgente = risposta2 as ComControllo;

			if (!(risposta2 is ComControllo))
				throw new frwsys.ErroreInternoFramework(String.Format("Parametro di input errato: {0}", risposta2.GetType().ToString()));

			Oggetto.MergeCollection(rispostaSorgente.mAzioni, ref this.mAzioni, sovrascriviProprieta);
			Oggetto.MergeCollection(rispostaSorgente.mAzioniDinamiche, ref this.mAzioniDinamiche, sovrascriviProprieta);

			base.Merge(risposta2, sovrascriviProprieta, aggiungiOggettiInterni);
		}
	}
}
