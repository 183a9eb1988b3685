/*
 * Finds the notches a wood wall member must carry, in three cases: trenches, let-ins and rebates
 * from sheet zones. For a member, it checks every other notching member in the same wall whose
 * elevation polygon overlaps it. When the overlap is a single clipped piece, trenching is tried
 * first and a let-in second. Rebated sheet zones on the side the member touches are checked
 * afterwards. Whether trenching is allowed, and how deep it may go, comes from the wall's plate
 * settings and the opening's settings. The interference checks reuse the same calculations and
 * discard the data.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Entity.ModeledWall.Components;
using Daldaren.Entity.SheetZones;
using Daldaren.Member;
using Daldaren.Utilities;
using Daldaren.entity.modeledwall.Components;
using Daldaren.Geometry;
using LormeNix.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces.WallNotching
{
	using Configuration = LormeNix.Settings.Configuration;
	public static class WallNotchingGenerator
	{
		/// <summary>
		/// True when the pair gives a notch in either direction, no matter which member ends up
		/// cut.
		/// </summary>
		internal static bool IsInterferenceANotchingSituation(WoodWallMember wm1, WoodWallMember wm2, PolygonN wm1Poly, PolygonN wm2Poly, PolygonN intersection)
		{
			NotchData notchData;
			return WallNotchingGenerator.CalculateNotchData((IWoodWallMember)wm1, (IWallNotchingMember)wm2, wm1Poly, wm2Poly, intersection, out notchData);
		}

		/// <summary>
		/// True only when the zone overlaps the member along more than 95% of its length, so the
		/// whole member is thinned. No notch record is made in that case.
		/// </summary>
		internal static bool DoesZoneThinMember(IWoodWallMember member, ISheetZone zone)
		{
			bool flag;
			NotchData notchData;
			return WallNotchingGenerator.CalculateNotchData(member, member.Poly, zone, out flag, out notchData) && flag;
		}

		/// <summary>
		/// Joins the results of every wood member in the wall. It returns true when at least one
		/// notch was found.
		/// </summary>
		public static bool GatherAllNotchData(IWoodWall wall, out List<NotchData> allWallTrenches)
		{
			allWallTrenches = new List<NotchData>();
			foreach (IEntity entity in EntityEnumerableUtilities.Filter(wall.Entities, true, new Type[]
			{
				typeof(IWoodWallMember)
			}))
			{
				List<NotchData> list;
				if (WallNotchingGenerator.GatherAllNotchData((IWoodWallMember)entity, out list))
				{
					allWallTrenches.AddRange(list);
				}
			}
			return allWallTrenches.Count > 0;
		}

		public static bool GatherAllNotchData(IWoodWallMember member, out List<NotchData> allMemberTrenches)
		{
			allMemberTrenches = new List<NotchData>();
			IWall parentWall = member.ParentWall;
			PolygonN polygonN = member.Poly;
			foreach (IWallNotchingMember wallNotchingMember in EntityEnumerableUtilities.Filter(parentWall.Entities, true, new Type[]
			{
				typeof(IWallNotchingMember)
			}))
			{
				// A member that is also a notching member would otherwise be tested against
				// itself.
				if (member != wallNotchingMember)
				{
					PolygonN polygonN2 = wallNotchingMember.WallElevationPolygon((ICommonWall)parentWall);
					if (GlobalGeometry.RoughlyIntersects(polygonN, polygonN2, true))
					{
						ArrayList arrayList = PolygonN.GenericClip(polygonN, polygonN2);
						// No overlap, or an overlap split into several pieces, gives no notch.
						if (arrayList.Count == 1)
						{
							PolygonN polygonN3 = (PolygonN)arrayList[0];
							NotchData notchData;
							// The calculation may decide the other member is the one cut. Such
							// results belong to that member and are left out here.
							if (WallNotchingGenerator.CalculateNotchData(member, wallNotchingMember, polygonN, polygonN2, polygonN3, out notchData) && notchData.NotchedMember == member)
							{
								allMemberTrenches.Add(notchData);
							}
						}
					}
				}
			}
			foreach (ISheetZone sheetZone in EntityEnumerableUtilities.Filter(parentWall.Entities, false, new Type[]
			{
				typeof(ISheetZone)
			}))
			{
				bool flag;
				NotchData notchData2;
				// A rebate covering nearly the whole member thins it instead of notching it, so
				// only partial rebates are recorded.
				if (WallNotchingGenerator.CalculateNotchData(member, polygonN, sheetZone, out flag, out notchData2) && !flag)
				{
					allMemberTrenches.Add(notchData2);
				}
			}
			return allMemberTrenches.Count > 0;
		}

		/// <summary>
		/// Returns true whenever a rebated zone on a touched side overlaps the member in exactly
		/// one piece, even when data stays null. The member's full-length case is reported through
		/// rebateMember.
		/// </summary>
		private static bool CalculateNotchData(IWoodWallMember member, PolygonN memberPoly, ISheetZone zone, out bool rebateMember, out NotchData data)
		{
			bool flag = false;
			rebateMember = false;
			data = null;
			if (zone.Properties.IsZoneRebated && ((member.TouchesPrimarySide && zone.PlacementReferenceSide == ComponentPlacementReferenceSide.Primary) || (member.TouchesSecondarySide && zone.PlacementReferenceSide == ComponentPlacementReferenceSide.Secondary)))
			{
				ArrayList arrayList = PolygonN.GenericClip(zone.ZonePolygon, memberPoly);
				if (arrayList.Count == 1)
				{
					flag = true;
					FPoint localDir = member.LeftLine.LineDirection;
					float num = float.MaxValue;
					float num2 = float.MinValue;
					// Projects the overlap's vertices onto the member's direction; the lowest and
					// highest values give the span.
					foreach (FPoint fpoint in ((PolygonN)arrayList[0]).Points)
					{
						float num3 = GlobalGeometry.DotProduct(fpoint, localDir);
						num = (float)Math.Min(num3, (double)num);
						num2 = (float)Math.Max(num3, (double)num2);
					}
					float num4 = (float)Math.Max(member.LeftSegment.Length(), member.RightSegment.Length());
					// Compares the span with the longer edge. For example, a span of 2300 on a
					// 2400 edge is about 0.958, so the member counts as rebated along its full
					// length.
					if ((num2 - num) / num4 > 0.95f)
					{
						rebateMember = true;
					}
					else
					{
						data = new NotchData(member, zone);
						data.Start = num;
						data.End = num2;
						data.Depth = zone.Properties.SheetZoneThickness;
						data.View = NotchData.NotchView.Plan;
						data.Side = NotchData.NotchSide.Middle;
						// The notch sign follows the wall's drawing direction: -1 when the wall
						// starts at its right end.
						data.FSign = ((IElevationViewCommonWall)member.ParentWall).StartsAtRightEnd ? -1f : 1f;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Parallel members cannot notch each other here. For crossing members, trenching takes
		/// precedence over a let-in.
		/// </summary>
		private static bool CalculateNotchData(IWoodWallMember wm1, IWallNotchingMember otherMember, PolygonN wm1Poly, PolygonN wm2Poly, PolygonN intersection, out NotchData data)
		{
			bool flag = false;
			data = null;
			IWoodWall parentWall = wm1.ParentWall as IWoodWall;
			if (!wm1.LeftLine.IsParallel(otherMember.WallElevationLine(parentWall)))
			{
				if (WallNotchingGenerator.CalculateNotchDataForTrenching(wm1, otherMember, wm1Poly, wm2Poly, intersection, parentWall, out data))
				{
					flag = true;
				}
				else if (WallNotchingGenerator.CalculateNotchDataForLetIns(wm1, otherMember, intersection, parentWall, out data))
				{
					flag = true;
				}
			}
			return flag;
		}

		/// <summary>
		/// A let-in needs one member to be vertical and allowed to take the other. When both
		/// qualify, member1 is cut. Depth is the overlap of the two plan polygons' vertical
		/// extents.
		/// </summary>
		private static bool CalculateNotchDataForLetIns(IWoodWallMember member1, IWallNotchingMember member2, PolygonN intersection, IWoodWall parentWall, out NotchData data)
		{
			data = null;
			if (member1 == null || member2 == null)
			{
				return false;
			}
			bool flag = false;
			bool flag2 = false;
			IWoodWallMember woodWallMember = member2 as IWoodWallMember;
			if (woodWallMember != null)
			{
				// flag2 means member2 is vertical and member1 may be let into it, so member2 would
				// be cut.
				flag2 = (woodWallMember.IsVertical && WallNotchingGenerator.ValidLetinMemberType(member1, member2));
				if (member1 is IWallNotchingMember)
				{
					flag = ((IWoodWallMember)member1).IsVertical && WallNotchingGenerator.ValidLetinMemberType(woodWallMember, member1 as IWallNotchingMember);
				}
			}
			if (!flag && !flag2)
			{
				return false;
			}
			IWoodWallMember memberToNotch = flag ? member1 : (member2 as IWoodWallMember);
			IWallNotchingMember memberNotching = flag ? member2 : (member1 as IWallNotchingMember);
			PolygonN localPlanPolygon = memberToNotch.LocalPlanPolygon;
			float num = localPlanPolygon.Bottom();
			float num2 = localPlanPolygon.Top();
			PolygonN polygonN = memberNotching.WallPlanPolygon(parentWall);
			float num3 = polygonN.Bottom();
			float num4 = polygonN.Top();
			float num5 = Math.Min(num2, num4);
			float num6 = Math.Max(num, num3);
			// Overlap of the plan ranges. For example, a cut member spanning 0 to 140 and a
			// notching member spanning 100 to 190 overlap by 140 - 100 = 40, which becomes the
			// depth.
			float num7 = num5 - num6;
			bool flag3 = num7 > Units.ToleranceDistance && num7 < float.MaxValue + Units.ToleranceDistance;
			if (flag3)
			{
				float num8 = polygonN.Left();
				float num9 = polygonN.Right();
				float num10 = Math.Min(num8, num9);
				float num11 = Math.Max(num8, num9);
				float num12 = localPlanPolygon.Left();
				float num13 = localPlanPolygon.Right();
				float num14 = Math.Min(num12, num13);
				float num15 = Math.Max(num12, num13);
				// When the cut member sticks out past either side of the notching member, the
				// horizontal overlap on that side must still exceed tolerance. A member lying
				// fully inside keeps the earlier result.
				if (num14 < num10)
				{
					flag3 = (num15 - num10 > Units.ToleranceDistance);
				}
				else if (num15 > num11)
				{
					flag3 = (num11 - num14 > Units.ToleranceDistance);
				}
			}
			if (flag3)
			{
				float num16;
				float num17;
				WallNotchingGenerator.CalculateNotchStartAndEnd(memberToNotch, intersection, out num16, out num17);
				if (Math.Abs(num17 - num16) > Units.ToleranceDistance)
				{
					data = new NotchData(memberToNotch, memberNotching);
					data.Start = num16;
					data.End = num17;
					data.Depth = num7;
					// The secondary side is chosen only when the notching member is a wood member
					// not fabricated from its primary side.
					if (memberNotching is IWoodWallMember && !((IWoodWallMember)memberNotching).Properties.FabricateFromPrimarySide)
					{
						data.Side = NotchData.NotchSide.Secondary;
					}
					else
					{
						data.Side = NotchData.NotchSide.Primary;
					}
					data.View = NotchData.NotchView.WallEnd;
					// FSign is 1 when the bottoms line up, -1 when the tops line up, and 0 when
					// the notch falls in between.
					if (Math.Abs(num3 - num) < Units.ToleranceDistance)
					{
						data.FSign = 1f;
					}
					else if (Math.Abs(num4 - num2) < Units.ToleranceDistance)
					{
						data.FSign = -1f;
					}
					else
					{
						data.FSign = 0f;
					}
				}
			}
			return data != null;
		}

		/// <summary>
		/// Accepts the kicker, the ledger, and the enum value right after the ledger.
		/// </summary>
		private static bool ValidLetinMemberType(MemberType type)
		{
			return type == MemberType.RIGID_FRAME_KICKER || (type >= MemberType.RIGID_FRAME_LEDGER && type - MemberType.RIGID_FRAME_LEDGER <= 1);
		}

		/// <summary>
		/// Headers inside an opening follow their own rules, which depend on the type of the other
		/// member and on the program configuration. Every other case falls back to the member's
		/// Notch property together with the user-allowed interference check.
		/// </summary>
		private static bool ValidLetinMemberType(IWoodWallMember memberToLetin, IWallNotchingMember memberToNotch)
		{
			if (WallNotchingGenerator.ValidLetinMemberType(memberToLetin.Type))
			{
				return true;
			}
			if (memberToLetin.Type == MemberType.Header)
			{
				IWoodWallMember woodWallMember = memberToNotch as IWoodWallMember;
				OpeningAssembly openingAssembly = memberToLetin.ParentComponent as OpeningAssembly;
				if (openingAssembly != null && woodWallMember != null)
				{
					bool flag = false;
					MemberType type = woodWallMember.Type;
					if (type == MemberType.CriticalStud || type == MemberType.Stud)
					{
						// Studs count only in the Wall configuration, and only when Trim is not
						// also active.
						flag = ProgramConfiguration.IsCurrentConfiguration(Configuration.Wall) && !ProgramConfiguration.IsCurrentConfiguration(Configuration.Trim);
					}
					else if (type == MemberType.King || type == MemberType.Trim || (type >= MemberType.HeaderCripple && type - MemberType.HeaderCripple <= 1) || type == MemberType.Backer)
					{
						flag = !ProgramConfiguration.IsCurrentConfiguration(Configuration.Trim);
					}
					if (flag)
					{
						OpeningAssembly openingAssembly2 = woodWallMember.ParentComponent as OpeningAssembly;
						// Accepted when both members belong to the same opening, or to openings
						// sharing the same header.
						if (openingAssembly == openingAssembly2 || (openingAssembly.ShareHeader && openingAssembly2 != null && openingAssembly2.ShareHeader && openingAssembly.OpeningContainingSharedHeader == openingAssembly2.OpeningContainingSharedHeader))
						{
							return true;
						}
						if (InterferenceDetector.ShouldMemberNotch(woodWallMember))
						{
							return true;
						}
						if (woodWallMember.Type == MemberType.Stud || woodWallMember.Type == MemberType.CriticalStud)
						{
							return true;
						}
						if (openingAssembly.ShareHeader && openingAssembly.OpeningContainingSharedHeader != null)
						{
							return openingAssembly.OpeningContainingSharedHeader.DependentOpenings.Contains(openingAssembly) && openingAssembly.OpeningContainingSharedHeader.DependentOpenings.Contains(openingAssembly2);
						}
					}
				}
			}
			return memberToLetin.Properties.Notch && InterferenceDetector.IsUserAllowedInterferenceSituation(memberToLetin, (IWoodWallMember)memberToNotch);
		}

		/// <summary>
		/// The plate is the member trenched. Without a plate, a member counts as trenched when some
		/// vertex of the overlap lies inside its polygon. Exactly one member must qualify. The
		/// overlap's width across the trenched member must not exceed the allowed trench depth.
		/// </summary>
		private static bool CalculateNotchDataForTrenching(IWoodWallMember wm1, IWallNotchingMember member2, PolygonN wm1Poly, PolygonN wm2Poly, PolygonN intersection, IWoodWall parentWall, out NotchData data)
		{
			IWoodWallMember woodWallMember = member2 as IWoodWallMember;
			if (wm1 == null || woodWallMember == null)
			{
				data = null;
				return false;
			}
			bool flag = WallNotchingGenerator.IsPlate(wm1.Type);
			bool flag2 = WallNotchingGenerator.IsPlate(woodWallMember.Type);
			// When either member is a plate, the point tests are skipped. Two plates both qualify,
			// so the exclusive-or fails and no trench is made.
			if (!flag && !flag2)
			{
				using (List<FPoint>.Enumerator enumerator = intersection.Points.ToList().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FPoint point = enumerator.Current;
						flag |= wm1Poly.IsPointInside(point, false, Units.ToleranceDistance);
						flag2 |= wm2Poly.IsPointInside(point, false, Units.ToleranceDistance);
					}
				}
			}
			if (flag ^ flag2)
			{
				IWoodWallMember woodWallMember2 = flag ? wm1 : woodWallMember;
				IWoodWallMember memberNotching = flag ? woodWallMember : wm1;
				PlateTrenchingProperties plateTrenchingProps = parentWall.Properties.PlateTrenchingProps;
				OpeningTrenchingProperties openingProps;
				if (woodWallMember2.ParentComponent is OpeningAssembly)
				{
					openingProps = (woodWallMember2.ParentComponent as OpeningAssembly).Properties.TrenchingProps;
				}
				else
				{
					openingProps = parentWall.Properties.OpeningTrenchingProps;
				}
				float num;
				if (WallNotchingGenerator.MemberTypesAllowTrenching(woodWallMember2.Type, memberNotching.Type, plateTrenchingProps, openingProps, out num))
				{
					float num2;
					float num3;
					WallNotchingGenerator.CalculateNotchStartAndEnd(woodWallMember2, intersection, out num2, out num3);
					FPoint fpoint = woodWallMember2.LeftLine.LineDirection;
					// Rotating the direction (x, y) to (y, -x) gives the perpendicular, along
					// which the trench depth is measured.
					FPoint fpoint2 = new FPoint(fpoint.Y, -fpoint.X);
					float num4 = float.MaxValue;
					float num5 = float.MinValue;
					bool flag3 = false;
					bool flag4 = false;
					foreach (FPoint fpoint3 in intersection.Points)
					{
						float num6 = GlobalGeometry.DotProduct(fpoint2, fpoint3);
						num4 = (float)Math.Min(num6, (double)num4);
						num5 = (float)Math.Max(num6, (double)num5);
						// Records which long edge the overlap touches. The sign is then taken from
						// the opposite line, relative to a point on the touched side.
						flag3 |= woodWallMember2.LeftLine.IsPointOn(fpoint3, Units.ToleranceDistance);
						flag4 |= woodWallMember2.RightLine.IsPointOn(fpoint3, Units.ToleranceDistance);
					}
					float num7 = num5 - num4;
					// The trench may be at most the allowed depth plus tolerance. For example, a
					// 10-wide overlap passes against a limit of 12, while a 20-wide one is
					// rejected.
					if (num7 - num < Units.ToleranceDistance && Math.Abs(num3 - num2) > Units.ToleranceDistance)
					{
						data = new NotchData(woodWallMember2, memberNotching);
						data.Start = num2;
						data.End = num3;
						data.Depth = num7;
						data.Side = NotchData.NotchSide.Secondary;
						data.View = NotchData.NotchView.WallFront;
						if (flag3)
						{
							data.FSign = woodWallMember2.RightLine.Fsign(woodWallMember2.LeftSegment.StartPoint);
						}
						else
						{
							data.FSign = woodWallMember2.LeftLine.Fsign(woodWallMember2.RightSegment.StartPoint);
						}
						return true;
					}
				}
			}
			data = null;
			return false;
		}

		/// <summary>
		/// Orients the left segment to run bottom to top when vertical, and left to right
		/// otherwise, so start and end are measured from a consistent end.
		/// </summary>
		private static void CalculateNotchStartAndEnd(IWoodWallMember notchedMember, PolygonN intersection, out float start, out float end)
		{
			LineSeg leftSegment = notchedMember.LeftSegment;
			if (leftSegment.IsVertical(Units.ToleranceAngle))
			{
				if (leftSegment.StartPoint.Y > leftSegment.EndPoint.Y)
				{
					leftSegment.SwapEnds();
				}
			}
			else if (leftSegment.StartPoint.X > leftSegment.EndPoint.X)
			{
				leftSegment.SwapEnds();
			}
			WallNotchingGenerator.CalculateNotchStartAndEnd(notchedMember, leftSegment, intersection, out start, out end);
		}

		/// <summary>
		/// Moves the segment's start to the origin and projects each vertex onto the segment's
		/// direction, keeping the minimum and maximum. For example, from (100, 0) heading along +X,
		/// vertices at x = 150 and 190 give a start of 50 and an end of 90. An empty polygon leaves
		/// float.MaxValue and float.MinValue.
		/// </summary>
		public static void CalculateNotchStartAndEnd(IWoodWallMember notchedMember, LineSeg notchedMemberDirectionSegment, PolygonN intersection, out float start, out float end)
		{
			start = float.MaxValue;
			end = float.MinValue;
			LineSeg lineSeg = notchedMemberDirectionSegment;
			Transform transform = new Transform();
			transform.Translate(new FPoint(0f, 0f) - lineSeg.StartPoint);
			FPoint localDir = lineSeg.LineDirection;
			foreach (FPoint point in intersection.Points)
			{
				FPoint fpoint = transform.TransformPoint(point);
				float num = GlobalGeometry.DotProduct(localDir, fpoint);
				start = (float)Math.Min(num, (double)start);
				end = (float)Math.Max(num, (double)end);
			}
		}

		/// <summary>
		/// Checked in order. First come opening members being trenched, then opening members doing
		/// the trenching, and last top or bottom plates trenched by framing. trenchDistance is set
		/// even when false is returned. For example, a Stud trenching a TopPlate gets
		/// TopPlateTrenchDepth and depends on TrenchStuds and EnableTrenching.
		/// </summary>
		public static bool MemberTypesAllowTrenching(MemberType trenchedMember, MemberType trenchingMember, PlateTrenchingProperties plateProps, OpeningTrenchingProperties openingProps, out float trenchDistance)
		{
			trenchDistance = 0f;
			switch (trenchedMember)
			{
			case MemberType.Header:
			case MemberType.HeaderSill:
			case MemberType.Header_Custom:
				trenchDistance = openingProps.TrenchHeaderAndHeaderSillDepth;
				return openingProps.TrenchIntoHeaderAndHeaderSill && openingProps.EnableTrenching;
			case MemberType.Sill:
				trenchDistance = openingProps.TrenchSillDepth;
				return openingProps.TrenchIntoSill && openingProps.EnableTrenching;
			case MemberType.BottomNailer:
			case MemberType.SillBottomNailer:
				trenchDistance = openingProps.TrenchBottomNailerDepth;
				return openingProps.TrenchIntoBottomNailer && openingProps.EnableTrenching;
			}
			switch (trenchingMember)
			{
			case MemberType.Header:
			case MemberType.HeaderSill:
			case MemberType.Header_Custom:
				trenchDistance = openingProps.TrenchDepth;
				return openingProps.TrenchHeaderAndHeaderSill && openingProps.EnableTrenching;
			case MemberType.Sill:
				trenchDistance = openingProps.TrenchDepth;
				return openingProps.TrenchSill && openingProps.EnableTrenching;
			case MemberType.BottomNailer:
			case MemberType.SillBottomNailer:
				trenchDistance = openingProps.TrenchDepth;
				return openingProps.TrenchForBottomNailer && openingProps.EnableTrenching;
			}
			// Only top and bottom plates can be trenched by framing members; every other pair is
			// refused.
			switch (trenchedMember)
			{
			case MemberType.TopPlate:
				trenchDistance = plateProps.TopPlateTrenchDepth;
				break;
			case MemberType.BottomPlate:
				trenchDistance = plateProps.BotPlateTrenchDepth;
				break;
			default:
				return false;
			}
			switch (trenchingMember)
			{
			case MemberType.Stud:
				return plateProps.TrenchStuds && plateProps.EnableTrenching;
			case MemberType.HeaderCripple:
				return plateProps.TrenchHeaderCripples && plateProps.EnableTrenching;
			case MemberType.SillCripple:
				return plateProps.TrenchSillCripples && plateProps.EnableTrenching;
			case MemberType.CriticalStud:
			case MemberType.TrimmerCritical:
				return plateProps.TrenchCriticalStuds && plateProps.EnableTrenching;
			case MemberType.King:
				return plateProps.TrenchKingStuds && plateProps.EnableTrenching;
			case MemberType.Trim:
				return plateProps.TrenchTrimmerStuds && plateProps.EnableTrenching;
			}
			return false;
		}

		/// <summary>
		/// Accepts Plate and the three enum values that follow it.
		/// </summary>
		private static bool IsPlate(MemberType mt)
		{
			return mt >= MemberType.Plate && mt - MemberType.Plate <= 3;
		}
	}
}
