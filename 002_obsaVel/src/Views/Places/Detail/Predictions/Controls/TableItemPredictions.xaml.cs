/*
 * Fills one prediction table row from a PredictionTableItemViewModel. The constructor caches a
 * text color and sets which prediction type each of the three images shows. Each time the binding
 * context changes to such a view model, the row fills the hour labels, sets each image's alert
 * level and direction, and sets the value texts. A missing value is shown as a dash placeholder.
 */
using System;
using System.Reactive.Linq;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace obsaVel.Views.Places.Detail.Predictions.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TableItemPredictions : ViewCell
    {
        Color DateValueColor;

        public TableItemPredictions()
        {
            InitializeComponent ();

            // Read once and reused for the value text, the unit text and the placeholder.
            DateValueColor = UIHelper.GetAppResource<Color>("DarkBlueGrey");
   
            SurfImage.PredictionType = PredictionType.SurfVelocity;
            SeaLevelImage.PredictionType = PredictionType.NeutralTide;
            WindImage.PredictionType = PredictionType.WindVelocity;
            
            
        }

        /// <summary>
        /// Null when the binding context is null or of another type, so the handler below stops
        /// early.
        /// </summary>
        private PredictionTableItemViewModel vm => (this.BindingContext as PredictionTableItemViewModel);
        
        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            
            if (vm == null)
                return;

            if (vm.Date != null)
            {
                // Date is split on whitespace and must have at least two parts: "14 h" gives "14"
                // here and " h" below.
                Hour.Text = vm.Date.Split()[0];
                HourMeasure.Text = " "+vm.Date.Split()[1];
            }
                

            SurfImage.IsVisible = true;
            SurfImage.AlertLevel = vm.SurfAlert;
            // The surf direction is adjusted by GetRotatedFixedValue, while the wind direction
            // below is passed unchanged; a missing direction stays null.
            SurfImage.Direction = vm.SurfDirection != null? vm.SurfDirection.Value.GetRotatedFixedValue() :(double?) null;
            SurfValue.FormattedText = GetDataFormattedString(vm.SurfHeight, 2);

            SeaLevelImage.AlertLevel = vm.SeaLevelAlert;
            SeaLevelValue.FormattedText = GetDataFormattedString(vm.SeaLevel,2);

            WindImage.IsVisible = true;
            WindImage.AlertLevel = vm.WindAlert;
            WindImage.Direction = vm.WindDirection;
            WindValue.FormattedText = GetDataFormattedString(vm.WindSpeed,1);

        }

        private FormattedString GetDataFormattedString(PredictionValue predictionValue, int decimals)
        {
            // A missing value becomes a single "--" span in the cached color.
            if (predictionValue == null)
            {
                return new FormattedString()
                {
                    Spans =
                    {
                        new Span()
                        {
                            Text = "--",
                            FontSize = UIHelper.GetAppResource<double>("SizeMicroPlus"),
                            ForegroundColor = DateValueColor,
                            FontFamily = "GothamBold"
                        }
                    }
                };
            }
            
                
            // Otherwise the amount is formatted to the given decimals (2 for surf and sea level, 1
            // for wind) and shown with its unit.
            return UIHelper.GetMainDataFormattedString(predictionValue?.FormatAmmount(decimals), predictionValue?.Unit,
                DateValueColor, DateValueColor, UIHelper.GetAppResource<double>("SizeMicroPlus"),
                UIHelper.GetAppResource<double>("SizeMicro"), "GothamBold", "GothamMedium", true);
        }
    }
}
