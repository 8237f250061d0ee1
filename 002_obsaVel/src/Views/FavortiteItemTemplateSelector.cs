/*
 * Supplies Xamarin.Forms cell templates for favorites: both templates are built once at
 * construction, and each selection reuses the same FavoriteViewCell template instance.
 */
using Xamarin.Forms;

namespace obsaVel.Views {
    public class FavortiteItemTemplateSelector : DataTemplateSelector {
        private readonly DataTemplate LoadedDataTemplate;
        private readonly DataTemplate LoadingDataTemplate;

        public FavortiteItemTemplateSelector() {
            LoadedDataTemplate = new DataTemplate(typeof(FavoriteViewCell));
            LoadingDataTemplate = new DataTemplate(typeof(LoadingFavoriteViewCell));
        }

        /// <summary>
        /// Reads neither item nor container, so every item, including null, gets the loaded
        /// template.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            return LoadedDataTemplate;
        }
    }
}
