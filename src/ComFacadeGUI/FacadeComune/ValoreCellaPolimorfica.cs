/*
 * Holds a cell whose GUI type is chosen per value: the type, the value itself, an optional style
 * object, an input mask, a password flag, an optional row-state style and an extension object, all
 * readable and writable through properties.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace ComFacadeGUI.FacadeComune
{
    [Serializable]
    public class ValoreCellaPolimorfica : IXmlSerializable
    {
        private TipoGui mTipo;
        private object mStile;
        private string mMascheraInput;
        private bool mIsPassword;
        /// <summary>
        /// Nullable, so that null means no row-state style; both public constructors start it at
        /// null.
        /// </summary>
        private StatoRigaTabella? mStileGrafico;
        private object mValore;
        /// <summary>
        /// No constructor sets this field; it stays null until the Estensione property is assigned.
        /// </summary>
        private object mEstensione;

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The XML members are empty, so an XmlSerializer round trip carries none of these fields.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
        }

        #endregion

        /// <summary>
        /// Leaves mMascheraInput null, whereas the two-argument constructor sets it to an empty
        /// string.
        /// </summary>
        private ValoreCellaPolimorfica()
        {
        }
        public ValoreCellaPolimorfica(TipoGui tipo, object valore)
        {
            mTipo = tipo;
            mValore = valore;
            mStile = null;
            mMascheraInput = string.Empty;
            mIsPassword = false;
            mStileGrafico = null;
        }
        /// <summary>
        /// Same as the two-argument constructor but with a caller-supplied style and mask; the
        /// password flag still starts false.
        /// </summary>
        public ValoreCellaPolimorfica(TipoGui tipo, object valore, object stile, string mascheraInput)
        {
            mTipo = tipo;
            mValore = valore;
            mStile = stile;
            mMascheraInput = mascheraInput;
            mIsPassword = false;
            mStileGrafico = null;
        }
        public TipoGui Tipo
        {
            get
            {
                return mTipo;
            }
            set
            {
                mTipo = value;
            }
        }
        public StatoRigaTabella? StileGrafico
        {
            get
            {
                return mStileGrafico;
            }
            set
            {
                mStileGrafico = value;
            }
        }
        public object Stile
        {
            get
            {
                return mStile;
            }
            set
            {
                mStile = value;
            }
        }
        public object Estensione
        {
            get
            {
                return mEstensione;
            }
            set
            {
                mEstensione = value;
            }
        }
        public string MascheraInput
        {
            get
            {
                return mMascheraInput;
            }
            set
            {
                mMascheraInput = value;
            }
        }
        public bool IsPassword
        {
            get
            {
                return mIsPassword;
            }
            set
            {
                mIsPassword = value;
            }
        }
        public object Valore
        {
            get
            {
                return mValore;
            }
            set
            {
                mValore = value;
            }
        }
    }
}
