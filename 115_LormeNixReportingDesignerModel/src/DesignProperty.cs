/*
 * Pairs a property descriptor with the design item it was read from, so callers can get that
 * property's value, category, sort priorities, default value and document path on that item. Both
 * priority lookups read attributes from the descriptor and fall back to one shared constant when
 * none is present.
 */
using System.ComponentModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;


namespace LormeNix.Reporting.DesignerModel
{

    public class DesignProperty
    {
        /// <summary>
        /// Fallback for both GetPriority and GetCategoryPriority, so every property without a
        /// priority attribute gets the same value.
        /// </summary>
        private const int _defaultPriority = 0x3ffffff5;

        PropertyDescriptor _property;
        BaseDesignItem _reference;

        public DesignProperty(PropertyDescriptor property, BaseDesignItem reference)
        {
            _property = property;
            _reference = reference;
        }

        public BaseDesignItem Reference
        {
            get
            {
                return _reference;
            }
        }

        public PropertyDescriptor Property
        {
            get
            {
                return _property;
            }
        }

        public override string ToString()
        {
            // Tolerates null parts: the result is "TypeName.PropertyName", or just "." when both
            // are null.
            string refName = _reference == null ? string.Empty : _reference.GetType().Name;
            string propName = _property == null ? string.Empty : _property.Name;
            return refName + "." + propName;
        }

        public object GetValue()
        {
            return _property.GetValue(_reference);
        }

        public string GetCategory()
        {
            return _property.Category;
        }

        public int GetPriority()
        {
            // PriorityAttribute is checked before PropertyPriorityAttribute, so when a property
            // carries both, the first wins.
            PriorityAttribute attribute = _property.Attributes[typeof(PriorityAttribute)] as PriorityAttribute;
            if (attribute != null)
            {
                return (int) attribute.Priority;
            }
            PropertyPriorityAttribute attribute2 =
                _property.Attributes[typeof(PropertyPriorityAttribute)] as PropertyPriorityAttribute;
            if (attribute2 != null)
            {
                return (int) attribute2.Priority;
            }
            return _defaultPriority;
        }

        public int GetCategoryPriority()
        {
            CategoryPriorityAttribute attribute =
                _property.Attributes[typeof(CategoryPriorityAttribute)] as CategoryPriorityAttribute;
            if (attribute != null)
            {
                return (int) attribute.Priority;
            }
            return _defaultPriority;
        }

        public string GetPath(out BaseDesignItem pathRoot)
        {
            // The root found here is both handed back to the caller and passed to the path helper.
            pathRoot = _reference.GetDocumentPathRoot();
            return
                DocumentPathHelper.GetPropertyPath(_reference, _property.Name,
                    pathRoot);
        }

        /// <summary>
        /// Retrieves the value set against the DefaultValue attribute.
        /// </summary>
        /// <param name="defaultValue">The default value as retrieved via the DefaultValue attribute.</param>
        /// <returns>True if a default value is available, false otherwise.</returns>
        public bool TryGetDefaultValue(out object defaultValue)
        {
            var attribute = _property.Attributes[typeof(System.ComponentModel.DefaultValueAttribute)] as System.ComponentModel.DefaultValueAttribute;
            // The attribute's value may itself be null; the method still returns true, because the
            // attribute is present.
            if (attribute != null)
            {
                defaultValue = attribute.Value;
                return true;
            }
            defaultValue = null;
            return false;
        }
    }
}
