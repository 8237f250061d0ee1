/*
 * Draws a row of page dots for a carousel, with one highlighted dot that slides to the current
 * position. Setting Items rebuilds one 10×10 rounded BoxView per item inside IndicatorsContainer,
 * using ItemsColor. Position moves the separate ActiveIndicator view sideways through SetPosition.
 * Each property's change callback applies its new value directly to these named views, which
 * InitializeComponent creates.
 */
using Xamarin.Forms;

namespace obsaVel.Views.Places.Detail.Controls
{
	
	public partial class CarouselIndicator : ContentView
	{
		public static readonly BindableProperty IndicatorColorProperty = BindableProperty.Create("IndicatorColor", typeof(Color),
			typeof(CarouselIndicator), Color.Black, defaultBindingMode: BindingMode.OneWay, propertyChanged: IndicatorColorChanged);


		private static void IndicatorColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable == null || newValue == null) return;

			if (bindable is CarouselIndicator carouselIndicator)
			{
				// Only the single moving dot takes IndicatorColor; the other dots keep ItemsColor.
				carouselIndicator.ActiveIndicator.BackgroundColor = (Color) newValue;
			}
		}

		public Color IndicatorColor
		{
			get => (Color) GetValue(IndicatorColorProperty);
			set => SetValue(IndicatorColorProperty, value);
		}

		public static readonly BindableProperty ItemsColorProperty = BindableProperty.Create("ItemsColor", typeof(Color),
			typeof(CarouselIndicator), Color.Gray, defaultBindingMode: BindingMode.OneWay, propertyChanged: ItemsColorChanged);


		private static void ItemsColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable == null || newValue == null) return;

			if (bindable is CarouselIndicator carouselIndicator)
			{
				// Recolors dots that already exist, so ItemsColor can be set before or after
				// Items.
				if (carouselIndicator.IndicatorsContainer.Children != null && carouselIndicator.IndicatorsContainer.Children.Count > 0)
				{
					foreach (var item in carouselIndicator.IndicatorsContainer.Children)
					{
						item.BackgroundColor = (Color) newValue;
					}
				}
			}
		}

		public Color ItemsColor
		{
			get => (Color) GetValue(ItemsColorProperty);
			set => SetValue(ItemsColorProperty, value);
		}

		public static readonly BindableProperty PositionProperty = BindableProperty.Create("Position", typeof(int),
			typeof(CarouselIndicator), 0, defaultBindingMode: BindingMode.OneWay, propertyChanged: PositionChanged);


		private static void PositionChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable == null || newValue == null) return;

			if (bindable is CarouselIndicator carouselIndicator)
			{
				// Only the horizontal offset changes; no range check is made against the number of
				// items.
				carouselIndicator.SetPosition((int)newValue);
			}
		}

		public int Position
		{
			get => (int) GetValue(PositionProperty);
			set => SetValue(PositionProperty, value);
		}

		public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(System.Collections.IEnumerable),
			typeof(CarouselIndicator), null, defaultBindingMode: BindingMode.OneWay, propertyChanged: ItemsChanged);


		private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// Assigning null to Items returns here, so the old dots stay on screen.
			if (bindable == null || newValue == null) return;

			if (bindable is CarouselIndicator carouselIndicator)
			{
				carouselIndicator.IndicatorsContainer.Children.Clear();
				// Only the number of items matters; each one yields a dot and its value is never
				// read.
				foreach (var item in (System.Collections.IEnumerable) newValue)
				{
					var boxView = new BoxView() { WidthRequest = 10, HeightRequest = 10, CornerRadius = 10, BackgroundColor = carouselIndicator.ItemsColor };
					carouselIndicator.IndicatorsContainer.Children.Add(boxView);
				}
			}
		}

		public System.Collections.IEnumerable Items
		{
			get => (System.Collections.IEnumerable) GetValue(ItemsProperty);
			set => SetValue(ItemsProperty, value);
		}

		public CarouselIndicator()
		{
			InitializeComponent();
			// The property's default value never fires IndicatorColorChanged, so the default Black
			// is copied over by hand here.
			ActiveIndicator.BackgroundColor = IndicatorColor;
		}

		public void SetPosition(int newPosition)
		{
			// The step is 15 per position, a 10-wide dot plus 5; position 3 gives TranslationX 45.
			ActiveIndicator.TranslationX = newPosition * (10 + 5);
		}
	}
}
