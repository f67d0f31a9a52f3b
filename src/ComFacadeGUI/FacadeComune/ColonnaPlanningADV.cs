using System;
using System.Collections;
using System.Collections.Generic;
using frwsys;
using System.Runtime.Serialization;

namespace ComFacadeGUI.FacadeComune {
	/// <summary>
	/// Classe che rappresenta l'intestazione dello scadenziario dell'Advanced Planning.<br />
	/// Ogni istanza rappresenta una colonna nell'intestazione.<br />
	/// IMPORTANTE: dato che questa classe viene utilizzata all'interno delle implementazioni di alcuni metodi di un'interfaccia (usata anche da Factory Planning),
	/// viene considerata 'palesemente' serializzabile in C#, quindi durante l'inizializzazione di FrwUtility.ObjectQualifier viene impostata
	/// la relativa proprietà SerializeAsDNF a true (tale proprietà infatti non è settabile direttamente).
	/// Con tale particolare stratagemma solo a runtime viene saputo che la classe che deve essere trattata come serializzabile è soltanto questa o le derivate,
	/// e non invece l'intera assembly di appartenenza di questa classe (cioè l'assembly ComFacadeGUI).
	/// </summary>
	[Serializable]
	public class ColonnaPlanningADV : ISerializable, IComparer<ColonnaPlanningADV>, IComparable<ColonnaPlanningADV> {
		/// <summary>Lista delle colonne contenute.</summary>
		public List<ColonnaPlanningADV> SottoAlbero;
		/// <summary>Identificativo che distingue la colonna da tutte le altre (deve essere univoco).</summary>
		public string NomeInterno;
		/// <summary>Testo da visualizzare in intestazione.</summary>
		public string Testo;
		/// <summary>Soglia di carico impostabile per evidenziare a colori l'overbooking.</summary>
		public int SogliaOverbooking;
		/// <summary>Tabella per la gestione dei vincoli.<br />Le chiavi sono i nomi interni dei turni, i valori sono i vincoli osservati</summary>
		public Dictionary<string, int> VincoliOverbooking;
		/// <summary>Colore da utilizzare negli elementi grafici (anche se ci fossero sottocolonne, verrà utilizzato sempre quello della colonna di riferimento).</summary>
		public Colore Colore;
		/// <summary>Oggetto che può essere impostato con informazioni specifiche per il cliente.</summary>
		public object CampoAggiuntivo;
		/// <summary>Tabella di tutti i turni lavorativi, ordinati per giorno della settimana</summary>
		public Dictionary<DayOfWeek, List<TurnoPlanningADV>> TurniLavorativi;

		/// <summary>Crea nuova colonna.</summary>
		/// <param name="nomeInterno">Identificativo unico, univoco all'interno dell'intestazione (tutte le colonne, comprese quelle innestate).</param>
		/// <param name="testo">Testo da visualizzare in intestazione.</param>
		public ColonnaPlanningADV(string nomeInterno, string testo) {
			NomeInterno = nomeInterno;
			Testo = testo;
			// A threshold of 0 is the default when none is given.
			SogliaOverbooking = 0;
			Colore = new Colore(null);
			// Every collection starts empty rather than null, so callers can add sub-columns,
			// shifts and constraints without checks.
			SottoAlbero = new List<ColonnaPlanningADV>();
			CampoAggiuntivo = null;
			TurniLavorativi = new Dictionary<DayOfWeek, List<TurnoPlanningADV>>();
			VincoliOverbooking = new Dictionary<string, int>();
		}

		/// <summary>Crea nuova colonna.</summary>
		/// <param name="nomeInterno">Identificativo unico, univoco all'interno dell'intestazione (tutte le colonne, comprese quelle innestate).</param>
		/// <param name="testo">Testo da visualizzare in intestazione.</param>
		/// <param name="sogliaOverbooking">Soglia di carico impostabile per evidenziare a colori l'overbooking.</param>
		public ColonnaPlanningADV(string nomeInterno, string testo, int sogliaOverbooking) {
			NomeInterno = nomeInterno;
			Testo = testo;
			SogliaOverbooking = sogliaOverbooking;
			Colore = new Colore(null);
			SottoAlbero = new List<ColonnaPlanningADV>();
			CampoAggiuntivo = null;
			TurniLavorativi = new Dictionary<DayOfWeek, List<TurnoPlanningADV>>();
			VincoliOverbooking = new Dictionary<string, int>();
		}

