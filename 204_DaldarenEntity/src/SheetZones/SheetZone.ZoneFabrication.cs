/*
 * Lays out the sheathing of a wall's sheet zone. Fabricate runs an early or a late pass, chosen by
 * LateFabricationFlag, and both can reach DoZoneFabrication. DoZoneFabrication clears the zone's
 * members, then either fabricates each material layer in layer-number order with a running
 * thickness offset, or splits the zone polygon around openings and fabricates a primary and an
 * optional secondary layer. The polygon helpers cut the zone around joining walls: the dictionary
 * overload of SubtractPolygons takes per-wall footprints like those GetConnectingWallPolygons
 * builds, widens them by holdbacks and layer thicknesses, and keeps only pieces larger than the
 * squared tolerance. setUpSheetLines and zoneFabricationData are set in the early pass and cleared
 * at the end of the late one.
 */
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Geometry.Utilities;
using Daldaren.Infrastructure.Entity;
using Daldaren.Interfaces;
using Daldaren.Interfaces.DefaultsInterfaces.AutomationRuleInterface;
using Daldaren.Json;
using Daldaren.Material.BusinessEntites;
using Daldaren.Material.BusinessInterfaces;
using Daldaren.Materials;
using Daldaren.Materials.API;
using Daldaren.Materials.Enums;
using Daldaren.ModeledWall.Interfaces;
using Daldaren.ModeledTruss.Interface;
using Daldaren.ModeledWall.Comparer;
using Daldaren.Persistence.Loading;
using Daldaren.Persistence.Loading.Unloading;
using Daldaren.Persistence.Utilities;
using Daldaren.Properties;
using Daldaren.Properties.AutoSheetProperties;
using Daldaren.Properties.FrameWallProperties;
using Daldaren.Properties.WoodWallProperties;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.MaterialsContracts;
using LormeNix.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DesignPolicy;
using Daldaren.Shared.DesignPolicy.Cache;
using Daldaren.Shared.DesignPolicy.ComponentParameterObjects;
using Daldaren.Shared.DesignPolicy.DesignCodeDependencies;
using Daldaren.Shared.DesignPolicy.Enums;
using Daldaren.Shared.DesignPolicy.MaterialDesign;
using Daldaren.Shared.DesignPolicy.ParameterValues;
using Daldaren.Shared.DesignPolicy.ProfileDesign;
using Daldaren.Shared.DesignPolicy.Status;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Conditions;
using Daldaren.Shared.DisplayProperties.StructuralValues;
using Daldaren.Shared.JobSettings;
using Daldaren.Telemetry.Enums;
using Daldaren.Shared.ToleranceControllerClasses;
using Daldaren.Shared.Utilities;
using Daldaren.Truss.BusinessEntities;
using Daldaren.Truss.BusinessEntitiesUtilities;
using Daldaren.Truss.Helper;
using Daldaren.Trusses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Entity.SheetZones
{
	internal partial class SheetZone : WoodWallComponentEntity, ISheetZone, IWoodWallComponent, IWallComponent, IBelongInWall, IEntity, ICloneable, ISupportedModes, IEntityID, IEntityContainer, IEntityParent, ISelectable, IDraw, IModify,
		IGeometricModifyBase, IWallEntityLabel, IEntityLabel, ISimpleModify, IContainsMultipleLabels, IStructural, IAreaModify, IMaterialEntity, IDragDropMovePoint, IDoubleClickDrag, IDragDropMoveSegment, IDistributableOnWoodWallBreak,
		IAllowLedgerInput, ILedgerElevationReferenceObject, IMaterialLabelToken, IDeserializationCallback
	{
		/// <summary>
		/// True only when the parent wall has at least one material layer and the zone uses an
		/// internal corner method of Lap or Notched, or an external one of Butted_Back,
		/// Cut_Back_for_Material_Layers or Mitered_Back_for_Material_Layers. With no material
		/// layers it is false whatever the corner methods are.
		/// </summary>
		public bool IsSteppedOverlap
		{
			get
			{
				return this.parentWall.Properties.MaterialLayersPropertiesList.Any() && (this.AutoSheetZoneProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.Lap || this.AutoSheetZoneProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.Butted_Back || this.AutoSheetZoneProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.Cut_Back_for_Material_Layers || this.AutoSheetZoneProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.Mitered_Back_for_Material_Layers || this.AutoSheetZoneProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.Notched);
			}
		}

		/// <summary>
		/// Maps joining wood walls to the area each covers in plan. A wall gets no entry when its
		/// end segments cross or coincide with this wall's end segments, or when it is parallel to
		/// this one. A perpendicular wall keeps its own plan polygon. An angled wall gets a
		/// four-point shape built from its near end segment and its far end points projected onto
		/// the middle lines between the two walls, and only when the parent wall is a wood wall.
		/// </summary>
		private Dictionary<IWoodWall, PolygonN> GetConnectingWallPolygons()
		{
			Dictionary<IWoodWall, PolygonN> dictionary = new Dictionary<IWoodWall, PolygonN>();
			IWall parentWall = base.ParentWall;
			foreach (IWoodWall connectingWall in ((ICommonWall)base.ParentWall).ConnectingWalls.Filter(filterForSave: false, typeof(IWoodWall)))
			{
				FPoint fPoint;
				if (parentWall.EndSegment.Intersect(connectingWall.StartSegment, out fPoint) || parentWall.EndSegment.Intersect(connectingWall.EndSegment, out fPoint) || parentWall.StartSegment.Intersect(connectingWall.EndSegment, out fPoint) || parentWall.StartSegment.Intersect(connectingWall.StartSegment, out fPoint) || parentWall.StartSegment == connectingWall.EndSegment || parentWall.EndSegment == connectingWall.StartSegment || parentWall.StartSegment == connectingWall.StartSegment || parentWall.EndSegment == connectingWall.EndSegment || base.ParentWall.IsParallel(connectingWall) || connectingWall == null)
				{
					continue;
				}
				// For a square joint the joining wall's plan polygon is taken unchanged.
				if (parentWall.PrimaryLine.IsPerpendicular(connectingWall.PrimaryLine, Units.ToleranceDistance))
				{
					dictionary.Add(connectingWall, connectingWall.PlanPolygon);
					continue;
				}
				WoodWall woodWall = connectingWall as WoodWall;
				WallInputEnd wallInputEnd = WallInputEnd.END;
				// Picks the joining wall's end at the joint: if its point 1 lies farther from this
				// wall's primary line than point 0, the START end is used.
				if (parentWall.PrimaryLine.DistanceSq(connectingWall.PrimaryLineSegment[1]) > parentWall.PrimaryLine.DistanceSq(connectingWall.PrimaryLineSegment[0]))
				{
					wallInputEnd = WallInputEnd.START;
				}
				bool project = true;
				// project becomes false when the joining wall's first point is nearer this wall's
				// secondary line than its primary line; it is passed on to
				// GetMiddleLineBetweenWalls.
				if (parentWall.PrimaryLine.DistanceSq(connectingWall.PrimaryLineSegment[0]) > parentWall.SecondaryLine.DistanceSq(connectingWall.PrimaryLineSegment[0]))
				{
					project = false;
				}
				if (parentWall is IWoodWall)
				{
					LineEq middleLineBetweenWalls = woodWall.GetMiddleLineBetweenWalls((WoodWall)parentWall, wallInputEnd, project, primary: true);
					LineEq middleLineBetweenWalls2 = woodWall.GetMiddleLineBetweenWalls((WoodWall)parentWall, wallInputEnd, project, primary: false);
					// lineSeg is the end segment at the joint and lineSeg2 the far one. The
					// polygon keeps the near end's two points and replaces the far end by
					// projections onto the two middle lines. StartsAtRightEnd decides which far
					// point goes to which middle line.
					LineSeg lineSeg = ((wallInputEnd != WallInputEnd.START) ? connectingWall.EndSegment : connectingWall.StartSegment);
					LineSeg lineSeg2 = ((wallInputEnd != WallInputEnd.START) ? connectingWall.StartSegment : connectingWall.EndSegment);
					PolygonN polygonN = new PolygonN();
					polygonN.AddPoint(lineSeg[0]);
					polygonN.AddPoint(lineSeg[1]);
					if (woodWall.StartsAtRightEnd)
					{
						FPoint fPoint2 = middleLineBetweenWalls.Project(lineSeg2[1]);
						polygonN.AddPoint(fPoint2);
						fPoint2 = middleLineBetweenWalls2.Project(lineSeg2[0]);
						polygonN.AddPoint(fPoint2);
					}
					else
					{
						FPoint fPoint2 = middleLineBetweenWalls2.Project(lineSeg2[1]);
						polygonN.AddPoint(fPoint2);
						fPoint2 = middleLineBetweenWalls.Project(lineSeg2[0]);
						polygonN.AddPoint(fPoint2);
					}
					dictionary.Add(connectingWall, polygonN);
				}
			}
			return dictionary;
		}


		/// <summary>
		/// Cuts the subtracting polygons out of the original, each first adjusted by ValidPolygons
		/// for strapping, and drops pieces smaller than the squared tolerance distance. The first
		/// loop only tests whether any single subtraction leaves something. The second loop
		/// subtracts the polygons one after another from the running set of pieces.
		/// </summary>
		public static List<PolygonN> SubtractPolygons(PolygonN originalPolygon, List<PolygonN> subtractingPolygons, float strappingWidth = 0f, bool horizontalStrapping = false)
		{
			List<PolygonN> list = new List<PolygonN>();
			foreach (PolygonN subtractingPolygon in subtractingPolygons)
			{
				PolygonN subtractPolygon = ValidPolygons(originalPolygon, subtractingPolygon, strappingWidth, horizontalStrapping);
				foreach (PolygonN item in originalPolygon - subtractPolygon)
				{
					if (!(item.Area() < Math.Pow(Units.ToleranceDistance, 2.0)))
					{
						list.Add(item);
					}
				}
			}
			// Example: an original that each subtracting polygon covers fully on its own gives no
			// pieces here, so an empty list comes back rather than the original.
			if (list.Count == 0)
			{
				return list;
			}
			List<PolygonN> list2 = new List<PolygonN>();
			List<PolygonN> list3 = new List<PolygonN>();
			list3.Add(originalPolygon);
			foreach (PolygonN subtractingPolygon2 in subtractingPolygons)
			{
				List<PolygonN> list4 = new List<PolygonN>();
				foreach (PolygonN item2 in list3)
				{
					PolygonN subtractPolygon2 = ValidPolygons(item2, subtractingPolygon2, strappingWidth, horizontalStrapping);
					foreach (PolygonN item3 in item2 - subtractPolygon2)
					{
						if (!(item3.Area() < Math.Pow(Units.ToleranceDistance, 2.0)))
						{
							list4.Add(item3);
						}
					}
				}
				// A subtraction that would leave nothing is ignored. With subtractors A and B,
				// where B covers all that A left, list4 ends empty after B and list3 stays as the
				// pieces A left.
				if (list4.Count > 0)
				{
					list3 = list4;
				}
			}
			list2.AddRange(list3);
			return list2;
		}

		/// <summary>
		/// Returns a copy of subtractPolygon, reshaped where possible so that what remains of
		/// resultPolygon is four-sided. Reshaping is tried only when strappingWidth is positive and
		/// the subtraction leaves exactly one piece. That piece must also have more than four
		/// points, or its longest and opposite sides must differ in length by more than
		/// strappingWidth.
		/// </summary>
		private static PolygonN ValidPolygons(PolygonN resultPolygon, PolygonN subtractPolygon, float strappingWidth, bool horizontalStrapping)
		{
			PolygonN polygonN = new PolygonN(subtractPolygon);
			ArrayList arrayList = resultPolygon - polygonN;
			bool flag = false;
			if (arrayList.Count == 1 && strappingWidth > 0f)
			{
				if (arrayList.Count == 1 && ((PolygonN)arrayList[0]).Points.Count() > 4)
				{
					flag = true;
				}
				else
				{
					PolygonN polygonN2 = arrayList[0] as PolygonN;
					LineSeg lineSeg = polygonN2.Side(polygonN2.iIndexStartOfLongestSide());
					int num = polygonN2.iIndexStartOfSideOppLongest();
					LineSeg lineSeg2 = ((num > -1) ? polygonN2.Side(num) : lineSeg);
					// Example: with strappingWidth 1.5, a leftover piece with a longest side of 48
					// and an opposite side of 45 differs by 3 and is reshaped; an opposite side of
					// 46.5 or more leaves it as it is.
					if (Math.Abs(lineSeg.Length() - lineSeg2.Length()) > strappingWidth)
					{
						flag = true;
					}
				}
			}
			if (flag)
			{
				int num2 = 0;
				LineSeg lineSeg3 = subtractPolygon.Side(subtractPolygon.iIndexStartOfLongestSide());
				int num3 = subtractPolygon.iIndexStartOfSideOppLongest();
				LineSeg lineSeg4 = ((num3 > -1) ? subtractPolygon.Side(num3) : lineSeg3);
				// The subtractor is stretched only when horizontalStrapping is set or it is itself
				// a thin strip, with its longest side lying within strappingWidth plus tolerance
				// of the opposite side's midpoint.
				if (horizontalStrapping || lineSeg3.Distance(lineSeg4.MidPoint) < strappingWidth + Units.ToleranceDistance)
				{
					// Walks the subtractor's vertices. A vertex qualifies when it lies inside
					// resultPolygon, or while the count of vertices found on its boundary so far
					// equals two. For each qualifying vertex, the sides to its previous and then
					// its next vertex are tried, and the walk stops at the first side
					// ExpandPolygonSide can move.
					for (int num4 = 0; num4 < subtractPolygon.Points.Count(); num4++)
					{
						FPoint fPoint = subtractPolygon.Points[num4];
						if (resultPolygon.IsPointOnBoundary(fPoint, Units.ToleranceDistance))
						{
							num2++;
						}
						if (resultPolygon.IsPointInside(fPoint, false) || num2 == 2)
						{
							// The previous vertex wraps to the last one for vertex 0, and the next
							// vertex below wraps to vertex 0 for the last one.
							int index = ((num4 != 0) ? (num4 - 1) : (subtractPolygon.Points.Count() - 1));
							if (ExpandPolygonSide(fPoint, num4, arrayList, subtractPolygon, resultPolygon, strappingWidth, index, ref polygonN))
							{
								break;
							}
							index = ((num4 != subtractPolygon.Points.Count() - 1) ? (num4 + 1) : 0);
							if (ExpandPolygonSide(fPoint, num4, arrayList, subtractPolygon, resultPolygon, strappingWidth, index, ref polygonN))
							{
								break;
							}
						}
					}
				}
			}
			return polygonN;
		}

		/// <summary>
		/// Tries to shift the side from pnt to the vertex at index by strappingWidth, together with
		/// the subtractor side parallel to it. The shifted shape is kept only if subtracting it
		/// from resultPolygon leaves a first piece with exactly four points; then
		/// newSubtractPolygon is replaced and true returned. If no parallel side exists or the
		/// result is not four-sided, newSubtractPolygon stays as it was and false is returned.
		/// </summary>
		private static bool ExpandPolygonSide(FPoint pnt, int i, ArrayList polygons, PolygonN subtractPolygon, PolygonN resultPolygon, float strappingWidth, int index, ref PolygonN newSubtractPolygon)
		{
			LineSeg lineSeg = new LineSeg(pnt, subtractPolygon.Points[index]);
			LineSeg lineSeg2 = null;
			// The first side parallel to the chosen segment that is not the segment itself is
			// taken as its opposite side.
			foreach (LineSeg side in subtractPolygon.Sides)
			{
				if (side.IsParallel(lineSeg, Units.ToleranceAngleInRadians) && !side.EquivalentSegment(lineSeg, Units.ToleranceDistance))
				{
					lineSeg2 = side;
					break;
				}
			}
			if (lineSeg2 != null)
			{
				// Each offset's sign comes from its segment's own direction and is negated when
				// the other segment lies to its left.
				int num = lineSeg.StartPoint.Sign(lineSeg.EndPoint);
				if (lineSeg.IsLeft(lineSeg2.StartPoint))
				{
					num = -num;
				}
				lineSeg = lineSeg.ParallelDis((float)num * strappingWidth);
				num = lineSeg2.StartPoint.Sign(lineSeg2.EndPoint);
				if (lineSeg2.IsLeft(lineSeg.StartPoint))
				{
					num = -num;
				}
				LineSeg lineSeg3 = lineSeg2.ParallelDis((float)num * strappingWidth);
				// The shifted opposite side is reversed if ParallelDis changed its direction, so
				// its start and end line up with the original side's start and end vertices
				// matched below.
				if (lineSeg3.LineDirection != lineSeg2.LineDirection)
				{
					lineSeg3 = lineSeg3.GetReversedSegment();
				}
				PolygonN polygonN = new PolygonN();
				// Rebuilds the subtractor vertex by vertex. The vertices at i and index take the
				// ends of the shifted segment, and those matching the opposite side's ends take
				// the ends of its shifted copy. All other vertices are copied unchanged.
				for (int j = 0; j < newSubtractPolygon.Points.Count(); j++)
				{
					if (j == i)
					{
						polygonN.AddPoint(lineSeg.EndPoint);
					}
					else if (j == index)
					{
						polygonN.AddPoint(lineSeg.StartPoint);
					}
					else if (newSubtractPolygon[j].Equal(lineSeg2.StartPoint, Units.ToleranceDistance))
					{
						polygonN.AddPoint(lineSeg3.StartPoint);
					}
					else if (newSubtractPolygon[j].Equal(lineSeg2.EndPoint, Units.ToleranceDistance))
					{
						polygonN.AddPoint(lineSeg3.EndPoint);
					}
					else
					{
						polygonN.AddPoint(newSubtractPolygon[j]);
					}
				}
				// Both polygons get the same winding before the difference; this changes the
				// caller's resultPolygon in place.
				resultPolygon.MakeClockwiseOrAntiClockwise(true);
				polygonN.MakeClockwiseOrAntiClockwise(true);
				polygons = resultPolygon - polygonN;
				if (polygons.Count > 0 && ((PolygonN)polygons[0]).Points.Count() == 4)
				{
					newSubtractPolygon = new PolygonN(polygonN);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Cuts each joining wall's footprint out of the zone polygon for one material layer and
		/// returns the pieces sorted by left edge. Each footprint is widened by the corner holdback
		/// plus the joining wall's layer thicknesses, or grown by the holdback at angled joints.
		/// Any piece whose longest and opposite sides differ is squared off to a quadrilateral.
		/// </summary>
		private List<PolygonN> SubtractPolygons(PolygonN originalPolygon, Dictionary<IWoodWall, PolygonN> subtractingPolygons, IMaterialLayer layer)
		{
			List<PolygonN> list = new List<PolygonN>();
			bool flag = true;
			List<PolygonN> list2 = new List<PolygonN>();
			list2.Add(originalPolygon);
			// The holdback is the external one for a primary layer and the internal one otherwise.
			float num = (layer.IsPrimaryLayer ? this.AutoSheetZoneProps.ExternalCornerHoldback : this.AutoSheetZoneProps.InternalCornerHoldback);
			PolygonN expandedPolygon = null;
			foreach (IWoodWall item in subtractingPolygons.Keys)
			{
				subtractingPolygons.TryGetValue(item, out var value);
				PolygonN polygonN = new PolygonN(value);
				float num2 = 0f;
				float num3 = num;
				float num4 = num;
				// num3 and num4 grow from the holdback by the thickness of the joining wall's
				// primary and secondary layers numbered up to this layer's. A layer with the same
				// number counts only under Mitered_Back_for_Material_Layers on the primary side or
				// Notched on the secondary side. Example: holdback 0.5, a primary layer 1 of 0.5
				// and this primary layer 2 give num3 1.0 and num4 0.5, so num2 is 1.0.
				if (item.Properties.MaterialLayersPropertiesList.Count() > 0)
				{
					foreach (MaterialLayerProperties materialLayersProperties in item.Properties.MaterialLayersPropertiesList)
					{
						if (materialLayersProperties.LayerNumber <= layer.LayerNumber)
						{
							if (materialLayersProperties.IsPrimaryLayer)
							{
								if (this.AutoSheetZoneProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.Mitered_Back_for_Material_Layers || materialLayersProperties.LayerNumber != layer.LayerNumber)
								{
									num3 += materialLayersProperties.MaterialThickness;
								}
							}
							else if (this.AutoSheetZoneProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.Notched || materialLayersProperties.LayerNumber != layer.LayerNumber)
							{
								num4 += materialLayersProperties.MaterialThickness;
							}
						}
					}
					num2 += ((num3 > num4) ? num3 : num4);
				}
				// The layer-based amount is replaced by the external holdback in three cases: the
				// joining wall has no auto sheet zone, its external corner method is none of the
				// three back methods, or its internal one is neither Lap nor Notched.
				if (item.AutoSheetZone == null || (item.AutoSheetZone.AutoSheetZoneProps.ExternalMaterialLayerCornerMethod != ExternalCornerMaterialLayerMethod.Butted_Back && item.AutoSheetZone.AutoSheetZoneProps.ExternalMaterialLayerCornerMethod != ExternalCornerMaterialLayerMethod.Mitered_Back_for_Material_Layers && item.AutoSheetZone.AutoSheetZoneProps.ExternalMaterialLayerCornerMethod != ExternalCornerMaterialLayerMethod.Cut_Back_for_Material_Layers) || (item.AutoSheetZone.AutoSheetZoneProps.InternalMaterialLayerCornerMethod != InternalCornerMaterialLayerMethod.Lap && item.AutoSheetZone.AutoSheetZoneProps.InternalMaterialLayerCornerMethod != InternalCornerMaterialLayerMethod.Notched))
				{
					num2 = this.AutoSheetZoneProps.ExternalCornerHoldback;
				}
				// flag is worked out afresh for each joining wall and is false when that wall
				// lies nearer the secondary line.
				flag = true;
				if (this.ParentWall.PrimaryLine.DistanceSq(value[0]) > this.ParentWall.SecondaryLine.DistanceSq(value[0]))
				{
					flag = false;
				}
				// For a non-zero amount, the footprint is rebuilt from the joining wall's two face
				// lines, moved by num3 and num4 in opposite directions. Which way they move
				// depends on flag and on whether the joining wall starts at its right end.
				if (num2.IsNotZero(Units.ToleranceDistance))
				{
					LineSeg primaryLineSegment = item.PrimaryLineSegment;
					LineSeg secondaryLineSegment = item.SecondaryLineSegment;
					if ((item.StartsAtRightEnd && flag) || (!item.StartsAtRightEnd && !flag))
					{
						primaryLineSegment = primaryLineSegment.ParallelDis(num3);
						secondaryLineSegment = secondaryLineSegment.ParallelDis(0f - num4);
					}
					else
					{
						primaryLineSegment = primaryLineSegment.ParallelDis(0f - num3);
						secondaryLineSegment = secondaryLineSegment.ParallelDis(num4);
					}
					polygonN = new PolygonN(secondaryLineSegment.StartPoint, secondaryLineSegment.EndPoint, primaryLineSegment.EndPoint, primaryLineSegment.StartPoint);
				}
				List<PolygonN> list3 = new List<PolygonN>();
				foreach (PolygonN item2 in list2)
				{
					// A piece is left out of the result when the footprint or the piece has no
					// longest side.
					int num5 = polygonN.iIndexStartOfLongestSide();
					if (num5 < 0)
					{
						continue;
					}
					LineEq lineEq = new LineEq(polygonN.Side(num5));
					num5 = item2.iIndexStartOfLongestSide();
					if (num5 < 0)
					{
						continue;
					}
					LineEq lineEq2 = new LineEq(item2.Side(num5));
					// At an angled joint the rebuilt footprint is dropped. The joining wall's
					// original footprint is grown instead, by the external holdback when flag is
					// set or the internal one otherwise, and by at least the tolerance distance.
					// If Expand fails, the current footprint stays.
					if (!lineEq.IsPerpendicular(lineEq2, Units.ToleranceDistance))
					{
						num2 = (flag ? this.AutoSheetZoneProps.ExternalCornerHoldback : this.AutoSheetZoneProps.InternalCornerHoldback);
						if (Math.Abs(num2) < Units.ToleranceDistance)
						{
							num2 = Units.ToleranceDistance;
						}
						if (value.Expand(num2, out expandedPolygon))
						{
							polygonN = expandedPolygon;
						}
					}
					item2.Tolerance = Units.ToleranceDistance;
					polygonN.Tolerance = Units.ToleranceDistance;
					// The difference may give complex polygons, which are broken into simple ones
					// before each piece is checked.
					foreach (PolygonN item3 in from p in PolygonN.Difference(item2, polygonN).OfType<PolygonN>()
						select p.BreakComplexPolygon() into c
						from p in c
						select p)
					{
						if (item3.Area() < Math.Pow(Units.ToleranceDistance, 2.0))
						{
							continue;
						}
						LineSeg lineSeg = item3.Side(item3.iIndexStartOfLongestSide());
						// A piece with no side opposite its longest is dropped.
						if (item3.iIndexStartOfSideOppLongest() < 0)
						{
							continue;
						}
						LineSeg lineSeg2 = item3.Side(item3.iIndexStartOfSideOppLongest());
						// A piece whose longest and opposite sides differ is replaced by the
						// shorter side plus its projection onto the longer side's line. Example: a
						// trapezoid with sides 10 and 8 becomes a four-point shape spanning the
						// 8-long side.
						if (Math.Abs(lineSeg.Length() - lineSeg2.Length()) > Units.ToleranceDistance)
						{
							if (lineSeg.Length() > lineSeg2.Length())
							{
								LineEq lineEquation = new LineEq(lineSeg);
								PolygonN polygonN2 = new PolygonN();
								polygonN2.AddPoint(lineSeg2[0]);
								polygonN2.AddPoint(lineSeg2[1]);
								polygonN2.AddPoint(lineEquation.Project(lineSeg2[1]));
								polygonN2.AddPoint(lineEquation.Project(lineSeg2[0]));
								list3.Add(polygonN2);
								continue;
							}
							LineEq lineEquation2 = new LineEq(lineSeg2);
							PolygonN polygonN3 = new PolygonN();
							polygonN3.AddPoint(lineSeg[0]);
							polygonN3.AddPoint(lineSeg[1]);
							polygonN3.AddPoint(lineEquation2.Project(lineSeg[1]));
							polygonN3.AddPoint(lineEquation2.Project(lineSeg[0]));
							list3.Add(polygonN3);
						}
						else
						{
							list3.Add(item3);
						}
					}
				}
				// The pieces left after this wall become the input for the next wall, so each
				// footprint is cut from what earlier ones left.
				list2 = list3;
			}
			LineSeg refSegment = this.ParentWall.RefSegment;
			// Pieces are sorted ascending by left coordinate when the reference segment's sign is
			// 1 and the wall does not start at its right end, or the sign is -1 and it does.
			// Otherwise they are sorted descending.
			if ((refSegment[0].Sign(refSegment[1]) == 1 && !this.ParentWall.StartsAtRightEnd) || (refSegment[0].Sign(refSegment[1]) == -1 && this.ParentWall.StartsAtRightEnd))
			{
				list2.Sort((PolygonN a, PolygonN b) => a.Left().CompareTo(b.Left()));
			}
			else
			{
				list2.Sort((PolygonN a, PolygonN b) => b.Left().CompareTo(a.Left()));
			}
			list.AddRange(list2);
			return list;
		}

		/// <summary>
		/// The early pass starts a fresh zoneFabricationData and fabricates unless the zone is
		/// user-modified or the wall has a fixed-ladder junction, then marks sheet lines as set up.
		/// The late pass fabricates again only for non-user-modified zones that have material
		/// layers, use Face_Sheeting nailing priority with joining stud ply below 1, or were not
		/// set up early. It then runs the late fabrication and clears both pieces of state. Each
		/// entity from Entities.Filter(true) is reported as fabricated after either pass.
		/// </summary>
		public override void Fabricate()
		{
			ClearCachedFabricationVariables();
			bool flag = false;
			// The fixed-ladder check only blocks the early pass; the late pass does not look at
			// it.
			foreach (Junction item in this.parentWall.Entities.Filter(false, typeof(Junction)))
			{
				if (item.Template != null && item.Template.IsFixedLadder)
				{
					flag = true;
					break;
				}
			}
			if (!this.LateFabricationFlag)
			{
				this.zoneFabricationData = new List<List<List<LinkedList<SheetMember>>>>();
				if (!this.UserModified && !flag)
				{
					DoZoneFabrication();
					this.setUpSheetLines = true;
				}
			}
			else
			{
				if (!this.UserModified)
				{
					if (this.parentWall.Properties.MaterialLayersPropertiesList.Any())
					{
						DoZoneFabrication();
					}
					else if (this.parentWall.Properties.AutoStudProps.NailingStudFabricationPriority == NailingStudPriority.Face_Sheeting && this.parentWall.Properties.AutoStudProps.JoiningStudPly < 1)
					{
						DoZoneFabrication();
					}
					else if (!this.setUpSheetLines)
					{
						DoZoneFabrication();
					}
				}
				DoLateZoneFabrication();
				this.zoneFabricationData = null;
				this.setUpSheetLines = false;
			}
			foreach (IEntity item in this.Entities.Filter(true))
			{
				EntityChanged(item, EntityChangeType.EntityFabricated);
			}
		}

		/// <summary>
		/// False while the job is in draft mode. Otherwise it follows the job settings'
		/// FabricateWallSheets, and is true when there is no settings container or no such
		/// properties.
		/// </summary>
		private bool CanFabricateSheets
		{
			get
			{
				IJob containingJob = base.ContainingJob;
				if (containingJob != null && containingJob.InDraftMode)
				{
					return false;
				}
				IPropertiesContainer<ICommonJobSettings> containingJobSettingsContainer = base.ContainingJobSettingsContainer;
				if (containingJobSettingsContainer != null)
				{
					return containingJobSettingsContainer.CreatePropertiesType<DisplayModelSimplificationProperties>()?.Properties.FabricateWallSheets ?? true;
				}
				return true;
			}
		}

		/// <summary>
		/// Members are cleared before the check, so a zone that cannot fabricate sheets is left
		/// empty. With material layers, the primary and then the secondary layer list are
		/// fabricated. Without them, the zone polygon is split into regions around its openings,
		/// and the primary and then the secondary layer are fabricated from the same regions and
		/// zone offset.
		/// </summary>
		private void DoZoneFabrication()
		{
			bool flag = true;
			this.ClearMembers(flag);
			if (this.CanFabricateSheets)
			{
				this.UpdateMaterialLayers();
				if (PrimaryMaterialLayers.Any() || SecondaryMaterialLayers.Any())
				{
					this.FabricateLayerRegions(this.PrimaryMaterialLayers, false);
					this.FabricateLayerRegions(this.SecondaryMaterialLayers, false);
				}
				else
				{
					BreakPolygonHelper.BreakPolygonIntoRegions(this.ZonePolygon, this.GetOpeningPolygons(this.Properties, true), false, out var regions, out var openingRegions);
					this.FindInterferingRegions(out var interferingRegions);
					float zoneOffset = CalculateZoneOffset();
					this.FabricatePrimaryLayer(regions, openingRegions, interferingRegions, zoneOffset);
					this.FabricateSecondaryLayer(regions, openingRegions, interferingRegions, zoneOffset);
				}
			}
		}

		/// <summary>
		/// Splits ZonePolygon at a line through the left or right edge of the opening's bounding
		/// box and keeps one side: the second piece at the left edge, the first at the right edge.
		/// The left edge is tried first unless the wall starts at its right end. Returns true once
		/// the zone has been replaced, and false when neither edge line meets the zone or a split
		/// yields nothing.
		/// </summary>
		private bool ClipZonePolygonToStartOfOpening(PolygonN openingPolygon)
		{
			FPoint start = new FPoint(openingPolygon.Left(), openingPolygon.Bottom());
			FPoint end = new FPoint(openingPolygon.Left(), openingPolygon.Top());
			FPoint end2 = new FPoint(openingPolygon.Right(), openingPolygon.Top());
			FPoint start2 = new FPoint(openingPolygon.Right(), openingPolygon.Bottom());
			LineEq splittingLine = new LineEq(start, end);
			LineEq splittingLine2 = new LineEq(start2, end2);
			if (!this.parentWall.StartsAtRightEnd)
			{
				if (this.ZonePolygon.IsLineIntersectingOrInside(new LineSeg(start, end)))
				{
					PolygonN[] source = this.ZonePolygon.Split(splittingLine);
					if (source.Any())
					{
						this.ZonePolygon = source[1];
						return true;
					}
				}
				if (this.ZonePolygon.IsLineIntersectingOrInside(new LineSeg(start2, end2)))
				{
					PolygonN[] source2 = this.ZonePolygon.Split(splittingLine2);
					if (source2.Any())
					{
						this.ZonePolygon = source2[0];
						return true;
					}
				}
			}
			else
			{
				if (this.ZonePolygon.IsLineIntersectingOrInside(new LineSeg(start2, end2)))
				{
					PolygonN[] source3 = this.ZonePolygon.Split(splittingLine2);
					if (source3.Any())
					{
						this.ZonePolygon = source3[0];
						return true;
					}
				}
				if (this.ZonePolygon.IsLineIntersectingOrInside(new LineSeg(start, end)))
				{
					PolygonN[] source4 = this.ZonePolygon.Split(splittingLine);
					if (source4.Any())
					{
						this.ZonePolygon = source4[1];
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Does nothing unless the secondary layer is active. The layer is placed one primary sheet
		/// thickness beyond the zone offset, uses the secondary material picker and staggers
		/// according to StaggerLayers.
		/// </summary>
		private void FabricateSecondaryLayer(List<PolygonN> regions, List<PolygonN> openingRegions, List<PolygonN> interferingRegions, float zoneOffset)
		{
			if (this.Properties.SecondaryLayerActive)
			{
				bool flag = this.Properties.StaggerLayers;
				float zoneOffset2 = zoneOffset + this.Properties.PrimarySheetThickness;
				NonDesignMaterialSelection material = this.Properties.SecondaryMaterialPicker;
				FabricateZoneLayer(regions, openingRegions, interferingRegions, flag, material, zoneOffset2, this.Properties);
			}
		}

		/// <summary>
		/// Primary layers push the running offset forward by their thickness and secondary layers
		/// pull it back, so the two groups build in opposite directions. Example: primary layers of
		/// 0.5 and 0.75 start at 0 and 0.5 and leave the offset at 1.25.
		/// </summary>
		private void UpdateOffset(IMaterialLayer layer, ref float layerOffset)
		{
			if (layer.IsPrimaryLayer)
			{
				layerOffset += layer.MaterialThickness;
			}
			else
			{
				layerOffset -= layer.MaterialThickness;
			}
		}

		/// <summary>
		/// Sorts the caller's list in place by layer number and fabricates each layer at the
		/// running offset, which starts from 0 on each call.
		/// </summary>
		private void FabricateLayerRegions(List<IMaterialLayer> layers, bool clipRegions)
		{
			float layerOffset = 0f;
			layers.Sort((IMaterialLayer a, IMaterialLayer b) => a.LayerNumber - b.LayerNumber);
			foreach (IMaterialLayer layer in layers)
			{
				// The offset moves past a layer that is user-modified without CreateMaterials, or
				// for which a strapping region or else a material layer region was made;
				// FabricateMaterialLayerRegion also receives the offset by reference. A layer for
				// which neither region was made is reported to its parent as updated and adds no
				// thickness, so the next layer starts where it would have.
				if ((((IWallComponent)layer).UserModified && !layer.CreateMaterials) || FabricateStrappingRegion(layer) || FabricateMaterialLayerRegion(layer, clipRegions, ref layerOffset))
				{
					UpdateOffset(layer, ref layerOffset);
				}
				else
				{
					((IEntity)layer).Parent.EntityChanged((IEntity)layer, EntityChangeType.UPDATE);
				}
			}
		}
	}
}
