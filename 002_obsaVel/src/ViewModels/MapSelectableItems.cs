/*
 * A selectable map entry. The constructor sets DisplayName, and MapsViewModel sets MapUrl and
 * Index, where Index is the entry's position in its list.
 */
using System;
using System.Linq.Expressions;
using ReactiveUI.Fody.Helpers;
using Xamarin.Forms;

namespace obsaVel.ViewModels
{
    public class MapSelectableItems : SelectableItem
    {
        public string MapUrl { get; set; }

        public int Index { get; set; }

        public MapSelectableItems(string mapType) : base()
        {
            DisplayName = mapType;
        }
    }
}
