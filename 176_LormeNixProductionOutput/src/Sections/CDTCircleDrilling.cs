/*
 * Builds one drilling record from an obstruction and the segment where it crosses a member, then
 * writes it as a DRI line. The constructor turns the geometry into scheme values, and Write prints
 * them in a fixed order.
 */
using LormeNix.Production.Output;
using LormeNix.Production.Output.CDT;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.Sections
{
	public class CDTCircleDrilling
	{
		private CDTValue _startX;
		private CDTValue _startY;
		private CDTValue _startZ;

		private CDTValue _endX;
		private CDTValue _endY;
		private CDTValue _endZ;

		private CDTValue _diameter;

		private int _index;

		public CDTCircleDrilling(IOutputAssemblyObstructionRecord obstructionRecord, LineSeg memberIntersectSeg, CDTValue spacingValue, CDTScheme scheme)
		{
			// Orients the segment before its points are read, so start and end come out in a
			// consistent order for any input.
			memberIntersectSeg.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
			// Both X ends are shifted by spacingValue, while Y is taken as is.
			_startX = CDTHelper.CreateValue(memberIntersectSeg.StartPoint.X, scheme) + spacingValue;
			_startY = CDTHelper.CreateValue(memberIntersectSeg.StartPoint.Y, scheme);
			// Start and end share the obstruction centre's Z, so the drill path stays at one
			// height.
			_startZ = CDTHelper.CreateValue(obstructionRecord.CenterPoint.Z, scheme);
			_endX = CDTHelper.CreateValue(memberIntersectSeg.EndPoint.X, scheme) + spacingValue;
			_endY = CDTHelper.CreateValue(memberIntersectSeg.EndPoint.Y, scheme);
			_endZ = CDTHelper.CreateValue(obstructionRecord.CenterPoint.Z, scheme);

			// Lifting points are checked first. Like ReducedWidth obstructions, they use the shape
			// width, and all other obstructions use the shape height.
			if (obstructionRecord.IsLiftingPoint)
            {
				_diameter = CDTHelper.CreateValue(obstructionRecord.ShapeWidth, scheme);
			}
			else if (obstructionRecord.ObstructionType == ObstructionType.ReducedWidth)
            {
				_diameter = CDTHelper.CreateValue(obstructionRecord.ShapeWidth, scheme);
			}
            else
            {
				_diameter = CDTHelper.CreateValue(obstructionRecord.ShapeHeight, scheme);
			}

				_index = 2;
		}

		public CDTValue StartX
		{
			get => _startX;
		}
		public CDTValue StartY
		{
			get => _startY;
		}

		public void Write(CDTWriter writer)
		{
			writer.Write("DRI:");
			// Each value is right-aligned in eight characters and followed by a colon, so 12.5
			// prints as four spaces then 12.5:. The final index ends with a semicolon instead.
			writer.WriteWithoutConvert(_startX.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(_startY.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(_startZ.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(_endX.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(_endY.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(_endZ.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(_diameter.ConvertedValue, "{0,8}:");
			writer.Write(string.Format("{0,8};", _index));
			writer.WriteLine("");
		}
	}
}
