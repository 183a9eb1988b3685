/*
 * Keeps a wall's automatic brickwork zone in step with the wall, and answers framing and
 * connection queries used by labelling, wall breaking, stud layout and plate joining.
 * UpdateAutoBrickwork finds the wall's primary plane and asks CalcAutoBrickworkZonePoly for an
 * outline. That outline combines per-end holdbacks measured where cladding lines meet neighbouring
 * walls with a top holdback from the brickwork height settings, then goes to CalcSheathingPolygon.
 * The brickwork entity is then created, reshaped or removed, and collinear and connecting walls
 * are refreshed with propagation turned off. GetPlateComponent caches the top and bottom plate
 * components in fields that the plate-connection methods below all read through it.
 */
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Entity.SheetZones;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces.Importing;
using System.Linq;
using Daldaren.Security;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.ComponentPreview;
using Daldaren.ServiceInterfaces.SearchAndView;

namespace Daldaren.Entity
{
	internal partial class WoodWall: CommonWall, IWoodWall, IToolWindowDisplay
	{
		/// <summary>
		/// Call this method if you MOVE a primary plane. We do not attempt to detect if the
		/// primary plane has been moved. This method assumes you know it moved and you simply
		/// wish to update the brickwork to match the new primary plane position.
		/// </summary>
		public void UpdateAutoBrickwork(bool updateConnectingWalls)
		{
			// Walls outside a job are left untouched: no brickwork is created, removed or
			// propagated.
			if (this.ContainedInJob)
			{
				// May be null when the wall has no auto brickwork yet; the branches below create,
				// reshape or remove it from this value.
				Daldaren.Entity.SheetZones.IBrickwork brickwork = this.AutoBrickwork;
				if (this.Properties.BrickworkProps.AutoBrick)
				{
					IPlane primaryPlane = null;
					// The first primary plane on this level whose defining item selects this wall
					// is taken; if none matches, primaryPlane stays null and is passed on as null.
					foreach (IPlane plane in EntityEnumerableUtilities.Filter<IPlane>(this.ContainingLevel.Entities, true))
					{
						if (plane.Properties.IsPrimary)
						{
							if ((plane.DefiningItem != null)
									&& (plane.DefiningItem.SelectedEntity == this))
							{
								primaryPlane = plane;
								break;
							}
						}
					}


					PolygonN polygon;
					// The existing brickwork is passed in so that user-modified start and end
					// offsets are carried into the recomputed outline.
					CalcAutoBrickworkZonePoly(brickwork, primaryPlane, out polygon);

					// A new brickwork is added to this wall before it is fabricated; an existing
					// one gets the new polygon and is refabricated in place.
					if (brickwork == null)
					{
						brickwork = new Daldaren.Entity.SheetZones.Brickwork(polygon);
						this.AddEntity(brickwork);
						brickwork.Fabricate();
					}
					else
					{
						brickwork.BrickworkPolygon = polygon;
						brickwork.Fabricate();
					}
				}
				else if (brickwork != null)
				{
					((IBelongInWall)brickwork).ParentWall.RemoveEntity(brickwork);
					// Brickwork was just removed, so neighbouring holdbacks may change and
					// propagation still runs below.
					brickwork = null;
				}
				else
				{
					// Nothing existed and nothing was created, so neighbours cannot have changed
					// and propagation is skipped.
					updateConnectingWalls = false;
				}

				// If wall has auto brickwork holdbacks, then adjacent walls may need to be updated also.
				if (updateConnectingWalls)
				{
					// Collinear walls are refreshed with false so they do not propagate in turn,
					// which keeps the refresh to one level and avoids endless mutual calls; the
					// list stops the second pass from refreshing them again.
					List<IWoodWall> updatedWalls = new List<IWoodWall>();
					updatedWalls.Add(this);
					foreach (IWoodWall wall in BrickworkHelpers.GetCollinearWalls(this))
					{
						if (wall != this)
						{
							wall.UpdateAutoBrickwork(false);
							updatedWalls.Add(wall);
						}
					}

					foreach (IWoodWall wall in updatedWalls)
					{
						// Connecting walls of this wall and of every collinear wall are refreshed
						// unless already in the list; they are not added to it, so a wall reached
						// from two updated walls is refreshed once for each.
						foreach (IWoodWall connecting in EntityEnumerableUtilities.Filter<IWoodWall>(wall.ConnectingWalls, false))
						{
							if (updatedWalls.Contains(connecting) == false)
							{
								connecting.UpdateAutoBrickwork(false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Start and end holdbacks come from the neighbouring walls' cladding geometry; if the user
		/// has modified the brickwork, its stored offsets are added on top, e.g. a computed start
		/// holdback of 40 with StartOffset 10 gives 50.
		/// </summary>
		private void CalcAutoBrickworkZonePoly(
				Daldaren.Entity.SheetZones.IBrickwork autoBrickwork,
				IPlane primaryPlane,
				out PolygonN brickworkPoly)
		{
			float startHoldback;
			float endHoldback;
			CalcAutoBrickingStartAndEndHoldbacks(out startHoldback, out endHoldback);
			if (autoBrickwork != null && autoBrickwork.UserModified)
			{
				startHoldback += autoBrickwork.StartOffset;
				endHoldback += autoBrickwork.EndOffset;
			}

			// The bottom edge is never held back, so the zone starts at the bottom of the
			// sheathing outline.
			float bottomHoldback = 0.0f;
			float topHoldback = CalcAutoBrickworkTopEdgeHoldback(primaryPlane);
			brickworkPoly = CalcSheathingPolygon(startHoldback, endHoldback, bottomHoldback, topHoldback, false, null);
		}

		private void CalcAutoBrickingStartAndEndHoldbacks(out float startHoldback, out float endHoldback)
		{
			CalcAutoBrickingStartAndEndHoldback(WallInputEnd.START, out startHoldback);
			CalcAutoBrickingStartAndEndHoldback(WallInputEnd.END, out endHoldback);
		}

		/// <summary>
		/// Holdback stays 0 when no WoodWall is connected at this end or when the two cladding
		/// lines do not intersect.
		/// </summary>
		private void CalcAutoBrickingStartAndEndHoldback(WallInputEnd wallEnd, out float holdback)
		{
			holdback = 0.0f;

			WoodWall collinearWall = this.GetConnectingWall(wallEnd) as WoodWall;
			if (collinearWall != null)
			{
				var cornerType = this.GetCornerType(wallEnd);
				LineEq adjacentCladdingLine;
				LineEq collinearCladdingLine;
				FPoint holdbackCornerPoint;

				// case for walls collinear at corner
				if (IsInternalSheathingCorner(wallEnd, collinearWall) || collinearWall.IsPrimaryButtedBy(this))
				{
					// The primaryside of this wall isn't really the primary cladding edge
					// since we're adding the holdback, the PrimarySideRefSegment is no longer accurate
					// instead, we want to be using the cladding edge instead as the primary cladding edge
					float sideFac = this.ProgramSettings.WallElevationViewSide == GenericWallReferenceSide.Material ? -1 : 1;
					// The shift sign is the product of the view-side and end factors, e.g.
					// Material view side (-1) on a wall starting at its right end (+1) shifts by
					// -CladdingThickness.
					float endFac = this.StartsAtRightEnd ? 1 : -1;
					float coLinWallCladdingSideVectorMagnitude = this.WallProperties.CladdingThickness;
					adjacentCladdingLine = CladdingLine.ParallelVectorDis(coLinWallCladdingSideVectorMagnitude * endFac * sideFac);

					// this walls cladding edge line may have been messed with, so use the end to correctly make this cladding line to the collinear wall
					// as the cladding line advances with endFac too
					endFac = collinearWall.StartsAtRightEnd ? 1 : -1;
					coLinWallCladdingSideVectorMagnitude = collinearWall.WallProperties.CladdingThickness;
					collinearCladdingLine = collinearWall.CladdingLine.ParallelVectorDis(coLinWallCladdingSideVectorMagnitude * endFac * sideFac);
				}
				else
				{
					// Otherwise the two walls' cladding lines are intersected unchanged.
					adjacentCladdingLine = this.CladdingLine;
					collinearCladdingLine = collinearWall.CladdingLine;
				}

				// The holdback is the distance from this wall's end point, projected onto the
				// cladding line, to the point where the two cladding lines cross.
				if (adjacentCladdingLine.Intersect(collinearCladdingLine, out holdbackCornerPoint))
				{
					FPoint wallEndPoint = wallEnd == WallInputEnd.START ?
							this.PrimaryLineSegment.StartPoint : this.PrimaryLineSegment.EndPoint;
					wallEndPoint = adjacentCladdingLine.Project(wallEndPoint);

					FPoint wallEndToHoldbackPoint = holdbackCornerPoint - wallEndPoint;
					holdback = wallEndToHoldbackPoint.VectorMagnitude();

					// check that holdback is INSIDE the wall
					float dotProd = GlobalGeometry.DotProduct(this.PrimaryLineSegment.LineDirection, wallEndToHoldbackPoint);
					// The sign says which side of the end the crossing lies on: at START a
					// crossing ahead along the wall direction, or at END one not ahead, makes the
					// holdback negative, e.g. a crossing 30 units inside from START gives -30.
					if (((wallEnd == WallInputEnd.START) && (dotProd > Units.ToleranceAngle))
							|| ((wallEnd == WallInputEnd.END) && (dotProd < Units.ToleranceAngle)))
					{
						holdback = -holdback;
					}
				}
			}
		}

		/// <summary>
		/// Starts from the user height offset; for parent-wall-height brickwork on a wall without a
		/// raked top, the gap between the level height and the wall top is added, e.g. level 2700,
		/// bottom elevation 0, top height 2400 and offset 0 give 300.
		/// </summary>
		private float CalcAutoBrickworkTopEdgeHoldback(IPlane primaryPlane)
		{
			float topHoldback = this.Properties.BrickworkProps.HeightOffset;
			if ((this.Properties.BrickworkProps.Height == AutoBrickworkProperties.HeightType.PARENTWALL_HEIGHT)
					&& (this.IsTopRaked == false))
			{
				topHoldback += this.ContainingLevel.Properties.CalculateLevelHeight(
						SurfaceBelowLevel.AS_INPUT, SurfaceWithinLevel.AS_INPUT)
						- this.EntityBottomElevation
						- ((CommonWallProperties)this.Properties).TopHeight;
			}

			return topHoldback;
		}

		public bool StuddingContinuesAcrossWall(IWoodWall wall)
		{
			// Stays false for the same wall, a null wall, a wall that restuds after a break, or
			// walls that are not collinear; IsCollinear also fills in which end of each wall meets
			// the other.
			bool continues = false;

			WallInputEnd wallAEnd = default(WallInputEnd), wallBEnd = default(WallInputEnd);
			if ((this != wall) && (wall != null)
					&& (!wall.RestudAfterWallBreak)
					&& this.IsCollinear(wall, ref wallAEnd, ref wallBEnd))
			{
				var wallA_direction = this.StuddingDirection;
				var wallB_direction = wall.StuddingDirection;

				// True when this wall's layout runs into the shared end (START with
				// TowardsFirstStud, END with AwayFromFirstStud) and the other wall's layout does
				// not run into it; e.g. this END AwayFromFirstStud with other START
				// AwayFromFirstStud gives true.
				continues = ((((wallAEnd == WallInputEnd.START) && (wallA_direction == CommonStudProperties.StudLayoutDirection.TowardsFirstStud))
							 || ((wallAEnd == WallInputEnd.END) && (wallA_direction == CommonStudProperties.StudLayoutDirection.AwayFromFirstStud)))
							&& (((wallBEnd == WallInputEnd.START) && (wallB_direction != CommonStudProperties.StudLayoutDirection.TowardsFirstStud))
							  || ((wallBEnd == WallInputEnd.END) && (wallB_direction != CommonStudProperties.StudLayoutDirection.AwayFromFirstStud))));
			}

			return continues;
		}

		#region Assembly Information Interface


		public bool HasComponentCreatedFromConnectionObject(ConnectionObject connObj, out IWoodWallComponent wwc)
		{
			// The out parameter receives whatever component was found, even when the method
			// returns false.
			IWoodWallComponent foundComponent =
					wwc = this.GetComponentByConnectionObject(connObj);

			// Only beam pockets, and critical studs created by a post drop-off, count as created
			// from the connection.
			if (foundComponent is BeamPocket)
			{
				return true;
			}
			if (foundComponent is CriticalStuds)
			{
				CriticalStuds cs = foundComponent as CriticalStuds;
				if (cs.CreatedFrom == CriticalStudsCreationType.POST_DROPOFF)
				{
					return true;
				}
			}
			return false;
		}


		public override Mask GetLabelSwitchMask()
		{
			// In panel stacking mode the label mask depends only on whether the panel is stacked;
			// otherwise it is chosen by load-bearing and field-framed flags.
			if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
			{
				if (this.IsStacked == false)
				{
					return DrawingMaskCache.UnStackedPanelLabel;
				}
				return DrawingMaskCache.StackedPanelLabel;
			}
			return DrawingMaskCache.WallLabel(this.IsLoadBearing, this.IsFieldFramed);
		}
		public override Mask GetLabelDesignTagSwitchMask()
		{
			// Uses the same choice as GetLabelSwitchMask, but with the design-tag masks.
			if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
			{
				if (this.IsStacked == false)
				{
					return DrawingMaskCache.UnStackedPanelDesignTag;
				}
				return DrawingMaskCache.StackedPanelDesignTag;
			}
			return DrawingMaskCache.WallDesignTag(this.IsLoadBearing, this.IsFieldFramed);
		}

		public WoodWallLabel.ArrowDirection LabelFramingArrowDirection
		{
			get
			{
				bool gradientVertical = false;

				// True when the reference segment runs toward smaller X by more than 0.001, or
				// runs toward smaller Y while its X is equal within 0.001 or also decreasing; this
				// flips the left and right arrows below so they read correctly.
				if ((RefSegment[0].Y > RefSegment[1].Y && Math.Abs(RefSegment[0].Y - RefSegment[1].Y) > 0.001f && (RefSegment[0].X > RefSegment[1].X || Math.Abs(RefSegment[0].X - RefSegment[1].X) < 0.001f))
					|| (RefSegment[0].X > RefSegment[1].X && Math.Abs(RefSegment[0].X - RefSegment[1].X) > 0.001f))
				{
					gradientVertical = true;
				}			

				// Directional layouts pick left or right from StartsAtRightEnd and the gradient
				// flag; e.g. AwayFromFirstStud on a wall starting at its right end points right
				// only when the gradient flag is set.
				switch (Properties.CommonStudProps.LayoutDirection)
				{
					case CommonStudProperties.StudLayoutDirection.AwayFromFirstStud:
						if (this.StartsAtRightEnd)
						{
							return gradientVertical ? WoodWallLabel.ArrowDirection.PointingRight : WoodWallLabel.ArrowDirection.PointingLeft;
						}
						else
						{
							return gradientVertical ? WoodWallLabel.ArrowDirection.PointingLeft : WoodWallLabel.ArrowDirection.PointingRight;
						}
					// Centre-based and even-count layouts have no single direction, so the arrow
					// points inwards.
					case CommonStudProperties.StudLayoutDirection.Centers:
					case CommonStudProperties.StudLayoutDirection.EvenStudCount:
						return WoodWallLabel.ArrowDirection.PointingInwards;
					case CommonStudProperties.StudLayoutDirection.TowardsFirstStud:
						if (this.StartsAtRightEnd)
						{
							return gradientVertical ? WoodWallLabel.ArrowDirection.PointingLeft : WoodWallLabel.ArrowDirection.PointingRight;
						}
						else
						{
							return gradientVertical ? WoodWallLabel.ArrowDirection.PointingRight : WoodWallLabel.ArrowDirection.PointingLeft;
						}
					// BothEnds, and any layout not listed, point outwards.
					case CommonStudProperties.StudLayoutDirection.BothEnds:
					default:
						return WoodWallLabel.ArrowDirection.PointingOutwards;
				}
			}
		}

		public bool IsValidBreakPoint(AutoBreakProperties breakProps, FPoint worldBreakPoint)
		{
			// The break point is mapped into wall-local coordinates; its X is the position along
			// the wall that components test against.
			float offAxisCoord = this.PlanViewTransformer.Reverse(worldBreakPoint).X;
			float minWallLength = breakProps.MinimumWallLength;

			bool isValidBreakpoint = false;

			// The break must leave at least MinimumWallLength to each reference segment end, e.g.
			// with a 600 minimum a break 500 from the start is rejected before any component is
			// checked.
			if ((Math.Abs(worldBreakPoint.Distance(this.RefSegment[0])) >= minWallLength)
					&& (Math.Abs(worldBreakPoint.Distance(this.RefSegment[1]))) >= minWallLength)
			{
				isValidBreakpoint = true;
				foreach (var component in this.Components)
				{
					// A junction rejects the break if it falls on the junction itself or within
					// DistanceFromTeeJunction of its centre, e.g. centre 1200, distance 100, break
					// at 1250 is rejected.
					if (component is Junction)
					{
						Junction junction = component as Junction;

						if (component.BreakLocationCheck(offAxisCoord))
						{
							isValidBreakpoint = false;
							break;
						}
						else if (Math.Abs(junction.CenterOfAll - offAxisCoord) <= breakProps.DistanceFromTeeJunction)
						{
							isValidBreakpoint = false;
							break;
						}
					}
					else if (component.CanBeAutoBroken == false)
					{
						if (component.BreakLocationCheck(offAxisCoord))
						{
							isValidBreakpoint = false;
							break;
						}
					}
				}
			}

			return isValidBreakpoint;
		}

		/// <summary>
		/// Common studs always qualify; critical studs qualify only when they are nailers.
		/// </summary>
		private bool HaveBreakableStud(WoodWallComponentEntity component)
		{
			if (component is CommonStuds)
			{
				return true;
			}
			else if (component is CriticalStuds)
			{
				CriticalStuds cs = component as CriticalStuds;
				if (cs.IsNailer)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// With end 0 the nearest stud centre at or before the break offset is sought, with end 1
		/// the nearest at or after it, each within ToleranceDistance; any other end value finds
		/// nothing. E.g. studs at 400, 800 and 1200 with a break at 1000 give 800 for end 0 and
		/// 1200 for end 1.
		/// </summary>
		public bool FindNearestStudCenter(FPoint worldWallPt, out FPoint worldWallPtOnStud, out float closestStudCenter, int end)
		{
			bool foundStudAtBreakOffset = false;
			float breakOffset;

			PointF wallPt = this.PlanViewTransformer.Reverse(worldWallPt);
			breakOffset = wallPt.X;

			// Starting from the extreme value lets the first qualifying stud win, and later ones
			// replace it only when closer to the break.
			closestStudCenter = (end == 0) ? float.MinValue : float.MaxValue;

			// Find nearest stud center.
			foreach (WoodWallComponentEntity component in this.FindAllEntitiesOfType(typeof(WoodWallComponentEntity), false))
			{
				if (HaveBreakableStud(component))
				{
					foreach (WoodWallMember stud in component.FindAllEntitiesOfType(typeof(WoodWallMember), false))
					{
						// A stud's centre is the midpoint of its start and end X in wall-local
						// coordinates; only vertical members are considered.
						float studCenter = (stud.Start.X + stud.End.X) / 2;
						if (stud.IsVertical
								&& (((end == 0)
								 && (studCenter > closestStudCenter)
								 && (studCenter <= (breakOffset + Units.ToleranceDistance)))
								|| ((end == 1)
								 && (studCenter < closestStudCenter)
								 && (studCenter >= (breakOffset - Units.ToleranceDistance)))))
						{
							closestStudCenter = studCenter;

							foundStudAtBreakOffset = true;
						}
					}
				}
			}

			// If no stud was found, the world point is still built from the float.MinValue or
			// float.MaxValue start value, so callers must check the return value first.
			worldWallPtOnStud = this.PlanViewTransformer.Move(new FPoint(closestStudCenter, 0.0f));

			return foundStudAtBreakOffset;
		}


		public bool UsesSubassemblyTemplate(ISubassemblyTemplate template, out Subassembly sub)
		{
			sub = null;
			// Returns the first child subassembly whose template is the same object as the one
			// given; sub stays null when none matches.
			foreach (Subassembly subass in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(Subassembly), false))
			{
				if (subass.Template == template)
				{
					sub = subass;
					return true;
				}
			}
			return false;
		}

		#endregion

		public float CalcProjectedFirstStudPositionFromOtherWall(WoodWall refWall, bool useFirstGenuineStud)
		{
			PlanViewTransformer pvTrans = refWall.PlanViewTransformer;
			CommonStuds commonStuds = refWall.CommonStudComponent;

			// Chooses the reference wall's first genuine common stud, or its last one when false
			// is passed.
			float commonStudPosition = useFirstGenuineStud ?
				commonStuds.GenuineStud.Position : commonStuds.LastGenuineStud.Position;

			// point on reference wall primary line
			FPoint worldStudCenterPt = pvTrans.Move(new Point3D(commonStudPosition, 0, 0)).Point2D();

			LineEq refWallLine = new LineEq(refWall.RefSegment);
			// A line perpendicular to the reference wall through that stud is intersected with
			// this wall's line, and the hit is mapped back to this wall's local X.
			LineEq refStudLine = refWallLine.Perpendicular(worldStudCenterPt);
			LineEq otherWallLine = new LineEq(this.RefSegment);

			if (!refStudLine.IsParallel(otherWallLine))
			{
				FPoint intersectedWallStudPoint = refStudLine.Intersect(otherWallLine);
				return this.PlanViewTransformer
						.Reverse(new Point3D(intersectedWallStudPoint.X, intersectedWallStudPoint.Y, 0.0f)).X;
			}
			else
			{
				// defaults to zero
				return 0;
			}
		}

		/// <summary>
		/// Compares the wall heights at the given ends (START or END), this does not include raking regions!, and confirms that the
		/// heights are equal.
		/// </summary>
		public bool WallsHaveSameStudHeightAtEnds(IWoodWall otherWall, WallInputEnd thisEnd, WallInputEnd otherEnd)
		{
			// False unless both walls have non-empty regions, the end regions' top and bottom
			// heights match within ToleranceDistance, and the total top and bottom plate depths
			// match too; otherWall must be a WoodWall because it is cast to one.
			Daldaren.Woodwall.Utilities.Region2DCollection thisWallRegs = this.WallRegions;
			Daldaren.Woodwall.Utilities.Region2DCollection otherWallRegs = otherWall.WallRegions;

			if ((thisWallRegs != null) && (otherWallRegs != null)
					&& !thisWallRegs.IsEmpty() && !otherWallRegs.IsEmpty())
			{
				Daldaren.Woodwall.Utilities.Region2D thisEndReg = this.GetRegionAtEnd(thisWallRegs, thisEnd);
				Daldaren.Woodwall.Utilities.Region2D otherEndReg = this.GetRegionAtEnd(otherWallRegs, otherEnd);

				// Each end value is used as an index into the end region's two-point top and
				// bottom segments, picking that end's height.
				if ((Math.Abs(thisEndReg.TopSeg[(int)thisEnd].Y - otherEndReg.TopSeg[(int)otherEnd].Y) > Units.ToleranceDistance)
						|| (Math.Abs(thisEndReg.BtmSeg[(int)thisEnd].Y - otherEndReg.BtmSeg[(int)otherEnd].Y)) > Units.ToleranceDistance)
				{
					return false;
				}

				if ((Math.Abs(this.TotalDepthOfBottomPlates - ((WoodWall)otherWall).TotalDepthOfBottomPlates) < Units.ToleranceDistance)
						&& (Math.Abs(this.TotalDepthOfTopPlates - ((WoodWall)otherWall).TotalDepthOfTopPlates) < Units.ToleranceDistance))
				{
					return true;
				}
			}

			return false;
		}

		public float BlockLength
		{
			get { return this.Properties.BlockLength; }
		}

		public bool IsPrimaryButtedBy(IWall wall)
		{
			return this.IsSideButtedBy(wall, this.PrimarySide);
		}

		public bool IsSecondaryButtedBy(IWall wall)
		{
			return this.IsSideButtedBy(wall, this.SecondarySide);
		}

		/// <summary>
		/// Returns the cached plate component when one is set; otherwise the first child plate
		/// whose top or bottom flag matches is cached and returned. A miss returns null without
		/// caching, so the search repeats next time.
		/// </summary>
		public IEditablePlates GetPlateComponent(bool getTopPlate)
		{
			if ((getTopPlate == true)
					&& (this.topPlateComponent != null))
			{
				return this.topPlateComponent;
			}

			if ((getTopPlate == false)
					&& (this.bottomPlateComponent != null))
			{
				return this.bottomPlateComponent;
			}

			foreach (IEditablePlates plate in EntityEnumerableUtilities.Filter<IEditablePlates>(this.Entities, false))
			{
				if (plate.IsTopPlate() == getTopPlate)
				{
					if (getTopPlate == true)
					{
						this.topPlateComponent = plate;
					}
					else
					{
						this.bottomPlateComponent = plate;
					}
					return plate;
				}
			}

			return null;
		}

		public IWoodWallComponent GetEndFramingComponent(WallInputEnd end)
		{
			// Returns the first outer stud assembly at the given end, or null when none is there.
			foreach (OuterStudAssembly assembly in EntityEnumerableUtilities.Filter<OuterStudAssembly>(this.Entities, false))
			{
				if (assembly.WallEnd == end)
				{
					return assembly;
				}
			}
			return null;
		}

		public Daldaren.Woodwall.Utilities.Region2DCollection GetWallRegionsMinusPlates()
		{
			// Starts from a copy of the wall regions and subtracts every plates component's
			// regions from it.
			Daldaren.Woodwall.Utilities.Region2DCollection retRegs = new Daldaren.Woodwall.Utilities.Region2DCollection(this.WallRegions);
			bool plateRegionOverScanned = false;
			bool containsPlates = false;
			foreach (IWoodWallComponent comp in this.Components)
			{
				if (comp is Plates)
				{
					retRegs.Remove(comp.Regions);

					// Only the first plates component found decides whether plate regions have
					// real height; later ones are subtracted but not measured.
					if (!containsPlates)
					{
						containsPlates = true;
						Daldaren.Woodwall.Utilities.Region2D regionBound = comp.Regions.BoundingRegion;
						if (regionBound != null)
						{
							if (regionBound.YTop - regionBound.YBtm > Units.ToleranceDistance)
							{
								plateRegionOverScanned = true;
							}
						}
					}
				}
			}

			// If no plates component exists, or the first one is flat, the subtraction is
			// discarded and each wall region is instead cut at the top by the total top plate
			// depth and at the bottom by the total bottom plate depth.
			if (!plateRegionOverScanned)
			{
				float otp = this.TotalDepthOfTopPlates;
				float bop = this.TotalDepthOfBottomPlates;
				retRegs.Clear();
				for (int r = 0; r < WallRegions.Count; r++)
				{
					Daldaren.Woodwall.Utilities.Region2D wallReg = new Daldaren.Woodwall.Utilities.Region2D(WallRegions.GetItem(r));
					wallReg.Extend(-otp, true, Daldaren.Woodwall.Utilities.Region2D.TrimType.Top);
					wallReg.Extend(-bop, true, Daldaren.Woodwall.Utilities.Region2D.TrimType.Bottom);
					retRegs.Add(wallReg);
				}
			}
			return retRegs;
		}
		
		// returns the regions that should be skipped during the stud regioning step
		private System.Collections.Generic.IList<(float leftExtent, float rightExtent)> GetOverspanSkipRegions()
		{
			// Gathers left and right extents of portals in the internal entities, then of
			// openings, custom components and portals among the components; the caller skips these
			// spans when regioning studs.
			System.Collections.Generic.IList<(float leftExtent, float rightExtent)> obstructingRegions =
				new System.Collections.Generic.List<(float leftExtent, float rightExtent)>();

			// portals will always have a smaller extend range than openings where they may overlap
			foreach (IEntity entity in EntityEnumerableUtilities.Filter(
				this.InternalEntities, false, typeof(PortalComponent)))
			{
				(float leftExtent, float rightExtent) extents = (0f, 0f);
				(entity as PortalComponent).Extents(out extents.leftExtent, out extents.rightExtent);
				obstructingRegions.Add(extents);
			}
			
			foreach (IWoodWallComponent component in this.Components)
			{
				if (component is OpeningAssembly ||
				    component is CustomComponent ||
				    component is PortalComponent)
				{
					(float leftExtent, float rightExtent) leftRightExtentsTuple = (0f, 0f);
					component.Extents(out leftRightExtentsTuple.leftExtent, out leftRightExtentsTuple.rightExtent);
					obstructingRegions.Add(leftRightExtentsTuple);
				}
			}

			return obstructingRegions;
		}

		/// <summary>
		/// given two x coordinate ranges as a tuples of regions, this method determines if they overlap,
		/// these are not region2d objects, they are considered tuples, again, with each containing an
		/// x left component and x right component
		/// </summary>
		private bool RegionExtentsOverlap((float left, float right) regionA, (float left, float right) regionB)
		{
			// False when either span lies wholly to one side of the other, within
			// ToleranceDistance; spans that only touch do not overlap, e.g. (0,100) and (100,200)
			// give false, while (0,150) and (100,200) give true.
			return (regionA.left.IsLessThan(regionB.right, Units.ToleranceDistance) &&
			        regionA.right.IsLessThanOrEqual(regionB.left, Units.ToleranceDistance)) == false &&
			       (regionB.left.IsLessThan(regionA.right, Units.ToleranceDistance) &&
			        regionB.right.IsLessThanOrEqual(regionA.left, Units.ToleranceDistance)) == false;
		}
		
		public bool RemoveOuterPlateAttribute(ConnectionObject connObj, ref EntityCollection wallsNeedingRefabrication)
		{
			bool changed = false;

			// |= evaluates both calls, so both top and bottom plates are always processed, and the
			// result is true if either changed.
			changed |= this.RemoveOuterPlateAttribute(connObj, this.GetPlateComponent(true), ref wallsNeedingRefabrication);
			changed |= this.RemoveOuterPlateAttribute(connObj, this.GetPlateComponent(false), ref wallsNeedingRefabrication);

			return changed;
		}

		public bool IsUpdatedPlateConnectionSame(ConnectionObject connObj)
		{
			bool isSame = true;
			// &= evaluates both checks; the connection counts as the same only when it is the same
			// for both plates.
			isSame &= this.IsUpdatedPlateConnectionSame(connObj, this.GetPlateComponent(true));
			isSame &= this.IsUpdatedPlateConnectionSame(connObj, this.GetPlateComponent(false));
			return isSame;
		}
		
		public void TiePlateConnections(ref ConnectionObjectList tiePlateConns)
		{
			// Collects only top plate connections whose collinear setting on this wall is TIED,
			// plus bottom plate connections, which are not filtered.
			this.CollinearPlateConnections(ref tiePlateConns, tiePlatesOnly: true);
		}

		public void CollinearPlateConnections(ref ConnectionObjectList collinearPlateConns, bool tiePlatesOnly)
		{
			// Connections are appended to a shared list, and the Contains checks keep a connection
			// from being added twice when walls on both sides report it.
			IEditablePlates plates = this.GetPlateComponent(true);
			if ((plates != null) && (plates.HasAttachedOuterPlate()))
			{
				if (plates.OuterPlateStartHoldback.HeldToCollinearPlate)
				{
					ConnectionObject co = plates.OuterPlateStartHoldback.Connection;
					if ((co != null) && (!collinearPlateConns.Contains(co)))
					{
						var wallA = co.Supporter as IWoodWall;
						var wallB = co.Supported as IWoodWall;
						// A top plate connection is kept only when both walls of the connection
						// use the same collinear connection setting.
						bool isCollinear = wallA.Properties.TopPlateProps.CollinearConnection == wallB.Properties.TopPlateProps.CollinearConnection;
						if (isCollinear && tiePlatesOnly)
						{
							isCollinear = (this.Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.TIED);
						}

						if (isCollinear)
						{
							collinearPlateConns.Add(co);
						}
					}
				}
				if (plates.OuterPlateEndHoldback.HeldToCollinearPlate)
				{
					ConnectionObject co = plates.OuterPlateEndHoldback.Connection;
					if ((co != null) && (!collinearPlateConns.Contains(co)))
					{
						var wallA = co.Supporter as IWoodWall;
						var wallB = co.Supported as IWoodWall;
						bool isCollinear = wallA.Properties.TopPlateProps.CollinearConnection == wallB.Properties.TopPlateProps.CollinearConnection;
						if (isCollinear && tiePlatesOnly)
						{
							isCollinear = (this.Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.TIED);
						}

						if (isCollinear)
						{
							collinearPlateConns.Add(co);
						}
					}
				}
			}

			plates = this.GetPlateComponent(false);
			// Bottom plate connections held to a collinear plate are added with no setting check,
			// even when only tie plates are requested.
			if ((plates != null) && (plates.HasAttachedOuterPlate()))
			{
				if (plates.OuterPlateStartHoldback.HeldToCollinearPlate)
				{
					ConnectionObject co = plates.OuterPlateStartHoldback.Connection;
					if ((co != null) && (!collinearPlateConns.Contains(co)))
					{
						collinearPlateConns.Add(co);
					}
				}
				if (plates.OuterPlateEndHoldback.HeldToCollinearPlate)
				{
					ConnectionObject co = plates.OuterPlateEndHoldback.Connection;
					if ((co != null) && (!collinearPlateConns.Contains(co)))
					{
						collinearPlateConns.Add(co);
					}
				}
			}
		}

        public override bool IsLoadBearing
        {
            get { return Properties.LoadBearing; }
        }

        public bool IsFieldFramed
        {
            get { return (properties.FabricationStyle == FabricationStyle.FIELD_FRAMED); }
        }

        public bool IsPanelized
        {
            get { return (properties.FabricationStyle == FabricationStyle.PANELIZED); }
        }

        public bool IsBOMLicensed
        {
            get
            {
                // Panelized walls need the panel wall BOM license option; all other fabrication
                // styles are always reported as licensed.
                if (properties.FabricationStyle == FabricationStyle.PANELIZED)
                {
                    return SecurityChecker.IsOptionSelected(LicenseCategory.PanelWallBOM);
                }
                return true;
            }
        }

        public override EntityCollection GetUnselectableMaterialEntities()
        {
            EntityCollection ret = base.GetUnselectableMaterialEntities();
            // The tie plates associated with this wall are added to the base list of material
            // entities that cannot be selected.
            foreach (IEntity ent in AssociatedTiePlates(true))
            {
                ret.Add(ent);
            }
            return ret;
        }

		/// <summary>
		///     <para>Determines if this wood wall object is the dominant connection in an end to end connection with another wall. </para>
		///   Returns true if this wall is dominant. 
		/// </summary>
		/// <param name="otherWall">The other wall object on the end coupling.</param>
		public bool IsDominantInEndToEndConnection(bool endOfThisWall, IWall otherWall, bool endOfOtherWall)
		{
			// When exactly one of the two walls meets at its end, that wall dominates; when both
			// or neither do, the lower hash code wins, and equal hash codes leave neither
			// dominant.
			if (endOfThisWall == endOfOtherWall)
			{
				return GetHashCode() < otherWall.GetHashCode();
			}

			return endOfThisWall;
		}
	}

}
