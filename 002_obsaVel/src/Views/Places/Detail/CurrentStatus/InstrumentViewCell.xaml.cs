/*
 * Shows one station's details in a list cell. When the cell activates, it binds the station's
 * coordinates, cadence, depth, image and name to labels through small converters. Each binding is
 * tied to that activation's disposables, so it is released when the cell deactivates. Each
 * coordinate becomes an unsigned number plus a hemisphere label, and the name is split at its
 * first colon into two labels.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using obsaVel.Extensions;
using obsaVel.Locales;
using obsaVel.Models.Api;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Detail.CurrentStatus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstrumentViewCell: ReactiveUI.XamForms.ReactiveViewCell<StationItem>
    {
        public InstrumentViewCell()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                // Latitude feeds two labels: the number without its sign here, and the hemisphere
                // label in the next binding.
                this.OneWayBind(ViewModel,
                        vm => vm.Latitude,
                        v => v.Latitude.Text, LongitudeLatitudeValueConvert)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.Latitude,
                        v => v.LatitudeMeaseure.Text, LatitudeMeasureConvert)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.Longitude,
                        v => v.Longitude.Text, LongitudeLatitudeValueConvert)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.Longitude,
                        v => v.LongitudeMeasure.Text, LongitudeMeasureConvert)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.Cadence,
                        v => v.Cadence.Text)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.Depth,
                        v => v.Depth.Text, DepthConvert)
                    .DisposeWith(disposables);

                // The depth row is hidden when the name contains "mareogr" in any letter case,
                // because the name is lowercased before the check.
                this.OneWayBind(ViewModel,
                        vm => vm.Name,
                        v => v.DepthContainer.IsVisible, (arg) => !arg.ToLowerInvariant().Contains("mareogr"))
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.ImageUrl,
                        v => v.Image.Source, (arg) => ImageSource.FromUri(new Uri(arg)))
                    .DisposeWith(disposables);

                // Text before the first colon, so "A:B" gives "A"; a name without a colon leaves
                // both Name and Title empty.
                this.OneWayBind(ViewModel,
                        vm => vm.Name,
                        v => v.Name.Text, x => !x.Contains(":") ? "": x.Substring(0, x.IndexOf(":")))
                    .DisposeWith(disposables);

                // Everything after the first colon, so "A:B:C" gives "B:C".
                this.OneWayBind(ViewModel,
                        vm => vm.Name,
                        v => v.Title.Text, x => !x.Contains(":") ? "": x.Substring(x.IndexOf(":") + 1))
                    .DisposeWith(disposables);

                // The title labels take localized resource text and are set again on every
                // activation.
                LongitudeTitle.Text = PlaceDetailCurrentStatus.longitude;
                LatitudeTitle.Text = PlaceDetailCurrentStatus.latitude;
                CadenceTitle.Text = PlaceDetailCurrentStatus.cadence;
                DepthTitle.Text =  PlaceDetailCurrentStatus.depth;
            });
        }

        /// <summary>
        /// Cuts off decimals after two digits instead of rounding: "12.3456" gives "12.34", "12.3"
        /// stays "12.3", and a value without a dot is returned unchanged. Only the first two
        /// dot-separated parts are kept, so "1.2.3" gives "1.2".
        /// </summary>
        private string DepthConvert(string arg)
        {
            if (!arg.Contains("."))
            {
                return arg;
            }

            var parts = arg.Split(new []{'.'});
            
            var firstPart = parts[0] + ".";
            return parts[1].Length <= 2 ? firstPart + parts[1] : firstPart + parts[1].Substring(0, 2);
        }

        /// <summary>
        /// Drops a leading minus, so "-45.2" gives "45.2"; the hemisphere label shows the sign
        /// instead.
        /// </summary>
        private string LongitudeLatitudeValueConvert(string arg)
        {
            return !arg.StartsWith("-") ? arg : arg.Substring(1);
        }

        private string LatitudeMeasureConvert(string value)
        {
            // Only a parsed value above zero gives north. Zero and negative values give south,
            // each after character 176.
            return value.DoubleTryParse() > 0 ? string.Format("{0}{1}", Convert.ToChar(176), ApplicationLocal.north) : string.Format("{0}{1}", Convert.ToChar(176), ApplicationLocal.south);
        }

        private string LongitudeMeasureConvert(string value)
        {
            // Same rule as for latitude: a value above zero gives east, and anything else gives
            // west.
            return value.DoubleTryParse() > 0 ? string.Format("{0}{1}", Convert.ToChar(176), ApplicationLocal.east) : string.Format("{0}{1}", Convert.ToChar(176), ApplicationLocal.west);
        }
    }
}
