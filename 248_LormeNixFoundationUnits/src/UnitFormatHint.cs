using System;
using System.Linq;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Defines a suitcase of metadata that can be used to format a unit.
	/// </summary>
	public sealed partial class UnitFormatHint<TMeasurementUnit> : IUnitFormatHint
		where TMeasurementUnit : struct, IComparable
	{
		private int? _precision;
		private DisplayFormat? _unitDisplayFormat;
		/// <summary>
		/// Kept non-null, so an empty id means no format was requested.
		/// </summary>
		private string _unitFormatId = string.Empty;
		private TMeasurementUnit? _measurementUnit;

		/// <summary>
		/// Initializes a new instance of the UnitFormatHint class.
		/// </summary>
		public UnitFormatHint()
		{
		}

		/// <summary>
		/// Initializes a new instance of the UnitFormatHint class from an existing unit.
		/// </summary>
		/// <param name="externalUnit">The unit parameters from which to derive the hint settings.</param>
		internal UnitFormatHint(ExternalUnit<TMeasurementUnit> externalUnit)
		{
			if (externalUnit == null)
				throw new ArgumentNullException("externalUnit");

			_measurementUnit = externalUnit.MeasurementUnit;
			_unitFormatId = externalUnit.UnitFormat.Id;
			// The provider fills in hint properties such as precision from the format string.
			externalUnit.UnitFormat.FormatProvider.ExtractHint(externalUnit.UnitFormat.FormatString, this);
		}

		/// <summary>
		/// Gets or sets a preferred precision.
		/// </summary>
		public int? Precision
		{
			get { return _precision; }
			set { _precision = value; }
		}

		/// <summary>
		/// Gets or sets a preferred unit display format.
		/// </summary>
		public DisplayFormat? UnitDisplayFormat
		{
			get { return _unitDisplayFormat; }
			set { _unitDisplayFormat = value; }
		}

		///<summary>
		/// Gets or sets a value indicating the desired measurement unit to use.
		/// </summary>
		public TMeasurementUnit? MeasurementUnit
		{
			get { return _measurementUnit; }
			set { _measurementUnit = value; }
		}

		/// <summary>
		/// Gets or sets an identifier for a unit format.
		/// </summary>
		public string UnitFormatId
		{
			get { return _unitFormatId; }
			set { _unitFormatId = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// Gets a value indicating the desired measurement unit to use.
		/// </summary>
		Enum IUnitFormatHint.MeasurementUnit
		{
			get { return _measurementUnit.HasValue ? _measurementUnit.Value as Enum : null; }
		}

		/// <summary>
		/// Applies the display hints to the specified unit in order to accentuate it.
		/// </summary>
		/// <param name="externalUnit">The ExternalUnit to have hints applied to.</param>
		/// <returns>The newly configured ExternalUnit.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="externalUnit"/> is null.</exception>
		public ExternalUnit<TMeasurementUnit> ApplyHints(ExternalUnit<TMeasurementUnit> externalUnit)
		{
			if (externalUnit == null)
				throw new ArgumentNullException("externalUnit");

			UnitFormat unitFormat;
			TMeasurementUnit measurementUnit;
			// The non-short-circuit | is needed so both checks always run and both out values are
			// assigned.
			if (GetUnitFormatWithHints(externalUnit, out unitFormat) | GetValidMeasurementUnit(externalUnit, unitFormat, out measurementUnit))
			{
				// A new unit with a fresh random id is created whenever either the format or the
				// unit changed.
				return new ExternalUnit<TMeasurementUnit>(Guid.NewGuid().ToString(), measurementUnit, unitFormat);
			}
			else
			{
				return externalUnit;
			}
		}

		IExternalUnit IUnitFormatHint.ApplyHints(IExternalUnit externalUnit)
		{
			if (externalUnit is ExternalUnit<TMeasurementUnit>)
				return ApplyHints((ExternalUnit<TMeasurementUnit>)externalUnit);

			if (externalUnit == null)
				throw new ArgumentNullException("externalUnit");

			UnitFormat unitFormat;
			if (GetUnitFormatWithHints(externalUnit, out unitFormat))
			{
				// Relies on the concrete type having a constructor taking id, measurement unit and
				// format, in that order.
				return (IExternalUnit)Activator.CreateInstance(externalUnit.GetType(), Guid.NewGuid().ToString(), externalUnit.MeasurementUnit, unitFormat);
			}

			return externalUnit;
		}

		internal static bool GetValidUnitFormat(string unitFormatId, IExternalUnit externalUnit, out UnitFormat unitFormat)
		{
			bool result = false;
			unitFormat = null;
			
			// An empty id, or one matching the current format, keeps the current format and
			// reports no change.
			if (!string.IsNullOrEmpty(unitFormatId) && externalUnit.UnitFormat.Id != unitFormatId)
			{
				unitFormat = UnitsAPI.Instance.GetUnitFormat(unitFormatId);
				if (unitFormat != null)
				{
					// The requested format has to be valid for this measurement type.
					if (externalUnit.MeasurementType != MeasurementType.Length && (unitFormat.FormatProvider is LormeNix.Foundation.Units.UnitFormatters.FISUnitFormatter))
					{
						unitFormat = externalUnit.UnitFormat;
						return false;
					}
					result = true;
				}
			}
			if (unitFormat == null)
			{
				unitFormat = externalUnit.UnitFormat;
			}
			return result;
		}

		internal UnitFormatHint<TMeasurementUnit> Clone()
		{
			// Shallow copy; all fields are values or an immutable string, so the clone is
			// independent.
			return (UnitFormatHint<TMeasurementUnit>)this.MemberwiseClone();
		}

		private bool GetUnitFormatWithHints(IExternalUnit externalUnit, out UnitFormat unitFormat)
		{
			bool result = UnitFormatHint<TMeasurementUnit>.GetValidUnitFormat(this._unitFormatId, externalUnit, out unitFormat);
			string formatString = unitFormat.FormatProvider.ApplyHint(unitFormat.FormatString, this);
			// Compared by reference-or-value string equality; a changed string gets a new format
			// under a fresh random id.
			if (formatString != unitFormat.FormatString)
			{
				unitFormat = new UnitFormat(Guid.NewGuid().ToString(), formatString, unitFormat.FormatProvider);
				result = true;
			}
			return result;
		}
	}
}
