/*
 * Reference choices for sea level heights; NivelMedio comes first and is the default.
 */
namespace obsaVel.Models
{
    public enum SeaLevelReference
    {
        NivelMedio,
        CeroHidrografico,
        CeroRedmar
    }
}
