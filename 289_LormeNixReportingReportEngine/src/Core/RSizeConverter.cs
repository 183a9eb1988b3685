/*
 * Lets the component-model type descriptor turn string text into an RSize and turn an RSize back
 * into its Original string. Any other source or destination type falls through to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Foundation.Units;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public class RSizeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Every string becomes a width-relative RSize with null for both leading constructor
            // arguments, so it carries no report or owner link.
            if (value is string)
                return new RSize(null, null, value as string, RelativeTo.Width);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == typeof(string) && value is RSize)
            {
                RSize r = value as RSize;
                // Returns the Original text the RSize was built from, not a newly formatted value.
                return r.Original;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
