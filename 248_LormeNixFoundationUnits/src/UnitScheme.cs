/*
 * Represents a named unit scheme with a metric flag, two legacy integer settings and one external
 * unit group per measurement type. The internal constructor builds the groups from configuration
 * info and rejects a group with no measurement type or a repeated one. The protected constructor
 * copies an existing scheme under a new name. The lookup methods find the group for a measurement
 * type and throw InvalidOperationException when none is registered. The generic overloads map
 * TMeasurementUnit to its MeasurementType and cast the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Foundation.Units.Configuration;

namespace LormeNix.Foundation.Units
{
	public class UnitScheme
	{
		// These are the only settings in the units schema that do not translate simply
		private readonly int _oldExternalUnits; // Need to pass this back up because of how language resources are loaded
		private readonly int _oldUseFIE; // Need to pass this back up because of how language resources are loaded

		private readonly string _name;
		private readonly bool _metric;

		/// <summary>
		/// Holds at most one group per measurement type, because duplicates are rejected during
		/// construction.
		/// </summary>
		private readonly Dictionary<MeasurementType, IExternalUnitGroup> _externalUnitGroups = new Dictionary<MeasurementType, IExternalUnitGroup>();

		internal UnitScheme(UnitSchemeInfo unitSchemeInfo, IDictionary<string, UnitFormat> unitFormats, UnitFormat defaultFormat)
		{
			if (unitSchemeInfo == null)
			{
				throw new ArgumentNullException("unitSchemeInfo");
			}

			if (unitFormats == null)
			{
				throw new ArgumentNullException("unitFormats");
			}

			if (defaultFormat == null)
			{
				throw new ArgumentNullException("defaultFormat");
			}

			_name = unitSchemeInfo.Name;
			_metric = unitSchemeInfo.Metric;
			_oldExternalUnits = unitSchemeInfo.OldExternalUnits;
			_oldUseFIE = unitSchemeInfo.OldUseFIE;

			foreach (ExternalUnitGroupInfo externalUnitGroupInfo in unitSchemeInfo.ExternalUnits)
			{
				// A missing or repeated measurement type aborts construction with an
				// InvalidOperationException that names the scheme.
				if (!externalUnitGroupInfo.MeasurementTypeSpecified)
				{
					throw new InvalidOperationException(string.Format("Every external unit group in unit scheme '{0}' needs to be configured with a specific measurement type.", _name));
				}

				MeasurementType measurementType = externalUnitGroupInfo.MeasurementType;
				if (_externalUnitGroups.ContainsKey(measurementType))
				{
					throw new InvalidOperationException(string.Format("Multiple external unit groups of measurement type '{0}' are being defined for unit scheme '{1}'", measurementType, _name));
				}

				// The group's generic argument is the type that UnitsAPI maps this measurement
				// type to. Its constructor is found by reflection at run time and receives this
				// scheme, the group info, all formats and the default format.
				IExternalUnitGroup externalUnitGroup = (IExternalUnitGroup)Activator.CreateInstance(typeof(ExternalUnitGroup<>).MakeGenericType(UnitsAPI.GetMeasurementUnit(measurementType)), this, externalUnitGroupInfo, unitFormats, defaultFormat);
				_externalUnitGroups.Add(measurementType, externalUnitGroup);
			}
		}

		/// <summary>
		/// Each group is recreated as the same runtime type from only the original group's default
		/// external unit, so the copy holds its own group instances.
		/// </summary>
		protected UnitScheme(string name, UnitScheme original)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentNullException("name");
			}

			if (original == null)
			{
				throw new ArgumentNullException("original");
			}

			_name = name;
			_metric = original.Metric;
			_oldExternalUnits = original.OldExternalUnits;
			_oldUseFIE = original.OldUseFIE;

			foreach (var item in original._externalUnitGroups)
			{
				_externalUnitGroups.Add(item.Key, (IExternalUnitGroup)Activator.CreateInstance(item.Value.GetType(), item.Value.DefaultExternalUnit));
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public bool Metric
		{
			get
			{
				return _metric;
			}
		}

		public int OldExternalUnits
		{
			get
			{
				return _oldExternalUnits;
			}
		}

		public int OldUseFIE
		{
			get
			{
				return _oldUseFIE;
			}
		}

		/// <summary>
		/// This returns the live dictionary rather than a copy, so internal callers that change it
		/// change this scheme.
		/// </summary>
		internal Dictionary<MeasurementType, IExternalUnitGroup> ExternalUnitGroups
		{
			get
			{
				return _externalUnitGroups;
			}
		}

		public ExternalUnit<TMeasurementUnit> GetDefaultExternalUnit<TMeasurementUnit>()
			where TMeasurementUnit : struct, IComparable
		{
			// The explicit cast throws InvalidCastException if the stored default unit is not an
			// ExternalUnit of TMeasurementUnit.
			return (ExternalUnit<TMeasurementUnit>)GetDefaultExternalUnit(UnitsAPI.GetMeasurementType<TMeasurementUnit>());
		}

		public IExternalUnit GetDefaultExternalUnit(MeasurementType measurementType)
		{
			if (!_externalUnitGroups.TryGetValue(measurementType, out IExternalUnitGroup externalUnitGroup))
			{
				throw new InvalidOperationException(string.Format("No external units have been registered for measurement type '{0}'", measurementType));
			}

			return externalUnitGroup.DefaultExternalUnit;
		}

		public IEnumerable<ExternalUnit<TMeasurementUnit>> GetExternalUnits<TMeasurementUnit>()
			where TMeasurementUnit : struct, IComparable
		{
			// Cast is lazy, so each element is converted only when the sequence is enumerated.
			return GetExternalUnits(UnitsAPI.GetMeasurementType<TMeasurementUnit>()).Cast<ExternalUnit<TMeasurementUnit>>();
		}

		public IEnumerable<IExternalUnit> GetExternalUnits(MeasurementType measurementType)
		{
			if (!_externalUnitGroups.TryGetValue(measurementType, out IExternalUnitGroup externalUnitGroup))
			{
				throw new InvalidOperationException(string.Format("No external units have been registered for measurement type '{0}'", measurementType));
			}

			// ToArray hands back a snapshot, so callers cannot change the group's own collection
			// through the result.
			return externalUnitGroup.ExternalUnits.ToArray();
		}

		public ExternalUnit<TMeasurementUnit> GetExternalUnit<TMeasurementUnit>(string name)
			where TMeasurementUnit : struct, IComparable
		{
			return (ExternalUnit<TMeasurementUnit>)GetExternalUnit(UnitsAPI.GetMeasurementType<TMeasurementUnit>(), name);
		}

		public IExternalUnit GetExternalUnit(MeasurementType measurementType, string name)
		{
			if (!_externalUnitGroups.TryGetValue(measurementType, out IExternalUnitGroup externalUnitGroup))
			{
				throw new InvalidOperationException(string.Format("No external units have been registered for measurement type '{0}'", measurementType));
			}

			// Lookup by name, including what happens for an unknown name, is left to the group.
			return externalUnitGroup.GetExternalUnit(name);
		}
	}
}
