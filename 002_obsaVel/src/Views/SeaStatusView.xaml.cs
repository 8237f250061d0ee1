/*
 * Code-behind for a sea-status screen with a real-time tab and a predictions tab, where buttons
 * choose between surf, sea level or combined predictions. On activation, buttons are bound to
 * view-model commands and view-model values are bound to images, texts and the prediction marker.
 * Changes to the selected tab are mirrored into the tab control and the visibility of the marker
 * and the combined button. While the page is visible, the message text scrolls across the screen
 * on a timer. The info tap passes screen anchor points to the view model before asking it to show
 * help.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Locales;
using obsaVel.Helpers;
using ReactiveUI;
using Xamarin.Forms;

namespace obsaVel.Views
{
	public partial class SeaStatusView : BaseView<ViewModels.SeaStatusViewModel>, IMainPageView
	{
		/// <summary>
		/// Subscription that restarts the scrolling animation; it is created in OnAppearing and
		/// disposed in OnDisappearing.
		/// </summary>
		IDisposable animationDisposable;
		/// <summary>
		/// Belongs to the currently running scroll timer; cancelling it makes that timer stop on
		/// its next tick.
		/// </summary>
		CancellationTokenSource animationTokenSource;

		public SeaStatusView()
		{
			InitializeComponent();
			TapInfo.Clicked += TapInfo_Clicked;
			this.WhenActivated(disposables =>
			{
				// When the content is hidden, none of the bindings or subscriptions below are
				// created.
				if (!Content.IsVisible) return;
				this.BindCommand(ViewModel, vm => vm.ShowInfoCommand, v => v.HelpButton)
					.DisposeWith(disposables);
				
				RealTimeTab.CommandParameter = ViewModels.SeaStatusViewModel.StatusTab.RealTime;
				this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.RealTimeTab)
					.DisposeWith(disposables);
				
				PredictionsTab.CommandParameter = ViewModels.SeaStatusViewModel.StatusTab.Predictions;
				this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.PredictionsTab)
					.DisposeWith(disposables);

				
				TapSurfButton.CommandParameter = PredictionLevel.Surf;
				this.BindCommand(ViewModel, vm => vm.PredictionTypeCommand, v => v.TapSurfButton)
					.DisposeWith(disposables);
				
				TapSeaLevelButton.CommandParameter = PredictionLevel.SeaLevel;
				this.BindCommand(ViewModel, vm => vm.PredictionTypeCommand, v => v.TapSeaLevelButton)
					.DisposeWith(disposables);
				
				TapCombinedButton.CommandParameter = PredictionLevel.Both;
				this.BindCommand(ViewModel, vm => vm.PredictionTypeCommand, v => v.TapCombinedButton)
					.DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.Updated, v => v.Updated.Text).DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.Message, v => v.AnimatedInformation.Text).DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.PredictionType, v => v.SurfButton.Source, type => (ImageSource)(type == PredictionLevel.Surf ? "sea" : "sea_off")).DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.PredictionType, v => v.SeaLevelButton.Source, type => (ImageSource)(type == PredictionLevel.SeaLevel ? "level" : "level_off")).DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.PredictionType, v => v.CombinedButton.Source, type => (ImageSource)(type == PredictionLevel.Both ? "combo" : "combo_off")).DisposeWith(disposables);
				
				// The combined button is fully opaque only when PredictionPosition is 0, otherwise
				// it is half transparent.
				this.OneWayBind(ViewModel, ViewModel => ViewModel.PredictionPosition, v => v.CombinedButton.Opacity, arg => arg == 0 ? 1 : 0.5).DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.PredictionType, v => v.PredictionTypeText.Text, GetPredictionType).DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.PredictionPosition, v => v.PredictionMarker.DatePrediction).DisposeWith(disposables);

				this.OneWayBind(ViewModel, ViewModel => ViewModel.DateList, v => v.PredictionMarker.DateList).DisposeWith(disposables);
				
				this.OneWayBind(ViewModel, ViewModel => ViewModel.RealTime, v => v.RealTimeDetail.Images).DisposeWith(disposables);

				// Keeps the visible tab page, tab highlight and marker in step with the view
				// model, so switching tabs from code updates the screen as well.
				this.WhenAnyValue(v => v.ViewModel.SelectedTab)
					.ObserveOn(RxApp.MainThreadScheduler)
					.Subscribe(tab =>
					{
						if (tab == ViewModels.SeaStatusViewModel.StatusTab.RealTime)
						{
							PredictionsTabControl.Position = 0;
							PredictionMarker.IsVisible = false;
							CombinedButton.IsVisible = true;
							RealTimeTab.IsActive = true;
							PredictionsTab.IsActive = false;
						}
						else
						{
							PredictionsTabControl.Position = 1;
							PredictionMarker.IsVisible = true;
							CombinedButton.IsVisible = false;
							RealTimeTab.IsActive = false;
							PredictionsTab.IsActive = true;
						}
					}).DisposeWith(disposables);

				
				// Runs InitCommand once the command exists and Updated is still null or empty, so
				// loading starts only while no update text has arrived.
				this.WhenAnyValue(
					x => x.ViewModel.InitCommand, 
					x => x.ViewModel.Updated,
					(pib, sys) => new
				{
					Item1 = pib,
					Item2 = sys
				})
					.Where(x => x.Item1 != null && string.IsNullOrEmpty(x.Item2))
					.Select(x => System.Reactive.Unit.Default)
					.InvokeCommand(this, v => v.ViewModel.InitCommand)
					.DisposeWith(disposables);
			});
		}

		/// <summary>
		/// SetAnchors is called before ShowHelp so that the help overlay has the screen positions
		/// of the three named views. When there is no view model, a completed task is awaited.
		/// </summary>
		async void TapInfo_Clicked(object sender, EventArgs e)
		{
			var updated = UIHelper.GetViewByName(Content, "Updated");
			var surfButton = UIHelper.GetViewByName(Content, "SurfButton");
			var updatedContainer = UIHelper.GetViewByName(Content, "UpdateMessageContainer");
			
			var updatedPoint = UIHelper.GetScreenCoordinates(updated, ViewModels.AnchorDirection.Bottom);
			var surfButtonPoint = UIHelper.GetScreenCoordinates(surfButton, ViewModels.AnchorDirection.Top);
			var updatedBarPoint = UIHelper.GetScreenCoordinates(updatedContainer, ViewModels.AnchorDirection.Top);
			
			ViewModel?.SetAnchors(updatedPoint, surfButtonPoint, updatedBarPoint);
			await (ViewModel?.ShowHelp() ?? Task.CompletedTask);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Restarts the animation whenever the message text changes or the activity indicator
			// is hidden, as long as the indicator is not visible and the text is not empty.
			animationDisposable = this.WhenAnyValue(v => v.AnimatedInformation.Text, v => v.ActivityIndicator.IsVisible)
				.Where(x => !x.Item2 && !string.IsNullOrEmpty(x.Item1))
				.ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(text =>
				{
					// Cancels the previous timer first, so only one timer moves the label at a
					// time.
					animationTokenSource?.Cancel();
					animationTokenSource = new CancellationTokenSource();
					StartAnimation(animationTokenSource.Token);
				});
		}

		void StartAnimation(CancellationToken token)
		{
			// Each run starts 80 units to the right of the label's resting position.
			AnimatedInformation.TranslationX = 80;
			if (Device.RuntimePlatform.Equals(Device.Android))
			{
				AnimatedInformation.Text.ToCharArray();
			}

			// Moves the label 2 units left every 30 ms. For a label 200 wide it passes -200 after
			// 141 ticks, about 4.2 s, and then jumps to the page width and scrolls in again.
			Device.StartTimer(TimeSpan.FromMilliseconds(30), () =>
			{
				// Returning false stops the timer, and this is how the timer ends after
				// cancellation.
				if (token.IsCancellationRequested) return false;
				AnimatedInformation.TranslationX -= 2;
				if (AnimatedInformation.TranslationX < -AnimatedInformation.Width)
				{
					AnimatedInformation.TranslationX = Width;

				}
				return true;
			});
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops the running timer and the restart subscription, so no animation keeps going
			// while the page is hidden.
			animationTokenSource?.Cancel();
			animationDisposable.Dispose();
		}

		/// <summary>
		/// Maps the selected prediction level to its localized label, or to an empty string for any
		/// other value.
		/// </summary>
		string GetPredictionType(PredictionLevel arg)
		{
			switch (arg)
			{
				case PredictionLevel.Both:
					return SeaStatusLocal.combined;
				case PredictionLevel.SeaLevel:
					return SeaStatusLocal.seaLevel;
				case PredictionLevel.Surf:
					return SeaStatusLocal.surf;
				default:
					return "";
			}
		}

		/// <summary>
		/// Always returns false, for every call.
		/// </summary>
		public bool OnBackRequested()
		{
			return false;
		}
	}
}
