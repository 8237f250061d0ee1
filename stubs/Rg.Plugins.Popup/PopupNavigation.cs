// Stands in for Rg.Plugins.Popup's popup navigation: the stack of popups shown above the app.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// A pushed popup is parented to the application (so app resources and
    /// Application.PageAppearing reach it) and gets Appearing; a popped one gets Disappearing.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _stack.AsReadOnly();

        public Task PushAsync(PopupPage page)
        {
            if (_stack.Contains(page))
                throw new InvalidOperationException("The popup is already shown.");
            _stack.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync()
        {
            if (_stack.Count == 0)
                throw new InvalidOperationException("No popup to pop.");
            var page = _stack[_stack.Count - 1];
            _stack.RemoveAt(_stack.Count - 1);
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }

        public async Task PopAllAsync()
        {
            while (_stack.Count > 0)
                await PopAsync();
        }
    }
}
