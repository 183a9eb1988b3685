/*
 * Builds strapping strips for a sheet zone on a material layer and fabricates each accepted strip
 * as a StrappingEntity added to that layer. Center bands are rectangles or 45-degree bands clipped
 * to a region. Repeated bands come from stepping a LineEq sideways, clipping it and its
 * width-offset twin to the adjusted polygon, and pairing the results into polygons. Around
 * openings, strips are stacked beside and above each opening, and the opening outline is replaced
 * by its bounding rectangle. Placement checks read strappings already on the layer, so opening
 * strapping must exist before the swept members for the overlap test to see it.
 */
using LormeNix.Settings;
using Daldaren.Appl;
using Daldaren.Entity.Strapping;
using Daldaren.Entity.Wall;
using Daldaren.Foundation.Utilities.PluginBase;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Persistence.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Units = Daldaren.Shared.Units;

namespace Daldaren.Entity.SheetZones
{
	internal partial class SheetZone : WoodWallComponentEntity, ISheetZone, IWoodWallComponent, IWallComponent, IBelongInWall, IEntity, ICloneable, ISupportedModes, IEntityID, IEntityContainer, IEntityParent, ISelectable, IDraw, IModify, IGeometricModifyBase, IWallEntityLabel, IEntityLabel, ISimpleModify, IContainsMultipleLabels, IStructural, IAreaModify, IMaterialEntity, IDragDropMovePoint, IDoubleClickDrag, IDragDropMoveSegment, IDistributableOnWoodWallBreak, IAllowLedgerInput, ILedgerElevationReferenceObject, IMaterialLabelToken, IDeserializationCallback
	{
		/// <summary>
		/// Returns full-width horizontal bands that run from tempPoly's left edge to its right edge
		/// at the height of center. Split gives two bands of height Width, one just above center.Y
		/// and one just below it, sharing the edge at center.Y. Otherwise it gives one band of
		/// height Width centred on center.Y.
		/// </summary>
		private List<PolygonN> CreateHoriontalCenterPolygons(StrappingStruct strappingStruct, FPoint center, PolygonN tempPoly)
		{
			float width = strappingStruct.Width;
			if (strappingStruct.CenterStrapping == CenterStrappingOptions.Split)
			{
				// Worked case with Width 4 and center.Y 50: the upper band spans Y 50..54 and the
				// lower band spans 46..50.
				FPoint item = new FPoint(tempPoly.Left(), center.Y);
				FPoint item2 = new FPoint(tempPoly.Right(), center.Y);
				FPoint item3 = new FPoint(tempPoly.Right(), center.Y + width);
				FPoint item4 = new FPoint(tempPoly.Left(), center.Y + width);
				FPoint item5 = new FPoint(tempPoly.Left(), center.Y - width);
				FPoint item6 = new FPoint(tempPoly.Right(), center.Y - width);
				FPoint item7 = new FPoint(tempPoly.Right(), center.Y);
				FPoint item8 = new FPoint(tempPoly.Left(), center.Y);
				PolygonN item9 = new PolygonN(item, item2, item3, new FPoint[]
				{
					item4
				});
				PolygonN item10 = new PolygonN(item5, item6, item7, new FPoint[]
				{
					item8
				});
				return new List<PolygonN>
				{
					item9,
					item10
				};
			}
			// Single band centred on center.Y: with Width 4 and center.Y 50 it spans Y 48..52.
			FPoint item11 = new FPoint(tempPoly.Left(), center.Y - width / 2f);
			FPoint item12 = new FPoint(tempPoly.Right(), center.Y - width / 2f);
			FPoint item13 = new FPoint(tempPoly.Right(), center.Y + width / 2f);
			FPoint item14 = new FPoint(tempPoly.Left(), center.Y + width / 2f);
			PolygonN item15 = new PolygonN(item11, item12, item13, new FPoint[]
			{
				item14
			});
			return new List<PolygonN>
			{
				item15
			};
		}

