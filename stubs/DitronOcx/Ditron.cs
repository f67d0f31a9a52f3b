// Sostituto di DitronOcx.dll (involucro .NET dell'OCX dei registratori Ditron, non disponibile): il tipo che
// PrinterManager crea per riflessione, sulla stessa stampante fiscale simulata degli altri modelli (giornale "Ditron").
using System;
using frwStampe;
using frwStampe.Enumerazioni;

namespace DitronOcx
{
	public class Ditron : StampanteFiscaleSimulata, IDisposable
	{
		public Ditron() : base("Ditron", EnumLingua.it, 24) { }

		public override int NumeroColonneDescrizioneVendita { get { return 17; } }
		public override EnumGestionePagamenti GestionePagamenti { get { return EnumGestionePagamenti.Ditron; } }
		public override bool IsGestisceModalitaRT { get { return true; } }

		/// <summary>
		/// Le righe fisse vanno stampate dopo il totale (letta per riflessione)
		/// </summary>
		public bool StampaRigheFisseDopoTotale { get { return false; } }

		public void SetLingua(EnumLingua lingua) { Comando("SetLingua", lingua); }

		public void InizioFattura(string numero, decimal totale, string[] righeCliente)
		{
			Apri("InizioFattura", StatoScontrino.FatturaAperta, numero, totale, righeCliente);
		}

		public void Dispose() { Comando("Dispose"); }
	}
}
