/*
 * Shows the favorites page and wires its view model through ReactiveUI on each activation, adding
 * every binding and subscription to that activation's disposables. When active, it runs the init
 * command, ties the visibility of the list, the empty text and the edit label to IsEmptyList, and
 * formats the update date using the session's selected language. Tapping edit flips a local flag
 * and swaps the label text between the localized edit and ok strings.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Splat;
using Xamarin.Forms;
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.ViewModels;
using ReactiveUI.XamForms;
using obsaVel.Locales;

namespace obsaVel.Views
{
    public partial class FavoritesView : BaseView<FavoritesViewModel>, IMainPageView
    {
        /// <summary>
        /// Only drives the edit label text; starts false and is inverted on each Edit_Tapped call.
        /// </summary>
        private bool _editMode;

        public FavoritesView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                var test = e.Message;
                throw;
            }

            this.WhenActivated(disposables =>
            {
                // Runs the init command once the view model exposes a non-null one. The command is
                // read from ViewModel when the value arrives.
                this.WhenAnyValue(v => v.ViewModel.InitCommand)
                    .Where(x => x != null)
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.InitCommand)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsEmptyList, v => v.Favorites.IsVisible)
                    .DisposeWith(disposables);                
                this.OneWayBind(ViewModel, vm => vm.IsEmptyList, v => v.EmptyText.IsVisible,  boolValue  => !boolValue)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.IsEmptyList, v => v.EditText.IsVisible)
                    .DisposeWith(disposables);
                
                // Only the weekday name uses the selected language culture, fetched again on each
                // update and upper-cased. The date and time parts go through string.Format with no
                // provider, and the literal GMT suffix is appended.
                this.OneWayBind(ViewModel, vm => vm.UpdateDate, v => v.Date.Text, arg =>
                    {
                        var culture = Locator.Current.GetService<ISessionManager>().GetSelectedLanguage().ToCultureInfo();
                        return string.Format("{0} {1:dd/MM/yyyy} {2:HH:mm} GMT", arg.ToString("dddd", culture).ToUpper(), arg, arg);
                    })
                    .DisposeWith(disposables);

                // The colors are applied only once Favorites is non-null and holds at least one
                // item. Nothing here resets them if the list later empties.
                this.WhenAnyValue(v => v.ViewModel.Favorites)
                    .Where(favs => favs != null && favs.Any())
                    .SubscribeOn(RxApp.MainThreadScheduler)
                    .Subscribe(a =>
                    {
                        Date.InitColor = Color.FromHex("#e01b00ff");
                        Date.FinalColor = Color.FromHex("#eb0075ff");
                    })
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.EditCommand, v => v.EditTap)
                    .DisposeWith(disposables);
                
                // Tapping a row clears the list's SelectedItem, so the tapped row does not remain
                // selected.
                EventHandler<ItemTappedEventArgs> itemTapped = (sender, e) =>
                {
                    if (e.Item == null) return;
                    var lstView = (ListView) sender;
                    lstView.SelectedItem = null;
                };
                Favorites.ItemTapped += itemTapped;
                // Removes the handler on deactivation so that a later activation does not attach a
                // second copy.
                Disposable.Create(() => Favorites.ItemTapped -= itemTapped).DisposeWith(disposables);
            });
        }
        
        private void Edit_Tapped(object sender, EventArgs e)
        {
            // While editing, the label reads ok; otherwise it reads edit, so the first tap
            // switches it to ok.
            if (_editMode)
            {
                EditText.Text = FavoritesLocal.edit;
            }
            else
            {
                EditText.Text = FavoritesLocal.ok;
            }

            _editMode = !_editMode;
        }

        public bool OnBackRequested()
        {
            return false;            
        }
        
        private void FavouriteCell_OnMoreClicked(object sender, EventArgs e)
        {
            // Only sets IsBusy to true; nothing in this view clears it again.
            ViewModel.IsBusy = true;
        }        
    }
}
