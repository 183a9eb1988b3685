/*
 * BigDistance is a length value whose UseHugeDistanceFormat flag chooses between two external unit
 * type strings. Equality compares internal values within the length tolerance of this instance's
 * display style, so two instances in different units can still be equal.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    [Serializable]
    [TypeConverter(typeof(BigDistanceConverter))]
    [Editor(typeof(CalculatorEditor), typeof(UITypeEditor))]
    public class BigDistance : DisplayPropertiesTypeBase<LengthMeasurementUnit>
    {
        /// <summary>
        /// Starts false, so a new instance reports "Large" until the flag is set.
        /// </summary>
        private bool huge;

        public BigDistance(float value, float minValue, float maxValue):
            base(value, minValue, maxValue)
        {
        }

        public BigDistance(float value, float minValue, float maxValue, LengthMeasurementUnit dataUnits) :
            base(value, minValue, maxValue, dataUnits)
        {
        }

        public bool UseHugeDistanceFormat
        {
            get { return huge; }
            set { huge = value; }
        }

        public override bool Equals(object obj)
        {
            if ((obj != null) && (GetType() == obj.GetType()))
            {
                BigDistance other = (BigDistance) obj;

                // Example: Metric with Precision 2 gives a tolerance of 0.001, so internal values
                // 1.0 and 1.0005 are equal.
                return Math.Abs(InternalValue - other.InternalValue) < UnitDisplayTypesUtility.GetToleranceDistance(DisplayStyle);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Equality is tolerance-based across units, so every instance shares one hash code.
            return 0;
        }

        public override string ExternalUnitType
        {
            get
            {
                if (huge)
                {
                    return "DistanceLarge";
                }

                return "Large";
            }
        }
    }
}
