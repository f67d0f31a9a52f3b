namespace BrokerEntitaRemote
{
    public class ListaEntitaDetail
    {
        public ListaEntitaDetail()
        {
        }
    }
}
