/*
 * Converts a fiscal print request into a JsonMXRT object that describes the device connection and,
 * when the request has a header row, a complete fiscal document. ValoreStampaToJsonMXRT first
 * checks the printer settings, maps the fiscal command to an MXRT message, and chooses column
 * widths and a payment-handling mode. It then fills in payments, discount, sale lines, courtesy
 * lines and reversals, in that order. Every payment entry goes through AggiungiPagamentoMXRT,
 * which also records one RT payment-code mapping per payment kind using GetIndicePagamento.
 * IsStampanteSupportataMXRT reports whether GetStampanteMxRT accepts a printer type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using frwStampe;
using frwStampe.Enumerazioni;
using frwsys;

namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {
        /// <summary>
        /// Builds the JSON payload for an MXRT fiscal device. Only the connection block (DefRegTel)
        /// and the message are always filled. The Documento section is built only when
        /// valore.Testata has at least one row, so commands such as drawer opening or daily closure
        /// normally produce just the connection data. Any exception from the helpers, or from a
        /// cast on a missing column value, propagates to the caller; nothing here catches errors.
        /// </summary>
        public static JsonMXRT ValoreStampaToJsonMXRT(ValoreStampa valore, string pathInstallazione, Lingua lingua)
        {
            // Both checks run before any other work, so a non-fiscal or unconfigured printer fails
            // fast with a plain Exception and nothing is logged.
            if (valore.ImpostazioniStampante == null) throw new Exception("MXRT: ImpostazioniStampante nulle");
            if (valore.ImpostazioniStampante.Tipo != ImpostazioniStampante.TipoStampante.Fiscale)
                throw new Exception("MXRT: La stampante deve essere fiscale");
            string comandoMxRT = string.Empty;
            string tipoStampanteMxRT = string.Empty;
            // Defaults to "Scontrino". It changes only for StampaDocumentoFiscale with Reso,
            // AnnulloRT or Fattura, so every other document type or command keeps "Scontrino".
            string tipoDocumentoFE = "Scontrino";
            string protocollo = null;
            // Defaults of 32 total and 32 description columns. Both branches below overwrite them:
            // fixed values for the Ditron register, or printer-specific values otherwise.
            int nColonne = 32;
            int numeroColonneDescrizione = 32;
            // Stays null for the Ditron register. Code that later receives sF, namely
            // GetIndicePagamento, takes its fixed-table path for that printer type and so never
            // dereferences it.
            IStampanteFiscale sF = null;
            ImpostazioniStampante.TipoStampanteFiscale tipoFiscale = valore.ImpostazioniStampante.TipoFiscale;
            EnumGestionePagamenti gestionePagamenti = EnumGestionePagamenti.Evo;

            // Each supported command maps to its own MXRT message constant. Any other
            // ComandoFiscale value throws NotSupportedException before any JSON is built.
            switch (valore.Comando)
            {
                case ComandoFiscale.StampaDocumentoFiscale:
                    comandoMxRT = ComandoMXRT_StampaDocumento;
                    if (valore.TipoDocFiscale == TipoDocumentoFiscale.Reso)
                        tipoDocumentoFE = "Reso";
                    else if (valore.TipoDocFiscale == TipoDocumentoFiscale.AnnulloRT)
                        tipoDocumentoFE = "Annullo";
                    else if (valore.TipoDocFiscale == TipoDocumentoFiscale.Fattura)
                        tipoDocumentoFE = "Fattura";
                    break;
                case ComandoFiscale.ChiusuraGiornaliera:
                    comandoMxRT = ComandoMXRT_ChiusuraGiornaliera;
                    break;
                case ComandoFiscale.AperturaCassetto:
                    comandoMxRT = ComandoMXRT_ApriCassetto;
                    break;
                case ComandoFiscale.VisualizzaMessaggioDisplay:
                    comandoMxRT = ComandoMXRT_VisualizzaMessaggioDisplay;
                    break;
                case ComandoFiscale.GetDispositivo:
                    comandoMxRT = ComandoMXRT_GetDispositivo;
                    break;
                default:
                    throw new NotSupportedException();
            }

            // All progress messages in this method go to the "jsonmx" log channel, so the log
            // shows how far the build got if a later cast fails.
            LogStampe.Scrivi("Comando: " + comandoMxRT, "jsonmx");

            // GetStampanteMxRT is the same call IsStampanteSupportataMXRT uses to test support; if
            // it throws for this printer type, the conversion stops here.
            tipoStampanteMxRT = GetStampanteMxRT(valore.ImpostazioniStampante.TipoFiscale);
            LogStampe.Scrivi("Tipo stampante:" + tipoStampanteMxRT, "jsonmx");
            // Protocollo is set only for HTTP. For any other Ethernet protocol the field is left
            // unset in the JSON, because of the IsNullOrEmpty check further down.
            if (valore.ImpostazioniStampante.ProtocolloEth == ImpostazioniStampante.TipoProtocolloEth.HTTP)
                protocollo = "EthernetHTTP";

            LogStampe.Scrivi(tipoFiscale.ToString(), "jsonmx");
            // The Ditron register gets fixed widths (24 columns, 17 for descriptions) and Ditron
            // payment handling without creating a printer driver. Every other fiscal type creates
            // an IStampanteFiscale, which supplies the payment mode and column counts.
            if (tipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron)
            {
                LogStampe.Scrivi("DITRON", "jsonmx");
                nColonne = 24;
                numeroColonneDescrizione = 17;
                gestionePagamenti = EnumGestionePagamenti.Ditron;
            }
            else
            {
                sF = GetStampanteFiscale(valore.ImpostazioniStampante, pathInstallazione, lingua);
                gestionePagamenti = sF.GestionePagamenti;
                nColonne = GetNumeroColonneFiscali(valore.ImpostazioniStampante, "", lingua);
                numeroColonneDescrizione = GetNumeroColonneDescrizioneVendita(valore.ImpostazioniStampante, "", lingua);
            }

            LogStampe.Scrivi("Gestione pagamenti: " + gestionePagamenti.ToString(), "jsonmx");
            LogStampe.Scrivi("Num.colonne: " + nColonne.ToString(), "jsonmx");
            LogStampe.Scrivi("num.Colonne descizione: " + numeroColonneDescrizione.ToString(), "jsonmx");

            LogStampe.Scrivi("Inizio documento", "jsonmx");
            // The connection block copies name, IP address and port from the settings. The port is
            // converted to text because the JSON carries it as a string.
            JsonMXRT jsonMXRT = new JsonMXRT();
            jsonMXRT.data = new JsonMXRTData();
            jsonMXRT.message = comandoMxRT;
            jsonMXRT.data.DefRegTel = new JsonMXRTDefRegTel();
            jsonMXRT.data.DefRegTel.Nome = valore.ImpostazioniStampante.NomeStampante;
            jsonMXRT.data.DefRegTel.TipoUtente = valore.ImpostazioniStampante.NomeStampante;
            jsonMXRT.data.DefRegTel.Indirizzo = valore.ImpostazioniStampante.IndirizzoIP;
            jsonMXRT.data.DefRegTel.Porta = valore.ImpostazioniStampante.PortaEth.ToString();
            jsonMXRT.data.DefRegTel.Tipo = tipoStampanteMxRT;
            if (!string.IsNullOrEmpty(protocollo))
                jsonMXRT.data.DefRegTel.Protocollo = protocollo;

            // Everything inside this block uses only the first header row. Any further rows in
            // Testata are ignored.
            if (valore.Testata != null && valore.Testata.Tabella.Rows.Count > 0)
            {
                decimal totaleScontrino = 0;
                decimal abbuoniScontrino = 0;
                decimal sospesoScontrino = 0;
                decimal scontoScontrino = 0;
                decimal importoContanti = 0;
                decimal importoBancomat = 0;
                decimal importoAssegno = 0;
                decimal importoCC = 0;
                decimal importoBuoniPasto = 0;

                DataRow row = valore.Testata.Tabella.Rows[0];
                // TotaleDaPagare is cast without a DBNull check, so the header must always carry
                // it. The optional amounts that follow default to 0 when the column holds DBNull.
                totaleScontrino = (decimal)row["TotaleDaPagare"];
                if (row["AbbuonoFinale"] != null && row["AbbuonoFinale"] != DBNull.Value)
                    abbuoniScontrino = (decimal)row["AbbuonoFinale"];
                if (row["ImportoSospeso"] != null && row["ImportoSospeso"] != DBNull.Value)
                    sospesoScontrino = (decimal)row["ImportoSospeso"];
                if (row["Sconto"] != null && row["Sconto"] != DBNull.Value)
                    scontoScontrino = (decimal)row["Sconto"];
                if (row["ImportoBuoniPasto"] != null && row["ImportoBuoniPasto"] != DBNull.Value)
                    importoBuoniPasto = (decimal)row["ImportoBuoniPasto"];
                if (row["ImportoCartaCredito"] != null && row["ImportoCartaCredito"] != DBNull.Value)
                    importoCC = (decimal)row["ImportoCartaCredito"];
                if (row["ImportoBancomat"] != null && row["ImportoBancomat"] != DBNull.Value)
                    importoBancomat = (decimal)row["ImportoBancomat"];
                if (row["ImportoAssegno"] != null && row["ImportoAssegno"] != DBNull.Value)
                    importoAssegno = (decimal)row["ImportoAssegno"];
                if (row["ImportoContanti"] != null && row["ImportoContanti"] != DBNull.Value)
                    importoContanti = (decimal)row["ImportoContanti"];

                jsonMXRT.data.Documento = new JsonMXRTDocumento();
                // Version "1.0" and operator 1 are fixed values written into every document.
                jsonMXRT.data.Documento.Versione = "1.0";
                jsonMXRT.data.Documento.Operatore = 1;
                jsonMXRT.data.Documento.TipoStampa = "Fiscale";
                // The date is written as yyyyMMdd, so 5 March 2024 becomes "20240305". When
                // DataValidita is DBNull, Data is left unset.
                if (row["DataValidita"] != DBNull.Value)
                    jsonMXRT.data.Documento.Data = ((DateTime)row["DataValidita"]).ToString("yyyyMMdd");
                jsonMXRT.data.Documento.TipoDocumento = tipoDocumentoFE;
                jsonMXRT.data.Documento.Totali = new JsonMXRTTotali();
                jsonMXRT.data.Documento.Totali.Importo = ImportoToStringJson(totaleScontrino);
                // Returns and voids must point to the original document. The closure number,
                // document number, document date and RT serial are cast directly, so these header
                // columns must be filled for such documents.
                if (tipoDocumentoFE == "Reso" || tipoDocumentoFE == "Annullo")
                {
                    jsonMXRT.data.Documento.DocumentoRiferimento = new JsonMXRTDocumentoRiferimento();
                    jsonMXRT.data.Documento.DocumentoRiferimento.Chiusura = (int)row["NumeroChiusura"];
                    jsonMXRT.data.Documento.DocumentoRiferimento.Numero = (int)row["NumeroDC"];
                    jsonMXRT.data.Documento.DocumentoRiferimento.Data = ((DateTime)row["DataDC"]).ToString("yyyyMMdd");
                    jsonMXRT.data.Documento.DocumentoRiferimento.MatricolaRT = row["SerialeRT"].ToString();
                }

                LogStampe.Scrivi("Inizio pagamenti", "jsonmx");
                // listaConfigPagamento collects one RT code mapping per payment kind.
                // numeroRighiePagamenti counts every payment entry added, and
                // AggiungiPagamentoMXRT returns the updated count each time.
                List<JsonMXRTConfigPagamento> listaConfigPagamento = new List<JsonMXRTConfigPagamento>();
                int numeroRighiePagamenti = 0;
                jsonMXRT.data.Documento.Totali.Pagamenti = new List<JsonMXRTPagamento>();

                // Keeps the original total, because totaleScontrino is reduced as each payment is
                // consumed in the loop below.
                decimal totScontrinoPagamenti = totaleScontrino;

                // The payment detail table is found by its print title. Cast<TableFacade> requires
                // every Detail element to be a TableFacade.
                TableFacade facadePagamenti = valore.Detail.Cast<TableFacade>().FirstOrDefault(x => x.TitoloStampa == "Pagamenti");
                if (facadePagamenti != null)
                {
                    // Allowances and suspended amounts are always emitted first, as "Altro"
                    // entries, ahead of the real payments.
                    if (abbuoniScontrino > 0)
                    {
                        numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Altro, MultilinguaAsm.GetRisorsa("ABBUONI", lingua), jsonMXRT, abbuoniScontrino, listaConfigPagamento, numeroRighiePagamenti);
                    }
                    if (sospesoScontrino > 0)
                    {
                        numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Altro, string.Empty, jsonMXRT, sospesoScontrino, listaConfigPagamento, numeroRighiePagamenti);
                    }

                    if (totaleScontrino > 0)
                    {
                        // The sum counts each payment together with its change (Importo + Resto).
                        // A positive difference from the total is an unpaid remainder, which is
                        // added to the first payment processed. For example, with a total of 50, a
                        // card payment of 20 and cash of 25, the remainder is 5, so the card line
                        // becomes 25.
                        decimal totPagamentiText = facadePagamenti.Tabella.AsEnumerable().Sum(x => (decimal)x["Importo"] + (decimal)x["Resto"]);
                        decimal resto = totaleScontrino - totPagamentiText;

                        // Rows are read in ascending Importo order and split into two lists:
                        // non-cash payments and cash-like payments. The cash-like list is then
                        // appended after the other, so card, cheque and similar payments are
                        // always emitted before cash, each group keeping its ascending order.
                        DataView vistaPagamentiRimessa = new DataView(facadePagamenti.Tabella);
                        vistaPagamentiRimessa.Sort = "Importo ASC";
                        List<DataRow> listaPagamentiRimessaOrdinati = new List<DataRow>();
                        List<DataRow> listaPagamentiRimessa = new List<DataRow>();
                        foreach (DataRowView dvRow in vistaPagamentiRimessa)
                        {
                            TipoPagamento tipopagamento;
                            string tipoPag = (string)dvRow["TipoPagamento.Categoria"];
                            // Any category not listed here, including unknown ones, is treated as
                            // cash. The same mapping is repeated in the second loop below.
                            switch (tipoPag)
                            {
                                case "Contanti":
                                case "RimessaDiretta":
                                case "AddebitoHotel":
                                case "Varie1":
                                case "Varie2":
                                case "Varie3":
                                case "ValutaEstera":
                                case "SospesoMexal":
                                case "IncassoMexal":
                                case "BuonoSconto":
                                    tipopagamento = TipoPagamento.Contanti;
                                    break;
                                case "Assegno":
                                    tipopagamento = TipoPagamento.Assegno;
                                    break;
                                case "CartaCredito1":
                                case "CartaCredito2":
                                case "CartaCredito3":
                                case "TreDSecure":
                                    tipopagamento = TipoPagamento.CartaDiCredito;
                                    break;
                                case "Bancomat":
                                    tipopagamento = TipoPagamento.Bancomat;
                                    break;
                                case "BuonoPasto":
                                    tipopagamento = TipoPagamento.BuonoPasto;
                                    break;
                                default:
                                    tipopagamento = TipoPagamento.Contanti;
                                    break;
                            }

                            // NewRow plus ItemArray makes a detached copy of each row. The copies
                            // are never added to the table, so reading from them leaves the table
                            // untouched.
                            DataRow rowNew = facadePagamenti.Tabella.NewRow();
                            rowNew.ItemArray = dvRow.Row.ItemArray;

                            if (tipopagamento != TipoPagamento.Contanti)
                                listaPagamentiRimessaOrdinati.Add(rowNew);
                            else
                                listaPagamentiRimessa.Add(rowNew);
                        }

                        listaPagamentiRimessaOrdinati.AddRange(listaPagamentiRimessa);

                        foreach (DataRow r in listaPagamentiRimessaOrdinati)
                        {
                            // totaleScontrino is reduced by every emitted payment, so once it
                            // reaches zero or below, the remaining payment rows are skipped. A
                            // payment is still emitted in full even if it exceeds what is left.
                            if (totaleScontrino > 0)
                            {
                                decimal importoPagamento = (decimal)r["Importo"];
                                decimal restoPagamento = (decimal)r["Resto"];
                                string tipoPagamento = (string)r["TipoPagamento.Categoria"];
                                string nomePagamento = (string)r["TipoPagamento.Nome"];
                                int idPagamento = (int)r["TipoPagamento.OID"];

                                int numeroPagamento = -1;
                                int indicePagamento = -1;

                                TipoPagamento tipopagamento;
                                switch (tipoPagamento)
                                {
                                    case "Contanti":
                                    case "RimessaDiretta":
                                    case "AddebitoHotel":
                                    case "Varie1":
                                    case "Varie2":
                                    case "Varie3":
                                    case "ValutaEstera":
                                    case "SospesoMexal":
                                    case "IncassoMexal":
                                    case "BuonoSconto":
                                        tipopagamento = TipoPagamento.Contanti;
                                        break;
                                    case "Assegno":
                                        tipopagamento = TipoPagamento.Assegno;
                                        break;
                                    case "CartaCredito1":
                                    case "CartaCredito2":
                                    case "CartaCredito3":
                                    case "TreDSecure":
                                        tipopagamento = TipoPagamento.CartaDiCredito;
                                        break;
                                    case "Bancomat":
                                        tipopagamento = TipoPagamento.Bancomat;
                                        break;
                                    case "BuonoPasto":
                                        tipopagamento = TipoPagamento.BuonoPasto;
                                        break;
                                    default:
                                        tipopagamento = TipoPagamento.Contanti;
                                        break;
                                }

                                // The remainder is added only once, to the first row that is
                                // actually processed, and is then zeroed. A negative remainder
                                // (overpayment) is never applied.
                                if (resto > 0)
                                {
                                    importoPagamento = importoPagamento + resto;
                                    resto = 0;
                                }

                                // A per-printer override is looked up by payment OID. Without a
                                // matching entry, the category mapping above stands.
                                if (valore.ImpostazioniStampante.ImpostazionePagamenti != null && valore.ImpostazioniStampante.ImpostazionePagamenti.Count > 0)
                                {
                                    ImpostazionePagamento itm = valore.ImpostazioniStampante.ImpostazionePagamenti.FirstOrDefault(x => x.IdPagamento == idPagamento);
                                    if (itm != null)
                                    {
                                        // With Evo handling, a configured TipoPagamento replaces
                                        // the mapped kind. With either Ditron mode, a configured
                                        // kind also wins, but when none is set the explicit RT
                                        // number and index are passed on instead, and
                                        // AggiungiPagamentoMXRT uses them as the code. Any other
                                        // handling mode ignores the override.
                                        switch (gestionePagamenti)
                                        {
                                            case EnumGestionePagamenti.Evo:
                                                {
                                                    if (itm != null && itm.TipoPagamento != null)
                                                        tipopagamento = itm.TipoPagamento.Value;
                                                    break;
                                                }
                                            case EnumGestionePagamenti.Ditron:
                                            case EnumGestionePagamenti.DitronAbzeroDue:
                                                {
                                                    if (itm != null)
                                                    {
                                                        if (itm.TipoPagamento != null)
                                                        {
                                                            tipopagamento = itm.TipoPagamento.Value;
                                                        }
                                                        else
                                                        {
                                                            numeroPagamento = itm.NumeroPagamento;
                                                            indicePagamento = itm.IndicePagamento;
                                                        }
                                                    }
                                                    break;
                                                }
                                        }
                                    }
                                }

                                numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, tipopagamento, nomePagamento, jsonMXRT, importoPagamento, listaConfigPagamento, numeroRighiePagamenti, numeroPagamento, indicePagamento);
                                totaleScontrino = totaleScontrino - importoPagamento;
                            }
                        }
                    }
                    else
                    {
                        // When the total is zero or negative, the loop does not run. A single cash
                        // entry, carrying the header's cash amount, is added only when the total
                        // is exactly zero and no allowance or suspended entry was added earlier.
                        if (totScontrinoPagamenti == 0 && numeroRighiePagamenti == 0)
                        {
                            //Pagamento Contanti a 0
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Contanti, string.Empty, jsonMXRT, importoContanti, listaConfigPagamento, numeroRighiePagamenti);
                        }
                    }
                }
                else
                {
                    // When there is no payment table and no non-cash amount, allowance or
                    // suspended amount, exactly one cash entry is emitted with the header's cash
                    // amount, which may be 0.
                    if (importoBuoniPasto.Equals(decimal.Zero) && importoCC.Equals(decimal.Zero) && importoAssegno.Equals(decimal.Zero) && importoBancomat.Equals(decimal.Zero) && sospesoScontrino.Equals(decimal.Zero) && abbuoniScontrino.Equals(decimal.Zero))
                    {
                        //Pagamento Contanti a 0
                        numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Contanti, string.Empty, jsonMXRT, importoContanti, listaConfigPagamento, numeroRighiePagamenti);
                    }
                    else
                    {
                        // Any shortfall against the total goes to the first positive amount among
                        // suspended, credit card, cheque and debit card, and otherwise to cash.
                        // For example, with a total of 100, card 60 and cash 30, the shortfall is
                        // 10, so the card entry becomes 70.
                        decimal valoreTotalePagamentoImputato = abbuoniScontrino + sospesoScontrino + importoBuoniPasto + importoCC + importoAssegno + importoBancomat + importoContanti;
                        if (valoreTotalePagamentoImputato < totaleScontrino)
                        {
                            decimal resto = totaleScontrino - valoreTotalePagamentoImputato;
                            if (sospesoScontrino > 0)
                                sospesoScontrino += resto;
                            else if (importoCC > 0)
                                importoCC += resto;
                            else if (importoAssegno > 0)
                                importoAssegno += resto;
                            else if (importoBancomat > 0)
                                importoBancomat += resto;
                            else
                                importoContanti += resto;
                        }
                        // Entries are emitted in a fixed order, and only for amounts greater than
                        // zero: allowance, suspended, meal voucher, credit card, cheque, debit
                        // card, cash.
                        if (abbuoniScontrino > 0)
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Altro, MultilinguaAsm.GetRisorsa("ABBUONI", lingua), jsonMXRT, abbuoniScontrino, listaConfigPagamento, numeroRighiePagamenti);
                        if (sospesoScontrino > 0)
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Altro, string.Empty, jsonMXRT, sospesoScontrino, listaConfigPagamento, numeroRighiePagamenti);
                        if (importoBuoniPasto > 0)
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.BuonoPasto, string.Empty, jsonMXRT, importoBuoniPasto, listaConfigPagamento, numeroRighiePagamenti);
                        if (importoCC > 0)
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.CartaDiCredito, string.Empty, jsonMXRT, importoCC, listaConfigPagamento, numeroRighiePagamenti);
                        if (importoAssegno > 0)
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Assegno, string.Empty, jsonMXRT, importoAssegno, listaConfigPagamento, numeroRighiePagamenti);
                        if (importoBancomat > 0)
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Bancomat, string.Empty, jsonMXRT, importoBancomat, listaConfigPagamento, numeroRighiePagamenti);
                        if (importoContanti > 0)
                            numeroRighiePagamenti = AggiungiPagamentoMXRT(sF, tipoFiscale, TipoPagamento.Contanti, string.Empty, jsonMXRT, importoContanti, listaConfigPagamento, numeroRighiePagamenti);
                    }
                }
                // The payment-code mappings go into the connection block and the entry count into
                // the totals. Both are assigned even when no payment was added.
                jsonMXRT.data.DefRegTel.Pagamenti = listaConfigPagamento;
                jsonMXRT.data.Documento.Totali.Righe = numeroRighiePagamenti;
                LogStampe.Scrivi("Fine pagamenti", "jsonmx");

                // A document discount appears only when positive, labelled with the localized
                // "SCONTO" resource.
                if (scontoScontrino > 0)
                {
                    jsonMXRT.data.Documento.Totali.Sconto = new JsonMXRTSconto();
                    jsonMXRT.data.Documento.Totali.Sconto.Importo = ImportoToStringJson(scontoScontrino);
                    jsonMXRT.data.Documento.Totali.Sconto.Descrizione = MultilinguaAsm.GetRisorsa("SCONTO", lingua);
                }

                LogStampe.Scrivi("Inizio Righe", "jsonmx");
                List<JsonMXRTConfigReparto> listaConfigReparti = new List<JsonMXRTConfigReparto>();
                // Sale lines come from the first detail table titled "Piatti" or "Articoli".
                // Courtesy lines are also added only when this table has rows.
                TableFacade facade = valore.Detail.Cast<TableFacade>().FirstOrDefault(x => x.TitoloStampa == "Piatti" || x.TitoloStampa == "Articoli");
                if (facade != null && facade.Tabella.Rows.Count > 0)
                {
                    jsonMXRT.data.Documento.RigheDocumento = new List<JsonMXRTRigheDocumento>();

                    foreach (DataRow r in facade.Tabella.Rows)
                    {
                        // Defaults for nullable columns are quantity 1, department 1 and zero
                        // amounts. Descrizione, and any PrezzoUnitario or TotaleDiRiga that is not
                        // DBNull, are cast directly.
                        int quantita = 1;
                        bool isReso = false;
                        decimal prezzoUnitario = 0;
                        int reparto = 1;
                        decimal totaleRiga = 0;
                        decimal aliquota = 0;
                        string nomeAliquota = string.Empty;
                        string descrizione = string.Empty;
                        string risRigheFisse = string.Empty;
                        decimal scontoRiga = 0;
                        bool isDescrizioneAggiuntiva = false;
                        string giocoLibero = null;
                        if (r["Quantita"] != null && r["Quantita"] != DBNull.Value) quantita = (int)r["Quantita"];
                        if (r["IsReso"] != null && r["IsReso"] != DBNull.Value) isReso = (bool)r["IsReso"];
                        if (r["PrezzoUnitario"] != DBNull.Value) prezzoUnitario = (decimal)r["PrezzoUnitario"];
                        if (r["RepartoStampaFiscale"] != null && r["RepartoStampaFiscale"] != DBNull.Value) reparto = (int)r["RepartoStampaFiscale"];
                        if (r["TotaleDiRiga"] != DBNull.Value) totaleRiga = (decimal)r["TotaleDiRiga"];
                        if (r["AliquotaIva.Percentuale"] != null && r["AliquotaIva.Percentuale"] != DBNull.Value) aliquota = (decimal)r["AliquotaIva.Percentuale"];
                        if (r["CausaleSconto"] != null && r["CausaleSconto"] != DBNull.Value) risRigheFisse = (string)r["CausaleSconto"];
                        if (r["Sconto"] != null && r["Sconto"] != DBNull.Value) scontoRiga = (decimal)r["Sconto"];
                        if (r.Table.Columns.Contains("TipoVoce") && r["TipoVoce"] != null && r["TipoVoce"] != DBNull.Value) isDescrizioneAggiuntiva =r["TipoVoce"].ToString().Equals("Nota");
                        if (r["AliquotaIva.Percentuale"] != null && r["AliquotaIva.Percentuale"] != DBNull.Value) aliquota = (decimal)r["AliquotaIva.Percentuale"];
                        if (r["AliquotaIva.Natura"] != null && r["AliquotaIva.Natura"] != DBNull.Value) nomeAliquota = GetDescrizioneNaturaFiscale((string)r["AliquotaIva.Natura"]);
                        descrizione = (string)r["Descrizione"];
                        // GetDescrizioneVendita formats the line to the description width chosen
                        // earlier. It also returns, through giocoLibero, any extra free text,
                        // which is emitted below as separate description lines.
                        string descrizioneVendita = GetDescrizioneVendita(r, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, lingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, numeroColonneDescrizione, out giocoLibero);
                        decimal totaleRigaUnitario = Arrotondamenti.ArrotondamentoMatematico(prezzoUnitario, 2);

                        // Later checks override earlier ones, so the precedence is Descrizione
                        // (note lines), then Reso, then Storno (negative quantity), then Vendita.
                        string tipoRiga = "Vendita";

                        if (quantita < 0)
                            tipoRiga = "Storno";

                        if (isReso)
                            tipoRiga = "Reso";

                        if (isDescrizioneAggiuntiva)
                            tipoRiga = "Descrizione";

                        string aliquotaStr = ImportoToStringJson(aliquota);
                        
                        JsonMXRTRigheDocumento righeDocumento = new JsonMXRTRigheDocumento();
                        righeDocumento.Tipo = tipoRiga;
                        righeDocumento.AliquotaIva = aliquotaStr;
                        if (!string.IsNullOrEmpty(nomeAliquota))
                            righeDocumento.Natura = nomeAliquota;
                        righeDocumento.Descrizione = descrizioneVendita;
                        righeDocumento.Note = string.Empty;
                        righeDocumento.Esenzione = string.Empty;
                        righeDocumento.Quantita = QuantitaToStringJson(quantita);
                        righeDocumento.Importo = ImportoToStringJson(totaleRiga);
                        righeDocumento.ImportoUnitario = ImportoToStringJson(totaleRigaUnitario);
                        jsonMXRT.data.Documento.RigheDocumento.Add(righeDocumento);


                        if (!string.IsNullOrEmpty(giocoLibero))
                        {
                            // The free text is split on any line-break style and blank pieces are
                            // dropped. Each remaining piece becomes its own "Descrizione" line
                            // right after its sale line.
                            string[] righeGiocoLibero = giocoLibero.Split(new string[] { "\n", "\r", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string rigaGiocoLibero in righeGiocoLibero)
                            {
                                JsonMXRTRigheDocumento rigDocGiocoLibero = new JsonMXRTRigheDocumento();
                                rigDocGiocoLibero.Tipo = "Descrizione";
                                rigDocGiocoLibero.Descrizione = rigaGiocoLibero;
                                rigDocGiocoLibero.Note = string.Empty;
                                jsonMXRT.data.Documento.RigheDocumento.Add(rigDocGiocoLibero);
                            }
                        }

                        // One department entry is kept per distinct VAT rate string. The first
                        // line with that rate decides the department number and nature. For
                        // example, lines at "22.00" in departments 1 and then 3 register only
                        // department 1.
                        if (listaConfigReparti.FirstOrDefault(x => x.Aliquota == aliquotaStr) == null)
                        {
                            JsonMXRTConfigReparto configRep = new JsonMXRTConfigReparto();
                            configRep.Aliquota = aliquotaStr;
                            configRep.Natura = nomeAliquota;
                            configRep.Esenzione = string.Empty;
                            configRep.Reparto = reparto.ToString();
                            listaConfigReparti.Add(configRep);
                        }
                    }
                    jsonMXRT.data.DefRegTel.Reparti = listaConfigReparti;

                    // Every line break becomes CRLF without doubling existing ones: CRLF is parked
                    // in a placeholder, lone LF is converted, then the placeholder is restored, so
                    // "a\r\nb\nc" becomes "a\r\nb\r\nc". This rewrites the caller's settings
                    // object in place, and the value must not be null.
                    valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale = valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale.Replace("\r\n", "@NEWLINE@").Replace("\n", "\r\n").Replace("@NEWLINE@", "\r\n");

                    //aggiunta righe fisse
                    {
                        string[] giocoLiberoRigheFisse;
                        // The courtesy-line template is filled from the header row and the sale
                        // lines, using the full column width nColonne rather than the description
                        // width.
                        string[] righeFisse = GetRigheFisse(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale, valore.ImpostazioniStampante.NascondiCampiVuotiInRigheCortesia, GetValoriRigheFisse(row, facade.Tabella, nColonne, false, lingua), out giocoLiberoRigheFisse);
                        // When lines come back, a blank separator line is added first. Its Tipo is
                        // set only if the array is non-empty; each template line then follows as a
                        // "Descrizione" line.
                        if (righeFisse != null)
                        {
                            JsonMXRTRigheDocumento righeDocumento = new JsonMXRTRigheDocumento();
                            if (righeFisse.Length > 0) righeDocumento.Tipo = "Descrizione";
                            righeDocumento.Descrizione = " ";
                            righeDocumento.Note = string.Empty;
                            jsonMXRT.data.Documento.RigheDocumento.Add(righeDocumento);

                            foreach (string rigaFissa in righeFisse)
                            {
                                righeDocumento = new JsonMXRTRigheDocumento();
                                righeDocumento.Tipo = "Descrizione";
                                righeDocumento.Descrizione = rigaFissa;
                                righeDocumento.Note = string.Empty;
                                jsonMXRT.data.Documento.RigheDocumento.Add(righeDocumento);
                            }
                        }
                    }
                }
                LogStampe.Scrivi("Fine righe", "jsonmx");
                LogStampe.Scrivi("Inizio storni", "jsonmx");
                // Payment reversals are added even when there were no sale lines, so the line list
                // is created here if it is still null. Every column is cast directly, so none may
                // be DBNull.
                TableFacade facadeStorni = valore.Detail.Cast<TableFacade>().FirstOrDefault(x => x.TitoloStampa == "StornoPagamento");
                if (facadeStorni != null && facadeStorni.Tabella.Rows.Count > 0)
                {
                    if (jsonMXRT.data.Documento.RigheDocumento == null)
                        jsonMXRT.data.Documento.RigheDocumento = new List<JsonMXRTRigheDocumento>();

                    foreach (DataRow r in facadeStorni.Tabella.Rows)
                    {
                        string descrizione = (string)r["Descrizione"];
                        int repartoFiscale = (int)r["RepartoFiscale"];
                        decimal importoSTorno = (decimal)r["Importo"];
                        decimal aliquota = (decimal)r["AliquotaIva.Percentuale"];
                        string nomeAliquota = GetDescrizioneNaturaFiscale((string)r["AliquotaIva.Natura"]);
                        decimal totaleRiga = (decimal)r["TotaleDiRiga"];

                        string tipoRiga = "Storno";
                        string aliquotaStr = ImportoToStringJson(aliquota);

                        JsonMXRTRigheDocumento righeDocumento = new JsonMXRTRigheDocumento();
                        righeDocumento.Tipo = tipoRiga;
                        righeDocumento.AliquotaIva = aliquotaStr;
                        if (!string.IsNullOrEmpty(nomeAliquota))
                            righeDocumento.Natura = nomeAliquota;
                        righeDocumento.Descrizione = descrizione;
                        righeDocumento.Esenzione = string.Empty;
                        // A reversal is always written as quantity 1, with the unit amount equal
                        // to the line total.
                        righeDocumento.Quantita = QuantitaToStringJson(1);
                        righeDocumento.Importo = ImportoToStringJson(totaleRiga);
                        righeDocumento.ImportoUnitario = ImportoToStringJson(totaleRiga);
                        jsonMXRT.data.Documento.RigheDocumento.Add(righeDocumento);
                    }
                }
                LogStampe.Scrivi("fine storni", "jsonmx");
            }

            LogStampe.Scrivi("Fine documento", "jsonmx");
            return jsonMXRT;
        }

        /// <summary>
        /// Returns the RT payment index for a payment kind. The Ditron register uses a fixed table
        /// with no sub-index: cash 1, other 2, cheque 3, meal voucher 4, and 5 for both card kinds.
        /// Every other printer type asks the fiscal driver, so sf must not be null for those types.
        /// </summary>
        private static void GetIndicePagamento(ImpostazioniStampante.TipoStampanteFiscale tipoStampanteFiscale, IStampanteFiscale sf, TipoPagamento tipoPagamento, out string indice, out string sottoindice)
        {
            if (tipoStampanteFiscale == ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron)
            {
                sottoindice = string.Empty;
                switch (tipoPagamento)
                {
                    case TipoPagamento.Assegno:
                        indice = "3";
                        break;
                    case TipoPagamento.BuonoPasto:
                        indice = "4";
                        break;
                    case TipoPagamento.CartaDiCredito:
                    case TipoPagamento.Bancomat:
                        indice = "5";
                        break;
                    case TipoPagamento.Altro:
                        indice = "2";
                        break;
                    case TipoPagamento.Contanti:
                    default:
                        indice = "1";
                        break;
                }
            }
            else
            {
                sf.GetIndicePagamento(tipoPagamento, out indice, out sottoindice);
            }
        }

        /// <summary>
        /// Always appends one payment entry, with the enum value as its code, and returns numRighe
        /// + 1. The RT code mapping is added only the first time a payment kind appears, so the
        /// first call's explicit tipo/sottotipo, or table lookup, decides the mapping for that
        /// kind.
        /// </summary>
        private static int AggiungiPagamentoMXRT(IStampanteFiscale sf, ImpostazioniStampante.TipoStampanteFiscale tipoFiscale, TipoPagamento pagamento, string descrizione, JsonMXRT jsonMXRT, decimal importo, List<JsonMXRTConfigPagamento> listaConfigPagamento, int numRighe, int tipo = -1, int sottotipo = -1)
        {
            jsonMXRT.data.Documento.Totali.Pagamenti.Add(new JsonMXRTPagamento() { Codice = (int)pagamento, Descrizione = descrizione, Importo = ImportoToStringJson(importo) });
            numRighe++;
            if (listaConfigPagamento.FirstOrDefault(x => x.PagamentoGestionale == ((int)pagamento).ToString()) == null)
            {
                string ind = string.Empty;
                string sottoInd = string.Empty;
                JsonMXRTConfigPagamento config = new JsonMXRTConfigPagamento();
                config.PagamentoGestionale = ((int)pagamento).ToString();
                // With both defaults at -1, the index comes from GetIndicePagamento. Otherwise the
                // explicit values are used, and a sottotipo of -1 means no sub-index.
                if (tipo == -1 && sottotipo == -1)
                {
                    GetIndicePagamento(tipoFiscale, sf, pagamento, out ind, out sottoInd);
                }
                else
                {
                    ind = tipo.ToString();
                    if (sottotipo != -1)
                        sottoInd = sottotipo.ToString();
                }
                // The RT code is the plain string concatenation of index and sub-index; for
                // example, index 2 with sub-index 3 gives "23", and index 1 with no sub-index
                // gives "1".
                config.PagamentoRT = ind + sottoInd;
                config.PagamentoRT = ind + sottoInd;
                listaConfigPagamento.Add(config);
            }

            return numRighe;
        }

        /// <summary>
        /// Uses the default decimal formatting of the current culture. Integer quantities,
        /// converted implicitly, come out without decimals, so -2 gives "-2".
        /// </summary>
        public static string QuantitaToStringJson(decimal importo)
        {
            return importo.ToString();
        }

        /// <summary>
        /// Always two decimals with at least one integer digit, so 5 gives "5.00" and 0.5 gives
        /// "0.50". The decimal separator follows the current culture.
        /// </summary>
        public static string ImportoToStringJson(decimal valore)
        {
            return valore.ToString("#0.00");
        }

        /// <summary>
        /// Returns false when GetStampanteMxRT throws any exception for the type, and true
        /// otherwise; the resolved printer name is discarded.
        /// </summary>
        public static bool IsStampanteSupportataMXRT(ImpostazioniStampante.TipoStampanteFiscale tipoStampante)
        {
            bool isSupportata = true;
            try
            {
                GetStampanteMxRT(tipoStampante);
            }
            catch
            {
                isSupportata = false;
            }
            return isSupportata;
        }

    }
}
