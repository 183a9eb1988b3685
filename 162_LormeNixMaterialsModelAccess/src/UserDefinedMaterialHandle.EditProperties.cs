using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    public abstract partial class UserDefinedMaterialHandle
    {
        /// <summary>
        /// The editors of the given property types, in their order. With existingOnly a type the
        /// material holds no value for is left out; else it gets an editor over a new empty value,
        /// which joins the material's values when the editor is applied.
        /// </summary>
        public IEnumerable<PropertyEditHandle> GetEditProperties(IEnumerable<MaterialPropertyType> propertyTypes, bool existingOnly)
        {
            var edits = new List<PropertyEditHandle>();
            foreach (MaterialPropertyType type in propertyTypes)
            {
                PropertyEditHandle edit = GetEditProperty(type);
                if (edit == null && !existingOnly && type is UserDeclaredPropertyType declared)
                {
                    var value = new PropertyValueHandle(Guid.NewGuid(), declared.PropertyTypeID, declared.PropertyType.EnumType, string.Empty, false);
                    edit = new PropertyEditHandle(type, new AddedValueSetter(Properties, value), false);
                }
                if (edit != null)
                    edits.Add(edit);
            }
            return edits;
        }

        /// <summary>
        /// The setter of a value the material did not hold: applying it adds the value.
        /// </summary>
        private sealed class AddedValueSetter : PropertySetter
        {
            private readonly PropertyValueCollection _values;
            private readonly PropertyValueHandle _value;

            public override string Text { get; set; }

            public AddedValueSetter(PropertyValueCollection values, PropertyValueHandle value)
            {
                _values = values;
                _value = value;
                Text = value.Value;
            }

            public override void Apply(bool isModifiable)
            {
                _value.Value = Text;
                _value.IsModifiable = isModifiable;
                if (!_values.Contains(_value))
                    _values.Add(_value);
            }
        }
    }
}
