using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// A list of standard values for a property that holds an expression: a value of the list is
    /// shown under its localized name, and any other text stands as an expression of its own.
    /// </summary>
    public class ExpressionStandardListConverter : BaseNamedValueConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                string text = value is DesignExpression expression ? expression.Expression : value?.ToString();
                NamedSelectFromValue named = Find(context, v => string.Equals(Convert.ToString(v.Value, CultureInfo.InvariantCulture), text, StringComparison.OrdinalIgnoreCase));
                return named != null ? named.Name : text ?? string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is NamedSelectFromValue selected)
                value = Convert.ToString(selected.Value, CultureInfo.InvariantCulture);
            else if (value is string name)
            {
                NamedSelectFromValue named = Find(context, v => string.Equals(v.Name, name, StringComparison.CurrentCultureIgnoreCase));
                if (named != null)
                    value = Convert.ToString(named.Value, CultureInfo.InvariantCulture);
            }
            if (value is string text && context?.PropertyDescriptor?.GetValue(context.Instance) is DesignExpression expression)
            {
                expression.Expression = text;
                return expression;
            }
            return base.ConvertFrom(context, culture, value);
        }

        private NamedSelectFromValue Find(ITypeDescriptorContext context, Func<NamedSelectFromValue, bool> match)
        {
            StandardValuesCollection values = GetStandardValues(context);
            return values?.OfType<NamedSelectFromValue>().FirstOrDefault(match);
        }
    }
}
