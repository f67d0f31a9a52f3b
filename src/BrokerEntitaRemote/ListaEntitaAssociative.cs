/*
 * Untyped ArrayList that implements ILista and adds no members of its own.
 */
namespace BrokerEntitaRemote
{
    public class ListaEntitaAssociative : System.Collections.ArrayList, ILista
    {
        public ListaEntitaAssociative()
        {
        }
    }
}
