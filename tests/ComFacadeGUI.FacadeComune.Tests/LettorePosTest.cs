/*
 * Checks that a card-terminal value survives its own Serializza/Deserializza round trip.
 * Deserializza must also reject text produced by a different value type. The request constructor
 * that takes an address and a port is expected to yield an Ethernet connection. The response
 * carries the terminal's receipt as one string, which GetTicket splits into fixed-width lines.
 */
using System.Runtime.Serialization;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Terminale per le carte: richiesta e risposta impacchettate, scontrino del POS
	/// </summary>
	public class LettorePosTest
	{
		[Fact]
		public void RichiestaERispostaViaggianoImpacchettateELoScontrinoSiStampaARighe()
		{
			// The asserts read the object rebuilt from the serialized text, so every field checked
			// here must survive the round trip.
			ValoreLettorePOS richiesta = ValoreLettorePOS.Deserializza(new ValoreLettorePOS(TipoProtocollo.DllIngenico, 35.9m, TipoPagamentoPOS.CartaCredito, 2, "192.168.0.20", 9100, true).Serializza());
			Assert.Equal(TipoConnessione.Ethernet, richiesta.Connessione);
			Assert.Equal("192.168.0.20", richiesta.IndirizzoEth);
			Assert.Equal(35.9m, richiesta.Prezzo);
			Assert.True(richiesta.RichiediTicket);

			// scontrino: righe da 24 caratteri, da 25 quando la riga contiene il carattere 127
			string riga1 = "ESERCENTE PROVA SRL     ";
			string riga2 = ("IMPORTO EUR" + (char)127 + "35,90").PadRight(25);
			ValoreLettorePOS esito = ValoreLettorePOS.Deserializza(new ValoreLettorePOS(TipoProtocollo.DllIngenico, 35.9m, TipoPagamentoPOS.CartaCredito, StatoLettorePOS.Eseguito, 2, "192.168.0.20", 9100, riga1 + riga2 + "OK").Serializza());
			Assert.Equal(StatoLettorePOS.Eseguito, esito.Stato);
			// The trailing "OK" is shorter than a line, so GetTicket is expected to pad the last
			// line to 24 characters, while Ticket keeps the raw concatenation.
			Assert.Equal(new[] { riga1, riga2, "OK".PadRight(24) }, esito.GetTicket());
			Assert.Equal(riga1 + riga2 + "OK", esito.Ticket);
		}

		[Fact]
		public void DeserializzaRifiutaTipiEstranei()
		{
			// A serialized ValoreCashMatic is well formed for its own type, so the expected
			// SerializationException shows that Deserializza checks the type as well as the
			// syntax.
			string estraneo = new ValoreCashMatic("P1", TipoCassaAutomatica.VNEDiretto, 1m, "in", "out", "10.0.0.5").Serializza();
			Assert.Throws<SerializationException>(() => ValoreLettorePOS.Deserializza(estraneo));
		}
	}
}
