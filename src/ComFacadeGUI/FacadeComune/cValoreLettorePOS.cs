using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// valore trasmettibile,utilizzato per l'utilizzo del POS con pilotaggio hardware
    /// </summary>
    [Serializable()]
    public class ValoreLettorePOS
    {
        #region Attributi 

        /// <summary>
        /// Valore dell'operazione
        /// </summary>
        private decimal mPrezzo;

        /// <summary>
        /// Tipo pagamento
        /// </summary>
        private TipoPagamentoPOS mTipoPagamento;

        /// <summary>
        /// Stato Richiesta
        /// </summary>
        private StatoLettorePOS mStato;

        /// <summary>
        /// Identifica sulla macchina quale POS verrà utilizzato
        /// </summary>
        private int mIdPOS;

        /// <summary>
        /// Indica quale tipo di connessione utilizzare
        /// </summary>
        private TipoConnessione mTipoConnessione = TipoConnessione.Seriale;

        /// <summary>
        /// Porta COM da utilizzare
        /// </summary>
        private int mComPort;

        /// <summary>
        /// Indirizzo ETH da utilizzare
        /// </summary>
        private string mIndirizzoEth;

        /// <summary>
        /// Porta ETH da utilizzare
        /// </summary>
        private int mPortaEth;

        /// <summary>
        /// Tipo di protocollo da utilizzare
        /// </summary>
        private TipoProtocollo mTipoProtocollo;

        /// <summary>
        /// Ticket da stampare
        /// </summary>
        private string mTicket;

        /// <summary>
        /// Dice se è richiesto il ticket
        /// </summary>
        private bool mRichiediTicket;

        #endregion


        #region Costruttori

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="tipoProtocollo">Il tipo di protocollo da utilizzare</param>
        /// <param name="prezzo">Il prezzo da addebitare</param>
        /// <param name="tipoPagamento">Il tipo di pagamento operato</param>
        /// <param name="comPort">Com port di comunicazione</param>
        public ValoreLettorePOS(TipoProtocollo tipoProtocollo, decimal prezzo, TipoPagamentoPOS tipoPagamento, int IdPOS, int comPort, bool richiediTicket)
        {
            // For a serial connection, the Ethernet address stays null and its port stays 0. A new
            // request always starts as DaEseguire and has no ticket text.
            mPrezzo = prezzo;
            mTipoPagamento = tipoPagamento;
            mStato = StatoLettorePOS.DaEseguire;
            mIdPOS = IdPOS;
            mComPort = comPort;
            mTipoConnessione = TipoConnessione.Seriale;
            mTipoProtocollo = tipoProtocollo;
            mRichiediTicket = richiediTicket;
            

        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="tipoProtocollo">Il tipo di protocollo da utilizzare</param>
        /// <param name="prezzo">Il prezzo da addebitare</param>
        /// <param name="tipoPagamento">Il tipo di pagamento operato</param>
        /// <param name="indirizzoEth">indirizzo del pos con Eth</param>
        /// <param name="portaEth">porta del terminale</param>
        public ValoreLettorePOS(TipoProtocollo tipoProtocollo, decimal prezzo, TipoPagamentoPOS tipoPagamento, int IdPOS, string indirizzoEth, int portaEth, bool richiediTicket)
        {
            mPrezzo = prezzo;
            mTipoPagamento = tipoPagamento;
            mStato = StatoLettorePOS.DaEseguire;
            mIdPOS = IdPOS;
            // -1 marks that no COM port applies to an Ethernet connection.
            mComPort = -1;
            mIndirizzoEth = indirizzoEth;
            mPortaEth = portaEth;
            mTipoConnessione = TipoConnessione.Ethernet;
            mTipoProtocollo = tipoProtocollo;
            mRichiediTicket = richiediTicket;
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="tipoProtocollo">Il tipo di protocollo da utilizzare</param>
        /// <param name="prezzo">Il prezzo da addebitare</param>
        /// <param name="tipoPagamento">Il tipo di pagamento operato</param>
        /// <param name="stato">Lo stato dell'operazione</param>
        /// <param name="comPort">Com port di comunicazione</param>
        /// <param name="ticket">Il ticket generato da stampare</param>
        public ValoreLettorePOS(TipoProtocollo tipoProtocollo, decimal prezzo, TipoPagamentoPOS tipoPagamento, StatoLettorePOS stato, int idPOS, int comPort, string ticket)
        {
            // This constructor carries an outcome: the state and ticket come from the caller,
            // while RichiediTicket stays false.
            this.mPrezzo = prezzo;
            this.mTipoPagamento = tipoPagamento;
            this.mStato = stato;
            mIdPOS = idPOS;
            this.mComPort = comPort;
            this.mTipoConnessione = TipoConnessione.Seriale;
            mTipoProtocollo = tipoProtocollo;
            this.mTicket = ticket;
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="tipoProtocollo">Il tipo di protocollo da utilizzare</param>
        /// <param name="prezzo">Il prezzo da addebitare</param>
        /// <param name="tipoPagamento">Il tipo di pagamento operato</param>
        /// <param name="stato">Lo stato dell'operazione</param>
        /// <param name="indirizzoEth">indirizzo del pos con Eth</param>
        /// <param name="portaEth">porta del terminale</param>
        /// <param name="ticket">Il ticket generato da stampare</param>
        public ValoreLettorePOS(TipoProtocollo tipoProtocollo, decimal prezzo, TipoPagamentoPOS tipoPagamento, StatoLettorePOS stato, int idPOS, string indirizzoEth, int portaEth, string ticket)
        {
            this.mPrezzo = prezzo;
            this.mTipoPagamento = tipoPagamento;
            this.mStato = stato;
            mIdPOS = idPOS;
            // Same -1 marker as in the other Ethernet constructor.
            this.mComPort = -1;
            this.mIndirizzoEth = indirizzoEth;
            this.mPortaEth = portaEth;
            this.mTipoConnessione = TipoConnessione.Ethernet;
            mTipoProtocollo = tipoProtocollo;
            this.mTicket = ticket;
        }

        #endregion Costruttori


        /// <summary>
        /// Ammette in deserializzazione solo il valore stesso, enumerativi e tipi semplici
        /// </summary>
        private sealed class LettorePOSBinder : SerializationBinder
        {
            /// <summary>
            /// This is called for every type named in the stream, including field types. Only this
            /// class, enums, primitives, string and decimal resolve, so any other type fails with
            /// SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null when the name cannot be resolved, which also ends in
                // the exception below.
                Type tipo = Type.GetType(typeName + ", " + assemblyName);
                if (tipo != null && (tipo == typeof(ValoreLettorePOS) || tipo.IsEnum || tipo.IsPrimitive || tipo == typeof(string) || tipo == typeof(decimal)))
                {
                    return tipo;
                }
                throw new SerializationException("Tipo non ammesso: " + typeName);
            }
        }


        /// <summary>
        /// Permette di ottenere il valore serializzato
        /// </summary>
        public string Serializza()
        {
            // BinaryFormatter writes every field, including the connection data and the ticket.
            // Base64 turns the bytes into text that Deserializza can rebuild.
            string ritorno = string.Empty;
            using (MemoryStream st = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(st, this);
                // Rewind after writing; otherwise Read starts at the end and copies nothing.
                st.Position = 0;
                byte[] b = new byte[st.Length];
                st.Read(b, 0, (int)st.Length);

                ritorno = Convert.ToBase64String(b);
            }
            return ritorno;
        }


        /// <summary>
        /// Ricrea il valore a partire dal valore serializzato tramite il metodo Serializza
        /// </summary>
        /// <param name="valore"></param>
        public static ValoreLettorePOS Deserializza(string valore)
        {
            ValoreLettorePOS ritorno = null;
            using (MemoryStream st = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder must be set before Deserialize so the type check covers the whole
                // stream.
                bf.Binder = new LettorePOSBinder();

                // Invalid Base64 throws FormatException, and null throws ArgumentNullException,
                // before anything is deserialized.
                byte[] b = Convert.FromBase64String(valore);
                st.Write(b, 0, b.Length);
                // Rewind so Deserialize reads from the first byte written.
                st.Position = 0;

                // The cast fails if the root object is another admitted type, such as a bare
                // string.
                ritorno = (ValoreLettorePOS)bf.Deserialize(st);
            }
            return ritorno;
        }


        /// <summary>
        /// Ritorna la lista di ticket da stampare
        /// </summary>
        public List<string> GetTicket()
        {
            //ritorno
            List<string> ritorno = new List<string>();

            // Gestisco eventualmente la presenza di un ticket
            string residuo = this.mTicket;
            // A null or empty ticket yields an empty list. Otherwise every returned line has
            // exactly 24 or 25 characters.
            if (!string.IsNullOrEmpty(residuo))
            {
                //spezzatore
                bool s = true;
                do
                {
                    // Lines are 24 characters wide, and the last one is padded with spaces. For
                    // example, 50 characters give lines of 24, 24, and 2 plus 22 spaces.
                    int ampiezza = 24;
                    string sottostr = residuo.PadRight(ampiezza).Substring(0, ampiezza);
                    
                    // If character 127 appears within the first 24 characters, the line takes 25
                    // characters instead.
                    if(sottostr.Contains(((char)127).ToString()))
                    {
                        ampiezza = 25;
                        sottostr = residuo.PadRight(ampiezza).Substring(0, ampiezza);
                    }

                    ritorno.Add(sottostr);
                    // Math.Min keeps Remove in range on the last, shorter piece. The loop stops
                    // once nothing is left.
                    residuo = residuo.Remove(0, Math.Min(ampiezza, residuo.Length));
                    if (string.IsNullOrEmpty(residuo))
                    {
                        s = false;
                    }
                }
                while (s);

            }
            return ritorno;
        }

        /// <summary>
        /// Dice se e' richiesta la stampa del contrattino
        /// </summary>
        public bool RichiediTicket
        {
            get { return mRichiediTicket; }
        }

        /// <summary>
        /// Il ticket se è stipulato un valore
        /// </summary>
        public string Ticket
        {
            get { return mTicket; }
        }

        /// <summary>
        /// Tipo di protocollo da utilizzare
        /// </summary>
        public TipoProtocollo TipoProtocollo
        {
            get { return mTipoProtocollo; }
        }

        /// <summary>
        /// Tipologia di connessione
        /// </summary>
        public TipoConnessione Connessione
        {
            // The constructor fixes this and there is no setter, so changing ComPort or
            // IndirizzoEth never switches the connection type.
            get { return mTipoConnessione; }
        }

        /// <summary>
        /// decimal
        /// </summary>
        public decimal Prezzo
        {
            get { return mPrezzo; }
            // Prezzo, Stato, IdPOS and TipoPagamento stay writable after construction, unlike the
            // connection type.
            set { mPrezzo = value; }
        }

        /// <summary>
        /// StatoLettorePOS
        /// </summary>
        public StatoLettorePOS Stato
        {
            get { return mStato; }
            set { mStato = value; }
        }

        /// <summary>
        /// Identifica il terminale
        /// </summary>
        public int IdPOS
        {
            get { return mIdPOS; }
            set { mIdPOS = value; }
        }

        /// <summary>
        /// int (incasso,rimborso,storno,...)
        /// </summary>
        public TipoPagamentoPOS TipoPagamento
        {
            get { return mTipoPagamento; }
            set { mTipoPagamento = value; }
        }

        #region PropertyConnessioneCOM

        /// <summary>
        /// int
        /// </summary>
        public int ComPort
        {
            get { return mComPort; }
            // Ethernet values hold -1 here; setting it does not change Connessione.
            set { mComPort = value; }
        }

        #endregion PropertyConnessioneCOM

        #region PropertyConnessioneEth

        /// <summary>
        /// indirizzo ethernet del pos (es 192.168.0.1)
        /// </summary>
        public string IndirizzoEth
        {
            get { return mIndirizzoEth; }
            set { mIndirizzoEth = value; }
        }

        /// <summary>
        /// Porta su cui collegarsi
        /// </summary>
        public int PortaEth
        {
            get { return mPortaEth; }
            set { mPortaEth = value; }
        }


        #endregion PropertyConnessioneEth
    }
}
