/*
 * Gives the controls a shorthand for bindable properties whose every change calls back into the
 * owning control, and a content view that turns taps into command calls. ControlProperty.Create
 * registers the owner type as the declaring type and wraps the change callback so it receives only
 * the cast owner. TappableContentView adds one tap recognizer in its constructor, and OnTapped
 * checks CanExecute before it calls Execute.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// Bindable properties of the controls here; each change calls the owner's refresh.
    /// </summary>
    static class ControlProperty
    {
        public static BindableProperty Create<TOwner, T>(string name, T defaultValue, Action<TOwner> changed) where TOwner : BindableObject
        {
            // The old and new values are dropped, so the callback must reread the property, which
            // already holds the new value.
            return BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => changed((TOwner)bindable));
        }
    }

    /// <summary>
    /// A content view whose tap runs Command with CommandParameter when the command can execute.
    /// </summary>
    public class TappableContentView : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TappableContentView));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TappableContentView));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public TappableContentView()
        {
            // Xamarin.Forms.Command is written out in full because this class's own Command
            // property hides the type name.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Xamarin.Forms.Command(OnTapped) });
        }

        protected virtual void OnTapped()
        {
            // A null command, or one that cannot execute, makes the tap do nothing. Tab overrides
            // this method to act first and then call it.
            if (Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        }
    }
}
