/*
 * StringDistance is a Distance whose converter shows a value of -1 as "Not Set" and reads "Not
 * Set" back as -1. Equality, hashing and the "Small" external unit type come unchanged from
 * Distance.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    [Serializable]
    [TypeConverter(typeof(StringDistanceConverter))]
    [Editor(typeof(CalculatorEditor), typeof(UITypeEditor))]
    public class StringDistance : Distance
    {
        public StringDistance(float value, float minValue, float maxValue) :
            base(value, minValue, maxValue)
        {
        }

        public StringDistance(float value, float minValue, float maxValue, LengthMeasurementUnit dataUnits) :
            base(value, minValue, maxValue, dataUnits)
        {
        }
    }
}
