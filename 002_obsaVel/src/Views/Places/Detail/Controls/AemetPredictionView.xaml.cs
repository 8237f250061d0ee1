/*
 * Fills this control from a weather prediction view model: a sky image, a temperature line with a
 * localized sky description, max and min temperatures, and an attribution line. The constructor
 * gets a session manager whose selected language sets the culture for the sky text. For beach
 * locations, the attribution adds a disclaimer whose last word is shown in bold.
 */
using System;
using System.Linq;
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.ViewModels;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace obsaVel.Views.Places.Detail.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AemetPredictionView : AemetView
    {
        readonly ISessionManager _sessionManager;

        public AemetPredictionView()
        {
            InitializeComponent();
            // ShowData uses this with no null check, so an ISessionManager must be registered in
            // Splat's locator before the view is built.
            _sessionManager = Locator.Current.GetService<ISessionManager>();
        }

        protected override void ShowData(AemetPredictionViewModel newValue)
        {
            if (newValue == null)
                return;

            var culture = _sessionManager.GetSelectedLanguage().ToCultureInfo();
            if (newValue.CurrentSkyPrediction != null)
            {
                // The sky id serves both as the image lookup key and as the resource key for the
                // description.
                SkyPredictionImage.Source = UIHelper.GetImageNameForSkyPredictionValue(newValue.CurrentSkyPrediction.Id);
                Temperature.FormattedText = GetFormattedTemperature(newValue.CurrentTemperature, AemetLocal.ResourceManager.GetString(newValue.CurrentSkyPrediction.Id, culture));
            }
            // A null temperature leaves the label's previous text in place, while a missing amount
            // shows "--".
            if(newValue.MaxTemperature != null)
                MaxTemp.Text = newValue.MaxTemperature.Ammount.HasValue ? newValue.MaxTemperature.ToString(1) : "--";
            if(newValue.MinTemperature != null)
                MinTemp.Text = newValue.MinTemperature.Ammount.HasValue ? newValue.MinTemperature.ToString(1) : "--";

            AemetDisclaimer.FormattedText = GetDisclaimer(newValue.LocationType == LocationType.Beach);
        }

        private FormattedString GetDisclaimer(bool locationIsBeach)
        {
            var aemetLink = "© AEMET";
            // Plain text here, with no bold span.
            if (!locationIsBeach)
                return aemetLink;

            var fullText = PlaceDetailLocal.aemetLocationDisclaimer;
            //lo ultimo será el nombre de la playa
            var beachName = fullText.Split(' ').Last();
            var withoutBeachName = fullText.Substring(0, fullText.Length - beachName.Length);
            return new FormattedString()
            {
                Spans =
                {
                    new Span() {Text = aemetLink + " | "},
                    new Span() {Text = withoutBeachName, FontFamily = UIHelper.GetAppResource<string>("GothamBook"), FontSize = 10},
                    new Span() {Text = beachName, FontFamily = UIHelper.GetAppResource<string>("GothamBold"), FontSize = 10}
                }
            };
        }
    }
}
