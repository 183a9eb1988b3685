/*
 * Builds and caches, per measurement type, the external units of the current unit scheme as
 * EnumItem entries whose display text carries a precision or format suffix. GetUnitList fills the
 * cache on first request and returns the same array afterwards. GetDefaultUnit picks the scheme's
 * default unit out of that list. Negative measurement types yield an empty list or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.View.Converters;

using LormeNix.Foundation.Units;

namespace LormeNix.Materials.View
{
	public static class DisplayUnits
	{
		private static readonly DisplayUnitNameConverter _nameConverter =
			new DisplayUnitNameConverter();

		/// <summary>
		/// Entries are added once per measurement type and nothing in this class removes them, so
		/// later calls return the array built first.
		/// </summary>
		private static readonly Dictionary<MeasurementType, EnumItem<ExternalUnits>[]> _lookup =
			new Dictionary<MeasurementType, EnumItem<ExternalUnits>[]>();

		public static EnumItem<ExternalUnits> GetDefaultUnit(MeasurementType measurementType)
		{
			if (measurementType < 0)
				return null;

			var list = GetUnitList(measurementType);
			var def = UnitsAPI.Instance.CurrentUnitScheme.GetDefaultExternalUnit(measurementType);
			if (def != null) {
				ExternalUnits? enumDef = def.ToEnum();
				if (enumDef.HasValue) {
					EnumItem<ExternalUnits> value =
						list.FirstOrDefault(i => i.Item == enumDef.Value);

					if (value != null)
						return value;
				}
			}

			// Falls back to the first listed unit when the scheme has no default, the default has
			// no enum value, or it is not in the list; an empty list gives null.
			return list.FirstOrDefault();
		}

		public static EnumItem<ExternalUnits>[] GetUnitList(MeasurementType measurementType)
		{
			if (measurementType < 0)
				return new EnumItem<ExternalUnits>[0];
		
			EnumItem<ExternalUnits>[] enumItems;

			if (!_lookup.TryGetValue(measurementType, out enumItems)) {
				List<IExternalUnit> externUnits = UnitsAPI.Instance
					.CurrentUnitScheme.GetExternalUnits(measurementType).ToList();

				var unitList = GetUnitListInternal(measurementType, externUnits).ToList();

				// The scheme is asked a second time; when that fetch returns a different number of
				// units, the list is rebuilt from it, so the cached array follows the later fetch.
				int originalCount = externUnits.Count;
				externUnits = UnitsAPI.Instance
					.CurrentUnitScheme.GetExternalUnits(measurementType).ToList();

				if (originalCount != externUnits.Count)
					unitList = GetUnitListInternal(measurementType, externUnits).ToList();

				enumItems = unitList.ToArray();
				_lookup.Add(measurementType, enumItems);
			}

			return enumItems;
		}

		private static IEnumerable<EnumItem<ExternalUnits>> GetUnitListInternal(
			MeasurementType measurementType, IEnumerable<IExternalUnit> externUnits)
		{
			foreach (var externUnit in externUnits)
			{
				// Units with no ExternalUnits value are skipped and never appear in the list.
				ExternalUnits? enumVal = externUnit.ToEnum();

				if (enumVal.HasValue) {
					string name = _nameConverter.Convert(externUnit, false);
					if (externUnit.Precision.HasValue) {
						string precision = DisplayPrecision(externUnit.Precision.Value);
						name = string.Format("{0} ({1})", name, precision);
					} else {
						string format =
							StandardUnitFormats.GetLocalizedStringForUnitFormat(externUnit.UnitFormat);
						name = string.Format("{0} ({1})", name, format);
					}

					yield return new EnumItem<ExternalUnits>(enumVal.Value, name);
				}
			}
		}

		private static string DisplayPrecision(int precision)
		{
			if (precision < 1)
				return "0";

			// Formats zero with the given number of decimals: precision 3 gives "0.000" (decimal
			// separator per current culture), so the entry reads as "name (0.000)".
			return 0.ToString(string.Format("F{0}", precision));
		}
	}
}
