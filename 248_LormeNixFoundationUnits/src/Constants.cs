namespace LormeNix.Foundation.Units
{
	using System;
	using Utilities;

	/// <summary>
	/// Provides a list of commonly used measurements.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// A list of standard angle unit constants.
		/// </summary>
		public static class Angle
		{
			/// <summary>
			/// A distance of 90 degrees.
			/// </summary>
			public static Double NinetyDegrees
			{
				// Each call converts again through UnitsAPI, so the result is in whatever internal
				// unit UnitsAPI uses at that moment.
				get { return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, double>(90, AngleMeasurementUnit.Degrees); }
			}

			/// <summary>
			/// A distance of 180 degrees.
			/// </summary>
			public static Double OneHundredEightyDegrees
			{
				// Twice NinetyDegrees, since both convert from degrees with the same factor.
				get { return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, double>(180, AngleMeasurementUnit.Degrees); }
			}

			/// <summary>
			/// A distance of 1 degree.
			/// </summary>
			public static Double OneDegree
			{
				get { return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, double>(1, AngleMeasurementUnit.Degrees); }
			}
		}

		/// <summary>
		/// A list of standard distance unit constants.
		/// </summary>
		public static class Length
		{
			/// <summary>
			/// A distance of 1 inch.
			/// </summary>
			public static Double Inch
			{
				get { return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(1, LengthMeasurementUnit.Inch); }
			}

			/// <summary>
			/// A distance of 1/16th of an inch.
			/// </summary>
			public static Double OneSixteenthOfAnInch
			{
				// Written as 1d / 16d so the division is done in floating point; 1 / 16 in
				// integers would give 0.
				get { return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>((1d / 16d), LengthMeasurementUnit.Inch); }
			}

			/// <summary>
			/// A distance of 1/32nd of an inch.
			/// </summary>
			public static Double OneThirtySecondsOfAnInch
			{
				// Half of OneSixteenthOfAnInch, since the input is 0.03125 inch and the conversion
				// scales linearly.
				get { return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>((1d / 32d), LengthMeasurementUnit.Inch); }
			}

			/// <summary>
			/// A distance of 1 meter.
			/// </summary>
			public static Double Meter
			{
				// Equals 1000 times Millimeter when the metric conversions are consistent.
				get { return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(1, LengthMeasurementUnit.Meter); }
			}

			/// <summary>
			/// A distance of 1 millimeter.
			/// </summary>
			public static Double Millimeter
			{
				get { return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(1, LengthMeasurementUnit.Millimeter); }
			}

			/// <summary>
			/// A distance of 0.5 millimeter.
			/// </summary>
			public static Double HalfMillimeter
			{
				// Half of Millimeter, the 0.5 mm value converted the same way.
				get { return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(0.5, LengthMeasurementUnit.Millimeter); }
			}
		}
	}
}
