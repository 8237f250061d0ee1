/*
 * Holds one forecast entry: its date, its current, maximum and minimum temperatures, its sky
 * states for the whole period and for each half, and its location type.
 */
using System;
using obsaVel.Models;

namespace obsaVel.ViewModels
{
    public class AemetPredictionViewModel
    {
        public DateTime Date { get; set; }
        public PredictionValue CurrentTemperature { get; set; }
        public PredictionValue MaxTemperature { get; set; }
        public PredictionValue MinTemperature { get; set; }
        public SkyPrediction CurrentSkyPrediction { get; set; }
        public SkyPrediction FirstHalfSkyPrediction { get; set; }
        public SkyPrediction SecondHalfSkyPrediction { get; set; }
        public LocationType LocationType { get; set; }
    }
}
