/*
 * Builds the XML file read by an external fiscal-printer program, then optionally starts that
 * program. Three writers each load an XML template embedded in the frwStampe assembly, keep one of
 * its three sections (fiscal receipt, non-fiscal receipt or printer command), fill it from a
 * ValoreStampa and save it to the printer settings' FullPathOutputFiscale. Because all three
 * writers use that same path, each call replaces the previous file. When PathProgrammaDaAvviare is
 * set, AvviaProgramma launches the program with the saved file's path. Two static helpers turn a
 * ValoreStampa into a JSON string through JsonMXRT and JavaScriptSerializer.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Xml;
using frwsys;

namespace ComFacadeGUI.FacadeComune
{
    public partial class PrinterManager
    {
        /// <summary>
        /// Fills the ScontrinoFiscale section from the header table (one row) and three detail
        /// tables. Detail[0] holds the sale lines, Detail[1] the VAT breakdown and Detail[2] the
        /// reversals. It then drops the other two sections, writes the file and may start the
        /// external program.
        /// </summary>
        private void CreaXmlDatiScontrinoFiscale(ValoreStampa valore)
        {
            // Moving cursor that points at the template section being filled. It is reassigned
            // before each block, so each block writes only into its own node.
            XmlNode XmlParametri;

            // Only the first header row is read; an empty header table throws before anything is
            // written.
            DataRow RigaTestata = valore.Testata.Tabella.Rows[0];
            // GetManifestResourceStream returns null when no resource has this name, and Load then
            // throws, so the resource name must match the embedded template exactly.
            Stream stream = Assembly.GetAssembly(typeof(frwStampe.GestoreStampantiFiscali)).GetManifestResourceStream("frwStampe.XMLStampantiFiscali.XMLDatiScontrino.xml");
            XmlDocument xmlDatiScontrino = new XmlDocument();
            xmlDatiScontrino.Load(stream);

            // The receipt counts as an approntamento unless the first detail table's title is
            // exactly "Piatti". The comparison is case-sensitive. Detail[0] must be a TableFacade,
            // or the `as` cast yields null and the property access throws. The flag picks which
            // header column names and which template nodes are used below.
            bool approntamento = (valore.Detail[0] as TableFacade).TitoloStampa != "Piatti";
            decimal totalePromozioni = 0;

            #region INFO SCONTRINO
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/InfoScontrino");
            // Fields read with ToString turn DBNull into empty text. Fields cast with (string)
            // need real string values, because DBNull there throws InvalidCastException.
            XmlParametri["Progressivo"].InnerText = RigaTestata["NumeroProgressivo"].ToString();
            XmlParametri["DataValidita"].InnerText = ((DateTime)RigaTestata["DataValidita"]).ToShortDateString();
            XmlParametri["NumeroCamera"].InnerText = RigaTestata["Camera.Numero"].ToString();
            XmlParametri["ListinoAttivo"].InnerText = (string)RigaTestata["ListinoAttivo.Nome"];
            XmlParametri["Nota"].InnerText = (string)RigaTestata["Nota"];
            // Each of the three promotion slots is written only when its name is non-empty. Its
            // value is added to totalePromozioni, which later feeds TotaleImporti/Promozione.
            if (!string.IsNullOrEmpty((string)RigaTestata["Promozione1.Nome"]))
            {
                XmlParametri["NomePromozione1"].InnerText = (string)RigaTestata["Promozione1.Nome"];
                // The stored type must unbox to PrinterManager.TipoPromozione. ToString gives the
                // member name, or the bare number for an undefined value.
                XmlParametri["TipoPromozione1"].InnerText = ((PrinterManager.TipoPromozione)RigaTestata["Promozione1.Tipo"]).ToString();
                // Plain assignment is enough because this is the first slot. Example: slot 1 = 5,
                // slot 2 with an empty name, slot 3 = 2.5 gives a total of 7.5.
                totalePromozioni = (decimal)RigaTestata["Promozione1.Valore"];
                XmlParametri["ValorePromozione1"].InnerText = RigaTestata["Promozione1.Valore"].ToString();
            }
            if (!string.IsNullOrEmpty((string)RigaTestata["Promozione2.Nome"]))
            {
                XmlParametri["NomePromozione2"].InnerText = (string)RigaTestata["Promozione2.Nome"];
                XmlParametri["TipoPromozione2"].InnerText = ((PrinterManager.TipoPromozione)RigaTestata["Promozione2.Tipo"]).ToString();
                totalePromozioni += (decimal)RigaTestata["Promozione2.Valore"];
                XmlParametri["ValorePromozione2"].InnerText = RigaTestata["Promozione2.Valore"].ToString();
            }
            if (!string.IsNullOrEmpty((string)RigaTestata["Promozione3.Nome"]))
            {
                XmlParametri["NomePromozione3"].InnerText = (string)RigaTestata["Promozione3.Nome"];
                XmlParametri["TipoPromozione3"].InnerText = ((PrinterManager.TipoPromozione)RigaTestata["Promozione3.Tipo"]).ToString();
                totalePromozioni += (decimal)RigaTestata["Promozione3.Valore"];
                XmlParametri["ValorePromozione3"].InnerText = RigaTestata["Promozione3.Valore"].ToString();
            }

            XmlParametri["ScontrinoParlante"].InnerText = (string)RigaTestata["IdScontrinoParlante"];
            // Table-service layout: hall, table and waiter are filled, and the counter nodes
            // NomeReparto and PuntoCassa are removed. Header columns use dotted names here.
            if (!approntamento)
            {
                XmlParametri["NomeSala"].InnerText = (string)RigaTestata["Tavolo.Sala.Nome"];
                XmlParametri["NumeroTavolo"].InnerText = (string)RigaTestata["Tavolo.Numero"];
                XmlParametri["Cameriere"].InnerText = (string)RigaTestata["Tavolo.Cameriere.Anagrafica.RagioneSociale"];
                // XmlParametri still points at InfoScontrino here. Both nodes must exist in the
                // template, since the indexer returns null for a missing child and
                // RemoveChild(null) throws.
                XmlParametri.RemoveChild(XmlParametri["NomeReparto"]);
                XmlParametri.RemoveChild(XmlParametri["PuntoCassa"]);
                XmlParametri["Operatore"].InnerText = (string)RigaTestata["Personale.Anagrafica.RagioneSociale"];

                #region INFO SOTTOCONTO
                // The customer-account block reads the same Sottoconto columns in both branches.
                XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/Sottoconto");
                XmlParametri["Nome"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Nome"];
                XmlParametri["RagioneSociale"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.RagioneSociale"];
                XmlParametri["Indirizzo"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Indirizzo"];
                XmlParametri["Cap"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Cap"];
                XmlParametri["Citta"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Citta"];
                XmlParametri["Provincia"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Provincia"];
                XmlParametri["PartitaIva"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.PartitaIva"];
                #endregion

                #region INFO AZIENDA
                // In this branch the company block comes from the Ristorante.* columns, including
                // the bank details reached through Ristorante.Anagrafica.Banca.
                XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/InfoAzienda");
                XmlParametri["Nome"].InnerText = (string)RigaTestata["Ristorante.Nome"];
                XmlParametri["RagioneSociale"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.RagioneSociale"];
                XmlParametri["Indirizzo"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Indirizzo"];
                XmlParametri["Cap"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Cap"];
                XmlParametri["Citta"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Citta"];
                XmlParametri["Provincia"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Provincia"];
                XmlParametri["PartitaIva"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.PartitaIva"];
                XmlParametri["BancaIban"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Iban"];
                XmlParametri["BancaNumeroCC"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.NumeroCC"];
                XmlParametri["BancaBban"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Bban"];
                XmlParametri["BancaAbi"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Banca.Abi"];
                XmlParametri["BancaCab"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Banca.Cab"];
                XmlParametri["BancaBic"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Banca.Bic"];
                XmlParametri["BancaRagioneSociale"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Banca.Anagrafica.RagioneSociale"];
                XmlParametri["BancaCitta"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Banca.Anagrafica.Citta"];
                XmlParametri["BancaIndirizzo"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Banca.Anagrafica.Indirizzo"];
                XmlParametri["BancaProvincia"].InnerText = (string)RigaTestata["Ristorante.Anagrafica.Banca.Anagrafica.Provincia"];
                #endregion INFO AZIENDA

            }
            else
            {
                // Counter layout: XmlParametri is still InfoScontrino. Column names here are flat
                // labels with spaces, such as "Punto cassa". NomeReparto is kept but never
                // written, so it keeps whatever text the template holds.
                XmlParametri["PuntoCassa"].InnerText = (string)RigaTestata["Punto cassa"];
                // Table-service nodes are removed, and each must exist in the template for
                // RemoveChild to succeed.
                XmlParametri.RemoveChild(XmlParametri["NomeSala"]);
                XmlParametri.RemoveChild(XmlParametri["NumeroTavolo"]);
                XmlParametri.RemoveChild(XmlParametri["Cameriere"]);
                XmlParametri["Operatore"].InnerText = (string)RigaTestata["Operatore Ragione sociale"];


                #region INFO SOTTOCONTO
                XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/Sottoconto");
                XmlParametri["Nome"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Nome"];
                XmlParametri["RagioneSociale"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.RagioneSociale"];
                XmlParametri["Indirizzo"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Indirizzo"];
                XmlParametri["Cap"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Cap"];
                XmlParametri["Citta"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Citta"];
                XmlParametri["Provincia"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.Provincia"];
                XmlParametri["PartitaIva"].InnerText = (string)RigaTestata["Sottoconto.Anagrafica.PartitaIva"];
                #endregion

                #region INFO AZIENDA
                // The company block comes from the flat "Azienda …" columns instead of the
                // Ristorante.* ones used by the table-service branch.
                XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/InfoAzienda");
                XmlParametri["Nome"].InnerText = (string)RigaTestata["Azienda Nome"];
                XmlParametri["RagioneSociale"].InnerText = (string)RigaTestata["Azienda Ragione sociale"];
                XmlParametri["Indirizzo"].InnerText = (string)RigaTestata["Azienda Indirizzo"];
                XmlParametri["Cap"].InnerText = (string)RigaTestata["Azienda Cap"];
                XmlParametri["Citta"].InnerText = (string)RigaTestata["Azienda Citta"];
                XmlParametri["Provincia"].InnerText = (string)RigaTestata["Azienda Provincia"];
                XmlParametri["PartitaIva"].InnerText = (string)RigaTestata["Azienda Partita Iva"];
                XmlParametri["BancaIban"].InnerText = (string)RigaTestata["Azienda Banca Iban"];
                XmlParametri["BancaNumeroCC"].InnerText = (string)RigaTestata["Azienda Numero CC"];
                XmlParametri["BancaBban"].InnerText = (string)RigaTestata["Azienda Banca Bban"];
                XmlParametri["BancaAbi"].InnerText = (string)RigaTestata["Azienda Banca Abi"];
                XmlParametri["BancaCab"].InnerText = (string)RigaTestata["Azienda Banca Cab"];
                XmlParametri["BancaBic"].InnerText = (string)RigaTestata["Azienda Banca Bic"];
                XmlParametri["BancaRagioneSociale"].InnerText = (string)RigaTestata["Azienda Banca Ragione sociale"];
                XmlParametri["BancaCitta"].InnerText = (string)RigaTestata["Azienda Banca citta"];
                XmlParametri["BancaIndirizzo"].InnerText = (string)RigaTestata["Azienda Banca indirizzo"];
                XmlParametri["BancaProvincia"].InnerText = (string)RigaTestata["Azienda Banca provincia"];
                #endregion INFO AZIENDA
            }
            #endregion INFO SCONTRINO

            #region INFO CLIENTE
            // Client fields use ToString, so a header with no linked client produces empty
            // elements instead of throwing.
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/InfoCliente");
            XmlParametri["Codice"].InnerText = RigaTestata["Cliente.Anagrafica.CodiceOperatore"].ToString();
            XmlParametri["RagioneSociale"].InnerText = RigaTestata["Cliente.Anagrafica.RagioneSociale"].ToString();
            XmlParametri["Indirizzo"].InnerText = RigaTestata["Cliente.Anagrafica.Indirizzo"].ToString();
            XmlParametri["Cap"].InnerText = RigaTestata["Cliente.Anagrafica.Cap"].ToString();
            XmlParametri["Citta"].InnerText = RigaTestata["Cliente.Anagrafica.Citta"].ToString();
            XmlParametri["Provincia"].InnerText = RigaTestata["Cliente.Anagrafica.Provincia"].ToString();
            XmlParametri["PartitaIva"].InnerText = RigaTestata["Cliente.Anagrafica.PartitaIva"].ToString();
            #endregion Cliente

            #region TOTALI IMPORTI
            // Most totals are copied as stored and formatted with the current culture. Promozione
            // is the sum built from the three promotion slots above, not a header column.
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/TotaleImporti");
            XmlParametri["BuoniPasto"].InnerText = RigaTestata["ImportoBuoniPasto"].ToString();
            XmlParametri["Promozione"].InnerText = totalePromozioni.ToString();
            XmlParametri["Ricevuto"].InnerText = RigaTestata["Ricevuto"].ToString();
            XmlParametri["Resto"].InnerText = RigaTestata["Resto"].ToString();
            XmlParametri["Sconto"].InnerText = RigaTestata["Sconto"].ToString();
            XmlParametri["Servizio"].InnerText = RigaTestata["Servizio"].ToString();
            XmlParametri["ServizioPercentuale"].InnerText = RigaTestata["ServizioPercentuale"].ToString();
            XmlParametri["Sospeso"].InnerText = RigaTestata["Sospeso"].ToString();;
            XmlParametri["TotaleDaPagare"].InnerText = RigaTestata["TotaleDaPagare"].ToString();
            XmlParametri["TotaleDocumento"].InnerText = RigaTestata["TotaleDocumento"].ToString();
            XmlParametri["TotaleImponibile"].InnerText = RigaTestata["TotaleImponibile"].ToString();
            XmlParametri["TotaleIncassato"].InnerText = RigaTestata["TotaleIncassato"].ToString();
            XmlParametri["TotaleIva"].InnerText = RigaTestata["TotaleIva"].ToString();
            XmlParametri["TotalePagato"].InnerText = RigaTestata["TotalePagato"].ToString();
            XmlParametri["TotaleStorno"].InnerText = RigaTestata["TotaleStorno"].ToString();
            #endregion TOTALI IMPORTI

            #region RIGHE VENDITE
            // RemoveAll clears the template's sample children and attributes. The loop then adds
            // one RigaVenditaArticolo per sale row, in table order.
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/RigheVendite");
            XmlParametri.RemoveAll();
            foreach (DataRow riga in (valore.Detail[0] as TableFacade).Tabella.Rows)
            {
                XmlElement NewParametro = xmlDatiScontrino.CreateElement("RigaVenditaArticolo");
                NewParametro.SetAttribute("Descrizione", riga["Descrizione"].ToString());
                NewParametro.SetAttribute("Quantita", riga["Quantita"].ToString());

                // A null unit price is written as "0" instead of the empty text ToString would
                // give, so the reader always gets a number here.
                if (riga["PrezzoUnitario"] == DBNull.Value)
                {
                    NewParametro.SetAttribute("PrezzoUnitario", "0");
                }
                else
                {
                    NewParametro.SetAttribute("PrezzoUnitario", riga["PrezzoUnitario"].ToString());
                }

                NewParametro.SetAttribute("Reparto", riga["RepartoStampaFiscale"].ToString());
                NewParametro.SetAttribute("Sconto", riga["Sconto"].ToString());
                NewParametro.SetAttribute("DescrizioneSconto", riga["DescrizioneSconto"].ToString());

                XmlParametri.AppendChild(NewParametro);
            }
            // VAT breakdown from Detail[1]: one Scorporo per rate, with an always-empty
            // description.
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/RigheScorporo");
            XmlParametri.RemoveAll();
            foreach (DataRow riga in (valore.Detail[1] as TableFacade).Tabella.Rows)
            {
                XmlElement NewParametro = xmlDatiScontrino.CreateElement("Scorporo");
                NewParametro.SetAttribute("Descrizione", string.Empty);
                NewParametro.SetAttribute("Percentuale", riga["IvaPercentuale"].ToString());
                NewParametro.SetAttribute("Imponibile", riga["Imponibile"].ToString());
                NewParametro.SetAttribute("Euro", riga["IvaEuro"].ToString());
                XmlParametri.AppendChild(NewParametro);
            }

            // Reversals from Detail[2] are written as lines of quantity 1 whose unit price is the
            // row's Importo. Example: Importo 3.50 becomes one unit at 3.50.
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale/RigheStorni");
            XmlParametri.RemoveAll();
            foreach (DataRow riga in (valore.Detail[2] as TableFacade).Tabella.Rows)
            {
                XmlElement NewParametro = xmlDatiScontrino.CreateElement("StornoVenditaArticolo");
                NewParametro.SetAttribute("Descrizione", riga["Descrizione"].ToString());
                NewParametro.SetAttribute("Quantita", "1");
                NewParametro.SetAttribute("PrezzoUnitario", riga["Importo"].ToString());
                NewParametro.SetAttribute("Reparto", riga["RepartoFiscale"].ToString());
                XmlParametri.AppendChild(NewParametro);
            }
            #endregion RIGHE VENDITE

            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoNonFiscale");
            // Removing from ChildNodes[1] works only while the root element is the document's
            // second top-level node. The template must keep exactly one node ahead of the root, or
            // RemoveChild throws.
            xmlDatiScontrino.ChildNodes[1].RemoveChild(XmlParametri);
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ComandoFiscale");
            xmlDatiScontrino.ChildNodes[1].RemoveChild(XmlParametri);

            // Any previous output at the shared path is removed before saving, so the external
            // program reads only this receipt.
            if (File.Exists(valore.ImpostazioniStampante.FullPathOutputFiscale))
            {
                File.Delete(valore.ImpostazioniStampante.FullPathOutputFiscale);
            }
            xmlDatiScontrino.Save(valore.ImpostazioniStampante.FullPathOutputFiscale);

            // The external program is started only when a command line is configured. Otherwise
            // the file is just left at the output path.
            if (!string.IsNullOrEmpty(valore.ImpostazioniStampante.PathProgrammaDaAvviare))
            {
                // Avvio il programma esterno per stampare lo scontrino il pathInstallazione+CmdScrittura riceve il suo come parametro.
                AvviaProgramma(valore.ImpostazioniStampante.PathProgrammaDaAvviare, valore.ImpostazioniStampante.FullPathOutputFiscale);
            }
        }

        /// <summary>
        /// Writes a non-fiscal receipt: each string of StringaDaStampare becomes one
        /// RigaNonFiscale, in array order. The fiscal and command sections are dropped.
        /// </summary>
        private void CreaXmlDatiScontrinoNonFiscale(ValoreStampa valore)
        {
            // A null array throws at the foreach. An empty one leaves an empty ScontrinoNonFiscale
            // element.
            string[] valoreAStampare = valore.StringaDaStampare;
            XmlNode XmlParametri;

            Stream stream = Assembly.GetAssembly(typeof(frwStampe.GestoreStampantiFiscali)).GetManifestResourceStream("frwStampe.XMLDatiScontrino.xml");
            XmlDocument xmlDatiScontrino = new XmlDocument();
            xmlDatiScontrino.Load(stream);

            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoNonFiscale");
            // Clears the template's sample lines so that only the given strings end up in the
            // section.
            XmlParametri.RemoveAll();
            foreach (string riga in valoreAStampare)
            {
                XmlElement NewParametro = xmlDatiScontrino.CreateElement("RigaNonFiscale");
                NewParametro.SetAttribute("Descrizione", riga);
                XmlParametri.AppendChild(NewParametro);
            }

            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale");
            // Same rule as the other writers: the root must be the document's second top-level
            // node.
            xmlDatiScontrino.ChildNodes[1].RemoveChild(XmlParametri);
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ComandoFiscale");
            xmlDatiScontrino.ChildNodes[1].RemoveChild(XmlParametri);  // Cancello il nodo di comando fiscale che dovrebbe gia` esistere

            // Same shared output path as the fiscal receipt, so this file replaces any earlier
            // one.
            if (File.Exists(valore.ImpostazioniStampante.FullPathOutputFiscale))
            {
                File.Delete(valore.ImpostazioniStampante.FullPathOutputFiscale);
            }
            xmlDatiScontrino.Save(valore.ImpostazioniStampante.FullPathOutputFiscale);

            if (!string.IsNullOrEmpty(valore.ImpostazioniStampante.PathProgrammaDaAvviare))
            {
                // Avvio il programma esterno per stampare lo scontrino il pathInstallazione+CmdScrittura riceve il suo come parametro.
                AvviaProgramma(valore.ImpostazioniStampante.PathProgrammaDaAvviare, valore.ImpostazioniStampante.FullPathOutputFiscale);
            }
        }

        /// <summary>
        /// Writes a single printer command into ComandoFiscale after dropping both receipt
        /// sections. It then saves and may launch the program like the other writers. The element
        /// name chosen depends on valore.Comando.
        /// </summary>
        private void CreaXmlDatiComando(ValoreStampa valore)
        {
            XmlNode XmlParametri;

            Stream stream = Assembly.GetAssembly(typeof(frwStampe.GestoreStampantiFiscali)).GetManifestResourceStream("frwStampe.XMLDatiScontrino.xml");
            XmlDocument xmlDatiScontrino = new XmlDocument();
            xmlDatiScontrino.Load(stream);

            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoFiscale");
            xmlDatiScontrino.ChildNodes[1].RemoveChild(XmlParametri);
            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ScontrinoNonFiscale");
            xmlDatiScontrino.ChildNodes[1].RemoveChild(XmlParametri);

            XmlParametri = xmlDatiScontrino.DocumentElement.SelectSingleNode("ComandoFiscale");
            // The template's sample children are cleared, so the section carries only the element
            // the switch appends.
            XmlParametri.RemoveAll();
            // Four commands append one empty element named after the command.
            // StampaDocumentoFiscale adds Reso lines only for a return document; for any other
            // document type it leaves ComandoFiscale empty, but the file is still saved.
            switch (valore.Comando)
            {
                case ComandoFiscale.LetturaReparti:
                    {
                        XmlElement NewParametro = xmlDatiScontrino.CreateElement("LetturaReparti");
                        XmlParametri.AppendChild(NewParametro);
                        break;
                    }
                case ComandoFiscale.ChiusuraGiornaliera:
                    {
                        XmlElement NewParametro = xmlDatiScontrino.CreateElement("ChiusuraGiornaliera");
                        XmlParametri.AppendChild(NewParametro);
                        break;
                    }
                case ComandoFiscale.AperturaCassetto:
                    {
                        XmlElement NewParametro = xmlDatiScontrino.CreateElement("AperturaCassetto");
                        XmlParametri.AppendChild(NewParametro);
                        break;
                    }
                case ComandoFiscale.AnnullaScontrino:
                    {
                        XmlElement NewParametro = xmlDatiScontrino.CreateElement("AnnullaScontrino");
                        XmlParametri.AppendChild(NewParametro);
                        break;
                    }
                case ComandoFiscale.StampaDocumentoFiscale:
                    {
                        // Returns are printed line by line from a detail table, each line's total
                        // becoming the amount to refund.
                        if (valore.TipoDocFiscale == TipoDocumentoFiscale.Reso)
                        {
                            decimal ricevuto = (decimal)valore.Testata.Tabella.Rows[0]["Ricevuto"];
                            TableFacade Detail = null;
                            // The loop does not stop at a match, so the last table titled "Piatti"
                            // wins. Only when none exists is the last "Articoli" table used.
                            foreach (TableFacade detail in valore.Detail)
                            {
                                if (detail.TitoloStampa == "Piatti")
                                    Detail = detail;
                            }
                            if (Detail == null)
                            {
                                foreach (TableFacade detail in valore.Detail)
                                {
                                    if (detail.TitoloStampa == "Articoli")
                                        Detail = detail;
                                }
                            }
                            // With neither table present, no Reso is added and the empty command
                            // is still written.
                            if (Detail != null)
                            {
                                foreach (DataRow Riga in Detail.Tabella.Rows)
                                {
                                    string Descrizione;
                                    // Only the returned line text is used; the Descrizione out
                                    // value is discarded.
                                    string RigaVendita = GetDescrizioneVendita(Riga, valore.ImpostazioniStampante.FormatoRigaScontrino, true, valore.StringaValuta, mLingua, false, 0, out Descrizione);
                                    int Reparto = (int)Riga["RepartoStampaFiscale"];
                                    // The row total, not a unit price, is taken: a row of 2 × 4.00
                                    // gives 8.00. RepartoStampaFiscale and TotaleDiRiga must hold
                                    // int and decimal values for these unboxing casts.
                                    decimal PrezzoUnitario = (decimal)(Riga["TotaleDiRiga"]);
                                    XmlElement NewParametro = xmlDatiScontrino.CreateElement("Reso");
                                    NewParametro.SetAttribute("Descrizione", RigaVendita);
                                    // "N" uses the current culture with two decimals and group
                                    // separators. In en-US, 1234.5 becomes "1,234.50".
                                    NewParametro.SetAttribute("Importo", PrezzoUnitario.ToString("N"));
                                    NewParametro.SetAttribute("Reparto", Reparto.ToString());
                                    XmlParametri.AppendChild(NewParametro);
                                }
                            }
                        }
                        break;
                    }
                // Display messages and any unknown command throw before the file is touched, so no
                // output is written and no program is started.
                case ComandoFiscale.VisualizzaMessaggioDisplay:
                default:
                    throw new Exception("CreaXmlDatiComando: Comando non valido");
            }

            // Replaces any earlier output at the shared path before saving the command.
            if (File.Exists(valore.ImpostazioniStampante.FullPathOutputFiscale))
            {
                File.Delete(valore.ImpostazioniStampante.FullPathOutputFiscale);
            }
            xmlDatiScontrino.Save(valore.ImpostazioniStampante.FullPathOutputFiscale);

            if (!string.IsNullOrEmpty(valore.ImpostazioniStampante.PathProgrammaDaAvviare))
            {
                // Avvio il programma esterno per stampare lo scontrino il pathInstallazione+CmdScrittura riceve il suo come parametro.
                AvviaProgramma(valore.ImpostazioniStampante.PathProgrammaDaAvviare, valore.ImpostazioniStampante.FullPathOutputFiscale);
            }
        }

        /// <summary>
        /// Splits a configured command line into the executable and its arguments, then starts it
        /// without waiting for it to exit.
        /// </summary>
        private void AvviaProgramma(string pathApplicazione, string pathFile)
        {
            // The executable path ends at the first ".exe", matched case-sensitively. Example:
            // "C:\Tools\drv.exe /p [NomeFile]" gives cmdEsterno "C:\Tools\drv.exe". Without
            // ".exe", IndexOf returns -1 and the cut falls after the third character.
            string cmdEsterno = pathApplicazione.Substring(0, pathApplicazione.IndexOf(".exe") + 4);
            // Whatever follows ".exe", trimmed, becomes the argument template. In the example
            // above this is "/p [NomeFile]".
            string parametri = pathApplicazione.Remove(0, pathApplicazione.IndexOf(".exe") + 4).Trim();

            Process proc = new Process();
            proc.StartInfo.FileName = cmdEsterno;
            // The program runs from its own folder, so relative paths it uses resolve there.
            proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(cmdEsterno);
            // If the arguments contain the [NomeFile] placeholder, the file path goes exactly
            // where the placeholder is; otherwise it is appended.
            if (parametri.IndexOf("[NomeFile]") >= 0)
            {
                // The placeholder becomes {0} for string.Format. Example: "/p [NomeFile]" with
                // "C:\out\s.xml" gives "/p C:\out\s.xml". Any other brace in the configured
                // arguments makes Format throw FormatException.
                proc.StartInfo.Arguments = string.Format(parametri.Replace("[NomeFile]", "{0}"), pathFile);
            }
            else
            {
                // With empty arguments this yields a leading space before the path, e.g. "
                // C:\out\s.xml".
                proc.StartInfo.Arguments = parametri + " " + pathFile;
            }
            // Start returns as soon as the process is launched, so the caller goes on while the
            // printer program is still reading the file.
            proc.Start();
        }

        /// <summary>
        /// JavaScriptSerializer writes the object's public properties and fields as a JSON object.
        /// </summary>
        public static string JsonMXRTToJsonString(JsonMXRT jsonMXRT)
        {
            return new JavaScriptSerializer().Serialize(jsonMXRT);
        }

        /// <summary>
        /// Converts the print value into a JsonMXRT using the installation path and language, then
        /// serializes it. Unlike the XML writers, it produces no file and starts no program.
        /// </summary>
        public static string ValoreStampaToJsonString(ValoreStampa valore, string pathInstallazione, frwsys.Lingua lingua)
        {
            return PrinterManager.JsonMXRTToJsonString(ValoreStampaToJsonMXRT(valore, pathInstallazione, lingua));
        }
    }
}
