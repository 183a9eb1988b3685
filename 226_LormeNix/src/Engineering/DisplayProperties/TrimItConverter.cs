/*
 * Shows every TopChordReacLimit value in a property grid as the fixed prompt "Click for more
 * details..." instead of its contents; any other value goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.BuildingCode.NorthAmerica;

namespace LormeNix.Engineering.DisplayProperties
{
    class TrimItConverter : TypeConverter
    {
        /// <summary>
        /// Reports conversion to TopChordReacLimit itself as supported, although ConvertTo hands
        /// back a string.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(TopChordReacLimit))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value is TopChordReacLimit)
            {
                TopChordReacLimit struc = (TopChordReacLimit)value;
                return ConvertToString(struc);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The input is never read, so the text is the same for every value.
        /// </summary>
        private string ConvertToString(TopChordReacLimit input)
        {

            string retVal = string.Empty;
            retVal = "Click for more details...";
            return retVal;
        }


    }



}
