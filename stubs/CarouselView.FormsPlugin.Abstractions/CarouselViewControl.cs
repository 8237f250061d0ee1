// Stands in for CarouselView.FormsPlugin's CarouselViewControl: a pager showing one item at a time.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    /// <summary>
    /// Shows the item of ItemsSource at Position: a View item as it is, any other item through
    /// ItemTemplate with the item as its BindingContext. Nothing is shown when Position is out of
    /// range. There is no touch here, so UserDragStarted is never raised.
    /// </summary>
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null, propertyChanged: Refresh);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null, propertyChanged: Refresh);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay, propertyChanged: Refresh);

        public event EventHandler UserDragStarted
        {
            add { }
            remove { }
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool SlowScroll { get; set; }

        static void Refresh(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselViewControl)bindable;
            var items = carousel.ItemsSource?.Cast<object>().ToList();
            var item = items != null && carousel.Position >= 0 && carousel.Position < items.Count ? items[carousel.Position] : null;
            if (item == null || item is View)
            {
                carousel.Content = (View)item;
                return;
            }
            var view = (View)carousel.ItemTemplate?.CreateContent();
            if (view != null)
                view.BindingContext = item;
            carousel.Content = view;
        }
    }

    public static class EnumerableExtensions
    {
        public static int GetCount(this IEnumerable source) => source.Cast<object>().Count();
    }
}
