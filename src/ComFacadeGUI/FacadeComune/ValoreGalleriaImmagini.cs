using System;
using System.Collections;
using System.IO;
using System.Linq;

using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using frwsys;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene le informazioni necessarie ad una galleria di immagini appartenente ad un controllo.
    /// </summary>
    /// <remarks>
    /// Incapsula i seguenti dati nel loro oggetto autoimplementato :
    /// <para>DirectorySorgente: Stringa</para>
    /// <para>ZoomFactor: float</para>
    /// <para>TipoOrdine: Enumerazione</para>
    /// <para>TipoOrdinamento: Enumerazione</para>
    /// <para>ImgPerPagina: Enumerazione</para>
    /// </remarks>
    [Serializable]
    public sealed class ValoreGalleriaImmagini : IXmlSerializable
    {
        /// <summary>
        /// Massimo valore di Zoom personalizzato (500 [%])
        /// </summary>
        public const int MAXZOOMCUSTOM = 500;

        /// <summary>
        /// Enumerazione del numero di immagini per pagina
        /// </summary>
        public enum ImagesPerPage
        {
            /// <summary>
            /// Tutte le immagini
            /// </summary>
            All = 0,

            /// <summary>
            /// 25 immagini per pagina
            /// </summary>
            _25 = 25,

            /// <summary>
            /// 50 immagini per pagina
            /// </summary>
            _50 = 50,

            /// <summary>
            /// 75 immagini per pagina
            /// </summary>
            _75 = 75,

            /// <summary>
            /// 100 immagini per pagina
            /// </summary>
            _100 = 100
        }

        /// <summary>
        /// Enumerazione che raggruppa le possibilità di ordinamento
        /// </summary>
        public enum Ordinamento
        {
            /// <summary>
            /// Ordinamento per nome file
            /// </summary>
            [EnumNome("NomeFile")]
            [EnumNomeAlternativo("Titolo", "Nome")]
            NomeFile = 0,

            /// <summary>
            /// Ordinamento per tipo file
            /// </summary>
            [EnumNome("TipoFile")]
            [EnumNomeAlternativo("Titolo", "Tipo")]
            TipoFile = 1,

            /// <summary>
            /// Ordinamento per data
            /// </summary>
            [EnumNome("Data")]
            [EnumNomeAlternativo("Titolo", "Data")]
            Data = 2
        }

        /// <summary>
        /// Enumerazione del verso di ordinamento
        /// </summary>
        public enum Ordine
        {
            /// <summary>
            /// Ordine ascendente
            /// </summary>
            [EnumNome("ASC")]
            [EnumNomeAlternativo("Titolo", "Ascendente")]
            ASC = 0,

            /// <summary>
            /// Ordine discendente
            /// </summary>
            [EnumNome("DESC")]
            [EnumNomeAlternativo("Titolo", "Discendente")]
            DESC = 1
        }

        /// <summary>
        /// TipoOrdine di default
        /// </summary>
        public const Ordine DEFAULTORDINE = Ordine.ASC;

        /// <summary>
        /// Ordinamento di default
        /// </summary>
        public const Ordinamento DEFAULTORDINAMENTO = Ordinamento.NomeFile;

        /// <summary>
        /// Numero di immagini per pagina di default
        /// </summary>
        public const ImagesPerPage DEFAULTIMAGESPERPAGE = ImagesPerPage._50;

        /// <summary>
        /// Default Zoom Value
        /// </summary>
        public const float DEFAULTZOOMFACTOR = 1;

        /// <summary>
        /// Minimum Zoom Value
        /// </summary>
        public const float MINZOOMFACTOR = 0.05f;

        /// <summary>
        /// Massimum Zoom Value
        /// </summary>
        public const float MAXZOOMFACTOR = 5;

        /// <summary>
        /// Incremento dello zoom ad ogni click
        /// </summary>
        public const float ZOOMINCREMENT = MINZOOMFACTOR;

        /// <summary>
        /// Raggruppa le estensioni di tipo immagine supportate
        /// </summary>
        public static string[] ESTENSIONISUPPORTATE = { ".jpg", ".bmp", ".png" };

        /// <summary>
        /// The class is [Serializable], so binary serialization stores these fields by name;
        /// renaming one changes the serialized form.
        /// </summary>
        string mDirectorySorgente;
        float mZoomFactor;
        Ordine mOrdine;
        Ordinamento mOrdinamento;
        ImagesPerPage mImgPerPages;       

        /// <summary>
        /// Inizializza una nuova istanza di <a>ValoreGalleriaImmagini</a> utilizzando i valori predefiniti
        /// </summary>        
        public ValoreGalleriaImmagini()
        {
            // Defaults: ascending by file name, 50 images per page, zoom 1.
            mDirectorySorgente = string.Empty;
            mOrdine = DEFAULTORDINE;
            mOrdinamento = DEFAULTORDINAMENTO;
            mImgPerPages = DEFAULTIMAGESPERPAGE;            
            mZoomFactor = DEFAULTZOOMFACTOR;
        }

        /// <summary>
        /// Inizializza una nuova istanza di <a>ValoreGalleriaImmagini</a> utilizzando i parametri specificati.
        /// </summary>
        /// <param name="directorySorgente">Directory sorgente</param>
        /// <param name="zoom">Fattore di Zoom</param>
        /// <param name="ordine">Tipo ordine</param>
        /// <param name="ordinamento">Tipo ordinamento</param>
        /// <param name="immaginiPerPagina">Fattore immagini per pagina</param>        
        public ValoreGalleriaImmagini(string directorySorgente, float zoom, Ordine ordine, Ordinamento ordinamento, ImagesPerPage immaginiPerPagina)
        {
            // Values are stored as given, with no range check, so a zoom outside
            // MINZOOMFACTOR..MAXZOOMFACTOR or a null directory is accepted.
            mDirectorySorgente = directorySorgente;
            mZoomFactor = zoom;
            mOrdine = ordine;
            mOrdinamento = ordinamento;
            mImgPerPages = immaginiPerPagina;            
        }

        #region IXmlSerializable Membri di

        /// <summary>
        /// IXmlSerializable expects null from GetSchema.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
        }
        #endregion

        #region Proprietà

        /// <summary>
        /// Restituisce o Imposta la sorgente delle immagini
        /// </summary>
        public String DirectorySorgente
        {
            get { return mDirectorySorgente; }
            set { mDirectorySorgente = value; }
        }

        /// <summary>
        /// Restituisce o Imposta il TipoOrdine delle immagini
        /// </summary>
        public Ordine TipoOrdine
        {
            get { return mOrdine; }
            set { mOrdine = value; }
        }

        /// <summary>
        /// Restituisce o Imposta l'Ordinamento delle immagini
        /// </summary>
        public Ordinamento TipoOrdinamento
        {
            get { return mOrdinamento; }
            set { mOrdinamento = value; }
        }

        /// <summary>
        /// Restituisce o Imposta il fattore di zoom applicato alle immagini
        /// </summary>
        public float Zoom
        {
            // The setter accepts any float; MINZOOMFACTOR (0.05) and MAXZOOMFACTOR (5) are not
            // applied here. With ZOOMINCREMENT at 0.05, going from 1 to 5 takes 80 steps.
            // MAXZOOMCUSTOM is the same limit in percent: 500 / 100 = 5.
            get { return mZoomFactor; }
            set { mZoomFactor = value; }
        }

        /// <summary>
        /// Restituisce o Imposta il numero massimo di immagini per pagina
        /// </summary>
        public ImagesPerPage ImgPerPagina
        {
            // The enum value is the page size itself, e.g. (int)ImagesPerPage._75 is 75. All is 0,
            // meaning every image.
            get { return mImgPerPages; }
            set { mImgPerPages = value; }
        }
        #endregion
    }

    #region Nome
    /// <summary>
    /// Property access custom enum name extensions for ValoreGalleriaImmagini.Ordinamento.
    /// </summary>    
	public static class ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome {
		
			/// <summary>Gets custom enum name from enum value.</summary>
			public const string NomeFile = "NomeFile";
			/// <summary>Gets custom enum name from enum value.</summary>
			public const string TipoFile = "TipoFile";
			/// <summary>Gets custom enum name from enum value.</summary>
			public const string Data = "Data";

        
			/// <summary>
			/// Maps only the three declared members; any other value, such as a bitwise
			/// combination, returns null. The returned strings are literal constants matching the
			/// EnumNome attributes, so editing an attribute does not update them.
			/// </summary>
			private static string mToNome(ValoreGalleriaImmagini.Ordinamento ordinamento) {
			switch (ordinamento) {
			case ValoreGalleriaImmagini.Ordinamento.NomeFile: return NomeFile;
			case ValoreGalleriaImmagini.Ordinamento.TipoFile: return TipoFile;
			case ValoreGalleriaImmagini.Ordinamento.Data: return Data;
			default: return null;
		}
	}
        
		/// <summary>
        /// Gets custom enum Nome name from ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.Ordinamento value.
        /// </summary>
		public static string ToNome(this ValoreGalleriaImmagini.Ordinamento ordinamento) {
			// Declared members return here; the rest of the method only runs for undeclared
			// values.
			string text = mToNome(ordinamento);
			if (text != null) return text;

			// Capacity 3 matches the number of entries in ValoriConvertibili.
			var factors = new System.Collections.Generic.Stack<ValoreGalleriaImmagini.Ordinamento>(3);
			
			foreach (var value in ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.ValoriConvertibili) {
				if ((ordinamento | value) != 0) factors.Push(value);
			}

			if (factors.Count == 0)
				throw new InvalidCastException("Tipo " + ordinamento.ToString() + " non riconosciuto.");

			
			var result = new System.Text.StringBuilder(factors.Count);

			// The last value pushed is popped first and starts the result. The ones left are
			// appended after it with "|" separators, in stack order, last pushed first.
			while(factors.Count > 0) {
				text = mToNome(factors.Pop());
				if (text != null) {	
					result.Append(text);
					break;
				}
			}

			foreach (var value in factors) {
				// Every stack entry comes from ValoriConvertibili and is a declared member, so
				// this call returns at the first mapping without recursing further.
				text = ToNome(value);
				if (text != null) {
					result.Append("|");
					result.Append(text);
				}	
			}

			return result.ToString();	
		}
        
		/// <summary>
		/// A null argument gives null rather than an exception.
		/// </summary>
		public static string ToNome(this ValoreGalleriaImmagini.Ordinamento? ordinamento) {
			if (ordinamento == null) return null;

			return ToNome(ordinamento.Value);
		}
        
		/// <summary>
		/// Matching is exact for the chosen comparison. Null or empty throws InvalidCastException
		/// instead of returning a default.
		/// </summary>
		private static ValoreGalleriaImmagini.Ordinamento mToEnum(string value, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) 
				throw new InvalidCastException("il valore di enumerazione null o String.Empty non è convertibile in nessun valore Nome per l'enumerazione Ordinamento.");
					
			if (string.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.NomeFile, stringComparison)) return ValoreGalleriaImmagini.Ordinamento.NomeFile;
			if (string.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.TipoFile, stringComparison)) return ValoreGalleriaImmagini.Ordinamento.TipoFile;
			if (string.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.Data, stringComparison)) return ValoreGalleriaImmagini.Ordinamento.Data;
			
			throw new InvalidCastException("il valore " + value + " non è un valore di Nome valido per l'enumerazione Ordinamento.");
		}
		
		private static bool mIs(string value, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) return false;

			if (String.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.NomeFile, stringComparison)) return true;
			if (String.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.TipoFile, stringComparison)) return true;
			if (String.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.Data, stringComparison)) return true;
			return false;
		}

        /// <summary>
        /// Checks if a Nome exists in the ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome enum.
        /// </summary>
        /// <param name="value">Nome for desired enum value.</param>        
        /// <returns cref="ValoreGalleriaImmagini.Ordinamento">ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.Ordinamento enum value which matches with the specified Nome.</returns>
        public static ValoreGalleriaImmagini.Ordinamento ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(this string value) {
			// Ordinal comparison is case-sensitive, so "data" is rejected.
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(value, StringComparison.Ordinal);
		}
        
        public static ValoreGalleriaImmagini.Ordinamento ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(this string value, StringComparison stringComparison) {
			// Names separated by "|" are combined with bitwise OR. "TipoFile|Data" gives 1 | 2 =
			// 3, a value with no declared member. "NomeFile|TipoFile" gives 0 | 1 = TipoFile,
			// since NomeFile is 0.
			if ((!string.IsNullOrEmpty(value)) && value.Contains("|")) {
				var factors = value.Split('|');

				ValoreGalleriaImmagini.Ordinamento? ordinamento = null;
				for (int i = 0; i < factors.Length; ++i) {
					ValoreGalleriaImmagini.Ordinamento? val;
					try {
						// Any bad segment, including the empty one in "Data|", aborts the whole
						// parse with an InvalidCastException wrapping the original.
						val = mToEnum(factors[i], stringComparison);
					} catch (Exception ex)
						{ throw new InvalidCastException("il valore di enumerazione " + value + " contiene il valore " + factors[i] + " che non corrispone ad un Nome valido per l'enumerazione Ordinamento.", ex); }

					if (ordinamento == null)
						ordinamento = val;
					else
						ordinamento |= val;
				}
				// Splitting a string that contains "|" yields at least two segments, and each
				// either sets the value or throws, so it is never null here.
				return ordinamento.Value;
			}
			else return mToEnum(value, stringComparison);
		}
        
		public static ValoreGalleriaImmagini.Ordinamento? ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNomeNullable(this string value) {
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNomeNullable(value, StringComparison.Ordinal);
		}
        
		public static ValoreGalleriaImmagini.Ordinamento? ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNomeNullable(this string value, StringComparison stringComparison) {
			// Null or empty gives null; any other invalid text still throws.
			if (string.IsNullOrEmpty(value)) return null;
			else return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(value, stringComparison);
		}
        
		/// <summary>
        /// Determinates if a Nome exists in the ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome enum.
        /// </summary>
        /// <param name="value">Nome for desired enum value.</param>        
        /// <returns>True if a value exists in the ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome enum for the specified Nome otherwise false.</returns>
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(this string value) {
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(value, StringComparison.Ordinal);
		}
        
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(this string value, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) return false;
			// Every segment must be a known name; "Data|" fails because of its empty segment.
			if (!value.Contains('|'))
				return mIs(value, stringComparison);

			var factors = value.Split('|');
			for (int i = 0; i < factors.Length; ++i)
				if (!mIs(factors[i], stringComparison)) return false;
			return true;
		}
        
		/// <summary>
        /// Determinates if a Nome exists in the specified ValoreGalleriaImmagini.Ordinamento value.
        /// </summary>
        /// <param name="value">Nome for desired enum value.</param>        
        /// <returns>True if a value exists in the specified ValoreGalleriaImmagini.Ordinamento value otherwise false.</returns>
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(this string value, ValoreGalleriaImmagini.Ordinamento ordinamento) {
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(value, ordinamento, StringComparison.Ordinal);
		}
        
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(this string value, ValoreGalleriaImmagini.Ordinamento ordinamento, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) return false;
			if (!value.Contains('|'))
				return string.Equals(value, ToNome(ordinamento), stringComparison);

			// Combined text is compared by numeric value after OR, so "NomeFile|Data" matches
			// Data. Parse errors give false instead of an exception.
			try {
				ValoreGalleriaImmagini.Ordinamento val = ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome(value, stringComparison);
				return val == ordinamento;
			} catch
				{ return false; }
		}
        
		/// <summary>
		/// Entry i here and entry i of Nome must be the same member; keep both arrays in the same
		/// order.
		/// </summary>
		public static ValoreGalleriaImmagini.Ordinamento[] ValoriConvertibili = new ValoreGalleriaImmagini.Ordinamento[] {
			ValoreGalleriaImmagini.Ordinamento.NomeFile
			,
			ValoreGalleriaImmagini.Ordinamento.TipoFile
			,
			ValoreGalleriaImmagini.Ordinamento.Data
		};
        
		public static string[] Nome = new string[] {
			ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.NomeFile
			,
			ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.TipoFile
			,
			ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoNome.Data
		};
        
	}
	#endregion

	#region Titolo
        /// <summary>
    /// Property access custom enum name extensions for ValoreGalleriaImmagini.Ordinamento.
    /// </summary>    
	public static class ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo {
		
			/// <summary>Gets custom enum name from enum value.</summary>
			public const string NomeFile = "Nome";
			/// <summary>Gets custom enum name from enum value.</summary>
			public const string TipoFile = "Tipo";
			/// <summary>Gets custom enum name from enum value.</summary>
			public const string Data = "Data";

        
			/// <summary>
			/// Same mapping as the Nome class, but with the "Titolo" texts "Nome", "Tipo" and
			/// "Data". Only "Data" is shared with the Nome names, so a Nome string like "NomeFile"
			/// does not parse here.
			/// </summary>
			private static string mToTitolo(ValoreGalleriaImmagini.Ordinamento ordinamento) {
			switch (ordinamento) {
			case ValoreGalleriaImmagini.Ordinamento.NomeFile: return NomeFile;
			case ValoreGalleriaImmagini.Ordinamento.TipoFile: return TipoFile;
			case ValoreGalleriaImmagini.Ordinamento.Data: return Data;
			default: return null;
		}
	}
        
		/// <summary>
        /// Gets custom enum Titolo name from ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.Ordinamento value.
        /// </summary>
		public static string ToTitolo(this ValoreGalleriaImmagini.Ordinamento ordinamento) {
			// Same composition rules as ToNome: declared members return at once, and other values
			// are built from ValoriConvertibili with "|" separators.
			string text = mToTitolo(ordinamento);
			if (text != null) return text;

			var factors = new System.Collections.Generic.Stack<ValoreGalleriaImmagini.Ordinamento>(3);
			
			foreach (var value in ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.ValoriConvertibili) {
				if ((ordinamento | value) != 0) factors.Push(value);
			}

			if (factors.Count == 0)
				throw new InvalidCastException("Tipo " + ordinamento.ToString() + " non riconosciuto.");

			
			var result = new System.Text.StringBuilder(factors.Count);

			while(factors.Count > 0) {
				text = mToTitolo(factors.Pop());
				if (text != null) {	
					result.Append(text);
					break;
				}
			}

			foreach (var value in factors) {
				text = ToTitolo(value);
				if (text != null) {
					result.Append("|");
					result.Append(text);
				}	
			}

			return result.ToString();	
		}
        
		public static string ToTitolo(this ValoreGalleriaImmagini.Ordinamento? ordinamento) {
			if (ordinamento == null) return null;

			return ToTitolo(ordinamento.Value);
		}
        
		/// <summary>
		/// Null or empty throws; matching uses the given comparison, Ordinal by default.
		/// </summary>
		private static ValoreGalleriaImmagini.Ordinamento mToEnum(string value, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) 
				throw new InvalidCastException("il valore di enumerazione null o String.Empty non è convertibile in nessun valore Titolo per l'enumerazione Ordinamento.");
					
			if (string.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.NomeFile, stringComparison)) return ValoreGalleriaImmagini.Ordinamento.NomeFile;
			if (string.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.TipoFile, stringComparison)) return ValoreGalleriaImmagini.Ordinamento.TipoFile;
			if (string.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.Data, stringComparison)) return ValoreGalleriaImmagini.Ordinamento.Data;
			
			throw new InvalidCastException("il valore " + value + " non è un valore di Titolo valido per l'enumerazione Ordinamento.");
		}
		
		private static bool mIs(string value, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) return false;

			if (String.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.NomeFile, stringComparison)) return true;
			if (String.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.TipoFile, stringComparison)) return true;
			if (String.Equals(value, ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.Data, stringComparison)) return true;
			return false;
		}

        /// <summary>
        /// Checks if a Titolo exists in the ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo enum.
        /// </summary>
        /// <param name="value">Titolo for desired enum value.</param>        
        /// <returns cref="ValoreGalleriaImmagini.Ordinamento">ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.Ordinamento enum value which matches with the specified Titolo.</returns>
        public static ValoreGalleriaImmagini.Ordinamento ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(this string value) {
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(value, StringComparison.Ordinal);
		}
        
        public static ValoreGalleriaImmagini.Ordinamento ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(this string value, StringComparison stringComparison) {
			// Segments are OR-ed as in the Nome parser. "Tipo|Data" gives 3, and "Nome|Tipo" gives
			// TipoFile because NomeFile is 0.
			if ((!string.IsNullOrEmpty(value)) && value.Contains("|")) {
				var factors = value.Split('|');

				ValoreGalleriaImmagini.Ordinamento? ordinamento = null;
				for (int i = 0; i < factors.Length; ++i) {
					ValoreGalleriaImmagini.Ordinamento? val;
					try {
						val = mToEnum(factors[i], stringComparison);
					} catch (Exception ex)
						{ throw new InvalidCastException("il valore di enumerazione " + value + " contiene il valore " + factors[i] + " che non corrispone ad un Titolo valido per l'enumerazione Ordinamento.", ex); }

					if (ordinamento == null)
						ordinamento = val;
					else
						ordinamento |= val;
				}
				// Never null here: every segment either sets the value or throws.
				return ordinamento.Value;
			}
			else return mToEnum(value, stringComparison);
		}
        
		public static ValoreGalleriaImmagini.Ordinamento? ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitoloNullable(this string value) {
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitoloNullable(value, StringComparison.Ordinal);
		}
        
		public static ValoreGalleriaImmagini.Ordinamento? ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitoloNullable(this string value, StringComparison stringComparison) {
			// Null or empty gives null; other invalid text still throws.
			if (string.IsNullOrEmpty(value)) return null;
			else return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(value, stringComparison);
		}
        
		/// <summary>
        /// Determinates if a Titolo exists in the ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo enum.
        /// </summary>
        /// <param name="value">Titolo for desired enum value.</param>        
        /// <returns>True if a value exists in the ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo enum for the specified Titolo otherwise false.</returns>
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(this string value) {
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(value, StringComparison.Ordinal);
		}
        
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(this string value, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) return false;
			if (!value.Contains('|'))
				return mIs(value, stringComparison);

			var factors = value.Split('|');
			for (int i = 0; i < factors.Length; ++i)
				if (!mIs(factors[i], stringComparison)) return false;
			return true;
		}
        
		/// <summary>
        /// Determinates if a Titolo exists in the specified ValoreGalleriaImmagini.Ordinamento value.
        /// </summary>
        /// <param name="value">Titolo for desired enum value.</param>        
        /// <returns>True if a value exists in the specified ValoreGalleriaImmagini.Ordinamento value otherwise false.</returns>
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(this string value, ValoreGalleriaImmagini.Ordinamento ordinamento) {
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(value, ordinamento, StringComparison.Ordinal);
		}
        
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(this string value, ValoreGalleriaImmagini.Ordinamento ordinamento, StringComparison stringComparison) {
			if (string.IsNullOrEmpty(value)) return false;
			if (!value.Contains('|'))
				return string.Equals(value, ToTitolo(ordinamento), stringComparison);

			// Compared by numeric value after OR; parse errors give false.
			try {
				ValoreGalleriaImmagini.Ordinamento val = ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo(value, stringComparison);
				return val == ordinamento;
			} catch
				{ return false; }
		}
        
		/// <summary>
		/// Index-aligned with Titolo; keep the two arrays in the same order.
		/// </summary>
		public static ValoreGalleriaImmagini.Ordinamento[] ValoriConvertibili = new ValoreGalleriaImmagini.Ordinamento[] {
			ValoreGalleriaImmagini.Ordinamento.NomeFile
			,
			ValoreGalleriaImmagini.Ordinamento.TipoFile
			,
			ValoreGalleriaImmagini.Ordinamento.Data
		};
        
		public static string[] Titolo = new string[] {
			ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.NomeFile
			,
			ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.TipoFile
			,
			ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdinamentoTitolo.Data
		};
        
	}
    #endregion
}
