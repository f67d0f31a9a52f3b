using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using frwsys;
using System.Runtime.Serialization;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Tree of nodes. It carries either a whole node list or, through the change constructor, one
    /// modified node plus the kind of change.
    /// </summary>
    [Serializable()]
    public class Albero : IXmlSerializable, ISerializable
    {
        /// <summary>
        /// Struttura che rappresenta la posizione di un nodo all'interno di un'albero
        /// </summary>
        [Serializable()]
        public struct PosizioneNodo
        {
            /// <summary>
            /// Cammino del nodo attuale
            /// </summary>
            public string cammino;

            /// <summary>
            /// Posizione del nodo tra i suoi fratelli, se = 0, nessuna operazione, se > 0 dopo la posizione indicata, se < 0 antecedente alla posizione indicata
            /// </summary>
            public int ordineFratelli;

            /// <summary>
            /// An ordineFratelli of 0 means the node is not moved among its siblings.
            /// </summary>
            public PosizioneNodo(string cammino)
            {
                this.cammino = cammino;
                this.ordineFratelli = 0;
            }

            public PosizioneNodo(string cammino, int ordineFratelli)
            {
                this.cammino = cammino;
                this.ordineFratelli = ordineFratelli;
            }
        }

        /// <summary>
        /// Definisce il tipo di modifica effettuata su di un nodo
        /// </summary>
        public enum TipoModifica
        {
            /// <summary>
            /// Nessuna modifica effettuata
            /// </summary>
            Nulla,
            /// <summary>
            /// Modifica della descrizione del nodo
            /// </summary>
            Testo,
            /// <summary>
            /// Modifica dello stato di check
            /// </summary>
            Check,
        }

        // Campi
        ArrayList pNodi;

        private Nodo mNodoModificato;
        private bool mContieneImmagine;
        private bool mVisualizzaCheck;
        private bool mIsEditabile;
        private TipoModifica mTipoModifica;
        private object mCampoAggiuntivo;

        #region ISerializable

        /// <summary>
        /// Key names must match those written by GetObjectData. CampoAggiuntivo is never written,
        /// so after deserialization it is always null.
        /// </summary>
        protected Albero(SerializationInfo info, StreamingContext context)
        {
            pNodi = (ArrayList)info.GetValue("pNodi", typeof(ArrayList));
            mNodoModificato = (Nodo)info.GetValue("mNodoModificato", typeof(Nodo));
            mContieneImmagine = info.GetBoolean("mContieneImmagine");
            mVisualizzaCheck = info.GetBoolean("mVisualizzaCheck");
            mIsEditabile = info.GetBoolean("mIsEditabile");
            mTipoModifica = (TipoModifica)info.GetValue("mTipoModifica", typeof(TipoModifica));
            mCampoAggiuntivo = null;

        }

        /// <summary>
        /// CampoAggiuntivo is not serialized and is lost in a round trip.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pNodi", pNodi);
            info.AddValue("mNodoModificato", mNodoModificato);
            info.AddValue("mContieneImmagine", mContieneImmagine);
            info.AddValue("mVisualizzaCheck", mVisualizzaCheck);
            info.AddValue("mIsEditabile", mIsEditabile);
            info.AddValue("mTipoModifica", mTipoModifica);
        }

        //Chiamato solo dai WebServices
        public void GetObjectData(SerializationInfo info, StreamingContext context, bool generaNodi)
        {
            // When generaNodi is false an empty list is written, so the receiver gets the flags
            // and the modified node but no nodes.
            if (generaNodi)
                info.AddValue("pNodi", this.pNodi);
            else
                info.AddValue("pNodi", new ArrayList());

            info.AddValue("mNodoModificato", mNodoModificato);
            info.AddValue("mContieneImmagine", mContieneImmagine);
            info.AddValue("mVisualizzaCheck", mVisualizzaCheck);
            info.AddValue("mIsEditabile", mIsEditabile);
            info.AddValue("mTipoModifica", mTipoModifica);
        }

        #endregion

        #region costruttori
        public Albero()
        {
            pNodi = new ArrayList();

            mContieneImmagine = false;
            mVisualizzaCheck = false;
            mIsEditabile = false;
            mTipoModifica = TipoModifica.Nulla;
            mNodoModificato = null;
            mCampoAggiuntivo = null;
        }

        public Albero(bool contieneImmagine)
        {
            pNodi = new ArrayList();

            mContieneImmagine = contieneImmagine;
            mVisualizzaCheck = false;
            mIsEditabile = false;
            mTipoModifica = TipoModifica.Nulla;
            mNodoModificato = null;
            mCampoAggiuntivo = null;
        }

        public Albero(bool contieneImmagine, bool visualizzaCheck, bool isEditabile)
        {
            pNodi = new ArrayList();

            mContieneImmagine = contieneImmagine;
            mVisualizzaCheck = visualizzaCheck;
            mIsEditabile = isEditabile;
            mTipoModifica = TipoModifica.Nulla;
            mNodoModificato = null;
            mCampoAggiuntivo = null;
        }

        /// <summary>
        /// Builds a change carrier for ApplicaModifica. Its node list stays empty.
        /// </summary>
        public Albero(TipoModifica tipoModifica, Nodo nodoModificato)
        {
            pNodi = new ArrayList();

            mContieneImmagine = false;
            mVisualizzaCheck = false;
            mIsEditabile = false;
            mTipoModifica = tipoModifica;
            mNodoModificato = nodoModificato;
            mCampoAggiuntivo = null;
        }
        #endregion

        /// <summary>
        /// Ordina l'intero tree
        /// </summary>
        public void Ordina()
        {
            OrdinaSottoAlbero(pNodi);
        }

        /// <summary>
        /// Ordina un sottotree
        /// </summary>
        /// <param name="sottoAlbero">ArrayList contenente i nodi del sottotree ordinati per testo</param>
        public static void OrdinaSottoAlbero(ArrayList sottoAlbero)
        {
            // Sorts in place using the elements' own comparison, and elements that compare equal
            // may swap places. Every child list must be an ArrayList, or the cast in the recursive
            // call throws.
            sottoAlbero.Sort();

            foreach (Nodo oNodoAttuale in sottoAlbero)
            {
                if (oNodoAttuale.Nodi.Count > 0)
                    OrdinaSottoAlbero((ArrayList)oNodoAttuale.Nodi);
            }
        }

        /// <summary>
        /// Calcola il cammino di un nodo richiesto
        /// </summary>
        /// <param name="nodo">Nodo di cui calcolare il cammino</param>
        /// <returns>Cammino nodo</returns>
        public string CalcolaCammino(Nodo nodo)
        {
            // Returns string.Empty when the node is not in the tree.
            return CalcolaCamminoRicorsiva(Nodi, nodo, string.Empty);
        }

        /// <summary>
        /// Ricerca ricorsiva del cammino data alla lista dei nodi
        /// </summary>
        /// <param name="nodi">Lista nodi da esplorare ricorsivamente</param>
        /// <param name="nodo">Nodo di cui leggere il cammino</param>
        /// <param name="camminoAttuale">Cammino nodo attuale</param>
        /// <returns></returns>
        private string CalcolaCamminoRicorsiva(IList nodi, Nodo nodo, string camminoAttuale)
        {
            string currentWay;

            // Depth-first in list order. The node is matched by reference, not by text, so two
            // nodes with equal text are still told apart.
            foreach (Nodo testNode in nodi)
            {
                // Top-level nodes get no leading separator. For example, child "B" of top node "A"
                // gets "A", then the separator, then "B".
                if (camminoAttuale != string.Empty)
                    currentWay = camminoAttuale + "(t%64&jh" + testNode.Testo;
                else
                    currentWay = testNode.Testo;

                if (testNode == nodo)
                    return currentWay;

                if (testNode.Nodi != null && testNode.Nodi.Count > 0)
                {
                    string ret = CalcolaCamminoRicorsiva(testNode.Nodi, nodo, currentWay);

                    // An empty result from a subtree means "not found there", so the search moves
                    // on to the next sibling.
                    if (ret != string.Empty)
                        return ret;
                }
            }

            return string.Empty;
        }

        #region accessors
        /// <summary>
        /// Indica se almeno un nodo dell'albero contiene un'immagine 
        /// </summary>
        public bool IsContieneImmagine
        {
            get { return mContieneImmagine; }
            set { mContieneImmagine = value; }
        }

        /// <summary>
        /// Oggetto aggiuntivo ereditato dalla orgini dell'albero, inizializzato a null
        /// </summary>
        public object CampoAggiuntivo
        {
            get { return mCampoAggiuntivo; }
            set { mCampoAggiuntivo = value; }
        }

        /// <summary>
        /// Indica se i nodi dell'albero dovranno visualizzare l'apposito elemento grafico per indicare la loro propietà di check activated
        /// </summary>
        public bool VisualizzaCheck
        {
            get { return mVisualizzaCheck; }
            set { mVisualizzaCheck = value; }
        }

        /// <summary>
        /// Indica se dall'exterior è possibile modificare una descrizione di un nodo all'interno di un'albero
        /// </summary>
        public bool IsEditabile
        {
            get { return mIsEditabile; }
            set { mIsEditabile = value; }
        }

        /// <summary>
        /// Prima liste dei nodi
        /// </summary>
        public IList Nodi
        {
            get { return pNodi; }
        }

        #region Nuova Gestione delle modifiche nel tree

        /// <summary>
        /// Nodo modificato dell'albero
        /// </summary>
        public Nodo NodoModificato
        {
            get { return mNodoModificato; }
        }

        /// <summary>
        /// Tipo di modifica del nodo
        /// </summary>
        public TipoModifica TipoModificaNodo
        {
            get { return mTipoModifica; }
        }

        /// <summary>
        /// Applica la modifica sul nodo indicato
        /// </summary>
        /// <param name="modifica">Nuovo nodo con la modifica da applicare</param>
        public void ApplicaModifica(PosizioneNodo nodoDaModificare, Albero modifica)
        {

            // The node is found by its text path, so a path that no longer matches leaves the tree
            // unchanged.
            Nodo oNodo = this.GetNodoFromPath(nodoDaModificare.cammino);

            if (oNodo != null)
            {
                // Only the text or the check state is copied. With Nulla nothing changes. For
                // Testo and Check, modifica.NodoModificato must not be null.
                if (modifica.TipoModificaNodo == TipoModifica.Testo)
                    oNodo.Testo = modifica.NodoModificato.Testo;
                else
                    if (modifica.TipoModificaNodo == TipoModifica.Check)
                    oNodo.IsChecked = modifica.NodoModificato.IsChecked;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Ottiene il successore di un nodo contenuto in un albero
        /// </summary>
        /// <param name="pathNodoDaEliminare">Path del nodo del quale bisogna trovare il successore</param>
        /// <returns>Path del nodo successore se è stato trovato, string.empty se non lo ha trovato</returns>
        public string GetSuccessore(string pathNodoDaEliminare)
        {

            // Siblings A, B, C: for B this returns C's path and for C it returns B's. For an only
            // child it returns string.Empty.
            string oRitorno = string.Empty;

            ArrayList cammiho;
            string nameCurrentNode;

            // Splits the path into the parent segments and the last node's text.
            frwsys.Utility.DividiPath(pathNodoDaEliminare, "(t%64&jh", out cammiho, out nameCurrentNode);

            IList oListaPadre = this.Nodi;
            if (cammiho.Count > 0)
            {
                // A parent path that is not found gives string.Empty.
                Nodo oPadre = this.GetNodoFromPath(string.Join("(t%64&jh", (string[])cammiho.ToArray(typeof(string))));
                if (oPadre == null)
                    return oRitorno;
                oListaPadre = oPadre.Nodi;
            }

            IEnumerator oEnum = oListaPadre.GetEnumerator();

            string oRitroavtoNode = string.Empty;

            Nodo currentNode;

            bool continua = true;
            while (continua && oEnum.MoveNext())
            {
                currentNode = (Nodo)oEnum.Current;
                // Siblings are matched by text, so the first sibling with that text is the one
                // used.
                if (currentNode.Testo == nameCurrentNode)
                {
                    continua = false;
                    // The node after the match wins. If the match is last, the previous sibling's
                    // text, set in the else branch, is kept.
                    if (oEnum.MoveNext())
                    {
                        currentNode = (Nodo)oEnum.Current;
                        oRitroavtoNode = currentNode.Testo;
                    }
                }
                else
                    oRitroavtoNode = currentNode.Testo;

            }

            // If no sibling has the given text the loop runs to the end, and the last sibling's
            // path is returned.
            if (oRitroavtoNode != string.Empty)
            {
                foreach (string path in cammiho)
                {
                    if (oRitorno == string.Empty)
                        oRitorno = path;
                    else
                        oRitorno = oRitorno + "(t%64&jh" + path;
                }

                if (oRitorno == string.Empty)
                    oRitorno = oRitroavtoNode;
                else
                    oRitorno = oRitorno + "(t%64&jh" + oRitroavtoNode;
            }

            return oRitorno;
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Builds a pre-order snapshot with each parent before its children. Changes made to
            // the tree afterwards do not affect an enumeration already started.
            ArrayList ret = new ArrayList();

            ComponiEnumerator(Nodi, ret);

            return ret.GetEnumerator();
        }

        private void ComponiEnumerator(IList sottoAlbero, IList listaNodi)
        {
            foreach (Nodo oNodoAttuale in sottoAlbero)
            {
                listaNodi.Add(oNodoAttuale);
                ComponiEnumerator(oNodoAttuale.Nodi, listaNodi);
            }
        }
        #endregion

        #region metodi ricerca
        /// <summary>
        /// Ottiene il nodo di un albero passandogli il cammino di String da cercare all'interno dell'albero
        /// </summary>
        /// <param name="pathNodo">Cammino da esplorare dentro l'albero (array di stringhe)</param>
        /// <returns>Nodo</returns>
        public Nodo GetNodoFromPath(String pathNodo)
        {
            // An empty path yields null rather than a top-level node.
            if (pathNodo == String.Empty)
                return null;

            Nodo oNodo = null;

            IList oListaNodi = Nodi;
            foreach (String oStr in frwsys.Utility.DividiPath(pathNodo, "(t%64&jh"))
            {
                // Each segment is looked up only in the current level (livelloStop 1), so a name
                // deeper down never satisfies a segment.
                oNodo = GetNodo(oListaNodi, oStr, 1);
                if (oNodo == null)
                    return null;
                else
                    oListaNodi = oNodo.Nodi;
            }

            return oNodo;
        }

        /// <summary>
        /// Ricerca ricorsiva del padre di un nodo dato il cammino del nodo
        /// </summary>
        /// <param name="nodo">Nodo di cui cercare il padre</param>
        /// <returns>Nodo padre/returns>
        public Nodo GetPadre(Nodo nodo)
        {
            // Top-level nodes and nodes outside the tree both return null, and the two cases
            // cannot be told apart.
            return GetPadreRic(null, nodo);
        }

        /// <summary>
        /// Ricerca ricorsiva del padre di un nodo dato il cammino del nodo
        /// </summary>
        /// <param name="padre">Padre attuale</param>
        /// <param name="nodo">Nodo di cui cercare il padre</param>
        /// <returns>Nodo padre/returns>
        public Nodo GetPadreRic(Nodo padre, Nodo nodo)
        {
            IList currentNodes = Nodi;
            Nodo parent = null;

            if (padre != null)
                currentNodes = padre.Nodi;

            foreach (Nodo testNode in currentNodes)
            {
                // Match by reference. For a direct child of the root, padre is null, so the search
                // goes on through the remaining siblings and returns null.
                if (testNode == nodo)
                    parent = padre;
                else
                    parent = GetPadreRic(testNode, nodo);

                if (parent != null)
                    break;
            }

            return parent;
        }

        /// <summary>
        /// Cerca all'interno di tutto l'albero se è presente il nodo indicato
        /// </summary>
        /// <param name="nomeNodo">Nome di testo del nodo da cercare all'interno dell'albero</param>
        /// <param name="cammino">Cammino dove è stato trovato il nodo</param>
        /// <returns>Nodo riferito al nodo cercato, es.: nodoI/nodoII/nodoIII se il nodo non viene trovato viene restituito null</returns>
        public Nodo GetNodo(string nomeNodo, out string cammino)
        {
            cammino = string.Empty;
            // Depth-first, first match in list order. The path is reported through cammino and
            // stays string.Empty when nothing is found.
            return GetNodo(pNodi, nomeNodo, Int32.MaxValue, 1, true, ref cammino); //passando Int32.MaxValue come livelloStop non verranno mai effettuate operazioni sul livelloAttuale
        }

        public Nodo GetNodo(string nomeNodo, bool caseSensitive)
        {
            string oClientCode = string.Empty;
            return GetNodo(pNodi, nomeNodo, Int32.MaxValue, 1, caseSensitive, ref oClientCode); //passando Int32.MaxValue come livelloStop non verranno mai effettuate operazioni sul livelloAttuale
        }

        public Nodo GetNodo(string nomeNodo, bool caseSensitive, out string cammino)
        {
            cammino = string.Empty;
            return GetNodo(pNodi, nomeNodo, Int32.MaxValue, 1, caseSensitive, ref cammino); //passando Int32.MaxValue come livelloStop non verranno mai effettuate operazioni sul livelloAttuale
        }

        public Nodo GetNodo(string nomeNodo)
        {
            string oClientCode = string.Empty;
            return GetNodo(pNodi, nomeNodo, Int32.MaxValue, 1, true, ref oClientCode); //passando Int32.MaxValue come livelloStop non verranno mai effettuate operazioni sul livelloAttuale
        }

        /// <summary>
        /// Ricerca all'interno di una lista e delle liste di primo livello al loro interno la presenza di un nodo prestabilito
        /// </summary>
        /// <param name="nodi">Lista dei nodi da effettuare la ricerca</param>
        /// <param name="nomeNodo">Nome del nodo da ricercare</param>
        /// <param name="livelloStop">Livello di esplorazione massimo delle liste</param>
        /// <returns></returns>
        public static Nodo GetNodo(IList listaNodi, string nomeNodo, int livelloStop)
        {
            // A livelloStop of 1 searches only listaNodi itself, and 2 adds its direct children.
            string oClientCode = string.Empty;
            return GetNodo(listaNodi, nomeNodo, livelloStop, 1, true, ref oClientCode);
        }

        /// <summary>
        /// Ricerca all'interno di una lista e delle liste di primo livello al loro interno la presenza di un nodo prestabilito
        /// </summary>
        /// <param name="nodi">Lista dei nodi da effettuare la ricerca</param>
        /// <param name="nomeNodo">Nome del nodo da ricercare</param>
        /// <param name="livelloStop">Livello di esplorazione massimo delle liste</param>
        /// <param name="livelloAttuale">Livello attuale in esplorazione</param>
        /// <param name="cammino">Cammino dove è stato trovato il nodo</param>
        /// <returns></returns>
        private static Nodo GetNodo(IList listaNodi, string nomeNodo, int livelloStop, int livelloAttuale, bool caseSensitive, ref string cammino)
        {
            string oClientCode;

            foreach (Nodo oNodoAttuale in listaNodi)
            {
                // The path is reset from cammino on each sibling, so a failed search in one
                // subtree does not leave its segments in the path.
                oClientCode = cammino;
                // The case-insensitive compare lowercases with the current culture. A node whose
                // Testo is null throws here.
                if ((caseSensitive && oNodoAttuale.Testo == nomeNodo) || (!caseSensitive && oNodoAttuale.Testo.ToLower() == nomeNodo.ToLower()))
                {
                    if (oClientCode != string.Empty)
                        cammino = oClientCode + "(t%64&jh" + oNodoAttuale.Testo;
                    else
                        cammino = oNodoAttuale.Testo;

                    return oNodoAttuale;
                }

                //se la lista conteneva elementi e se non ho raggiunto il livello massimo cerco al suo interno
                if (oNodoAttuale.Nodi.Count > 0 && livelloAttuale < livelloStop)
                {
                    if (oClientCode != string.Empty)
                        oClientCode = oClientCode + "(t%64&jh" + oNodoAttuale.Testo;
                    else
                        oClientCode = oNodoAttuale.Testo;

                    // The child's path is passed by ref and receives the full path only when the
                    // match lies below it.
                    Nodo parzRisultato = GetNodo(oNodoAttuale.Nodi, nomeNodo, livelloStop, livelloAttuale + 1, caseSensitive, ref oClientCode);

                    if (parzRisultato != null)
                    {
                        cammino = oClientCode;
                        return parzRisultato;
                    }
                }
            }

            return null;
        }
        #endregion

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
