/*
 * Asynchronous counterpart of ILocationDetailService.Graphics: it takes the same parameters but
 * returns a Task of GraphicViewModel sequences instead of an observable.
 */
using obsaVel.Models;
using obsaVel.ViewModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace obsaVel.Contracts.Managers
{
    public interface IGraphicsManager
    {
        Task<IEnumerable<GraphicViewModel>> GetGraphics(BaseLocation location, CancellationToken cancellationToken, bool isPrediction = false);
    }
}
