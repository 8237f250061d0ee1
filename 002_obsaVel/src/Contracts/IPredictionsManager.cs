/*
 * Fetches predictions as AemetPredictionViewModel objects: one current prediction for a
 * BaseLocation, and a list for a location id over a span of dates from one DateTime to another.
 */
using obsaVel.Models;
using obsaVel.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace obsaVel.Contracts
{
    public interface IPredictionsManager
    {
        Task<AemetPredictionViewModel> GetAEMETCurrentPrediction(BaseLocation location, CancellationToken cancellationToken);

        Task<IList<AemetPredictionViewModel>> GetNextDaysAEMETPrediction(string locationId, DateTime from, DateTime to, CancellationToken cancellationToken);
    }
}