		/// <summary>
		/// Builds 45-degree bands through center that run from tempPoly's bottom to its top. Each
		/// band is clipped to tempPoly through ClipSheetToRegion, so one band can yield several
		/// pieces or none.
		/// </summary>
		private List<PolygonN> CreateAngledCenterPolygons(StrappingStruct strappingStruct, FPoint center, PolygonN tempPoly)
		{
			float width = strappingStruct.Width;
			List<PolygonN> list = new List<PolygonN>();
			FPoint item = new FPoint(center.X, tempPoly.Top());
			// num is the vertical distance from center up to tempPoly's top edge; tan(pi/4) is 1,
			// so num2 equals it and the band's X offset matches its rise.
			double num = center.Distance(item);
			float num2 = (float)(Math.Tan(0.7853981633974483) * num);
			if (strappingStruct.CenterStrapping == CenterStrappingOptions.Split)
			{
				// num3 is the horizontal span of a band whose perpendicular thickness is Width at
				// 45 degrees, about 1.414 times Width; Width 4 gives roughly 5.66.
				float num3 = (float)((double)strappingStruct.Width / Math.Cos(0.7853981633974483));
				FPoint fPoint = null;
				FPoint fPoint2 = null;
				FPoint fPoint3 = null;
				FPoint fPoint4 = null;
				FPoint fPoint5 = null;
				FPoint fPoint6 = null;
				FPoint fPoint7 = null;
				FPoint fPoint8 = null;
				// BackwardAngled and ForwardAngled mirror each other: BackwardAngled runs from bottom-left to top-right, ForwardAngled
				// from bottom-right to top-left. Any other direction leaves the points null.
				switch (strappingStruct.StrappingDirection)
				{
				case StrappingDirectionOption.BackwardAngled:
					fPoint = new FPoint(center.X - num2 + num3, tempPoly.Bottom());
					fPoint2 = new FPoint(center.X + num2 + num3, tempPoly.Top());
					fPoint3 = new FPoint(center.X + num2, tempPoly.Top());
					fPoint4 = new FPoint(center.X - num2, tempPoly.Bottom());
					fPoint5 = new FPoint(center.X - num2 - num3, tempPoly.Bottom());
					fPoint6 = new FPoint(center.X + num2 - num3, tempPoly.Top());
					fPoint7 = new FPoint(center.X + num2, tempPoly.Top());
					fPoint8 = new FPoint(center.X - num2, tempPoly.Bottom());
					break;
				case StrappingDirectionOption.ForwardAngled:
					fPoint = new FPoint(center.X + num2 + num3, tempPoly.Bottom());
					fPoint2 = new FPoint(center.X - num2 + num3, tempPoly.Top());
					fPoint3 = new FPoint(center.X - num2, tempPoly.Top());
					fPoint4 = new FPoint(center.X + num2, tempPoly.Bottom());
					fPoint5 = new FPoint(center.X + num2 - num3, tempPoly.Bottom());
					fPoint6 = new FPoint(center.X - num2 - num3, tempPoly.Top());
					fPoint7 = new FPoint(center.X - num2, tempPoly.Top());
					fPoint8 = new FPoint(center.X + num2, tempPoly.Bottom());
					break;
				}
				// The first polygon lies on the +num3 side of the centre line and the second on
				// the -num3 side, so the two halves meet along the line itself.
				PolygonN item2 = new PolygonN(fPoint, fPoint2, fPoint3, new FPoint[]
				{
					fPoint4
				});
				PolygonN item3 = new PolygonN(fPoint5, fPoint6, fPoint7, new FPoint[]
				{
					fPoint8
				});
				list.AddRange(ClipSheetToRegion(item2, tempPoly));
				list.AddRange(ClipSheetToRegion(item3, tempPoly));
			}
			else
			{
				FPoint fPoint9 = null;
				FPoint fPoint10 = null;
				FPoint fPoint11 = null;
				FPoint fPoint12 = null;
				// Without a split, the single band reaches Width to each side of the centre line
				// horizontally, for a total horizontal span of twice Width.
				switch (strappingStruct.StrappingDirection)
				{
				case StrappingDirectionOption.BackwardAngled:
					fPoint9 = new FPoint(center.X - num2 + width, tempPoly.Bottom());
					fPoint10 = new FPoint(center.X + num2 + width, tempPoly.Top());
					fPoint11 = new FPoint(center.X + num2 - width, tempPoly.Top());
					fPoint12 = new FPoint(center.X - num2 - width, tempPoly.Bottom());
					break;
				case StrappingDirectionOption.ForwardAngled:
					fPoint9 = new FPoint(center.X + num2 + width, tempPoly.Bottom());
					fPoint10 = new FPoint(center.X - num2 + width, tempPoly.Top());
					fPoint11 = new FPoint(center.X - num2 - width, tempPoly.Top());
					fPoint12 = new FPoint(center.X + num2 - width, tempPoly.Bottom());
					break;
				}
				PolygonN item4 = new PolygonN(fPoint9, fPoint10, fPoint11, new FPoint[]
				{
					fPoint12
				});
				list.AddRange(ClipSheetToRegion(item4, tempPoly));
			}
			return list;
		}

