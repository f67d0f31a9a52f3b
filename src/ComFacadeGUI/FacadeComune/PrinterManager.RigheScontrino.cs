/*
 * Sends the item lines of a receipt to an IStampanteFiscale and returns the running total of the
 * amounts sent. The one method walks the item table in one of three modes. The first sorts by a
 * configured column and applies full per-row handling. The second keeps table order and applies
 * fewer features. The third, used when a document template and reparti are both active, prints one
 * line per reparto from the tfScorporo table. In the two item-by-item modes, rows with negative
 * quantity and, on some settings, reso rows are not printed but copied into output tables for the
 * caller. Printer-specific commands are chosen by testing the concrete printer type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Linq.Expressions;
using frwStampe;

namespace ComFacadeGUI.FacadeComune {
    public partial class PrinterManager
    {
        /// <summary>
        /// Result: for each printed sale row, prezzo times quantity, minus scontoRiga (a negative
        /// scontoRiga adds), except where scontoRiga is handed to a StampanteDaisy. Reso rows
        /// subtract their amount net of scontoRiga, and each negative-quantity row adds its
        /// TotaleDiRiga. In the reparto mode the result is instead the sum of the rounded taxed
        /// amounts of tfScorporo. Both out tables are null when tfElementi is null. Otherwise they
        /// are row-less copies of the item table's schema, filled with the rows set aside. With a
        /// StampanteDaisy, tfStorni is emptied as a side effect.
        /// </summary>
        private decimal StampaInternaRigheScontrino(IStampanteFiscale stampante, bool usaModelloDocumento, bool isAttivaGestioneReparti, DataRow rigaTestata, TableFacade tfElementi, TableFacade tfScorporo, TableFacade tfStorni, ImpostazioniStampante impostazioniStampante, string stringaValuta, out DataTable dtRigheDaStornare, out DataTable dtRigheReso)
        {
            decimal totale = 0M;
            // -1 means no sale row has been printed yet. The first sale row's reparto and VAT rate
            // are stored here and reused for the MessaggioComodato lines at the end.
            int repartoPrimaRiga = -1;
            decimal aliquotaPrimaRiga = 0M;
            // Turns true after the first printed sale or reso row. Until then, nota texts are
            // buffered instead of printed, and they are sent right after that first row.
            bool isRigaVenditaStampata = false;
            // The settings are read once into locals. Later steps use only these copies, except
            // for the few settings still read straight from impostazioniStampante inside the
            // loops.
            TipoOrdinamentoRigheConto ordinamentoRigheConto = impostazioniStampante.OrdinamentoRigheConto;
            bool isOrdinamentoDiscendente = impostazioniStampante.IsOrdinamentoDiscendente;
            // This is a local copy, so the assignment made for abbuono rows further down changes
            // only this call.
            bool isStampaRigaAggiuntivaScontrino = impostazioniStampante.IsStampaRigaAggiuntivaScontrino;
            FormatoDescrizioneRigaScontrino formatoRigaScontrino = impostazioniStampante.FormatoRigaScontrino;
            FormatoDescrizioneRigaScontrino formatoRigaAggiuntiva = impostazioniStampante.FormatoRigaAggiuntivaScontrino;
            bool isStampaComponenti = impostazioniStampante.IsStampaComponenti;
            bool isStampaDettaglioRiepilogativa = impostazioniStampante.IsStampaDettaglioRiepilogativa;
            // True only when storni are not printed as sconti, StorniPerRiga is on, and tfStorni
            // has at least one row. A null tfStorni gives false. When true, every unit of a sale
            // row is sent as its own line of quantity 1.
            bool isStorniPerRiga = !impostazioniStampante.IsStampaStorniComeSconti && impostazioniStampante.StorniPerRiga && (tfStorni != null && tfStorni.Tabella.Rows.Count > 0);
            // Used only for StampanteDaisy. It maps each reparto to the summed storno amount still
            // to be absorbed into the scontoRiga of sale rows of that reparto.
            Dictionary<int, decimal> storniPerReparto = new Dictionary<int, decimal>();
            // For StampanteDaisy the two settings are ignored: per-line storni are on whenever
            // tfStorni has any row.
            if (stampante is StampanteDaisy)
            {
                isStorniPerRiga = tfStorni != null && tfStorni.Tabella.Rows.Count > 0;
                if (isStorniPerRiga)
                {
                    // Sums Importo by RepartoFiscale. For example, rows (2, 1.50) and (2, 0.50)
                    // give storniPerReparto[2] = 2.00. Both casts throw on a DBNull value.
                    foreach (DataRow row in tfStorni.Tabella.Rows)
                    {
                        int repartoFiscale = (int)row["RepartoFiscale"];
                        if (!storniPerReparto.ContainsKey(repartoFiscale))
                            storniPerReparto.Add(repartoFiscale, Decimal.Zero);
                        storniPerReparto[repartoFiscale] += (decimal)row["Importo"];
                    }
                    // Removes every row of the caller's storni table once the amounts are in the
                    // dictionary. Any later reader of tfStorni then finds it empty.
                    tfStorni.Tabella.Clear();
                }
            }
            // Out parameters must be assigned on every path. With no item table they stay null,
            // and the final storno sum is skipped.
            dtRigheDaStornare = null;
            dtRigheReso = null;
            if (tfElementi != null)
            {
                // SpalmaResoComeSconto runs before the cloning and before any row is read. With
                // this setting on, reso rows are later dropped by the reso checks in both
                // item-by-item loops.
                if (impostazioniStampante.ResoArticoloComeSconto)
                    SpalmaResoComeSconto(rigaTestata, tfElementi);
                // DataTable.Clone copies the columns and constraints but no rows. Both out tables
                // start empty and accept ItemArray copies of item rows.
                dtRigheDaStornare = tfElementi.Tabella.Clone();
                dtRigheReso = tfElementi.Tabella.Clone();
                // The three modes: without a document template, sorted with full handling; with a
                // template and reparti off, table order; with a template and reparti on, one line
                // per reparto from tfScorporo. If reparti are on and tfScorporo is null, no item
                // line is printed and the result is 0.
                if (!usaModelloDocumento)
                {
                    // The view orders the rows for reading only; the row order of
                    // tfElementi.Tabella is not changed.
                    DataView dataView = new DataView(tfElementi.Tabella);
                    string colonnaOrdinamento = string.Empty;
                    // Maps the ordering setting to a column name of the item table. Any value
                    // without a case leaves the name empty, so the view keeps the table's order.
                    // Dotted names are plain column names, the same ones the row reads below use.
                    switch (ordinamentoRigheConto)
                    {
                        case TipoOrdinamentoRigheConto.Codice:
                            colonnaOrdinamento = "Nome";
                            break;
                        case TipoOrdinamentoRigheConto.Descrizione:
                            colonnaOrdinamento = "Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaArticoloNome:
                            colonnaOrdinamento = "CategoriaArticolo.Nome";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaArticoloDescrizione:
                            colonnaOrdinamento = "CategoriaArticolo.Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaArticoloOrdine:
                            colonnaOrdinamento = "CategoriaArticolo.Ordine";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaRadiceNome:
                            colonnaOrdinamento = "CategoriaArticoloRadice.Nome";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaRadiceDescrizione:
                            colonnaOrdinamento = "CategoriaArticoloRadice.Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaRadiceOrdine:
                            colonnaOrdinamento = "CategoriaArticoloRadice.Ordine";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaStatisticaCodice:
                            colonnaOrdinamento = "CategoriaStatisticaArticolo.Codice";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaStatisticaDescrizione:
                            colonnaOrdinamento = "CategoriaStatisticaArticolo.Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.AliquotaIvaCodice:
                            colonnaOrdinamento = "AliquotaIva.Nome";
                            break;
                        case TipoOrdinamentoRigheConto.AliquotaIvaPercentuale:
                            colonnaOrdinamento = "AliquotaIva.Percentuale";
                            break;
                        case TipoOrdinamentoRigheConto.PrezzoTotale:
                            colonnaOrdinamento = "TotaleDiRiga";
                            break;
                        case TipoOrdinamentoRigheConto.NumeroPezzi:
                            colonnaOrdinamento = "Quantita";
                            break;
                    }
                    if (!string.IsNullOrEmpty(colonnaOrdinamento))
                    {
                        dataView.Sort = colonnaOrdinamento;
                        // Appends the descending marker, so for example "Descrizione" becomes
                        // "Descrizione DESC".
                        if (!string.IsNullOrEmpty(colonnaOrdinamento) & isOrdinamentoDiscendente)
                            dataView.Sort += " DESC";
                    }
                    // Collects nota texts met before any sale or reso row is printed. They are
                    // sent after the first printed row and the list is cleared, so from then on
                    // notes go out immediately.
                    List<string> noteDaStampare = new List<string>();
                    foreach (DataRowView rowView in dataView)
                    {
                        DataRow row = rowView.Row;
                        // A missing Quantita counts as 1 in this mode.
                        int quantita = 1;
                        if (row["Quantita"] != null && row["Quantita"] != DBNull.Value)
                            quantita = (int)row["Quantita"];
                        bool isReso = false;
                        if (row["IsReso"] != null && row["IsReso"] != DBNull.Value)
                            isReso = (bool)row["IsReso"];
                        // A negative quantity row is copied unprinted into dtRigheDaStornare for
                        // the caller. Its TotaleDiRiga is added to the total only after every row
                        // is processed.
                        if (quantita < 0)
                        {
                            DataRow rigaDaStornare = dtRigheDaStornare.NewRow();
                            rigaDaStornare.ItemArray = row.ItemArray;
                            dtRigheDaStornare.Rows.Add(rigaDaStornare);
                        }
                        else
                        {
                            // Reso rows are diverted only on a telematic register or with
                            // ResoArticoloComeSconto. Otherwise they continue and are printed
                            // through the reso commands below.
                            if (isReso && (impostazioniStampante.IsRegistratoreTelematico || impostazioniStampante.ResoArticoloComeSconto))
                            {
                                // With ResoArticoloComeSconto the row is dropped here. Otherwise
                                // it is copied into dtRigheReso, is not printed, and does not
                                // enter the returned total.
                                if (impostazioniStampante.ResoArticoloComeSconto)
                                    continue;
                                DataRow rigaReso = dtRigheReso.NewRow();
                                rigaReso.ItemArray = row.ItemArray;
                                dtRigheReso.Rows.Add(rigaReso);
                                continue;
                            }
                            string rigaAggiuntivaVendita = null;
                            // Builds the main description in formatoRigaScontrino within the
                            // printer's description width. The out text is kept in
                            // rigaAggiuntivaVendita and later printed as additional lines, split
                            // at CRLF.
                            string descrizioneVendita = GetDescrizioneVendita(row, formatoRigaScontrino, true, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneVendita, out rigaAggiuntivaVendita);
                            decimal prezzoUnitario = 0M;
                            if (row["PrezzoUnitario"] != DBNull.Value)
                                prezzoUnitario = (decimal)row["PrezzoUnitario"];
                            // Reparto 1 is used when the row has no RepartoStampaFiscale.
                            int reparto = 1;
                            if (row["RepartoStampaFiscale"] != null && row["RepartoStampaFiscale"] != DBNull.Value)
                                reparto = (int)row["RepartoStampaFiscale"];
                            decimal totaleRiga = 0M;
                            if (row["TotaleDiRiga"] != DBNull.Value)
                                totaleRiga = (decimal)row["TotaleDiRiga"];
                            decimal aliquotaIva = 0M;
                            if (row["AliquotaIva.Percentuale"] != null && row["AliquotaIva.Percentuale"] != DBNull.Value)
                                aliquotaIva = (decimal)row["AliquotaIva.Percentuale"];
                            string natura = string.Empty;
                            if (row["AliquotaIva.Natura"] != null && row["AliquotaIva.Natura"] != DBNull.Value)
                                natura = GetDescrizioneNaturaFiscale((string)row["AliquotaIva.Natura"]);
                            string causaleSconto = string.Empty;
                            if (row["CausaleSconto"] != null && row["CausaleSconto"] != DBNull.Value)
                                causaleSconto = (string)row["CausaleSconto"];
                            string nomePromozione = string.Empty;
                            if (row.Table.Columns.Contains("Promozione.Nome") && row["Promozione.Nome"] != null && row["Promozione.Nome"] != DBNull.Value)
                                nomePromozione = (string)row["Promozione.Nome"];
                            // The unit price is rounded to two digits before use. The sale loop
                            // then adds it once per unit, so importoRiga equals the rounded price
                            // times quantita.
                            decimal prezzo = frwsys.Arrotondamenti.ArrotondamentoMatematico(prezzoUnitario, 2);
                            decimal importoRiga = 0M;
                            object scontoObj = row["Sconto"];
                            decimal scontoRiga = 0M;
                            bool isNota = false;
                            // A row counts as a nota only when its TipoVoce text is exactly
                            // "Nota". Tables without that column have no nota rows.
                            if (row.Table.Columns.Contains("TipoVoce") && row["TipoVoce"] != null && row["TipoVoce"] != DBNull.Value)
                                isNota = row["TipoVoce"].ToString().Equals("Nota");
                            string testoNota = (string)row["Descrizione"];
                            // When a printer cannot take zero-priced sale lines, a zero total
                            // turns the row into a nota with the amount right-aligned. For
                            // example, with 32 columns, "ACQUA" and "0.00" padded to "  0.00" get
                            // 32 - 5 - 6 = 21 spaces between them. The "N" format follows the
                            // current culture.
                            if (totaleRiga == Decimal.Zero && !stampante.IsGestisceRigheVenditaZero)
                            {
                                isNota = true;
                                string importoFormattato = totaleRiga.ToString("N").PadLeft(6);
                                // When the description alone fills the width, numeroSpazi is zero
                                // or negative. No spaces are added, and the text can exceed
                                // NumeroColonne.
                                int numeroSpazi = stampante.NumeroColonne - descrizioneVendita.Length - importoFormattato.Length;
                                testoNota = descrizioneVendita + (numeroSpazi > 0 ? new string(' ', numeroSpazi) : string.Empty) + importoFormattato;
                            }
                            // StampaDescrizioneAggiuntiva takes true as its last argument for nota
                            // texts and false for the additional lines printed below.
                            if (isNota)
                            {
                                if (!isRigaVenditaStampata)
                                    noteDaStampare.Add(testoNota);
                                else
                                {
                                    // The printer's IsLanciaEccezioneInErrore is saved, set to
                                    // false for the descriptive call, then put back. Item commands
                                    // that follow keep the caller's setting. Every descriptive
                                    // print in this method is wrapped the same way.
                                    bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                    stampante.IsLanciaEccezioneInErrore = false;
                                    this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, testoNota, true);
                                    stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                }
                            }
                            else
                            {
                                // A null, DBNull or zero Sconto leaves scontoRiga at 0. Other
                                // values are rounded to two digits, and a negative value is
                                // printed as a maggiorazione.
                                if (scontoObj != null && scontoObj != DBNull.Value && (decimal)scontoObj != Decimal.Zero)
                                    scontoRiga = frwsys.Arrotondamenti.ArrotondamentoMatematico((decimal)scontoObj, 2);
                                // Only the first sale row sets these two values. Later rows leave
                                // them unchanged.
                                if (repartoPrimaRiga == -1)
                                {
                                    repartoPrimaRiga = reparto;
                                    aliquotaPrimaRiga = aliquotaIva;
                                }
                                // Feeds the unit test below. The comparison with "pz" ignores
                                // case.
                                string unitaMisura = row["UDMPrimaria.Nome"] != DBNull.Value ? (string)row["UDMPrimaria.Nome"] : string.Empty;
                                // The part of the total below one cent. For example, 12.345 gives
                                // 1234.5 - 1234 = 0.5, while 12.34 gives 0.
                                decimal frazioneCentesimi = totaleRiga * 100M - Math.Truncate(totaleRiga * 100M);
                                // For a single unit not in "pz" whose total has whole cents, the
                                // price becomes totaleRiga + scontoRiga. For example, unit "kg",
                                // price 10.00, total 4.50 and sconto 0 give a price of 4.50, so
                                // after scontoRiga is subtracted the row adds exactly totaleRiga.
                                if (quantita == 1 && string.Compare(unitaMisura, "pz", true) != 0 && (frazioneCentesimi == Decimal.Zero && !Decimal.Equals(prezzo, totaleRiga + scontoRiga)))
                                    prezzo = totaleRiga + scontoRiga;
                                else if (string.Compare(unitaMisura, "pz", true) == 0 && !Decimal.Equals(prezzo * quantita, totaleRiga + scontoRiga))
                                {
                                    // For "pz" rows whose price times quantity differs from total
                                    // plus sconto, the row is folded into one unit. For example, 3
                                    // at 1.00 with total 2.70 and no sconto is sent as "3 X
                                    // description" at 2.70 with quantity 1. Units other than "pz"
                                    // never reach this case.
                                    prezzo = totaleRiga + scontoRiga;
                                    descrizioneVendita = quantita.ToString("#0") + " X " + descrizioneVendita;
                                    quantita = 1;
                                }
                                // With the setting on, a CRLF is added only if text is already
                                // present. Then the description in the additional format is
                                // appended, followed by its own out text after another CRLF. With
                                // the setting off, the text is cleared, discarding what the main
                                // description returned.
                                if (isStampaRigaAggiuntivaScontrino)
                                {
                                    if (!string.IsNullOrEmpty(rigaAggiuntivaVendita))
                                        rigaAggiuntivaVendita += "\r\n";
                                    string descrizioneLungaAggiuntiva;
                                    rigaAggiuntivaVendita += GetDescrizioneVendita(row, formatoRigaAggiuntiva, false, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneAggiuntiva, out descrizioneLungaAggiuntiva);
                                    if (!string.IsNullOrEmpty(descrizioneLungaAggiuntiva))
                                        rigaAggiuntivaVendita = rigaAggiuntivaVendita + "\r\n" + descrizioneLungaAggiuntiva;
                                }
                                else
                                    rigaAggiuntivaVendita = string.Empty;
                                // Rows flagged IsAbbuonoTotale or IsAbbuonoNettoIVA get the
                                // localized DescrizioneArticoloAbbuono text as one more additional
                                // line.
                                bool isAbbuonoTotale = false;
                                bool isAbbuonoNettoIva = false;
                                if (row["IsAbbuonoTotale"] != null && row["IsAbbuonoTotale"] != DBNull.Value)
                                    isAbbuonoTotale = (bool)row["IsAbbuonoTotale"];
                                if (row["IsAbbuonoNettoIVA"] != null && row["IsAbbuonoNettoIVA"] != DBNull.Value)
                                    isAbbuonoNettoIva = (bool)row["IsAbbuonoNettoIVA"];
                                if (isAbbuonoTotale | isAbbuonoNettoIva)
                                {
                                    if (!string.IsNullOrEmpty(rigaAggiuntivaVendita))
                                        rigaAggiuntivaVendita += "\r\n";
                                    // The local flag is not reset afterwards. From here on, every
                                    // later row of this loop also gets the additional-format
                                    // description.
                                    isStampaRigaAggiuntivaScontrino = true;
                                    rigaAggiuntivaVendita += MultilinguaAsm.GetRisorsa("DescrizioneArticoloAbbuono", this.mLingua);
                                }
                                // For a sale, totale and importoRiga each grow by prezzo once per
                                // unit. For example, 3 units at 1.20 give 3.60, and a quantity of
                                // 0 adds nothing.
                                if (!isReso)
                                {
                                    for (int index = 0; index < quantita; ++index)
                                    {
                                        totale += prezzo;
                                        importoRiga += prezzo;
                                    }
                                    // For StampanteAxon the additional text is not passed to the
                                    // item command. It stays set and is printed afterwards as
                                    // additional lines. Because this type is tested first, it
                                    // never reaches the RegCassaMicrelec branch below.
                                    if (stampante is StampanteAxon)
                                    {
                                        // With per-line storni each unit is a separate quantity-1
                                        // line at the unit price, so 3 × 1.20 sends three lines of
                                        // 1.20. Otherwise one line carries quantity 3 and amount
                                        // 3.60.
                                        if (isStorniPerRiga)
                                        {
                                            for (int index = 0; index < quantita; ++index)
                                                (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, 1, prezzo, string.Empty, aliquotaIva, natura);
                                        }
                                        else
                                            (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, string.Empty, aliquotaIva, natura);
                                    }
                                    else if (stampante is RegCassaMicrelec)
                                    {
                                        // RegCassaMicrelec receives the additional text inside the
                                        // item command. Clearing it afterwards keeps it from being
                                        // printed a second time as additional lines.
                                        if (isStorniPerRiga)
                                        {
                                            for (int index = 0; index < quantita; ++index)
                                                (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, 1, prezzo, rigaAggiuntivaVendita, aliquotaIva, natura);
                                        }
                                        else
                                            (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, rigaAggiuntivaVendita, aliquotaIva, natura);
                                        rigaAggiuntivaVendita = string.Empty;
                                    }
                                    else if (stampante is StampanteFiscaleGenerica)
                                    {
                                        // StampanteFiscaleGenerica also receives the net of the
                                        // row after scontoRiga, for example 3.60 - 0.60 = 3.00. In
                                        // per-unit mode, every unit line carries the net of the
                                        // whole row.
                                        decimal totaleNetto = importoRiga - scontoRiga;
                                        if (isStorniPerRiga)
                                        {
                                            for (int index = 0; index < quantita; ++index)
                                                ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, 1, prezzo, aliquotaIva, natura, totaleNetto);
                                        }
                                        else
                                            ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, aliquotaIva, natura, totaleNetto);
                                    }
                                    else if (stampante is StampanteDaisy)
                                    {
                                        // Pending storni of the row's reparto are absorbed into
                                        // scontoRiga. With 2.00 pending, a row of 5.00 with 0.50
                                        // sconto nets 4.50 > 2.00, so scontoRiga becomes 2.50 and
                                        // nothing stays pending. A row of 1.00 with no sconto is
                                        // fully discounted to 1.00, and 1.00 stays pending for
                                        // later rows of that reparto.
                                        if (isStorniPerRiga && storniPerReparto.ContainsKey(reparto))
                                        {
                                            decimal importoStorniReparto = storniPerReparto[reparto];
                                            if (importoRiga - scontoRiga > importoStorniReparto)
                                            {
                                                scontoRiga += importoStorniReparto;
                                                storniPerReparto[reparto] = Decimal.Zero;
                                            }
                                            else
                                            {
                                                scontoRiga = importoRiga;
                                                storniPerReparto[reparto] = storniPerReparto[reparto] - importoRiga;
                                            }
                                        }
                                        (stampante as StampanteDaisy).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, aliquotaIva, natura, rigaAggiuntivaVendita, scontoRiga);
                                        // scontoRiga was handed to the StampanteDaisy command, so
                                        // it is zeroed here. No separate modifier is printed, and
                                        // totale is reduced neither by it nor by absorbed storni.
                                        // The additional text was passed too, so it is cleared.
                                        scontoRiga = 0M;
                                        rigaAggiuntivaVendita = string.Empty;
                                    }
                                    else
                                    {
                                        // For StampanteCustom, StampaQuantitaVendita is off for
                                        // the two QtaXPrezzoUnitario formats and on for every
                                        // other format. The property stays set on the printer
                                        // object for later commands.
                                        if (stampante is StampanteCustom)
                                        {
                                            if (formatoRigaScontrino == FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitario || formatoRigaScontrino == FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitarioUDM)
                                                (stampante as StampanteCustom).StampaQuantitaVendita = false;
                                            else
                                                (stampante as StampanteCustom).StampaQuantitaVendita = true;
                                        }
                                        if (isStorniPerRiga)
                                        {
                                            for (int index = 0; index < quantita; ++index)
                                                stampante.StampaRigaArticolo(descrizioneVendita, reparto, prezzo, 1, prezzo, aliquotaIva, natura);
                                        }
                                        else
                                            stampante.StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, aliquotaIva, natura);
                                    }
                                    // This instance flag is set after each sale, reso and reparto
                                    // line sent by this method.
                                    this.isPrimoComandoInviato = true;
                                    // The additional text is split at CRLF, empty pieces are
                                    // dropped, and each piece is printed through
                                    // StampaDescrizioneAggiuntiva.
                                    if (!string.IsNullOrEmpty(rigaAggiuntivaVendita))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string rigaAggiuntiva in rigaAggiuntivaVendita.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, rigaAggiuntiva, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    // A positive scontoRiga prints a ScontoImporto modifier in the
                                    // row's reparto and lowers totale. For example, 0.50 on a 3.60
                                    // row leaves 3.10 added.
                                    if (scontoRiga > Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("SCONTO", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.ScontoImporto, reparto, scontoRiga, descrizioneSconto, aliquotaIva, natura, string.Empty);
                                        totale -= scontoRiga;
                                    }
                                    else if (scontoRiga < Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("MAGGIORAZIONE", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.MaggiorazioneImporto, reparto, scontoRiga, descrizioneSconto, aliquotaIva, natura, string.Empty);
                                        // The maggiorazione amount is sent with its negative sign,
                                        // and subtracting it raises totale. For example, -0.30
                                        // adds 0.30.
                                        totale -= scontoRiga;
                                    }
                                    // The causale prints only when scontoRiga is non-zero and the
                                    // setting is on. Each CRLF-separated piece is sent directly to
                                    // the printer.
                                    if (scontoRiga != Decimal.Zero && !string.IsNullOrEmpty(causaleSconto) && impostazioniStampante.IsStampaCausaleSconto)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string rigaCausaleSconto in causaleSconto.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            stampante.StampaDescrizioneAggiuntivaArticolo(rigaCausaleSconto);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    // Nomepromozione prints only when no scontoRiga is left at
                                    // this point. After a StampanteDaisy row scontoRiga is always
                                    // 0, so there the name prints whenever present.
                                    if (scontoRiga == Decimal.Zero && !string.IsNullOrEmpty(nomePromozione))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        stampante.StampaDescrizioneAggiuntivaArticolo(nomePromozione);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                else
                                {
                                    // For a reso, totale falls by prezzo once per unit while
                                    // importoRiga grows to prezzo times quantity.
                                    for (int index = 0; index < quantita; ++index)
                                    {
                                        totale -= prezzo;
                                        importoRiga += prezzo;
                                    }
                                    // A sconto or maggiorazione shrinks the reso amount by its
                                    // size and gives the same back to totale. For example, 2 ×
                                    // 5.00 with 1.00 or with -1.00 both give importoRiga 9.00 and
                                    // a net total change of -9.00.
                                    if (scontoRiga > Decimal.Zero)
                                    {
                                        importoRiga -= scontoRiga;
                                        totale += scontoRiga;
                                    }
                                    else if (scontoRiga < Decimal.Zero)
                                    {
                                        importoRiga += scontoRiga;
                                        totale -= scontoRiga;
                                    }
                                    // A reso row is sent as one unit carrying the whole net
                                    // amount. No separate modifier is printed for it.
                                    if (stampante is RegCassaMicrelec)
                                        (stampante as RegCassaMicrelec).ResoArticolo(descrizioneVendita, reparto, importoRiga, 1, importoRiga, string.Empty, aliquotaIva);
                                    else
                                    {
                                        // For RegElaOlivetti, the description is placed into the
                                        // localized "RESO" format string as argument 0.
                                        if (stampante is RegElaOlivetti)
                                            descrizioneVendita = string.Format(MultilinguaAsm.GetRisorsa("RESO", this.mLingua), descrizioneVendita);
                                        stampante.Reso(descrizioneVendita, reparto, importoRiga, 1, importoRiga, aliquotaIva, natura);
                                    }
                                    this.isPrimoComandoInviato = true;
                                    if (!string.IsNullOrEmpty(rigaAggiuntivaVendita))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string rigaAggiuntiva in rigaAggiuntivaVendita.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, rigaAggiuntiva, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                // Set after either a sale or a reso row. From the next row on,
                                // nota texts print immediately.
                                isRigaVenditaStampata = true;
                                // Componenti is a CRLF-separated text. Each piece is sent directly
                                // as an additional article description.
                                if (isStampaComponenti)
                                {
                                    string componenti = string.Empty;
                                    object componentiObj = row["Componenti"];
                                    if (componentiObj != DBNull.Value)
                                        componenti = (string)componentiObj;
                                    if (!string.IsNullOrEmpty(componenti))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string componente in componenti.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            stampante.StampaDescrizioneAggiuntivaArticolo(componente);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                // RiepilogoContoSospeso is also CRLF-separated, but its pieces go
                                // through StampaDescrizioneAggiuntiva.
                                if (isStampaDettaglioRiepilogativa)
                                {
                                    string riepilogoContoSospeso = string.Empty;
                                    object riepilogoObj = row["RiepilogoContoSospeso"];
                                    if (riepilogoObj != DBNull.Value)
                                        riepilogoContoSospeso = (string)riepilogoObj;
                                    if (!string.IsNullOrEmpty(riepilogoContoSospeso))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string rigaRiepilogo in riepilogoContoSospeso.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, rigaRiepilogo, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                // Buffered notes are sent after the first printed row and after
                                // its componenti and riepilogo. If no sale or reso row is ever
                                // printed, buffered notes are not printed by this method.
                                if (noteDaStampare.Count > 0)
                                {
                                    foreach (string nota in noteDaStampare)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, nota, true);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    noteDaStampare.Clear();
                                }
                            }
                        }
                    }
                }
                else if (!isAttivaGestioneReparti)
                {
                    // Table-order mode: no sort, no price change by unit of measure, and no
                    // abbuono, promotion, componenti or riepilogo text. There is also no
                    // StampanteAxon or StampanteCustom handling. Quantita, RepartoStampaFiscale
                    // and AliquotaIva.Percentuale are cast directly, with no default for missing
                    // values.
                    List<string> noteDaStampare = new List<string>();
                    foreach (DataRow row in tfElementi.Tabella.Rows)
                    {
                        int quantita = (int)row["Quantita"];
                        bool isReso = false;
                        if (row["IsReso"] != null && row["IsReso"] != DBNull.Value)
                            isReso = (bool)row["IsReso"];
                        if (quantita < 0)
                        {
                            DataRow rigaDaStornare = dtRigheDaStornare.NewRow();
                            rigaDaStornare.ItemArray = row.ItemArray;
                            dtRigheDaStornare.Rows.Add(rigaDaStornare);
                        }
                        else
                        {
                            if (isReso && (impostazioniStampante.IsRegistratoreTelematico || impostazioniStampante.ResoArticoloComeSconto))
                            {
                                if (impostazioniStampante.ResoArticoloComeSconto)
                                    continue;
                                DataRow rigaReso = dtRigheReso.NewRow();
                                rigaReso.ItemArray = row.ItemArray;
                                dtRigheReso.Rows.Add(rigaReso);
                                continue;
                            }
                            string rigaAggiuntivaVendita = null;
                            string descrizioneVendita = GetDescrizioneVendita(row, formatoRigaScontrino, true, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneVendita, out rigaAggiuntivaVendita);
                            decimal prezzoUnitario = 0M;
                            if (row["PrezzoUnitario"] != DBNull.Value)
                                prezzoUnitario = (decimal)row["PrezzoUnitario"];
                            int reparto = (int)row["RepartoStampaFiscale"];
                            decimal totaleRiga = 0M;
                            if (row["TotaleDiRiga"] != DBNull.Value)
                                totaleRiga = (decimal)row["TotaleDiRiga"];
                            decimal aliquotaIva = (decimal)row["AliquotaIva.Percentuale"];
                            string natura = string.Empty;
                            if (row["AliquotaIva.Natura"] != null && row["AliquotaIva.Natura"] != DBNull.Value)
                                natura = GetDescrizioneNaturaFiscale((string)row["AliquotaIva.Natura"]);
                            decimal prezzo = frwsys.Arrotondamenti.ArrotondamentoMatematico(prezzoUnitario, 2);
                            decimal importoRiga = 0M;
                            object scontoObj = row["Sconto"];
                            decimal scontoRiga = 0M;
                            bool isNota = false;
                            string causaleSconto = string.Empty;
                            if (row["CausaleSconto"] != null && row["CausaleSconto"] != DBNull.Value)
                                causaleSconto = (string)row["CausaleSconto"];
                            if (row.Table.Columns.Contains("TipoVoce") && row["TipoVoce"] != null && row["TipoVoce"] != DBNull.Value)
                                isNota = row["TipoVoce"].ToString().Equals("Nota");
                            string testoNota = (string)row["Descrizione"];
                            if (totaleRiga == Decimal.Zero && !stampante.IsGestisceRigheVenditaZero)
                            {
                                isNota = true;
                                string importoFormattato = totaleRiga.ToString("N").PadLeft(6);
                                int numeroSpazi = stampante.NumeroColonne - descrizioneVendita.Length - importoFormattato.Length;
                                testoNota = descrizioneVendita + (numeroSpazi > 0 ? new string(' ', numeroSpazi) : string.Empty) + importoFormattato;
                            }
                            if (isNota)
                            {
                                if (!isRigaVenditaStampata)
                                    noteDaStampare.Add(testoNota);
                                else
                                {
                                    bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                    stampante.IsLanciaEccezioneInErrore = false;
                                    // Notes after the first printed row are cut into rows of the
                                    // sale-description width and sent directly to the printer, not
                                    // through StampaDescrizioneAggiuntiva.
                                    foreach (string rigaNota in frwsys.Utility.SuddividiStringaInRighe(testoNota, stampante.NumeroColonneDescrizioneVendita))
                                        stampante.StampaDescrizioneAggiuntivaArticolo(rigaNota);
                                    stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                }
                            }
                            else
                            {
                                if (scontoObj != null && scontoObj != DBNull.Value && (decimal)scontoObj != Decimal.Zero)
                                    scontoRiga = frwsys.Arrotondamenti.ArrotondamentoMatematico((decimal)scontoObj, 2);
                                if (repartoPrimaRiga == -1)
                                {
                                    repartoPrimaRiga = reparto;
                                    aliquotaPrimaRiga = aliquotaIva;
                                }
                                // There is no else here. With the setting off, the out text
                                // returned with the main description is kept and printed as
                                // additional lines.
                                if (isStampaRigaAggiuntivaScontrino)
                                {
                                    if (!string.IsNullOrEmpty(rigaAggiuntivaVendita))
                                        rigaAggiuntivaVendita += "\r\n";
                                    string descrizioneLungaAggiuntiva;
                                    rigaAggiuntivaVendita += GetDescrizioneVendita(row, formatoRigaAggiuntiva, false, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneAggiuntiva, out descrizioneLungaAggiuntiva);
                                    if (!string.IsNullOrEmpty(descrizioneLungaAggiuntiva))
                                        rigaAggiuntivaVendita = rigaAggiuntivaVendita + "\r\n" + descrizioneLungaAggiuntiva;
                                }
                                if (!isReso)
                                {
                                    for (int index = 0; index < quantita; ++index)
                                    {
                                        totale += prezzo;
                                        importoRiga += prezzo;
                                    }
                                    // In this mode RegCassaMicrelec always gets empty additional
                                    // text. Any text is then printed separately after the
                                    // modifier.
                                    if (stampante is RegCassaMicrelec)
                                    {
                                        if (isStorniPerRiga)
                                        {
                                            for (int index = 0; index < quantita; ++index)
                                                (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, 1, prezzo, string.Empty, aliquotaIva, natura);
                                        }
                                        else
                                            (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, string.Empty, aliquotaIva, natura);
                                    }
                                    else if (stampante is StampanteFiscaleGenerica)
                                    {
                                        decimal totaleNetto = importoRiga - scontoRiga;
                                        if (isStorniPerRiga)
                                        {
                                            for (int index = 0; index < quantita; ++index)
                                                ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, 1, prezzo, aliquotaIva, natura, totaleNetto);
                                        }
                                        else
                                            ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, aliquotaIva, natura, totaleNetto);
                                    }
                                    else if (stampante is StampanteDaisy)
                                    {
                                        // Absorption works as in the sorted mode, except one case.
                                        // When the row net exceeds the pending storni, the
                                        // reparto's pending amount is left unchanged.
                                        if (isStorniPerRiga && storniPerReparto.ContainsKey(reparto))
                                        {
                                            decimal importoStorniReparto = storniPerReparto[reparto];
                                            if (importoRiga - scontoRiga > importoStorniReparto)
                                                scontoRiga += importoStorniReparto;
                                            else
                                            {
                                                scontoRiga = importoRiga;
                                                storniPerReparto[reparto] = storniPerReparto[reparto] - importoRiga;
                                            }
                                        }
                                        (stampante as StampanteDaisy).StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, aliquotaIva, natura, rigaAggiuntivaVendita, scontoRiga);
                                        scontoRiga = 0M;
                                        rigaAggiuntivaVendita = string.Empty;
                                    }
                                    else if (isStorniPerRiga)
                                    {
                                        for (int index = 0; index < quantita; ++index)
                                            stampante.StampaRigaArticolo(descrizioneVendita, reparto, prezzo, 1, prezzo, aliquotaIva, natura);
                                    }
                                    else
                                        stampante.StampaRigaArticolo(descrizioneVendita, reparto, prezzo, quantita, importoRiga, aliquotaIva, natura);
                                    this.isPrimoComandoInviato = true;
                                    // The order differs from the sorted mode: modifier first, then
                                    // causale, then additional lines. The causale pieces here go
                                    // through StampaDescrizioneAggiuntiva.
                                    if (scontoRiga > Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("SCONTO", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.ScontoImporto, reparto, scontoRiga, descrizioneSconto, aliquotaIva, natura, string.Empty);
                                        totale -= scontoRiga;
                                    }
                                    else if (scontoRiga < Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("MAGGIORAZIONE", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.MaggiorazioneImporto, reparto, scontoRiga, descrizioneSconto, aliquotaIva, natura, string.Empty);
                                        totale -= scontoRiga;
                                    }
                                    if (scontoRiga != Decimal.Zero && !string.IsNullOrEmpty(causaleSconto) && impostazioniStampante.IsStampaCausaleSconto)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string rigaCausaleSconto in causaleSconto.Split(new string[1]
                                        {
                    "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, rigaCausaleSconto, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    if (!string.IsNullOrEmpty(rigaAggiuntivaVendita))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string rigaAggiuntiva in rigaAggiuntivaVendita.Split(new string[1]
                                        {
                    "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, rigaAggiuntiva, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                else
                                {
                                    // The reso amounts are computed as in the sorted mode, so the
                                    // same example applies.
                                    for (int index = 0; index < quantita; ++index)
                                    {
                                        totale -= prezzo;
                                        importoRiga += prezzo;
                                    }
                                    if (scontoRiga > Decimal.Zero)
                                    {
                                        importoRiga -= scontoRiga;
                                        totale += scontoRiga;
                                    }
                                    else if (scontoRiga < Decimal.Zero)
                                    {
                                        importoRiga += scontoRiga;
                                        totale -= scontoRiga;
                                    }
                                    if (stampante is RegCassaMicrelec)
                                        (stampante as RegCassaMicrelec).ResoArticolo(descrizioneVendita, reparto, importoRiga, 1, importoRiga, string.Empty, aliquotaIva);
                                    else
                                    {
                                        if (stampante is RegElaOlivetti)
                                            descrizioneVendita = string.Format(MultilinguaAsm.GetRisorsa("RESO", this.mLingua), descrizioneVendita);
                                        stampante.Reso(descrizioneVendita, reparto, importoRiga, 1, importoRiga, aliquotaIva, natura);
                                    }
                                    this.isPrimoComandoInviato = true;
                                    if (!string.IsNullOrEmpty(rigaAggiuntivaVendita))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string rigaAggiuntiva in rigaAggiuntivaVendita.Split(new string[1]
                                        {
                    "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, rigaAggiuntiva, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                // Buffered notes are flushed before isRigaVenditaStampata is set,
                                // which still places them right after the first printed row.
                                if (noteDaStampare.Count > 0)
                                {
                                    foreach (string nota in noteDaStampare)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, nota, true);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    noteDaStampare.Clear();
                                }
                                isRigaVenditaStampata = true;
                            }
                        }
                    }
                }
                else if (tfScorporo != null)
                {
                    // Per reparto: the summed taxed amount, plus the VAT rate and Natura of its
                    // first tfScorporo row.
                    Dictionary<int, decimal> totalePerReparto = new Dictionary<int, decimal>();
                    Dictionary<int, decimal> aliquotaPerReparto = new Dictionary<int, decimal>();
                    Dictionary<int, string> naturaPerReparto = new Dictionary<int, string>();
                    bool isRepartoRipetuto = false;
                    foreach (DataRow row in tfScorporo.Tabella.Rows)
                    {
                        decimal aliquotaIva = (decimal)row["IvaPercentuale"];
                        decimal importoIva = (decimal)row["IvaEuro"];
                        decimal imponibile = (decimal)row["Imponibile"];
                        string natura = GetDescrizioneNaturaFiscale((string)row["Natura"]);
                        // The taxed amount is rounded to two digits, for example 10.004 + 2.2009 =
                        // 12.2049 → 12.20. totale sums these rounded amounts.
                        decimal totaleIvato = frwsys.Arrotondamenti.ArrotondamentoMatematico(imponibile + importoIva, 2);
                        totale += totaleIvato;
                        int reparto = (int)row["RepartoStampaFiscale"];
                        // A repeated reparto adds its amount and keeps its first row's rate and
                        // Natura. isRepartoRipetuto then switches the printing to the grouped
                        // form.
                        if (totalePerReparto.ContainsKey(reparto))
                        {
                            isRepartoRipetuto = true;
                            totalePerReparto[reparto] += totaleIvato;
                        }
                        else
                        {
                            totalePerReparto.Add(reparto, totaleIvato);
                            aliquotaPerReparto.Add(reparto, aliquotaIva);
                            naturaPerReparto.Add(reparto, natura);
                        }
                    }
                    // When every reparto is distinct, each tfScorporo row becomes one line. It is
                    // labelled with the localized "REPARTO" format and the reparto number.
                    if (!isRepartoRipetuto)
                    {
                        foreach (DataRow row in tfScorporo.Tabella.Rows)
                        {
                            decimal aliquotaIva = (decimal)row["IvaPercentuale"];
                            decimal importoIva = (decimal)row["IvaEuro"];
                            decimal imponibile = (decimal)row["Imponibile"];
                            int reparto = (int)row["RepartoStampaFiscale"];
                            string natura = GetDescrizioneNaturaFiscale((string)row["Natura"]);
                            string descrizioneReparto = string.Format(MultilinguaAsm.GetRisorsa("REPARTO", this.mLingua), reparto);
                            decimal totaleIvato = frwsys.Arrotondamenti.ArrotondamentoMatematico(imponibile + importoIva, 2);
                            if (stampante is RegCassaMicrelec)
                                (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneReparto, reparto, totaleIvato, 1, totaleIvato, string.Empty, aliquotaIva, natura);
                            else
                                stampante.StampaRigaArticolo(descrizioneReparto, reparto, totaleIvato, 1, totaleIvato, aliquotaIva, natura);
                            this.isPrimoComandoInviato = true;
                        }
                    }
                    else
                    {
                        // Otherwise one line per reparto carries the summed amount. For example,
                        // rows (1, 12.20) and (1, 5.50) give one line of 17.70 with the first
                        // row's rate and Natura.
                        foreach (KeyValuePair<int, decimal> keyValuePair in totalePerReparto)
                        {
                            string descrizioneReparto = string.Format(MultilinguaAsm.GetRisorsa("REPARTO", this.mLingua), keyValuePair.Key);
                            decimal aliquotaIva = aliquotaPerReparto[keyValuePair.Key];
                            string natura = naturaPerReparto[keyValuePair.Key];
                            if (stampante is RegCassaMicrelec)
                                (stampante as RegCassaMicrelec).StampaRigaArticolo(descrizioneReparto, keyValuePair.Key, keyValuePair.Value, 1, keyValuePair.Value, string.Empty, aliquotaIva, natura);
                            else
                                stampante.StampaRigaArticolo(descrizioneReparto, keyValuePair.Key, keyValuePair.Value, 1, keyValuePair.Value, aliquotaIva, natura);
                            this.isPrimoComandoInviato = true;
                        }
                    }
                }
            }
            // The localized MessaggioComodato text is cut into 18-character rows. Each row is sent
            // as a zero-price item line, so totale does not change.
            if (this.mStampaComodato)
            {
                // Any exception while sending these lines is caught and discarded, and the method
                // goes on to the storno sum.
                try
                {
                    foreach (string rigaComodato in frwsys.Utility.SuddividiStringaInRighe(MultilinguaAsm.GetRisorsa("MessaggioComodato", this.mLingua), 18))
                    {
                        // With no sale row printed, reparto 1 and rate 0 are used. Only the first
                        // iteration can change them.
                        if (repartoPrimaRiga == -1)
                        {
                            repartoPrimaRiga = 1;
                            aliquotaPrimaRiga = 0M;
                        }
                        if (stampante is RegCassaMicrelec)
                            (stampante as RegCassaMicrelec).StampaRigaArticolo(rigaComodato, repartoPrimaRiga, Decimal.Zero, 1, Decimal.Zero, string.Empty, aliquotaPrimaRiga, string.Empty);
                        else
                            stampante.StampaRigaArticolo(rigaComodato, repartoPrimaRiga, Decimal.Zero, 1, Decimal.Zero, aliquotaPrimaRiga, string.Empty);
                    }
                }
                catch
                {
                }
            }
            // Negative-quantity rows were never printed, but their TotaleDiRiga is added here. The
            // cast throws on DBNull. In the reparto mode this table has no rows.
            if (dtRigheDaStornare != null && dtRigheDaStornare.Rows.Count > 0)
            {
                foreach (DataRow row in dtRigheDaStornare.Rows)
                    totale += (decimal)row["TotaleDiRiga"];
            }
            // Rows collected in dtRigheReso are not part of this total.
            return totale;
        }
    }
}
