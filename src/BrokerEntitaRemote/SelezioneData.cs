namespace BrokerEntitaRemote
{
    /// <summary>
    /// Descrive un singolo elemento che compone un filtro di selezione di righe di un dizionario
    /// </summary>
    public struct SelezioneData : ISelezione
    {
        string pri_nomeAttributo;
        /// <summary>
        /// The field accepts any OperatoreData number, including OR-ed bit combinations such as
        /// anno | mese = 3. In default(SelezioneData) it is 0, which is not a member.
        /// </summary>
        OperatoreData pri_operatore;
        /// <summary>
        /// No check that valore fits the date part selected by operatore.
        /// </summary>
        object pri_valore;
        string pri_batteria;

        /// <summary>
        /// batteria stays null here; the Batteria doc maps a missing table to the primary entity.
        /// </summary>
        public SelezioneData(string nomeAttributo, OperatoreData operatore, object valore)
        {
            pri_nomeAttributo = nomeAttributo;
            pri_operatore = operatore;
            pri_valore = valore;
            pri_batteria = null;
        }

        public SelezioneData(string nomeAttributo, OperatoreData operatore, object valore, string batteria)
        {
            pri_nomeAttributo = nomeAttributo;
            pri_operatore = operatore;
            // Apart from batteria, this sets the same fields as the three-argument form.
            pri_valore = valore;

            // NB - qui la batteria non fa sensoa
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
        /// Identifica l'operazione da eseguire: >, <=, Like, and, ecc...
        /// </summary>
        public OperatoreData Operatore
        {
            // Unlike Selezione.Operatore, this property is typed OperatoreData, so code reading it
            // must know which struct it holds.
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
        /// (restituisco Tabella.NomeColonna)
        /// 
        /// In SQL, se manca il nome della tabella (o dell'alias della tabella) si riferisce all'entità
        /// primaria.
        /// 
        /// Se specificata la batteria, essa deve essere nel formato
        /// MetaEntità[.Entità[.EntitàDetail]]:Associazione
        /// dove i nomi sono separati da '.' e gli ultimi due elementi dipendono
        /// dalla tipologia della meta entità sull'associazione specificata
        /// 
        /// Tutta la stringa della batteria è in case-insensitive
        /// </summary>
        public string Batteria
        {
            get { return pri_batteria; }
        }

    }
}
