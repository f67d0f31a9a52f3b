using System;
using System.Collections.Generic;
using System.Xml;
using ComFacadeGUI.FacadeComune.Protocollo;
using System.Diagnostics;
using System.IO;

namespace ComFacadeGUI.FacadeComune.Protocollo
{
    /// <summary>
    /// Questo oggetto viene istanziato all'avvio del processo
    /// </summary>
    public sealed class BrokerFacade : MarshalByRefObject, IBrokerFacade
    {
        //
        //  Membri privati
        //
        private static BrokerFacade mReference;
        /// <summary>
        /// Inner implementation that every call is forwarded to. It stays null when the first load
        /// fails, or when the constructor leaves early from its catch block.
        /// </summary>
        private IBrokerFacade mBrokerInterno;
        /// <summary>
        /// An empty string means construction succeeded. Any other text is sent back to clients by
        /// NuovaConnessione and GetChiavePubblica in place of a real answer.
        /// </summary>
        private string mErrore;
        /// <summary>
        /// Shared by both constructors, so only the first instance built in the AppDomain sets up
        /// the log file. It is set before the setup runs, so a setup that throws is not retried by
        /// later instances.
        /// </summary>
        private static bool mIsLogCreato = false;

        /// <summary>
        /// Costruttore statico
        /// </summary>
        static BrokerFacade()
        {
            // Stays null until a non-temporary instance finishes its constructor. Until then
            // GetIstanzaAttiva returns null.
            mReference = null;
        }

        /// <summary>
        /// Istanza primaria
        /// </summary>
        public BrokerFacade()
        {
            try
            {
                mErrore = string.Empty;

                if (!mIsLogCreato)
                {
                    mIsLogCreato = true;
                    //
                    //  Preparazione file di log e di trace
                    //
                    string nomeFile = frwsys.ImpostazioniApplicazione.FileLog;
                    // Truncation has to happen before the file is opened below. After that the
                    // stream holds it with FileShare.Read, so no other writer can open it while
                    // the process runs.
                    UtilityComFacGui.TroncaFileLog(nomeFile, frwsys.ImpostazioniApplicazione.DimensioneMassimaLogFile);
                    // Append keeps the entries that survived truncation. The stream is owned by
                    // the listener and is not closed anywhere in this class.
                    Trace.Listeners.Add(new TextWriterTraceListener
                        (System.IO.File.Open(nomeFile, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read), "LogFile"));
                    // Each line is written straight to disk, so the log is complete even if the
                    // process ends without closing the listener.
                    Trace.AutoFlush = true;
                    Trace.WriteLine("FILE DI LOG");
                    Trace.WriteLine(string.Format("Applicazione avviata il {0}", System.DateTime.Now.ToString()));
                    Trace.WriteLine(string.Format("Livello di trace: {0}", frwsys.Diagnostica.traceSwitch.Level.ToString()));
                    Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceInfo, "Creato oggetto remoto BrokerFacade primario");
                }
            }
            catch (Exception e)
            {
                // The outer exception is often only a wrapper, so the innermost one is used for
                // the message.
                while (e.InnerException != null)
                    e = e.InnerException;

                mErrore = string.Format(string.Format(
                    "Errore irreversibile del server nel costruttore del BrokerFacade. Possibili cause: impossibile leggere dal file di configurazione dell'applicazione o impossibile creare il file di log. Dettagli: {0}", e.ToString()));
                // Returning here skips both CostruisciBrokerInterno and the mReference assignment.
                // This instance then answers connections with mErrore only, and GetIstanzaAttiva
                // keeps returning whatever primary existed before.
                return;
            }

            CostruisciBrokerInterno();
            // Set even when CostruisciBrokerInterno failed. That is why GetIstanzaAttiva checks
            // mBrokerInterno as well as mReference.
            mReference = this;
        }

