/*
 * Maps a slide direction to the axis of a 3D rotation: horizontal slides turn about the Y axis and
 * vertical slides about the X axis.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Foundation.UI.Transitions.Converters
{
    internal sealed class SlideDirectionalAxisAngleRotationConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The value must be a boxed SlideDirection or the unboxing cast throws; a member
                // outside the four cases falls through to UnsetValue.
                var d = (SlideDirection)value;
                switch (d)
                {
                    case SlideDirection.LeftToRight:
                    case SlideDirection.RightToLeft:
                        return new Vector3D(0.0, 1d, 0.0);

                    case SlideDirection.TopToBottom:
                    case SlideDirection.BottomToTop:
                        return new Vector3D(1d, 0.0, 0.0);
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
