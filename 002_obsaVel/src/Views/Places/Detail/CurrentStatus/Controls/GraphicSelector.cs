using obsaVel.ViewModels;
using Xamarin.Forms;

namespace obsaVel.Views.Places.Detail.CurrentStatus.Controls {
	public class GraphicSelector : DataTemplateSelector {
		private readonly DataTemplate _cell;
		private readonly DataTemplate _cellMini;

		/// <summary>
		/// Both templates are built once and reused for every item instead of per selection.
		/// </summary>
		public GraphicSelector() {
			_cell = new DataTemplate(typeof(GraphicViewCell));
			// The compact view is not a cell, so a cell hosts it: a list takes cells only.
			_cellMini = new DataTemplate(() => new ViewCell { View = new GraphicViewCellMini() });
		}
		
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
			var resultCell = _cell;
			
			// Any URL containing "WaterTemp" or "AirTemp" gets the compact cell; every other item
			// falls back to the full cell.
			if (((GraphicViewModel) item).ListUrl.Contains("WaterTemp") ||
			    ((GraphicViewModel) item).ListUrl.Contains("AirTemp")) resultCell = _cellMini;
			
			return resultCell;
		}
	}
}
