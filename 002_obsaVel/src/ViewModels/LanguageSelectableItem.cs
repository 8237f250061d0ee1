/*
 * Wraps a SupportedLanguages value as a selectable entry that shows the localized language name
 * and keeps the value for the selection.
 */
using obsaVel.Models;
using obsaVel.Extensions;

namespace obsaVel.ViewModels
{
    public class LanguageSelectableItem : SelectableItem, ISelectableItem
    {
        public SupportedLanguages Language { get; }

        public LanguageSelectableItem(SupportedLanguages language)
        {
            Language = language;
            DisplayName = language.ToLocalString();
        }
    }
}
