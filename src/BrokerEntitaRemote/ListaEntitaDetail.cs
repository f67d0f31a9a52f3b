/*
 * Untyped ArrayList that implements ILista and adds no members of its own.
 */
namespace BrokerEntitaRemote
{
    public class ListaEntitaDetail : System.Collections.ArrayList, ILista
    {
        public ListaEntitaDetail()
        {
        }
    }
}
