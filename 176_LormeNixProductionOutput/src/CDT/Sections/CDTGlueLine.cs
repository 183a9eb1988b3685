/*
 * Builds the glue-line records of the CDT output and writes each one as a single colon-separated
 * line. GenerateWallGlueLines walks the filtered nailing lines. Any line whose start and end meet
 * in plan is first stretched along the member that contains it, then built with the wall
 * constructor. That constructor offsets X by the wall spacing, converts every coordinate through
 * the scheme, and then runs the base-class component and layer-Z steps. Write chooses the marker
 * and the trailing fields from the writer's version.
 */
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Abstracts;
using LormeNix.Production.Output.Sections.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.EvsaDex.Utilities;

namespace LormeNix.Production.Output.CDT.Sections
{
	/// <summary>
	/// Section between lines
	/// </summary>
	public class CDTGlueLine : CDTLine
	{
		/// <summary>
		/// Half-length added on each side when a single-point glue line is expanded, so the
		/// expanded line spans twice this value.
		/// </summary>
		private const double EXPAND_SINGLE_NAIL_LINE_VALUE = 0.31496062992125984;

		/// <summary>
		/// The Nailing length
		/// </summary>
		private double _nailingLength;

		#region Constructor

		/// <summary>
		/// Constructor of the GLUE line, for the wall panels
		/// </summary>
		/// <param name="nailingLine">The Nail Line</param>
		/// <param name="components">Layer Components</param>
		public CDTGlueLine(IOutputNailingLineRecord nailingLine,
						   IEnumerable<CDTLayerComponent> components,
						   int layerIndex,
						   CDTValue spacingValue,
						   CDTScheme scheme)
		{
			LayerIndex = layerIndex;

			var v = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.X, scheme);
			// Only X, at both start and end, is offset by spacingValue; Y and Z are converted
			// unchanged.
			StartXValue = v + spacingValue;

