/*
 * Turns filter operator values into localized display text, with one resource key per
 * FilterOperatorEnum member, and leaves every other conversion to the base StringConverter. No
 * list is built here: ReportingResourceHelper supplies the text on each ConvertTo call. Conversion
 * runs one way only, because ConvertFrom returns null for any input, so typed text never becomes
 * an operator.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class FilterOperatorConverter : System.ComponentModel.StringConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Reports that conversion to FilterOperatorEnum is not possible. ConvertTo has no branch
            // for that type and passes such requests to the base StringConverter.
            if (destinationType == typeof(FilterOperatorEnum))
            {
                return false;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Both conditions must hold: an operator value requested as a string. An operator
            // requested as another type, or a string requested as text, falls through to the base
            // call at the end.
            if (destinationType == typeof(string) && value is FilterOperatorEnum)
            {
                // Each named member has its own key. Any member without a case here reaches the
                // default branch and shows the Unknown text.
                switch ((FilterOperatorEnum)value)
                {
                    case FilterOperatorEnum.Between:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_Between");
                    case FilterOperatorEnum.BottomN:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_BottomN");
                    case FilterOperatorEnum.BottomPercent:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_BottomPercent");
                    case FilterOperatorEnum.Equal:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_Equal");
                    case FilterOperatorEnum.GreaterThan:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_GreaterThan");
                    case FilterOperatorEnum.GreaterThanOrEqual:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_GreaterThanOrEqual");
                    case FilterOperatorEnum.In:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_In");
                    case FilterOperatorEnum.NotIn:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_NotIn");
                    case FilterOperatorEnum.LessThan:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_LessThan");
                    case FilterOperatorEnum.LessThanOrEqual:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_LessThanOrEqual");
                    case FilterOperatorEnum.Like:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_Like");
                    case FilterOperatorEnum.NotEqual:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_NotEqual");
                    case FilterOperatorEnum.TopN:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_TopN");
                    case FilterOperatorEnum.TopPercent:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_TopPercent");
                    case FilterOperatorEnum.Regex:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_Regex");
                    // Also reached by a number cast to the enum that names no member. Such a value
                    // yields the text behind the Unknown key instead of throwing.
                    default:
                        return ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_FilterOperator_Unknown");
                }
            }

            // For a string destination the base TypeConverter returns the value's ToString text,
            // or an empty string for null. A destination it cannot handle makes it throw
            // NotSupportedException.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Returns null for every value, string or not, and never calls the base. A caller that
        /// parses display text back gets null, not an operator or an exception.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return null;
        }
    }
}
