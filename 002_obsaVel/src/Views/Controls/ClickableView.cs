/*
 * A plain view that carries a bindable ICommand and a parameter object. Both default to null and
 * are stored through GetValue and SetValue, so a page can bind them like any other Xamarin.Forms
 * property.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "obsaVel.Views.Controls")]

// ReSharper disable once CheckNamespace

namespace obsaVel.Views.Controls
{
    public class ClickableView : View
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand),
            typeof(SimpleImageButton), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object),
            typeof(SimpleImageButton), null);

        /// <summary>
        /// This is held as an untyped object and is stored beside Command, with nothing in this
        /// class reading either one.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }
}
