/*
 * Holds the settings and data of a planning grid view as one serializable value. Three
 * constructors build three kinds of value, tagged in mTipoValore: a complete one, one that carries
 * only the selected command and element IDs, and one that carries only a command ID.
 * AggiornaValore merges a new value into the one already held according to that tag. Fields that a
 * constructor does not set keep their defaults, including the three initialised where they are
 * declared.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ComFacadeGUI.FacadeComune.StruttureComuni;
using System.Runtime.Serialization;

#endregion Using Directives

namespace ComFacadeGUI.FacadeComune
{
	/// <summary>
	/// mTipoIntestazione
	///		USATO SOLO PER PLANNING DA GESTORE ORDINI SOLO PER TAVOLI E SOLO DA RIGA DI COMANDO
	///		0 Completa
	///		1 Compatta
	///		2 Solo titolo centrato
	/// </summary>
	[Serializable]
    public class ValorePlanningDG
	{
		#region dichiarazioni

		ComFacadeGUI.FacadeComune.StruttureComuni.DSPlanningDG mDataset;
		/// <summary>
		/// Tells AggiornaValore how to merge this value. Each constructor sets a different member.
		/// </summary>
		TipoValorePlanningDG mTipoValore;
		TipoPlanningDG mTipoPlanningDG;
		EnumTipoSuonoPlanningDG mTipoSuono;
		string mCentroCorrente;
		int mNumColonne;
		int mNumRighe;
		/// <summary>
		/// Selection state. These are the only fields the two partial constructors fill and the
		/// only ones copied onto an older value during a merge.
		/// </summary>
		int mIDComandaSelezionata;
		List<int> mIDElementiSelezionati;
		int mSoglia1TempoAttesa;
		int mSoglia2TempoAttesa;
		EnumUscitaEvidenziata mUscitaEvidenziata;

		/// <summary>
		/// Initialised here because no constructor takes it, so every instance starts with the full
		/// heading until the setter changes it.
		/// </summary>
		EnumTipoIntestazione mTipoIntestazione = EnumTipoIntestazione.Completa;
		EnumDimensioneIntestazione mDimensioneIntestazione;

		/// <summary>
		/// Starts true for the same reason: no constructor parameter sets it or the next flag.
		/// </summary>
		bool mVisualizzaUscite = true;
		bool mVisualizzaStatoRighe = true;
		EnumModalitaSelezionePlanningDG mModalitaSelezione;
		int mIntervalloAggiornamento;
		EnumDimensioneCarattere mDimensioneCarattere;
		bool mConsentiSelezioneAltriCentri;
		bool mVisualizzaSoloIntestazione;
		int mIntervalloEvidenziaCambioStato;
		bool mIsSelezioneMultipla = false;
		bool mConsentiSelezioneConsegnati;	
		bool mModalitaElenco;
		#endregion dichiarazioni

		
		#region costruttori
		// esegue il ctor standard ---------------------------------------------------------------- 
		#region originale senza schermo
		public ValorePlanningDG(
            ComFacadeGUI.FacadeComune.StruttureComuni.DSPlanningDG dati,
            string centroCorrente,
            TipoPlanningDG tipoPlanningDG,
            int numColonne,
            int numRighe,
			int soglia1TempoAttesa,
			int soglia2TempoAttesa,
			EnumUscitaEvidenziata uscitaEvidenziata,
			EnumModalitaSelezionePlanningDG modalitaSelezione,
			EnumTipoSuonoPlanningDG tipoSuono,
			int intervalloAggiornamento,
			EnumDimensioneCarattere dimensioneCarattere,
			bool consentiSelezioneAltriCentri,
			bool visualizzaSoloIntestazione,
			int intervalloEvidenziaCambioStato,
			bool isSelezioneMultipla,
			bool consentiSelezioneConsegnati,
			bool modalitaElenco
			)
		{
			// Marks the value as complete, so AggiornaValore replaces any earlier value with this
			// instance as a whole.
			mTipoValore = TipoValorePlanningDG.Completo;

			mDataset = dati;
			mCentroCorrente = centroCorrente;
			mTipoPlanningDG = tipoPlanningDG;
			mNumColonne = numColonne;
			mNumRighe = numRighe;

			mSoglia1TempoAttesa = soglia1TempoAttesa;
			mSoglia2TempoAttesa = soglia2TempoAttesa;
			mUscitaEvidenziata = uscitaEvidenziata;
			mTipoSuono = tipoSuono;
			mModalitaSelezione = modalitaSelezione;
			mIntervalloAggiornamento = intervalloAggiornamento;
			mDimensioneCarattere = dimensioneCarattere;
			mConsentiSelezioneAltriCentri = consentiSelezioneAltriCentri;

			mVisualizzaSoloIntestazione = visualizzaSoloIntestazione;
			
			mIntervalloEvidenziaCambioStato = intervalloEvidenziaCambioStato;
			mIsSelezioneMultipla = isSelezioneMultipla;
			mConsentiSelezioneConsegnati = consentiSelezioneConsegnati;
			mModalitaElenco = modalitaElenco;

		}
		#endregion originale senza schermo
	
		/// <summary>
		/// Costruttore che salva solo le 2 variabili per mantenere la selezione
		/// effettuata anche dopo la chiusura della finestra planning
		/// </summary>
		public ValorePlanningDG(int idComandaSelezionata, List<int> listaIdElementi)
		{
			// With this tag a merge applies only the command ID and the element list. Here the
			// dataset stays null and the numeric settings stay at zero.
			mTipoValore = TipoValorePlanningDG.ModificaSelezione;

			mIDComandaSelezionata = idComandaSelezionata;
			mIDElementiSelezionati = listaIdElementi;
		}

		// costruttore usato da consegne da visualizzare ------------------------------------------- 
		public ValorePlanningDG(int idComandaSelezionata)
		{
			// Carries only the command ID. IDElementiSelezionati stays null, and a merge copies
			// only the ID.
			mTipoValore = TipoValorePlanningDG.VisualizzaNotifiche;
			mIDComandaSelezionata = idComandaSelezionata;
		}

		#endregion costruttori

		#region costruttori binari
		/// <summary>
		/// Restores only the dataset, from the key "mDataset". Every other field keeps its default
		/// or its declaration initialiser.
		/// </summary>
		private ValorePlanningDG(SerializationInfo info, StreamingContext context)
		{
			mDataset = (ComFacadeGUI.FacadeComune.StruttureComuni.DSPlanningDG) info.GetValue("mDataset", typeof(ComFacadeGUI.FacadeComune.StruttureComuni.DSPlanningDG));
		}

		/// <summary>
		/// Writes only the dataset, under the same key the private constructor reads, so the two
		/// must change together.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			info.AddValue("mDataset", mDataset);
		}
		#endregion

		#region Proprieta'

		public EnumModalitaSelezionePlanningDG ModalitaSelezione
		{
			get{ return mModalitaSelezione;	}
		}

		public int IntervalloAggiornamento
		{
			get { return mIntervalloAggiornamento; }
		}

		public EnumDimensioneCarattere DimensioneCarattere
		{
			get{ return mDimensioneCarattere; } 
		}

		public EnumTipoSuonoPlanningDG Suono
		{ 
			get{ return mTipoSuono; }
		}

		public TipoPlanningDG TipoPlanningDG
		{
			get{ return mTipoPlanningDG; }
		}

		public string CentroCorrente
		{
			get{ return mCentroCorrente; }
		}

		public int IDComandaSelezionata
		{
			get { return mIDComandaSelezionata; }
			set { mIDComandaSelezionata = value; }
		}
		
		public List<int> IDElementiSelezionati
		{
			get { return mIDElementiSelezionati; }
			set { mIDElementiSelezionati = value; }
		}
		public int Soglia1TempoAttesa
		{
			get { return mSoglia1TempoAttesa; }
			set { mSoglia1TempoAttesa = value; }
		}
		
		public int Soglia2TempoAttesa
		{
			get { return mSoglia2TempoAttesa; }
			set {mSoglia2TempoAttesa = value; }
		}
		
		public EnumUscitaEvidenziata UscitaEvidenziata
		{
			get { return mUscitaEvidenziata; }
            set { mUscitaEvidenziata = value; }
		}
		
		/// <summary>
		/// imposta il tipo di visualizzazione su tavolo evidenziato
		/// </summary>
		public EnumTipoIntestazione TipoIntestazione
		{
			get { return mTipoIntestazione; }
			set { mTipoIntestazione = value; }
		}

		public EnumDimensioneIntestazione DimensioneIntestazione
		{
			get { return mDimensioneIntestazione; }
			set { mDimensioneIntestazione = value; }
		}

		public bool VisualizzaUscite
		{
			get { return mVisualizzaUscite; }
			set { mVisualizzaUscite = value; }
		}

		public bool VisualizzaStatoRighe
		{
			get { return mVisualizzaStatoRighe; }
			set { mVisualizzaStatoRighe = value; }
		}

		public bool ConsentiSelezioneAltriCentri
		{
			get { return mConsentiSelezioneAltriCentri; }
			set { mConsentiSelezioneAltriCentri = value; }
		}

		public bool VisualizzaSoloIntestazione
		{
			get { return mVisualizzaSoloIntestazione; }
			set { mVisualizzaSoloIntestazione = value; }
		}

		public int IntervalloEvidenziaCambioStato
		{
			get { return mIntervalloEvidenziaCambioStato; }
			set { mIntervalloEvidenziaCambioStato = value; }
		}

		public bool IsSelezioneMultipla
		{
			get { return mIsSelezioneMultipla; }
			set { mIsSelezioneMultipla = value; }
		}

		public bool ConsentiSelezioneConsegnati
		{
			get{return mConsentiSelezioneConsegnati;}
			set{mConsentiSelezioneConsegnati = value;}
		}

		public bool ModalitaElenco
		{
			set{ mModalitaElenco = value; }
			get{ return mModalitaElenco; }
		}

		public TipoValorePlanningDG TipoValore { get => mTipoValore; }
		public int NumColonne { get => mNumColonne; }
		public int NumRighe { get => mNumRighe;}
		public DSPlanningDG Dati { get => mDataset;}
		#endregion Proprieta'

		#region definizione tipi enum


		#region EnumDimensioneIntestazione comune
		public enum EnumDimensioneIntestazione
		{
			Piccola,
			Media,
			Grande
		}

		#endregion

		#region EnumTipoIntestazione comune
		
		/// <summary>
		/// Member order gives Completa 0, Compatta 1 and SoloTitolo 2, the codes listed in the
		/// class summary. Reordering the members would change those numbers.
		/// </summary>
		public enum EnumTipoIntestazione
		{
			Completa,
			Compatta,
			SoloTitolo
		}
		
		#endregion EnumTipoIntestazione

		#endregion definizione tipi enum

		#region funzioni di classe

		/// <summary>
		/// Returns the value to keep once nuovo arrives on top of vecchio. For partial values
		/// vecchio is changed in place, so other references to it see the new selection. Example:
		/// vecchio is complete with command 5, and nuovo is built from (7, [1, 2]). The result is
		/// vecchio with command 7 and list [1, 2], its dataset untouched.
		/// </summary>
		public static ValorePlanningDG AggiornaValore(
			ValorePlanningDG vecchio,
			ValorePlanningDG nuovo
			)
		{
			// With no earlier value, nuovo is returned as it is, even if it is only a partial one.
			if (vecchio == null)
			{
				return nuovo;
			}

			// Only vecchio is checked for null. nuovo's field is read here, so nuovo must not be
			// null.
			switch (nuovo.mTipoValore)
			{
				case TipoValorePlanningDG.Completo:
					// The old object is not modified; only the returned reference changes.
					vecchio = nuovo;
					break;
				case TipoValorePlanningDG.ModificaSelezione:
					vecchio.IDComandaSelezionata = nuovo.IDComandaSelezionata;
					// The list reference is shared, not copied, so later changes to nuovo's list
					// also show in vecchio.
					vecchio.IDElementiSelezionati = nuovo.IDElementiSelezionati;
					break;
				case TipoValorePlanningDG.VisualizzaNotifiche:
					vecchio.IDComandaSelezionata = nuovo.IDComandaSelezionata;
					break;
			}
			
			// A tag not listed above leaves vecchio unchanged.
			return vecchio;
		}

		#endregion funzioni di classe
	}
}
