using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Linq;



namespace ComFacadeGUI.FacadeComune
{

	/// <summary>
	/// Maps Ordine values to and from the short names ASC and DESC. The companion class below does
	/// the same with display titles. Combined values are written as names joined by '|'.
	/// </summary>
	public static class ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome
	{
		public const string ASC = @"ASC";
		public const string DESC = @"DESC";

		/// <summary>
		/// Returns null for any value that has no single name, so callers can tell that no direct
		/// match exists.
		/// </summary>
		private static string mToNome(ValoreGalleriaImmagini.Ordine ordine)
		{
			switch (ordine)
			{
				case ValoreGalleriaImmagini.Ordine.ASC:
					return ASC;
				case ValoreGalleriaImmagini.Ordine.DESC:
					return DESC;
				default:
					return null;

			}
		}

	    /// <summary>
	    /// A value with its own name is returned at once. Anything else goes through the
	    /// combination path below, which throws InvalidCastException when nothing is collected.
	    /// </summary>
	    public static string ToNome (this ValoreGalleriaImmagini.Ordine ordine)
	    {
            string value = mToNome(ordine);
            if (value != null)
            {
                return value;
			}

			Stack<ValoreGalleriaImmagini.Ordine> stack = new Stack<ValoreGalleriaImmagini.Ordine>(2);

			foreach (ValoreGalleriaImmagini.Ordine c in ValoriConvertibili)
			{
				if ((ordine | c) != 0)
				    stack.Push(c);
			}
			if (stack.Count == 0)
            {
                throw new InvalidCastException(@"Tipo " + ordine.ToString() + @" non riconosciuto.");
            }
			StringBuilder builder = new StringBuilder(stack.Count);
			while (stack.Count > 0)
			{
			    string name = mToNome(stack.Pop());
			    if (name != null)
			    {
			        builder.Append(name);
			        break;
			    }
			}

			foreach (ValoreGalleriaImmagini.Ordine z in stack)
			{
			    string name = ToNome(z);
                if (name != null)
                {
                    builder.Append(@"|");
                    builder.Append(name);
                }
			}
			return builder.ToString();

	    }

	    /// <summary>
	    /// A null value gives null instead of throwing, so optional fields can be formatted without
	    /// a check first.
	    /// </summary>
	    public static string ToNome(this ValoreGalleriaImmagini.Ordine? ordine)
	    {
	        if (ordine.HasValue)
	            return ToNome(ordine.Value);
	        return null;
	    }

	    //ToEnumFrom... wants to throw an exception if the name isn't in the list, which is why it calls this and then throws as appropriate
		private static ValoreGalleriaImmagini.Ordine mToEnum(string value, StringComparison stringComparison)
		{
		    // Null or empty text throws instead of falling back to a default value. Unknown text
		    // also throws, and the message quotes the offending value.
		    if (string.IsNullOrEmpty(value))
			{
				throw new InvalidCastException(@"il valore di enumerazione null o String.Empty non è convertibile in nessun valore Nome per l'enumerazione Ordine.");
			}

            // Every comparison uses the caller's StringComparison. With Ordinal, "asc" does not
            // match and throws; it matches only with a case-insensitive option such as
            // OrdinalIgnoreCase.
            if (string.Equals(value, ASC, stringComparison))
            {
                return ValoreGalleriaImmagini.Ordine.ASC;
            }            
			if (string.Equals(value, DESC, stringComparison))
            {
                return ValoreGalleriaImmagini.Ordine.DESC;
            }

			throw new InvalidCastException(@"il valore " + value + @" non è un valore di Nome valido per l'enumerazione Ordine.");


		}




