/*
 * Fills a next-day forecast panel from an AemetPredictionViewModel, with one sky image for each
 * half of the day and labels for the maximum and minimum temperatures.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaVel.ViewModels;
using obsaVel.Helpers;

namespace obsaVel.Views.Places.Detail.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AemetNextDayPredictionView : AemetView
	{
		public AemetNextDayPredictionView () => InitializeComponent ();

		protected override void ShowData(AemetPredictionViewModel viewModel)
		{
			// A null view model leaves every control unchanged.
			if (viewModel == null) return;

			// Each control is set only when its value is present, so a missing value keeps
			// whatever that control already showed.
			if (viewModel.FirstHalfSkyPrediction != null)
				this.SkyPredictionImage1.Source = UIHelper.GetImageNameForSkyPredictionValue(viewModel.FirstHalfSkyPrediction.Id);

			if (viewModel.SecondHalfSkyPrediction != null)
				this.SkyPredictionImage2.Source = UIHelper.GetImageNameForSkyPredictionValue(viewModel.SecondHalfSkyPrediction.Id);

			// A temperature object with no amount shows "--" rather than an empty label.
			if (viewModel.MaxTemperature != null) 
				this.MaxTemp.Text = viewModel.MaxTemperature.Ammount == null ? "--" : viewModel.MaxTemperature.ToString(1);

			if (viewModel.MinTemperature != null) 
				this.MinTemp.Text = viewModel.MinTemperature.Ammount == null ? "--" : viewModel.MinTemperature.ToString(1);

        }

	}
}
