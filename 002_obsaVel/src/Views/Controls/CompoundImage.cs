using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// Images drawn one over the other, first at the bottom; the platform renderer composes them.
    /// </summary>
    public class CompoundImage : Image
    {
        public static readonly BindableProperty ImagesProperty = BindableProperty.Create(nameof(Images), typeof(IList<string>), typeof(CompoundImage));

        public IList<string> Images { get => (IList<string>)GetValue(ImagesProperty); set => SetValue(ImagesProperty, value); }

        /// <summary>Identifies this element to the renderer's drawable cache.</summary>
        public readonly string guid = Guid.NewGuid().ToString();
    }
}
