/*
 * Shows a tab header as a title over an underline in one grid, and both bindable properties
 * refresh it. A tap first sets IsActive, which refreshes the look, and then runs the inherited
 * command check. Nothing here clears the other tabs.
 */
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// A tab header: its title, underlined and blue while active. A tap makes it active and runs
    /// its command.
    /// </summary>
    public class Tab : TappableContentView
    {
        public static readonly BindableProperty TitleProperty = ControlProperty.Create<Tab, string>(nameof(Title), null, t => t.Refresh());
        public static readonly BindableProperty IsActiveProperty = ControlProperty.Create<Tab, bool>(nameof(IsActive), false, t => t.Refresh());

        readonly Label title = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontSize = 14 };
        readonly BoxView underline = new BoxView { HeightRequest = 3, VerticalOptions = LayoutOptions.End, Color = Color.FromHex("#1d7bff") };

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public Tab()
        {
            // The height is fixed at 34, and the 3-unit underline is pinned to the bottom of it.
            HeightRequest = 34;
            Content = new Grid { Children = { title, underline } };
            Refresh();
        }

        protected override void OnTapped()
        {
            // This is set before the command runs, so the command already sees this tab as active.
            // The tab stays active even when the command cannot execute.
            IsActive = true;
            base.OnTapped();
        }

        void Refresh()
        {
            title.Text = Title;
            title.TextColor = Color.FromHex(IsActive ? "#1d7bff" : "#626b82");
            underline.IsVisible = IsActive;
        }
    }
}
