/*
 * Exercises PrinterManager against the simulated fiscal printer. Each printing test builds a
 * DataTable-backed header and detail tables from a compact column spec, wraps them with printer
 * settings in a ValoreStampa and calls Stampa. It then checks that the expected command lines
 * appear, in order, in that printer's journal file. Stampante deletes the journal first, so it
 * must be called before printing for the check to see only the current test's commands. Other
 * tests cover static capability queries, receipt text building, the JSON payload, output to a file
 * with an external program, and the errors for an offline printer or an unsupported return.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using frwStampe;
using frwStampe.Enumerazioni;
using frwsys;
using Microsoft.CSharp;
using Xunit;
using Tipo = ComFacadeGUI.FacadeComune.ImpostazioniStampante.TipoStampanteFiscale;

namespace ComFacadeGUI.FacadeComune.Tests
{
	/// <summary>
	/// Stampe fiscali di PrinterManager come le chiedono i client, sulla stampante simulata: i comandi ricevuti
	/// si leggono nel giornale della stampante
	/// </summary>
	public class StampaFiscaleTest
	{
		// Colonne lette dal codice: "{a,b}" si espande in una colonna per alternativa
		private const string ColonneTestata = "NumeroProgressivo Serie OID IdScontrinoParlante CodiceLotteria IsReso UsaModelloDocumento Nota "
			+ "TotaleDocumento TotaleDaPagare Ricevuto Resto Sconto Servizio AbbuonoFinale Importo{BuoniPasto,Sospeso,Contanti,Assegno,CartaCredito,Bancomat} "
			+ "NumeroChiusura NumeroDC DataDC SerialeRT CodiceLotteriaResoRT DataValidita ListinoAttivo.Nome TipoDocumentoConto PAEsigibilitaIva "
			+ "Promozione{1,2,3}.{Nome,Tipo,Valore,Descrizione,SaldoPuntiIniziale,PuntiDaAccumulare,PuntiUtilizzatiSpesa} MovimentazionePromozione{1,2,3} "
			+ "Cliente.Anagrafica.{Nome,Cognome,RagioneSociale,Indirizzo,Citta,Provincia,Cap,Nazione,PartitaIva,CodiceFiscale,Telefono,CodiceTessera,"
			+ "CodiceTesseraABarre,IsSempreAttivo,InizioValidita,FineValidita,Note} Cliente.{IsClienteAnonimo,Categoria.Nome,AliquotaIVA.Nome,AliquotaIVA.Percentuale} "
			+ "Camera.{IdPrenotazioneHotel,ClienteCodice,Numero} Coperto NumeroCoperti ProgressivoComanda Pagamento{1,2,3,4,5}.{TipoPagamento,Importo,IsCaparra} "
			+ "Mancia ScontoRighe Caparra{1,2,3}.{Utilizzo,Importo,DataGestione,Numero,Serie,Scadenza} CaparraTot.{Utilizzo,Importo} TotalePezzi";
		/// <summary>
		/// Like the header columns, every column is typed object, so cells accept whatever the
		/// tests store and columns never set stay DBNull.
		/// </summary>
		private const string ColonneRighe = "Nome Descrizione DescrizionePrimaria DescrizioneSecondaria Quantita QuantitaUM UDMPrimaria.Nome PrezzoUnitario "
			+ "PrezzoUnitarioNoUM TotaleDiRiga Sconto CausaleSconto IsReso RepartoStampaFiscale AliquotaIva.{Percentuale,Natura} IsAbbuono{Totale,NettoIVA} DescrizioneSconto FormatoSconto";

		// Documento di origine di resi e annulli RT (chiusura, numero, data, matricola)
		private const string Riferimento = "7; 3; 02/05/2024; 99MEX012345";

		/// <summary>
		/// Splits on spaces and replaces the first {…} group of each token with each
		/// comma-separated alternative in turn. It recurses on the result so that later groups
		/// expand too. Example: "Promozione{1,2}.{Nome,Tipo}" yields Promozione1.Nome,
		/// Promozione1.Tipo, Promozione2.Nome, Promozione2.Tipo. A token without braces passes
		/// through unchanged.
		/// </summary>
		private static IEnumerable<string> Espandi(string colonne)
		{
			foreach (string colonna in colonne.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// [^}]* stops at the first closing brace, so groups cannot be nested.
				Match scelta = Regex.Match(colonna, @"\{([^}]*)\}");
				if (!scelta.Success)
					yield return colonna;
				else
					foreach (string alternativa in scelta.Groups[1].Value.Split(','))
						foreach (string espansa in Espandi(colonna.Substring(0, scelta.Index) + alternativa + colonna.Substring(scelta.Index + scelta.Length)))
							yield return espansa;
			}
		}

		private static DataTable Tabella(string colonne)
		{
			DataTable tabella = new DataTable();
			foreach (string colonna in Espandi(colonne))
				tabella.Columns.Add(colonna, typeof(object));
			return tabella;
		}

		/// <summary>
		/// coppie alternates column name and value, and an odd count makes coppie[i + 1] go out of
		/// range. Columns left unnamed keep DBNull, and the row is added to the table before it is
		/// returned.
		/// </summary>
		private static DataRow Riga(DataTable tabella, params object[] coppie)
		{
			DataRow riga = tabella.NewRow();
			for (int i = 0; i < coppie.Length; i += 2)
				riga[(string)coppie[i]] = coppie[i + 1];
			tabella.Rows.Add(riga);
			return riga;
		}

		/// <summary>
		/// Testata del documento: conto 12, totali a zero, documento di origine Riferimento; le coppie nome/valore la completano
		/// </summary>
		private static TableFacade Testata(params object[] coppie)
		{
			DataTable tabella = Tabella(ColonneTestata);
			// The defaults come first and the caller's pairs are concatenated after them. Since
			// pairs are assigned in order, a caller's value for a column overwrites its default,
			// as with TotaleDocumento or IsReso.
			Riga(tabella, new object[] { "NumeroProgressivo", 12, "IdScontrinoParlante", "", "Nota", "", "IsReso", false, "UsaModelloDocumento", false,
				"Promozione1.Nome", "", "Promozione2.Nome", "", "Promozione3.Nome", "", "TotaleDocumento", 0m, "TotaleDaPagare", 0m, "Ricevuto", 0m, "Sconto", 0m,
				"Servizio", 0m, "NumeroChiusura", 7, "NumeroDC", 3, "DataDC", new DateTime(2024, 5, 2), "SerialeRT", "99MEX012345" }.Concat(coppie).ToArray());
			return new TableFacade(tabella, null, "Testata", string.Empty, string.Empty);
		}

		/// <summary>
		/// Righe di vendita: descrizione, quantità, prezzo, sconto di riga e reso, reparto 1 con IVA 22%
		/// </summary>
		private static TableFacade Articoli(params object[] righe)
		{
			DataTable tabella = Tabella(ColonneRighe);
			// Each article takes five consecutive arguments: description, quantity as int, unit
			// price as decimal, line discount as decimal and return flag. The unboxing casts on
			// the next line throw if quantity or prices have another type.
			for (int i = 0; i < righe.Length; i += 5)
			{
				// The line total is quantity × price − discount, e.g. 2 × 1.50 − 0.50 = 2.50. For
				// a quantity of −1 it turns negative: −1 × 1.50 − 0 = −1.50.
				decimal totale = (int)righe[i + 1] * (decimal)righe[i + 2] - (decimal)righe[i + 3];
				// Nome is "ART" plus the index of the row's first argument in righe, so rows are
				// named ART0, ART5, ART10 and so on.
				Riga(tabella, "Nome", "ART" + i, "Descrizione", righe[i], "Quantita", righe[i + 1], "PrezzoUnitario", righe[i + 2], "Sconto", righe[i + 3],
					"IsReso", righe[i + 4], "TotaleDiRiga", totale, "RepartoStampaFiscale", 1, "AliquotaIva.Percentuale", 22m, "AliquotaIva.Natura", "",
					"UDMPrimaria.Nome", "pz");
			}
			return new TableFacade(tabella, null, "Articoli", string.Empty, string.Empty);
		}

		private static ValoreStampa Documento(ImpostazioniStampante impostazioni, TableFacade testata, params TableFacade[] dettaglio)
		{
			// The detail tables go into an ArrayList in the order given, and the settings are
			// attached through the initializer.
			return new ValoreStampa(TipoStampa.DettaglioSingolo, testata, new ArrayList(dettaglio), null) { ImpostazioniStampante = impostazioni };
		}

		/// <summary>
		/// Impostazioni di una stampante fiscale con il giornale vuoto
		/// </summary>
		private static ImpostazioniStampante Stampante(string nome, Tipo tipo, bool isRT, string xmlProtocollo = null)
		{
			// Removing the journal file means a later Giornale read sees only what this test
			// printed; File.Delete does nothing when the file is absent.
			File.Delete(StampanteFiscaleSimulata.GetPathGiornale(nome));
			return new ImpostazioniStampante(nome, tipo, xmlProtocollo) { IsRegistratoreTelematico = isRT };
		}

		private static string[] Giornale(string nome)
		{
			return File.ReadAllLines(StampanteFiscaleSimulata.GetPathGiornale(nome));
		}

		/// <summary>
		/// Le righe attese compaiono nel giornale in quest'ordine
		/// </summary>
		private static void InOrdine(string[] giornale, params string[] attese)
		{
			// Each search starts just after the previous match. Expected lines must therefore keep
			// their relative order, may have other lines between them, and a line expected twice
			// needs two occurrences. On failure the message lists the whole journal.
			int posizione = 0;
			foreach (string attesa in attese)
			{
				int trovata = Array.IndexOf(giornale, attesa, posizione);
				Assert.True(trovata >= 0, "Manca dopo la riga " + posizione + ": " + attesa + "\n" + string.Join("\n", giornale));
				posizione = trovata + 1;
			}
		}

		private static PrinterManager Manager()
		{
			// Built over the test output folder with Italian as the language; most tests create a
			// fresh manager for each print.
			return new PrinterManager(AppDomain.CurrentDomain.BaseDirectory, false, Lingua.it);
		}

		[Fact]
		public void ScontrinoRTConScontiResoCodiceFiscaleLotteriaRigheDiCortesiaEDuePagamenti()
		{
			ImpostazioniStampante impostazioni = Stampante("ScontrinoRT", Tipo.FiscaleEpsonFP90, true);
			impostazioni.IsStampaDettaglioPagamentiScontrino = true;
			impostazioni.RigheCortesiaStampanteFiscale = "Grazie e arrivederci\r\nConto {NumeroProgressivo}";
			// ImportoContanti and ImportoCartaCredito exist through the Importo{…} expansion of
			// the header columns. Together they make 2 + 3 = 5, which equals TotaleDaPagare, 5.50
			// minus the 0.50 document discount.
			TableFacade testata = Testata("IdScontrinoParlante", "RSSMRA80A01H501U", "CodiceLotteria", "ABCD1234", "TotaleDocumento", 5.5m, "Sconto", 0.5m,
				"TotaleDaPagare", 5m, "Ricevuto", 5m, "ImportoContanti", 2m, "ImportoCartaCredito", 3m);

			// Gomma is flagged IsReso, so this single call must produce a separate return document
			// as well as the sale.
			EsitoStampa esito = Manager().Stampa(Documento(impostazioni, testata,
				Articoli("Penna", 2, 1.5m, 0.5m, false, "Quaderno", 1, 4m, 0m, false, "Gomma", 1, 1m, 0m, true)));

			// The return is printed and closed (ChiudiScontrino(False)) before the sale opens with
			// InizioStampaFiscale. The 0.50 line discount follows its article, and the document
			// discount follows the subtotal. The two courtesy lines are joined with " | " after
			// {NumeroProgressivo} is replaced by 12 from the header.
			InOrdine(Giornale("ScontrinoRT"),
				"ResoDocumentoCommerciale(" + Riferimento + ")",
				"Reso(Gomma; 1; 1.00; 1; 1.00; 22.00; )",
				"ChiudiScontrino(False)",
				"InizioStampaFiscale()",
				"StampaRigaArticolo(Penna; 1; 1.50; 2; 3.00; 22.00; )",
				"StampaModificatoreRiga(ScontoImporto; 1; 0.50; SCONTO; 22.00; ; )",
				"StampaRigaArticolo(Quaderno; 1; 4.00; 1; 4.00; 22.00; )",
				"StampaSubtotale()",
				"StampaModificatore(Sconto; 0.50; SCONTO; )",
				"StampaCodFiscPIva(RSSMRA80A01H501U)",
				"StampaCodiceLotteria(ABCD1234)",
				"StampaRigheFisse(Grazie e arrivederci | Conto 12)",
				"StampaPagamento(3.00; CartaDiCredito; ; 6.00)",
				"StampaPagamento(3.00; Contanti; ; 3.00)",
				"ChiudiScontrino(True)",
				"FineStampaFiscale()");
			Assert.Equal(ValoreEsito.Ok, esito.Esito);
			Assert.Equal(2, esito.NumeroScontrino);
			Assert.Equal(1, esito.NumeroChiusura);
		}

		[Fact]
		public void ResoRTConIlDocumentoDiOrigineEResoSuStampanteNonRT()
		{
			// On an RT printer a return is printed as a commercial return document. That document
			// cites the origin document from the header's NumeroChiusura, NumeroDC, DataDC and
			// SerialeRT, which Riferimento renders.
			EsitoStampa esito = Manager().Stampa(Documento(Stampante("ResoRT", Tipo.FiscaleEpsonFP90, true),
				Testata("IsReso", true, "TotaleDocumento", 4m, "Ricevuto", 4m), Articoli("Quaderno", 1, 4m, 0m, true)));
			Manager().Stampa(Documento(Stampante("ResoAxon", Tipo.FiscaleAxon, false),
				Testata("IsReso", true, "TotaleDocumento", 4m, "Ricevuto", 4m), Articoli("Quaderno", 1, 4m, 0m, true)));

			InOrdine(Giornale("ResoRT"), "ResoDocumentoCommerciale(" + Riferimento + ")", "Reso(Quaderno; 1; 4.00; 1; 4.00; 22.00; )",
				"StampaPagamento(0.00; Contanti; ; 0.00)", "ChiudiScontrino(False)");
			Assert.Equal(1, esito.NumeroScontrino);
			// On a non-RT printer the same return opens a credit note with the header's
			// progressive number 12 and total 4.00 instead.
			InOrdine(Giornale("ResoAxon"), "InizioNotaDiCredito(12; 4.00)", "Reso(Quaderno; 1; 4.00; 1; 4.00; ; 22.00; )",
				"StampaPagamento(0.00; Contanti; ; 0.00)", "FineStampaFiscale()");

			// Ditron: lo sconto del documento si ripartisce sulle righe rese
			Manager().Stampa(Documento(Stampante("Ditron", Tipo.RegCassaDitron, true),
				Testata("IsReso", true, "TotaleDocumento", 4m, "Sconto", 1m, "Ricevuto", 3m), Articoli("Quaderno", 1, 4m, 0m, true)));
			// Quaderno at 4.00, less the header's discount of 1, prints as a single line of 3.00.
			InOrdine(Giornale("Ditron"), "ResoDocumentoCommerciale(" + Riferimento + ")", "StampaRigaArticolo(Quaderno; 1; 3.00; 1; 3.00; 0.00; )");
		}

		[Fact]
		public void AnnulloRTRistampaIlDocumentoDiOrigineComeReso()
		{
			ValoreStampa annullo = Documento(Stampante("Annullo", Tipo.FiscaleEpsonFP90, true),
				Testata("TotaleDocumento", 4m, "Sconto", 1m, "Ricevuto", 3m), Articoli("Quaderno", 1, 4m, 0m, false));
			// With TipoDocFiscale set to AnnulloRT, an ordinary sale is printed as a void. Its
			// header is not flagged as a return and its line is not returned, yet the journal
			// shows the line as Reso, with the 1.00 discount as a modifier after the subtotal.
			annullo.TipoDocFiscale = TipoDocumentoFiscale.AnnulloRT;

			EsitoStampa esito = Manager().Stampa(annullo);

			InOrdine(Giornale("Annullo"), "AnnulloDocumentoCommerciale(" + Riferimento + ")", "Reso(Quaderno; 1; 4.00; 1; 4.00; 22.00; )",
				"StampaSubtotale()", "StampaModificatore(Sconto; 1.00; ; )", "StampaPagamento(0.00; Contanti; ; 0.00)", "ChiudiScontrino(False)");
			Assert.Equal(1, esito.NumeroScontrino);

			// Custom: anche il servizio del documento di origine si annulla, e il pagamento lo comprende
			ValoreStampa annulloCustom = Documento(Stampante("AnnulloCustom", Tipo.FiscaleCustom, true),
				Testata("TotaleDocumento", 4m, "Servizio", 1m, "Ricevuto", 5m), Articoli("Quaderno", 1, 4m, 0m, false));
			annulloCustom.TipoDocFiscale = TipoDocumentoFiscale.AnnulloRT;
			Manager().Stampa(annulloCustom);
			// The header total 4.00 plus Servizio 1.00 gives the expected payment of 5.00.
			InOrdine(Giornale("AnnulloCustom"), "StampaModificatore(Costo; 1.00; ; )", "StampaPagamento(5.00; Contanti; ; 0.00)");
		}

		/// <summary>
		/// Each row gives a printer type, the invoice mode as an int, and the journal lines
		/// expected to open and close the invoice. The layouts differ by family: the number 12 may
		/// be zero-padded or missing, and the customer name and VAT number may or may not be part
		/// of the opening command.
		/// </summary>
		[Theory]
		[InlineData(Tipo.FiscaleCustom, 0, "InizioFattura(; 5.00)", "FineFattura(; 5.00)")]
		[InlineData(Tipo.RCHPrintF, 1, "InizioFattura(12; 0.00; 1)", "FineFattura(; 0.00)")]
		[InlineData(Tipo.FiscaleEpsonFP90, 1, "InizioFatturaDiretta(00012; 5.00)", "ChiudiScontrino(False)")]
		[InlineData(Tipo.FiscaleXonXoff, 0, "InizioFattura(12; 5.00; CLIENTE Rossi Srl | P.IVA 01234567890)", "FineFattura(; 0.00)")]
		[InlineData(Tipo.XonXoff3i, 0, "InizioFattura(0012; 5.00; \"Rossi Srl\"192F | \"01234567890\"195F)", "FineFattura(; 0.00)")]
		[InlineData(Tipo.FiscaleAxonSF20, 0, "InizioFattura(12; 5.00)", "FineFattura(; 0.00)")]
		[InlineData(Tipo.FiscaleAxon, 0, "InizioFattura(12; 5.00)", "FineFattura(; 0.00)")]
		[InlineData(Tipo.FiscaleSuFile, 0, "InizioFattura(12; 5.00; Rossi Srl; 01234567890; ; ; ; ; ; )", "FineFattura(; 0.00)")]
		[InlineData(Tipo.RegCassaDitron, 0, "InizioFattura(12; 5.00; Rossi Srl | 01234567890)", "FineFattura(; 0.00)")]
		[InlineData(Tipo.FiscaleAsemEpson, 0, "InizioFattura(00012; 5.00)", "StampaPagamento(5.00; Contanti; ; 5.00)")]
		[InlineData(Tipo.StampantePosNet, 0, "InizioFattura(; 5.00)", "FineFattura(; 5.00)")]
		public void FatturaSuFiscalePerOgniFamigliaDiStampanti(Tipo tipo, int modalita, string apertura, string chiusura)
		{
			// One type writes to the journal name also used by the return test. Every other type
			// gets "Fattura" plus the enum name, which keeps the rows' journals apart.
			string nome = tipo == Tipo.RegCassaDitron ? "Ditron" : "Fattura" + tipo;
			// Only FiscaleSuFile gets a minimal protocol XML; every other type passes null.
			ImpostazioniStampante impostazioni = Stampante(nome, tipo, false, tipo == Tipo.FiscaleSuFile ? "<Protocollo />" : null);
			// The InlineData int is cast to the mode enum because an attribute argument holds only
			// constant values.
			impostazioni.ModalitaStampaFatturaSuFiscale = (ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale)modalita;
			ValoreStampa fattura = Documento(impostazioni, Testata("TotaleDocumento", 5m, "TotaleDaPagare", 5m, "Ricevuto", 5m,
				"Cliente.Anagrafica.RagioneSociale", "Rossi Srl", "Cliente.Anagrafica.PartitaIva", "01234567890"), Articoli("Quaderno", 1, 5m, 0m, false));
			fattura.TipoDocFiscale = TipoDocumentoFiscale.Fattura;
			fattura.StringaDaStampare = new string[] { "Fattura 12" };

			Manager().Stampa(fattura);

			InOrdine(Giornale(nome), apertura, chiusura);
		}

		[Fact]
		public void ComandiDellaStampanteFiscale()
		{
			ImpostazioniStampante impostazioni = Stampante("Comandi", Tipo.FiscaleEpsonFP90, true);
			PrinterManager manager = Manager();
			// Wraps a command and its argument in a ValoreStampa and returns ValoreOut. The read
			// commands below rely on that value, while the write commands ignore it.
			Func<ComandoFiscale, object, object> comando = (c, v) => manager.Stampa(new ValoreStampa(impostazioni, c, v)).ValoreOut;
			List<IvaDTO> aliquote = new List<IvaDTO> { new IvaDTO { Numero = 1, Percentuale = 22m }, new IvaDTO { Numero = 2, Percentuale = 0m, Natura = "N2" } };

			comando(ComandoFiscale.AperturaCassetto, null);
			comando(ComandoFiscale.Deposito, 50m);
			comando(ComandoFiscale.PrelievoCassa, 20m);
			comando(ComandoFiscale.RistampaScontrino, null);
			// The date range is passed as an ArrayList of two DateTime values, and the journal
			// shows them in day/month/year form.
			comando(ComandoFiscale.StampaDGFEData, new ArrayList { new DateTime(2024, 5, 1), new DateTime(2024, 5, 2) });
			// Rate 2 has nature N2 and rate 1 has none. The empty nature leaves a trailing space
			// after 22.00, which with the " | " separator gives the double space in the expected
			// line.
			comando(ComandoFiscale.ScriviAliquoteIva, aliquote);
			manager.StampaLetturaRepartiGiornaliera(impostazioni);
			manager.ChiusuraGiornaliera(impostazioni);
			// The result is an object array: index 0 holds a dictionary keyed by
			// ValoreStampanteFiscale, and index 2 holds a StatoRegistratoreTelematico.
			object[] stato = (object[])comando(ComandoFiscale.GetStatoEsteso, null);

			InOrdine(Giornale("Comandi"), "AperturaCassetto()", "Deposito(50.00)", "PrelievoCassa(20.00)", "RistampaScontrino()",
				"StampaDGFE(01/05/2024; 02/05/2024)", "ScriviAliquote(1=22.00  | 2=0.00 N2)", "StampaLetturaReparti()", "ChiusuraGiornaliera()");
			// Reading the rates back after ScriviAliquoteIva yields 22 and 0 in the order written.
			Assert.Equal(new[] { 22m, 0m }, ((List<IvaDTO>)comando(ComandoFiscale.LeggiAliquoteIva, null)).Select(a => a.Percentuale));
			Assert.Equal("99MEY000001", ((Dictionary<ValoreStampanteFiscale, object>)stato[0])[ValoreStampanteFiscale.MatricolaFiscale]);
			Assert.Equal(StatoRiepilogativoRT.RT_IN_SERVIZIO, ((StatoRegistratoreTelematico)stato[2]).StatoRiepilogativo);
		}

		[Fact]
		public void CapacitaRispostaDalModello()
		{
			// These static queries answer from the settings and installation folder alone, here
			// the test output folder, and touch no journal.
			string cartella = AppDomain.CurrentDomain.BaseDirectory;
			// The (string) cast picks the constructor overload whose third parameter is a string.
			ImpostazioniStampante epson = new ImpostazioniStampante("Epson", Tipo.FiscaleEpsonFP90, (string)null);
			ImpostazioniStampante olivetti = new ImpostazioniStampante("Olivetti", Tipo.RegCassaOlivetti80mm, (string)null);

			Assert.True(PrinterManager.IsGestisceConnessioneEthernet(epson, cartella, Lingua.it));
			Assert.False(PrinterManager.IsGestisceConnessioneEthernet(olivetti, cartella, Lingua.it));
			Assert.Equal(46, PrinterManager.GetNumeroColonneFiscali(epson, cartella, Lingua.it));
			Assert.Equal(32, PrinterManager.GetNumeroColonneFiscali(olivetti, cartella, Lingua.it));
			Assert.Equal(EnumGestionePagamenti.NumeroEIndice, PrinterManager.GestionePagamenti(epson, cartella, Lingua.it));
			Assert.True(PrinterManager.IsGestisceFattureSuFiscale(epson, cartella, Lingua.it));
			Assert.False(PrinterManager.IsGestisceFattureSuFiscale(olivetti, cartella, Lingua.it));
			Assert.True(PrinterManager.IsGestisceRistampaScontrino(epson, cartella, Lingua.it));
			Assert.False(PrinterManager.IsGestioneAutomaticaErrori(Tipo.FiscaleXonXoff, null, cartella, Lingua.it));
			// Il protocollo XML deve essere valido; la libreria Ditron deve essere nella cartella di installazione
			Assert.True(PrinterManager.CheckXmlProtocollo(new ImpostazioniStampante("Sweda", Tipo.RegCassaSweda, "<Protocollo />"), cartella, false, Lingua.it));
			// A truncated XML string fails the check, while the empty but well-formed element on
			// the line above passes.
			Assert.False(PrinterManager.CheckXmlProtocollo(new ImpostazioniStampante("Sweda", Tipo.RegCassaSweda, "<Protocollo"), cartella, false, Lingua.it));
			Assert.Equal(24, PrinterManager.GetNumeroColonneFiscali(new ImpostazioniStampante("Ditron", Tipo.RegCassaDitron, (string)null), cartella, Lingua.it));
			Assert.False(PrinterManager.CheckXmlProtocollo(new ImpostazioniStampante("Ditron", Tipo.RegCassaDitron, (string)null), Path.GetTempPath(), false, Lingua.it));
		}

		[Fact]
		public void TestiDelloScontrino()
		{
			// The row is built as 3 × 1.50 and then given a weighed quantity of 2.5, a price per
			// unit of measure of 0.60 and the two descriptions. This lets each format below draw
			// on different fields.
			DataRow riga = Articoli("Quaderno", 3, 1.5m, 0m, false).Tabella.Rows[0];
			riga["QuantitaUM"] = 2.5m;
			riga["PrezzoUnitarioNoUM"] = 0.6m;
			riga["DescrizionePrimaria"] = "Quaderno A5";
			riga["DescrizioneSecondaria"] = "Quaderno a righe";
			string eccesso;
			// The lambda passes false and 0 in the two positions that the Automatico call below
			// sets to true and 4; the overflow always goes to eccesso.
			Func<FormatoDescrizioneRigaScontrino, string> descrizione = f => PrinterManager.GetDescrizioneVendita(riga, f, true, "€", Lingua.it, false, 0, out eccesso);

			// Codice yields the row's Nome, ART0. The formats with currency end in "€/pz " with a
			// trailing space, while the NoValuta formats stop after the price; decimals use commas
			// because of Lingua.it.
			Assert.Equal("ART0", descrizione(FormatoDescrizioneRigaScontrino.Codice));
			Assert.Equal("2,5 pz X 0,60 €/pz ", descrizione(FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitarioUDM));
			Assert.Equal("ART0 X 0,60 €/pz ", descrizione(FormatoDescrizioneRigaScontrino.CodicePrezzoUnitarioUDM));
			Assert.Equal("ART0 X 0,60", descrizione(FormatoDescrizioneRigaScontrino.CodicePrezzoUnitarioUDMNoValuta));
			Assert.Equal("2,5 pz X 0,60 Quaderno A5", descrizione(FormatoDescrizioneRigaScontrino.DescrizioneQtaXPrezzoUnitarioUDMNoValuta));
			Assert.Equal("Quaderno a righe X 0,60", descrizione(FormatoDescrizioneRigaScontrino.DescrizioneSecondariaPrezzoUnitarioUDMNoValuta));
			// With the flag true and width 4, the description is cut to "Quad", and the rest goes
			// to eccesso preceded by a line break.
			Assert.Equal("Quad", PrinterManager.GetDescrizioneVendita(riga, FormatoDescrizioneRigaScontrino.Automatico, true, "€", Lingua.it, true, 4, out eccesso));
			Assert.Equal("\r\nerno", eccesso);

			DataRow testata = Testata().Tabella.Rows[0];
			string[] barcode;
			// The values come from GetValoriRigheFisse with width 10. {Separatore} becomes ten
			// dashes, {NumeroProgressivo} becomes 12, and {DettaglioVociConto} becomes a title
			// plus one line per article. That article line fills exactly 10 characters, " Qu
			// 4,00". The barcode placeholder ends up in barcode rather than in the lines, and the
			// Cliente line is absent from the result because RagioneSociale is not set.
			string[] righe = PrinterManager.GetRigheFisse("{Separatore}\r\nConto {NumeroProgressivo}\r\n{NumeroProgressivoBarcode}\r\nCliente {ClienteRagioneSociale}\r\n{DettaglioVociConto}",
				true, PrinterManager.GetValoriRigheFisse(testata, Articoli("Quaderno", 1, 4m, 0m, false).Tabella, 10, true, Lingua.it), out barcode);
			Assert.Equal(new[] { "----------", "Conto 12", MultilinguaAsm.GetRisorsa("DETTAGLIOVOCI", Lingua.it), " Qu   4,00" }, righe);
			Assert.Equal(new[] { "12" }, barcode);

			// The loan message is appended after the existing lines, wrapped in "**".
			Assert.Equal(new[] { "Totale 5,00", "**" + MultilinguaAsm.GetRisorsa("MessaggioComodato", Lingua.it) + "**" },
				PrinterManager.AggiungiRigheComodato(new[] { "Totale 5,00" }, System.Drawing.StringAlignment.Far, 0, Lingua.it));
		}

		[Fact]
		public void JsonMXRTDelloScontrino()
		{
			ImpostazioniStampante impostazioni = Stampante("MXRT", Tipo.FiscaleEpsonFP90, true);
			impostazioni.RigheCortesiaStampanteFiscale = "Grazie\r\nArrivederci";
			// Builds the JSON payload without printing. Amounts are strings with comma decimals,
			// and the courtesy text is split into one description per line.
			string json = PrinterManager.ValoreStampaToJsonString(Documento(impostazioni, Testata("TotaleDocumento", 4m, "TotaleDaPagare", 4m,
				"Ricevuto", 4m, "ImportoContanti", 4m), Articoli("Quaderno", 1, 4m, 0m, false)), AppDomain.CurrentDomain.BaseDirectory, Lingua.it);

			Assert.Contains("\"message\":\"STAMPADOCUMENTO\"", json);
			Assert.Contains("\"Tipo\":\"Vendita\",\"Descrizione\":\"Quaderno\"", json);
			Assert.Contains("\"Pagamenti\":[{\"Codice\":0,\"Descrizione\":\"\",\"Importo\":\"4,00\"}]", json);

			// Pagamenti dalla tabella del documento: prima quelli non in contanti
			TableFacade pagamenti = new TableFacade(Tabella("Importo Resto TipoPagamento.{Categoria,Nome,OID}"), null, "Pagamenti", "", "");
			// Cash comes first in the table, with OID 1, and the card payment second, with OID 2.
			Riga(pagamenti.Tabella, "Importo", 2m, "Resto", 0m, "TipoPagamento.Categoria", "Contanti", "TipoPagamento.Nome", "Contanti", "TipoPagamento.OID", 1);
			Riga(pagamenti.Tabella, "Importo", 3m, "Resto", 0m, "TipoPagamento.Categoria", "CartaCredito1", "TipoPagamento.Nome", "Visa", "TipoPagamento.OID", 2);
			json = PrinterManager.ValoreStampaToJsonString(Documento(impostazioni, Testata("TotaleDocumento", 5m, "TotaleDaPagare", 5m, "Ricevuto", 5m),
				Articoli("Quaderno", 1, 5m, 0m, false), pagamenti), AppDomain.CurrentDomain.BaseDirectory, Lingua.it);
			// The card payment is listed before cash, and carries its OID 2 as Codice. The cash
			// payment carries Codice 0 rather than its OID 1.
			Assert.Contains("\"Pagamenti\":[{\"Codice\":2,\"Descrizione\":\"Visa\",\"Importo\":\"3,00\"},{\"Codice\":0,\"Descrizione\":\"Contanti\",\"Importo\":\"2,00\"}]", json);
			// Each courtesy line must appear exactly once in the second payload.
			Assert.Single(Regex.Matches(json, "\"Descrizione\":\"Grazie\""));
			Assert.Single(Regex.Matches(json, "\"Descrizione\":\"Arrivederci\""));
		}

		[Fact]
		public void FiscaleSuFileScriveIlDocumentoEAvviaIlProgramma()
		{
			string cartella = Path.Combine(Path.GetTempPath(), "FiscaleSuFile" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(cartella);
			// Compiles a small program into a new temporary folder. When run, it writes its
			// command-line arguments, joined by "|", to a relative avvio.txt.
			CompilerParameters parametri = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(cartella, "Programma.exe") };
			Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(parametri, "class Programma { static void Main(string[] a) { "
				+ "System.IO.File.WriteAllText(\"avvio.txt\", string.Join(\"|\", a)); } }").Errors.HasErrors);
			string documento = Path.Combine(cartella, "Documento.xml");
			string avvio = Path.Combine(cartella, "avvio.txt");

			// These settings carry the document path and a command line. Stampa writes the command
			// to the XML file, then starts the program, passing the document path after "/stampa".
			EsitoStampa esito = Manager().Stampa(new ValoreStampa(new ImpostazioniStampante("SuFile", documento, parametri.OutputAssembly + " /stampa", null),
				ComandoFiscale.ChiusuraGiornaliera, null));

			// Stampa returns no outcome object for this file-based command.
			Assert.Null(esito);
			Assert.NotNull(new XmlDocument { InnerXml = File.ReadAllText(documento) }.SelectSingleNode("DatiScontrino/ComandoFiscale/ChiusuraGiornaliera"));
			// The program runs separately, so the test polls for avvio.txt up to 100 times at 100
			// ms, about 10 seconds in all.
			for (int i = 0; i < 100 && !File.Exists(avvio); i++)
				Thread.Sleep(100);
			Assert.Equal("/stampa|" + documento, File.ReadAllText(avvio));

			// Il reso va nel file come comando fiscale, una riga a articolo
			ValoreStampa reso = Documento(new ImpostazioniStampante("SuFile", documento, null, null), Testata("IsReso", true, "Ricevuto", 4m), Articoli("Quaderno", 1, 4m, 0m, true));
			reso.TipoDocFiscale = TipoDocumentoFiscale.Reso;
			Manager().Stampa(reso);
			XmlElement riga = (XmlElement)new XmlDocument { InnerXml = File.ReadAllText(documento) }.SelectSingleNode("DatiScontrino/ComandoFiscale/Reso");
			// Importo uses comma decimals, and Reparto is the RepartoStampaFiscale value 1 that
			// Articoli sets.
			Assert.Equal(new[] { "4,00", "1" }, new[] { riga.GetAttribute("Importo"), riga.GetAttribute("Reparto") });
		}

		[Fact]
		public void StampanteFuoriLineaDaErroreStampaFiscale()
		{
			ImpostazioniStampante impostazioni = Stampante("Spenta", Tipo.FiscaleEpsonFP90, true);
			// Set after Stampante so the simulated device is already offline when Stampa checks
			// its state.
			StampanteFiscaleSimulata.GetDispositivo("Spenta").Stato = StatoStampante.OffLine;

			// The error must report that communication happened but nothing was printed, and the
			// fiscal document must never have been opened in the journal.
			ErroreStampaFiscale errore = Assert.Throws<ErroreStampaFiscale>(() => Manager().Stampa(Documento(impostazioni,
				Testata("TotaleDocumento", 4m, "TotaleDaPagare", 4m, "Ricevuto", 4m), Articoli("Quaderno", 1, 4m, 0m, false))));

			Assert.Equal("Stato della stampante non valido: OffLine", errore.Message);
			Assert.True(errore.IsAvvenutaComunicazione);
			Assert.False(errore.IsAvvenutaStampa);
			Assert.DoesNotContain("InizioStampaFiscale()", Giornale("Spenta"));
		}

		[Fact]
		public void RigaStornataConQuantitaNegativaDiventaStornoDiReparto()
		{
			ImpostazioniStampante impostazioni = Stampante("Storno", Tipo.FiscaleEpsonFP90, true);
			TableFacade storni = new TableFacade(Tabella("Descrizione RepartoFiscale Importo AliquotaIva.{Percentuale,Natura}"), null, "StornoPagamento", "", "");

			// The second Penna line has quantity −1 and the StornoPagamento table is empty. The
			// header total of 1.50 is 3.00 for the first line minus 1.50 for the second.
			Manager().Stampa(Documento(impostazioni, Testata("TotaleDocumento", 1.5m, "TotaleDaPagare", 1.5m, "Ricevuto", 1.5m),
				Articoli("Penna", 2, 1.5m, 0m, false, "Penna", -1, 1.5m, 0m, false), storni));

			// The negative line becomes a department void of 1 × 1.50 on department 1 that names
			// the original article. The payment is 1.50.
			InOrdine(Giornale("Storno"), "StampaRigaArticolo(Penna; 1; 1.50; 2; 3.00; 22.00; )", "StornaRigaArticolo(STORNO REPARTO 1; 1; 1.50; 1; 1.50; 22.00; ; Penna)",
				"StampaSubtotale()", "StampaPagamento(1.50; Contanti; ; 1.50)", "ChiudiScontrino(True)");
		}

		[Fact]
		public void RigheConMaggiorazioneStornoDiRepartoEUnitaDiMisuraMancante()
		{
			// la maggiorazione di riga aumenta il totale dato al subtotale
			Manager().Stampa(Documento(Stampante("Maggiorazione", Tipo.StampantePosNet, false),
				Testata("TotaleDocumento", 3.5m, "TotaleDaPagare", 3.5m, "Ricevuto", 3.5m), Articoli("Penna", 2, 1.5m, -0.5m, false)));
			InOrdine(Giornale("Maggiorazione"), "StampaSubtotale(3.50)");

			// Daisy: lo storno del reparto si applica una volta sola
			TableFacade storni = new TableFacade(Tabella("Descrizione RepartoFiscale Importo AliquotaIva.{Percentuale,Natura}"), null, "StornoPagamento", "", "");
			Riga(storni.Tabella, "Descrizione", "Storno", "RepartoFiscale", 1, "Importo", 2m, "AliquotaIva.Percentuale", 22m, "AliquotaIva.Natura", "");
			// One StornoPagamento row of 2.00 on department 1, with two article lines on that
			// department.
			Manager().Stampa(Documento(Stampante("StornoDaisy", Tipo.DaisyPerfectM, false), Testata("TotaleDocumento", 5m, "TotaleDaPagare", 5m, "Ricevuto", 5m),
				Articoli("Penna", 1, 3m, 0m, false, "Quaderno", 1, 4m, 0m, false), storni));
			// The 2.00 void is attached only to the first article line (its last field); the
			// second line gets 0.00.
			InOrdine(Giornale("StornoDaisy"), "StampaRigaArticolo(Penna; 1; 3.00; 1; 3.00; 22.00; ; ; 2.00)", "StampaRigaArticolo(Quaderno; 1; 4.00; 1; 4.00; 22.00; ; ; 0.00)");

			// riga venduta a peso senza unità di misura
			TableFacade articoli = Articoli("Mele", 1, 3m, 0m, false);
			DataRow mele = articoli.Tabella.Rows[0];
			// 0.5 at 6 per unit describes the same 3.00 by weight, and the unit name is set to
			// DBNull. The print must still succeed, and the journal shows the row's Quantita 1 and
			// PrezzoUnitario 3.00.
			mele["QuantitaUM"] = 0.5m;
			mele["PrezzoUnitarioNoUM"] = 6m;
			mele["UDMPrimaria.Nome"] = DBNull.Value;
			Assert.Equal(ValoreEsito.Ok, Manager().Stampa(Documento(Stampante("Peso", Tipo.FiscaleEpsonFP90, true),
				Testata("TotaleDocumento", 3m, "TotaleDaPagare", 3m, "Ricevuto", 3m), articoli)).Esito);
			InOrdine(Giornale("Peso"), "StampaRigaArticolo(Mele; 1; 3.00; 1; 3.00; 22.00; )");
		}

		[Fact]
		public void ResoEAnnulloSuModelliSenzaGestioneNominanoIlModello()
		{
			ValoreStampa resoRT = Documento(Stampante("ResoMicrelec", Tipo.RegCassaMicrelec, true), Testata("IsReso", true), Articoli("Quaderno", 1, 4m, 0m, true));
			ValoreStampa annullo = Documento(Stampante("AnnulloMicrelec", Tipo.RegCassaMicrelec, true), Testata(), Articoli("Quaderno", 1, 4m, 0m, false));
			annullo.TipoDocFiscale = TipoDocumentoFiscale.AnnulloRT;
			ValoreStampa reso = Documento(Stampante("ResoDaisy", Tipo.DaisyPerfectM, false), Testata("IsReso", true), Articoli("Quaderno", 1, 4m, 0m, true));

			// Each case is a return or void that these printer types do not support. Each must
			// throw an ErroreStampaFiscale whose message names the printer's TipoFiscale.
			foreach (ValoreStampa valore in new[] { resoRT, annullo, reso })
				Assert.Equal("Reso non gestito per la stampante di tipo " + valore.ImpostazioniStampante.TipoFiscale + ".",
					Assert.Throws<ErroreStampaFiscale>(() => Manager().Stampa(valore)).Message);
		}
	}
}