		//Is wants to pass back false if the name isn't in the list, which is why it calls this and returns as appropriate
	    private static bool mIs(string value, StringComparison stringComparison)
	    {
	        // Same matching as mToEnum, but it returns false instead of throwing. Callers can test
	        // text without a try/catch.
	        if (string.IsNullOrEmpty(value))
	        {
	            return false;
	        }
            if (string.Equals(value, ASC, stringComparison))
            {
                return true;
            }
	        if (string.Equals(value, DESC, stringComparison))
            {
                return true;
            }
            return false;
	    }

        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
	    public static ValoreGalleriaImmagini.Ordine ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome(this string value)
		{
            // The default is Ordinal, so matching is case-sensitive: "ASC" parses and "asc"
            // throws.
            return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome(value, StringComparison.Ordinal);
		}
        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
	    public static ValoreGalleriaImmagini.Ordine ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome(this string value, StringComparison stringComparison)
		{
			// A '|' marks a combination, so "ASC|DESC" becomes ASC | DESC. An empty segment, as in
			// "ASC|" or "|DESC", fails in mToEnum and throws.
			if ((!string.IsNullOrEmpty(value)) && (value.Contains(@"|")))
			{
				string[] strings = value.Split('|');
                ValoreGalleriaImmagini.Ordine? tempEnum = null;
                foreach (string s in strings)
                {
                    ValoreGalleriaImmagini.Ordine? localEnum;
                    try
                    {
                        localEnum = mToEnum(s, stringComparison);
                    }
                    catch (Exception e)
                    {
                        // The original exception is kept as the inner exception. The message names
                        // both the full text and the segment that failed.
                        throw new InvalidCastException(@"il valore di enumerazione " + value + @" contiene il valore " + s + @" che non corrispone ad un Nome valido per l'enumerazione Ordine.", e);
                    }
                    // The first segment seeds the result and later segments are OR-ed in. Split
                    // gives at least two segments here and any bad segment throws, so tempEnum
                    // always has a value at the return.
                    if (!tempEnum.HasValue)
                    {
                        tempEnum = localEnum;
                    }
                    else
                    {
                        tempEnum = tempEnum.Value | localEnum.Value;
                    }
                }
                return tempEnum.Value;
            }
            return mToEnum(value, stringComparison);
	    }



		public static ValoreGalleriaImmagini.Ordine?  ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNomeNullable (this string value)
		{
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNomeNullable(value, StringComparison.Ordinal);
		}
		/// <summary>
		/// Null or empty text gives null instead of throwing. Any other unrecognised text still
		/// throws, like the non-nullable version.
		/// </summary>
		public static ValoreGalleriaImmagini.Ordine?  ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNomeNullable (this string value, StringComparison stringComparison)
		{
			if (string.IsNullOrEmpty(value))
				return null;
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome(value, stringComparison);
		}










        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome (this string value)
		{
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome(value, StringComparison.Ordinal);
		}
        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome (this string value, StringComparison stringComparison)
		{
			// Null or empty text is never a valid name.
			if (string.IsNullOrEmpty(value))
				return false;
			if (!value.Contains('|'))
            {
				return mIs(value, stringComparison);
			}
            // Every segment must be a known name. A single empty segment, as in "ASC||DESC", makes
            // the whole string false.
            foreach (string s in value.Split('|'))
            {
                if (!mIs(s, stringComparison))
				{
					return false;
				}
            }
            return true;
		}


        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome (this string value, ValoreGalleriaImmagini.Ordine ordine)
		{
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome(value, ordine, StringComparison.Ordinal);
		}
        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome (this string value, ValoreGalleriaImmagini.Ordine ordine, StringComparison stringComparison)
		{
		    // Checks whether the text names exactly the given value, not just any valid value.
		    if (string.IsNullOrEmpty(value))
			{
				return false;
			}
			if (!value.Contains('|'))
            {
				// A single name is compared as text against ToNome's output, so the comparison
				// option decides whether case matters.
				return string.Equals(value, ToNome(ordine), stringComparison);
			}
            // Combinations are parsed and compared as values, so segment order does not matter:
            // "DESC|ASC" matches ASC | DESC. Any parse failure gives false instead of an
            // exception.
            try
            {
                return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineNome(value, stringComparison) == ordine;
            } catch(Exception)
            {
                return false;
            }

		}


/// Attenzione, in questo array ci sono i valori convertibili nei nomi, non tutti i valori dell'enumerazione
public static ValoreGalleriaImmagini.Ordine[] ValoriConvertibili = new ValoreGalleriaImmagini.Ordine[] { ValoreGalleriaImmagini.Ordine.ASC, ValoreGalleriaImmagini.Ordine.DESC };
/// <summary>
/// The arrays are aligned by position: Nome[i] is the name of ValoriConvertibili[i]. Both arrays
/// are public and writable, so changing one breaks that pairing.
/// </summary>
public static string[] Nome = new string[] { ASC, DESC };
}


