/*
 * Picks one token from a semicolon-separated parameter, using an index decoded from the bound
 * value, and converts it to the target type. For example, true with "Left;Right" gives index 1, so
 * "Right". ConvertBack does the reverse and returns the position of the token that matches the
 * value.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class SwitchValueConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		int index = SwitchValueMultiConverter.DecodeControlValue(value);
		if (index >= 0 && parameter != null)
		{
			var toks = parameter.ToString().Split(';');
			if (index < toks.Length)
			{
				// An empty or blank token means "leave the target unchanged" for that index.
				if (string.IsNullOrWhiteSpace(toks[index]))
				{
					return Binding.DoNothing;
				}

				// Enum targets are parsed by member name. Other targets go through ChangeType with
				// the invariant culture, so numbers are read the same way in any locale.
				return targetType.IsEnum
					? System.Enum.Parse(targetType, toks[index])
					: System.Convert.ChangeType(toks[index], targetType, CultureInfo.InvariantCulture);
			}
		}

		return Binding.DoNothing;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (parameter != null && value != null)
		{
			var key = value.ToString();
			var toks = parameter.ToString().Split(';');
			// The first token that matches wins, so duplicate tokens always map back to the lower
			// index.
			for (int i = 0; i < toks.Length; ++i)
			{
				if (toks[i] == key)
				{
					// Bool targets reverse DecodeControlValue: position 0 gives false, 1 gives
					// true, 2 gives null. Other targets get the position itself, converted to the
					// target type.
					if (targetType == typeof(bool?) || targetType == typeof(bool))
					{
						switch (i)
						{
							case 0:
								return false;
							case 1:
								return true;
							case 2:
								return null;
							default:
								return Binding.DoNothing;
						}
					}
					else
					{
						return System.Convert.ChangeType(i, targetType, CultureInfo.InvariantCulture);
					}
				}
			}
		}

		return Binding.DoNothing;
	}
}
