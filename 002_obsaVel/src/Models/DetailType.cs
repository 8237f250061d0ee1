/*
 * Detail categories for wind, surf and rising or falling sea level, numbered explicitly from 0 to
 * 3.
 */
using obsaVel.Contracts;

namespace obsaVel.Models
{
    public enum DetailType
    {
        Wind = 0,
        Surf = 1,
        SeaLevelUp = 2,
        SeaLevelDown = 3
    }
}
