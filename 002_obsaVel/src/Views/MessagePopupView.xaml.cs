/*
 * Shows a popup with the view model's message and an accept button that runs its back command,
 * binding both while the view is active.
 */
using ReactiveUI;

using System.Reactive.Disposables;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using obsaVel.ViewModels;

namespace obsaVel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessagePopupView : BasePopup<MessagePopupViewModel>
	{
		public MessagePopupView ()
		{
			InitializeComponent();

			// Bindings made here are disposed on deactivation, so they don't outlive the popup.
			this.WhenActivated(disposables =>
			{
				this.OneWayBind(ViewModel, vm => vm.Message, v => v.MessageLabel.Text)
				.DisposeWith(disposables);

				this.BindCommand(ViewModel, vm => vm.BackCommand, v => v.AcceptButton)
				.DisposeWith(disposables);

				// The button label is looked up under key "acept" whenever ResourceManager
				// changes.
				this.OneWayBind(ViewModel, vm => vm.ResourceManager, v => v.AcceptButton.Text,
						arg => arg.GetString("acept"))
				.DisposeWith(disposables);
			});
		}
	}
}
