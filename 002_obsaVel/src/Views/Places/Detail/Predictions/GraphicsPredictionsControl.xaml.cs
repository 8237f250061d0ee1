/*
 * Shows the view model's graphics as a column of mini graphic cells. Whenever the graphics list
 * changes to a non-empty value, the cells are rebuilt on the main thread.
 */
namespace obsaVel.Views.Places.Detail.Predictions
{
    using System;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Runtime.CompilerServices;
    using obsaVel.ViewModels;
    using obsaVel.Views.Places.Detail.CurrentStatus.Controls;
    using ReactiveUI;
    using ReactiveUI.XamForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using static ReactiveUI.ViewForMixins;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraphicsPredictionsControl : ReactiveContentView<PlaceDetailPredictionViewModel>
    {
        public GraphicsPredictionsControl()
        {
            this.InitializeComponent();

            this.WhenActivated(
                disposables =>
                {
                    // The subscription is handed to the activation disposables, so it stops when
                    // the view deactivates. Null or empty lists are filtered out, which leaves the
                    // previously shown cells in place.
                    disposables(this

                        .WhenAnyValue(v => v.ViewModel.Graphics)
                        .Where(x => x != null && x.Any())
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(
                            graphics =>
                            {
                                // Clearing first keeps each new emission from appending to the
                                // cells of the last one.
                                this.GraphicsContainer.Children.Clear();
                                foreach (var item in graphics)
                                {
                                    var viewCell = this.GetGraphic(item);
                                    this.GraphicsContainer.Children.Add(viewCell);
                                }
                            })
                    );
                });
        }

        /// <summary>
        /// A URL containing "nivmarChart" gets a 250 height; any other URL gets 160.
        /// </summary>
        private View GetGraphic(GraphicViewModel viewModel) =>
            new GraphicViewCellMini { ViewModel = viewModel, GraphHeight = viewModel.ListUrl.Contains("nivmarChart") ? 250 : 160 };
    }
}
