using System;
using System.Collections;
using Xunit;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Valore ad albero (liste e combo ad albero) e valori delle combo
	/// </summary>
	public class AlberoTest
	{
		/// <summary>
		/// Must match the separator Albero puts between node texts, or every path assertion in this
		/// class fails.
		/// </summary>
		private const string Sep = "(t%64&jh";

		private static Nodo CreaNodo(string testo, params string[] figli)
		{
			Nodo nodo = new Nodo(testo);
			foreach (string figlio in figli)
				nodo.Nodi.Add(new Nodo(figlio));
			return nodo;
		}

		[Fact]
		public void AlberoTrovaCancellaConSuccessoreOrdinaEAggiornaLeCombo()
		{
			Albero albero = new Albero();
			Nodo clienti = CreaNodo("Clienti", "Rossi", "Verdi", "Bianchi");
			albero.Nodi.Add(CreaNodo("Fornitori", "Acme"));
			albero.Nodi.Add(clienti);

			string cammino;
			// The lowercase search text still has to find "Verdi", so the match is expected to
			// ignore case.
			Nodo verdi = albero.GetNodo("verdi", false, out cammino);
			Assert.Equal("Clienti" + Sep + "Verdi", cammino);
			Assert.Equal(cammino, albero.CalcolaCammino(verdi));
			Assert.Same(verdi, albero.GetNodoFromPath(cammino));
			Assert.Same(clienti, albero.GetPadre(verdi));

			// cancellazione: si riseleziona il nodo che segue
			string successore = albero.GetSuccessore(cammino);
			albero.GetPadre(verdi).Nodi.Remove(verdi);
			Assert.Equal("Bianchi", albero.GetNodoFromPath(successore).Testo);

			// Both levels get sorted: "Clienti" moves ahead of "Fornitori", and "Bianchi" ahead of
			// "Rossi" among the children.
			albero.Ordina();
			Assert.Equal("Clienti", ((Nodo)albero.Nodi[0]).Testo);
			Assert.Equal("Bianchi", ((Nodo)clienti.Nodi[0]).Testo);

			// la combo ad albero riceve dal client solo la posizione: l'albero resta quello del server
			ValoreComboAlbero comboAlbero = ValoreComboAlbero.AggiornaValore(new ValoreComboAlbero(albero, new Albero.PosizioneNodo(cammino)), new ValoreComboAlbero(new Albero.PosizioneNodo(successore)));
			Assert.Same(albero, comboAlbero.AlberoValori);
			Assert.Equal(successore, comboAlbero.CamminoNodoSelezionato);

			// combo: voce nuova scritta dal client, poi scelta di una voce della lista
			ValoreCombo combo = ValoreCombo.AggiornaValore(new ValoreCombo(0, new ArrayList { "Rossi", "Verdi" }), new ValoreCombo("Neri"));
			Assert.Equal(2, combo.IndiceSelezionato);
			Assert.Equal("Neri", combo.ValoreSelezionato);
			// An index with no list is read against the list kept from the previous value.
			combo = ValoreCombo.AggiornaValore(combo, new ValoreCombo(1));
			Assert.Equal("Verdi", combo.ValoreSelezionato);
		}

		[Fact]
		public void RicercaFinoAlLivelloIndicatoESuccessoreInFondoAllaLista()
		{
			Albero albero = new Albero();
			albero.Nodi.Add(CreaNodo("A", "A1"));
			Nodo b = CreaNodo("B", "B1");
			albero.Nodi.Add(b);

			// il limite di livello vale per tutti i fratelli, non solo per il primo
			Assert.Null(Albero.GetNodo(albero.Nodi, "B1", 1));
			Assert.Same(b.Nodi[0], Albero.GetNodo(albero.Nodi, "B1", 2));

			// ultimo della lista: si riseleziona il precedente; figlio unico: nessuno
			Assert.Equal("A", albero.GetSuccessore("B"));
			Assert.Equal(string.Empty, albero.GetSuccessore("B" + Sep + "B1"));
		}

		[Fact]
		public void ComboRifiutaModificheIncoerentiEPrendeLaListaDelClient()
		{
			ValoreCombo fissa = new ValoreCombo(0, new string[] { "Rossi" });
			// These must throw: free text on a combo built from an array, index 1 past its single
			// item, and an index on a combo holding only text.
			Assert.Throws<Exception>(() => ValoreCombo.AggiornaValore(fissa, new ValoreCombo("Neri")));
			Assert.Throws<Exception>(() => ValoreCombo.AggiornaValore(fissa, new ValoreCombo(1)));
			Assert.Throws<Exception>(() => ValoreCombo.AggiornaValore(new ValoreCombo("Neri"), new ValoreCombo(0)));

			// When the client sends its own list, index 1 is read against that list.
			ValoreCombo sincronizzata = ValoreCombo.AggiornaValore(fissa, new ValoreCombo(1, new ArrayList { "Rossi", "Verdi" }));
			Assert.Equal("Verdi", sincronizzata.ValoreSelezionato);
		}
	}
}
