/*
 * Stacks every child at full size in a clipped box and shows one at a time by sliding the rest
 * sideways. Each layout pass snaps children to their offsets for the current Position, while a
 * change of Position animates the outgoing and incoming child. The coerce callback starts that
 * animation before the new value is stored, so the old Position is still readable.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    public class TabbedViewControl : Layout<View>
    {
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create("Position", typeof(int), typeof(TabbedViewControl), 0, BindingMode.TwoWay,
                null, null, null, Position_Coerce);

        public TabbedViewControl()
        {
            IsClippedToBounds = true;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            if (Children != null)
            {
                for (int i = 0; i < Children.Count; i++)
                {
                    var child = Children[i];
                    var rect = new Rectangle(0, 0, width, height);
                    LayoutChildIntoBoundingRegion(child, rect);
                }

                // Reapplies offsets without animation because Width may have changed.
                SetPosition(Position);
            }
        }

        public int Position
        {
            get => (int) GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        private static object Position_Coerce(BindableObject bindable, object value)
        {
            (bindable as TabbedViewControl)?.SetPosition((int) value, ((TabbedViewControl) bindable).Position);
            return value;
        }

        private async void SetPosition(int newValue, int previousValue)
        {
            if (newValue == previousValue)
                return;

            // Moving from 0 to 2 gives -1: the old view exits left while view 2 slides in from the
            // right, where layout parked it.
            var direction = newValue > previousValue ? -1 : 1;

            var newView = Children[newValue];
            var oldView = Children[previousValue];

            await Task.WhenAll(
                oldView.TranslateTo(direction * Width, 0, 200, Easing.Linear),
                newView.TranslateTo(0, 0, 200, Easing.Linear));
        }

        private void SetPosition(int newValue)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                var child = Children[i];
                if (i == newValue)
                {
                    child.TranslationX = 0;
                }
                else
                {
                    // With Width 300 and Position 1, child 0 waits at -300 and child 2 at 300.
                    child.TranslationX = ((i > newValue) ? 1 : -1) * Width;
                }
            }
        }
    }
}
