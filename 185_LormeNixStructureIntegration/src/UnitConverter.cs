/*
 * Converts Daldaren internal values into LormeNix internal units by going through a named unit.
 * Area passes through square inches and weight through pounds: each is expressed by the Daldaren
 * units factory and then read back by the LormeNix units API. Points are converted axis by axis
 * with the factory's distance-to-suite conversion.
 */
namespace LormeNix.Structure.Integration
{
    /// <summary>
    /// Utility class to convert values between internal unit scheme and suite unit scheme
    /// </summary>
    sealed class UnitConverter
    {
        public static float ConvertArea(float internalUnitValue)
        {
            // Both steps name square inches, so the float between them is a square-inch count.
            // Changing the unit in one step without the other skews every result.
            float areaUnit = Daldaren.Shared.UnitsFactory.DefaultInstance.InternalToArea(internalUnitValue, Daldaren.Shared.Units.AreaUnits.in2);
            return LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.AreaMeasurementUnit, float>(areaUnit, LormeNix.Foundation.Units.AreaMeasurementUnit.Squareinch);
        }

        public static float ConvertWeight(float internalUnitValue)
        {
            float massUnits = Daldaren.Shared.UnitsFactory.DefaultInstance.InternalToMass(internalUnitValue, Daldaren.Shared.Units.MassUnits.lb);
            return LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.MassMeasurementUnit, float>(massUnits, LormeNix.Foundation.Units.MassMeasurementUnit.Pounds);
        }

        public static LormeNix.Geometry.Point2D ConvertPoint(Daldaren.Geometry.FPoint point)
        {
            float x = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToSuite(point.X);
            float y = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToSuite(point.Y);
            return new Geometry.Point2D(x, y);
        }

    }
}
