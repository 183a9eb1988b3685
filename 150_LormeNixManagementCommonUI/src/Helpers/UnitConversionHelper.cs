/*
 * Formats the fixed length 46.25 in the default external length unit of the unit scheme whose name
 * matches exactly, or returns an empty string when no scheme matches.
 */
using System.Linq;
using LormeNix.Foundation.Units;

namespace LormeNix.Management.Common.UI.Helpers
{
	public static class UnitConversionHelper
	{
		public static string GetUnitLengthExample(string unitSchemeName)
		{
			var example = string.Empty;
			var unitScheme = LormeNix.Foundation.Units.UnitsAPI.Instance.UnitSchemes.FirstOrDefault(x => x.Name == unitSchemeName);

			if (unitScheme != null)
			{
				var lengthUnit = unitScheme.GetDefaultExternalUnit<LengthMeasurementUnit>();
				example = LormeNix.Foundation.Units.UnitsAPI.ConvertToExternal(46.25, lengthUnit);
			}

			return example;
		}
	}
}
