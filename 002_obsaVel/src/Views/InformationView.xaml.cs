/*
 * While the view is active, it passes its view model's tutorial view model on to the embedded
 * Tutorial control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI;
using obsaVel.ViewModels;
using ReactiveUI.XamForms;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using FFImageLoading.Forms;
using System.Reactive.Subjects;


namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationView : BaseView<InformationViewModel>
    {        
        public InformationView()
        {
            InitializeComponent();

            // The binding is made on each activation and disposed on deactivation, so it stops
            // when the view is no longer shown.
            this.WhenActivated(disposables =>
            {
                // One-way only: changes flow to the child control, never back.
                this.OneWayBind(ViewModel, vm => vm.TutorialViewModel, v => v.Tutorial.ViewModel)
                    .DisposeWith(disposables);
            });
        }
    }
}