		#region Costruttore serializzabile
		/// <summary>
		/// Deserialization constructor. The keys must match those written by GetObjectData.
		/// CampoAggiuntivo is not written there, so after a round trip it always holds the string
		/// "Non serializzato" instead of the original object.
		/// </summary>
		protected ColonnaPlanningADV(SerializationInfo info, StreamingContext context) {
			SottoAlbero = (List<ColonnaPlanningADV>)Utility.DeserializzaOggetto((byte[])info.GetValue("SottoAlbero", typeof(byte[])));
			NomeInterno = (string)info.GetString("NomeInterno");
			Testo = (string)info.GetString("Testo");
			SogliaOverbooking = (int)info.GetInt32("SogliaOverbooking");
			Colore = (Colore)info.GetValue("Colore", typeof(Colore));
			TurniLavorativi = new Dictionary<DayOfWeek, List<TurnoPlanningADV>>();
			// The shifts arrive as a serialized Hashtable and are copied into a fresh typed
			// dictionary, so the field is never null after deserialization.
			UtilityComFacGui.PopolaDictionary(TurniLavorativi, (Hashtable)Utility.DeserializzaOggetto((byte[])info.GetValue("TurniLavorativi", typeof(byte[]))));
			VincoliOverbooking = new Dictionary<string, int>();
			UtilityComFacGui.PopolaDictionary(VincoliOverbooking, (Hashtable)Utility.DeserializzaOggetto((byte[])info.GetValue("VincoliOverbooking", typeof(byte[]))));
			// Callers that read CampoAggiuntivo after deserialization get this marker string, not
			// null.
			CampoAggiuntivo = "Non serializzato";
		}

		/// <summary>Popola la struttura di serializzazione</summary>
		/// <param name="info">Struttura di serializzazione</param>
		/// <param name="context">Oggetto di contesto dello streaming</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Sub-columns are stored as an opaque byte array. Each nested column goes through this
			// same GetObjectData, so the whole tree is serialized recursively.
			info.AddValue("SottoAlbero", Utility.SerializzaOggetto(SottoAlbero));
			info.AddValue("NomeInterno", NomeInterno);
			info.AddValue("Testo", Testo);
			info.AddValue("SogliaOverbooking", SogliaOverbooking);
			info.AddValue("Colore", Colore);
			// The dictionaries are written as Hashtable copies of their entries and rebuilt into
			// typed dictionaries by the deserialization constructor. Both sides must keep using
			// the same representation.
			info.AddValue("TurniLavorativi", Utility.SerializzaOggetto(new Hashtable(TurniLavorativi)));
			info.AddValue("VincoliOverbooking", Utility.SerializzaOggetto(new Hashtable(VincoliOverbooking)));
		}
		#endregion

		#region IComparer
		public int Compare(ColonnaPlanningADV x, ColonnaPlanningADV y) {
			// Ordering uses the displayed text, not NomeInterno. Two distinct columns with the
			// same Testo compare as 0. A null argument or a null Testo throws
			// NullReferenceException. The instance itself is not used.
			return x.Testo.CompareTo(y.Testo);
		}
		#endregion

