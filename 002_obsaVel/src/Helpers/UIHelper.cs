using System.Linq;
using obsaVel.ViewModels;
using Xamarin.Forms;
using Point = obsaVel.ViewModels.Point;

namespace obsaVel.Helpers
{
    public static class UIHelper
    {
        /// <summary>
        /// Reads an application resource (OnPlatform values resolved); default(T) when there is no
        /// application or no such key.
        /// </summary>
        public static T GetAppResource<T>(string key)
        {
            object value = null;
            if (Application.Current?.Resources?.TryGetValue(key, out value) != true)
                return default(T);
            if (value is OnPlatform<T> onPlatform)
                return onPlatform;
            return value is T typed ? typed : default(T);
        }

        /// <summary>
        /// Value then unit, each with its own colour, size and font resource key; a size of -1
        /// keeps the label's default size.
        /// </summary>
        public static FormattedString GetMainDataFormattedString(string value, string unit, Color valueColor, Color unitColor,
            double valueFontSize, double unitFontSize, string valueFontKey, string unitFontKey, bool spaceBeforeUnit)
        {
            var text = new FormattedString();
            text.Spans.Add(CreateSpan(value, valueColor, valueFontSize, valueFontKey));
            if (!string.IsNullOrEmpty(unit))
                text.Spans.Add(CreateSpan(spaceBeforeUnit ? " " + unit : unit, unitColor, unitFontSize, unitFontKey));
            return text;
        }

        public static FormattedString GetMainDataEmptyFormattedString(Color color, double fontSize, string fontKey)
        {
            return new FormattedString { Spans = { CreateSpan("--", color, fontSize, fontKey) } };
        }

        static Span CreateSpan(string text, Color color, double fontSize, string fontKey)
        {
            var span = new Span { Text = text ?? "", ForegroundColor = color, FontFamily = GetAppResource<string>(fontKey) };
            if (fontSize > 0)
                span.FontSize = fontSize;
            return span;
        }

        /// <summary>
        /// Icon for an AEMET sky state code: one per family, night variants ("n" suffix) for the
        /// clear and partly cloudy ones.
        /// </summary>
        public static string GetImageNameForSkyPredictionValue(string skyId)
        {
            var id = skyId ?? "";
            var night = id.EndsWith("n");
            int.TryParse(night ? id.Substring(0, id.Length - 1) : id, out var code);
            switch (code / 10)
            {
                case 1:
                    if (code == 11)
                        return night ? "sky_clear_night" : "sky_clear";
                    if (code == 12 || code == 13 || code == 17)
                        return night ? "sky_partly_cloudy_night" : "sky_partly_cloudy";
                    return "sky_cloudy";
                case 2:
                case 4:
                    return "sky_rain";
                case 3:
                case 7:
                    return "sky_snow";
                case 5:
                case 6:
                    return "sky_storm";
                case 8:
                    return "sky_fog";
                default:
                    return "sky_cloudy";
            }
        }

        /// <summary>
        /// Page coordinates of the middle of the given side of the view, adding the positions of
        /// its ancestors.
        /// </summary>
        public static Point GetScreenCoordinates(View view, AnchorDirection direction)
        {
            if (view == null)
                return new Point(0, 0, direction);
            double x = 0, y = 0;
            for (VisualElement e = view; e != null; e = e.Parent as VisualElement)
            {
                x += e.X + e.TranslationX;
                y += e.Y + e.TranslationY;
            }
            switch (direction)
            {
                case AnchorDirection.Top:
                    return new Point(x + view.Width / 2, y, direction);
                case AnchorDirection.Bottom:
                    return new Point(x + view.Width / 2, y + view.Height, direction);
                case AnchorDirection.Left:
                    return new Point(x, y + view.Height / 2, direction);
                default:
                    return new Point(x + view.Width, y + view.Height / 2, direction);
            }
        }

        /// <summary>
        /// First view under root (root included) whose x:Name/StyleId is the given name, or null.
        /// </summary>
        public static View GetViewByName(this Element root, string name)
        {
            if (root == null)
                return null;
            if (root is View view && view.StyleId == name)
                return view;
            return ((IElementController)root).LogicalChildren.Select(child => GetViewByName(child, name)).FirstOrDefault(found => found != null);
        }
    }
}
