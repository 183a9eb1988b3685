using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Shows a <see cref="DesignExpression"/> in the property grid as its expression text, and
    /// sets the text typed there as the expression of the property's current value.
    /// </summary>
    public class ExpressionConverter : StringConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DesignExpression expression)
                return expression.Expression;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && context?.PropertyDescriptor?.GetValue(context.Instance) is DesignExpression expression)
            {
                expression.Expression = text;
                return expression;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
