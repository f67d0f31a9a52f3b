/*
 * Builds the text rows of a receipt for fiscal printers, sends non-fiscal rows to the printer, and
 * queries printer capabilities. The private GetRigheFisse reads one header DataRow: the
 * progressive number and series, the customer fiscal code or VAT id, up to three promotions with
 * their points movements, the note and the split-payment flag. It joins these with ';' and then
 * splits them into rows, which drops the empty slots. In multi-row mode it can also append
 * per-item rows from GetDettagliVociConto. The public GetRigheFisse fills a courtesy-row template,
 * StampaScontrinoNonFiscale prints rows by reading their tag prefixes, and most capability queries
 * get a printer from GetStampanteFiscale and turn failures into a default.
 */
namespace ComFacadeGUI.FacadeComune
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Text;
    using frwStampe;
    using frwStampe.Enumerazioni;
    using frwsys;

    public partial class PrinterManager
    {
        /// <summary>
        /// Turns each row of dtElementi into one receipt line of exactly numCol characters: a
        /// leading space, the description cut or padded to fit, a space, then the amount
        /// right-aligned. The first entry is the localized detail header.
        /// </summary>
        private static string[] GetDettagliVociConto(DataTable dtElementi, Int32 numCol, Lingua lingua)
        {
            // A null table gives an empty array, so the caller's String.Join adds nothing but a
            // trailing separator.
            if (dtElementi != null)
            {
                // The header is added before the loop, so an empty but non-null table still yields
                // one row.
                List<string> righeVoci = new List<string>();

                // Inizializza intestazione dettagliate
                righeVoci.Add(MultilinguaAsm.GetRisorsa("DETTAGLIOVOCI", lingua));

                // Dettagli
                foreach (DataRow rigaVoce in dtElementi.Rows)
                {
                    // Descrizione must be a non-null string; casting DBNull to string throws
                    // InvalidCastException.
                    string descrizione = (string)rigaVoce["Descrizione"];

                    // A DBNull amount is printed as 0.00 rather than skipped.
                    decimal totaleDiRiga = 0;
                    if (rigaVoce["TotaleDiRiga"] != DBNull.Value)
                    {
                        totaleDiRiga = (decimal)rigaVoce["TotaleDiRiga"];
                    }
                    // The amount always uses two decimals and takes at least 6 characters, with
                    // the current culture's decimal separator: 5.5 becomes "  5.50", 1234.5
                    // becomes "1234.50" (7 characters).
                    string stringaImporto = totaleDiRiga.ToString("#0.00").PadLeft(6);

                    // This is the width left for the description after the two single spaces. With
                    // numCol 32 and "  5.50", posImporto is 32 - 2 - 6 = 24. numCol must be large
                    // enough to keep this from going negative, or PadRight throws.
                    Int32 posImporto = numCol - 2 - stringaImporto.Length;
                    // Padding first guarantees that the Substring below never runs past the end:
                    // short descriptions are filled with spaces and long ones are truncated to
                    // posImporto characters.
                    descrizione = descrizione.PadRight(posImporto);

                    // Costruisce la riga della voce in base alle informazioni ricevute
                    string rigaVoceString = " " + descrizione.Substring(0, posImporto) + " " + stringaImporto;
                    righeVoci.Add(rigaVoceString);
                }

                return righeVoci.ToArray();
            }

            return new string[] { };
        }

        /// <summary>
        /// Returns a text block for VAT-exempt items: a localized title, a dash rule, one line per
        /// item laid out as in GetDettagliVociConto, then the non-fiscal total and the grand total.
        /// Lines are separated by newlines rather than returned as an array.
        /// </summary>
        private static string GetArticoliIvaEsente(DataRow testata, DataTable dtArticoliIvaEsente, Int32 numCol, Lingua lingua)
        {
            StringBuilder stb = new StringBuilder();

            // When the table is null the result is an empty string and no totals are printed, even
            // though the header row holds them.
            if (dtArticoliIvaEsente != null)
            {
                stb.AppendLine(MultilinguaAsm.GetRisorsa("ARTICOLIIVAESENTE", lingua));
                // The rule is exactly numCol dashes wide, matching the width of the item lines.
                stb.AppendLine(new string('-', numCol));

                foreach (DataRow rigaDettaglio in dtArticoliIvaEsente.Rows)
                {
                    string descrizione = (string)rigaDettaglio["Descrizione"];

                    decimal totaleDiRiga = 0;
                    if (rigaDettaglio["TotaleDiRiga"] != DBNull.Value)
                    {
                        totaleDiRiga = (decimal)rigaDettaglio["TotaleDiRiga"];
                    }
                    string stringaImporto = totaleDiRiga.ToString("#0.00").PadLeft(6);

                    Int32 posImporto = numCol - 2 - stringaImporto.Length;
                    descrizione = descrizione.PadRight(posImporto);

                    // Costruisce la riga della voce in base alle informazioni ricevute
                    stb.AppendLine(" " + descrizione.Substring(0, posImporto) + " " + stringaImporto);
                }

                // Both header totals are cast directly to decimal, so these columns must be
                // present and non-null whenever the exempt-items table is passed.
                decimal totaleNonFiscale = (decimal)testata["TotaleDaPagare"];
                decimal totaleElementiModNonFiscale = (decimal)testata["TotaleElementiModNonFiscale"];

                // The grand total is the amount to pay plus the non-fiscal elements. Example:
                // TotaleDaPagare 20.00 and TotaleElementiModNonFiscale 3.50 give "     23.50",
                // right-aligned in 10 characters.
                string strImpostaConIvaESenzaIva = (totaleNonFiscale + totaleElementiModNonFiscale).ToString("#0.00").PadLeft(10);
                string strImportoElementiModNonFiscale = totaleElementiModNonFiscale.ToString("#0.00").PadLeft(10);

                stb.AppendLine(" ");
                // Each label is padded to numCol minus the 10-character amount, so the amount ends
                // at column numCol. A label longer than that is not truncated and pushes the line
                // past numCol.
                stb.AppendFormat("{0}{1}\r\n", MultilinguaAsm.GetRisorsa("TOTNONFISC", lingua).PadRight(numCol - strImportoElementiModNonFiscale.Length), strImportoElementiModNonFiscale);
                stb.AppendLine(" ");
                stb.AppendFormat("{0}{1}\r\n", MultilinguaAsm.GetRisorsa("TOTGENERALE", lingua).PadRight(numCol - strImpostaConIvaESenzaIva.Length), strImpostaConIvaESenzaIva);
                stb.AppendLine(" ");
                stb.AppendLine(" ");
            }

            return stb.ToString();
        }

        /// <summary>
        /// Builds the fixed rows printed after the sale lines. In the limited mode (maxNumRighe not
        /// -1) it fits the progressive/ID row and the promotion balances into at most maxNumRighe
        /// rows. In the multi-row mode (-1) it emits separate rows for the progressive, the ID, the
        /// promotion blocks with points movements, optional department details and the note. Both
        /// modes append the split-payment notice when it applies.
        /// </summary>
        private static string[] GetRigheFisse(DataRow rigaTestata, DataTable dtElementi, bool isAttivaGestioneReparti, bool stampaScontrinoParlante, bool soloPromozioni, int maxNumRighe, Int32 numColonne, Lingua lingua)
        {
            string righeFisse = String.Empty;
            string strProgrTotale = string.Empty;
            string strCFPIVA = string.Empty;
            // NumeroProgressivo, IdScontrinoParlante, the Promozione1-3 columns, the
            // MovimentazionePromozione columns, PAEsigibilitaIva and Nota must exist in the row's
            // table. Serie, TipoDocumentoConto and DataGestione are read only if their columns
            // exist.
            object numeroProgressivo = rigaTestata["NumeroProgressivo"];
            object serie = null;
            if (rigaTestata.Table.Columns.Contains("Serie"))
            {
                serie = rigaTestata["Serie"];
            }
            object tipoDocConto = null;
            if (rigaTestata.Table.Columns.Contains("TipoDocumentoConto"))
            {
                tipoDocConto = rigaTestata["TipoDocumentoConto"];
            }
            object dataGestione = null;
            if (rigaTestata.Table.Columns.Contains("DataGestione"))
            {
                dataGestione = rigaTestata["DataGestione"];
            }
            // IdScontrinoParlante is cast to string, so a DBNull value throws; an empty string
            // means no customer ID.
            string idScontrinoParlante = (string)rigaTestata["IdScontrinoParlante"];
            // PROMO 1
            string nomePromozione1 = (string)rigaTestata["Promozione1.Nome"];
            object tipoPromozione1 = rigaTestata["Promozione1.Tipo"];
            object valorePromozione1 = rigaTestata["Promozione1.Valore"];
            object descPromozione1 = rigaTestata["Promozione1.Descrizione"];

            // PROMO 2
            string nomePromozione2 = (string)rigaTestata["Promozione2.Nome"];
            object tipoPromozione2 = rigaTestata["Promozione2.Tipo"];
            object valorePromozione2 = rigaTestata["Promozione2.Valore"];
            object descPromozione2 = rigaTestata["Promozione2.Descrizione"];

            // PROMO 3
            string nomePromozione3 = (string)rigaTestata["Promozione3.Nome"];
            object tipoPromozione3 = rigaTestata["Promozione3.Tipo"];
            object valorePromozione3 = rigaTestata["Promozione3.Valore"];
            object descPromozione3 = rigaTestata["Promozione3.Descrizione"];

            // PUNTI AGGIUNTI E SCALATI
            object movimentazionePromo1 = rigaTestata["MovimentazionePromozione1"];
            // The points movements are read as strings further down, and only when the matching
            // promotion is a points type.
            object movimentazionePromo2 = rigaTestata["MovimentazionePromozione2"];
            object movimentazionePromo3 = rigaTestata["MovimentazionePromozione3"];

            // VERIFICA L'ESIGIBILITA PER IVA
            object paEsigibilitaIva = rigaTestata["PAEsigibilitaIva"];

            // These flags mark promotions whose balance row is in points. The trimming below
            // prefers to keep those rows, and only those rows get a points-earned or points-spent
            // block in multi-row mode.
            bool isRigaPuntiPromo1 = false;
            bool isRigaPuntiPromo2 = false;
            bool isRigaPuntiPromo3 = false;

            // Counts promotions that have a name, a type and a value. A type outside the four
            // handled cases is still counted but leaves its row empty.
            int numStringheConSaldo = 0;

            #region righe
            // righe2, righe3 and righe4 hold the balance rows of promotions 1, 2 and 3
            // respectively; an empty string means no row.
            string righe2 = string.Empty;
            string righe3 = string.Empty;
            string righe4 = string.Empty;

            string tipoDocConto1 = string.Empty;

            #endregion

            #region Promozioni

            if (tipoDocConto != null && tipoDocConto != DBNull.Value)
            {
                tipoDocConto1 = tipoDocConto.ToString();
            }

            string dataGestione1 = string.Empty;

            // DataGestione is expected to be a DateTime; its short date string follows the current
            // culture.
            if (dataGestione != null && dataGestione != DBNull.Value)
            {
                dataGestione1 = ((DateTime)dataGestione).ToShortDateString();
            }

            // PROMO 1
            if (!String.IsNullOrEmpty(nomePromozione1) && tipoPromozione1 != null && tipoPromozione1 != DBNull.Value && valorePromozione1 != null && valorePromozione1 != DBNull.Value)
            {
                // A promotion contributes a row only if all three of name, type and value are
                // present; otherwise its slot stays empty.
                numStringheConSaldo++;

                // The boxed type value is unboxed to TipoPromozione, so it must be stored as the
                // enum or its exact underlying type.
                switch ((TipoPromozione)tipoPromozione1)
                {
                    case TipoPromozione.Debito:
                        // Each resource is a format string whose {0} receives the promotion value
                        // as text, for example a current debt, a residual credit or a points
                        // balance.
                        righe2 = string.Format(MultilinguaAsm.GetRisorsa("DebitoAttuale", lingua), valorePromozione1.ToString());
                        break;
                    case TipoPromozione.Prepagata:
                        righe2 = string.Format(MultilinguaAsm.GetRisorsa("CreditoResiduo", lingua), valorePromozione1.ToString());
                        break;
                    case TipoPromozione.PrepagataPunti:
                        righe2 = string.Format(MultilinguaAsm.GetRisorsa("PuntiResidui", lingua), valorePromozione1.ToString());
                        // Both points kinds set the flag; debt and prepaid-credit rows do not.
                        isRigaPuntiPromo1 = true;
                        break;
                    case TipoPromozione.AccumuloPunti:
                        righe2 = string.Format(MultilinguaAsm.GetRisorsa("SaldoPunti", lingua), valorePromozione1.ToString());
                        isRigaPuntiPromo1 = true;
                        break;
                }
            }


            // PROMO 2
            if (!String.IsNullOrEmpty(nomePromozione2) && tipoPromozione2 != null && tipoPromozione2 != DBNull.Value && valorePromozione2 != null && valorePromozione2 != DBNull.Value)
            {
                // Same handling as promotion 1, writing into righe3.
                numStringheConSaldo++;

                switch ((TipoPromozione)tipoPromozione2)
                {
                    case TipoPromozione.Debito:
                        righe3 = string.Format(MultilinguaAsm.GetRisorsa("DebitoAttuale", lingua), valorePromozione2.ToString());
                        break;
                    case TipoPromozione.Prepagata:
                        righe3 = string.Format(MultilinguaAsm.GetRisorsa("CreditoResiduo", lingua), valorePromozione2.ToString());
                        break;
                    case TipoPromozione.PrepagataPunti:
                        righe3 = string.Format(MultilinguaAsm.GetRisorsa("PuntiResidui", lingua), valorePromozione2.ToString());
                        isRigaPuntiPromo2 = true;
                        break;
                    case TipoPromozione.AccumuloPunti:
                        righe3 = string.Format(MultilinguaAsm.GetRisorsa("SaldoPunti", lingua), valorePromozione2.ToString());
                        isRigaPuntiPromo2 = true;
                        break;
                }
            }

            // PROMO 3
            if (!String.IsNullOrEmpty(nomePromozione3) && tipoPromozione3 != null && tipoPromozione3 != DBNull.Value && valorePromozione3 != null && valorePromozione3 != DBNull.Value)
            {
                // Same handling as promotion 1, writing into righe4.
                numStringheConSaldo++;

                switch ((TipoPromozione)tipoPromozione3)
                {
                    case TipoPromozione.Debito:
                        righe4 = string.Format(MultilinguaAsm.GetRisorsa("DebitoAttuale", lingua), valorePromozione3.ToString());
                        break;
                    case TipoPromozione.Prepagata:
                        righe4 = string.Format(MultilinguaAsm.GetRisorsa("CreditoResiduo", lingua), valorePromozione3.ToString());
                        break;
                    case TipoPromozione.PrepagataPunti:
                        righe4 = string.Format(MultilinguaAsm.GetRisorsa("PuntiResidui", lingua), valorePromozione3.ToString());
                        isRigaPuntiPromo3 = true;
                        break;
                    case TipoPromozione.AccumuloPunti:
                        righe4 = string.Format(MultilinguaAsm.GetRisorsa("SaldoPunti", lingua), valorePromozione3.ToString());
                        isRigaPuntiPromo3 = true;
                        break;
                }
            }
            #endregion
            // maxNumRighe of -1 selects the multi-row layout in the else branch; any other value
            // limits how many rows are produced.
            if (maxNumRighe != -1)
            {
                #region UNA RIGA
                // With soloPromozioni only promotion rows are built, and the progressive/ID row
                // stays empty and is later dropped by the split.
                if (!soloPromozioni)
                {
                    // Costruisce la stringa del progressivo
                    if (numeroProgressivo != null && numeroProgressivo != DBNull.Value)
                    {
                        // The series is shown only when it has non-empty text. Progressive 125
                        // with series "B" gives "N.125/B ", and without a series it gives "N.125
                        // ".
                        if (serie != null && serie != DBNull.Value && !String.IsNullOrEmpty(serie.ToString()))
                        {
                            strProgrTotale = string.Format("N.{0}/{1} ", numeroProgressivo.ToString(), serie);
                        }
                        else
                        {
                            strProgrTotale = string.Format("N.{0} ", numeroProgressivo.ToString());
                        }
                    }

                    // Costruisce la stringa del CF o della PIVA
                    if (stampaScontrinoParlante && !String.IsNullOrEmpty(idScontrinoParlante))
                    {
                        // PIVA
                        if (idScontrinoParlante.Length == 11)
                        {
                            strCFPIVA = string.Format(MultilinguaAsm.GetRisorsa("PIVA", lingua), idScontrinoParlante.ToString());
                        }
                        else
                        {
                            strCFPIVA = string.Format(MultilinguaAsm.GetRisorsa("CF1", lingua), idScontrinoParlante.ToString());
                        }
                    }
                    // In this mode the progressive and the ID share one row; the multi-row branch
                    // keeps them on separate rows.
                    righeFisse = strProgrTotale + strCFPIVA;
                }
                #endregion

                #region 19/12/2019 ADEGUAMENTO SCONTRINI FISCALI A PROMOZIONI E SCONTRINO PERSONALIZZATO
                // With three rows allowed and three balances, one promotion row is dropped so that
                // the ID row plus two balances fit. The last non-points row is dropped first.
                // Example: promo 1 points, promo 2 credit, promo 3 points drops righe3. If all
                // three are points rows, righe4 is dropped.
                if (maxNumRighe == 3 && numStringheConSaldo == 3)
                {
                    if (!isRigaPuntiPromo3)
                    {
                        righe4 = string.Empty;
                    }
                    else if (!isRigaPuntiPromo2)
                    {
                        righe3 = string.Empty;
                    }
                    else if (!isRigaPuntiPromo1)
                    {
                        righe2 = string.Empty;
                    }
                    else
                    {
                        righe4 = string.Empty;
                    }
                }
                // With two rows allowed, only one balance row can follow the ID row.
                if (maxNumRighe == 2)
                {
                    // With three balances, the first points row is kept (promo 1, then 2, then 3).
                    // If none is a points row, promotion 1 is kept.
                    if (numStringheConSaldo == 3)
                    {
                        if (isRigaPuntiPromo1)
                        {
                            righe3 = righe4 = string.Empty;
                        }
                        else if (isRigaPuntiPromo2)
                        {
                            righe2 = righe4 = string.Empty;
                        }
                        else if (isRigaPuntiPromo3)
                        {
                            righe2 = righe3 = string.Empty;
                        }
                        else
                        {
                            righe3 = righe4 = string.Empty;
                        }
                    }
                    else if (numStringheConSaldo == 2)
                    {
                        // With two balances, if promotion 1 has a row it is kept only when it is a
                        // points row; otherwise it is dropped and the other filled row stays. If
                        // promotion 1 has no row, promotion 2 is kept when it is a points row and
                        // dropped otherwise, leaving promotion 3.
                        if (righe2 != string.Empty)
                        {
                            if (isRigaPuntiPromo1)
                            {
                                righe3 = righe4 = string.Empty;
                            }
                            else
                            {
                                righe2 = string.Empty;
                            }
                        }
                        else if (righe3 != string.Empty)
                        {
                            if (isRigaPuntiPromo2)
                            {
                                righe4 = string.Empty;
                            }
                            else
                            {
                                righe3 = string.Empty;
                            }
                        }
                    }
                }
                else if (maxNumRighe == 1)
                {
                    // A single allowed row holds only the progressive/ID text.
                    righe4 = righe3 = righe2 = string.Empty;
                }


                // Empty slots produce adjacent ';' characters, which the RemoveEmptyEntries split
                // below discards. For example "N.12 ;;credit;" yields two rows.
                righeFisse = righeFisse + ";" + righe2 + ";" + righe3 + ";" + righe4;
                #endregion
            }
            #region MULTIRIGA
            else
            {
                #region testata
                // Same progressive and ID text as the limited mode, but each goes into its own
                // slot below.
                if (!soloPromozioni)
                {
                    // Costruisce la stringa del progressivo
                    if (numeroProgressivo != null && numeroProgressivo != DBNull.Value)
                    {
                        if (serie != null && serie != DBNull.Value && !String.IsNullOrEmpty(serie.ToString()))
                        {
                            strProgrTotale = string.Format("N.{0}/{1} ", numeroProgressivo.ToString(), serie);
                        }
                        else
                        {
                            strProgrTotale = string.Format("N.{0} ", numeroProgressivo.ToString());
                        }
                    }

                    // Costruisce la stringa del CF o della PIVA
                    if (stampaScontrinoParlante && !String.IsNullOrEmpty(idScontrinoParlante))
                    {
                        // PIVA
                        if (idScontrinoParlante.Length == 11)
                        {
                            strCFPIVA = string.Format(MultilinguaAsm.GetRisorsa("PIVA", lingua), idScontrinoParlante.ToString());
                        }
                        else
                        {
                            strCFPIVA = string.Format(MultilinguaAsm.GetRisorsa("CF1", lingua), idScontrinoParlante.ToString());
                        }
                    }
                }
                #endregion

                #region PUNTI GUADAGNATI E SCALATI
                // For a points promotion with a non-empty movement, the balance row is wrapped in
                // a block: a dash separator of numColonne characters, the earned or spent points
                // row, the balance row, then another separator.
                if (isRigaPuntiPromo1 && movimentazionePromo1 != DBNull.Value && !string.IsNullOrEmpty((string)movimentazionePromo1))
                {
                    string separatore = new string('-', numColonne);
                    string puntiGuad = string.Format(MultilinguaAsm.GetRisorsa("PuntiGuadagnati", lingua), ((string)movimentazionePromo1).ToString());
                    // A movement starting with '-' uses the spent-points text instead of the
                    // earned-points text; the value is passed as is, minus sign included.
                    if (((string)movimentazionePromo1).StartsWith("-"))
                        puntiGuad = string.Format(MultilinguaAsm.GetRisorsa("PuntiScalati", lingua), ((string)movimentazionePromo1).ToString());
                    // Example: with numColonne 4 and movement "+10" the slot becomes "----;<earned
                    // 10>;<balance>;----", which the final split turns into four rows.
                    righe2 = separatore + ";" + puntiGuad + ";" + righe2 + ";" + separatore;
                }
                if (isRigaPuntiPromo2 && movimentazionePromo2 != DBNull.Value && !string.IsNullOrEmpty((string)movimentazionePromo2))
                {
                    string separatore = new string('-', numColonne);
                    string puntiGuad = string.Format(MultilinguaAsm.GetRisorsa("PuntiGuadagnati", lingua), ((string)movimentazionePromo2).ToString());
                    if (((string)movimentazionePromo2).StartsWith("-"))
                        puntiGuad = string.Format(MultilinguaAsm.GetRisorsa("PuntiScalati", lingua), ((string)movimentazionePromo2).ToString());
                    righe3 = separatore + ";" + puntiGuad + ";" + righe3 + ";" + separatore;
                }
                if (isRigaPuntiPromo3 && movimentazionePromo3 != DBNull.Value && !string.IsNullOrEmpty((string)movimentazionePromo3))
                {
                    string separatore = new string('-', numColonne);
                    string puntiGuad = string.Format(MultilinguaAsm.GetRisorsa("PuntiGuadagnati", lingua), ((string)movimentazionePromo3).ToString());
                    if (((string)movimentazionePromo3).StartsWith("-"))
                        puntiGuad = string.Format(MultilinguaAsm.GetRisorsa("PuntiScalati", lingua), ((string)movimentazionePromo3).ToString());
                    righe4 = separatore + ";" + puntiGuad + ";" + righe4 + ";" + separatore;
                }
                #endregion
                // When department handling is active, the per-item detail rows from
                // GetDettagliVociConto are added after the promotion blocks.
                if (isAttivaGestioneReparti)
                {
                    #region dettaglio
                    string[] dettaglioVoci = GetDettagliVociConto(dtElementi, numColonne, lingua);
                    #endregion
                    // The order of slots is progressive, ID, promotions 1-3, then details; empty
                    // slots disappear in the split.
                    righeFisse = strProgrTotale + ";" + strCFPIVA + ";" + righe2 + ";" + righe3 + ";" + righe4 + ";" + String.Join(";", dettaglioVoci);
                }
                else
                {
                    righeFisse = strProgrTotale + ";" + strCFPIVA + ";" + righe2 + ";" + righe3 + ";" + righe4;
                }

            }
            #endregion

            // Splitting on ';' with RemoveEmptyEntries drops every empty slot. Any ';' inside a
            // formatted value or description also splits it into separate rows.
            string[] righeSplittate = righeFisse.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Nota must be a string column; the note is appended only in the multi-row layout.
            string note = (string)rigaTestata["Nota"];
            if (!String.IsNullOrEmpty(note) && maxNumRighe == -1)
            {
                // The note is split on CRLF without removing empty entries, so blank note lines
                // are printed as padded blank rows.
                string[] righeNote = note.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                // Accoda comunque le informazioni delle righe della merce,
                // verranno stampate sullo scontrino di
                // cortesia, non fiscale
                string[] righeDaCopiare = new string[righeSplittate.Length];
                righeSplittate.CopyTo(righeDaCopiare, 0);
                // The new array holds the existing rows, one blank row and every note line, so the
                // writes below fill it exactly.
                righeSplittate = new string[righeDaCopiare.Length + righeNote.Length + 1];
                // rigaNota aggiunge un'ulteriore riga vuota rispetto al legacy 
                righeDaCopiare.CopyTo(righeSplittate, 0);

                Int32 i = righeDaCopiare.Length;
                // A single space is used rather than an empty string, so the blank row is not
                // skipped by the printing loop, which ignores empty rows.
                righeSplittate[i] = " ";
                foreach (string rigaNote in righeNote)
                {
                    // Each note line is made exactly numColonne wide: with numColonne 5, "ab"
                    // becomes "ab   " and "abcdefg" becomes "abcde".
                    righeSplittate[++i] = rigaNote.PadRight(numColonne).Substring(0, numColonne);
                }
            }

            // The split-payment notice is appended in both layouts when PAEsigibilitaIva equals
            // "ScissionePagamenti", ignoring case.
            if (paEsigibilitaIva != DBNull.Value && !string.IsNullOrEmpty((string)paEsigibilitaIva) &&
                string.Compare((string)paEsigibilitaIva, "ScissionePagamenti", true) == 0)
            {
                // Accoda comunque le informazioni delle righe della merce,
                string[] righeDaCopiare = new string[righeSplittate.Length];
                righeSplittate.CopyTo(righeDaCopiare, 0);
                // Two extra slots hold a blank row and the localized split-payment text.
                righeSplittate = new string[righeDaCopiare.Length + 2];
                // rigaNota aggiunge un'ulteriore riga vuota rispetto al legacy 
                righeDaCopiare.CopyTo(righeSplittate, 0);

                Int32 i = righeDaCopiare.Length;
                righeSplittate[i] = " ";
                righeSplittate[++i] = MultilinguaAsm.GetRisorsa("ScissioneDeiPagamenti", lingua);
            }

            return righeSplittate;
        }

        /// <summary>
        /// Fills a courtesy-row template whose lines are separated by CRLF. Each "{Name}" tag of a
        /// TipoCampoRigaCortesia value is replaced with its value from valoriPerTipo. Lines that
        /// start with TagRigaBarcode are returned separately in righeBarcode with the tag removed.
        /// With isNascondiCampiVuoti, a line containing a tag whose value is empty is dropped
        /// entirely.
        /// </summary>
        public static string[] GetRigheFisse(string righe, bool isNascondiCampiVuoti, Dictionary<TipoCampoRigaCortesia, string> valoriPerTipo, out string[] righeBarcode)
        {
            List<string> righeBarcodeTemp = new List<string>();
            string[] righeRitorno = null;
            // A null or empty template returns null, while righeBarcode is still an empty array.
            if (!String.IsNullOrEmpty(righe))
            {
                string[] righeSplittate = righe.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                TipoCampoRigaCortesia[] tipiCampo = (TipoCampoRigaCortesia[])Utility.EnumGetValuesFast(typeof(TipoCampoRigaCortesia));
                List<string> righeStampa = new List<string>();
                // Despite its name, this flag records whether the previous template line was kept
                // (true) or dropped (false); it starts true.
                bool isRigaDispari = true; // true == Dispari (le righe sono da 0 a length-1), false == Pari
                for (int i = 0; i < righeSplittate.Length; i++)
                {
                    string rigaOriginale = righeSplittate[i];
                    for (int j = 0; j < tipiCampo.Length; j++)
                    {
                        // Tags are checked in the order of the enum values, and a line can contain
                        // several different tags.
                        string tag = "{" + tipiCampo[j].ToString() + "}";
                        if (rigaOriginale.Contains(tag))
                        {
                            // valoriPerTipo must have an entry for every field type whose tag
                            // occurs in the template; a missing key throws KeyNotFoundException.
                            string valore = valoriPerTipo[tipiCampo[j]];
                            // A SeparatoreCollegato tag on the line right after a dropped line
                            // gets an empty value. When empty fields are hidden, that line is
                            // dropped too, so a separator tied to a hidden field disappears with
                            // it.
                            if (isRigaDispari == false && tipiCampo[j] == TipoCampoRigaCortesia.SeparatoreCollegato)
                            {
                                valore = string.Empty;
                            }
                            if (string.IsNullOrEmpty(valore) && isNascondiCampiVuoti)
                            {
                                rigaOriginale = null;
                                // Once a line is dropped, its remaining tags are not examined.
                                break;
                            }
                            rigaOriginale = rigaOriginale.Replace(tag, valore);
                        }
                    }

                    if (rigaOriginale != null)
                    {
                        // Barcode detection happens after tag replacement, so a tag can supply the
                        // barcode value.
                        if (rigaOriginale.StartsWith(PrinterManager.TagRigaBarcode))
                        {
                            righeBarcodeTemp.Add(rigaOriginale.Replace(PrinterManager.TagRigaBarcode, string.Empty));
                        }
                        else
                        {
                            // Substituted values may contain CRLF or LF, so each kept line can
                            // expand into several printed rows.
                            foreach (string rigaSplittatoReturn in rigaOriginale.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None))
                            {
                                righeStampa.Add(rigaSplittatoReturn);
                            }
                        }
                        // Barcode lines count as kept for the separator rule, just like text
                        // lines.
                        isRigaDispari = true;
                    }
                    else
                    {
                        isRigaDispari = false;
                    }
                }
                righeRitorno = righeStampa.ToArray();
            }
            righeBarcode = righeBarcodeTemp.ToArray();
            return righeRitorno;
        }

        private void StampaScontrinoNonFiscale(IStampanteFiscale stampante, ImpostazioniStampante impostazioni, string[] righeDaStampare)
        {
            // When mStampaComodato is set, the rows are first passed through
            // AggiungiRigheComodato, centered, in the current language mLingua.
            if (mStampaComodato)
                righeDaStampare = AggiungiRigheComodato(righeDaStampare, StringAlignment.Center, 0, mLingua);

            // Whether the printer's own header command is used for the non-fiscal document comes
            // from the printer settings.
            stampante.InizioStampaNonFiscale(impostazioni.IsUsaComandoStampaIntestazioneDocNonFisc);
            foreach (string riga in righeDaStampare)
            {
                // Null and empty rows are skipped; rows meant as blank lines must contain at least
                // a space.
                if (!string.IsNullOrEmpty(riga))
                {
                    if (riga.StartsWith(TagRigaBarcode))
                    {
                        // codice a barre
                        EnumCodiciABarre tipoCodiceABarre = EnumCodiciABarre.EAN8;
                        // The symbology follows from the content. All-digit codes of length 7 or 8
                        // use EAN8, all-digit codes of length 12 or 13 use EAN13, and anything
                        // else uses Code39. Examples: "1234567" is EAN8, "4006381333931" is EAN13,
                        // "123456789" and "AB12" are Code39.
                        bool isCodiceABarreNumerico = true;
                        string codiceABarre = riga.Replace(TagRigaBarcode, string.Empty);
                        for (int i = 0; i < codiceABarre.Length; i++)
                        {
                            if (!char.IsDigit(codiceABarre[i]))
                            {
                                isCodiceABarreNumerico = false;
                            }
                        }
                        if (isCodiceABarreNumerico)
                        {
                            if (codiceABarre.Length == 8 || codiceABarre.Length == 7 || codiceABarre.Length == 13 || codiceABarre.Length == 12)
                            {
                                if (codiceABarre.Length == 8 || codiceABarre.Length == 7)
                                {
                                    tipoCodiceABarre = EnumCodiciABarre.EAN8;
                                }
                                else if (codiceABarre.Length == 13 || codiceABarre.Length == 12)
                                {
                                    tipoCodiceABarre = EnumCodiciABarre.EAN13;
                                }
                            }
                            else
                            {
                                tipoCodiceABarre = EnumCodiciABarre.Code39;
                            }
                        }
                        else
                        {
                            tipoCodiceABarre = EnumCodiciABarre.Code39;
                        }

                        // Printer exceptions are turned off so that a failed barcode returns false
                        // instead of throwing. The flag is then set back to true, whatever it was
                        // before.
                        stampante.IsLanciaEccezioneInErrore = false;
                        if (!stampante.StampaBarcode(codiceABarre, tipoCodiceABarre))
                        {
                            // If the barcode cannot be printed, the original row is printed as
                            // text, tag prefix included.
                            stampante.StampaStringa(riga);
                        }
                        stampante.IsLanciaEccezioneInErrore = true;
                    }
                    else if (riga.StartsWith(TagRigaDoppiaAltezza))
                    {
                        // Stampa solo il testo con altezza doppia
                        string rigaDaStampare = riga.Replace(TagRigaDoppiaAltezza, string.Empty);
                        // Double height needs a printer-specific format, so stampante is cast to
                        // its concrete class. TipoFiscale must match the object's real type, or
                        // the cast throws InvalidCastException. Types without a case get plain
                        // text.
                        switch (impostazioni.TipoFiscale)
                        {
                            case ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90:
                                {
                                    ((StampanteEpson)stampante).StampaStringa(rigaDaStampare, FormatoStringaEpson.StampaNonFiscale);
                                }
                                break;
                            case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
                                {
                                    ((StampanteCustom)stampante).StampaStringa(rigaDaStampare, FormatoStringaCustom.NonFiscaleDoppiaAltezza);
                                }
                                break;
                            case ImpostazioniStampante.TipoStampanteFiscale.RCHPrintF:
                                {
                                    ((StampanteRCHPrintF)stampante).StampaStringa(rigaDaStampare, FormatoStringaRCH.NonFiscaleDoppiaAltezza);
                                }
                                break;
                            // The printer object is cast to StampanteNixdotfRTOne and then treated
                            // as StampanteRCHPrintF, so it prints with the RCH double-height
                            // format.
                            case ImpostazioniStampante.TipoStampanteFiscale.NixdotfRTOne:
                                {
                                    ((StampanteRCHPrintF)(StampanteNixdotfRTOne)stampante).StampaStringa(rigaDaStampare, FormatoStringaRCH.NonFiscaleDoppiaAltezza);
                                }
                                break;
                            default:
                                {
                                    stampante.StampaStringa(rigaDaStampare);
                                }
                                break;
                        }
                    }
                    else if (riga.StartsWith(TagRigaDoppiaLarghezza))
                    {
                        // Stampa solo il testo con larghezza doppia
                        string rigaDaStampare = riga.Replace(TagRigaDoppiaLarghezza, string.Empty);
                        // Only the Custom printer has a double-width format here; all other types
                        // print the text at normal size.
                        switch (impostazioni.TipoFiscale)
                        {
                            case ImpostazioniStampante.TipoStampanteFiscale.FiscaleCustom:
                                {
                                    ((StampanteCustom)stampante).StampaStringa(rigaDaStampare, FormatoStringaCustom.NonFiscaleDoppiaLarghezza);
                                }
                                break;
                            default:
                                {
                                    // Fall back alla vecchia maniera
                                    stampante.StampaStringa(rigaDaStampare);
                                }
                                break;
                        }
                    }
                    else if (riga.StartsWith("\u007F") && stampante is StampanteEpson)
                    {
                        // The first character is only a marker and is removed before printing in
                        // the Epson non-fiscal format; on non-Epson printers such a row falls
                        // through to plain printing unchanged.
                        string rigaDaStampare = riga.Remove(0, 1);
                        ((StampanteEpson)stampante).StampaStringa(rigaDaStampare, FormatoStringaEpson.StampaNonFiscale);
                    }
                    else
                    {
                        stampante.StampaStringa(riga);
                    }
                    // The member isPrimoComandoInviato is set after each non-empty row, marking
                    // that at least one command reached the printer.
                    isPrimoComandoInviato = true;
                }
            }
            // The document is closed after the last row, so rows from one call are never split
            // across two non-fiscal documents.
            stampante.FineStampaNonFiscale();
        }

        /// <summary>
        /// Returns the column count of the printer's display. Exceptions are turned off on that
        /// printer instance and are left off after the call. A null printer would throw here.
        /// </summary>
        public static Int32 GetNumeroColonneFiscaliDisplay(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
            stampante.IsLanciaEccezioneInErrore = false;
            return stampante.GetNumeroColonneDisplay();
        }

        /// <summary>
        /// Returns the printer's column count, or 32 when GetStampanteFiscale returns null.
        /// Exceptions raised by GetStampanteFiscale itself are not caught.
        /// </summary>
        public static Int32 GetNumeroColonneFiscali(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            // il 32 viene usato per le stampanti non fiscali
            Int32 numColonneFiscale = 32;

            IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
            if (stampante != null)
            {
                stampante.IsLanciaEccezioneInErrore = false;
                numColonneFiscale = stampante.NumeroColonne;
                stampante.IsLanciaEccezioneInErrore = true;
            }

            return numColonneFiscale;
        }

        /// <summary>
        /// Same pattern as GetNumeroColonneFiscali, reading the width for sale descriptions with
        /// the same 32 default.
        /// </summary>
        public static Int32 GetNumeroColonneDescrizioneVendita(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            Int32 numeroColonneDescrizioneVendita = 32;

            IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
            if (stampante != null)
            {
                stampante.IsLanciaEccezioneInErrore = false;
                numeroColonneDescrizioneVendita = stampante.NumeroColonneDescrizioneVendita;
                stampante.IsLanciaEccezioneInErrore = true;
            }

            return numeroColonneDescrizioneVendita;
        }

        /// <summary>
        /// Any exception, including a null printer, yields false, so failure to create the printer
        /// reads as suspended payments being disabled.
        /// </summary>
        public static Boolean IsAbilitataStampaPagamentiSospesi(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            Boolean ris = false;
            try
            {
                ris = GetStampanteFiscale(impostazioni, pathInstallazione, lingua).IsScontriniSospesiAbilitati;
            }
            catch
            {
            }
            return ris;
        }

        /// <summary>
        /// Reduces sub-natures to their main code, since only N2, N3 and N6 are handled at this
        /// level. "N2.2" becomes "N2", "N3.1" becomes "N3", "N6.9" becomes "N6", and "N2", "N4" and
        /// "N1" are returned unchanged. Null or empty input is returned as is. Because StartsWith
        /// is used, any code beginning with one of these prefixes is reduced.
        /// </summary>
        public static string GetDescrizioneNaturaFiscale(string natura)
        {
            // il PuntoCassa non gestisce le naturalizzazioni,
            // se la P.I. o la stampante fiscale specifica una venduta dei tipo N2.2 o N2.5 
            // converte la natura in N2
            if (!string.IsNullOrEmpty(natura))
            {
                if (natura.StartsWith("N2") && !string.Equals(natura, "N2"))
                {
                    natura = "N2";
                }

                if (natura.StartsWith("N3") && !string.Equals(natura, "N3"))
                {
                    natura = "N3";
                }

                if (natura.StartsWith("N6") && !string.Equals(natura, "N6"))
                {
                    natura = "N6";
                }
            }
            return natura;
        }

        /// <summary>
        /// Returns the printer's payment handling mode, falling back to MultiPayment if the printer
        /// cannot be created or read.
        /// </summary>
        public static EnumGestionePagamenti GestionePagamenti(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            EnumGestionePagamenti gestionePagamenti = EnumGestionePagamenti.MultiPayment;
            try
            {
                gestionePagamenti = GetStampanteFiscale(impostazioni, pathInstallazione, lingua).GestionePagamenti;
            }
            catch
            {
            }
            return gestionePagamenti;
        }

        /// <summary>
        /// Validates the settings only by creating the printer; the instance is not used. Success
        /// returns true. On failure it returns false, or rethrows the original exception with its
        /// stack when lanciaEccezioneSeErrore is set.
        /// </summary>
        public static bool CheckXmlProtocollo(ImpostazioniStampante impostazioni, string pathInstallazione, bool lanciaEccezioneSeErrore, Lingua lingua)
        {
            bool ris = true;
            try
            {
                IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
            }
            catch (Exception)
            {
                ris = false;
                if (lanciaEccezioneSeErrore)
                {
                    throw;
                }

            }
            return ris;
        }

        /// <summary>
        /// Wraps the type, XML configuration and printer name in ImpostazioniStampante and
        /// delegates to the overload below.
        /// </summary>
        public static bool IsStampeNonFiscaliAbilitate(ImpostazioniStampante.TipoStampanteFiscale tipo, string xml, string pathInstallazione, Lingua lingua, string nomeStampante)
        {
            return IsStampeNonFiscaliAbilitate(new ImpostazioniStampante(nomeStampante, tipo, xml), pathInstallazione, lingua);
        }

        /// <summary>
        /// Returns the printer's non-fiscal printing flag. A null printer or any exception gives
        /// false.
        /// </summary>
        public static bool IsStampeNonFiscaliAbilitate(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            bool ris = true;
            try
            {
                IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                if (stampante != null)
                {
                    ris = stampante.IsStampeNonFiscaliAbilitate;
                }
                else
                {
                    ris = false;
                }
            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        /// <summary>
        /// Reads whether zero-value sale lines are supported. For the two Axon types the value is
        /// read inside an open communication session, which FineComunicazione closes even on error.
        /// Other types read the property directly. Null settings, a null printer or any exception
        /// give false.
        /// </summary>
        public static bool IsGestisceRigheVenditaZero(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            bool ris = true;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        // AXON STAMPA LO 0.00 DEI TOTALI SOLO SE E' ATTIVATA QUESTA ISTRUZIONE 020235
                        if (impostazioni.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                            impostazioni.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                        {
                            // FineComunicazione runs in finally, so an exception from it replaces
                            // any earlier one and is then turned into false by the outer catch.
                            try
                            {
                                stampante.InizioComunicazione();
                                ris = stampante.IsGestisceRigheVenditaZero;
                            }
                            finally
                            {
                                stampante.FineComunicazione();
                            }
                        }
                        else
                        {
                            ris = stampante.IsGestisceRigheVenditaZero;
                        }
                    }
                    else
                    {
                        ris = false;
                    }
                }
                else
                {
                    ris = false;
                }

            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        /// <summary>
        /// Same flow as IsGestisceRigheVenditaZero, reading whether returns can be recorded per
        /// department; the Axon types again need an open communication session.
        /// </summary>
        public static bool IsGestisceStorniPerReparto(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            bool ris = true;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        // AXON RESO PRODOTTI MULTIREPARTO IST. 020237
                        if (impostazioni.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                            impostazioni.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                        {
                            try
                            {
                                stampante.InizioComunicazione();
                                ris = stampante.IsGestisceStorniPerReparto;
                            }
                            finally
                            {
                                stampante.FineComunicazione();
                            }
                        }
                        else
                        {
                            ris = stampante.IsGestisceStorniPerReparto;
                        }
                    }
                    else
                    {
                        ris = false;
                    }
                }
                else
                {
                    ris = false;
                }

            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        /// <summary>
        /// Builds the settings from type, XML and printer name, then reports whether the printer
        /// supports sending pending closures as XML. A null printer or any exception gives false.
        /// </summary>
        public static bool IsGestisceInvioChiusurePendenti(ImpostazioniStampante.TipoStampanteFiscale tipo, string xml, string pathInstallazione, Lingua lingua, string nomeStampante)
        {
            ImpostazioniStampante impostazioni = new ImpostazioniStampante(nomeStampante, tipo, xml);
            bool ris = true;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        ris = stampante.IsGestisceComandoInvioXmlChiusure;
                    }
                    else
                    {
                        ris = false;
                    }
                }
                else
                {
                    ris = false;
                }

            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        /// <summary>
        /// Wraps the type, XML configuration and printer name in ImpostazioniStampante and
        /// delegates to the overload below.
        /// </summary>
        public static bool IsGestisceFattureSuFiscale(ImpostazioniStampante.TipoStampanteFiscale tipo, string xml, string pathInstallazione, Lingua lingua, string nomeStampante)
        {
            return IsGestisceFattureSuFiscale(new ImpostazioniStampante(nomeStampante, tipo, xml), pathInstallazione, lingua);
        }

        /// <summary>
        /// Reports whether invoices can be printed on the fiscal printer. Null settings, a null
        /// printer or any exception give false.
        /// </summary>
        public static bool IsGestisceFattureSuFiscale(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            bool ris = true;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        ris = stampante.IsGestisceFattureSuFiscale;
                    }
                    else
                    {
                        ris = false;
                    }
                }
                else
                {
                    ris = false;
                }

            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        // 140219 Stabilisce se è abilitata l'impostazione generica - stampe in MODALITA PROGRAMMAZIONE
        #region GET COMANDI ESTENDIBILI
        public static bool IsGestisceProgrammazione(ImpostazioniStampante.TipoStampanteFiscale tipo, string xml, string pathInstallazione, Lingua lingua)
        {
            // The settings are built with an empty printer name, unlike the overloads that take
            // nomeStampante.
            return IsGestisceProgrammazione(new ImpostazioniStampante(string.Empty, tipo, xml), pathInstallazione, lingua);
        }

        /// <summary>
        /// Reports whether the printer supports programming mode. Null settings, a null printer or
        /// any exception give false.
        /// </summary>
        public static bool IsGestisceProgrammazione(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            bool ris = true;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        ris = stampante.IsGestisceProgrammazione;
                    }
                    else
                    {
                        ris = false;
                    }
                }
                else
                {
                    ris = false;
                }

            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        // 140219 || Stabilisce se è abilitata l'impostazione generica - stampe in MODALITA RT
        public static bool IsGestisceModalitaRT(ImpostazioniStampante.TipoStampanteFiscale tipo, string xml, string pathInstallazione, Lingua lingua)
        {
            // The settings are built with an empty printer name before delegating.
            return IsGestisceModalitaRT(new ImpostazioniStampante(string.Empty, tipo, xml), pathInstallazione, lingua);
        }

        /// <summary>
        /// Reports whether the printer supports RT mode. Null settings, a null printer or any
        /// exception give false.
        /// </summary>
        public static bool IsGestisceModalitaRT(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            bool ris = true;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        ris = stampante.IsGestisceModalitaRT;
                    }
                    else
                    {
                        ris = false;
                    }
                }
                else
                {
                    ris = false;
                }

            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        // 140219 || Stabilisce se è abilitata per la stampante la gestione automatica di errori utilizzando eccezioni
        public static bool IsGestioneAutomaticaErrori(ImpostazioniStampante.TipoStampanteFiscale tipo, string xml, string pathInstallazione, Lingua lingua)
        {
            // The settings are built with an empty printer name before delegating.
            return IsGestioneAutomaticaErrori(new ImpostazioniStampante(string.Empty, tipo, xml), pathInstallazione, lingua);
        }

        /// <summary>
        /// Automatic error handling is taken to be on exactly when the printer reports two-way
        /// communication. The default stays false for null settings, a null printer or any
        /// exception.
        /// </summary>
        public static bool IsGestioneAutomaticaErrori(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            bool ris = false;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        ris = stampante.IsComunicazioneBidirezionale();
                    }
                }
            }
            catch
            {
                ris = false;
            }
            return ris;
        }

        #endregion

        // 20200228 DUPLICE COPIA - NORMATIVA PER FILIERA FARMACI - AUTOMATICO PER STAMPANTI BIDIREZIONALI
        public static bool IsDupliceCopiaFatturaAutomatica(ImpostazioniStampante.TipoStampanteFiscale tipo, string xml, string pathInstallazione, Lingua lingua, string nomeStampante)
        {
            // Wraps the type, XML configuration and printer name in ImpostazioniStampante and
            // delegates to the overload below.
            return IsDupliceCopiaFatturaAutomatica(new ImpostazioniStampante(nomeStampante, tipo, xml), pathInstallazione, lingua);
        }

        // 20200228 DUPLICE COPIA - NORMATIVA PER FILIERA FARMACI - AUTOMATICO PER STAMPANTI BIDIREZIONALI
        public static bool IsDupliceCopiaFatturaAutomatica(ImpostazioniStampante impostazioni, string pathInstallazione, Lingua lingua)
        {
            // Reads whether the printer prints a second invoice copy automatically. False unless a
            // printer is created and reports true; exceptions give false.
            bool ris = false;
            try
            {
                if (impostazioni != null)
                {
                    IStampanteFiscale stampante = GetStampanteFiscale(impostazioni, pathInstallazione, lingua);
                    if (stampante != null)
                    {
                        ris = stampante.IsDupliceCopiaFatturaAutomatica;
                    }
                }
            }
            catch
            {
                ris = false;
            }
            return ris;
        }

    }
}
