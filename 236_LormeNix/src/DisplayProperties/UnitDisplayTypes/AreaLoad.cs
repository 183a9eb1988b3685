/*
 * AreaLoad holds a pressure value for display and entry through AreaLoadConverter, and always
 * reports "PressureExtra002" as its external unit type. Unlike Angle and Slope, its bounded
 * constructors pass the value to the base unchanged, without SnapToBoundedValues, and the
 * single-value form uses float.MinValue and float.MaxValue as limits.
 */
using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    [Serializable]
    [TypeConverter(typeof(AreaLoadConverter))]
    public class AreaLoad : DisplayPropertiesTypeBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// A value with no limits (one that is shown, not entered).
        /// </summary>
        public AreaLoad(float value)
            : base(value, float.MinValue, float.MaxValue)
        {
        }

        public AreaLoad(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        public AreaLoad(float value, float minValue, float maxValue, PressureMeasurementUnit dataUnits):
            base(value, minValue, maxValue, dataUnits)
        {
        }

        public override string ExternalUnitType
        {
            get 
            { 
                return "PressureExtra002"; 
            }
        }
    }
}