		#region IComparable<ColonnaPlanningADV>
		public int CompareTo(ColonnaPlanningADV other) {
			// Same text-based ordering as Compare. A null other or a null Testo throws.
			return Testo.CompareTo(other.Testo);
		}
		#endregion
	}

	/// <summary>
	/// Ogni istanza di questa struttura rappresenta la colonna attualmente selezionata nell'intestazione del pianificatore dell'Advanced Planning.<br />
	/// Tale colonna fungeda filtro nell'ottenimento del dataset che verrà visualizzato all'interno del pianificatore.
	/// </summary>
	[Serializable]
	public struct ColonnaPlanningADVSelezionata : IComparable {
		/// <summary>Percorso della colonna, partendo dal livello superiore.<br />
		/// Il separatore di questo percorso è la stringa '(t%64&amp;jh'.</summary>
		public string Cammino;
		/// <summary>Crea struttura del percorso colonna</summary>
		/// <param name="cammino">Il parametro cammino rappresenta un percorso che esplicita la colonna di riferimento, partendo dal livello superiore.<br />
		/// Il separatore di questo percorso è la stringa '(t%64&amp;jh'.</param>
		public ColonnaPlanningADVSelezionata(string cammino) {
			Cammino = cammino;
		}
		/// <summary>Restituisce un'array di stringhe che rappresenta il percorso della sezione selezionata.</summary>
		public string[] GetNodi() {
			// Empty entries are kept. For example, "A(t%64&jhB" gives ["A","B"], and "A(t%64&jh"
			// gives ["A",""]. A path with no separator gives a single element. A default struct
			// has a null Cammino, so this throws NullReferenceException.
			return Cammino.Split(new string[] { "(t%64&jh" }, StringSplitOptions.None);
		}
		/// <summary>Converte implicitamente una stringa nella struttura.</summary>
		/// <param name="val">Valore da convertire.</param>
		public static implicit operator ColonnaPlanningADVSelezionata(string val) {
			return new ColonnaPlanningADVSelezionata(val);
		}
		/// <summary>Converte implicitamente la struttura in una stringa.</summary>
		/// <param name="val">Valore da convertire.</param>
		public static implicit operator string(ColonnaPlanningADVSelezionata val) {
			return val.Cammino;
		}
		/// <summary>Operatore binario di uguaglianza fra struttura e stringa.</summary>
		/// <param name="d1">Struttura.</param>
		/// <param name="d2">Stringa.</param>
		public static bool operator ==(ColonnaPlanningADVSelezionata d1, string d2) {
			// Comparison is ordinal string equality on the path. A default struct equals only a
			// null string.
			return d1.Cammino == d2;
		}
		/// <summary>Operatore binario di uguaglianza fra stringa e struttura.</summary>
		/// <param name="d1">Struttura.</param>
		/// <param name="d2">Stringa.</param>
		public static bool operator ==(string d1, ColonnaPlanningADVSelezionata d2) {
			return d1 == d2.Cammino;
		}
		/// <summary>Operatore binario di diversità fra struttura e stringa.</summary>
		/// <param name="d1">Struttura.</param>
		/// <param name="d2">Stringa.</param>
		public static bool operator !=(ColonnaPlanningADVSelezionata d1, string d2) {
			return d1.Cammino != d2;
		}
		/// <summary>Operatore binario di diversità fra stringa e struttura.</summary>
		/// <param name="d1">Stringa.</param>
		/// <param name="d2">Struttura.</param>
		public static bool operator !=(string d1, ColonnaPlanningADVSelezionata d2) {
			return d1 != d2.Cammino;
		}
		/// <summary>Operatore binario di uguaglianza fra struttura e struttura.</summary>
		/// <param name="d1">Struttura.</param>
		/// <param name="d2">Struttura.</param>
		public static bool operator ==(ColonnaPlanningADVSelezionata d1, ColonnaPlanningADVSelezionata d2) {
			return d1.Cammino == d2.Cammino;
		}
		/// <summary>Operatore binario di diversità fra struttura e struttura.</summary>
		/// <param name="d1">Struttura.</param>
		/// <param name="d2">Struttura.</param>
		public static bool operator !=(ColonnaPlanningADVSelezionata d1, ColonnaPlanningADVSelezionata d2) {
			return d1.Cammino != d2.Cammino;
		}

		#region IComparable
		/// <summary>Confronta due stutture secondo l'ordine alfabetico dei rispettivi percorsi</summary>
		public int CompareTo(object obj) {
			// A string argument is compared directly against the path. Any other type must be this
			// struct: other types throw InvalidCastException, and null throws
			// NullReferenceException on unboxing.
			if(obj is string) {
				return Cammino.CompareTo((string)obj);
			} else {
				return Cammino.CompareTo(((ColonnaPlanningADVSelezionata)obj).Cammino);
			}
		}
		#endregion
	}
}
