/*
 * Extends the base switch converter by putting the converter parameter, converted to the target
 * type, second in the value list and passing no parameter on.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	/// <summary>
	/// Specialized version of SwitchValueMultiConvert that accepts a default result value.
	/// </summary>
	public class SwitchValueOrDefaultMultiConverter : SwitchValueMultiConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var valueList = new List<object>();
			if (values != null)
				valueList.AddRange(values);

			if (parameter != null)
			{
				// ChangeType throws if the parameter cannot become targetType; for example, the
				// string "abc" cannot become an Int32.
				object insertValue = System.Convert.ChangeType(parameter, targetType);
				// Inserting at index 1 needs at least one bound value, because an empty list makes
				// Insert throw.
				valueList.Insert(1, insertValue);
			}

			return base.Convert(valueList.ToArray(), targetType, null, culture);
		}
	}
}
