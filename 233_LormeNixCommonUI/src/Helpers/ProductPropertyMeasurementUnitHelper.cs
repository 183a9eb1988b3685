/*
 * Chooses the units and number format for product property values from the current unit scheme.
 * Each getter reads UnitsAPI.Instance.CurrentUnitScheme.Metric at call time, so its result follows
 * the scheme in force then. It returns a metric unit or the imperial unit beside it.
 */
using LormeNix.Foundation.Units;

namespace LormeNix.Common.UI.Helpers
{
    public static class ProductPropertyMeasurementUnitHelper
    {
        public static AreaMeasurementUnit GetAreaUnit()
        {
            return UnitsAPI.Instance.CurrentUnitScheme.Metric
                       ? AreaMeasurementUnit.MeterSquare
                       : AreaMeasurementUnit.SquareInch;
        }

        public static VolumeMeasurementUnit GetVolumeUnit()
        {
            // The imperial volume unit is cubic feet, while the imperial length and area units are
            // based on inches.
            return UnitsAPI.Instance.CurrentUnitScheme.Metric
                       ? VolumeMeasurementUnit.MeterCube
                       : VolumeMeasurementUnit.CubicFeet;
        }

        public static LengthMeasurementUnit GetLengthUnit()
        {
            return UnitsAPI.Instance.CurrentUnitScheme.Metric
                       ? LengthMeasurementUnit.Meter
                       : LengthMeasurementUnit.Inch;
        }

        public static ForceMeasurementUnit GetForceUnit()
        {
            return UnitsAPI.Instance.CurrentUnitScheme.Metric
                       ? ForceMeasurementUnit.Kilogram
                       : ForceMeasurementUnit.Pound;
        }

        public static UnitFormat GetUnitFormat()
        {
            return UnitsAPI.Instance.GetUnitFormat(UnitsAPI.Instance.CurrentUnitScheme.Metric
                           ? "StandardValue" : "Precision0Value");
        }
    }
}
