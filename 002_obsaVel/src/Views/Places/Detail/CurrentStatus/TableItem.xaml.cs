/*
 * Fills one row of a prediction table when its binding context becomes a
 * PredictionTableItemViewModel. It splits the date into an hour label and a measure label. It then
 * sets up the sea level, surf, wind and temperature icons with alert levels, prediction types and
 * directions, and fills each value label with a formatted amount and unit. A missing value shows a
 * "--" placeholder in the same colour.
 */
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Models;
using obsaVel.Views.Controls;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Detail.CurrentStatus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableItem : ViewCell
    {
        /// <summary>
        /// Read once in the constructor and reused by every span this cell builds, for both amount
        /// and unit text.
        /// </summary>
        private Color DateValueColor;

        public TableItem()
        {
            InitializeComponent();
            DateValueColor = UIHelper.GetAppResource<Color>("DarkBlueGrey");
        }

        private PredictionTableItemViewModel vm => BindingContext as PredictionTableItemViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A recycled or removed cell has no view model.
            if (vm == null)
                return;

            // Split() with no arguments splits on whitespace, so "14 h" puts "14" in Hour and "h"
            // in HourMeasure; a date without whitespace puts the whole text in both labels.
            if (vm.Date != null)
            {
                Hour.Text = vm.Date.Split().FirstOrDefault();
                HourMeasure.Text = vm.Date.Split().LastOrDefault();
            }

            SeaLevelImage.IsVisible = true;
            SeaLevelImage.AlertLevel = vm.SurfAlert;
            SeaLevelImage.PredictionType = PredictionType.NeutralTide;
            SeaLevelValue.FormattedText = GetDataFormattedString(vm.SeaLevel, 2);
            SurfImage.AlertLevel = vm.SurfAlert;
            SurfImage.PredictionType = PredictionType.SurfVelocity;
            // The surf direction is passed through GetRotatedFixedValue before reaching the icon,
            // while the wind direction below is passed unchanged; a null surf direction sets
            // Direction to null.
            SurfImage.Direction = vm.SurfDirection == null ? (double?)null : vm.SurfDirection.Value.GetRotatedFixedValue();
            SurfValue.FormattedText = GetDataFormattedString(vm.SurfHeight, 2);
            WindImage.IsVisible = true;
            WindImage.AlertLevel = vm.WindAlert;
            WindImage.PredictionType = PredictionType.WindVelocity;
            WindImage.Direction = vm.WindDirection;
            WindValue.FormattedText = GetDataFormattedString(vm.WindSpeed, 1);
            TemperatureImage.IsVisible = true;
            TemperatureImage.PredictionType = PredictionType.SeaTemperature;
            TemperatureValue.FormattedText = GetDataFormattedString(vm.SeaTemperature, 1);
        }

        /// <summary>
        /// decimals goes to FormatAmmount: 2 for sea level and surf, 1 for wind and temperature.
        /// </summary>
        private FormattedString GetDataFormattedString(PredictionValue predictionValue, int decimals)
        {
            // Both a null PredictionValue and a null Ammount give the single "--" span; only a
            // present amount reaches GetMainDataFormattedString with its unit.
            return (predictionValue == null || predictionValue.Ammount == null) ? new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = "--",
                        FontSize = UIHelper.GetAppResource<double>("SizeMicroPlus"),
                        ForegroundColor = DateValueColor,
                        FontFamily = "GothamBold"
                    }
                }
            } : UIHelper.GetMainDataFormattedString(predictionValue?.FormatAmmount(decimals), predictionValue?.Unit,
                                                                                DateValueColor, DateValueColor, UIHelper.GetAppResource<double>("SizeMicroPlus"),
                                                                                    UIHelper.GetAppResource<double>("SizeMicro"), "GothamBold", "GothamMedium", true);
        }
    }
}
