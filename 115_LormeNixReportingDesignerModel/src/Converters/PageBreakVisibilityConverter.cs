using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Shows a <see cref="DesignPageBreakVisibility"/> as the expression that makes the page break
    /// visible, and sets the text typed there as that expression.
    /// </summary>
    public class PageBreakVisibilityConverter : ExpressionConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DesignPageBreakVisibility visibility)
                return visibility.Visible.Expression;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && context?.PropertyDescriptor?.GetValue(context.Instance) is DesignPageBreakVisibility visibility)
            {
                visibility.Visible.Expression = text;
                return visibility;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
