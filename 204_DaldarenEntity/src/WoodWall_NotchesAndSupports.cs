/*
 * Handles several wall-level jobs for a wood wall: tie plates at top-plate splices, pad offsets at
 * the wall ends, the peak of a raked top, and the notches cut into a member. It also clears top
 * plates from a region and decides whether a truss or supporter bears on an opening header. The
 * notch path starts in the public GetMemberNotches overload. That overload calls the list-filling
 * overload, which takes notch data from WallNotchingGenerator, mirrors or lifts each notch polygon
 * as needed, and converts it to suite units. It then sorts the notches and, if asked, merges those
 * that overlap. The header-side checks each walk the wall's opening assemblies and test connection
 * points against the header's plan boundary or elevation polygon, then require enough contact
 * surface.
 */
extern alias entityTruss;
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using LormeNix.BuildingCode;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.DealitmBOMLicenseStatus;
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces;
using LormeNix.Entity.BusinessServices.PanelLifting;
using LormeNix.Entity.ExposeWoodWall;
using LormeNix.Entity.ModeledTruss.Interface;
using LormeNix.Entity.ModeledWall.Interface;
using LormeNix.Entity.Utilities;
using LormeNix.EntityType;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessEntities.ToolWindow;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.FramingModel.Interfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.Implementation;
using LormeNix.Materials.API.Model;
using LormeNix.ModeledWall;
using LormeNix.ModeledWall.Interface;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.TrussBase.Interfaces;
using Daldaren.Common;
using Daldaren.Defaults;
using Daldaren.DesignConstraint.Screens.Analyzer;
using Daldaren.DesignInterface;
using Daldaren.Engineering;
using Daldaren.Engineering.Utilities;
using Daldaren.Entity.Utilities;
using Daldaren.ExposeWoodWall;
using Daldaren.FabricatedItems;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.MaterialManagement.BusinessEntities.ElevationView;
using Daldaren.MaterialManagement.BusinessEntities.Stacking;
using Daldaren.Member;
using Daldaren.ModeledTruss.Interface;
using Daldaren.ModeledWall.Interface;
using Daldaren.ModelManager;
using Daldaren.MP.MemberProblem;
using Daldaren.MP.ModeledTruss;
using Daldaren.MP.ModeledWall;
using Daldaren.Daldaren93.Utilities.ImportExport;
using Daldaren.Persistence;
using Daldaren.Properties.Design;
using Daldaren.Properties.Globalization;
using Daldaren.ProvideCuttingList;
using Daldaren.Schema.DaldarenXML;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.CollectionFilters;
using Daldaren.ServiceInterfaces.DesignInterface;
using Daldaren.ServiceInterfaces.Documentation;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Panel;
using Daldaren.ServiceInterfaces.PlanChecking;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.Structs;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.WallNotching;
using Daldaren.ServiceInterfaces.Walls;
using Daldaren.ServiceInterfaces.WallSave;
using Daldaren.ServiceManager;
using Daldaren.Shared;
// Units are the suite's (LormeNix.Defaults has a class of the same name).
using Units = Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Utilities;
using Daldaren.Utilities;
using Daldaren.Woodwall.Core.Interfaces;
using Daldaren.Woodwall.Utilities;
using Point3D = Daldaren.Geometry.Point3D;
using IRoofTruss = entityTruss::Daldaren.ServiceInterfaces.IRoofTruss;