		/// <summary>
		/// Sweeps strapping bands across adjPoly by moving line sideways by dist on each pass. Each
		/// pass clips line and a copy offset by Width to adjPoly, pairs the pieces into polygons,
		/// and fabricates those that pass the location and overlap checks as Internal strapping.
		/// The loop ends only when a pass fails to clip and the line no longer meets wall's
		/// bounding box.
		/// </summary>
		private void GenerateStrappingMembers(IMaterialLayer layer, StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps, LineEq line, PolygonN adjPoly, PolygonN wallPoly, FPoint center, float dist, float offset, List<PolygonN> existingPolygons)
		{
			bool flag = true;
			bool flag2 = true;
			// The step direction is reversed (-1) for ForwardAngled with Right or BackwardAngled
			// with Left; every other combination steps in the +1 direction.
			float num = (strappingStruct.StrappingDirection == StrappingDirectionOption.ForwardAngled && strappingStruct.DiagonalStrappingOption == DiagonalStrappingOptions.Right) || (strappingStruct.StrappingDirection == StrappingDirectionOption.BackwardAngled && strappingStruct.DiagonalStrappingOption == DiagonalStrappingOptions.Left) ? -1f : 1f;
			while (flag)
			{
				List<LineSeg> list = new List<LineSeg>();
				List<LineSeg> list2 = new List<LineSeg>();
				List<PolygonN> list3 = new List<PolygonN>();
				// other is the second edge of the band, Width away from line, so each band has
				// Width as its thickness.
				LineEq other = line.ParallelDis(strappingStruct.Width);
				if (ClipLineToPolygon(line, adjPoly, out list) && ClipLineToPolygon(other, adjPoly, out list2))
				{
					AdjustStrappingLines(strappingStruct, ref list, ref list2);
					list3 = CreatePolygonsFromList(list, list2);
					// flag2 is true only on the first pass. Once any pass has run, a line outside
					// the wall's bounding box stops the loop.
					flag2 = false;
				}
				else
				{
					// A miss that still meets the wall's bounding box keeps the sweep going; it
					// can be a gap between pieces of adjPoly. A miss outside the box stops the
					// loop, except on the first pass, where flag keeps the true value that flag2
					// still holds.
					if (wallPoly.BoundingBox().GetIntersectPoints(line).Count() == 0)
					{
						flag = flag2;
					}
					line = line.ParallelDis(dist * num);
					flag2 = false;
					continue;
				}
				if (list3.Any<PolygonN>())
				{
					// A rejected location moves the line on without creating any entity from this
					// pass.
					if (!ValidStrappingLocation(layer, strappingStruct, dist, line, list3))
					{
						line = line.ParallelDis(dist * num);
						continue;
					}
					foreach (PolygonN polygonN in list3)
					{
						// PolygonOverlaps returns true only when the band touches none of
						// existingPolygons, so bands over existing sheets are skipped.
						if (PolygonOverlaps(polygonN, existingPolygons) && ValidStrappingPolygon(polygonN, autoSheetZoneProps))
						{
							StrappingEntity strappingEntity = new StrappingEntity();
							// The entity joins the layer before Fabricate runs, and it then counts
							// for later IsOverlappingOpeningStrapping checks only if it is
							// Opening, vertical strapping.
							layer.AddEntity(strappingEntity);
							strappingEntity.Fabricate(polygonN, strappingStruct.StrappingMaterial, offset, StrappingEntity.StrappingLocation.Internal, layer.IsPrimaryLayer, false, layer.Attachment, true);
						}
					}
				}
				line = line.ParallelDis(dist * num);
			}
		}

