/*
 * Applies designer changes to a form being designed. A ValoreDesigner wraps either the form or a
 * dictionary of changes, each an Oggetto whose Path and TipoModifica say where and how it applies.
 * EseguiModifica on the form wrapper applies the dictionary wrapper to that same form in place.
 * Both tests therefore check the form directly.
 */
using System.Collections.Specialized;
using ComFacadeGUI.FacadeComune.Protocollo;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Modifiche del designer applicate alla maschera che si sta disegnando
	/// </summary>
	public class DesignerTest
	{
		private const string Sep = "$%&sns!-";
		/// <summary>
		/// Path of a tab in three levels, window FD1, group R1 and tab S1, joined by Sep; fields
		/// are one more level below it.
		/// </summary>
		private const string Scheda = "FD1" + Sep + "R1" + Sep + "S1";

		/// <summary>
		/// A fresh form with Nome (title and order 1) and Note (title only), so each test starts
		/// from the same state.
		/// </summary>
		private static RispostaInterfaccia CreaMaschera()
		{
			RispostaInterfaccia maschera = new RispostaInterfaccia(1);
			maschera.AggiungiElemento(new DatiElemento(CategoriaFacade.Documento, Scheda + Sep + "Nome", ProprietaCampo.TITOLO, "Nome"));
			maschera.AggiungiElemento(new DatiElemento(CategoriaFacade.Documento, Scheda + Sep + "Nome", ProprietaCampo.ORDINE, 1));
			maschera.AggiungiElemento(new DatiElemento(CategoriaFacade.Documento, Scheda + Sep + "Note", ProprietaCampo.TITOLO, "Note"));
			return maschera;
		}

		/// <summary>
		/// Only Path and TipoModifica are set, and the object itself is returned so the call can be
		/// used inline when filling the dictionary.
		/// </summary>
		private static Oggetto Modifica(Oggetto oggetto, string percorso, TipoModificaOggetto tipo)
		{
			oggetto.Path = percorso;
			oggetto.TipoModifica = tipo;
			return oggetto;
		}

		[Fact]
		public void EseguiModificaApplicaNuovoModificaCancellaEIncolla()
		{
			RispostaInterfaccia maschera = CreaMaschera();
			ValoreDesigner designer = new ValoreDesigner(maschera);
			ComControllo titolo = new ComControllo();
			titolo.Proprieta[ProprietaCampo.TITOLO] = "Cognome";
			HybridDictionary modifiche = new HybridDictionary();
			// A new DATA control, built with default properties for the tab, its name, order and
			// two Coordinate values.
			modifiche.Add("nuovo", Modifica(ComControllo.GetIstanzaDefault(Scheda, TipoGui.DATA, "Data", 3, new Coordinate(10, 60), new Coordinate(80, 20)), Scheda + Sep + "Data", TipoModificaOggetto.Nuovo));
			modifiche.Add("modifica", Modifica(titolo, Scheda + Sep + "Nome", TipoModificaOggetto.Modifica));
			// For a delete only the path is used; the control itself is empty.
			modifiche.Add("cancella", Modifica(new ComControllo(), Scheda + Sep + "Note", TipoModificaOggetto.Cancella));
			// The pasted copy is a clone of Nome placed at the new path Nome2, and it keeps Nome's
			// title.
			modifiche.Add("incolla", Modifica(maschera.FindOggetto(Scheda + Sep + "Nome").Clone(false), Scheda + Sep + "Nome2", TipoModificaOggetto.Incolla));

			designer.EseguiModifica(new ValoreDesigner(modifiche));

			Assert.Equal(TipoGui.DATA, maschera.FindOggetto(Scheda + Sep + "Data").Proprieta[ProprietaCampo.TIPOGUI]);
			Assert.Equal("Cognome", maschera.FindOggetto(Scheda + Sep + "Nome").Proprieta[ProprietaCampo.TITOLO]);
			Assert.Equal(1, maschera.FindOggetto(Scheda + Sep + "Nome").Proprieta[ProprietaCampo.ORDINE]);
			// FindOggetto throws ErroreInterno for a path that no longer exists, which is how the
			// removal is checked.
			Assert.Throws<frwsys.ErroreInterno>(() => maschera.FindOggetto(Scheda + Sep + "Note"));
			Assert.Equal("Nome", maschera.FindOggetto(Scheda + Sep + "Nome2").Proprieta[ProprietaCampo.TITOLO]);
			// The form wrapper keeps the same dictionary instance it was handed.
			Assert.Same(modifiche, designer.Modifiche);
			Assert.False(designer.IsNuovaFinestra);
		}

		[Fact]
		public void RinominaInserimentoEModificheNonApplicabili()
		{
			RispostaInterfaccia maschera = CreaMaschera();
			ValoreDesigner designer = new ValoreDesigner(maschera);
			ComControllo rinominato = (ComControllo)maschera.FindOggetto(Scheda + Sep + "Nome").Clone(false);
			rinominato.PathOggettoCopiato = Scheda + Sep + "Nome";
			ComControllo senzaOrigine = new ComControllo();
			senzaOrigine.PathOggettoCopiato = Scheda + Sep + "Inesistente";
			ComDocumento finestra = new ComDocumento();
			finestra.Proprieta[ProprietaFinestraDettaglioEntita.TITOLO] = "Clienti";
			HybridDictionary modifiche = new HybridDictionary();
			modifiche.Add("rinomina", Modifica(rinominato, Scheda + Sep + "Nominativo", TipoModificaOggetto.MoficaNome));
			modifiche.Add("senzaorigine", Modifica(senzaOrigine, Scheda + Sep + "Codice", TipoModificaOggetto.ModicaPath));
			// la finestra esiste già: viene fusa, non sostituita
			modifiche.Add("inserimento", Modifica(finestra, "FD1", TipoModificaOggetto.Inserimento));

			designer.EseguiModifica(new ValoreDesigner(modifiche));

			Assert.Equal("Nome", maschera.FindOggetto(Scheda + Sep + "Nominativo").Proprieta[ProprietaCampo.TITOLO]);
			Assert.Throws<frwsys.ErroreInterno>(() => maschera.FindOggetto(Scheda + Sep + "Nome"));
			Assert.IsType<ComControllo>(maschera.FindOggetto(Scheda + Sep + "Codice"));
			Assert.Equal("Clienti", maschera.FindOggetto("FD1").Proprieta[ProprietaFinestraDettaglioEntita.TITOLO]);
			Assert.IsType<ComRaggruppamento>(maschera.FindOggetto("FD1" + Sep + "R1"));
			Assert.True(designer.IsInserimento);

			// un insieme di modifiche non si modifica, e una nuova finestra non è un insieme di modifiche
			Assert.Throws<frwsys.ErroreInternoFramework>(() => new ValoreDesigner(modifiche).EseguiModifica(new ValoreDesigner(modifiche)));
			// Wrapping a whole new form as the change is refused as well.
			Assert.Throws<frwsys.ErroreInternoFramework>(() => designer.EseguiModifica(new ValoreDesigner(CreaMaschera())));
		}
	}
}