namespace Daldaren.Entity
{
	using Configuration = LormeNix.Settings.Configuration;
	partial class WoodWall : CommonWall, IWoodWall, IInteractiveWoodWall
	{
		/// <summary>
		/// For each plate split, collects the wood wall members whose plan polygon contains the
		/// split point and attaches one system-generated tie plate there. At least one member must
		/// contain that point, because First() throws on an empty collection.
		/// </summary>
		public void AddMetalTiePlatesToSplices(PlateRow plateRow)
		{
			MetalTiePlateInputProperties metalTiePlateInputProperties = new MetalTiePlateInputProperties(Properties.AutoMetalTiePlateProps);
			foreach (Plates.PlateSplit plateSplit in plateRow.PlateSplits)
			{
				// The test point sits at the split's start X and half-way across the narrowest
				// top-plate width, moved into plan view so it matches the member polygons moved
				// the same way.
				FPoint point = (FPoint)PlanViewTransformer.Move(new FPoint(plateSplit.XStart, MinimumWidthOfTopPlates * 0.5f));
				EntityCollection entityCollection = new EntityCollection();
				foreach (IWoodWallMember item in EntityEnumerableUtilities.Filter<IWoodWallMember>(plateRow.Entities, true))
				{
					if (PolygonN.IsPointInside(point, PlanViewTransformer.Move(item.LocalPlanPolygon).Points))
					{
						entityCollection.Add((IEntity)item);
					}
				}
				// The placement point goes through TransformPlateLocation using the plan-input
				// flag of the auto tie-plate properties, while the membership test above uses the
				// untransformed point.
				FPoint point2 = TransformPlateLocation(point, metalTiePlateInputProperties.IsPlanInputMode);
				MetalTiePlateComponent metalTiePlateComponent = GetMetalTiePlateComponent(systemGenerated: true);
				MetalTiePlateComponent.AddMetalTiePlateToPlate(((IWallMember)(entityCollection.First() as IWoodWallMember)).Type, metalTiePlateComponent, entityCollection, point2, metalTiePlateInputProperties);
			}
		}

		/// <summary>
		/// Returns zero when a beam pocket, custom component or opening assembly reaches the
		/// requested end within tolerance, or when that end's corner type is FramedEdges. Otherwise
		/// it returns the configured start or end pad offset. Example: a component whose high
		/// extent equals base.Length gives 0 for RightEnd.
		/// </summary>
		public float PadOffsetAtEnd(WallInputEnd wallEnd)
		{
			foreach (WoodWallComponentEntity component in Components)
			{
				// Only these three component kinds can cancel the pad offset; every other
				// component is skipped.
				if (!(component is BeamPocket) && !(component is CustomComponent) && !(component is OpeningAssembly))
				{
					continue;
				}
				component.Extents(out var low, out var high);
				if (wallEnd == WallInputEnd.LeftEnd && low < Units.ToleranceDistance)
				{
					return 0f;
				}
				if (wallEnd == WallInputEnd.RightEnd && high > base.Length - Units.ToleranceDistance)
				{
					return 0f;
				}
			}
			if (wallEnd == WallInputEnd.LeftEnd)
			{
				if (GetCornerType(WallInputEnd.LeftEnd) != WallCornerType.FramedEdges)
				{
					return Properties.StartPadOffset;
				}
				return 0f;
			}
			if (GetCornerType(WallInputEnd.RightEnd) != WallCornerType.FramedEdges)
			{
				return Properties.EndPadOffset;
			}
			return 0f;
		}

