/*
 * Holds the current CultureInfo, which callers can both read and set.
 */
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace obsaVel.Contracts.Managers
{
    public interface ILocalizationManager
    {
        CultureInfo CurrentCultureInfo { get; set; }
    }
}
