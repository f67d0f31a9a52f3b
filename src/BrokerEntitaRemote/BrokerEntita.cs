/*
 * Converts business entities to and from XML requests for a remote broker facade, and also
 * forwards a few typed calls to that facade unchanged. The constructor must run first. It points
 * the client channel at the facade's URL, creates the proxy, fetches the facade's public RSA key
 * and encrypts a login. Every later call reuses that login: as a DatiLogin object for the typed
 * calls, or as Base64 text inside the XML envelopes. Leggi builds a GET envelope with
 * ScriviRichiestaGet, sends it through RichiestaServizio, and DeserializzaGet turns the reply into
 * one entity or a list, creating classes by name from the business assembly. The two Scrivi
 * overloads serialize entities with SerializzaEntita, check their logical-key properties, and only
 * then send a PutEntita envelope.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using ComFacadeGUI.FacadeComune;
using ComFacadeGUI.Starter;
using frwComFacGui;
using frwsys;
using ComFacadeGUI.FacadeComune.Protocollo;
using System.Runtime.Remoting;
using System.Collections.Generic;

namespace BrokerEntitaRemote
{
    /// <summary>
    /// Incapsula la lettura e la scrittura delle entita tramite il broker service remoto
    /// </summary>

    public class BrokerEntita
    {
        /// <summary>
        /// Assembly searched for entity and list classes by the name "EntitaBusiness." plus an XML
        /// element name. DeserializzaGet, DeserializzaEntita and GetTipoEnumerazione all depend on
        /// it, so every type named in a reply must exist there.
        /// </summary>
        private System.Reflection.Assembly assemblyEntitaBusiness;
        private DatiConnessione datiConnessione;
        /// <summary>
        /// Remote proxy used by every public method. It is created only after ConfiguraCanaleClient
        /// has been given the facade's URL.
        /// </summary>
        private BrokerFacade mBrokerFacade;
        /// <summary>
        /// Base64 form of the encrypted login, written as the text of the DatiLogin element in
        /// every XML envelope that Leggi and Scrivi send.
        /// </summary>
        private string mStringaLogin;
        /// <summary>
        /// The same encrypted bytes as mStringaLogin, wrapped for the typed calls LeggiLista and
        /// GetProgressivi.
        /// </summary>
        private DatiLogin mDatiLogin;

        /// <summary>
        /// The order of these steps matters. The channel is configured before the proxy is created,
        /// and the public key is requested from that proxy before anything is encrypted. The
        /// constructor therefore already makes a remote call.
        /// </summary>
        public BrokerEntita(DatiConnessione parDatiConnessione, Assembly parAssembly)
        {
            this.assemblyEntitaBusiness = parAssembly;
            this.datiConnessione = parDatiConnessione;
            UtilityComFacGui.ConfiguraCanaleClient(parDatiConnessione.Canale + @"://" + parDatiConnessione.Indirizzo + ":" + parDatiConnessione.Porta + @"/" + "BrokerFacade", false);
            this.mBrokerFacade = new BrokerFacade();
            // The result of GetChiavePubblica is cast to RSAParameters and used by CriptaMessaggio
            // to encrypt the login text. The cast fails at run time if the facade returns any
            // other type.
            byte[] datiCifrati = UtilityStarter.CriptaMessaggio((RSAParameters)this.mBrokerFacade.GetChiavePubblica(), "<password>");
            // Both login forms come from one array, so the typed calls and the XML requests carry
            // identical credentials.
            this.mDatiLogin = new DatiLogin(datiCifrati);
            this.mStringaLogin = Convert.ToBase64String(datiCifrati);
        }

        /// <summary>
        /// Sends the request object directly to the facade's query service with the typed login. No
        /// XML is built or parsed on this path; the DataTable comes back as the service returns it.
        /// </summary>
        public DataTable LeggiLista(RichiestaLista richiesta)
        {
            return this.mBrokerFacade.ServiceExecuteQuery(this.mDatiLogin, richiesta);
        }
        /// <summary>
        /// Legge i progressivi dei codici articolo
        /// </summary>
        /// <param name="codiciArticolo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public Dictionary<String, ValoreProgressivi> GetProgressivi(List<String> codiciArticolo, string nomeMagazzino, DateTime data)
        {
            // Pure delegation. The article codes, warehouse name and date go to the service
            // unchanged with the typed login, and the dictionary it returns is passed straight
            // back to the caller.
            return this.mBrokerFacade.ServiceGetProgressivi(this.mDatiLogin, codiciArticolo, nomeMagazzino, data);
        }

        /// <summary>
        /// Legge la entita o la lista passata come attributo in output, i filtri vengono passati come attributo
        /// </summary>
        /// <param name="tipoEntita">tipo della entita/lista da leggere</param>
        /// <param name="fitri">filtri</param>
        /// <param name="entita">entita in output</param>
        /// <param name="lista">lista in output</param>
        public void Leggi(string tipoEntita,
                          ISelezione[] fitri,
                          out IEntita entita,
                          out ILista lista)
        {
            // Three dependent steps. The filters become a GetEntita envelope carrying the Base64
            // login, the facade returns XML text, and DeserializzaGet decides from that reply
            // whether to fill entita or lista. The other output is left null.
            string xmlRichiestaGet = this.ScriviRichiestaGet(tipoEntita, fitri, this.mStringaLogin);
            string risposta = this.mBrokerFacade.RichiestaServizio(xmlRichiestaGet);
            this.DeserializzaGet(tipoEntita, risposta, out entita, out lista);
        }
        
        /// <summary>
        /// Deserializza la risposta xml del broker in una entita o in una lista
        /// </summary>
        /// <param name="tipoEntita"></param>
        /// <param name="testo"></param>
        /// <returns></returns>
        private void DeserializzaGet(string tipoEntita,
                                     string testo,
                                     out IEntita entita,
                                     out ILista lista)
        {
            // Both outputs start as null so that every path leaves them assigned. This includes a
            // reply that has no DatiRisposta element at all.
            entita = null;
            lista = null;
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs that the reply
            // text might reference.
            doc.XmlResolver = null;
            doc.Load(new StringReader(testo));

            // Only children of the root named DatiRisposta are processed. If several are present,
            // each one overwrites the outputs and the last one wins.
            foreach (XmlNode nodo in doc.DocumentElement.ChildNodes)
            {
                if (nodo.Name == "DatiRisposta")
                {
                    // An empty DatiRisposta means nothing was found, so both outputs stay null.
                    if (nodo.ChildNodes.Count == 0)
                    {
                        entita = null;
                        lista = null;
                    }
                    else if (nodo.ChildNodes[0].ChildNodes.Count == 1 && tipoEntita != "Lista" + nodo.ChildNodes[0].ChildNodes[0].Name)
                    {
                        entita = this.DeserializzaEntita(nodo.ChildNodes[0].ChildNodes[0]);
                        //caso di entita
                        lista = null;
                    }
                    else
                    {
                        // The list class name is derived from the first item's element name, so
                        // every item is expected to be of that entity type. For example, <Ordine>
                        // items give "ListaOrdine".
                        string nomeLista = "Lista" + nodo.ChildNodes[0].ChildNodes[0].Name;
                        // The list class is resolved as "EntitaBusiness." plus nomeLista and
                        // created through its public parameterless constructor. If the assembly
                        // has no such class, GetType returns null and the chained call throws
                        // NullReferenceException.
                        lista = (ILista)assemblyEntitaBusiness.GetType("EntitaBusiness." + nomeLista).GetConstructor(System.Type.EmptyTypes).Invoke(new object[] { });
                        foreach (XmlNode nodoEntita in nodo.ChildNodes[0].ChildNodes)
                        {
                            // Add is looked up by name at run time on the concrete list class.
                            // That class therefore needs a public Add method that accepts the
                            // IEntita returned by DeserializzaEntita.
                            lista.GetType().InvokeMember("Add",
                                                           BindingFlags.InvokeMethod,
                                                           null,
                                                           lista,
                                                           new object[] { this.DeserializzaEntita(nodoEntita) });
                        }
                        entita = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the TipoEnumerazione attribute of the node and resolves its value as
        /// "EntitaBusiness." plus that name. If the attribute is missing, ErroreInterno is thrown.
        /// If the name matches no type, null is returned and the following Enum.Parse fails.
        /// </summary>
        private Type GetTipoEnumerazione(XmlNode nodo)
        {
            foreach (XmlAttribute attributo in nodo.Attributes)
            {
                if (attributo.Name == "TipoEnumerazione")
                {
                    return this.assemblyEntitaBusiness.GetType("EntitaBusiness." + attributo.Value);
                }
            }
            throw new ErroreInterno("BrokerEntita.GetTipoEnumerazione caso non previsto");
        }

        /// <summary>
        /// Pairs a flattened property name, such as "Indirizzo_Citta", with an already converted
        /// value. ScriviPercorsi fills these and DeserializzaEntita assigns them to the entity by
        /// name.
        /// </summary>
        public struct PercorsoValore
        {
            public string percorso;
            public Object valore;
        }


        /// <summary>
        /// Maps the text of the node's TipoAttributo attribute to the TipoAttributo enum. The
        /// comparison is exact and case-sensitive, so "intero" is not "Intero". An unknown value
        /// and a missing attribute throw ErroreInterno with different messages, which helps tell
        /// the two cases apart.
        /// </summary>
        private TipoAttributo GetTipoAttributo(XmlNode nodo)
        {
            // Only the first attribute named TipoAttributo counts, because the method returns or
            // throws as soon as it finds one.
            foreach (XmlAttribute attributo in nodo.Attributes)
            {
                if (attributo.Name == "TipoAttributo")
                {
                    if (attributo.Value == "Entita")
                    {
                        return TipoAttributo.Entita;
                    }
                    else if (attributo.Value == "ListaDetail")
                    {
                        return TipoAttributo.ListaDetail;
                    }
                    else if (attributo.Value == "ListaAssociativa")
                    {
                        return TipoAttributo.ListaAssociativa;
                    }
                    else if (attributo.Value == "Intero")
                    {
                        return TipoAttributo.Intero;
                    }
                    else if (attributo.Value == "Decimale")
                    {
                        return TipoAttributo.Decimale;
                    }
                    else if (attributo.Value == "Lungo")
                    {
                        return TipoAttributo.Lungo;
                    }
                    else if (attributo.Value == "Booleano")
                    {
                        return TipoAttributo.Booleano;
                    }
                    else if (attributo.Value == "ByteArray")
                    {
                        return TipoAttributo.ByteArray;
                    }
                    else if (attributo.Value == "Stringa")
                    {
                        return TipoAttributo.Stringa;
                    }
                    else if (attributo.Value == "Data")
                    {
                        return TipoAttributo.Data;
                    }
                    else if (attributo.Value == "Enumerazione")
                    {
                        return TipoAttributo.Enumerazione;
                    }
                    else
                    {
                        throw new ErroreInterno("BrokerEntita.GetTipoAttributo caso non previsto");
                    }
                }
            }
            throw new ErroreInterno("BrokerEntita.GetTipoAttributo errore dato mancante");
        }

        /// <summary>
        /// Walks a nested element recursively and records one PercorsoValore per text leaf, joining
        /// element names with "_". Called on &lt;Indirizzo&gt; with percorso "", a child &lt;Citta
        /// TipoAttributo="Stringa"&gt;Roma&lt;/Citta&gt; recurses with percorso "Indirizzo", and
        /// its text yields path "Indirizzo_Citta" with value "Roma". This is the reverse of the "_"
        /// splitting in SerializzaEntita.
        /// </summary>
        private void ScriviPercorsi(XmlNode nodo, ArrayList vettorePercorsiValore, string percorso)
        {
            // A node without children adds nothing, so an empty nested element sets no properties.
            if (nodo.HasChildNodes)
            {
                foreach (XmlNode nodoFiglio in nodo.ChildNodes)
                {
                    // The node types are compared exactly. Elements recurse, text nodes become
                    // values, and any other node kind (CDATA, comment, preserved whitespace)
                    // throws ErroreInterno.
                    if (nodoFiglio.GetType() == typeof(XmlElement))
                    {
                        if (percorso == string.Empty)
                        {
                            // The top call passes an empty path, so the first level contributes
                            // only its own name and gets no leading "_".
                            ScriviPercorsi(nodoFiglio, vettorePercorsiValore, nodo.Name);
                        }
                        else
                        {
                            ScriviPercorsi(nodoFiglio, vettorePercorsiValore, percorso + "_" + nodo.Name);
                        }
                    }
                    else if (nodoFiglio.GetType() == typeof(XmlText))
                    {
                        // Reached for a text child. The path names the element that holds the
                        // text, so the value belongs to nodo itself, not to nodoFiglio.
                        PercorsoValore v = new PercorsoValore();
                        if (percorso == string.Empty)
                        {
                            v.percorso = nodo.Name;
                        }
                        else
                        {
                            v.percorso = percorso + "_" + nodo.Name;
                        }

                        // The type is read from the leaf element holding the text, so every leaf
                        // must carry its own TipoAttributo attribute. If the starting node holds
                        // text directly, its type is Entita, which falls to the default case and
                        // throws.
                        TipoAttributo tipo = this.GetTipoAttributo(nodo);

                        switch (tipo)
                        {
                            case TipoAttributo.Enumerazione:
                                Type tipoEnu = this.GetTipoEnumerazione(nodo);
                                // The enum text must match a member name exactly, or be a number.
                                // The enum type comes from the same leaf's TipoEnumerazione
                                // attribute.
                                v.valore = Enum.Parse(tipoEnu, nodo.InnerText);
                                break;
                            case TipoAttributo.Booleano:
                                // Convert.ToBoolean accepts "True" or "False" in any letter case.
                                // This matches the bool ToString output that SerializzaEntita
                                // writes.
                                v.valore = Convert.ToBoolean(nodo.InnerText);
                                break;
                            case TipoAttributo.ByteArray:
                                v.valore = Convert.FromBase64String(nodo.InnerText);
                                break;
                            case TipoAttributo.Data:
                                // Convert.ToDateTime and Convert.ToDecimal parse with the current
                                // thread culture. The text must therefore follow that culture's
                                // format. SerializzaEntita writes these types with the it-IT
                                // culture.
                                v.valore = Convert.ToDateTime(nodo.InnerText);
                                break;
                            case TipoAttributo.Stringa:
                                v.valore = nodo.InnerText;
                                break;
                            case TipoAttributo.Intero:
                                v.valore = Convert.ToInt32(nodo.InnerText);
                                break;
                            case TipoAttributo.Lungo:
                                v.valore = Convert.ToInt64(nodo.InnerText);
                                break;
                            case TipoAttributo.Decimale:
                                v.valore = Convert.ToDecimal(nodo.InnerText);
                                break;
                            default:
                                throw new ErroreInterno("BrokerEntita.ScriviPercorsi caso non previsto");
                        }
                        // Leaves are collected in document order. If two leaves produce the same
                        // path, the property is later set twice and the last value wins.
                        vettorePercorsiValore.Add(v);
                    }
                    else
                    {
                        throw new ErroreInterno("BrokerEntita.ScriviPercorso caso non gestito");
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one entity from its element. The element name selects the class in
        /// EntitaBusiness, which is created through its parameterless constructor. Each child
        /// element either sets a property or fills a list, according to its TipoAttributo. Nested
        /// entities and list items are handled by recursing into this same method.
        /// </summary>
        private IEntita DeserializzaEntita(System.Xml.XmlNode nodoEntita)
        {
            string nomeEntita = nodoEntita.Name;
            IEntita entita = (IEntita)assemblyEntitaBusiness.GetType("EntitaBusiness." + nomeEntita).GetConstructor(System.Type.EmptyTypes).Invoke(new object[] { });
            foreach (XmlNode nodoAttributoEntita in nodoEntita.ChildNodes)
            {
                // The type is read before the empty-text check. A child without a TipoAttributo
                // attribute therefore throws even when it carries no value.
                TipoAttributo tipoAttributo = this.GetTipoAttributo(nodoAttributoEntita);
                // Looked up by the child's element name. The Entita branch does not use this
                // property and instead sets the flattened names from ScriviPercorsi.
                PropertyInfo informazioniAttributo = entita.GetType().GetProperty(nodoAttributoEntita.Name);
                // InnerText joins all descendant text. A child with no text anywhere beneath it is
                // skipped and keeps whatever value the entity's constructor gave it. This also
                // means a list element whose items contain no text is not filled.
                if (!string.IsNullOrEmpty(nodoAttributoEntita.InnerText))
                {
                    switch (tipoAttributo)
                    {
                        // No data is read for these two types; the case only keeps them out of the
                        // default error.
                        case TipoAttributo.EntitaAssociativa:
                            //lista associativa sempre vuoto
                            break;
                        case TipoAttributo.EntitaDetail:
                            //lista detail sempre vuoto
                            break;
                        // A nested value is not built as a separate object. Its leaves are set as
                        // flattened properties of the outer entity. For example,
                        // <Indirizzo><Citta> becomes property Indirizzo_Citta.
                        case TipoAttributo.Entita:
                            ArrayList vettorePercorsiValore = new ArrayList();
                            this.ScriviPercorsi(nodoAttributoEntita, vettorePercorsiValore, "");
                            foreach (PercorsoValore v in vettorePercorsiValore)
                            {
                                // Each flattened path must exist as a settable property on the
                                // entity. Reflection accepts a boxed int for an int? property, so
                                // the converted values fit the nullable properties that
                                // SerializzaEntita expects.
                                entita.GetType().InvokeMember(v.percorso,
                                            BindingFlags.SetProperty,
                                            null,
                                            entita,
                                            new object[] { v.valore });
                            }

                            break;
                        case TipoAttributo.ListaAssociativa:
                            // The list is not created here. The current list instance is read from
                            // the property and filled. The entity's constructor must therefore
                            // have created it, or the Add call below has no target.
                            object dettaglio1 = entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                                   BindingFlags.GetProperty,
                                                                   null,
                                                                   entita,
                                                                   new object[] { });
                            // Each child element is a complete entity whose element name is its
                            // class name. It is rebuilt recursively and added in document order.
                            foreach (XmlNode nodoEntitaAssociativa in nodoAttributoEntita.ChildNodes)
                            {
                                dettaglio1.GetType().InvokeMember("Add",
                                                                BindingFlags.InvokeMethod,
                                                                null,
                                                                dettaglio1,
                                                                new object[] { this.DeserializzaEntita(nodoEntitaAssociativa) });
                            }
                            break;
                        case TipoAttributo.ListaDetail:
                            // Same approach as the associative list: items are appended to the
                            // list object the entity already holds.
                            object dettaglio2 = entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                                   BindingFlags.GetProperty,
                                                                   null,
                                                                   entita,
                                                                   new object[] { });
                            foreach (XmlNode nodoEntitaDetail in nodoAttributoEntita.ChildNodes)
                            {
                                dettaglio2.GetType().InvokeMember("Add",
                                                                BindingFlags.InvokeMethod,
                                                                null,
                                                                dettaglio2,
                                                                new object[] { this.DeserializzaEntita(nodoEntitaDetail) });
                            }
                            break;
                        case TipoAttributo.Intero:
                            // The scalar cases below convert the text and assign it with
                            // SetProperty, using the property name found above. Integer text such
                            // as "42" becomes the Int32 value 42. Overflowing text throws
                            // OverflowException from Convert.
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { Convert.ToInt32(nodoAttributoEntita.InnerText) });
                            break;
                        case TipoAttributo.Lungo:
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { Convert.ToInt64(nodoAttributoEntita.InnerText) });
                            break;
                        case TipoAttributo.Decimale:
                            // Uses the current culture. With it-IT as the current culture, "12,5"
                            // parses to 12.5.
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { Convert.ToDecimal(nodoAttributoEntita.InnerText) });
                            break;
                        case TipoAttributo.Stringa:
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { nodoAttributoEntita.InnerText });
                            break;
                        case TipoAttributo.Booleano:
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { Convert.ToBoolean(nodoAttributoEntita.InnerText) });
                            break;
                        case TipoAttributo.ByteArray:
                            // The text is Base64, as written by SerializzaEntita. Invalid Base64
                            // throws FormatException.
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { Convert.FromBase64String(nodoAttributoEntita.InnerText) });
                            break;
                        case TipoAttributo.Data:
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { Convert.ToDateTime(nodoAttributoEntita.InnerText) });
                            break;
                        case TipoAttributo.Enumerazione:
                            // The enum type comes from the child's TipoEnumerazione attribute.
                            // Enum.Parse is case-sensitive here and also accepts numeric text.
                            entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                            BindingFlags.SetProperty,
                                                            null,
                                                            entita,
                                                            new object[] { Enum.Parse(this.GetTipoEnumerazione(nodoAttributoEntita), nodoAttributoEntita.InnerText) });
                            break;
                        default:
                            // Reached for any TipoAttributo value not handled by the cases above.
                            throw new Exception("BrokerEntita.DeserializzaEntita tipo di attributo non supportato.");
                    }
                }
            }
            return entita;
        }

        /// <summary>
        /// Sends one entity to the service as a PutEntita request. The envelope is
        /// RichiestaServizio with DatiLogin, Servizio and DatiRichiesta/PUT/ListaElementi holding
        /// the serialized entity. The key check runs after the XML is built but before sending, so
        /// a missing key throws and no request reaches the service.
        /// </summary>
        public void Scrivi(IEntita entita)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode richiestaServizio = doc.CreateElement("RichiestaServizio");
            doc.AppendChild(richiestaServizio);

            XmlNode nodoDatiLogin = doc.CreateElement("DatiLogin");
            XmlNode datiLogin = doc.CreateTextNode(this.mStringaLogin);
            nodoDatiLogin.AppendChild(datiLogin);
            richiestaServizio.AppendChild(nodoDatiLogin);

            XmlNode servizio = doc.CreateElement("Servizio");
            XmlNode tipoServizio = doc.CreateTextNode("PutEntita");
            servizio.AppendChild(tipoServizio);
            richiestaServizio.AppendChild(servizio);

            XmlNode datirichiesta = doc.CreateElement("DatiRichiesta");
            richiestaServizio.AppendChild(datirichiesta);

            XmlNode put = doc.CreateElement("PUT");
            datirichiesta.AppendChild(put);

            XmlNode listaelementi = doc.CreateElement("ListaElementi");
            put.AppendChild(listaelementi);

            // SerializzaEntita recurses into associative and detail lists. The entity's child
            // lists therefore travel in the same request.
            listaelementi.AppendChild(this.SerializzaEntita(entita, doc));
            TextWriter tw = new StringWriter();
            // Saving to a StringWriter makes the XML declaration name utf-16, because that is the
            // writer's encoding. The Replace below rewrites the declaration to utf-8.
            doc.Save(tw);
            // Throws if any property marked as a logical key is null. Because it runs before
            // RichiestaServizio, nothing is sent in that case.
            this.ControllaChiaveLogicaValorizzata(entita);
            string xml = tw.ToString().Replace("utf-16", "utf-8");
            this.mBrokerFacade.RichiestaServizio(xml);
        }

        /// <summary>
        /// Batch version of Scrivi. All entities go into one ListaElementi, so a single request
        /// carries the whole list. An empty list still sends an envelope with an empty
        /// ListaElementi.
        /// </summary>
        public void Scrivi(ILista lista)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode richiestaServizio = doc.CreateElement("RichiestaServizio");
            doc.AppendChild(richiestaServizio);

            XmlNode nodoDatiLogin = doc.CreateElement("DatiLogin");
            XmlNode datiLogin = doc.CreateTextNode(this.mStringaLogin);
            nodoDatiLogin.AppendChild(datiLogin);
            richiestaServizio.AppendChild(nodoDatiLogin);

            XmlNode servizio = doc.CreateElement("Servizio");
            XmlNode tipoServizio = doc.CreateTextNode("PutEntita");
            servizio.AppendChild(tipoServizio);
            richiestaServizio.AppendChild(servizio);

            XmlNode datirichiesta = doc.CreateElement("DatiRichiesta");
            richiestaServizio.AppendChild(datirichiesta);

            XmlNode put = doc.CreateElement("PUT");
            datirichiesta.AppendChild(put);

            XmlNode listaelementi = doc.CreateElement("ListaElementi");
            put.AppendChild(listaelementi);
            foreach (IEntita entita in lista)
            {
                listaelementi.AppendChild(this.SerializzaEntita(entita, doc));
            }
            TextWriter tw = new StringWriter();
            doc.Save(tw);
            // Keys are checked for every entity only after all have been serialized. One entity
            // with a missing key aborts the whole batch before the request is sent.
            foreach (IEntita entita in lista)
            {
                this.ControllaChiaveLogicaValorizzata(entita);
            }
            string xml = tw.ToString().Replace("utf-16", "utf-8");
            this.mBrokerFacade.RichiestaServizio(xml);
        }

        /// <summary>
        /// Verifica che gli attributi marcati come chiave logica siano valorizzati prima del salvataggio
        /// </summary>
        /// <param name="entita"></param>
        private void ControllaChiaveLogicaValorizzata(IEntita entita)
        {
            // Looks at every public property. Only the first custom attribute of each property is
            // examined, and it must be exactly MetaChiaveLogica. A key attribute placed after
            // another attribute is therefore not checked. Only null fails: a null int? throws,
            // while an empty string passes.
            foreach (PropertyInfo informazioniAttributo in entita.GetType().GetProperties())
            {
                object[] attributi = informazioniAttributo.GetCustomAttributes(false);
                if (attributi.GetLength(0) > 0)
                {
                    if ((attributi[0].GetType() == typeof(MetaChiaveLogica)))
                    {
                        if (entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                          BindingFlags.GetProperty,
                                                          null,
                                                          entita,
                                                          new object[] { }) == null)
                        {
                            throw new Exception(string.Format("Occorre valorizzare il campo {0} prima di potere salvare", informazioniAttributo.Name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the element for one entity, named after the class's short name, by reflecting
        /// over its public properties. Names containing "_" become nested paths under the entity
        /// element, which is the reverse of ScriviPercorsi. Other properties become single child
        /// elements, and lists recurse into this method. The property's declared type picks the
        /// text format, and null values become empty text.
        /// </summary>
        private XmlNode SerializzaEntita(IEntita entita, XmlDocument doc)
        {
            // it-IT is used for dates and decimals. For example, decimal 1234.5 is written as
            // "1234,5", and ScriviRichiestaGet formats filter values the same way.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("it-IT");
            XmlNode nodoEntita = doc.CreateElement(entita.GetType().Name);
            foreach (PropertyInfo informazioniAttributo in entita.GetType().GetProperties())
            {
                // Splits the name into a path. "Indirizzo_Citta" produces
                // <Indirizzo><Citta>value</Citta></Indirizzo>, and a later "Indirizzo_Cap" finds
                // the existing <Indirizzo> and adds <Cap> beside <Citta>.
                if (informazioniAttributo.Name.Contains("_"))
                {
                    string[] percorso = informazioniAttributo.Name.Split('_');
                    bool primo = true;
                    string xpath = string.Empty;
                    XmlNode nodeattr2 = nodoEntita;
                    XmlNode nodeprec = nodoEntita;

                    // xpath grows one segment at a time: "Indirizzo", then "Indirizzo/Citta". Each
                    // step is searched relative to the entity element.
                    foreach (string pezzo in percorso)
                    {
                        if (primo)
                        {
                            xpath = xpath + pezzo;
                            primo = false;
                            // SelectSingleNode returns the first match only. Segments are used as
                            // plain element names, so each one must be a valid XML name.
                            nodeattr2 = nodoEntita.SelectSingleNode(xpath);
                        }
                        else
                        {
                            xpath = xpath + "/" + pezzo;
                            nodeattr2 = nodoEntita.SelectSingleNode(xpath);
                        }
                        // A missing segment is created under the previous node. Found or created,
                        // it becomes the parent of the next segment, so nodeprec ends on the leaf
                        // element.
                        if (nodeattr2 == null)
                        {
                            nodeattr2 = doc.CreateElement(pezzo);
                            nodeprec.AppendChild(nodeattr2);
                            nodeprec = nodeattr2;
                        }
                        else
                        {
                            nodeprec = nodeattr2;
                        }
                    }

                    // The value is appended as text to the leaf. If two properties resolve to the
                    // same path, both texts end up in that one element.
                    if (informazioniAttributo.PropertyType == typeof(bool?))
                    {
                        bool? valoreAttributo = (bool?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            // bool text is "True" or "False", which Convert.ToBoolean reads back.
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString());
                        }
                        else
                        {
                            // A null value is written as empty text. The reader skips children
                            // with no text, so the property stays unset on the way back.
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodeprec.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(DateTime?))
                    {
                        DateTime? valoreAttributo = (DateTime?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            // Dates use it-IT formatting, which puts the day before the month.
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString(ci));
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodeprec.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(int?))
                    {
                        int? valoreAttributo = (int?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            // The default integer format has no group separators, so the text
                            // round-trips through Convert.ToInt32.
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString());
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodeprec.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(long?))
                    {
                        long? valoreAttributo = (long?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString());
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodeprec.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(decimal?))
                    {
                        decimal? valoreAttributo = (decimal?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            // Written with the it-IT decimal comma, as in the 1234.5 → "1234,5"
                            // example above.
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString(ci));
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodeprec.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(string))
                    {
                        string valoreAttributo = (string)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                  BindingFlags.GetProperty,
                                                  null,
                                                  entita,
                                                  new object[] { });
                        XmlNode attributo = doc.CreateTextNode(valoreAttributo);
                        nodeprec.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(byte[]))
                    {
                        object valoreAttributo = entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                  BindingFlags.GetProperty,
                                                  null,
                                                  entita,
                                                  new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo != null)
                        {
                            // Base64 is the form that Convert.FromBase64String expects on the
                            // reading side.
                            string s64 = Convert.ToBase64String((byte[])valoreAttributo);
                            attributo = doc.CreateTextNode(s64);
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodeprec.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType.IsGenericType && (informazioniAttributo.PropertyType.GetGenericArguments().GetLength(0) == 1) && informazioniAttributo.PropertyType.GetGenericArguments()[0].IsEnum)
                    {
                        object valoreAttributo = entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                  BindingFlags.GetProperty,
                                                  null,
                                                  entita,
                                                  new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo != null)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.ToString());
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodeprec.AppendChild(attributo);
                    }
                    else
                    {
                        // Any other type reaching this branch throws, including plain non-nullable
                        // int, bool, decimal and DateTime. Underscore properties must therefore
                        // use the nullable or reference types listed above.
                        throw new ErroreInterno("BrokerEntita.SerializzaEntita caso non gestito");
                    }
                }
                else
                {
                    // Properties without "_" get their own child element, filled below and
                    // attached to the entity after its content is built.
                    XmlNode nodoAttributo = doc.CreateElement(informazioniAttributo.Name);
                    if (informazioniAttributo.PropertyType == typeof(bool?))
                    {
                        bool? valoreAttributo = (bool?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString());
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(DateTime?))
                    {
                        DateTime? valoreAttributo = (DateTime?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString(ci));
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(int?))
                    {
                        int? valoreAttributo = (int?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString());
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(long?))
                    {
                        long? valoreAttributo = (long?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString());
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(decimal?))
                    {
                        decimal? valoreAttributo = (decimal?)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                      BindingFlags.GetProperty,
                                                      null,
                                                      entita,
                                                      new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo.HasValue)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.Value.ToString(ci));
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(string))
                    {
                        string valoreAttributo = (string)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                  BindingFlags.GetProperty,
                                                  null,
                                                  entita,
                                                  new object[] { });
                        XmlNode attributo = doc.CreateTextNode(valoreAttributo);
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType == typeof(byte[]))
                    {
                        object valoreAttributo = entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                  BindingFlags.GetProperty,
                                                  null,
                                                  entita,
                                                  new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo != null)
                        {
                            string s64 = Convert.ToBase64String((byte[])valoreAttributo);
                            attributo = doc.CreateTextNode(s64);
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType.IsGenericType && (informazioniAttributo.PropertyType.GetGenericArguments().GetLength(0) == 1) && informazioniAttributo.PropertyType.GetGenericArguments()[0].IsEnum)
                    {
                        object valoreAttributo = entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                  BindingFlags.GetProperty,
                                                  null,
                                                  entita,
                                                  new object[] { });
                        XmlNode attributo;
                        if (valoreAttributo != null)
                        {
                            attributo = doc.CreateTextNode(valoreAttributo.ToString());
                        }
                        else
                        {
                            attributo = doc.CreateTextNode(String.Empty);
                        }
                        nodoAttributo.AppendChild(attributo);
                    }
                    else if (informazioniAttributo.PropertyType.IsSubclassOf(typeof(ListaEntitaAssociative)))
                    {
                        ILista dettaglio = (ILista)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                                  BindingFlags.GetProperty,
                                                                  null,
                                                                  entita,
                                                                  new object[] { });
                        foreach (IEntita entitaDetaglio in dettaglio)
                        {
                            nodoAttributo.AppendChild(this.SerializzaEntita(entitaDetaglio, doc));
                        }
                    }
                    else if (informazioniAttributo.PropertyType.IsSubclassOf(typeof(ListaEntitaDetail)))
                    {
                        ILista dettaglio = (ILista)entita.GetType().InvokeMember(informazioniAttributo.Name,
                                                                  BindingFlags.GetProperty,
                                                                  null,
                                                                  entita,
                                                                  new object[] { });
                        foreach (IEntita entitaDetaglio in dettaglio)
                        {
                            nodoAttributo.AppendChild(this.SerializzaEntita(entitaDetaglio, doc));
                        }
                    }
                    else
                    {
                        // Non-nullable value types and any type not handled above stop the whole
                        // serialization with ErroreInterno.
                        throw new ErroreInterno("Caso non previsto");
                    }
                    nodoEntita.AppendChild(nodoAttributo);
                }
            }
            return nodoEntita;
        }

        /// <summary>
        /// Builds the GetEntita envelope. ENTITA holds the requested type name and FILTRI holds one
        /// FILTRO per selection. Each FILTRO contains NOME-ATTRIBUTO, OPERATORE, then either
        /// VALORE, VALORI or the PRIMO-/SECONDO-VALORE pair, plus RAGGRUPPAMENTO when a group is
        /// set. The text is returned with the declaration rewritten to utf-8.
        /// </summary>
        private string ScriviRichiestaGet(string tipoEntita,
                                          ISelezione[] fitri,
                                          string login)
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("it-IT");
            XmlDocument doc = new XmlDocument();
            XmlNode richiestaServizio = doc.CreateElement("RichiestaServizio");
            doc.AppendChild(richiestaServizio);

            XmlNode nodoDatiLogin = doc.CreateElement("DatiLogin");
            XmlNode datiLogin = doc.CreateTextNode(login);
            nodoDatiLogin.AppendChild(datiLogin);
            richiestaServizio.AppendChild(nodoDatiLogin);

            XmlNode servizio = doc.CreateElement("Servizio");
            XmlNode tipoServizio = doc.CreateTextNode("GetEntita");
            servizio.AppendChild(tipoServizio);
            richiestaServizio.AppendChild(servizio);

            XmlNode datirichiesta = doc.CreateElement("DatiRichiesta");
            richiestaServizio.AppendChild(datirichiesta);

            XmlNode nodoget = doc.CreateElement("GET");
            datirichiesta.AppendChild(nodoget);

            XmlNode nodoEntita = doc.CreateElement("ENTITA");
            XmlNode entita = doc.CreateTextNode(tipoEntita);
            nodoEntita.AppendChild(entita);
            nodoget.AppendChild(nodoEntita);

            XmlNode nodoFiltri = doc.CreateElement("FILTRI");
            nodoget.AppendChild(nodoFiltri);

            // fitri must not be null. An empty array produces an empty FILTRI element.
            foreach (ISelezione filtro in fitri)
            {
                XmlNode nodoFiltro = doc.CreateElement("FILTRO");
                // Filter classes are matched by exact type. A filter of any other ISelezione type
                // still adds an empty FILTRO, because the append at the end of the loop runs for
                // every filter.
                if (filtro.GetType() == typeof(Selezione))
                {
                    Selezione selezione = (Selezione)filtro;
                    XmlNode nomeAttributo = doc.CreateElement("NOME-ATTRIBUTO");
                    XmlNode valoreNomeAttributo = doc.CreateTextNode(selezione.NomeAttributo);
                    nomeAttributo.AppendChild(valoreNomeAttributo);
                    nodoFiltro.AppendChild(nomeAttributo);

                    XmlNode operatore = doc.CreateElement("OPERATORE");
                    // The operator enum value is written by its member name.
                    XmlNode valoreOperatore = doc.CreateTextNode(selezione.Operatore.ToString());
                    operatore.AppendChild(valoreOperatore);
                    nodoFiltro.AppendChild(operatore);

                    // Valore must not be null. An ArrayList becomes a VALORI block with one VALORE
                    // per item; any other value becomes a single VALORE.
                    if (selezione.Valore.GetType() == typeof(ArrayList))
                    {
                        XmlNode valori = doc.CreateElement("VALORI");
                        foreach (object valore in (ArrayList)selezione.Valore)
                        {
                            XmlNode nodoValore = doc.CreateElement("VALORE");
                            XmlNode valoreValore;
                            // Each item is formatted on its own. DateTime and decimal use it-IT,
                            // so 12.5m becomes "12,5". Any other value uses its ToString.
                            if (valore.GetType() == typeof(DateTime))
                            {
                                valoreValore = doc.CreateTextNode(((DateTime)valore).ToString(ci));
                            }
                            else if (valore.GetType() == typeof(decimal))
                            {
                                valoreValore = doc.CreateTextNode(((decimal)valore).ToString(ci));
                            }
                            else
                            {
                                valoreValore = doc.CreateTextNode(valore.ToString());
                            }
                            nodoValore.AppendChild(valoreValore);
                            valori.AppendChild(nodoValore);
                        }
                        nodoFiltro.AppendChild(valori);
                    }
                    else
                    {
                        XmlNode valore = doc.CreateElement("VALORE");
                        XmlNode valoreValore;
                        if (selezione.Valore.GetType() == typeof(DateTime))
                        {
                            valoreValore = doc.CreateTextNode(((DateTime)selezione.Valore).ToString(ci));
                        }
                        else if (selezione.Valore.GetType() == typeof(decimal))
                        {
                            valoreValore = doc.CreateTextNode(((decimal)selezione.Valore).ToString(ci));
                        }
                        else
                        {
                            valoreValore = doc.CreateTextNode(selezione.Valore.ToString());
                        }
                        valore.AppendChild(valoreValore);
                        nodoFiltro.AppendChild(valore);
                    }
                    // The group is written only when Batteria is non-empty. Filters without it
                    // produce no RAGGRUPPAMENTO element.
                    if (!string.IsNullOrEmpty(selezione.Batteria))
                    {
                        XmlNode raggruppamento = doc.CreateElement("RAGGRUPPAMENTO");
                        XmlNode raggruppamentoValore = doc.CreateTextNode(selezione.Batteria);
                        raggruppamento.AppendChild(raggruppamentoValore);
                        nodoFiltro.AppendChild(raggruppamento);
                    }
                }
                else if (filtro.GetType() == typeof(SelezioneData))
                {
                    SelezioneData selezione = (SelezioneData)filtro;
                    XmlNode nomeAttributo = doc.CreateElement("NOME-ATTRIBUTO");
                    XmlNode valoreNomeAttributo = doc.CreateTextNode(selezione.NomeAttributo);
                    nomeAttributo.AppendChild(valoreNomeAttributo);
                    nodoFiltro.AppendChild(nomeAttributo);

                    XmlNode operatore = doc.CreateElement("OPERATORE");
                    XmlNode valoreOperatore = doc.CreateTextNode(selezione.Operatore.ToString());
                    operatore.AppendChild(valoreOperatore);
                    nodoFiltro.AppendChild(operatore);

                    XmlNode valore = doc.CreateElement("VALORE");
                    // Valore is cast to DateTime, so a SelezioneData must hold a DateTime. Any
                    // other content throws InvalidCastException.
                    XmlNode valoreValore = doc.CreateTextNode(((DateTime)selezione.Valore).ToString(ci));
                    valore.AppendChild(valoreValore);
                    nodoFiltro.AppendChild(valore);

                    if (!string.IsNullOrEmpty(selezione.Batteria))
                    {
                        XmlNode raggruppamento = doc.CreateElement("RAGGRUPPAMENTO");
                        XmlNode raggruppamentoValore = doc.CreateTextNode(selezione.Batteria);
                        raggruppamento.AppendChild(raggruppamentoValore);
                        nodoFiltro.AppendChild(raggruppamento);
                    }
                }
                else if (filtro.GetType() == typeof(SelezioneBetween))
                {
                    SelezioneBetween selezione = (SelezioneBetween)filtro;
                    XmlNode nomeAttributo = doc.CreateElement("NOME-ATTRIBUTO");
                    XmlNode valoreNomeAttributo = doc.CreateTextNode(selezione.NomeAttributo);
                    nomeAttributo.AppendChild(valoreNomeAttributo);
                    nodoFiltro.AppendChild(nomeAttributo);

                    XmlNode operatore = doc.CreateElement("OPERATORE");
                    // The operator is always BETWEEN for this filter type; the two bounds follow
                    // as separate elements.
                    XmlNode valoreOperatore = doc.CreateTextNode(Operatore.BETWEEN.ToString());
                    operatore.AppendChild(valoreOperatore);
                    nodoFiltro.AppendChild(operatore);

                    // The lower bound is formatted by the same rules as a single VALORE: it-IT for
                    // DateTime and decimal, ToString otherwise.
                    XmlNode primoValore = doc.CreateElement("PRIMO-VALORE");
                    XmlNode valorePrimovalore;
                    if (selezione.PrimoValore.GetType() == typeof(DateTime))
                    {
                        valorePrimovalore = doc.CreateTextNode(((DateTime)selezione.PrimoValore).ToString(ci));
                    }
                    else if (selezione.PrimoValore.GetType() == typeof(decimal))
                    {
                        valorePrimovalore = doc.CreateTextNode(((decimal)selezione.PrimoValore).ToString(ci));
                    }
                    else
                    {
                        valorePrimovalore = doc.CreateTextNode(selezione.PrimoValore.ToString());
                    }
                    primoValore.AppendChild(valorePrimovalore);
                    nodoFiltro.AppendChild(primoValore);

                    // The upper bound is formatted independently, so the two bounds may have
                    // different runtime types.
                    XmlNode secondoValore = doc.CreateElement("SECONDO-VALORE");
                    XmlNode valoreSecondovalore;
                    if (selezione.SecondoValore.GetType() == typeof(DateTime))
                    {
                        valoreSecondovalore = doc.CreateTextNode(((DateTime)selezione.SecondoValore).ToString(ci));
                    }
                    else if (selezione.SecondoValore.GetType() == typeof(decimal))
                    {
                        valoreSecondovalore = doc.CreateTextNode(((decimal)selezione.SecondoValore).ToString(ci));
                    }
                    else
                    {
                        valoreSecondovalore = doc.CreateTextNode(selezione.SecondoValore.ToString());
                    }
                    secondoValore.AppendChild(valoreSecondovalore);
                    nodoFiltro.AppendChild(secondoValore);

                    if (!string.IsNullOrEmpty(selezione.Batteria))
                    {
                        XmlNode raggruppamento = doc.CreateElement("RAGGRUPPAMENTO");
                        XmlNode raggruppamentoValore = doc.CreateTextNode(selezione.Batteria);
                        raggruppamento.AppendChild(raggruppamentoValore);
                        nodoFiltro.AppendChild(raggruppamento);
                    }
                }
                // Appended for every filter, including unrecognized types that leave it empty.
                nodoFiltri.AppendChild(nodoFiltro);
            }
            TextWriter tw = new StringWriter();
            doc.Save(tw);
            // Same declaration rewrite as in Scrivi: the StringWriter output names utf-16, and the
            // returned text names utf-8 instead.
            return tw.ToString().Replace("utf-16", "utf-8");
        }
    }
}