        /// <summary>
        /// Istanza per verifiche momentanee costruita in contemporanea all'istanza primaria (tipicamente all'avvio
        /// del processo) e dunque non interdipendente con quest'ultima. In particolare, questa istanza non è registrata
        /// pubblicamente quindi viene distrutta appena fatte le verifiche.
        /// </summary>
        /// <param name="isIstanzaTemporanea">Istanza temporanea</param>
        public BrokerFacade(bool isIstanzaTemporanea)
        {
            // Same log setup as the parameterless constructor; the two blocks must be kept in
            // step.
            try
            {
                mErrore = string.Empty;

                if (!mIsLogCreato)
                {
                    mIsLogCreato = true;
                    //
                    //  Preparazione file di log e di trace
                    //
                    string nomeFile = frwsys.ImpostazioniApplicazione.FileLog;
                    UtilityComFacGui.TroncaFileLog(nomeFile, frwsys.ImpostazioniApplicazione.DimensioneMassimaLogFile);
                    Trace.Listeners.Add(new TextWriterTraceListener
                        (System.IO.File.Open(nomeFile, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read), "LogFile"));
                    Trace.AutoFlush = true;
                    Trace.WriteLine("FILE DI LOG");
                    Trace.WriteLine(string.Format("Applicazione avviata il {0}", System.DateTime.Now.ToString()));
                    Trace.WriteLine(string.Format("Livello di trace: {0}", frwsys.Diagnostica.traceSwitch.Level.ToString()));
                    Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceInfo, "Creato oggetto remoto BrokerFacade primario");
                }
            }
            catch (Exception e)
            {
                while (e.InnerException != null)
                    e = e.InnerException;

                mErrore = string.Format(string.Format(
                    "Errore irreversibile del server nel costruttore del BrokerFacade. Possibili cause: impossibile leggere dal file di configurazione dell'applicazione o impossibile creare il file di log. Dettagli: {0}", e.ToString()));
                return;
            }

