/*
 * Round-trips automatic cash desk requests and replies through Serializza and Deserializza. It
 * builds the textual cash report from VNE levels and checks the error messages. Expected texts are
 * formatted from the same multilingual resources, so the tests stay independent of the wording.
 */
using System;
using System.Collections.Generic;
using frwsys;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Cassa automatica: richieste e risposte impacchettate, stato della cassa VNE e suoi errori.
	/// I testi vengono dalle risorse multilingua: qui si controllano numeri e struttura, non le parole.
	/// </summary>
	public class CashMaticTest
	{
		[Fact]
		public void RichiesteERisposteViaggianoImpacchettateEILivelliDiventanoIlRapportoDellaCassa()
		{
			// The constructor that takes an amount and an operator yields a Pagamento command, and
			// both values survive the round trip.
			ValoreCashMatic pagamento = ValoreCashMatic.Deserializza(new ValoreCashMatic("P1", TipoCassaAutomatica.VNEDiretto, 12.5m, "in", "out", "10.0.0.5", "mario").Serializza());
			Assert.Equal(ComandoCassaAutomatica.Pagamento, pagamento.Comando);
			Assert.Equal(12.5m, pagamento.Importo);
			Assert.Equal("mario", pagamento.Operatore);
			// The constructor that takes an explicit command refuses Pagamento.
			Assert.Throws<Exception>(() => new ValoreCashMatic("P2", TipoCassaAutomatica.VNEDiretto, ComandoCassaAutomatica.Pagamento, 1m, "in", "out", "10.0.0.5"));

			// A level request carries a null amount, which deserializes as 0.
			ValoreCashMatic richiesta = ValoreCashMatic.Deserializza(new ValoreCashMatic("L1", TipoCassaAutomatica.VNEDiretto, ComandoCassaAutomatica.RiepilogoLivelliCassa, null, "in", "out", "10.0.0.5").Serializza());
			Assert.Equal(ComandoCassaAutomatica.RiepilogoLivelliCassa, richiesta.Comando);
			Assert.Equal(0m, richiesta.Importo);

			// livelli in centesimi come li restituisce la cassa: monete 3 x 1 + 2 x 2, cassetto 2,50, banconote 2 x 5, stacker 10
			Dictionary<string, object> livelli = new Dictionary<string, object>
			{
				{ "hopper", new Dictionary<string, object> { { "mess", "OK" }, { "stacker", 250 }, { "moneta_100", 3 }, { "moneta_200", 2 } } },
				{ "recycler", new Dictionary<string, object> { { "mess", "Banconota inceppata" }, { "stacker", 1000 },
					{ "banconota_1", new Dictionary<string, object> { { "valore", 500 }, { "quantita", 2 } } } } }
			};
			// The level dictionary travels as the output value of the reply and is read back from
			// ValoreOutput.
			ValoreCashMatic esito = ValoreCashMatic.Deserializza(new ValoreCashMatic(0m, StatoLettorePOS.Eseguito, "", false, "", livelli).Serializza());
			Assert.Equal(StatoLettorePOS.Eseguito, esito.Stato);

			foreach (Lingua lingua in new[] { Lingua.it, Lingua.EnglishUSA })
			{
				// Total traced: coins 3×1 + 2×2 = 7, hopper stacker 2.50, banknotes 2×5 = 10,
				// recycler stacker 10, giving 29.5. The coin line (7) comes first, followed by
				// CRLF.
				string rapporto = ValoreCashMatic.GetStatoCassa(richiesta.TipoCassa, "EUR", lingua, esito.ValoreOutput);
				Assert.StartsWith(string.Format(MultilinguaAsm.GetRisorsa("MoneteInRicicloPar", lingua), "EUR", 7m.ToString("N")) + "\r\n", rapporto);
				Assert.Contains("EUR1.00: 3", rapporto);
				Assert.Contains("EUR2.00: 2", rapporto);
				// The recycler message is copied into the report as the desk sent it.
				Assert.Contains(string.Format(MultilinguaAsm.GetRisorsa("StatoRecycler", lingua), "Banconota inceppata"), rapporto);
				Assert.Contains(string.Format(MultilinguaAsm.GetRisorsa("TotalePar", lingua), "EUR", 29.5m), rapporto);
			}
			// For a CashMatic desk the same levels give an empty report.
			Assert.Equal("", ValoreCashMatic.GetStatoCassa(TipoCassaAutomatica.CashMatic, "EUR", Lingua.it, livelli));
		}

		[Fact]
		public void GetErroreDaAiCodiciNumericiSenzaTestoIlMessaggioGenerico()
		{
			// A code with no specific text falls back to the generic VNE message, with the code
			// inserted.
			Assert.Equal(string.Format(MultilinguaAsm.GetRisorsa("ERRVNEGenerico", Lingua.EnglishUSA), "987654"), ValoreCashMatic.GetErrore(TipoCassaAutomatica.VNEDiretto, "987654", Lingua.EnglishUSA));
			// For a Glory desk no text is produced.
			Assert.Equal("", ValoreCashMatic.GetErrore(TipoCassaAutomatica.Glory, "12", Lingua.it));
		}
	}
}
