/*
 * DistancePickerConverter extends DistanceConverter so that a DistancePicker shows its presets as
 * a non-exclusive drop-down. Each entry point first calls UpdateDisplayParameters with the edited
 * picker. That call copies the display settings, the external unit type, the preset list and the
 * preset nodes into converter fields, and every later lookup reads those fields. Typed text that
 * matches a preset's display string is taken as that preset. Other text is parsed and checked
 * against the limits. When formatting, a value within tolerance of a preset shows that preset's
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.Adapters;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    internal class DistancePickerConverter : DistanceConverter
    {
        /// <summary>
        /// Both lists stay null until UpdateDisplayParameters runs with a DistancePicker; until
        /// then both FindDefaultValueNode overloads return null.
        /// </summary>
        private List<DistancePickerNode> defaultDistanceNodes;
        private List<float> defaultDistances;

        // We have to store the type of external unit here because we may need to re-creat this type (different min/max/value)
        private string _externalUnitType;


        /// <summary>
        /// Returns the first node within tolerance (inclusive), so if two presets lie closer than
        /// the tolerance the earlier one wins. Example: InchDecimal with Precision 2 gives 0.001,
        /// so 2.0005 matches a preset of 2.0.
        /// </summary>
        private DistancePickerNode FindDefaultValueNode(float value)
        {
            DistancePickerNode node = null;

            if (defaultDistanceNodes != null)
            {
                for (int i = 0; i < defaultDistanceNodes.Count; ++i)
                {
                    if (Math.Abs(defaultDistanceNodes[i].data - value) <= UnitDisplayTypesUtility.GetToleranceDistance(displayStyle))
                    {
                        node = defaultDistanceNodes[i];
                        break;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Compares whole strings ignoring case, with no trimming, so "12 MM" matches a node whose
        /// text is "12 mm" but " 12 mm" does not.
        /// </summary>
        private DistancePickerNode FindDefaultValueNode(string displayValue)
        {
            DistancePickerNode node = null;

            if (defaultDistanceNodes != null)
            {
                for (int i = 0; i < defaultDistanceNodes.Count; ++i)
                {
                    if (String.Compare(defaultDistanceNodes[i].ToString(), displayValue, true) == 0)
                    {
                        node = defaultDistanceNodes[i];
                        break;
                    }
                }
            }

            return node;
        }


        private DistancePicker GetDistancePicker(ITypeDescriptorContext context)
        {
            // Yields null when the context holds no DistancePicker.
            object val = DisplayTypeConverter.GetValueFromContext(context);
            return val as DistancePicker;
        }

        protected override object CreateNewType(ITypeDescriptorContext context, string newValue)
        {
            DistancePicker unitInput = null;
            float outValue;
            DistancePickerNode defNode = null;

            // Refreshing from the edited value makes the lookup below use that picker's presets
            // and style, not the state left by an earlier call for another property.
            UpdateDisplayParameters(GetDistancePicker(context)); // Update the _displayStyle etc. to the proper values for this Distance

            defNode = FindDefaultValueNode(newValue);

            // A matched preset is taken as is and skips the limit check that typed values get in
            // the else branch.
            if (defNode != null) // Exact match to preset value
            {
                outValue = defNode.data;
                if (convertFromMeasurementUnit == true)
                {
                    float externalValue = ConvertToExternal(outValue);
                    float externalMinValue = ConvertToExternal(minValue);
                    float externalMaxValue = ConvertToExternal(maxValue);

                    // The preset list and external unit type go to the new picker, so it still
                    // offers the same choices after the edit.
                    unitInput = new DistancePicker(externalValue, externalMinValue, externalMaxValue, defaultDistances, measurementUnit, _externalUnitType);
                }
                else
                {
                    unitInput = new DistancePicker(outValue, minValue, maxValue, defaultDistances, _externalUnitType);
                }
            }
            else
            {
                // Example: Metric with Precision 1 gives a full tolerance of 0.01, so values up to
                // 0.005 beyond either limit are accepted.
                float tolerance = 0.5f * UnitDisplayTypesUtility.GetToleranceDistance(displayStyle);

                if (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(newValue, displayStyle, out outValue) &&
                    // Check if the value is bounded
                    outValue >= minValue - tolerance && outValue <= maxValue + tolerance)
                {
                    if (convertFromMeasurementUnit == true)
                    {
                        float externalValue = ConvertToExternal(outValue);
                        float externalMinValue = ConvertToExternal(minValue);
                        float externalMaxValue = ConvertToExternal(maxValue);

                        unitInput = new DistancePicker(externalValue, externalMinValue, externalMaxValue, defaultDistances,
                            measurementUnit, _externalUnitType);
                    }
                    else
                    {
                        unitInput = new DistancePicker(outValue, minValue, maxValue, defaultDistances, _externalUnitType);
                    }
                }
            }
            // Null when the text matches no preset and either fails to parse or lies outside the
            // widened limits.
            return unitInput;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(String) && value is DistancePicker)
            {
                DistancePicker distancePicker = value as DistancePicker;

                UpdateDisplayParameters(distancePicker);

                // A value close to a preset shows the preset's text, so the drop-down selection
                // and the displayed text agree.
                var node = FindDefaultValueNode(distancePicker.InternalValue);

                if (node != null)
                {
                    return node.ToString();
                }

                // Any other value is formatted with its unit symbol, the same format the preset
                // nodes use.
                return UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(distancePicker.InternalValue, displayStyle,
                    new UnitFormatHint<LengthMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol });
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Non-exclusive, so the user can type a distance that is not among the presets.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// Builds one DistancePicker per preset, each carrying the edited picker's preset list and
        /// external unit type, so picking an entry keeps the drop-down intact.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            DistancePicker thisDistance = GetDistancePicker(context);

            if (thisDistance != null)
            {
                UpdateDisplayParameters(thisDistance);
                List<DistancePicker> options = new List<DistancePicker>();

                foreach (DistancePickerNode node in thisDistance.DefaultDistancesNodes)
                {
                    DistancePicker nodeDistance;
                    float defNodeData = node.data;
                    if (convertFromMeasurementUnit == true)
                    {
                        float externalValue = ConvertToExternal(defNodeData);
                        float externalMinValue = ConvertToExternal(minValue);
                        float externalMaxValue = ConvertToExternal(maxValue);
                        nodeDistance = new DistancePicker(externalValue, externalMinValue, externalMaxValue,
                            thisDistance.DefaultDistances, measurementUnit, thisDistance.ExternalUnitType);
                    }
                    else
                    {
                        nodeDistance = new DistancePicker(defNodeData, minValue, maxValue, thisDistance.DefaultDistances, thisDistance.ExternalUnitType);
                    }

                    options.Add(nodeDistance);
                }

                return new StandardValuesCollection(options);
            }

            // Without a DistancePicker in the context the base class supplies the standard values.
            return base.GetStandardValues(context);
        }



        protected override void UpdateDisplayParameters(DisplayPropertiesTypeBase<LengthMeasurementUnit> property)
        {
            // The base runs first so that displayStyle is current when DefaultDistancesNodes
            // formats the preset text below.
            base.UpdateDisplayParameters(property);

            DistancePicker distancePicker = property as DistancePicker;

            if (distancePicker != null)
            {
                _externalUnitType = distancePicker.ExternalUnitType;
                defaultDistances = new List<float>(distancePicker.DefaultDistances);
                // Copying the lazy sequence into a list fixes the node text and values at this
                // moment, so later lookups do not format again.
                defaultDistanceNodes = new List<DistancePickerNode>(distancePicker.DefaultDistancesNodes);
            }
        }
    }
}
