/*
 * A Xamarin.Forms list cell that shows one next-day prediction. When its binding context becomes a
 * NextDayPredictionItemViewModel, it builds styled FormattedStrings for the date, wind and surf
 * values and the tide times, and writes them, along with alert levels and directions, into named
 * child controls. Each formatting helper builds its spans from app font and size resources. A
 * prediction flagged as Mediterranean gets relabelled tide headers, and its second high and low
 * tide slots are blanked.
 */
using System;
using System.Globalization;
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models.Api;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Detail.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PredictionItemCell : ViewCell
	{
		public PredictionItemCell()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns true only when SubZoneId parses as a number of at least 60, so "61" gives true
		/// and "59.5" gives false. A null station or a non-numeric id gives false.
		/// </summary>
		private bool StationIsInMediterranean(StationItem station)
		{
			if (station == null) return false;
			if (double.TryParse(station.SubZoneId, out var subZoneId))
			{
				return subZoneId >= 60;
			}

			return false;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (BindingContext is ViewModels.NextDayPredictionItemViewModel prediction)
			{
				// The culture comes from the session manager's selected language through the Splat
				// locator. It is looked up again on every binding change and used for the weekday
				// name and the tide times.
				var culture = Splat.Locator.Current.GetService<ISessionManager>().GetSelectedLanguage().ToCultureInfo();
				Date.FormattedText = GetFormattedDate(prediction.Date, culture);
				WindValue.FormattedText = GetFormattedValue(prediction.WindVelocity,PlaceDetailLocal.maxWind);
				SurfValue.FormattedText = GetFormattedValue(prediction.SurfHeight, PlaceDetailLocal.maxSurfHeight);
				PleamarMin.FormattedText = GetFormattedPrediction(prediction.Pleamar1Date, culture, prediction.Pleamar1);
				BajamarMin.FormattedText = GetFormattedPrediction(prediction.Bajamar1Date, culture, prediction.Bajamar1);
				// Mediterranean predictions show a single high and low tide, so the second tide
				// slots get empty text and the divider turns white.
				if(prediction.StationIsInMediterranean)
				{
					LowTideLabel.Text = PlaceDetailLocal.proxLowLevel;					
					HighTideLabel.Text = PlaceDetailLocal.proxMaxLevel;
					PleamarMax.FormattedText = "";
					BajamarMax.FormattedText = "";
					OptionalDivider.BackgroundColor = Color.White;
				}
				else
				{
					PleamarMax.FormattedText = GetFormattedPrediction(prediction.Pleamar2Date, culture, prediction.Pleamar2);
					BajamarMax.FormattedText = GetFormattedPrediction(prediction.Bajamar2Date, culture, prediction.Bajamar2);
				}
				
				WindImage.AlertLevel = prediction.WindAlertLevel;
				WindImage.Direction = prediction.WindDirection;
				SurfImage.AlertLevel = prediction.SurfAlertLevel;
				// A surf direction is rotated by GetRotatedFixedValue only when present; a missing
				// direction stays null rather than defaulting to zero.
				SurfImage.Direction = prediction.SurfDirection != null
					   ? prediction.SurfDirection.Value.GetRotatedFixedValue()
					   : (double?)null;
				AemetPrediction.ViewModel = prediction.AementPrediction;
			}
		}

		private FormattedString GetFormattedValue(Models.PredictionValue value, string label)
		{
			// A missing amount yields the plain string "--", which converts implicitly to a
			// FormattedString. Otherwise the cell shows the value, then the unit, then the label
			// on a new line.
			if (value.Ammount.HasValue)
			{
				return new FormattedString()
				{
					Spans =
						{
							new Span
							{
								// The value is rounded to one decimal and formatted with the
								// extension's fixed FormatInfo, not the display culture, so 12.36
								// becomes "12.4".
								Text =  Math.Round(value.Ammount.Value, 1).ToString("F1", Extensions.UnitConversionExtension.FormatInfo),
								ForegroundColor = Color.FromHex("#222e4c"),
								FontSize = UIHelper.GetAppResource<double>("SizeHeaderPlus"),
								FontFamily = UIHelper.GetAppResource<string>("GothamBold")
							},
							new Span
							{
								Text =  " " + value.Unit,
								ForegroundColor = Color.FromHex("#222e4c"),
								FontSize = UIHelper.GetAppResource<double>("SizeBasePlus"),
								FontFamily = UIHelper.GetAppResource<string>("GothamBold")
							},
							new Span
							{
								Text =  "\n" + label,
								ForegroundColor = Color.FromHex("#6d768d"),
								FontSize = UIHelper.GetAppResource<double>("SizeMicroPlus"),
								FontFamily = UIHelper.GetAppResource<string>("GothamBook")
							}
						}
				};
			}

			return "--";

		}

		private FormattedString GetFormattedPrediction(DateTime date, CultureInfo culture, Models.PredictionValue value)
		{
			// The hour is shown in 24-hour form with a literal h, so 14:05 renders as "14:05h".
			var formattedDate = date.ToString("HH:mm\"h\"", culture);
			var returnValue = new FormattedString();

			if (value.Ammount.HasValue)
			{
				returnValue.Spans.Add(new Span
				{
					Text = formattedDate,
					ForegroundColor = Color.FromHex("#222e4c"),
					FontSize = UIHelper.GetAppResource<double>("SizeMicroPlus"),
					FontFamily = UIHelper.GetAppResource<string>("GothamBook")
				});

				returnValue.Spans.Add(new Span
				{
					Text = "    " + Math.Round(value.Ammount.Value, 2).ToString("F2", Extensions.UnitConversionExtension.FormatInfo) + value.Unit,
					ForegroundColor = Color.FromHex("#1d7bff"),
					FontSize = UIHelper.GetAppResource<double>("SizeMicroPlus"),
					FontFamily = UIHelper.GetAppResource<string>("GothamMedium")
				});
			}
			else
			{
				returnValue.Spans.Add(new Span
				{
					Text = formattedDate + "    --",
					ForegroundColor = Color.FromHex("#222e4c"),
					FontSize = UIHelper.GetAppResource<double>("SizeMicroPlus"),
					FontFamily = UIHelper.GetAppResource<string>("GothamBook")
				});
			}

			return returnValue;
		}

		private FormattedString GetFormattedDate(DateTime date, CultureInfo culture)
		{
			// An unset date returns null, which leaves the Date label without text.
			if (date == default(DateTime)) return null;

			var returnValue = new FormattedString();
			var text = date.ToString("dddd yyyy-M-d", culture);
			// The first space-separated word, normally the weekday name, goes in the medium font.
			// Substring keeps everything after it, including the leading space and the numeric
			// date, for the book-font span.
			var title = text.Split(' ')[0];
			returnValue.Spans.Add(new Span
			{
				Text = title,
				ForegroundColor = Color.White,
				FontSize = UIHelper.GetAppResource<double>("SizeBase"),
				FontFamily = UIHelper.GetAppResource<string>("GothamMedium")
			});

			returnValue.Spans.Add(new Span
			{
				Text = text?.Substring(title.Length),
				ForegroundColor = Color.White,
				FontSize = UIHelper.GetAppResource<double>("SizeBase"),
				FontFamily = UIHelper.GetAppResource<string>("GothamBook")
			});
			return returnValue;
		}
	}
}
