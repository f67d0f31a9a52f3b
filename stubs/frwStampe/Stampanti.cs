// Sostituto della libreria frwStampe del produttore (stampanti, non disponibile): i modelli di stampante fiscale
// nominati dal codice, sottoclassi della stampante simulata con i costruttori e i pochi membri propri che il codice
// chiama; la gerarchia è quella che richiedono i suoi cast. Le capacità di ogni modello sono risposte fisse.
using System;
using frwStampe.Enumerazioni;

namespace frwStampe
{
	public class StampanteEpson : StampanteFiscaleSimulata
	{
		public StampanteEpson(string nome, EnumLingua lingua) : base(nome, lingua, 46) { }
		public StampanteEpson(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua, 46) { }

		public override bool IsSupportaEthernet { get { return true; } }
		public override EnumGestionePagamenti GestionePagamenti { get { return EnumGestionePagamenti.NumeroEIndice; } }
		public override bool IsScontriniSospesiAbilitati { get { return true; } }
		public override bool IsGestisceModalitaRT { get { return true; } }
		public override bool IsDupliceCopiaFatturaAutomatica { get { return true; } }

		public void StampaStringa(string riga, FormatoStringaEpson formato) { Comando("StampaStringa", riga, formato); }
		public void InizioFatturaDiretta(string numero, decimal totale) { Apri("InizioFatturaDiretta", StatoScontrino.FatturaAperta, numero, totale); }
		public void StampaDatiClienteFatturaDiretta(string[] righe) { Comando("StampaDatiClienteFatturaDiretta", (object)righe); }

		public void AnnulloDocumentoCommerciale(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT, out bool errore)
		{
			AnnulloDocumentoCommerciale(numeroChiusura, numeroDocumento, data, matricolaRT);
			errore = false;
		}
	}

	public class StampanteAsemEpson : StampanteEpson
	{
		public StampanteAsemEpson(string nome, EnumLingua lingua) : base(nome, lingua) { }

		public void StampaDatiClienteFattura(string[] righe) { Comando("StampaDatiClienteFattura", (object)righe); }
	}

	public class StampanteCustom : StampanteFiscaleSimulata
	{
		public StampanteCustom(string nome, EnumLingua lingua) : base(nome, lingua, 42) { }
		public StampanteCustom(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua, 42) { }

		public override bool IsSupportaEthernet { get { return true; } }
		public override bool IsGestisceRigheVenditaZero { get { return true; } }
		public override bool IsGestisceModalitaRT { get { return true; } }

		public bool StampaQuantitaVendita { set { Comando("StampaQuantitaVendita", value); } }

		public void StampaStringa(string riga, FormatoStringaCustom formato) { Comando("StampaStringa", riga, formato); }
		public void InizioFatturaECR(string numero) { Apri("InizioFatturaECR", StatoScontrino.FatturaAperta, numero); }
		public void FineFatturaECR() { Chiudi("FineFatturaECR"); }

		public bool FineNotaDiCredito(int numero)
		{
			Chiudi("FineNotaDiCredito", numero);
			return true;
		}

		public void AnnulloDocumentoCommerciale(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT, ref bool errore)
		{
			AnnulloDocumentoCommerciale(numeroChiusura, numeroDocumento, data, matricolaRT);
		}
	}

	public class RegCassaSweda : StampanteFiscaleSimulata
	{
		public RegCassaSweda(string nome, EnumLingua lingua) : base(nome, lingua) { }
		public RegCassaSweda(string nome, EnumLingua lingua, string xmlProtocollo) : base(nome, lingua) { LeggiProtocollo(xmlProtocollo); }

		public override bool IsGestisceFattureSuFiscale { get { return false; } }
	}

	public class RegCassaMicrelec : StampanteFiscaleSimulata
	{
		public RegCassaMicrelec(string nome, EnumLingua lingua) : base(nome, lingua) { }
		public RegCassaMicrelec(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua) { }

		public override bool IsSupportaEthernet { get { return true; } }
		public override bool IsGestisceProgrammazione { get { return true; } }

		public int DelayAggiuntivoComandi { get; set; }

		public void StampaRigaArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, string descrizioneAggiuntiva, decimal aliquotaIva, string natura)
		{
			Comando("StampaRigaArticolo", descrizione, reparto, prezzo, quantita, totale, descrizioneAggiuntiva, aliquotaIva, natura);
		}

