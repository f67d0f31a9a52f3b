using System;
using System.Text;
using System.Security;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using frwsys;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Classe che descrive il valore di una cella di tipo CF
    /// 
    /// devo gestire il serializable personalizzato per raccattare solo alcuni valori e non sforare dalla serializzazione
    /// il serializable custom potrebbe essere implementato anche nelle sottoclassi ma creerebbe un problema di estensibilità
    /// 
    /// </summary>
    [Serializable]
    // rendendo serializzabile la nuova classe devo seguire delle regole ben precise 
    // http://msdn.microsoft.com/it-it/netframework/dd162150
    public sealed class ValoreCF : System.Runtime.Serialization.ISerializable, IXmlSerializable
    {
        public enum EnumTipoFile
        {
            Binario = 0,
            Testo = 1,
            XML = 2
        };
        ///////////////////////////////////////////////////////////////////////
        // deserializzazione cast esplicito
        // costruttore utilizzato per la deserializzazione
        ///////////////////////////////////////////////////////////////////////
        private ValoreCF(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            mFile = (byte[])info.GetValue("mFile", typeof(byte[]));
            // Reads the extension list; the file name is then read again on the next line, so the
            // stored name always comes from "mNomeFile".
            mListaEstensioni = mNomeFile = info.GetString("mListaEstensioni");
            mNomeFile = info.GetString("mNomeFile");
            mMaxDimAllegato = info.GetInt32("mMaxDimAllegato");
            mEstensioniNegate = info.GetString("mEstensioniNegate");
            mCodificaFileTesto = (Encoding)info.GetValue("mCodificaFileTesto", typeof(Encoding));
            mTipoFile = (EnumTipoFile)info.GetValue("mTipoFile", typeof(EnumTipoFile));
            // il valore dell'invio file devo assegnarlo a false per default
            mInviaFile = false;
        }
        ///////////////////////////////////////////////////////////////////////
        // serializzazione
        // metodo utilizzato per la serializzazione
        ///////////////////////////////////////////////////////////////////////
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The bytes are written only when InviaFile is set, otherwise null goes out under
            // "mFile". The flag is cleared after one write, so a second serialization of the same
            // object carries no payload unless the flag is set again.
            if (mInviaFile)
            {
                info.AddValue("mFile", mFile);
                mInviaFile = false;
            }
            else
            {
                info.AddValue("mFile", null);
            }
            info.AddValue("mNomeFile", mNomeFile);
            info.AddValue("mListaEstensioni", mListaEstensioni);
            info.AddValue("mMaxDimAllegato", mMaxDimAllegato);
            info.AddValue("mEstensioniNegate", mEstensioniNegate);
            info.AddValue("mCodificaFileTesto", mCodificaFileTesto);
            info.AddValue("mTipoFile", mTipoFile);
        }
        /// <summary>
        /// Creo il valore CF dall'array di byte serializzato
        /// </summary>
        public static ValoreCF CreaDaStream(byte[] stream)
        {
            // The cast assumes the bytes hold a serialized ValoreCF; any other type fails here
            // with InvalidCastException.
            ValoreCF valoreCF = (ValoreCF)Utility.DeserializzaOggetto(stream);
            // The deserialization constructor already leaves this false. Any payload that arrived
            // stays in mFile, but a later serialization will not resend it unless the caller asks.
            valoreCF.InviaFile = false; // metto sempre un attimo di furbizia io.
            return valoreCF;
        }
        /// <summary>
        /// Serializzo il valorecf in un array di byte
        /// </summary>
        public byte[] GetStream()
        {
            // Saved because GetObjectData clears the flag while writing. Restoring it afterwards
            // leaves the caller's choice unchanged, whatever the serializer did to it.
            bool invia = InviaFile;
            InviaFile = true; // quando mi serializzo devo forzare la ricaduta dell'allegato
            byte[] serializzato = Utility.SerializzaOggetto(this);
            InviaFile = invia; // ritorno al valore settato precedentemente
            return serializzato;
        }
        /// <summary>
        /// costruttore per client
        /// Il client userà questo costruttore se un!'applicazione spedirà dei valori senza prefissare la struttura di comunicazione
        /// </summary>
        public ValoreCF(string nomeFile, int maxDimAllegato, string estensioni)
        {
            // Client constructors pass a null file, so only the extension and size rules travel,
            // and the size check is skipped.
            Costruttore(nomeFile, null, null, EnumTipoFile.Binario, false, estensioni, maxDimAllegato, DefaultEstensioniNegate);
        }
        /// <summary>
        /// costruttore per client
        /// Il client userà questo costruttore se un!'applicazione spedirà dei valori senza prefissare la struttura di comunicazione
        /// </summary>
        public ValoreCF(int maxDimAllegato, string estensioni)
        {
            Costruttore(string.Empty, null, null, EnumTipoFile.Binario, false, estensioni, maxDimAllegato, DefaultEstensioniNegate);
        }
        /// <summary>
        /// costruttore per client
        /// Il client userà questo costruttore se un!'applicazione spedirà dei valori senza prefissare la struttura di comunicazione
        /// </summary>
        /// <param name="codificaFileTesto">codifica del testo</param>
        public ValoreCF(Encoding codificaFileTesto, EnumTipoFile tipoFile, string nomeFile, int maxDimAllegato, string estensioni)
        {
            Costruttore(nomeFile, null, codificaFileTesto, tipoFile, false, estensioni, maxDimAllegato, DefaultEstensioniNegate);
        }
        public ValoreCF(Encoding codificaFileTesto, EnumTipoFile tipoFile, int maxDimAllegato, string estensioni)
        {
            Costruttore(string.Empty, null, codificaFileTesto, tipoFile, false, estensioni, maxDimAllegato, DefaultEstensioniNegate);
        }
        /// <summary>
        /// costruttore per server
        /// questo costruttore verrà usato dagli applicativi del server
        /// </summary>
        public ValoreCF(string nomeFile, byte[] file, int maxDimAllegato, string estensioni)
        {
            // Server constructors carry the bytes, which are checked against maxDimAllegato at
            // once. Every constructor starts with InviaFile false.
            Costruttore(nomeFile, file, null, EnumTipoFile.Binario, false, estensioni, maxDimAllegato, DefaultEstensioniNegate);
        }
        /// <summary>
        /// costruttore per server
        /// questo costruttore verrà usato dagli applicativi del server
        /// </summary>
        public ValoreCF(string nomeFile, byte[] file, int maxDimAllegato, string estensioni, string estensioniNegate)
        {
            Costruttore(nomeFile, file, null, EnumTipoFile.Binario, false, estensioni, maxDimAllegato, estensioniNegate);
        }
        /// <summary>
        /// costruttore per caso di testo, con dimensione dati specificata
        /// </summary>
        public ValoreCF(string nomeFile, byte[] file, Encoding codificaFileTesto, EnumTipoFile tipoFile, int maxDimAllegato, string estensioni)
        {
            Costruttore(nomeFile, file, codificaFileTesto, tipoFile, false, estensioni, maxDimAllegato, DefaultEstensioniNegate);
        }
        /// <summary>
        /// costruttore per caso di testo, con dimensione dati specificata
        /// </summary>
        public ValoreCF(string nomeFile, byte[] file, Encoding codificaFileTesto, EnumTipoFile tipoFile, int maxDimAllegato, string estensioni, string estensioniNegate)
        {
            Costruttore(nomeFile, file, codificaFileTesto, tipoFile, false, estensioni, maxDimAllegato, estensioniNegate);
        }
        /// <summary>
        /// Costruttore variante per inizializzazione Utility
        /// </summary>
        private void Costruttore(string nomeFile, byte[] file, Encoding codificaFileTesto, EnumTipoFile tipoFile, bool inviaFile, string estensioni, int maxDim, string estensioniNegate)
        {
            // Fields are assigned before validation, but a failed check throws out of the
            // constructor, so no half-built instance escapes.
            mCodificaFileTesto = codificaFileTesto;
            mTipoFile = tipoFile;
            mNomeFile = nomeFile;
            mFile = file;
            mInviaFile = inviaFile;
            mListaEstensioni = estensioni;
            mMaxDimAllegato = maxDim;
            mEstensioniNegate = estensioniNegate;
            // The limit is inclusive: with maxDim 1024, a 1024-byte file passes and a 1025-byte
            // file throws. A null file is never measured.
            if (file != null && file.Length > maxDim)
            {
                throw new ErroreDimFileAllegato("Il file ha dimensione " + file.Length.ToString() + " ma sono ammessi solo file di dimensione massima " + maxDim.ToString());
            }
            // An empty name or an empty exclusion list skips the check entirely.
            if (!string.IsNullOrEmpty(nomeFile) && !string.IsNullOrEmpty(estensioniNegate))
            {
                // siamo nella condizione di controlla se ci sono delle estensioni da escludere
                string estensione = Path.GetExtension(nomeFile);
                // Path.GetExtension yields an empty string for names without an extension, and
                // those names are always accepted.
                if (estensione != string.Empty)
                {
                    // Entries are separated by '|', as in DefaultEstensioniNegate.
                    string[] estensioniNegateSplit = estensioniNegate.Split(new char[] { '|' });
                    foreach (string est in estensioniNegateSplit)
                    {
                        // si bypassa il problema ricorrente di utilizzare gli asterischi
                        if (est.IndexOf(estensione.Replace(".", ""), StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            throw new ErroreFileNonAccettato("I tipi di file " + estensione + " non sono accettati.");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Nome del file allegato
        /// </summary>
        public string NomeFile
        {
            get
            {
                return mNomeFile;
            }
        }
        /// <summary>
        /// TIpo del file allegato binario o testo
        /// </summary>
        public EnumTipoFile TipoFile
        {
            get
            {
                return mTipoFile;
            }
        }
        /// <summary>
        /// Codifica del file allegato in caso di testo
        /// </summary>
        public Encoding CodificaFileTesto
        {
            get
            {
                return mCodificaFileTesto;
            }
        }
        /// <summary>
        /// Dimemsione massima del file allegato
        /// </summary>
        public int MaxDimAllegato
        {
            get
            {
                return mMaxDimAllegato;
            }
        }
        /// <summary>
        /// lista delle estensioni
        /// es: zip|pdf|ecc...
        /// </summary>
        public string Estensioni
        {
            get
            {
                return mListaEstensioni;
            }
        }
        /// <summary>
        /// array di byte del file allegato 
        /// </summary>
        public byte[] File
        {
            get
            {
                if (mFile == null)
                {
                    // A missing payload, whether it was never given or was stripped in transit,
                    // comes back as VettoreNullo.Value instead of null.
                    return VettoreNullo.Value;
                }
                return mFile;
            }
        }
        /// <summary>
        /// Se invia file è a vero si viaggia col byte dentro l'oggetto questo perchè
        /// magari l'oggetto deve essere viaggiare solo per controlli lato client
        /// es: se le estensioni dei files che si possono caricare sono == null bisogna per forza controllarlo in client e poi spedire il file
        /// </summary>
        public bool InviaFile
        {
            get
            {
                return mInviaFile;
            }
            set
            {
                mInviaFile = value;
            }
        }

        public string EstensioniNegate
        {
            get
            {
                return mEstensioniNegate;
            }
        }

        /// <summary>
        /// Used by every constructor that takes no explicit exclusion list, so those always reject
        /// these extensions.
        /// </summary>
        private const string DefaultEstensioniNegate = "exe|com|msc|msi|vbs|wsh|js|cmd|pif|bat|lnk|scr";
        private string mNomeFile;
        private byte[] mFile;
        private bool mInviaFile;
        private string mListaEstensioni;
        private int mMaxDimAllegato;
        private string mEstensioniNegate;
        private Encoding mCodificaFileTesto;
        private EnumTipoFile mTipoFile;

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
        }

        #endregion
    }
}
