/*
 * Copies an Alerts object into read-only display values: the message, a new list holding the Now
 * entries, and a localized update label built from the date and time.
 */
using obsaVel.Locales;
using System.Collections.Generic;

namespace obsaVel.Models
{
    public class RealTimeViewModel
    {
        public string DateTime { get; }
        public string Message { get; }

        public List<Now> Nows { get; }

        public RealTimeViewModel(Alerts alerts)
        {
            Message = alerts.Message;
            Nows = new List<Now>(alerts.Now);
            DateTime = string.Format(SeaStatusLocal.updatedFormat, $"{alerts.Date} {alerts.Time} GMT");
        }
    }
}
