/*
 * Lets a property grid show and pick a wind directionality factor held as a DecimalQuantity. Typed
 * text is parsed into a DecimalQuantity. Values are shown with two decimals, or handed out as a
 * double. The drop-down offers only the factors returned by LoadingIniUtilsNA, because the
 * standard values are marked exclusive.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties;

namespace LormeNix.Engineering.DisplayProperties
{
    class WindDirectionalityFactorConverter : TypeConverter
    {
        /// <summary>
        /// Claims every source type, but ConvertFrom itself handles only strings and passes
        /// anything else to the base converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(double))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // float.Parse uses the current culture rather than the culture argument, and it throws
            // on text that isn't a number.
            if (value is string)
                return new DecimalQuantity(float.Parse((string)value));

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is DecimalQuantity)
            {
                DecimalQuantity dlq = (DecimalQuantity)value;
                if (destinationType == typeof(double))
                    return (double)dlq.Value;
                // Any destination other than double gets fixed two-decimal text: 0.85 gives "0.85"
                // and 1 gives "1.00".
                return ((double)dlq.Value).ToString("F2");
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Each factor is narrowed to float and wrapped, so the list holds the same type
        /// ConvertFrom produces; an empty array gives an empty list.
        /// </summary>
        public override StandardValuesCollection
                GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList list = new ArrayList();
            double[] definedWindDirFactors = LoadingIniUtilsNA.GetAvailableWindDirectionalityFactors();

            DecimalQuantity[] tempValues = new DecimalQuantity[definedWindDirFactors.Length];

            for (int i = 0; i < definedWindDirFactors.Length; i++)
            {
                tempValues[i] = new DecimalQuantity((float)(definedWindDirFactors[i]));
                list.Add(tempValues[i]);
            }

            StandardValuesCollection table =
                new StandardValuesCollection(list);
            return table;
        }


    }
}
