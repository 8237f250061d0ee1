using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using obsaVel.Contracts;
using obsaVel.Models;

namespace obsaVel.Services
{
    /// <summary>
    /// Names the overlay drawn over "White.png" for each zone: "zone_{zone}_{level}.png", the zone
    /// lower-cased with anything but letters and digits made '_' (a valid Android resource name),
    /// the level one of the legend's coloured 1..4. Level 0 (white, no data) is the base itself;
    /// entries without a zone or with any other level get no image either, since one missing
    /// drawable spoils the whole composed picture.
    /// </summary>
    public class ZoneImageService : IZoneImageService
    {
        private const int MaxLevel = 4;

        public IEnumerable<string> GetSeaLevel(IEnumerable<Prediction> predictions)
        {
            return GetImages(predictions, x => x.SeaLevel);
        }

        public IEnumerable<string> GetSurf(IEnumerable<Prediction> predictions)
        {
            return GetImages(predictions, x => x.Surf);
        }

        public IEnumerable<string> GetCombined(IEnumerable<Now> predictions)
        {
            return GetImages(predictions, x => x.Combined);
        }

        private static List<string> GetImages<T>(IEnumerable<T> predictions, Func<T, string> level) where T : Prediction
        {
            var images = new List<string>();
            foreach (var prediction in predictions ?? Enumerable.Empty<T>())
            {
                if (string.IsNullOrWhiteSpace(prediction?.Zone) || !int.TryParse(level(prediction), out int value) || value < 1 || value > MaxLevel)
                    continue;
                var zone = Regex.Replace(prediction.Zone.Trim().ToLowerInvariant(), "[^a-z0-9]", "_");
                images.Add($"zone_{zone}_{value}.png");
            }
            return images;
        }
    }
}
