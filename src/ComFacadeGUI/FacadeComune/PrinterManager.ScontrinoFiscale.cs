/*
 * Prints a fiscal receipt and, when configured, a separate receipt for returned items printed just
 * before it. StampaScontrinoFiscale prints the return receipt first, then opens the fiscal print,
 * hands the body to StampaScontrinoFiscaleInterna, and closes and ends the print. The inner method
 * reads amounts from the first header row and picks out detail tables by their TitoloStampa. It
 * prints item rows, reversals, the subtotal, modifiers, the tax code and lottery code, courtesy
 * lines, customer invoice data and payments. Printer-type branches decide whether courtesy lines
 * and barcodes go before or after payments. The shared isDatiScontrinoInviati flag is false while
 * printing and true only once the whole body has run.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using frwsys;
using frwComFac;
using frwComFac.Starter;
using frwStampe;
using ComFacadeGUI.SocketInterno;
using System.Threading;
using System.Reflection;

namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {
        #region Variabili di Classe


        #endregion

        #region Metodi Privati

        /// <summary>
        /// Runs only for telematic recorders. It builds a second payload that holds only the item
        /// rows whose IsReso is true and prints it through StampaResoRT. When there is no items
        /// table, or no row is flagged, nothing is printed.
        /// </summary>
        private void StampaResoArticoloRT(IStampanteFiscale sf, ValoreStampa valore)
        {
            if (valore.ImpostazioniStampante.IsRegistratoreTelematico)
            {
                // Only the first detail table titled "Piatti" or "Articoli" is used.
                // StampaScontrinoFiscaleInterna keeps the last match instead.
                TableFacade tablefacadeArticoli = valore.Detail.OfType<TableFacade>().FirstOrDefault(x => x.TitoloStampa == "Piatti" || x.TitoloStampa == "Articoli");
                DataTable resoRT = null;
                if (tablefacadeArticoli != null)
                {
                    // Clone copies the schema without rows, so each copied ItemArray lines up
                    // column by column with the source.
                    resoRT = tablefacadeArticoli.Tabella.Clone();
                    foreach (DataRow item in tablefacadeArticoli.Tabella.Rows)
                    {
                        bool isReso = false;
                        // A null or DBNull IsReso counts as not returned. Any other non-bool value
                        // makes the cast throw.
                        if (item["IsReso"] != null && item["IsReso"] != DBNull.Value)
                        {
                            isReso = (bool)item["IsReso"];
                        }
                        if (isReso)
                        {
                            DataRow nuovaRiga = resoRT.NewRow();
                            // The values are copied into a new row because a DataRow belongs to
                            // one table, and adding the source row to resoRT would throw.
                            nuovaRiga.ItemArray = item.ItemArray;
                            resoRT.Rows.Add(nuovaRiga);
                        }
                    }
                }
                if (resoRT != null && resoRT.Rows.Count > 0)
                {
                    // Copy duplicates the header schema and data, so setting Sconto and Ricevuto
                    // here leaves the original header untouched for the main receipt. Example:
                    // returned rows with TotaleDiRiga 12.50 and 7.50 give Ricevuto 20.00 and
                    // Sconto 0.
                    DataTable dt = valore.Testata.Tabella.Copy();
                    dt.Rows[0]["Sconto"] = 0M;
                    // Each TotaleDiRiga is cast straight to decimal, so a DBNull in a returned row
                    // throws here.
                    dt.Rows[0]["Ricevuto"] = resoRT.AsEnumerable().Sum(x => (decimal)x["TotaleDiRiga"]);
                    TableFacade testata = new TableFacade(dt, FrwSubTotali.GetSubTotaliNulli(), valore.Testata.TitoloStampa, valore.Testata.NomeColonnaChiave, valore.Testata.NomeColonnaMaster);
                    ArrayList detail = new ArrayList();
                    // Every detail table is rewrapped with null subtotals. The items table is
                    // swapped for the returned-only rows, and all other tables keep their same
                    // Tabella instance.
                    foreach (TableFacade tablefacade in valore.Detail)
                    {
                        TableFacade table;
                        if (tablefacade.TitoloStampa == "Piatti" || tablefacade.TitoloStampa == "Articoli")
                        {
                            table = new TableFacade(resoRT, FrwSubTotali.GetSubTotaliNulli(), tablefacadeArticoli.TitoloStampa, tablefacadeArticoli.NomeColonnaChiave, tablefacadeArticoli.NomeColonnaMaster);
                        }
                        else
                        {
                            table = new TableFacade(tablefacade.Tabella, FrwSubTotali.GetSubTotaliNulli(), tablefacade.TitoloStampa, tablefacade.NomeColonnaChiave, tablefacade.NomeColonnaMaster);
                        }
                        detail.Add(table);
                    }
                    // The printer settings object is carried over, so StampaResoRT sees the same
                    // printer type and options as the main receipt.
                    ValoreStampa valoreResoRT = new ValoreStampa(TipoStampa.DettaglioSingolo, testata, detail, valore.Impostazioni) { ImpostazioniStampante = valore.ImpostazioniStampante };
                    StampaResoRT(sf, valoreResoRT);
                    // Blocks the calling thread for one second. The main receipt's
                    // InizioStampaFiscale therefore starts at least a second after the return
                    // print.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Call order: the return receipt runs first, and only when ResoArticoloComeSconto is
        /// false. Then come InizioStampaFiscale, the body, ChiudiScontrino and FineStampaFiscale.
        /// Nulls are passed for invoice lines, tax code and VAT number, so the customer-invoice
        /// block is skipped. If the body throws, the receipt is neither closed nor ended here.
        /// </summary>
        private void StampaScontrinoFiscale(IStampanteFiscale stampante, ValoreStampa valore, out DataTable dtRigheReso)
        {
            if (!valore.ImpostazioniStampante.ResoArticoloComeSconto)
            {
                StampaResoArticoloRT(stampante, valore);
            }
            stampante.InizioStampaFiscale();
            StampaScontrinoFiscaleInterna(stampante, valore, null, null, null, out dtRigheReso);
            // ChiudiScontrino receives the inverse of TaglioCartaParziale, so the argument is true
            // exactly when partial cut is off.
            stampante.ChiudiScontrino(!valore.ImpostazioniStampante.TaglioCartaParziale);
            stampante.FineStampaFiscale();
        }

        /// <summary>
        /// Prints the receipt body on an already opened fiscal print. dtRigheReso returns the
        /// returned rows produced while printing items, and their TotaleDiRiga sum (rt) shifts the
        /// discount base, the payable total and the cash/received amounts.
        /// </summary>
        private void StampaScontrinoFiscaleInterna(IStampanteFiscale stampante, ValoreStampa valore,
            string[] righeDatiFattura, string clienteCodiceFiscale, string clientePartitaIva, out DataTable dtRigheReso)
        {
            // Reset before any printing and set back to true only at the very end. An exception
            // anywhere in between leaves it false.
            isDatiScontrinoInviati = false;
            #region Lettura dati da ValoreStampa

            bool isModelloFiscalePerRepartoAttivo, isStampaModelloFiscalePerReparto;

            // The header table must hold at least one row; every document-level value is read from
            // this first row.
            DataRow dataRowDocumento = valore.Testata.Tabella.Rows[0];

            string mTitoloConto = string.Empty;

            TableFacade tablefacadeElementiConDescrizione = null;
            TableFacade tablefacadeElementiConTastoSingolo = null;
            TableFacade tablefacadeStornoPagamento = null;
            TableFacade tablefacadeScorporoIva = null;
            TableFacade tablefacadePagamenti = null;
            bool isDettaglioContanti = valore.ImpostazioniStampante.IsStampaDettaglioPagamentiScontrino;

            decimal totaleConSconto = 0.0M;
            // Ricevuto is cast without a DBNull check, unlike the payment amounts below, so a
            // DBNull here throws.
            decimal totaleImportoRicevuto = (decimal)dataRowDocumento["Ricevuto"];

            decimal scontoGenerico = 0.00M, servizio = 0.00M;
            decimal importoBuoniPasto = 0.00M, importoContanti = 0.00M, importoSospeso = 0.00M, importoAssegno = 0.00M, importoBancomat = 0.00M, importoCartaCredito = 0.00M, abbuonoFinale = 0.00M;
            string[] ticketPos = null;

            #region Lettura Dati 

            // Each payment amount stays zero when its column holds DBNull.
            if (dataRowDocumento["ImportoBuoniPasto"] != null && dataRowDocumento["ImportoBuoniPasto"] != DBNull.Value) importoBuoniPasto = (decimal)dataRowDocumento["ImportoBuoniPasto"];
            if (dataRowDocumento["ImportoSospeso"] != null && dataRowDocumento["ImportoSospeso"] != DBNull.Value) importoSospeso = (decimal)dataRowDocumento["ImportoSospeso"];
            if (dataRowDocumento["ImportoContanti"] != null && dataRowDocumento["ImportoContanti"] != DBNull.Value) importoContanti = (decimal)dataRowDocumento["ImportoContanti"];
            if (dataRowDocumento["ImportoAssegno"] != null && dataRowDocumento["ImportoAssegno"] != DBNull.Value) importoAssegno = (decimal)dataRowDocumento["ImportoAssegno"];
            if (dataRowDocumento["ImportoCartaCredito"] != null && dataRowDocumento["ImportoCartaCredito"] != DBNull.Value) importoCartaCredito = (decimal)dataRowDocumento["ImportoCartaCredito"];
            if (dataRowDocumento["ImportoBancomat"] != null && dataRowDocumento["ImportoBancomat"] != DBNull.Value) importoBancomat = (decimal)dataRowDocumento["ImportoBancomat"];
            if (dataRowDocumento["Sconto"] != null && dataRowDocumento["Sconto"] != DBNull.Value) scontoGenerico = (decimal)dataRowDocumento["Sconto"];
            if (dataRowDocumento["Servizio"] != null && dataRowDocumento["Servizio"] != DBNull.Value) servizio = (decimal)dataRowDocumento["Servizio"];
            if (dataRowDocumento["AbbuonoFinale"] != null && dataRowDocumento["AbbuonoFinale"] != DBNull.Value) abbuonoFinale = (decimal)dataRowDocumento["AbbuonoFinale"];
            // TicketPos is optional, so the column is checked first. It is split on CRLF only and
            // empty entries are kept: "A\r\n\r\nB" yields "A", "" and "B".
            if (valore.Testata.Tabella.Columns.Contains("TicketPos") && dataRowDocumento["TicketPos"] != null && dataRowDocumento["TicketPos"] != DBNull.Value) ticketPos = ((string)dataRowDocumento["TicketPos"]).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            #endregion

            // All detail tables are scanned without breaking out of the loop. If two tables share
            // a title, the later one wins.
            foreach (TableFacade item in valore.Detail)
            {
                if (item.TitoloStampa == "Piatti" || item.TitoloStampa == "Articoli")
                {
                    tablefacadeElementiConDescrizione = item;
                }
                if (item.TitoloStampa == "ScorporoIva")
                {
                    tablefacadeScorporoIva = item;
                }
                if (item.TitoloStampa == "StornoPagamento")
                {
                    tablefacadeStornoPagamento = item;
                }
                if (item.TitoloStampa == "PiattiIvaEsente" || item.TitoloStampa == "ArticoliIvaEsente")
                {
                    tablefacadeElementiConTastoSingolo = item;
                }
                if (item.TitoloStampa == "Pagamenti")
                {
                    tablefacadePagamenti = item;
                }
            }

            #endregion
            #region Stampa Intestazione
            #endregion
            #region Stampo Corpo Fattura
            // Grouping by department is printed only when the document's UsaModelloDocumento flag
            // and the printer's IsRaggruppaPerReparti setting are both true.
            isModelloFiscalePerRepartoAttivo = (bool)dataRowDocumento["UsaModelloDocumento"];
            isStampaModelloFiscalePerReparto = false;
            if (isModelloFiscalePerRepartoAttivo)
            {
                isStampaModelloFiscalePerReparto = valore.ImpostazioniStampante.IsRaggruppaPerReparti;
            }
            DataTable dtSubDetail;
            dtRigheReso = null;
            // The returned total feeds the PosNet subtotal and the modifiers below. dtSubDetail
            // carries the rows to reverse, and dtRigheReso carries the returned rows.
            totaleConSconto = StampaInternaRigheScontrino(stampante, isModelloFiscalePerRepartoAttivo, isStampaModelloFiscalePerReparto,
                dataRowDocumento, tablefacadeElementiConDescrizione, tablefacadeScorporoIva, tablefacadeStornoPagamento, valore.ImpostazioniStampante, valore.StringaValuta, out dtSubDetail, out dtRigheReso);
            // Reversals derived from dtSubDetail are printed before the reversal rows that come
            // with the StornoPagamento table itself.
            StampaInternaRigheDaStornare(stampante, valore, tablefacadeElementiConDescrizione, tablefacadeStornoPagamento, dtSubDetail);
            StampaRigheStorniScontrino(stampante, tablefacadeStornoPagamento, tablefacadeElementiConDescrizione, valore.ImpostazioniStampante.IsStampaStorniComeSconti, valore.ImpostazioniStampante.StorniPerRiga, mLingua);
            if (stampante is StampantePosNet)
                (stampante as StampantePosNet).StampaSubtotale(totaleConSconto);
            else
                stampante.StampaSubtotale();
            // The modifier base is TotaleDocumento plus rt. Example: TotaleDocumento 50.00 and rt
            // -10.00 pass 40.00.
            decimal sconto = (decimal)dataRowDocumento["TotaleDocumento"];
            // dtRigheReso must be non-null after StampaInternaRigheScontrino, otherwise
            // AsEnumerable throws.
            decimal rt = dtRigheReso.AsEnumerable().Sum(x => (decimal)x["TotaleDiRiga"]);
            sconto += rt;
            StampaInternaModificatoriScontrino(stampante, scontoGenerico, servizio, totaleConSconto, sconto, mLingua, valore.DizDescrizioni);
            // From here totaleConSconto is TotaleDaPagare plus rt, and this value drives the
            // payment printing.
            totaleConSconto = (decimal)dataRowDocumento["TotaleDaPagare"];
            totaleConSconto += rt;
            // Epson and RCH printers get no one-line paper feed after the modifiers.
            if (!(stampante is StampanteEpson) && !(stampante is RegCassaRCH))
            {
                stampante.AvanzamentoCarta(1);
            }
            #endregion

            #region Eventuale stampa codice fiscale o partita iva, Codice Lotteria e Stampa Righe  Fisse.
            // IdScontrinoParlante is cast to string directly, so DBNull throws. Only values that
            // pass the tax-code or VAT-number check reach the printer.
            string codiceFiscaleCliente = (string)(dataRowDocumento["IdScontrinoParlante"]);
            bool isStampatoBarCodeCodFiscale = false;
            // Controllo se è stato inserito codice fiscale o partita iva e se tale codice è valido.
            if (!string.IsNullOrEmpty(codiceFiscaleCliente))
            {
                if (Utility.ControllaCodiceFiscale(codiceFiscaleCliente) || Utility.ControllaPartitaIva(codiceFiscaleCliente))
                {
                    
                    // Exceptions are off during this call, so a printer failure comes back as
                    // false and the code is then added as text to the courtesy lines instead. The
                    // flag is set back to true, not to whatever it held before.
                    stampante.IsLanciaEccezioneInErrore = false;
                    isStampatoBarCodeCodFiscale = stampante.StampaCodFiscPIva(codiceFiscaleCliente.ToUpper());
                    stampante.IsLanciaEccezioneInErrore = true;
                }
                else
                {
                    isStampatoBarCodeCodFiscale = false;
                }
            }

            //Stampa Codice Lotteria Scontrini
            if (stampante.IsRegistratoreTelematico)
            {
                // The lottery code is printed only on telematic recorders. DBNull or an empty
                // value skips it.
                string codiceLotteria = string.Empty;
                if (dataRowDocumento["CodiceLotteria"] != DBNull.Value)
                    codiceLotteria = (string)dataRowDocumento["CodiceLotteria"];
                if (!string.IsNullOrEmpty(codiceLotteria))
                    stampante.StampaCodiceLotteria(codiceLotteria);
            }
            
            string[] bcRigheFisseScontrino = null;
            #region Calcolo Righe Da Stampare
            string[] elencoRigheCortesia;
            // Without a configured courtesy template, the lines are built from the document data,
            // and the flag tells GetRigheFisse whether to include the tax code as text. Barcodes
            // are produced only on the template path, so here bcRigheFisseScontrino stays null.
            if (string.IsNullOrEmpty(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale))
            {
                elencoRigheCortesia = GetRigheFisse(
                      dataRowDocumento,
                      tablefacadeElementiConDescrizione != null ? tablefacadeElementiConDescrizione.Tabella : null,
                      isStampaModelloFiscalePerReparto,
                      !isStampatoBarCodeCodFiscale,
                      false, //Non stampa totale su righe proprie
                      stampante.NumMaxRigheFisse,
                      stampante.NumeroColonne,
                      mLingua);
            }
            else
            {
                // The append writes into the settings string itself, so the added lines remain on
                // valore.ImpostazioniStampante after this method returns.
                if (!isStampatoBarCodeCodFiscale && !string.IsNullOrEmpty(codiceFiscaleCliente))
                {
                    valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale += "\r\n\r\n";
                    string riga;
                    // An 11-character code is treated as a VAT number, anything else as a tax
                    // code. If the formatted line is wider than NumeroColonne, for example 40
                    // characters on a 32-column printer, a short label and the code are printed on
                    // two lines instead.
                    if (codiceFiscaleCliente.Length == 11)
                    {
                        riga = string.Format(MultilinguaAsm.GetRisorsa("PIVA", mLingua), codiceFiscaleCliente.ToString());
                        if (riga.Length > stampante.NumeroColonne)
                        {
                            riga = MultilinguaAsm.GetRisorsa("PIVA2", mLingua) + "\r\n" + codiceFiscaleCliente.ToString();
                        }
                    }
                    else
                    {
                        riga = string.Format(MultilinguaAsm.GetRisorsa("CF1", mLingua), codiceFiscaleCliente.ToString());
                        if (riga.Length > stampante.NumeroColonne)
                        {
                            riga = MultilinguaAsm.GetRisorsa("CF2", mLingua) + "\r\n" + codiceFiscaleCliente.ToString();
                        }
                    }
                    valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale += riga;
                }

                // The template overload fills placeholders with values from the header and both
                // item tables, and returns any barcode strings through bcRigheFisseScontrino.
                elencoRigheCortesia = GetRigheFisse(
                    valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale,
                    valore.ImpostazioniStampante.NascondiCampiVuotiInRigheCortesia,
                    GetValoriRigheFisse(
                    dataRowDocumento,
                    tablefacadeElementiConDescrizione != null ? tablefacadeElementiConDescrizione.Tabella : null,
                    tablefacadeElementiConTastoSingolo != null ? tablefacadeElementiConTastoSingolo.Tabella : null,
                    stampante.NumeroColonne,
                    isStampaModelloFiscalePerReparto,
                    mLingua),
                    out bcRigheFisseScontrino);
            }

            // Courtesy lines come first, followed by the POS ticket lines when present.
            var righeDaStampareSuScontrino = new List<string>();
            righeDaStampareSuScontrino.AddRange(elencoRigheCortesia);

            if (ticketPos != null)
            {
                righeDaStampareSuScontrino.AddRange(ticketPos);
            }
            #endregion

            //Stampo Subito in quanto fine con messaggio cestino non utilizzabile!
            if (!(stampante is StampanteCustom) && !(stampante is RegElaOlivetti))
            {
                // Ditron printers expose StampaRigheFisseDopoTotale, which is read through
                // reflection. When it is false, lines and barcodes print now. When it is true,
                // they print after payments in the closing section.
                if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron)
                {
                    if (!(bool)stampante.GetType().InvokeMember("StampaRigheFisseDopoTotale", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, stampante, null))
                    {
                        stampante.StampaRigheFisse(righeDaStampareSuScontrino.ToArray());
                        if (bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)
                        {
                            stampante.IsLanciaEccezioneInErrore = false;
                            foreach (string codiceBarre in bcRigheFisseScontrino)
                            {
                                stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                            }
                            stampante.IsLanciaEccezioneInErrore = true;
                        }
                    }
                }
                else
                {
                    // For the remaining printers, lines print now. XonXoff3i defers its barcodes
                    // to the appendix block after payments, RCH prints them after payments, and
                    // all others print them here.
                    stampante.StampaRigheFisse(righeDaStampareSuScontrino.ToArray());
                    if (bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)
                    {
                        if (stampante is StampanteFiscaleXonXoff3i)//Stampante tutti fascicoli XonXoff.
                        {
                            (stampante as StampanteFiscaleXonXoff3i).AttendiAppendice();//Blocco per appendice.
                        }
                        else if (!(stampante is RegCassaRCH))
                        {
                            // With exceptions off, a failing barcode does not abort the receipt.
                            stampante.IsLanciaEccezioneInErrore = false;
                            foreach (string codiceBarre in bcRigheFisseScontrino)
                            {
                                stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                            }
                            stampante.IsLanciaEccezioneInErrore = true;
                        }
                    }
                }
            }
            else if (stampante is StampanteCustom && stampante.IsRegistratoreTelematico)
            {
                // Telematic Custom printers print lines and barcodes now. Non-telematic Custom
                // printers do it after payments.
                stampante.StampaRigheFisse(righeDaStampareSuScontrino.ToArray());
                if (bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)
                {
                    stampante.IsLanciaEccezioneInErrore = false;
                    foreach (string codiceBarre in bcRigheFisseScontrino)
                    {
                        stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                    }
                    stampante.IsLanciaEccezioneInErrore = true;
                }
            }

            // Paper is checked after the courtesy lines and before customer data and payments.
            // Running out throws ErroreInterno and leaves isDatiScontrinoInviati false.
            if (stampante.GetStatoStampante() == Enumerazioni.StatoStampante.RistampaCartaEsaurita)
            {
                throw new ErroreInterno(MultilinguaAsm.GetRisorsa("ErrCartaEsaurita", mLingua));
            }

            //Inserimento righe di fine fattura (dati cliente)           
            if (righeDatiFattura != null && righeDatiFattura.Length > 0)
            {
                // These type checks are separate ifs, except the two Axon branches. A printer
                // matching more than one type receives the invoice data once per match.
                if (stampante is StampanteFiscaleXonXoff) { foreach (string s in righeDatiFattura) ((StampanteFiscaleXonXoff)stampante).StampaDatiClienteFattura(s); }
                if (stampante is RegCassaRCH) { stampante.StampaRigheFisse(righeDatiFattura); }
                if (stampante is StampanteAxonSF20)
                {
                    string ragioneSociale = string.Empty,
                    nome = string.Empty,
                    cognome = string.Empty,
                    via = string.Empty,
                    comune = string.Empty,
                    cap = string.Empty,
                    provincia = string.Empty,
                    pivaCliente = string.Empty,
                    cfCliente = string.Empty;
                    foreach (string s in righeDatiFattura)
                    {
                        // Each entry is "Key|Value". Entries without '|' and unknown keys are
                        // ignored, a repeated key keeps the last value, and only the first field
                        // after the key is used, so "ClienteNome|A|B" gives "A".
                        string[] vettoreStringhe = s.Split(new Char[] { '|' });
                        if (vettoreStringhe.Length > 1)
                        {
                            switch (vettoreStringhe[0])
                            {
                                case "ClienteRagSoc":
                                    ragioneSociale = vettoreStringhe[1];
                                    break;
                                case "ClienteNome":
                                    nome = vettoreStringhe[1];
                                    break;
                                case "ClienteCognome":
                                    cognome = vettoreStringhe[1];
                                    break;
                                case "ClienteIndirizzo":
                                    via = vettoreStringhe[1];
                                    break;
                                case "ClienteCitta":
                                    comune = vettoreStringhe[1];
                                    break;
                                case "ClienteCap":
                                    cap = vettoreStringhe[1];
                                    break;
                                case "ClienteProvincia":
                                    provincia = vettoreStringhe[1];
                                    break;
                                case "ClientePIVA":
                                    pivaCliente = vettoreStringhe[1];
                                    break;
                                case "ClienteCF":
                                    cfCliente = vettoreStringhe[1];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    ((StampanteAxonSF20)stampante).StampaDatiClienteFattura(ragioneSociale, nome, cognome, via, comune, cap, provincia, cfCliente, pivaCliente);
                }
                else if (stampante is StampanteAxon)
                {
                    ((StampanteAxon)stampante).StampaDatiClienteFattura(righeDatiFattura, clienteCodiceFiscale, clientePartitaIva);
                }
                if (stampante is StampanteFiscaleGenerica)
                {
                    ((StampanteFiscaleGenerica)stampante).StampaComando(string.Join("\r\n", righeDatiFattura));
                }
            }
            // Sent before any payment line is printed.
            stampante.ComandoPreStampaPagamenti();
            #region Calcolo Ricevuto
            //Elaborazione Dati Pagamenti
            if (importoContanti < decimal.Zero && totaleImportoRicevuto <= decimal.Zero)
            {
                importoContanti += rt;//se torno 100 di resto il contanti sarà -100, ho messo 0, devo restituire 100 invece di zero!
                // Example: importoContanti -100, Ricevuto 0 and rt 0 give a received amount of
                // -100 rather than 0.
                totaleImportoRicevuto = importoContanti;
            }
            else
            {
                // In every other case, rt shifts both the cash amount and the received total by
                // the same value.
                importoContanti += rt;
                totaleImportoRicevuto += rt;
            }
            #endregion

            #region Stampa Pagamenti

            // When returned rows exist, the configured payment list is emptied in place on the
            // shared settings object and stays empty afterwards.
            if (dtRigheReso.Rows.Count > 0 && valore.ImpostazioniStampante.ImpostazionePagamenti != null && valore.ImpostazioniStampante.ImpostazionePagamenti.Count > 0)
            {
                valore.ImpostazioniStampante.ImpostazionePagamenti.Clear();
            }

            StampaInternaPagamentiScontrino(stampante, valore.ImpostazioniStampante, tablefacadePagamenti, isDettaglioContanti, totaleConSconto,
                totaleImportoRicevuto, importoBuoniPasto, importoContanti, importoCartaCredito, importoAssegno, importoBancomat, importoSospeso, abbuonoFinale, mLingua);

            #endregion

            #region Ulteriori Azioni di chiusura/funzionalità per determinate stampanti

            //Stampo righe di fine ticket
            if (stampante is RegElaOlivetti)
            {
                // Olivetti printers print courtesy lines and barcodes only here, after payments.
                stampante.StampaRigheFisse(righeDaStampareSuScontrino.ToArray());
                if (bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)
                {
                    stampante.IsLanciaEccezioneInErrore = false;
                    foreach (string codiceBarre in bcRigheFisseScontrino)
                    {
                        stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                    }
                    stampante.IsLanciaEccezioneInErrore = true;
                }
            }
            else if (stampante is StampanteCustom)
            {
                //Non crea coi telematici passando in elaborazione singola
                if (!stampante.IsRegistratoreTelematico)
                {
                    stampante.StampaRigheFisse(righeDaStampareSuScontrino.ToArray());
                    if (bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)
                    {
                        stampante.IsLanciaEccezioneInErrore = false;
                        foreach (string codiceBarre in bcRigheFisseScontrino)
                        {
                            stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                        }
                        stampante.IsLanciaEccezioneInErrore = true;
                    }
                }

                //Stampo Totale Documento
                if (string.IsNullOrEmpty(valore.MessaggioDisplay))
                {
                    // The display shows the total only when no other display message is set.
                    // Example: total "12.50" has 5 characters, so the label is padded to 15 and
                    // the whole text is 20 characters; a longer label gets no padding.
                    string totale = ((decimal)dataRowDocumento["TotaleDaPagare"]).ToString("#0.00");
                    string visualizzaTotale = (MultilinguaAsm.GetRisorsa("Totale", mLingua) + " " + valore.StringaValuta).PadRight(20 - totale.Length) + totale;
                    stampante.VisualizzaMessaggioDisplay(visualizzaTotale);
                }
            }
            else if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron
                && (bool)stampante.GetType().InvokeMember("StampaRigheFisseDopoTotale", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, stampante, null))
            {
                // Ditron printers whose StampaRigheFisseDopoTotale is true print lines and
                // barcodes here instead of before payments.
                stampante.StampaRigheFisse(righeDaStampareSuScontrino.ToArray());
                if (bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)
                {
                    stampante.IsLanciaEccezioneInErrore = false;
                    foreach (string codiceBarre in bcRigheFisseScontrino)
                    {
                        stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                    }
                    stampante.IsLanciaEccezioneInErrore = true;
                }
            }
            else if (stampante is RegCassaRCH && bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)
            {
                // RCH prints the barcodes and then calls FineStampaNonFiscale, which happens only
                // when barcodes exist.
                stampante.IsLanciaEccezioneInErrore = false;
                foreach (string codiceBarre in bcRigheFisseScontrino)
                {
                    stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                }
                stampante.IsLanciaEccezioneInErrore = true;
                stampante.FineStampaNonFiscale();
            }
            else if (stampante is StampanteFiscaleXonXoff3i && bcRigheFisseScontrino != null && bcRigheFisseScontrino.Length > 0)//Appendice.
            {
                // XonXoff3i wraps the barcodes between InizioAppendice and FineAppendice, pairing
                // with the AttendiAppendice call made before payments.
                stampante.IsLanciaEccezioneInErrore = false;
                (stampante as StampanteFiscaleXonXoff3i).InizioAppendice();
                foreach (string codiceBarre in bcRigheFisseScontrino)
                {
                    stampante.StampaBarcode(codiceBarre, Enumerazioni.EnumCodiciABarre.EAN128);
                }
                stampante.IsLanciaEccezioneInErrore = true;
                (stampante as StampanteFiscaleXonXoff3i).FineAppendice();
            }
            #endregion

            // Reached only when every step above completed without throwing.
            isDatiScontrinoInviati = true;
            #endregion
        }

        /// <summary>
        /// Turns the rows to reverse into rows shaped like the StornoPagamento table and prints
        /// them as reversals. Nothing happens when there are no rows or no StornoPagamento table.
        /// tfStorno must have the Descrizione, RepartoFiscale, Importo and both AliquotaIva
        /// columns.
        /// </summary>
        private void StampaInternaRigheDaStornare(IStampanteFiscale stampante, ValoreStampa valore, TableFacade tfElementi, TableFacade tfStorno, DataTable righeDaStornare)
        {
            //Stampa righe voci storno delle righe stornate (leggo tutto dalle righe stornate)
            if (righeDaStornare != null && righeDaStornare.Rows.Count > 0 && tfStorno != null)
            {
                DataTable dtStorni = tfStorno.Tabella.Clone();

                foreach (DataRow row in righeDaStornare.Rows)
                {
                    DataRow dr = dtStorni.NewRow();
                    // Quantita must be an int, and its sign is dropped. Example: Quantita -3 with
                    // "Pizza" gives "3 X Pizza", while a quantity of 1 keeps the bare description.
                    int qta = Math.Abs((int)row["Quantita"]);
                    if (qta == 1)
                    {
                        dr["Descrizione"] = row["Descrizione"];
                    }
                    else
                    {
                        dr["Descrizione"] = qta + " X " + row["Descrizione"];
                    }
                    dr["RepartoFiscale"] = row["RepartoStampaFiscale"];
                    // The amount is printed as a positive value, so TotaleDiRiga -15.00 becomes
                    // 15.00.
                    dr["Importo"] = Math.Abs((decimal)row["TotaleDiRiga"]);
                    dr["AliquotaIva.Percentuale"] = row["AliquotaIva.Percentuale"];
                    dr["AliquotaIva.Natura"] = row["AliquotaIva.Natura"];
                    dtStorni.Rows.Add(dr);
                }
                // The new table gets no explicit subtotals or key columns, and the original items
                // table is passed along with the same storno options used for the regular
                // reversals.
                TableFacade tablefacadeStorni = new TableFacade(dtStorni);
                StampaRigheStorniScontrino(stampante, tablefacadeStorni, tfElementi, valore.ImpostazioniStampante.IsStampaStorniComeSconti, valore.ImpostazioniStampante.StorniPerRiga, mLingua);
            }
        }

        #endregion
    }
}
