namespace BrokerEntitaRemote
{
    /// <summary>
    /// Descrive un singolo elemento che compone un filtro di selezione di righe di un dizionario
    /// specificando un Between tra due valori
    /// </summary>
    public struct SelezioneBetween : ISelezione
    {
        /// <summary>
        /// default(SelezioneBetween) has a null name, null bounds and a null batteria.
        /// </summary>
        string pri_nomeAttributo;
        object pri_primoValore;
        object pri_secondoValore;
        string pri_batteria;

        /// <summary>
        /// Both bounds are taken as given, and nothing checks their type or that primoValore is the
        /// lower one.
        /// </summary>
        public SelezioneBetween(string nomeAttributo, object primoValore, object secondoValore)
        {
            pri_nomeAttributo = nomeAttributo;
            pri_primoValore = primoValore;
            pri_secondoValore = secondoValore;
            pri_batteria = null;
        }

        /// <summary>
        /// Same as the three-argument form, except that batteria is stored as passed.
        /// </summary>
        public SelezioneBetween(string nomeAttributo, object primoValore, object secondoValore, string batteria)
        {
            pri_nomeAttributo = nomeAttributo;
            pri_primoValore = primoValore;
            pri_secondoValore = secondoValore;
            pri_batteria = batteria;
        }

        /// <summary>
        /// Identifica il nome dell'attributo da selezionare
        /// </summary>
        public string NomeAttributo
        {
            get { return pri_nomeAttributo; }
        }

        /// <summary>
        /// Identifica il primo valore di confronto {this} Between {PrimoValore} and {SecondoValore}
        /// </summary>
        public object PrimoValore
        {
            get { return pri_primoValore; }
        }

        /// <summary>
        /// Identifica il secondo valore di confronto {this} Between {PrimoValore} and {SecondoValore}
        /// </summary>
        public object SecondoValore
        {
            get { return pri_secondoValore; }
        }

        /// <summary>
        /// Null when the three-argument constructor was used.
        /// </summary>
        public string Batteria
        {
            get { return pri_batteria; }
        }

    }
}