		/// <summary>
		/// Returns true whenever the top has at least two rake segments. peak is then the X of the
		/// highest segment endpoint that is not at the raking start or end X. Example: segments
		/// (0,2400)-(1500,3000) and (1500,3000)-(3000,2400) with start X 0 and end X 3000 give peak
		/// 1500.
		/// </summary>
		public bool IsPeakdownWall(out float peak)
		{
			bool result = false;
			peak = 0f;
			if (base.TopRakeSegments.Count >= 2)
			{
				float x = base.TopRakingStartPt.X;
				float x2 = base.TopRakingEndPt.X;
				float num = float.MinValue;
				// If every endpoint lies at the start or end X, this default stays, so peak
				// becomes the first segment's start X.
				FPoint fPoint = (base.TopRakeSegments[0] as LineSeg)[0];
				foreach (LineSeg topRakeSegment in base.TopRakeSegments)
				{
					if (topRakeSegment[0].Y > num && Math.Abs(topRakeSegment[0].X - x) > Units.ToleranceDistance && Math.Abs(topRakeSegment[0].X - x2) > Units.ToleranceDistance)
					{
						num = topRakeSegment[0].Y;
						fPoint = topRakeSegment[0];
					}
					if (topRakeSegment[1].Y > num && Math.Abs(topRakeSegment[1].X - x) > Units.ToleranceDistance && Math.Abs(topRakeSegment[1].X - x2) > Units.ToleranceDistance)
					{
						num = topRakeSegment[1].Y;
						fPoint = topRakeSegment[1];
					}
				}
				peak = fPoint.X;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Corners are taken in the order right start, right end, left end, left start, which walks
		/// round the fabricated outline without crossing.
		/// </summary>
		public Polygon4 GetFabricatedWallPlanPolygon()
		{
			return new Polygon4(RightFabricatedSegment[0], RightFabricatedSegment[1], LeftFabricatedSegment[1], LeftFabricatedSegment[0]);
		}

		/// <summary>
		/// Returns the status of the first grouping needing design that shares a member with any
		/// subcomponent of the component. A null component, unsupported wall design, a missing
		/// engine or no matching grouping all give Failed.
		/// </summary>
		public DesignStatus GetComponentDesignStatus(IWallComponent component)
		{
			if (component != null && ProgramConfiguration.IsWallDesignSupported() && WallDesignEngineUtility.EngineExists)
			{
				foreach (WallDesignGrouping item in (base.MemberProblem as IModeledWall).DesignGroupingsRequiringDesign)
				{
					foreach (WoodWallSubComponent item2 in EntityEnumerableUtilities.Filter<WoodWallSubComponent>(component.Entities, false))
					{
						if (item.Members.Any((IModeledWallMember member) => EntityEnumerableUtilities.Contains(item2.Entities, (IEntity)member)))
						{
							return GetWallDesignGroupingStatus(item);
						}
					}
				}
			}
			return LormeNix.Defaults.DesignStatus.Failed;
		}

		/// <summary>
		/// merge selects which list the worker fills, so the result is either the raw notches or
		/// the merged ones, never both. When there are no notches the result is null rather than an
		/// empty sequence.
		/// </summary>
		public IEnumerable<IRegularNotch> GetMemberNotches(IWallMember member, bool sort, bool merge, bool fromLeftEnd = false)
		{
			List<IRegularNotch> list = new List<IRegularNotch>();
			if (merge)
			{
				GetMemberNotches(member, sort, fromLeftEnd, null, list);
			}
			else
			{
				GetMemberNotches(member, sort, fromLeftEnd, list, null);
			}
			if (!list.Any())
			{
				return null;
			}
			return list;
		}

		/// <summary>
		/// Fills unmergedNotches, mergedNotches or both, whichever is non-null. Merging happens
		/// only when mergedNotches is supplied and there is more than one notch.
		/// </summary>
		public void GetMemberNotches(IWallMember member, bool sort, bool fromLeftEnd, List<IRegularNotch> unmergedNotches, List<IRegularNotch> mergedNotches)
		{
			if (!(member is IWoodWallMember woodWallMember))
			{
				return;
			}
			// The member is mirrored in elevation only when the caller measures from the left end
			// and the wall starts at its right end.
			bool isRight = fromLeftEnd && StartsAtRightEnd;
			if (!WallNotchingGenerator.GatherAllNotchData(woodWallMember, out var notchDataCollection))
			{
				return;
			}
			// Notch polygons with fewer than three points are dropped before numbering, so IDs
			// count only the usable notches.
			List<ServiceInterfaces.WallNotching.NotchData> list = new List<ServiceInterfaces.WallNotching.NotchData>(notchDataCollection.Where((ServiceInterfaces.WallNotching.NotchData e) => e.NotchPolygon.NumPoints >= 3));
			bool wwCoordSys = ProgramConfiguration.IsCurrentConfiguration(Configuration.WoodWallNew);
			// Under the WoodWallNew configuration, notch polygons are shifted down by the wall's
			// local bottom height, and the side segment comes from the member's long-start
			// elevation segment.
			float lift = (wwCoordSys ? (-base.BottomHeightLocal()) : 0f);
			LineSeg side = woodWallMember.LeftSegment;
			if (wwCoordSys)
			{
				side = woodWallMember.ElevationSideSegmentWithLongStartPoint;
			}
			else if (isRight)
			{
				side = base.MirrorElevation(side).GetReversedSegment();
			}
			LineEq lineEq;
			LineEq lineEq2;
			if (isRight)
			{
				lineEq = new LineEq(base.MirrorElevation(woodWallMember.LeftSegment));
				lineEq2 = new LineEq(base.MirrorElevation(woodWallMember.RightSegment));
			}
			else
			{
				woodWallMember.GetSideLines(out lineEq, out lineEq2);
			}
			LineEq lineEq3 = null;
			FPoint fPoint = new FPoint();
			// The unit direction along the member side and a perpendicular line are needed only
			// for merging, so they are built only when several notches exist. The perpendicular is
			// reversed if needed so the side's end point evaluates positive, which lets the merge
			// step tell which polygon points lie toward the far end.
			if (list.Count > 1)
			{
				FPoint fPoint2 = lineEq.Project(side.StartPoint);
				FPoint fPoint3 = lineEq.Project(side.EndPoint);
				fPoint = (fPoint3 - fPoint2) / fPoint2.Distance(fPoint3);
				lineEq3 = lineEq.Perpendicular(fPoint2);
				if (lineEq3.Evaluate(fPoint3) < 0f)
				{
					lineEq3 = lineEq3.GetReversed();
				}
			}
			float radians = (float)Math.PI / 2f;
			int num = 0;
			List<IRegularNotch> list2 = new List<IRegularNotch>();
			foreach (ServiceInterfaces.WallNotching.NotchData item in list)
			{
				num++;
				float num2 = UnitsFactory.DefaultInstance.AngleToSuite(item.NotchingMemberAngle);
				PolygonN polygonN = item.NotchPolygon;
				float num3 = item.Start;
				float num4 = item.End;
				if (isRight)
				{
					// When mirrored, an angle strictly between 0 and π, other than a right angle,
					// is shifted by a quarter turn. For example, π/3 becomes 5π/6 and 2π/3 becomes
					// π/6.
					if (num2.IsNotEqual(radians, Units.ToleranceAngle) && num2.IsGreaterThan(0f, Units.ToleranceAngle) && num2.IsLessThan((float)Math.PI, Units.ToleranceAngle))
					{
						num2 = ((!(num2 > radians)) ? (num2 + radians) : (num2 - radians));
					}
					polygonN = base.MirrorElevation(polygonN);
				}
				if (lift.IsNotZero(Units.ToleranceDistance))
				{
					PolygonN polygonN2 = new PolygonN();
					foreach (FPoint point in polygonN.Points)
					{
						polygonN2.AddPoint(point.Translation(0f, lift));
					}
					polygonN = polygonN2;
				}
				// Start and end are recomputed from the mirrored and lifted polygon, replacing the
				// values copied from the notch data.
				WallNotchingGenerator.CalculateNotchStartAndEnd(item.NotchedMember, side, polygonN, out num3, out num4);
				// The stored polygon uses a second offset, local bottom height minus the
				// BottomHeight property, before its points are converted to suite distances.
				float lift2 = (wwCoordSys ? (base.BottomHeightLocal() - Properties.BottomHeight) : 0f);
				LormeNix.Geometry.Polygon2D polygon2D = new LormeNix.Geometry.Polygon2D();
				foreach (FPoint point2 in polygonN.Points)
				{
					polygon2D.Add(new Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(point2.X), UnitsFactory.DefaultInstance.DistanceToSuite(point2.Y + lift2)));
				}
				Location location = Location.Left;
				switch (item.View)
				{
				case ServiceInterfaces.WallNotching.NotchData.NotchView.WallFront:
				{
					// For a front-view notch, the face is taken from whichever member side line
					// lies nearer the polygon centre. Vertical side lines give Left or Right by X,
					// and other side lines give Top or Bottom by Y.
					FPoint fPoint4 = polygonN.Centre();
					FPoint fPoint5 = lineEq.Project(fPoint4);
					FPoint p = lineEq2.Project(fPoint4);
					if (fPoint4.DistanceSq(fPoint5) > fPoint4.DistanceSq(p))
					{
						GenericUtilities.Swap(ref fPoint5, ref p);
					}
					if (lineEq.IsVertical())
					{
						location = ((!(fPoint5.X < p.X)) ? Location.Right : Location.Left);
					}
					else
					{
						location = ((!(fPoint5.Y < p.Y)) ? Location.Bottom : Location.Top);
					}
					break;
				}
				case ServiceInterfaces.WallNotching.NotchData.NotchView.WallEnd:
				case ServiceInterfaces.WallNotching.NotchData.NotchView.Plan:
					// End-view and plan-view notches are Front when FSign is positive and Back
					// otherwise. The sign is flipped for a mirrored member.
					location = ((!((!isRight) ? (item.FSign > 0f) : (0f - item.FSign > 0f))) ? Location.Back : Location.Front);
					break;
				}
				// The ID is the 1-based position among the kept notches, and the width is end
				// minus start, converted to suite units.
				IRegularNotch regularNotch = new RegularNotch(num, UnitsFactory.DefaultInstance.DistanceToSuite(num3), UnitsFactory.DefaultInstance.DistanceToSuite(num4 - num3), UnitsFactory.DefaultInstance.DistanceToSuite(item.Depth), location, polygon2D, num2, NotchType.Irregular);
				list2.Add(regularNotch);
			}
			bool flag = mergedNotches != null;
			if (list2.Count > 1 && (sort || flag))
			{
				List<IRegularNotch> list3 = new List<IRegularNotch>(list2);
				list3.Sort((IRegularNotch a, IRegularNotch b) => a.StartLocation.CompareTo(b.StartLocation));
				// Unmerged output gets the start-sorted copy only when sort is requested;
				// otherwise it keeps the generator order.
				unmergedNotches?.AddRange(sort ? list3 : list2);
				if (!flag)
				{
					return;
				}
				// With sort on, the merged output starts from the sorted order. Without it, merged
				// notches keep their original positions, with absorbed ones removed.
				if (sort)
				{
					list2 = new List<IRegularNotch>(list3);
				}
				float tolerance = Units.ToleranceDistance;
				int count = list3.Count;
				// regularNotch2 is the current merge anchor. Each later notch is either absorbed
				// into it or becomes the new anchor.
				IRegularNotch regularNotch2 = list3[0];
				for (int i = 1; i < count; i++)
				{
					IRegularNotch regularNotch3 = list3[i];
					// A notch joins the anchor only if face, depth and angle match within
					// tolerance and its start falls between the anchor's start and end, widened by
					// the tolerance.
					if (!(regularNotch3.NotchFace == regularNotch2.NotchFace) || !regularNotch3.Depth.IsEqual(regularNotch2.Depth, tolerance) || !regularNotch3.Angle.IsEqual(regularNotch2.Angle, Units.ToleranceAngle) || !(regularNotch3.StartLocation >= regularNotch2.StartLocation - tolerance) || !(regularNotch3.StartLocation <= regularNotch2.StartLocation + regularNotch2.Width + tolerance))
					{
						regularNotch2 = regularNotch3;
						continue;
					}
					float startLocation = regularNotch2.StartLocation;
					// Example: anchor start 10 width 20 (end 30) and next notch start 25 width 15
					// (end 40) give num5 = 40 and growth num6 = 10, so the merged width is 30.
					float num5 = Math.Max(regularNotch3.StartLocation + regularNotch3.Width, regularNotch2.StartLocation + regularNotch2.Width);
					float num6 = num5 - regularNotch2.StartLocation - regularNotch2.Width;
					if (num6 > tolerance)
					{
						// Polygon points on the far side of a perpendicular through the anchor's
						// centroid are moved by the growth along the side direction, which
						// stretches the shape to cover the absorbed notch.
						float x = num6 * fPoint.X;
						float y = num6 * fPoint.Y;
						Point2D referencePoint = Polygon2DUtils.CalcCentroid(regularNotch2.Polygon);
						LineEq lineEq4 = lineEq3.ParallelPoint(new FPoint(referencePoint.X, referencePoint.Y));
						LormeNix.Geometry.Polygon2D polygon2D2 = new LormeNix.Geometry.Polygon2D();
						foreach (Point2D item2 in regularNotch2.Polygon)
						{
							if (lineEq4.Evaluate(new FPoint(item2.X, item2.Y)) > 0f)
							{
								polygon2D2.Add(new Point2D(item2.X + x, item2.Y + y));
							}
							else
							{
								polygon2D2.Add(item2);
							}
						}
						// The widened notch replaces the anchor at the same index, keeping list
						// order. Later notches then compare against the extended width.
						int num7 = list2.IndexOf(regularNotch2);
						if (num7 >= 0)
						{
							list2.RemoveAt(num7);
							regularNotch2 = new RegularNotch(regularNotch2.ID, startLocation, num5 - startLocation, regularNotch2.Depth, regularNotch2.NotchFace, polygon2D2, regularNotch2.Angle, regularNotch2.Type);
							list2.Insert(num7, regularNotch2);
						}
					}
					// The absorbed notch is removed even when it lies wholly inside the anchor and
					// nothing was widened.
					list2.Remove(regularNotch3);
				}
				mergedNotches.AddRange(list2);
			}
			else
			{
				unmergedNotches?.AddRange(list2);
				// A lone notch goes into the merged list only if it is not already there, and
				// nothing is added when there are no notches.
				if (mergedNotches != null && list2.Count == 1 && !mergedNotches.Contains(list2[0]))
				{
					mergedNotches.AddRange(list2);
				}
			}
		}

		/// <summary>
		/// Does nothing unless a Plates component exists. The plates' regions are added to
		/// availableRegions before the change and their current regions removed after it, so the
		/// collection gains the plate area that was cleared.
		/// </summary>
		public void clearTopPlates(Region2DCollection availableRegions, bool standAlone, float xStart, float xEnd, float yStart, float yEnd)
		{
			if (!(GetPlateComponent(true) is Plates plates))
			{
				return;
			}
			availableRegions.Add(plates.Regions);
			if (standAlone)
			{
				// A stand-alone clear removes every plate below yEnd and ignores the X range and
				// yStart.
				plates.RemovePlatesBelow(yEnd);
			}
			else
			{
				// Otherwise the plates are split against the rectangle spanned by the given X and
				// Y limits.
				FPointArray fPointArray = new FPointArray();
				fPointArray.Add(new FPoint(xStart, yStart));
				fPointArray.Add(new FPoint(xStart, yEnd));
				fPointArray.Add(new FPoint(xEnd, yEnd));
				fPointArray.Add(new FPoint(xEnd, yStart));
				PolygonN polyRange = new PolygonN(fPointArray);
				SplitPlates(polyRange, true);
			}
			availableRegions.Remove(plates.CurrentRegions);
		}

		/// <summary>
		/// Both outputs are false unless the plate component is TopPlates.
		/// </summary>
		public void GetTopPlateHeaderSupportDisplayInfo(out bool displayStartSupportProperties, out bool displayEndSupportProperties)
		{
			if (GetPlateComponent(true) is TopPlates topPlates)
			{
				topPlates.GetHeaderSupportDisplayInfo(out displayStartSupportProperties, out displayEndSupportProperties);
			}
			else
			{
				displayStartSupportProperties = false;
				displayEndSupportProperties = false;
			}
		}

		/// <summary>
		/// Only applies when this wall is the supporter. The connection's own polygon is used when
		/// present, and the supported entity's plan polygon otherwise.
		/// </summary>
		public override bool IsConnectionOverOpeningWithoutHeader(IConnection connection)
		{
			if (((ITrussTypingConnection)connection).SupporterEntity == this)
			{
				PolygonN poly = ((connection.PolyThing != null) ? new PolygonN(connection.PolyThing) : ((ITrussTypingConnection)connection).SupportedEntity.PlanPolygon);
				return GetOpeningsWithoutHeadersOverlapping(poly).Any();
			}
			return false;
		}

		/// <summary>
		/// True when any connection point of a roof truss on a wall, taken into wall elevation,
		/// lies inside some opening header's elevation polygon within tolerance.
		/// </summary>
		public override bool IsConnectionFromTrussOnHeaderSide(IConnection conn)
		{
			if (!(conn.Supported is IRoofTrussBase) || conn.Supporter.StructureType != StructuralType.Wall)
			{
				return false;
			}
			foreach (OpeningAssembly allEntitiesOfType in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(OpeningAssembly), false))
			{
				if (!(allEntitiesOfType.Header is IStructural structural))
				{
					continue;
				}
				_ = structural.PlanPolygon;
				PolygonN polygon = new PolygonN(allEntitiesOfType.Header.HeaderPoly);
				foreach (Point3D polyThing in conn.PolyThing)
				{
					FPoint fPoint = ElevationPoint(polyThing);
					if (polygon.IsPointInside(fPoint, true, Units.ToleranceDistance))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Stricter than IsConnectionFromTrussOnHeaderSide. A connection point must lie on the
		/// header's plan boundary and inside its elevation polygon. A vertical top or bottom
		/// contact surface of the truss through that point must then give horizontal contact of at
		/// least truss width times ply and vertical contact of at least 85 mm.
		/// </summary>
		public override bool IsSupportingTrussOnHeaderSide(IConnection conn)
		{
			if (!(conn.Supported is IRoofTrussBase roofTruss) || conn.Supporter.StructureType != StructuralType.Wall)
			{
				return false;
			}
			float num = UnitsFactory.DefaultInstance.DistanceToInternal(85f, Units.LengthUnits.MM);
			// Example: a 38 mm wide two-ply truss needs 76 mm of horizontal contact, expressed in
			// internal units.
			float internalDistance = roofTruss.MaterialWidthForLabelling * roofTruss.Ply;
			foreach (OpeningAssembly allEntitiesOfType in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(OpeningAssembly), false))
			{
				if (!(allEntitiesOfType.Header is IStructural structural))
				{
					continue;
				}
				PolygonN polygon = structural.PlanPolygon;
				PolygonN polygon2 = new PolygonN(allEntitiesOfType.Header.HeaderPoly);
				foreach (Point3D polyThing in conn.PolyThing)
				{
					if (!polygon.IsPointOnBoundary(polyThing.Point2D(), Units.ToleranceDistance))
					{
						continue;
					}
					FPoint point = ElevationPoint(polyThing);
					if (!polygon2.IsPointInside(point, true, Units.ToleranceDistance))
					{
						continue;
					}
					foreach (ContactSurface contactSurface in conn.Supported.ContactSurfaces)
					{
						if ((contactSurface.Face == ContactFaceType.Top || contactSurface.Face == ContactFaceType.Bottom) && contactSurface.Plane.IsVertical() && contactSurface.Plane.IsPointOnPlane(polyThing, Units.ToleranceDistance) && IsSufficientHorizontalContact(contactSurface, internalDistance, polygon2) && IsSufficientVerticalContact(contactSurface, num, polygon2))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Applies only to a supported wall. A supporter's vertical left, right or front contact
		/// surface through a point on a header's plan boundary must give enough vertical contact
		/// against that header. The required height is the largest of 60% of truss depth, 60% of
		/// header depth and 90 mm.
		/// </summary>
		public override bool IsSupporterOnHeaderSide(IStructural supported, IStructural supporter, Point3D[] connectionPolygon)
		{
			if (supported.StructureType != StructuralType.Wall)
			{
				return false;
			}
			float num = UnitsFactory.DefaultInstance.DistanceToInternal(90f, Units.LengthUnits.MM);
			// A supporter that is not a roof truss counts with zero depth, so only the header
			// depth and the 90 mm floor apply.
			float num2 = ((supporter.StructureType == StructuralType.RoofTruss) ? ((supporter as IRoofTruss).RoofTrussShape as IBasicTruss).MaterialDepthForLabelling : 0f);
			foreach (OpeningAssembly item in EntityEnumerableUtilities.Filter(Entities, false, typeof(OpeningAssembly)))
			{
				if (!(item.Header is IStructural structural))
				{
					continue;
				}
				PolygonN polygon = structural.PlanPolygon;
				PolygonN polygon2 = new PolygonN(item.Header.HeaderPoly);
				float val = item.Header.Depth;
				// Example: truss depth 140 mm and header depth 240 mm give max(84, 144, 90) = 144
				// mm.
				float num3 = Math.Max(Math.Max(0.6f * num2, 0.6f * val), num);
				foreach (Point3D point3d in connectionPolygon)
				{
					if (!polygon.IsPointOnBoundary(point3d.Point2D(), Units.ToleranceDistance))
					{
						continue;
					}
					foreach (ContactSurface contactSurface in supporter.ContactSurfaces)
					{
						if ((contactSurface.Face == ContactFaceType.Left || contactSurface.Face == ContactFaceType.Right || contactSurface.Face == ContactFaceType.Front) && contactSurface.Plane.IsVertical() && contactSurface.Plane.IsPointOnPlane(point3d, Units.ToleranceDistance) && IsSufficientVerticalContact(contactSurface, num3, polygon2))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Passes the connection's parts and its polygon, copied to an array, to the three-argument
		/// check.
		/// </summary>
		public override bool IsSupporterOnHeaderSide(IConnection conn)
		{
			return IsSupporterOnHeaderSide(conn.Supported, conn.Supporter, conn.PolyThing.ToArray());
		}
	}
}
