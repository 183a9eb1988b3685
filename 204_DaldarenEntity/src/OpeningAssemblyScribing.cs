/*
 * Works out where an opening's members go and builds them: the horizontal extents, the header's
 * vertical placement, cripple spacing and extended cripple regions, the header support count,
 * interferences and material regions. The extent helpers build on each other: the rough-opening
 * hole, then trimmer plies, then king stud plies. Fabrication runs in two passes, a normal pass
 * and a late pass that starts when lateFabricationFlag is set. In a shared-header group, only the
 * opening that holds the header fabricates, and it builds the whole group. The extended cripple
 * region caches are read by GetExtendedCrippleRegion and cleared by ResetPreCalculatedOpeningData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.DefaultsInterfaces;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Commonwall.Utilities;
using Daldaren.Woodwall.Utilities;
using LormeNix.Common.FramingModel;
using MemberType = Daldaren.Member.MemberType;

namespace Daldaren.Entity
{
	public partial class OpeningAssembly
	{
		/// <summary>
		/// Strips the chain of cripples that touches the flush end. Walking backward, a cripple is
		/// removed when its GreatestX lies within tolerance of flushLocation, or of the SmallestX
		/// of the cripple removed just before it. The walk stops at the first gap. For example,
		/// with flush 100 and cripples [60,70], [80,90], [90,100], the last two are removed and the
		/// walk stops at [60,70], because 70 is not 80.
		/// </summary>
		private void RemoveEndFlushCripples(EntityCollection cripples, float flushLocation)
		{
			// Starting at float.MinValue means only flushLocation can match on the first pass, so
			// a chain must begin at the flush end.
			var nextLocation = float.MinValue;
			var insideWallBoundary = false;

			// always work from the largest entity to the smallest entity
			for (var i = cripples.Count - 1; i >= 0; i--)
			{
				var cripple = cripples[i] as IWoodWallMember;

				if (Math.Abs(cripple.GreatestX - flushLocation) < Units.ToleranceDistance)
				{
					insideWallBoundary = true;
				}
				else if (Math.Abs(nextLocation - cripple.GreatestX) < Units.ToleranceDistance)
				{
					insideWallBoundary = true;
				}
				else
				{
					insideWallBoundary = false;
				}

				if (!insideWallBoundary)
				{
					break;
				}

				// Removing at i while walking downward leaves the lower indices unchanged, so the
				// loop stays valid.
				cripples.RemoveAt(i);
				// The next cripple must end where this one starts to stay part of the chain.
				nextLocation = cripple.SmallestX;
			}
		}

		/// <summary>
		/// Header cripples are flush to the complete header extents, and filler and sill cripples
		/// to the rough-opening hole edges. Any other type gets zero for both ends.
		/// </summary>
		private void GetFlushCrippleLocations(MemberType crippleType, out float startFlushLocation, out float endFlushLocation)
		{
			switch (crippleType)
			{
				case MemberType.HeaderCripple:
					GetCompleteHeaderExtents(out startFlushLocation, out endFlushLocation);
					break;
				case MemberType.FillerCripple:
				case MemberType.SillCripple:
					var holeExtents = roughOpening.CalcAbsoluteOpeningHoleExtents((IWall) ParentWall as CommonWall);
					startFlushLocation = holeExtents.Left();
					endFlushLocation = holeExtents.Right();
					break;
				default:
					startFlushLocation = endFlushLocation = 0.0f;
					break;
			}
		}

		/// <summary>
		/// Returns the lowest region top, with plates excluded, over the header span, minus the
		/// header assembly height plus HeaderOffset. For example, a header from 100 to 120 with
		/// offset 2 gives 22, so a lowest top of 150 returns 128. Without a header, top stays -1,
		/// so available is not positive. The opening extents are then used and nothing is
		/// subtracted.
		/// </summary>
		private float MaxHeaderHeight()
		{
			float start = 0, end = 0, bottom = 0, top = -1;

			if (properties.IncludeHeader)
			{
				GetCompleteHeaderAssemblyExtentsFromProperties(out start, out end, out bottom, out top);
			}

			var available = (top - bottom);
			if (available <= Daldaren.Shared.Units.ToleranceDistance)
			{
				available = 0;
				GetOpeningExtents(out start, out end);
			}
			else
			{
				available += Properties.HeaderOffset;
			}

			return parentWall.GetWallRegionsMinusPlates().GetEverythingBetween(start, end).FindLowestTopOfRegions() - available;
		}

		/// <summary>
		/// Works only when ExtendHeaderCripple is set, and only header and filler cripples have
		/// caches. Returns the first cached region that spans the default region vertically, within
		/// tolerance, and contains its centre X. Otherwise the default region is returned
		/// unchanged.
		/// </summary>
		public Region2D GetExtendedCrippleRegion(Region2D defaultCrippleRegion, MemberType crippleType)
		{
			var extendedRegion = defaultCrippleRegion;
			if (Properties.ExtendHeaderCripple)
			{
				Region2DCollection extendedCrippleRegions = null;
				if (crippleType == MemberType.HeaderCripple && extendedHeaderCrippleRegions != null)
				{
					extendedCrippleRegions = extendedHeaderCrippleRegions;
				}
				else if (crippleType == MemberType.FillerCripple && extendedFillerCrippleRegions != null)
				{
					extendedCrippleRegions = extendedFillerCrippleRegions;
				}

				if (extendedCrippleRegions != null)
				{
					foreach (var region in extendedCrippleRegions)
					{
						if (region.YBtm < defaultCrippleRegion.YBtm + Shared.Units.ToleranceDistance && region.YTop > defaultCrippleRegion.YTop - Shared.Units.ToleranceDistance && region.IsXinRange(defaultCrippleRegion.CenterX))
						{
							extendedRegion = region;
							break;
						}
					}
				}
			}
			return extendedRegion;
		}

		/// <summary>
		/// Starts from the type's own spacing, or from HeaderCrippleSpacing for any other type.
		/// When that type's method is CommonStudSpacing and the parent is a WoodWall, the wall's
		/// common stud spacing replaces it. That spacing comes from the component when there is
		/// one, and from the wall properties otherwise.
		/// </summary>
		private float GetCrippleSpacing(MemberType crippleType)
		{
			var crippleSpacing = Properties.HeaderCrippleSpacing;
			// wall is null when there is no parent wall or it is not a WoodWall, so the type
			// spacing is then kept.
			var wall = parentWall == null ? null : ParentWall as WoodWall;

			if (crippleType == MemberType.HeaderCripple)
			{
				crippleSpacing = Properties.HeaderCrippleSpacing;
				if (Properties.HeaderCrippleSpacingMethod != CrippleSpacingMethodEnum.CommonStudSpacing)
				{
					wall = null;
				}
			}
			else if (crippleType == MemberType.FillerCripple)
			{
				crippleSpacing = Properties.FillerCrippleSpacing;
				if (Properties.FillerCrippleSpacingMethod != CrippleSpacingMethodEnum.CommonStudSpacing)
				{
					wall = null;
				}
			}
			else if (crippleType == MemberType.SillCripple)
			{
				crippleSpacing = Properties.SillCrippleSpacing;
				if (Properties.SillCrippleSpacingMethod != CrippleSpacingMethodEnum.CommonStudSpacing)
				{
					wall = null;
				}
			}
			else
			{
				wall = null;
			}

			if (wall != null)
			{
				crippleSpacing = wall.CommonStudComponent == null ? wall.Properties.CommonStudProps.StudSpacing : wall.CommonStudComponent.StudSpacing;
			}

			return crippleSpacing;
		}

		/// <summary>
		/// True when the span from left to left + width lies within the collection's outermost X
		/// values, each widened by the tolerance. For regions from 0 to 100, left 95 with width 5
		/// passes, and width 6 fails while the tolerance is under 1.
		/// </summary>
		private static bool IsInsideXValuesOfRegions(float left, float width, Region2DCollection regions)
		{
			float tolerance = Units.ToleranceDistance;
			return left >= regions.StartMostX - tolerance && left + width <= regions.EndMostX + tolerance;
		}

		/// <summary>
		/// A positive offset widens the start zone inward, along the wall.
		/// </summary>
		private static bool IsBeforeOrAtStartOfWall(IWoodWall woodWall, float xValue, float offset) => xValue <= woodWall.FabricatedStartMostX + offset;

		private static bool IsAfterOrAtEndOfWall(IWoodWall woodWall, float xValue, float offset) => xValue >= woodWall.FabricatedEndMostX - offset;

		/// <summary>
		/// Projects both endpoints of the wall's start end segment onto the reference line and
		/// returns the distance between the projections. This is the length along the wall taken up
		/// by an angled end, and 0 when the segment is perpendicular to the line.
		/// </summary>
		private static float StartOfWallEndAngleProjectedOffset(IWoodWall woodWall)
		{
			var onWallLineSegment = woodWall.WallEndSegment(WallInputEnd.Start);
			var onWallPoint1 = woodWall.RefLine.Project(onWallLineSegment.StartPoint);
			var onWallPoint2 = woodWall.RefLine.Project(onWallLineSegment.EndPoint);
			return onWallPoint1.Distance(onWallPoint2);
		}

		/// <summary>
		/// Does the same as the start-end version, but for the wall's end segment.
		/// </summary>
		private static float EndOfWallEndAngleProjectedOffset(IWoodWall woodWall)
		{
			var onWallLineSegment = woodWall.WallEndSegment(WallInputEnd.End);
			var onWallPoint1 = woodWall.RefLine.Project(onWallLineSegment.StartPoint);
			var onWallPoint2 = woodWall.RefLine.Project(onWallLineSegment.EndPoint);
			return onWallPoint1.Distance(onWallPoint2);
		}

		/// <summary>
		/// Upgrades data loaded from older files according to FileSerializedVersion. Below 3,
		/// fostered entities are removed. Below 4, the ply-to-ply lamination settings are copied
		/// from the job's hanger properties into the header properties. Stamping version 4
		/// afterward makes a second call do nothing. Returns whether fostered entities were found.
		/// </summary>
		internal bool CleanUpAfterJobLoad()
		{
			var foundFostered = false;

			//cleanup opening issues when updating a job
			if (FileSerializedVersion < 3)
			{
				foundFostered = RemoveFosteredEntities(this, true);
			}

			if (FileSerializedVersion < 4)
			{
				var lamProps = (ContainingJob.CreatePropertiesFromType(typeof(Daldaren.Shared.DisplayProperties.DisplayHangerJobProperties)) as Daldaren.Shared.DisplayProperties.DisplayHangerJobProperties).ContainedProperties.PlyToPlyLaminationJobProperties;
				this.HeaderProperties.SetPlyToPlyLaminationPropertiesFromJobProps(lamProps);
			}
			FileSerializedVersion = 4;
			return foundFostered;
		}
		/// <summary>
		/// True only when the header overhangs a king stud on at least one side, stays inside the
		/// wall's plan-view span on that side, and rests on at least two distinct supports. Returns
		/// false when there is no header polygon.
		/// </summary>
		public bool IsHeaderCantilevered()
		{
			var parentWallPlanViewLeftSegment = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer.Reverse(ParentWall.LeftSegment);
			var parentWallPlanViewLeft = Math.Min(parentWallPlanViewLeftSegment.StartPoint.X, parentWallPlanViewLeftSegment.EndPoint.X);
			var parentWallPlanViewRight = Math.Max(parentWallPlanViewLeftSegment.StartPoint.X, parentWallPlanViewLeftSegment.EndPoint.X);

			GetCompleteKingStudExtents(out var kingStudLeft, out var kingStudRight);
			var kingStudPlanViewLeft = Math.Min(kingStudLeft, kingStudRight);
			var kingStudPlanViewRight =  Math.Max(kingStudLeft, kingStudRight);

			var headerPoly = Header.HeaderPoly;
			if (headerPoly == null)
			{
				return false;
			}

			var headerLeft = headerPoly.Min(point => point.X);
			var headerRight = headerPoly.Max(point => point.X);

			var tolerance = Daldaren.Shared.Units.ToleranceDistance;
			// Each bracket tests one side: the header passes the king stud edge by more than the
			// tolerance and stays within the wall's edge. If neither side does, there is no
			// cantilever.
			if (!(headerLeft.IsLessThan(kingStudPlanViewLeft, tolerance) && headerLeft.IsGreaterThanOrEqual(parentWallPlanViewLeft, tolerance)) && !(headerRight.IsGreaterThan(kingStudPlanViewRight, tolerance) && headerRight.IsLessThanOrEqual(parentWallPlanViewRight, tolerance)))
			{
				return false;
			}

			return NumberOfDistinctHeaderSupports() >= 2;
		}

		/// <summary>
		/// Collects the centre X of each eligible vertical member that touches or overlaps the
		/// header polygon, then counts clusters. A centre starts a new support only when it lies at
		/// least widthToUse past the last counted centre, not past the previous stud. For example,
		/// with width 4, centres 1, 2, 8 and 9 give 2, and centres 0, 3 and 6 also give 2. Returns
		/// 0 without a header polygon.
		/// </summary>
		public int NumberOfDistinctHeaderSupports()
		{
			var numberOfSupports = 0;

			var headerPoints = Header.HeaderPoly;
			if (headerPoints == null)
			{
				return numberOfSupports;
			}

			var polyHeader = new PolygonN(headerPoints);

			var headerBottom = headerPoints.Min(point => point.Y);
			var headerTop = headerPoints.Max(point => point.Y);
			var minWidthOfSupport = UnitsFactory.DefaultInstance.DistanceToInternal(100f, Units.LengthUnits.MM);
			// The header depth sets the cluster width, but never less than 100 mm.
			var widthToUse = Math.Max(headerTop - headerBottom, minWidthOfSupport); // some walls have really tiny header heights.

			var eligibleStuds = new List<float>();
			var isAbleToSupportHeader = new Func<IEntity, bool>(member => IsAbleToSupportHeader((IWoodWallMember) member));
			var eligibleMembers = ParentWall.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true).Where(isAbleToSupportHeader);

			foreach (IWoodWallMember member in eligibleMembers)
			{
				if (member.Poly.IsAnyPointInsideOrTouching(polyHeader) || member.Poly.Overlaps(polyHeader))
				{
					eligibleStuds.Add(member.Poly.Centre().X);
				}
			}

			// Group studs that are close to one another to get distinct support intervals
			if (eligibleStuds.Any())
			{
				eligibleStuds.Sort();

				// Starting one width before the first stud makes sure the first stud always
				// counts.
				var current = eligibleStuds.First() - widthToUse;
				foreach (var next in eligibleStuds)
				{
					if (next - current >= widthToUse)
					{
						numberOfSupports++;
						current = next;
					}
				}
			}

			return numberOfSupports;
		}

		/// <summary>
		/// Studs, king studs, jacks and adjusters, including their automatic kinds, count as
		/// supports only when vertical.
		/// </summary>
		public static bool IsAbleToSupportHeader(IWoodWallMember member)
		{
			return (
					member.Type == MemberType.CommonStud ||
			        member.Type == MemberType.RegularKingStud ||
					member.Type == MemberType.ShortKingStud ||
					member.Type == MemberType.StudJack ||
					member.Type == MemberType.AutomaticStudJack ||
					member.Type == MemberType.Adjuster ||
					member.Type == MemberType.AutomaticAdjuster ||
					member.Type == MemberType.AutomaticCommonStud ||
					member.Type == MemberType.KingStudJack)
					&& member.IsVertical;
		}

        /// <summary>
        /// Checks members only when the two components' detection regions intersect. When both
        /// openings share a header, every member pair is tested. Members inside the shared header
        /// are left out when either opening owns it, and nothing is left out otherwise. Any other
        /// pairing is handed to the base check. Returns whether any occurrence was found.
        /// </summary>
        public override bool InterferesWith(IWoodWallComponent otherComponent, out EntityCollection interferingOccurences)
        {
            interferingOccurences = new EntityCollection();
            var regions = InterferenceDetectionRegions;
            var otherRegions = otherComponent.InterferenceDetectionRegions;

            if (regions.Intersects(otherRegions))
            {
                if (otherComponent is OpeningAssembly openingAssembly && ShareHeader && openingAssembly.ShareHeader)
                {
                    var excludedMembersFromHeader = new EntityCollection();

                    // The owner comes from this opening's link when it is set, and from the other
                    // opening's link otherwise.
                    var headerOwner = OpeningContainingSharedHeader != null
                        ? OpeningContainingSharedHeader as OpeningAssembly
                        : openingAssembly.OpeningContainingSharedHeader as OpeningAssembly;

                    if (headerOwner != null)
                    {
                        if (this == headerOwner || openingAssembly == headerOwner)
                        {
                            excludedMembersFromHeader = headerOwner.Header.InternalEntities;
                        }
                    }

                    foreach (IWoodWallInterferenceMember member in Entities.Filter<IWoodWallInterferenceMember>(true))
                    {
                        foreach (IWoodWallInterferenceMember otherMemder in otherComponent.Entities.Filter<IWoodWallInterferenceMember>(true))
                        {
                            if (member != null && otherMemder != null
                                && !excludedMembersFromHeader.Contains(member)
                                && !excludedMembersFromHeader.Contains(otherMemder)
                                && InterferenceDetector.Interferes(member, otherMemder, out var interference))
                            {
                                interferingOccurences.Add(interference);
                            }
                        }
                    }

                }
                else
                {
                    // The base call assigns a new collection to interferingOccurences in place of
                    // the one created above.
                    base.InterferesWith(otherComponent, out interferingOccurences);
                }
            }
            return interferingOccurences.Count > 0;
        }

        /// <summary>
        /// With the caches null, GetExtendedCrippleRegion returns the default region until they are
        /// rebuilt.
        /// </summary>
        public void ResetPreCalculatedOpeningData()
		{
			extendedFillerCrippleRegions = null;
			extendedHeaderCrippleRegions = null;
		}

		/// <summary>
		/// A null or empty input does nothing. Each stud is filtered by AddCriticalSupportStud.
		/// </summary>
		public void AddCriticalSupportStuds(IEnumerable<IWoodWallMember> criticalStuds)
		{
			if (criticalStuds != null && !criticalStuds.IsEmpty())
			{
				foreach (var stud in criticalStuds)
				{
					AddCriticalSupportStud(stud);
				}
			}
		}

		/// <summary>
		/// Only non-null members whose parent is this opening are kept. The list is created on
		/// first use and does not filter duplicates, and Fabricate sets it back to null.
		/// </summary>
		private void AddCriticalSupportStud(IWoodWallMember wwm)
		{
			if (wwm != null && wwm.ParentComponent == this)
			{
				if (criticalSupportStuds == null)
				{
					criticalSupportStuds = new List<IWoodWallMember>();
				}
				criticalSupportStuds.Add(wwm);
			}
		}

		/// <summary>
		/// Returns the short king studs among the direct internal entities that reach past the
		/// complete header extents on either side by more than the tolerance. The extents are read
		/// now, but the filter runs when the result is enumerated.
		/// </summary>
		public IEnumerable<IWoodWallMember> GetHeaderSupports()
		{
			GetCompleteHeaderExtents(out var start, out var end);
			return InternalEntities.GetAllEntitiesOfType(typeof(IWoodWallMember), false)
				.Cast<IWoodWallMember>().Where(iwwm => iwwm.Type == MemberType.ShortKingStud && 
				( iwwm.SmallestX.IsLessThan(start, Daldaren.Shared.Units.ToleranceDistance) || iwwm.GreatestX.IsGreaterThan(end, Daldaren.Shared.Units.ToleranceDistance)));
		}
		/// <summary>
		/// GetKingStudExtents always returns true, so only the header-extension test picks the
		/// branch. The result is then true only when xLocation lies strictly inside the king stud
		/// span, by more than the tolerance.
		/// </summary>
		public override bool BreakLocationCheck(float xLocation)
		{
			if (!IsHeaderExtendedBySpecificDistance() && GetKingStudExtents(out float start, out float end))
			{
				return start.IsLessThan(xLocation, Daldaren.Shared.Units.ToleranceDistance) && end.IsGreaterThan(xLocation, Daldaren.Shared.Units.ToleranceDistance);
			}
			return base.BreakLocationCheck(xLocation);
		}

		/// <summary>
		/// Gathers the regions of every wall member, searched recursively, plus the bounding box of
		/// the rough-opening hole. A split hole adds one box for each part.
		/// </summary>
		public override Region2DCollection MaterialRegions
		{
			get
			{
				// This needs to contain the rough opening front and back polygons as well as the regions of the studs
				var result = new ArrayList();
				foreach (var component in Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
				{
					foreach (Region2D region in ((IWoodWallMember)component).Regions)
					{
						result.Add(region);
					}
				}

				// Add RO
				if (roughOpening != null)
				{
					// The combined hole is used when the hole is not split into two parts.
					roughOpening.CalcAbsoluteOpeningHolePolygon((IWall)parentWall, out PolygonN hole, out PolygonN hole1, out PolygonN hole2, false);
					// If we have 2 holes then it is split and we need both.
					if (hole1 != null && hole2 != null)
					{
						result.Add(new Region2D(hole1.CalcBounds()));
						result.Add(new Region2D(hole2.CalcBounds()));
					}
					else
					{
						result.Add(new Region2D(hole.CalcBounds()));
					}
				}

				return new Region2DCollection { result };
			}
		}
		
		/// <summary>
		/// Each read copies the parent wall's conceal properties into the display properties, so
		/// the getter needs a parent wall.
		/// </summary>
		public override LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                (this.DisplayOpeningAssemblyProperties as Shared.DisplayProperties.DisplayOpeningAssemblyProperties).ConcealProperties = parentWall.Properties.ConcealProperties;
                return this.DisplayOpeningAssemblyProperties as LormeNix.DisplayProperties.DisplayPropertiesBase;
            }
            set
            {
                // Only display properties of the opening assembly kind are applied. Any other
                // value is ignored.
                if (value is Shared.DisplayProperties.DisplayOpeningAssemblyProperties)
                {
                    Shared.DisplayProperties.DisplayOpeningAssemblyProperties dProps = value as Shared.DisplayProperties.DisplayOpeningAssemblyProperties;
                    this.Properties = dProps.ContainedProps as Shared.DisplayProperties.OpeningAssemblyProperties;
                    // The rough opening takes the properties held by the displayed rough-opening
                    // properties.
                    roughOpening.Properties = dProps.DisplayedRoughProps.ContainedProps;
                }
            }
        }

		/// <summary>
		/// Clears the critical support studs on every call. The normal pass resets the per-run
		/// flags, marks a user-defined flat filler as flat, and fabricates either the shared group
		/// or this opening alone. User-modified openings update their existing details instead of
		/// being rebuilt. The late pass clears lateFabricationFlag, and only for sort value 1500
		/// does it adjust the header horizontals and build the header supports.
		/// </summary>
		public override void Fabricate()
		{
			criticalSupportStuds = null;

			if (!lateFabricationFlag)
			{
				_headerLeftHandled = false;
				_headerRightHandled = false;
				_lateFabricating = false;
				_commonStudsFabricated = false;
				var filler = Properties.FillerMaterial.SelectedInstanceMaterial;
				if (!filler.IsRotated && filler is IUserDefinedFlatMaterial)
				{
					// A user-defined flat filler that is not rotated is replaced with a copy
					// flagged flat.
					Properties.FillerMaterial = Properties.FillerMaterial.Copy_SetFlat(true) as NonDesignMaterialSelection;
				}

				if (ShareHeader)
				{
					// In a shared group, openings that do not hold the header do nothing here,
					// because the owner fabricates them.
					if (ContainSharedHeader)
					{
						FabricateSharedHeaderOpenings();
					}
				}
				else
				{
					GetOpeningAndHeaderExtents(out var start, out var end, out var headerStart, out var headerEnd);
					// A stand-alone opening always builds both king studs.
					fabricateLeftKingStud = true;
					fabricateRightKingStud = true;
					if (UserModified)
					{
						UpdateFabricationDetails(true, headerStart, headerEnd);
					}
					else
					{
						Fabricate(true, headerStart, headerEnd, start, end);
					}
					if (Header is WoodWallTrussHeader)
					{
						((WoodWallTrussHeader)Header).UpdateTrussGeometry();
					}
				}
			}
			else
			{
				_lateFabricating = true;
				lateFabricationFlag = false;
				if (LateFabricationSortValue == 1500)
				{
					_commonStudsFabricated = false;
					AdjustHeaderHorizontalMembers();
					IsHeaderExtendedToEndOfPanel(out var extendedToStart, out var extendedToEnd);
					FabricateHeaderSupports(extendedToStart, extendedToEnd);
				}
			}
		}

		/// <summary>
		/// Uses the group's extents when the header is shared and this opening's own extents
		/// otherwise, then applies the same adjustment.
		/// </summary>
		public void AdjustHeaderHorizontalMembers()
		{
			if (ShareHeader)
			{
				GetSharedOpeningAndHeaderExtents(out var start, out var end, out var headerStart, out var headerEnd);
				AdjustHeaderHorizontalMembers(true, headerStart, headerEnd, start, end);
			}
			else
			{
				GetOpeningAndHeaderExtents(out var start, out var end, out var headerStart, out var headerEnd);
				AdjustHeaderHorizontalMembers(true, headerStart, headerEnd, start, end);
			}
		}

		/// <summary>
		/// Clears the header and members of each dependent that is not user-modified, then
		/// fabricates the owner with the first-opening flag set. Only then are the dependents
		/// built, with the flag cleared. Each dependent is given the owner's AvailableRegions, so
		/// the owner must be fabricated first. King studs are built only on the leftmost and
		/// rightmost openings of the group.
		/// </summary>
		private void FabricateSharedHeaderOpenings()
		{
			if (parentWall != null)
			{
				var containHeader = ContainSharedHeader;
				GetSharedOpeningAndHeaderExtents(out var start, out var end, out var headerStart, out var headerEnd);
				GetAllOpeningsStartEnd(out var leftmostOpening, out var rightmostOpening);
				var list = DependentOpenings;
				foreach (OpeningAssembly item in list)
				{
					if (!item.UserModified)
					{
						var ea = item.Header;
						if (ea != null)
						{
							((IWallSubComponent)ea).Clear();
						}
						var removeHeader = false;
						item.ClearMembers(removeHeader);
					}
				}
				fabricateLeftKingStud = this == leftmostOpening;
				fabricateRightKingStud = this == rightmostOpening;
				if (UserModified)
				{
					UpdateFabricationDetails(true, headerStart, headerEnd);
				}
				else
				{
					Fabricate(true, headerStart, headerEnd, start, end);
				}
				foreach (OpeningAssembly item2 in list)
				{
					item2.AvailableRegions = AvailableRegions;
					item2.fabricateLeftKingStud = item2 == leftmostOpening;
					item2.fabricateRightKingStud = item2 == rightmostOpening;
					if (item2.UserModified)
					{
						item2.UpdateFabricationDetails(false, headerStart, headerEnd);
					}
					else
					{
						item2.Fabricate(false, headerStart, headerEnd, start, end);
					}
				}
			}
		}

		#region Get Dim Logic

		/// <summary>
		/// Gets the opening (rough opening) extents
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		public void GetOpeningExtents(out float start, out float end)
		{
			// The left and right edges of the rough-opening hole polygon.
			var polyO = roughOpening.CalcAbsoluteOpeningHolePolygon((IWall)parentWall, false);
			start = polyO.Left();
			end = polyO.Right();
		}

		/// <summary>
		/// Gets the header width across the opening
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		private void GetHeaderExtents(out float start, out float end)
		{
			// Widens the opening by the trimmer plies on each side, using each side's material
			// width. For example, an opening from 10 to 50 with two start plies 1.5 wide starts at
			// 7.
			GetOpeningExtents(out start, out end);

			var item = Properties;
			// A missing trimmer material falls back to a new default wall-member selection.
			var startmost = item.TrimmerMat.Startmost ?? NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);
			var startDim = startmost.SelectedInstanceMaterial;
			var endmost = item.TrimmerMat.Endmost ?? NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);
			var endDim = endmost.SelectedInstanceMaterial;
			start -= StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(startDim);
			end += EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(endDim);
		}

		/// <summary>
		/// Gets the king stud extents for the opening
		/// </summary>
		public bool GetKingStudExtents(out float start, out float end)
		{
			// Widens the header extents by the king stud plies on each side, the same way. A
			// missing material falls back to a default wall-member selection. Always returns true.
			GetHeaderExtents(out start, out end);
			var item = Properties;
			var startmost = item.KingStudMat.Startmost ?? NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);
			var startDim = startmost.SelectedInstanceMaterial;
			var endmost = item.KingStudMat.Endmost ?? NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, FacilityAccessor.FacilityID);
			var endDim = endmost.SelectedInstanceMaterial;
			start -= StartmostKingStudPly * CommonWallUtilities.GetMaterialWidth(startDim);
			end += EndmostKingStudPly * CommonWallUtilities.GetMaterialWidth(endDim);
			return true;
		}

		/// <summary>
		/// Gets the entire length of the opening header
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		private void GetCompleteHeaderExtents(out float start, out float end)
		{
			// Reads the full header length from GetCompleteExtents, with false as its flag.
			GetCompleteExtents(out start, out end, false);
		}

		/// <summary>
		/// If the properties for this opening assembly do not include a header, returns the extents where the header should be.
		/// This can be used for collision detection.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		public void GetCompleteHeaderAssemblyExtentsFromProperties(out float start, out float end, out float bottom, out float top)
		{
			// An opening that shares a header but does not hold it reports the owner's extents.
			if (ShareHeader && !ContainSharedHeader)
			{
				OpeningContainingSharedHeader.GetCompleteHeaderAssemblyExtentsFromProperties(out start, out end, out bottom, out top);
				return;
			}

			GetCompleteHeaderExtents(out start, out end);
			// Top and bottom stay 0 when no header is required or there is no parent wall.
			top = 0;
			bottom = 0;

			if (RequiresHeader && parentWall != null)
			{
				var headerDepth = GetHeaderAssemblyDepth();
				// The regions ending before end, narrowed to those after start, leave the regions
				// between the two.
				var regionsTowardsStart = ((CommonWall) parentWall).WallRegions.GetEverythingTowardsStart(end);
				var allRegionsBetweenStartAndEnd = regionsTowardsStart.GetEverythingTowardsEnd(start);

				float topRegion;
				if (allRegionsBetweenStartAndEnd.IsEmpty())
				{
					// With no regions, the top is negative infinity, so the header is always
					// placed on the opening.
					topRegion = float.NegativeInfinity;
				}
				else
				{
					topRegion = allRegionsBetweenStartAndEnd.FindLowestTopOfRegions() - ((CommonWall)parentWall).TotalDepthOfTopPlates;
				}

				// determine whether the header should base upon the wall or the opening height
				var openingHeight = parentWall.BottomHeightLocal() + roughOpening.Properties.RoughOpeningTopHeight;

				// The header sits on the opening top and grows upward unless it faces the interior
				// and fits under the wall top. In that case it hangs from the wall top minus
				// HeaderOffset and grows downward. For example, with the opening at 80, depth 12
				// and wall top 90, 92 is above 90, so the header runs from 80 to 92.
				if (Properties.HeaderLocation != MemberWallFacingSide.Interior ||
				    (openingHeight + headerDepth > topRegion + Units.ToleranceDistance))
				{
					bottom = openingHeight;
					top = bottom + headerDepth;

					if (properties.IncludeHeaderSill)
					{
						var thickness = CommonWallUtilities.GetMaterialWidth(properties.HeaderSillMaterial.SelectedInstanceMaterial);
						top += thickness;
					}
					if (properties.IncludeHeaderCap)
					{
						var thickness = CommonWallUtilities.GetMaterialWidth(properties.HeaderCapMaterial.SelectedInstanceMaterial);
						top += thickness;
					}
				}
				else
				{
					top = topRegion;
					top -= Properties.HeaderOffset;
					bottom = top - headerDepth;

					if (properties.IncludeHeaderSill)
					{
						var thickness = CommonWallUtilities.GetMaterialWidth(properties.HeaderSillMaterial.SelectedInstanceMaterial);
						// A sill or cap lowers the bottom, so the top stays fixed against the
						// wall.
						bottom -= thickness;
					}
					if (properties.IncludeHeaderCap)
					{
						var thickness = CommonWallUtilities.GetMaterialWidth(properties.HeaderCapMaterial.SelectedInstanceMaterial);
						bottom -= thickness;
					}
				}
			}
		}

		/// <summary>
		/// Returns the vertical span of all the style's member cross sections, the highest top
		/// minus the lowest bottom. This is 0 when there are none. Without style properties, the
		/// header's own depth is used, and the result is 0 when no header is required or there is
		/// no parent wall.
		/// </summary>
		private float GetHeaderAssemblyDepth()
		{
			var depth = 0.0f;
			if (RequiresHeader && parentWall != null)
			{
				var crossSectionsByFace = new Hashtable();
				if (properties.HeaderStyleProps is HeaderStyleProperties)
				{
					crossSectionsByFace = ((HeaderStyleProperties) properties.HeaderStyleProps).GetMemberCrossSections(
						parentWall.Thickness, 
						properties.HeaderMaterial, 
						properties.FillerMaterial,
						parentWall.Materials.BlockMaterialPicker,
						properties.HeaderCapMaterial, 
						properties.HeaderSillMaterial, 
						FacilityAccessor.FacilityID);
						
					if (crossSectionsByFace.Keys.Count > 0)
					{
						var maxTop = float.MinValue;
						var minBottom = float.MaxValue;
						foreach (HeaderStyleMemberProperties key in crossSectionsByFace.Keys)
						{
							var rect = crossSectionsByFace[key] as FRect;
							if (rect.Top > maxTop)
							{
								maxTop = rect.Top;
							}
							if (rect.Bottom < minBottom)
							{
								minBottom = rect.Bottom;
							}
						}
						depth = maxTop - minBottom;
					}
				}
				else
				{
					depth = Header.Depth;
				}
			}
			return depth;
		}
		#endregion Get Dim Logic
	}
}
