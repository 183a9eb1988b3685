/*
 * Gives the property grid a fixed prompt, "Click for more details...", in place of a
 * TopChordReacLimit value's text. Values of any other type go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using LormeNix.BuildingCode.NorthAmerica;

namespace LormeNix.Engineering.DisplayProperties
{
    class EdgeWiseConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(TopChordReacLimit))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is TopChordReacLimit)
            {
                TopChordReacLimit topChLimit = (TopChordReacLimit)value;
                return ConvertToString(topChLimit);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        private string ConvertToString(TopChordReacLimit input)
        {
            // The text does not depend on the value, so every limit looks the same in the grid.
            return "Click for more details...";
        }
    }
}