            CostruisciBrokerInterno();
            // A temporary instance still builds its own inner broker but never replaces
            // mReference. GetIstanzaAttiva keeps pointing at the primary.
            if (!isIstanzaTemporanea)
                mReference = this;
        }

        /// <summary>
        /// Loads a fresh inner broker from the configured assembly. On the first load, a failure
        /// leaves mBrokerInterno null and fills mErrore. When recycling, a failure restores the
        /// previous instance and only writes to the log.
        /// </summary>
        private void CostruisciBrokerInterno()
        {
            IBrokerFacade oldBrokerInterno = mBrokerInterno;
            // Between here and the end of the catch block the field is null. Concurrent callers in
            // that window get the "server non disponibile" error.
            mBrokerInterno = null;
            try
            {
                mBrokerInterno = (IBrokerFacade)CostantiFacadeGUI.GetIstanzaFromInterfaccia(frwsys.ImpostazioniApplicazione.AssemblyFrwfui, typeof(IBrokerFacade));
                // A non-null old instance means this call is a recycle, not the initial load.
                if (oldBrokerInterno != null)
                    Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceInfo, "Riciclato BrokerFacade interno");
            }
            catch (Exception e)
            {
                if (oldBrokerInterno == null)
                {
                    // The full exception text, inner exceptions included, goes only to the log.
                    string stringa = string.Format("Errore irreversibile del server durante la fase di inizializzazione. Dettagli: {0}", e.ToString());
                    Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, stringa);

                    while (e.InnerException != null)
                        e = e.InnerException;

                    // The client sees only the innermost message. Because mErrore is now set,
                    // every later NuovaConnessione returns this text.
                    mErrore = string.Format("Errore irreversibile del server durante la fase di inizializzazione (vedere file di log del server): {0}", e.Message);
                }
                else
                {
                    // The server keeps running on the previous inner broker, so a failed recycle
                    // does not take it offline.
                    mBrokerInterno = oldBrokerInterno;
                    string stringa = string.Format("Impossibile reciclare il BrokerFacade interno. Dettagli: {0}", e.ToString());
                    Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceError, stringa);
                }
            }
        }

        ~BrokerFacade()
        {
            try
            {
                // An exception escaping a finalizer ends the process. Tracing may already be torn
                // down at shutdown, so every error here is swallowed.
                Trace.WriteLineIf(frwsys.Diagnostica.traceSwitch.TraceInfo, string.Format("Broker facade primario distrutto. Timestamp: {0}", System.DateTime.Now));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Istanza interna del BrokerFacade (di tipo nella root dll del frw)
        /// </summary>
        public IBrokerFacade BrokerInterno
        {
            get { return mBrokerInterno; }
        }

        #region Metodi statici

        /// <summary>
        /// Restituisce l'istanza primaria del BrokerFacade
        /// </summary>
        /// <returns>Istanza primaria del BrokerFacade</returns>
        public static IBrokerFacade GetIstanzaAttiva()
        {
            // Returns the primary's inner broker, not the facade. Null when no primary exists yet
            // or when its load failed.
            if (mReference != null && mReference.mBrokerInterno != null)
                return mReference.mBrokerInterno;
            return null;
        }

        #endregion

        #region Metodi di istanza
        /// <summary>
        /// Disabilito il lease time di questo oggetto
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // null = no expiration
            return null;
        }

        /// <summary>
        /// Restituisce un messaggio di benvenuto, per verificare la raggiungibilità del server.
        /// </summary>
        /// <param name="messaggio">Messaggio da inviare al server</param>
        /// <returns>Messaggio di benvenuto</returns>
        public string GetMessaggioBenvenuto(string messaggio)
        {
            // Ignores its argument and touches neither mErrore nor the inner broker. It answers
            // even when initialization failed, so it proves the server is reachable, not that it
            // is usable.
            return "RISPOSTA MESSAGGIO BENVENUTO PASSEPARTOUT FRW";
        }

        /// <summary>
        /// Restituisce il numero dei client attualmente connessi
        /// </summary>
        public int ClientConnessi
        {
            get { return mBrokerInterno.ClientConnessi; }
        }

        /// <summary>
        /// Richiede un report da stampare
        /// </summary>
        public byte[] RichiediStampa()
        {
            return mBrokerInterno.RichiediStampa();
        }

        /// <summary>
        /// Annulla e fa terminare le attuali operazioni di stampa sul server
        /// </summary>
        public byte[] AnnullaRichiesta()
        {
            return mBrokerInterno.AnnullaRichiesta();
        }

        /// <summary>
        /// Esegue una nuova connessione di un client ad un server
        /// </summary>
        /// <param name="guiBroker">Parametro facoltativo non utilizzato nei client .net</param>
        /// <param name="datiLogin">Dati di accesso a frw (login, password, tag innesco, ditta attiva e ditte disponibili)</param>
        /// <param name="infoClient">Dettagli del client necessari al server</param>
        /// <param name="idClient">Id in connessione di questo client</param>
        /// <returns>Restituisce un messaggio di avvenuta connessione</returns>
        public IRisposta NuovaConnessione(IGuiBroker guiBroker, DatiLogin datiLogin, InfoClient infoClient, out ulong idClient)
        {
            // mErrore is checked first so the client gets the specific startup cause rather than
            // the generic message below.
            if (mErrore != string.Empty)
            {
                // The out parameter must be set on every path; 0 marks that no connection was
                // made.
                idClient = 0;
                // -1 stands in for the request id because no request exists yet.
                return new ErroreClientServer(-1, TipoErrore.ErroreServer, mErrore);
            }

            if (mBrokerInterno == null)
            {
                idClient = 0;
                return new ErroreClientServer(-1, TipoErrore.ErroreServer, "Server non disponibile. Vedere il file di log del server per i dettagli.");
            }

            return mBrokerInterno.NuovaConnessione(guiBroker, datiLogin, infoClient, out idClient);
        }

        /// <summary>
        /// Chiusura di una connessione di un client ad un server
        /// </summary>
        /// <param name="idClient">Id della connessione client da chiudere</param>
        /// <returns>Messaggio di chiusura avvenuta</returns>
        public IRisposta ChiusuraConnessione(ulong idClient)
        {
            if (mBrokerInterno == null)
                return new ErroreClientServer(-1, TipoErrore.ErroreServer, "Server non disponibile. Vedere il file di log del server per i dettagli.");
            // The count is read after the close. When it reaches zero the inner broker is rebuilt,
            // so the next first connection starts on a fresh instance. The answer from the old
            // instance is still the one returned.
            IRisposta risposta = mBrokerInterno.ChiusuraConnessione(idClient);
            // Al termine della chiusura verifico se il server è vuoto: se lo è, faccio un ripristino del broker facade interno
            if (mBrokerInterno.ClientConnessi == 0)
                CostruisciBrokerInterno();
            return risposta;
        }

        /// <summary>
        /// Inoltra una richiesta sul broker e quindi al gui broker designato
        /// </summary>
        /// <param name="richiesta">Richiesta da inoltrare</param>
        /// <returns>Risposta da inoltrare al client</returns>
        public IRisposta InoltraRichiesta(IRichiesta richiesta)
        {
            if (mBrokerInterno == null)
                return new ErroreClientServer(richiesta.IdRichiesta, TipoErrore.ErroreServer, "Server non disponibile. Vedere il file di log del server per i dettagli.");

            return mBrokerInterno.InoltraRichiesta(richiesta);
        }

        /// <summary>
        /// Richiede l'esecuzione di una servizio remoto da parte di un'applicazione esterna
        /// </summary>
        /// <param name="parXml">Parametri Xml da passare al servizio. Essi servono per individuare il servizio e contengono i parametri da passagli, sotto forma di lista</param>
        /// <returns>Eventualmente un messaggio di errore</returns>
        public string RichiestaServizio(string parXml)
        {
            if (mBrokerInterno == null)
                return "Server non disponibile. Vedere il file di log del server per i dettagli.";

            return mBrokerInterno.RichiestaServizio(parXml);
        }

        /// <summary>
        /// Personalizzazione (744)
        /// Metodo per il login all'evoluzione web.
        /// </summary>
        /// <param name="datiLogin">Dati di login</param>
        /// <param name="idRichiedente">id richiedente</param>
        /// <returns>Informazioni sull'utente</returns>
        public frwsys.InfoUtente ServiceLogin(DatiLogin datiLogin, string idRichiedente)
        {
            return mBrokerInterno.ServiceLogin(datiLogin, idRichiedente);
        }

        /// <summary>
        /// Metodo pubblico per ottenere i valori progressivi specificati.
        /// Per ogni codiceArticolo vengono costruite due chiavi di tipo IDProgressivo: id stringa vuota e impostata al nome del magazzino. Il relativo
        /// valore viene aggiunto al dizionario
        /// </summary>
        /// <param name="datiLogin">Dati di login</param>
        /// <param name="codiciArticolo">Codici articolo di cui si vuole restituire la giacenza</param>
        /// <param name="nomeMagazzino">Nome del magazzino</param>
        /// <param name="data">Data a cui calcolare il progressivo</param>
        /// <returns>Lista dei valori di prime note. Leggi doc sul valore di restituzione.</returns>
        public Dictionary<string, BrokerEntitaRemote.ValoreProgressivi> ServiceGetProgressivi(DatiLogin datiLogin, List<string> codiciArticolo, string nomeMagazzino, DateTime data)
        {
            return mBrokerInterno.ServiceGetProgressivi(datiLogin, codiciArticolo, nomeMagazzino, data);
        }

        /// <summary>
        /// Metodo pubblico per ottenere i valori di un progressivo specificato
        /// </summary>
        /// <param name="datiLogin">Dati di login</param>
        /// <param name="negozio">Equivale alla ditta</param>
        /// <param name="idProgressivo">Identificativo del progressivo di cui si vuole ottenere valore</param>
        /// <returns>Il valore specifio</returns>
        public object ServiceGetValoreProgressivo(DatiLogin datiLogin, string negozio, BrokerEntitaRemote.IDProgressivo idProgressivo)
        {
            return mBrokerInterno.ServiceGetValoreProgressivo(datiLogin, negozio, idProgressivo);
        }

        /// <summary>
        /// Metodo pubblico per incrementare i valori di un progressivo specificato
        /// </summary>
        /// <param name="datiLogin">Dati di login</param>
        /// <param name="negozio">Equivale alla ditta</param>
        /// <param name="idProgressivo">Identificativo del progressivo di cui si vuole ottenere valore</param>
        /// <param name="valore">Valore con cui si deve incrementare quello corrente</param>
        /// <returns>Il valore specifio</returns>
        public object ServiceIncrementaValoreProgressivo(DatiLogin datiLogin, string negozio, BrokerEntitaRemote.IDProgressivo idProgressivo, object valore)
        {
            return mBrokerInterno.ServiceIncrementaValoreProgressivo(datiLogin, negozio, idProgressivo, valore);
        }

        /// <summary>
        /// Metodo pubblico per decrementare i valori di un progressivo specificato
        /// </summary>
        /// <param name="datiLogin">Dati di login</param>
        /// <param name="negozio">Equivale alla ditta</param>
        /// <param name="idProgressivo">Identificativo del progressivo di cui si vuole ottenere valore</param>
        /// <param name="valore">Valore con cui si deve decrementare quello corrente</param>
        /// <returns>Il valore specifio</returns>
        public object ServiceDecrementaValoreProgressivo(DatiLogin datiLogin, string negozio, BrokerEntitaRemote.IDProgressivo idProgressivo, object valore)
        {
            return mBrokerInterno.ServiceDecrementaValoreProgressivo(datiLogin, negozio, idProgressivo, valore);
        }

        /// <summary>
        /// Metodo pubblico per eseguire una query
        /// </summary>
        /// <param name="input">Richiesta della query al database</param>
        /// <returns>La tabella di valori risultato della query</returns>
        public System.Data.DataTable ServiceExecuteQuery(DatiLogin datiLogin, BrokerEntitaRemote.RichiestaLista input)
        {
            return mBrokerInterno.ServiceExecuteQuery(datiLogin, input);
        }

        /// <summary>
        /// Metodo usato per scambiare la chiave pubblica
        /// </summary>
        public object GetChiavePubblica()
        {
            // Same order of checks as NuovaConnessione. The object return type lets an error
            // object be returned in place of the key.
            if (mErrore != string.Empty)
                return new ErroreClientServer(-1, TipoErrore.ErroreServer, mErrore);

            if (mBrokerInterno == null)
                return new ErroreClientServer(-1, TipoErrore.ErroreServer, "Server non disponibile. Vedere il file di log del server per i dettagli.");

            return mBrokerInterno.GetChiavePubblica();
        }

        /// <summary>
        /// Metodo usato per verificare che il server sia vivo
        /// </summary>
        public bool IsAlive()
        {
            return mBrokerInterno.IsAlive();
        }

        /// <summary>
        /// Errore restituito a volte dal server
        /// </summary>
        public string Errore
        {
            // Empty after a successful construction, otherwise the startup error text.
            get { return mErrore; }
        }
        #endregion
    }
}
