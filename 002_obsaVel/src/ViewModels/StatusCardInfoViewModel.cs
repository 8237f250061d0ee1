/*
 * Describes one status card for wind, surf or sea level. The constructor picks the title,
 * background-image prefix, sub-data labels and main prediction type from the card type. Data
 * values have protected setters, so only this class or derived types set them. The help hint
 * depends on shared state: GetStationName stores the trimmed name, SetAnchors pairs a screen point
 * with that stored name, and ShowStationName opens a help popup with those hints. The popup
 * therefore shows the name only when the three are called in that order.
 */
using obsaVel.Contracts;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Models.Api;
using obsaVel.Models.Api.Predictions;
using obsaVel.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace obsaVel.ViewModels
{
    public class StatusCardInfoViewModel
    {
        protected readonly ISettingsService _settingsService;
        protected readonly INavigationService _navigationService;

        public enum SeaStatusType
        {
            Wind,
            Surf,
            SeaLevel
        }

        private string _stationName;

        public SeaStatusType Type { get; protected set; }

        public string Title { get; protected set; }
        public string DataTime { get; protected set; }
        public AlertLevel AlertLevel { get; protected set; }

        public string SubdataLabel1 { get; protected set; }
        public string Subdata1 { get; protected set; }
        public string SubdataLabel2 { get; protected set; }
        public string Subdata2 { get; protected set; }

        public Direction Direction { get; protected set; }
        public PredictionValue MainData { get; protected set; }
        public PredictionType MainDataType { get; protected set; }

        public string Icon { get; protected set; }
        public string BackgroundImage { get; protected set; }
        public string BaseBackgroundImageName { get; protected set; }

        public string StationName { get; protected set; }
        public string StationId { get; protected set; }
        private List<HelpHint> hints;

        public StatusCardInfoViewModel(SeaStatusType type, ISettingsService settingsService, INavigationService navigationService)
        {
            this._settingsService = settingsService;
            this._navigationService = navigationService;

            this.Type = type;

            switch (type)
            {
                case SeaStatusType.Wind:
                    this.Title = PlaceDetailLocal.windCardTitle;
                    // Only the image name prefix is set here; BackgroundImage itself is left unset
                    // by the constructor.
                    this.BaseBackgroundImageName = "bg_viento_";
                    this.SubdataLabel1 = PlaceDetailLocal.windTemperature;
                    this.SubdataLabel2 = PlaceDetailLocal.atmosfericPresion;
                    this.MainDataType = PredictionType.WindVelocity;
                    break;

                case SeaStatusType.Surf:
                    this.Title = PlaceDetailLocal.surfCardTitle;
                    this.BaseBackgroundImageName = "bg_oleaje_";
                    this.SubdataLabel1 = PlaceDetailLocal.midPeriod;
                    this.SubdataLabel2 = PlaceDetailLocal.pickMidPeriod;
                    this.MainDataType = PredictionType.SurfVelocity;
                    break;

                case SeaStatusType.SeaLevel:
                    this.Title = PlaceDetailLocal.seaLevelCardTitle;
                    this.BaseBackgroundImageName = "bg_nivel_del_mar_";
                    // Sea-level cards get no sub-data labels, so SubdataLabel1 and SubdataLabel2
                    // stay null, and the main type is Undefined.
                    this.MainDataType = PredictionType.Undefined;
                    break;

            }
        }

        /// <summary>
        /// Returns the name up to its last colon: "A: B" gives "A", and "A:B:C" gives "A:B". A name
        /// without a colon, or an empty or null name, is returned unchanged. A null station returns
        /// an empty string and leaves _stationName as it was. Only _stationName is written here;
        /// the StationName property is not.
        /// </summary>
        protected string GetStationName(StationItem station)
        {
            if (station == null)
                return "";

            if (!string.IsNullOrEmpty(station.Name) && station.Name.Contains(":"))
            {
                _stationName = station.Name.Substring(0, station.Name.LastIndexOf(':'));
                return _stationName;
            }
            else
            {
                _stationName = station.Name;
                return _stationName;
            }
        }
        public void SetAnchors(Point stationName)
        {
            // The hint text is whatever GetStationName stored last; if GetStationName was never
            // called, the text is null.
            SetAnchors((stationName, _stationName));
        }
        private void SetAnchors(params (Point anchor, string text)[] anchors)
        {
            // Each call replaces the previous hints instead of adding to them.
            this.hints = new List<HelpHint>();
            foreach (var (anchor, text) in anchors)
            {
                this.hints.Add(new HelpHint(anchor, text));
            }
        }
        public async Task ShowStationName()
        {

            // The hints come from the latest SetAnchors call; until SetAnchors has run, hints is
            // null.
            var data = new HelpBundle(hints, HelpViewType.PlaceDetail);
            await _navigationService.ShowPopUp<HelpViewModel, HelpBundle>(data);

        }

    }
}
