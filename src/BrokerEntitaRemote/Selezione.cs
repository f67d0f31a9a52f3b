namespace BrokerEntitaRemote
{
    /// <summary>
    /// Descrive un singolo elemento che compone un filtro di selezione di righe da un repository
    /// </summary>
    public struct Selezione : ISelezione
    {
        /// <summary>
        /// default(Selezione) has a null name, a null value and an Operatore of 0, which is not a
        /// declared member.
        /// </summary>
        string pri_nomeAttributo;
        Operatore pri_operatore;
        object pri_valore;
        string pri_batteria;

        /// <summary>
        /// Leaves batteria null; the Batteria doc says a missing table refers to the primary
        /// entity.
        /// </summary>
        public Selezione(string nomeAttributo, Operatore operatore, object valore)
        {
            pri_nomeAttributo = nomeAttributo;
            pri_operatore = operatore;
            // Nothing ties valore to operatore. A BETWEEN here still carries one object;
            // SelezioneBetween holds two.
            pri_valore = valore;
            pri_batteria = null;
        }

        public Selezione(string nomeAttributo, Operatore operatore, object valore, string batteria)
        {
            pri_nomeAttributo = nomeAttributo;
            pri_operatore = operatore;
            pri_valore = valore;
            pri_batteria = batteria;
        }

        /// <summary>
        /// Identifica il nome dell'attributo da selezionare
        /// </summary>
        public string NomeAttributo
        {
            // All fields are private and have getters only, so the selection cannot change after
            // construction.
            get { return pri_nomeAttributo; }
        }

        /// <summary>
        /// Identifica l'operazione da eseguire: >, <=, Like, and, ecc...
        /// </summary>
        public Operatore Operatore
        {
            get { return pri_operatore; }
        }

        /// <summary>
        /// Identifica il valore in base al quale verrà selezionato l'elemento
        /// </summary>
        public object Valore
        {
            get { return pri_valore; }
        }

        /// <summary>
        /// Identifica la batteria a cui appartiene la selezione.
        /// 
        /// In SQL si riferisce al nome della tabella a cui appartiene la colonna
        /// (restituisco NomeTabella.NomeColonna, l'SQLCompiler si occuperà automaticamente di risolvere
        /// gli eventuali alias se necessario)
        /// 
        /// In SQL, se manca il nome della tabella (o dell'alias della tabella) si riferisce all'entità
        /// primaria.
        /// 
        /// Se specificata la batteria, essa deve essere nel formato
        /// [path.]NomeMetaEntita[.NomeEntità[.NomeEntitaDetail]]:NomeAssociazione
        /// 
        /// Tutta la stringa della batteria è in case-insensitive
        /// </summary>
        public string Batteria
        {
            get { return pri_batteria; }
        }

    }
}
