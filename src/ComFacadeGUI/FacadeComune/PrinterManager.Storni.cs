using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using frwsys;
using frwStampe;
using frwsys2;
using System.Data;

namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {
        #region handler per Spalma
        // Tra i reparti fiscali col prezzo più alto, individua quello con prezzo maggiore della somma degli sconti e 
        // spalma tra quelli utilizzando come pesi le varie percentuali per reparto
        static void SpalmaResoComeSconto(DataRow rigaTestata, TableFacade tfElementi)
        {
            // These totals cover all return rows and all normal-sale rows. They are used only by
            // the global distribution in the else branch.
            decimal totaleVenditeNormali = 0m;
            decimal totaleResi = 0m;

            // a sostanza calcoliamo due aggregazioni: sul reparto e percentuale dell'iva, una con :
            // - tutte le righe NON RESO 
            // - tutte le righe RESO; 
            // quindi identifichiamo una formula che preveda di distribuire il totale dei reso (come fosse sconto)
            // sui vari reparti utilizzando come pesi la stessa percentuale di distribuzione dei prodotti normali

            Dictionary<decimal, decimal> totaliVenditePerAliquota = new Dictionary<decimal, decimal>();
            Dictionary<decimal, decimal> totaliResiPerAliquota = new Dictionary<decimal, decimal>();

            // Calcolo le aggregazioni
            foreach (DataRow riga in tfElementi.Tabella.Rows)
            {
                // A missing IsReso counts as a sale, and a row with no rate is grouped under rate
                // 0.
                bool isReso = false;
                if (riga["IsReso"] != null && riga["IsReso"] != DBNull.Value)
                {
                    isReso = (bool)riga["IsReso"];
                }

                decimal totaleRiga = 0m;
                if (riga["TotaleDiRiga"] != DBNull.Value)
                {
                    totaleRiga = (decimal)riga["TotaleDiRiga"];
                }

                decimal percentualeAliquotaIva = 0m;
                if (riga["AliquotaIva.Percentuale"] != null && riga["AliquotaIva.Percentuale"] != DBNull.Value)
                {
                    percentualeAliquotaIva = (decimal)riga["AliquotaIva.Percentuale"];
                }

                if (isReso)
                {
                    if (!totaliResiPerAliquota.ContainsKey(percentualeAliquotaIva))
                    {
                        totaliResiPerAliquota.Add(percentualeAliquotaIva, 0.0m);
                    }
                    totaliResiPerAliquota[percentualeAliquotaIva] += totaleRiga;
                    totaleResi += totaleRiga;
                }
                else if (riga["TipoVoce"] != DBNull.Value && string.Equals((string)riga["TipoVoce"], "Normale")) // SOLO prodotti normali concorrono alla spalmatura... non gli sconti!
                {
                    if (!totaliVenditePerAliquota.ContainsKey(percentualeAliquotaIva))
                    {
                        totaliVenditePerAliquota.Add(percentualeAliquotaIva, 0.0m);
                    }
                    totaliVenditePerAliquota[percentualeAliquotaIva] += totaleRiga;
                    totaleVenditeNormali += totaleRiga;
                }
            }

            // identifico le aliquote per cui il Totale Reso è maggiore del totale della vendita per l'alìquota corrispondente
            bool procediCopertura = true;
            foreach (KeyValuePair<decimal, decimal> kp in totaliResiPerAliquota)
            {
                // Coverage by rate is attempted only when every rate with returns also has normal
                // sales strictly greater than those returns. If a single rate fails this,
                // including a rate with no normal sales at all, the code switches to the global
                // distribution below.
                if (tfElementi.Tabella.AsEnumerable().Where(x => x["TipoVoce"] != DBNull.Value && string.Equals((string)x["TipoVoce"], "Normale")
                                                               && x["TotaleDiRiga"] != DBNull.Value
                                                               && x["AliquotaIva.Percentuale"] != null && x["AliquotaIva.Percentuale"] != DBNull.Value
                                                               && (decimal)x["AliquotaIva.Percentuale"] == kp.Key).Sum(x => (decimal)x["TotaleDiRiga"]) <= kp.Value)
                {
                    procediCopertura = false;
                }
            }

            // Verifico la fattibilità di una trasposizione per REPARTO FISCALE, quindi per Aliquota Iva
            // del prezzo di una riga di reso SUPERIORE alla somma di sconti, se la trovo procedo in questo modo
            if (procediCopertura)
            {
                // Per rate, the amount actually moved onto rows after rounding. The second step
                // compares it with the returns of that rate.
                Dictionary<decimal, decimal> repartiExSconti = new Dictionary<decimal, decimal>();

                // primo step: distruibuisco il totale reso imputandolo sui prodotti singoli, trasponendoloorizzontalmente tra tutte le righe
                foreach (DataRow rr in tfElementi.Tabella.Rows)
                {
                    bool isReso = false;
                    if (rr["IsReso"] != null && rr["IsReso"] != DBNull.Value)
                    {
                        isReso = (bool)rr["IsReso"];
                    }
                    if (!isReso)
                    {
                        decimal percentuale = 0;
                        if (rr["AliquotaIva.Percentuale"] != null && rr["AliquotaIva.Percentuale"] != DBNull.Value)
                        {
                            percentuale = (decimal)rr["AliquotaIva.Percentuale"];
                        }
                        decimal totaleRiga = 0;
                        if (rr["TotaleDiRiga"] != DBNull.Value)
                        {
                            totaleRiga = (decimal)rr["TotaleDiRiga"];
                        }


                        if (totaliResiPerAliquota.ContainsKey(percentuale) && totaliVenditePerAliquota.ContainsKey(percentuale)
                            && rr["TipoVoce"] != DBNull.Value && string.Equals((string)rr["TipoVoce"], "Normale"))
                        {
                            // Share of this row within the normal sales of its own rate, in
                            // percent. The returns of that rate are then split by these weights.
                            // Example: rate 22 with normal rows 60 and 40 and returns 30 gives 60%
                            // and 18.00, then 40% and 12.00.
                            decimal percentualeRiga = totaleRiga * 100.0m / totaliVenditePerAliquota[percentuale];

                            // Rounding each share to two decimals can leave the applied total
                            // short of the returns. For example, returns 10 over three rows of 1
                            // each give 3.33 three times, which is 9.99. The 0.01 left over is
                            // handled in the second step.
                            decimal spalmaggioRiga = Arrotondamenti.ArrotondamentoMatematico(totaliResiPerAliquota[percentuale] * percentualeRiga / 100.0m, 2);

                            // Sconto must hold a decimal on every row that receives a share,
                            // because a DBNull value there throws InvalidCastException. The
                            // discount grows by exactly the amount the row total drops.
                            rr["Sconto"] = (decimal)rr["Sconto"] + spalmaggioRiga;
                            rr["TotaleDiRiga"] = (decimal)rr["TotaleDiRiga"] - spalmaggioRiga;

                            if (!repartiExSconti.ContainsKey(percentuale))
                            {
                                repartiExSconti.Add(percentuale, 0.0m);
                            }
                            repartiExSconti[percentuale] += spalmaggioRiga;
                        }
                    }
                }

                // secondo step: controllo per ogni reparto impattato dal calcolo precedente, se c'è ancora qualcosa
                // non ancora imputato sui prodotti singoli, ed in questo caso imputo il rimanente su UNA RIGA SINGOLA
                foreach (KeyValuePair<decimal, decimal> kp in totaliResiPerAliquota)
                {
                    if (repartiExSconti.ContainsKey(kp.Key))
                    {
                        // Only a positive residual is applied. If rounding up made the rows absorb
                        // more than the returns, the excess is left as it is.
                        decimal residuo = (kp.Value - repartiExSconti[kp.Key]);
                        if (residuo > 0)
                        {
                            // Row totals here are already reduced by the first step. The first
                            // Normale row of this rate that can still absorb the whole residual
                            // takes it. If no row can, the residual is not applied anywhere.
                            var riga = tfElementi.Tabella.AsEnumerable().Where(x => x["TipoVoce"] != DBNull.Value && string.Equals((string)x["TipoVoce"], "Normale")
                                                               && x["TotaleDiRiga"] != DBNull.Value && (decimal)x["TotaleDiRiga"] >= residuo
                                                               && x["AliquotaIva.Percentuale"] != null && x["AliquotaIva.Percentuale"] != DBNull.Value
                                                               && (decimal)x["AliquotaIva.Percentuale"] == kp.Key).FirstOrDefault();
                            if (riga != null)
                            {
                                riga["Sconto"] = (decimal)riga["Sconto"] + residuo;
                                riga["TotaleDiRiga"] = (decimal)riga["TotaleDiRiga"] - residuo;
                            }
                        }
                    }
                }
            }
            else
            {
                // In questo branch, non si è potuto imputare il totale all'Iva, quindi lo imputo sui prodotti
                // e l'eventuale residuo su un prodotto singolo qualunque (UNA SOLA RIGA!)
                decimal repartiExSconti = 0m;
                foreach (DataRow rr in tfElementi.Tabella.Rows)
                {
                    bool isReso = false;
                    if (rr["IsReso"] != null && rr["IsReso"] != DBNull.Value)
                    {
                        isReso = (bool)rr["IsReso"];
                    }
                    if (!isReso && rr["TipoVoce"] != DBNull.Value && string.Equals((string)rr["TipoVoce"], "Normale"))
                    {
                        decimal percentuale = 0;
                        if (rr["AliquotaIva.Percentuale"] != null && rr["AliquotaIva.Percentuale"] != DBNull.Value)
                        {
                            percentuale = (decimal)rr["AliquotaIva.Percentuale"];
                        }
                        decimal totaleRiga = 0;
                        if (rr["TotaleDiRiga"] != DBNull.Value)
                        {
                            totaleRiga = (decimal)rr["TotaleDiRiga"];
                        }

                        // The weights here are shares of all normal sales regardless of rate, so
                        // returns can move onto a different VAT rate. The zero check avoids a
                        // division by zero when there are no normal sales.
                        decimal percentualeRiga = totaleVenditeNormali != 0m ? totaleRiga * 100.0m / totaleVenditeNormali : 0m;

                        decimal spalmaggioRiga = Arrotondamenti.ArrotondamentoMatematico(totaleResi * percentualeRiga / 100.0m, 2);

                        rr["Sconto"] = (decimal)rr["Sconto"] + spalmaggioRiga;
                        rr["TotaleDiRiga"] = (decimal)rr["TotaleDiRiga"] - spalmaggioRiga;

                        repartiExSconti += spalmaggioRiga;
                    }
                }

                decimal residuo = (totaleResi - repartiExSconti);
                if (residuo > 0)
                {
                    // Unlike the per-rate step, the residual goes on the first Normale row of any
                    // rate whose total is at least the residual.
                    var riga = tfElementi.Tabella.AsEnumerable().Where(x => x["TipoVoce"] != DBNull.Value && string.Equals((string)x["TipoVoce"], "Normale")
                                                   && x["TotaleDiRiga"] != DBNull.Value && (decimal)x["TotaleDiRiga"] >= residuo).FirstOrDefault();
                    if (riga != null)
                    {
                        riga["Sconto"] = (decimal)riga["Sconto"] + residuo;
                        riga["TotaleDiRiga"] = (decimal)riga["TotaleDiRiga"] - residuo;
                    }
                }
            }
        }
        #endregion



        /// <summary>
        /// Abilita la stampa della descrizione aggiuntiva dell'articolo a seconda del valore presente nella tabella
        /// </summary>
        private void StampaDescrizioneAggiuntiva(ImpostazioniStampante impostazioniStampante, IStampanteFiscale stampante, string valore, bool forzaACapo = false)
        {
            if (!String.IsNullOrEmpty(valore))
            {
                // The text is wrapped at the printer's column count when the settings ask for it
                // or the caller forces it. Otherwise the whole text is sent in one call. A null or
                // empty value prints nothing.
                if (impostazioniStampante.IsDescrizioneAggiuntivaACapo | forzaACapo)
                {
                    int numeroColonne = stampante.NumeroColonneDescrizioneAggiuntiva;
                    foreach (string riga in Utility.SuddividiStringaInRighe(valore, numeroColonne))
                    {
                        stampante.StampaDescrizioneAggiuntivaArticolo(riga);
                    }
                }
                else
                {
                    stampante.StampaDescrizioneAggiuntivaArticolo(valore);
                }
            }
        }

        string GetDescrizioneSconto(DataRow rigaVoceConto, string descrizioneDefault)
        {
            // Questa descrizione Default viene sovrascritta o meno dai valori in FormatoSconto o DescrizioneSconto
            // per default viene passata una costante, che viene sempre essere sovrascritta se vengono valorizzate le altre
            // due colonne eventuali.
            string descrizioneScontoDefault = descrizioneDefault;

            if (rigaVoceConto["DescrizioneSconto"] != DBNull.Value && !String.IsNullOrEmpty((string)rigaVoceConto["DescrizioneSconto"]))
            {
                // A non-empty DescrizioneSconto replaces the default entirely, and FormatoSconto
                // is then ignored.
                descrizioneScontoDefault = (string)rigaVoceConto["DescrizioneSconto"];
            }
            else if (rigaVoceConto["FormatoSconto"] != DBNull.Value && !String.IsNullOrEmpty((string)rigaVoceConto["FormatoSconto"]))
            {
                string formatoSconto = (string)rigaVoceConto["FormatoSconto"];
                // The format is appended only when it ends with % or contains +. For example,
                // "10%" gives the default followed by " 10%", while a plain amount leaves the
                // default unchanged.
                if (formatoSconto.EndsWith("%") || formatoSconto.Contains("+"))
                {
                    descrizioneScontoDefault += " " + formatoSconto;
                }
            }

            return descrizioneScontoDefault;
        }

        /// <summary>
        /// Può stampare ogni riga di storno, trasponendosi ai presenti in Vendita come reparti fiscali, oppure
        /// un'unica riga che storna per il totale
        /// </summary>
        private void StampaRigheStorniScontrino(IStampanteFiscale stampante, TableFacade tfStorno, TableFacade tfElementi, bool stampaStorniComeSconti, bool suddividiStorniPerArticolo, Lingua lingua)
        {
            /// Sconto Globale viene inserito come riga nella tabella Storno, ma va con la seconda modalità! (Q5569 - 02/05/2016)
            if (tfStorno != default(TableFacade))
            {
                string desSconto;

                if (!stampaStorniComeSconti && suddividiStorniPerArticolo) // (Q5782) se sono in storni come sconto OVUNQUE allora non devo suddividere!
                {
                    /// caso di storni divisi per articolo: nella tabella Storno viene valorizzata la colonna Importo con il totale non eliso
                    /// gli articoli ni cui non sia riusito l'elisione
                    foreach (DataRow rigaStorno in tfStorno.Tabella.Rows)
                    {
                        // Every storno row must carry Descrizione, RepartoFiscale, Importo,
                        // AliquotaIva.Percentuale and AliquotaIva.Natura, because the direct casts
                        // throw on DBNull.
                        string strDesc = (string)rigaStorno["Descrizione"];
                        int repPrincipale = (int)rigaStorno["RepartoFiscale"];
                        decimal aliquotaStorno = (decimal)rigaStorno["Importo"];
                        decimal percentualeIVA = (decimal)rigaStorno["AliquotaIva.Percentuale"];
                        string strNatura = GetDescrizioneNaturaFiscale((string)rigaStorno["AliquotaIva.Natura"]);
                        DataRow[] righe = tfElementi.Tabella.Select("RepartoStampaFiscale = " + repPrincipale.ToString(), "TotaleDiRiga DESC", DataViewRowState.CurrentRows);
                        List<decimal> valoreAliquote = new List<decimal>();
                        foreach (DataRow r in righe)
                        {
                            int qta = (int)r["Quantita"];
                            // (Q7300): in caso di quantità negativa non va aggiunto alcun valore alla mia lista, in quanto andrebbero a finire solo in
                            // una lista che non verrà utilizzata in nesuna maniera, e quindi scartata, nel caso in cui ci sia solamente un articolo con
                            // quantità negativa. 
                            if (qta >= 0)
                            {
                                if (qta == 1)
                                {
                                    decimal totale = (decimal)r["TotaleDiRiga"];
                                    valoreAliquote.Add(totale);
                                }
                                else
                                {
                                    // A row with quantity above one is split into equal unit
                                    // values. For example, a total of 9.00 with quantity 3 gives
                                    // three entries of 3.00. Quantity 0 adds nothing.
                                    for (int i = 0; i < qta; i++)
                                    {
                                        decimal singolo = (decimal)r["TotaleDiRiga"] / qta;
                                        valoreAliquote.Add(singolo);
                                    }
                                }
                            }
                        }
                        // ordinamento per decrescente 
                        valoreAliquote.Sort();
                        // Sort is ascending, so walking backwards visits the unit values from
                        // largest to smallest. The ordering passed to Select above has no effect
                        // after this sort.
                        for (int i = valoreAliquote.Count - 1; i >= 0; i--)
                        {
                            // Each unit value that the remaining storno amount fully covers is
                            // printed as its own storno line and subtracted. Example: storno 10
                            // with units 6, 3 and 3 prints 6 and 3, leaves 1, and skips the last
                            // 3. The remaining 1 is printed by the residual line below.
                            decimal val = valoreAliquote[i];
                            // se lo storno è maggiore o uguale alla cifra di riga... tanta roba...
                            if (aliquotaStorno >= val)
                            {
                                desSconto = string.Format(MultilinguaAsm.GetRisorsa("STORNOREPARTO", lingua),repPrincipale.ToString());
                                // Each covered unit is printed with quantity 1 and a price equal
                                // to its value.
                                stampante.StornaRigaArticolo(desSconto, repPrincipale, val, 1, val, percentualeIVA, strNatura, strDesc);

                                // controllo se c'è un campo articolo da stampare su più righe
                                if (!String.IsNullOrEmpty(strDesc) && !(stampante is RegCassaMicrelec) &&
                                    !(stampante is StampanteFiscaleGenerica) &&
                                    !(stampante is RegElaOlivetti))
                                {
                                    // Error exceptions are switched off only while the extra
                                    // description lines are printed, and switched back on
                                    // afterwards.
                                    stampante.IsLanciaEccezioneInErrore = false;
                                    foreach (string riga in Utility.SuddividiStringaInRighe(strDesc, stampante.NumeroColonneDescrizioneVendita))
                                    {
                                        stampante.StampaDescrizioneAggiuntivaArticolo(riga);
                                    }
                                    stampante.IsLanciaEccezioneInErrore = true;
                                }

                                aliquotaStorno -= val;
                            }
                        }
                        // se è rimasto qualcosa... tanta roba...
                        if (aliquotaStorno > 0)
                        {
                            // Whatever the unit values could not cover is printed as a single
                            // storno line for the whole remainder.
                            desSconto = string.Format(MultilinguaAsm.GetRisorsa("STORNOREPARTO", lingua), repPrincipale.ToString());
                            stampante.StornaRigaArticolo(desSconto, repPrincipale, aliquotaStorno, 1, aliquotaStorno, percentualeIVA, strNatura, strDesc);

                            // controllo se c'è un campo articolo da stampare su più righe
                            if (!String.IsNullOrEmpty(strDesc) && !(stampante is RegCassaMicrelec) &&
                                !(stampante is StampanteFiscaleGenerica) &&
                                !(stampante is RegElaOlivetti))
                            {
                                stampante.IsLanciaEccezioneInErrore = false;
                                foreach (string riga in Utility.SuddividiStringaInRighe(strDesc, stampante.NumeroColonneDescrizioneVendita))
                                {
                                    stampante.StampaDescrizioneAggiuntivaArticolo(riga);
                                }
                                stampante.IsLanciaEccezioneInErrore = true;
                            }
                        }
                    }
                }
                else // sconto = storni
                {
                    if (stampaStorniComeSconti)
                    {
                        /// lo storno come sconto molto spesso va storico... quindi lo stampiamo all'interno dell'area del body(se no mi perde il riferimento
                        /// dello storicoreparto... quindi non lo creerei)
                        /// La riga di sconto stampa una dicitura "Sconto Reparto NN" dove NN è il reparto fiscale... (se non va storico mi crea una voce
                        /// ignota sullo storico tra quelle aperte... e mi fa un mattone sulla somma dei pagamenti
                        stampante.StampaSubtotale();
                    }
                    foreach (DataRow rigaStorno in tfStorno.Tabella.Rows)
                    {
                        string strDesc = (string)rigaStorno["Descrizione"];
                        int repPrincipale = (int)rigaStorno["RepartoFiscale"];
                        decimal aliquotaStorno = (decimal)rigaStorno["Importo"];
                        string strNatura = GetDescrizioneNaturaFiscale((string)rigaStorno["AliquotaIva.Natura"]);

                        // Zero or negative amounts print nothing, not even the description line.
                        if (aliquotaStorno > 0)
                        {
                            decimal percentualeIVA = (decimal)rigaStorno["AliquotaIva.Percentuale"];
                            if (!stampaStorniComeSconti)
                            {
                                desSconto = string.Format(MultilinguaAsm.GetRisorsa("STORNOREPARTO", lingua), repPrincipale.ToString());
                                stampante.StornaRigaArticolo(desSconto, repPrincipale, aliquotaStorno, 1, aliquotaStorno, percentualeIVA, strNatura, strDesc);
                            }
                            else
                            {
                                desSconto = string.Format(MultilinguaAsm.GetRisorsa("REPARTO", lingua), repPrincipale.ToString());
                                // In discount mode the amount is printed as a Sconto modifier
                                // labelled with the REPARTO resource, after the subtotal printed
                                // above, instead of as a storno line.
                                stampante.StampaModificatore(Enumerazioni.Modificatori.Sconto, aliquotaStorno, desSconto, strDesc);
                            }

                            // controllo se c'è un campo articolo da stampare su più righe
                            if (!(stampante is RegCassaMicrelec) &&
                                !(stampante is StampanteFiscaleGenerica) &&
                                !(stampante is RegElaOlivetti))
                            {
                                stampante.IsLanciaEccezioneInErrore = false;
                                stampante.StampaDescrizioneAggiuntivaArticolo(strDesc);
                                stampante.IsLanciaEccezioneInErrore = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
