/*
 * Binds a three-state bool? to a set of check controls, one per state. Each control passes "Yes",
 * "No" or "Auto" as its parameter.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.Windows;
using System.Windows.Data;

public class IsUsedInQueryToIsCheckedConverter : IValueConverter
{
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// An unset source leaves every control unchecked.
		if (value != DependencyProperty.UnsetValue)
		{
			bool? isUsedInQuery = (bool?)value;
			string requestedValue = parameter as string;

			if (!isUsedInQuery.HasValue)
			{
				// Null stands for automatic, so only the "Auto" control is checked.
				return requestedValue == "Auto";
			}
			else if (isUsedInQuery.Value)
			{
				return requestedValue == "Yes";
			}
			else
			{
				return requestedValue == "No";
			}
		}

		return false;
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// The result depends only on the parameter. The incoming check state is tested only
		// against UnsetValue, and any parameter other than "Yes" or "No" yields null.
		if (value != DependencyProperty.UnsetValue)
		{
			string requestedValue = parameter as string;
			bool? isUsedInQuery;

			if (requestedValue == "Yes")
			{
				isUsedInQuery = true;
			}
			else if (requestedValue == "No")
			{
				isUsedInQuery = false;
			}
			else
			{
				isUsedInQuery = null;
			}

			return isUsedInQuery;
		}

		return DependencyProperty.UnsetValue;
	}

	#endregion
}
