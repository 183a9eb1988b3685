/*
 * The first bound value chooses which of the remaining bound values passes through. The shared
 * decoder turns bool, nullable bool, int or uint into that index and is also used by
 * SwitchValueConverter. An index that cannot be decoded, or is out of range, yields DoNothing.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.Globalization;
using System.Windows.Data;

public class SwitchValueMultiConverter : IMultiValueConverter
{
	/// <summary>
	/// Decodes false as 0, true as 1, null as 2 and an integer as itself. Any other type gives -1,
	/// which callers reject.
	/// </summary>
	internal static int DecodeControlValue(object controlValue)
	{
		if (controlValue is bool)
		{
			return (bool)controlValue == false ? 0 : 1;
		}

		// A boxed non-null bool never reaches this line, so this branch effectively handles null,
		// giving index 2.
		if (controlValue == null || controlValue is bool?)
		{
			bool? nullBool = (bool?)controlValue;
			return nullBool.HasValue ? (nullBool.Value == false ? 0 : 1) : 2;
		}

		if (controlValue is int)
		{
			return (int)controlValue;
		}

		if (controlValue is uint)
		{
			return (int)(uint)controlValue;
		}

		return -1;
	}

	public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		object result = Binding.DoNothing;
		if (values.Length > 1)
		{
			int switchIndex = DecodeControlValue(values[0]);
			int numOptions = values.Length - 1;
			// For example, values {1, A, B} give 2 options, and index 1 selects B.
			if (switchIndex >= 0 && switchIndex < numOptions)
			{
				result = values[switchIndex + 1];
			}
		}

		return result;
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		object[] result = new object[targetTypes.Length];
		// Every source is left untouched, so this binding never writes back.
		for (int i = 0; i < targetTypes.Length; ++i)
		{
			result[i] = Binding.DoNothing;
		}

		return result;
	}
}