			StartYValue = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.Y, scheme);
			StartZValue = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.Z, scheme);

			var w = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.X, scheme);
			EndXValue = w + spacingValue;

			EndYValue = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.Y, scheme);
			EndZValue = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.Z, scheme);

			// Base components are found from the raw nail line before the Z values are
			// recalculated for the layer.
			IdentifyBaseComponents(nailingLine.NailLine, components);

			RecalculateZValueBasedOnLayer(scheme);

			// Wall glue lines always carry tool index 0, whereas wall nailing lines look up a
			// fastener ID.
			ToolIndex = 0;
		}

		/// <summary>
		/// Constructor of the GLUE line, for the truss panels
		/// </summary>
		/// <param name="nailingLine">The nail line</param>
		/// <param name="zValue">The defined Z Value</param>
		public CDTGlueLine(IOutputNailingLineRecord nailingLine, CDTValue zValue, long toolIndex, CDTScheme scheme) : base(nailingLine, zValue, toolIndex, scheme)
		{
			// Only the truss constructor sets the nailing length; for wall glue lines it stays 0,
			// which is what V4 output then writes.
			_nailingLength = nailingLine.MaximumNailSpacing;
		}

		#endregion

		#region Methods

		/// <summary>
		/// write data into file.
		/// </summary>
		public override void Write(CDTWriter writer)
		{
			string mark = "GL";
			// In V4 a glue line uses the same "NL" marker as a nailing line; other versions use
			// "GL".
			if (writer.Version == Enums.CDTVersion.V4)
			{
				mark = "NL";
			}

			writer.Write(mark + ":");
			writer.WriteWithoutConvert(StartXValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(StartYValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(StartZValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(EndXValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(EndYValue.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(EndZValue.ConvertedValue, "{0,8}:");

			// V4 writes one length field and other versions write two zeros, so a V4 record has
			// seven numeric fields before the tool index and other versions have eight.
			if (writer.Version == Enums.CDTVersion.V4)
			{
				writer.Write(_nailingLength, "{0,8}:");
			}
			else
			{
				writer.Write(0, "{0,8}:");
				writer.Write(0, "{0,8}:");
			}

			// The tool index closes the record with ";" instead of ":".
			writer.Write($"{ToolIndex,8};");
			writer.WriteLine("");
		}

		/// <summary>
		/// Generate Wall Glue Lines
		/// </summary>
		/// <param name="filterdNailingLineList">Filtered Nailing Line list</param>
		/// <param name="wallPanel">Wall Panel record</param>
		/// <param name="layerComponents">Layer Components</param>
		/// <returns>List of Glule lines</returns>
		public static List<CDTGlueLine> GenerateWallGlueLines(IEnumerable<IOutputNailingLineRecord> filterdNailingLineList,
															  IOutputWallPanelRecord wallPanel,
															  IEnumerable<CDTLayerComponent> layerComponents,
															  CDTValue spacingValue,
															  int layerIndex,
															  CDTScheme scheme)
		{
			var list = new List<CDTGlueLine>();
			// Holds the non-sheathing members of every wall layer component. The query is
			// deferred, so it runs again for each single-point line that uses it.
			var wallAllMembers = wallPanel.GetAllWallLayerComponents()
											   .SelectMany(a => a.GetAssemblyAllMemberList()).Where(m => !CDTHelper.IsSheathing(m));

			foreach (var nailingLine in filterdNailingLineList)
			{
				// The line counts as a single point when X and Y match within Tolerance.Distance;
				// Z is not compared.
				if (NumericComparisonHelper.IsEqual(nailingLine.NailLine.StartPoint.X, nailingLine.NailLine.EndPoint.X, Tolerance.Distance) &&
					NumericComparisonHelper.IsEqual(nailingLine.NailLine.StartPoint.Y, nailingLine.NailLine.EndPoint.Y, Tolerance.Distance))
				{
					var nailingLineNew = ExpandSingleNailGlueLine(nailingLine, wallAllMembers);
					list.Add(new CDTGlueLine(nailingLineNew, layerComponents, layerIndex, spacingValue, scheme));
				}
				else
				{
					list.Add(new CDTGlueLine(nailingLine, layerComponents, layerIndex, spacingValue, scheme));
				}
			}

			return list;
		}

		/// <summary>
		/// Clone of OutputNailingLineRecord to modify start and end point
		/// </summary>
		/// <param name="nailLine">Current Nail Line</param>
		/// <param name="memberRecords">Wall all members records</param>
		/// <returns>New Nailing line record</returns>
		private static OutputNailingLineRecord ExpandSingleNailGlueLine(IOutputNailingLineRecord nailLine, IEnumerable<IOutputMemberRecord> memberRecords)
		{
			// The cast requires an OutputNailingLineRecord; any other implementation throws
			// InvalidCastException.
			var nailingLineRecord = (OutputNailingLineRecord)nailLine;
			var nailingLineMemberRecords = memberRecords.Where(m => WallUtils.IsMemberContainsNailingLine(m, nailingLineRecord));

			// When no member contains the line, the record is returned without change and stays a
			// single point.
			if (nailingLineMemberRecords.Any())
			{
				// Only the first containing member decides the direction. With a vertical member,
				// a point at Y = 10 becomes a line from 10 minus the constant to 10 plus it;
				// otherwise the same stretch is applied along X.
				if (CDTHelper.IsMemberVertical(nailingLineMemberRecords.First()))
				{
					nailingLineRecord.NailLine.StartPoint.Y -= EXPAND_SINGLE_NAIL_LINE_VALUE;
					nailingLineRecord.NailLine.EndPoint.Y += EXPAND_SINGLE_NAIL_LINE_VALUE;
				}
				else
				{
					nailingLineRecord.NailLine.StartPoint.X -= EXPAND_SINGLE_NAIL_LINE_VALUE;
					nailingLineRecord.NailLine.EndPoint.X += EXPAND_SINGLE_NAIL_LINE_VALUE;
				}
			}

			return nailingLineRecord;
		}

		#endregion Methods
	}
}
