/*
 * Turns one header DataRow into a dictionary with one display string for each
 * TipoCampoRigaCortesia field kind. Some columns are read unconditionally. Others are read only
 * after a Columns.Contains check and fall back to an empty string. Null and DBNull values are
 * normalised to empty strings, and a few values get numeric or date formatting. The method also
 * adds dash separators sized to numColonne, optional item and VAT-exempt blocks built by
 * GetDettagliVociConto and GetArticoliIvaEsente, and the current date and time. Every branch adds
 * the same keys, so the key set does not depend on the data; only the values do.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

using System.Data;


using frwsys;

using frwsys2.Exceptions;
using C1.C1Report;
using frwsys.Bari;
using System.Drawing.Imaging;
using frwsys.JALNEROFrw;

namespace ComFacadeGUI.FacadeComune
{
	public partial class PrinterManager
	{
		/// <summary>
		/// Reads the header row first, then fills the dictionary in a fixed sequence. numColonne
		/// sets the separator width and is passed, with lingua, to the two helper calls. dtElementi
		/// is used only when isAggiungiDettaglioVoci is true. dtElementiIvaEsente may be null or
		/// empty, and then yields an empty entry. A column read with the plain indexer must exist,
		/// or the DataRow indexer throws ArgumentException before anything is returned.
		/// </summary>
		public static Dictionary<TipoCampoRigaCortesia, string> GetValoriRigheFisse(DataRow rigaTestata, DataTable dtElementi, DataTable dtElementiIvaEsente, int numColonne, bool isAggiungiDettaglioVoci, Lingua lingua)
		{
			// The 19 is only an initial capacity, and the dictionary grows as the many later
			// entries are added. Every entry goes in through Add, which throws ArgumentException
			// on a repeated key. A new field must therefore use a key that is not added anywhere
			// else in this method.
			Dictionary<TipoCampoRigaCortesia, string> valoreCampoRigaCortesia = new Dictionary<TipoCampoRigaCortesia, string>(19);


			// Converted to string immediately, so from here on it is never DBNull. A DBNull column
			// value arrives as an empty string, because DBNull.ToString returns an empty string.
			object numeroProgressivo = rigaTestata["NumeroProgressivo"].ToString(); //usato in Barcode
			// These and the other plain-indexer reads below have no Columns.Contains guard, so the
			// header table must always provide these columns.
			object serie = rigaTestata["Serie"];
			object idScontrinoParlante = rigaTestata["IdScontrinoParlante"];

			// CARTA FEDELTA'

			object promozione1Nome = rigaTestata["Promozione1.Nome"];
			// Promotion 1 has no Tipo column read, while promotions 2 and 3 do. Only Nome, Valore
			// and Descrizione of each promotion reach the dictionary.
			object promozione1Valore = rigaTestata["Promozione1.Valore"];
			object promozione1Descrizione = rigaTestata["Promozione1.Descrizione"];

			// Promotions 2 and 3 mirror promotion 1. Each slot is emitted independently, so slot 2
			// can be filled while slot 1 is empty.
			object promozione2Nome = rigaTestata["Promozione2.Nome"];
			object promozione2Tipo = rigaTestata["Promozione2.Tipo"];
			object promozione2Valore = rigaTestata["Promozione2.Valore"];
			object promozione2Descrizione = rigaTestata["Promozione2.Descrizione"];

			object promozione3Nome = rigaTestata["Promozione3.Nome"];
			object promozione3Tipo = rigaTestata["Promozione3.Tipo"];
			object promozione3Valore = rigaTestata["Promozione3.Valore"];
			object promozione3Descrizione = rigaTestata["Promozione3.Descrizione"];

			// The loyalty point values for the three promotion slots are kept as raw objects here.
			// Later they are turned into strings with plain ToString and no numeric formatting.
			object puntiMovimentati1 = rigaTestata["MovimentazionePromozione1"];
			object puntiMovimentati2 = rigaTestata["MovimentazionePromozione2"];
			object puntiMovimentati3 = rigaTestata["MovimentazionePromozione3"];

			object puntiBase1 = rigaTestata["Promozione1.SaldoPuntiIniziale"];
			object puntiBase2 = rigaTestata["Promozione2.SaldoPuntiIniziale"];
			object puntiBase3 = rigaTestata["Promozione3.SaldoPuntiIniziale"];

			object puntiGuadagnati1 = rigaTestata["Promozione1.PuntiDaAccumulare"];
			object puntiGuadagnati2 = rigaTestata["Promozione2.PuntiDaAccumulare"];
			object puntiGuadagnati3 = rigaTestata["Promozione3.PuntiDaAccumulare"];

			object puntiSpesi1 = rigaTestata["Promozione1.PuntiUtilizzatiSpesa"];
			object puntiSpesi2 = rigaTestata["Promozione2.PuntiUtilizzatiSpesa"];
			object puntiSpesi3 = rigaTestata["Promozione3.PuntiUtilizzatiSpesa"];
			// FINE CARTA FEDELTA'

			// LISTINO
			object nomeListino = rigaTestata["ListinoAttivo.Nome"];
			// FINE LISTINO

			object nota = rigaTestata["Nota"];

			// These start as string.Empty, not DBNull. When the invoice check below skips the
			// assignments, the later null/DBNull tests pass and the entries come out as empty
			// strings.
			object clienteRagioneSociale = string.Empty;
			object clienteIndirizzo = string.Empty;
			object clienteCitta = string.Empty;
			object clienteProvincia = string.Empty;
			object clienteCap = string.Empty;
			object clienteNazione = string.Empty;
			object clientePartitaIva = string.Empty;
			object clienteCodiceFiscale = string.Empty;
			object clienteTelefono = string.Empty;

			// Card, validity, category, VAT and note fields are read for every document type. The
			// name and address fields below are read only for non-invoice documents.
			object clienteCodiceTesseraGT = rigaTestata["Cliente.Anagrafica.CodiceTessera"];
			object clienteCodiceTesseraABarreGT = rigaTestata["Cliente.Anagrafica.CodiceTesseraABarre"];
			object clienteSempreAttivoGT = rigaTestata["Cliente.Anagrafica.IsSempreAttivo"];
			object clienteInizioValiditaGT = rigaTestata["Cliente.Anagrafica.InizioValidita"];
			object clienteFineValiditaGT = rigaTestata["Cliente.Anagrafica.FineValidita"];
			object clienteCategoriaNomeGT = rigaTestata["Cliente.Categoria.Nome"];
			object clienteAliquotaIvaNomeGT = rigaTestata["Cliente.AliquotaIVA.Nome"];
			object clienteAliquotaIvaPercentualeGT = rigaTestata["Cliente.AliquotaIVA.Percentuale"];
			object clienteNoteGT = rigaTestata["Cliente.Anagrafica.Note"];


			// object.Equals compares the column value with the literal "Fattura". For that value
			// the customer name, address and tax code entries stay empty. Any other value,
			// including DBNull, copies them from the row.
			if (!Equals(rigaTestata["TipoDocumentoConto"], "Fattura"))
			{
				clienteRagioneSociale = rigaTestata["Cliente.Anagrafica.RagioneSociale"];
				clienteIndirizzo = rigaTestata["Cliente.Anagrafica.Indirizzo"];
				clienteCitta = rigaTestata["Cliente.Anagrafica.Citta"];
				clienteProvincia = rigaTestata["Cliente.Anagrafica.Provincia"];
				clienteCap = rigaTestata["Cliente.Anagrafica.Cap"];
				clienteNazione = rigaTestata["Cliente.Anagrafica.Nazione"];
				clientePartitaIva = rigaTestata["Cliente.Anagrafica.PartitaIva"];
				clienteCodiceFiscale = rigaTestata["Cliente.Anagrafica.CodiceFiscale"];
			}

			// The phone is read outside the invoice check, so it is filled for every document
			// type.
			clienteTelefono = rigaTestata["Cliente.Anagrafica.Telefono"];


			// GT
			object cameraPrenotazioneHotel = rigaTestata["Camera.IdPrenotazioneHotel"];
			// These table and room values are read unconditionally and emitted later with plain
			// ToString.
			object cameraClienteCodice = rigaTestata["Camera.ClienteCodice"];
			object Coperto = rigaTestata["Coperto"];
			object numeroCoperti = rigaTestata["NumeroCoperti"];
			object numeroCamera = rigaTestata["Camera.Numero"];
			object progressivoComanda = rigaTestata["ProgressivoComanda"];

			// PAGAMENTI
			object tipoPagamento1 = rigaTestata["Pagamento1.TipoPagamento"];
			// The five payment slots are read in parallel arrays of type, amount and IsCaparra
			// flag. They are combined pairwise further down.
			object tipoPagamento2 = rigaTestata["Pagamento2.TipoPagamento"];
			object tipoPagamento3 = rigaTestata["Pagamento3.TipoPagamento"];
			object tipoPagamento4 = rigaTestata["Pagamento4.TipoPagamento"];
			object tipoPagamento5 = rigaTestata["Pagamento5.TipoPagamento"];
			object importoPagamento1 = rigaTestata["Pagamento1.Importo"];
			object importoPagamento2 = rigaTestata["Pagamento2.Importo"];
			object importoPagamento3 = rigaTestata["Pagamento3.Importo"];
			object importoPagamento4 = rigaTestata["Pagamento4.Importo"];
			object importoPagamento5 = rigaTestata["Pagamento5.Importo"];
			// The IsCaparra flags never appear in the output. They only decide whether the amount
			// of the same slot is printed.
			object isCaparraPagamento1 = rigaTestata["Pagamento1.IsCaparra"];
			object isCaparraPagamento2 = rigaTestata["Pagamento2.IsCaparra"];
			object isCaparraPagamento3 = rigaTestata["Pagamento3.IsCaparra"];
			object isCaparraPagamento4 = rigaTestata["Pagamento4.IsCaparra"];
			object isCaparraPagamento5 = rigaTestata["Pagamento5.IsCaparra"];
			// FINE PAGAMENTI

			// CHIUSURA
			object mancia = rigaTestata["Mancia"];
			// Mancia is later cast to decimal and formatted with "N". AbbuonoFinale and
			// ScontoRighe are emitted with plain ToString.
			object abbuonoFinale = rigaTestata["AbbuonoFinale"];
			// FINE CHIUSURA

			object scontoRighe = rigaTestata["ScontoRighe"];

			// Declared as object so it can hold the column value directly. It stays string.Empty
			// when neither operator column is present and non-null.
			object nomeOperatore = string.Empty;
			string nomeSala = string.Empty;
			string NumeroTavolo = string.Empty;
			string nomeCameriere = string.Empty;
			string nomeReparto = string.Empty;
			string nomeArea = string.Empty;
			string nomeCassa = string.Empty;

			// Sub-account fields default to empty strings. Each one is overwritten only when its
			// column exists and holds a value, so a table without these columns still produces
			// every key.
			string sottocontoRagioneSociale = string.Empty;
			string sottocontoPartitaIva = string.Empty;
			string sottocontoCodiceFiscale = string.Empty;
			string sottocontoIndirizzo = string.Empty;
			string sottocontoCitta = string.Empty;
			string sottocontoProvincia = string.Empty;
			string sottocontoCap = string.Empty;
			string sottocontoNazione = string.Empty;
			string sottocontoCodiceTessera = string.Empty;
			string sottocontoCodiceTesseraABarre = string.Empty;
			string sottocontoSempreAttivo = string.Empty;
			string sottocontoInizioValidita = string.Empty;
			string sottocontoFineValidita = string.Empty;
			string sottocontoCategoriaNome = string.Empty;
			string sottocontoAliquotaIvaNome = string.Empty;
			string sottocontoAliquotaIvaPercentuale = string.Empty;
			string sottocontoNote = string.Empty;
			string riepilogoBuoniPasto = string.Empty;

			string riepilogoRisorse = string.Empty;
			string pAEIgibilitaIva = string.Empty;
			string TipoAsporto = string.Empty;
			string intestazione1 = string.Empty;
			string intestazione2 = string.Empty;
			string intestazione3 = string.Empty;
			string ponyExpress = string.Empty;
			string noteComanda = string.Empty;
			string clienteCodiceCustom = string.Empty;
			string custom1 = string.Empty;
			string custom2 = string.Empty;

			// Starts as null rather than an empty string. The null/DBNull test when the entry is
			// added turns this default into an empty string.
			object pager = null;

			string totalePromozione = string.Empty;
			string totaleNoPromozione = string.Empty;
			string restoCaparra = string.Empty;
			string commessi = string.Empty;

			// The deposit columns for three slots plus totals have no existence check, so they are
			// required. The dates among them are cast to DateTime when emitted.
			object caparra1ImportoUtilizzato = rigaTestata["Caparra1.Utilizzo"];
			object caparra1ImportoResiduo = rigaTestata["Caparra1.Importo"];
			object caparra1Data = rigaTestata["Caparra1.DataGestione"];
			object caparra1Numero = rigaTestata["Caparra1.Numero"];
			object caparra1Serie = rigaTestata["Caparra1.Serie"];
			object caparra1Scadenza = rigaTestata["Caparra1.Scadenza"];
			object caparra2ImportoUtilizzato = rigaTestata["Caparra2.Utilizzo"];
			object caparra2ImportoResiduo = rigaTestata["Caparra2.Importo"];
			object caparra2Data = rigaTestata["Caparra2.DataGestione"];
			object caparra2Numero = rigaTestata["Caparra2.Numero"];
			object caparra2Serie = rigaTestata["Caparra2.Serie"];
			object caparra2Scadenza = rigaTestata["Caparra2.Scadenza"];
			object caparra3ImportoUtilizzato = rigaTestata["Caparra3.Utilizzo"];
			object caparra3ImportoResiduo = rigaTestata["Caparra3.Importo"];
			object caparra3Data = rigaTestata["Caparra3.DataGestione"];
			object caparra3Numero = rigaTestata["Caparra3.Numero"];
			object caparra3Serie = rigaTestata["Caparra3.Serie"];
			object caparra3Scadenza = rigaTestata["Caparra3.Scadenza"];
			object caparraTotImportoUtilizzato = rigaTestata["CaparraTot.Utilizzo"];
			object caparraTotImportoResiduo = rigaTestata["CaparraTot.Importo"];
			// Missing values of TotalePezzi become "0" rather than an empty string when the entry
			// is added.
			object totalePezzi = rigaTestata["TotalePezzi"];

			// The operator name is taken from the first of the two candidate columns that exists
			// and holds a value. If "Operatore Ragione sociale" is present but DBNull, the
			// Personale column is used instead.
			if (rigaTestata.Table.Columns.Contains("Operatore Ragione sociale") &&
				rigaTestata["Operatore Ragione sociale"] != null && rigaTestata["Operatore Ragione sociale"] != DBNull.Value)
				nomeOperatore = rigaTestata["Operatore Ragione sociale"];
			else if (rigaTestata.Table.Columns.Contains("Personale.Anagrafica.RagioneSociale") &&
				rigaTestata["Personale.Anagrafica.RagioneSociale"] != null && rigaTestata["Personale.Anagrafica.RagioneSociale"] != DBNull.Value)
				nomeOperatore = rigaTestata["Personale.Anagrafica.RagioneSociale"];

			// The optional-column pattern used from here on is: check the column exists, reject
			// null and DBNull, then cast. A direct (string) cast throws InvalidCastException if
			// the column holds a different type.
			if (rigaTestata.Table.Columns.Contains("Tavolo.Sala.Nome") &&
				rigaTestata["Tavolo.Sala.Nome"] != null && rigaTestata["Tavolo.Sala.Nome"] != DBNull.Value)
				nomeSala = (string)rigaTestata["Tavolo.Sala.Nome"];

			if (rigaTestata.Table.Columns.Contains("Tavolo.Numero") &&
				rigaTestata["Tavolo.Numero"] != null && rigaTestata["Tavolo.Numero"] != DBNull.Value)
				NumeroTavolo = (string)rigaTestata["Tavolo.Numero"];

			if (rigaTestata.Table.Columns.Contains("Tavolo.Cameriere.Anagrafica.RagioneSociale") &&
				rigaTestata["Tavolo.Cameriere.Anagrafica.RagioneSociale"] != null && rigaTestata["Tavolo.Cameriere.Anagrafica.RagioneSociale"] != DBNull.Value)
				nomeCameriere = (string)rigaTestata["Tavolo.Cameriere.Anagrafica.RagioneSociale"];

			// Reparto and Area check only for DBNull before the string cast. Otherwise they follow
			// the same optional-column rule.
			if (rigaTestata.Table.Columns.Contains("Reparto Nome") && rigaTestata["Reparto Nome"] != DBNull.Value)
				nomeReparto = (string)rigaTestata["Reparto Nome"];

			if (rigaTestata.Table.Columns.Contains("Area.Nome") && rigaTestata["Area.Nome"] != DBNull.Value)
				nomeArea = (string)rigaTestata["Area.Nome"];

			// The column name contains a space, as does "Reparto Nome". Names must match the
			// table's column names exactly, since Contains is used as the gate.
			if (rigaTestata.Table.Columns.Contains("Punto cassa") && rigaTestata["Punto cassa"] != null &&
				rigaTestata["Punto cassa"] != DBNull.Value)
				nomeCassa = (string)rigaTestata["Punto cassa"];


			// Each sub-account column is handled independently. A row can fill some sub-account
			// entries and leave the others empty.
			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.RagioneSociale") &&
				rigaTestata["Sottoconto.Anagrafica.RagioneSociale"] != null && rigaTestata["Sottoconto.Anagrafica.RagioneSociale"] != DBNull.Value)
				sottocontoRagioneSociale = (string)rigaTestata["Sottoconto.Anagrafica.RagioneSociale"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.PartitaIva") &&
				rigaTestata["Sottoconto.Anagrafica.PartitaIva"] != null && rigaTestata["Sottoconto.Anagrafica.PartitaIva"] != DBNull.Value)
				sottocontoPartitaIva = (string)rigaTestata["Sottoconto.Anagrafica.PartitaIva"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.CodiceFiscale") &&
				rigaTestata["Sottoconto.Anagrafica.CodiceFiscale"] != null && rigaTestata["Sottoconto.Anagrafica.CodiceFiscale"] != DBNull.Value)
				sottocontoCodiceFiscale = (string)rigaTestata["Sottoconto.Anagrafica.CodiceFiscale"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.Indirizzo") &&
				rigaTestata["Sottoconto.Anagrafica.Indirizzo"] != null && rigaTestata["Sottoconto.Anagrafica.Indirizzo"] != DBNull.Value)
				sottocontoIndirizzo = (string)rigaTestata["Sottoconto.Anagrafica.Indirizzo"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.Citta") &&
				rigaTestata["Sottoconto.Anagrafica.Citta"] != null && rigaTestata["Sottoconto.Anagrafica.Citta"] != DBNull.Value)
				sottocontoCitta = (string)rigaTestata["Sottoconto.Anagrafica.Citta"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.Provincia") &&
				rigaTestata["Sottoconto.Anagrafica.Provincia"] != null && rigaTestata["Sottoconto.Anagrafica.Provincia"] != DBNull.Value)
				sottocontoProvincia = (string)rigaTestata["Sottoconto.Anagrafica.Provincia"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.Cap") &&
				rigaTestata["Sottoconto.Anagrafica.Cap"] != null && rigaTestata["Sottoconto.Anagrafica.Cap"] != DBNull.Value)
				sottocontoCap = (string)rigaTestata["Sottoconto.Anagrafica.Cap"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.Nazione") &&
				rigaTestata["Sottoconto.Anagrafica.Nazione"] != null && rigaTestata["Sottoconto.Anagrafica.Nazione"] != DBNull.Value)
				sottocontoNazione = (string)rigaTestata["Sottoconto.Anagrafica.Nazione"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.CodiceTessera") &&
				rigaTestata["Sottoconto.Anagrafica.CodiceTessera"] != null && rigaTestata["Sottoconto.Anagrafica.CodiceTessera"] != DBNull.Value)
				sottocontoCodiceTessera = (string)rigaTestata["Sottoconto.Anagrafica.CodiceTessera"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.CodiceTesseraABarre") &&
				rigaTestata["Sottoconto.Anagrafica.CodiceTesseraABarre"] != null && rigaTestata["Sottoconto.Anagrafica.CodiceTesseraABarre"] != DBNull.Value)
				sottocontoCodiceTesseraABarre = (string)rigaTestata["Sottoconto.Anagrafica.CodiceTesseraABarre"];

			// Converted with ToString instead of a cast, so a boolean column yields "True" or
			// "False".
			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.IsSempreAttivo") &&
				rigaTestata["Sottoconto.Anagrafica.IsSempreAttivo"] != null && rigaTestata["Sottoconto.Anagrafica.IsSempreAttivo"] != DBNull.Value)
				sottocontoSempreAttivo = rigaTestata["Sottoconto.Anagrafica.IsSempreAttivo"].ToString();

			// The validity dates are cast to DateTime and rendered with ToShortDateString, so
			// their format follows the current culture. The customer validity dates use plain
			// ToString, which includes the time part.
			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.InizioValidita") &&
				rigaTestata["Sottoconto.Anagrafica.InizioValidita"] != null && rigaTestata["Sottoconto.Anagrafica.InizioValidita"] != DBNull.Value)
				sottocontoInizioValidita = ((DateTime)rigaTestata["Sottoconto.Anagrafica.InizioValidita"]).ToShortDateString();

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.FineValidita") &&
				rigaTestata["Sottoconto.Anagrafica.FineValidita"] != null && rigaTestata["Sottoconto.Anagrafica.FineValidita"] != DBNull.Value)
				sottocontoFineValidita = ((DateTime)rigaTestata["Sottoconto.Anagrafica.FineValidita"]).ToShortDateString();

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Categoria.Nome") &&
				rigaTestata["Sottoconto.Categoria.Nome"] != null && rigaTestata["Sottoconto.Categoria.Nome"] != DBNull.Value)
				sottocontoCategoriaNome = (string)rigaTestata["Sottoconto.Categoria.Nome"];

			if (rigaTestata.Table.Columns.Contains("Sottoconto.AliquotaIVA.Nome") &&
				rigaTestata["Sottoconto.AliquotaIVA.Nome"] != null && rigaTestata["Sottoconto.AliquotaIVA.Nome"] != DBNull.Value)
				sottocontoAliquotaIvaNome = (string)rigaTestata["Sottoconto.AliquotaIVA.Nome"];

			// The percentage is rendered with its type's default ToString, with no fixed number of
			// decimals.
			if (rigaTestata.Table.Columns.Contains("Sottoconto.AliquotaIVA.Percentuale") &&
				rigaTestata["Sottoconto.AliquotaIVA.Percentuale"] != null && rigaTestata["Sottoconto.AliquotaIVA.Percentuale"] != DBNull.Value)
				sottocontoAliquotaIvaPercentuale = rigaTestata["Sottoconto.AliquotaIVA.Percentuale"].ToString();

			if (rigaTestata.Table.Columns.Contains("Sottoconto.Anagrafica.Note") &&
				rigaTestata["Sottoconto.Anagrafica.Note"] != null && rigaTestata["Sottoconto.Anagrafica.Note"] != DBNull.Value)
				sottocontoNote = rigaTestata["Sottoconto.Anagrafica.Note"].ToString();

			// The summary text is copied as is; any line breaks it contains are not changed here.
			if (rigaTestata.Table.Columns.Contains("RiepilogoRisorse") &&
				rigaTestata["RiepilogoRisorse"] != null && rigaTestata["RiepilogoRisorse"] != DBNull.Value)
				riepilogoRisorse = (string)rigaTestata["RiepilogoRisorse"];

			if (rigaTestata.Table.Columns.Contains("PAEsigibilitaIva") &&
				rigaTestata["PAEsigibilitaIva"] != null && rigaTestata["PAEsigibilitaIva"] != DBNull.Value)
				pAEIgibilitaIva = (string)rigaTestata["PAEsigibilitaIva"];

			if (rigaTestata.Table.Columns.Contains("Comanda.TipoAsporto") &&
				rigaTestata["Comanda.TipoAsporto"] != null && rigaTestata["Comanda.TipoAsporto"] != DBNull.Value)
				TipoAsporto = (string)rigaTestata["Comanda.TipoAsporto"];

			if (rigaTestata.Table.Columns.Contains("Comanda.Intestazione1") &&
				rigaTestata["Comanda.Intestazione1"] != null && rigaTestata["Comanda.Intestazione1"] != DBNull.Value)
				intestazione1 = (string)rigaTestata["Comanda.Intestazione1"];

			if (rigaTestata.Table.Columns.Contains("Comanda.Intestazione2") &&
				rigaTestata["Comanda.Intestazione2"] != null && rigaTestata["Comanda.Intestazione2"] != DBNull.Value)
				intestazione2 = (string)rigaTestata["Comanda.Intestazione2"];

			if (rigaTestata.Table.Columns.Contains("Comanda.Intestazione3") &&
				rigaTestata["Comanda.Intestazione3"] != null && rigaTestata["Comanda.Intestazione3"] != DBNull.Value)
				intestazione3 = (string)rigaTestata["Comanda.Intestazione3"];

			// Kept as object because no string cast is applied. It becomes a string only when the
			// ComandaPager entry is added.
			if (rigaTestata.Table.Columns.Contains("Comanda.Pager") &&
				rigaTestata["Comanda.Pager"] != null && rigaTestata["Comanda.Pager"] != DBNull.Value)
				pager = rigaTestata["Comanda.Pager"];

			if (rigaTestata.Table.Columns.Contains("Comanda.PonyExpress") &&
				rigaTestata["Comanda.PonyExpress"] != null && rigaTestata["Comanda.PonyExpress"] != DBNull.Value)
				ponyExpress = (string)rigaTestata["Comanda.PonyExpress"];

			if (rigaTestata.Table.Columns.Contains("Comanda.Note") &&
				rigaTestata["Comanda.Note"] != null && rigaTestata["Comanda.Note"] != DBNull.Value)
				noteComanda = (string)rigaTestata["Comanda.Note"];

			// The same optional-column pattern applies to the custom code and the two custom
			// fields. Each is a separate column check.
			if (rigaTestata.Table.Columns.Contains("Cliente.CodiceCustom") &&
				rigaTestata["Cliente.CodiceCustom"] != null && rigaTestata["Cliente.CodiceCustom"] != DBNull.Value)
				clienteCodiceCustom = (string)rigaTestata["Cliente.CodiceCustom"];

			if (rigaTestata.Table.Columns.Contains("Custom1") &&
				rigaTestata["Custom1"] != null && rigaTestata["Custom1"] != DBNull.Value)
				custom1 = (string)rigaTestata["Custom1"];

			if (rigaTestata.Table.Columns.Contains("Custom2") &&
				rigaTestata["Custom2"] != null && rigaTestata["Custom2"] != DBNull.Value)
				custom2 = (string)rigaTestata["Custom2"];

			// Cast to decimal and formatted with "N", which uses the current culture's group
			// separator and default decimal digits. For example, 1234.5 becomes "1,234.50" under
			// en-US or "1.234,50" under it-IT.
			if (rigaTestata.Table.Columns.Contains("TotalePromozione") && rigaTestata["TotalePromozione"] != null &&
				rigaTestata["TotalePromozione"] != DBNull.Value)
				totalePromozione = ((decimal)rigaTestata["TotalePromozione"]).ToString("N");

			if (rigaTestata.Table.Columns.Contains("TotaleNoPromozione") && rigaTestata["TotaleNoPromozione"] != null &&
				rigaTestata["TotaleNoPromozione"] != DBNull.Value)
				totaleNoPromozione = ((decimal)rigaTestata["TotaleNoPromozione"]).ToString("N");

			if (rigaTestata.Table.Columns.Contains("RestoCaparra") && rigaTestata["RestoCaparra"] != null &&
				rigaTestata["RestoCaparra"] != DBNull.Value)
				restoCaparra = ((decimal)rigaTestata["RestoCaparra"]).ToString("N");

			// Commessi and RiepilogoBuoniPasto are cast to string, so these columns must hold text
			// when present.
			if (rigaTestata.Table.Columns.Contains("Commessi") && rigaTestata["Commessi"] != null && rigaTestata["Commessi"] != DBNull.Value)
				commessi = (string)rigaTestata["Commessi"];

			if (rigaTestata.Table.Columns.Contains("RiepilogoBuoniPasto") && rigaTestata["RiepilogoBuoniPasto"] != null && rigaTestata["RiepilogoBuoniPasto"] != DBNull.Value)
				riepilogoBuoniPasto = (string)rigaTestata["RiepilogoBuoniPasto"];

			// OID is required. A DBNull value gives an empty string through ToString.
			string idConto = rigaTestata["OID"].ToString();

			#region popolamento collectionCarteFedelta

			// Each promotion slot adds its three keys in both branches, so the key set is fixed.
			// With no name, Valore and Descrizione are forced empty even when the row has values
			// for them.
			if (promozione1Nome != null && promozione1Nome != DBNull.Value)
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomePromozione1, promozione1Nome.ToString());

				// Valore is emitted only when present. Descrizione goes through ToString, which
				// gives an empty string for DBNull.
				if (promozione1Valore != null && promozione1Valore != DBNull.Value)
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione1, promozione1Valore.ToString());
				else
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione1, string.Empty);

				if (promozione1Nome != null && promozione1Nome != DBNull.Value)
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione1, promozione1Descrizione.ToString());
				else
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione1, string.Empty);
			}
			else
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomePromozione1, string.Empty);
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione1, string.Empty);
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione1, string.Empty);
			}

			// Slot 2 uses the same rule, based only on whether Promozione2.Nome has a value.
			if (promozione2Nome != null && promozione2Nome != DBNull.Value)
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomePromozione2, promozione2Nome.ToString());

				if (promozione2Valore != null && promozione2Valore != DBNull.Value)
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione2, promozione2Valore.ToString());
				else
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione2, string.Empty);

				if (promozione2Nome != null && promozione2Nome != DBNull.Value)
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione2, promozione2Descrizione.ToString());
				else
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione2, string.Empty);
			}
			else
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomePromozione2, string.Empty);
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione2, string.Empty);
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione2, string.Empty);
			}

			// Slot 3 uses the same rule, based only on whether Promozione3.Nome has a value.
			if (promozione3Nome != null && promozione3Nome != DBNull.Value)
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomePromozione3, promozione3Nome.ToString());

				if (promozione3Valore != null && promozione3Valore != DBNull.Value)
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione3, promozione3Valore.ToString());
				else
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione3, string.Empty);

				if (promozione3Nome != null && promozione3Nome != DBNull.Value)
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione3, promozione3Descrizione.ToString());
				else
					valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione3, string.Empty);
			}
			else
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomePromozione3, string.Empty);
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ValorePromozione3, string.Empty);
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DescrizionePromozione3, string.Empty);
			}

			#endregion

			// This is the progressive number prefixed by TagRigaBarcode. For a number "42", the
			// result is TagRigaBarcode followed by "42".
			string numeroProgressivoBarcode = (numeroProgressivo != null && numeroProgressivo != DBNull.Value) ?
				TagRigaBarcode + numeroProgressivo.ToString() : string.Empty;
			// Null or DBNull series values become an empty string, which the check below treats as
			// having no series.
			string serieString = (serie != null && serie != DBNull.Value) ? serie.ToString() : string.Empty;

			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NumeroProgressivo, (numeroProgressivo != null && numeroProgressivo != DBNull.Value) ? numeroProgressivo.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NumeroProgressivoBarcode, numeroProgressivoBarcode);

			// With series "A", the combined barcode text is TagRigaBarcode + "42" + "-A". With no
			// series, it is identical to NumeroProgressivoBarcode.
			if (!String.IsNullOrEmpty(serieString))
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NumeroProgressivoSerieBarcode, numeroProgressivoBarcode + "-" + serieString);
			}
			else
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NumeroProgressivoSerieBarcode, numeroProgressivoBarcode);
			}

			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Serie, serieString);
			// From here on, most nullable columns follow one rule: a null or DBNull value gives an
			// empty string, and anything else gives the value's ToString.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.IDScontrinoParlante, (idScontrinoParlante != null && idScontrinoParlante != DBNull.Value) ? idScontrinoParlante.ToString() : string.Empty);

			// Points are emitted as raw ToString of the column value, with no culture-specific
			// number formatting.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiMovimentati1, (puntiMovimentati1 != null && puntiMovimentati1 != DBNull.Value) ? puntiMovimentati1.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiMovimentati2, (puntiMovimentati2 != null && puntiMovimentati2 != DBNull.Value) ? puntiMovimentati2.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiMovimentati3, (puntiMovimentati3 != null && puntiMovimentati3 != DBNull.Value) ? puntiMovimentati3.ToString() : string.Empty);

			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SaldoPuntiIniziale1, (puntiBase1 != null && puntiBase1 != DBNull.Value) ? puntiBase1.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SaldoPuntiIniziale2, (puntiBase2 != null && puntiBase2 != DBNull.Value) ? puntiBase2.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SaldoPuntiIniziale3, (puntiBase3 != null && puntiBase3 != DBNull.Value) ? puntiBase3.ToString() : string.Empty);

			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiDaAccumulare1, (puntiGuadagnati1 != null && puntiGuadagnati1 != DBNull.Value) ? puntiGuadagnati1.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiDaAccumulare2, (puntiGuadagnati2 != null && puntiGuadagnati2 != DBNull.Value) ? puntiGuadagnati2.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiDaAccumulare3, (puntiGuadagnati3 != null && puntiGuadagnati3 != DBNull.Value) ? puntiGuadagnati3.ToString() : string.Empty);

			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiUtilizzatiSpesa1, (puntiSpesi1 != null && puntiSpesi1 != DBNull.Value) ? puntiSpesi1.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiUtilizzatiSpesa2, (puntiSpesi2 != null && puntiSpesi2 != DBNull.Value) ? puntiSpesi2.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PuntiUtilizzatiSpesa3, (puntiSpesi3 != null && puntiSpesi3 != DBNull.Value) ? puntiSpesi3.ToString() : string.Empty);

			// The active price list name is emitted as text, or as an empty string when absent.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomeListino, (nomeListino != null && nomeListino != DBNull.Value) ? nomeListino.ToString() : string.Empty);

			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Nota, (nota != null && nota != DBNull.Value) ? nota.ToString() : string.Empty);

			// The room number and order counter appear as they are stored, converted with
			// ToString.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NumeroCamera, (numeroCamera != null && numeroCamera != DBNull.Value) ? numeroCamera.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ProgressivoComanda, (progressivoComanda != null && progressivoComanda != DBNull.Value) ? progressivoComanda.ToString() : string.Empty);

			// For invoices these values are the string.Empty defaults, which pass the test and
			// yield empty entries. For other documents the column value or its DBNull decides the
			// result.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteRagioneSociale, (clienteRagioneSociale != null && clienteRagioneSociale != DBNull.Value) ? clienteRagioneSociale.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteIndirizzo, (clienteIndirizzo != null && clienteIndirizzo != DBNull.Value) ? clienteIndirizzo.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteCitta, (clienteCitta != null && clienteCitta != DBNull.Value) ? clienteCitta.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteProvincia, (clienteProvincia != null && clienteProvincia != DBNull.Value) ? clienteProvincia.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteCap, (clienteCap != null && clienteCap != DBNull.Value) ? clienteCap.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteTelefono, (clienteTelefono != null && clienteTelefono != DBNull.Value) ? clienteTelefono.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteNazione, (clienteNazione != null && clienteNazione != DBNull.Value) ? clienteNazione.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClientePartitaIva, (clientePartitaIva != null && clientePartitaIva != DBNull.Value) ? clientePartitaIva.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteCodiceFiscale, (clienteCodiceFiscale != null && clienteCodiceFiscale != DBNull.Value) ? clienteCodiceFiscale.ToString() : string.Empty);
			// The card and validity fields come from the unconditional reads above, so they are
			// filled even for invoices.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteCodiceTessera, (clienteCodiceTesseraGT != null && clienteCodiceTesseraGT != DBNull.Value) ? clienteCodiceTesseraGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteCodiceTesseraABarre, (clienteCodiceTesseraABarreGT != null && clienteCodiceTesseraABarreGT != DBNull.Value) ? clienteCodiceTesseraABarreGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteSempreAttivo, (clienteSempreAttivoGT != null && clienteSempreAttivoGT != DBNull.Value) ? clienteSempreAttivoGT.ToString() : string.Empty);
			// A DateTime here goes through plain ToString, giving the current culture's date and
			// time. This differs from the short dates used for the sub-account.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteInizioValidita, (clienteInizioValiditaGT != null && clienteInizioValiditaGT != DBNull.Value) ? clienteInizioValiditaGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteFineValidita, (clienteFineValiditaGT != null && clienteFineValiditaGT != DBNull.Value) ? clienteFineValiditaGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteCategoriaNome, (clienteCategoriaNomeGT != null && clienteCategoriaNomeGT != DBNull.Value) ? clienteCategoriaNomeGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteAliquotaIvaNome, (clienteAliquotaIvaNomeGT != null && clienteAliquotaIvaNomeGT != DBNull.Value) ? clienteAliquotaIvaNomeGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteAliquotaIvaPercentuale, (clienteAliquotaIvaPercentualeGT != null && clienteAliquotaIvaPercentualeGT != DBNull.Value) ? clienteAliquotaIvaPercentualeGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteNote, (clienteNoteGT != null && clienteNoteGT != DBNull.Value) ? clienteNoteGT.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.CameraPrenotazioneHotel, (cameraPrenotazioneHotel != null && cameraPrenotazioneHotel != DBNull.Value) ? cameraPrenotazioneHotel.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.CameraClienteCodice, (cameraClienteCodice != null && cameraClienteCodice != DBNull.Value) ? cameraClienteCodice.ToString() : string.Empty);
			// The cover charge and cover count are emitted unformatted, as their column types
			// render them.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Coperto, (Coperto != null && Coperto != DBNull.Value) ? Coperto.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NumeroCoperti, (numeroCoperti != null && numeroCoperti != DBNull.Value) ? numeroCoperti.ToString() : string.Empty);

			// nomeOperatore is either string.Empty or the raw column value chosen by the fallback
			// above.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomeOperatore, (nomeOperatore != null && nomeOperatore != DBNull.Value) ? nomeOperatore.ToString() : string.Empty);

			// Payment types are always emitted when present, even when the matching amount is
			// suppressed below.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TipoPagamento1, (tipoPagamento1 != null && tipoPagamento1 != DBNull.Value) ? tipoPagamento1.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TipoPagamento2, (tipoPagamento2 != null && tipoPagamento2 != DBNull.Value) ? tipoPagamento2.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TipoPagamento3, (tipoPagamento3 != null && tipoPagamento3 != DBNull.Value) ? tipoPagamento3.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TipoPagamento4, (tipoPagamento4 != null && tipoPagamento4 != DBNull.Value) ? tipoPagamento4.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TipoPagamento5, (tipoPagamento5 != null && tipoPagamento5 != DBNull.Value) ? tipoPagamento5.ToString() : string.Empty);

			// An amount is printed only when the amount exists and IsCaparra is present and false.
			// For example, amount 20.00 with IsCaparra true gives an empty entry. A DBNull
			// IsCaparra also gives an empty entry, because the && chain stops before the bool
			// cast.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ImportoPagamento1, (importoPagamento1 != null && importoPagamento1 != DBNull.Value && isCaparraPagamento1 != null && isCaparraPagamento1 != DBNull.Value && !(bool)isCaparraPagamento1) ? importoPagamento1.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ImportoPagamento2, (importoPagamento2 != null && importoPagamento2 != DBNull.Value && isCaparraPagamento2 != null && isCaparraPagamento2 != DBNull.Value && !(bool)isCaparraPagamento2) ? importoPagamento2.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ImportoPagamento3, (importoPagamento3 != null && importoPagamento3 != DBNull.Value && isCaparraPagamento3 != null && isCaparraPagamento3 != DBNull.Value && !(bool)isCaparraPagamento3) ? importoPagamento3.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ImportoPagamento4, (importoPagamento4 != null && importoPagamento4 != DBNull.Value && isCaparraPagamento4 != null && isCaparraPagamento4 != DBNull.Value && !(bool)isCaparraPagamento4) ? importoPagamento4.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ImportoPagamento5, (importoPagamento5 != null && importoPagamento5 != DBNull.Value && isCaparraPagamento5 != null && isCaparraPagamento5 != DBNull.Value && !(bool)isCaparraPagamento5) ? importoPagamento5.ToString() : string.Empty);

			// The tip is the only closing value formatted with "N". It is cast to decimal, so the
			// column must hold a decimal when it has a value.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Mancia, (mancia != null && mancia != DBNull.Value) ? ((decimal)mancia).ToString("N") : string.Empty);
			// The final rounding and line discount are left as raw ToString output, not
			// culture-formatted like the tip.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.AbbuonoFinale, (abbuonoFinale != null && abbuonoFinale != DBNull.Value) ? abbuonoFinale.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ScontoRighe, (scontoRighe != null && scontoRighe != DBNull.Value) ? scontoRighe.ToString() : string.Empty);

			// Both separator entries are a run of dashes as long as numColonne. For example, 40
			// gives 40 '-' characters. Zero gives an empty string, and a negative value makes the
			// string constructor throw ArgumentOutOfRangeException.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SeparatoreCollegato, new string('-', numColonne));
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Separatore, new string('-', numColonne));

			// These locals are already strings, empty unless their optional column supplied a
			// value, so they are added without further checks.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomeSala, nomeSala);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NumeroTavolo, NumeroTavolo);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomeCameriere, nomeCameriere);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomeReparto, nomeReparto);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomeArea, nomeArea);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.NomeCassa, nomeCassa);

			// The sub-account entries are added in a different order from their reads. Order does
			// not matter because lookup is by key.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoRagioneSociale, sottocontoRagioneSociale);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoPartitaIva, sottocontoPartitaIva);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoCodiceFiscale, sottocontoCodiceFiscale);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoIndirizzo, sottocontoIndirizzo);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoCitta, sottocontoCitta);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoCap, sottocontoCap);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoNazione, sottocontoNazione);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoProvincia, sottocontoProvincia);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoCodiceTessera, sottocontoCodiceTessera);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoCodiceTesseraABarre, sottocontoCodiceTesseraABarre);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoSempreAttivo, sottocontoSempreAttivo);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoInizioValidita, sottocontoInizioValidita);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoFineValidita, sottocontoFineValidita);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoCategoriaNome, sottocontoCategoriaNome);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoAliquotaIvaNome, sottocontoAliquotaIvaNome);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoAliquotaIvaPercentuale, sottocontoAliquotaIvaPercentuale);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.SottocontoNote, sottocontoNote);
			// The summaries, order fields and custom fields are all plain strings defaulted to
			// empty above.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.RiepilogoRisorse, riepilogoRisorse);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.PAEsigibilitaIva, pAEIgibilitaIva);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ComandaTipoAsporto, TipoAsporto);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ComandaIntestazione1, intestazione1);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ComandaIntestazione2, intestazione2);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ComandaIntestazione3, intestazione3);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ComandaPonyExpress, ponyExpress);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ComandaNote, noteComanda);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ClienteCodiceCustom, clienteCodiceCustom);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Custom1, custom1);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Custom2, custom2);

			// The pager value is converted here. It started as null and is set only when the
			// column holds a value.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ComandaPager, (pager != null && pager != DBNull.Value) ? pager.ToString() : string.Empty);

			// Deposit amounts use plain ToString. Deposit dates and due dates are cast to DateTime
			// and shown as culture-dependent short dates.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra1ImportoUtilizzato, (caparra1ImportoUtilizzato != null && caparra1ImportoUtilizzato != DBNull.Value) ? caparra1ImportoUtilizzato.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra1ImportoResiduo, (caparra1ImportoResiduo != null && caparra1ImportoResiduo != DBNull.Value) ? caparra1ImportoResiduo.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra1Data, (caparra1Data != null && caparra1Data != DBNull.Value) ? ((DateTime)caparra1Data).ToShortDateString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra1Numero, (caparra1Numero != null && caparra1Numero != DBNull.Value) ? caparra1Numero.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra1Serie, (caparra1Serie != null && caparra1Serie != DBNull.Value) ? caparra1Serie.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra1Scadenza, (caparra1Scadenza != null && caparra1Scadenza != DBNull.Value) ? ((DateTime)caparra1Scadenza).ToShortDateString() : string.Empty);

			// Deposit slot 2 follows the same rules as slot 1.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra2ImportoUtilizzato, (caparra2ImportoUtilizzato != null && caparra2ImportoUtilizzato != DBNull.Value) ? caparra2ImportoUtilizzato.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra2ImportoResiduo, (caparra2ImportoResiduo != null && caparra2ImportoResiduo != DBNull.Value) ? caparra2ImportoResiduo.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra2Data, (caparra2Data != null && caparra2Data != DBNull.Value) ? ((DateTime)caparra2Data).ToShortDateString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra2Numero, (caparra2Numero != null && caparra2Numero != DBNull.Value) ? caparra2Numero.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra2Serie, (caparra2Serie != null && caparra2Serie != DBNull.Value) ? caparra2Serie.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra2Scadenza, (caparra2Scadenza != null && caparra2Scadenza != DBNull.Value) ? ((DateTime)caparra2Scadenza).ToShortDateString() : string.Empty);

			// Deposit slot 3 follows the same rules as slot 1.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra3ImportoUtilizzato, (caparra3ImportoUtilizzato != null && caparra3ImportoUtilizzato != DBNull.Value) ? caparra3ImportoUtilizzato.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra3ImportoResiduo, (caparra3ImportoResiduo != null && caparra3ImportoResiduo != DBNull.Value) ? caparra3ImportoResiduo.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra3Data, (caparra3Data != null && caparra3Data != DBNull.Value) ? ((DateTime)caparra3Data).ToShortDateString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra3Numero, (caparra3Numero != null && caparra3Numero != DBNull.Value) ? caparra3Numero.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra3Serie, (caparra3Serie != null && caparra3Serie != DBNull.Value) ? caparra3Serie.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Caparra3Scadenza, (caparra3Scadenza != null && caparra3Scadenza != DBNull.Value) ? ((DateTime)caparra3Scadenza).ToShortDateString() : string.Empty);

			// The deposit totals follow the plain ToString rule.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.CaparraTotImportoUtilizzato, (caparraTotImportoUtilizzato != null && caparraTotImportoUtilizzato != DBNull.Value) ? caparraTotImportoUtilizzato.ToString() : string.Empty);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.CaparraTotImportoResiduo, (caparraTotImportoResiduo != null && caparraTotImportoResiduo != DBNull.Value) ? caparraTotImportoResiduo.ToString() : string.Empty);
			// This is the only entry whose fallback is "0" instead of an empty string.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TotalePezzi, (totalePezzi != null && totalePezzi != DBNull.Value) ? totalePezzi.ToString() : "0");
			// These three were formatted with "N" earlier and are empty when their optional column
			// is absent or null.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TotalePromozione, totalePromozione);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.TotaleNoPromozione, totaleNoPromozione);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.RestoCaparra, restoCaparra);
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Commessi, commessi);
			// idConto is always a string here, taken from the required OID column.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.IdConto, idConto);

			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.RiepilogoBuoniPasto, riepilogoBuoniPasto);
			// The item lines returned by GetDettagliVociConto are joined with "\r\n" into one
			// value. When details are not requested, the key is still added, with an empty value,
			// and dtElementi is not read.
			if (isAggiungiDettaglioVoci)
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DettaglioVociConto, String.Join("\r\n", GetDettagliVociConto(dtElementi, numColonne, lingua)));
			}
			else
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DettaglioVociConto, string.Empty);
			}


			// The VAT-exempt block is built only when the table is non-null and has at least one
			// row. Otherwise the key gets an empty string.
			if (dtElementiIvaEsente != null && dtElementiIvaEsente.Rows.Count > 0)
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ArticoliIvaEsente, GetArticoliIvaEsente(rigaTestata, dtElementiIvaEsente, numColonne, lingua));
			}
			else
			{
				valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.ArticoliIvaEsente, string.Empty);
			}


			// A single DateTime.Now is captured so that Data, Ora and DataOra describe the same
			// instant, even if a minute boundary passes between the three Adds.
			DateTime now = DateTime.Now;
			// Fixed format strings keep these three fields independent of the current culture,
			// unlike the short dates used above.
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Data, now.ToString("dd/MM/yyyy"));
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.Ora, now.ToString("HH:mm"));
			valoreCampoRigaCortesia.Add(TipoCampoRigaCortesia.DataOra, now.ToString("dd/MM/yyyy HH:mm"));

			// The returned dictionary holds the same key set for any input that gets this far.
			return valoreCampoRigaCortesia;
		}
	}
}
