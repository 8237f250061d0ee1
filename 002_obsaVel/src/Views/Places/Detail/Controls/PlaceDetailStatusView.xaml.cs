/*
 * Renders a place's status card from a StatusCardInfoViewModel. Assigning the bindable CardInfo
 * property triggers a static change callback, which hands the new value to ConfigureData. That
 * method fills each named XAML element and relies on two helpers that build FormattedString spans
 * from app resources for the alert-level and direction text. Several elements are written only
 * under a condition, so a later card can leave earlier values in any element it skips. Tapping the
 * station name reads the view model from BindingContext, records the name grid's screen position
 * on it and then asks it to show the name.
 */
using System;
using FFImageLoading.Forms;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.ViewModels;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Detail.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceDetailStatusView : ContentView
    {
        /// <summary>
        /// Change callback registered on CardInfoProperty; the as-cast skips any bindable that is
        /// not this view, and a null new value is passed on and ignored by ConfigureData.
        /// </summary>
        private static void CardInfo_PropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PlaceDetailStatusView;

            if(control != null)
            {
                control.ConfigureData((StatusCardInfoViewModel)newValue);
            }
        }

        /// <summary>
        /// One-way bindable property with a null default; its callback is the only route by which a
        /// card reaches the visual elements, since the constructor configures nothing itself.
        /// </summary>
        public static readonly BindableProperty CardInfoProperty =
        BindableProperty.Create(nameof(CardInfo), typeof(StatusCardInfoViewModel), typeof(PlaceDetailStatusView), null, BindingMode.OneWay, null, CardInfo_PropertyChanged);

        public StatusCardInfoViewModel CardInfo
        {
            get
            {
                return (StatusCardInfoViewModel)GetValue(CardInfoProperty);
            }

            set
            {
                SetValue(CardInfoProperty, value);
            }
        }

        public PlaceDetailStatusView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the card's fields into the named XAML elements; a null card returns at once and
        /// leaves the previous display untouched.
        /// </summary>
        private void ConfigureData(StatusCardInfoViewModel cardInfo)
        {
            if (cardInfo == null)
            {
                return;
            }

            ImageBackground.Source = ImageSource.FromFile(cardInfo.BackgroundImage);

            Title.Text = cardInfo.Title;

            MinDescription.Text = cardInfo.SubdataLabel1;
            // A null or empty first subvalue is shown as a double dash; the second subvalue below
            // follows the same rule.
            MinValue.FormattedText = string.IsNullOrEmpty(cardInfo.Subdata1) ? "--" : cardInfo.Subdata1;
            Direction.FormattedText = GetDirectionFormattedString(cardInfo.Direction);

            MaxDescription.Text = cardInfo.SubdataLabel2;
            MaxValue.FormattedText = string.IsNullOrEmpty(cardInfo.Subdata2) ? "--" : cardInfo.Subdata2;

            PredictionImage.PredictionType = cardInfo.MainDataType;

            // AlertLevel and Direction are pushed to the prediction image only when present, so a
            // card without them keeps the values set by an earlier card.
            if (cardInfo.AlertLevel != null)
            {
                PredictionImage.AlertLevel = cardInfo.AlertLevel.Level;
            }

            if (cardInfo.Direction != null)
            {
                PredictionImage.Direction = cardInfo.Direction.Degrees;
            }

            // Main data is formatted with FormatAmmount(2) and its unit only when an amount
            // exists; otherwise the same helper renders N/D with an empty unit, and every other
            // argument is identical.
            if (cardInfo.MainData != null && cardInfo.MainData.Ammount.HasValue)
            {
                MainData.FormattedText = UIHelper.GetMainDataFormattedString(
                                                                              cardInfo.MainData.FormatAmmount(2),
                                                                              cardInfo.MainData.Unit,
                                                                              Color.White,
                                                                              Color.White,
                                                                              -1d,
                                                                              -1d,
                                                                              "GothamBold",
                                                                              "GothamBook",
                                                                              true);

            }
            else
            {
                MainData.FormattedText = UIHelper.GetMainDataFormattedString(
                                                                              "N/D",
                                                                              "",
                                                                              Color.White,
                                                                              Color.White,
                                                                              -1d,
                                                                              -1d,
                                                                              "GothamBold",
                                                                              "GothamBook",
                                                                              true);
            }

            // A null alert level yields an empty message, so the old message is replaced rather
            // than kept.
            LevelMessage.FormattedText = GetAlertLevelFormatedMessage(cardInfo.AlertLevel);
            Time.Text = cardInfo.DataTime;
            // StationName is overwritten only for a non-empty name, shown upper-cased; for
            // example, central becomes CENTRAL.
            if(!string.IsNullOrEmpty(cardInfo.StationName)){
                StationName.Text = cardInfo.StationName.ToUpper();
            }
        }

        /// <summary>
        /// Builds two spans with the same colour and base size: a bold line with the localized
        /// level label, the level number and a trailing space, then the message in the book font on
        /// a new line. A null level becomes an empty string through FormattedString's implicit
        /// conversion from string.
        /// </summary>
        private FormattedString GetAlertLevelFormatedMessage(AlertLevel alertLevel)
        {
            if(alertLevel == null){
                return "";
            }

            var formattedMessage = new FormattedString
            {
                Spans = {
                    new Span{
                        Text = $"{PlaceDetailLocal.level} {alertLevel.Level} ",
                        ForegroundColor = Color.FromHex("#c6ffffff"),
                        FontFamily = UIHelper.GetAppResource<string>("GothamBold"),
                        FontSize = UIHelper.GetAppResource<double>("SizeBase")
                    },
                    new Span
                    {
                        Text = $"\n{alertLevel.Message}",
                        ForegroundColor = Color.FromHex("#c6ffffff"),
                        FontFamily = UIHelper.GetAppResource<string>("GothamBook"),
                        FontSize = UIHelper.GetAppResource<double>("SizeBase")
                    }
                }
            };

            return formattedMessage;
        }

        /// <summary>
        /// A null direction becomes a double dash. When Degrees has a value, a bold message is
        /// followed on a new line by the Numeric value, formatted with the shared FormatInfo and
        /// given a degree sign, so a Numeric of 45 ends in 45°. Otherwise only the message is
        /// shown, on a second line in the smaller micro size.
        /// </summary>
        private FormattedString GetDirectionFormattedString(Direction degrees)
        {
            if(degrees == null){
                return "--";
            }

            FormattedString formattedMessage = new FormattedString();

            if (degrees.Degrees.HasValue)
            {
                formattedMessage.Spans.Add(new Span()
                {
                    Text = degrees.Message,
                    FontSize = UIHelper.GetAppResource<double>("SizeBasePlus"),
                    FontFamily = UIHelper.GetAppResource<string>("GothamBold")
                });

                formattedMessage.Spans.Add(new Span()
                {
                    Text = "\n" + degrees.Numeric.Value.ToString(UnitConversionExtension.FormatInfo) + "°",
                    FontSize = UIHelper.GetAppResource<double>("SizeBasePlus"),
                    FontFamily = UIHelper.GetAppResource<string>("GothamBook")
                    
                });
            }
            else
            {
                formattedMessage.Spans.Add(new Span()
                {
                    Text = "\n" + degrees.Message,
                    FontSize = UIHelper.GetAppResource<double>("SizeMicroPlus"),
                    FontFamily = UIHelper.GetAppResource<string>("GothamBook")
                });
            }

            return formattedMessage;
        }

        /// <summary>
        /// Async void because it is an event handler; the point is taken from the bottom of
        /// StationNameGrid and set as the anchor before ShowStationName is awaited.
        /// </summary>
        private async void StationName_Tapped(object sender, EventArgs e)
        {
            ViewModels.Point point = UIHelper.GetScreenCoordinates(StationNameGrid, AnchorDirection.Bottom);
            // The view model comes from BindingContext, not CardInfo, so the tap does nothing
            // unless the binding context is itself a StatusCardInfoViewModel.
            StatusCardInfoViewModel element = BindingContext as StatusCardInfoViewModel;

            if (element != null)
            {
                element?.SetAnchors(point);
                await element.ShowStationName();
            }
        }
    }
}
