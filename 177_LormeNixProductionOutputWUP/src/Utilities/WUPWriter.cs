/*
 * Builds the text of a WUP output file in memory, converting internal lengths to external units
 * and formatting them as fixed-width, culture-invariant numbers. The scheme decides whether values
 * carry one decimal, and GetOutput returns everything written so far.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
namespace LormeNix.Production.Output.WUP.Utilities
{
	public class WUPWriter
	{
		public static readonly LengthMeasurementUnit DefaultUnit;

		private StringBuilder _writer;

		private WUPScheme _scheme;

		public StringBuilder Writer => _writer;

		public WUPScheme Scheme => _scheme;

		public WUPWriter(WUPScheme scheme)
		{
			_writer = new StringBuilder();
			_scheme = scheme;
		}

		/// <summary>
		/// Converts to DefaultUnit, rounds half away from zero to one decimal or to a whole number
		/// (2.5 becomes 3 without decimals), then sets any result within the chosen tolerance of
		/// zero to exactly 0.0.
		/// </summary>
		public double GetRoundedExternalValue(double value, bool isIncludeDecimals, bool isSmallTolerance)
		{
			int decimals = 0;
			if (isIncludeDecimals)
			{
				decimals = 1;
			}
			double num = Math.Round(OutputUnits.GetExternalValue(value, DefaultUnit), decimals, MidpointRounding.AwayFromZero);
			float distance = (isSmallTolerance ? Tolerance.SmallDistance : Tolerance.Distance);
			if (NumericComparisonHelper.IsZero(num, distance))
			{
				num = 0.0;
			}
			return num;
		}

		/// <summary>
		/// InvariantCulture keeps the decimal separator a dot on any locale; PadLeft only
		/// right-aligns and never shortens a longer number.
		/// </summary>
		private string FormatRoundedValue(double value, int padLeft, bool isIncludeDecimals, bool isSmallTolerance)
		{
			return GetRoundedExternalValue(value, isIncludeDecimals, isSmallTolerance).ToString(CultureInfo.InvariantCulture).PadLeft(padLeft);
		}

		public string GetOutputRoundedValue(double value, int padLeft)
		{
			return FormatRoundedValue(value, padLeft, Scheme.IsIncludeDecimals, isSmallTolerance: false);
		}

		public string GetOutputRoundedValueWithoutDigit(double value, int padLeft)
		{
			return FormatRoundedValue(value, padLeft, isIncludeDecimals: false, isSmallTolerance: false);
		}

		public string GetOutputRoundedValueWithSmallTolerance(double value, int padLeft)
		{
			return FormatRoundedValue(value, padLeft, Scheme.IsIncludeDecimals, isSmallTolerance: true);
		}

		/// <summary>
		/// Scales by ten when decimals are on and truncates toward zero: 12.99 gives 12.9, and
		/// -3.78 gives -3.7.
		/// </summary>
		public double GetTrancatedExternalValue(double value, bool isIncludeDecimals)
		{
			int num = 1;
			if (isIncludeDecimals)
			{
				num = 10;
			}
			return Math.Truncate(OutputUnits.GetExternalValue(value, DefaultUnit) * (double)num) / (double)num;
		}

		public string GetOutputTruncatedValue(double value, int paddLeft)
		{
			// This uses truncation, so 12.99 is written as 12 when decimals
			// are off.
			return GetTrancatedExternalValue(value, Scheme.IsIncludeDecimals).ToString(CultureInfo.InvariantCulture).PadLeft(paddLeft);
		}

		public string GetOutputTruncatedValueWithoutDigit(double value, int paddLeft)
		{
			return GetTrancatedExternalValue(value, isIncludeDecimals: false).ToString(CultureInfo.InvariantCulture).PadLeft(paddLeft);
		}

		public void Write(string value)
		{
			Writer.Append(value);
		}

		public void WriteLine(string value = "")
		{
			Writer.AppendLine(value);
		}

		/// <summary>
		/// Writes one PP line: X right-aligned in 16 characters, then Y, depth, tool ID, a fixed
		/// zero and Z in 9 each, comma-separated and ending in a semicolon. Depth and Z are set to
		/// zero with the small tolerance, X and Y with the normal one.
		/// </summary>
		public void WritePP(FPoint point, double depth, int toolID, double zPosition)
		{
			Writer.Append("PP " + GetOutputRoundedValue(point.X, 16) + ",");
			Writer.Append(GetOutputRoundedValue(point.Y, 9) + ",");
			Writer.Append(GetOutputRoundedValueWithSmallTolerance(depth, 9) + ",");
			Writer.Append($"{toolID,9},");
			Writer.Append("        0,");
			Writer.Append(GetOutputRoundedValueWithSmallTolerance(zPosition, 9) + ";");
			Writer.AppendLine();
		}

		public string GetOutput()
		{
			return Writer.ToString();
		}
	}
}
