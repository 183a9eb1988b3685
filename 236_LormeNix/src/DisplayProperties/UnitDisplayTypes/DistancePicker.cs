/*
 * DistancePicker is a length value that also carries a list of preset distances, which
 * DistancePickerConverter offers as drop-down choices. It also keeps the external unit type
 * string, "Small" unless given, so the converter can rebuild an equal picker with new value and
 * limits. DefaultDistancesNodes turns each preset into a node that pairs its formatted text with
 * its converted value. The converter matches typed text and stored values against these nodes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    [TypeConverter(typeof(DistancePickerConverter))]
    [UIAutoTypeEditor(false)]
    public class DistancePicker : DisplayPropertiesTypeBase<LengthMeasurementUnit>
    {
        private List<float> _defaultDistances; // Should be input as IN

        // We have to store the type of external unit here because we may need to re-creat this type (different min/max/value)
        private string _externalUnitType;

        /// <summary>
        /// Both overloads without an externalUnitType argument forward "Small".
        /// </summary>
        public DistancePicker(float value, float minValue, float maxValue, IEnumerable<float> pickerDistances) :
            this(value, minValue, maxValue, pickerDistances, "Small")
        {
        }

        public DistancePicker(float value, float minValue, float maxValue, IEnumerable<float> pickerDistances, LengthMeasurementUnit dataUnits) :
            this(value, minValue, maxValue, pickerDistances, dataUnits, "Small")
        {
        }

        public DistancePicker(float value, float minValue, float maxValue, IEnumerable<float> pickerDistances, string externalUnitType) :
            base(value, minValue, maxValue)
        {
            _externalUnitType = externalUnitType;

            // A null sequence leaves the field null; DefaultDistances later replaces it with an
            // empty list. Otherwise the new List copies the elements, so later changes to the
            // caller's collection are not seen.
            if (pickerDistances != null)
            {
                _defaultDistances = new List<float>(pickerDistances);
            }
        }

        public DistancePicker(float value, float minValue, float maxValue, IEnumerable<float> pickerDistances, LengthMeasurementUnit dataUnits, string externalUnitType) :
            base(value, minValue, maxValue, dataUnits)
        {
            _externalUnitType = externalUnitType;

            if (pickerDistances != null)
            {
                _defaultDistances = new List<float>(pickerDistances);
            }
        }
        [Conditional("DEBUG")]
        private void ValidateDefaultDistances()
        {
        }

        internal IEnumerable<DistancePickerNode> DefaultDistancesNodes
        {
            get
            {
                // The iterator is lazy, so the nodes are rebuilt on every enumeration from the
                // current DisplayStyle.
                foreach (float internalDistance in DefaultDistances)
                {
                    // Each preset goes through ConvertToInternal, and that result is both the
                    // node's data and the value formatted for display.
                    float convertedDistance = ConvertToInternal(internalDistance);

                    // The text always includes the unit symbol, and the converter's string lookup
                    // compares typed input against exactly this text.
                    string displayValue = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(convertedDistance, DisplayStyle,
                        new UnitFormatHint<LengthMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol });
                    yield return new DistancePickerNode(displayValue, convertedDistance);
                }
            }
        }

        internal IEnumerable<float> DefaultDistances
        {
            get
            {
                // The first read stores an empty list, so callers never get null even when the
                // constructor received null.
                return _defaultDistances ?? (_defaultDistances = new List<float>());
            }
        }

        public override string ExternalUnitType
        {
            get { return _externalUnitType; }
        }
    }
}
