/*
 * Gathers user preferences: last update time, advanced mode, tutorial state, favourite locations,
 * selected language, start view, map type, sea level reference and user type. Units for wind,
 * surf, sea level and temperatures are kept as plain strings.
 */
using System;
using System.Collections.Generic;

namespace obsaVel.Models
{
    public class Settings
    {
        public DateTime LastUpdate { get; set; }
        public bool IsAdvanced { get; set; }
        public bool TutorialDone { get; set; }
        public List<BaseLocation> Favorites { get; set; }
        public SupportedLanguages SelectedLanguage { get; set; }
        public InitialView InitialView { get; set; }
        public MapType MapType { get; set; }
        public string WindVelocity { get; set; }
        public string SurfLevel { get; set; }
        public string SeaLevel { get; set; }
        public string WindTemperature { get; set; }
        public string SeaTemperature { get; set; }

        public SeaLevelReference SeaLevelReference { get; set; }
        public UserType UserType { get; set; }
    }
}
