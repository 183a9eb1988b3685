/*
 * Builds a routing path as a CDT milling block: a begin record holding the start point, end point,
 * inclination and tool, then one ML line per intermediate vertex, then a closing marker. A path
 * can come from a polygon or from explicit coordinates, and Write converts all coordinates in
 * place before formatting them.
 */
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Sections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;

namespace LormeNix.Production.Output.CDT.Sections
{
	/// <summary>
	/// Milling board
	/// </summary>
	public class CDTMillingBoard : CDTSheathingCut
	{
		private const string MARKER_BEGIN = "MLB";
		private const string MARKER_END = "MLE";
		/// <summary>
		/// Both constructors that take input default the angle to 1.0 and the tool to 1.
		/// </summary>
		private const double DEFAULT_INCLINATION_ANGLE = 1.0;
		private const int DEFAULT_TOOL_INDEX = 1;
		private double _xEnd;
		private double _yEnd;
		private double _zEnd;
		private double _inclinationAngle;     //  G
		private int _toolIndex;
		private List<CDTMillingLine> _millingLines;		//ML*

		public CDTMillingBoard()
		{

		}

		/// <summary>
		/// Z values come from the arguments: startZ applies only to the begin point, and endZ
		/// applies to the end point and to every milling line.
		/// </summary>
		public CDTMillingBoard(PolygonN routingPoly, double startZ, double endZ, bool isCutBottomOfDoorWay)
		{
			//Make Clockwise
			routingPoly.MakeClockwiseOrAntiClockwise(true);
			//Get Start and end points of the polygon
			var startPoint = routingPoly.Points.First();
			// The order of the points is taken after they are made clockwise, so the start and end
			// points depend on that reordering.
			var endPoint = routingPoly.Points.Last();
			_xBegin = startPoint.X;
			_yBegin = startPoint.Y;
			_zBegin = startZ;

			_xEnd = endPoint.X;
			_yEnd = endPoint.Y;
			_zEnd = endZ;
			_inclinationAngle = DEFAULT_INCLINATION_ANGLE;
			_toolIndex = DEFAULT_TOOL_INDEX;

			//Populate non start lines
			var pointCount = routingPoly.NumPoints;
			// Unless the doorway bottom is cut, the last vertex is left out of the milling lines
			// because it is already written as the end point.
			if (!isCutBottomOfDoorWay)
			{
				pointCount--;
			}

			_millingLines = new List<CDTMillingLine>();
			// With 5 points and no bottom cut, lines are made for points 1 to 3; with a bottom
			// cut, lines are made for points 1 to 4; point 0 is always the begin point.
			for (int i = 1; i < pointCount; i++)
			{
				var point = routingPoly.Points[i];
				_millingLines.Add(new CDTMillingLine(point.X, point.Y, endZ));
			}
		}

		/// <summary>
		/// The base class stores the begin point, and Init sets the end point, the defaults and an
		/// empty milling line list.
		/// </summary>
		public CDTMillingBoard(double xBegin, double yBegin, double zBegin,
				double xEnd, double yEnd, double zEnd)
		: base(xBegin, yBegin, zBegin)
		{
			Init(xEnd, yEnd, zEnd);
		}

		public double XEnd
		{
			get { return _xEnd; }
			set { _xEnd = value; }
		}

		public double YEnd
		{
			get { return _yEnd; }
			set { _yEnd = value; }
		}

		public double ZEnd
		{
			get { return _zEnd; }
			set { _zEnd = value; }
		}

		public double InclinationAngle
		{
			get { return _inclinationAngle; }
			set { _inclinationAngle = value; }
		}

		public int ToolIndex
		{
			get { return _toolIndex; }
			set { _toolIndex = value; }
		}

		public List<CDTMillingLine> MillingLines
		{
			get { return _millingLines; }
			set { _millingLines = value; }
		}

		private void Init(double xEnd, double yEnd, double zEnd)
		{
			XEnd = xEnd;
			YEnd = yEnd;
			ZEnd = zEnd;
			InclinationAngle = DEFAULT_INCLINATION_ANGLE;
			ToolIndex = DEFAULT_TOOL_INDEX;
			MillingLines = new List<CDTMillingLine>();
		}

		public override void Write(CDTWriter writer)
		{
			//Update values
			XBegin = writer.ConvertValue(XBegin);
			YBegin = writer.ConvertValue(YBegin);
			ZBegin = writer.ConvertValue(ZBegin);

			XEnd = writer.ConvertValue(XEnd);
			YEnd = writer.ConvertValue(YEnd);
			ZEnd = writer.ConvertValue(ZEnd);

			//Write the data
			writer.Write(MARKER_BEGIN + ":");
			writer.Write(string.Format("{0,8}:", XBegin));
			writer.Write(string.Format("{0,8}:", YBegin));
			writer.Write(string.Format("{0,8}:", ZBegin));
			writer.Write(string.Format("{0,8}:", XEnd));
			writer.Write(string.Format("{0,8}:", YEnd));
			writer.Write(string.Format("{0,8}:", ZEnd));
			// The angle and tool index are written as stored, without unit conversion.
			writer.Write(string.Format("{0,8}:", InclinationAngle));
			writer.Write(string.Format("{0,8};", ToolIndex));
			writer.WriteLine("");

			foreach (var millingLine in MillingLines)
			{
				millingLine.Write(writer);
			}
			writer.WriteLine(MARKER_END + ";");

		}
	}
}
