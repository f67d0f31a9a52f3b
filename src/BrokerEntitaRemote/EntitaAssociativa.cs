/*
 * Associative entity type that implements IEntita and has only an empty constructor.
 */
namespace BrokerEntitaRemote
{
    public class EntitaAssociativa : IEntita
    {
        public EntitaAssociativa()
        {
        }
    }
}
