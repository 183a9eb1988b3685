/*
 * Pairs a name with a measurement unit enum value and a UnitFormat, and formats values by handing
 * a UnitMeasurement to that format's provider. Precision and UnitDisplayFormat come from a
 * UnitFormatHint that is created on first use and bound to this instance. GetHint gives callers
 * either a clone of that hint or a new unbound one.
 */
using System;

namespace LormeNix.Foundation.Units
{
	public sealed class ExternalUnit<TMeasurementUnit> : IExternalUnit
		where TMeasurementUnit : struct, IComparable
	{
		private readonly string _name;
		private readonly UnitFormat _unitFormat;
		private readonly TMeasurementUnit _measurementUnit;
		/// <summary>
		/// Computed once per closed generic type when the type is first used, so UnitsAPI must know
		/// TMeasurementUnit by then.
		/// </summary>
		private static readonly MeasurementType _measurementType = UnitsAPI.GetMeasurementType<TMeasurementUnit>();

		/// <summary>
		/// Pairs a name with a unit and the format that shows it.
		/// </summary>
		public ExternalUnit(string name, TMeasurementUnit measurementUnit, UnitFormat unitFormat)
		{
			if (string.IsNullOrWhiteSpace(name))
				throw new ArgumentNullException(nameof(name));

			_name = name;
			_measurementUnit = measurementUnit;
			_unitFormat = unitFormat ?? throw new ArgumentNullException(nameof(unitFormat));
		}

		public MeasurementType MeasurementType => _measurementType;
		public string Name => _name;
		public UnitFormat UnitFormat => _unitFormat;

		Enum IExternalUnit.MeasurementUnit => _measurementUnit as Enum;

		public TMeasurementUnit MeasurementUnit => _measurementUnit;

		public int? Precision => Hint.Precision;

		public DisplayFormat? UnitDisplayFormat => Hint.UnitDisplayFormat;

		public string Format(object value)
		{
			// Passes no hint, so the formatter gets only the value and this unit's enum value.
			return this.Format(value, _measurementUnit, _unitFormat, null);
		}

		public UnitFormatHint<TMeasurementUnit> GetHint(bool populateWithCurrentConfigurations = false)
		{
			return populateWithCurrentConfigurations ? Hint.Clone() : new UnitFormatHint<TMeasurementUnit>();
		}

		IUnitFormatHint IExternalUnit.GetHint(bool populateWithCurrentConfigurations)
		{
			return GetHint(populateWithCurrentConfigurations);
		}

		internal string Format(object value, TMeasurementUnit measurementUnit, UnitFormat unitFormat, IUnitFormatHint hint)
		{
			var formatProvider = unitFormat.FormatProvider;
			// The provider serves both as the formatter and as the IFormatProvider handed back to
			// it.
			return formatProvider.Format(unitFormat.FormatString, new UnitMeasurement(value, measurementUnit as Enum, hint), formatProvider);
		}

		private UnitFormatHint<TMeasurementUnit> _hint;

		private UnitFormatHint<TMeasurementUnit> Hint => _hint ?? (_hint = new UnitFormatHint<TMeasurementUnit>(this));
	}
}
