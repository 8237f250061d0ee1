/*
 * Languages offered by the app; Spanish comes first, so it is the default value.
 */
namespace obsaVel.Models
{
    public enum SupportedLanguages
    {
        Spanish,
        Catalan,
        English,
        French,
        Galician
    }
}
