using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Abstracts;
using LormeNix.Production.Output.Sections.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
	/// <summary>
	/// Concrete class <see cref="CDTLine"/>
	/// </summary>
	public class CDTNailingLine : CDTLine
	{
		#region Constructor

		/// <summary>
		/// Default constructor of the nailing line
		/// </summary>
		public CDTNailingLine()
		{
		}

		/// <summary>
		/// Constructor of the nailing line for the wall panels information
		/// </summary>
		/// <param name="nailingLine">Nailing Line</param>
		/// <param name="components">List of the Wall Members</param>
		public CDTNailingLine(IOutputNailingLineRecord nailingLine, IEnumerable<CDTLayerComponent> components, CDTScheme scheme, int layerIndex, CDTValue spacingValue)
		{
			LayerIndex = layerIndex;

			var v = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.X, scheme);
			StartXValue = v + spacingValue;

			StartYValue = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.Y, scheme);
			StartZValue = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.Z, scheme);

			var w = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.X, scheme);
			EndXValue = w + spacingValue;

			EndYValue = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.Y, scheme);
			EndZValue = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.Z, scheme);

			// The spacing is read before the Z recalculation; the order between them does not
			// matter here.
			_nailingLength = nailingLine.MaximumNailSpacing;

			IdentifyBaseComponents(nailingLine.NailLine, components);

			RecalculateZValueBasedOnLayer(scheme);

			// The fastener is the first job fastener whose name occurs in the nail type text. If
			// none matches, the scheme default ID is used.
			var nail = scheme.JobFastenerInfos.FirstOrDefault(f => nailingLine.NailType.Contains(f.Name));

			var nailId = nail == null
							 ? scheme.DefaultFastenerID
							 : nail.ID;
			ToolIndex = nailId;
		}

		/// <summary>
		/// Constructor of the nailing line for the truss mpanel informatoin
		/// </summary>
		/// <param name="nailingLine">Nailing Line</param>
		/// <param name="zValue">assigned Z Value</param>
		public CDTNailingLine(IOutputNailingLineRecord nailingLine, CDTValue zValue, long toolIndex, CDTScheme scheme) : base(nailingLine, zValue, toolIndex, scheme)
		{
			_nailingLength = nailingLine.MaximumNailSpacing;
		}
		#endregion

		/// <summary>
		/// Holds the Nailing length
		/// </summary>
		private double _nailingLength;

		/// <summary>
		/// Gets or sets the nailing length.
		/// </summary>
		/// <value>
		/// The nailing length.
		/// </value>
		public double NailingLength
		{
			get { return _nailingLength; }
			set { _nailingLength = value; }
		}

		#region Methods

		/// <summary>
		/// write data into file.
		/// </summary>
		public override void Write(CDTWriter writer)
		{
			writer.Write("NL:");
			writer.WriteWithoutConvert(StartXValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(StartYValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(StartZValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(EndXValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(EndYValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(EndZValue.ConvertedValue, "{0,8}:");
			writer.Write(_nailingLength, "{0,8}:");
            writer.Write($"{ToolIndex,8};");
            writer.WriteLine("");
		}

		/// <summary>
		/// Determines whether the specified other nailing line is equals.
		/// </summary>
		/// <param name="otherNailingLine">The other nailing line.</param>
		/// <returns>
		///   <c>true</c> if the specified other nailing line is equals; otherwise, <c>false</c>.
		/// </returns>
		public bool IsEquals(CDTNailingLine otherNailingLine)
		{
			// Z and the tool index are not compared, so lines differing only in those count as
			// equal.
			return NumericComparisonHelper.IsEqual(StartXValue.Value, otherNailingLine.StartXValue.Value, Tolerance.Distance) &&
				NumericComparisonHelper.IsEqual(StartYValue.Value, otherNailingLine.StartYValue.Value, Tolerance.Distance) &&
				NumericComparisonHelper.IsEqual(EndXValue.Value, otherNailingLine.EndXValue.Value, Tolerance.Distance) &&
				NumericComparisonHelper.IsEqual(EndYValue.Value, otherNailingLine.EndYValue.Value, Tolerance.Distance) &&
				NumericComparisonHelper.IsEqual(NailingLength, otherNailingLine.NailingLength, Tolerance.Distance);
		}

		/// <summary>
		/// Generate Wall Nailing Lines
		/// </summary>
		/// <param name="filterdNailingLineList">Filtered Nailing Lines</param>
		/// <param name="panelRecord">Wall Panel</param>
		/// <param name="spacingValue">Wall position Value</param>
		/// <param name="scheme">C&amp;D file definition</param>
		/// <param name="listSheathing">Full list of sheathing lines</param>
		/// <returns>List of the CDT Nailing Lines</returns>
		public static List<CDTNailingLine> GenerateWallNailingLines(IEnumerable<IOutputNailingLineRecord> filterdNailingLineList,
																	IOutputWallPanelRecord panelRecord,
																	CDTValue spacingValue,
																	CDTScheme scheme,
																	List<CDTLayerComponent> listSheathing,
																	int layerIndex)
		{
			var listNail = new List<CDTNailingLine>();

			// If a sheathing design is set but no sheathing is given, no nailing lines are
			// produced at all.
			if (scheme.SheathingDesign != CDTSheathingDesign.None && !listSheathing.Any())
			{
				return listNail;
			}

			var twoDListSheathing = new List<PolygonN>();
			// Only included sheathing builds the polygons. Coordinates are cast to float, which
			// loses precision on large values.
			foreach (var sheathing in listSheathing.Where(s => s.IsIncluded))
			{
				var point1 = new FPoint((float)sheathing.MinX, (float)sheathing.MinY);
				var point2 = new FPoint((float)sheathing.MinX, (float)sheathing.MaxY);
				var point3 = new FPoint((float)sheathing.MaxX, (float)sheathing.MaxY);
				var point4 = new FPoint((float)sheathing.MaxX, (float)sheathing.MinY);
				var sheathingPolygon = new PolygonN(point1, point2, point3, point4);
				twoDListSheathing.Add(sheathingPolygon);
			}

			// Merged polygons let a line that crosses the joint between adjacent sheets count as
			// inside one region.
			var mergedSheathingList = CDTHelper.MergePolygons(twoDListSheathing);
			foreach (var nailingLine in filterdNailingLineList)
			{
				// 618095 - Filter nailing lines that are not inside any Sheathing
				if (!scheme.IsIncludeNailLines)
				{
					// A null spacing value counts as zero. The segment is tested in table
					// coordinates, so the clipped result has the spacing subtracted again.
					var spacing = spacingValue != null ? (float)spacingValue.Value : 0;
					var line2D = new LineSeg((float)nailingLine.NailLine.StartPoint.X + spacing,
											 (float)nailingLine.NailLine.StartPoint.Y,
											 (float)nailingLine.NailLine.EndPoint.X + spacing,
											 (float)nailingLine.NailLine.EndPoint.Y,
											 Tolerance.Distance);
					foreach (var polygon in mergedSheathingList)
					{
						// The line is kept for the first polygon it touches, and a line touching
						// no polygon is dropped.
						if (polygon.IsLineIntersectingOrInside(line2D))
						{
							// Only the first intersecting piece is kept, and it replaces the
							// record's points in place. A line split by a gap in the sheathing
							// keeps just one part.
							var intersectingLines = polygon.GetIntersectLineSegments(line2D, Tolerance.Distance);
							if (intersectingLines.Count > 0)
							{
								var firstIntersectingLine = intersectingLines.FirstOrDefault();
								nailingLine.NailLine.StartPoint.X = firstIntersectingLine.StartPoint.X - spacing;
								nailingLine.NailLine.StartPoint.Y = firstIntersectingLine.StartPoint.Y;
								nailingLine.NailLine.EndPoint.X = firstIntersectingLine.EndPoint.X - spacing;
								nailingLine.NailLine.EndPoint.Y = firstIntersectingLine.EndPoint.Y;
							}

							listNail.Add(new CDTNailingLine(nailingLine, listSheathing, scheme, layerIndex, spacingValue));
							break;
						}
					}
					continue;
				}

				// When nail lines are included without a sheathing check, every filtered line is
				// written unchanged.
				listNail.Add(new CDTNailingLine(nailingLine, listSheathing, scheme, layerIndex, spacingValue));
			}

			return listNail;
		}

		#endregion Methods
	}
}
