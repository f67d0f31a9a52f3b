/*
 * Builds a GUI response the way the server does. Elements are added under separator-joined paths
 * (window, grouping, tab, field), and RispostaInterfaccia creates the matching object at each
 * level. The response is then optimized, edited, deep-cloned and sent through BinaryFormatter.
 * Other tests fix which properties the optimizer keeps on hidden objects, how new groupings are
 * placed, and which paths are rejected.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ComFacadeGUI.FacadeComune.Protocollo;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Risposta GUI costruita dal server per percorso (finestra, raggruppamento, scheda, campo)
	/// </summary>
	public class ProtocolloTest
	{
		/// <summary>
		/// Level separator inside object paths; Scheda is the path of a tab three levels deep.
		/// </summary>
		private const string Sep = "$%&sns!-";
		private const string Scheda = "FD1" + Sep + "R1" + Sep + "S1";

		/// <summary>
		/// Every element is filed under the Documento category; the default component kind is a
		/// plain property.
		/// </summary>
		private static DatiElemento Elemento(string percorso, object id, object valore, ComponenteOggetto tipo = ComponenteOggetto.Proprieta)
		{
			return new DatiElemento(CategoriaFacade.Documento, percorso, id, valore, tipo);
		}

		[Fact]
		public void RispostaCostruitaOttimizzataEClonataArrivaIntegraViaRemoting()
		{
			RispostaInterfaccia risposta = new RispostaInterfaccia(5);
			// NomeStatico is sent as a response-type component; the asserts after the round trip
			// expect a hyphen where the dot is.
			risposta.AggiungiElemento(Elemento("FD1", "NomeStatico", "anagrafica.clienti", ComponenteOggetto.TipoRisposta));
			risposta.AggiungiElemento(Elemento(Scheda, ProprietaScheda.TITOLO, "Anagrafica"));
			risposta.AggiungiElemento(Elemento(Scheda + Sep + "Nome", ProprietaCampo.VALORE, "Rossi"));
			Albero albero = new Albero();
			albero.Nodi.Add(new Nodo("Clienti"));
			// A tree as a field value checks that nested non-primitive values survive
			// serialization.
			risposta.AggiungiElemento(Elemento(Scheda + Sep + "Categorie", ProprietaCampo.VALORE, albero));
			// raggruppamento nascosto: l'ottimizzatore svuota le sue schede
			risposta.AggiungiElemento(Elemento("FD1" + Sep + "R2", ProprietaRaggruppamento.VISIBILE, false));
			risposta.AggiungiElemento(Elemento("FD1" + Sep + "R2" + Sep + "S2", ProprietaScheda.TITOLO, "Riservata"));
			risposta.AggiungiElemento(Elemento("FD1" + Sep + "R2" + Sep + "S2" + Sep + "Note", ProprietaCampo.VALORE, "x"));

			// The depth of the path decides the object type: one segment gives a document, two a
			// grouping, three a tab and four a control.
			Assert.IsType<ComDocumento>(risposta.FindOggetto("FD1"));
			Assert.IsType<ComRaggruppamento>(risposta.FindOggetto("FD1" + Sep + "R1"));
			Assert.IsType<ComScheda>(risposta.FindOggetto(Scheda));
			Assert.IsType<ComControllo>(risposta.FindOggetto(Scheda + Sep + "Nome"));

			// Because grouping R2 is hidden, its tab S2 ends up with no properties and no inner
			// objects, while the visible tab keeps its title.
			Ottimizzatore.OttimizzaRisposta(risposta);
			Oggetto schedaNascosta = risposta.FindOggetto("FD1" + Sep + "R2" + Sep + "S2");
			Assert.Empty(schedaNascosta.Proprieta);
			Assert.Empty(schedaNascosta.OggettiInterni);
			Assert.Equal("Anagrafica", risposta.FindOggetto(Scheda).Proprieta[ProprietaScheda.TITOLO]);

			// GetIstanzaDefault builds a complete control from a type, name, index, position and
			// size, and adds it under the tab path given as parent.
			risposta.AggiungiOggetto(ComControllo.GetIstanzaDefault(Scheda, TipoGui.DATA, "Data", 2, new Coordinate(10, 40), new Coordinate(80, 20)));
			// After deletion, FindOggetto throws ErroreInterno instead of returning null.
			risposta.CancellaOggetto(Scheda + Sep + "Nome");
			Assert.Throws<frwsys.ErroreInterno>(() => risposta.FindOggetto(Scheda + Sep + "Nome"));

			// Clone(true) is expected to produce new object instances, for example a different
			// FD1, that still include the control added just before.
			RispostaInterfaccia copia = risposta.Clone(true);
			Assert.NotSame(risposta.Oggetti["FD1"], copia.Oggetti["FD1"]);
			Assert.IsType<ComControllo>(copia.FindOggetto(Scheda + Sep + "Data"));

			RispostaInterfaccia arrivata;
			using (MemoryStream flusso = new MemoryStream())
			{
				new BinaryFormatter().Serialize(flusso, risposta);
				flusso.Position = 0;
				arrivata = (RispostaInterfaccia)new BinaryFormatter().Deserialize(flusso);
			}
			Assert.Equal(5L, arrivata.IdRichiesta);
			Assert.Equal("anagrafica-clienti", ((ComDocumento)arrivata.FindOggetto("FD1")).NomeStatico);
			Assert.Equal(TipoGui.DATA, arrivata.FindOggetto(Scheda + Sep + "Data").Proprieta[ProprietaCampo.TIPOGUI]);
			// Coordinate values keep their Y component (40) through the round trip.
			Assert.Equal(40, ((Coordinate)arrivata.FindOggetto(Scheda + Sep + "Data").Proprieta[ProprietaCampo.POSIZIONE]).Y);
			Albero alberoArrivato = (Albero)arrivata.FindOggetto(Scheda + Sep + "Categorie").Proprieta[ProprietaCampo.VALORE];
			Assert.Equal("Clienti", ((Nodo)alberoArrivato.Nodi[0]).Testo);
		}

		[Fact]
		public void OttimizzatoreTieneSoloVisibileEStileDelCampoNascostoENonToccaLaRispostaStaticaCompleta()
		{
			RispostaInterfaccia risposta = new RispostaInterfaccia(1);
			string griglia = Scheda + Sep + "Righe";
			// A hidden grid field receives visibility, style, title, filter, a default action and
			// a column sub-object.
			risposta.AggiungiElemento(Elemento(griglia, ProprietaCampo.VISIBILE, false));
			risposta.AggiungiElemento(Elemento(griglia, ProprietaCampo.STILE, StileEtichetta.TestoDxMedio));
			risposta.AggiungiElemento(Elemento(griglia, ProprietaCampo.TITOLO, "Righe"));
			risposta.AggiungiElemento(Elemento(griglia, ProprietaGriglia.FILTRO, "x"));
			risposta.AggiungiElemento(Elemento(griglia, "Apri", "apri", ComponenteOggetto.AzioneDefault));
			risposta.AggiungiElemento(Elemento(griglia + Sep + "Colonna", ProprietaColonna.STILE, StileColonna.Normale));
			// FD2 is marked as a complete static response, which keeps the optimizer away from it
			// even though it is hidden.
			risposta.AggiungiElemento(Elemento("FD2", "IsRispostaStaticaCompleta", true, ComponenteOggetto.TipoRisposta));
			risposta.AggiungiElemento(Elemento("FD2", ProprietaFinestraDettaglioEntita.VISIBILE, false));
			risposta.AggiungiElemento(Elemento("FD2", ProprietaFinestraDettaglioEntita.TITOLO, "Statica"));

			Ottimizzatore.OttimizzaRisposta(risposta);

			ComControllo campo = (ComControllo)risposta.FindOggetto(griglia);
			// Only VISIBILE and STILE remain; the title, filter, action and column are all
			// dropped.
			Assert.Equal(2, campo.Proprieta.Count);
			Assert.Equal(StileEtichetta.TestoDxMedio, campo.Proprieta[ProprietaCampo.STILE]);
			Assert.Empty(campo.Azioni);
			Assert.Empty(campo.OggettiInterni);
			Assert.Equal("Statica", risposta.FindOggetto("FD2").Proprieta[ProprietaFinestraDettaglioEntita.TITOLO]);
		}

		[Fact]
		public void RaggruppamentoAccettaAbilitatoESchedaAttivaEIlFactoryLoMetteNellaFinestra()
		{
			RispostaInterfaccia risposta = new RispostaInterfaccia(1);
			// A grouping accepts ABILITATO and SCHEDAATTIVA, and stores the active tab exactly as
			// given.
			risposta.AggiungiElemento(Elemento("FD1" + Sep + "R1", ProprietaRaggruppamento.ABILITATO, false));
			risposta.AggiungiElemento(Elemento("FD1" + Sep + "R1", ProprietaRaggruppamento.SCHEDAATTIVA, "S2"));
			Assert.Equal("S2", risposta.FindOggetto("FD1" + Sep + "R1").Proprieta[ProprietaRaggruppamento.SCHEDAATTIVA]);

			risposta.AggiungiOggetto(ComRaggruppamento.GetIstanzaDefault("FD1", "Totali", new Coordinate(0, 0), new Coordinate(200, 50)));
			Assert.IsType<ComRaggruppamento>(risposta.FindOggetto("FD1" + Sep + "Totali"));
			// The new grouping is placed inside the existing window FD1, so the top-level
			// collection still holds a single object.
			Assert.Equal(1, risposta.Oggetti.Count);
		}

		[Fact]
		public void PercorsiErratiSonoRifiutati()
		{
			RispostaInterfaccia risposta = new RispostaInterfaccia(1);
			// oltre il sesto livello una finestra non ha oggetti
			Assert.Throws<frwsys.ErroreInternoFramework>(() => risposta.AggiungiElemento(Elemento("F" + Sep + "R" + Sep + "S" + Sep + "C" + Sep + "C" + Sep + "C" + Sep + "C", ProprietaCampo.VALORE, 1)));
			Assert.Throws<frwsys.ErroreInterno>(() => risposta.FindOggetto(""));
			Assert.Throws<frwsys.ErroreInterno>(() => risposta.CancellaOggetto("FD9"));
			// A tab built with the parameterless constructor cannot be added; as with an empty
			// path or an unknown window, ErroreInterno is expected.
			Assert.Throws<frwsys.ErroreInterno>(() => risposta.AggiungiOggetto(new ComScheda()));
		}
	}
}
