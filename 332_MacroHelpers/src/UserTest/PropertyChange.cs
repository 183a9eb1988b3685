using System.Xml.Serialization;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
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
        /// Makes the change on the properties of each selected entity, through the manager that
        /// gives them (and takes them back); false, with why, when it could not be made on one.
        /// </summary>
        public bool ApplyToSelectedEntities(HitTestDetailCollection selectedItems, IViewRouter viewRouter, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool applied = true;
            var managers = viewRouter.JobPortalEx().Managers;
            foreach (HitTestDetail detail in selectedItems)
            {
                var entity = detail.Entity as IEntity;
                EntityManagerBase owner = null;
                DisplayPropertiesBase properties = null;
                foreach (EntityManagerBase manager in managers.GetManagersForEntity(entity))
                {
                    if ((properties = manager.GetDisplayProperties(entity)) != null)
                    {
                        owner = manager;
                        break;
                    }
                }
                if (owner == null)
                {
                    errorMessage += "No properties to change on " + (entity?.EntityName ?? "a selected entity") + ".";
                    applied = false;
                }
                else if (!ChangeProperty(properties, out string error))
                {
                    errorMessage += error;
                    applied = false;
                }
                else
                {
                    owner.SetDisplayProperties(entity, properties);
                }
            }
            return applied;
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
