/*
 * A unit scheme built at run time on top of an existing scheme, whose name must not be used by any
 * scheme registered in UnitsAPI. External units are stored in the inherited ExternalUnitGroups,
 * one group per measurement type. A missing group is created for that type's unit enum around the
 * first unit it receives, which becomes its default.
 */
using System;
using System.Linq;

namespace LormeNix.Foundation.Units
{
	public class CustomUnitScheme : UnitScheme
	{
		/// <summary>
		/// VerifyNameIsUnique runs as the base argument, so a blank or taken name throws before the
		/// base constructor does any work.
		/// </summary>
		public CustomUnitScheme(string name, UnitScheme scheme) : base(VerifyNameIsUnique(name), scheme)
		{
		}

		public void SetDefaultExternalUnit<TMeasurementUnit>(ExternalUnit<TMeasurementUnit> externalUnit)
			where TMeasurementUnit : struct, IComparable
		{
			MeasurementType measurementType = UnitsAPI.GetMeasurementType<TMeasurementUnit>();
			IExternalUnitGroup existingGroup;
			if (ExternalUnitGroups.TryGetValue(measurementType, out existingGroup))
			{
				((ExternalUnitGroup<TMeasurementUnit>)existingGroup).DefaultExternalUnit = externalUnit;
			}
			else
			{
				ExternalUnitGroups.Add(measurementType, new ExternalUnitGroup<TMeasurementUnit>(externalUnit));
			}
		}

		public void AddExternalUnit(string name, IExternalUnit externalUnit)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentNullException(nameof(name));
			}

			if (externalUnit == null)
			{
				throw new ArgumentNullException(nameof(externalUnit));
			}

			// still want name information if they pass in an unnamed external unit or a non-matching name
			if (externalUnit.Name != name)
			{
				// Rebuilds the unit through its runtime type's (name, unit, format) constructor,
				// so it is stored under the supplied name.
				externalUnit = (IExternalUnit)Activator.CreateInstance(externalUnit.GetType(), name, externalUnit.MeasurementUnit, externalUnit.UnitFormat);
			}

			AddExternalUnit(externalUnit);
		}

		public void AddExternalUnit(IExternalUnit externalUnit)
		{
			if (externalUnit == null)
			{
				throw new ArgumentNullException(nameof(externalUnit));
			}

			IExternalUnitGroup externalUnitGroup;
			if (!ExternalUnitGroups.TryGetValue(externalUnit.MeasurementType, out externalUnitGroup))
			{
				externalUnitGroup = (IExternalUnitGroup)Activator.CreateInstance(typeof(ExternalUnitGroup<>).MakeGenericType(UnitsAPI.GetMeasurementUnit(externalUnit.MeasurementType)), externalUnit);
				ExternalUnitGroups.Add(externalUnit.MeasurementType, externalUnitGroup);
			}
			// A unit whose name already exists in the group replaces it; a unit of another enum
			// type throws ArgumentException.
			externalUnitGroup.AddExternalUnit(externalUnit);
		}

		private static string VerifyNameIsUnique(string name)
		{
			if(string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentNullException(nameof(name));
			}

			if (UnitsAPI.Instance.UnitSchemes.Any(scheme => scheme.Name == name))
			{
				throw new ArgumentException(
					"The supplied unit scheme name must not already be used by one that has been registered with the system.",
					nameof(name));
			}
			return name;
		}
	}
}
