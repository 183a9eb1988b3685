/*
 * Turns a list of data context types into localized named entries for a picker. A "none" entry can
 * be placed first, depending on the parameter. Any value that is not an IList<DataContextType>
 * yields null.
 */
namespace LormeNix.Reporting.View.Converters;

using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

[ValueConversion(typeof(IList<DataContextType>), typeof(IList<NamedSelectFromValue>))]
public class SupportedContextTypesConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (!(value is IList<DataContextType>))
		{
			return null;
		}

		IList<DataContextType> contextTypes = value as IList<DataContextType>;

		// The parameter is read as a bool, without regard to case, so "True" or "true" adds the
		// none entry. A null or unparsable parameter means no none entry.
		if (!bool.TryParse(parameter as string, out bool addNoneOption))
		{
			addNoneOption = false;
		}

		// Build the new source value as a list
		List<NamedSelectFromValue> newContextTypes = [];
		if (addNoneOption)
		{
			// Adding the null entry before the localized types puts it at the top of the list.
			newContextTypes.Add(BaseNamedValueConverter.NullValue);
		}

		newContextTypes.AddRange(ReportingEntityHelper.BuildLocalizedContextTypes(contextTypes, ContextTypeConverter.LocalizedValues));
		return newContextTypes;
	}

	public object ConvertBack(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
