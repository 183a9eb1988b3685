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

        /// <summary>The set values are inherited from; none for a set of its own.</summary>
        public CascadingPropertySet BaseSet => Parent;

        /// <summary>The definitions of the properties that may be set, shared with the parent sets.</summary>
        public PropertyDefinitionCollection Definitions { get; } = new PropertyDefinitionCollection();

        /// <summary>This set's own values (not those it inherits).</summary>
        public IList<BaseProperty> Values => _values.Values.ToList();

        public void SetPropertyValue(string name, string value)
        {
            _values[name] = new BaseProperty(name, value);
        }

        /// <summary>Sets the value (a number, flag, id or text), kept as invariant text.</summary>
        public void SetPropertyValue(string name, object value)
        {
            SetPropertyValue(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>Sets the value of the given type (an enumeration member by its name), kept as invariant text.</summary>
        public void SetPropertyValue<T>(string name, T value)
        {
            SetPropertyValue(name, (object)value);
        }

        /// <summary>
        /// Sets the property from its text, unless a definition of it (here or in a parent set) is
        /// of an enumeration that names no such value: then the set is left as it was and false is
        /// returned.
        /// </summary>
        public bool TrySetPropertyValue(string name, string value)
        {
            PropertyDefinition definition = null;
            if (TryFindPropertyDefinition(name, ref definition) && definition is EnumPropertyDefinition enumDefinition
                && !Enum.GetNames(enumDefinition.EnumerationType).Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                return false;
            }
            SetPropertyValue(name, value);
            return true;
        }

        /// <summary>Sets the property as the grid edited it.</summary>
        public void SetPropertyValue(BaseProperty property)
        {
            _values[property.Name] = property;
        }

        public void RemoveProperty(string name) => _values.Remove(name);

        /// <summary>The property, from this set or the nearest parent that holds it.</summary>
        public bool TryFindProperty(string name, out BaseProperty property)
        {
            for (CascadingPropertySet set = this; set != null; set = set.Parent)
            {
                if (set._values.TryGetValue(name, out property)) return true;
            }
            property = null;
            return false;
        }

        /// <summary>A copy of this set's own values over the same parent and definitions.</summary>
        public CascadingPropertySet Clone()
        {
            var clone = new CascadingPropertySet { Parent = Parent };
            foreach (PropertyDefinition definition in Definitions) clone.Definitions.Add(definition);
            foreach (KeyValuePair<string, BaseProperty> value in _values) clone._values.Add(value.Key, new BaseProperty(value.Key, value.Value.GetStringValue()));
            return clone;
        }

        /// <summary>This set's own values as XML elements (Property, with Name and Value).</summary>
        public System.Xml.Linq.XElement ToXElement(string elementName)
        {
            return new System.Xml.Linq.XElement(elementName, _values.Values.Select(property =>
                new System.Xml.Linq.XElement("Property", new System.Xml.Linq.XAttribute("Name", property.Name), new System.Xml.Linq.XAttribute("Value", property.GetStringValue() ?? string.Empty))));
        }

        /// <summary>Reads the values that ToXElement wrote.</summary>
        public void ReadXElement(System.Xml.Linq.XElement element)
        {
            if (element == null) return;
            foreach (System.Xml.Linq.XElement property in element.Elements("Property"))
                SetPropertyValue((string)property.Attribute("Name"), (string)property.Attribute("Value"));
        }

        /// <summary>True when this set holds no value of its own for the property.</summary>
        public bool IsDefaultValue(string name) => !_values.ContainsKey(name);

        public bool TryFindNonInheritedProperty(string name, out BaseProperty property) => _values.TryGetValue(name, out property);

        public bool TryFindPropertyDefinition(string name, ref PropertyDefinition definition)
        {
            for (CascadingPropertySet set = this; set != null; set = set.Parent)
            {
                if (set.Definitions.Contains(name) && set.Definitions[name] is PropertyDefinition found)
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

    /// <summary>The property definitions of a set, by name.</summary>
    public class PropertyDefinitionCollection : System.Collections.ObjectModel.KeyedCollection<string, PropertyDefinition>
    {
        protected override string GetKeyForItem(PropertyDefinition item) => item.Name;
    }
}
