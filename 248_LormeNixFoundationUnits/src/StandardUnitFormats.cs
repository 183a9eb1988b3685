/*
 * Names the built-in unit formats and maps a unit format to localized display text. Each
 * constant's value equals its own identifier through nameof, and these strings serve as format
 * ids, such as the default unitFormatId of ExternalUnitAttribute. GetLocalizedStringForUnitFormat
 * builds a resource key from the format's provider type and, for FIS formatters, from its id. It
 * then reads that key from the assembly resources.
 */
using System;
using LormeNix.Foundation.Units.Properties;
using LormeNix.Foundation.Units.UnitFormatters;

namespace LormeNix.Foundation.Units
{
	public static class StandardUnitFormats
	{
		#region Constants

		/// <summary>
		/// Because of nameof, renaming a constant changes its id string, and with it any
		/// configuration or resource key that uses the old one.
		/// </summary>
		public const string StandardValue = nameof(StandardValue);
		public const string StandardExponentialValue = nameof(StandardExponentialValue);

		public const string StandardSymbol = nameof(StandardSymbol);
		public const string StandardAbbreviation = nameof(StandardAbbreviation);
		public const string StandardSymbolNoSpace = nameof(StandardSymbolNoSpace);
		public const string StandardAbbreviationNoSpace = nameof(StandardAbbreviationNoSpace);

		public const string FIS = nameof(FIS);
		public const string DashedFIS = nameof(DashedFIS);
		public const string DashedFISNoZeroPrefix = nameof(DashedFISNoZeroPrefix);
		public const string DashedFIFraction = nameof(DashedFIFraction);
		public const string DashedFIFractionalSixteenths = nameof(DashedFIFractionalSixteenths);
		public const string DashedFIFractionNoEndingDoubleQuote = nameof(DashedFIFractionNoEndingDoubleQuote);
		public const string DashedFIFractionalSixteenthsNoEndingDoubleQuote = nameof(DashedFIFractionalSixteenthsNoEndingDoubleQuote);
		public const string TickFISNoZeroPrefix = nameof(TickFISNoZeroPrefix);
		public const string FID = nameof(FID);
		public const string TickFDecimalInches = nameof(TickFDecimalInches);
		public const string TickFIFractionalSixteenths = nameof(TickFIFractionalSixteenths);
		public const string TickFIFraction = nameof(TickFIFraction);
		public const string InchesSixteenths = nameof(InchesSixteenths);
		public const string DashedInchesSixteenths = nameof(DashedInchesSixteenths);
		public const string FIE = nameof(FIE);
		public const string DashedFIE = nameof(DashedFIE);
		public const string InchesFraction = nameof(InchesFraction);
		public const string DashedFFIISS = nameof(DashedFFIISS);
		public const string FractionalInches = nameof(FractionalInches);
		public const string OptionalDashedFISNoZeroPrefix = nameof(OptionalDashedFISNoZeroPrefix);
		public const string InchesAlwaysWithFraction = nameof(InchesAlwaysWithFraction);
		public const string TickFIS = nameof(TickFIS);
		public const string FTickIDashFraction = nameof(FTickIDashFraction);
		public const string FTickDashIDashFraction = nameof(FTickDashIDashFraction);
		public const string TickFID = nameof(TickFID);

		public const string Precision0Symbol = nameof(Precision0Symbol);
		public const string Precision1Symbol = nameof(Precision1Symbol);
		public const string Precision3Symbol = nameof(Precision3Symbol);
		public const string Precision4Symbol = nameof(Precision4Symbol);
		public const string Precision5Symbol = nameof(Precision5Symbol);
		public const string Precision6Symbol = nameof(Precision6Symbol);

		public const string Precision0Value = nameof(Precision0Value);
		public const string Precision1Value = nameof(Precision1Value);
		public const string Precision3Value = nameof(Precision3Value);
		public const string Precision4Value = nameof(Precision4Value);
		public const string Precision5Value = nameof(Precision5Value);
		public const string Precision6Value = nameof(Precision6Value);
		public const string TickFIFractionNoSpace = nameof(TickFIFractionNoSpace);

		#endregion

		public static string GetLocalizedStringForUnitFormat(UnitFormat unitFormat)
		{
			if (unitFormat == null)
			{
				throw new ArgumentNullException(nameof(unitFormat));
			}

			string resourceKeyPrefix;

			// The type tests run in order, so a provider that passes the first test gets the
			// decimal key even if it would also pass a later one.
			if (unitFormat.FormatProvider is StandardUnitFormatter)
			{
				resourceKeyPrefix = "StandardUnitFormats_Decimal";
			}
			else if (unitFormat.FormatProvider is FISUnitFormatter)
			{
				Guid ignore;
				// Ids that parse as GUIDs, like the ids ExternalUnitAttribute gives to formats it
				// creates, all share one custom FIS label.
				if (Guid.TryParse(unitFormat.Id, out ignore))
				{
					resourceKeyPrefix = "StandardUnitFormats_CustomFIS";
				}
				else
				{
					// Example: id "DashedFIS" reads the key "StandardUnitFormats_DashedFIS", so
					// every named FIS format needs its own resource entry.
					resourceKeyPrefix = "StandardUnitFormats_" + unitFormat.Id;
				}
			}
			else
			{
				// Any other provider, whatever its id, gets the generic custom label.
				resourceKeyPrefix = "StandardUnitFormats_Custom";
			}

			// ResourceManager.GetString uses the current UI culture and returns null for a missing
			// key.
			return Resources.ResourceManager.GetString(resourceKeyPrefix);
		}
	}
}
