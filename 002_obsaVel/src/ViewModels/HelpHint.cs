/*
 * Pairs hint text with a Point holding X and Y coordinates and an anchor direction; both types are
 * read-only outside their constructors.
 */
namespace obsaVel.ViewModels
{
    public class HelpHint
    {
        public Point Point { get; private set; }

        public string Text { get; private set; }

        public HelpHint(Point point, string text)
        {
            Point = point;
            Text = text;
        }
    }

    public struct Point
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public AnchorDirection Direction { get; private set; }

        public Point(double x, double y, AnchorDirection direction)
        {
            X = x;
            Y = y;
            Direction = direction;
        }
    }
}
