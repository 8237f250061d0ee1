/*
 * Two user profiles; Simple comes first and is the default enum value.
 */
using System.Resources;
using System.Runtime.CompilerServices;


namespace obsaVel.Models
{
    public enum UserType
    {
        Simple,
        Advanced
    }
}
