/*
 * Prints an invoice on the configured fiscal printer from the first header row of a print job. It
 * first reads the customer's details from that row into strings, using empty strings for missing
 * values, and reads the total to pay. It then switches on the printer type, and for several types
 * also on the invoice-printing mode. Each branch casts the printer to its concrete class and
 * follows an open, body, close sequence. The body is either the job's preformatted text lines,
 * optionally extended with comodato lines, or the full fiscal receipt flow run by
 * StampaScontrinoFiscaleInterna. Many branches set the shared isPrimoComandoInviato field once the
 * opening command has gone out, and unsupported types or modes throw localized exceptions.
 */
using System;
using System.Collections.Generic;
using frwStampe;
using System.Data;
using System.Drawing;
using System.Reflection;
using frwComFacadeClient;
using System.Threading;

namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {
        /// <summary>
        /// Precondition: valore.Testata.Tabella must hold at least one row, and that row's table
        /// must have every column read below, including customer columns this printer type never
        /// uses. Output goes straight to sf, so a failure part way through leaves the device with a
        /// document already opened.
        /// </summary>
        private void StampaFatturaSuFiscale(frwStampe.IStampanteFiscale sf, ValoreStampa valore)
        {
            // The printer's capability flag gates the whole method. A printer without it reaches
            // the final else and throws before any column is read or any command is sent.
            if (sf.IsGestisceFattureSuFiscale)
            {
                // Only the first row is used as the invoice header. An empty table makes the Rows
                // indexer throw IndexOutOfRangeException before anything is printed.
                DataRow testata = valore.Testata.Tabella.Rows[0];

                // Each customer string starts empty, so the later string.IsNullOrEmpty checks
                // treat a null or DBNull column exactly like a blank one and skip that line.
                string clienteRagSoc = string.Empty;
                string clienteNome = string.Empty;
                string clienteCognome = string.Empty;
                string clientePartitaIVA = string.Empty;
                string clienteCodiceFiscale = string.Empty;
                string clienteCodiceTessera = string.Empty;
                string clienteIndirizzo = string.Empty;
                string clienteCitta = string.Empty;
                string clienteProvincia = string.Empty;
                string clienteCap = string.Empty;

                // The DataRow indexer throws ArgumentException for a column name the table lacks.
                // All ten customer columns must therefore exist even when the printer type in use
                // ignores most of them.
                object clienteRagSocObj = testata["Cliente.Anagrafica.RagioneSociale"];
                object clienteNomeObj = testata["Cliente.Anagrafica.Nome"];
                object clienteCognomeObj = testata["Cliente.Anagrafica.Cognome"];
                object clientePartitaIVAObj = testata["Cliente.Anagrafica.PartitaIva"];
                object clienteCodiceFiscaleObj = testata["Cliente.Anagrafica.CodiceFiscale"];
                object clienteCodiceTesseraObj = testata["Cliente.Anagrafica.CodiceTessera"];
                object clienteIndirizzoObj = testata["Cliente.Anagrafica.Indirizzo"];
                object clienteCittaObj = testata["Cliente.Anagrafica.Citta"];
                object clienteProvinciaObj = testata["Cliente.Anagrafica.Provincia"];
                object clienteCapObj = testata["Cliente.Anagrafica.Cap"];
                // Same pattern for each field below: null or DBNull leaves the empty default. Any
                // non-string value throws InvalidCastException on the direct cast instead of being
                // converted.
                if (clienteRagSocObj != null && clienteRagSocObj != DBNull.Value)
                {
                    clienteRagSoc = (string)clienteRagSocObj;
                }
                // The first and last name are read for every printer, but only the key/value
                // customer list in the SF20 branch uses them.
                if (clienteNomeObj != null && clienteNomeObj != DBNull.Value)
                {
                    clienteNome = (string)clienteNomeObj;
                }
                if (clienteCognomeObj != null && clienteCognomeObj != DBNull.Value)
                {
                    clienteCognome = (string)clienteCognomeObj;
                }
                if (clientePartitaIVAObj != null && clientePartitaIVAObj != DBNull.Value)
                {
                    clientePartitaIVA = (string)clientePartitaIVAObj;
                }
                if (clienteCodiceFiscaleObj != null && clienteCodiceFiscaleObj != DBNull.Value)
                {
                    clienteCodiceFiscale = (string)clienteCodiceFiscaleObj;
                }
                // The card code reaches only the plain-text customer lines of the XonXoff branch
                // and the file-printer branch.
                if (clienteCodiceTesseraObj != null && clienteCodiceTesseraObj != DBNull.Value)
                {
                    clienteCodiceTessera = (string)clienteCodiceTesseraObj;
                }
                if (clienteIndirizzoObj != null && clienteIndirizzoObj != DBNull.Value)
                {
                    clienteIndirizzo = (string)clienteIndirizzoObj;
                }
                if (clienteCittaObj != null && clienteCittaObj != DBNull.Value)
                {
                    clienteCitta = (string)clienteCittaObj;
                }
                if (clienteProvinciaObj != null && clienteProvinciaObj != DBNull.Value)
                {
                    clienteProvincia = (string)clienteProvinciaObj;
                }
                if (clienteCapObj != null && clienteCapObj != DBNull.Value)
                {
                    clienteCap = (string)clienteCapObj;
                }
                // This is a direct unbox with no DBNull guard. The column must hold a boxed
                // decimal, because an int, a double or DBNull throws InvalidCastException here,
                // before any printer command.
                decimal totaleOrdine = (decimal)testata["TotaleDaPagare"];



                // The configured printer type decides which concrete class sf is cast to below. A
                // type that does not match the actual printer object fails on the hard casts with
                // InvalidCastException.
                ImpostazioniStampante.TipoStampanteFiscale tipoStampanteFiscale = valore.ImpostazioniStampante.TipoFiscale;
                switch (tipoStampanteFiscale)
                {

                    // This branch has two paths. Mode 1 prints the preformatted text lines inside
                    // an invoice. Every other mode drives the full itemized flow through the ECR
                    // invoice commands.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
                        {
                            // Only Modalita1 takes the text path. Modalita2, Modalita3, Modalita4
                            // and any other value fall to the itemized else branch.
                            if (valore.ImpostazioniStampante.ModalitaStampaFatturaSuFiscale == ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita1)
                            {
                                // The invoice is opened with an empty code and the order total,
                                // and the same pair is repeated by FineFattura at the end of this
                                // path.
                                sf.InizioFattura(string.Empty, totaleOrdine);
                                // The shared flag is set right after the opening command, so
                                // anything later in the method that throws happens with a document
                                // already open on the device.
                                isPrimoComandoInviato = true;
                                // Trasporto il valore della stringa
                                string[] stringaDaAggiungere = valore.StringaDaStampare;
                                // When the comodato setting is on, the extra lines are merged into
                                // the array before printing, centred, with 0 as the third
                                // argument.
                                if (mStampaComodato)
                                {
                                    // The local variable is reassigned, so the printed lines come
                                    // from the returned array while valore.StringaDaStampare keeps
                                    // its reference.
                                    stringaDaAggiungere = AggiungiRigheComodato(stringaDaAggiungere, StringAlignment.Center, 0, mLingua);
                                }

                                //stampo eventuali righe di intestazione
                                sf.StampaIntestazione();

                                // Inizio a stampare
                                foreach (string asd in stringaDaAggiungere)
                                {
                                    // Null or empty entries are skipped, so blank spacer lines in
                                    // the source array never reach the printer. A null array
                                    // itself would throw in the foreach.
                                    if (!string.IsNullOrEmpty(asd))
                                    {
                                        sf.StampaStringa(asd);
                                    }
                                }
                                // Closing repeats the empty code and the order total used at
                                // opening.
                                sf.FineFattura(string.Empty, totaleOrdine);
                            }
                            else
                            {
                                // A hard cast: if the configured type says custom but sf is
                                // another class, InvalidCastException is thrown before any command
                                // is sent.
                                StampanteCustom sfCustom = (StampanteCustom)sf;

                                // Calling ToString on DBNull gives an empty string, so a missing
                                // progressive number opens the ECR invoice with an empty code
                                // instead of throwing.
                                string codiceFattura = testata["NumeroProgressivo"].ToString();
                                // UsaModelloDocumento, TotaleDocumento and Ricevuto are unboxed
                                // without DBNull guards and must hold a bool, a decimal and a
                                // decimal respectively.
                                bool isUsaModelloDocumento = (bool)testata["UsaModelloDocumento"];
                                decimal totaleDocumento = (decimal)testata["TotaleDocumento"];
                                decimal ricevuto = (decimal)testata["Ricevuto"];
                                // The five amounts declared here are optional: each defaults to
                                // zero and is replaced only when its column holds a non-null
                                // value, which must still be a boxed decimal.
                                decimal importoSospesi = 0.0M;
                                object importoSospesiObj = testata["ImportoSospeso"];
                                decimal importoBuoniPasto = 0.0M;
                                object importoBuoniPastoObj = testata["ImportoBuoniPasto"];
                                decimal totaleSconto = 0M;
                                object totaleScontoObj = testata["Sconto"];
                                decimal totaleServizio = 0M;
                                // The concatenation yields the column name ServizioEuro.
                                object totaleServizioObj = testata["Servizio" + "Euro"];
                                decimal abbuonoFinale = 0.0M;
                                object abbuonoFinaleObj = testata["AbbuonoFinale"];

                                if (importoSospesiObj != null && importoSospesiObj != DBNull.Value)
                                {
                                    importoSospesi = (decimal)importoSospesiObj;
                                }
                                if (importoBuoniPastoObj != null && importoBuoniPastoObj != DBNull.Value)
                                {
                                    importoBuoniPasto = (decimal)importoBuoniPastoObj;
                                }
                                if (totaleScontoObj != null && totaleScontoObj != DBNull.Value)
                                {
                                    totaleSconto = (decimal)totaleScontoObj;
                                }
                                if (totaleServizioObj != null && totaleServizioObj != DBNull.Value)
                                {
                                    totaleServizio = (decimal)totaleServizioObj;
                                }
                                if (abbuonoFinaleObj != null && abbuonoFinaleObj != DBNull.Value)
                                {
                                    abbuonoFinale = (decimal)abbuonoFinaleObj;
                                }

                                // The value set here is overwritten by the return value of
                                // StampaInternaRigheScontrino before it is read.
                                decimal imponibile = 0M;
                                TableFacade detailRighe = null;
                                TableFacade detailRigheStorno = null;
                                TableFacade detailPagamenti = null;
                                // Each detail table is classified by its print title. If two
                                // tables share a title, the last one wins, and a title that never
                                // appears leaves its variable null for the helpers below.
                                foreach (TableFacade tableCorrente in valore.Detail)
                                {
                                    // Both dish and article tables count as the item rows. This
                                    // check is separate from the chain below, so it does not stop
                                    // an item table from being tested against the other titles.
                                    if (tableCorrente.TitoloStampa == "Piatti" || tableCorrente.TitoloStampa == "Articoli")
                                    {
                                        detailRighe = tableCorrente;
                                    }
                                    // The reversal and payment titles are mutually exclusive, so a
                                    // table is assigned to at most one of these two variables.
                                    if (tableCorrente.TitoloStampa == "StornoPagamento")
                                    {
                                        detailRigheStorno = tableCorrente;
                                    }
                                    else if (tableCorrente.TitoloStampa == "Pagamenti")
                                    {
                                        detailPagamenti = tableCorrente;
                                    }
                                }

                                // The ECR invoice opens with the progressive number as text, and
                                // this path sets the shared first-command flag right after it.
                                sfCustom.InizioFatturaECR(codiceFattura);
                                isPrimoComandoInviato = true;

                                DataTable tabellaRigheCalcolate;
                                DataTable tabellaTotaleRigheIvaEsenti;
                                // The item rows are printed and their taxable total is returned.
                                // The second and third arguments are false and the two null slots
                                // take no extra data. The computed rows table comes back through
                                // the out parameter.
                                imponibile = StampaInternaRigheScontrino(sfCustom, isUsaModelloDocumento, false,
                                    testata, detailRighe,
                                    null, null,
                                    valore.ImpostazioniStampante, valore.StringaValuta,
                                    out tabellaRigheCalcolate, out tabellaTotaleRigheIvaEsenti);

                                // This call needs tabellaRigheCalcolate from the call above, so
                                // the two cannot be swapped, and it also receives the item and
                                // reversal detail tables.
                                StampaInternaRigheDaStornare(sfCustom, valore, detailRighe, detailRigheStorno, tabellaRigheCalcolate);

                                // Reversals are printed either as discounts or per row, depending
                                // on the two printer settings passed in.
                                StampaRigheStorniScontrino(sfCustom, detailRigheStorno, detailRighe, valore.ImpostazioniStampante.IsStampaStorniComeSconti, valore.ImpostazioniStampante.StorniPerRiga, mLingua);

                                // The subtotal is printed before the discount and service
                                // modifiers, so those modifiers follow the subtotal line on the
                                // printed invoice.
                                sfCustom.StampaSubtotale();
                                // Discount and service amounts are applied using imponibile from
                                // the item rows and the header's document total. The description
                                // dictionary supplies their labels.
                                StampaInternaModificatoriScontrino(sfCustom, totaleSconto, totaleServizio, imponibile, totaleDocumento, mLingua, valore.DizDescrizioni);

                                // One line of paper feed separates the modifiers from the payment
                                // section.
                                sfCustom.AvanzamentoCarta(1);
                                // Payments are printed from the payment detail table with the
                                // order total, amount received, meal vouchers, four zero amounts,
                                // suspended amount and final rounding, in this argument order.
                                StampaInternaPagamentiScontrino(sfCustom, valore.ImpostazioniStampante, detailPagamenti, false, totaleOrdine, ricevuto,
                                    importoBuoniPasto, 0M, 0M, 0M, 0M, importoSospesi, abbuonoFinale, mLingua); 
                                // FineFatturaECR closes the ECR invoice and pairs with
                                // InizioFatturaECR above.
                                sfCustom.FineFatturaECR();
                            }
                        }
                        break;

                    // These three printer types share one implementation class, which is then
                    // branched on the invoice-printing mode.
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaRCH:
                    case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                    case ImpostazioniStampante.TipoStampanteFiscale.NixdotfRTOne:
                        {
                            // The soft cast means a printer object of another class gets null
                            // here. In that case the whole branch prints nothing and throws
                            // nothing.
                            RegCassaRCH sfrch = sf as RegCassaRCH;
                            if (sfrch != null)
                            {
                                // Modes 2 and 3 configure the customer and run the fiscal receipt
                                // flow. Mode 4 prints free text. Mode 1 and any other value print
                                // a non-fiscal slip.
                                switch (valore.ImpostazioniStampante.ModalitaStampaFatturaSuFiscale)
                                {
                                    case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita2:
                                        {
                                            // ToString turns a DBNull progressive number into an
                                            // empty invoice code instead of throwing.
                                            string codiceFattura = testata["NumeroProgressivo"].ToString();

                                            bool isClienteAnonimo = false;
                                            // A missing or DBNull anonymous flag counts as a named
                                            // customer, so customer data is sent.
                                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                                            {
                                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                                            }

                                            // Cerco di configurare il cliente fattura.
                                            if (!isClienteAnonimo)
                                            {
                                                // The city line is built from postcode, city and
                                                // province. For example, 12345, Town and AB give
                                                // "12345 Town (AB)". With no province it gives
                                                // "12345 Town", with no postcode just "Town", and
                                                // with no city it stays empty whatever the other two
                                                // fields hold.
                                                string clienteCittaConCodiceProvinciaCap = string.Empty;
                                                if (!string.IsNullOrEmpty(clienteCitta))
                                                {
                                                    if (!string.IsNullOrEmpty(clienteCap))
                                                    {
                                                        if (!string.IsNullOrEmpty(clienteProvincia))
                                                        {
                                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                                        }
                                                        else
                                                        {
                                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        clienteCittaConCodiceProvinciaCap = clienteCitta;
                                                    }
                                                }
                                                // The VAT label resource is always prefixed, so an
                                                // empty VAT number still sends the bare label. The
                                                // tax-code label is added only when a tax code
                                                // exists. The first argument here is "1".
                                                sfrch.ConfiguraClienteFattura
                                                ("1", clienteRagSoc, clienteIndirizzo, clienteCittaConCodiceProvinciaCap,
                        MultilinguaAsm.GetRisorsa("PI", mLingua) + clientePartitaIVA, string.IsNullOrEmpty(clienteCodiceFiscale) ? string.Empty : MultilinguaAsm.GetRisorsa("CF", mLingua) + clienteCodiceFiscale);
                                            }
                                            else
                                            {
                                                // An anonymous customer is sent as the localized
                                                // customer word followed by single spaces for the
                                                // other four fields.
                                                sfrch.ConfiguraClienteFattura
                                                ("1", MultilinguaAsm.GetRisorsa("CLIENTE", mLingua), " ", " ", " ", " ");
                                            }
                                            // The calling thread blocks for 300 ms, so the
                                            // customer-setup command and the invoice-opening
                                            // command are always at least that far apart.
                                            Thread.Sleep(300);

                                            // The invoice opens with the progressive code, a zero
                                            // amount and "1". The fiscal receipt flow below then
                                            // prints the actual rows and totals.
                                            sfrch.InizioFattura(codiceFattura, 0, "1");
                                            isPrimoComandoInviato = true;

                                            DataTable tabellaTotaleRigheIvaEsenti;
                                            // The whole fiscal receipt is printed inside the open
                                            // invoice, with no extra customer lines and no tax
                                            // code or VAT number passed.
                                            StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out tabellaTotaleRigheIvaEsenti);

                                            // Closing uses an empty code and zero, matching the
                                            // zero amount used at opening.
                                            sfrch.FineFattura(string.Empty, 0M);
                                        }
                                        break;

                                    // Mode 3 is like mode 2 but passes null as the customer-setup
                                    // first argument. It switches to the end-of-day summary
                                    // invoice only for zero-total suspended-payment accounts.
                                    case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita3:
                                        {
                                            // TipoConto, read just below, is cast straight to
                                            // string, so a non-string value throws
                                            // InvalidCastException. DBNull also throws, since it
                                            // is not a string.
                                            string codiceFattura1 = testata["NumeroProgressivo"].ToString();

                                            // in caso il titolo sia "PagamentoSospesi" non devo usare il comando di riepilogativa a meno che TotaleOrdine=0
                                            bool isModalitàRiepilogativa = string.Equals((string)testata["TipoConto"], "PagamentoSospesi");

                                            bool isClienteAnonimo = false;
                                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                                            {
                                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                                            }

                                            if (!isClienteAnonimo)
                                            {
                                                string clienteCittaConCodiceProvinciaCap = string.Empty;
                                                if (!string.IsNullOrEmpty(clienteCitta))
                                                {
                                                    if (!string.IsNullOrEmpty(clienteCap))
                                                    {
                                                        if (!string.IsNullOrEmpty(clienteProvincia))
                                                        {
                                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                                        }
                                                        else
                                                        {
                                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        clienteCittaConCodiceProvinciaCap = clienteCitta;
                                                    }
                                                }
                                                // Unlike mode 2, the first argument is null. Apart
                                                // from that, the fields and their prefixing are
                                                // built the same way.
                                                sfrch.ConfiguraClienteFattura
                                                (null, clienteRagSoc, clienteIndirizzo, clienteCittaConCodiceProvinciaCap,
                    MultilinguaAsm.GetRisorsa("PI", mLingua) + clientePartitaIVA, string.IsNullOrEmpty(clienteCodiceFiscale) ? string.Empty : MultilinguaAsm.GetRisorsa("CF", mLingua) + clienteCodiceFiscale);
                                            }
                                            else
                                            {
                                                sfrch.ConfiguraClienteFattura
                                                (null, MultilinguaAsm.GetRisorsa("CLIENTE", mLingua), " ", " ", " ", " ");
                                            }
                                            // The same 300 ms gap as in mode 2 separates the
                                            // customer setup from the invoice opening.
                                            Thread.Sleep(300);

                                            // Both conditions must hold. For example, TipoConto
                                            // "PagamentoSospesi" with a total of 0 opens the
                                            // summary invoice, while the same account type with a
                                            // total of 12.50 takes the normal invoice path. The
                                            // string match is case-sensitive.
                                            if (isModalitàRiepilogativa && totaleOrdine==0)
                                            {
                                                // Apro e chiudo la fattura riepilogativa di fine giorno
                                                sfrch.InizioFatturaRiepilogativa();
                                                // The flag is set after the summary opening, just as
                                                // on the normal path.
                                                isPrimoComandoInviato = true;

                                                // Trasporto il valore della stringa
                                                string[] stringaDaAggiungere = valore.StringaDaStampare;
                                                // The summary invoice prints the preformatted text
                                                // lines, extended with comodato lines when that
                                                // setting is on.
                                                if (mStampaComodato)
                                                {
                                                    stringaDaAggiungere = AggiungiRigheComodato(stringaDaAggiungere, StringAlignment.Center, 0, mLingua);
                                                }

                                                // inizio a stampare
                                                foreach (string asd in stringaDaAggiungere)
                                                {
                                                    if (!string.IsNullOrEmpty(asd))
                                                    {
                                                        sf.StampaStringa(asd);
                                                    }
                                                }
                                                // FineFatturaRiepilogativa closes what
                                                // InizioFatturaRiepilogativa opened.
                                                sfrch.FineFatturaRiepilogativa();
                                            }
                                            else
                                            {
                                                // Unlike mode 2, the invoice is opened with only the
                                                // code and zero, without the third argument.
                                                sfrch.InizioFattura(codiceFattura1, 0);
                                                isPrimoComandoInviato = true;

                                                DataTable tabellaTotaleRigheIvaEsenti;
                                                StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out tabellaTotaleRigheIvaEsenti);

                                                sfrch.FineFattura(string.Empty, 0M);
                                            }
                                        }
                                        break;

                                    // Mode 4 prints free text. When TipoConto is exactly
                                    // "PagamentoSospesi" and the total is 0, the free summary
                                    // variant is opened; otherwise the plain free invoice is. No
                                    // customer data is sent in this mode.
                                    case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita4:
                                        {
                                            // in caso il titolo sia "PagamentoSospesi" non devo usare il comando di riepilogativa a meno che TotaleOrdine=0
                                            if (string.Equals((string)testata["TipoConto"], "PagamentoSospesi") && totaleOrdine == 0)
                                            {
                                                // Both opening variants take an empty code and the
                                                // order total.
                                                sfrch.InizioFatturaLiberaRiepilogativa(string.Empty, totaleOrdine);
                                            }
                                            else
                                            {
                                                sfrch.InizioFatturaLibera(string.Empty, totaleOrdine);
                                            }
                                            
            
                                            // Trasporto il valore della stringa
                                            string[] stringaDaAggiungere = valore.StringaDaStampare;
                                            // The free-text lines get the same comodato extension
                                            // as the other text paths.
                                            if (mStampaComodato)
                                            {
                                                stringaDaAggiungere = AggiungiRigheComodato(stringaDaAggiungere, StringAlignment.Center, 0, mLingua);
                                            }

                                            // inizio a stampare
                                            foreach (string asd in stringaDaAggiungere)
                                            {
                                                if (!string.IsNullOrEmpty(asd))
                                                {
                                                    sf.StampaStringa(asd);
                                                }
                                            }
                                            // Both opening variants are closed by the same
                                            // summary-close command.
                                            sfrch.FineFatturaRiepilogativa();
                                        }
                                        break;

                                    // Mode 1 and every unlisted mode share this path.
                                    case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita1:
                                    default:
                                        // The flag is set on the printer object before the
                                        // non-fiscal print call, so that call already sees it.
                                        sfrch.NonStampareNonFiscaleSuSNF = true;
                                        // The preformatted lines are printed as a non-fiscal slip
                                        // with no comodato extension, and the shared first-command
                                        // flag is not set on this path.
                                        StampaScontrinoNonFiscale(sf, valore.ImpostazioniStampante, valore.StringaDaStampare);
                                        break;
                                }
                            }
                        }
                        break;

                    // Mode 2 sends the customer data and the full fiscal receipt as a direct
                    // invoice. Every other mode prints the preformatted text inside an invoice.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                        {
                            if (valore.ImpostazioniStampante.ModalitaStampaFatturaSuFiscale == ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita2)
                            {
                                // A hard cast: if sf is not that class, InvalidCastException is
                                // thrown before any command.
                                StampanteEpson sfe = (StampanteEpson)sf;

                                // This list collects the customer lines that are sent before the
                                // invoice opens.
                                List<string> righe = new List<string>();

                                bool isClienteAnonimo = false;
                                object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                                if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                                {
                                    isClienteAnonimo = (bool)isClienteAnonimoObj;
                                }

                                // Cerco di configurare il cliente fattura.
                                int codiceFatturaNum = (int)testata["NumeroProgressivo"];
                                // The progressive number must be a boxed int, and it is
                                // zero-padded to at least five digits. For example, 42 becomes
                                // "00042", while 123456 stays "123456" because padding never
                                // truncates.
                                string codiceFattura = codiceFatturaNum.ToString("00000");

                                // For an anonymous customer the list stays empty, and an empty
                                // array is still sent below.
                                if (!isClienteAnonimo)
                                {
                                    // Each field becomes its own line only when non-empty. Unlike
                                    // the other customer-setup calls in this method, no localized
                                    // labels are prefixed here.
                                    if (!string.IsNullOrEmpty(clienteRagSoc))
                                    {
                                        righe.Add(clienteRagSoc);
                                    }

                                    if (!string.IsNullOrEmpty(clienteIndirizzo))
                                    {
                                        righe.Add(clienteIndirizzo);
                                    }
                                    if (!string.IsNullOrEmpty(clienteCitta))
                                    {
                                        string clienteCittaConCodiceProvinciaCap = string.Empty;

                                        if (!string.IsNullOrEmpty(clienteCap))
                                        {
                                            if (!string.IsNullOrEmpty(clienteProvincia))
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                            }
                                            else
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                            }
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCitta;
                                        }
                                        righe.Add(clienteCittaConCodiceProvinciaCap);
                                    }
                                    if (!string.IsNullOrEmpty(clientePartitaIVA))
                                    {
                                        righe.Add(clientePartitaIVA);
                                    }
                                    if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                    {
                                        righe.Add(clienteCodiceFiscale);
                                    }
                                }

                                // The customer lines are sent before the direct invoice opens, and
                                // that order holds on this path.
                                sfe.StampaDatiClienteFatturaDiretta(righe.ToArray());

                                // The direct invoice opens with the padded code and the order
                                // total.
                                sfe.InizioFatturaDiretta(codiceFattura, totaleOrdine);
                                isPrimoComandoInviato = true;

                                DataTable tabellaTotaleRigheIvaEsenti;
                                // The tax code and VAT number are passed separately to the fiscal
                                // receipt flow, even though they already appear in the customer
                                // lines above.
                                StampaScontrinoFiscaleInterna(sf, valore, null, clienteCodiceFiscale, clientePartitaIVA, out tabellaTotaleRigheIvaEsenti);
                                // ChiudiScontrino is called with false to close the direct
                                // invoice.
                                sfe.ChiudiScontrino(false);
                            }
                            else
                            {
                                // The text path opens with an empty code and the total, and it
                                // does not set the shared first-command flag.
                                sf.InizioFattura(string.Empty, totaleOrdine);
                                // Trasporto il valore della stringa
                                string[] stringaDaAggiungere = valore.StringaDaStampare;
                                if (mStampaComodato)
                                {
                                    stringaDaAggiungere = AggiungiRigheComodato(stringaDaAggiungere, StringAlignment.Center, 0, mLingua);
                                }

                                // Inizio a stampare
                                foreach (string asd in stringaDaAggiungere)
                                {
                                    if (!string.IsNullOrEmpty(asd))
                                    {
                                        sf.StampaStringa(asd);
                                    }
                                }
                                // Closing repeats the empty code and total used at opening.
                                sf.FineFattura(string.Empty, totaleOrdine);
                            }
                        }
                        break;

                    // The customer lines are built in three different formats depending on the
                    // mode, and a second switch on the same mode then decides how those lines
                    // reach the printer.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoff:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoffDiretto:
                        {
                            // This list is filled by one of the three mode-specific blocks below.
                            List<string> righe = new List<string>();
                            bool isClienteAnonimo = false;
                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                            {
                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                            }

                            // Cerco di configurare il cliente fattura.
                            string codiceFattura = testata["NumeroProgressivo"].ToString();


                            // In mode 3 each customer field is wrapped in double quotes and
                            // followed by a fixed suffix token, one token per field.
                            if (valore.ImpostazioniStampante.ModalitaStampaFatturaSuFiscale == ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita3)
                            {
                                if (!isClienteAnonimo)
                                {
                                    if (!string.IsNullOrEmpty(clienteRagSoc))
                                    {
                                        // For example, a company name X gives the entry "X"
                                        // wrapped in quotes with 192F appended, and the other
                                        // fields follow the same quote-then-suffix shape with
                                        // their own tokens.
                                        righe.Add("\"" + clienteRagSoc + "\"192F");
                                    }


                                    if (!string.IsNullOrEmpty(clienteIndirizzo))
                                    {
                                        righe.Add("\"" + clienteIndirizzo + "\"193F");
                                    }
                                    if (!string.IsNullOrEmpty(clienteCitta))
                                    {
                                        string clienteCittaConCodiceProvinciaCap = string.Empty;

                                        if (!string.IsNullOrEmpty(clienteCap))
                                        {
                                            if (!string.IsNullOrEmpty(clienteProvincia))
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                            }
                                            else
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                            }
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCitta;
                                        }
                                        righe.Add("\"" + clienteCittaConCodiceProvinciaCap + "\"194F");
                                    }
                                    if (!string.IsNullOrEmpty(clientePartitaIVA))
                                    {
                                        righe.Add("\"" + clientePartitaIVA + "\"195F");
                                    }
                                    if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                    {
                                        // The tax code carries a suffix of a different shape from
                                        // the other four fields in this block.
                                        righe.Add("\"" + clienteCodiceFiscale + "\"@39F");
                                    }
                                }
                                else
                                {
                                    // An anonymous customer gets five entries: the localized
                                    // customer word with a trailing space, then a single space for
                                    // each of the four following suffix tokens.
                                    righe.Add("\"" + MultilinguaAsm.GetRisorsa("CLIENTE", mLingua) + " \"192F");
                                    righe.Add("\" \"193F");
                                    righe.Add("\" \"194F");
                                    righe.Add("\" \"195F");
                                    righe.Add("\" \"196F");
                                }
                            }
                            else if (valore.ImpostazioniStampante.ModalitaStampaFatturaSuFiscale == ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita4)
                            {
                                // Mode 4 uses the same quote-then-suffix shape with a different
                                // set of tokens.
                                if (!isClienteAnonimo)
                                {
                                    if (!string.IsNullOrEmpty(clienteRagSoc))
                                    {
                                        righe.Add("\"" + clienteRagSoc + "\"911F");
                                    }


                                    if (!string.IsNullOrEmpty(clienteIndirizzo))
                                    {
                                        righe.Add("\"" + clienteIndirizzo + "\"912F");
                                    }
                                    if (!string.IsNullOrEmpty(clienteCitta))
                                    {
                                        string clienteCittaConCodiceProvinciaCap = string.Empty;

                                        if (!string.IsNullOrEmpty(clienteCap))
                                        {
                                            if (!string.IsNullOrEmpty(clienteProvincia))
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                            }
                                            else
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                            }
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCitta;
                                        }
                                        righe.Add("\"" + clienteCittaConCodiceProvinciaCap + "\"913F");
                                    }
                                    // Only one of VAT number and tax code is added, both under the
                                    // same suffix. The VAT number wins when both are present.
                                    if (!string.IsNullOrEmpty(clientePartitaIVA))
                                    {
                                        righe.Add("\"" + clientePartitaIVA + "\"914F");
                                    }
                                    else if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                    {
                                        righe.Add("\"" + clienteCodiceFiscale + "\"914F");
                                    }
                                }
                                else
                                {
                                    // The anonymous case here has four entries, one fewer than in
                                    // mode 3.
                                    righe.Add("\"" + MultilinguaAsm.GetRisorsa("CLIENTE", mLingua) + " \"911F");
                                    righe.Add("\" \"912F");
                                    righe.Add("\" \"913F");
                                    righe.Add("\" \"914F");
                                }
                            }
                            else
                            {

                                // Modes other than 3 and 4 build plain text lines with localized
                                // labels, and these lines are used by modes 1 and 2 below.
                                if (!isClienteAnonimo)
                                {
                                    if (!string.IsNullOrEmpty(clienteRagSoc))
                                    {
                                        // Only the company name is prefixed with the customer word
                                        // and a space. Address and city lines go in bare.
                                        righe.Add(MultilinguaAsm.GetRisorsa("CLIENTE", mLingua) + " " + clienteRagSoc);
                                    }
                                    if (!string.IsNullOrEmpty(clienteIndirizzo))
                                    {
                                        righe.Add(clienteIndirizzo);
                                    }
                                    if (!string.IsNullOrEmpty(clienteCitta))
                                    {
                                        string clienteCittaConCodiceProvinciaCap = string.Empty;

                                        if (!string.IsNullOrEmpty(clienteCap))
                                        {
                                            if (!string.IsNullOrEmpty(clienteProvincia))
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                            }
                                            else
                                            {
                                                clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                            }
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCitta;
                                        }
                                        righe.Add(clienteCittaConCodiceProvinciaCap);
                                    }
                                    if (!string.IsNullOrEmpty(clientePartitaIVA))
                                    {
                                        // The localized resource is used as a composite format
                                        // string with the VAT number as argument 0. The same
                                        // applies to the tax-code and card lines below.
                                        righe.Add(string.Format(MultilinguaAsm.GetRisorsa("PIVA", mLingua), clientePartitaIVA));
                                    }
                                    if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                    {
                                        righe.Add(string.Format(MultilinguaAsm.GetRisorsa("CF1", mLingua), clienteCodiceFiscale));
                                    }
                                    if (!string.IsNullOrEmpty(clienteCodiceTessera))
                                    {
                                        righe.Add(string.Format(MultilinguaAsm.GetRisorsa("TESSERA", mLingua), clienteCodiceTessera));
                                    }
                                }
                                else
                                {
                                    // An anonymous customer gets the localized customer word plus
                                    // four single-space lines.
                                    righe.AddRange(new string[] {
                            MultilinguaAsm.GetRisorsa("CLIENTE", mLingua),
                            " ",
                            " ",
                            " ",
                            " "
                        });
                                }
                            }

                            // A hard cast: both XonXoff types must be served by this class.
                            StampanteFiscaleXonXoff sbfrch = (StampanteFiscaleXonXoff)sf;
                            // This switch must agree with the line-building choice above. Modes 1
                            // and 2 use the plain-text lines, while modes 3 and 4 use the
                            // suffix-token lines.
                            switch (valore.ImpostazioniStampante.ModalitaStampaFatturaSuFiscale)
                            {
                                case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita1:
                                    {
                                        // In mode 1 the customer lines go to InizioFattura
                                        // together with the unpadded code and the total.
                                        sbfrch.InizioFattura(codiceFattura, totaleOrdine, righe.ToArray());
                                        isPrimoComandoInviato = true;

                                        DataTable tabellaTotaleRigheIvaEsenti;
                                        StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out tabellaTotaleRigheIvaEsenti);

                                        sbfrch.FineFattura(string.Empty, 0M);
                                    }
                                    break;
                                case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita2:
                                    {
                                        sbfrch.InizioFattura(codiceFattura, totaleOrdine);
                                        isPrimoComandoInviato = true;

                                        DataTable tabellaTotaleRigheIvaEsenti;
                                        // In mode 2 the opening carries no customer lines.
                                        // Instead, they are handed to the fiscal receipt flow as
                                        // its extra lines.
                                        StampaScontrinoFiscaleInterna(sf, valore, righe.ToArray(), null, null, out tabellaTotaleRigheIvaEsenti);

                                        sbfrch.FineFattura(string.Empty, 0M);
                                    }
                                    break;
                                case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita3:
                                    {
                                        // The opening command template is set before
                                        // InizioFattura. For example, two lines A and B give "{0}"
                                        // in quotes followed by 19F, then ";A;B". The {0}
                                        // composite-format placeholder is kept in the string as
                                        // written.
                                        sbfrch.ComandoInizioFattura = "\"{0}\"19F;" + string.Join(";", righe.ToArray());
                                        // Both command properties are overwritten on every mode 3
                                        // invoice. The values assigned here are the ones in effect
                                        // when InizioFattura runs.
                                        sbfrch.ComandoStampaDatiClienteInizioFattura = string.Empty;
                                        sbfrch.ComandoFineStampaFiscale = "191F";

                                        // The code is rebuilt from the progressive number, which
                                        // must be a boxed int. The value is zero-padded to four
                                        // digits, so 7 becomes "0007", and this replaces the
                                        // string built earlier.
                                        int codiceFatturaNum = (int)testata["NumeroProgressivo"];
                                        codiceFattura = codiceFatturaNum.ToString("0000");

                                        sbfrch.InizioFattura(codiceFattura, totaleOrdine);
                                        isPrimoComandoInviato = true;

                                        DataTable tabellaTotaleRigheIvaEsenti;
                                        StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out tabellaTotaleRigheIvaEsenti);

                                        sbfrch.FineFattura(string.Empty, 0M);
                                    }
                                    break;
                                case ImpostazioniStampante.ModalitaOperativaStampaFatturaSuFiscale.Modalita4:
                                    {
                                        // In mode 4 the template is the joined customer lines
                                        // followed by ";902F", with no placeholder. The
                                        // fiscal-close command is set to empty.
                                        sbfrch.ComandoInizioFattura = string.Join(";", righe.ToArray()) + ";902F";
                                        sbfrch.ComandoStampaDatiClienteInizioFattura = string.Empty;
                                        sbfrch.ComandoFineStampaFiscale = string.Empty;

                                        // The same four-digit padding as in mode 3 replaces the
                                        // earlier unpadded code.
                                        int codiceFatturaNum = (int)testata["NumeroProgressivo"];
                                        codiceFattura = codiceFatturaNum.ToString("0000");

                                        sbfrch.InizioFattura(codiceFattura, totaleOrdine);
                                        isPrimoComandoInviato = true;

                                        DataTable tabellaTotaleRigheIvaEsenti;
                                        StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out tabellaTotaleRigheIvaEsenti);

                                        sbfrch.FineFattura(string.Empty, 0M);
                                    }
                                    break;
                                // Any other mode throws a localized message formatted with the
                                // mode name. This happens after the customer lines are built but
                                // before any command is sent to the printer.
                                default:
                                    throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrStampaFatturaXonXoff", mLingua), valore.ImpostazioniStampante.ModalitaStampaFatturaSuFiscale.ToString()));
                            }
                        }
                        break;

                    // The customer lines use the same quote-then-suffix format as mode 3 of the
                    // XonXoff branch, whatever mode is configured.
                    case ImpostazioniStampante.TipoStampanteFiscale.XonXoff3i:
                        {
                            List<string> righe = new List<string>();
                            bool isClienteAnonimo = false;
                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                            {
                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                            }

                            // Cerco di configurare il cliente fattura.
                            string codiceFattura = testata["NumeroProgressivo"].ToString();

                            if (!isClienteAnonimo)
                            {
                                if (!string.IsNullOrEmpty(clienteRagSoc))
                                {
                                    righe.Add("\"" + clienteRagSoc + "\"192F");
                                }


                                if (!string.IsNullOrEmpty(clienteIndirizzo))
                                {
                                    righe.Add("\"" + clienteIndirizzo + "\"193F");
                                }
                                if (!string.IsNullOrEmpty(clienteCitta))
                                {
                                    string clienteCittaConCodiceProvinciaCap = string.Empty;

                                    if (!string.IsNullOrEmpty(clienteCap))
                                    {
                                        if (!string.IsNullOrEmpty(clienteProvincia))
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                        }
                                    }
                                    else
                                    {
                                        clienteCittaConCodiceProvinciaCap = clienteCitta;
                                    }
                                    righe.Add("\"" + clienteCittaConCodiceProvinciaCap + "\"194F");
                                }
                                if (!string.IsNullOrEmpty(clientePartitaIVA))
                                {
                                    righe.Add("\"" + clientePartitaIVA + "\"195F");
                                }
                                if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                {
                                    righe.Add("\"" + clienteCodiceFiscale + "\"@39F");
                                }
                            }
                            else
                            {
                                righe.Add("\"" + MultilinguaAsm.GetRisorsa("CLIENTE", mLingua) + " \"192F");
                                righe.Add("\" \"193F");
                                righe.Add("\" \"194F");
                                righe.Add("\" \"195F");
                                righe.Add("\" \"196F");
                            }

                            // A hard cast, followed by four-digit padding of the progressive
                            // number. For example, 7 becomes "0007", replacing the unpadded code
                            // read earlier.
                            StampanteFiscaleXonXoff3i sbfrch = (StampanteFiscaleXonXoff3i)sf;
                            int codiceFatturaNum = (int)testata["NumeroProgressivo"];
                            codiceFattura = codiceFatturaNum.ToString("0000");

                            // The customer lines travel with the opening command, as in mode 1 of
                            // the XonXoff branch.
                            sbfrch.InizioFattura(codiceFattura, totaleOrdine, righe.ToArray());
                            isPrimoComandoInviato = true;

                            DataTable tabellaTotaleRigheIvaEsenti;
                            // The fiscal receipt is printed with no extra lines, since the
                            // customer data already went out with the opening.
                            StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out tabellaTotaleRigheIvaEsenti);

                            sbfrch.FineFattura(string.Empty, 0M);
                        }
                        break;

                    // The customer data is sent as key|value entries, one field per entry, and the
                    // printer's own numbering can be set before the invoice opens.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
                    case ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus:
                        {
                            List<string> righe = new List<string>();
                            bool isClienteAnonimo = false;
                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                            {
                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                            }
                            string codiceFattura = testata["NumeroProgressivo"].ToString();

                            if (!isClienteAnonimo)
                            {
                                if (!string.IsNullOrEmpty(clienteRagSoc))
                                {
                                    // Each entry is a fixed key, a pipe, then the value. The
                                    // company name is also prefixed with the localized customer
                                    // word, so X becomes "ClienteRagSoc|" followed by that word, a
                                    // space and X.
                                    righe.Add("ClienteRagSoc|" + MultilinguaAsm.GetRisorsa("CLIENTE", mLingua) + " " + clienteRagSoc);
                                }
                                if (!string.IsNullOrEmpty(clienteNome))
                                {
                                    righe.Add("ClienteNome|" + clienteNome);
                                }
                                if (!string.IsNullOrEmpty(clienteCognome))
                                {
                                    righe.Add("ClienteCognome|" + clienteCognome);
                                }
                                if (!string.IsNullOrEmpty(clienteIndirizzo))
                                {
                                    righe.Add("ClienteIndirizzo|" + clienteIndirizzo);
                                }
                                // City, postcode and province are sent as separate keyed entries
                                // here rather than combined into one line. First and last name are
                                // sent as well.
                                if (!string.IsNullOrEmpty(clienteCitta))
                                {
                                    righe.Add("ClienteCitta|" + clienteCitta);
                                }
                                if (!string.IsNullOrEmpty(clienteCap))
                                {
                                    righe.Add("ClienteCap|" + clienteCap);
                                }
                                if (!string.IsNullOrEmpty(clienteProvincia))
                                {
                                    righe.Add("ClienteProvincia|" + clienteProvincia);
                                }
                                if (!string.IsNullOrEmpty(clientePartitaIVA))
                                {
                                    righe.Add("ClientePIVA|" + clientePartitaIVA);
                                }
                                if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                {
                                    righe.Add("ClienteCF|" + clienteCodiceFiscale);
                                }
                            }
                            else
                            {
                                // The anonymous case adds five unkeyed entries: the customer word
                                // and four spaces.
                                righe.AddRange(new string[] {
                            MultilinguaAsm.GetRisorsa("CLIENTE", mLingua),
                            " ",
                            " ",
                            " "," "});
                            }

                            // A hard cast: both types in this case must be served by this class.
                            StampanteAxonSF20 sbfrch = (StampanteAxonSF20)sf;
                            // When enabled, the printer is given the progressive number minus one.
                            // For example, 15 sends 14, while 0 and negative values are sent
                            // unchanged.
                            if (valore.ImpostazioniStampante.InviaNumeroFattura)
                            {
                                int numero = (int)testata["NumeroProgressivo"];
                                if (numero > 0)
                                {
                                    numero -= 1;
                                }
                                sbfrch.SetNumeroFattura(numero);
                            }

                            // The unpadded progressive number is used as the invoice code,
                            // together with the order total.
                            sbfrch.InizioFattura(codiceFattura, totaleOrdine);
                            isPrimoComandoInviato = true;

                            DataTable tabellaTotaleRigheIvaEsenti;
                            // The key|value lines, tax code and VAT number all go to the fiscal
                            // receipt flow, not to the opening command.
                            StampaScontrinoFiscaleInterna(sf, valore, righe.ToArray(), clienteCodiceFiscale, clientePartitaIVA, out tabellaTotaleRigheIvaEsenti);

                            sbfrch.FineFattura(string.Empty, 0M);
                        }
                        break;

                    // Both paper widths share this class. The narrow width is selected explicitly
                    // before anything is printed.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm:
                        {
                            List<string> righe = new List<string>();
                            bool isClienteAnonimo = false;
                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                            {
                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                            }

                            // Cerco di configurare il cliente fattura.
                            string codiceFattura = testata["NumeroProgressivo"].ToString();
                            if (!isClienteAnonimo)
                            {
                                if (!string.IsNullOrEmpty(clienteRagSoc))
                                {
                                    // The company line is prefixed with the localized customer
                                    // word and a space. The remaining fields are sent as plain
                                    // lines, with the city combined as elsewhere.
                                    righe.Add(MultilinguaAsm.GetRisorsa("CLIENTE", mLingua) + " " + clienteRagSoc);
                                }
                                if (!string.IsNullOrEmpty(clienteIndirizzo))
                                {
                                    righe.Add(clienteIndirizzo);
                                }
                                if (!string.IsNullOrEmpty(clienteCitta))
                                {
                                    string clienteCittaConCodiceProvinciaCap = string.Empty;

                                    if (!string.IsNullOrEmpty(clienteCap))
                                    {
                                        if (!string.IsNullOrEmpty(clienteProvincia))
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                        }
                                    }
                                    else
                                    {
                                        clienteCittaConCodiceProvinciaCap = clienteCitta;
                                    }
                                    righe.Add(clienteCittaConCodiceProvinciaCap);
                                }
                                if (!string.IsNullOrEmpty(clientePartitaIVA))
                                {
                                    righe.Add(clientePartitaIVA);
                                }
                                if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                {
                                    righe.Add(clienteCodiceFiscale);
                                }
                            }
                            else
                            {
                                // The anonymous case adds five entries: the customer word and four
                                // spaces.
                                righe.AddRange(new string[] {
                            MultilinguaAsm.GetRisorsa("CLIENTE", mLingua),
                            " ",
                            " ",
                            " "," "});

                            }


                            StampanteAxon sbfrch = (StampanteAxon)sf;

                            // The paper type is set before numbering and before opening, so the
                            // whole invoice uses the narrow layout.
                            if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm)
                            {
                                ((sf as StampanteAxon)).SetTipoCarta(StampanteAxon.TipoCarta.Strod57mm);
                            }

                            // The number is adjusted the same way as in the branch above: values
                            // above zero are decreased by one before being sent.
                            if (valore.ImpostazioniStampante.InviaNumeroFattura)
                            {
                                int numero = (int)testata["NumeroProgressivo"];
                                if (numero > 0)
                                {
                                    numero -= 1;
                                }
                                sbfrch.SetNumeroFattura(numero);
                            }

                            // The invoice opens with the unpadded progressive number and the order
                            // total.
                            sbfrch.InizioFattura(codiceFattura, totaleOrdine);
                            isPrimoComandoInviato = true;

                            DataTable tabellaTotaleRigheIvaEsenti;
                            // The customer lines, tax code and VAT number go to the fiscal receipt
                            // flow.
                            StampaScontrinoFiscaleInterna(sf, valore, righe.ToArray(), clienteCodiceFiscale, clientePartitaIVA, out tabellaTotaleRigheIvaEsenti);

                            sbfrch.FineFattura(string.Empty, 0M);
                        }
                        break;

                    // The file printer's class turns the customer fields into both an opening
                    // command and a block of text lines, which may be used as the receipt's extra
                    // lines.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile:
                        {
                            // A hard cast: a printer object of another class throws
                            // InvalidCastException here.
                            StampanteFiscaleGenerica sfg = (StampanteFiscaleGenerica)sf;

                            // Cerco di configurare il cliente fattura.
                            string codiceFattura = testata["NumeroProgressivo"].ToString();

                            string datiClienteFatturaTxt = string.Empty;
                            bool isClienteAnonimo = false;
                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                            {
                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                            }

                            if (!isClienteAnonimo)
                            {
                                // The text block is built from the same fields as the opening call
                                // below, including the card code.
                                datiClienteFatturaTxt = sfg.GetDatiClienteFattura(clienteRagSoc, clientePartitaIVA, clienteCodiceFiscale, clienteIndirizzo,
                                    clienteCap, clienteCitta, clienteProvincia, clienteCodiceTessera);

                                // All customer fields are passed individually to the
                                // named-customer opening, along with the code and total.
                                sfg.InizioFattura(codiceFattura, totaleOrdine, clienteRagSoc, clientePartitaIVA,
                                            clienteCodiceFiscale, clienteIndirizzo, clienteCap, clienteCitta,
                                            clienteProvincia, clienteCodiceTessera);
                            }
                            else
                            {
                                // An anonymous customer uses the anonymous text block and the
                                // anonymous opening, which takes only the code and total.
                                datiClienteFatturaTxt = sfg.GetDatiClienteFatturaAnonima();

                                sfg.InizioFatturaAnonima(codiceFattura, totaleOrdine);
                            }
                            isPrimoComandoInviato = true;

                            string[] datiClienteFatturaRighe = null;

                            // A null text leaves the lines null. Otherwise the text is split on
                            // CRLF with empty entries dropped, so "A\r\n\r\nB\r\n" gives ["A",
                            // "B"].
                            if (datiClienteFatturaTxt != null)
                            {
                                datiClienteFatturaRighe = datiClienteFatturaTxt.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            }

                            // When the printer wants textual content, the preformatted lines are
                            // printed and the fiscal receipt flow is skipped entirely, so the
                            // customer text lines go unused.
                            if (sfg.IsContenutoTestualeFattura)
                            {
                                string[] stringaDaAggiungere = valore.StringaDaStampare;
                                // The lines are printed as given, skipping null or empty entries.
                                // A null array would throw in the foreach.
                                foreach (string asd in stringaDaAggiungere)
                                {
                                    if (!string.IsNullOrEmpty(asd))
                                    {
                                        sf.StampaStringa(asd);
                                    }
                                }
                            }
                            else
                            {
                                DataTable tabellaTotaleRigheIvaEsenti;
                                // The customer text lines become the receipt's extra lines, and
                                // empty strings are passed for the tax code and VAT number.
                                StampaScontrinoFiscaleInterna(sf, valore, datiClienteFatturaRighe,
                                string.Empty, string.Empty, out tabellaTotaleRigheIvaEsenti);
                            }

                            // Both content paths close with an empty code and zero.
                            sfg.FineFattura(string.Empty, 0M);
                        }
                        break;

                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:
                        {
                            // The customer lines are plain values with the city combined. For an
                            // anonymous customer the list stays empty and an empty array is
                            // passed.
                            List<string> righe = new List<string>();

                            // Cerco di configurare il cliente fattura.
                            string codiceFattura = testata["NumeroProgressivo"].ToString();
                            bool isClienteAnonimo = false;
                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                            {
                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                            }

                            if (!isClienteAnonimo)
                            {
                                if (!string.IsNullOrEmpty(clienteRagSoc))
                                {
                                    righe.Add(clienteRagSoc);
                                }

                                if (!string.IsNullOrEmpty(clienteIndirizzo))
                                {
                                    righe.Add(clienteIndirizzo);
                                }
                                if (!string.IsNullOrEmpty(clienteCitta))
                                {
                                    string clienteCittaConCodiceProvinciaCap = string.Empty;

                                    if (!string.IsNullOrEmpty(clienteCap))
                                    {
                                        if (!string.IsNullOrEmpty(clienteProvincia))
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                        }
                                    }
                                    else
                                    {
                                        clienteCittaConCodiceProvinciaCap = clienteCitta;
                                    }
                                    righe.Add(clienteCittaConCodiceProvinciaCap);
                                }
                                if (!string.IsNullOrEmpty(clientePartitaIVA))
                                {
                                    righe.Add(clientePartitaIVA);
                                }
                                if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                {
                                    righe.Add(clienteCodiceFiscale);
                                }
                            }

                            // InizioFattura is called by reflection on the runtime type of sf, so
                            // no cast to a concrete class is needed here.
                            Type t = sf.GetType();
                            // ExactBinding requires a public instance InizioFattura taking exactly
                            // string, decimal and string[]. A missing or differently typed
                            // overload throws MissingMethodException, and an exception inside the
                            // method arrives wrapped in TargetInvocationException.
                            t.InvokeMember("InizioFattura", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.ExactBinding, null, sf, new object[] { codiceFattura, totaleOrdine, righe.ToArray() });
                            isPrimoComandoInviato = true;

                            DataTable tabellaTotaleRigheIvaEsenti;
                            // The fiscal receipt runs with no extra lines and empty tax code and
                            // VAT number, since the customer lines went with the opening.
                            StampaScontrinoFiscaleInterna(sf, valore, null, string.Empty, string.Empty, out tabellaTotaleRigheIvaEsenti);

                            // The close goes through the common interface with an empty code and
                            // zero.
                            sf.FineFattura(string.Empty, 0M);
                        }
                        break;

                    // As in the direct-invoice mode above, the customer lines are sent before
                    // opening, with a five-digit padded code.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAsemEpson:
                        {
                            List<string> righe = new List<string>();

                            bool isClienteAnonimo = false;
                            object isClienteAnonimoObj = testata["Cliente.IsClienteAnonimo"];
                            if (isClienteAnonimoObj != null && isClienteAnonimoObj != DBNull.Value)
                            {
                                isClienteAnonimo = (bool)isClienteAnonimoObj;
                            }

                            // Cerco di configurare il cliente fattura.
                            int codiceFatturaNum = (int)testata["NumeroProgressivo"];
                            // The progressive number must be a boxed int. For example, 42 becomes
                            // "00042".
                            string codiceFattura = codiceFatturaNum.ToString("00000");
                            if (!isClienteAnonimo)
                            {
                                if (!string.IsNullOrEmpty(clienteRagSoc))
                                {
                                    righe.Add(clienteRagSoc);
                                }

                                if (!string.IsNullOrEmpty(clienteIndirizzo))
                                {
                                    righe.Add(clienteIndirizzo);
                                }
                                if (!string.IsNullOrEmpty(clienteCitta))
                                {
                                    string clienteCittaConCodiceProvinciaCap = string.Empty;

                                    if (!string.IsNullOrEmpty(clienteCap))
                                    {
                                        if (!string.IsNullOrEmpty(clienteProvincia))
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta + " (" + clienteProvincia + ")";
                                        }
                                        else
                                        {
                                            clienteCittaConCodiceProvinciaCap = clienteCap + " " + clienteCitta;
                                        }
                                    }
                                    else
                                    {
                                        clienteCittaConCodiceProvinciaCap = clienteCitta;
                                    }
                                    righe.Add(clienteCittaConCodiceProvinciaCap);
                                }
                                if (!string.IsNullOrEmpty(clientePartitaIVA))
                                {
                                    righe.Add(clientePartitaIVA);
                                }
                                if (!string.IsNullOrEmpty(clienteCodiceFiscale))
                                {
                                    righe.Add(clienteCodiceFiscale);
                                }
                            }

                            // A hard cast, followed by the customer lines, which are sent before
                            // the invoice opens and may be an empty array for an anonymous
                            // customer.
                            StampanteAsemEpson sbfrch = (StampanteAsemEpson)sf;
                            sbfrch.StampaDatiClienteFattura(righe.ToArray());

                            // The invoice opens with the padded code and the order total.
                            sbfrch.InizioFattura(codiceFattura, totaleOrdine);
                            isPrimoComandoInviato = true;

                            DataTable tabellaTotaleRigheIvaEsenti;
                            // The tax code and VAT number are passed to the fiscal receipt flow in
                            // addition to the customer lines already sent.
                            StampaScontrinoFiscaleInterna(sf, valore, null, clienteCodiceFiscale, clientePartitaIVA, out tabellaTotaleRigheIvaEsenti);
                        }
                        break;

                    // This branch prints only the preformatted text lines, through a dedicated
                    // per-line invoice print method, and does not set the shared first-command
                    // flag.
                    case ImpostazioniStampante.TipoStampanteFiscale.StampantePosNet:
                        {
                            // Opening and closing both use an empty code and the order total.
                            sf.InizioFattura(string.Empty, totaleOrdine);
                            // Trasporto il valore della stringa
                            string[] stringaDaAggiungere = valore.StringaDaStampare;
                            if (mStampaComodato)
                            {
                                stringaDaAggiungere = AggiungiRigheComodato(stringaDaAggiungere, StringAlignment.Center, 0, mLingua);
                            }

                            // Inizio a stampare
                            foreach (string asd in stringaDaAggiungere)
                            {
                                // Each non-empty line is printed through a cast to the concrete
                                // class, so a printer object of another class throws
                                // InvalidCastException on the first non-empty line, after the
                                // invoice has been opened.
                                if (!string.IsNullOrEmpty(asd))
                                {
                                    ((StampantePosNet)sf).StampaStringaFattura(asd);
                                }
                            }
                            sf.FineFattura(string.Empty, totaleOrdine);
                        }
                        break;

                    // A printer type of none, or any type not listed above, throws with the same
                    // localized message as the missing-capability case.
                    case ImpostazioniStampante.TipoStampanteFiscale.Nessuna:
                    default:
                        throw new Exception(MultilinguaAsm.GetRisorsa("ErrFatturaSuFiscaleNonGestita", mLingua));
                }
            }
            else
            {
                // Non dovrebbe passare mai da qui, ma c'è per completezza
                throw new Exception(MultilinguaAsm.GetRisorsa("ErrFatturaSuFiscaleNonGestita", mLingua));
            }
        }        
    }
}
