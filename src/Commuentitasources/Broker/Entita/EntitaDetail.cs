namespace BrokerEntitaRemote
{
    public class EntitaDetail
    {
        public EntitaDetail()
        {
        }
    }
}
