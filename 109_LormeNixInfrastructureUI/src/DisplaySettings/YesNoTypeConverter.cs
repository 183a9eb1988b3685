/*
 * Boolean converter that also reads the localized "No" and "Yes" resource strings, ignoring case
 * under the given culture.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	public class YesNoTypeConverter : BooleanConverter
	{
		private static readonly string[] _values = new string[]
		{
			Resource.Boolean_No,
			Resource.Boolean_Yes
		};

		public static IEnumerable<string> BooleanValues { get { return _values; } }

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var stringValue = value.ToString();

			// Index 0 is the "No" text, giving false, and index 1 is "Yes", giving true. Any other
			// text, for example "True", falls through to BooleanConverter.
			if (string.Compare(stringValue, _values[0], true, culture) == 0)
			{
				return false;
			}

			if (string.Compare(stringValue, _values[1], true, culture) == 0)
			{
				return true;
			}

			return base.ConvertFrom(context, culture, value);
		}
	}
}
