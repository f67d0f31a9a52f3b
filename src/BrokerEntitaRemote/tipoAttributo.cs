/*
 * Implicit numbering starts at Entita = 0 and ends at ByteArray = 12.
 */
namespace BrokerEntitaRemote
{
    public enum TipoAttributo
    {
        Entita = 0,
        EntitaAssociativa,
        EntitaDetail,
        ListaAssociativa,
        ListaDetail,
        Intero,
        Lungo,
        Decimale,
        Stringa,
        Booleano,
        Data,
        Enumerazione,
        ByteArray
    }
}
