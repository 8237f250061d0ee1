using obsaVel.ViewModels;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Detail.Predictions {
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ModelsControl  : ReactiveContentView<PlaceDetailPredictionViewModel>
	{
		public ModelsControl ()
		{
			// Must run first, since Map is created by the XAML.
			InitializeComponent ();
			this.WhenActivated (disposables => {
				// Bindings are made inside WhenActivated and disposed on deactivation, so they only
				// run while the view is shown.
				this.OneWayBind (ViewModel, vm => vm.MapLocations, v => v.Map.Pins).DisposeWith (disposables);
				this.OneWayBind (ViewModel, vm => vm.MapZoomLevel, v => v.Map.Zoom).DisposeWith (disposables);
			});
		}
	}
}
