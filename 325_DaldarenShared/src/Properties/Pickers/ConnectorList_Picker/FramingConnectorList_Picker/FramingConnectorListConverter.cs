using System;
using System.ComponentModel;
using System.Globalization;
using Daldaren.Materials;

namespace Daldaren.Shared.Properties.Pickers.ConnectorList_Picker.FramingConnectorList_Picker
{
    /// <summary>
    /// Provides conversion capabilities for <c>FramingConnectorList</c>.
    /// </summary>
    public class FramingConnectorListConverter : TypeConverter
    {
        public FramingConnectorListConverter()
        {
        }

        /// <summary>
        /// Determines whether a type can be converted to another type.
        /// </summary>
        /// <param name="context">.</param>
        /// <param name="destinationType">The type to convert to.</param>
        /// <returns>Returns true if the conversion is possible, ohterwise false</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only conversion to string is added here; every other type goes to the base
            // converter.
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts a value to a specified type.
        /// </summary>
        /// <param name="context">.</param>
        /// <param name="culture">.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="destinationType">The type to convert to.</param>
        /// <returns>Returns the converted type.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A material value converts to its name. A list value, or a material with no name,
                // falls through to the count summary.
                IInventoryMaterial material = value as IInventoryMaterial;
                if (material != null && material.Name != null)
                {
                    return material.Name;
                }
            }

            // The summary counts the shared provider list and not the converted value, so every
            // property shows the same text, for example "42 materials".
            FramingConnectorList fcl = FramingConnectorListProvider.AccessInstance();

            if (fcl.Count > 0)
            {
                
                    return string.Format("{0} materials",
                        fcl.Count);
                
            }
            else
            {
                return "No materials";
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {            
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {                
                // Any string, including an empty one, gives a new empty UserDefined list. The text
                // itself is never parsed.
                return new FramingConnectorList(FramingMaterialListType.UserDefined);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
