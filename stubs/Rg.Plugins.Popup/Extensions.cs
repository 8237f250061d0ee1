// Stands in for the namespace Rg.Plugins.Popup.Extensions, which the app imports but calls nothing from.
namespace Rg.Plugins.Popup.Extensions
{
    static class NamespaceMarker
    {
    }
}
