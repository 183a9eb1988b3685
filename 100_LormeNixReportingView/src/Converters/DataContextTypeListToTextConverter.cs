/*
 * Builds a comma-separated display string from a list of DataContextType values. Names come from
 * the standard values of ContextTypeConverter, and output follows that converter's order rather
 * than the input order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Data;
using System.Globalization;

using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.View.Converters
{
    public class DataContextTypeListToTextConverter : IValueConverter
    {
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var contextTypeList = value as IList<DataContextType>;
            if (contextTypeList == null)
            {
                // A value that is not an IList<DataContextType> gives null; an empty list gives an
                // empty string.
                return null;
            }
            
            var convert = new ContextTypeConverter();
            var output = new StringBuilder();

            bool isFirst = true;

            foreach (NamedSelectFromValue nameValue in convert.GetStandardValues())
            {
                var contextType = (DataContextType)nameValue.Value;

                // Every matching entry appends a name, so a type listed twice in the input appears
                // twice in the text.
                foreach (var inValue in contextTypeList)
                {
                    if (contextType == inValue)
                    {
                        // The flag puts separators only between names. For example, types whose
                        // names are A and B give "A, B", never ", A, B".
                        if (!isFirst)
                        {
                            output.Append(", ");
                        }
                        else
                        {
                            isFirst = false;
                        }
                        output.Append(nameValue.Name);
                    }
                }
            }

            return output.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
