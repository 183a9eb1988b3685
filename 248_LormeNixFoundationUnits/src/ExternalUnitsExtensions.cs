/*
 * Maps members of the ExternalUnits enum to external units and back, per unit scheme. The static
 * constructor reads the ExternalUnitAttribute of every enum member and resolves it in each
 * registered scheme. From that it fills a forward table of measurement type and name, and a
 * reverse table keyed by scheme name, measurement type and unit name. ToExternalUnit resolves the
 * stored key in the scheme it is given. ToEnum looks a unit up by name and otherwise falls back to
 * matching its measurement unit and format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.Units
{
	[Obsolete("These extensions are only used to facilitate mapping between an IExternalUnit object and an ExternalUnits enum.")]
	public static class ExternalUnitsExtensions
	{
		/// <summary>
		/// Only the first scheme's result is stored for each member; the key is resolved again in
		/// whichever scheme a caller passes.
		/// </summary>
		private static readonly Dictionary<ExternalUnits, ExternalUnitKey> _lookupDictionary;
		private static readonly Dictionary<string, Dictionary<MeasurementType, Dictionary<string, ExternalUnits>>> _reverseLookupDictionary;

		static ExternalUnitsExtensions()
		{
			_lookupDictionary = new Dictionary<ExternalUnits, ExternalUnitKey>();
			_reverseLookupDictionary = new Dictionary<string, Dictionary<MeasurementType, Dictionary<string, ExternalUnits>>>();

			// The public static fields of an enum are its members.
			foreach (FieldInfo fieldInfo in typeof(ExternalUnits).GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				ExternalUnits externalUnitEnum = (ExternalUnits)fieldInfo.GetValue(null);
				ExternalUnitAttribute attribute = ReflectionHelper.GetCustomAttribute<ExternalUnitAttribute>(fieldInfo);
				if (attribute != null)
				{
					foreach (UnitScheme scheme in UnitsAPI.Instance.UnitSchemes)
					{
						IExternalUnit externalUnit = attribute.GetExternalUnit(scheme);

						// Forward lookup
						if (!_lookupDictionary.ContainsKey(externalUnitEnum))
						{
							_lookupDictionary.Add(
								externalUnitEnum,
								new ExternalUnitKey(externalUnit.MeasurementType, externalUnit.Name));
						}

						// Reverse lookup
						Dictionary<MeasurementType, Dictionary<string, ExternalUnits>> schemeDictionary;
						if (!_reverseLookupDictionary.TryGetValue(scheme.Name, out schemeDictionary))
						{
							schemeDictionary = new Dictionary<MeasurementType, Dictionary<string, ExternalUnits>>();
							_reverseLookupDictionary.Add(scheme.Name, schemeDictionary);
						}

						Dictionary<string, ExternalUnits> measurementTypeDictionary;
						if (!schemeDictionary.TryGetValue(externalUnit.MeasurementType, out measurementTypeDictionary))
						{
							measurementTypeDictionary = new Dictionary<string, ExternalUnits>();
							schemeDictionary.Add(externalUnit.MeasurementType, measurementTypeDictionary);
						}

						// When two members resolve to the same name in a scheme, the first one
						// reached keeps that name.
						if (!measurementTypeDictionary.ContainsKey(externalUnit.Name))
						{
							measurementTypeDictionary.Add(externalUnit.Name, externalUnitEnum);
						}
					}
				}
				else
				{
					// Throwing here makes the type initializer fail, so every later use of this
					// class raises TypeInitializationException.
					throw new NotImplementedException($"'{externalUnitEnum}' on enum '{typeof(ExternalUnits).Name}' must be decorated with an {typeof(ExternalUnitAttribute).Name}");
				}
			}
		}

		/// <summary>
		/// Guarantees that the static constructor has run for  this class.  This makes sure we have the reverse lookup requests that get kicked off
		/// in the <see cref="ExternalUnitAttribute"/> maintain their order.
		/// </summary>
		internal static void Initialize()
		{
			// do nothing.  Just trigger static constructor
		}

		public static IExternalUnit ToExternalUnit(this ExternalUnits value)
		{
			return ToExternalUnit(value, UnitsAPI.Instance.CurrentUnitScheme);
		}

		public static IExternalUnit ToExternalUnit(this ExternalUnits value, UnitScheme unitScheme)
		{
			ExternalUnitKey key;
			if (_lookupDictionary.TryGetValue(value, out key))
			{
				return unitScheme.GetExternalUnit(key.MeasurementType, key.Name);
			}

			// Reached only for a value with no entry, such as an integer cast to the enum that
			// names no member.
			return null;
		}

		public static ExternalUnits? ToEnum(this IExternalUnit externalUnit)
		{
			return ToEnum(externalUnit, UnitsAPI.Instance.CurrentUnitScheme);
		}

		public static ExternalUnits? ToEnum(this IExternalUnit externalUnit, UnitScheme unitScheme)
		{
			Dictionary<MeasurementType, Dictionary<string, ExternalUnits>> schemeDictionary;
			Dictionary<string, ExternalUnits> measurementTypeDictionary;
			if (_reverseLookupDictionary.TryGetValue(unitScheme.Name, out schemeDictionary) &&
				schemeDictionary.TryGetValue(externalUnit.MeasurementType, out measurementTypeDictionary))
			{
				ExternalUnits externalUnitEnum;

				if (measurementTypeDictionary.TryGetValue(externalUnit.Name, out externalUnitEnum))
				{
					return externalUnitEnum;
				}

				// fall back and see if we can find a matching measurement unit and unit format in any of the external units
				// in the scheme passed in
				foreach (ExternalUnits val in measurementTypeDictionary.Values.OrderBy((val) => val))
				{
					IExternalUnit externalUnitFromValue = ToExternalUnit(val, unitScheme);
					if (externalUnit.MeasurementUnit.Equals(externalUnitFromValue.MeasurementUnit) && externalUnit.UnitFormat == externalUnitFromValue.UnitFormat)
					{
						return val;
					}
				}
			}

			// Also reached when the scheme or the measurement type has no table.
			return null;
		}
	}
}
