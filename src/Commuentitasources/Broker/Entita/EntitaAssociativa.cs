namespace BrokerEntitaRemote
{
    public class EntitaAssociativa
    {
        public EntitaAssociativa()
        {
        }
    }
}
