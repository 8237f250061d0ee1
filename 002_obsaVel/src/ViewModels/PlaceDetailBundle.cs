/*
 * Pairs a selected base location with a navigation bundle, so detail screens can receive it.
 */
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;
using Newtonsoft.Json;

namespace obsaVel.ViewModels
{
    public class PlaceDetailBundle:Bundle
    {
        public BaseLocation Location { get; }
        public PlaceDetailBundle(BaseLocation selection)
        {
            Location = selection;
        }
    }
}
