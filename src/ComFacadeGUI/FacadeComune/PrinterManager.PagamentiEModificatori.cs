/*
 * Prints the payment section and the subtotal modifiers of a fiscal receipt through an
 * IStampanteFiscale. StampaInternaPagamentiScontrino picks one of four paths. The first uses a
 * category-to-printer-code mapping read from the "PagamentiFiscale" application option. The second
 * applies per-payment ImpostazionePagamento settings to the rows of tfPagamenti. The last two
 * print the passed per-kind totals, either plainly or in detail. Every path keeps a running
 * totale, passes it to each StampaPagamento call as the amount still due and lowers it by what was
 * just printed. StampaInternaModificatoriScontrino folds the rounding gap between the receipt
 * total and the document total into the discount or surcharge lines it prints.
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
    /// <summary>
    /// classe helper centralizzata per la stampa di contenuti di scontrino e copie di conto, utilizzata da parte dei programmi frfacdoc e frfacade
    /// </summary>
    public partial class PrinterManager
    {
        #region Scontrino

        #region metodi interni di supporto

        /// <summary>
        /// Paths are tried in order: a non-empty "PagamentiFiscale" option wins; otherwise
        /// configured ImpostazionePagamenti plus at least one payment row; otherwise
        /// isStampaDettaglioPagamenti chooses between the plain aggregate path and the detailed
        /// one. Wherever abbuoni or sospeso are non-zero they are printed as Omaggio lines before
        /// any other payment line, so later lines see a reduced totale. ricevuto is read only by
        /// the two aggregate paths.
        /// </summary>
        private void StampaInternaPagamentiScontrino(frwStampe.IStampanteFiscale stampante, ImpostazioniStampante impostazioniStampante,
            TableFacade tfPagamenti, bool isStampaDettaglioPagamenti, decimal totale, decimal ricevuto,
            decimal totBuoniPasto, decimal totContanti, decimal totCartaCredito, decimal totAssegni, decimal totBancomat,
            decimal totSospesoNoBuoniPasto, decimal totAbbuoni, Lingua lingua)
        {
            #region pagamenti multipli

            //Ticket #612207									
            string opzApplPagamenti = null;
            // Any exception while looking up or casting the option is swallowed and leaves
            // opzApplPagamenti null, so the method falls through to the other paths.
            try
            {
                if (ImpostazioniApplicazione.OpzioniApplicazione.Contains("PagamentiFiscale"))
                {
                    opzApplPagamenti = (string)ImpostazioniApplicazione.OpzioniApplicazione["PagamentiFiscale"];
                }
            }
            catch
            {
            }
            // The option is a list of "Categoria=tipo[,indice]" entries separated by ';'. For
            // example, "Contanti=1,1;Bancomat=5" maps Contanti to type 1 index 1 and Bancomat to
            // type 5 with the default index.
            if (!String.IsNullOrEmpty(opzApplPagamenti))
            {
                // Keys are compared case-sensitively with the TipoPagamento.Categoria column of
                // each row, since the dictionary uses the default string comparer.
                Dictionary<string, string> mappingTipiPagamentoCat = new Dictionary<string, string>(); // la key è la categoria del pagamento, il value sono i valori da passare alla stampante, separati dal carattere ,
                // Empty segments, such as the one after a trailing ';', are dropped by
                // RemoveEmptyEntries.
                foreach (string mappingPagamenti in opzApplPagamenti.Split(new String[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] coppia = mappingPagamenti.Split(new String[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    // An entry without '=' leaves coppia with one element, so indexing coppia[1]
                    // throws. A category listed twice makes Add throw because keys must be unique.
                    // With more than one '=', only the text between the first and second is kept.
                    mappingTipiPagamentoCat.Add(coppia[0], coppia[1]);
                }
                #region special
                // Abbuoni go out as an Omaggio line with the localized "ABBUONI" label and reduce
                // the amount still due. For example, with totale 20 and abbuoni 2 the line is
                // printed against 20 and the rows then start from 18.
                if (totAbbuoni > 0)
                {
                    stampante.StampaPagamento(totAbbuoni, Enumerazioni.TipoPagamento.Omaggio, MultilinguaAsm.GetRisorsa("ABBUONI", lingua), totale);
                    totale -= totAbbuoni;
                }
                // Sospeso not covered by meal vouchers is printed as an unlabelled Omaggio line
                // and likewise taken off totale.
                if (totSospesoNoBuoniPasto > 0)
                {
                    stampante.StampaPagamento(totSospesoNoBuoniPasto, Enumerazioni.TipoPagamento.Omaggio, String.Empty, totale);
                    totale -= totSospesoNoBuoniPasto;
                }
                #endregion

                // If the specials already cover the total, no row is printed at all. Inside this
                // block every row is printed even after totale reaches zero, and the Resto column
                // is never read on this path.
                if (totale > 0)
                {
                    // Printer codes come from the mapping when the row's category is listed there,
                    // else from the built-in switch. A printer outside the two supported families
                    // makes the first printed row throw "Dettaglio pagamenti non supportato"; an
                    // empty table prints nothing and throws nothing.
                    foreach (DataRow r in tfPagamenti.Tabella.Rows)
                    {
                        // The casts require Importo to be a decimal and both TipoPagamento columns
                        // to hold strings; a DBNull value makes the cast throw
                        // InvalidCastException.
                        decimal importo = (decimal)r["Importo"];
                        string categoriaPag = (string)r["TipoPagamento.Categoria"];
                        string nomePag = (string)r["TipoPagamento.Nome"];
                        #region default values
                        // default valori porte PVAssi presumendo di avere la scancassetto standard
                        int tipoPagamentoAssi = 1; //  1= contanti
                        int indicePagamentoAssi = 1;  // 1 = chiave scancassetto
                        // A mapped category bypasses the switch completely. The first value is the
                        // payment type and the optional second is the index, both parsed with
                        // Convert.ToInt32, so non-numeric text throws FormatException.
                        if (mappingTipiPagamentoCat.ContainsKey(categoriaPag))
                        {
                            string[] valori = mappingTipiPagamentoCat[categoriaPag].Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            tipoPagamentoAssi = Convert.ToInt32(valori[0]);
                            // With a single value the index keeps its default of 1; for example
                            // "BuonoPasto=3" gives type 3 index 1.
                            if (valori.Length > 1)
                            {
                                indicePagamentoAssi = Convert.ToInt32(valori[1]);
                            }
                                   
                        }
                        else
                        {
                            // default valori supportati
                            switch (categoriaPag)
                            {
                                // Each case sets codes either for the first printer family (four
                                // TipoFiscale values) or for the second (one TipoFiscale value).
                                // The first family's print call takes no index, so for it only
                                // tipoPagamentoAssi matters, and cases that leave the index unset
                                // rely on that. Categories missing from this switch keep the 1/1
                                // defaults.
                                case "Contanti":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1 = contanti e indice scancassetto
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice casso 
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                // Cheques use type 4 on the first family and type 1 index 1 on the
                                // second.
                                case "Assegno":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        //4 = Assegni e indice non definito
                                        tipoPagamentoAssi = 4;
                                        //default indice pagamento è "1"
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 1 = Assegni e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    break;

                                // The three credit-card categories share the same codes: type 5 on
                                // the first family, and electronic type 2 index 1 on the second.
                                case "CartaCredito1":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        //5 = Altri pagamenti- Più "- Valori: CartaCredito1" e indice non definito (1 di default)
                                        tipoPagamentoAssi = 5;
                                        //default indice pagamento è "1"
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 2 = Pagamenti elettronici e indice 1
                                        tipoPagamentoAssi = 2;
                                        indicePagamentoAssi = 1;
                                    }
                                    break;
                                case "CartaCredito2":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        //5 = Altri pagamenti- Più "- Valori: CartaCredito2" e indice non definito (1 di default)
                                        tipoPagamentoAssi = 5;
                                        //default indice pagamento è "1"
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 2 = Pagamenti elettronici e indice 1
                                        tipoPagamentoAssi = 2;
                                        indicePagamentoAssi = 1;
                                    }
                                    break;
                                case "CartaCredito3":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        //5 = Altri pagamenti- Più "- Valori: CartaCredito3" e indice non definito (1 di default)
                                        tipoPagamentoAssi = 5;
                                        //default indice pagamento è "1"
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 2 = Pagamenti elettronici e indice 1
                                        tipoPagamentoAssi = 2;
                                        indicePagamentoAssi = 1;
                                    }
                                    break;                            
                                // On the second family a Bancomat row is sent as type 0 with index
                                // 1, unlike plain cash, which uses index 0.
                                case "Bancomat":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        //5 = Altri pagamenti- Più "- Bancomat(non previsto da specifica)" e indice non definito (1 di default)
                                        tipoPagamentoAssi = 5;

                                        //default indice pagamento è "1"
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = Contanti e indice 1
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 1;
                                    }
                                    break;
                                // Meal vouchers use type 3 on both families; the second family
                                // gets index 1 set explicitly.
                                case "BuonoPasto":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 3 = buono pasto
                                        tipoPagamentoAssi = 3;
                                        // default indice pagamento è 1 per cui non ho necessità di impostarlo
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 3 = buono pasto e indice 1
                                        tipoPagamentoAssi = 3;
                                        indicePagamentoAssi = 1; //non indicato dalla specifica API di Epson ma da me reso obbligatorio nel caso non venga indicato
                                    }
                                    break;
                                // From here to the end of the switch every category is treated as
                                // cash: type 1 index 1 on the first family, type 0 index 0 on the
                                // second.
                                case "RimessaDiretta":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "AddebitoHotel":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "Varie1":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "Varie2":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "Varie3":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "ValutaEstera":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "SospesoMexal":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "IncassoMexal":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "BuonoSconto":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice 1
                                        tipoPagamentoAssi = 1;
                                        indicePagamentoAssi = 1;
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                                case "TreDSecure":
                                    if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                                        impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                                    {
                                        // 1= contanti e indice non definito (1 di default)
                                        tipoPagamentoAssi = 1;
                                        //default indice pagamento è "1"
                                    }
                                    else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                                    {
                                        // 0 = Contanti e indice 0
                                        tipoPagamentoAssi = 0;
                                        indicePagamentoAssi = 0;
                                    }
                                    break;
                            }
                        }
                        #endregion
                        // aggiungo il pagamento
                        if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon ||
                            impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxon57mm ||
                            impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleAxonSF20 ||
                            impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.AxonEdoplus)
                        {
                            ((frwStampe.StampanteAxon)stampante).StampaPagamento(importo, tipoPagamentoAssi, nomePag, totale);
                        }
                        else if (impostazioniStampante.TipoFiscale == ImpostazioniStampante.TipoStampanteFiscale.FiscaleEpsonFP90)
                        {
                            ((frwStampe.StampanteEpson)stampante).StampaPagamento(importo, tipoPagamentoAssi, indicePagamentoAssi, nomePag, totale);
                        }
                        else
                        {
                            //ognuna di queste stampanti imposta lo stesso totale per cui devo bypassarle tutte, la stampante Axon raggruppa il totale e impostandolo una sol volta non possiamo bypassarla anche la fiscale AXON
                            throw new Exception("Dettaglio pagamenti non supportato per questa stampante");
                        }
                        // Each row lowers the amount due by its own Importo, so the next call sees
                        // what is left. For example, totale 18 with rows 10 and 8 prints 10
                        // against 18, then 8 against 8. The dispatch above casts stampante to the
                        // concrete printer class of its family, so the object must match the
                        // configured TipoFiscale.
                        totale -= importo;
                    }
                }
                
            }
            #endregion
            #region pagamenti canonici
            else if (impostazioniStampante.ImpostazionePagamenti != null && impostazioniStampante.ImpostazionePagamenti.Count > 0 && tfPagamenti.Tabella.Rows.Count > 0)
            {
                // Keeps the amount due from before the specials, so an empty receipt can still be
                // told apart from one fully covered by abbuoni or sospeso.
                decimal totaleLordo = totale;
                #region special
                // Same special handling as the mapping path: abbuoni first, then sospeso, each as
                // an Omaggio line and each lowering totale.
                if (totAbbuoni > 0)
                    {
                        stampante.StampaPagamento(totAbbuoni, Enumerazioni.TipoPagamento.Omaggio, MultilinguaAsm.GetRisorsa("ABBUONI", lingua), totale);
                        totale -= totAbbuoni;
                    }
                    if (totSospesoNoBuoniPasto > 0)
                    {
                        stampante.StampaPagamento(totSospesoNoBuoniPasto, Enumerazioni.TipoPagamento.Omaggio, String.Empty, totale);
                        totale -= totSospesoNoBuoniPasto;
                    }
                    #endregion

                // When the specials leave nothing due on a receipt that was not empty, no row is
                // printed.
                if (totale > 0)
                {
                    // cumulo tutti i resti e devo riuscire a rigirarlo correttamente per compensarlo al fine di un totale stampato esatto
                    decimal sommaTotaleSenzaResto = tfPagamenti.Tabella.AsEnumerable().Sum(x => (decimal)x["Importo"]+(decimal)x["Resto"]);
                    // A positive gap means the rows fall short of the amount due, and it is added
                    // once to the first row printed. For example, totale 10.00 with rows 6.00 and
                    // 3.98 and no Resto gives a gap of 0.02. The 6.00 row then prints 6.02 and the
                    // 3.98 row closes the total exactly. A gap of zero or below changes nothing.
                    decimal quotaMancante = totale - sommaTotaleSenzaResto; //la posso recuperare dividendo la quota mancante o implicita nellarrotondamento come arrotondamento o come sconto/sovraprezzo
                    // Rows are taken largest Importo first, so the gap lands on the biggest
                    // payment. Ties keep table order because OrderByDescending is stable.
                    foreach (DataRow r in tfPagamenti.Tabella.AsEnumerable().OrderByDescending(x => x["Importo"]))
                    {
                        // Once earlier rows have brought totale to zero or below, the remaining
                        // rows are skipped without printing.
                        if (totale > 0)
                        {
                            decimal importo = (decimal)r["Importo"];
                            decimal resto = (decimal)r["Resto"];
                            string categoriaPag = (string)r["TipoPagamento.Categoria"];
                            string nomePag = (string)r["TipoPagamento.Nome"];
                            // The row's payment OID is the key used to find its printer setting in
                            // ImpostazionePagamenti.
                            int idPagamento = (int)r["TipoPagamento.OID"];

                            // -1 means no number/index pair applies; that sentinel selects the
                            // enum-based StampaPagamento overload below.
                            int numeroPagamento = -1;
                            int indicePagamento = -1;

                            // Contanti is also what a category missing from the switch below
                            // prints as.
                            Enumerazioni.TipoPagamento enumPag = Enumerazioni.TipoPagamento.Contanti;

                            // With no matching setting imp stays null, and the row is printed with
                            // the category-derived enum only.
                            ImpostazionePagamento imp = impostazioniStampante.ImpostazionePagamenti.FirstOrDefault(x => x.IdPagamento == idPagamento);
                            // default pagamenti supportati
                            switch (categoriaPag)
                            {
                                case "Contanti":
                                    enumPag = TipoPagamento.Contanti;
                                    break;
                                case "Assegno":
                                    enumPag = TipoPagamento.Assegni;
                                    break;
                                case "CartaCredito1":
                                case "CartaCredito2":
                                case "CartaCredito3":
                                case "TreDSecure":
                                    enumPag = TipoPagamento.CartaCredito;
                                    break;
                                case "Bancomat":
                                    enumPag = TipoPagamento.Bancomat;
                                    break;
                                case "BuonoPasto":
                                    enumPag = TipoPagamento.BuoniPasto;
                                    break;
                                case "RimessaDiretta":
                                case "AddebitoHotel":
                                case "Varie1":
                                case "Varie2":
                                case "Varie3":
                                case "ValutaEstera":
                                case "SospesoMexal":
                                case "IncassoMexal":
                                case "BuonoSconto":
                                    enumPag = TipoPagamento.Contanti;
                                    break;
                            }

                            // The printer's GestionePagamenti decides how much of the setting is
                            // used; for any other mode the category enum stands as it is.
                            switch (stampante.GestionePagamenti)
                            {
                                // In this mode only a configured TipoPagamento is honoured; number
                                // and index are ignored.
                                case EnumGestionePagamenti.TipoPagamento:
                                    if (imp != null && imp.TipoPagamento.HasValue)
                                    {
                                        enumPag = imp.TipoPagamento.Value;
                                    }
                                    break;
                                // Both number-and-index modes prefer a configured TipoPagamento.
                                // Only without one are NumeroPagamento and IndicePagamento taken,
                                // and a negative NumeroPagamento still falls back to the enum
                                // call.
                                case EnumGestionePagamenti.NumeroEIndice:
                                case EnumGestionePagamenti.NumeroEIndiceSepCategoria:
                                    if (imp != null)
                                    {
                                        if (imp.TipoPagamento.HasValue)
                                        {
                                            enumPag = imp.TipoPagamento.Value;
                                        }
                                        else
                                        {
                                            numeroPagamento = imp.NumeroPagamento;
                                            indicePagamento = imp.IndicePagamento;
                                        }
                                    }
                                    break;
                            }
                            //Ticket #612207
                            if (quotaMancante > 0)
                            {
                                // The gap is consumed by the first row only; clearing it keeps
                                // later rows at their own amounts.
                                importo += quotaMancante;
                                quotaMancante = 0;
                            }
                            // aggiungo il pagamento
                            if (numeroPagamento < 0)
                            {
                                // The printed amount includes the row's Resto. For example,
                                // Importo 20 with Resto 5 prints 25, while totale drops only by 20
                                // below.
                                stampante.StampaPagamento(importo + resto, enumPag, nomePag, totale);
                            }
                            else
                            {
                                // Overload for printers addressed by payment number and index
                                // instead of the enum.
                                stampante.StampaPagamento(importo + resto, numeroPagamento, indicePagamento, nomePag, totale);
                            }

                            // Only Importo, including any gap added above, is subtracted, so Resto
                            // never reduces the amount due.
                            totale -= importo;
                        }
                    }
                }
                else if (totaleLordo == 0) // scontrino vuoto
                {
                    // tutti i pagamenti li devo ignorare
                    stampante.StampaPagamento(0, Enumerazioni.TipoPagamento.Contanti, String.Empty, 0);  
                    // A receipt whose totaleLordo is zero therefore gets exactly one payment line,
                    // a zero cash entry against zero.
                    return;
                }
            }
            #endregion
            else if (!isStampaDettaglioPagamenti)
            {
                // Aggregate path without detail. If there are no meal vouchers, sospeso or
                // abbuoni, the whole ricevuto is printed as one cash line; card, cheque and
                // Bancomat totals are not looked at on this path.
                if (totBuoniPasto.Equals(0) && totSospesoNoBuoniPasto.Equals(0) && totAbbuoni.Equals(0))
                {
                    // contanti
                    stampante.StampaPagamento(ricevuto, Enumerazioni.TipoPagamento.Contanti, String.Empty, totale);
                }
                else
                {
                    // Otherwise the specials come first in a fixed order (abbuoni, sospeso, meal
                    // vouchers), each lowering totale.
                    if (totAbbuoni > 0)
                    {
                        stampante.StampaPagamento(totAbbuoni, Enumerazioni.TipoPagamento.Omaggio, MultilinguaAsm.GetRisorsa("ABBUONI", lingua), totale);
                        totale -= totAbbuoni;
                    }
                    if (totSospesoNoBuoniPasto > 0)
                    {
                        stampante.StampaPagamento(totSospesoNoBuoniPasto, Enumerazioni.TipoPagamento.Omaggio, String.Empty, totale);
                        totale -= totSospesoNoBuoniPasto;
                    }
                    if (totBuoniPasto > 0)
                    {
                        // buoni pasto
                        stampante.StampaPagamento(totBuoniPasto, Enumerazioni.TipoPagamento.BuoniPasto, String.Empty, totale);
                        totale -= totBuoniPasto;
                    }
                    // The cash line is added only if something is still due and cash was received,
                    // and it carries the whole ricevuto, not the remainder. For example, totale
                    // 30, vouchers 10 and ricevuto 25 print the vouchers against 30, then 25 cash
                    // against 20.
                    if (totale > 0 && !ricevuto.Equals(0))
                    {
                        stampante.StampaPagamento(ricevuto, Enumerazioni.TipoPagamento.Contanti, String.Empty, totale);
                    }
                }
            }
            else
            {
                // Detailed path: when every per-kind total other than cash is zero, ricevuto is
                // printed as a single cash line.
                if (totBuoniPasto.Equals(0) && totCartaCredito.Equals(0) && totAssegni.Equals(0) && totBancomat.Equals(0) && totSospesoNoBuoniPasto.Equals(0) && totAbbuoni.Equals(0))
                {
                    // contanti
                    stampante.StampaPagamento(ricevuto, Enumerazioni.TipoPagamento.Contanti, String.Empty, totale);
                }
                else
                {
                    // Sum of everything declared as received, abbuoni and sospeso included, used
                    // to detect a shortfall against totale.
                    decimal ricevutoTmp = totAbbuoni + totSospesoNoBuoniPasto + totBuoniPasto + totCartaCredito + totAssegni + totBancomat + totContanti;
                    // A shortfall is added to one kind so the printed lines reach the total:
                    // sospeso first, then credit card, cheques, Bancomat, and cash if none of
                    // those is used. Meal vouchers and abbuoni never receive it, and an excess is
                    // left untouched. For example, totale 50 with card 30 and cash 15 gives a
                    // shortfall of 5, so the card prints as 35.
                    if (ricevutoTmp < totale)
                    {
                        decimal totConAccodatoRicevutoMinoreDovuto = totale - ricevutoTmp;
                        if (totSospesoNoBuoniPasto > 0)
                        {
                            totSospesoNoBuoniPasto += totConAccodatoRicevutoMinoreDovuto;
                        }
                        else if (totCartaCredito > 0)
                        {
                            totCartaCredito += totConAccodatoRicevutoMinoreDovuto;
                        }
                        else if (totAssegni > 0)
                        {
                            totAssegni += totConAccodatoRicevutoMinoreDovuto;
                        }
                        else if (totBancomat > 0)
                        {
                            totBancomat += totConAccodatoRicevutoMinoreDovuto;
                        }
                        else
                        {
                            totContanti += totConAccodatoRicevutoMinoreDovuto;
                        }
                    }
                    // Print order is fixed (abbuoni, sospeso, meal vouchers, card, cheques,
                    // Bancomat, cash), and each line is printed against the amount still due
                    // before it.
                    if (totAbbuoni > 0)
                    {
                        stampante.StampaPagamento(totAbbuoni, Enumerazioni.TipoPagamento.Omaggio, MultilinguaAsm.GetRisorsa("ABBUONI", lingua), totale);
                        totale -= totAbbuoni;
                    }
                    if (totSospesoNoBuoniPasto > 0)
                    {
                        stampante.StampaPagamento(totSospesoNoBuoniPasto, Enumerazioni.TipoPagamento.Omaggio, String.Empty, totale);
                        totale -= totSospesoNoBuoniPasto;
                    }
                    if (totBuoniPasto > 0)
                    {
                        // buoni pasto
                        stampante.StampaPagamento(totBuoniPasto, Enumerazioni.TipoPagamento.BuoniPasto, String.Empty, totale);
                        totale -= totBuoniPasto;
                    }
                    if (totCartaCredito > 0)
                    {
                        // carta di credito
                        stampante.StampaPagamento(totCartaCredito, Enumerazioni.TipoPagamento.CartaCredito, String.Empty, totale);
                        totale -= totCartaCredito;
                    }
                    if (totAssegni > 0)
                    {
                        // assegni
                        stampante.StampaPagamento(totAssegni, Enumerazioni.TipoPagamento.Assegni, String.Empty, totale);
                        totale -= totAssegni;
                    }
                    if (totBancomat > 0)
                    {
                        // bancomat
                        stampante.StampaPagamento(totBancomat, Enumerazioni.TipoPagamento.Bancomat, String.Empty, totale);
                        totale -= totBancomat;
                    }
                    // Cash is the last line, so totale is not lowered after it.
                    if (totContanti > 0)
                    {
                        // contanti
                        stampante.StampaPagamento(totContanti, Enumerazioni.TipoPagamento.Contanti, String.Empty, totale);
                    }
                }
            }
        }

        /// la presenza di sconti, servizi o arrotondamenti viene stampata come modificatore sul totale dello scontrino
        private void StampaInternaModificatoriScontrino(frwStampe.IStampanteFiscale stampante, decimal sconto, decimal servizio, decimal totaleScontrinoTmp, decimal totDocumento, frwsys.Lingua lingua, Dictionary<CampoDescrizioneCustomStampa, string> dizDescrizioni)
        {	
		    // cumulo gli arrotondamenti alla parcella di sconto o sovrapprezzo
            decimal arrotondamento = 0;
            // Prints at most two modifier lines on the receipt subtotal, combining sconto,
            // servizio and the rounding difference; nothing is printed when all three are zero.
            // The rounding is the receipt total minus the document total, rounded to two decimals.
            // For example, 10.03 against 10.00 gives 0.03, which must come off the receipt, so a
            // positive value acts as a discount.
            if (totDocumento != totaleScontrinoTmp) {
                arrotondamento = frwsys.Arrotondamenti.ArrotondamentoMatematico(totaleScontrinoTmp - totDocumento,2);
            }

		    if(sconto != 0 || servizio != 0 || arrotondamento != 0)
		    {
			    // modificatore
			    string descr;
			    // se ci sono solo arrotondamenti
			    if (sconto == 0 && servizio == 0)
			    {
				    // Rounding only: a positive difference is printed as a discount and a negative
				    // one as a surcharge, both with the absolute value. For example, -0.02 prints
				    // a 0.02 surcharge.
				    if (arrotondamento > 0)
				    {
					    descr = MultilinguaAsm.GetRisorsa("ARROTONDAMENTO",lingua);
					    stampante.StampaModificatore(Modificatori.Sconto, Math.Abs(arrotondamento), descr, String.Empty);
				    }
				    else
				    {
					    descr = MultilinguaAsm.GetRisorsa("ARROTONDAMENTO",lingua);
					    stampante.StampaModificatore(Modificatori.Maggiorazione, Math.Abs(arrotondamento), descr, String.Empty);
				    }
			    }
			    else
			    {
				    // Discount only: the discount is taken as positive whatever its sign, and the
				    // rounding is added. For example, sconto -2.00 with rounding 0.03 prints a
				    // 2.03 discount.
				    if (sconto != 0 && servizio == 0)
				    {
					    // sconto
					    descr = MultilinguaAsm.GetRisorsa("SCONTO",lingua);
					    sconto = Math.Abs(sconto) + arrotondamento; // se lo sconto è negativo ++ quindi aggiungo per sottrarre
					    // If the rounding outweighs the discount the result turns negative and is
					    // printed as a surcharge. For example, sconto 1.00 with rounding -1.50
					    // gives a 0.50 surcharge; an exact zero prints nothing.
					    if (sconto > 0)
					    {
						    stampante.StampaModificatore(Modificatori.Sconto, sconto, descr, String.Empty);
					    }
					    else if (sconto < 0)
					    {
						    stampante.StampaModificatore(Modificatori.Maggiorazione, Math.Abs(sconto), descr, String.Empty);
					    }
				    }
				    else if(sconto == 0 && servizio != 0)
				    {
					    // servizio
					    descr = MultilinguaAsm.GetRisorsa("MAGGIORAZIONE",lingua);
					    // A custom label for MaggiorazioneSubtotale replaces the localized one;
					    // dizDescrizioni may be null, in which case the localized label stays.
					    if (dizDescrizioni != null && dizDescrizioni.ContainsKey(CampoDescrizioneCustomStampa.MaggiorazioneSubtotale))
					    {
					        descr = dizDescrizioni[CampoDescrizioneCustomStampa.MaggiorazioneSubtotale];
					    }
					    // Rounding is subtracted here because a surcharge works in the opposite
					    // direction. For example, servizio 5.00 with rounding 0.03 prints 4.97,
					    // and with rounding -0.02 it prints 5.02.
					    servizio = Math.Abs(servizio) - arrotondamento;
					    if (servizio > 0)
					    {
						    stampante.StampaModificatore(Modificatori.Maggiorazione, servizio, descr, String.Empty);
					    }
					    else if (servizio < 0)
					    {
						    // A rounding larger than the service charge turns it into a discount
						    // of the absolute amount; a result of exactly zero prints nothing.
						    stampante.StampaModificatore(Modificatori.Sconto, Math.Abs(servizio), descr, String.Empty);
					    }
				    }else if (sconto != 0 && servizio != 0)
				    {
					    // sconto
					    sconto = Math.Abs(sconto)  + arrotondamento; // se lo sconto è negativo ++ quindi aggiungo per sottrarre
					    // Both present: the rounding is folded into the discount only. While that
					    // stays zero or positive, servizio is printed with its sign as passed,
					    // labelled "SERVIZIO", followed by the discount if non-zero.
					    if(sconto >= 0)
					    {
						    stampante.StampaModificatore(Modificatori.Maggiorazione, servizio, MultilinguaAsm.GetRisorsa("SERVIZIO",lingua), String.Empty);
						    if(sconto != 0){
							    stampante.StampaModificatore(Modificatori.Sconto, sconto, MultilinguaAsm.GetRisorsa("SCONTO", lingua), String.Empty);
						    }
					    }
					    else if(sconto < 0)
					    {							
						    // A negative folded discount is merged into the service charge,
						    // leaving a single surcharge line. For example, servizio 3.00, sconto
						    // 1.00 and rounding -1.50 give sconto -0.50 and a 3.50 surcharge.
						    servizio -= sconto;
						    stampante.StampaModificatore(Modificatori.Maggiorazione, servizio, MultilinguaAsm.GetRisorsa("SERVIZIO", lingua), String.Empty);
					    }
				    }
			    }
		    }
	    }

        #endregion

        #endregion

    }
}
