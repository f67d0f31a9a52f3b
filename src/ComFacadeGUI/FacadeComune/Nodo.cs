/*
 * Models one node of a labelled tree: its text, image kind, display style, check and edit flags,
 * two untyped extra payloads, and a mutable list of child nodes that makes up its subtree. Nodes
 * order themselves by text, which lets Albero sort each sibling list, and Albero also builds node
 * paths from that same text. Binary serialization goes through a custom constructor and
 * GetObjectData pair that carries the children recursively but drops the two extra payloads.
 */
using System;
using System.Collections;
using frwsys;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable()]
    public class Nodo : IComparable, ISerializable
    {
        /// <summary>
        /// Possibili stili da associare ad un nodo
        /// </summary>
        public enum StileNodo
        {
            Normale,
            Evidenziato1,
            Evidenziato2,
            Corsivo,
            Barrato,
            Sottolineato,
            Disabilitato
        }

        // Campi
        private object mCampoAggiuntivo, mCampoAggiuntivo2;
        /// <summary>
        /// Child list handed out directly by Nodi, so callers add and remove children on this very
        /// instance. It is never null for a node built by these constructors, which Albero's
        /// searches rely on when they read Nodi.Count.
        /// </summary>
        private ArrayList pNodi;
        private string pTesto;
        private TipoImmagine mTipoImmagine;
        private StileNodo mStile;
        private bool mIsAbilitatoCheck, mIsChecked;
        private bool mIsEditabile;

        //Costruttori
        public Nodo(string testo)
        {
            pNodi = new ArrayList();
            pTesto = testo;
            mTipoImmagine = TipoImmagine.Nulla;
            // Both extra payloads start as an empty string rather than null, so a freshly built
            // node never reports null from CampoAggiuntivo or CampoAggiuntivo2 until a caller
            // assigns one.
            mCampoAggiuntivo = string.Empty;
            mCampoAggiuntivo2 = string.Empty;
            mIsAbilitatoCheck = false;
            mIsChecked = false;
            mIsEditabile = false;
            mStile = StileNodo.Normale;
        }

        public Nodo(string testo, TipoImmagine immagine)
        {
            pNodi = new ArrayList();
            pTesto = testo;
            mTipoImmagine = immagine;
            mCampoAggiuntivo = string.Empty;
            mCampoAggiuntivo2 = string.Empty;
            mIsAbilitatoCheck = false;
            mIsChecked = false;
            mIsEditabile = false;
            mStile = StileNodo.Normale;
        }

        public Nodo(string testo, TipoImmagine immagine, StileNodo stile, bool isAbilitatoCheck, bool isChecked, bool isEditabile)
        {
            pNodi = new ArrayList();
            pTesto = testo;
            mTipoImmagine = immagine;
            mCampoAggiuntivo = string.Empty;
            mCampoAggiuntivo2 = string.Empty;
            mIsAbilitatoCheck = isAbilitatoCheck;
            mIsChecked = isChecked;
            mIsEditabile = isEditabile;
            mStile = stile;
        }

        /// <summary>
        /// Compara 2 nodi in base alla stringa di testo contenuta in essi
        /// </summary>
        /// <param name="obj">Nodo da comparare</param>
        /// <returns>Valore rappresentante il maggiore il minore di 2 stringhe</returns>
        public Int32 CompareTo(Object obj)
        {
            // Compares by Testo using string.CompareTo, which is culture-sensitive. For example, a
            // node "beta" compared with a node "alfa" returns a positive number, so ArrayList.Sort
            // places "alfa" first. A null or non-Nodo argument fails the type test and reaches the
            // exception.
            if (obj is Nodo)
                return pTesto.CompareTo(((Nodo)obj).Testo);

            throw new ArgumentException("Parametro di input non valido, non è un Nodo.");
        }

        #region Accessors
        /// <summary>
        /// Lista dei nodi figli del nodo
        /// </summary>
        public IList Nodi
        {
            get { return pNodi; }
        }

        /// <summary>
        /// Stringa di Testo contenuto dal nodo
        /// </summary>
        public string Testo
        {
            // Renaming a node changes every path Albero computes through it, because paths are
            // joined from Testo values. Lookups that use an older path then stop finding the node.
            get { return pTesto; }
            set { pTesto = value; }
        }

        /// <summary>
        /// Tipo di immagine da inserire per nodo
        /// </summary>
        public TipoImmagine Immagine
        {
            get { return mTipoImmagine; }
            set { mTipoImmagine = value; }
        }

        /// <summary>
        /// Stile da applicare al testo del nodo
        /// </summary>
        public StileNodo Stile
        {
            get { return mStile; }
            set { mStile = value; }
        }

        public bool IsEditabile
        {
            get { return mIsEditabile; }
            set { mIsEditabile = value; }
        }

        public bool IsChecked
        {
            get { return mIsChecked; }
            set { mIsChecked = value; }
        }

        public bool IsAbilitatoCheck
        {
            get { return mIsAbilitatoCheck; }
            set { mIsAbilitatoCheck = value; }
        }

        /// <summary>
        /// Oggetto aggiuntivo ereditato dalla origine del nodo, inizializzato a String.Empty
        /// </summary>
        public object CampoAggiuntivo
        {
            get { return mCampoAggiuntivo; }
            set { mCampoAggiuntivo = value; }
        }

        /// <summary>
        /// Oggetto aggiuntivo2 ereditato dalla origine del nodo, inizializzato a String.Empty
        /// </summary>
        public object CampoAggiuntivo2
        {
            get { return mCampoAggiuntivo2; }
            set { mCampoAggiuntivo2 = value; }
        }

        #endregion

        #region ISerializable
        /// <summary>
        /// Restores the fields written by GetObjectData under the same keys, so a key renamed on
        /// one side must also be renamed on the other. The two extra payloads are not in the
        /// stream; they come back as a fixed placeholder text, not as their original values.
        /// </summary>
        protected Nodo(SerializationInfo info, StreamingContext context)
        {
            pNodi = (ArrayList)info.GetValue("pNodi", typeof(ArrayList));
            mTipoImmagine = (TipoImmagine)info.GetValue("mTipoImmagine", typeof(TipoImmagine));
            pTesto = info.GetString("pTesto");
            mCampoAggiuntivo = "Non serializzato";
            mCampoAggiuntivo2 = "Non serializzato";
            mIsEditabile = info.GetBoolean("mIsEditabile");
            mIsChecked = info.GetBoolean("mIsChecked");
            mIsAbilitatoCheck = info.GetBoolean("mIsAbilitatoCheck");
            mStile = (StileNodo)info.GetValue("mStile", typeof(StileNodo));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Storing the ArrayList makes the formatter serialize every child Nodo. Through each
            // child's own GetObjectData, this carries the whole subtree below this node.
            info.AddValue("pNodi", this.pNodi);
            info.AddValue("pTesto", this.pTesto);
            info.AddValue("mTipoImmagine", this.mTipoImmagine);
            info.AddValue("mIsEditabile", this.mIsEditabile);
            info.AddValue("mIsChecked", this.mIsChecked);
            info.AddValue("mIsAbilitatoCheck", this.mIsAbilitatoCheck);
            info.AddValue("mStile", this.mStile);
        }
        #endregion
    }
}
