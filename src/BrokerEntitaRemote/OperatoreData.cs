namespace BrokerEntitaRemote
{
    /// <summary>
    /// Compare esclusivamente in a tabella da dizionario
    /// </summary>
    public enum OperatoreData
    {
        /// <summary>
        /// Each value is a distinct bit; for example anno | mese equals 3.
        /// </summary>
        anno = 1,
        mese = 2,
        giorno = 4,
        ora = 8,
        minuto = 16
    }
}
