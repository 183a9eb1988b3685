using LormeNix.Foundation.Units;
using System;
using System.Collections.Generic;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// The ICalculatorValue is the primary type that is used by the CalculatorPicker custom type converters.
	/// It provides the essential functionality for converting from display values to internal values and back
	/// again.
	/// </summary>
	public interface ICalculatorValue
	{
		/// <summary>
		/// Returns the raw internal value.
		/// </summary>
		Single InternalValue { get; }

		/// <summary>
		/// Returns whether this value represents a distance value.
		/// </summary>
		Boolean IsADistanceValue { get; }

		/// <summary>
		/// Returns the corresponding Unit for the display value.
		/// </summary>
		IExternalUnit DisplayStyle { get; }

		/// <summary>
		/// Converts a display string into the internal value.
		/// </summary>
		/// <param name="displayValue"></param>
		/// <returns></returns>
		Single ConvertFromDisplayToInternal(String displayValue);

		/// <summary>
		/// Converts an internal value into its display string.
		/// </summary>
		/// <param name="valueInInternalUnits"></param>
		/// <returns></returns>
		String ConvertFromInternalToDisplay(Single valueInInternalUnits);

		/// <summary>
		/// This is a list of standard string values.
		/// </summary>
		IEnumerable<Object> StandardValues { get; }
	}
}
