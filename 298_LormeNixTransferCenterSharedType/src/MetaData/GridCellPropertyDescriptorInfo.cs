/*
 * Captures a serializable snapshot of what a grid column needs to know about a PropertyDescriptor:
 * display name, description, order, sort settings, editability and default value, plus the
 * component's full type name, the property name and the property type. The constructor reads all
 * of this once into readonly fields, and the properties only return those fields.
 * ToPropertyDescriptor turns the snapshot back into a GridCellPropertyDescriptor, so a descriptor
 * can cross serialization as this plain data. A browsable property without a DisplayAttribute is
 * rejected during construction.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public class GridCellPropertyDescriptorInfo
    {
        public GridCellPropertyDescriptorInfo(int index, PropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor == null)
            {
                throw new ArgumentNullException("propertyDescriptor");
            }

            // Only browsable properties must carry a DisplayAttribute. Non-browsable ones get
            // empty text and the fallback order, and their SortAttribute is never read.
            _isBrowsable = propertyDescriptor.IsBrowsable;
            if (_isBrowsable)
            {
                DisplayAttribute displayAttr = GetAttribute<DisplayAttribute>(propertyDescriptor);
                if (displayAttr == null)
                {
                    // The message names the component type, not the property that lacks the
                    // attribute.
                    throw new ArgumentException(String.Format("All browsable properties on object '{0}' " +
                        "must be decorated with the DisplayAttribute to be used in a GridProperty.",
                        propertyDescriptor.ComponentType.Name));
                }

                // DisplayAttribute.GetName and GetDescription return localized text when the
                // attribute has a ResourceType, and the literal values otherwise.
                _displayName = displayAttr.GetName();
                _description = displayAttr.GetDescription();

                // GetOrder is null when the attribute sets no Order. For example, Order = 5 gives
                // 5, and an attribute without Order gives 10000.
                _order = displayAttr.GetOrder() ?? 10000;

                // Without a SortAttribute, SortIsAlphaNumeric stays false and SortByPropertyName
                // stays null.
                SortAttribute sortAttr = GetAttribute<SortAttribute>(propertyDescriptor);
                if (sortAttr != null)
                {
                    _sortIsAlphaNumeric = sortAttr.IsAlphaNumeric;
                    _sortByPropertyName = sortAttr.SortByPropertyName;
                }
            }
            else
            {
                _displayName = string.Empty;
                _description = string.Empty;
                _order = 10000;
            }

            // The index is stored as given, with no range check.
            _index = index;
            _propertyType = propertyDescriptor.PropertyType;

            // The full type name is kept because GridRow compares component names against
            // typeof(T).FullName.
            _componentName = propertyDescriptor.ComponentType.FullName;
            _propertyName = propertyDescriptor.Name;

            // A read-only property is never editable, whatever its EditableAttribute says. A
            // writable one is editable unless an EditableAttribute sets AllowEdit to false.
            _isReadOnly = propertyDescriptor.IsReadOnly;
            if (_isReadOnly)
            {
                _isEditable = false;
            }
            else
            {
                EditableAttribute editableAttr = GetAttribute<EditableAttribute>(propertyDescriptor);
                _isEditable = editableAttr != null ? editableAttr.AllowEdit : true;
            }

            // HasDefaultValue tells an attribute whose value is null apart from having no
            // attribute at all.
            DefaultValueAttribute defaultValueAttr = GetAttribute<DefaultValueAttribute>(propertyDescriptor);
            if (defaultValueAttr != null)
            {
                _hasDefaultValue = true;
                _defaultValue = defaultValueAttr.Value;
            }
        }

        #region Properties

        public string ComponentName
        {
            get { return _componentName; }
        }

        public bool HasDefaultValue
        {
            get { return _hasDefaultValue; }
        }

        public object DefaultValue
        {
            get { return _defaultValue; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public int Index
        {
            get { return _index; }
        }

        public bool IsBrowsable
        {
            get { return _isBrowsable; }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public bool IsEditable
        {
            get { return _isEditable; }
        }

        public int Order
        {
            get { return _order; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public Type PropertyType
        {
            get { return _propertyType; }
        }

        public string SortByPropertyName
        {
            get { return _sortByPropertyName; }
        }

        public bool SortIsAlphaNumeric
        {
            get { return _sortIsAlphaNumeric; }
        }

        #endregion

        /// <summary>
        /// Each call builds a new descriptor from this snapshot.
        /// </summary>
        public GridCellPropertyDescriptor ToPropertyDescriptor()
        {
            return new GridCellPropertyDescriptor(this);
        }

        #region Helpers

        /// <summary>
        /// Returns the first attribute of type T among the descriptor's attributes, or null when
        /// there is none.
        /// </summary>
        private T GetAttribute<T>(PropertyDescriptor propertyDescriptor) where T : Attribute
        {
            return propertyDescriptor.Attributes
                .OfType<T>()
                .FirstOrDefault();
        }

        #endregion

        #region Fields

        private readonly string _componentName;

        private readonly Type _propertyType;

        private readonly int _index;

        private readonly int _order;

        private readonly string _propertyName;

        private readonly string _displayName;

        private readonly string _description;

        private readonly bool _isReadOnly;

        private readonly bool _isEditable;

        private readonly bool _isBrowsable;

        private readonly bool _hasDefaultValue;

        private readonly object _defaultValue;

        private readonly string _sortByPropertyName;

        private readonly bool _sortIsAlphaNumeric;

        #endregion
    }
}
