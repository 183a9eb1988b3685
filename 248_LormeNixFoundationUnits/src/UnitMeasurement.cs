using System;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Represents a measurement value in a particular unit of measure.
	/// </summary>
	internal sealed class UnitMeasurement
	{
		private readonly object _value;
		private readonly Enum _units;
		private readonly IUnitFormatHint _hint;

		/// <summary>
		/// Constructs a new instance of the unit measurement class.
		/// </summary>
		/// <param name="value">The value of the measurement.</param>
		/// <param name="units">The unit type of the measurement.</param>
		/// <param name="hint">A format hint.</param>
		public UnitMeasurement(object value, Enum units, IUnitFormatHint hint)
		{
			_value = value;
			_units = units;
			_hint = hint;
		}

		/// <summary>
		/// Gets the value for this unit measurement.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Gets the unit type for this measurement.
		/// </summary>
		public Enum Units
		{
			get { return _units; }
		}

		/// <summary>
		/// Gets the unit format hints to use when formatting this measurement.
		/// </summary>
		public IUnitFormatHint Hint
		{
			get { return _hint; }
		}
	}
}
