/*
 * Loads and saves a Settings object, converts raw string values into PredictionValue objects, and
 * exposes unit lists for each magnitude. GetUnitsAsync is the only asynchronous member.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models;

namespace obsaVel.Contracts
{
    public interface ISettingsService
    {
        Settings LoadSettings();
        void SaveSettings(Settings settings);
        /// <summary>
        /// The height arrives as a string, together with a station's zeros info and the chosen
        /// SeaLevelReference.
        /// </summary>
        PredictionValue GetSealLevelReferenceValue(string heightInMeters, StationZerosInfo stationZerosInfo, SeaLevelReference seaLevelReference);
        /// <summary>
        /// Both the value and its tags are strings, so no numeric parsing happens at the call site.
        /// </summary>
        PredictionValue GetPredictionValue(string value, string magnitudeTag, string originUnitTag);
        IList<DimUnit> SurfHeightValues { get; }
        IList<DimUnit> SeaLevelValues { get; }
        IList<DimUnit> WindVelocityValues { get; }
        IList<DimUnit> SeaTemperatureUnitItems { get; }
        IList<DimUnit> AirTemperatureUnitItems { get; }
        Task GetUnitsAsync(CancellationToken token);
    }
}
