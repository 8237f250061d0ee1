namespace obsaVel.Models
{
    /// <summary>
    /// An AEMET sky state: Id is its code ("11", "12n"...), which also keys its icon and text.
    /// </summary>
    public class SkyPrediction
    {
        public string Id { get; }
        public string Description { get; }

        public SkyPrediction(string id, string description)
        {
            Id = id;
            Description = description;
        }
    }
}
