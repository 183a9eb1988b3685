/*
 * Builds a tooltip from a resource key, looked up through the global resources, and a field label.
 * The label goes in a placeholder if there is one, in front as a prefix if the text has no colon,
 * or is left out otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Projects.UI.Converters
{
	public class UniqueFieldToolTipConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Member

		public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(value[0] as string))
				return string.Empty;
			// If no resource is found, the key itself is used as the text.
			string returnValue = GlobalResources.GetString(value[0] as string);

			if (string.IsNullOrEmpty(returnValue))
				returnValue = value[0] as string;

			// For example, the text "{0} must be unique" with the label Code becomes "Code: must
			// be unique".
			if (returnValue.Contains(@"{0}"))
				return string.Format(returnValue, value[1] + ":");

			// if the DisplayName already contains a colon, we don't need to do anything
			if (returnValue.Contains(":"))
				return returnValue;
			// For example, the label Code and the text Reference give "Code: Reference".
			return string.Format("{0}: {1}", value[1], returnValue);
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Method is not supported.");
		}

		#endregion
	}
}
