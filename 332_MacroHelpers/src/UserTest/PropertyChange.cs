using System.Xml.Serialization;
using LormeNix.DisplayProperties;
using MacroHelpers.Helpers;

namespace MacroHelpers.UserTest
{
    /// <summary>
    /// A change a user step makes to the properties of the running command's grid: one property
    /// set to a value (by its name), or the changes a property tracker recorded.
    /// </summary>
    public class PropertyChange
    {
        /// <summary>
        /// For the XML serializer.
        /// </summary>
        private PropertyChange()
        {
        }

        public PropertyChange(string propertyName, string value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public PropertyChange(DisplayPropertyTracker propertyTracker)
        {
            PropertyTracker = propertyTracker;
        }

        [XmlAttribute]
        public string PropertyName { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlElement]
        public DisplayPropertyTracker PropertyTracker { get; set; }

        [XmlIgnore]
        public string DisplayName => PropertyTracker?.DisplayName ?? "Change " + PropertyName + " to " + Value;

        /// <summary>
        /// Makes the change on the properties; false, with why, when it could not be made.
        /// </summary>
        public bool ChangeProperty(DisplayPropertiesBase displayProperties, out string errorMessage)
        {
            if (PropertyTracker != null)
            {
                errorMessage = string.Empty;
                if (!PropertyTracker.SetPersistedProps(displayProperties))
                {
                    errorMessage = "Unable to make the property changes: " + PropertyTracker.DisplayName + ".";
                    return false;
                }
                return true;
            }
            PropertiesHelper.ChangeProperty(displayProperties, PropertyName, Value, out errorMessage);
            return string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Whether the two lists change the same properties to the same values, in order.
        /// </summary>
        public static bool SameChanges(PropertyChange[] changesA, PropertyChange[] changesB)
        {
            if (changesA == null || changesB == null)
            {
                return (changesA?.Length ?? 0) == (changesB?.Length ?? 0);
            }
            if (changesA.Length != changesB.Length)
            {
                return false;
            }
            for (int i = 0; i < changesA.Length; i++)
            {
                if (changesA[i].PropertyName != changesB[i].PropertyName || changesA[i].Value != changesB[i].Value
                    || changesA[i].DisplayName != changesB[i].DisplayName)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
