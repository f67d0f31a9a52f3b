/*
 * Entity type that implements IEntita and has only an empty constructor.
 */
namespace BrokerEntitaRemote
{
    public class Entita : IEntita
    {
        public Entita()
        {
        }
    }
}
