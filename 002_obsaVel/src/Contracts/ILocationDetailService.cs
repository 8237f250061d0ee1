/*
 * Supplies a location's detail data. One method transforms a station list synchronously. The
 * others return observable streams of graphics, hourly predictions and current readings. Each
 * notification on those streams carries a whole sequence, and every stream method takes a
 * CancellationToken, so consumers subscribe rather than await.
 */
using System.Collections.Generic;
using obsaVel.Models;
using obsaVel.Models.Api;
using obsaVel.Models.Api.Predictions;
using System;
using System.Threading;
using obsaVel.Services;
using obsaVel.ViewModels;

namespace obsaVel.Contracts
{
    public interface ILocationDetailService
    {
        IEnumerable<StationItem> Stations(IEnumerable<StationItem> stations);

        /// <summary>
        /// isPrediction is optional and defaults to false.
        /// </summary>
        IObservable<IEnumerable<GraphicViewModel>> Graphics(BaseLocation location, CancellationToken cancellationToken, bool isPrediction = false);

        IObservable<IEnumerable<HourlyPrediction>> Predictions(BaseLocation location, string seaLevelStationId, CancellationToken cancellationToken);

        /// <summary>
        /// The four station identifiers are plain strings of the same type, so swapping arguments
        /// compiles silently; the position of each argument in the call is what matters.
        /// </summary>
        IObservable<IEnumerable<CmaPrediction>> CurrentPredictions(string surfStation, string temperatureStation, string seaLevelStation, string windSpeedStation, CancellationToken cancellationToken);
    }
}
