/*
 * A serializable request object that gathers what a list query needs: one entity name, column
 * names, batteria names and several kinds of column filter. Each Add or Set method appends one
 * entry to its own ArrayList, and nothing checks or removes entries. The getters return the lists
 * themselves, so a caller can change their contents directly. Filters are kept in pairs of lists,
 * one plain and one whose entries also carry a batteria name, for relational, between and date
 * filters.
 */
using System;

namespace BrokerEntitaRemote {
	/// <summary>
	/// Serializable lets the request and its lists be serialized as one object graph, which works
	/// only if every value put in the lists can be serialized too.
	/// </summary>
	[Serializable]
	public class RichiestaLista {
		
		
		/// <summary>
		/// Stays null until AddColonneChiave sets it, since the constructor leaves it alone.
		/// </summary>
		private string priNomeMetaEntita;
		private System.Collections.ArrayList priArrColonne;
		private System.Collections.ArrayList priArrBatterie;
		
		/// <summary>
		/// Gets one entry per SetFiltroColonna call, so calling twice for the same column gives two
		/// entries rather than replacing the first.
		/// </summary>
		private System.Collections.ArrayList priArrFiltri;
		private System.Collections.ArrayList priArrFiltriBatt;
		
		// filtri between
		private System.Collections.ArrayList priArrFiltriBW;
		private System.Collections.ArrayList priArrFiltriBWBatt;
		
		// filtri per  intervallo di tempo
		private System.Collections.ArrayList priArrFiltriDT;
		private System.Collections.ArrayList priArrFiltriDTBatt;
		
		public string NomeMetaEntita {
			get {
				return priNomeMetaEntita;
			}
		}
		
		public System.Collections.ArrayList ArrayColonne {
			get {
				return priArrColonne;
			}
		}
		
		public System.Collections.ArrayList ArrayBatterie {
			get {
				return priArrBatterie;
			}
		}
		
		public System.Collections.ArrayList ArrayFiltri {
			get {
				return priArrFiltri;
			}
		}
		
		public System.Collections.ArrayList ArrayFiltriBatteria {
			get {
				return priArrFiltriBatt;
			}
		}
		
		public System.Collections.ArrayList ArrayFiltriBetween {
			get {
				return priArrFiltriBW;
			}
		}
		
		public System.Collections.ArrayList ArrayFiltriBetweenBatt {
			get {
				return priArrFiltriBWBatt;
			}
		}
		
		public System.Collections.ArrayList ArrayFiltriData {
			get {
				return priArrFiltriDT;
			}
		}
		
		public System.Collections.ArrayList ArrayFiltriDataBatt {
			get {
				return priArrFiltriDTBatt;
			}
		}
		
		/// <summary>
		/// Creating every list here means the getters never return null and the Add calls work on a
		/// fresh instance.
		/// </summary>
		public RichiestaLista() {
			priArrColonne = new System.Collections.ArrayList();
			priArrBatterie = new System.Collections.ArrayList();
			priArrFiltri = new System.Collections.ArrayList();
			priArrFiltriBatt = new System.Collections.ArrayList();
			priArrFiltriBW = new System.Collections.ArrayList();
			priArrFiltriBWBatt = new System.Collections.ArrayList();
			priArrFiltriDT = new System.Collections.ArrayList();
			priArrFiltriDTBatt = new System.Collections.ArrayList();
		}
		
		/// <summary>
		/// Only stores the entity name, and a later call replaces the earlier value.
		/// </summary>
		public void AddColonneChiave(string nomeMetaEntita) {
			priNomeMetaEntita = nomeMetaEntita;
		}
		
		public void AddColonna(string nomeColonna) {
			priArrColonne.Add(nomeColonna);
		}
		
		public void AggiungiBatterie(string nomeBatteria) {
			priArrBatterie.Add(nomeBatteria);
		}
		
		public void SetFiltroColonnaDateTime(string nomeColonna, frwsys.FiltroDateTime filtro, DateTime valore) {
			FiltroDT f = new FiltroDT();
			f.nomeColonna = nomeColonna;
			f.filtro = filtro;
			f.valore = valore;
			priArrFiltriDT.Add(f);
		}
		
		/// <summary>
		/// This overload fills the separate batteria list, so one column can carry date filters in
		/// both lists at once.
		/// </summary>
		public void SetFiltroColonnaDateTime(string nomeColonna, frwsys.FiltroDateTime filtro, DateTime valore, string nomeBatteria) {
			FiltroDTBatt f = new FiltroDTBatt();
			f.nomeColonna = nomeColonna;
			f.filtro = filtro;
			f.valore = valore;
			f.batteria = nomeBatteria;
			priArrFiltriDTBatt.Add(f);
		}
        
		public void SetFiltroColonnaBetween(string nomeColonna, object primoValore, object secondoValore) {
			FiltroBW f = new FiltroBW();
			f.nomeColonna = nomeColonna;
			f.primoValore = primoValore;
			f.secondoValore = secondoValore;
			priArrFiltriBW.Add(f);
		}
		
		public void SetFiltroColonnaBetween(string nomeColonna, frwsys.OperatoriRelazionali op, object primoValore, object secondoValore, string nomeBatteria) {
			FiltroBWBatt f = new FiltroBWBatt();
			f.nomeColonna = nomeColonna;
			f.primoValore = primoValore;
			f.secondoValore = secondoValore;
			f.batteria = nomeBatteria;
			priArrFiltriBWBatt.Add(f);
		}
		
		/// <summary>
		/// The value is kept as object with no type check against the column, and the operator is
		/// stored as given.
		/// </summary>
		public void SetFiltroColonna(string nomeColonna, frwsys.OperatoriRelazionali op, object valore) {
			FiltroColonna f = new FiltroColonna();
			f.nomeColonna = nomeColonna;
			f.filtro = op;
			f.valore = valore;
			priArrFiltri.Add(f);
		}
		
		public void SetFiltroColonna(string nomeColonna, frwsys.OperatoriRelazionali op, object valore, string nomeBatteria) {
			FiltroColonnaBatt f = new FiltroColonnaBatt();
			f.nomeColonna = nomeColonna;
			f.filtro = op;
			f.valore = valore;
			f.batteria = nomeBatteria;
			priArrFiltriBatt.Add(f);
		}
	}
}
