using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Validation;

namespace LormeNix.Foundation.UI.Converters
{
	/// <summary>
	/// Turns one message line into text: a string stays as it is, and a BrokenRule gives its
	/// message, looked up in the global resources unless it is a message itself, formatted with its
	/// parameters.
	/// </summary>
	public class ErrorMessageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var brokenRule = value as BrokenRule;
			if (brokenRule == null)
			{
				return value == null ? string.Empty : value.ToString();
			}

			string message = brokenRule.IsMessage ? brokenRule.MessageOrMessageID : GlobalResources.GetString(brokenRule.MessageOrMessageID);
			return brokenRule.Parameters.Count == 0 ? message : string.Format(message, brokenRule.Parameters.ToArray<object>());
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
