using Newtonsoft.Json;

namespace obsaVel.Models
{
    /// <summary>
    /// Localizacion Generica
    /// </summary>
    public class BaseLocation
    {
        /// <summary>
        /// Latitud
        /// </summary>
        [JsonProperty(PropertyName = "latitude")]
        public double Latitude { get; set; }

        /// <summary>
        /// Longitud
        /// </summary>
        [JsonProperty(PropertyName = "longitude")]
        public double Longitude { get; set; }

        /// <summary>
        /// id de la localidad
        /// </summary>
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        /// <summary>
        /// Nombre de la localizacion
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Tipo de localizacion
        /// </summary>
        public LocationType LocationType { get; set; }

        /// <summary>
        /// Id de la estacion de aemet mas cercana a esta localizacion. Solo aplica si es una localizacion de tieo <see cref="LocationType"/>
        /// </summary>
        public string AemetStation { get; set; }
    }

    /// <summary>
    /// Mapping helpers that wrap a location without copying it; the new item shares the same
    /// BaseLocation instance.
    /// </summary>
    public static class BaseLocationExtension
    {
        public static PlaceItem MapToPlaceItem(this BaseLocation location)
        {
            return new PlaceItem
            {
                Location = location
            };
        }

        /// <summary>
        /// Same as MapToPlaceItem but starts the reactive favourite flag as true.
        /// </summary>
        public static PlaceItem MapToFavoritePlaceItem(this BaseLocation location)
        {
            return new PlaceItem()
            {
                Location = location,
                IsFavorite = true
            };
        }

        /// <summary>
        /// Starts the three shown values with a null amount and empty unit so they print as "--"
        /// rather than throw before data arrives.
        /// </summary>
        public static FavoriteItem MapToFavorite(this BaseLocation location)
        {
            return new FavoriteItem()
            {
                Location = location,
                WindSpeed = new PredictionValue() { Ammount = null, Unit = "" },
                WaveHeight = new PredictionValue() { Ammount = null, Unit = "" },
                SeaHeight = new PredictionValue { Ammount = null, Unit = "" }
            };
        }
    }
}
