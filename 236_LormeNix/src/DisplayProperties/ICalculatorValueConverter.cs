using System;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// The ICalculatorValueConverter is the primary type that is used by the CalculatorPicker custom type converters.
	/// It provides the essential functionality for converting from display values to internal values and back
	/// again.
	/// </summary>
	public interface ICalculatorValueConverter
	{
		/// <summary>
		/// Converts an object from a display value to the internally stored value.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="info"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value);

		/// <summary>
		/// This method will take the internally stored value of the object and 
		/// convert it to return to the user.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destType"></param>
		/// <returns></returns>
		Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destType);

		/// <summary>
		/// States if decimals are allowed on the Value, only over ridden in distances at this time
		/// </summary>
		/// <returns></returns>
		Boolean AreDecimalsAllowed();

		/// <summary>
		/// The maximum length of the calculator digits. Only over ridden in distances at this time
		/// </summary>
		/// <returns></returns>
		Int32 GetMaxCalculatorDigits();
	}
}
