/*
 * Prints the return (reso) of an earlier commercial document on the configured fiscal printer. It
 * reads the discount and the document total from the first header row and takes the item table
 * from the detail tables. It builds the fixed courtesy lines, then reads the header fields that
 * identify the original sale. A switch on the configured printer type casts the printer to its
 * driver and sends, in order, an opening return command, one command per item row, and then
 * whatever that driver supports among discount, fixed lines, barcodes and lottery code, followed
 * by a payment and the closing commands. The shared isPrimoComandoInviato field is set once
 * commands have reached the printer, and printer types without a branch raise a localized
 * exception.
 */
using System.Data;
using frwsys2;
using GestBilancia.Comunicazione;
using GestioneRetriversStampanti;
using GestioneRetriversStampanti.Helpers;

using System;

using ComFacade;


using GestioneFiscale;


using frwStampe;
using frwsys;
using frwStampe.Enumerazioni;

using SistemaPromo;
using GuiWinForm;

using RetrieversRenderPrinter;
using frwStampe.WIN.GestoreStampaFattura;
using frwStampe.WIN.GestoreStampaFattura.FatturaComune;
using frwsys.Enumerazioni;
using frwsys.Generali;
using ComFacadeGui.ComunicazioneBilancia;

namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {
        /// <summary>
        /// The header table must hold at least one row, because Rows[0] is read without a check.
        /// Nothing is printed when no detail table is titled "Piatti" or "Articoli". Each branch
        /// casts sf to the driver class of its case, so sf has to be an instance of that class.
        /// </summary>
        private void StampaResoRT(IStampanteFiscale sf, ValoreStampa valore)
        {
            // Header values are unboxed with direct casts, so each column must hold a decimal; a
            // DBNull in any of them raises InvalidCastException before anything is sent.
            decimal ricevuto = (decimal)valore.Testata.Tabella.Rows[0]["Ricevuto"];
            decimal totaleDoc = (decimal)valore.Testata.Tabella.Rows[0]["TotaleDocumento"];
            // sconto is the document-level discount. Some branches print it once as a subtotal
            // modifier, and others spread it over the rows in proportion to totaleDoc.
            decimal sconto = (decimal)valore.Testata.Tabella.Rows[0]["Sconto"];

            TableFacade tabRighe = null;
            // The loop does not stop at the first match, so when several tables qualify the last
            // one wins.
            foreach (TableFacade tab in valore.Detail)
            {
                if (tab.TitoloStampa == "Piatti" || tab.TitoloStampa == "Articoli")
                {
                    tabRighe = tab;
                }
            }

            // With no item table the method returns without sending any command and leaves
            // isPrimoComandoInviato unchanged.
            if (tabRighe != null)
            {
                DataRow testata = valore.Testata.Tabella.Rows[0];

                string[] righeFisse;
                string[] codiciABarre = null;

                // With no courtesy template configured, the fixed lines are built straight from
                // the header and rows within the printer's maximum line count and column width,
                // and codiciABarre stays null, so every barcode step is skipped. With a template,
                // GetValoriRigheFisse supplies the field values, empty fields can be hidden, and
                // the template path may also return barcode strings through codiciABarre.
                if (string.IsNullOrEmpty(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale))
                {
                    righeFisse = GetRigheFisse(testata, tabRighe != null ? tabRighe.Tabella : null,
                                               valore.ImpostazioniStampante.IsRaggruppaPerReparti, true, false, sf.NumMaxRigheFisse,
                                               sf.NumeroColonne, mLingua);
                }
                else
                {
                    righeFisse = GetRigheFisse(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale,
                                               valore.ImpostazioniStampante.NascondiCampiVuotiInRigheCortesia,
                                               GetValoriRigheFisse(testata, tabRighe != null ? tabRighe.Tabella : null, null,
                                                                   sf.NumeroColonne,
                                                                   valore.ImpostazioniStampante.IsRaggruppaPerReparti, mLingua), out codiciABarre);
                }

                string numProgressivo = testata["NumeroProgressivo"].ToString();
                // These header fields identify the sale being returned and go unchanged to every
                // driver's opening return command. NumeroChiusura and NumeroDC must be boxed ints
                // and DataDC a DateTime, or the casts throw.
                int numChiusura = (int)testata["NumeroChiusura"];
                int numDC = (int)testata["NumeroDC"];
                DateTime dataDC = (DateTime)testata["DataDC"];
                string serialeRT = testata["SerialeRT"].ToString();
                string codiceLotteria = string.Empty;
                // The lottery code is optional. A DBNull leaves an empty string, and every branch
                // then skips StampaCodiceLotteria.
                if (testata["CodiceLotteriaResoRT"] != DBNull.Value)
                {
                    codiceLotteria = (string)testata["CodiceLotteriaResoRT"];
                }

                // Each case selects the command sequence of one driver. The discount handling, the
                // amount passed as payment and the closing calls differ from case to case.
                switch (valore.ImpostazioniStampante.TipoFiscale)
                {
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAsemEpson:

                        StampanteEpson stampante = sf as StampanteEpson;
                        // The flag is set right after the opening command, before any row, so a
                        // failure inside the row loop still leaves it true.
                        stampante.ResoDocumentoCommerciale(numChiusura, numDC, dataDC, serialeRT);
                        isPrimoComandoInviato = true;
                        // Epson rows go out at their full total, with quantity 1 and a unit price
                        // equal to the row total. The discount is not spread over the rows here
                        // and is printed once after the loop.
                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = string.Empty;
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            // A DBNull row total becomes 0, and the row is still printed at zero.
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }

                            decimal iva = (decimal)riga["AliquotaIva.Percentuale"];
                            // The nature code is cast to string, so a DBNull here throws. Its
                            // description comes from GetDescrizioneNaturaFiscale and is sent
                            // alongside the VAT percentage.
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);

                            // GetDescrizioneVendita returns the row text sized to the printer's
                            // description columns and hands back, through descrizioneLunga, a
                            // further description that is printed right after the row.
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);

                            stampante.Reso(descrizioneRigaVendita, reparto, totaleRiga,
                                           1, totaleRiga, iva, natura);

                            // The flag is cleared only around the extra description and then set
                            // to true, not restored to whatever value it had before.
                            stampante.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneLunga, false);
                            stampante.IsLanciaEccezioneInErrore = true;
                        }

                        // The discount is applied once, after all rows: a subtotal, then a Sconto
                        // modifier for the full amount. For example, rows of 30 and 60 with sconto
                        // 10 are printed as 30 and 60, then the 10 is taken off the subtotal.
                        if (sconto > 0)
                        {
                            stampante.StampaSubtotale();
                            stampante.StampaModificatore(Modificatori.Sconto, sconto);
                        }
                        // Fixed lines come before the barcodes, the lottery code and the payment,
                        // so they appear inside the return document.
                        stampante.StampaRigheFisse(righeFisse);

                        // Barcodes are printed only when the template path returned some, each as
                        // Code128, with the exception flag cleared for the whole loop.
                        if (codiciABarre != null && codiciABarre.Length > 0)
                        {
                            sf.IsLanciaEccezioneInErrore = false;
                            foreach (string codiceABarre in codiciABarre)
                            {
                                sf.StampaBarcode(codiceABarre, Enumerazioni.EnumCodiciABarre.Code128);
                            }
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // The payment is sent as cash with amount 0, and ChiudiScontrino(false)
                        // ends the document.
                        stampante.StampaPagamento(0, TipoPagamento.Contanti, string.Empty);
                        stampante.ChiudiScontrino(false);

                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile:

                        // The file-based driver brackets the return between InizioResoRT and
                        // FineResoRT. It sets isPrimoComandoInviato only after a row, so with an
                        // empty item table the flag keeps its earlier value.
                        StampanteFiscaleGenerica stf = sf as StampanteFiscaleGenerica;
                        stf.InizioResoRT(numChiusura, numDC, dataDC, serialeRT);
                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = string.Empty;
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);
                            // Quantity and unit price are passed as stored, while only the row
                            // total is reduced by its share of the discount. Quantita must be a
                            // boxed int.
                            int quantita = (int)riga["Quantita"];
                            decimal prezzoUnit = 0;
                            if (riga["PrezzoUnitario"] != DBNull.Value)
                            {
                                prezzoUnit = (decimal)riga["PrezzoUnitario"];
                            }
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }
                            decimal iva = (decimal)riga["AliquotaIva.Percentuale"];
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);

                            // The discount is split in proportion to each row's share of the
                            // document total and rounded to 2 decimals. For example, totaleRiga
                            // 30, sconto 10 and totaleDoc 90 give 3.333…, rounded to 3.33, so
                            // 26.67 is printed. Rows with a zero or negative total, or a zero
                            // totaleDoc, keep their value, which also avoids dividing by zero.
                            if (totaleRiga > 0 && totaleDoc > 0)
                            {
                                decimal quotaSconto = (totaleRiga * sconto) / totaleDoc;
                                totaleRiga -= Arrotondamenti.ArrotondamentoMatematico(quotaSconto, 2);
                            }

                            stf.StampaRigaResoRT(descrizioneRigaVendita, reparto, prezzoUnit, quantita, totaleRiga, iva, natura, "");
                            isPrimoComandoInviato = true;
                        }

                        // This branch prints the fixed lines but no barcodes.
                        stf.StampaRigheFisse(righeFisse);

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // A zero payment is recorded and FineResoRT closes the return on the file
                        // driver.
                        stf.StampaPagamentoResoRT(0, string.Empty);
                        stf.FineResoRT();

                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
                    case ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus:

                        StampanteAxonSF20 axon = sf as StampanteAxonSF20;
                        // FiscaleAxonSF20 and AxonEdoplus share the StampanteAxonSF20 driver,
                        // which opens the return with the original document data.
                        axon.ResoDocumentoCommerciale(numChiusura, numDC, dataDC, serialeRT);
                        isPrimoComandoInviato = true;
                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = null;
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);
                            int quantita = (int)riga["Quantita"];
                            decimal prezzoUnit = 0;
                            if (riga["PrezzoUnitario"] != DBNull.Value)
                            {
                                prezzoUnit = (decimal)riga["PrezzoUnitario"];
                            }
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }
                            decimal iva = (decimal)riga["AliquotaIva.Percentuale"];
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);

                            // The same proportional discount split as the other per-row branches;
                            // only rows still above zero afterwards are sent as return rows.
                            if (totaleRiga > 0 && totaleDoc > 0)
                            {
                                decimal quotaSconto = (totaleRiga * sconto) / totaleDoc;
                                totaleRiga -= Arrotondamenti.ArrotondamentoMatematico(quotaSconto, 2);
                            }

                            // A positive row becomes a Reso command with quantity 1, a unit price
                            // equal to the discounted total and an empty extra field, followed by
                            // its extra description.
                            if (totaleRiga > 0)
                            {
                                (sf as StampanteAxonSF20).Reso(descrizioneRigaVendita, reparto, totaleRiga,
                                               1, totaleRiga, string.Empty, iva, natura);
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneLunga, false);
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            else
                            {
                                // isPrimoComandoInviato is already true from the opening command,
                                // so in this branch the test comes down to
                                // IsGestisceRigheVenditaZero. If that is true, the zero or
                                // negative row is left out entirely; if false, it is printed as a
                                // plain text line instead of a sale row.
                                if (isPrimoComandoInviato && sf.IsGestisceRigheVenditaZero == false)
                                {
                                    // The amount is formatted with "N" and padded to at least six
                                    // characters. The description is then padded with spaces so
                                    // the amount sits at the right edge. With NumeroColonne 32, a
                                    // 5-character description and a 6-character amount, 21 spaces
                                    // go between them; when the parts already fill the width, no
                                    // padding is added.
                                    string importo = totaleRiga.ToString("N").PadLeft(6, ' ');
                                    int numColonne = axon.NumeroColonne - descrizioneRigaVendita.Length - importo.Length;
                                    string descrizione = descrizioneRigaVendita + (numColonne > 0 ? new string(' ', numColonne) : string.Empty) + importo;
                                    // Unlike the other branches, this one saves the exception flag
                                    // and restores its previous value afterwards.
                                    bool isLanciaEccezioneInErrore = axon.IsLanciaEccezioneInErrore;
                                    axon.IsLanciaEccezioneInErrore = false;
                                    StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizione, true);
                                    axon.IsLanciaEccezioneInErrore = isLanciaEccezioneInErrore;
                                }
                            }

                            isPrimoComandoInviato = true;
                        }

                        // Fixed lines, barcodes and the lottery code follow the rows, the same as
                        // in the Epson branch.
                        sf.StampaRigheFisse(righeFisse);

                        if (codiciABarre != null && codiciABarre.Length > 0)
                        {
                            sf.IsLanciaEccezioneInErrore = false;
                            foreach (string codiceABarre in codiciABarre)
                            {
                                sf.StampaBarcode(codiceABarre, Enumerazioni.EnumCodiciABarre.Code128);
                            }
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // The payment is cash with amount 0, sent through the return/void payment
                        // command, and FineStampaFiscale closes the document.
                        axon.StampaPagamentoAnnulloResoRT(0, TipoPagamento.Contanti, string.Empty);
                        sf.FineStampaFiscale();

                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                    case ImpostazioniStampante.TipoStampanteFiscale.NixdotfRTOne:

                        StampanteRCHPrintF rch = sf as StampanteRCHPrintF;
                        // RCHPrintF and NixdotfRTOne share the StampanteRCHPrintF driver.
                        rch.ResoDocumentoCommerciale(numChiusura, numDC, dataDC, serialeRT);
                        isPrimoComandoInviato = true;
                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = string.Empty;
                            int quantita = (int)riga["Quantita"];
                            decimal prezzoUnit = 0;
                            if (riga["PrezzoUnitario"] != DBNull.Value)
                            {
                                prezzoUnit = (decimal)riga["PrezzoUnitario"];
                            }
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }

                            decimal iva = (decimal)riga["AliquotaIva.Percentuale"];
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);
                            isPrimoComandoInviato = true;

                            // The proportional discount split is applied before the row is
                            // printed, so no discount modifier follows the loop.
                            if (totaleRiga > 0 && totaleDoc > 0)
                            {
                                decimal quotaSconto = (totaleRiga * sconto) / totaleDoc;
                                totaleRiga -= Arrotondamenti.ArrotondamentoMatematico(quotaSconto, 2);
                            }

                            // The row is printed as an item with quantity 1 and the discounted
                            // total as both unit price and amount. This branch prints neither
                            // fixed lines nor barcodes.
                            rch.StampaRigaArticolo(descrizioneRigaVendita, reparto, totaleRiga,
                                                    1, totaleRiga, iva, natura);

                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneLunga, false);
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // After the zero cash payment, both FineStampaFiscale and
                        // FineStampaNonFiscale are called to end the document.
                        rch.StampaPagamentoAnnulloResoRT(0, TipoPagamento.Contanti, string.Empty);
                        rch.FineStampaFiscale();
                        rch.FineStampaNonFiscale();

                        break;

                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:

                        // Ditron needs no cast; the opening return command goes through the
                        // IStampanteFiscale interface itself.
                        sf.ResoDocumentoCommerciale(numChiusura, numDC, dataDC, serialeRT);
                        isPrimoComandoInviato = true;

                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = string.Empty;
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);
                            int quantita = (int)riga["Quantita"];
                            decimal prezzoUnit = 0;
                            if (riga["PrezzoUnitario"] != DBNull.Value)
                            {
                                prezzoUnit = (decimal)riga["PrezzoUnitario"];
                            }
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);

                            if (totaleRiga > 0 && totaleDoc > 0)
                            {
                                decimal quotaSconto = (totaleRiga * sconto) / totaleDoc;
                                totaleRiga -= Arrotondamenti.ArrotondamentoMatematico(quotaSconto, 2);
                            }

                            // The VAT percentage is sent as 0m, so only the nature description
                            // tells the tax treatment. The row total already carries its share of
                            // the discount.
                            sf.StampaRigaArticolo(descrizioneRigaVendita, reparto, totaleRiga,
                                                             1, totaleRiga, 0m, natura);

                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneLunga, false);
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // A zero cash payment and FineStampaFiscale end the Ditron return; no
                        // fixed lines or barcodes are printed.
                        sf.StampaPagamentoAnnulloResoRT(0, TipoPagamento.Contanti, string.Empty);
                        sf.FineStampaFiscale();

                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:

                        // The Custom branch works like Epson: rows go out at their full totals,
                        // and the discount follows as a single modifier.
                        sf.ResoDocumentoCommerciale(numChiusura, numDC, dataDC, serialeRT);
                        isPrimoComandoInviato = true;

                        decimal totale = 0m;
                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = string.Empty;
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }

                            decimal iva = (decimal)riga["AliquotaIva.Percentuale"];
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);

                            // Quantity 1, with the row total used as both unit price and amount;
                            // the discount is not split over the rows here.
                            sf.StampaRigaArticolo(descrizioneRigaVendita, reparto,
                                                    totaleRiga, 1, totaleRiga, iva, natura);
                            totale += totaleRiga;

                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneLunga, false);
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        // This driver takes the four-argument modifier overload, with empty
                        // strings for the extra text fields.
                        if (sconto > 0)
                        {
                            sf.StampaSubtotale();
                            sf.StampaModificatore(Modificatori.Sconto, sconto, string.Empty, string.Empty);
                        }

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // ChiudiScontrino(true) followed by FineStampaFiscale ends the document;
                        // no separate payment command is sent in this branch.
                        sf.ChiudiScontrino(true);
                        sf.FineStampaFiscale();

                        break;

                    case ImpostazioniStampante.TipoStampanteFiscale.XonXoff3i:

                        // XonXoff3i uses the interface directly and, like Custom, prints the full
                        // row totals and then one discount modifier.
                        sf.ResoDocumentoCommerciale(numChiusura, numDC, dataDC, serialeRT);
                        isPrimoComandoInviato = true;

                        decimal totDoc2 = 0m;
                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = string.Empty;
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }

                            decimal iva = (decimal)riga["AliquotaIva.Percentuale"];
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);

                            sf.StampaRigaArticolo(descrizioneRigaVendita, reparto,
                                                        totaleRiga, 1, totaleRiga, iva, natura);
                            // totDoc2 adds up the undiscounted row totals, and that sum is the
                            // amount passed to the payment command below, unlike the other
                            // branches, which pass 0.
                            totDoc2 += totaleRiga;

                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneLunga, false);
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        if (sconto > 0)
                        {
                            sf.StampaSubtotale();
                            sf.StampaModificatore(Modificatori.Sconto, sconto, string.Empty, string.Empty);
                        }

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // The payment is cash for totDoc2, then the document is closed and the
                        // fiscal print ended.
                        sf.StampaPagamentoAnnulloResoRT(totDoc2, TipoPagamento.Contanti, string.Empty);
                        sf.ChiudiScontrino(true);
                        sf.FineStampaFiscale();

                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoff:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoffDiretto:
                        // FiscaleXonXoff and FiscaleXonXoffDiretto share StampanteFiscaleXonXoff,
                        // which, like the file driver, brackets the return between InizioResoRT
                        // and FineResoRT.
                        StampanteFiscaleXonXoff stx = sf as StampanteFiscaleXonXoff;
                        stx.InizioResoRT(numChiusura, numDC, dataDC, serialeRT);

                        foreach (DataRow riga in tabRighe.Tabella.Rows)
                        {
                            string descrizioneLunga = string.Empty;
                            string descrizioneRigaVendita = GetDescrizioneVendita(riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo, sf.NumeroColonneDescrizioneVendita, out descrizioneLunga);
                            int quantita = (int)riga["Quantita"];
                            decimal prezzoUnit = 0;
                            if (riga["PrezzoUnitario"] != DBNull.Value)
                            {
                                prezzoUnit = (decimal)riga["PrezzoUnitario"];
                            }
                            int reparto = (int)riga["RepartoStampaFiscale"];
                            decimal totaleRiga = 0;
                            if (riga["TotaleDiRiga"] != DBNull.Value)
                            {
                                totaleRiga = (decimal)riga["TotaleDiRiga"];
                            }
                            decimal iva = (decimal)riga["AliquotaIva.Percentuale"];
                            string natura = GetDescrizioneNaturaFiscale((string)riga["AliquotaIva.Natura"]);

                            // The proportional discount split is applied here as well, while the
                            // stored quantity and unit price are passed unchanged beside the
                            // reduced total.
                            if (totaleRiga > 0 && totaleDoc > 0)
                            {
                                decimal quotaSconto = (totaleRiga * sconto) / totaleDoc;
                                totaleRiga -= Arrotondamenti.ArrotondamentoMatematico(quotaSconto, 2);
                            }

                            stx.StampaRigaResoRT(descrizioneRigaVendita, reparto, prezzoUnit, quantita, totaleRiga, iva, natura, "");
                            isPrimoComandoInviato = true;
                        }

                        if (!string.IsNullOrEmpty(codiceLotteria))
                        { sf.StampaCodiceLotteria(codiceLotteria); }

                        // A zero payment and FineResoRT end the return; no fixed lines or barcodes
                        // are printed for this driver.
                        stx.StampaPagamentoResoRT(0, string.Empty);
                        stx.FineResoRT();

                        break;
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaSweda:
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaMicrelec:
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti80mm:
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaRCH:
                    case ImpostazioniStampante.TipoStampanteFiscale.MiniDisplay:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon:
                    case ImpostazioniStampante.TipoStampanteFiscale.DisplayOPOS://non lo scrivo, non devo scrivere direttamente sul disply
                    case ImpostazioniStampante.TipoStampanteFiscale.StampantePosNet:
                    case ImpostazioniStampante.TipoStampanteFiscale.DaisyPerfectM:
                    // The listed cash-register and display types, and any type without its own
                    // case, raise an Exception with the localized ErrResoNonGestito message,
                    // formatted with the printer type name. No command is sent to the printer
                    // before the throw.
                    default: //caso registratore di cassa
                        throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrResoNonGestito", mLingua),
                                            valore.ImpostazioniStampante.TipoFiscale.ToString(), "."));
                }
            }
        }
    }
}