	/// <summary>
	/// Same scheme as the class above, but it uses display titles. Parsing here accepts only
	/// "Ascendente" and "Discendente", not ASC or DESC.
	/// </summary>
	public static class ComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo
	{
		public const string ASC = @"Ascendente";
		public const string DESC = @"Discendente";

		/// <summary>
		/// Returns null for any value that has no single title.
		/// </summary>
		private static string mToTitolo(ValoreGalleriaImmagini.Ordine ordine)
		{
			switch (ordine)
			{
				case ValoreGalleriaImmagini.Ordine.ASC:
					return ASC;
				case ValoreGalleriaImmagini.Ordine.DESC:
					return DESC;
				default:
					return null;

			}
		}

	    public static string ToTitolo (this ValoreGalleriaImmagini.Ordine ordine)
	    {
            string value = mToTitolo(ordine);
            if (value != null)
            {
                return value;
			}

			Stack<ValoreGalleriaImmagini.Ordine> stack = new Stack<ValoreGalleriaImmagini.Ordine>(2);

			foreach (ValoreGalleriaImmagini.Ordine c in ValoriConvertibili)
			{
				if ((ordine | c) != 0)
				    stack.Push(c);
			}
			if (stack.Count == 0)
            {
                throw new InvalidCastException(@"Tipo " + ordine.ToString() + @" non riconosciuto.");
            }
			StringBuilder builder = new StringBuilder(stack.Count);
			while (stack.Count > 0)
			{
			    string name = mToTitolo(stack.Pop());
			    if (name != null)
			    {
			        builder.Append(name);
			        break;
			    }
			}

			foreach (ValoreGalleriaImmagini.Ordine z in stack)
			{
			    string name = ToTitolo(z);
                if (name != null)
                {
                    builder.Append(@"|");
                    builder.Append(name);
                }
			}
			return builder.ToString();

	    }

	    /// <summary>
	    /// A null value gives null instead of throwing.
	    /// </summary>
	    public static string ToTitolo(this ValoreGalleriaImmagini.Ordine? ordine)
	    {
	        if (ordine.HasValue)
	            return ToTitolo(ordine.Value);
	        return null;
	    }

	    //ToEnumFrom... wants to throw an exception if the name isn't in the list, which is why it calls this and then throws as appropriate
		private static ValoreGalleriaImmagini.Ordine mToEnum(string value, StringComparison stringComparison)
		{
		    // Null, empty or unknown text throws InvalidCastException. The message refers to
		    // Titolo instead of Nome.
		    if (string.IsNullOrEmpty(value))
			{
				throw new InvalidCastException(@"il valore di enumerazione null o String.Empty non è convertibile in nessun valore Titolo per l'enumerazione Ordine.");
			}

            if (string.Equals(value, ASC, stringComparison))
            {
                return ValoreGalleriaImmagini.Ordine.ASC;
            }            
			if (string.Equals(value, DESC, stringComparison))
            {
                return ValoreGalleriaImmagini.Ordine.DESC;
            }

			throw new InvalidCastException(@"il valore " + value + @" non è un valore di Titolo valido per l'enumerazione Ordine.");


		}




