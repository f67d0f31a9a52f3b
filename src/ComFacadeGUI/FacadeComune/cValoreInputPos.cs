/*
 * Trims the entered text, rewrites its decimal separator and classifies it once through
 * frwsys.TipoSconto, so each typed getter can check the stored kind before parsing. Callers read
 * Tipo first and then call the matching getter; a getter for any other kind throws. Instances sort
 * by kind, then by the rewritten text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;


namespace ComFacadeGUI.FacadeComune
{
    [Serializable()]
    public class ValoreInputPos : IComparable, IXmlSerializable
    {
        private string mValore;
        private frwsys.TipoSconto.TipoValoreSconto mTipo;

        private ValoreInputPos() { }

        public ValoreInputPos(string valore)
        {
            // A null argument fails here, because Trim is called on it.
            mValore = valore.Trim();

            string cultureSeparatore = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string utilitySeparatore = new CultureInfo(frwsys.Utility.NomeCulturaCorrente).NumberFormat.NumberDecimalSeparator;

            // Swaps the current culture's separator for the separator of the culture named by
            // frwsys.Utility.NomeCulturaCorrente. For example, with current "," and target ".",
            // "12,5" becomes "12.5"; when both separators match, the text is unchanged.
            mValore = mValore.Replace(cultureSeparatore, utilitySeparatore);

            // The kind is fixed here and never recomputed, so every getter below depends on this
            // one classification.
            mTipo = frwsys.TipoSconto.GetTipoFromValore(mValore);
        }

        public string ValoreStringa
        {
            get { return mValore; }
        }

        public decimal GetNumeroPositivo()
        {
            // This guard, like the one in each getter after it, stops parsing a value as the wrong
            // kind.
            if (mTipo != frwsys.TipoSconto.TipoValoreSconto.NumeroPositivo)
                throw new frwsys.ErroreInternoApplicazione("Tipo valore diverso da numero positivo, testare prima il tipo valore");

            return frwsys.TipoSconto.GetNumeroPositivo(mValore);
        }

        public decimal GetNumeroNegativo()
        {
            if (mTipo != frwsys.TipoSconto.TipoValoreSconto.NumeroNegativo)
                throw new frwsys.ErroreInternoApplicazione("Tipo valore diverso da numero negativo, testare prima il tipo valore");

            return frwsys.TipoSconto.GetNumeroNegativo(mValore);
        }

        public decimal GetPercentuale()
        {
            if (mTipo != frwsys.TipoSconto.TipoValoreSconto.NumeroPercentuale)
                throw new frwsys.ErroreInternoApplicazione("Tipo valore diverso da percentuale, testare prima il tipo valore");

            return frwsys.TipoSconto.GetPercentuale(mValore);
        }

        public List<decimal> GetNumeriConcatenati()
        {
            if (mTipo != frwsys.TipoSconto.TipoValoreSconto.NumeriConcatenati)
                throw new frwsys.ErroreInternoApplicazione("Tipo valore diverso da numeri concatenati, testare prima il tipo valore");

            return frwsys.TipoSconto.GetNumeriConcatenati(mValore);
        }

        public frwsys.TipoSconto.TipoValoreSconto Tipo
        {
            get { return mTipo; }
        }

        /// <summary>
        /// Implementazione dell'interfaccia IComparable per il confronto di questo oggetto con un altro
        /// </summary>
        /// <param name="obj">Il valore da confrontare</param>
        /// <returns>
        /// il confronto tra i tipi se il tipo è diverso, altrimenti il confronto tra i valori stringa
        /// </returns>
        int IComparable.CompareTo(Object obj)
        {
            // obj must be a ValoreInputPos: another type makes the cast throw, and null fails when
            // its field is read below.
            ValoreInputPos tempObj = (ValoreInputPos)obj;
            if (this.mTipo != tempObj.mTipo)
            {
                // Different kinds order by their enum values, whatever their text.
                return this.mTipo.CompareTo(tempObj.mTipo);
            }
            return mValore.CompareTo(tempObj.mValore);
        }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }
        public void ReadXml(System.Xml.XmlReader reader) { }
        public void WriteXml(System.Xml.XmlWriter writer) { }

    }
}
