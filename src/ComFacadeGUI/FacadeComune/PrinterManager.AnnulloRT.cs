/*
 * Voids a previously issued commercial document on a fiscal printer by reading the header row and
 * the sale lines from a ValoreStampa and sending them back to the printer as a void or return. It
 * first picks the detail table of dishes or articles, then builds the fixed footer lines, either
 * from the header row or from the configured courtesy-line template, which can also yield barcode
 * values. Next it reads the original document's closure number, document number, date and serial,
 * and switches on the configured printer type. Most branches open the void with those references,
 * replay each line, apply discount and service, print footer, barcodes, lottery code and a zero
 * payment, then close. The shared isPrimoComandoInviato flag is set once a command has gone out,
 * and printer types with no branch throw.
 */
namespace ComFacadeGUI.FacadeComune {
    public partial class PrinterManager {
        /// <summary>
        /// Requires a header table with at least one row whose Ricevuto, TotaleDocumento, Sconto
        /// and Servizio columns hold decimals; the unboxing casts throw InvalidCastException if any
        /// of them is DBNull.
        /// </summary>
        private void AnnulloRT(frwStampe.IStampanteFiscale sf, ValoreStampa valore) {
            decimal Ricevuto = (decimal)valore.Testata.Tabella.Rows[0]["Ricevuto"];
            decimal TotaleDocumento = (decimal)valore.Testata.Tabella.Rows[0]["TotaleDocumento"];
            decimal sconto = (decimal)valore.Testata.Tabella.Rows[0]["Sconto"];
            decimal servizio = (decimal)valore.Testata.Tabella.Rows[0]["Servizio"];
            TableFacade tabellaDetailsDett = null;
            // If several detail tables are titled "Piatti" or "Articoli", the last one wins,
            // because the loop keeps overwriting the variable and never breaks.
            foreach(TableFacade detail in valore.Detail) {
                if (detail.TitoloStampa == "Piatti" || detail.TitoloStampa == "Articoli") {
                    tabellaDetailsDett = detail;
                }
            }
            // When no detail table matches, nothing at all is sent to the printer and the method
            // returns without error.
            if (tabellaDetailsDett != null) {
                System.Data.DataRow dr = valore.Testata.Tabella.Rows[0];
                string[] RigheFisse = null;
                string[] listaCodiciABarre = null;
                // With no courtesy template configured, the fixed lines come straight from the
                // header row and the details, and listaCodiciABarre stays null, so the barcode
                // blocks further down are skipped by their ?.Length test. With a template, its
                // placeholders are filled from GetValoriRigheFisse and any barcode values are
                // returned through the out parameter.
                if(string.IsNullOrEmpty(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale)) {
                    RigheFisse = GetRigheFisse(dr,
                    tabellaDetailsDett != null ? tabellaDetailsDett.Tabella : null,
                    valore.ImpostazioniStampante.IsRaggruppaPerReparti, true, false, sf.NumMaxRigheFisse, sf.NumeroColonne,mLingua);
                } else {
                    RigheFisse = GetRigheFisse(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale,
                        valore.ImpostazioniStampante.NascondiCampiVuotiInRigheCortesia,
                        GetValoriRigheFisse(dr, tabellaDetailsDett != null ? tabellaDetailsDett.Tabella : null, null, sf.NumeroColonne, valore.ImpostazioniStampante.IsRaggruppaPerReparti, mLingua),
                        out listaCodiciABarre);
                }
                // These four values identify the original document on the printer and are passed
                // to every void command below; the direct casts throw if a column is DBNull, while
                // CodiceLotteria is the only one allowed to be missing.
                int NumChius = (int)dr["NumeroChiusura"];
                int NumDC = (int)dr["NumeroDC"];
                System.DateTime DataDC = (System.DateTime)dr["DataDC"];
                string SerialeRT = dr["SerialeRT"].ToString();
                string codiceLotteria = string.Empty;
                if (dr["CodiceLotteria"] != System.DBNull.Value) {
                    codiceLotteria = (string)dr["CodiceLotteria"];
                }
                // Each branch casts sf to the concrete printer class with "as", so sf must really
                // be of the class that matches TipoFiscale; a mismatch leaves a null reference and
                // the first call on it throws NullReferenceException.
                switch (valore.ImpostazioniStampante.TipoFiscale) {
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAsemEpson:
                        frwStampe.StampanteEpson SfEpson = sf as frwStampe.StampanteEpson;
                        //Titano-9559 Annullo documento commerciale con subtotale
                        SfEpson.AnnulloDocumentoCommerciale(NumChius, NumDC, DataDC, SerialeRT,out bool Errore);
                        // The flag is set as soon as the void command has been sent, before its
                        // error result is checked.
                        isPrimoComandoInviato = true;
                        // When the printer reports an error on the void command, no lines are sent
                        // and the receipt is not closed.
                        if(!Errore) {
                            foreach(System.Data.DataRow dr1 in tabellaDetailsDett.Tabella.Rows) {
                                string DescrizioneAggiuntiva = string.Empty;
                                int nrep = (int)dr1["RepartoStampaFiscale"];
                                decimal tot = 0;
                                if(dr1["TotaleDiRiga"] != System.DBNull.Value)
                                    tot = (decimal)dr1["TotaleDiRiga"];
                                decimal alq = (decimal)dr1["AliquotaIva.Percentuale"];
                                string nat = GetDescrizioneNaturaFiscale((string)dr1["AliquotaIva.Natura"]);
                                string desc = GetDescrizioneVendita(dr1, valore.ImpostazioniStampante.FormatoRigaScontrino, true,
                                    valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, 
                                    sf.NumeroColonneDescrizioneVendita, out DescrizioneAggiuntiva);
                                // Each line goes out as a return of quantity 1 with the unit price
                                // equal to the line total, so the whole line amount is reversed; a
                                // null TotaleDiRiga is sent as 0. Discount and service are not
                                // spread over the lines here but applied below as document
                                // modifiers.
                                SfEpson.Reso(desc, nrep, tot, 1, tot, alq, nat);
                                // Printer errors are silenced only while the extra description is
                                // printed, then exceptions are switched back on unconditionally
                                // rather than restored to their earlier setting.
                                SfEpson.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, DescrizioneAggiuntiva, false);
                                SfEpson.IsLanciaEccezioneInErrore = true;
                            }
                            // Discount and service each follow their own subtotal, discount first,
                            // so each modifier applies to the running total at that point.
                            if(sconto > 0) {
                                SfEpson.StampaSubtotale();
                                SfEpson.StampaModificatore(frwStampe.Enumerazioni.Modificatori.Sconto, sconto);
                            }
                            if(servizio > 0) {
                                sf.StampaSubtotale();
                                SfEpson.StampaModificatore(frwStampe.Enumerazioni.Modificatori.Costo, servizio);
                            }
                            // The fixed footer lines go after the modifiers and before barcodes,
                            // lottery code and payment.
                            SfEpson.StampaRigheFisse(RigheFisse);

                            if(listaCodiciABarre?.Length > 0) {
                                sf.IsLanciaEccezioneInErrore = false;
                                foreach(string Codice in listaCodiciABarre)
                                    sf.StampaBarcode(Codice, frwStampe.Enumerazioni.EnumCodiciABarre.BarcodeCode128);
                                sf.IsLanciaEccezioneInErrore = true;
                            }

                            if(!string.IsNullOrEmpty(codiceLotteria))
                                sf.StampaCodiceLotteria(codiceLotteria);

                            // A cash payment of 0 is enough to close the void.
                            SfEpson.StampaPagamento(0, frwStampe.Enumerazioni.TipoPagamento.Contanti, string.Empty, 0);

                            SfEpson.ChiudiScontrino(false);
                        }
                        break;
                    // Unlike the Epson branch, the file-based printer gets each line with its real
                    // quantity and unit price, and the discount and service are folded into each
                    // line total instead of being sent as modifiers.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile:
                        frwStampe.StampanteFiscaleGenerica SfGenerica = sf as frwStampe.StampanteFiscaleGenerica;
                        // The whole void sequence below runs only if opening it reported no error;
                        // FineAnnulloRT at the end closes it.
                        SfGenerica.InizioAnnulloRT(NumChius, NumDC, DataDC, SerialeRT, out bool GenericaErrore);
                        if(!GenericaErrore) {
                            foreach(System.Data.DataRow dr1 in tabellaDetailsDett.Tabella.Rows) {
                                string DescrizioneAggiuntiva = string.Empty;
                                string descsc = GetDescrizioneVendita(dr1, valore.ImpostazioniStampante.FormatoRigaScontrino, true, 
                                    valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, 
                                    sf.NumeroColonneDescrizioneVendita, out DescrizioneAggiuntiva);
                                int qta = (int)dr1["Quantita"];
                                decimal prz = 0;
                                if(dr1["PrezzoUnitario"] != System.DBNull.Value)
                                    prz = (decimal)dr1["PrezzoUnitario"];
                                int nrep = (int)dr1["RepartoStampaFiscale"];
                                decimal tot = 0;
                                if(dr1["TotaleDiRiga"] != System.DBNull.Value)
                                    tot = (decimal)dr1["TotaleDiRiga"];
                                decimal alq = (decimal)dr1["AliquotaIva.Percentuale"];
                                string nat = GetDescrizioneNaturaFiscale((string)dr1["AliquotaIva.Natura"]);

                                // Discount and service are spread over the lines in proportion to
                                // each line's share of the document total, each share rounded to 2
                                // decimals. Example: tot 30, sconto 5, servizio 10,
                                // TotaleDocumento 100 gives a discount share of 1.50, so tot
                                // becomes 28.50, and a service share of 28.50*10/100 = 2.85, so
                                // tot ends at 31.35. The service share is taken on the already
                                // discounted amount. The TotaleDocumento test keeps the division
                                // away from zero.
                                if(tot > 0 && Ricevuto > 0 && TotaleDocumento > 0) {
                                    decimal tmpScontoRiga = tot * sconto / TotaleDocumento;
                                    tot = (tot - frwsys.Arrotondamenti.ArrotondamentoMatematico(tmpScontoRiga, 2));
                                    decimal tmpServizioRiga = tot * servizio / TotaleDocumento;
                                    tot = (tot + frwsys.Arrotondamenti.ArrotondamentoMatematico(tmpServizioRiga, 2));
                                }

                                // Lines whose adjusted total is zero or negative are left off, but
                                // the flag is still set on every pass of the loop.
                                if(tot > 0)
                                    SfGenerica.StampaRigaAnnulloRT(descsc, nrep, prz, qta, tot, alq, nat, "");
                                isPrimoComandoInviato = true;
                            }
                            if(!string.IsNullOrEmpty(codiceLotteria))
                                sf.StampaCodiceLotteria(codiceLotteria);

                            // Here the lottery code comes before the fixed lines, the reverse of
                            // the Epson order, and no barcodes are printed.
                            SfGenerica.StampaRigheFisse(RigheFisse);
                            SfGenerica.StampaPagamentoAnnulloRT(0, "");

                            SfGenerica.FineAnnulloRT();
                        }
                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
                    case ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus:
                    frwStampe.StampanteAxonSF20 SfAxon = sf as frwStampe.StampanteAxonSF20;
                    // The void is opened with an out error flag, and the flag is set before the
                    // result is checked.
                    SfAxon.AnnulloDocumentoCommerciale(NumChius, NumDC, DataDC, SerialeRT, out bool ErroreAxon);
                    isPrimoComandoInviato = true;
                    if(!ErroreAxon) {                        
                        foreach(System.Data.DataRow dr1 in tabellaDetailsDett.Tabella.Rows) {
                                    string DescrizioneAggiuntiva = string.Empty;
                                    int nrep = (int)dr1["RepartoStampaFiscale"];
                                    decimal tot = 0;
                                    if(dr1["TotaleDiRiga"] != System.DBNull.Value)
                                        tot = (decimal)dr1["TotaleDiRiga"];
                                    decimal alq = (decimal)dr1["AliquotaIva.Percentuale"];
                                    string nat = GetDescrizioneNaturaFiscale((string)dr1["AliquotaIva.Natura"]);
                                    string desc = GetDescrizioneVendita(dr1, valore.ImpostazioniStampante.FormatoRigaScontrino, true,
                                        valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, 
                                        sf.NumeroColonneDescrizioneVendita, out DescrizioneAggiuntiva);

                                    // Same proportional spread of discount and service as in the
                                    // file-based branch; see the worked example there.
                                    if(tot > 0 && Ricevuto > 0) {
                                        decimal tmpScontoRiga = tot * sconto / TotaleDocumento;
                                        tot = (tot - frwsys.Arrotondamenti.ArrotondamentoMatematico(tmpScontoRiga, 2));
                                        decimal tmpServizioRiga = tot * servizio / TotaleDocumento;
                                        tot = (tot + frwsys.Arrotondamenti.ArrotondamentoMatematico(tmpServizioRiga, 2));
                                    }

                                    // Positive lines are reversed with quantity 1 and unit price
                                    // equal to the adjusted total, and the extra description
                                    // travels inside the same call.
                                    if(tot > 0)
                                        SfAxon.StornaRigaArticolo(desc, nrep, tot, 1, tot, alq, nat, DescrizioneAggiuntiva);
                                    else if(isPrimoComandoInviato && !SfAxon.IsGestisceRigheVenditaZero) {
                                        // For a zero line the description is padded so the amount
                                        // sits at the right edge. Example: desc "Acqua" (5 chars),
                                        // desc2 padded to 6 chars, NumeroColonne 32 gives nspc =
                                        // 32 - 5 - 6 = 21 spaces. A description that fills the
                                        // width gives nspc 0 or less, so no padding is added.
                                        string desc2 = tot.ToString("N").PadLeft(6);
                                        int nspc = SfAxon.NumeroColonne - desc.Length - desc2.Length;
                                        string DescDes = desc + (nspc > 0 ? new string(' ', nspc) : string.Empty) + desc2;
                                        // This branch saves the current exception setting and
                                        // restores it afterwards, instead of forcing it back to
                                        // true.
                                        bool errorEnable = SfAxon.IsLanciaEccezioneInErrore;
                                        SfAxon.IsLanciaEccezioneInErrore = false;
                                        StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, SfAxon, DescDes, true);
                                        SfAxon.IsLanciaEccezioneInErrore = errorEnable;
                                    }
                                    isPrimoComandoInviato = true;                           
                        }
                        SfAxon.StampaRigheFisse(RigheFisse);
                        if(listaCodiciABarre?.Length > 0) {
                            sf.IsLanciaEccezioneInErrore = false;
                            foreach(string Codice in listaCodiciABarre)
                                sf.StampaBarcode(Codice, frwStampe.Enumerazioni.EnumCodiciABarre.BarcodeCode128);
                            sf.IsLanciaEccezioneInErrore = true;
                        }
                        if(!string.IsNullOrEmpty(codiceLotteria))
                            sf.StampaCodiceLotteria(codiceLotteria);
                        // A zero cash payment is sent, then FineStampaFiscale closes the void.
                        SfAxon.StampaPagamentoAnnulloResoRT(0, frwStampe.Enumerazioni.TipoPagamento.Contanti, string.Empty, 0);
                        sf.FineStampaFiscale();
                    }                   
                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                    case ImpostazioniStampante.TipoStampanteFiscale.NixdotfRTOne:
                        // For these printers only the void command is sent; no lines, modifiers,
                        // footer or payment follow.
                        frwStampe.StampanteRCHPrintF SfRchPrintF = sf as frwStampe.StampanteRCHPrintF;
                        SfRchPrintF.AnnulloDocumentoCommerciale(NumChius, NumDC, DataDC, SerialeRT);
                        isPrimoComandoInviato = true;
                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:
                        // This printer takes the void through the base interface with no error
                        // result, so the lines, modifiers and payment are always sent after it.
                        sf.AnnulloDocumentoCommerciale(NumChius, NumDC, DataDC, SerialeRT);
                        isPrimoComandoInviato = true;
                        foreach(System.Data.DataRow dr1 in tabellaDetailsDett.Tabella.Rows) {
                            string DescrizioneAggiuntiva = string.Empty;
                            int nrep = (int)dr1["RepartoStampaFiscale"];
                            decimal tot = 0;
                            if(dr1["TotaleDiRiga"] != System.DBNull.Value)
                                tot = (decimal)dr1["TotaleDiRiga"];
                            decimal alq = (decimal)dr1["AliquotaIva.Percentuale"];
                            string nat = GetDescrizioneNaturaFiscale((string)dr1["AliquotaIva.Natura"]);
                            string desc = GetDescrizioneVendita(dr1, valore.ImpostazioniStampante.FormatoRigaScontrino, true, 
                                valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, 
                                sf.NumeroColonneDescrizioneVendita, out DescrizioneAggiuntiva);
                            // Lines go out as ordinary article lines with quantity 1 and the full
                            // line total, not as returns.
                            sf.StampaRigaArticolo(desc, nrep, tot, 1, tot, alq, nat);
                        }
                        if(sconto > 0) {
                            sf.StampaSubtotale();
                            // Discount and service labels are localized resource strings in the
                            // current language, unlike the other branches.
                            sf.StampaModificatore(frwStampe.Enumerazioni.Modificatori.Sconto, sconto, MultilinguaAsm.GetRisorsa("SCONTO",mLingua), string.Empty);
                        }
                        if(servizio > 0) {
                            sf.StampaSubtotale();
                            sf.StampaModificatore(frwStampe.Enumerazioni.Modificatori.Costo, servizio,MultilinguaAsm.GetRisorsa("SERVIZIO", mLingua), string.Empty);
                        }
                        sf.StampaPagamentoAnnulloResoRT(0, frwStampe.Enumerazioni.TipoPagamento.Contanti, string.Empty, 0);
                        sf.FineStampaFiscale();
                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
                        frwStampe.StampanteCustom SfCustom = sf as frwStampe.StampanteCustom;
                        // The error flag is passed by reference and starts false, so it stays
                        // false unless the printer sets it.
                        bool CustomErrore = false;
                        SfCustom.AnnulloDocumentoCommerciale(NumChius, NumDC, DataDC, SerialeRT, ref CustomErrore);
                        isPrimoComandoInviato = true;
                        if(!CustomErrore) {
                            // totRes collects the payment amount: every line total plus the
                            // service, with the discount left out. Example: lines of 20 and 10,
                            // sconto 2, servizio 3 gives totRes 33.
                            decimal totRes = 0;
                            foreach(System.Data.DataRow dr1 in tabellaDetailsDett.Tabella.Rows) {
                                string DescrizioneAggiuntiva = string.Empty;
                                int nrep = (int)dr1["RepartoStampaFiscale"];
                                decimal tot = 0;
                                if(dr1["TotaleDiRiga"] != System.DBNull.Value)
                                    tot = (decimal)dr1["TotaleDiRiga"];
                                decimal alq = (decimal)dr1["AliquotaIva.Percentuale"];
                                string nat = GetDescrizioneNaturaFiscale((string)dr1["AliquotaIva.Natura"]);
                                string desc = GetDescrizioneVendita(dr1, valore.ImpostazioniStampante.FormatoRigaScontrino, true, 
                                    valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, 
                                    sf.NumeroColonneDescrizioneVendita, out DescrizioneAggiuntiva);
                                // Lines are reversed with quantity 1 and the full line total; the
                                // extra description is printed separately right after, with
                                // printer errors silenced.
                                sf.StornaRigaArticolo(desc, nrep, tot, 1, tot, alq, nat, "");
                                totRes += tot;
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, DescrizioneAggiuntiva, false);
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            if(sconto > 0) {
                                sf.StampaSubtotale();
                                sf.StampaModificatore(frwStampe.Enumerazioni.Modificatori.Sconto, sconto, "", "");
                            }
                            if(servizio > 0) {
                                sf.StampaSubtotale();
                                sf.StampaModificatore(frwStampe.Enumerazioni.Modificatori.Costo, servizio, "", "");
                                totRes += servizio;
                            }
                            if(!string.IsNullOrEmpty(codiceLotteria))
                                sf.StampaCodiceLotteria(codiceLotteria);
                            // Unlike the other branches, the payment here carries the collected
                            // total rather than 0, and then the receipt is closed and the fiscal
                            // print ended.
                            sf.StampaPagamento(totRes, frwStampe.Enumerazioni.TipoPagamento.Contanti, string.Empty, 0);
                            sf.ChiudiScontrino(true);
                            sf.FineStampaFiscale();
                        }
                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.XonXoff3i:
                        frwStampe.StampanteFiscaleXonXoff3i SfXonXoff3i = sf as frwStampe.StampanteFiscaleXonXoff3i;
                        // For this printer only the void command is sent, with no lines or closing
                        // steps.
                        SfXonXoff3i.AnnulloDocumentoCommerciale(NumChius, NumDC, DataDC, SerialeRT);
                        isPrimoComandoInviato = true;
                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoff:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoffDiretto:
                        frwStampe.StampanteFiscaleXonXoff SfXonXoff = sf as frwStampe.StampanteFiscaleXonXoff;
                        bool XonXoffErrore = false;
                        // Same sequence as the file-based branch, but the error flag is passed by
                        // reference and starts false.
                        SfXonXoff.InizioAnnulloRT(NumChius, NumDC, DataDC, SerialeRT, ref XonXoffErrore);
                        if(!XonXoffErrore) {
                            foreach(System.Data.DataRow dr1 in tabellaDetailsDett.Tabella.Rows) {
                                string desc = string.Empty;
                                // The extra description lands in desc and is not printed in this
                                // branch.
                                string descsc = GetDescrizioneVendita(dr1, valore.ImpostazioniStampante.FormatoRigaScontrino, true, 
                                    valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, 
                                    sf.NumeroColonneDescrizioneVendita, out desc);
                                int qta = (int)dr1["Quantita"];
                                decimal prz = 0;
                                if(dr1["PrezzoUnitario"] != System.DBNull.Value)
                                    prz = (decimal)dr1["PrezzoUnitario"];
                                int nrep = (int)dr1["RepartoStampaFiscale"];
                                decimal tot = 0;
                                if(dr1["TotaleDiRiga"] != System.DBNull.Value)
                                    tot = (decimal)dr1["TotaleDiRiga"];
                                decimal alq = (decimal)dr1["AliquotaIva.Percentuale"];
                                string nat = GetDescrizioneNaturaFiscale((string)dr1["AliquotaIva.Natura"]);

                                // Same proportional spread of discount and service as in the
                                // file-based branch; see the worked example there.
                                if(tot > 0 && Ricevuto > 0 && TotaleDocumento > 0) {
                                    decimal tmpScontoRiga = tot * sconto / TotaleDocumento;
                                    tot = (tot - frwsys.Arrotondamenti.ArrotondamentoMatematico(tmpScontoRiga, 2));
                                    decimal tmpServizioRiga = tot * servizio / TotaleDocumento;
                                    tot = (tot + frwsys.Arrotondamenti.ArrotondamentoMatematico(tmpServizioRiga, 2));
                                }

                                if(tot > 0)
                                    SfXonXoff.StampaRigaAnnulloRT(descsc, nrep, prz, qta, tot, alq, nat, "");
                                isPrimoComandoInviato = true;
                            }
                            if(!string.IsNullOrEmpty(codiceLotteria))
                                sf.StampaCodiceLotteria(codiceLotteria);
                            // No fixed footer lines or barcodes are sent in this branch before the
                            // zero payment and FineAnnulloRT.
                            SfXonXoff.StampaPagamentoAnnulloRT(0, "");

                            SfXonXoff.FineAnnulloRT();
                        }
                        break;
                    // The listed types and any type not named above end in an exception whose
                    // localized message carries the printer type's name.
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaSweda:
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaMicrelec:
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti80mm:
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaRCH:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon:
                    case ImpostazioniStampante.TipoStampanteFiscale.MiniDisplay:
                    case ImpostazioniStampante.TipoStampanteFiscale.DisplayOPOS:
                    case ImpostazioniStampante.TipoStampanteFiscale.StampantePosNet:
                    case ImpostazioniStampante.TipoStampanteFiscale.DaisyPerfectM:
                    default:
                        throw new System.Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrResoNonGestito",mLingua),valore.ImpostazioniStampante.TipoFiscale.ToString(),"."));
                }
            }
        }
    }
}
