/*
 * Covers three planning value types (simple, advanced with custom columns, and order manager) in
 * the flow used between client and server. The server builds a full value, and small update values
 * carry single changes. Each value passes through BinaryFormatter, and a static AggiornaValore
 * merges it into the full value, returning that same instance. The file also checks the week and
 * month interval helpers, the custom-column tree searches, and the rejection of updates to unknown
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ComFacadeGUI.FacadeComune.StruttureComuni;
using ComFacadeGUI.FacadeComune.StruttureComuni.DsAppuntamenti;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Valori del planning: il server manda il valore completo, il client rimanda le modifiche da fondervi
	/// </summary>
	public class PlanningTest
	{
		/// <summary>
		/// Separator between levels of a custom-column path given to ColonnaPlanningADVSelezionata;
		/// the path built with it must resolve back to T1.
		/// </summary>
		private const string Sep = "(t%64&jh";

		// Il valore passa in remoting come nella comunicazione tra client e server
		private static T Viaggia<T>(T valore)
		{
			using (MemoryStream flusso = new MemoryStream())
			{
				// Separate formatter instances write and then read the stream, so the result is a
				// new object graph and an assert cannot pass by sharing references with the
				// original.
				new BinaryFormatter().Serialize(flusso, valore);
				// Rewind so that Deserialize reads from the start of what was just written.
				flusso.Position = 0;
				return (T)new BinaryFormatter().Deserialize(flusso);
			}
		}

		/// <summary>
		/// Builds a one-entry map from column name to value, the form in which ValoreRiga carries
		/// the changed columns of a row.
		/// </summary>
		private static HybridDictionary Valori(string colonna, object valore)
		{
			HybridDictionary valori = new HybridDictionary();
			valori.Add(colonna, valore);
			return valori;
		}

		[Fact]
		public void PlanningSempliceFondeNelCompletoModificaCancellazioneEIntervallo()
		{
			DtAppuntamentiDataTable appuntamenti = new DtAppuntamentiDataTable();
			foreach (int xoid in new int[] { 5, 6 })
			{
				DtAppuntamentiRow riga = appuntamenti.NewDtAppuntamentiRow();
				riga.XOID = xoid;
				riga.Titolo = "Visita";
				appuntamenti.AddDtAppuntamentiRow(riga);
			}
			DateTime lunedi = new DateTime(2024, 3, 4);
			// A span of exactly seven days starting on a Monday gives the Week view; by default
			// Friday counts as a working day and Saturday does not.
			ValorePlanning completo = Viaggia(new ValorePlanning(lunedi, lunedi.AddDays(7), appuntamenti));
			Assert.Equal(TipoVisualizzazionePlanning.Settimana, completo.TipoVisualizzazione);
			Assert.True(completo.IsGiornoLavorativo(DayOfWeek.Friday));
			Assert.False(completo.IsGiornoLavorativo(DayOfWeek.Saturday));

			// Each update value carries only its change: here the row with XOID 5 gets a new
			// Titolo, tagged ModificaAppuntamento.
			ValorePlanning valore = ValorePlanning.AggiornaValore(completo, Viaggia(new ValorePlanning(new ValoreRiga(Valori(ValorePlanning.NomeColonnaTitolo, "Controllo"), 5), TipoValorePlanning.ModificaAppuntamento)));
			// Cancellation by a list of XOIDs removes row 6.
			valore = ValorePlanning.AggiornaValore(valore, Viaggia(new ValorePlanning(new List<int> { 6 }, TipoValorePlanning.CancellaAppuntamento)));
			// The two-date constructor carries only a new interval; merging it moves DataFine to
			// fourteen days after the original start.
			valore = ValorePlanning.AggiornaValore(valore, Viaggia(new ValorePlanning(lunedi.AddDays(7), lunedi.AddDays(14))));

			// All three merges write into the full value in place, so the returned instance is the
			// one first received.
			Assert.Same(completo, valore);
			Assert.Equal(1, valore.Appuntamenti.Rows.Count);
			Assert.Equal("Controllo", ((DtAppuntamentiRow)valore.Appuntamenti.Rows[0]).Titolo);
			Assert.Equal(lunedi.AddDays(14), valore.DataFine);

			// cancellazione di un appuntamento solo, dalla sua riga
			ValorePlanning.AggiornaValore(valore, Viaggia(new ValorePlanning(new ValoreRiga(null, 5), TipoValorePlanning.CancellaAppuntamento)));
			Assert.Equal(0, valore.Appuntamenti.Rows.Count);
		}

		[Fact]
		public void PlanningAvanzatoViaggiaConLeColonneETrovaLaColonnaCliccata()
		{
			ColonnaPlanningADV sala = new ColonnaPlanningADV("SALA", "Sala");
			sala.SottoAlbero.Add(new ColonnaPlanningADV("T1", "Tavolo 1", 4));
			DsAppuntamentiADV ds = new DsAppuntamentiADV();
			DsAppuntamentiADV.DtAppuntamentiADVRow riga = ds.DtAppuntamentiADV.NewDtAppuntamentiADVRow();
			riga.XOID = 5;
			ds.DtAppuntamentiADV.AddDtAppuntamentiADVRow(riga);
			DateTime mercoledi = new DateTime(2024, 2, 14);

			// serializzazione propria: turni, sottocolonne e righe arrivano al client
			ValorePlanningADV completo = Viaggia(new ValorePlanningADV(mercoledi, ds.DtAppuntamentiADV, new List<ColonnaPlanningADV> { new ColonnaPlanningADV("BAR", "Bar"), sala }));
			Assert.Equal(7, completo.TurniLavorativi.Count);
			Assert.Equal(4, completo.ColonneCustom[1].SottoAlbero[0].SogliaOverbooking);

			// The selected column is sent as a path of display texts, parent and child joined by
			// Sep; GetColonnaCustomFromPath later maps it back to the internal name T1.
			ValorePlanningADV valore = ValorePlanningADV.AggiornaValore(completo, Viaggia(new ValorePlanningADV(new ColonnaPlanningADVSelezionata("Sala" + Sep + "Tavolo 1"))));
			// Moves appointment 5 to a custom column by setting the NomeColonnaCustom column to
			// the internal name.
			valore = ValorePlanningADV.AggiornaValore(valore, Viaggia(new ValorePlanningADV(new ValoreRiga(Valori(ValorePlanningADV.NomeColonnaCustom, "T1"), 5), TipoValorePlanningADV.ModificaAppuntamento)));
			Assert.Same(completo, valore);
			Assert.Equal("T1", ((DsAppuntamentiADV.DtAppuntamentiADVRow)valore.Appuntamenti.Rows[0]).ColonnaCustom);
			Assert.Equal("T1", ValorePlanningADV.GetColonnaCustomFromPath(valore.ColonneCustom, valore.ColonnaCustomSelezionata).NomeInterno);

			// settimana da lunedì a domenica sera (anche partendo dalla domenica), mese dal primo all'ultimo giorno
			DateTime inizio, fine;
			// For a Wednesday, the week runs from the preceding Monday at midnight to the
			// following Sunday at 23:59:59.
			ValorePlanningADV.GetIntervalloSettimana(mercoledi, out inizio, out fine);
			Assert.Equal(new DateTime(2024, 2, 12), inizio);
			Assert.Equal(new DateTime(2024, 2, 18, 23, 59, 59), fine);
			// A Sunday input still belongs to the week that ends on it, not to the next one.
			ValorePlanningADV.GetIntervalloSettimana(new DateTime(2024, 2, 18, 10, 0, 0), out inizio, out fine);
			Assert.Equal(new DateTime(2024, 2, 12), inizio);
			Assert.Equal(new DateTime(2024, 2, 18, 23, 59, 59), fine);
			// The month interval starts on the first day at midnight; only the date part of the
			// end is checked, and it falls on the last day of February in a leap year.
			ValorePlanningADV.GetIntervalloMese(mercoledi, out inizio, out fine);
			Assert.Equal(new DateTime(2024, 2, 1), inizio);
			Assert.Equal(new DateTime(2024, 2, 29), fine.Date);
		}

		[Fact]
		public void PlanningGestoreOrdiniTieneLaSelezioneArrivataDalClient()
		{
			DSPlanningDG dati = new DSPlanningDG();
			dati.Tables.Add("Comande").Columns.Add("IDComanda", typeof(int));
			// With null as the current value, AggiornaValore returns a full value built from the
			// incoming one; the long argument list sets the order manager's display options.
			ValorePlanningDG completo = ValorePlanningDG.AggiornaValore(null, Viaggia(new ValorePlanningDG(dati, "Cucina", TipoPlanningDG.Dinamico, 4, 3, 10, 20,
				EnumUscitaEvidenziata.AttivaConColore, EnumModalitaSelezionePlanningDG.Comanda, EnumTipoSuonoPlanningDG.Tipo1, 30,
				EnumDimensioneCarattere.Grande, false, false, 5, true, false, false)));

			// Selection sent from the client: order 12 with elements 3 and 4.
			ValorePlanningDG valore = ValorePlanningDG.AggiornaValore(completo, Viaggia(new ValorePlanningDG(12, new List<int> { 3, 4 })));
			// notifica: cambia la comanda, gli elementi selezionati restano
			valore = ValorePlanningDG.AggiornaValore(valore, Viaggia(new ValorePlanningDG(15)));

			// The notification constructor carries only the order id, so the merge replaces
			// IDComandaSelezionata with 15 and keeps the element list from the previous update.
			Assert.Same(completo, valore);
			Assert.Equal(15, valore.IDComandaSelezionata);
			Assert.Equal(new List<int> { 3, 4 }, valore.IDElementiSelezionati);
			Assert.Equal("Cucina", valore.CentroCorrente);
			// The DataSet, with the table and column added to it, must arrive intact through
			// BinaryFormatter.
			Assert.NotNull(valore.Dati.Tables["Comande"].Columns["IDComanda"]);
		}

		[Fact]
		public void RicercaColonnaFinoAlLivelloIndicatoPerTuttiIFratelli()
		{
			ColonnaPlanningADV a = new ColonnaPlanningADV("A", "A");
			a.SottoAlbero.Add(new ColonnaPlanningADV("A1", "A1"));
			ColonnaPlanningADV b = new ColonnaPlanningADV("B", "B");
			b.SottoAlbero.Add(new ColonnaPlanningADV("B1", "B1"));
			// Two sibling roots, each with one child; B1 sits at depth 2 under the second root.
			List<ColonnaPlanningADV> colonne = new List<ColonnaPlanningADV> { a, b };

			// la discesa nel primo fratello non deve consumare il livello dei successivi
			Assert.Null(ValorePlanningADV.GetColonnaCustom(colonne, "B1", 1));
			// The third argument limits the depth: with 1, B's child is not reached, and with 2 it
			// is, so each sibling is searched with the full limit.
			Assert.Same(b.SottoAlbero[0], ValorePlanningADV.GetColonnaCustom(colonne, "B1", 2));
		}

		[Fact]
		public void VistaDelPlanningDalNumeroDiGiorniEModificaDiAppuntamentoAssente()
		{
			DateTime lunedi = new DateTime(2024, 3, 4);
			// Less than one day gives the Day view; more than seven days gives Intervallo.
			Assert.Equal(TipoVisualizzazionePlanning.Giorno, new ValorePlanning(lunedi, lunedi.AddHours(10), null).TipoVisualizzazione);
			Assert.Equal(TipoVisualizzazionePlanning.Intervallo, new ValorePlanning(lunedi, lunedi.AddDays(8), null).TipoVisualizzazione);
			// meno di 7 giorni: settimana su tutte le 24 ore
			ValorePlanning pochiGiorni = new ValorePlanning(lunedi, lunedi.AddDays(3), new DtAppuntamentiDataTable());
			Assert.Equal(TipoVisualizzazionePlanning.Settimana, pochiGiorni.TipoVisualizzazione);
			Assert.False(pochiGiorni.IsSoloOrarioLavorativo);

			// XOID 9 is not in the table, so both planning types are expected to reject the
			// modification with ErroreInternoApplicazione rather than ignore it.
			ValoreRiga assente = new ValoreRiga(Valori(ValorePlanning.NomeColonnaTitolo, "Controllo"), 9);
			Assert.Throws<frwsys.ErroreInternoApplicazione>(() => ValorePlanning.AggiornaValore(pochiGiorni, new ValorePlanning(assente, TipoValorePlanning.ModificaAppuntamento)));
			ValorePlanningADV avanzato = new ValorePlanningADV(lunedi, new DsAppuntamentiADV().DtAppuntamentiADV, new List<ColonnaPlanningADV>());
			Assert.Throws<frwsys.ErroreInternoApplicazione>(() => ValorePlanningADV.AggiornaValore(avanzato, new ValorePlanningADV(assente, TipoValorePlanningADV.ModificaAppuntamento)));
		}
	}
}
