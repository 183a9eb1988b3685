using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace Daldaren.RealDWG
{
	/// <summary>
	/// Converts a drawing's distances and angles to the program's: inches and degrees. Distances
	/// are scaled by the drawing's insertion units (unitless drawings are taken as inches); angles
	/// come in radians.
	/// </summary>
	internal class RealDwgUnitsConverter
	{
		private readonly double inchesPerUnit;

		public RealDwgUnitsConverter(UnitsValue distanceUnitType)
		{
			DistanceUnitType = distanceUnitType;
			switch (distanceUnitType)
			{
				case UnitsValue.Feet: inchesPerUnit = 12; break;
				case UnitsValue.Miles: inchesPerUnit = 63360; break;
				case UnitsValue.Millimeters: inchesPerUnit = 1 / 25.4; break;
				case UnitsValue.Centimeters: inchesPerUnit = 1 / 2.54; break;
				case UnitsValue.Meters: inchesPerUnit = 1 / 0.0254; break;
				case UnitsValue.Kilometers: inchesPerUnit = 1000 / 0.0254; break;
				default: inchesPerUnit = 1; break;
			}
		}

		public UnitsValue DistanceUnitType { get; }

		public float ConvertDistanceToInternal(double distance)
		{
			return (float)(distance * inchesPerUnit);
		}

		public float ConvertAngleToInternal(double radians)
		{
			return (float)(radians * 180 / Math.PI);
		}
	}
}
