using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Units;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
	/// <summary>
	/// Helpers that move values from model internal units to reporting internal units, each through
	/// a fixed intermediate unit such as inches, pounds or square inches.
	/// </summary>
	public static class ConvertUtils
	{
		/// <summary>
		/// Convert a distance to a string using internal reporting units.
		/// </summary>
		public static string ConvertDistance(this float dist, ICriUnitsService reportUnits, Units units)
		{
			float reportTempVal = ConvertDistanceToReportInternal(units, dist);
			return reportUnits.ApplyUnits(reportTempVal, "length", units.IsCurrentDisplayInImperial);
		}
		/// <summary>
		/// Convert a distance to a string using internal reporting units, leave off the unit symbol.
		/// IE for use when the unit will be included in the column headers.
		/// </summary>
		public static string ConvertDistance(float dist, ICriUnitsService reportUnits)
		{
			// The value is passed through unchanged, so it must already be in reporting internal
			// units; the imperial choice comes from the default Units instance, not from a caller.
			return reportUnits.ApplyUnits(dist, "length", UnitsFactory.DefaultInstance.IsCurrentDisplayInImperial);
		}
		/// <summary>
		/// Convert area from standard Daldaren internal units to use within the reporting methods
		/// </summary>
		public static float ConvertAreaToReportInternal(Units units, float area)
		{
			// Goes through square inches, then into reporting units from the gsi2 unit.
			return UnitsAPI.ConvertToInternal<AreaMeasurementUnit, float>(units.InternalToArea(area, Units.AreaUnits.in2), AreaMeasurementUnit.gsi2);
		}
		/// <summary>
		/// Convert distance from standard Daldaren internal units to use within the reporting methods
		/// </summary>
		public static float ConvertDistanceToReportInternal(Units units, float distance)
		{
			return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(units.InternalToDistance(distance, Units.LengthUnits.Inches), LengthMeasurementUnit.Inches);
		}
		/// <summary>
		/// Inverse of ConvertDistanceToReportInternal, back through inches to model units.
		/// </summary>
		public static float ConvertReportInternalToDistance(Units units, float distance)
		{
			float convertToExternal = UnitsAPI.ConvertToExternal(distance, LengthMeasurementUnit.Inches);
			return units.DistanceToInternal(convertToExternal, Units.LengthUnits.Inches);
		}
		public static float ConvertPressureToReportInternal(Units units, float pressure)
		{
			return UnitsAPI.ConvertToInternal(units.InternalToPressure(pressure, Units.PressureUnits.lb_in2), PressureMeasurementUnit.pounds_per_square_inch);
		}
		public static float ConvertMassToReportInternal(Units units, float mass)
		{
			return UnitsAPI.ConvertToInternal(units.InternalToMass(mass, Units.MassUnits.lb), MassMeasurementUnit.Pound);
		}
		public static float ConvertForceToReportInternal(Units units, float force)
		{
			return UnitsAPI.ConvertToInternal(units.InternalToForce(force, Units.ForceUnits.lb), ForceMeasurementUnit.Pounds_Force);
		}
		public static float ConvertMomentToReportInternal(Units units, float moment)
		{
			return UnitsAPI.ConvertToInternal(units.InternalToMoment(moment, Units.MomentUnits.lbft), MomentMeasurementUnit.foot_pound);
		}
		public static float ConvertSpeedToReportInternal(Units units, float speed)
		{
			// Input is read as feet per second but handed on as miles per hour, so the two steps
			// use different speed units.
			return UnitsAPI.ConvertToInternal(units.InternalToSpeed(speed, Units.SpeedUnits.ft_s), SpeedMeasurementUnit.miles_per_hour);
		}
		/// <summary>
		/// Convert Polygon points to System.Windows.Points, translating points from Daldaren.Geometry.PolygonN
		/// to System.Windows.Points.
		/// </summary>
		public static System.Windows.Point[] ConvertPolygonToPoints(PolygonN poly, Units units)
		{
			// Changes the winding of the given polygon in place before its points are read, so the
			// caller's polygon is altered.
			poly.MakeClockwiseOrAntiClockwise(true);
			System.Windows.Point[] pts = new System.Windows.Point[poly.Points.Length];
			for (int i = 0; i < poly.Points.Length; i++)
			{
				float x = ConvertDistanceToReportInternal(units, poly[i].X);
				float y = ConvertDistanceToReportInternal(units, poly[i].Y);
				pts[i] = new System.Windows.Point(x, y);
			}
			return pts;
		}

		/// <summary>
		/// No unit conversion is done here; points keep whatever units they arrive in, and doubles
		/// are narrowed to float.
		/// </summary>
		public static PolygonN ConvertPointsToPolygon(System.Windows.Point[] points)
		{
			PolygonN poly = new PolygonN();
			for (int i = 0; i < points.Length; i++)
			{
				FPoint fPoint = new FPoint((float)points[i].X, (float)points[i].Y);
				poly.AddPoint(fPoint);
			}
			return poly;
		}
		public static float ConvertTimeToReportInternal(Units units, float time)
		{
			return UnitsAPI.ConvertToInternal(units.InternalToTime(time, Units.TimeUnits.s), TimeMeasurementUnit.Second);
		}
	}
}