		public void ResoArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, string descrizioneAggiuntiva, decimal aliquotaIva)
		{
			Comando("ResoArticolo", descrizione, reparto, prezzo, quantita, totale, descrizioneAggiuntiva, aliquotaIva);
		}
	}

	public class StampanteAxon : RegCassaMicrelec
	{
		public enum TipoCarta { _57mm, Strod57mm, cContinua }

		public StampanteAxon(string nome, EnumLingua lingua) : base(nome, lingua) { }
		public StampanteAxon(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua) { }

		public override EnumGestionePagamenti GestionePagamenti { get { return EnumGestionePagamenti.MultiPayment; } }

		public void SetTipoCarta(TipoCarta tipo) { Comando("SetTipoCarta", tipo); }
		public void StampaDatiClienteFattura(string[] righe, string codiceFiscale, string partitaIva) { Comando("StampaDatiClienteFattura", righe, codiceFiscale, partitaIva); }
		public void StampaPagamento(decimal importo, int tipo, string descrizione, decimal totale) { Comando("StampaPagamento", importo, tipo, descrizione, totale); }

		public void Reso(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, string descrizioneAggiuntiva, decimal aliquotaIva, string natura)
		{
			Comando("Reso", descrizione, reparto, prezzo, quantita, totale, descrizioneAggiuntiva, aliquotaIva, natura);
		}
	}

	public class StampanteAxonSF20 : StampanteAxon
	{
		public StampanteAxonSF20(string nome, EnumLingua lingua) : base(nome, lingua) { }
		public StampanteAxonSF20(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua) { }

		public override bool IsGestisceRigheVenditaZero { get { return true; } }
		public override bool IsGestisceStorniPerReparto { get { return true; } }
		public override bool IsGestisceComandoInvioXmlChiusure { get { return true; } }
		public override bool IsGestisceModalitaRT { get { return true; } }

		public bool CancellaPeriodoInattivo { set { Comando("CancellaPeriodoInattivo", value); } }

		public void StampaDatiClienteFattura(string ragioneSociale, string nome, string cognome, string via, string comune, string cap, string provincia, string codiceFiscale, string partitaIva)
		{
			Comando("StampaDatiClienteFattura", ragioneSociale, nome, cognome, via, comune, cap, provincia, codiceFiscale, partitaIva);
		}

		public void AnnulloDocumentoCommerciale(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT, out bool errore)
		{
			AnnulloDocumentoCommerciale(numeroChiusura, numeroDocumento, data, matricolaRT);
			errore = false;
		}
	}

	public class StampanteAxonEdoplus : StampanteAxonSF20
	{
		public StampanteAxonEdoplus(string nome, EnumLingua lingua) : base(nome, lingua) { }
		public StampanteAxonEdoplus(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua) { }
	}

	public class RegElaOlivetti : StampanteFiscaleSimulata
	{
		public enum TipoCarta { _57mm, _80mm, c57mm = _57mm, c80mm = _80mm }

		public RegElaOlivetti(string nome, EnumLingua lingua) : base(nome, lingua) { }

		public override bool IsGestisceFattureSuFiscale { get { return false; } }

		public void SetTipoCarta(TipoCarta tipo) { Comando("SetTipoCarta", tipo); }
		public void ResoNC(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva) { Comando("ResoNC", descrizione, reparto, prezzo, quantita, totale, aliquotaIva); }
		public void StampaPagamentoReso(string descrizione) { Comando("StampaPagamentoReso", descrizione); }
	}

	public class RegCassaRCH : StampanteFiscaleSimulata
	{
		private int mNumeroColonneDescrizioneVendita = 30;

		public RegCassaRCH(string nome, EnumLingua lingua) : base(nome, lingua, 40) { }
		public RegCassaRCH(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua, 40) { }

		public override bool IsSupportaEthernet { get { return true; } }
		public override bool IsGestisceComandoInvioXmlChiusure { get { return true; } }
		public override bool IsGestisceModalitaRT { get { return true; } }
		public override int NumeroColonneDescrizioneVendita { get { return mNumeroColonneDescrizioneVendita; } }

		public bool InviaNotificaStampante { get; set; }
		public bool NonStampareNonFiscaleSuSNF { get; set; }

		public void SetNumeroColonneDescrizioneVendita(int numero)
		{
			if (numero > 0)
				mNumeroColonneDescrizioneVendita = numero;
		}

		public void ConfiguraClienteFattura(string numero, string ragioneSociale, string indirizzo, string citta, string partitaIva, string codiceFiscale)
		{
			Comando("ConfiguraClienteFattura", numero, ragioneSociale, indirizzo, citta, partitaIva, codiceFiscale);
		}

		public void InizioFattura(string numero, decimal totale, string numeroCliente) { Apri("InizioFattura", StatoScontrino.FatturaAperta, numero, totale, numeroCliente); }
		public void InizioFatturaRiepilogativa() { Apri("InizioFatturaRiepilogativa", StatoScontrino.FatturaAperta); }
		public void FineFatturaRiepilogativa() { Chiudi("FineFatturaRiepilogativa"); }
		public void InizioFatturaLibera(string numero, decimal totale) { Apri("InizioFatturaLibera", StatoScontrino.FatturaAperta, numero, totale); }
		public void InizioFatturaLiberaRiepilogativa(string numero, decimal totale) { Apri("InizioFatturaLiberaRiepilogativa", StatoScontrino.FatturaAperta, numero, totale); }
	}

	public class StampanteRCHPrintF : RegCassaRCH
	{
		public StampanteRCHPrintF(string nome, EnumLingua lingua) : base(nome, lingua) { }
		public StampanteRCHPrintF(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua) { }

		public void StampaStringa(string riga, FormatoStringaRCH formato) { Comando("StampaStringa", riga, formato); }
	}

	public class StampanteNixdotfRTOne : StampanteRCHPrintF
	{
		public StampanteNixdotfRTOne(string nome, EnumLingua lingua) : base(nome, lingua) { }
		public StampanteNixdotfRTOne(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia) : base(nome, lingua) { }
	}

	public class StampanteFiscaleXonXoff : StampanteFiscaleSimulata
	{
		public enum ModalitaStampaSerialeXonXoff { SemplicePassthrough, RigaPerRigaPassthrough }

		public StampanteFiscaleXonXoff(string nome, EnumLingua lingua, string nomeStampante) : base(nome, lingua) { }
		public StampanteFiscaleXonXoff(string nome, EnumLingua lingua, string nomeStampante, string xmlProtocollo) : base(nome, lingua) { LeggiProtocollo(xmlProtocollo); }

		public StampanteFiscaleXonXoff(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia, string xmlProtocollo, ModalitaStampaSerialeXonXoff modalita) : base(nome, lingua)
		{
			LeggiProtocollo(xmlProtocollo);
		}

		public override bool IsSupportaEthernet { get { return true; } }
		public override bool IsComunicazioneBidirezionale() { return false; }

		public int TimeoutSerialeRigaXRiga { get; set; }
		public bool IsSupportaNotaDiCredito { get { return true; } }
		public string ComandoInizioFattura { get; set; }
		public string ComandoStampaDatiClienteInizioFattura { get; set; }
		public string ComandoFineStampaFiscale { get; set; }

		public void InizioFattura(string numero, decimal totale, string[] righeCliente) { Apri("InizioFattura", StatoScontrino.FatturaAperta, numero, totale, righeCliente); }
		public void StampaDatiClienteFattura(string riga) { Comando("StampaDatiClienteFattura", riga); }
		public void InizioResoRT(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT) { Apri("InizioResoRT", StatoScontrino.InAttesa, numeroChiusura, numeroDocumento, data, matricolaRT); }

		public void StampaRigaResoRT(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, string descrizioneAggiuntiva)
		{
			Comando("StampaRigaResoRT", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura, descrizioneAggiuntiva);
		}

		public void StampaPagamentoResoRT(decimal importo, string descrizione) { Comando("StampaPagamentoResoRT", importo, descrizione); }
		public void FineResoRT() { Chiudi("FineResoRT"); }

		public void InizioAnnulloRT(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT, ref bool errore)
		{
			Apri("InizioAnnulloRT", StatoScontrino.InAttesa, numeroChiusura, numeroDocumento, data, matricolaRT);
		}

		public void StampaRigaAnnulloRT(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, string descrizioneAggiuntiva)
		{
			Comando("StampaRigaAnnulloRT", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura, descrizioneAggiuntiva);
		}

		public void StampaPagamentoAnnulloRT(decimal importo, string descrizione) { Comando("StampaPagamentoAnnulloRT", importo, descrizione); }
		public void FineAnnulloRT() { Chiudi("FineAnnulloRT"); }
	}

	public class StampanteFiscaleXonXoff3i : StampanteFiscaleXonXoff
	{
		public StampanteFiscaleXonXoff3i(string nome, EnumLingua lingua, GestoreStampantiPOS.TipoInterfaccia interfaccia, string xmlProtocollo, ModalitaStampaSerialeXonXoff modalita)
			: base(nome, lingua, interfaccia, xmlProtocollo, modalita) { }

		public void AttendiAppendice() { Comando("AttendiAppendice"); }
		public void InizioAppendice() { Comando("InizioAppendice"); }
		public void FineAppendice() { Comando("FineAppendice"); }
	}

	public class StampanteFiscaleGenerica : StampanteFiscaleSimulata
	{
		public enum ModalitaFileEsito { Nessuno, Successo, Errore }

		public StampanteFiscaleGenerica(string nome, EnumLingua lingua, string pathOutput, string pathProgramma, string xmlProtocollo, bool raggruppaStampe) : base(nome, lingua)
		{
			LeggiProtocollo(xmlProtocollo);
		}

		public override bool IsComunicazioneBidirezionale() { return false; }

		public ModalitaFileEsito FileEsito { get; set; }
		public int NumeroTentativi { get; set; }
		public int TempoAttesa { get; set; }
		public bool IsSovrascriviFileAlTimeout { get; set; }
		public string PathFileEsito { get; set; }
		public int TimeoutCheckFileEsito { get; set; }
		public bool IsContenutoTestualeFattura { get { return false; } }

		public void StampaRigaArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, decimal totaleNetto)
		{
			Comando("StampaRigaArticolo", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura, totaleNetto);
		}

		public string GetDatiClienteFattura(string ragioneSociale, string partitaIva, string codiceFiscale, string indirizzo, string cap, string citta, string provincia, string tessera)
		{
			return string.Join("\r\n", new string[] { ragioneSociale, partitaIva, codiceFiscale, indirizzo, cap + " " + citta + " " + provincia, tessera });
		}

		public string GetDatiClienteFatturaAnonima() { return string.Empty; }

		public void InizioFattura(string numero, decimal totale, string ragioneSociale, string partitaIva, string codiceFiscale, string indirizzo, string cap, string citta, string provincia, string tessera)
		{
			Apri("InizioFattura", StatoScontrino.FatturaAperta, numero, totale, ragioneSociale, partitaIva, codiceFiscale, indirizzo, cap, citta, provincia, tessera);
		}

		public void InizioFatturaAnonima(string numero, decimal totale) { Apri("InizioFatturaAnonima", StatoScontrino.FatturaAperta, numero, totale); }
		public void StampaComando(string comando) { Comando("StampaComando", comando); }
		public void InizioResoRT(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT) { Apri("InizioResoRT", StatoScontrino.InAttesa, numeroChiusura, numeroDocumento, data, matricolaRT); }

		public void StampaRigaResoRT(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, string descrizioneAggiuntiva)
		{
			Comando("StampaRigaResoRT", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura, descrizioneAggiuntiva);
		}

		public void StampaPagamentoResoRT(decimal importo, string descrizione) { Comando("StampaPagamentoResoRT", importo, descrizione); }
		public void FineResoRT() { Chiudi("FineResoRT"); }

		public void InizioAnnulloRT(int numeroChiusura, int numeroDocumento, DateTime data, string matricolaRT, out bool errore)
		{
			Apri("InizioAnnulloRT", StatoScontrino.InAttesa, numeroChiusura, numeroDocumento, data, matricolaRT);
			errore = false;
		}

		public void StampaRigaAnnulloRT(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, string descrizioneAggiuntiva)
		{
			Comando("StampaRigaAnnulloRT", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura, descrizioneAggiuntiva);
		}

		public void StampaPagamentoAnnulloRT(decimal importo, string descrizione) { Comando("StampaPagamentoAnnulloRT", importo, descrizione); }
		public void FineAnnulloRT() { Chiudi("FineAnnulloRT"); }
	}

	public class StampantePosNet : StampanteFiscaleSimulata
	{
		public StampantePosNet(string nome, EnumLingua lingua, string xmlProtocollo) : base(nome, lingua) { LeggiProtocollo(xmlProtocollo); }

		public bool VirgolaImporti { get; set; }

		public void StampaSubtotale(decimal totale) { Comando("StampaSubtotale", totale); }
		public void StampaStringaFattura(string riga) { Comando("StampaStringaFattura", riga); }
	}

	public class StampanteDaisy : StampanteFiscaleSimulata
	{
		public StampanteDaisy(string nome, EnumLingua lingua) : base(nome, lingua) { }

		public override bool IsGestisceStorniPerReparto { get { return true; } }
		public override bool IsGestisceFattureSuFiscale { get { return false; } }

		public void StampaRigaArticolo(string descrizione, int reparto, decimal prezzo, int quantita, decimal totale, decimal aliquotaIva, string natura, string descrizioneAggiuntiva, decimal sconto)
		{
			Comando("StampaRigaArticolo", descrizione, reparto, prezzo, quantita, totale, aliquotaIva, natura, descrizioneAggiuntiva, sconto);
		}
	}
}

namespace frwStampe.WIN.GestoreStampaFattura.FatturaComune { }
