// Sostituto della libreria frwsys del produttore (non disponibile): attributi di nome delle enumerazioni
// e classificazione dell'input del tastierino POS.
using System;

namespace frwsys
{
	/// <summary>
	/// Nome di un valore di enumerazione
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumNomeAttribute : Attribute
	{
		public string Nome { get; private set; }

		public EnumNomeAttribute(string nome)
		{
			Nome = nome;
		}
	}

	/// <summary>
	/// Nome alternativo di un valore di enumerazione, per chiave
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class EnumNomeAlternativoAttribute : Attribute
	{
		public string Chiave { get; private set; }
		public string Valore { get; private set; }

		public EnumNomeAlternativoAttribute(string chiave, string valore)
		{
			Chiave = chiave;
			Valore = valore;
		}
	}
}
