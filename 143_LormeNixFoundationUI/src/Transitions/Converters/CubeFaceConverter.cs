/*
 * Builds the four corners of a flat rectangle in the z = 0 plane with height 1 and width equal to
 * the ratio of the two bound values, giving UnsetValue for bad input or a non-finite ratio.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Foundation.UI.Transitions.Converters
{
    internal sealed class CubeFaceConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Length == 2)
            {
                var d = System.Convert.ToDouble(values[0]) / (2d * System.Convert.ToDouble(values[1]));
                if (!(double.IsInfinity(d) || double.IsNaN(d)))
                {
                    // Corners run top-left, top-right, bottom-right, bottom-left; for 800 and 600,
                    // d is about 0.667, so x spans -0.667 to 0.667 and the width-to-height ratio
                    // stays 4:3.
                    return new Point3DCollection(new Point3D[] { new Point3D(-d,       0.5, 0.0), 
                                                                 new Point3D(d,        0.5, 0.0), 
                                                                 new Point3D(d,       -0.5, 0.0),
                                                                 new Point3D(-d,      -0.5, 0.0) });
                    
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
