using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>
    /// Named property values, held as invariant text, over a parent set: a property this set does
    /// not hold is read from its parent, and so on up. A property that no set holds reads as its
    /// type's default (false, 0, empty, null).
    /// </summary>
    public class CascadingPropertySet
    {
        private readonly Dictionary<string, BaseProperty> _values = new Dictionary<string, BaseProperty>();

        public CascadingPropertySet Parent { get; set; }

        /// <summary>The definitions of the properties that may be set, shared with the parent sets.</summary>
        public IDictionary<string, PropertyDefinition> Definitions { get; } = new Dictionary<string, PropertyDefinition>();

        /// <summary>This set's own values (not those it inherits).</summary>
        public IList<BaseProperty> Values => _values.Values.ToList();

        public void SetPropertyValue(string name, string value)
        {
            _values[name] = new BaseProperty(name, value);
        }

        /// <summary>True when this set holds no value of its own for the property.</summary>
        public bool IsDefaultValue(string name) => !_values.ContainsKey(name);

        public bool TryFindNonInheritedProperty(string name, out BaseProperty property) => _values.TryGetValue(name, out property);

        public bool TryFindPropertyDefinition(string name, ref PropertyDefinition definition)
        {
            for (CascadingPropertySet set = this; set != null; set = set.Parent)
            {
                if (set.Definitions.TryGetValue(name, out PropertyDefinition found))
                {
                    definition = found;
                    return true;
                }
            }
            return false;
        }

        public string GetStringPropertyValue(string name) => FindValue(name) ?? string.Empty;

        public bool GetBoolPropertyValue(string name) => GetBoolPropertyValue(name, false);

        public bool GetBoolPropertyValue(string name, bool defaultValue) => bool.TryParse(FindValue(name), out bool value) ? value : defaultValue;

        public int GetIntegerPropertyValue(string name)
        {
            return int.TryParse(FindValue(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
        }

        public double GetDoublePropertyValue(string name)
        {
            return double.TryParse(FindValue(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0.0;
        }

        /// <summary>A size, stored in metres.</summary>
        public double GetSizePropertyValue(string name) => GetDoublePropertyValue(name);

        public double GetSizePropertyValue(string name, double defaultValue)
        {
            return double.TryParse(FindValue(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : defaultValue;
        }

        /// <summary>A list of scales, separated by commas, semicolons or spaces.</summary>
        public double[] GetScalePropertyValue(string name)
        {
            string value = FindValue(name);
            if (string.IsNullOrWhiteSpace(value)) return new double[0];
            return value.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(item => double.Parse(item, CultureInfo.InvariantCulture)).ToArray();
        }

        public T GetEnumPropertyValue<T>(string name) where T : struct => GetEnumPropertyValue(name, default(T));

        public T GetEnumPropertyValue<T>(string name, T defaultValue) where T : struct
        {
            return Enum.TryParse(FindValue(name), true, out T value) ? value : defaultValue;
        }

        /// <summary>The id of the setting entity the property names, if it names one.</summary>
        public Guid? GetEntityPropertyValue(string name)
        {
            return Guid.TryParse(FindValue(name), out Guid value) ? value : (Guid?)null;
        }

        public Colour GetColourPropertyValue(string name, ColourParser colours)
        {
            return colours.TryParseColour(FindValue(name), out Colour colour) ? colour : Colour.Black;
        }

        private string FindValue(string name)
        {
            for (CascadingPropertySet set = this; set != null; set = set.Parent)
            {
                if (set._values.TryGetValue(name, out BaseProperty property)) return property.GetStringValue();
            }
            return null;
        }
    }
}
