/*
 * Places a questionnaire as the VALORE of a field in a GUI response, sends the response through
 * frwsys.Utility serialization and checks what comes back. Questions and answer options are keyed
 * by number, and they read back in key order whatever the insertion order. Given answers refer to
 * option objects, and after deserialization those references must still point into the same option
 * collection.
 */
using System.Linq;
using ComFacadeGUI.FacadeComune.Protocollo;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Questionario come valore di un campo CONTROLLOQUESTIONARIO
	/// </summary>
	public class QuestionarioTest
	{
		[Fact]
		public void QuestionarioViaggiaNellaRispostaConLeRisposteDateLegateAlleOpzioni()
		{
			ValoreQuestionario questionario = new ValoreQuestionario("Soddisfazione");
			QModelloDomanda scelta = new QModelloDomanda { Ordine = 2, Numero = "2", Testo = "Come ci ha conosciuto?", Tipo = QModelloDomanda.QTipoDomanda.SceltaMultipla };
			// Options are inserted with key 2 before key 1, but the later asserts expect them in
			// key order, so ModelliRisposta keeps its keys sorted.
			scelta.ModelliRisposta.Add(2, new QModelloRisposta(2, "Altro", true));
			scelta.ModelliRisposta.Add(1, new QModelloRisposta(1, "Internet", false));
			scelta.Risposta = new QRisposta();
			scelta.Risposta.RisposteAssociate.Add(new QModelloXRisposta(scelta.ModelliRisposta[1]));
			// The option flagged true is open, so the answer tied to it carries its own free text.
			scelta.Risposta.RisposteAssociate.Add(new QModelloXRisposta(scelta.ModelliRisposta[2], "Un amico"));
			questionario.Domande.Add(2, scelta);
			questionario.Domande.Add(1, new QModelloDomanda { Ordine = 1, Numero = "1", Testo = "Note", Tipo = QModelloDomanda.QTipoDomanda.Aperta, Risposta = new QRisposta("Tutto bene") });

			// il server lo mette come VALORE del campo e la risposta viaggia in remoting
			string path = "F1$%&sns!-R1$%&sns!-S1$%&sns!-QSoddisfazione";
			RispostaInterfaccia risposta = new RispostaInterfaccia(1);
			risposta.AggiungiElemento(new DatiElemento(CategoriaFacade.Documento, path, ProprietaCampo.VALORE, questionario));
			RispostaInterfaccia arrivata = (RispostaInterfaccia)frwsys.Utility.DeserializzaOggetto(frwsys.Utility.SerializzaOggetto(risposta));

			ValoreQuestionario ricevuto = (ValoreQuestionario)arrivata.FindOggetto(path).Proprieta[ProprietaCampo.VALORE];
			Assert.Equal("Soddisfazione", ricevuto.Titolo);
			Assert.Equal(new[] { "Note", "Come ci ha conosciuto?" }, ricevuto.Domande.Values.Select(d => d.Testo));
			Assert.Equal("Tutto bene", ricevuto.Domande[1].Risposta.Testo);
			QModelloDomanda domanda = ricevuto.Domande[2];
			Assert.Equal(new[] { "Internet", "Altro" }, domanda.ModelliRisposta.Values.Select(m => m.Testo));
			// Assert.Same checks that deserialization keeps shared references: the associated
			// answer and the option list point at one object.
			Assert.Same(domanda.ModelliRisposta[1], domanda.Risposta.RisposteAssociate[0].RispostaAssociata);
			QModelloXRisposta altro = domanda.Risposta.RisposteAssociate[1];
			Assert.Same(domanda.ModelliRisposta[2], altro.RispostaAssociata);
			Assert.True(altro.RispostaAssociata.IsAperta);
			Assert.Equal("Un amico", altro.Testo);
		}
	}
}
