namespace BrokerEntitaRemote
{
    public class ListaEntitaAssociative
    {
        public ListaEntitaAssociative()
        {
        }
    }
}
