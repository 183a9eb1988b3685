/*
 * Turns every floor panel of a job into its own .pnl text file, built up in one shared
 * VirtekPNLBuilder. WriteJob makes a file name for each panel and WriteFloorPanel appends header,
 * closures, members, accessories, connectors, sheathing, nail lines, markings, lift points,
 * obstructions and cassette perimeter, in that order. The result is then written as ASCII and the
 * builder is reset for the next panel. A set of info-text keys keeps a member, marking or
 * connector description from being repeated. The builder is given a callback that empties this
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LormeNix.PlugIn.PanelExportShared;
using LormeNix.PlugIn.PanelObjects;
using Daldaren.Entity;
using Daldaren.Geometry;
using JobObj = LormeNix.PlugIn.PanelObjects.JobObj;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
	/// <summary>
	/// Holds one builder and one set across all panels, so one instance writes one panel at a time
	/// and relies on CreateFileAndReset to clear the builder between files.
	/// </summary>
	class FloorPNLWriter
	{
		public FloorPNLWriter()
		{
			// The builder gets AppendLayerCallBack here, which is how the dedup set gets cleared.
			_pnlBuilder = new VirtekPNLBuilder(AppendLayerCallBack);
			_nailLineHelper = new LormeNix.PlugIn.PanelExportShared.FloorPanelNailLineHelper();
			_infoTextAdded = new HashSet<string>();
		}

		private VirtekPNLBuilder PNLBuilder
		{
			get { return _pnlBuilder; }
		}

		private FloorPanelNailLineHelper NailLineHelper
		{
			get { return _nailLineHelper; }
		}

		private HashSet<string> InfoTextAdded
		{
			get { return _infoTextAdded; }
		}

		/// <summary>
		/// Encoding.ASCII turns any non-ASCII character, such as one in a label or description,
		/// into '?'. Without the Reset the next panel's file would also hold this panel's content.
		/// </summary>
		private void CreateFileAndReset(string fileName)
		{
			File.WriteAllText(fileName, PNLBuilder.ToString(), Encoding.ASCII);
			PNLBuilder.Reset();
		}

		/// <summary>
		/// Throws when the job has no floor panels. File name example: folder "out", label "FP1",
		/// postfix "_A" gives "out/FP1_A.pnl" with '/' as separator. The folder should not end with
		/// a separator, since one is always inserted.
		/// </summary>
		public void WriteJob(JobObj job, string fileFolder, string filePostFix)
		{
			if (!job.FloorPanels.Any())
			{
				throw new Exception("There are no floor panels in " + job.JobID);
			}

			foreach (FloorPanelObj floorPanel in job.FloorPanels)
			{
				var fileName = string.Format("{0}{1}{2}{3}{4}", fileFolder, Path.DirectorySeparatorChar, floorPanel.PanelLabel, filePostFix, ".pnl");
				WriteFloorPanel(job, floorPanel, fileName );
			}
		}

		/// <summary>
		/// The call order sets the order of layers in the file, and nothing reaches disk until
		/// every section has been appended.
		/// </summary>
		private void WriteFloorPanel(JobObj job, FloorPanelObj floorPanel, string fileName)
		{
			WriteFileHeader(job, floorPanel );
			WriteClosures(floorPanel);
			WriteMembers(floorPanel);
			WriteFloorAccessories(floorPanel);
			WriteConnectors(floorPanel);
			WriteSheathing(floorPanel);
			WriteNailLines(floorPanel);
			WriteMarkings(floorPanel);
			WriteLiftPoints(floorPanel);
			WriteObstructions(floorPanel );
			WriteCassettePerimeter(floorPanel);
			CreateFileAndReset(fileName);
		}

		/// <summary>
		/// Each perimeter segment becomes a line at the panel's thickness as its depth.
		/// </summary>
		private void WriteCassettePerimeter(FloorPanelObj floorPanel)
		{
			if(floorPanel.CassettePerimeters.Any())
			{
				PNLBuilder.AppendLayer(FloorPanelPNLConstants.CassettePerimeter);
				foreach(var cassettePerimeter in floorPanel.CassettePerimeters)
				{
					foreach(var lineSegment in cassettePerimeter.Segments)
					{
						PNLBuilder.AppendLineMember(lineSegment.StartPoint.X, lineSegment.StartPoint.Y, lineSegment.EndPoint.X, lineSegment.EndPoint.Y, floorPanel.PanelThickness);
					}
				}
			}
		}

		/// <summary>
		/// DateTime.Now.ToString() uses the current culture, so the date format depends on the
		/// machine.
		/// </summary>
		private void WriteFileHeader(JobObj job, FloorPanelObj floorPanel)
		{
			PNLBuilder.AppendLayer("ALL");
			PNLBuilder.AppendMainInfoText("NAME:", floorPanel.PanelLabel);
			PNLBuilder.AppendSubInfoText(job.JobID);
			PNLBuilder.AppendSubInfoText("DATE CREATED:", DateTime.Now.ToString());
			PNLBuilder.AppendSubInfoText("LormeNix Structure", job.DesignSoftware);
		}

		private void WriteFloorMember(FloorMemberObj member, MemberOrientation orientation, MemberType memberType, float depth)
		{
			WriteFloorMember( member, orientation, memberType, member.PlanPolygon, depth );
		}

		/// <summary>
		/// The info text for a Type plus MaterialDescription key is appended only the first time
		/// that key is seen since the set was last cleared. Every call still appends the member
		/// polygon.
		/// </summary>
		private void WriteFloorMember(FloorMemberObj member, MemberOrientation orientation, MemberType memberType, PolygonN polygon, float depth)
		{
			var memberInfo = GetMemberInfo(member);
			if (!InfoTextAdded.Contains(memberInfo))
			{
				InfoTextAdded.Add(memberInfo);
				PNLBuilder.AppendMainInfoText(member.Type, member.MaterialDescription);
			}

			PNLBuilder.AppendMember(orientation, memberType, polygon, depth  );
		}

		private void WriteClosures(FloorPanelObj floorPanel)
		{
			// Only accessories whose OCMStructureType is a defined ClosureAccessoryTypes value go
			// here. WriteFloorAccessories writes the rest.
			var orderedAccessories = GetOrderedFloorMembers(floorPanel.Accessories.Where(IsClosureAccessory));
			if (orderedAccessories.Any())
			{
				PNLBuilder.AppendLayer("CLOSURE");
				foreach (FloorMemberObj closure in orderedAccessories)
				{
					WriteFloorMember(closure, MemberOrientation.E, MemberType.NA, closure.CoordZStop );
				}
			}
		}

		private void WriteMembers(FloorPanelObj floorPanel)
		{
			// Beams, joists and trusses are merged and sorted by info key, so members with the
			// same description sit next to each other. The same list is then written twice.
			var allMembers = floorPanel.Beams.Concat(floorPanel.Joists).Concat(floorPanel.Trusses);
			var memberOrdered = GetOrderedFloorMembers(allMembers);
			WriteMembersPlacement(floorPanel, memberOrdered);
			WriteMembersUp(floorPanel, memberOrdered);
		}

		private void WriteMembersPlacement(FloorPanelObj floorPanel, List<FloorMemberObj> orderedMembers)
		{
			if (orderedMembers.Any())
			{
				// Half-unit offset handed to FloorPNLHelper for each placement outline.
				var offset = .5f;
				PNLBuilder.AppendLayer("MEMBER PLACEMENT");
				foreach (FloorMemberObj member in orderedMembers)
				{
					// Four outlines per member: the two inside outlines at depth 0, the two
					// outside ones at the member's CoordZStop.
					WriteMemberPlacement(MemberPlacementLocation.InsideMemberLeft, member, offset, 0);
					WriteMemberPlacement(MemberPlacementLocation.OutsideMemberLeft, member, offset, member.CoordZStop);
					WriteMemberPlacement(MemberPlacementLocation.InsideMemberRight, member, offset, 0);
					WriteMemberPlacement(MemberPlacementLocation.OutsideMemberRight, member, offset, member.CoordZStop);
				}
			}
		}

		private void WriteMemberPlacement(MemberPlacementLocation location, FloorMemberObj member, float offset, float depth) 
		{
				var boundry = FloorPNLHelper.GetMemberPlacementBoundry(location, member, offset);
				WriteFloorMember(member, MemberOrientation.E, MemberType.NA, boundry, depth);
		}

		private void WriteMembersUp(FloorPanelObj floorPanel, List<FloorMemberObj> orderedMembers)
		{
			if (orderedMembers.Any())
			{
				PNLBuilder.AppendLayer("MEMBER");
				foreach (FloorMemberObj member in orderedMembers)
				{
					WriteFloorMember(member, MemberOrientation.E, MemberType.NA, member.CoordZStop);
				}
			}
		}

		private void WriteFloorAccessories(FloorPanelObj floorPanel)
		{
			var orderedAccessories = GetOrderedFloorMembers(floorPanel.Accessories.Where(IsInteriorAccessory));
			// Same ordered list both times: the up layer uses each accessory's CoordZStop, the
			// down layer its CoordZStart.
			WriteFloorAccessories(orderedAccessories, true);
			WriteFloorAccessories(orderedAccessories, false);
		}

		private void WriteFloorAccessories(List<FloorMemberObj> accessories, bool up)
		{
			if (accessories.Any())
			{
				// When the list is empty, neither layer is written.
				PNLBuilder.AppendLayer(up ? "INT ACCESSORIES UP" : "INT ACCESSORIES DOWN");
				foreach (FloorMemberObj accessory in accessories)
				{
					var depth = up ? accessory.CoordZStop : accessory.CoordZStart;
					WriteFloorMember(accessory, MemberOrientation.E, MemberType.NA, depth);
				}
			}
		}

		private void WriteSheathing(FloorPanelObj floorPanel)
		{
			var orderedSheathing = GetOrderedFloorMembers(floorPanel.Decking);
			WriteSheathing(orderedSheathing, true);
			WriteSheathing(orderedSheathing, false);
		}

		private void WriteSheathing(List<FloorMemberObj> orderedDecking, bool up)
		{
			if (orderedDecking.Any())
			{
				PNLBuilder.AppendLayer(up ? "SHEATHING UP" : "SHEATHING DOWN");
				foreach (FloorMemberObj sheathing in orderedDecking)
				{
					var depth = up ? sheathing.CoordZStop : sheathing.CoordZStart;
					WriteFloorMember(sheathing, MemberOrientation.E, MemberType.SH, depth);
				}
			}
		}

		private void WriteNailLines(FloorPanelObj floorPanel)
		{
			// Only the returned lines are drawn, each at its end Z.
			var nailLines = NailLineHelper.GetMemberNailingForDecking(floorPanel, true);
			if (nailLines.Any())
			{
				PNLBuilder.AppendLayer("NAIL LINES");
				foreach (NailingLineObj nailLine in nailLines)
				{
					PNLBuilder.AppendLineMember(nailLine.NailLineStartX, nailLine.NailLineStartY, nailLine.NailLineEndX, nailLine.NailLineEndY, nailLine.NailLineEndZ);
				}
			}
		}

		private void WriteMarkings(FloorPanelObj floorPanel)
		{
			WriteWallLayout(floorPanel);
			WritePostLayout(floorPanel);
		}

		private void WriteWallLayout(FloorPanelObj floorPanel)
		{
			// Walls with fewer than four outline points are skipped. Ordering by IsExterior puts
			// false first, so all interior walls come before exterior ones, each group sorted by
			// label.
			var orderedWalls = floorPanel.WallMarkings.Where(wall => wall.Outline.Count >= 4).
				OrderBy(wall => wall.IsExterior).
				ThenBy(wall => wall.MarkingLabel).ToList();
			if (orderedWalls.Any())
			{
				// first guards the interior header and second the exterior header, so each header
				// is appended once, right before the first wall of its group.
				bool first = true;
				bool second = true;
				foreach (WallMarkingObj wall in orderedWalls)
				{
					if (first && !wall.IsExterior)
					{
						PNLBuilder.AppendLayer("INTERIOR WALL LAYOUT");
						first = false;
					}
					else if ( second && wall.IsExterior ) 
					{
						PNLBuilder.AppendLayer("EXTERIOR WALL LAYOUT");
						second = false;
					}

					WriteMarkingObject(wall, floorPanel.PanelThickness);
					WriteWallMarkingPrimarySide( wall, floorPanel.PanelThickness );
				}
			}
		}

		private void WriteWallMarkingPrimarySide(WallMarkingObj wallMarking, float depth  )
		{
			// Draws 2 by 2 squares centred on the start, middle and end of the wall's primary
			// side.
			var width = 2f;
			var height = 2f;
			PNLBuilder.AppendRectangle( FloorPNLHelper.CreateRectangleAroundPoint( wallMarking.PrimarySide.StartPoint, width, height ), depth );
			PNLBuilder.AppendRectangle(FloorPNLHelper.CreateRectangleAroundPoint(wallMarking.PrimarySide.MidPoint, width, height), depth);
			PNLBuilder.AppendRectangle(FloorPNLHelper.CreateRectangleAroundPoint(wallMarking.PrimarySide.EndPoint, width, height), depth);
		}
		
		private void WritePostLayout(FloorPanelObj floorPanel)
		{
			// Post markings with fewer than four outline points are skipped, and the rest are
			// sorted by the same key used for dedup.
			var orderedMarkings = GetOrderedMarkings(floorPanel.PostMarkings.Where(p => p.Outline.Count >= 4));
			if (orderedMarkings.Any())
			{
				PNLBuilder.AppendLayer("POST LAYOUT");
				foreach (MarkingObj marking in orderedMarkings)
				{
					WriteMarkingObject(marking, floorPanel.PanelThickness);
				}
			}
		}

		private void WriteMarkingObject(MarkingObj marking, float depth )
		{
			string markingInfo = GetMarkingInfo(marking);
			if (!InfoTextAdded.Contains(markingInfo))
			{
				InfoTextAdded.Add(markingInfo);
				PNLBuilder.AppendMainInfoText(marking.TypeDescription, marking.Description);
			}

			// The marking label is passed as the polygon's text together with the 0.5, 0.5, 0
			// values.
			var memberOptionalArgs = new VirtekPNLBuilder.VirtekPNLOptionalArgs(marking.MarkingLabel, 0.5f, 0.5f, 0);
			PNLBuilder.AppendPolygon(marking.Outline, depth, memberOptionalArgs );
		}

		private void WriteLiftPoints(FloorPanelObj floorPanel)
		{
			if(floorPanel.LiftingPoints.Any())
			{
				PNLBuilder.AppendLayer("FLOOR PANEL LIFT POINTS");
				foreach(var liftPoint in floorPanel.LiftingPoints)
				{
					// Symbol size is the diameter. Example: radius 3 at (10, 20) gives size 6 and
					// a square from x 7 to 13 and y 17 to 23.
					var symbolSize = (float)(liftPoint.Radius * 2);
					PNLBuilder.AppendSymbol(SymbolType.CH, symbolSize, liftPoint.Point.X, liftPoint.Point.Y, floorPanel.PanelThickness);
					var x = liftPoint.Point.X - liftPoint.Radius;
					var X = liftPoint.Point.X + liftPoint.Radius;
					var Y = liftPoint.Point.Y + liftPoint.Radius;
					var y = liftPoint.Point.Y - liftPoint.Radius;
					// Lower-case x and y are the minimums and upper-case X and Y the maximums of
					// the square around the point.
					PNLBuilder.AppendMember(MemberOrientation.NA, MemberType.POLY, x, X, y, Y, floorPanel.PanelThickness);
				}
			}
		}

		private void WriteConnectors(FloorPanelObj floorPanel)
		{
			// Connectors are sorted by ProductName plus ConnectorType, which is also their dedup
			// key.
			var connectors = GetOrderedConnectors(floorPanel.Connectors);
			if (connectors.Any())
			{
				PNLBuilder.AppendLayer("CONNECTORS");
				foreach (ConnectorObj connector in connectors)
				{
					WriteConnector(connector);
				}
			}
		}

		private void WriteConnector(ConnectorObj connector)
		{
			string connectorInfo = GetConnectorInfo(connector);
			if (!InfoTextAdded.Contains(connectorInfo))
			{
				InfoTextAdded.Add(connectorInfo);
				PNLBuilder.AppendMainInfoText(connector.ConnectorType, connector.ProductName);
			}

			var connectorOptionalArgs = new VirtekPNLBuilder.VirtekPNLOptionalArgs(connector.ProductName, 0.5f, 0.5f,0f);
			// Only the left-side symbol carries the product name as text. Both symbols are size 2
			// at depth 0.
			PNLBuilder.AppendSymbol(SymbolType.CH, 2f, connector.LeftSide, 0, connectorOptionalArgs);
			PNLBuilder.AppendSymbol(SymbolType.CH, 2f, connector.RightSide, 0);
		}

		private void WriteObstructions(FloorPanelObj floorPanel  )
		{
			// Obstructions with fewer than four polygon points are dropped. Ordering on "is
			// horizontal" puts non-horizontal ones first, so the vertical layer comes before the
			// horizontal layer.
			var orderedObstructions = floorPanel.Obstructions.Where(obs => obs.Polygon.NumPoints >= 4).
				OrderBy(obs => obs.ObstructionType == ObstructionType.Horizontal).
				ThenBy(obs => obs.Label);
			bool first= true;
			bool second = true;
			foreach (ObstructionObj obstruction in orderedObstructions)
			{
				if (first && obstruction.ObstructionType == ObstructionType.Horizontal)
				{
					PNLBuilder.AppendLayer("HORIZONTAL OBSTRUCTIONS");
					first = false;
				}
				else if ( second && obstruction.ObstructionType == ObstructionType.Vertical )
				{
					PNLBuilder.AppendLayer("VERTICAL OBSTRUCTIONS");
					second = false;
				}

				// Unlike members, markings and connectors, this info text is not deduplicated and
				// is appended for every obstruction.
				PNLBuilder.AppendMainInfoText("Obstruction", obstruction.Label);
				var memberOptionalArgs = new VirtekPNLBuilder.VirtekPNLOptionalArgs(obstruction.Shape.ToString(), 0.5f, 0.5f, 0f);
				PNLBuilder.AppendPolygon(obstruction.Polygon, floorPanel.PanelThickness, memberOptionalArgs );
			}
		}

		/// <summary>
		/// Clearing the set means each description is written again the first time it shows up
		/// after the builder invokes this callback.
		/// </summary>
		void AppendLayerCallBack(string layerName)
		{
			InfoTextAdded.Clear();
		}

		private List<FloorMemberObj> GetOrderedFloorMembers(IEnumerable<FloorMemberObj> members)
		{
			// Sorts by the same key as the dedup set, so equal descriptions are grouped. ToList
			// makes the result safe to enumerate more than once.
			return members.OrderBy(m => GetMemberInfo(m)).ToList();
		}

		private string GetMemberInfo(FloorMemberObj member)
		{
			return member.Type + member.MaterialDescription;
		}

		private List<MarkingObj> GetOrderedMarkings(IEnumerable<MarkingObj> markings)
		{
			return markings.OrderBy(m => GetMarkingInfo(m)).ToList();
		}

		/// <summary>
		/// Key is TypeDescription followed by Description, with no separator.
		/// </summary>
		private string GetMarkingInfo(MarkingObj marking)
		{
			return marking.TypeDescription + marking.Description;
		}

		private List<ConnectorObj> GetOrderedConnectors( IEnumerable<ConnectorObj> connectors  )
		{
			return connectors.OrderBy(c => GetConnectorInfo(c) ).ToList();
		}
		
		private string GetConnectorInfo(ConnectorObj connector)
		{
			// Key puts ProductName before ConnectorType, the reverse of the order in which the
			// info text shows them.
			return connector.ProductName + connector.ConnectorType;
		}

		static bool IsClosureAccessory(FloorMemberObj member)
		{
			// A member counts as a closure when its OCMStructureType value is defined in
			// ClosureAccessoryTypes.
			return Enum.IsDefined(typeof(ClosureAccessoryTypes), member.OCMStructureType);
		}

		static bool IsInteriorAccessory(FloorMemberObj member)
		{
			// The exact complement of IsClosureAccessory, so each accessory goes to exactly one of
			// the closure or interior layers.
			return !IsClosureAccessory(member);
		}

		/// <summary>
		/// Buffer for the current panel's file, emptied by CreateFileAndReset.
		/// </summary>
		private readonly VirtekPNLBuilder _pnlBuilder;
		private readonly FloorPanelNailLineHelper _nailLineHelper;
		/// <summary>
		/// Keys of info text already written since the last clear.
		/// </summary>
		private readonly HashSet<string> _infoTextAdded;
	}
}
