/*
 * Prints a return on a fiscal device. It reads the header row of valore.Testata and the last
 * detail table titled Piatti or Articoli, builds the courtesy lines and any barcode strings once,
 * then switches on ImpostazioniStampante.TipoFiscale to run the command sequence for that device
 * type. Most branches open a document, send one return line per detail row followed by its
 * additional description, optionally a subtotal and a discount, then the courtesy lines, the
 * barcodes, a payment and a closing call. The branches differ in which opening and closing calls
 * they use and in their order, and two of them hand the body to StampaScontrinoFiscaleInterna
 * instead. The instance field isPrimoComandoInviato is set to true once a command has gone out,
 * and mLingua picks the translated labels.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using ComFacadeGUI.FacadeComune;
using frwStampe;
using frwStampe.Enumerazioni;
using System.Web.Script.Serialization;

namespace ComFacadeGUI.FacadeComune{
    public partial class PrinterManager
    {
        #region Reso
        /// <summary>
        /// The branches cast sf to the concrete class that matches TipoFiscale, so a setting that
        /// does not match the real type of sf ends in an InvalidCastException at the start of that
        /// branch. If no detail table qualifies, the method returns without sending anything.
        /// </summary>
        private void StampaReso(IStampanteFiscale sf, ValoreStampa valore)
        {
            // The header table needs at least one row, and Ricevuto and Sconto must hold non-null
            // decimals; otherwise the unboxing casts throw before any command reaches the device.
            decimal ricevuto = (decimal)valore.Testata.Tabella.Rows[0]["Ricevuto"];
            // Sconto is applied once to the whole return, after all rows. It is sent only by the
            // branches that check sconto > 0 further down.
            decimal sconto = (decimal)valore.Testata.Tabella.Rows[0]["Sconto"];
            // Stays null unless a detail table matches below. Null means the whole switch is
            // skipped.
            TableFacade tabella = null;

            //Verifica se devo stampare solo i lavorati o servizi o entrambi
            foreach (TableFacade tab in valore.Detail)
            {
                // The loop does not stop at the first match, so when several tables are titled
                // Piatti or Articoli, the last one in valore.Detail is the one printed.
                if (tab.TitoloStampa == "Piatti" || tab.TitoloStampa == "Articoli")
                {
                    // Only the table reference is kept; rows are read later, one per return line,
                    // in table order.
                    tabella = tab;
                }
            }
                
            // With no matching table, nothing is printed and no error is raised, and
            // isPrimoComandoInviato keeps its previous value.
            if (tabella != null)
            {
                // Same header row as above. It feeds the courtesy-line builders and gives the
                // document number.
                DataRow r = valore.Testata.Tabella.Rows[0];

                // Built once here and reused by every branch, so its content does not depend on
                // the device type apart from the column counts read from sf.
                string[] RigheCortesia;
                // Only the template path below fills codiciABarre. On the default path it stays
                // null and every barcode block further down is skipped.
                string[] codiciABarre = null;
                // An empty or null RigheCortesiaStampanteFiscale selects the default courtesy
                // layout. Any other value is treated as a template that is filled from the header
                // row and the detail table.
                if (string.IsNullOrEmpty(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale))
                {
                    // The default layout is limited to sf.NumMaxRigheFisse lines of
                    // sf.NumeroColonne characters and honours IsRaggruppaPerReparti.
                    RigheCortesia = GetRigheFisse(r, tabella.Tabella, valore.ImpostazioniStampante.IsRaggruppaPerReparti,
                        true, false, sf.NumMaxRigheFisse,
                        sf.NumeroColonne,mLingua);
                }
                else
                {
                    // GetValoriRigheFisse computes the values from the header and the detail rows.
                    // GetRigheFisse places them in the template, hides empty fields when
                    // NascondiCampiVuotiInRigheCortesia is set, and returns the barcode strings
                    // separately through codiciABarre.
                    RigheCortesia = GetRigheFisse(valore.ImpostazioniStampante.RigheCortesiaStampanteFiscale, valore.ImpostazioniStampante.NascondiCampiVuotiInRigheCortesia,
                        GetValoriRigheFisse(r, tabella.Tabella, null, sf.NumeroColonne,
                        valore.ImpostazioniStampante.IsRaggruppaPerReparti, mLingua), out codiciABarre);
                }
                
                // Text form of NumeroProgressivo. It is passed as the document reference to every
                // InizioNotaDiCredito call below. The FiscaleCustom branch also reads the same
                // column as an int.
                string numDoc = r["NumeroProgressivo"].ToString();

                // Read once. The branches that check TipoFiscale again read
                // valore.ImpostazioniStampante.TipoFiscale directly, which holds the same value.
                ImpostazioniStampante.TipoStampanteFiscale tipoFiscale = valore.ImpostazioniStampante.TipoFiscale;

                #region StampaPerProduttore

                // Each case owns its full sequence from opening to closing. A TipoFiscale value
                // with no case falls to default and throws, so a new device type needs its own
                // case here.
                switch (tipoFiscale)
                {

                    // The four Axon types share one sequence: a credit note opened with numDoc and
                    // ricevuto, one Reso per row, the optional discount, the courtesy lines, the
                    // barcodes, a zero cash payment and FineStampaFiscale.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20:
                    case ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus:
                        {
                            // Only FiscaleAxon57mm switches to continuous paper (cContinua) before
                            // the credit note opens. The other three types keep whatever paper
                            // setting sf already has.
                            if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm) ((StampanteAxon)sf).SetTipoCarta(StampanteAxon.TipoCarta.cContinua);

                            // Uses as rather than a cast, and the result is dereferenced on the
                            // next line without a check.
                            StampanteAxon fiscale = sf as StampanteAxon;

                            // Opens the credit note before any row. Every line sent after this
                            // belongs to it until FineStampaFiscale.
                            fiscale.InizioNotaDiCredito(numDoc, ricevuto);

                            // Set right after the opening call, so it is already true even if a
                            // later row fails.
                            isPrimoComandoInviato = true;

                            // Declared outside the loop and overwritten for each row, so no value
                            // from one row is read for the next.
                            string descrizione, descrizioneArticolo;
                            int rep;
                            decimal aliquota;
                            string natura;

                            foreach (DataRow rBar in tabella.Tabella.Rows)
                            {
                                descrizioneArticolo = null;
                                // GetDescrizioneVendita formats the row according to
                                // FormatoRigaScontrino, fitted to
                                // sf.NumeroColonneDescrizioneVendita columns. It returns the main
                                // line text, and through descrizioneArticolo the extra text that
                                // StampaDescrizioneAggiuntiva prints under the line.
                                descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                    true, valore.StringaValuta, mLingua,
                                    valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                    sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                                // Leggo pezzi
                                int quantita;
                                // Quantita must be a non-null int, and RepartoStampaFiscale,
                                // AliquotaIva.Percentuale and AliquotaIva.Natura must be non-null
                                // as well. A null in any of them throws InvalidCastException
                                // midway, after the credit note is already open.
                                quantita = (int)rBar["Quantita"];

                                // Leggo prezzo
                                decimal prezzoUnitario;
                                // A DBNull PrezzoUnitario is read as 0.
                                prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                                // Leggo rep
                                rep = (int)rBar["RepartoStampaFiscale"];

                                // Leggo totale di riga
                                decimal totaleRiga;
                                // TotaleDiRiga, read as 0 when DBNull, is what the device receives
                                // as both price and line total, with quantity 1. For example,
                                // Quantita 3 at PrezzoUnitario 2.50 with TotaleDiRiga 7.50 goes
                                // out as one piece at 7.50.
                                totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;


                                // rep perc
                                aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                                // rep exImp
                                natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);


                                ((StampanteAxon)sf).Reso(descrizione, rep, totaleRiga, 1, totaleRiga, string.Empty, aliquota, natura);
                                // The additional description is printed with
                                // IsLanciaEccezioneInErrore set to false.
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                                // Restored to true straight after, so the next Reso and the
                                // closing commands run with the flag on.
                                sf.IsLanciaEccezioneInErrore = true;
                            }


                            // The discount is sent only when Sconto is positive: first a subtotal,
                            // then an mSconto modifier for the Sconto amount, labelled with the
                            // SCONTO resource. A zero or negative Sconto sends neither.
                            if (sconto > 0)
                            {
                                // The subtotal is requested without an amount here; only the
                                // StampantePosNet branch passes one.
                                sf.StampaSubtotale();
                                sf.StampaModificatore(Modificatori.mSconto, sconto, MultilinguaAsm.GetRisorsa("SCONTO", mLingua), string.Empty);
                            }

                            // On this device the courtesy lines follow the discount and come
                            // before the payment.
                            sf.StampaRigheFisse(RigheCortesia);
                            // Each barcode string is printed as EAN128, in order, with
                            // IsLanciaEccezioneInErrore off for the whole loop and back on after
                            // it.
                            if (codiciABarre != null && codiciABarre.Length>0)
                            {
                                sf.IsLanciaEccezioneInErrore = false;
                                foreach (string codiceABarre in codiciABarre)
                                {
                                    sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                }
                                sf.IsLanciaEccezioneInErrore = true;
                            }

                            // A cash payment of 0 with an empty description closes the amount
                            // section. No total is passed.
                            sf.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);

                            // Ends the credit note opened by InizioNotaDiCredito.
                            sf.FineStampaFiscale();
                        }
                        break;

                    // RegCassaMicrelec opens an ordinary fiscal receipt rather than a credit note,
                    // and sends no discount even when Sconto is positive.
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaMicrelec:
                        #region Microrelec
                        sf.InizioStampaFiscale();

                        // For each row, an article line is sent first, then a return line for the
                        // same department and amount. The additional description is printed only
                        // once, after the return line.
                        foreach (DataRow rBar in tabella.Tabella.Rows)
                        {
                            string descrizioneArticolo = string.Empty;
                            // Same description handling as in the Axon branch. Here
                            // descrizioneArticolo is a fresh local for each row.
                            string descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                true, valore.StringaValuta, mLingua,
                                valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                            // Leggo pezzi
                            int quantita;
                            // Quantita and PrezzoUnitario must still be castable, even though the
                            // device calls below pass 1 and totaleRiga.
                            quantita = (int)rBar["Quantita"];

                            // Leggo prezzo
                            decimal prezzoUnitario;
                            prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                            // Leggo rep
                            int rep;
                            rep = (int)rBar["RepartoStampaFiscale"];

                            // Leggo totale di riga
                            decimal totaleRiga;
                            totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;

                            // rep perc
                            decimal aliquota;
                            aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                            // rep exImp
                            string natura;
                            natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);

                            ((RegCassaMicrelec)sf).StampaRigaArticolo(descrizione, rep, totaleRiga, 1, totaleRiga, string.Empty, aliquota, natura);

                            // Set inside the loop after the first article line, so with an empty
                            // detail table it keeps its previous value.
                            isPrimoComandoInviato = true;

                            // The return line is labelled with the ResoReparto resource, formatted
                            // with the department number as its argument. The article description
                            // is not used for this line.
                            string codiceReso = string.Format(MultilinguaAsm.GetRisorsa("ResoReparto", (mLingua)), rep.ToString());

                            ((RegCassaMicrelec)sf).ResoArticolo(codiceReso, rep, totaleRiga, 1, totaleRiga, string.Empty, aliquota);
                            // Same error-flag toggling as in the other branches: off only around
                            // the optional description.
                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                            sf.IsLanciaEccezioneInErrore = true;
                        }
                        // After all rows come the courtesy lines and barcodes, then the payment,
                        // then ChiudiScontrino(false) and finally FineStampaFiscale.
                        sf.StampaRigheFisse(RigheCortesia);
                        if (codiciABarre != null && codiciABarre.Length>0)
                        {
                            sf.IsLanciaEccezioneInErrore = false;
                            foreach (string codiceABarre in codiciABarre)
                            {
                                sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                            }
                            sf.IsLanciaEccezioneInErrore = true;
                        }
                        sf.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);
                        // Called before FineStampaFiscale in this sequence.
                        sf.ChiudiScontrino(false);

                        sf.FineStampaFiscale();

                        #endregion Microrelec
                        break;

                    // RegCassaSweda and RegCassaDitron share one sequence. Each row is sent twice,
                    // first as an article line and then as a return line, and the additional
                    // description is printed after each of the two. No discount is sent.
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaSweda:
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron:
                        #region Sweda e Ditron
                        sf.InizioStampaFiscale();
                        // Per row, in order: description, reads, StampaRigaArticolo, additional
                        // description, aliquota read, flag set, Reso, additional description
                        // again.
                        foreach (DataRow rBar in tabella.Tabella.Rows)
                        {
                            string descrizioneArticolo = string.Empty;
                            string descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                true, valore.StringaValuta, mLingua,
                                valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                            // Leggo pezzi
                            int quantita;
                            quantita = (int)rBar["Quantita"];

                            // Leggo prezzo
                            decimal prezzoUnitario;
                            prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                            // Leggo rep
                            int rep;
                            rep = (int)rBar["RepartoStampaFiscale"];

                            // Leggo totale di riga
                            decimal totaleRiga;
                            totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;

                            // rep exImp
                            string natura;
                            natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);

                            // The article line passes 0 where Reso later passes the row's VAT
                            // percentage. Both receive the same natura.
                            sf.StampaRigaArticolo(descrizione, rep, totaleRiga, 1, totaleRiga, 0, natura);
                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                            sf.IsLanciaEccezioneInErrore = true;

                            // rep perc
                            decimal aliquota;
                            aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                            // Set after the first article line has been sent, inside the loop.
                            isPrimoComandoInviato = true;

                            // Return line with the same description, department and amount as the
                            // article line just above, plus the row's aliquota.
                            sf.Reso(descrizione, rep, totaleRiga, 1, totaleRiga, aliquota, natura);
                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                            sf.IsLanciaEccezioneInErrore = true;

                        }

                        // Sent once, after all rows and before the courtesy lines and the payment.
                        sf.ComandoPreStampaPagamenti();

                        // This condition and the one after the payment are exact logical
                        // complements, so the courtesy lines and barcodes are printed exactly
                        // once. They come after the payment only when the device is RegCassaDitron
                        // and its StampaRigheFisseDopoTotale property is true. InvokeMember reads
                        // that public instance property at run time, and the (bool) cast needs it
                        // to exist and be a bool.
                        if (valore.ImpostazioniStampante.TipoFiscale != ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom
                            && (valore.ImpostazioniStampante.TipoFiscale != ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron
                                || !(bool)sf.GetType().InvokeMember("StampaRigheFisseDopoTotale", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, sf, null)))
                        {
                            // Courtesy lines before the payment, followed by the barcodes.
                            sf.StampaRigheFisse(RigheCortesia);
                            if (codiciABarre != null && codiciABarre.Length>0)
                            {
                                sf.IsLanciaEccezioneInErrore = false;
                                foreach (string codiceABarre in codiciABarre)
                                {
                                    sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                }
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                        }

                        // Zero cash payment, placed between the two possible positions of the
                        // courtesy lines.
                        sf.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);

                        // Complement of the test before the payment: the courtesy lines and
                        // barcodes go here only when they were skipped above.
                        if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom
                            || (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron
                                && (bool)sf.GetType().InvokeMember("StampaRigheFisseDopoTotale",
                                BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, sf, null)))
                        {
                            sf.StampaRigheFisse(RigheCortesia);
                            if (codiciABarre != null && codiciABarre.Length>0)
                            {
                                sf.IsLanciaEccezioneInErrore = false;
                                foreach (string codiceABarre in codiciABarre)
                                {
                                    sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                }
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                        }

                        // ChiudiScontrino(false) comes before FineStampaFiscale here as well.
                        sf.ChiudiScontrino(false);

                        sf.FineStampaFiscale();

                        #endregion
                        break;

                    // The three XonXoff types cast sf to StampanteFiscaleXonXoff and choose
                    // between a credit note and a plain receipt according to
                    // IsSupportaNotaDiCredito.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoff:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleXonXoffDiretto:
                    case ImpostazioniStampante.TipoStampanteFiscale.XonXoff3i:
                        #region Modifica xonxoff
                        StampanteFiscaleXonXoff sfxx = (StampanteFiscaleXonXoff)sf;

                        // With credit-note support, the body is delegated to
                        // StampaScontrinoFiscaleInterna inside a credit note opened with numDoc
                        // and ricevuto. The tabella, RigheCortesia and codiciABarre built above
                        // are not passed on this path.
                        if (sfxx.IsSupportaNotaDiCredito)
                        {
                            // Stampa nota di credito
                            sfxx.InizioNotaDiCredito(numDoc, ricevuto);
                            // Set before delegating, so it is true even if the delegated printing
                            // fails.
                            isPrimoComandoInviato = true;
                            DataTable righeGenerate;
                            // The three null arguments and the righeGenerate table that comes back
                            // are not used here.
                            StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out righeGenerate);
                            sfxx.FineStampaFiscale();
                        }
                        else
                        {
                            // Stampa reso in modo dove non si può fare Nota di Credito
                            sf.InizioStampaFiscale();
                            // Without credit-note support, an ordinary fiscal receipt is printed
                            // with each row sent both as an article line and as a return line, in
                            // the same order as the Sweda/Ditron branch. No discount is sent.
                            foreach (DataRow rBar in tabella.Tabella.Rows)
                            {
                                string descrizioneArticolo = string.Empty;
                                string descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                    true, valore.StringaValuta, mLingua,
                                    valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                    sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                                // Leggo pezzi
                                int quantita;
                                quantita = (int)rBar["Quantita"];

                                // Leggo prezzo
                                decimal prezzoUnitario;
                                prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                                // Leggo rep
                                int rep;
                                rep = (int)rBar["RepartoStampaFiscale"];

                                // Leggo totale di riga
                                decimal totaleRiga;
                                totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;


                                // rep perc
                                decimal aliquota;
                                aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                                // rep exImp
                                string natura;
                                natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);

                                // As in Sweda/Ditron, the article line carries 0 as its rate and
                                // the Reso call carries aliquota.
                                sf.StampaRigaArticolo(descrizione, rep, totaleRiga, 1, totaleRiga, 0, natura);
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                                sf.IsLanciaEccezioneInErrore = true;

                                // Set after the first article line of the receipt.
                                isPrimoComandoInviato = true;


                                // Mirrors the article line just sent, with the same description,
                                // department and amount.
                                sf.Reso(descrizione, rep, totaleRiga, 1, totaleRiga, aliquota, natura);
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                                sf.IsLanciaEccezioneInErrore = true;

                            }

                            // Runs once after the rows, before the courtesy lines.
                            sf.ComandoPreStampaPagamenti();

                            // Same before-or-after-payment choice as in the Sweda/Ditron branch,
                            // including the reflective read of StampaRigheFisseDopoTotale.
                            if (valore.ImpostazioniStampante.TipoFiscale != ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom
                                && (valore.ImpostazioniStampante.TipoFiscale != ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron
                                    || !(bool)sf.GetType().InvokeMember("StampaRigheFisseDopoTotale", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, sf, null)))
                            {
                                sf.StampaRigheFisse(RigheCortesia);
                                if (codiciABarre != null && codiciABarre.Length>0)
                                {
                                    sf.IsLanciaEccezioneInErrore = false;
                                    foreach (string codiceABarre in codiciABarre)
                                    {
                                        sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                    }
                                    sf.IsLanciaEccezioneInErrore = true;
                                }
                            }

                            // Zero cash payment, between the two possible positions of the
                            // courtesy lines.
                            sf.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);

                            // Complement of the test above, so the courtesy lines and barcodes are
                            // printed exactly once.
                            if (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom
                                || (valore.ImpostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.RegCassaDitron
                                    && (bool)sf.GetType().InvokeMember("StampaRigheFisseDopoTotale",
                                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, sf, null)))
                            {
                                sf.StampaRigheFisse(RigheCortesia);
                                if (codiciABarre != null && codiciABarre.Length>0)
                                {
                                    sf.IsLanciaEccezioneInErrore = false;
                                    foreach (string codiceABarre in codiciABarre)
                                    {
                                        sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                    }
                                    sf.IsLanciaEccezioneInErrore = true;
                                }
                            }

                            // Closes the receipt before FineStampaFiscale.
                            sf.ChiudiScontrino(false);

                            sf.FineStampaFiscale();
                        }
                        #endregion
                        break;

                    // FiscaleCustom delegates the body to StampaScontrinoFiscaleInterna inside a
                    // credit note, like the XonXoff credit-note path.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
                        #region fiscale Custom
                        StampanteCustom sfc = (StampanteCustom)sf;

                        // Opened with the same numDoc and ricevuto as the other credit notes.
                        sfc.InizioNotaDiCredito(numDoc, ricevuto);
                        isPrimoComandoInviato = true;
                        DataTable righeGenerate3;
                        // The table returned in righeGenerate3 is not read afterwards.
                        StampaScontrinoFiscaleInterna(sf, valore, null, null, null, out righeGenerate3);
                        // FineNotaDiCredito takes NumeroProgressivo as an int, so that column must
                        // hold a boxed int or this unboxing throws, after the lines have already
                        // been sent. FineStampaFiscale follows.
                        sfc.FineNotaDiCredito((int)r["NumeroProgressivo"]);
                        sfc.FineStampaFiscale();
                        #endregion
                        break;

                    // FiscaleEpsonFP90 and FiscaleAsemEpson open a credit note, send one Reso per
                    // row at quantity 1, then the discount, courtesy lines, barcodes and payment.
                    // They end with ChiudiScontrino(false) and make no FineStampaFiscale call.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleAsemEpson:
                        #region epson

                        // Throws InvalidCastException if sf is not a StampanteEpson.
                        StampanteEpson StampEpson = (StampanteEpson)sf;

                        StampEpson.InizioNotaDiCredito(numDoc, ricevuto);


                        // Set after the credit note opens and before any row, so it is true even
                        // with an empty table.
                        isPrimoComandoInviato = true;
                        // Unlike the other branches, only the values that Reso uses are read:
                        // Quantita and PrezzoUnitario are not touched, so a null in them does not
                        // fail here.
                        foreach (DataRow dr in tabella.Tabella.Rows)
                        {

                            string descrizioneArticolo = string.Empty;
                            int rep = (int)dr["RepartoStampaFiscale"];
                            decimal totaleRiga = dr["TotaleDiRiga"] != DBNull.Value ? (decimal)dr["TotaleDiRiga"] : 0;
                            decimal aliquota = (decimal)dr["AliquotaIva.Percentuale"];
                            string natura = GetDescrizioneNaturaFiscale((string)dr["AliquotaIva.Natura"]);

                            string desc = GetDescrizioneVendita(dr, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                true, valore.StringaValuta, mLingua,
                                valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                            // Same quantity-1 convention: the row total is both price and line
                            // amount.
                            StampEpson.Reso(desc, rep, totaleRiga, 1, totaleRiga, aliquota, natura);
                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        // The discount uses the two-argument StampaModificatore of StampanteEpson,
                        // so no SCONTO label is passed.
                        if (sconto > 0)
                        {
                            sf.StampaSubtotale();
                            ((StampanteEpson)sf).StampaModificatore(Modificatori.mSconto, sconto);
                        }

                        // Courtesy lines and barcodes come after the discount and before the
                        // payment.
                        sf.StampaRigheFisse(RigheCortesia);
                        if (codiciABarre != null && codiciABarre.Length>0)
                        {
                            sf.IsLanciaEccezioneInErrore = false;
                            foreach (string codiceABarre in codiciABarre)
                            {
                                sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                            }
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        // Zero cash payment, then ChiudiScontrino(false) through the
                        // StampanteEpson cast.
                        sf.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);
                        ((StampanteEpson)sf).ChiudiScontrino(false);

                        #endregion epson
                        break;

                    // FiscaleSuFile is the only branch that calls both InizioStampaFiscale and
                    // InizioNotaDiCredito, and the only one that passes the real unit price and
                    // quantity to Reso.
                    case ImpostazioniStampante.TipoStampanteFiscale.FiscaleSuFile:
                        #region Stampa su file
                        sf.InizioStampaFiscale();
                        // Called after InizioStampaFiscale, with the same document number and
                        // received amount as elsewhere.
                        sf.InizioNotaDiCredito(numDoc, ricevuto);

                        foreach (DataRow rBar in tabella.Tabella.Rows)
                        {
                            string descrizioneArticolo = string.Empty;
                            string descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                true, valore.StringaValuta, mLingua,
                                valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                            // Leggo pezzi
                            int quantita;
                            quantita = (int)rBar["Quantita"];

                            // Leggo prezzo
                            decimal prezzoUnitario;
                            prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                            // Leggo rep
                            int rep;
                            rep = (int)rBar["RepartoStampaFiscale"];

                            // Leggo totale di riga
                            decimal totaleRiga;
                            totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;

                            // rep perc
                            decimal aliquota;
                            aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                            // rep exImp
                            string natura;
                            natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);

                            // Passes quantita and prezzoUnitario. For example, Quantita 3 at 2.50
                            // with total 7.50 is sent as 3 × 2.50 with total 7.50. A DBNull price
                            // goes out as 0 while the total is kept.
                            sf.Reso(descrizione, rep, prezzoUnitario, quantita, totaleRiga, aliquota, natura);

                            sf.IsLanciaEccezioneInErrore = false;
                            StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                            sf.IsLanciaEccezioneInErrore = true;

                            // Set after the first row, so with no rows it keeps its previous
                            // value.
                            isPrimoComandoInviato = true;

                        }

                        // Same discount rule as in the Axon branch: a subtotal, then an mSconto
                        // modifier labelled SCONTO, only for a positive Sconto.
                        if (sconto > 0)
                        {
                            sf.StampaSubtotale();
                            sf.StampaModificatore(Modificatori.mSconto, sconto, MultilinguaAsm.GetRisorsa("SCONTO", mLingua), string.Empty);
                        }

                        // Courtesy lines and barcodes precede the closing of the credit note.
                        sf.StampaRigheFisse(RigheCortesia);
                        if (codiciABarre != null && codiciABarre.Length>0)
                        {
                            sf.IsLanciaEccezioneInErrore = false;
                            foreach (string codiceABarre in codiciABarre)
                            {
                                sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                            }
                            sf.IsLanciaEccezioneInErrore = true;
                        }

                        // The zero cash payment is sent only when FineNotaDiCredito returns false.
                        // When it returns true, no payment line is added. FineStampaFiscale ends
                        // the document in both cases.
                        if (sf.FineNotaDiCredito(string.Empty, ricevuto) == false)
                        {
                            sf.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);
                        }
                        sf.FineStampaFiscale();
                        break;
                    #endregion
                    #region olivetti 57 mm
                    // RegCassaOlivetti57mm opens a fiscal document, then sets c57mm paper, then
                    // opens the credit note. Rows go through ResoNC, which takes no natura
                    // argument.
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti57mm:
                        {
                            // Throws InvalidCastException if sf is not a RegElaOlivetti.
                            frwStampe.RegElaOlivetti olivetti = (RegElaOlivetti)sf;
                            olivetti.InizioStampaFiscale();
                            // Here the paper type is set after InizioStampaFiscale. The 80mm
                            // branch sets it before.
                            olivetti.SetTipoCarta(frwStampe.RegElaOlivetti.TipoCarta.c57mm);
                            // The credit note is opened inside the fiscal document started two
                            // lines above.
                            olivetti.InizioNotaDiCredito(numDoc, ricevuto);
                            foreach (DataRow rBar in tabella.Tabella.Rows)
                            {
                                string descrizioneArticolo = string.Empty;
                                // Leggo pezzi
                                int quantita;
                                quantita = (int)rBar["Quantita"];

                                // Leggo prezzo
                                decimal prezzoUnitario;
                                prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                                // Leggo rep
                                int rep;
                                rep = (int)rBar["RepartoStampaFiscale"];

                                // Leggo totale di riga
                                decimal totaleRiga;
                                totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;

                                // rep perc
                                decimal aliquota;
                                aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                                // Leggo descrizione
                                string descrizione;
                                descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                    true, valore.StringaValuta, mLingua,
                                    valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                    sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                                isPrimoComandoInviato = true;

                                // Quantity 1 at the row total, with the department and VAT
                                // percentage but no natura.
                                olivetti.ResoNC(descrizione, rep, totaleRiga, 1, totaleRiga, aliquota);
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            // Discount rule as elsewhere: a subtotal and an mSconto modifier only
                            // when Sconto is positive.
                            if (sconto > 0)
                            {
                                sf.StampaSubtotale();
                                sf.StampaModificatore(Modificatori.mSconto, sconto, MultilinguaAsm.GetRisorsa("SCONTO", mLingua), string.Empty);
                            }
                            // Instead of StampaPagamento, the total line goes through
                            // StampaPagamentoReso with the TotReso label. It comes before the
                            // courtesy lines.
                            olivetti.StampaPagamentoReso(MultilinguaAsm.GetRisorsa("TotReso", mLingua));
                            // Courtesy lines and barcodes follow the total line here, then
                            // FineStampaFiscale.
                            sf.StampaRigheFisse(RigheCortesia);
                            if (codiciABarre != null && codiciABarre.Length>0)
                            {
                                sf.IsLanciaEccezioneInErrore = false;
                                foreach (string codiceABarre in codiciABarre)
                                {
                                    sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                }
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            sf.FineStampaFiscale();
                        }
                        break;
                    #endregion
                    #region olivetti 80 mm
                    // RegCassaOlivetti80mm follows the 57mm sequence, but sets c80mm paper before
                    // InizioStampaFiscale and sends rows through Reso with natura.
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaOlivetti80mm:
                        {
                            frwStampe.RegElaOlivetti olivetti = (RegElaOlivetti)sf;
                            olivetti.SetTipoCarta(frwStampe.RegElaOlivetti.TipoCarta.c80mm);
                            // The fiscal document is opened after the paper type, then the credit
                            // note.
                            olivetti.InizioStampaFiscale();
                            olivetti.InizioNotaDiCredito(numDoc, ricevuto);
                            foreach (DataRow rBar in tabella.Tabella.Rows)
                            {
                                string descrizioneArticolo = string.Empty;
                                // Leggo pezzi
                                int quantita;
                                quantita = (int)rBar["Quantita"];

                                // Leggo prezzo
                                decimal prezzoUnitario;
                                prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                                // Leggo rep
                                int rep;
                                rep = (int)rBar["RepartoStampaFiscale"];

                                // Leggo totale di riga
                                decimal totaleRiga;
                                totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;

                                // rep perc
                                decimal aliquota;
                                aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                                // rep exImp
                                string natura;
                                natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);

                                // Leggo descrizione
                                string descrizione;
                                descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                    true, valore.StringaValuta, mLingua,
                                    valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                    sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                                isPrimoComandoInviato = true;

                                // Unlike ResoNC in the 57mm branch, this call passes natura.
                                olivetti.Reso(descrizione, rep, totaleRiga, 1, totaleRiga, aliquota,natura);
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            if (sconto > 0)
                            {
                                sf.StampaSubtotale();
                                sf.StampaModificatore(Modificatori.mSconto, sconto, MultilinguaAsm.GetRisorsa("SCONTO", mLingua), string.Empty);
                            }
                            // Closing total labelled TotReso, sent after the optional discount and
                            // before the courtesy lines.
                            olivetti.StampaPagamentoReso(MultilinguaAsm.GetRisorsa("TotReso", mLingua));
                            sf.StampaRigheFisse(RigheCortesia);
                            if (codiciABarre != null && codiciABarre.Length>0)
                            {
                                sf.IsLanciaEccezioneInErrore = false;
                                foreach (string codiceABarre in codiciABarre)
                                {
                                    sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                }
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            // Ends through the RegElaOlivetti reference. It is the same object as
                            // sf.
                            olivetti.FineStampaFiscale();
                        }
                        break;
                    #endregion olivetti 80 mm
                    #region RCH
                    // RegCassaRCH and RCHPrintF open an ordinary fiscal document, with no
                    // credit-note call, after setting InviaNotificaStampante to true. Each row is
                    // sent through Reso.
                    case ImpostazioniStampante.TipoStampanteFiscale.RegCassaRCH:
                    case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                        #region RCH
                        {
                            frwStampe.RegCassaRCH rch = (RegCassaRCH)sf;
                            // Set before any command, so it applies to the whole sequence that
                            // follows.
                            rch.InviaNotificaStampante = true;
                            rch.InizioStampaFiscale();
                            foreach (DataRow rBar in tabella.Tabella.Rows)
                            {
                                string descrizioneArticolo = string.Empty;
                                // Leggo pezzi
                                int quantita;
                                quantita = (int)rBar["Quantita"];

                                // Leggo prezzo
                                decimal prezzoUnitario;
                                prezzoUnitario = rBar["PrezzoUnitario"] != DBNull.Value ? (decimal)rBar["PrezzoUnitario"] : 0;

                                // Leggo rep
                                int rep;
                                rep = (int)rBar["RepartoStampaFiscale"];

                                // Leggo totale di riga
                                decimal totaleRiga;
                                totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;

                                // rep perc
                                decimal aliquota;
                                aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                                // rep exImp
                                string natura;
                                natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);

                                // Leggo descrizione
                                string descrizione;
                                descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                    true, valore.StringaValuta, mLingua,
                                    valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                    sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                                isPrimoComandoInviato = true;

                                // Return line at quantity 1 for the row total, with aliquota and
                                // natura.
                                rch.Reso(descrizione, rep, totaleRiga, 1, totaleRiga, aliquota, natura);
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            // The discount modifier is sent through the RegCassaRCH reference with
                            // the SCONTO label.
                            if (sconto > 0)
                            {
                                sf.StampaSubtotale();
                                rch.StampaModificatore(Modificatori.mSconto, sconto, MultilinguaAsm.GetRisorsa("SCONTO", mLingua), string.Empty);
                            }
                            // Courtesy lines, then payment, then FineStampaFiscale. Barcodes are
                            // printed only after that fiscal close and before
                            // FineStampaNonFiscale.
                            rch.StampaRigheFisse(RigheCortesia);
                            rch.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);
                            rch.FineStampaFiscale();
                            // The barcode block uses the same error-flag toggling as elsewhere,
                            // but runs after the fiscal document has been closed.
                            if (codiciABarre != null && codiciABarre.Length>0)
                            {
                                sf.IsLanciaEccezioneInErrore = false;
                                foreach (string codiceABarre in codiciABarre)
                                {
                                    sf.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                }
                                sf.IsLanciaEccezioneInErrore = true;
                            }
                            // Final call of this branch. It follows the barcodes, or follows
                            // FineStampaFiscale directly when there are none.
                            rch.FineStampaNonFiscale();
                        }
                        break;
                        #endregion
                    #endregion RCH

                    // StampantePosNet opens a credit note and sends one Reso per row. It closes
                    // with FineNotaDiCredito rather than FineStampaFiscale.
                    case ImpostazioniStampante.TipoStampanteFiscale.StampantePosNet:
                        #region StampanteFiscale
                        {
                            // TotaleDocumento must be a non-null decimal. It is read only to give
                            // the subtotal an explicit amount when there is a discount.
                            decimal totale = (decimal)valore.Testata.Tabella.Rows[0]["TotaleDocumento"];
                            frwStampe.StampantePosNet posnet = (StampantePosNet)sf;
                            posnet.InizioNotaDiCredito(numDoc, ricevuto);
                            // Set before the rows, right after the credit note opens.
                            isPrimoComandoInviato = true;
                            foreach (DataRow rBar in tabella.Tabella.Rows)
                            {
                                string descrizioneArticolo = string.Empty;
                                // Leggo rep
                                int rep;
                                rep = (int)rBar["RepartoStampaFiscale"];

                                // Leggo totale di riga
                                decimal totaleRiga;
                                totaleRiga = rBar["TotaleDiRiga"] != DBNull.Value ? (decimal)rBar["TotaleDiRiga"] : 0;

                                // rep perc
                                decimal aliquota;
                                aliquota = (decimal)rBar["AliquotaIva.Percentuale"];

                                // rep exImp
                                string natura;
                                natura = GetDescrizioneNaturaFiscale((string)rBar["AliquotaIva.Natura"]);

                                // Leggo descrizione
                                string descrizione;
                                descrizione = GetDescrizioneVendita(rBar, valore.ImpostazioniStampante.FormatoRigaScontrino,
                                    true, valore.StringaValuta, mLingua,
                                    valore.ImpostazioniStampante.IsDescrizioneAggiuntivaACapo,
                                    sf.NumeroColonneDescrizioneVendita, out descrizioneArticolo);

                                // Same quantity-1 convention: the row total is both price and
                                // amount.
                                posnet.Reso(descrizione, rep, totaleRiga, 1, totaleRiga, aliquota, natura);
                                sf.IsLanciaEccezioneInErrore = false;
                                StampaDescrizioneAggiuntiva(valore.ImpostazioniStampante, sf, descrizioneArticolo, false);
                                sf.IsLanciaEccezioneInErrore = true;
                               
                            }
                            if (sconto > 0)
                            {
                                // Only this branch passes an amount to StampaSubtotale, namely the
                                // header TotaleDocumento.
                                posnet.StampaSubtotale(totale);
                                // The discount label comes from the DescSconto resource here, not
                                // from SCONTO.
                                string idesc = MultilinguaAsm.GetRisorsa("DescSconto", mLingua);
                                posnet.StampaModificatore(Modificatori.mSconto, sconto, idesc, string.Empty);
                            }
                            // Courtesy lines and barcodes come before the payment.
                            sf.StampaRigheFisse(RigheCortesia);
                            if (codiciABarre != null && codiciABarre.Length>0)
                            {
                                posnet.IsLanciaEccezioneInErrore = false;
                                foreach (string codiceABarre in codiciABarre)
                                {
                                    posnet.StampaBarcode(codiceABarre, EnumCodiciABarre.cbEAN128);                        
                                }
                                posnet.IsLanciaEccezioneInErrore = true;
                            }
                            posnet.StampaPagamento(0, TipoPagamento.tpContanti, string.Empty, 0);
                            // Closes the credit note with ricevuto. Its return value is not
                            // checked here, and the payment above is always sent.
                            posnet.FineNotaDiCredito(string.Empty, ricevuto);
                            #endregion StampanteFiscale
                        }
                        break;
                    // Any TipoFiscale without a case ends here. The message comes from
                    // ErrResoNonGestito, formatted with the enum name and ".".
                    default:
                        throw new Exception(string.Format(MultilinguaAsm.GetRisorsa("ErrResoNonGestito", mLingua),
                        valore.ImpostazioniStampante.TipoFiscale.ToString(),"."));
                }
                #endregion
            }
        }
        #endregion
    }
}
