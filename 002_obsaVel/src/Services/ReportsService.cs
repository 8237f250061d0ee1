/*
 * Passes each reported exception to App Center Crashes as a handled error.
 */
using System;
using Microsoft.AppCenter.Crashes;

namespace obsaVel.Services
{
    public class ReportsService : IReportsService
    {
        public void Report(Exception e)
        {
            Crashes.TrackError(e);
        }
    }
}
