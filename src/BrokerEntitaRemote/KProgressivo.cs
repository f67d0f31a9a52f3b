using System.Collections.Generic;

namespace BrokerEntitaRemote
{
    /// <summary>
    /// Classe che rappresenta una chiave nell'ID del progressivo.
    /// </summary>
    [System.Serializable]
    public class KProgressivo
    {
        /// <summary>
        /// Nome della meta entita alla quale questa chiave si applica.
        /// </summary>
        string mNomeMetaEntita;

        /// <summary>
        /// Chiave logica non primaria da soddisfare affinchè si possa applicare
        /// questa chiave.
        /// </summary>
        Dictionary<string, object> mChiaveLogica;

        /// <summary>
        /// Se la anagrafica è primaria, i progressivi hanno da intendersi per 
        /// negozio
        /// </summary>
        bool mIsEntitaPrimaria;

        /// <summary>
        /// Crea una nuova chiave IDProgressivo
        /// </summary>
        /// <param name="nomeMetaEntita">Nome della meta entità alla quale la chiave logica si applica</param>
        /// <param name="chiaveLogica">Insieme delle chiavi che devono essere soddisfatte [NomeAttributo, Valore]</param>
        /// <param name="isEntitaPrimaria">Indica se la meta entita alla quale la chiave logica si applica è primaria o meno</param>
        public KProgressivo(string nomeMetaEntita,
            Dictionary<string, object> chiaveLogica,
            bool isEntitaPrimaria)
        {
            mNomeMetaEntita = nomeMetaEntita;
            // The dictionary is kept by reference; later edits by the caller change this key and
            // its ToString.
            mChiaveLogica = chiaveLogica;
            mIsEntitaPrimaria = isEntitaPrimaria;
        }

        /// <summary>
        /// Riutilizzo modificato della serializzazione
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            System.Text.StringBuilder valore = new System.Text.StringBuilder();

            // Pairs come out in the dictionary's enumeration order, which Dictionary does not
            // define. An empty or null dictionary gives an empty string or an exception.
            foreach (KeyValuePair<string, object> kvp in mChiaveLogica)
            {
                // The separator goes only between pairs. Example: entity "E" with {a:1, b:2} gives
                // "E.a=1|E.b=2".
                if (valore.Length > 0)
                {
                    valore.Append("|");
                }

                valore.Append(mNomeMetaEntita);
                valore.Append(".");

                valore.Append(kvp.Key);
                valore.Append("=");

                // A null value in the dictionary throws here. mIsEntitaPrimaria never appears in
                // the string.
                valore.Append(kvp.Value.ToString());
            }

            return valore.ToString();
        }

        /// <summary>
        /// Restituisce il nome della entità alla quale questa chiave si applica
        /// </summary>
        public string NomeMetaEntita
        {
            get { return mNomeMetaEntita; }
        }

        /// <summary>
        /// Restituisce l'insieme delle chiavi logiche per la Entità alla quale questa
        /// chiave si applica.
        /// </summary>
        public Dictionary<string, object> ChiaveLogica
        {
            // This returns the same dictionary instance, not a copy.
            get { return mChiaveLogica; }
        }

        /// <summary>
        /// Indica se la entità alla quale questa chiave si applica è primaria o meno
        /// </summary>
        public bool IsEntitaPrimaria
        {
            get { return mIsEntitaPrimaria; }
        }

    }
}
