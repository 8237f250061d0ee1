/*
 * Carries one text string, which is fixed at construction.
 */
namespace obsaVel.Models
{
    internal class PlaceItemEmptyMessage
    {
        public string Text { get; private set; }

        public PlaceItemEmptyMessage(string text)
        {
            Text = text;
        }
    }
}
