/*
 * List entry for a location; only IsFavorite raises change notifications, via ReactiveUI.Fody.
 */
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace obsaVel.Models
{
    public class PlaceItem : ReactiveObject
    {
        public BaseLocation Location { get; set; }
        [Reactive]
        public bool IsFavorite { get; set; }
    }
}
