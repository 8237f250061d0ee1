/*
 * Exposes the two text spans and two cached images of a XAML-defined row view as read-only
 * properties, so callers change those elements directly.
 */
using System;

using Xamarin.Forms;

namespace obsaVel.Views.Places.Detail.CurrentStatus
{
    public partial class TableItemData : ContentView
    {
        public TableItemData()
        {
            // The named elements the properties return are only assigned here, so read them after
            // construction.
            InitializeComponent();
        }

        public Span Data
        {
            get { return DataSpan; }
        }

        public Span DataMeasure
        {
            get { return DataMeasureSpan; }
        }

        public FFImageLoading.Forms.CachedImage Image
        {
            get { return Symbol; }
        }

        public FFImageLoading.Forms.CachedImage Level
        {
            get { return AlertLevel; }
        }
    }
}
