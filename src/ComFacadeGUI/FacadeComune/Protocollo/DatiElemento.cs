/*
 * Carries one element of a response: the category and path of the target object, the element id
 * and value, and which part of the object it goes to.
 */
namespace ComFacadeGUI.FacadeComune.Protocollo
{
	public struct DatiElemento
	{
		#region Campi pubblici
		public string nomeOggetto;
		public object idElemento;
		public object valoreElemento;
		public CategoriaFacade categoria;
		public ComponenteOggetto tipoElemento;
		/// <summary>
		/// This is set only after construction. When true, objects created while resolving the path
		/// receive that path.
		/// </summary>
		public bool isRispostaIDE;
		#endregion Campi pubblici

		#region Costruttori	
		/// <summary>
		/// Without an explicit kind, the element is treated as a property.
		/// </summary>
		public DatiElemento(CategoriaFacade categoria, string nomeOggetto, object idElemento, object valoreElemento)
		{
			this.categoria = categoria;
			this.nomeOggetto = nomeOggetto;
			this.idElemento = idElemento;
			this.valoreElemento = valoreElemento;
			this.tipoElemento = ComponenteOggetto.Proprieta;
			isRispostaIDE = false;
		}

		public DatiElemento(CategoriaFacade categoria, string nomeOggetto, object idElemento, object valoreElemento, ComponenteOggetto tipoElemento)
		{
			this.categoria = categoria;
			this.nomeOggetto = nomeOggetto;
			this.idElemento = idElemento;
			this.valoreElemento = valoreElemento;
			this.tipoElemento = tipoElemento;	
			isRispostaIDE = false;	
		}
		#endregion Costruttori
	}
}
