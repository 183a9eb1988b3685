/*
 * Presents one material property value, held in a PropertyEditHandle, as a row in an Actipro
 * property grid. The constructor picks a type converter from the property's enum type, external
 * unit or data type, and for editable rows a list of allowed values. A private PropertyDescriptor
 * reads and writes the handle's Value as a string and keeps the value seen at construction, so
 * ResetValue can restore it. Value changes on the handle are raised as this model's own Value
 * change, which marks the row modified. Equality and hashing go by the handle's PropertyTypeID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

using ActiproSoftware.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using static LormeNix.Materials.ModelAccess.PropertySetter;
using LormeNix.Materials.View.Converters;

namespace LormeNix.Materials.View.UserDefined
{
    public class PropertyDataAccessor : PropertyDescriptorPropertyModel
    {
        private static DisplayUnitNameConverter _nameConverter = new DisplayUnitNameConverter();
        private readonly MaterialPropertyItem _materialPropertyItem;
        private readonly UDMPropertyDescriptor _propertyDescriptor;
        private readonly short _index;
        private readonly PropertyEditHandle _materialPropertyValue;
        private TypeConverter _typeConverter;
        /// <summary>
        /// A non-null list limits editing to these values through IsLimitedToStandardValuesCore.
        /// </summary>
        private IEnumerable _standardValues;
        private string _description = string.Empty;
        /// <summary>
        /// Built once in the constructor, and only for unit-bearing properties whose
        /// DisplayUnitType is not negative.
        /// </summary>
        private readonly string _unitsDescription = string.Empty;
        private bool _isModified;
        private bool _isBrowsable = true;
        /// <summary>
        /// Starts as true but is always overwritten by the public constructor.
        /// </summary>
        private bool _isReadOnly = true;

        public short Index => _index;

        public PropertyEditHandle PropertyEditHandle => _materialPropertyValue;

        public bool IsBrowsable
        {
            get => _isBrowsable;
            set => _isBrowsable = value;
        }

        public override bool IsValueReadOnly => _isReadOnly;

        /// <summary>
        /// Keeps the descriptor so ResetValue can reach the original value it stored.
        /// </summary>
        private PropertyDataAccessor(PropertyEditHandle handle, UDMPropertyDescriptor propertyDescriptor) : base(handle, propertyDescriptor)
        {
            _propertyDescriptor = propertyDescriptor;
        }

        /// <summary>
        /// The descriptor is built before this body runs, so its original value is whatever the
        /// handle holds at this moment.
        /// </summary>
        public PropertyDataAccessor(short index, PropertyEditHandle mpv, MaterialPropertyItem materialPropertyItem, IExternalUnit externalUnit, bool isReadOnly) : 
             this(mpv, new UDMPropertyDescriptor(materialPropertyItem.DisplayName, mpv))
        {
            _index = index;
            _typeConverter = null;
            _materialPropertyItem = materialPropertyItem;
            _isReadOnly = isReadOnly;

            // Converter precedence: enum type name, then external unit, then numeric, then date.
            // If none match, ConverterCore falls back to the base converter.
            if (!string.IsNullOrEmpty(_materialPropertyItem.Type.EnumType))
            {
                var enumTypeConverter = new MaterialEnumTypeConverter(_materialPropertyItem.Type.EnumType);
                _typeConverter = enumTypeConverter;
                if (!_isReadOnly)
                {
                    // Read-only enum rows keep a null list, so they are not limited to standard
                    // values.
                    _standardValues = enumTypeConverter.EnumValues;
                }
            }
            else if (externalUnit != null)
            {
                if (_materialPropertyItem.Definition.DisplayUnitType > -1)
                {
                    string dimension = StandardUnitFormats.GetLocalizedStringForUnitFormat(externalUnit.UnitFormat);
                    // The units line has the form label, ": ", short unit name, then the localized
                    // unit format in parentheses.
                    _unitsDescription = Resource.MaterialProperties_Units + ": " + _nameConverter.Convert(externalUnit, false) + " (" + dimension + ")";
                    _typeConverter = new UnitToDisplayTypeConverter(externalUnit);
                }
                else
                {
                    // A negative DisplayUnitType means no unit conversion, so values are shown as
                    // plain numbers.
                    _typeConverter = new NumberTypeConverter();
                }
            }
            else if (_materialPropertyItem.DataType.Type == DataTypeEnum.Numeric)
            {
                _typeConverter = new NumberTypeConverter();
            }
            else if (_materialPropertyItem.DataType.Type == DataTypeEnum.Date)
            {
                _typeConverter = new DateTypeConverter();
            }

            _materialPropertyValue = mpv;
            // Subscribing lets edits made to the handle elsewhere show up as changes of this
            // model's Value.
            _materialPropertyValue.PropertyChanged += OnPropertyEditHandleChanged;

            // Because this step runs after the enum step, a StandardSetter's values replace any
            // enum values chosen above. The Select is deferred, so resource lookups run each time
            // the list is enumerated.
            if (!_isReadOnly && _materialPropertyValue.PropertySetter is StandardSetter standardSetter)
            {
                _standardValues = standardSetter.StandardValues.Select(s => ApplyResource(s));
            }
        }

        private string ApplyResource(string s)
        {
            // Values with this prefix are treated as resource keys, and a missing key shows as an
            // empty string. Any other value is shown unchanged.
            if (s.StartsWith("UserDefinedRectangular_"))
            {
                return Resource.ResourceManager.GetString(s) ?? string.Empty;
            }

            return s;
        }

        protected override string CategoryCore => string.Empty;

        protected override TypeConverter ConverterCore => _typeConverter ?? base.ConverterCore;

        protected override string DescriptionCore
        {
            get
            {
                // For example, a description "Thickness" and a units line U give "Thickness", a
                // newline, then U. When both are empty, a single space is returned.
                var description = _description;
                if (!string.IsNullOrEmpty(_unitsDescription))
                {
                    if (!string.IsNullOrEmpty(_description))
                    {
                        description += "\n";
                    }

                    description += _unitsDescription;
                }

                return string.IsNullOrEmpty(description) ? " " /*not empty*/ : description;
            }
        }

        protected override bool IsLimitedToStandardValuesCore => _standardValues != null;

        protected override bool IsModifiedCore => _isModified;

        public override void ResetValue()
        {
            // Unsubscribing around the descriptor reset keeps the restored value from coming back
            // through OnPropertyChanged and marking the row modified again. The flag is then
            // cleared explicitly.
            if (IsModified)
            {
                _materialPropertyValue.PropertyChanged -= OnPropertyEditHandleChanged;
                _propertyDescriptor.ResetValue(Target);
                _materialPropertyValue.PropertyChanged += OnPropertyEditHandleChanged;
                SetIsModified(false);
            }

            base.ResetValue();
        }

        protected override IEnumerable StandardValuesCore => _standardValues;

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Any Value change, whether forwarded from the handle or made through the grid, sets
            // the modified flag. Only ResetValue clears it.
            if (e.PropertyName == nameof(Value))
            {
                SetIsModified(true);
            }

            base.OnPropertyChanged(e);
        }

        public override bool Equals(object obj)
        {
            // An accessor counts as equal to a handle, or to another accessor, with the same
            // PropertyTypeID. GetHashCode uses the same id so that hashed lookups agree with this.
            if (obj is PropertyEditHandle objValue)
            {
                return this._materialPropertyValue.PropertyTypeID == objValue.PropertyTypeID;
            }

            if (obj is PropertyDataAccessor objAccessor)
            {
                return this._materialPropertyValue.PropertyTypeID == objAccessor._materialPropertyValue.PropertyTypeID;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode() // so that comparison in SetValue works.
        {
            return (this._materialPropertyValue.PropertyTypeID).GetHashCode();
        }

        public void SetStandardValues(IEnumerable standardValues)
        {
            // This is a reference comparison, so a change is raised only when a different list
            // object is given.
            if (_standardValues != standardValues)
            {
                _standardValues = standardValues;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(StandardValues)));
            }
        }

        public void SetDescription(string description)
        {
            // Null is stored as empty, so DescriptionCore then shows only the units line or a
            // single space.
            _description = description ?? string.Empty;
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description)));
        }

        private void OnPropertyEditHandleChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes are forwarded; other property changes on the handle are ignored.
            if (e.PropertyName == "Value")
            {
                this.OnPropertyChanged(e);
            }
        }

        private void SetIsModified(bool isModified)
        {
            // IsModified is raised only when the flag actually flips.
            if (_isModified != isModified)
            {
                _isModified = isModified;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsModified)));
            }
        }

        private class UDMPropertyDescriptor : PropertyDescriptor
        {
            private readonly object _originalValue;

            public UDMPropertyDescriptor(string displayName, PropertyEditHandle mpv) : base(displayName, new Attribute[0])
            {
                // Reads the handle's current Value through GetValue, so ResetValue later restores
                // the value present at construction.
                _originalValue = GetValue(mpv);
            }

            public override bool CanResetValue(object component)
            {
                // Always true here, since IsReadOnly is fixed at false.
                return !IsReadOnly;
            }

            public override Type ComponentType => typeof(UserMaterialHandle);

            public override object GetValue(object component)
            {
                // A null component reads as an empty string.
                if (component == null)
                    return string.Empty;

                return ((PropertyEditHandle)component).Value;
            }

            public override bool IsReadOnly => false;

            public override Type PropertyType => typeof(string);

            public override void ResetValue(object component)
            {
                SetValue(component, _originalValue);
            }

            public override void SetValue(object component, object value)
            {
                if (component != null)
                    ((PropertyEditHandle)component).Value = value != null ? value.ToString() : string.Empty;
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
