/*
 * Turns a sheet zone's polygon into layout boundary lines and sheet sizes, and merges partial
 * sheets with their neighbours across vertical nailing members. The merging runs after the rows in
 * zoneFabricationData are filled, and only for zones the user has not modified. Each partial sheet
 * that is too narrow, spans one support, or lacks nailing support takes a slice of its neighbour,
 * split at a member line, until it passes or no merge fits. The rest of the file builds 3D contact
 * surfaces from the zone polygon for structural interconnectivity and implements the ISheetZone,
 * IStructural and label members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Daldaren.Commonwall.Utilities;
using Daldaren.Floorsystem.Utilities.Geometry;
using Daldaren.FloorSystem.Utilities.Buildings;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Persistence.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Settings;
using Daldaren.Settings.Defaults;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using TrussHelper.Utilities;
using UI.Infrastructure;
using Daldaren.Woodwall.Utilities;
using Daldaren;

using LormeNix.Geometry.Objects;

namespace Daldaren.Entity.SheetZones
{
	internal partial class SheetZone : WoodWallComponentEntity, ISheetZone
	{
		#region GENERAL: Methods

		/// <summary>
		/// Sets up the fabrication data.
		/// <remarks>
		/// This will not deal with Auto Sheet patterns. It will just set up the start and end vertical lines,
		/// and the start and end horizontal lines based on the orientation of the wall.
		/// </remarks>
		/// </summary>
		/// <param name="fabPoly">The fab poly.</param>
		/// <param name="layoutType">Type of the layout.</param>
		/// <param name="startVertical">The start vertical.</param>
		/// <param name="endVertical">The end vertical.</param>
		/// <param name="startHorizontal">The start horizontal.</param>
		/// <param name="endHorizontal">The end horizontal.</param>
		private void SetupFabricationData(PolygonN fabPoly,
															SheetZoneProperties.LayoutStartLocationType layoutType,
															out LineEq startVertical,
															out LineEq endVertical,
															out LineEq startHorizontal,
															out LineEq endHorizontal)
		{
			FPoint bottomLeft;
			FPoint bottomRight;
			FPoint topLeft;
			FPoint topRight;

			// All four outputs start null, so a layout type that no case handles returns four null
			// lines.
			startVertical = endVertical = startHorizontal = endHorizontal = null;
			// The corners come from the bounding box of fabPoly, not its vertices, so a
			// non-rectangular zone still gets rectangular boundary lines.
			bottomLeft = new FPoint(fabPoly.Left(), fabPoly.Bottom());
			bottomRight = new FPoint(fabPoly.Right(), fabPoly.Bottom());
			topLeft = new FPoint(fabPoly.Left(), fabPoly.Top());
			topRight = new FPoint(fabPoly.Right(), fabPoly.Top());

			switch (layoutType)
			{
				case SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnElevation:
					// Repeating the case label's test stops the two cases from jumping back and
					// forth. With LeftEdgeOnElevation and a wall that starts at its right end,
					// control jumps to the right-edge case. There layoutType is still
					// LeftEdgeOnElevation, so that case's test fails and it builds the right-edge
					// lines.
					if (layoutType == SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnElevation
						&& ((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd)
					{
						goto case SheetZoneProperties.LayoutStartLocationType.RightEdgeOnElevation;
					}
					// Elevation layouts start horizontally on the bottom edge, running right to
					// left, and end on the top edge. The start vertical is the side the layout
					// begins from.
					startVertical = new LineEq(bottomLeft, topLeft);
					endVertical = new LineEq(topRight, bottomRight);
					startHorizontal = new LineEq(bottomRight, bottomLeft);
					endHorizontal = new LineEq(topLeft, topRight);
					break;
				case SheetZoneProperties.LayoutStartLocationType.RightEdgeOnElevation:
					if (layoutType == SheetZoneProperties.LayoutStartLocationType.RightEdgeOnElevation
						&& ((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd)
					{
						goto case SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnElevation;
					}
					startVertical = new LineEq(topRight, bottomRight);
					endVertical = new LineEq(bottomLeft, topLeft);
					startHorizontal = new LineEq(bottomRight, bottomLeft);
					endHorizontal = new LineEq(topLeft, topRight);
					break;

				case SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnPlan:
					if (layoutType == SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnPlan
						&& ((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd)
					{
						goto case SheetZoneProperties.LayoutStartLocationType.RightEdgeOnPlan;
					}
					// Plan layouts swap the horizontals of the elevation layouts: they start on
					// the top edge and end on the bottom edge.
					startVertical = new LineEq(bottomLeft, topLeft);
					endVertical = new LineEq(topRight, bottomRight);
					startHorizontal = new LineEq(topLeft, topRight);
					endHorizontal = new LineEq(bottomRight, bottomLeft);
					break;
				case SheetZoneProperties.LayoutStartLocationType.RightEdgeOnPlan:
					if (layoutType == SheetZoneProperties.LayoutStartLocationType.RightEdgeOnPlan
						&& ((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd)
					{
						goto case SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnPlan;
					}
					startVertical = new LineEq(topRight, bottomRight);
					endVertical = new LineEq(bottomLeft, topLeft);
					startHorizontal = new LineEq(topLeft, topRight);
					endHorizontal = new LineEq(bottomRight, bottomLeft);
					break;
				case SheetZoneProperties.LayoutStartLocationType.OutsideInLeft:
					// OutsideInLeft resolves straight to an elevation layout. Whichever case it
					// jumps to, that case's own test fails because layoutType differs, so no
					// second flip happens.
					if (!((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd)
					{
						goto case SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnElevation;
					}
					goto case SheetZoneProperties.LayoutStartLocationType.RightEdgeOnElevation;
				case SheetZoneProperties.LayoutStartLocationType.OutsideInRight:
					// OutsideInRight resolves the same way to a plan layout, left or right by the
					// wall's start end.
					if (!((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd)
					{
						goto case SheetZoneProperties.LayoutStartLocationType.LeftEdgeOnPlan;
					}
					goto case SheetZoneProperties.LayoutStartLocationType.RightEdgeOnPlan;
				default:
					break;
			}
		}

		/// <summary>
		/// Determines the size of the sheet dimension. If the wall is set up to have the material oriented
		/// vertically, this will reverse the width and height. Additionally if the orientation of the material
		/// for the given row is vertical and rotate partial sheets is checked, this will reverse the dimensions.
		/// </summary>
		/// <param name="materialSelection">The material selection.</param>
		/// <param name="remainingZoneHeight">Height of the remaining zone.</param>
		/// <param name="orientation">The orientation.</param>
		/// <param name="rotatePartialSheets">if set to <c>true</c> [rotate partial sheets].</param>
		/// <param name="rowOrientation">The row orientation.</param>
		/// <param name="sheetWidth">Width of the sheet.</param>
		/// <param name="sheetHeight">Height of the sheet.</param>
		private void DetermineSheetDimension(MaterialSelectionBase materialSelection,
			float remainingZoneHeight,
			SheetZoneProperties.SheetOrientationType orientation,
			bool rotatePartialSheets,
			out SheetZoneProperties.SheetOrientationType rowOrientation,
			out float sheetWidth,
			out float sheetHeight)
		{
			IMaterial sheetMaterial = materialSelection.SelectedInstanceMaterial;

			rowOrientation = orientation;
			// Vertical sheets lie with the material length across the row. Horizontal sheets take
			// the material width across and the length up.
			if (orientation == SheetZoneProperties.SheetOrientationType.Vertical)
			{
				sheetWidth = sheetMaterial.SheetMaterialLength();
				sheetHeight = sheetMaterial.SheetMaterialWidth();
			}
			else
			{
				sheetWidth = sheetMaterial.SheetMaterialWidth();
				sheetHeight = sheetMaterial.SheetMaterialLength();
			}

			// A horizontal row is turned vertical when the zone height left is within tolerance of
			// the sheet width. For a 4 by 8 material, horizontal gives width 4 and height 8; a
			// remaining height of 3 is at most 4, so the row becomes width 8 and height 4.
			if (orientation == SheetZoneProperties.SheetOrientationType.Horizontal & rotatePartialSheets
				&& remainingZoneHeight <= sheetWidth + Units.ToleranceDistance)
			{
				rowOrientation = SheetZoneProperties.SheetOrientationType.Vertical;
				sheetWidth = sheetMaterial.SheetMaterialLength();
				sheetHeight = sheetMaterial.SheetMaterialWidth();
			}
		}

		private bool IsOutsideInLayoutType(SheetZoneProperties.LayoutStartLocationType layoutType)
		{
			return (layoutType == SheetZoneProperties.LayoutStartLocationType.OutsideInLeft ||
				layoutType == SheetZoneProperties.LayoutStartLocationType.OutsideInRight);
		}

		/// <summary>
		/// Does the late zone fabrication. If the zone has not been modified by the user, then it will call
		/// ValidateSheetSizeAndSupport.
		/// </summary>
		private void DoLateZoneFabrication()
		{
			// A zone the user has changed keeps its sheets exactly as they are. Otherwise partial
			// sheets are checked and may be merged.
			if (!this.UserModified)
			{
				ValidateSheetSizeAndSupport();
			}
		}

		/// <summary>
		/// Adds the vertical lines to a vertical line list.
		/// </summary>
		/// <param name="verticalMemberLines">The list of vertical member lines.</param>
		/// <param name="memberLine">The member line to add to the list.</param>
		private void AddVerticalLines(List<LineEq> verticalMemberLines, LineEq memberLine)
		{
			// Flips lines with negative A so every stored vertical line has non-negative A. The C
			// values are then comparable when CompareEq sorts them.
			if (memberLine.A < 0)
			{
				memberLine = memberLine.GetReversed();
			}
			verticalMemberLines.Add(memberLine);
		}

		/// <summary>
		/// Validates against the minimum sheet dimension and the valid nailing support.
		/// </summary>
		private void ValidateSheetSizeAndSupport()
		{
			// Gathers one line per vertical support face from the wall's valid nailing members.
			// These are the only places a partial sheet may be split or counted as supported.
			List<LineEq> verticalMemberLines = new List<LineEq>();

			foreach (IWoodWallMember member in ParentWall.Entities.Filter(true, typeof(IWoodWallMember)))
			{
				if (SheetMember.IsValidNailingMember(member))
				{
					LineEq verticalLine = member.CenterLine;
					// A near-zero B coefficient marks a vertical centre line. Members that are not
					// vertical are ignored.
					if (Math.Abs(verticalLine.B) < Units.ToleranceDistance)
					{
						if (member.Type == Daldaren.Member.MemberType.RobMember)
						{
							// rob members need to be represented by their 2 vertical solid sides
							float centerX = CommonWallUtilities.GetMaterialWidth(this.parentWall.Properties.MaterialProperties.GetMaterialPicker
								(Daldaren.Member.MemberType.RobLayoutMaterial).SelectedInstanceMaterial) / 2.0f;

							LineEq leftLine = member.LeftLine.ShiftHorizontally(centerX);
							AddVerticalLines(verticalMemberLines, leftLine);

							LineEq rightLine = member.RightLine.ShiftHorizontally(-centerX);
							AddVerticalLines(verticalMemberLines, rightLine);
						}
						else
						{
							AddVerticalLines(verticalMemberLines, verticalLine);
						}
					}
				}
			}

			// With fewer than two lines there is no second support to reach and no line to split a
			// neighbour at, so no row is touched.
			if (verticalMemberLines.Count > 1)
			{
				// For vertical lines with non-negative A, x equals -C/A, so sorting by descending
				// C orders them by increasing x. For example, A = 1 with C = -2 and C = -10 sorts
				// as x = 2, then x = 10.
				verticalMemberLines.Sort(CompareEq);

				// zoneFabricationData is nested as pages, then areas, then rows; each row is a
				// linked list of sheets in order along the row.
				foreach (List<List<LinkedList<SheetMember>>> fabricatedZonePage in this.zoneFabricationData)
				{
					foreach (List<LinkedList<SheetMember>> fabricatedArea in fabricatedZonePage)
					{
						foreach (LinkedList<SheetMember> sheetRow in fabricatedArea)
						{
							ValidateSheetSizeAndSupport(sheetRow, verticalMemberLines);
						}
					}
				}
			}
		}

		/// <summary>
		/// Comparator for List.Sort that orders lines by descending C.
		/// </summary>
		private int CompareEq(LineEq line1, LineEq line2)
		{
			return line2.C.CompareTo(line1.C);
		}

		private void ValidateSheetSizeAndSupport(LinkedList<SheetMember> sheetRow, List<LineEq> verticalMemberLines)
		{
			// A row with one sheet has no neighbour to merge with, and the later Next/Previous
			// lookup needs at least two nodes.
			if (sheetRow.Count > 1)
			{
				// Caches each material layer's effective properties so each layer is looked up
				// once per row.
				Dictionary<IMaterialLayer, SheetZoneProperties> autoProps = new Dictionary<IMaterialLayer, SheetZoneProperties>();
				foreach (SheetMember sheetMember in sheetRow)
				{
                    // Sheets use the zone's own thresholds unless they belong to a material layer.
                    SheetZoneProperties currProps = Properties;
                    if (sheetMember.Parent is IMaterialLayer)
                    {
                        IMaterialLayer layer = (sheetMember.Parent as IMaterialLayer);
                        // Sheets on non-primary layers, or on layers numbered above 1, are skipped
                        // entirely and never merged.
                        if (!layer.IsPrimaryLayer || layer.LayerNumber > 1)
                        {
                            continue;
                        }

                        SheetZoneProperties layerProps;
                        if (!autoProps.TryGetValue(layer, out layerProps))
                        {
                            AutoSheetZoneProperties autoProperties = layer.SheathingProperties;
                            // A layer without sheathing properties falls back to the zone's
                            // properties.
                            layerProps = (autoProperties == null ? currProps : autoProperties.SheetZoneProps);
                            autoProps.Add(layer, layerProps);
                        }
                        currProps = layerProps;
                    }

					// Only partial sheets are checked; full sheets are never resized here.
					if (!sheetMember.IsFullSheet)
					{
						// Records the first and last sorted line that crosses the sheet;
						// int.MaxValue means no line crossed it yet.
						int startLineIndex = int.MaxValue;
						int endLineIndex = int.MaxValue;
						for (int lineIndex = 0; lineIndex < verticalMemberLines.Count; lineIndex++)
						{
							if (sheetMember.SheetPolygon.IsLineIntersecting(verticalMemberLines[lineIndex]))
							{
								if (startLineIndex == int.MaxValue)
								{
									startLineIndex = endLineIndex = lineIndex;
								}
								else
								{
									endLineIndex = lineIndex;
								}
							}
						}

						// After the fallback both indices are equal, so such a sheet always fails
						// the two-support test and is merged.
						if (startLineIndex == int.MaxValue)
						{
							// couldn't find the member the sheet is touching so grab the closest one
							float minDistance = float.MaxValue;
							FPoint sheetCentre = sheetMember.SheetPolygon.Centre();
							for (int lineIndex = 0; lineIndex < verticalMemberLines.Count; lineIndex++)
							{
								float distance = verticalMemberLines[lineIndex].DistanceSq(sheetCentre);
								if (distance < minDistance)
								{
									minDistance = distance;
									startLineIndex = endLineIndex = lineIndex;
								}
							}
						}

						// This is the sheet's horizontal extent minus the minimum dimension. Width
						// 10 against a minimum of 12 gives -2, below -tolerance, so the sheet is
						// too narrow.
						float exStadard = sheetMember.SheetPolygon.Right() - sheetMember.SheetPolygon.Left() - currProps.MinSheetDimension;
						bool stadardCheck = exStadard < -Units.ToleranceDistance;
						// True when the sheet reaches only one support line.
						bool nailingCheck = (startLineIndex == endLineIndex);

						bool validSupport = sheetMember.ValidNailingSupport(currProps.MinNailedSheetLength, currProps.MinNailedLengthRatio);

						if (stadardCheck || nailingCheck || !validSupport)
						{
							LinkedListNode<SheetMember> curNode = sheetRow.Find(sheetMember);
							// The neighbour is the next sheet in the row, or the previous one when
							// this is the last sheet.
							SheetMember adjSheet = curNode.Next == null ? curNode.Previous.Value : curNode.Next.Value;

							// beforSheet picks the neighbour's side from the sign of its centre
							// against the vertical line through this sheet's centre. That side
							// also decides whether the search walks to lower or higher line
							// indices. correctY is the gap between the two sheets' facing edges,
							// zero when they touch.
							bool beforSheet = sheetMember.SheetPolygon.Centre().VerticalLine().Evaluate(adjSheet.SheetPolygon.Centre()) < 0;
							float correctY = beforSheet ? (sheetMember.SheetPolygon.Left() - adjSheet.SheetPolygon.Right())
								: (sheetMember.SheetPolygon.Right() - adjSheet.SheetPolygon.Left());

							// Copies of both polygons let a failed search restore the row as it
							// was.
							PolygonN adjSheetBackUp = new PolygonN(adjSheet.SheetPolygon);
							PolygonN curSheetBackUp = new PolygonN(sheetMember.SheetPolygon);

							// Each pass moves one support line further into the neighbour, splits
							// the neighbour there, and tries to give the near piece to this sheet.
							bool reNew = true;
							while (reNew)
							{
								reNew = false;
								// The pre-increment and pre-decrement change the stored indices,
								// so the next pass continues one line further out.
								int index = beforSheet ? --startLineIndex : ++endLineIndex;
								if (index >= 0 && index < verticalMemberLines.Count)
								{
									LineEq lineBeBroke = verticalMemberLines[index];
									PolygonN leftPolygonTemp;
									PolygonN rightPolygonTemp;

									if (BreakPolygonHelper.SplitPolygon(lineBeBroke, adjSheet.SheetPolygon,
										out leftPolygonTemp, out rightPolygonTemp))
									{
										// groupPolygon is the piece next to this sheet that is
										// taken. adjustedSheet is what the neighbour keeps.
										PolygonN groupPolygon = beforSheet ? rightPolygonTemp : leftPolygonTemp;
										PolygonN adjustedSheet = beforSheet ? leftPolygonTemp : rightPolygonTemp;
										
										if (correctY.IsNotZero(Units.ToleranceDistance))
										{
											// With a gap between the sheets, the break line is
											// moved by half the gap. This only happens when the
											// kept piece is wider than the gap.
											float trueDistance = -0.5f * correctY;
											if (Math.Abs(adjustedSheet.Right() - adjustedSheet.Left()) > correctY)
											{
												lineBeBroke = lineBeBroke.ParallelDis(trueDistance);
												if (!BreakPolygonHelper.SplitPolygon(lineBeBroke, adjSheet.SheetPolygon,
													out leftPolygonTemp, out rightPolygonTemp))
												{
													// reNew was cleared at the top of the pass, so this
													// continue ends the loop, leaving both polygons as
													// they were before this pass.
													continue;
												}
												groupPolygon = beforSheet ? rightPolygonTemp : leftPolygonTemp;
												adjustedSheet = beforSheet ? leftPolygonTemp : rightPolygonTemp;
											}
										}

										float mergeLength;
										// mergeLength is the sheet's extent along the row:
										// material width for horizontal sheets and material length
										// for vertical ones, matching DetermineSheetDimension.
										if (sheetMember.Orientation == SheetZoneProperties.SheetOrientationType.Horizontal)
										{
											mergeLength = sheetMember.SheetMaterial.SheetMaterialWidth();
										}
										else
										{
											mergeLength = sheetMember.SheetMaterial.SheetMaterialLength();
										}

										// Both split pieces must fit within one sheet length;
										// otherwise this pass changes nothing and the loop ends.
										if (leftPolygonTemp.Right() - leftPolygonTemp.Left() < mergeLength + Units.ToleranceDistance
											&& rightPolygonTemp.Right() - rightPolygonTemp.Left() < mergeLength + Units.ToleranceDistance)
										{
											if (correctY.IsNotZero(Units.ToleranceDistance))
											{
												// The taken piece is moved by the gap so it abuts
												// this sheet before the union.
												groupPolygon = groupPolygon.Translation(correctY, 0);
											}
											ArrayList arr = PolygonN.Union(sheetMember.SheetPolygon, groupPolygon, false);
											// A single result polygon means the pieces joined into
											// one contiguous sheet. Two or more results are
											// rejected.
											if (arr.Count == 1)
											{
												float mergedPolyLength = ((PolygonN)arr[0]).Right() - ((PolygonN)arr[0]).Left();
												if (mergedPolyLength < mergeLength + Units.ToleranceDistance)
												{
													adjSheet.SheetPolygon = adjustedSheet;
													sheetMember.SheetPolygon = (PolygonN)arr[0];

													// Only the width and support tests are rerun.
													// Another pass happens while the merged sheet is
													// still too narrow or lacks nailing support; the
													// single-line test is not rechecked.
													float newStandardCheck = mergedPolyLength - currProps.MinSheetDimension;
													stadardCheck = newStandardCheck < -Units.ToleranceDistance;
													validSupport = sheetMember.ValidNailingSupport(currProps.MinNailedSheetLength, currProps.MinNailedLengthRatio);

													reNew = stadardCheck || !validSupport;
												}
											}
										}
									}
								}
								else
								{
									// The search ran past the first or last line, so both sheets
									// go back to their backups and the loop ends with reNew false.
									adjSheet.SheetPolygon = adjSheetBackUp;
									sheetMember.SheetPolygon = curSheetBackUp;
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region GENERAL: SheetZone Fabrication Helpers

		private bool IsTopFacingSide(LineSeg side, PolygonN polygon)
		{
			// Vertical sides can never face up or down.
			if (side.IsVertical(Units.ToleranceDistance)) return false;

			bool ret = polygon.Sides.Contains<LineSeg>(side);
			if (ret)
			{
				// Offsets the side inward by a sixteenth of an inch in internal units and tests
				// its midpoint. The top and right checks use the negative offset, bottom and left
				// the positive, so the answer depends on the side's direction within the polygon.
				LineSeg inner = side.ParallelDis(-Units.TolSixteenthInchToInternal);
				FPoint testPoint = new FPoint(inner.MidPoint.X, inner.MidPoint.Y);
				if (polygon.IsPointInside(testPoint)) return true;
			}
			return false;
		}

		private bool IsBottomFacingSide(LineSeg side, PolygonN polygon)
		{
			if (side.IsVertical(Units.ToleranceDistance)) return false;

			bool ret = polygon.Sides.Contains<LineSeg>(side);
			if (ret)
			{
				LineSeg inner = side.ParallelDis(Units.TolSixteenthInchToInternal);
				FPoint testPoint = new FPoint(inner.MidPoint.X, inner.MidPoint.Y);
				if (polygon.IsPointInside(testPoint)) return true;
			}
			return false;
		}

		private bool IsRightFacingSide(LineSeg side, PolygonN polygon)
		{
			if (side.IsHorizontal(Units.ToleranceDistance)) return false;

			bool ret = polygon.Sides.Contains<LineSeg>(side);
			if (ret)
			{
				LineSeg inner = side.ParallelDis(-Units.TolSixteenthInchToInternal);
				FPoint testPoint = new FPoint(inner.MidPoint.X, inner.MidPoint.Y);
				if (polygon.IsPointInside(testPoint)) return true;
			}
			return false;
		}

		private bool IsLeftFacingSide(LineSeg side, PolygonN polygon)
		{
			if (side.IsHorizontal(Units.ToleranceDistance)) return false;

			bool ret = polygon.Sides.Contains<LineSeg>(side);
			if (ret)
			{
				LineSeg inner = side.ParallelDis(Units.TolSixteenthInchToInternal);
				FPoint testPoint = new FPoint(inner.MidPoint.X, inner.MidPoint.Y);
				if (polygon.IsPointInside(testPoint)) return true;
			}
			return false;
		}

		#endregion

		#region ILabeled Implementation

        #region IBelongsToWoodWallViewType
        /// <summary>
        /// Sheet zones never report external ceiling support.
        /// </summary>
        bool IStructural.CanProvideExternalCeilingSupport => false;
		#endregion

		#region ILabeled Implementation Methods

		/// <summary>
		/// Gets the label.
		/// </summary>
		/// <returns></returns>
		public string GetLabel()
		{
			return this.Label.Text;
		}

		#endregion
		#endregion

		#region IStructural Members

		/// <summary>
		/// Gets an array of contact surfaces for this structural object.
		/// </summary>
		/// <returns>Contact surfaces.</returns>
		public ContactSurfaceCollection ContactSurfaces
		{
			get
			{
				ContactSurfaceCollection contactSurfaces = null;

				// Rebated zones return null rather than an empty collection, so callers must
				// handle null.
				if (!this.Properties.IsZoneRebated)
				{
					contactSurfaces = CalcContactSurfaces();
				}
				return contactSurfaces;
			}
		}

		private ContactSurfaceCollection CalcContactSurfaces()
		{
			ContactSurface outerSurface;
			ContactSurface innerSurface;

			// Side faces are built from the outer and inner outlines, so those must exist first.
			// The outer and inner faces are then added after the side faces.
			GetOuterAndInnerContactSurfaces(out outerSurface, out innerSurface);

			ContactSurfaceCollection surfaces = GetTopBottomStartEndSurfaces(outerSurface, innerSurface);

			AddOuterAndInnerContactSurfaces(ref surfaces, outerSurface, innerSurface);
			return surfaces;
		}

		private void GetOuterAndInnerContactSurfaces(out ContactSurface outerSurface, out ContactSurface innerSurface)
		{
			PlanViewTransformer transform = ((IElevationViewCommonWall)this.parentWall).PlanViewTransformer;

			PolygonN ourPoly = new PolygonN(this.ZonePolygon);
			bool ourPolyClockwise = ourPoly.IsClockwise();
			// Reversing when StartsAtRightEnd equals the clockwise flag leaves the outline
			// clockwise exactly when the wall does not start at its right end. For example, a
			// left-start wall with a counter-clockwise polygon compares false with false and is
			// reversed to clockwise.
			if (((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd == ourPolyClockwise)
				ourPoly.Reverse();
			// Mapping the plan segments back to wall-local coordinates puts the outer and inner
			// faces at fixed local Y values, taken from each segment's first point.
			LineSeg outerPlanLineSeg = transform.Reverse(this.PlanOuterSegment);
			LineSeg innerPlanLineSeg = transform.Reverse(this.PlanInnerSegment);

			Point3DArray outerSurfacePts = null, innerSurfacePts = null;

			GetSurfacePoints(outerPlanLineSeg[0].Y, innerPlanLineSeg[0].Y, ourPoly, transform,
											out outerSurfacePts, out innerSurfacePts);

			// Fewer than three distinct points cannot form a face, so a SurfaceFalse surface
			// stands in for it.
			if (outerSurfacePts.Count > 2)
			{
				outerSurface = new ContactSurface(outerSurfacePts);
			}
			else
			{
				outerSurface = new ContactSurface(ContactFaceType.SurfaceFalse);
			}

			if (innerSurfacePts.Count > 2)
			{
				innerSurface = new ContactSurface(innerSurfacePts);
			}
			else
			{
				innerSurface = new ContactSurface(ContactFaceType.SurfaceFalse);
			}
		}

		private void GetSurfacePoints(float outerY, float innerY, PolygonN elevPoly, PlanViewTransformer transform,
																	out Point3DArray outerSurfacePts, out Point3DArray innerSurfacePts)
		{
			outerSurfacePts = new Point3DArray();
			innerSurfacePts = new Point3DArray();
			Point3D addedVertex = null;
			Point3D addedInside = null;
			Point3D newVertex;
			// LevelHeight is added to each elevation Y so heights become absolute rather than
			// measured from the wall bottom.
			float width = ((CommonWall)this.parentWall).LevelHeight;

			for (int i = 0; i < elevPoly.NumPoints; i++)
			{
				newVertex = transform.Move(new Point3D(elevPoly[i].X, outerY, elevPoly[i].Y + width));

				// Only a point equal to the one just before it is dropped. Outer and inner points
				// are filtered separately, so their counts can differ.
				if (addedVertex == null || newVertex != addedVertex)
				{
					outerSurfacePts.Add(newVertex);
				}
				addedVertex = newVertex;

				newVertex = transform.Move(new Point3D(elevPoly[i].X, innerY, elevPoly[i].Y + width));

				if (addedInside == null || newVertex != addedInside)
				{
					innerSurfacePts.Add(newVertex);
				}
				addedInside = newVertex;
			}
		}

		private void AddOuterAndInnerContactSurfaces(ref ContactSurfaceCollection surfaces, ContactSurface outerSurface, ContactSurface innerSurface)
		{
			// The outer face gets its vertices in reverse order, so its winding is opposite to the
			// inner face, which keeps the shared order.
			if (outerSurface.Length > 2)
			{
				Point3DArray ptsReversed = outerSurface.Vertices;
				Point3DArray pts = new Point3DArray();

				for (int i = ptsReversed.Count - 1; i >= 0; i--)
				{
					pts.Add(ptsReversed[i]);
				}

				ContactSurface other = new ContactSurface(pts);
				// Exterior faces weigh -3 and interior faces +4.
				other.Face = ContactFaceType.Exterior;
				other.Weight = -3;
				surfaces.Add(other);
			}

			if (innerSurface.Length > 2)
			{
				innerSurface.Face = ContactFaceType.Interior;
				innerSurface.Weight = +4;
				surfaces.Add(innerSurface);
			}
		}

		private ContactSurfaceCollection GetTopBottomStartEndSurfaces(ContactSurface outsideSurface, ContactSurface insideSurface)
		{
			ContactSurfaceCollection addTo = new ContactSurfaceCollection();
			int length = outsideSurface.Length;

			// Side faces pair the two outlines point by point, so when the filtered counts differ
			// no side faces are produced.
			if (insideSurface.Length == length)
			{
				for (int i = 0; i < length; i++)
				{
					// Edges wrap back to index 0. With four points the edges are 0-1, 1-2, 2-3 and
					// 3-0, each making one quad from inner to outer.
					int next = i < length - 1 ? i + 1 : 0;
					Point3DArray verts = new Point3DArray();

					Point3D insideLeft = insideSurface[i];
					Point3D insideRight = insideSurface[next];
					Point3D outisdeLeft = outsideSurface[i];
					Point3D outisdeRight = outsideSurface[next];

					verts.Add(insideLeft);
					verts.Add(insideRight);
					verts.Add(outisdeRight);
					verts.Add(outisdeLeft);

					ContactSurface surface = new ContactSurface(verts);

					// A vertical edge gives an upright face with weight 0. Otherwise the sign of
					// the face plane's C coefficient classes it as Top (+7) or Bottom (-8).
					if (new LineSeg3D(insideLeft, insideRight).IsVertical())
					{
						surface.Face = ContactFaceType.StraightUpAndDown;
						surface.Weight = 0;
					}
					else if (surface.Plane.C > 0)
					{
						surface.Face = ContactFaceType.Top;
						surface.Weight = +7;
					}
					else
					{
						surface.Face = ContactFaceType.Bottom;
						surface.Weight = -8;
					}

					addTo.Add(surface);
				}
			}
			return addTo;
		}

		/// <summary>
		/// Gets this structural entity's weight.
		/// </summary>
		/// <returns>Weight.</returns>
		public int Weight()
		{
			// Sheet zones report a fixed structural weight of zero.
			return (int)0;
		}

		/// <summary>
		/// Gets a value indicating whether this structural element's contact surfaces are earthed.
		/// </summary>
		public bool Earthed
		{
			get
			{
				// Sheet zones are never earthed.
				return (false);
			}
		}

		#endregion

		#region ISheetZone Members

		public PolygonN PlanPolygon
		{
			get
			{
				// Recomputed on each access rather than cached.
				return CalculatePlanPolygon();
			}
		}

		public PolygonN LocalPlanPolygon
		{
			get
			{
				// Maps the world plan polygon back into the wall's local plan coordinates.
				return ((IElevationViewCommonWall)this.parentWall).PlanViewTransformer.Reverse(this.PlanPolygon);
			}
		}

		public float TopHeight
		{
			get
			{
				// The zone top is measured from the wall bottom, so LevelHeight is added. A level
				// height of 100 and a zone top of 96 give 196.
				float zoneHeightFromWallBottom = this.zonePolygon.Top();
                return ((CommonWall)this.parentWall).LevelHeight + zoneHeightFromWallBottom;
			}
		}

		public float BottomHeight
		{
			get
			{
				float zoneHeightFromWallBottom = this.zonePolygon.Bottom();
                return ((CommonWall)this.parentWall).LevelHeight + zoneHeightFromWallBottom;
			}
		}

		public LineSeg3D ReferenceEdge
		{
			get
			{
				LineSeg topPlanLineSeg = this.PlanLineSeg;
				float topHeight = this.TopHeight;


				// Lifts the plan line segment to the zone's top height.
				return new LineSeg3D(new Point3D(topPlanLineSeg[0], topHeight),
														 new Point3D(topPlanLineSeg[1], topHeight));
			}
		}

		public StructuralType StructureType
		{
			get
			{
                return StructuralType.Sheathing;
			}
		}

		public StructuralSubTypeFlag StructureSubTypeFlags
		{
			get
			{
				return(StructuralSubTypeFlag.SheetZone);
			}
		}

		public IAllowTrussInput AutoEndTrussInputEntity
		{
			get
			{
				return null;
			}
		}

		#endregion

        /// <summary>
        /// Breaks the connectivity into islands, using the points provided as the line on which to break.
        /// </summary>
        /// <param name="poly">The polygonal representation of this object against the breaking face.</param>
        /// <param name="breakingFace">The face of the given object to break against, in world coordinates.</param>
        /// <param name="otherStructural">The structural member which is being broken against this one.</param>
        /// <param name="otherFace">The face of the other structual member being broken against this one, in world coordinates.</param>
        /// <param name="islands">The list of islands created upon exit.</param>
        /// <returns>A value indicating whether at least one island is regenerated.</returns>
        public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
        {
            // do nothing
            islands = null;
            // Sheet zones never split connectivity; callers get null islands and false.
            return false;
        }


        /// <summary>
		/// Gets the MyPesonality object which indicates how interconnectivity works between
		/// one structural object and another.
		/// </summary>
		public Personality GetMyPersonality
		{
			get
			{
				// Sheet zones always connect semi-rigidly.
				return (Personality.SemiRigid) ;
			}
		}

		/// <summary>
		/// Gets the personality with referernce to entity.
		/// </summary>
		/// <param name="otherEntity">The other entity.</param>
		/// <returns></returns>
		Personality IStructural.GetMyPersonalityWithRefernceToEntity(ServiceInterfaces.IEntity otherEntity)
		{
			// Returns the same personality whatever the other entity is.
			return GetMyPersonality;
		}
        public bool IsStructural
        {
            get { return true; }
        }

		public IMaterial GetMaterial()
		{
			return Properties.PrimaryMaterialPicker.SelectedInstanceMaterial;
		}

        public void UpdateLabel()
        {
            // Label positions are reset before the masks are set.
            ResetLabelPositions(ViewType.WoodWallComponentViewTypeSet);
            SetLabelMasks();
        }

        public LocationLabel GetDefaultLabelLocation(ILabel label)
        {
            // The plan label sits at the plan segment's midpoint. Its wall side defaults to Back
            // unless wall component label settings give one.
            if (label == this.Label)
            {
                CommonWall wall = this.parentWall as CommonWall;
                PointF pointTemp = (PointF)PlanLineSeg.MidPoint;
                if (this.label != null && wall != null && pointTemp != null)
                {
                    CommonWallProperties.WallSide side = CommonWallProperties.WallSide.Back;
                    WallComponentLabelSettings settings = label.LabelSettings as WallComponentLabelSettings;
                    if (settings != null)
                    {
                        side = settings.LabelWallSide.CalculateLabelSide(this.PlacementReferenceSide);
                    }
                    return wall.SetLabelParallelPositionProperties(side, pointTemp, label);
                }
                else
                {
                    // When the label field is null or the parent is not a CommonWall, the label
                    // sits plainly at the midpoint.
                    return new LocationLabel(new Geometry.FPoint(pointTemp.X, pointTemp.Y));
                }
            }
            else
            {
                if (label == this.elevationLabel)
                {
                    float outerY, innerY;
                    GetElevationMidPoints(out outerY, out innerY);
                    // The two elevation midpoint values are packed into the X and Y of the insert
                    // point.
                    PointF insertPoint = new PointF(outerY, innerY);
                    return ParentWall.SetElevationLabelPosition(label, insertPoint);
                }
                else if (label == this.bottomPlateViewLabel)
                {
                    float newLeft = zonePolygon.Left();
                    float newRight = zonePolygon.Right();
                    PointF newInsertPoint;
                    newInsertPoint = new PointF();
                    // The bottom plate label is centred across the zone. Y stays 0 unless the zone
                    // is placed on the secondary side, where it is moved just below by the
                    // tolerance.
                    newInsertPoint.X = (newLeft + newRight) / 2;
                    if (PlacementReferenceSide == ComponentPlacementReferenceSide.Secondary)
                    {
                        newInsertPoint.Y = -Units.ToleranceDistance;
                    }

                    return ParentWall.SetElevationLabelPosition(label, newInsertPoint);
                }
                else
                {
                    // Labels this zone does not own get no default location.
                    return null;
                }
            }
        }
    }
}
