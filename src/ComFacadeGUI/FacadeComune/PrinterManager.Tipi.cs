/*
 * Collects the shared types of the printing facade: a switch that turns a fiscal printer type into
 * the printer name used for MXRT, a struct of string constants that name printable data fields,
 * enums for courtesy-line fields and promotion kinds, static signaling events and a report cache,
 * plain classes that mirror the MXRT JSON message, and two exceptions that report fiscal print
 * outcomes. The constants and enum members are only names and numbers here. The static events and
 * caches are process-wide and shared by every caller of PrinterManager, so their use must follow
 * the wait-then-set pairing described on them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml;
using C1.C1Report;
using frwStampe;
using frwStampe.Enumerazioni;
using GenuineChannels.Logging;
using frwsys2;


namespace ComFacadeGUI.FacadeComune
{
	public partial class PrinterManager
	{
		/// <summary>
		/// Maps each supported fiscal printer type to its MXRT printer name through a plain switch.
		/// The names are literals, not enum ToString results, so AxonEdoplus yields "Axon57mm" and
		/// NixdotfRTOne yields "NixdorfRTOne". A new printer type needs its own case here, or the
		/// default branch throws.
		/// </summary>
		public static string GetStampanteMxRT(ImpostazioniStampante.TipoStampanteFiscale tipoStampante)
		{
			// Every branch that does not throw overwrites this, so the initial value is never
			// returned.
			string stampante = string.Empty;
			switch (tipoStampante)
			{
				case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
					stampante = "EpsonFP90";
					break;
				case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
					stampante = "Custom";
					break;
				case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:
					stampante = "Ditron";
					break;
				case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAsemEpson:
					stampante = "AsemEpson";
					break;
				case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
					stampante = "AxonSF20";
					break;
				case ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus:
					stampante = "Axon57mm";
					break;
				case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
					stampante = "RCHPrintF";
					break;
				case ImpostazioniStampante.TipoStampanteFiscale.NixdotfRTOne:
					stampante = "NixdorfRTOne";
					break;
				// Any other enum value raises a plain Exception, not ErroreStampaFiscale, so
				// handlers that catch only ErroreStampaFiscale let it pass.
				default:
					throw new Exception("MXRT: Tipo stampante fiscale non supportato");
			}
			return stampante;
		}
		/// <summary>
		/// Has only const strings and no instance members. As consts, the values are embedded in
		/// referencing code when that code is built, so a changed value reaches other assemblies
		/// only after they are rebuilt. Values come in two shapes: dotted paths such as
		/// "Cliente.Anagrafica.Nome", and labels with spaces such as "Azienda Nome". A new constant
		/// should follow the shape its group already uses.
		/// </summary>
		public struct Costanti
		{
			/// <summary>
			/// Same value as DescrizioneStorno, so both constants name one and the same field key.
			/// </summary>
			public const string Descrizione = "Descrizione";
			/// <summary>
			/// The value is "Nome", not the member name, so go by the string when matching data.
			/// </summary>
			public const string CodiceArticolo = "Nome";
			public const string Matricola = "Matricola";
			public const string DescrizionePrimaria = "DescrizionePrimaria";
			public const string DescrizioneSecondaria = "DescrizioneSecondaria";
			public const string PrezzoUnitario = "PrezzoUnitario";
			public const string PrezzoUnitarioNoUM = "PrezzoUnitarioNoUM";
			/// <summary>
			/// Shares the value "Sconto" with TotaleSconto, so a lookup through either constant
			/// reaches the same entry.
			/// </summary>
			public const string Sconto = "Sconto";
			public const string TipoVoceConto = "TipoVoce";
			public const string DescrizioneSconto = "DescrizioneSconto";
			public const string FormatoSconto = "FormatoSconto";
			public const string Quantita = "Quantita";
			public const string QuantitaUM = "QuantitaUM";
			public const string UDMPrimariaNome = "UDMPrimaria.Nome";
			public const string TotaleDiRiga = "TotaleDiRiga";
			public const string Percentuale = "Percentuale";
			public const string RepartoStampaFiscale = "RepartoStampaFiscale";
			public const string PercentualeAliquota = "AliquotaIva.Percentuale";
			public const string AliquotaNome = "AliquotaIva.Nome";
			public const string AliquotaNatura = "AliquotaIva.Natura";
			/// <summary>
			/// Shares the value "Servizio" with TotaleServizio.
			/// </summary>
			public const string Servizio = "Servizio";
			/// <summary>
			/// Shares the value "Ricevuto" with TotaleRicevuto.
			/// </summary>
			public const string Ricevuto = "Ricevuto";
			public const string RepartoFiscaleStorno = "RepartoFiscale";
			public const string ImportoStorno = "Importo";
			public const string DescrizioneStorno = "Descrizione";

			public const string NumeroProgressivo = "NumeroProgressivo";
			public const string IsRiepilogativo = "IsRiepilogativo";
			public const string TipoConto = "TipoConto";
			public const string IsAbbuonoTotale = "IsAbbuonoTotale";
			public const string IsAbbuonoNettoIVA = "IsAbbuonoNettoIVA";
			public const string NumeroChiusura = "NumeroChiusura";
			public const string NumeroDC = "NumeroDC";
			public const string DataDC = "DataDC";
			public const string SerialeRT = "SerialeRT";
			/// <summary>
			/// Distinct from CodiceLotteria further down; the two values differ by the ResoRT
			/// suffix.
			/// </summary>
			public const string CodiceLotteriaResoRT = "CodiceLotteriaResoRT";
			public const string Serie = "Serie";
			public const string TipoDocumentoConto = "TipoDocumentoConto";
			public const string DataGestione = "DataGestione";
			/// <summary>
			/// PromozioneNome has no index, unlike the three numbered promotion sets that follow.
			/// Each set from 1 to 3 has Nome, Tipo, Valore and Descrizione paths.
			/// </summary>
			public const string PromozioneNome = "Promozione.Nome";
			public const string Promozione1Nome = "Promozione1.Nome";
			public const string Promozione1Tipo = "Promozione1.Tipo";
			public const string Promozione1Valore = "Promozione1.Valore";
			public const string Promozione1Descrizione = "Promozione1.Descrizione";
			public const string Promozione2Nome = "Promozione2.Nome";
			public const string Promozione2Tipo = "Promozione2.Tipo";
			public const string Promozione2Valore = "Promozione2.Valore";
			public const string Promozione2Descrizione = "Promozione2.Descrizione";
			public const string Promozione3Nome = "Promozione3.Nome";
			public const string Promozione3Tipo = "Promozione3.Tipo";
			public const string Promozione3Valore = "Promozione3.Valore";
			public const string Promozione3Descrizione = "Promozione3.Descrizione";
			/// <summary>
			/// The points-moved constants use "MovimentazionePromozioneN" values instead of the
			/// dotted "PromozioneN." form used by the other per-promotion fields.
			/// </summary>
			public const string PuntiMovimentati1 = "MovimentazionePromozione1";
			public const string PuntiMovimentati2 = "MovimentazionePromozione2";
			public const string PuntiMovimentati3 = "MovimentazionePromozione3";
			public const string SaldoPuntiIniziale1 = "Promozione1.SaldoPuntiIniziale";
			public const string SaldoPuntiIniziale2 = "Promozione2.SaldoPuntiIniziale";
			public const string SaldoPuntiIniziale3 = "Promozione3.SaldoPuntiIniziale";
			public const string PuntiDaAccumulare1 = "Promozione1.PuntiDaAccumulare";
			public const string PuntiDaAccumulare2 = "Promozione2.PuntiDaAccumulare";
			public const string PuntiDaAccumulare3 = "Promozione3.PuntiDaAccumulare";
			public const string PuntiUtilizzatiSpesa1 = "Promozione1.PuntiUtilizzatiSpesa";
			public const string PuntiUtilizzatiSpesa2 = "Promozione2.PuntiUtilizzatiSpesa";
			public const string PuntiUtilizzatiSpesa3 = "Promozione3.PuntiUtilizzatiSpesa";
			public const string IsReso = "IsReso";
			public const string UsaModelloDocumento = "UsaModelloDocumento";
			public const string ProgressivoComanda = "ProgressivoComanda";
			/// <summary>
			/// There are five payment slots, each with TipoPagamento, Importo and IsCaparra paths,
			/// and no constant exists for a sixth.
			/// </summary>
			public const string TipoPagamento1 = "Pagamento1.TipoPagamento";
			public const string TipoPagamento2 = "Pagamento2.TipoPagamento";
			public const string TipoPagamento3 = "Pagamento3.TipoPagamento";
			public const string TipoPagamento4 = "Pagamento4.TipoPagamento";
			public const string TipoPagamento5 = "Pagamento5.TipoPagamento";
			public const string ImportoPagamento1 = "Pagamento1.Importo";
			public const string ImportoPagamento2 = "Pagamento2.Importo";
			public const string ImportoPagamento3 = "Pagamento3.Importo";
			public const string ImportoPagamento4 = "Pagamento4.Importo";
			public const string ImportoPagamento5 = "Pagamento5.Importo";
			public const string IsCaparraPagamento1 = "Pagamento1.IsCaparra";
			public const string IsCaparraPagamento2 = "Pagamento2.IsCaparra";
			public const string IsCaparraPagamento3 = "Pagamento3.IsCaparra";
			public const string IsCaparraPagamento4 = "Pagamento4.IsCaparra";
			public const string IsCaparraPagamento5 = "Pagamento5.IsCaparra";
			public const string Mancia = "Mancia";
			public const string RiepilogoRisorse = "RiepilogoRisorse";
			public const string Componenti = "Componenti";
			public const string RiepilogoContoSospeso = "RiepilogoContoSospeso";
			public const string PAEsigibilitaIva = "PAEsigibilitaIva";
			public const string TicketPos = "TicketPos";
			/// <summary>
			/// The value repeats "Spesa" ("TipoSpesaSpesaSanitaria"), so any match must use this
			/// exact string.
			/// </summary>
			public const string TipoSpesaSanitaria = "TipoSpesaSpesaSanitaria";
			public const string CausaleSconto = "CausaleSconto";
			public const string CategoriaArticoloNome = "CategoriaArticolo.Nome";
			public const string CategoriaArticoloDescrizione = "CategoriaArticolo.Descrizione";
			public const string CategoriaArticoloOrdine = "CategoriaArticolo.Ordine";
			public const string CategoriaArticoloRadiceNome = "CategoriaArticoloRadice.Nome";
			public const string CategoriaArticoloRadiceDescrizione = "CategoriaArticoloRadice.Descrizione";
			public const string CategoriaArticoloRadiceOrdine = "CategoriaArticoloRadice.Ordine";
			/// <summary>
			/// The value points at the Codice path although the member name ends in Nome.
			/// </summary>
			public const string CategoriaStatisticaArticoloNome = "CategoriaStatisticaArticolo.Codice";
			public const string CategoriaStatisticaArticoloDescrizione = "CategoriaStatisticaArticolo.Descrizione";
			public const string ComandaTipoAsporto = "Comanda.TipoAsporto";
			public const string ComandaIntestazine1 = "Comanda.Intestazione1";
			public const string ComandaIntestazine2 = "Comanda.Intestazione2";
			public const string ComandaIntestazine3 = "Comanda.Intestazione3";
			public const string ComandaPager = "Comanda.Pager";
			public const string ComandaPonyExpress = "Comanda.PonyExpress";
			public const string ComandaNote = "Comanda.Note";
			/// <summary>
			/// Three deposit sets follow. In each, ImportoUtilizzato reads the Utilizzo path,
			/// ImportoResiduo reads the Importo path and Data reads DataGestione.
			/// </summary>
			public const string Caparra1ImportoUtilizzato = "Caparra1.Utilizzo";
			public const string Caparra1ImportoResiduo = "Caparra1.Importo";
			public const string Caparra1Data = "Caparra1.DataGestione";
			public const string Caparra1Numero = "Caparra1.Numero";
			public const string Caparra1Serie = "Caparra1.Serie";
			public const string Caparra1Scadenza = "Caparra1.Scadenza";
			public const string Caparra2ImportoUtilizzato = "Caparra2.Utilizzo";
			public const string Caparra2ImportoResiduo = "Caparra2.Importo";
			public const string Caparra2Data = "Caparra2.DataGestione";
			public const string Caparra2Numero = "Caparra2.Numero";
			public const string Caparra2Serie = "Caparra2.Serie";
			public const string Caparra2Scadenza = "Caparra2.Scadenza";
			public const string Caparra3ImportoUtilizzato = "Caparra3.Utilizzo";
			public const string Caparra3ImportoResiduo = "Caparra3.Importo";
			public const string Caparra3Data = "Caparra3.DataGestione";
			public const string Caparra3Numero = "Caparra3.Numero";
			public const string Caparra3Serie = "Caparra3.Serie";
			public const string Caparra3Scadenza = "Caparra3.Scadenza";
			// Ritorna la somma dei tre campi sopra
			public const string CaparraTotImportoUtilizzato = "CaparraTot.Utilizzo";
			// Ritorna la somma dei tre campi sopra
			public const string CaparraTotImportoResiduo = "CaparraTot.Importo";
			public const string TotalePezzi = "TotalePezzi";
			public const string TotalePromozione = "TotalePromozione";
			public const string TotaleNoPromozione = "TotaleNoPromozione";
			public const string RestoCaparra = "RestoCaparra";
			public const string Commessi = "Commessi";
			public const string RiepilogoBuoniPasto = "RiepilogoBuoniPasto";
			public const string ListaVarianti = "ListaVarianti";
			public const string DataValidita = "DataValidita";
			public const string NumeroCamera = "Camera.Numero";
			public const string ListinoAttivo = "ListinoAttivo.Nome";
			public const string Nota = "Nota";
			public const string ScontrinoParlante = "IdScontrinoParlante";
			public const string CodiceLotteria = "CodiceLotteria";

			/// <summary>
			/// Restaurant fields are dotted paths through Tavolo and Personale, while the retail
			/// equivalents below are spaced labels such as "Reparto Nome".
			/// </summary>
			public const string RistoNomeSala = "Tavolo.Sala.Nome";
			public const string RistoNumeroTavolo = "Tavolo.Numero";
			public const string RistoOperatore = "Personale.Anagrafica.RagioneSociale";
			public const string RistoCameriere = "Tavolo.Cameriere.Anagrafica.RagioneSociale";

			public const string RetailNomeReparto = "Reparto Nome";
			public const string RetailPuntoCassa = "Punto cassa";
			public const string BeautyNomeArea = "Area.Nome";

			public const string CameraPrenotazioneHotel = "Camera.IdPrenotazioneHotel";
			public const string CameraClienteCodice = "Camera.ClienteCodice";

			public const string Coperto = "Coperto";
			public const string NumeroCoperti = "NumeroCoperti";
			public const string Custom1 = "Custom1";
			public const string Custom2 = "Custom2";

			/// <summary>
			/// A spaced label, unlike RistoOperatore, which reaches the operator's company name
			/// through a dotted path.
			/// </summary>
			public const string OperatoreRagioneSociale = "Operatore Ragione sociale";

			//Sottoconto
			public const string SottocontoNome = "Sottoconto.Anagrafica.Nome";
			/// <summary>
			/// The sub-account paths mirror the Cliente group below, under Sottoconto instead of
			/// Cliente. Cliente adds CodiceOperatore, Cognome, Telefono, IsClienteAnonimo and
			/// CodiceCustom.
			/// </summary>
			public const string SottocontoRagioneSociale = "Sottoconto.Anagrafica.RagioneSociale";
			public const string SottocontoPartitaIva = "Sottoconto.Anagrafica.PartitaIva";
			public const string SottocontoCodiceFiscale = "Sottoconto.Anagrafica.CodiceFiscale";
			public const string SottocontoIndirizzo = "Sottoconto.Anagrafica.Indirizzo";
			public const string SottocontoCitta = "Sottoconto.Anagrafica.Citta";
			public const string SottocontoCap = "Sottoconto.Anagrafica.Cap";
			public const string SottocontoNazione = "Sottoconto.Anagrafica.Nazione";
			public const string SottocontoProvincia = "Sottoconto.Anagrafica.Provincia";
			public const string SottocontoCodiceTessera = "Sottoconto.Anagrafica.CodiceTessera";
			public const string SottocontoCodiceTesseraABarre = "Sottoconto.Anagrafica.CodiceTesseraABarre";
			public const string SottocontoInizioValidita = "Sottoconto.Anagrafica.InizioValidita";
			public const string SottocontoSempreAttivo = "Sottoconto.Anagrafica.IsSempreAttivo";
			public const string SottocontoFineValidita = "Sottoconto.Anagrafica.FineValidita";
			public const string SottocontoCategoriaNome = "Sottoconto.Categoria.Nome";
			public const string SottocontoAliquotaIvaNome = "Sottoconto.AliquotaIVA.Nome";
			public const string SottocontoAliquotaIvaPercentuale = "Sottoconto.AliquotaIVA.Percentuale";
			public const string SottocontoNote = "Sottoconto.Anagrafica.Note";
			//Azienda
			public const string RistoAziendaNome = "Ristorante.Nome";
			/// <summary>
			/// Restaurant company data is reached through Ristorante.Anagrafica, and bank data one
			/// level deeper through Banca. The retail block after it names the same seventeen items
			/// with spaced labels.
			/// </summary>
			public const string RistoAziendaRagioneSociale = "Ristorante.Anagrafica.RagioneSociale";
			public const string RistoAziendaIndirizzo = "Ristorante.Anagrafica.Indirizzo";
			public const string RistoAziendaCap = "Ristorante.Anagrafica.Cap";
			public const string RistoAziendaCitta = "Ristorante.Anagrafica.Citta";
			public const string RistoAziendaProvincia = "Ristorante.Anagrafica.Provincia";
			public const string RistoAziendaPartitaIva = "Ristorante.Anagrafica.PartitaIva";
			public const string RistoAziendaBancaIban = "Ristorante.Anagrafica.Iban";
			public const string RistoAziendaBancaNumeroCC = "Ristorante.Anagrafica.NumeroCC";
			public const string RistoAziendaBancaBban = "Ristorante.Anagrafica.Bban";
			public const string RistoAziendaBancaAbi = "Ristorante.Anagrafica.Banca.Abi";
			public const string RistoAziendaBancaCab = "Ristorante.Anagrafica.Banca.Cab";
			public const string RistoAziendaBancaBic = "Ristorante.Anagrafica.Banca.Bic";
			public const string RistoAziendaBancaRagioneSociale = "Ristorante.Anagrafica.Banca.Anagrafica.RagioneSociale";
			public const string RistoAziendaBancaCitta = "Ristorante.Anagrafica.Banca.Anagrafica.Citta";
			public const string RistoAziendaBancaIndirizzo = "Ristorante.Anagrafica.Banca.Anagrafica.Indirizzo";
			public const string RistoAziendaBancaProvincia = "Ristorante.Anagrafica.Banca.Anagrafica.Provincia";

			/// <summary>
			/// Label casing is not uniform; for example "Azienda Banca citta" stands beside
			/// "Azienda Citta". Copy the exact string when matching.
			/// </summary>
			public const string RetailAziendaNome = "Azienda Nome";
			public const string RetailAziendaRagioneSociale = "Azienda Ragione sociale";
			public const string RetailAziendaIndirizzo = "Azienda Indirizzo";
			public const string RetailAziendaCap = "Azienda Cap";
			public const string RetailAziendaCitta = "Azienda Citta";
			public const string RetailAziendaProvincia = "Azienda Provincia";
			public const string RetailAziendaPartitaIva = "Azienda Partita Iva";
			public const string RetailAziendaBancaIban = "Azienda Banca Iban";
			public const string RetailAziendaBancaNumeroCC = "Azienda Numero CC";
			public const string RetailAziendaBancaBban = "Azienda Banca Bban";
			public const string RetailAziendaBancaAbi = "Azienda Banca Abi";
			public const string RetailAziendaBancaCab = "Azienda Banca Cab";
			public const string RetailAziendaBancaBic = "Azienda Banca Bic";
			public const string RetailAziendaBancaRagioneSociale = "Azienda Banca Ragione sociale";
			public const string RetailAziendaBancaCitta = "Azienda Banca citta";
			public const string RetailAziendaBancaIndirizzo = "Azienda Banca indirizzo";
			public const string RetailAziendaBancaProvincia = "Azienda Banca provincia";
			//Cliente
			public const string ClienteCodice = "Cliente.Anagrafica.CodiceOperatore";
			public const string ClienteRagioneSociale = "Cliente.Anagrafica.RagioneSociale";
			public const string ClienteNome = "Cliente.Anagrafica.Nome";
			public const string ClienteCognome = "Cliente.Anagrafica.Cognome";
			public const string ClienteIndirizzo = "Cliente.Anagrafica.Indirizzo";
			public const string ClienteCap = "Cliente.Anagrafica.Cap";
			public const string ClienteCitta = "Cliente.Anagrafica.Citta";
			public const string ClienteNazione = "Cliente.Anagrafica.Nazione";
			public const string ClienteProvincia = "Cliente.Anagrafica.Provincia";
			public const string ClientePartitaIva = "Cliente.Anagrafica.PartitaIva";
			public const string ClienteCodiceFiscale = "Cliente.Anagrafica.CodiceFiscale";
			public const string ClienteCodiceTessera = "Cliente.Anagrafica.CodiceTessera";
			public const string ClienteCodiceTesseraABarre = "Cliente.Anagrafica.CodiceTesseraABarre";
			public const string ClienteSempreAttivo = "Cliente.Anagrafica.IsSempreAttivo";
			public const string ClienteInizioValidita = "Cliente.Anagrafica.InizioValidita";
			public const string ClienteFineValidita = "Cliente.Anagrafica.FineValidita";
			public const string ClienteCategoriaNome = "Cliente.Categoria.Nome";
			public const string ClienteAliquotaIvaNome = "Cliente.AliquotaIVA.Nome";
			public const string ClienteAliquotaIvaPercentuale = "Cliente.AliquotaIVA.Percentuale";
			public const string ClienteNote = "Cliente.Anagrafica.Note";
			public const string ClienteAnonimo = "Cliente.IsClienteAnonimo";
			public const string ClienteTelefono = "Cliente.Anagrafica.Telefono";
			public const string ClienteCodiceCustom = "Cliente.CodiceCustom";
			// ExtendedOp 
			public const string TotaleBuonoPasto = "ImportoBuoniPasto";
			public const string TotaleContanti = "ImportoContanti";
			public const string TotaleAssegni = "ImportoAssegno";
			public const string TotaleCartaCredito = "ImportoCartaCredito";
			public const string TotaleBancomat = "ImportoBancomat";
			/// <summary>
			/// TotaleSospesoNoBuoniPasto ("ImportoSospeso") and TotaleSospeso ("Sospeso") are
			/// separate keys, and the meal-voucher total uses "ImportoBuoniPasto".
			/// </summary>
			public const string TotaleSospesoNoBuoniPasto = "ImportoSospeso";
			public const string TotaleRicevuto = "Ricevuto";
			public const string TotaleResto = "Resto";
			public const string TotaleSconto = "Sconto";
			public const string TotaleSospeso = "Sospeso";
			public const string TotaleServizio = "Servizio";
			public const string TotaleServizioPercentuale = "ServizioPercentuale";
			public const string TotaleDaPagare = "TotaleDaPagare";
			public const string TotaleElementiModNonFiscale = "TotaleElementiModNonFiscale";
			public const string TotaleDocumento = "TotaleDocumento";
			public const string TotaleImponibile = "TotaleImponibile";
			public const string TotaleIncassato = "TotaleIncassato";
			public const string TotaleIva = "TotaleIva";
			public const string TotalePagato = "TotalePagato";
			public const string TotaleStorno = "TotaleStorno";
			public const string AbbuonoFinale = "AbbuonoFinale";
			public const string ScontoRighe = "ScontoRighe";
            // Variabli per calcolo scorporo iva alla stampa
			public const string ScorporoIvaPercentuale = "IvaPercentuale";
			public const string ScorporoIvaEuro = "IvaEuro";
			public const string ScorporoIvaImponibile = "Imponibile";
			public const string ScorporoIvaNatura = "Natura";
		}
		/// <summary>
		/// Members carry no explicit values, so they are numbered from 0 in declaration order:
		/// NumeroProgressivo is 0, NumeroProgressivoBarcode is 1 and Serie is 3. Inserting or
		/// reordering members shifts every later value, which matters wherever these are stored or
		/// exchanged as integers; appending at the end keeps the existing numbers. Names do not
		/// always match Costanti, for example NumeroTavolo against RistoNumeroTavolo. Some members,
		/// such as Separatore, DataOra and IdConto, have no constant of the same name.
		/// </summary>
		public enum TipoCampoRigaCortesia
		{
			NumeroProgressivo,
			NumeroProgressivoBarcode,
			NumeroProgressivoSerieBarcode, //lettore/stampa barcode bicolore
			Serie,
			IDScontrinoParlante,
			NomePromozione1,
			ValorePromozione1,
			DescrizionePromozione1,
			NomePromozione2,
			ValorePromozione2,
			DescrizionePromozione2,
			NomePromozione3,
			ValorePromozione3,
			DescrizionePromozione3,
			PuntiMovimentati1,
			PuntiMovimentati2,
			PuntiMovimentati3,
			PuntiDaAccumulare1,
			PuntiDaAccumulare2,
			PuntiDaAccumulare3,
			PuntiUtilizzatiSpesa1,
			PuntiUtilizzatiSpesa2,
			PuntiUtilizzatiSpesa3,
			NumeroTavolo,
			NumeroCamera,
			NomeSala,
			NomeReparto,
			NomeArea,
			NomeCassa,
			NomeCameriere,
			NomeOperatore,
			NomeListino,
			Nota,
			ClienteRagioneSociale,
			ClienteIndirizzo,
			ClienteCitta,
			ClienteProvincia,
			ClienteCap,
			ClienteNazione,
			ClientePartitaIva,
			ClienteCodiceFiscale,
			ClienteCodiceTessera,
			ClienteCodiceTesseraABarre,
			ClienteInizioValidita,
			ClienteSempreAttivo,
			ClienteFineValidita,
			ClienteCategoriaNome,
			ClienteAliquotaIvaNome,
			ClienteAliquotaIvaPercentuale,
			ClienteNote,
			ClienteTelefono,
			ClienteCodiceCustom,
			CameraPrenotazioneHotel,
			CameraClienteCodice,
			Coperto,
			NumeroCoperti,
			SottocontoRagioneSociale,
			SottocontoPartitaIva,
			SottocontoCodiceFiscale,
			SottocontoIndirizzo,
			SottocontoCitta,
			SottocontoProvincia,
			SottocontoCap,
			SottocontoNazione,
			SottocontoCodiceTessera,
			SottocontoCodiceTesseraABarre,
			SottocontoInizioValidita,
			SottocontoSempreAttivo,
			SottocontoFineValidita,
			SottocontoCategoriaNome,
			SottocontoAliquotaIvaNome,
			SottocontoAliquotaIvaPercentuale,
			SottocontoNote,
			Separatore,
			SeparatoreCollegato,
			ProgressivoComanda,
			TipoPagamento1,
			TipoPagamento2,
			TipoPagamento3,
			TipoPagamento4,
			TipoPagamento5,
			ImportoPagamento1,
			ImportoPagamento2,
			ImportoPagamento3,
			ImportoPagamento4,
			ImportoPagamento5,
			DettaglioVociConto,
			ArticoliIvaEsente,
			AbbuonoFinale,
			ScontoRighe,
			DataOra,
			Data,
			Ora,
			RiepilogoRisorse,
			PAEsigibilitaIva,
			ComandaTipoAsporto, //Tipo asporto della comanda per la stampa.			
			ComandaIntestazione1,
			ComandaIntestazione2,
			ComandaIntestazione3,
			ComandaPager,
			ComandaPonyExpress,
			ComandaNote,
			Mancia,
			Custom1,//per applicazioni specifiche
			Custom2,//per applicazioni specifiche
			SaldoPuntiIniziale1,
			SaldoPuntiIniziale2,
			SaldoPuntiIniziale3,
			Caparra1ImportoUtilizzato,
			Caparra1ImportoResiduo,
			Caparra1Data,
			Caparra1Numero,
			Caparra1Serie,
			Caparra1Scadenza,
			Caparra2ImportoUtilizzato,
			Caparra2ImportoResiduo,
			Caparra2Data,
			Caparra2Numero,
			Caparra2Serie,
			Caparra2Scadenza,
			Caparra3ImportoUtilizzato,
			Caparra3ImportoResiduo,
			Caparra3Data,
			Caparra3Numero,
			Caparra3Serie,
			Caparra3Scadenza,
			CaparraTotImportoUtilizzato, // Ritorna la somma dei tre campi sopra
			CaparraTotImportoResiduo, // Ritorna la somma dei tre campi sopra
			TotalePezzi,
			TotalePromozione,
			TotaleNoPromozione,
			RestoCaparra,
			Commessi,
			/// <summary>
			/// With 135 members in all, IdConto is 133 and RiepilogoBuoniPasto is 134.
			/// </summary>
			IdConto,
			RiepilogoBuoniPasto
		}
		/// <summary>
		/// Describes a print step that takes one ValoreStampa and returns its EsitoStampa. A method
		/// must have exactly this signature to be wrapped by it.
		/// </summary>
		private delegate EsitoStampa DelStampaAsync(ValoreStampa valore);

		#region funzioni di gestione
		/// <summary>
		/// Values start at 1, so default(TipoPromozione), which is 0, equals none of the named
		/// members.
		/// </summary>
		public enum TipoPromozione
		{
			Debito = 1,
			Prepagata = 2,
			PrepagataPunti = 3,
			AccumuloPunti = 4,
			ScontoCliente = 5,
			OffertaMxNSemplice = 6,
			OffertaMxNArticoliMisti = 7,
			ScontoArticolo = 8
		}

		#endregion

		#region gestione delle stampe
		/// <summary>
		/// Holds one AutoResetEvent per string key. Dictionary does not synchronize itself, so
		/// callers must serialize any adds or lookups made from several threads at once.
		/// </summary>
		private static Dictionary<string, AutoResetEvent> dizSemFiscale = new Dictionary<string, AutoResetEvent>();
		/// <summary>
		/// Created signaled, so the first WaitOne passes at once and resets the event, and later
		/// waiters block until Set is called. Used this way, it admits one holder at a time. Each
		/// successful wait must be paired with a Set, including when printing throws, or every
		/// later waiter blocks.
		/// </summary>
		private static AutoResetEvent semFiscale = new AutoResetEvent(true);
		/// <summary>
		/// Graphic and display output have their own events, so a wait on one does not hold up the
		/// others or the fiscal path.
		/// </summary>
		private static AutoResetEvent semGrafiche = new AutoResetEvent(true);
		private static AutoResetEvent semDisplay = new AutoResetEvent(true);
		/// <summary>
		/// Groups an XmlDocument, a C1Report, named subreports and an int HashStampa, so that all
		/// four can be stored as one cache entry.
		/// </summary>
		private class PrinterObject
		{
			public int HashStampa { get; set; }
			public XmlDocument Doc { get; set; }
			public C1Report Report { get; set; }
			/// <summary>
			/// Initialized per instance, so a new PrinterObject starts with an empty, non-null
			/// subreport map.
			/// </summary>
			public Dictionary<string, C1Report> Sottoreport = new Dictionary<string, C1Report>();
		}
		/// <summary>
		/// Static, so entries live for the whole process and are shared by all callers. The same
		/// synchronization rule as for dizSemFiscale applies.
		/// </summary>
		private static Dictionary<string, PrinterObject> c1ReportCache = new Dictionary<string, PrinterObject>();
		/// <summary>
		/// Root of the MXRT JSON message: a message string plus a data payload. These classes use
		/// public fields. A serializer such as JavaScriptSerializer, whose namespace is imported,
		/// takes JSON member names from field names, so renaming a field changes the expected JSON.
		/// </summary>
		public class JsonMXRT
		{
			public string message;
			public JsonMXRTData data;
		}
		/// <summary>
		/// Holds the register configuration and a document. Either field stays null when it is not
		/// set.
		/// </summary>
		public class JsonMXRTData
		{
			public JsonMXRTDefRegTel DefRegTel;
			public JsonMXRTDocumento Documento;
		}
		/// <summary>
		/// Describes the register's connection and its mapping tables. Porta is a string, not a
		/// number, so it is kept exactly as text.
		/// </summary>
		public class JsonMXRTDefRegTel
		{
			public string Nome;
			public string TipoUtente;
			public string Tipo;
			public string Indirizzo;
			public string Porta;
			public string Protocollo;
			public List<JsonMXRTConfigReparto> Reparti;
			public List<JsonMXRTConfigPagamento> Pagamenti;
		}
		/// <summary>
		/// One mapping row that pairs an Aliquota, with its Natura and Esenzione strings, with a
		/// Reparto string.
		/// </summary>
		public class JsonMXRTConfigReparto
		{
			public string Aliquota;
			public string Natura;
			public string Reparto;
			public string Esenzione;
		}
		/// <summary>
		/// Pairs a PagamentoGestionale string with a PagamentoRT string.
		/// </summary>
		public class JsonMXRTConfigPagamento
		{
			public string PagamentoGestionale;
			public string PagamentoRT;
		}
		/// <summary>
		/// Document payload. Data and Ora are strings, so their format is whatever the producer
		/// writes. Operatore is an int, so it is 0 when not set.
		/// </summary>
		public class JsonMXRTDocumento
		{
			public string TipoStampa;
			public string Versione;
			public string Data;
			public string Ora;
			public int Operatore;
			public string TipoDocumento;
			public JsonMXRTTotali Totali;
			public List<string> Note;
			public List<JsonMXRTRigheDocumento> RigheDocumento;
			public JsonMXRTDocumentoRiferimento DocumentoRiferimento;
			public string DocumentoPxp;
		}
		/// <summary>
		/// Identifies a referenced document by register serial, date, closure number and document
		/// number. Both ints are 0 when not set.
		/// </summary>
		public class JsonMXRTDocumentoRiferimento {
			public string MatricolaRT;
			public string Data;
			public int Chiusura;
			public int Numero;
		}
		/// <summary>
		/// Document totals: Importo as text, the payment list, a row count and an optional overall
		/// discount.
		/// </summary>
		public class JsonMXRTTotali
		{
			public string Importo;
			public List<JsonMXRTPagamento> Pagamenti;
			public int Righe;
			public JsonMXRTSconto Sconto;
		}
		/// <summary>
		/// Codice is an int while Importo is text, so amounts keep their exact written form.
		/// </summary>
		public class JsonMXRTPagamento
		{
			public int Codice;
			public string Descrizione;
			public string Importo;
		}
		public class JsonMXRTSconto
		{
			public string Descrizione;
			public string Importo;
		}
		/// <summary>
		/// One document row. Every field, including Quantita and Importo, is a string, so these
		/// classes perform no numeric conversion.
		/// </summary>
		public class JsonMXRTRigheDocumento
		{
			public string AliquotaIva;
			public string Natura;
			public string Esenzione;
			public string Tipo;
			public string Descrizione;
			public string Note;
			public string Quantita;
			public string Importo;
			public string ImportoUnitario;
		}
		#endregion
	}

	/// <summary>
	/// Carries two outcome flags with the message: whether communication with the printer took
	/// place, and a nullable flag for whether printing took place.
	/// </summary>
	[Serializable]
	public class ErroreStampaFiscale : Exception
	{
		bool mIsAvvenutaComunicazione;
		/// <summary>
		/// Stays null when the first constructor is used, so null means no print outcome was
		/// supplied.
		/// </summary>
		bool? mIsAvvenutaStampa;

		public ErroreStampaFiscale(string messaggio, bool isAvvenutaComunicazione) : base(messaggio)
		{
			mIsAvvenutaComunicazione = isAvvenutaComunicazione;
		}

		/// <summary>
		/// Copies exc.Message and keeps exc as InnerException. exc must not be null, because its
		/// Message is read to build the base call.
		/// </summary>
		public ErroreStampaFiscale(Exception exc, bool isAvvenutaComunicazione, bool? isAvvenutaStampa) : base(exc.Message, exc)
		{
			mIsAvvenutaComunicazione = isAvvenutaComunicazione;
			mIsAvvenutaStampa = isAvvenutaStampa;
		}

		public bool IsAvvenutaComunicazione
		{
			get { return mIsAvvenutaComunicazione; }
		}

		public bool? IsAvvenutaStampa
		{
			get { return mIsAvvenutaStampa; }
		}
	}

	/// <summary>
	/// Carries a StatoStampante instead of a message. base() leaves Message at the default
	/// Exception text, so handlers should read Stato.
	/// </summary>
	[Serializable]
	public class WarningStampaFiscale : Exception
	{
		public WarningStampaFiscale(StatoStampante stato) : base()
		{
			Stato = stato;
		}

		/// <summary>
		/// The private setter is used only in the constructor, so the state cannot change after the
		/// exception is created.
		/// </summary>
		public StatoStampante Stato
		{
			get;
			private set;
		}
	}
}
