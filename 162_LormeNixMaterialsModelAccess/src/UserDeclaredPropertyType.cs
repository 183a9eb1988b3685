/*
 * Presents a property type and its definition, read from two handles, as a MaterialPropertyType.
 * The constructor fixes the field name, identifier name and display settings once. Those settings
 * come from the predefined type with the same Id when one exists, and are otherwise derived from
 * the handle's name and data type. Type and the unit properties read the handles on each access,
 * and setting DisplayUnitType writes to the definition handle and raises a change notification.
 */
using System;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UserDeclaredPropertyType : MaterialPropertyType
    {
        private readonly PropertyTypeHandle _propertyType;
        private readonly PropertyDefinitionHandle _propertyDefinition;
        private readonly string _fieldName;
        private readonly string _displayName;
        private readonly bool _isResourceString;
        private readonly string _propertyValueResString;
        private readonly string _name;

        public override Guid PropertyTypeID
        {
            get { return _propertyType.Id; }
        }
        public PropertyTypeHandle PropertyType
        {
            get { return _propertyType; }
        }
        public PropertyDefinitionHandle PropertyDefinition
        {
            get { return _propertyDefinition; }
        }
        public override string FieldName
        {
            get { return _fieldName; }
        }
        /// <summary>
        /// Unlike FieldName, this returns the handle's field name without brackets.
        /// </summary>
        public override string MatchFieldName
        {
            get { return _propertyType.FieldName; }
        }
        public override string DisplayName
        {
            get { return _displayName; }
        }
        public override bool IsResourceString
        {
            get { return _isResourceString; }
        }
        /// <summary>
        /// Reads the same definition value as DisplayUnitType, but has no setter.
        /// </summary>
        public int ExternalUnits
        {
            get { return _propertyDefinition.DisplayUnitType; }
        }
        public override string PropertyValueResString
        {
            get { return _propertyValueResString; }
        }
        public override string Name
        {
            get { return _name; }
        }
        public override TypeEnum Type
        {
            get
            {
                // Any data type outside the four mapped here is reported as a string.
                switch (_propertyType.DataType)
                {
                    case DataTypeEnum.Numeric:
                        return TypeEnum.Real;
                    case DataTypeEnum.Text:
                        return TypeEnum.String;
                    case DataTypeEnum.Enum:
                        return TypeEnum.Enum;
                    case DataTypeEnum.Boolean:
                        return TypeEnum.Bool;
                    default:
                        return TypeEnum.String;
                }
            }
        }
        public int DisplayUnitType
        {
            get { return _propertyDefinition.DisplayUnitType; }
            set
            {
                // An equal value returns early, so no notification is raised when nothing changes.
                if (value == _propertyDefinition.DisplayUnitType) return;
                _propertyDefinition.DisplayUnitType = value;
                OnPropertyChanged("DisplayUnitType");
            }
        }

        public UserDeclaredPropertyType(PropertyTypeHandle propertyType, PropertyDefinitionHandle propertyDefinition)
        {
            _propertyType = propertyType;
            _propertyDefinition = propertyDefinition;
            // A field name of Width becomes [Width].
            _fieldName = string.Format("[{0}]", _propertyType.FieldName);
            // A leading underscore plus the Guid's default text with hyphens turned into
            // underscores gives a name made only of hex digits and underscores: 0f8fad5b-d9cb-…
            // becomes _0f8fad5b_d9cb_….
            _name = "_" + _propertyType.Id.ToString().Replace('-', '_');
            MaterialPropertyType info;
            if (PredefinedPropertyType.LookupAll.TryGetValue(_propertyType.Id, out info))
            {
                _displayName = info.DisplayName;
                _isResourceString = info.IsResourceString;
                _propertyValueResString = info.PropertyValueResString;
            }
            else
            {
                if (_propertyType.DataType == DataTypeEnum.Enum)
                {
                    _displayName = _propertyType.Name;
                    _isResourceString = true;
                    // The pattern is the enum type plus _{0}, so SteelShapeEnum with value text 2
                    // gives the resource key SteelShapeEnum_2, which is how ConvertToText fills
                    // it.
                    _propertyValueResString = _propertyType.EnumType + "_{0}";
                }
                else
                {
                    _displayName = _propertyType.Name;
                    _isResourceString = false;
                    _propertyValueResString = string.Empty;
                }
            }
        }
    }
}
