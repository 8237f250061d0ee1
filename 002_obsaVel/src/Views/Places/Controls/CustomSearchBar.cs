/*
 * A SearchBar subclass that adds no members, so it behaves as SearchBar.
 */
using Xamarin.Forms;

namespace obsaVel.Views.Places.Controls
{
    public class CustomSearchBar : SearchBar
    {
    }
}
