using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.Units
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class ExternalUnitAttribute : Attribute
	{
		/// <summary>
		/// The unit is cached lazily for the standard-format constructor. It is built eagerly for
		/// the custom-formatter constructor.
		/// </summary>
		private IExternalUnit _externalUnit;	// this would be temporal coupling.  Only gets loaded the first time you request it.
		private readonly string _referenceId;
		private readonly Enum _measurementUnit;
		private readonly MeasurementType _measurementType;

		/// <summary>
		/// This constructor defers to a scheme: the unit is looked up by measurement type and name
		/// in whatever scheme is passed, and it is never cached.
		/// </summary>
		public ExternalUnitAttribute(MeasurementType measurementType, string externalUnitId)
		{
			if (externalUnitId == null)
			{
				throw new ArgumentNullException(nameof(externalUnitId));
			}

			_measurementType = measurementType;
			_referenceId = externalUnitId;
		}

		/// <summary>
		/// This case uses a standard unit format
		/// </summary>
		/// <param name="measurementUnit">The measurement unit.</param>
		/// <param name="unitFormatId">the identifier for a built in unit format (such as <see cref="StandardUnitFormats.StandardSymbol"/>)</param>
		/// <exception cref="System.ArgumentException">Parameter must be an enum - measurementUnit</exception>
		public ExternalUnitAttribute(object measurementUnit, string unitFormatId = StandardUnitFormats.StandardSymbol)
		{
			_measurementUnit = measurementUnit as Enum;
			if (_measurementUnit == null)
			{
				throw new ArgumentException("Parameter must be an enum", nameof(measurementUnit));
			}

			if (string.IsNullOrWhiteSpace(unitFormatId))
			{
				throw new ArgumentNullException(nameof(unitFormatId));
			}

			_referenceId = unitFormatId;
		}

		/// <summary>
		/// This case uses a custom formatter for a measurement unit
		/// </summary>
		/// <param name="measurementUnit">The measurement unit.</param>
		/// <param name="formatString">String used to describe formatting.</param>
		/// <param name="unitFormatterType">Type of unit formatter.</param>
		/// <exception cref="ArgumentException">
		/// Parameter must be an enum - measurementUnit
		/// or
		/// Parameter type must derive from {0}.
		/// </exception>
		public ExternalUnitAttribute(object measurementUnit, string formatString, Type unitFormatterType)
		{
			_measurementUnit = measurementUnit as Enum;
			if (_measurementUnit == null)
			{
				throw new ArgumentException("Parameter must be an enum", nameof(measurementUnit));
			}

			if (string.IsNullOrWhiteSpace(formatString))
			{
				throw new ArgumentNullException(nameof(formatString));
			}

			if (unitFormatterType == null)
			{
				throw new ArgumentNullException(nameof(unitFormatterType));
			}

			if (typeof(IUnitFormatProvider).IsAssignableFrom(unitFormatterType) == false)
			{
				throw new ArgumentException($"Parameter type must derive from {typeof(IUnitFormatProvider)}.", nameof(unitFormatterType));
			}

			// unitFormatterType must have a public parameterless constructor, or Activator throws.
			IUnitFormatProvider unitFormatProvider = (IUnitFormatProvider)Activator.CreateInstance(unitFormatterType);
			// A GUID id marks the format as custom. GetLocalizedStringForUnitFormat relies on this
			// to pick the CustomFIS text.
			UnitFormat unitFormat = new UnitFormat(Guid.NewGuid().ToString(), formatString, unitFormatProvider);
			_externalUnit = CreateExternalUnit(unitFormat);
		}

		/// <summary>
		/// This resolves against the current scheme at the moment of each read.
		/// </summary>
		public IExternalUnit ExternalUnit => GetExternalUnit(UnitsAPI.Instance.CurrentUnitScheme);

		public IExternalUnit GetExternalUnit(UnitScheme scheme)
		{
			if (scheme == null)
			{
				throw new ArgumentNullException(nameof(scheme));
			}

			// If the format id is not registered, nothing is cached and null is returned. The
			// lookup is then retried on the next call.
			if (_externalUnit == null)
			{
				if (_measurementUnit != null)
				{
					UnitFormat unitFormat = UnitsAPI.Instance.GetUnitFormat(_referenceId);
					if(unitFormat != null)
					{
						_externalUnit = CreateExternalUnit(unitFormat);
					}
				}
				else
				{
					// Scheme-based units are not cached, because the result depends on the scheme
					// passed in.
					return scheme.GetExternalUnit(_measurementType, _referenceId);
				}
			}

			return _externalUnit;
		}

		private IExternalUnit CreateExternalUnit(UnitFormat unitFormat)
		{
			// Builds the closed generic ExternalUnit<T> type from the runtime type of the enum.
			return (IExternalUnit)Activator.CreateInstance(typeof(ExternalUnit<>).MakeGenericType(_measurementUnit.GetType()), Guid.NewGuid().ToString(), _measurementUnit, unitFormat);
		}
	}
}
