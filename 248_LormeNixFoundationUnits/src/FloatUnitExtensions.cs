using System;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Converts a float between a unit and the internal unit of its measurement type, as
    /// <see cref="UnitsAPI"/> does: 2 (feet).ConvertToInternal(Feet) is 24 when lengths are held in
    /// inches.
    /// </summary>
    public static class FloatUnitExtensions
    {
        public static float ConvertToInternal(this float externalValue, Enum externalMeasurementUnit)
        {
            return UnitsAPI.ConvertToInternal(externalValue, externalMeasurementUnit);
        }

        public static float ConvertToExternal(this float internalValue, Enum externalMeasurementUnit)
        {
            return UnitsAPI.ConvertToExternal(internalValue, externalMeasurementUnit);
        }

        // The shorter names that part 184 uses.
        public static float ToInternal(this float externalValue, Enum externalMeasurementUnit)
        {
            return externalValue.ConvertToInternal(externalMeasurementUnit);
        }

        public static float ToExternal(this float internalValue, Enum externalMeasurementUnit)
        {
            return internalValue.ConvertToExternal(externalMeasurementUnit);
        }

        /// <summary>
        /// A pressure given in pounds per square foot, in internal units.
        /// </summary>
        public static float PSFToInternal(this float poundsPerSquareFoot)
        {
            return UnitsAPI.ConvertToInternal(poundsPerSquareFoot, PressureMeasurementUnit.PoundsPerSquareFeet);
        }

        /// <summary>
        /// A length given in yards (three feet each), in internal units.
        /// </summary>
        public static float UnitsYardToInternalUnits(this int yards)
        {
            return UnitsAPI.ConvertToInternal(yards * 3f, LengthMeasurementUnit.Foot);
        }
    }
}
