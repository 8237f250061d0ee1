using obsaVel.Models;
using obsaVel.Models.Api.Predictions;
using obsaVel.Models.Api.Reports;
using obsaVel.Models.Api.Vms;
using obsaVel.Models.Api.Weather;
using obsaVel.ViewModels.Places.BannersData;
using Newtonsoft.Json;

namespace obsaVel.ViewModels
{
    /// <summary>
    /// Data passed when opening a place's detail. It carries the selected location.
    /// </summary>
    public class PlaceDetailBundle:Bundle
    {
        public BaseLocation Location { get; }
        public PlaceDetailBundle(BaseLocation selection)
        {
            Location = selection;
        }
    }
}
