/*
 * Wraps the raw bytes of an image for a cell together with its display mode and a tooltip;
 * ToString returns that tooltip as the cell's text.
 */
using System;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public class ValoreContenitoreImmagine : IXmlSerializable
    {
        private byte[] mDati;
        private TipoVisualizzazioneImmagine mTipoVisualizzazione;
        private string mTooltip;

        /// <summary>
        /// Chains to the three-argument constructor with an empty tooltip, so ToString returns an
        /// empty string rather than null.
        /// </summary>
        public ValoreContenitoreImmagine(byte[] dati, TipoVisualizzazioneImmagine tipoVisualizzazione)
            : this(dati , tipoVisualizzazione , string.Empty)
        {
        }
        public ValoreContenitoreImmagine(byte[] dati, TipoVisualizzazioneImmagine tipoVisualizzazione , string tooltip)
        {
            mDati = dati;
            mTipoVisualizzazione = tipoVisualizzazione;
            mTooltip = tooltip;
        }
        /// <summary>
        /// Leaves every field at its default, so ToString returns null until Tooltip is set.
        /// </summary>
        public ValoreContenitoreImmagine()
        {
        }
        public byte[] Dati
        {
            get
            {
                return mDati;
            }
            set
            {
                mDati = value;
            }
        }
        public TipoVisualizzazioneImmagine TipoVisualizzazione
        {
            get
            {
                return mTipoVisualizzazione;
            }
            set
            {
                mTipoVisualizzazione = value;
            }
        }
        public string Tooltip
        {
            get
            {
                return mTooltip;
            }
            set
            {
                mTooltip = value;
            }
        }
        
        /// <summary>
        /// Metodo ToString sobscritto, rende in uscita il testo associato alla cella
        /// </summary>
        public override string ToString()
        {
            return mTooltip;
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Both XML members are empty, so XML serialization neither writes nor reads the image
        /// bytes, display mode or tooltip.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {

        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {

        }

        #endregion
    }


}
