/*
 * Holds a header text that can only be set at construction.
 */
namespace obsaVel.Models
{
    public class PlaceItemHeader
    {
        public string Text { get; private set; }

        public PlaceItemHeader(string text)
        {
            Text = text;
        }
    }
}
