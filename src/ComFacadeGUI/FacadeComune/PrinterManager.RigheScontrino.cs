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
        private decimal StampaInternaRigheScontrino(IStampanteFiscale stampante, bool usaModelloDocumento, bool isAttivaGestioneReparti, DataRow rigaTestata, TableFacade tfElementi, TableFacade tfScorporo, TableFacade tfStorni, ImpostazioniStampante impostazioniStampante, string stringaValuta, out DataTable dtRigheDaStornare, out DataTable dtRigheReso)
        {
            bool flag1 = impostazioniStampante.IsRegistratoreTelematico;
            decimal num = 0M;
            int num2 = -1;
            decimal num3 = 0M;
            bool flag2 = false;
            TipoOrdinamentoRigheConto ordinamentoRigheConto = impostazioniStampante.OrdinamentoRigheConto;
            bool isOrdinamentoDiscendente = impostazioniStampante.IsOrdinamentoDiscendente;
            bool isStampaRigaAggiuntivaScontrino = impostazioniStampante.IsStampaRigaAggiuntivaScontrino;
            FormatoDescrizioneRigaScontrino formatoRigaScontrino = impostazioniStampante.FormatoRigaScontrino;
            FormatoDescrizioneRigaScontrino riaAggiuntivaScontrino = impostazioniStampante.FormatoRigaAggiuntivaScontrino;
            bool isStampaComponenti = impostazioniStampante.IsStampaComponenti;
            bool isStampaDettaglioRiepilogativa = impostazioniStampante.IsStampaDettaglioRiepilogativa;
            bool flag3 = !impostazioniStampante.IsStampaStorniComeSconti && impostazioniStampante.StorniPerRiga && (tfStorni != null && tfStorni.Tabella.Rows.Count > 0);
            Dictionary<int, decimal> dictionary = new Dictionary<int, decimal>();
            if (stampante is StampanteDaisy)
            {
                flag3 = tfStorni != null && tfStorni.Tabella.Rows.Count > 0;
                if (flag3)
                {
                    foreach (DataRow row in tfStorni.Tabella.Rows)
                    {
                        int key = (int)row["RepartoFiscale"];
                        if (!dictionary.ContainsKey(key))
                            dictionary.Add(key, Decimal.Zero);
                        dictionary[key] += (decimal)row["Importo"];
                    }
                    tfStorni.Tabella.Clear();
                }
            }
            dtRigheDaStornare = null;
            dtRigheReso = null;
            if (tfElementi != null)
            {
                if (impostazioniStampante.ResoArticoloComeSconto)
                    SpalmaResoComeSconto(rigaTestata, tfElementi);
                dtRigheDaStornare = tfElementi.Tabella.Clone();
                dtRigheReso = tfElementi.Tabella.Clone();
                if (!usaModelloDocumento)
                {
                    DataView dataView = new DataView(tfElementi.Tabella);
                    string str1 = string.Empty;
                    switch (ordinamentoRigheConto)
                    {
                        case TipoOrdinamentoRigheConto.Codice:
                            str1 = "Nome";
                            break;
                        case TipoOrdinamentoRigheConto.Descrizione:
                            str1 = "Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaArticoloNome:
                            str1 = "CategoriaArticolo.Nome";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaArticoloDescrizione:
                            str1 = "CategoriaArticolo.Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaArticoloOrdine:
                            str1 = "CategoriaArticolo.Ordine";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaRadiceNome:
                            str1 = "CategoriaArticoloRadice.Nome";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaRadiceDescrizione:
                            str1 = "CategoriaArticoloRadice.Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaRadiceOrdine:
                            str1 = "CategoriaArticoloRadice.Ordine";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaStatisticaCodice:
                            str1 = "CategoriaStatisticaArticolo.Codice";
                            break;
                        case TipoOrdinamentoRigheConto.CategoriaStatisticaDescrizione:
                            str1 = "CategoriaStatisticaArticolo.Descrizione";
                            break;
                        case TipoOrdinamentoRigheConto.AliquotaIvaCodice:
                            str1 = "AliquotaIva.Nome";
                            break;
                        case TipoOrdinamentoRigheConto.AliquotaIvaPercentuale:
                            str1 = "AliquotaIva.Percentuale";
                            break;
                        case TipoOrdinamentoRigheConto.PrezzoTotale:
                            str1 = "TotaleDiRiga";
                            break;
                        case TipoOrdinamentoRigheConto.NumeroPezzi:
                            str1 = "Quantita";
                            break;
                    }
                    if (!string.IsNullOrEmpty(str1))
                    {
                        dataView.Sort = str1;
                        if (!string.IsNullOrEmpty(str1) & isOrdinamentoDiscendente)
                            dataView.Sort += " DESC";
                    }
                    List<string> stringList = new List<string>();
                    foreach (DataRowView rowView in dataView)
                    {
                        DataRow row = rowView.Row;
                        int num4 = 1;
                        if (row["Quantita"] != null && row["Quantita"] != DBNull.Value)
                            num4 = (int)row["Quantita"];
                        bool flag4 = false;
                        if (row["IsReso"] != null && row["IsReso"] != DBNull.Value)
                            flag4 = (bool)row["IsReso"];
                        if (num4 < 0)
                        {
                            DataRow dataRow = dtRigheDaStornare.NewRow();
                            dataRow.ItemArray = row.ItemArray;
                            dtRigheDaStornare.Rows.Add(dataRow);
                        }
                        else
                        {
                            if (flag4 && (impostazioniStampante.IsRegistratoreTelematico || impostazioniStampante.ResoArticoloComeSconto))
                            {
                                if (impostazioniStampante.ResoArticoloComeSconto)
                                    continue;
                                DataRow dataRow = dtRigheReso.NewRow();
                                dataRow.ItemArray = row.ItemArray;
                                dtRigheReso.Rows.Add(dataRow);
                                continue;
                            }
                            string riaAggiuntivaVendita1 = null;
                            string str2 = GetDescrizioneVendita(row, formatoRigaScontrino, true, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneVendita, out riaAggiuntivaVendita1);
                            decimal num5 = 0M;
                            if (row["PrezzoUnitario"] != DBNull.Value)
                                num5 = (decimal)row["PrezzoUnitario"];
                            int num6 = 1;
                            if (row["RepartoStampaFiscale"] != null && row["RepartoStampaFiscale"] != DBNull.Value)
                                num6 = (int)row["RepartoStampaFiscale"];
                            decimal num7 = 0M;
                            if (row["TotaleDiRiga"] != DBNull.Value)
                                num7 = (decimal)row["TotaleDiRiga"];
                            decimal num8 = 0M;
                            if (row["AliquotaIva.Percentuale"] != null && row["AliquotaIva.Percentuale"] != DBNull.Value)
                                num8 = (decimal)row["AliquotaIva.Percentuale"];
                            string str3 = string.Empty;
                            if (row["AliquotaIva.Natura"] != null && row["AliquotaIva.Natura"] != DBNull.Value)
                                str3 = GetDescrizioneNaturaFiscale((string)row["AliquotaIva.Natura"]);
                            string str4 = string.Empty;
                            if (row["CausaleSconto"] != null && row["CausaleSconto"] != DBNull.Value)
                                str4 = (string)row["CausaleSconto"];
                            string str5 = string.Empty;
                            if (row.Table.Columns.Contains("Promozione.Nome") && row["Promozione.Nome"] != null && row["Promozione.Nome"] != DBNull.Value)
                                str5 = (string)row["Promozione.Nome"];
                            decimal num9 = frwsys.Arrotondamenti.ArrotondamentoMatematico(num5, 2);
                            decimal num10 = 0M;
                            object obj = row["Sconto"];
                            decimal num11 = 0M;
                            bool flag5 = false;
                            if (row.Table.Columns.Contains("TipoVoce") && row["TipoVoce"] != null && row["TipoVoce"] != DBNull.Value)
                                flag5 = row["TipoVoce"].ToString().Equals("Nota");
                            string str6 = (string)row["Descrizione"];
                            if (num7 == Decimal.Zero && !stampante.IsGestisceRigheVenditaZero)
                            {
                                flag5 = true;
                                string str8 = num7.ToString("N").PadLeft(6);
                                int num12 = stampante.NumeroColonne - str2.Length - str8.Length;
                                str6 = str2 + (num12 > 0 ? new string(' ', num12) : string.Empty) + str8;
                            }
                            if (flag5)
                            {
                                if (!flag2)
                                    stringList.Add(str6);
                                else
                                {
                                    bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                    stampante.IsLanciaEccezioneInErrore = false;
                                    this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, str6, true);
                                    stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                }
                            }
                            else
                            {
                                if (obj != null && obj != DBNull.Value && (decimal)obj != Decimal.Zero)
                                    num11 = frwsys.Arrotondamenti.ArrotondamentoMatematico((decimal)obj, 2);
                                if (num2 == -1)
                                {
                                    num2 = num6;
                                    num3 = num8;
                                }
                                string str7 = row["UDMPrimaria.Nome"] != DBNull.Value ? (string)row["UDMPrimaria.Nome"] : string.Empty;
                                decimal num13 = num7 * 100M - Math.Truncate(num7 * 100M);
                                if (num4 == 1 && string.Compare(str7, "pz", true) != 0 && (num13 == Decimal.Zero && !Decimal.Equals(num9, num7 + num11)))
                                    num9 = num7 + num11;
                                else if (string.Compare(str7, "pz", true) == 0 && !Decimal.Equals(num9 * (Decimal)num4, num7 + num11))
                                {
                                    num9 = num7 + num11;
                                    str2 = num4.ToString("#0") + " X " + str2;
                                    num4 = 1;
                                }
                                if (isStampaRigaAggiuntivaScontrino)
                                {
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita1))
                                        riaAggiuntivaVendita1 += "\r\n";
                                    string riaAggiuntivaVendita2;
                                    riaAggiuntivaVendita1 += GetDescrizioneVendita(row, riaAggiuntivaScontrino, false, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneAggiuntiva, out riaAggiuntivaVendita2);
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita2))
                                        riaAggiuntivaVendita1 = riaAggiuntivaVendita1 + "\r\n" + riaAggiuntivaVendita2;
                                }
                                else
                                    riaAggiuntivaVendita1 = string.Empty;
                                bool flag6 = false;
                                bool flag7 = false;
                                if (row["IsAbbuonoTotale"] != null && row["IsAbbuonoTotale"] != DBNull.Value)
                                    flag6 = (bool)row["IsAbbuonoTotale"];
                                if (row["IsAbbuonoNettoIVA"] != null && row["IsAbbuonoNettoIVA"] != DBNull.Value)
                                    flag7 = (bool)row["IsAbbuonoNettoIVA"];
                                if (flag6 | flag7)
                                {
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita1))
                                        riaAggiuntivaVendita1 += "\r\n";
                                    isStampaRigaAggiuntivaScontrino = true;
                                    riaAggiuntivaVendita1 += MultilinguaAsm.GetRisorsa("DescrizioneArticoloAbbuono", this.mLingua);
                                }
                                if (!flag4)
                                {
                                    for (int index = 0; index < num4; ++index)
                                    {
                                        num += num9;
                                        num10 += num9;
                                    }
                                    if (stampante is StampanteAxon)
                                    {
                                        if (flag3)
                                        {
                                            for (int index = 0; index < num4; ++index)
                                                (stampante as RegCassaMicrelec).StampaRigaArticolo(str2, num6, num9, 1, num9, string.Empty, num8, str3);
                                        }
                                        else
                                            (stampante as RegCassaMicrelec).StampaRigaArticolo(str2, num6, num9, num4, num10, string.Empty, num8, str3);
                                    }
                                    else if (stampante is RegCassaMicrelec)
                                    {
                                        if (flag3)
                                        {
                                            for (int index = 0; index < num4; ++index)
                                                (stampante as RegCassaMicrelec).StampaRigaArticolo(str2, num6, num9, 1, num9, riaAggiuntivaVendita1, num8, str3);
                                        }
                                        else
                                            (stampante as RegCassaMicrelec).StampaRigaArticolo(str2, num6, num9, num4, num10, riaAggiuntivaVendita1, num8, str3);
                                        riaAggiuntivaVendita1 = string.Empty;
                                    }
                                    else if (stampante is StampanteFiscaleGenerica)
                                    {
                                        decimal num12 = num10 - num11;
                                        if (flag3)
                                        {
                                            for (int index = 0; index < num4; ++index)
                                                ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(str2, num6, num9, 1, num9, num8, str3, num12);
                                        }
                                        else
                                            ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(str2, num6, num9, num4, num10, num8, str3, num12);
                                    }
                                    else if (stampante is StampanteDaisy)
                                    {
                                        if (flag3 && dictionary.ContainsKey(num6))
                                        {
                                            decimal num12 = dictionary[num6];
                                            if (num10 - num11 > num12)
                                            {
                                                num11 += num12;
                                                dictionary[num6] = Decimal.Zero;
                                            }
                                            else
                                            {
                                                num11 = num10;
                                                dictionary[num6] = dictionary[num6] - num10;
                                            }
                                        }
                                        (stampante as StampanteDaisy).StampaRigaArticolo(str2, num6, num9, num4, num10, num8, str3, riaAggiuntivaVendita1, num11);
                                        num11 = 0M;
                                        riaAggiuntivaVendita1 = string.Empty;
                                    }
                                    else
                                    {
                                        if (stampante is StampanteCustom)
                                        {
                                            if (formatoRigaScontrino == FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitario || formatoRigaScontrino == FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitarioUDM)
                                                (stampante as StampanteCustom).StampaQuantitaVendita = false;
                                            else
                                                (stampante as StampanteCustom).StampaQuantitaVendita = true;
                                        }
                                        if (flag3)
                                        {
                                            for (int index = 0; index < num4; ++index)
                                                stampante.StampaRigaArticolo(str2, num6, num9, 1, num9, num8, str3);
                                        }
                                        else
                                            stampante.StampaRigaArticolo(str2, num6, num9, num4, num10, num8, str3);
                                    }
                                    this.isPrimoComandoInviato = true;
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita1))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string description in riaAggiuntivaVendita1.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    if (num11 > Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("SCONTO", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.ScontoImporto, num6, num11, descrizioneSconto, num8, str3, string.Empty);
                                        num -= num11;
                                    }
                                    else if (num11 < Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("MAGGIORAZIONE", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.MaggiorazioneImporto, num6, num11, descrizioneSconto, num8, str3, string.Empty);
                                        num -= num11;
                                    }
                                    if (num11 != Decimal.Zero && !string.IsNullOrEmpty(str4) && impostazioniStampante.IsStampaCausaleSconto)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string causaleSconto in str4.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            stampante.StampaDescrizioneAggiuntivaArticolo(causaleSconto);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    if (num11 == Decimal.Zero && !string.IsNullOrEmpty(str5))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        stampante.StampaDescrizioneAggiuntivaArticolo(str5);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                else
                                {
                                    for (int index = 0; index < num4; ++index)
                                    {
                                        num -= num9;
                                        num10 += num9;
                                    }
                                    if (num11 > Decimal.Zero)
                                    {
                                        num10 -= num11;
                                        num += num11;
                                    }
                                    else if (num11 < Decimal.Zero)
                                    {
                                        num10 += num11;
                                        num -= num11;
                                    }
                                    if (stampante is RegCassaMicrelec)
                                        (stampante as RegCassaMicrelec).ResoArticolo(str2, num6, num10, 1, num10, string.Empty, num8);
                                    else
                                    {
                                        if (stampante is RegElaOlivetti)
                                            str2 = string.Format(MultilinguaAsm.GetRisorsa("RESO", this.mLingua), (object)str2);
                                        stampante.Reso(str2, num6, num10, 1, num10, num8, str3);
                                    }
                                    this.isPrimoComandoInviato = true;
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita1))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string description in riaAggiuntivaVendita1.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                flag2 = true;
                                if (isStampaComponenti)
                                {
                                    string str9 = string.Empty;
                                    object obj2 = row["Componenti"];
                                    if (obj2 != DBNull.Value)
                                        str9 = (string)obj2;
                                    if (!string.IsNullOrEmpty(str9))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string aggiuntivaArticolo in str9.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            stampante.StampaDescrizioneAggiuntivaArticolo(aggiuntivaArticolo);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                if (isStampaDettaglioRiepilogativa)
                                {
                                    string str10 = string.Empty;
                                    object obj2 = row["RiepilogoContoSospeso"];
                                    if (obj2 != DBNull.Value)
                                        str10 = (string)obj2;
                                    if (!string.IsNullOrEmpty(str10))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string description in str10.Split(new string[1]
                                        {
            "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                if (stringList.Count > 0)
                                {
                                    foreach (string description in stringList)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, true);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    stringList.Clear();
                                }
                            }
                        }
                    }
                }
                else if (!isAttivaGestioneReparti)
                {
                    List<string> stringList = new List<string>();
                    foreach (DataRow row in tfElementi.Tabella.Rows)
                    {
                        int num4 = (int)row["Quantita"];
                        bool flag4 = false;
                        if (row["IsReso"] != null && row["IsReso"] != DBNull.Value)
                            flag4 = (bool)row["IsReso"];
                        if (num4 < 0)
                        {
                            DataRow dataRow = dtRigheDaStornare.NewRow();
                            dataRow.ItemArray = row.ItemArray;
                            dtRigheDaStornare.Rows.Add(dataRow);
                        }
                        else
                        {
                            if (flag4 && (impostazioniStampante.IsRegistratoreTelematico || impostazioniStampante.ResoArticoloComeSconto))
                            {
                                if (impostazioniStampante.ResoArticoloComeSconto)
                                    continue;
                                DataRow dataRow = dtRigheReso.NewRow();
                                dataRow.ItemArray = row.ItemArray;
                                dtRigheReso.Rows.Add(dataRow);
                                continue;
                            }
                            string riaAggiuntivaVendita1 = null;
                            string str1 = GetDescrizioneVendita(row, formatoRigaScontrino, true, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneVendita, out riaAggiuntivaVendita1);
                            decimal num5 = 0M;
                            if (row["PrezzoUnitario"] != DBNull.Value)
                                num5 = (decimal)row["PrezzoUnitario"];
                            int num6 = (int)row["RepartoStampaFiscale"];
                            decimal num7 = 0M;
                            if (row["TotaleDiRiga"] != DBNull.Value)
                                num7 = (decimal)row["TotaleDiRiga"];
                            decimal num8 = (decimal)row["AliquotaIva.Percentuale"];
                            string str2 = string.Empty;
                            if (row["AliquotaIva.Natura"] != null && row["AliquotaIva.Natura"] != DBNull.Value)
                                str2 = GetDescrizioneNaturaFiscale((string)row["AliquotaIva.Natura"]);
                            decimal num9 = frwsys.Arrotondamenti.ArrotondamentoMatematico(num5, 2);
                            decimal num10 = 0M;
                            object obj = row["Sconto"];
                            decimal num11 = 0M;
                            bool flag5 = false;
                            string str3 = string.Empty;
                            if (row["CausaleSconto"] != null && row["CausaleSconto"] != DBNull.Value)
                                str3 = (string)row["CausaleSconto"];
                            if (row.Table.Columns.Contains("TipoVoce") && row["TipoVoce"] != null && row["TipoVoce"] != DBNull.Value)
                                flag5 = row["TipoVoce"].ToString().Equals("Nota");
                            string str4 = (string)row["Descrizione"];
                            if (num7 == Decimal.Zero && !stampante.IsGestisceRigheVenditaZero)
                            {
                                flag5 = true;
                                string str5 = num7.ToString("N").PadLeft(6);
                                int num12 = stampante.NumeroColonne - str1.Length - str5.Length;
                                str4 = str1 + (num12 > 0 ? new string(' ', num12) : string.Empty) + str5;
                            }
                            if (flag5)
                            {
                                if (!flag2)
                                    stringList.Add(str4);
                                else
                                {
                                    bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                    stampante.IsLanciaEccezioneInErrore = false;
                                    foreach (string description in frwsys.Utility.SuddividiStringaInRighe(str4, stampante.NumeroColonneDescrizioneVendita))
                                        stampante.StampaDescrizioneAggiuntivaArticolo(description);
                                    stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                }
                            }
                            else
                            {
                                if (obj != null && obj != DBNull.Value && (decimal)obj != Decimal.Zero)
                                    num11 = frwsys.Arrotondamenti.ArrotondamentoMatematico((decimal)obj, 2);
                                if (num2 == -1)
                                {
                                    num2 = num6;
                                    num3 = num8;
                                }
                                if (isStampaRigaAggiuntivaScontrino)
                                {
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita1))
                                        riaAggiuntivaVendita1 += "\r\n";
                                    string riaAggiuntivaVendita2;
                                    riaAggiuntivaVendita1 += GetDescrizioneVendita(row, riaAggiuntivaScontrino, false, stringaValuta, this.mLingua, impostazioniStampante.IsDescrizioneAggiuntivaACapo, stampante.NumeroColonneDescrizioneAggiuntiva, out riaAggiuntivaVendita2);
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita2))
                                        riaAggiuntivaVendita1 = riaAggiuntivaVendita1 + "\r\n" + riaAggiuntivaVendita2;
                                }
                                if (!flag4)
                                {
                                    for (int index = 0; index < num4; ++index)
                                    {
                                        num += num9;
                                        num10 += num9;
                                    }
                                    if (stampante is RegCassaMicrelec)
                                    {
                                        if (flag3)
                                        {
                                            for (int index = 0; index < num4; ++index)
                                                (stampante as RegCassaMicrelec).StampaRigaArticolo(str1, num6, num9, 1, num9, string.Empty, num8, str2);
                                        }
                                        else
                                            (stampante as RegCassaMicrelec).StampaRigaArticolo(str1, num6, num9, num4, num10, string.Empty, num8, str2);
                                    }
                                    else if (stampante is StampanteFiscaleGenerica)
                                    {
                                        decimal num12 = num10 - num11;
                                        if (flag3)
                                        {
                                            for (int index = 0; index < num4; ++index)
                                                ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(str1, num6, num9, 1, num9, num8, str2, num12);
                                        }
                                        else
                                            ((StampanteFiscaleGenerica)stampante).StampaRigaArticolo(str1, num6, num9, num4, num10, num8, str2, num12);
                                    }
                                    else if (stampante is StampanteDaisy)
                                    {
                                        if (flag3 && dictionary.ContainsKey(num6))
                                        {
                                            decimal num12 = dictionary[num6];
                                            if (num10 - num11 > num12)
                                                num11 += num12;
                                            else
                                            {
                                                num11 = num10;
                                                dictionary[num6] = dictionary[num6] - num10;
                                            }
                                        }
                                        (stampante as StampanteDaisy).StampaRigaArticolo(str1, num6, num9, num4, num10, num8, str2, riaAggiuntivaVendita1, num11);
                                        num11 = 0M;
                                        riaAggiuntivaVendita1 = string.Empty;
                                    }
                                    else if (flag3)
                                    {
                                        for (int index = 0; index < num4; ++index)
                                            stampante.StampaRigaArticolo(str1, num6, num9, 1, num9, num8, str2);
                                    }
                                    else
                                        stampante.StampaRigaArticolo(str1, num6, num9, num4, num10, num8, str2);
                                    this.isPrimoComandoInviato = true;
                                    if (num11 > Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("SCONTO", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.ScontoImporto, num6, num11, descrizioneSconto, num8, str2, string.Empty);
                                        num -= num11;
                                    }
                                    else if (num11 < Decimal.Zero)
                                    {
                                        string descrizioneSconto = this.GetDescrizioneSconto(row, MultilinguaAsm.GetRisorsa("MAGGIORAZIONE", this.mLingua));
                                        stampante.StampaModificatoreRiga(frwStampe.Enumerazioni.Modificatori.MaggiorazioneImporto, num6, num11, descrizioneSconto, num8, str2, string.Empty);
                                        num -= num11;
                                    }
                                    if (num11 != Decimal.Zero && !string.IsNullOrEmpty(str3) && impostazioniStampante.IsStampaCausaleSconto)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string description in str3.Split(new string[1]
                                        {
                    "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita1))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string description in riaAggiuntivaVendita1.Split(new string[1]
                                        {
                    "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                else
                                {
                                    for (int index = 0; index < num4; ++index)
                                    {
                                        num -= num9;
                                        num10 += num9;
                                    }
                                    if (num11 > Decimal.Zero)
                                    {
                                        num10 -= num11;
                                        num += num11;
                                    }
                                    else if (num11 < Decimal.Zero)
                                    {
                                        num10 += num11;
                                        num -= num11;
                                    }
                                    if (stampante is RegCassaMicrelec)
                                        (stampante as RegCassaMicrelec).ResoArticolo(str1, num6, num10, 1, num10, string.Empty, num8);
                                    else
                                    {
                                        if (stampante is RegElaOlivetti)
                                            str1 = string.Format(MultilinguaAsm.GetRisorsa("RESO", this.mLingua), (object)str1);
                                        stampante.Reso(str1, num6, num10, 1, num10, num8, str2);
                                    }
                                    this.isPrimoComandoInviato = true;
                                    if (!string.IsNullOrEmpty(riaAggiuntivaVendita1))
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        foreach (string description in riaAggiuntivaVendita1.Split(new string[1]
                                        {
                    "\r\n"
                                        }, StringSplitOptions.RemoveEmptyEntries))
                                            this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, false);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                }
                                if (stringList.Count > 0)
                                {
                                    foreach (string description in stringList)
                                    {
                                        bool eccezioneInErrore = stampante.IsLanciaEccezioneInErrore;
                                        stampante.IsLanciaEccezioneInErrore = false;
                                        this.StampaDescrizioneAggiuntiva(impostazioniStampante, stampante, description, true);
                                        stampante.IsLanciaEccezioneInErrore = eccezioneInErrore;
                                    }
                                    stringList.Clear();
                                }
                                flag2 = true;
                            }
                        }
                    }
                }
                else if (tfScorporo != null)
                {
                    Dictionary<int, decimal> dictionary1 = new Dictionary<int, decimal>();
                    Dictionary<int, decimal> dictionary2 = new Dictionary<int, decimal>();
                    Dictionary<int, string> dictionary3 = new Dictionary<int, string>();
                    bool flag4 = false;
                    foreach (DataRow row in tfScorporo.Tabella.Rows)
                    {
                        decimal num4 = (decimal)row["IvaPercentuale"];
                        decimal num5 = (decimal)row["IvaEuro"];
                        decimal num6 = (decimal)row["Imponibile"];
                        string descrizioneNaturaFiscale = GetDescrizioneNaturaFiscale((string)row["Natura"]);
                        decimal num7 = frwsys.Arrotondamenti.ArrotondamentoMatematico(num6 + num5, 2);
                        num += num7;
                        int key = (int)row["RepartoStampaFiscale"];
                        if (dictionary1.ContainsKey(key))
                        {
                            flag4 = true;
                            dictionary1[key] += num7;
                        }
                        else
                        {
                            dictionary1.Add(key, num7);
                            dictionary2.Add(key, num4);
                            dictionary3.Add(key, descrizioneNaturaFiscale);
                        }
                    }
                    if (!flag4)
                    {
                        foreach (DataRow row in tfScorporo.Tabella.Rows)
                        {
                            decimal num4 = (decimal)row["IvaPercentuale"];
                            decimal num5 = (decimal)row["IvaEuro"];
                            decimal num6 = (decimal)row["Imponibile"];
                            int num7 = (int)row["RepartoStampaFiscale"];
                            string descrizioneNaturaFiscale = GetDescrizioneNaturaFiscale((string)row["Natura"]);
                            string str1 = string.Format(MultilinguaAsm.GetRisorsa("REPARTO", this.mLingua), (object)num7);
                            decimal num8 = frwsys.Arrotondamenti.ArrotondamentoMatematico(num6 + num5, 2);
                            if (stampante is RegCassaMicrelec)
                                (stampante as RegCassaMicrelec).StampaRigaArticolo(str1, num7, num8, 1, num8, string.Empty, num4, descrizioneNaturaFiscale);
                            else
                                stampante.StampaRigaArticolo(str1, num7, num8, 1, num8, num4, descrizioneNaturaFiscale);
                            this.isPrimoComandoInviato = true;
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<int, decimal> keyValuePair in dictionary1)
                        {
                            string str1 = string.Format(MultilinguaAsm.GetRisorsa("REPARTO", this.mLingua), (object)keyValuePair.Key);
                            decimal num4 = dictionary2[keyValuePair.Key];
                            string str2 = dictionary3[keyValuePair.Key];
                            if (stampante is RegCassaMicrelec)
                                (stampante as RegCassaMicrelec).StampaRigaArticolo(str1, keyValuePair.Key, keyValuePair.Value, 1, keyValuePair.Value, string.Empty, num4, str2);
                            else
                                stampante.StampaRigaArticolo(str1, keyValuePair.Key, keyValuePair.Value, 1, keyValuePair.Value, num4, str2);
                            this.isPrimoComandoInviato = true;
                        }
                    }
                }
            }
            if (this.mStampaComodato)
            {
                try
                {
                    foreach (string description in frwsys.Utility.SuddividiStringaInRighe(MultilinguaAsm.GetRisorsa("MessaggioComodato", this.mLingua), 18))
                    {
                        if (num2 == -1)
                        {
                            num2 = 1;
                            num3 = 0M;
                        }
                        if (stampante is RegCassaMicrelec)
                            (stampante as RegCassaMicrelec).StampaRigaArticolo(description, num2, Decimal.Zero, 1, Decimal.Zero, string.Empty, num3, string.Empty);
                        else
                            stampante.StampaRigaArticolo(description, num2, Decimal.Zero, 1, Decimal.Zero, num3, string.Empty);
                    }
                }
                catch
                {
                }
            }
            if (dtRigheDaStornare != null && dtRigheDaStornare.Rows.Count > 0)
            {
                foreach (DataRow row in dtRigheDaStornare.Rows)
                    num += (decimal)row["TotaleDiRiga"];
            }
            return num;
        }
    }
}
