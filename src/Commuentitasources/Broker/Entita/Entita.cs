namespace BrokerEntitaRemote
{
    public class Entita
    {
        public Entita()
        {
        }
    }
}
