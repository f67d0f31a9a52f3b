/*
 * Serializable Oggetto subtype whose two constructors only pass an optional path to the base
 * class.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	using System;

	[Serializable]
	public class ComIndagineNavigatore : Oggetto
	{
		public ComIndagineNavigatore() : base() 
		{}
		public ComIndagineNavigatore(string path) : base(path) 
		{}

		public override TipoRisposta AggiungiElemento(DatiElemento datiElemento)
		{
			throw new System.Exception("da fare");
		}
	}
}
