using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel;
using LormeNix.Structure.Integration.ModelCreators;
using LormeNix.Structure.ModelPersistence;
using Daldaren;
using Daldaren.ArchitecturalDetail.BusinessEntities;
using Daldaren.BusinessObjects;
using Daldaren.BusinessObjects.UniversalTrussGrouping;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.Member.Curved;
using Daldaren.MemberProblem;
using Daldaren.Modeling;
using Daldaren.Product.Structure;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Grouping;
using Daldaren.Shared.DisplayProperties.HighLevel;
using Daldaren.Shared.DisplayProperties.StackedColor;
using Daldaren.Shared.Entity;
using Daldaren.Shared.Entity.SheetZones;
using Daldaren.Shared.Models;
using Daldaren.Shared.Modeling;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using SERVICE = Daldaren.ServiceInterfaces;
using MITEKENTITY = LormeNix.EntityType.BusinessEntities;
using Group = LormeNix.Integration.FramingModel.Group;
using LormeNix.EntityType;
using LormeNix.Settings;
using static LormeNix.Settings.ApplicationConfiguration;
using System.Windows.Forms;

namespace LormeNix.Structure.Integration
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
	/// <summary>
	/// Converts the Orbiter model created to a model that can be used for downstream purposes (Optimization etc)
	/// </summary>
	public partial class ModelExtractor : IModelManager
	{
		/// <summary>
		/// Returns the bevels for the member
		/// </summary>
		/// <param name="refSegment"></param>
		/// <param name="planPolygon"></param>
		/// <returns></returns>
		private IEnumerable<IBevel> GetBevels(LineSeg refSegment, PolygonN planPolygon)
		{
			List<IBevel> result = new List<IBevel>();

			//transform the plan polygon to a local polygon where local x-axis along the span direction
			var localPlanPoly = GetLocalPlanPolygon(refSegment, planPolygon);
			var tolerance = localPlanPoly.Tolerance;
			//obtain the unique sides of the polygon
			if (!localPlanPoly.IsRectangular(tolerance))
			{
				//look for sides not horizontal or vertical
				var bevelLines = new List<LineSeg>();
				foreach (var side in localPlanPoly.Sides)
				{
					if (side.IsHorizontal(tolerance))
						continue;
					if (side.IsVertical(tolerance))
						continue;
					bevelLines.Add(side);
				}
				// A single slanted side means a one-sided cut (StraightOut). Two or more slanted
				// sides all share StraightIn.
				var bevelType = bevelLines.Count == 1 ? BevelType.StraightOut : BevelType.StraightIn;

				foreach (var line in bevelLines)
				{
					var points = new Point2D[] { UnitConverter.ConvertPoint(line.StartPoint), UnitConverter.ConvertPoint(line.EndPoint)};
					var offset = GetBevelOffset(line, localPlanPoly);
					// The offset is measured in model units and converted to the suite's metric
					// units only after it has been chosen.
					offset = UnitsFactory.DefaultInstance.DistanceToSuite(offset); // to metric for suite
					result.Add(new Bevel(points, bevelType, offset));
				}

			}

			return result;

		}

		/// <summary>
		/// Converts the Orbiter polyon to a Suite polygon 
		/// </summary>
		/// <param name="poly"></param>
		/// <returns></returns>
		private Polygon2D ToSuiteCoordinates(PolygonN poly)
		{
			Polygon2D result = new Polygon2D();

			foreach (var pt in poly.Points)
			{
				result.Add(UnitConverter.ConvertPoint(pt));
			}

			return result;
		}

		/// <summary>
		/// Converts the Orbiter polyon to a Suite polygon 
		/// </summary>
		/// <param name="polygon4"></param>
		/// <returns></returns>
		private Polygon2D ToSuiteCoordinates(Polygon4 polygon4)
		{
			var poly = new PolygonN(polygon4);

			return this.ToSuiteCoordinates(poly);
		}

		/// <summary>
		/// Returns the polygon for the associated beam member
		/// </summary>
		/// <param name="beam"></param>
		/// <returns></returns>
		private Polygon2D GetPolygon(IBeam beam, EntityPiece piece)
		{
			Polygon2D result;
		
			if (beam.Member.IsClipped)
			{
				var p = ((ISimpleMember)beam.Member).ExtractAllPoints();
				PlanViewTransformer trans = GetPlanViewTransformer(beam.RefSegment);
				FPointArray points = new FPointArray();
				// Points are mapped back into the member's plan-view frame. X and Z then form the
				// elevation outline.
				foreach (Daldaren.Geometry.Point3D pt in p)
				{
					var ptt = trans.Reverse(pt);
					points.Add(new FPoint(ptt.X, ptt.Z));
				}
				// The convex hull gives one outline for the clipped member, so any concave notches
				// from clipping are not kept.
				var poly = new PolygonN(points.ConvexHull(Units.ToleranceDistance, false));
				// Points are normalised before the conversion to suite units.
				NormalisePoints(poly);
				result = ToSuiteCoordinates(poly);
			}
			else
			{
				// The length comes from the piece, converted back from suite units. The depth
				// comes from the member material.
				float length = UnitsFactory.DefaultInstance.DistanceFromSuite(piece.Length);
				float depth = beam.GetMaterial().ActualDepth;

				Polygon4 polygon = new Polygon4(
					new FPoint(0, 0),
					new FPoint(0, depth),
					new FPoint(length, depth),
					new FPoint(length, 0)
					);

				result = ToSuiteCoordinates(polygon);
			}

			return result;
		}

		/// <summary>
		/// Returns the polygon for the associated floor joist
		/// </summary>
		/// <param name="floorJoist"></param>
		/// <returns></returns>
		private Polygon2D GetPolygon(IAddinFloorJoist floorJoist, EntityPiece piece)
		{
			float length = UnitsFactory.DefaultInstance.DistanceFromSuite(piece.Length);
			float depth = floorJoist.MPHorizontal.Depth;

			Polygon4 polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, depth),
				new FPoint(length, depth),
				new FPoint(length, 0)
				);

			return ToSuiteCoordinates(polygon);
		}

		/// <summary>
		/// Returns the polygon for the associated accessory
		/// </summary>
		/// <param name="accessory"></param>
		/// <returns></returns>
		private Polygon2D GetPolygon(IAccessory accessory, EntityPiece piece)
		{
			float length = UnitsFactory.DefaultInstance.DistanceFromSuite(piece.Length);
			float depth = accessory.GetDepth();
			Polygon4 polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, depth),
				new FPoint(length, depth),
				new FPoint(length, 0)
				);
			// Vertical accessories swap length and depth, so the outline stands upright (depth
			// wide, length high).
			if (IsVerticalAccessory(accessory))
			{
				polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, length),
				new FPoint(depth, length),
				new FPoint(depth, 0)
				);
			}
			return ToSuiteCoordinates(polygon);
		}

		/// <summary>
		/// Returns the polygon for the associated floorTrussAccessory
		/// </summary>
		/// <param name="floorTrussAccessory"></param>
		/// <returns></returns>
		private Polygon2D GetPolygon(IFloorTrussAccessory floorTrussAccessory, EntityPiece piece)
		{
			float length = UnitsFactory.DefaultInstance.DistanceFromSuite(piece.Length);
			float depth = floorTrussAccessory.GetDepth();
			Polygon4 polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, depth),
				new FPoint(length, depth),
				new FPoint(length, 0)
				);
			if(IsVerticalAccessory(floorTrussAccessory))
			{
				polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, length),
				new FPoint(depth, length),
				new FPoint(depth, 0)
				);
			}
			return ToSuiteCoordinates(polygon);
		}

		/// <summary>
		/// Returns the polygon for the associated floorTrussAccessory member
		/// </summary>
		/// <param name="floorTrussAccessoryMember"></param>
		/// <returns></returns>
		private Polygon2D GetPolygon(IFloorTrussAccessoryMember floorTrussAccessoryMember, EntityPiece piece)
		{
			float length = UnitsFactory.DefaultInstance.DistanceFromSuite(piece.Length);
			float depth = floorTrussAccessoryMember.GetMaterial().ActualDepth;
			Polygon4 polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, depth),
				new FPoint(length, depth),
				new FPoint(length, 0)
				);
			if (IsVerticalAccessory(floorTrussAccessoryMember))
			{
				polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, length),
				new FPoint(depth, length),
				new FPoint(depth, 0)
				);
			}
			return ToSuiteCoordinates(polygon);
		}

		/// <summary>
		/// Returns the polygon for the associated floor decking sheet
		/// </summary>
		/// <param name="floorDeckingAccessory"></param>
		/// <param name="planPoly"></param>
		/// <returns></returns>
		private Polygon2D GetPolygon(IFloorDeckingSheet floorDeckingAccessory, Polygon2D planPoly)
		{
			//Since one floorDeckingAccessory piece consist of multiple sheets(big panel), deckingAccessory could be irregularity but still need to create them
			//for calculate opts. One onvenient way is to map the plan polygon of floorDeckingAccessory onto one dimension first and then calculate the length, extend it into
			//the direction of decking to calculate the depth then.
			List<LineSeg2D> segs = planPoly.ClosedSegments;
			// The longest side sets the direction along which the sheet length is measured. An
			// empty polygon leaves seg1 null.
			LineSeg2D seg1 = segs.FirstOrDefault();
			foreach (var item in segs)
			{
				if (seg1 == item)
					continue;
				seg1 = seg1.Length > item.Length ? seg1 : item;
			}
			var lineEq = new LineEq(new LineSeg(new FPoint(seg1.Start.X, seg1.Start.Y), new FPoint(seg1.End.X, seg1.End.Y)));
			FPointArray projects = new FPointArray();
			//projection
			foreach (var item in planPoly)
			{
				projects.Add(lineEq.Project(new FPoint(item.X, item.Y)));
			}
			// The length is the span between the two outermost projections of the vertices onto
			// that side. For example, a 4 x 2 rectangle projects onto its 4-long side with a span
			// of 4, and an irregular outline gives its overall extent along that direction.
			projects.GetMostDistantPoints(out FPoint tri_I, out FPoint tri_II);
			float length = UnitsFactory.DefaultInstance.DistanceFromSuite(tri_I.Distance(tri_II));
			// The depth comes from the decking properties, not from the plan outline.
			float depth = floorDeckingAccessory.Properties.DeckingDepth;
			Polygon4 polygon = new Polygon4(
				new FPoint(0, 0),
				new FPoint(0, depth),
				new FPoint(length, depth),
				new FPoint(length, 0));
			return ToSuiteCoordinates(polygon);
		}

		/// <summary>
		/// Check if accessory's length is its depth.This will affect polygon
		/// </summary>
		/// <param name="accessory"></param>
		/// <returns></returns>
		private bool IsVerticalAccessory(SERVICE.IEntity accessory)
		{
			Daldaren.Shared.DisplayProperties.AllTypeOfAccessory accessoryType = 0;
			if (accessory is IAccessory wallAccessoryItem)
			{
				accessoryType = wallAccessoryItem.AccType;
			}
			else if (accessory is IFloorTrussAccessory trussAccessory)
			{
				accessoryType = trussAccessory.AccessoryProperties.TypeOfAccessory;
			}
			else if(accessory is IFloorTrussAccessoryMember floorTrussAccessoryMember)
			{
				accessoryType = floorTrussAccessoryMember.ParentFloorTrussAccessory.AccessoryProperties.TypeOfAccessory;
			}
			
			// Only Block accessories are treated as vertical. An entity of any other type keeps
			// type 0 and returns false.
			if (accessoryType == Daldaren.Shared.DisplayProperties.AllTypeOfAccessory.Block)
			{
				return true; //block channel
			}

			return false;
		}

		/// <summary>
		/// Returns true if the wallMember is manually added
		/// </summary>
		/// <param name="wallMember"></param>
		/// <returns></returns>
		private bool IsManuallyAddedMember(IWallMember wallMember)
		{
			if (wallMember.ParentWall != null)
			{
				if (wallMember.ParentWall is Daldaren.Entity.IWoodWall woodWall && woodWall.IsManuallyAddedWoodWallMember(wallMember))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the local plan poly
		/// </summary>
		/// <param name="wallMember"></param>
		/// <returns></returns>
		private Polygon2D GetLocalPlanPolygon(Daldaren.Entity.IWallMember wallMember)
		{
			Polygon2D result = new Polygon2D();

			// Only wood wall members have a local plan polygon. Any other member yields an empty
			// polygon.
			if (wallMember is Daldaren.Entity.IWoodWallMember wwm)
			{
				result = GetSuiteElevationPolygon(wwm.LocalPlanPolygon, wallMember);
			}

			return result;
		}

		/// <summary>
		/// Converts a sheet zone polygon to a SUITE polygon
		/// </summary>
		/// <param name="sheetZone"></param>
		/// <returns></returns>
		private LormeNix.Geometry.Polygon2D GetSheetZonePolygon(Daldaren.Entity.SheetZones.ISheetZone sheetZone)
		{
			LormeNix.Geometry.Polygon2D result = new Geometry.Polygon2D();
			Daldaren.Geometry.PolygonN poly = sheetZone.ElevationViewPolygon;

			for (int i = 0; i < poly.NumPoints; i++)
			{
				result.Add(UnitConverter.ConvertPoint(poly[i]));
			}
			return result;
		}

		/// <summary>
		/// Converts a sheet member polygon to a SUITE polygon
		/// </summary>
		/// <param name="sheetMember"></param>
		/// <returns></returns>
		private LormeNix.Geometry.Polygon2D GetSheetMemberPolygon(Daldaren.Entity.SheetZones.ISheetMember sheetMember)
		{
			LormeNix.Geometry.Polygon2D result = new Geometry.Polygon2D();
			Daldaren.Geometry.PolygonN poly = sheetMember.ElevationViewPolygon;

			for (int i = 0; i < poly.NumPoints; i++)
			{
				result.Add(UnitConverter.ConvertPoint(poly[i]));
			}
			return result;
		}

		/// <summary>
		/// Converts a strip brace member polygon to a SUITE polygon
		/// </summary>
		/// <param name="stripBraceMember"></param>
		/// <returns></returns>
		private LormeNix.Geometry.Polygon2D GetStripBraceMemberPolygon(Daldaren.Entity.IStripBraceMember stripBraceMember)
		{
			LormeNix.Geometry.Polygon2D result = new Geometry.Polygon2D();
			Daldaren.Geometry.PolygonN poly = stripBraceMember.ElevationViewPolygon;

			for (int i = 0; i < poly.NumPoints; i++)
			{
				result.Add(UnitConverter.ConvertPoint(poly[i]));
			}
			return result;
		}

		/// <summary>
		/// Converts the Orbiter polyon to a Suite polygon 
		/// </summary>
		/// <param name="elevationPolygon"></param>
		/// <param name="member"></param>
		/// <returns></returns>
		private Polygon2D GetSuiteElevationPolygon(PolygonN elevationPolygon, SERVICE.IEntity member)
		{
			var wall = member.FindParent<Daldaren.Entity.IWall>();
			if (wall is not null
				&& wall.StartsAtRightEnd)
			{
				// Walls that start at the right end are mirrored, so the elevation always reads
				// from the same side in the suite.
				elevationPolygon = wall.MirrorElevation(elevationPolygon);
			}

			Polygon2D result = new Polygon2D();

			for (int i = 0; i < elevationPolygon.NumPoints; i++)
			{
				result.Add(UnitConverter.ConvertPoint(elevationPolygon[i]));
			}

			return result;
		}

		/// <summary>
		/// Returns the polygon for the wall member
		/// </summary>
		/// <param name="wallMember"></param>
		/// <returns></returns>
		private Polygon2D GetWallMemberPolygon(Daldaren.Entity.IWallMember wallMember)
		{
			Polygon2D result = new Polygon2D();

			var polys = wallMember.GetElevationPolys(true);
			// A member with no elevation polygons yields an empty polygon.
			if (polys.Count > 0)
			{
				PolygonN poly = new PolygonN((polys[0] as PolygonN));

				if (polys.Count > 1)
				{
					for (int i = 1; i < polys.Count; i++)
					{
						// Each union may return several polygons, and the first clockwise one
						// becomes the running outline. If none is clockwise, the outline stays as
						// it was for that step.
						var unionPolys = PolygonN.Union(poly, polys[i] as PolygonN, false);
						foreach (PolygonN up in unionPolys)
						{
							if (up.IsClockwise())
							{
								poly = up;
								break;
							}
						}
					}
				}

				// Collinear points are removed before conversion so that straight edges do not
				// carry extra vertices.
				var removedPointsPoly = poly.RemoveCollinearPoints(Units.ToleranceDistance);
				for (int i = 0; i < removedPointsPoly.NumPoints; i++)
				{
					result.Add(UnitConverter.ConvertPoint(removedPointsPoly[i]));
				}
			}
		
			return result;
		}

		/// <summary>
		/// Returns the bevels for the member
		/// </summary>
		/// <param name="wallMember"></param>
		/// <returns></returns>
		private IEnumerable<IBevel> GetBevels(Daldaren.Entity.IWallMember wallMember)
		{
			List<IBevel> result = new List<IBevel>();

			// Vertical wall members never receive bevels.
			if (wallMember.IsVertical)
				return result;

			// The plan polygon is used here even though the variable is named for elevation.
			var elevationPoly = ((Daldaren.Entity.CommonWallMember)wallMember).GetPlanPoly();
			//obtain the unique sides of the polygon
			var tolerance = elevationPoly.Tolerance;
			if (!elevationPoly.IsRectangular(tolerance))
			{
				//look for sides not horizontal or vertical
				var bevelLines = new List<LineSeg>();
				foreach (var side in elevationPoly.Sides)
				{
					if (side.IsHorizontal(tolerance))
						continue;
					if (side.IsVertical(tolerance))
						continue;
					bevelLines.Add(side);
				}
				var bevelType = bevelLines.Count == 1 ? BevelType.StraightOut : BevelType.StraightIn;

				// Bevel lines are mirrored only when the parent is a wall that starts at its right
				// end.
				var container = wallMember.FindParent<SERVICE.ICommonWall>();
				
				var isOmni = IsCurrentConfiguration(Configuration.OmniWall);

				if (container != null && container is Daldaren.Entity.IWall wall && wall.StartsAtRightEnd)
				{
					// The original bevel lines are kept so they can be rebuilt in mirrored wall
					// space. Only the OmniWall configuration also mirrors the polygon that the
					// offset is measured against.
					var unreversedLines = new List<LineSeg>(bevelLines);
					if (isOmni)
						elevationPoly = wall.MirrorElevation(elevationPoly);

					bevelLines.Clear();
					foreach (var line in unreversedLines)
					{
						var mirrorLine = wall.MirrorElevation(line);
						var unreversedPoint = mirrorLine.EndPoint;
						var point = mirrorLine.StartPoint;

						// The mirrored end's X is paired with the mirrored start's Y, and the
						// other way round. For example, a mirrored line (0,0)->(10,5) becomes
						// (10,0)->(0,5), so the slope flips back while the points stay in mirrored
						// space.
						bevelLines.Add(new LineSeg(new FPoint(unreversedPoint.X, point.Y), new FPoint(point.X, unreversedPoint.Y)));
					}
				}

				foreach (var line in bevelLines)
				{
					var points = new Point2D[] { UnitConverter.ConvertPoint(line.StartPoint), UnitConverter.ConvertPoint(line.EndPoint) };

					var offset = GetBevelOffset(line, elevationPoly, true);
					// The offset is measured in model units and converted to the suite's metric
					// units only after it has been chosen.
					offset = UnitsFactory.DefaultInstance.DistanceToSuite(offset); // to metric for suite

					result.Add(new Bevel(points, bevelType, offset));
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the offset of where to place the bevel in the linear direction.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="localPlanPoly"></param>
		/// <returns></returns>
		private float GetBevelOffset(LineSeg line, PolygonN localPlanPoly, bool forWallsOnly = false)
		{
			LineEq lineEq = new LineEq(line);

			if (IsCurrentConfiguration(Configuration.OmniWall))
			{
				// For OmniWall, the offset depends on whether the bevel touches the left edge of
				// the polygon. If it does, the offset is the Y of its left-hand end. Otherwise it
				// is the Y of its right-hand end.
				if (Math.Abs(localPlanPoly.Left() - Math.Min(line[0].X, line[1].X)) < Units.ToleranceDistance)
				{
					return line.StartPoint.X < line.EndPoint.X ? line.StartPoint.Y : line.EndPoint.Y;
				}
				else
				{
					return line.StartPoint.X < line.EndPoint.X ? line.EndPoint.Y : line.StartPoint.Y;
				}
			}

			// Outside OmniWall, the sign of the line equation's B coefficient picks the end. A
			// negative B takes the higher Y of the two endpoints, and any other value takes the
			// lower Y. For example, endpoints at Y 2 and Y 7 give 7 when B < 0 and 2 otherwise.
			if (lineEq.B < 0)
				return line.StartPoint.Y < line.EndPoint.Y ? line.EndPoint.Y : line.StartPoint.Y;

			return line.StartPoint.Y < line.EndPoint.Y ? line.StartPoint.Y : line.EndPoint.Y;
		}

		/// <summary>
		/// Returns a polygon representing the ledger
		/// </summary>
		/// <param name="ledger"></param>
		/// <returns></returns>
		private Polygon2D GetLedgerPolygon(ILedger ledger)
		{
			Polygon2D result = new Polygon2D();
			// The inUse flag returned by the ledger is not used here.
			var inUse = false;
			var poly = new PolygonN(ledger.GetLedgerElevationPolygon(out inUse).Select(pt => new FPoint(pt)).ToArray());
			for (int i = 0; i < poly.NumPoints; i++)
			{
				result.Add(UnitConverter.ConvertPoint(poly[i]));
			}

			return result;
		}

		#region Truss Lines

		/// <summary>
		/// Adds roof lines to the plane item
		/// </summary>
		/// <param name="pln"></param>
		/// <param name="roofPlane"></param>
		private void AddLinesToPlane(SERVICE.IPlane pln, ModelEntityItem roofPlane)
		{
			if (pln is IComplexPlane compPln)
			{
				// Suite requires created lines to be associated with planes, but that these lines
				// exist within some sub folder that cannot be selected.
				ModelEntityItem roofLines = new ModelEntityItem();
				roofLines.Name = "Roof Lines";

				foreach (TrussSetGeometricLine line in compPln.GeometricLines)
				{
					TrussLine trussLine = LineMapper(line);
					if (trussLine is not null)
						roofLines.MemberPieceList.Add(trussLine);
				}

				if (roofLines.MemberPieceList.Count > 0)
					roofPlane.SubitemList.Add(roofLines);
			}
		}

		/// <summary>
		/// Adds braces to a plane member
		/// </summary>
		/// <param name="pln"></param>
		/// <param name="roofPlane"></param>
		private void AddBattensToPlane(SERVICE.IPlane pln, ModelEntityItem roofPlane)
		{
			if (pln is IComplexPlane compPln)
			{
				IAddinRoofDecking decking = compPln.Decking;
				if (decking != null && decking.IsBattens)
				{
					MultipleMemberMaterialData battensMaterialData = decking.BattensController.GetMaterialData();

					if (battensMaterialData != null)
					{
						// An empty label text falls back to the decking entity name.
						string label = string.IsNullOrEmpty(battensMaterialData.labelText) ? ((SERVICE.IEntity)decking).EntityName : battensMaterialData.labelText;

						LormeNix.EntityTypes.EntityTypeMember memberType = battensMaterialData.memberType.ToEntityTypeMember();
						// A battens member type with no mapping falls back to stud.
						if (memberType == LormeNix.EntityTypes.EntityTypeMember.None)
							memberType = LormeNix.EntityTypes.EntityTypeMember.Stud;

						int index = 0;
						// IDs and labels, when present, are indexed in step with lengths, so each
						// list needs at least as many entries as there are lengths. If a list is
						// null, the decking ID or the shared label is used instead.
						foreach (float length in battensMaterialData.lengths)
						{
							IMemberPiece braceItem = CreateSingleMaterialItemPiece(battensMaterialData.materialSelection, battensMaterialData.IDs == null ? decking.ID : battensMaterialData.IDs[index], battensMaterialData.labels == null ? label : battensMaterialData.labels[index], length, memberType, Daldaren.Materials.MaterialApplicationCategory.Undefined);
							roofPlane.MemberPieceList.Add(braceItem);
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps a roof line to a truss line, reusing the truss line already mapped for the same planes and line type
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		private TrussLine LineMapper(TrussSetGeometricLine line)
		{
			TrussLine trussLine;

			// Orbiter creates lines one at a time but doesn't make any connection to the 
			//relationship other than its parent plane. Some lines can actually share the same
			//space, but they have different parent planes, which suite cannot open. We need to 
			//keep track of which lines are the same and which can actually be moved about independantly

			//This will only really fall over if there are two sets of roof lines which are on top of
			//one another
			for (int i = 0; i < structureTrussLines.Count; i++)
			{
				// structureTrussLines and suiteTrussLines are parallel lists, so index i in one
				// must match index i in the other. They are only appended together, just below.
				TrussSetGeometricLine value = structureTrussLines[i];
				if (((value.PlaneRef1 == line.PlaneRef1 && value.PlaneRef2 == line.PlaneRef2) ||
					(value.PlaneRef1 == line.PlaneRef2 && value.PlaneRef2 == line.PlaneRef1)) &&
				  value.LineType == line.LineType)
					return suiteTrussLines[i];
			}
			//If Not then we create a new one

			trussLine = new TrussLine();
			switch(line.LineType)
			{
				case Daldaren.Entity.RoofLineType.Hip:
					trussLine.LineType = LormeNix.Integration.FramingModel.RoofLineType.Hip;
					break;

				case Daldaren.Entity.RoofLineType.Ridge:
					trussLine.LineType = LormeNix.Integration.FramingModel.RoofLineType.Ridge;
					break;

				case Daldaren.Entity.RoofLineType.Valley:
					trussLine.LineType = LormeNix.Integration.FramingModel.RoofLineType.Valley;
					break;

				case Daldaren.Entity.RoofLineType.Gable:
					trussLine.LineType = LormeNix.Integration.FramingModel.RoofLineType.Gable;
					break;

				case Daldaren.Entity.RoofLineType.EaveAttic:
					// EaveAttic lines are carried over as flat lines.
					trussLine.LineType = LormeNix.Integration.FramingModel.RoofLineType.FlatLine;
					break;

				//Default just drop the line
				default:
					// Line types other than the five mapped here produce no truss line and are not
					// recorded. A later line of the same type is also dropped.
					return null;
			}

			trussLine.ID = Guid.NewGuid();
			trussLine.Length = UnitsFactory.DefaultInstance.DistanceToSuite(line.Segment.Length());
			trussLine.Label = trussLine.LineType.ToString();

			// Both lists are appended in the same step to keep their indexes aligned.
			suiteTrussLines.Add(trussLine);
			structureTrussLines.Add(line);

			return trussLine;
		}

		#endregion

		#region Groups

		/// <summary>
		/// Creates a group for the project level groups associated with this job
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private Group CreateMasterVariantGroup(string name, FramingModelCreationInfo createInfo)
		{
			Group masterVariantGroup = new Group();
			masterVariantGroup.Name = name;

			var variantTrussGroupContainer = createInfo.Job.SelectedVariantTrussGroups;
			if (variantTrussGroupContainer != null)
			{
				foreach (Grouping grouping in variantTrussGroupContainer)
				{
					Group currGroup = CreateTrussGroup(grouping, createInfo);
					masterVariantGroup.SubgroupList.Add(currGroup);
				}
			}

			// The group is returned as null when there are no variant groupings, so callers must
			// handle the null.
			if (masterVariantGroup.SubgroupList.Count > 0)
				return masterVariantGroup;

			return null;
		}

		/// <summary>
		/// Creates all the truss groups
		/// </summary>
		/// <param name="model"></param>
		/// <param name="createInfo"></param>
		private void CreateTrussGroups(LormeNix.Integration.FramingModel.FramingModel model, FramingModelCreationInfo createInfo)
		{
			var trussGroupingContainer = createInfo.Job.TrussGroupingContainer;
			if (trussGroupingContainer != null)
			{
				foreach (ITrussGroupingEntity item in trussGroupingContainer.Entities)
				{
					// Delivery and production groupings are matched by their localized display
					// name, and only when that section was requested. A later entity with the same
					// name replaces the earlier result.
					if (item.EntityName == Strings.Text(Strings.ID.Structure_DeliveryGroups)
						&& createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.DeliveryGroups))
						model.DeliveryGroup = CreateTrussGroup(item, createInfo);
					else if (item.EntityName == Strings.Text(Strings.ID.Structure_ProductionGroups)
						&& createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.ProductionGroups))
						model.ProductionGroup = CreateTrussGroup(item, createInfo);
				}
			}
		}

		/// <summary>
		/// Creates a truss group
		/// </summary>
		/// <param name="grouping"></param>
		/// <param name="createInfo"></param>
		/// <returns></returns>
		private Group CreateTrussGroup(Grouping grouping, FramingModelCreationInfo createInfo)
		{
			Group result = new Group();
			result.Name = grouping.Name;

			foreach (Daldaren.Shared.DisplayProperties.Grouping.Group group in grouping)
			{
				result.SubgroupList.Add(CreateGroupsRecursive(group));
			}

			return result;
		}

		/// <summary>
		/// Creates a truss group
		/// </summary>
		/// <param name="grouping"></param>
		/// <param name="createInfo"></param>
		/// <returns></returns>
		private Group CreateTrussGroup(ITrussGroupingEntity grouping, FramingModelCreationInfo createInfo)
		{
			Group result = new Group();
			result.Name = grouping.EntityName;

			foreach (ITrussGroupEntity group in grouping.Entities)
			{
				result.SubgroupList.Add(CreateGroupsRecursive(group, createInfo));
			}

			return result;
		}

		/// <summary>
		/// Create the group recursively
		/// </summary>
		/// <param name="trussGroup"></param>
		/// <returns></returns>
		private Group CreateGroupsRecursive(Daldaren.Shared.DisplayProperties.Grouping.Group trussGroup)
		{
			Group group = new Group();
			group.Name = trussGroup.Name;

			foreach (GroupedEntityProperties item in trussGroup.AllEntities) //we use AllEntities as it contains the extra items not on this version but on previous versions of the design

			{
				ModelEntityItem child;
				// Entities that were not exported are skipped. A group can therefore end up with
				// no items and is still added.
				if (exportedEntities.TryGetValue(item.EntID, out child))
				{
					group.ItemList.Add(child);
				}
			}

			// Subgroups are walked depth-first, in the same order as the source hierarchy.
			if (trussGroup.SubGroups != null && trussGroup.SubGroups.Count > 0)
			{
				foreach (Daldaren.Shared.DisplayProperties.Grouping.Group child in trussGroup.SubGroups)
				{
					group.SubgroupList.Add(CreateGroupsRecursive(child));
				}
			}

			return group;
		}

		#endregion
	}
}