		/// <summary>
		/// Same sweep as GenerateStrappingMembers, but the step sign is fixed at -1 whatever the
		/// diagonal option, so the line always moves in the negative ParallelDis direction.
		/// </summary>
		private void GenerateStrappingMembersUserDefined(IMaterialLayer layer, StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps, LineEq line, PolygonN adjPoly, PolygonN wallPoly, FPoint center, float dist, float offset, List<PolygonN> existingPolygons)
		{
			bool flag = true;
			bool flag2 = true;
			float num2 = -1f;
			while (flag)
			{
				List<LineSeg> list = new List<LineSeg>();
				List<LineSeg> list2 = new List<LineSeg>();
				List<PolygonN> list3 = new List<PolygonN>();
				LineEq other = line.ParallelDis(strappingStruct.Width);
				if (ClipLineToPolygon(line, adjPoly, out list) && ClipLineToPolygon(other, adjPoly, out list2))
				{
					AdjustStrappingLines(strappingStruct, ref list, ref list2);
					list3 = CreatePolygonsFromList(list, list2);
					flag2 = false;
				}
				else
				{
					if (wallPoly.BoundingBox().GetIntersectPoints(line).Count() == 0)
					{
						flag = flag2;
					}
					line = line.ParallelDis(dist * num2);
					flag2 = false;
					continue;
				}
				if (list3.Any<PolygonN>())
				{
					if (!ValidStrappingLocation(layer, strappingStruct, dist, line, list3))
					{
						line = line.ParallelDis(dist * num2);
						continue;
					}
					foreach (PolygonN polygonN in list3)
					{
						if (PolygonOverlaps(polygonN, existingPolygons) && ValidStrappingPolygon(polygonN, autoSheetZoneProps))
						{
							StrappingEntity strappingEntity = new StrappingEntity();
							layer.AddEntity(strappingEntity);
							strappingEntity.Fabricate(polygonN, strappingStruct.StrappingMaterial, offset, StrappingEntity.StrappingLocation.Internal, layer.IsPrimaryLayer, false, layer.Attachment, true);
						}
					}
				}
				line = line.ParallelDis(dist * num2);
			}
		}

