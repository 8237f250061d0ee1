/*
 * First-screen choices; the values run implicitly from 0 to 3 in declaration order.
 */
using obsaVel.Contracts;

namespace obsaVel.Models
{
    public enum InitialView
    {
        SeaStatus,

        Places,

        Favorites,

        Maps
    }
}
