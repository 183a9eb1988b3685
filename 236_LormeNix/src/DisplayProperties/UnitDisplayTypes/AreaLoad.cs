using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    /// <summary>
    /// Area load (pressure) for the property grid, shown with the "PressureExtra002" external unit
    /// type.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(AreaLoadConverter))]
    public class AreaLoad : DisplayPropertiesTypeBase<PressureMeasurementUnit>
    {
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
