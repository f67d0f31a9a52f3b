using System;
using frwsys;

namespace BrokerEntitaRemote
{
    /// <summary>
    /// Struttura di supporto necessaria a comporre le informazioni di connessione alla facade
    /// </summary>
    public class DatiConnessione
    {
        /// <summary>
        /// Nome utente (coppia con la password).
        /// </summary>
        public string NomeUtente;
        /// <summary>
        /// Password.
        /// </summary>
        public string Password;
        /// <summary>
        /// Tipo di canale da utilizzare per le connessioni.
        /// </summary>
        public TipoCanale Canale;
        /// <summary>
        /// Indirizzo del server, nel caso remoto, indirizzo ip.
        /// </summary>
        public string Indirizzo;
        /// <summary>
        /// Nel caso di canale tcp la porta, nel caso della socket la sua descrizione.
        /// </summary>
        public Int32 Porta;

        /// <summary>
        /// Inizializza tutti i campi necessari.
        /// </summary>
        /// <param name="nomeUtente">Nome utente (coppia con la password).</param>
        /// <param name="password">Password.</param>
        /// <param name="canale">Tipo di canale da utilizzare per le connessioni.</param>
        /// <param name="indirizzo">Indirizzo del server, nel caso remoto, indirizzo ip.</param>
        /// <param name="porta">Nel caso di canale tcp la porta, nel caso della socket la sua descrizione.</param>
        public DatiConnessione(string nomeUtente, string password, 
            TipoCanale canale, string indirizzo, Int32 porta)
        {
            // The constructor only copies the arguments and checks nothing. Null or empty strings
            // and any Int32 porta, including negatives or numbers above 65535, are stored as
            // given. The fields are public, so they can still be changed after construction.
            this.NomeUtente = nomeUtente;
            this.Password = password;
            this.Canale = canale;
            this.Indirizzo = indirizzo;
            this.Porta = porta;
        }
    }
}
