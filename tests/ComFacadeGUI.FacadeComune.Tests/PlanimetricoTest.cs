/*
 * Exercises how a floor-plan value merges a partial update into the full value the caller already
 * holds. The update is built from a modified copy plus TipoModificaVP flags. AggiornaValore
 * applies only the flagged parts in place and returns the same instance; an update without flags
 * replaces the whole value. Clone and CompareTo are used to build the copy and to detect that it
 * has diverged.
 */
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Planimetria dei tavoli: fusione delle modifiche per flag, copia e confronto
	/// </summary>
	public class PlanimetricoTest
	{
		private static ValorePlanimetrico Sala()
		{
			ValorePlanimetrico sala = new ValorePlanimetrico("Sala", 800, 600, frwsys.VettoreNullo.Value);
			sala.Elementi.Add(new ElementoPlanimetrico("T1", 10, 10, 50, 50, TipoElementoPlanimetrico.TavoloTondo));
			sala.Elementi.Add(new ElementoPlanimetrico("T2", 100, 10, 80, 50, TipoElementoPlanimetrico.TavoloRettangolare));
			return sala;
		}

		[Fact]
		public void LaModificaSiFondeSoloNellePartiIndicateDaiFlag()
		{
			ValorePlanimetrico completo = Sala();
			ValorePlanimetrico copia = (ValorePlanimetrico)completo.Clone();
			// CompareTo returns 0 for an unmodified clone and -1 once T2 has been moved.
			Assert.Equal(0, copia.CompareTo(completo));

			// il server sposta T2 e mette la sala in modifica; la selezione multipla non è tra i flag
			copia.IsInModifica = true;
			copia.MantieniSelezioneMultipla = true;
			((ElementoPlanimetrico)copia.Elementi[1]).PosX = 300;
			Assert.Equal(-1, copia.CompareTo(completo));
			// The flags select the element list and the in-modification flag. The update must take
			// its own copy of the elements, because the later move to 999 on the copy is not
			// expected to reach the merged result, which keeps 300.
			ValorePlanimetrico modifica = new ValorePlanimetrico(copia, ValorePlanimetrico.TipoModificaVP.Elementi | ValorePlanimetrico.TipoModificaVP.FlagModifica);
			((ElementoPlanimetrico)copia.Elementi[1]).PosX = 999;

			ValorePlanimetrico aggiornato = ValorePlanimetrico.AggiornaValore(completo, modifica);
			Assert.Same(completo, aggiornato);
			Assert.Equal(300m, ((ElementoPlanimetrico)aggiornato.Elementi[1]).PosX);
			Assert.True(aggiornato.IsInModifica);
			// MantieniSelezioneMultipla was set on the copy, but no flag covers it, so the merged
			// value keeps its original false.
			Assert.False(aggiornato.MantieniSelezioneMultipla);
			Assert.Equal("Sala", aggiornato.Testo);

			// senza flag la modifica sostituisce l'intero valore
			ValorePlanimetrico nuovo = Sala();
			Assert.Same(nuovo, ValorePlanimetrico.AggiornaValore(aggiornato, nuovo));
		}

		[Fact]
		public void CopiaEModificaConservanoInfoEvidenziateEMessaggiPending()
		{
			ValorePlanimetrico sala = Sala();
			sala.IsVisibileBottoneInfoSupplementari = false;
			ElementoPlanimetrico tavolo = (ElementoPlanimetrico)sala.Elementi[0];
			tavolo.EvidenziaInfo = 2;
			tavolo.MessaggioPending = "Conto richiesto";

			// Clone must carry the false value of IsVisibileBottoneInfoSupplementari.
			Assert.False(((ValorePlanimetrico)sala.Clone()).IsVisibileBottoneInfoSupplementari);
			// A partial update built with only the Elementi flag must still carry each element's
			// EvidenziaInfo and MessaggioPending.
			ElementoPlanimetrico inviato = (ElementoPlanimetrico)new ValorePlanimetrico(sala, ValorePlanimetrico.TipoModificaVP.Elementi).Elementi[0];
			Assert.Equal(2, inviato.EvidenziaInfo);
			Assert.Equal("Conto richiesto", inviato.MessaggioPending);
		}
	}
}
