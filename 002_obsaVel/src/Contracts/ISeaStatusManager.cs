/*
 * Asynchronous sea-state data selected by PredictionLevel: prediction tables, their dates,
 * real-time values, update info and a message, all cancellable.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models;

namespace obsaVel.Contracts
{
    public interface ISeaStatusManager
    {
        /// <summary>
        /// The result is a list of rows, with each row itself a list of strings.
        /// </summary>
        Task<IList<IList<string>>> Predictions(PredictionLevel type, CancellationToken cancellationToken);

        Task<List<string>> DatesPredictions(PredictionLevel level, CancellationToken cancellationToken);

        /// <summary>
        /// forceUpdate is a required flag, so every caller must choose it explicitly.
        /// </summary>
        Task<IList<string>> RealTime(PredictionLevel type, bool forceUpdate, CancellationToken cancellationToken);
        /// <summary>
        /// position is an integer and isPrediction a flag; both are passed through to the
        /// implementation.
        /// </summary>
        Task<string> GetUpdateInfo(bool isPrediction, int position, CancellationToken cancellationToken);
        Task<string> GetMessage(CancellationToken cancellationToken);
    }
}
