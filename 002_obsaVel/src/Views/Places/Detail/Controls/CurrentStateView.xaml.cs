/*
 * Shows the current sea state for a place: three prediction tiles (surf, sea temperature, sea
 * level) with alert icons and formatted values, a two-line date range label, and a carousel of
 * predictions that advances on its own. Reactive bindings set up in the constructor's activation
 * block drive the tiles and the date label from the view model. OnAppear and OnDisappear manage
 * the carousel timer and its event handlers, and they need calling in pairs because each OnAppear
 * adds handlers that only OnDisappear removes. A user drag on the carousel stops the auto-advance
 * for the life of this view instance. On iOS the last grid's height is capped at its first
 * measured height.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.ViewModels;
using obsaVel.Views.Controls;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Environment = System.Environment;
using FormattedString = Xamarin.Forms.FormattedString;
using Point = Xamarin.Forms.Point;
using Size = Xamarin.Forms.Size;
using Span = Xamarin.Forms.Span;

namespace obsaVel.Views.Places.Detail.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentStateView : ReactiveContentView<PlaceDetailViewModel>
    {
        /// <summary>
        /// Set once the user drags the carousel. Nothing here resets it, so OnAppear never restarts
        /// the auto-advance afterwards.
        /// </summary>
        bool userCanceledAnimation = false;
        /// <summary>
        /// First usable LastGrid height on iOS. It stays zero until measured, then serves as a
        /// ceiling.
        /// </summary>
        double firstMeasure;

        /// <summary>
        /// predictionSub watches the prediction list and starts the timer, and animationSub is the
        /// 5-second timer itself. Null means inactive, which OnAppear and the watcher rely on to
        /// avoid duplicate subscriptions.
        /// </summary>
        IDisposable predictionSub;
        IDisposable animationSub;

        public CurrentStateView()
        {
            InitializeComponent();

            // Wired once for the view's lifetime, unlike the carousel and grid handlers, which
            // OnAppear and OnDisappear toggle.
            CurrentStateInfo.Clicked += CurrentStateInfo_Clicked;

            this.WhenActivated(disposables =>
            {
                // Each prediction may be null; ShowBottomPredictions handles that per item.
                this.WhenAnyValue(
                    v => v.ViewModel.SurfHeightPrediction,
                    v => v.ViewModel.SeaTemperaturePrediction,
                    v => v.ViewModel.SeaLevelPrediction)
                    .Subscribe(t => ShowBottomPredictions(t.Item1, t.Item2, t.Item3))
                    .DisposeWith(disposables);

                // Both dates must be set (not DateTime.MinValue) before the label is built.
                // Updates are moved to the main thread because the spans change the UI.
                this.WhenAnyValue(x => x.ViewModel.FirstInfoDate, x => x.ViewModel.LastInfoDate)
                    .Where(x => x.Item1 != DateTime.MinValue && x.Item2 != DateTime.MinValue)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(x =>
                      {
                          var formattedString = new FormattedString();
                          var boldFont = UIHelper.GetAppResource<string>("GothamBold");
                          var regularFont = UIHelper.GetAppResource<string>("GothamBook");
                          var size = UIHelper.GetAppResource<double>("SizeBase");
                          var color = (UIHelper.GetAppResource<Color>("DarkBlueGrey")).MultiplyAlpha(0.8);

                          var userCulture = Locator.Current.GetService<ISessionManager>().GetSelectedLanguage().ToCultureInfo();
                          // Both dates are formatted in the user's selected culture and split on
                          // spaces. The first must yield at least three parts and the second at
                          // least four, or the indexing below throws.
                          var t1 = DateTimeHelper.ToGMTFormat(x.Item1, userCulture).Split(' ');
                          var t2 = DateTimeHelper.ToGMTFormat(x.Item2, userCulture).Split(' ');

                          var d1 = t1[0] ?? "";
                          var t11 = $" {t1[1]}";
                          // Example: parts [a, b, c] and [w, x, y, z] give a first line "a b" and
                          // a second line "c-y z". The second line joins the first date's third
                          // part with the second date's third and fourth parts.
                          var t22 = $"{t1[2]}-{t2[2]} {t2[3]}";

                          // The date part is bold and the time part regular, with a plain newline
                          // span between the two lines.
                          formattedString.Spans.Add(new Span
                          {
                              Text = d1,
                              FontSize = size,
                              FontFamily = boldFont,
                              TextColor = color
                          });
                          formattedString.Spans.Add(new Span
                          {
                              Text = t11,
                              FontSize = size,
                              FontFamily = regularFont,
                              TextColor = color
                          });
                          formattedString.Spans.Add(new Span { Text = Environment.NewLine });
                          formattedString.Spans.Add(new Span
                          {
                              Text = t22,
                              FontSize = size,
                              FontFamily = regularFont,
                              TextColor = color
                          });


                          CurrentStateDate.FormattedText = formattedString;
                      })
                    .DisposeWith(disposables);

                // Activation-scoped bindings: the AemetPrediction control gets its own view model,
                // and the more and help buttons run view model commands.
                this.OneWayBind(ViewModel, vm => vm.CurrentStateAemetPrediction, v => v.AemetPrediction.ViewModel).DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.MoreCommand, v => v.TapMore).DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.ShowHelpCommand, v => v.HelpButton).DisposeWith(disposables);
            });
        }

        private void LastGridOnSizeChanged(object sender, EventArgs e)
        {
            // Only iOS gets the height clamp; other platforms return at once.
            if (!Device.RuntimePlatform.Equals("iOS")) return;

            // Heights below 1 count as unmeasured, so the first real layout pass sets the ceiling.
            // Later growth is undone by fixing HeightRequest to that value.
            if (firstMeasure < 1)
                firstMeasure = LastGrid.Height;

            if (LastGrid.Height > firstMeasure)
                LastGrid.HeightRequest = firstMeasure;
        }

        private void PredictionsCarousel_UserDragStarted(object sender, EventArgs e)
        {
            // Stops the rotation timer at once, and the flag keeps OnAppear from starting a new
            // one.
            animationSub?.Dispose();
            animationSub = null;
            userCanceledAnimation = true;
        }

        void ShowBottomPredictions(PredictionItemViewModel surfHeightPrediction, PredictionItemViewModel temperaturePrediction, PredictionItemViewModel sealLevelPrediction)
        {
            try
            {
                // Null predictions fall back to alert level 0 and no direction. Surf direction
                // goes through GetRotatedFixedValue, while sea level direction is used as is and
                // its type defaults to NeutralTide.
                this.SurfImage.AlertLevel = surfHeightPrediction?.GetAlertLevel() ?? 0;
                if (surfHeightPrediction?.GetDirection() != null)
                    this.SurfImage.Direction = surfHeightPrediction.GetDirection().Value.GetRotatedFixedValue();
                else
                    this.SurfImage.Direction = null;

                this.SeaLevelImage.AlertLevel = sealLevelPrediction?.GetAlertLevel() ?? 0;
                this.SeaLevelImage.PredictionType = sealLevelPrediction?.PredictionType ?? PredictionType.NeutralTide;
                this.SeaLevelImage.Direction = sealLevelPrediction?.GetDirection();

                this.TemperatureImage.AlertLevel = temperaturePrediction?.GetAlertLevel() ?? 0;

                SurfValue.FormattedText = GetPredictionValueFormattedString(surfHeightPrediction);
                TemperatureValue.FormattedText = GetPredictionValueFormattedString(temperaturePrediction);
                SeaLevelValue.FormattedText = GetPredictionValueFormattedString(sealLevelPrediction);
            }
            catch (Exception ex)
            {
                var e = ex.Message;
            }
        }

        FormattedString GetPredictionValueFormattedString(PredictionItemViewModel prediction, int decimals = 2)
        {
            // A missing prediction, Value or Ammount shows "--", converted implicitly to a
            // FormattedString. Otherwise the amount is formatted with the given decimals (2 by
            // default) next to its unit, both black and bold.
            if (prediction == null || prediction.Value == null || prediction.Value.Ammount == null)
                return "--";

            PredictionValue val = prediction.Value;
            return UIHelper.GetMainDataFormattedString(
                val.FormatAmmount(decimals),
                val.Unit,
                Color.Black,
                Color.Black,
                UIHelper.GetAppResource<double>("SizeHeaderPlus"),
                UIHelper.GetAppResource<double>("SizeBase"),
                "GothamBold",
                "GothamBold",
                true);
        }

        public void OnAppear()
        {
            PredictionsCarousel.UserDragStarted += PredictionsCarousel_UserDragStarted;
            LastGrid.SizeChanged += LastGridOnSizeChanged;

            // Skipped if the user already dragged or a watcher is already running, so repeated
            // OnAppear calls don't stack subscriptions.
            if (!userCanceledAnimation && predictionSub == null)
            {
                // Waits half a second after a non-empty list arrives, then continues on the main
                // thread so it can read the carousel.
                predictionSub = this.WhenAnyValue(v => v.ViewModel.CurrentStatePredictions)
                    .Where(x => x != null && x.Any())
                    .Delay(TimeSpan.FromSeconds(0.5))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(x =>
                    {
                        // Only one timer runs at a time, and only when there is more than one item
                        // to rotate through. Later list changes keep an existing timer.
                        if (animationSub == null
                            && PredictionsCarousel?.ItemsSource?.GetCount() > 1)
                        {
                            animationSub = Observable.Interval(TimeSpan.FromSeconds(5))
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(l =>
                                {
                                    // Advances every 5 seconds and wraps: with 3 items, positions
                                    // go 0, 1, 2, 0.
                                    if (PredictionsCarousel.Position == PredictionsCarousel.ItemsSource.GetCount() - 1)
                                        PredictionsCarousel.Position = 0;
                                    else
                                        PredictionsCarousel.Position++;
                                });
                        }
                    });
            }
        }

        public void OnDisappear()
        {
            // Undoes what OnAppear set up. Clearing the fields lets the next OnAppear subscribe
            // again, unless the user cancelled the animation.
            PredictionsCarousel.UserDragStarted -= PredictionsCarousel_UserDragStarted;
            LastGrid.SizeChanged -= LastGridOnSizeChanged;

            predictionSub?.Dispose();
            predictionSub = null;

            animationSub?.Dispose();
            animationSub = null;
        }

        async void CurrentStateInfo_Clicked(object sender, EventArgs e)
        {
            // async void because this is an event handler; the help display is left to the view
            // model.
            await this.ViewModel.ShowCurrentStateHelp();
        }
    }
}
