/*
 * Base view that shows a prediction view model. Setting the bindable ViewModel property passes the
 * new value to the subclass's ShowData, skipping null. Subclasses can build a two-span temperature
 * text with GetFormattedTemperature, whose font sizes depend on the view's current width.
 */
using obsaVel.Helpers;
using obsaVel.Models;
using obsaVel.ViewModels;
using System;
using obsaVel.Extensions;
using Xamarin.Forms;

namespace obsaVel.Views.Places.Detail.Controls
{
    public abstract class AemetView : ContentView
    {
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(
            nameof(ViewModel),
            typeof(AemetPredictionViewModel),
            typeof(AemetView),
            propertyChanged:OnViewModelChanged);

        static void OnViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null assignment is ignored, so clearing ViewModel leaves the previously shown data
            // in place.
            if (bindable is AemetView view && newValue != null) {

                view.ShowData((AemetPredictionViewModel)newValue);
            }
        }

        public AemetPredictionViewModel ViewModel
        {
            get => (AemetPredictionViewModel)this.GetValue(ViewModelProperty);
            set => this.SetValue(ViewModelProperty, value);
        }
        protected abstract void ShowData(AemetPredictionViewModel viewModel);

        protected FormattedString GetFormattedTemperature(PredictionValue value, string label)
        {
            // A view that is not yet laid out has no positive width and gets the large sizes:
            // width 120 gives 28/12, while width 200 gives 33/10.
            var isSmall = this.Width is double width && width > 0 && width < 150;

            if (value.Ammount != null) {
                return new FormattedString {
                    Spans = {
                        new Span {
                            // The amount is rounded up, so 21.2 shows as 22 followed by the unit.
                            Text = $"{Math.Ceiling(value.Ammount.Value).ToString(UnitConversionExtension.FormatInfo)}{value.Unit}",
                            ForegroundColor = Color.FromHex("#2d3144"),
                            FontSize = isSmall ? 28 : 33,
                            FontFamily = UIHelper.GetAppResource<string>("GothamBold")
                        },
                        new Span {
                            Text = $"\n\n{label}",
                            ForegroundColor = Color.FromHex("#626b82"),
                            FontSize = isSmall ? 12 : 10,
                            FontFamily = UIHelper.GetAppResource<string>("GothamBook")
                        }
                    }
                };
            }
            // This converts implicitly to a one-span FormattedString, so a missing amount shows
            // only the dashes, without the label.
            return "--";
        }
    }
}