		//Is wants to pass back false if the name isn't in the list, which is why it calls this and returns as appropriate
	    private static bool mIs(string value, StringComparison stringComparison)
	    {
	        if (string.IsNullOrEmpty(value))
	        {
	            return false;
	        }
            if (string.Equals(value, ASC, stringComparison))
            {
                return true;
            }
	        if (string.Equals(value, DESC, stringComparison))
            {
                return true;
            }
            return false;
	    }

        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
	    public static ValoreGalleriaImmagini.Ordine ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo(this string value)
		{
            return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo(value, StringComparison.Ordinal);
		}
        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
	    public static ValoreGalleriaImmagini.Ordine ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo(this string value, StringComparison stringComparison)
		{
			// "Ascendente|Discendente" parses to ASC | DESC. An empty segment throws, just as in
			// the Nome parser.
			if ((!string.IsNullOrEmpty(value)) && (value.Contains(@"|")))
			{
				string[] strings = value.Split('|');
                ValoreGalleriaImmagini.Ordine? tempEnum = null;
                foreach (string s in strings)
                {
                    ValoreGalleriaImmagini.Ordine? localEnum;
                    try
                    {
                        localEnum = mToEnum(s, stringComparison);
                    }
                    catch (Exception e)
                    {
                        throw new InvalidCastException(@"il valore di enumerazione " + value + @" contiene il valore " + s + @" che non corrispone ad un Titolo valido per l'enumerazione Ordine.", e);
                    }
                    // Same accumulation as the Nome parser, so tempEnum has a value at the return.
                    if (!tempEnum.HasValue)
                    {
                        tempEnum = localEnum;
                    }
                    else
                    {
                        tempEnum = tempEnum.Value | localEnum.Value;
                    }
                }
                return tempEnum.Value;
            }
            return mToEnum(value, stringComparison);
	    }



		public static ValoreGalleriaImmagini.Ordine?  ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitoloNullable (this string value)
		{
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitoloNullable(value, StringComparison.Ordinal);
		}
		public static ValoreGalleriaImmagini.Ordine?  ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitoloNullable (this string value, StringComparison stringComparison)
		{
			// Null or empty text gives null. Unknown titles still throw.
			if (string.IsNullOrEmpty(value))
				return null;
			return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo(value, stringComparison);
		}










        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo (this string value)
		{
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo(value, StringComparison.Ordinal);
		}
        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo (this string value, StringComparison stringComparison)
		{
			if (string.IsNullOrEmpty(value))
				return false;
			if (!value.Contains('|'))
            {
				return mIs(value, stringComparison);
			}
            // Every segment must be a known title, or the whole string is false.
            foreach (string s in value.Split('|'))
            {
                if (!mIs(s, stringComparison))
				{
					return false;
				}
            }
            return true;
		}


        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo (this string value, ValoreGalleriaImmagini.Ordine ordine)
		{
			return IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo(value, ordine, StringComparison.Ordinal);
		}
        /// The following functions were generated because we have an enumeration that contains at least one flag.  It would have been nice if C# had some compiler magic for this but they don't, so we've got to provide it
		public static bool IsComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo (this string value, ValoreGalleriaImmagini.Ordine ordine, StringComparison stringComparison)
		{
		    if (string.IsNullOrEmpty(value))
			{
				return false;
			}
			if (!value.Contains('|'))
            {
				// A single title is compared as text against ToTitolo's output, using the caller's
				// comparison option.
				return string.Equals(value, ToTitolo(ordine), stringComparison);
			}
            try
            {
                // Parsing compares values, so title order does not matter. Failures return false.
                return ToEnumFromComFacadeGUIFacadeComuneValoreGalleriaImmaginiOrdineTitolo(value, stringComparison) == ordine;
            } catch(Exception)
            {
                return false;
            }

		}


/// Attenzione, in questo array ci sono i valori convertibili nei nomi, non tutti i valori dell'enumerazione
public static ValoreGalleriaImmagini.Ordine[] ValoriConvertibili = new ValoreGalleriaImmagini.Ordine[] { ValoreGalleriaImmagini.Ordine.ASC, ValoreGalleriaImmagini.Ordine.DESC };
/// <summary>
/// Titolo[i] is the title of ValoriConvertibili[i]. Keep both arrays in the same order.
/// </summary>
public static string[] Titolo = new string[] { ASC, DESC };
}


}
