/*
 * Prediction kinds; Undefined is declared last, so default(PredictionType) is SeaLevel, not
 * Undefined.
 */
namespace obsaVel.Models
{
    public enum PredictionType
    {
        SeaLevel,
        LowTide,
        HighTide,
        NeutralTide,
        SurfVelocity,
        WindVelocity,
        SeaTemperature,
        WindTemperature,
        Undefined
    }
}
