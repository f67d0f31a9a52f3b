/*
 * Builds the text printed for one sale row on a receipt. A format value picks which columns of the
 * DataRow supply the base text. When the row has a unit-of-measure quantity other than 1, a second
 * step adds quantity and unit price, per unit, to that text. The result can then be wrapped to a
 * column width, with the overflow lines returned separately. The file also turns a variant list
 * string into one line per signed item, and has an overload of GetValoriRigheFisse that forwards
 * with a null third argument.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using frwStampe;
using frwsys;
using frwsys.Gui.Stampe;
using C1.C1Report;
using System.Windows.Forms;
using System.Drawing.Printing;
using ComFacadeGUI.Helper;



namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {
        /// <summary>
        /// Works in three phases. The first switch picks the base text from the row. The second
        /// block reformats it only when QuantitaUM is present and not 1. The last step wraps the
        /// text when righeACapo is set. Any format that finds nothing to show returns an empty
        /// string.
        /// </summary>
        public static string GetDescrizioneVendita(DataRow rigaVendita, FormatoDescrizioneRigaScontrino formato, bool rimpiazzaValoreSeVuoto, string stringaValuta, Lingua lingua, bool righeACapo, int numCol, out string righeDescrizioneEccesso)
        {
            string retVal = string.Empty;
            string valoreTmp = string.Empty;
            switch (formato) 
            {
                case FormatoDescrizioneRigaScontrino.Codice:
                case FormatoDescrizioneRigaScontrino.CodicePrezzoUnitarioUDM:
                case FormatoDescrizioneRigaScontrino.CodiceQtaXPrezzoUnitarioUDM:
                // Code formats always use Nome, whatever rimpiazzaValoreSeVuoto says.
                case FormatoDescrizioneRigaScontrino.CodicePrezzoUnitarioUDMNoValuta: case FormatoDescrizioneRigaScontrino.CodiceQtaXPrezzoUnitarioUDMNoValuta:
                    retVal = (string)rigaVendita["Nome"];
                    break;
                case FormatoDescrizioneRigaScontrino.Descrizione:
                case FormatoDescrizioneRigaScontrino.DescrizionePrezzoUnitarioUDM:
                case FormatoDescrizioneRigaScontrino.DescrizioneQtaXPrezzoUnitarioUDM:
                case FormatoDescrizioneRigaScontrino.DescrizionePrezzoUnitarioUDMNoValuta: case FormatoDescrizioneRigaScontrino.DescrizioneQtaXPrezzoUnitarioUDMNoValuta:
                    valoreTmp = (string)rigaVendita["DescrizionePrimaria"];
                    // When DescrizionePrimaria is empty, Nome is used only if
                    // rimpiazzaValoreSeVuoto is set; otherwise retVal stays empty.
                    if (!string.IsNullOrEmpty(valoreTmp)) retVal = valoreTmp;
                    else if (rimpiazzaValoreSeVuoto) retVal = (string)rigaVendita["Nome"];
                    break;
                case FormatoDescrizioneRigaScontrino.DescrizioneSecondaria:
                case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaPrezzoUnitarioUDM:
                case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaQtaXPrezzoUnitarioUDM:
                case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaPrezzoUnitarioUDMNoValuta: case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaQtaXPrezzoUnitarioUDMNoValuta:
                    valoreTmp = (string)rigaVendita["DescrizioneSecondaria"];
                    // The fallback chain is DescrizioneSecondaria, then DescrizionePrimaria, then
                    // Nome. The last two are tried only when rimpiazzaValoreSeVuoto is set.
                    if (!string.IsNullOrEmpty(valoreTmp)) retVal = valoreTmp;
                    else if (rimpiazzaValoreSeVuoto)
                    {
                        valoreTmp = (string)rigaVendita["DescrizionePrimaria"];
                        if (!string.IsNullOrEmpty(valoreTmp)) retVal = valoreTmp;
                        else retVal = (string)rigaVendita["Nome"];
                    }
                    break;
                case FormatoDescrizioneRigaScontrino.Matricola:
                    valoreTmp = (string)rigaVendita["Matricola"];
                    if(!string.IsNullOrEmpty(valoreTmp))
                        retVal = string.Format(MultilinguaAsm.GetRisorsa("SN", lingua),valoreTmp);
                    break;
                case FormatoDescrizioneRigaScontrino.Varianti:
                    if (rigaVendita["ListaVarianti"] != DBNull.Value) retVal = (string)rigaVendita["ListaVarianti"];
                    break;
                case FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitario:
                    // This text is built here only when QuantitaUM is null or exactly 1; other
                    // quantities are handled by the second block. Example: Quantita 3, price 2.50,
                    // unit "kg" and currency "EUR" give "3 kg X 2.50 EUR/kg ", with the separators
                    // of the current culture.
                    if (rigaVendita["QuantitaUM"] == DBNull.Value || (decimal)rigaVendita["QuantitaUM"] == 1)
                    {
                        if (rigaVendita["PrezzoUnitario"] != DBNull.Value && rigaVendita["Quantita"] != DBNull.Value)
                        {
                            decimal prezzo = Arrotondamenti.ArrotondamentoMatematico((decimal)rigaVendita["PrezzoUnitario"], 2);

                            string udm = string.Empty;
                            if (rigaVendita["UDMPrimaria.Nome"] != DBNull.Value)
                                udm = (string)rigaVendita["UDMPrimaria.Nome"];
                            string strValuta = stringaValuta;
                            string strTmp;
                            // Quantita is read as an int, so "#,##0" shows no decimals and groups
                            // thousands, e.g. 1200 becomes "1,200" in en-US.
                            int quantita = (int)rigaVendita["Quantita"];
                            if (string.IsNullOrEmpty(udm))
                                strTmp = quantita.ToString("#,##0");
                            else
                            {
                                strTmp = quantita.ToString("#,##0") + " " + udm;
                                // The unit is added after the currency so the price reads per
                                // unit, with a trailing space.
                                strValuta = strValuta + "/" + udm + " ";
                            }

                            strTmp = strTmp + " X " + prezzo.ToString("N") + " " + strValuta;

                            retVal = strTmp;
                        }
                    }
                    break;
                case FormatoDescrizioneRigaScontrino.TipoSpesaSanitaria:
                    string valore = rigaVendita["TipoSpesaSpesaSanitaria"] != DBNull.Value ? (string)rigaVendita["TipoSpesaSpesaSanitaria"] : string.Empty;
                    if(!string.IsNullOrEmpty(valore)) retVal = valore;
                    break;
                case FormatoDescrizioneRigaScontrino.CodiceTipoSpesaSanitaria:
                    string valoreTSSSCod = string.Empty;
                    if (rigaVendita["TipoSpesaSpesaSanitaria"] != DBNull.Value)
                        valoreTSSSCod = (string)rigaVendita["TipoSpesaSpesaSanitaria"];
                    // Result is "Nome type" when a health-expense type exists. Without one, it is
                    // Nome alone, and only if rimpiazzaValoreSeVuoto is set.
                    string tempValoreTSSSCod = (string)rigaVendita["Nome"];
                    if (!string.IsNullOrEmpty(valoreTSSSCod))
                        retVal = tempValoreTSSSCod + " " + valoreTSSSCod;
                    else if (rimpiazzaValoreSeVuoto) retVal = tempValoreTSSSCod;
                    break;
                case FormatoDescrizioneRigaScontrino.DescrizioneTipoSpesaSanitaria:
                    string valoreTSSSDesc = string.Empty;
                    if (rigaVendita["TipoSpesaSpesaSanitaria"] != DBNull.Value)
                        valoreTSSSDesc = (string)rigaVendita["TipoSpesaSpesaSanitaria"];
                    string valoreTmpTSSS1 = (string)rigaVendita["DescrizionePrimaria"];
                    string valoreTmpTSSS2 = (string)rigaVendita["Nome"];
                    // With a type, it is appended to DescrizionePrimaria, or to Nome as a fallback
                    // when that is empty and replacement is on. Without a type, only the plain
                    // description or Nome is used, again only when replacement is on.
                    if (!string.IsNullOrEmpty(valoreTSSSDesc))
                    {
                        if (!string.IsNullOrEmpty(valoreTmpTSSS1)) retVal = valoreTmpTSSS1 + " " + valoreTSSSDesc;
                        else if (rimpiazzaValoreSeVuoto) retVal = valoreTmpTSSS2 + " " + valoreTSSSDesc;
                    }
                    else if (rimpiazzaValoreSeVuoto)
                    {
                        if (!string.IsNullOrEmpty(valoreTmpTSSS1)) retVal = valoreTmpTSSS1;
                        else retVal = valoreTmpTSSS2;
                    }
                    break;
                case FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitarioUDM:
                    // This format gets no base text; its output comes only from the second block.
                    // When QuantitaUM is null or 1, the result is empty.
                    break;
                case FormatoDescrizioneRigaScontrino.Automatico:
                default:
                    // Also reached by the AutomaticoPrezzoUnitarioUDM formats, which are not
                    // listed above, so their base text is Descrizione.
                    retVal = (string)rigaVendita["Descrizione"];
                    break;
            }

            // This block uses PrezzoUnitarioNoUM rather than PrezzoUnitario. If that column is
            // null, the base text from the first switch is kept as is.
            if (rigaVendita["QuantitaUM"] != DBNull.Value && (decimal)rigaVendita["QuantitaUM"] != 1)
            {
                if (rigaVendita["PrezzoUnitarioNoUM"] != DBNull.Value)
                {
                    decimal prezzo = Arrotondamenti.ArrotondamentoMatematico((decimal)rigaVendita["PrezzoUnitarioNoUM"], 2);
                    string udm = rigaVendita["UDMPrimaria.Nome"] != DBNull.Value ? (string)rigaVendita["UDMPrimaria.Nome"] : string.Empty;
                    string strValuta = stringaValuta;

                    switch (formato)
                    {
                        case FormatoDescrizioneRigaScontrino.CodiceQtaXPrezzoUnitarioUDM:
                        case FormatoDescrizioneRigaScontrino.DescrizioneQtaXPrezzoUnitarioUDM:
                        case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaQtaXPrezzoUnitarioUDM:
                        case FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitarioUDM:
                        // For QtaXPrezzoUnitario the first switch produced nothing in this case,
                        // because QuantitaUM is not 1, so the text is built only here.
                        case FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitario:
                        case FormatoDescrizioneRigaScontrino.CodiceQtaXPrezzoUnitarioUDMNoValuta:
                        case FormatoDescrizioneRigaScontrino.DescrizioneQtaXPrezzoUnitarioUDMNoValuta:
                        case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaQtaXPrezzoUnitarioUDMNoValuta:
                            string strTmp;
                            decimal qtaUM = 0;
                            qtaUM = (decimal) rigaVendita["QuantitaUM"];
                            if (string.IsNullOrEmpty(udm))
                                strTmp = qtaUM.ToString("#,##0.####");
                            else
                            {
                                strTmp = qtaUM.ToString("#,##0.####") +
                                    " " + udm;
                                strValuta = strValuta + "/" + udm + " ";
                            }
                            // The NoValuta variants drop the currency and the "/unit" suffix. They
                            // keep a trailing space so a prefixed description stays separated.
                            if (formato != FormatoDescrizioneRigaScontrino.CodiceQtaXPrezzoUnitarioUDMNoValuta
                                && formato != FormatoDescrizioneRigaScontrino.DescrizioneQtaXPrezzoUnitarioUDMNoValuta
                                && formato != FormatoDescrizioneRigaScontrino.DescrizioneSecondariaQtaXPrezzoUnitarioUDMNoValuta)
                                    strTmp = strTmp + " X " +
                                            prezzo.ToString("N") + " " + strValuta;
                            else
                                strTmp = strTmp + " X " +
                                        prezzo.ToString("N") + " ";
                            // The pure quantity formats replace the text; the others put quantity
                            // and price before the base text. Example: 0.75, "kg", 12.00, "EUR"
                            // and "Cheese" give "0.75 kg X 12.00 EUR/kg Cheese".
                            if (formato == FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitarioUDM || formato == FormatoDescrizioneRigaScontrino.QtaXPrezzoUnitario)
                                retVal = strTmp;
                            else
                                retVal = strTmp + retVal;
                            break;
                        case FormatoDescrizioneRigaScontrino.AutomaticoPrezzoUnitarioUDM:
                        case FormatoDescrizioneRigaScontrino.CodicePrezzoUnitarioUDM:
                        case FormatoDescrizioneRigaScontrino.DescrizionePrezzoUnitarioUDM:
                        case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaPrezzoUnitarioUDM:
                            // These formats add only the unit price, per unit when a unit name
                            // exists, after the base text. The quantity is not shown.
                            if (!string.IsNullOrEmpty(udm))
                                strValuta = strValuta + "/" + udm + " ";
                            retVal = retVal + " X " +
                                prezzo.ToString("N") + " " + strValuta;
                            break;
                        case FormatoDescrizioneRigaScontrino.AutomaticoPrezzoUnitarioUDMNoValuta:
                        case FormatoDescrizioneRigaScontrino.CodicePrezzoUnitarioUDMNoValuta:
                        case FormatoDescrizioneRigaScontrino.DescrizionePrezzoUnitarioUDMNoValuta:
                        case FormatoDescrizioneRigaScontrino.DescrizioneSecondariaPrezzoUnitarioUDMNoValuta:
                            // No currency, no unit and no trailing space follow the price here.
                            retVal = retVal + " X " +
                                prezzo.ToString("N");
                            break;
                        // Every other format, such as Codice, Descrizione or Matricola, keeps its
                        // base text unchanged even when QuantitaUM is not 1.
                        default:
                            break;
                    }
                }
            }
            // The out parameter is assigned on every path. It stays empty when wrapping is off or
            // the text fits on one line.
            righeDescrizioneEccesso = string.Empty;
            if (righeACapo)
            {
                //Suddivisione stringa
                string[] righe = Utility.SuddividiStringaInRighe(retVal, numCol);
                // Only the first piece stays in the returned text. Each later piece is added with
                // a leading "\r\n", so pieces A, B and C give "A" and "\r\nB\r\nC".
                retVal = righe[0];
                if (righe.Length > 1)
                    for (int i = 1; i < righe.Length; i++)
                    {
                        righeDescrizioneEccesso = righeDescrizioneEccesso + "\r\n" + righe[i];
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Drops the text before the first " + " or " - " marker. Each signed item then goes on its
        /// own line with its sign. With no marker at all, the result is an empty string.
        /// </summary>
        private string GetStringaVarianti(string s)
        {
            int i1 = s.IndexOf(" + ");
            int i2 = s.IndexOf(" - ");
            StringBuilder sb = new StringBuilder();
            if (i1 > -1 && i2 > -1)
            {
                // Set when " - " comes first, so the first item keeps its minus sign after the " +
                // " split. Example: "X - a + b" gives " - a" and then " + b".
                bool primoUnoMeno = false;
                if (i1 < i2)
                    s = s.Remove(0, i1);
                else
                {
                    s = s.Remove(0, i2);
                    primoUnoMeno = true;
                }
                // Example: "Pizza + ham - onion + olives" is cut to " + ham - onion + olives".
                // Splitting it gives "ham - onion" and "olives". The output lines are " + ham", "
                // - onion" and " + olives".
                string[] values = s.Split(new string[] { " + " }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string val in values)
                {
                    string[] meno = val.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                    if (primoUnoMeno)
                    {
                        sb.AppendLine(" - " + meno[0]);
                        primoUnoMeno = false;
                    }
                    else
                    {
                        sb.AppendLine(" + " + meno[0]);
                    }
                    // Any " - " parts inside a plus item each become their own minus line.
                    for (int i = 1; i < meno.Length; i++)
                    {
                        sb.AppendLine(" - " + meno[i]);
                    }
                }
            }
            else if (i1 > -1 && i2 == -1)
            {
                // Only plus markers: the text from the first " + " on is split, and each piece
                // gets a " + " prefix.
                s = s.Substring(i1, s.Length - i1);
                string[] values = s.Split(new string[] { " + " }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string val in values)
                {
                    sb.AppendLine(" + " + val);
                }
            }
            else if (i1 == -1 && i2 > -1)
            {
                // Only minus markers: same handling, with " - " as both separator and prefix.
                s = s.Substring(i2, s.Length - i2);
                string[] values = s.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string val in values)
                {
                    sb.AppendLine(" - " + val);
                }
            }
            return sb.ToString();
        }

        public static Dictionary<TipoCampoRigaCortesia, string> GetValoriRigheFisse(
            DataRow rigaTestata, DataTable dtElementi,
            int numColonne, 
            bool isAggiungiDettaglioVoci, Lingua lingua)
        {
            // Passes null as the third argument and forwards all other arguments unchanged to the
            // fuller overload.
            return GetValoriRigheFisse(rigaTestata, dtElementi, null, numColonne, isAggiungiDettaglioVoci, lingua);
        }
    }


}
