/*
 * Maps prediction sequences to sequences of strings: sea level and surf come from Prediction
 * items, and the combined result comes from Now items.
 */
using System.Collections.Generic;
using obsaVel.Models;
using obsaVel.ViewModels;

namespace obsaVel.Contracts
{
    public interface IZoneImageService
    {
        IEnumerable<string> GetSeaLevel(IEnumerable<Prediction> predictions);
        IEnumerable<string> GetSurf(IEnumerable<Prediction> predictions);
        IEnumerable<string> GetCombined(IEnumerable<Now> predictions);
    }
}
