using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Converts the stored value of an enum material property (the enum's number as text) to its
    /// display text and back. The enum is named by its short name, among the enums marked with
    /// <see cref="ApplicableToEnumTypePropertyAttribute"/>; a value's text is the resource
    /// "{EnumType}_{number}", else the enum member's name.
    /// </summary>
    public class MaterialEnumTypeConverter : TypeConverter
    {
        private readonly string _enumTypeName;
        private readonly Type _enumType;

        public MaterialEnumTypeConverter(string enumTypeName)
        {
            _enumTypeName = enumTypeName;
            _enumType = LormeNix.MaterialManagement.BusinessEntities.Util.EnumTypesAssignableForMaterialProperties.FirstOrDefault(t => t.Name == enumTypeName);
        }

        /// <summary>
        /// The display texts of the enum's values, in the enum's order; none for an unknown enum.
        /// </summary>
        public IEnumerable<string> EnumValues
        {
            get
            {
                if (_enumType == null)
                    return Enumerable.Empty<string>();
                return Enum.GetValues(_enumType).Cast<object>().Select(v => GetText(Convert.ToInt32(v))).ToList();
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && int.TryParse(value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture), out int number))
                return GetText(number);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        /// <summary>
        /// A value's display text (or member name) gives its number as text; other text is returned as given.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string text))
                return base.ConvertFrom(context, culture, value);
            if (_enumType != null)
            {
                foreach (object member in Enum.GetValues(_enumType))
                {
                    int number = Convert.ToInt32(member);
                    if (GetText(number) == text || member.ToString() == text)
                        return number.ToString(CultureInfo.InvariantCulture);
                }
            }
            return text;
        }

        private string GetText(int number)
        {
            string text = Resource.ResourceManager.GetString(string.Format(CultureInfo.InvariantCulture, "{0}_{1}", _enumTypeName, number));
            if (!string.IsNullOrEmpty(text))
                return text;
            return _enumType != null ? Enum.GetName(_enumType, number) ?? number.ToString(CultureInfo.InvariantCulture) : number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
