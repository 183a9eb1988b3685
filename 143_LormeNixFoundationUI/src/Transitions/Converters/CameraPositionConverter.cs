/*
 * Places a perspective camera on the z axis from three bound values: half the ratio of the first
 * to the second, and an angle in degrees.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Foundation.UI.Transitions.Converters
{
    internal sealed class CameraPositionConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Length == 3)
            {
                var d = System.Convert.ToDouble(values[0]) / (2d * System.Convert.ToDouble(values[1]));
                if (!(double.IsInfinity(d) || double.IsNaN(d)))
                {
                    var halfFieldOfView = System.Convert.ToDouble(values[2]) / 2d;
                    // The distance is d over the tangent of half the angle; for 800, 600 and 90
                    // degrees, d is about 0.667 and z equals it, since tan 45° is 1.
                    return new Point3D(0.0, 0.0, (d / Math.Tan(halfFieldOfView * (Math.PI / 180.0))));
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
