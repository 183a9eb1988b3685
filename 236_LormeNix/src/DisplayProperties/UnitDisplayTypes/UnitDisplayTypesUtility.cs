using System;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    public class UnitDisplayTypesUtility
    {
        // A tolerance is being used because, in the equality operator, floating point numbers will not compare
        // exactly to zero and will return false when they should return true. This tolerance will allow
        // values (of the same number of decimal places) to compare true but will return
        // false for values that have a different number of decimal places.
        public static float GetToleranceDistance(ExternalUnit<LengthMeasurementUnit> displayStyle)
        {
            if (displayStyle != null)
            {
                var measurementUnit = displayStyle.MeasurementUnit;
                if (measurementUnit == LengthMeasurementUnit.Metric ||
                    measurementUnit == LengthMeasurementUnit.InchDecimal ||
                    measurementUnit == LengthMeasurementUnit.Millimeter ||
                    measurementUnit == LengthMeasurementUnit.Feet)
                {
                    int precision = displayStyle.Precision.HasValue ? displayStyle.Precision.Value + 1 : 1;
                    return (float) (1.0 / Math.Pow(10, precision));
                }
            }
            return (float) Constants.Length.OneThirtySecondsOfAnInch;
        }
    }
}
