using System;
using System.Collections;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene un lista di valori per il report.
    /// Per ogni elemento del report viene memorizzato il testo e il tipo di immagine 
    /// (se varia per ogni elemento).
    /// </summary>
    [Serializable]
    public class ValoreLista : IXmlSerializable
    {
        /// <summary>
        /// Elenco degli elementi aggiunti.
        /// Gli elementi hanno come chiave primaria il testo (Chiave caseSensitive).
        /// </summary>
        private ArrayList mElementi = null;
        private bool mIsListaImmagine = false;

        public ValoreLista()
        {
            mElementi = new ArrayList();
            mIsListaImmagine = false;
        }

        public ValoreLista(bool isListaImmagine)
        {
            mElementi = new ArrayList();
            mIsListaImmagine = isListaImmagine;
        }

        public void Ordina()
        {
            // Sorts by text only, through ElementoLista.CompareTo. Every entry must be an
            // ElementoLista with non-null text, or Sort throws InvalidOperationException.
            mElementi.Sort();
        }

        public System.Collections.IList Elementi
        {
            // The live list is returned. Callers add to it directly, and nothing here blocks
            // duplicate texts.
            get { return mElementi; }
        }

        public bool IsListaImmagine
        {
            get { return mIsListaImmagine; }
            set { mIsListaImmagine = value; }
        }

        public bool Contains(string key)
        {
            IEnumerator enumer = mElementi.GetEnumerator();
            while (enumer.MoveNext())
            {
                ElementoLista item = (ElementoLista)enumer.Current;
                // Linear scan with a case-sensitive ordinal match on text. A non-ElementoLista
                // entry makes the cast throw.
                if (item.Testo == key)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Restituisce sempre null
        /// </summary>
        /// <returns>null</returns>
        public XmlSchema GetSchema()
        {
            // With ReadXml and WriteXml empty, XML serialization carries neither the elements nor
            // the image flag.
            return null;
        }

        /// <summary>
        /// Metodo vuoto
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {

        }

        /// <summary>
        /// Metodo vuoto
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {

        }
    }
}
