/*
 * Renders the view model's Graphics collection as a stack of mini graph views with a fixed height.
 * While the view is active, any newly assigned non-empty collection rebuilds the container on the
 * main thread.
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
using obsaVel.Views.Places.Detail.CurrentStatus.Controls;
using System.Linq;

namespace obsaVel.Views.Places.Detail.CurrentStatus
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class GraphicsControl : ReactiveContentView<PlaceDetailCurrentStatusViewModel> {
		public GraphicsControl ()
		{
			InitializeComponent ();
            this.WhenActivated(disposables =>
            {
                // Null or empty collections are filtered out, so the graphics already shown stay
                // on screen instead of being cleared.
                disposables(this.WhenAnyValue(v => v.ViewModel.Graphics)
                                     .Where(x => x != null && x.Any())
                                     .ObserveOn(RxApp.MainThreadScheduler)
                                     .Subscribe(graphics =>
                {
                    // Clearing first stops the container from piling up duplicate views each time
                    // Graphics is replaced.
                    this.GraphicsContainer.Children.Clear();
                    foreach (var graphic in graphics) {
                        var view = GetGraphic(graphic);
                        this.GraphicsContainer.Children.Add(view);
                    }
                }));
            });
		}

        View GetGraphic(GraphicViewModel viewModel)
        {

            var view = new GraphicViewCellMini ();
            view.ViewModel = viewModel;
            view.GraphHeight = 160;  

            return view;
        }
	}
}
