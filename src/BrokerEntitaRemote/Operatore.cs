/*
 * Explicit values run from 1 to 12, so default(Operatore), which is 0, matches no member.
 */
namespace BrokerEntitaRemote
{
    public enum Operatore
    {
        maggiore = 1,
        maggioreUguale = 2,
        minore = 3,
        minoreUguale = 4,
        uguale = 5,
        diverso = 6,
        like = 7,
        IN = 8,
        NOTIN = 9,
        IS = 10,
        ISNOT = 11,
        BETWEEN = 12
    }
}