		/// <summary>
		/// Returns false as soon as any polygon fails a check, and true for an empty list. Both
		/// checks apply only to Normal direction.
		/// </summary>
		private bool ValidStrappingLocation(IMaterialLayer layer, StrappingStruct strappingStruct, float dist, LineEq line, List<PolygonN> strappingPolygons)
		{
			foreach (PolygonN polygonN in strappingPolygons)
			{
				// For Normal strapping around openings, a band that overlaps existing vertical
				// Opening strapping on the layer is rejected.
				if (strappingStruct.StrappingDirection == StrappingDirectionOption.Normal && strappingStruct.IsStrappingAroundOpening && this.IsOverlappingOpeningStrapping(polygonN, layer))
				{
					return false;
				}
				// When the layer has region polygons, a Normal band must fit horizontally inside
				// at least one of them, after each region is mapped back through the parent wall's
				// PlanViewTransformer.
				List<PolygonN> layerRegionPolygons = layer.LayerRegionPolygons;
				if (layerRegionPolygons.Any<PolygonN>() && strappingStruct.StrappingDirection == StrappingDirectionOption.Normal)
				{
					PlanViewTransformer planViewTransformer = base.ParentWall.PlanViewTransformer;
					bool flag = false;
					foreach (PolygonN polyN in layerRegionPolygons)
					{
						PolygonN polygonN2 = planViewTransformer.Reverse(polyN);
						// The right limit leaves room for the right strappings. For a region
						// 0..100 with two RightStrapping entries of Width 4, the band's right edge
						// must stay below 92 plus tolerance, and its left edge must be above 0
						// minus tolerance.
						float num = polygonN2.Right() - strappingStruct.RightStrapping.Count() * strappingStruct.Width + Units.ToleranceDistance;
						float num2 = polygonN2.Left() - Units.ToleranceDistance;
						if (polygonN.Left() > num2 && polygonN.Right() < num)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Brings the two clipped edge lists into agreement when clipping produced a different
		/// number of pieces for each band edge. Equal counts and any other direction leave both
		/// lists unchanged.
		/// </summary>
		private void AdjustStrappingLines(StrappingStruct strappingStruct, ref List<LineSeg> leftStrappingLines, ref List<LineSeg> rightStrappingLines)
		{
			if (leftStrappingLines.Count != rightStrappingLines.Count)
			{
				// Horizontal and Normal: the shorter list is discarded and rebuilt by offsetting
				// each piece of the longer list by +Width (left to right) or -Width (right to
				// left).
				if (strappingStruct.StrappingDirection == StrappingDirectionOption.Horizontal || strappingStruct.StrappingDirection == StrappingDirectionOption.Normal)
				{
					if (leftStrappingLines.Count > rightStrappingLines.Count)
					{
						rightStrappingLines = new List<LineSeg>();
						using (List<LineSeg>.Enumerator enumerator = leftStrappingLines.GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								LineSeg item = enumerator.Current;
								rightStrappingLines.Add(item.ParallelDis(strappingStruct.Width));
							}
							return;
						}
					}
					leftStrappingLines = new List<LineSeg>();
					foreach (LineSeg item2 in rightStrappingLines)
					{
						leftStrappingLines.Add(item2.ParallelDis(strappingStruct.Width * -1f));
					}
					return;
				}
				// Angled: the longer list is filtered to the pieces whose Width-offset partner
				// overlaps a piece in the shorter list within 0.001. The shorter list is kept as
				// it is.
				if (strappingStruct.StrappingDirection == StrappingDirectionOption.BackwardAngled || strappingStruct.StrappingDirection == StrappingDirectionOption.ForwardAngled)
				{
					List<LineSeg> list = new List<LineSeg>();
					if (leftStrappingLines.Count > rightStrappingLines.Count)
					{
						foreach (LineSeg lineSeg in leftStrappingLines)
						{
							LineSeg other = lineSeg.ParallelDis(strappingStruct.Width);
							foreach (LineSeg lineSeg2 in rightStrappingLines)
							{
								// A piece is added once for each partner it overlaps, so it can
								// appear more than once in the result.
								if (other.Overlap(lineSeg2, 0.001f))
								{
									list.Add(lineSeg);
								}
							}
						}
						leftStrappingLines = list;
						return;
					}
					foreach (LineSeg lineSeg3 in rightStrappingLines)
					{
						LineSeg other2 = lineSeg3.ParallelDis(strappingStruct.Width * -1f);
						foreach (LineSeg lineSeg4 in leftStrappingLines)
						{
							if (other2.Overlap(lineSeg4, 0.001f))
							{
								list.Add(lineSeg3);
							}
						}
					}
					rightStrappingLines = list;
				}
			}
		}

		/// <summary>
		/// True when the polygon overlaps any vertical StrappingEntity of Opening type among the
		/// layer's entities.
		/// </summary>
		private bool IsOverlappingOpeningStrapping(PolygonN strappingPolygon, IMaterialLayer layer)
		{
			foreach (StrappingEntity strappingEntity in layer.Entities.Filter<StrappingEntity>(true))
			{
				if (strappingEntity.StrappingType == StrappingEntity.StrappingLocation.Opening && strappingEntity.IsVertical && strappingPolygon.Overlaps(strappingEntity.Polygon))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true when the polygon overlaps none of existingPolygons, and true for an empty
		/// list; a single overlap returns false.
		/// </summary>
		private bool PolygonOverlaps(PolygonN strappingPolygon, List<PolygonN> existingPolygons)
		{
			if (existingPolygons.Any<PolygonN>())
			{
				foreach (PolygonN other in existingPolygons)
				{
					if (strappingPolygon.Overlaps(other))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Handles each opening that reaches horizontally into regionPolygon. Each opening in
		/// openingPolygons is replaced in place by its axis-aligned bounding rectangle, so the
		/// caller sees rectangles afterwards. When strapping around openings is enabled, side, top
		/// and bottom strips are fabricated first.
		/// </summary>
		private void StrappingsAroundOpenings(List<PolygonN> openingPolygons, StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps, PolygonN regionPolygon, IMaterialLayer layer, float offset)
		{
			float num = regionPolygon.Left();
			float num2 = regionPolygon.Right();
			bool isStrappingAroundOpening = strappingStruct.IsStrappingAroundOpening;
			// Side and top strips are limited by this wall-adjusted polygon, while the bottom
			// strips receive the unadjusted regionPolygon.
			PolygonN polygonN = this.WallAdjustedPolygon(regionPolygon, strappingStruct, true, true);
			for (int i = 0; i < openingPolygons.Count<PolygonN>(); i++)
			{
				PolygonN polygonN2 = openingPolygons[i];
				float num3 = polygonN2.Left();
				float num4 = polygonN2.Right();
				// Together with the next test, this keeps openings whose right edge is at or
				// beyond the region's left and whose left edge is at or before the region's right,
				// including partial overlaps.
				if (num3 >= num || num4 >= num)
				{
					if (num4 <= num2 || num3 <= num2)
					{
						float num5 = polygonN2.Top();
						float num6 = polygonN2.Bottom();
						if (!isStrappingAroundOpening)
						{
							// The rectangle is wound bottom-left, top-left, top-right,
							// bottom-right.
							PolygonN polygonN3 = new PolygonN();
							polygonN3.AddPoint(new FPoint(num3, num6));
							polygonN3.AddPoint(new FPoint(num3, num5));
							polygonN3.AddPoint(new FPoint(num4, num5));
							polygonN3.AddPoint(new FPoint(num4, num6));
							openingPolygons[i] = polygonN3;
						}
						else
						{
							int num7 = strappingStruct.TopOpeningStrapping.Count();
							int num8 = strappingStruct.LeftOpeningStrapping.Count();
							int num9 = strappingStruct.RightOpeningStrapping.Count();
							// This branch runs only when isStrappingAroundOpening is true, so item
							// is always TopOpeningExtend here.
							float item = isStrappingAroundOpening ? strappingStruct.TopOpeningExtend : 0f;
							LineEq item2 = new FPoint(polygonN2.Left(), 0f).VerticalLine();
							LineEq item3 = new FPoint(polygonN2.Right(), 0f).VerticalLine();
							// The call for the opening's right edge passes false and builds strips
							// outward to the right. The call for the left edge passes true and
							// builds them outward to the left.
							this.CreateSideStrappingAroundOpening(polygonN, layer, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, polygonN2, offset, item3, num9, num4, false);
							this.CreateSideStrappingAroundOpening(polygonN, layer, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, polygonN2, offset, item2, num8, num3, true);
							// The top strips run after both sides, so that in their non-extended,
							// non-Normal case they can be widened by the left and right counts to
							// cover the side strips.
							this.CreateTopStrappingAroundOpening(polygonN, layer, strappingStruct, autoSheetZoneProps, polygonN2, offset, item, num7, num8, num9, num5);
							this.CreateBottomStrappingAroundOpening(regionPolygon, layer, strappingStruct, autoSheetZoneProps, polygonN2, offset, num8, num9, num6);
							PolygonN polygonN4 = new PolygonN();
							polygonN4.AddPoint(new FPoint(num3, num6));
							polygonN4.AddPoint(new FPoint(num3, num5));
							polygonN4.AddPoint(new FPoint(num4, num5));
							polygonN4.AddPoint(new FPoint(num4, num6));
							openingPolygons[i] = polygonN4;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stacks count vertical strips of Width beside the opening, each as tall as the opening.
		/// With true they start at poly's left edge and move left; with false they start at its
		/// right edge and move right. Normal direction hands the work to LeftAndRightStrappings
		/// with Width negated for the true case.
		/// </summary>
		private void CreateSideStrappingAroundOpening(PolygonN adjPoly, IMaterialLayer layer, StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps, PolygonN poly, float offset, LineEq line, int count, float sideMostPoint, bool isRightSide)
		{
			float num = strappingStruct.Width;
			if (count <= 0)
			{
				return;
			}
			if (strappingStruct.StrappingDirection == StrappingDirectionOption.Normal)
			{
				if (isRightSide)
				{
					num *= -1f;
				}
				sideMostPoint = this.LeftAndRightStrappings(adjPoly, layer, line, isRightSide, count, num, strappingStruct.StrappingMaterial, StrappingEntity.StrappingLocation.Opening, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, poly, true, false, offset);
				return;
			}
			// Worked case with true, opening left edge 100, Width 4 and count 2: the strips cover
			// X 96..100 and 92..96.
			PolygonN polygonN = new PolygonN();
			if (isRightSide)
			{
				polygonN.AddPoint(new FPoint(poly.Left(), poly.Bottom()));
				polygonN.AddPoint(new FPoint(poly.Left(), poly.Top()));
				polygonN.AddPoint(new FPoint(poly.Left() - num, poly.Top()));
				polygonN.AddPoint(new FPoint(poly.Left() - num, poly.Bottom()));
			}
			else
			{
				polygonN.AddPoint(new FPoint(poly.Right(), poly.Bottom()));
				polygonN.AddPoint(new FPoint(poly.Right(), poly.Top()));
				polygonN.AddPoint(new FPoint(poly.Right() + num, poly.Top()));
				polygonN.AddPoint(new FPoint(poly.Right() + num, poly.Bottom()));
			}
			int i = 0;
			while (i < count)
			{
				sideMostPoint = polygonN[2].X;
				// A strip that fails ValidStrappingPolygon is skipped, but the next strip still
				// moves one Width outward, leaving a gap.
				if (this.ValidStrappingPolygon(polygonN, autoSheetZoneProps))
				{
					StrappingEntity strappingEntity = new StrappingEntity();
					layer.AddEntity(strappingEntity);
					Attachment attachment = layer.Attachment;
					// Attachment is taken from GetStrappingAttachment only when strapping is
					// around openings and the layer's attachment is Normal; any other layer
					// attachment is kept.
					if (strappingStruct.IsStrappingAroundOpening && attachment == Attachment.Normal)
					{
						attachment = this.GetStrappingAttachment(strappingStruct, !isRightSide);
					}
					strappingEntity.Fabricate(polygonN, strappingStruct.StrappingMaterial, offset, StrappingEntity.StrappingLocation.Opening, layer.IsPrimaryLayer, false, attachment, true);
				}
				// The next strip is a shifted copy of the current one; the current polygon is not
				// changed in place.
				PolygonN polygonN2 = new PolygonN();
				using (List<FPoint>.Enumerator enumerator = polygonN.Points.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FPoint fpoint = enumerator.Current;
						FPoint item = isRightSide ? new FPoint(fpoint.X - num, fpoint.Y) : new FPoint(fpoint.X + num, fpoint.Y);
						polygonN2.AddPoint(item);
					}
				}
				polygonN = polygonN2;
				i++;
			}
		}

		/// <summary>
		/// Stacks topCount horizontal strips of Width upward from the opening's top edge. Their
		/// horizontal extent depends on whether topExtend is set and on the strapping direction.
		/// </summary>
		private void CreateTopStrappingAroundOpening(PolygonN adjPoly, IMaterialLayer layer, StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, PolygonN poly, float offset, float topExtend, int topCount, int countLeft, int countRight, float topMost)
		{
			if (topCount <= 0)
			{
				return;
			}
			float num = strappingStruct.Width;
			PolygonN polygonN = new PolygonN();
			float num2 = adjPoly.Left();
			float num3 = adjPoly.Right();
			float num4 = poly.Left();
			float num5 = poly.Right();
			float num6 = poly.Top();
			if (topExtend > 0f)
			{
				float num7 = topExtend;
				float num8 = topExtend;
				// Each side extends by topExtend, but is pulled back to stay one Width inside
				// adjPoly. With adjPoly left 0, Width 4, opening left 10 and topExtend 12, 10 - 12
				// = -2 is below 4, so the extension becomes 6 and the strip starts at X 4. The
				// same limit applies on the right.
				if (num4 - num7 < num2 + num + Units.ToleranceDistance)
				{
					num7 = poly.Left() - num2 - num;
				}
				if (num5 + num8 > num3 - num - Units.ToleranceDistance)
				{
					num8 = num3 - num - poly.Right();
				}
				polygonN.AddPoint(new FPoint(num4 - num7, num6));
				polygonN.AddPoint(new FPoint(num5 + num8, num6));
				polygonN.AddPoint(new FPoint(num5 + num8, num6 + num));
				polygonN.AddPoint(new FPoint(num4 - num7, num6 + num));
			}
			else if (strappingStruct.StrappingDirection == StrappingDirectionOption.Normal)
			{
				// Normal direction with no extension: the strip spans exactly the opening's width.
				polygonN.AddPoint(new FPoint(num4, num6));
				polygonN.AddPoint(new FPoint(num5, num6));
				polygonN.AddPoint(new FPoint(num5, num6 + num));
				polygonN.AddPoint(new FPoint(num4, num6 + num));
			}
			else
			{
				// Other directions widen the strip by countLeft and countRight widths, so it also
				// covers the side strips stacked beside the opening.
				polygonN.AddPoint(new FPoint(num4 - num * (float)countLeft, num6));
				polygonN.AddPoint(new FPoint(num5 + num * (float)countRight, num6));
				polygonN.AddPoint(new FPoint(num5 + num * (float)countRight, num6 + num));
				polygonN.AddPoint(new FPoint(num4 - num * (float)countLeft, num6 + num));
			}
			int i = 0;
			while (i < topCount)
			{
				topMost = polygonN[2].Y;
				if (this.ValidStrappingPolygon(polygonN, autoSheetZoneProps))
				{
					StrappingEntity strappingEntity = new StrappingEntity();
					layer.AddEntity(strappingEntity);
					Attachment attachment = layer.Attachment;
					// Top strips take Opening attachment only when strapping is around openings,
					// the layer's attachment is Normal, and TopOpeningStrappingAttachment selects
					// Opening.
					if (strappingStruct.IsStrappingAroundOpening && attachment == Attachment.Normal && strappingStruct.TopOpeningStrappingAttachment == OpeningStrappingAttachmentOption.Opening)
					{
						attachment = Attachment.Opening;
					}
					strappingEntity.Fabricate(polygonN, strappingStruct.StrappingMaterial, offset, StrappingEntity.StrappingLocation.Opening, layer.IsPrimaryLayer, false, attachment, true);
				}
				// Each following strip is the current one moved up by Width; as on the sides, a
				// rejected strip still advances the stack.
				PolygonN polygonN2 = new PolygonN();
				using (List<FPoint>.Enumerator enumerator = polygonN.Points.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FPoint fpoint = enumerator.Current;
						FPoint item = new FPoint(fpoint.X, fpoint.Y + num);
						polygonN2.AddPoint(item);
					}
				}
				polygonN = polygonN2;
				i++;
			}
		}
	}
}
