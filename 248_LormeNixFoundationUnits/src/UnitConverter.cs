using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Provides a mechanism for converting values from one unit to another.
	/// </summary>
	/// <typeparam name="TMeasurementUnit">The enumerator that describes the units of measure supported by this converter.</typeparam>
	/// <typeparam name="TMeasurementVariableType">The basic type used to store values, which can be either double, float, or decimal.</typeparam>
	public abstract partial class UnitConverter<TMeasurementUnit, TMeasurementVariableType> : IUnitConverter<TMeasurementVariableType>, IUnitConverter, ISupportsInternalUnits
		where TMeasurementUnit : struct, IComparable
		where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
	{
		private static readonly MeasurementType _measurementType;
		private TMeasurementUnit? _internalMeasurementUnit;

		/// <summary>
		/// Converts a value from one unit to another.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="originalMeasurementUnit">The unit the value is expressed in.</param>
		/// <param name="targetMeasurementUnit">The unit to convert the value to.</param>
		/// <returns>The converted value.</returns>
		public abstract TMeasurementVariableType Convert(TMeasurementVariableType value, TMeasurementUnit originalMeasurementUnit, TMeasurementUnit targetMeasurementUnit);

		/// <summary>
		/// Runs once per closed generic type; a failure here surfaces as a
		/// TypeInitializationException on first use of that converter type.
		/// </summary>
		static UnitConverter()
		{
			var valueType = typeof(TMeasurementVariableType);
			// Only double, float and decimal are accepted, even though the generic constraints
			// would admit other numeric structs.
			if (valueType != typeof(double) && valueType != typeof(float) && valueType != typeof(decimal))
			{
				throw new ArgumentException("A converter class can only be initialized with a measurement variable type of double, float, or decimal.");
			}

			// Enums cannot be expressed as a generic constraint here, so this is checked at run
			// time instead.
			if (!typeof(TMeasurementUnit).IsEnum)
			{
				throw new ArgumentException("A converter class can only be initialized with a measurement unit that is an enum.");
			}

			_measurementType = UnitsAPI.GetMeasurementType<TMeasurementUnit>();
		}

		/// <summary>
		/// Gets the type of measurement.
		/// </summary>
		public MeasurementType MeasurementType
		{
			get { return _measurementType; }
		}

		/// <summary>
		/// Gets the internal measurement unit.
		/// </summary>
		/// <exception>Thows an InvalidOperationException if the API has not been intialized to define its internal measurement unit.</exception>
		public TMeasurementUnit InternalMeasurementUnit
		{
			get
			{
				// The internal unit is only set through the internal setter; until then every
				// internal or external conversion throws.
				if (!_internalMeasurementUnit.HasValue)
				{
					throw new InvalidOperationException("The UnitsAPI has not been initialized to specify its internal units. Either call UnitsAPI.SetInternalUnits() or SystemInitializer.Initialize<LormeNix.Infrastructure.InfrastructureAPI.Initializer>()");
				}

				return _internalMeasurementUnit.Value;
			}
			internal set { _internalMeasurementUnit = value; }
		}

		/// <summary>
		/// Gets the internal measurement unit as an enumeration.
		/// </summary>
		/// <exception cref="InvalidOperationException">Thows an InvalidOperationException if the API has not been intialized to define its internal measurement unit.</exception>
		Enum ISupportsInternalUnits.InternalMeasurementUnit
		{
			// A boxed enum value is always an Enum, so this never yields null once the unit is
			// set.
			get { return this.InternalMeasurementUnit as Enum; }
			set { this.InternalMeasurementUnit = (TMeasurementUnit)(object)value; }
		}


		/// <summary>
		/// Converts a value from an external unit to the internal unit.
		/// </summary>
		/// <param name="externalValue">The value of the external measurement.</param>
		/// <param name="externalMeasurementUnit">The units of the external measurement.</param>
		/// <returns>The converted measurement value in internal units.</returns>
		public TMeasurementVariableType ConvertToInternal(TMeasurementVariableType externalValue, TMeasurementUnit externalMeasurementUnit)
		{
			return this.Convert(externalValue, externalMeasurementUnit, this.InternalMeasurementUnit);
		}

		/// <summary>
		/// Converts a value from the internal unit to an external unit.
		/// </summary>
		/// <param name="internalValue">The value of the internal measurement.</param>
		/// <param name="externalMeasurementUnit">The format of the external measurement.</param>
		/// <returns>The converted measurement value.</returns>
		public TMeasurementVariableType ConvertToExternal(TMeasurementVariableType internalValue, TMeasurementUnit externalMeasurementUnit)
		{
			return this.Convert(internalValue, this.InternalMeasurementUnit, externalMeasurementUnit);
		}

		/// <summary>
		/// Parses an external unit string into the value & unit without performing any additional conversions.
		/// </summary>
		/// <param name="stringValue">The string value to parse.</param>
		/// <param name="value">The value that was successfully parsed; otherwise the default value.</param>
		/// <param name="measurementUnit">The unit of measurement that was successfully parsed; otherwise the default unit.</param>
		/// <returns>True on success.</returns>
		public bool TryParse(string stringValue, out TMeasurementVariableType value, ref TMeasurementUnit measurementUnit)
		{
			// Empty or whitespace input fails before the input formats are looked up;
			// measurementUnit is left unchanged.
			if (string.IsNullOrWhiteSpace(stringValue))
			{
				value = default(TMeasurementVariableType);
				return false;
			}

			// The formats are chosen from the caller's unit, which also acts as the fallback when
			// the text carries no unit.
			var unitFormats = UnitsAPI.Instance.GetValidInputFormats<TMeasurementUnit>(measurementUnit);
			return this.TryParse(stringValue, out value, ref measurementUnit, unitFormats);
		}

		/// <summary>
		/// Converts an external unit value to the internal value.
		/// </summary>
		/// <param name="stringValue">The external unit value.</param>
		/// <param name="measurementUnitHint">Defines a hint toward the measurement unit, in case the incoming value is ambiguous.</param>
		/// <param name="value">The internal value; or the default value if the convertion was unsuccessful.</param>
		/// <returns>True if the conversion was successful; otherwise false.</returns>
		public bool ConvertToInternal(string stringValue, TMeasurementUnit measurementUnitHint, out TMeasurementVariableType value)
		{
			if (string.IsNullOrWhiteSpace(stringValue))
			{
				value = default(TMeasurementVariableType);
				return false;
			}

			var unitFormats = UnitsAPI.Instance.GetValidInputFormats<TMeasurementUnit>(measurementUnitHint);
			return this.ConvertToInternal(stringValue, measurementUnitHint, unitFormats, out value);
		}

		/// <summary>
		/// Converts an external string value to the API's internal representation.
		/// </summary>
		/// <param name="stringValue">The value to convert.</param>
		/// <param name="externalUnit">Specifies the unittype.</param>
		/// <param name="value">The internal value or zero, if not valid.</param>
		/// <returns>True, if the conversion was succesful; false, otherwise.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="externalUnit"/> is null.</exception>
		public bool ConvertToInternal(string stringValue, ExternalUnit<TMeasurementUnit> externalUnit, out TMeasurementVariableType value)
		{
			// A null unit throws, but blank text returns false; the two are treated differently on
			// purpose of the documented contract.
			if (externalUnit == null)
				throw new ArgumentNullException("externalUnit");

			if (string.IsNullOrWhiteSpace(stringValue))
			{
				value = default(TMeasurementVariableType);
				return false;
			}

			return this.ConvertToInternal(stringValue, externalUnit.MeasurementUnit, UnitsAPI.Instance.GetValidInputFormats(externalUnit), out value);
		}

		/// <summary>
		/// Converts an external unit using the specified unit format.
		/// </summary>
		/// <remarks>
		/// <para>This is particularly useful in parsing a series of unit descriptors.</para>
		/// <para>Typically, this is done by taking the output of the UnitsAPI's GetValidInputFormats method, and then passing the result here on repeated calls.</para>
		/// </remarks>
		/// <param name="stringValue">The value to convert.</param>
		/// <param name="measurementUnit">The current measurement unit.</param>
		/// <param name="unitFormats">The unit formats to use in the conversion.</param>
		/// <param name="value">The converted value.</param>
		/// <returns>True if the conversion was successful; otherwise false.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="unitFormats"/> is null.</exception>
		public bool ConvertToInternal(string stringValue, TMeasurementUnit measurementUnit, IEnumerable<UnitFormat> unitFormats, out TMeasurementVariableType value)
		{
			if (unitFormats == null)
				throw new ArgumentNullException("unitFormats");

			// value stays at its default when the text is a lone sign, which still reports
			// success.
			value = default(TMeasurementVariableType);
			bool parsed = true;
			// A single +/- in a string can get converted differently from a single numeric character;
			// for example, if the string does not specify a unit, then the default is used to parse it into a number.
			// The default unit could be fractional feet, and "-" might get parsed into -0 feet
			if (stringValue != "-" && stringValue != "+")
			{
				// measurementUnit is passed by ref, so it holds the unit found in the text before
				// converting to internal units.
				parsed = this.TryParse(stringValue, out value, ref measurementUnit, unitFormats);
				if (parsed)
					value = this.ConvertToInternal(value, measurementUnit);
			}

			return parsed;
		}

		/// <summary>
		/// Converts an internal value to an external unit descriptor.
		/// </summary>
		/// <param name="internalValue">The value to convert.</param>
		/// <param name="externalUnit">The unit to format the value with.</param>
		/// <param name="hint">An optional hint for formatting the unit.</param>
		/// <returns>The string representation of the value.</returns>
		public string ConvertToExternal(TMeasurementVariableType internalValue, ExternalUnit<TMeasurementUnit> externalUnit, IUnitFormatHint hint = null)
		{
			if (externalUnit == null) throw new ArgumentNullException("externalUnit");

			// Without a hint, the unit's own format and measurement unit are used unchanged.
			UnitFormat unitFormat = externalUnit.UnitFormat;
			TMeasurementUnit measurementUnit = externalUnit.MeasurementUnit;
			if (hint != null)
			{
				// The return value is ignored; unitFormat always comes back non-null, falling back
				// to the unit's own format.
				UnitFormatHint<TMeasurementUnit>.GetValidUnitFormat(hint.UnitFormatId, externalUnit, out unitFormat);
				var typedHint = hint as UnitFormatHint<TMeasurementUnit>;
				// Only a hint typed for the same unit enum can change the measurement unit; other
				// hints can affect the format only.
				if (typedHint != null)
					typedHint.GetValidMeasurementUnit(externalUnit, unitFormat, out measurementUnit);
			}
			// The value is converted to the chosen display unit first, so the formatter receives a
			// value already in that unit.
			return externalUnit.Format(this.ConvertToExternal(internalValue, measurementUnit), measurementUnit, unitFormat, hint);
		}

		bool IUnitConverter<TMeasurementVariableType>.ConvertToInternal(string stringValue, IExternalUnit externalUnit, out TMeasurementVariableType value)
		{
			// A unit of a different generic type becomes null here and so triggers the
			// ArgumentNullException of the typed overload.
			return this.ConvertToInternal(stringValue, externalUnit as ExternalUnit<TMeasurementUnit>, out value);
		}

		string IUnitConverter<TMeasurementVariableType>.ConvertToExternal(TMeasurementVariableType internalValue, IExternalUnit externalUnit, IUnitFormatHint hint)
		{
			return this.ConvertToExternal(internalValue, externalUnit as ExternalUnit<TMeasurementUnit>, hint);
		}

		object IUnitConverter.Convert(object value, Enum originalMeasurementUnit, Enum targetMeasurementUnit)
		{
			// ChangeType follows the current culture for strings and throws on values that cannot
			// become the value type.
			var typedValue = (TMeasurementVariableType)System.Convert.ChangeType(value, typeof(TMeasurementVariableType));
			return ((IUnitConverter<TMeasurementVariableType>)this).Convert(typedValue, originalMeasurementUnit, targetMeasurementUnit);
		}

		object IUnitConverter.ConvertToInternal(object externalValue, Enum externalMeasurementUnit)
		{
			var typedValue = (TMeasurementVariableType)System.Convert.ChangeType(externalValue, typeof(TMeasurementVariableType));
			return ((IUnitConverter<TMeasurementVariableType>)this).ConvertToInternal(typedValue, externalMeasurementUnit);
		}

		object IUnitConverter.ConvertToExternal(object internalValue, Enum externalMeasurementUnit)
		{
			var typedValue = (TMeasurementVariableType)System.Convert.ChangeType(internalValue, typeof(TMeasurementVariableType));
			return ((IUnitConverter<TMeasurementVariableType>)this).ConvertToExternal(typedValue, externalMeasurementUnit);
		}

		bool IUnitConverter.TryParse(string stringValue, out object value, ref Enum measurementUnit)
		{
			TMeasurementVariableType typedValue;
			var result = ((IUnitConverter<TMeasurementVariableType>)this).TryParse(stringValue, out typedValue, ref measurementUnit);
			// A failed parse gives a null object rather than a boxed default.
			value = result ? typedValue : null;
			return result;
		}

		bool IUnitConverter.ConvertToInternal(string stringValue, Enum measurementUnitHint, out object value)
		{
			TMeasurementVariableType typedValue;
			var result = ((IUnitConverter<TMeasurementVariableType>)this).ConvertToInternal(stringValue, measurementUnitHint, out typedValue);
			value = result ? typedValue : null;
			return result;
		}

		bool IUnitConverter.ConvertToInternal(string stringValue, IExternalUnit externalUnit, out object value)
		{
			TMeasurementVariableType typedValue;
			var result = ((IUnitConverter<TMeasurementVariableType>)this).ConvertToInternal(stringValue, externalUnit, out typedValue);
			value = result ? typedValue : null;
			return result;
		}

		bool IUnitConverter.ConvertToInternal(string stringValue, Enum measurementUnitHint, IEnumerable<UnitFormat> unitFormats, out object value)
		{
			TMeasurementVariableType typedValue;
			var result = ((IUnitConverter<TMeasurementVariableType>)this).ConvertToInternal(stringValue, measurementUnitHint, unitFormats, out typedValue);
			value = result ? typedValue : null;
			return result;
		}

		string IUnitConverter.ConvertToExternal(object internalValue, IExternalUnit externalUnit, IUnitFormatHint hint)
		{
			if (internalValue == null)
				throw new ArgumentNullException("internalValue");
			var s = internalValue as string;
			// Blank strings are formatted as zero, while null throws.
			if (s != null && string.IsNullOrWhiteSpace(s))
				internalValue = "0";
			var typedValue = (TMeasurementVariableType)System.Convert.ChangeType(internalValue, typeof(TMeasurementVariableType));
			return ((IUnitConverter<TMeasurementVariableType>)this).ConvertToExternal(typedValue, externalUnit, hint);
		}
	}
}
