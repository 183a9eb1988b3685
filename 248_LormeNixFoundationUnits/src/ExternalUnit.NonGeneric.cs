using System;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Builds ExternalUnit&lt;T&gt; when the enum type is known only at run time.
	/// </summary>
	public static class ExternalUnit
	{
		/// <summary>
		/// Creates an external unit
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="measurementType">Type of the measurement.</param>
		/// <param name="measurementUnit">The measurement unit.</param>
		/// <param name="unitFormat">The unit format.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">
		/// name
		/// or
		/// measurementUnit
		/// or
		/// unitFormat
		/// </exception>
		public static IExternalUnit Create(string name, MeasurementType measurementType, Enum measurementUnit, UnitFormat unitFormat)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentNullException(nameof(name));
			}
			if (measurementUnit == null)
			{
				throw new ArgumentNullException(nameof(measurementUnit));
			}
			if (unitFormat == null)
			{
				throw new ArgumentNullException(nameof(unitFormat));
			}

			// The unit must belong to measurementType, so the generic type built below accepts
			// measurementUnit.
			if (UnitsAPI.GetMeasurementType(measurementUnit) != measurementType)
			{
				throw new ArgumentException($"The measurement unit '{measurementUnit}' is incompatible with the " +
				                            $"measurement type of '{measurementType}'.", nameof(measurementUnit));
			}

			// Relies on GetMeasurementUnit returning the exact enum type of measurementUnit.
			return (IExternalUnit)Activator.CreateInstance(typeof(ExternalUnit<>).MakeGenericType(UnitsAPI.GetMeasurementUnit(measurementType)), name, measurementUnit, unitFormat);
		}
	}
}
