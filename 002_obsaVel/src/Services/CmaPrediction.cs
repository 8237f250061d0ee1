using System;
using obsaVel.Models;

namespace obsaVel.Services
{
    /// <summary>
    /// One CMA reading time for a place's stations; values are invariant strings as sent, null
    /// when a station gave none.
    /// </summary>
    public class CmaPrediction
    {
        public DateTime Date { get; set; }
        public string SeaLevel { get; set; }
        public StationZerosInfo ZerosInfo { get; set; }
        public string WindSpeed { get; set; }
        public string WindDirection { get; set; }
        public string SurfHeight { get; set; }
        public string SurfDirection { get; set; }
        public string WaterTemp { get; set; }
    }
}
