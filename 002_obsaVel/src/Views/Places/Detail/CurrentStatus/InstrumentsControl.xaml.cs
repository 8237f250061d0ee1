/*
 * While active, binds the view model's Stations to the instruments list and clears any selection
 * at once, so a tapped row does not stay selected.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using static System.Reflection.IntrospectionExtensions;
using ReactiveUI.XamForms;
using obsaVel.ViewModels;
using FFImageLoading.Forms;
using System.Reactive.Linq;
using ReactiveUI;

namespace obsaVel.Views.Places.Detail.CurrentStatus
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class InstrumentsControl : ReactiveContentView<PlaceDetailCurrentStatusViewModel> {
		public InstrumentsControl ()
		{
			InitializeComponent ();
            this.WhenActivated(disposables =>
            {
                disposables(this.OneWayBind(ViewModel, vm => vm.Stations, v => v.ListIntruments.ItemsSource));
				// Null is filtered out, so setting SelectedItem back to null below does not
				// trigger this handler again.
				disposables(this.WhenAnyValue(v => v.ListIntruments.SelectedItem).Where(x => x != null).Subscribe(x =>
				{
					this.ListIntruments.SelectedItem = null;
				}));
            });
		}
	}
}
