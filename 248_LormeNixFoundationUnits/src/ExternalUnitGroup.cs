/*
 * Keeps the external units of one measurement-unit enum, looked up by name without regard to case,
 * plus a default unit that is always stored under the name "Default". One constructor builds the
 * group from configuration, resolving enum names with Enum.TryParse and format ids through the
 * supplied dictionary. The other constructor starts from a single default unit. Asking
 * GetExternalUnit for an unknown name creates a unit from the default's unit and format and stores
 * it, so reads can grow the group.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Units.Configuration;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Holds a group of external units of the same measurement type (that are indexed by a unique name) and a default external unit
	/// </summary>
	/// <typeparam name="TMeasurementUnit">The type of the t measurement unit.</typeparam>
	internal class ExternalUnitGroup<TMeasurementUnit> : IExternalUnitGroup
		where TMeasurementUnit : struct, IComparable
	{
		private ExternalUnit<TMeasurementUnit> _defaultExternalUnit;
		/// <summary>
		/// The comparer is case-insensitive, so "Span" and "span" are one entry, both for the
		/// duplicate check below and for lookups.
		/// </summary>
		private readonly Dictionary<string, ExternalUnit<TMeasurementUnit>> _externalUnits = new Dictionary<string, ExternalUnit<TMeasurementUnit>>(StringComparer.InvariantCultureIgnoreCase);
		private static readonly MeasurementType _measurementType = UnitsAPI.GetMeasurementType<TMeasurementUnit>();

		public ExternalUnitGroup(UnitScheme unitScheme, ExternalUnitGroupInfo groupInfo, IDictionary<string, UnitFormat> unitFormats, UnitFormat defaultFormat)
		{
			if (unitScheme == null)
			{
				throw new ArgumentNullException(nameof(unitScheme));
			}
			if(groupInfo == null)
			{
				throw new ArgumentNullException(nameof(groupInfo));
			}
			if(unitFormats == null)
			{
				throw new ArgumentNullException(nameof(unitFormats));
			}
			if(defaultFormat == null)
			{
				throw new ArgumentNullException(nameof(defaultFormat));
			}

			#region default measurement unit and unit format

			// each group must have a default measurement unit
			if (string.IsNullOrWhiteSpace(groupInfo.DefaultMeasurementUnit))
			{
				throw new InvalidOperationException($"Every external units group in unit scheme '{unitScheme.Name}' needs to have a default measurement unit defined.");
			}

			TMeasurementUnit defaultMeasurementUnit;
			// Enum.TryParse matches member names case-sensitively and also accepts numeric
			// strings.
			if (Enum.TryParse(groupInfo.DefaultMeasurementUnit, out defaultMeasurementUnit) == false)
			{
				throw new InvalidOperationException($"'{groupInfo.DefaultMeasurementUnit}' is not a member of '{typeof(TMeasurementUnit)}'");
			}

			UnitFormat defaultUnitFormat;
			// A blank id falls back to the defaultFormat argument; a non-blank id must be a key of
			// unitFormats.
			if(string.IsNullOrWhiteSpace(groupInfo.DefaultUnitFormat))
			{
				defaultUnitFormat = defaultFormat;
			}
			else if (unitFormats.TryGetValue(groupInfo.DefaultUnitFormat, out defaultUnitFormat) == false)
			{
				throw new InvalidOperationException($"No unit format of id '{groupInfo.DefaultUnitFormat}' exists.");
			}

			_defaultExternalUnit = new ExternalUnit<TMeasurementUnit>("Default", defaultMeasurementUnit, defaultUnitFormat);

			#endregion

			// Blank fields in a unit inherit the group's default unit and its resolved default
			// format, not the defaultFormat argument.
			foreach (ExternalUnitInfo unit in groupInfo.ExternalUnits)
			{
				// external unit name check
				if (string.IsNullOrWhiteSpace(unit.Name))
				{
					throw new InvalidOperationException(
						$"All external units in unit scheme '{unitScheme.Name}' are required to have a name.");
				}
				// Duplicates in the configuration throw here, while AddExternalUnit later
				// overwrites a unit of the same name.
				if (_externalUnits.ContainsKey(unit.Name))
				{
					throw new InvalidOperationException(
						string.Format("All external units in unit scheme '{0}' are required to have a unique name. Duplicate name: {1}",
							unitScheme.Name, unit.Name));
				}

				TMeasurementUnit measurementUnit;
				if (string.IsNullOrWhiteSpace(unit.MeasurementUnit))
				{
					measurementUnit = defaultMeasurementUnit;
				}
				else if (Enum.TryParse(unit.MeasurementUnit, out measurementUnit) == false)
				{
					throw new InvalidOperationException($"'{unit.MeasurementUnit}' is not a member of '{typeof(TMeasurementUnit)}'");
				}

				UnitFormat unitFormat;
				if(string.IsNullOrWhiteSpace(unit.UnitFormat))
				{
					unitFormat = defaultUnitFormat;
				}
				else if (unitFormats.TryGetValue(unit.UnitFormat, out unitFormat) == false)
				{
					throw new InvalidOperationException($"No unit format of id '{unit.UnitFormat}' exists.");
				}

				this._externalUnits.Add(unit.Name, new ExternalUnit<TMeasurementUnit>(unit.Name, measurementUnit, unitFormat));
			}
		}

		/// <summary>
		/// Used when a group is created around one unit; the setter below copies that unit.
		/// </summary>
		public ExternalUnitGroup(ExternalUnit<TMeasurementUnit> defaultExternalUnit)
		{
			DefaultExternalUnit = defaultExternalUnit;
		}

		public MeasurementType MeasurementType => _measurementType;

		public ExternalUnit<TMeasurementUnit> DefaultExternalUnit
		{
			get { return _defaultExternalUnit; }
			internal set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				// Stored as a new unit named "Default" with the given unit and format, so the
				// caller's name is not kept.
				_defaultExternalUnit = new ExternalUnit<TMeasurementUnit>("Default", value.MeasurementUnit, value.UnitFormat);
			}
		}

		public IEnumerable<ExternalUnit<TMeasurementUnit>> ExternalUnits
		{
			// Holds only the named units; the default unit is not among them.
			get { return _externalUnits.Values; }
		}

		IExternalUnit IExternalUnitGroup.DefaultExternalUnit
		{
			get { return DefaultExternalUnit; }
		}

		IEnumerable<IExternalUnit> IExternalUnitGroup.ExternalUnits
		{
			get { return ExternalUnits; }
		}

		/// <summary>
		/// Gets the external unit with a specific name.
		/// If the external unit doesn't exist in the unit scheme, the external unit gets created (using the default measurement unit and unit format).
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public ExternalUnit<TMeasurementUnit> GetExternalUnit(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullOrEmptyException(nameof(name));
			}
			ExternalUnit<TMeasurementUnit> result;
			// This check is case-sensitive, unlike the dictionary: "default" goes to the
			// dictionary and, if absent, is created there.
			if(name == "Default")
			{
				result = _defaultExternalUnit;
			}
            else if (!_externalUnits.TryGetValue(name, out result))
			{
				// Example: an absent name "Span" becomes a unit named "Span" with the default's
				// unit and format, and it is stored so later calls return the same instance.
				result = new ExternalUnit<TMeasurementUnit>(name, _defaultExternalUnit.MeasurementUnit, _defaultExternalUnit.UnitFormat);
				_externalUnits.Add(name, result);
			}
			return result;
		}

		internal void AddExternalUnit(ExternalUnit<TMeasurementUnit> externalUnit)
		{
			if (externalUnit == null)
			{
				throw new ArgumentNullException(nameof(externalUnit));
			}
			_externalUnits[externalUnit.Name] = externalUnit;
		}

		IExternalUnit IExternalUnitGroup.GetExternalUnit(string name)
		{
			return GetExternalUnit(name);
		}

		void IExternalUnitGroup.AddExternalUnit(IExternalUnit externalUnit)
		{
			// Units of another enum type fail this cast and throw ArgumentException instead of
			// entering the dictionary.
			ExternalUnit<TMeasurementUnit> casted = externalUnit as ExternalUnit<TMeasurementUnit>;
			if (casted == null)
			{
				throw new ArgumentException("Attempting to add an external unit with an incompatible type to an external unit group.");
			}

			AddExternalUnit(casted);
		}
	}
}
