/*
 * Builds an image list that always begins with White.png, followed by the given images in order;
 * null input yields only that one entry.
 */
using System.Collections.Generic;

namespace obsaVel.Models
{
    public static class ZoneImages
    {
        public static List<string> CreateZoneImages(IEnumerable<string> images)
        {
            var result = new List<string> { "White.png" };

            if (images != null)
            {
                result.AddRange(images);
            }

            return result;
        }
    }
}
