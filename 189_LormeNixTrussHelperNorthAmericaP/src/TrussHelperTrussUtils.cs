/*
 * Static helpers that read a truss's members, analysis model, design data and bearings to produce
 * counts, angles, bevel types and span figures. Bevel counting runs GetBevelCount through
 * GetBevelTypeLR, which finds which end faces left or right and then classifies that end's cut.
 * Span queries funnel into one CalculateSpan that takes member extremes from GetSpanPoints, with
 * flat-cut top chords tested through IsFlatCutEndTopChord. It then widens or clamps them against
 * the outermost bearings and the default span. GetSpan also writes the derived cantilevers back
 * into the truss defaults, so calling it changes state that the other span queries leave alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Bearings;
using LormeNix.Defaults;
using LormeNix.DesignData;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Parts;
using LormeNix.Pieces;

namespace LormeNix.TrussHelper.NorthAmericaPlugin {
    using Bearing = LormeNix.Bearings.Bearing;
	public static class TrussHelperTrussUtils {
		#region Member Utilities

		/// <summary>
		/// Appends rather than replaces, so a reused list keeps its earlier entries and the
		/// returned count includes them. Only existing members of the given type whose polygon has
		/// more than three vertices are added.
		/// </summary>
		public static int GetMembers(Truss.Truss truss, ref List<Member> memberArray,
			MemberType eMemberType) {
			for (var m = truss.Pieces.FirstMember; m != null; m = m.NextMember) {
				if (m.MemberType == eMemberType && m.Exist && m.Polygon.Count > 3) {
					memberArray.Add(m);
				}
			}
			return memberArray.Count;
		}

		/// <summary>
		/// The comparer is called with the pair swapped, so the list ends in the reverse of the
		/// order CompareMembers itself gives for that method.
		/// </summary>
		public static void SortMembers(ref List<Member> mpArray, SortMethod sortMethod) {
			mpArray.Sort((Member m1, Member m2) => {
				return TrussHelperMemberUtils.CompareMembers(m2, m1, (int)sortMethod);
			});
		}
        /// <summary>
        /// End index 0 maps to End1 and 1 to End2; any other index gives null.
        /// </summary>
        public static CutEnd GetCutEnd(WoodMember mp, int iEnd) {
			if (iEnd == 0)
				return mp.End1;
			else if (iEnd == 1)
				return mp.End2;
			return null;
		}
        #endregion

        /// <summary>
        /// Drops the last two decimal digits of the flag value, so 345 becomes 300; C# remainder
        /// keeps the sign, so -345 becomes -300.
        /// </summary>
        public static BracingTypeFlag GetBracingMethod(BracingTypeFlag x) {
			return (BracingTypeFlag)((int)x - (int)x % 100);
		}

		/// <summary>
		/// Drops only the last decimal digit, so 345 becomes 340.
		/// </summary>
		public static BracingTypeFlag GetBracingType(BracingTypeFlag x) {
			return (BracingTypeFlag)((int)x - (int)x % 10);
		}

		/// <summary>
		/// Non-girder trusses report zero whatever their Information holds.
		/// </summary>
		public static double GetSpanCarried(Truss.Truss truss) {
			if (truss.IsGirder) {
				return truss.Information.SpanCarried;
			}

			return 0;
		}

		/// <summary>
		/// Returns zero when there is no design data builder.
		/// </summary>
		public static int GetUnplatedJoints(Truss.Truss truss) {
			var nBadCount = 0;
			var pjArray = truss.DesignDataBuilder;
			for (var i = 0; pjArray != null && i < pjArray.pJoint.Count; i++) {
				var pj = pjArray.pJoint[i];
				// The masked value is either 0 or 2, so this test passes only when that bit of
				// Xtics is clear.
				if (pj.Type >= 0 && (pj.Xtics & 0x02) <= 0 && !pj.IsFieldJoint && pj.plateSelected == null) {
					nBadCount++;
				}
			}
			return nBadCount;
		}

		/// <summary>
		/// Both counts are reset first, and a truss without an analysis model reports zero for
		/// each.
		/// </summary>
		public static void GetChordBreaks(Truss.Truss truss, ref int nTopBreaks, ref int nBottomBreaks) {
			nTopBreaks = 0;
			nBottomBreaks = 0;

			if (truss.AnalysisModel == null) {
				return;
			}

			for (var i = 0; i < truss.AnalysisModel.chords.Count; i++) {
				var c = truss.AnalysisModel.chords[i];
				if (c.iType == ChordType.tcSplice || c.iType == ChordType.bcSplice) {
					if (c.iType == ChordType.tcSplice) {
						nTopBreaks++;
					}
					if (c.iType == ChordType.bcSplice) {
						nBottomBreaks++;
					}
				}

			}

			// Each side reports one fewer than the splice chords found, so three top splice chords
			// give two breaks; zero stays zero.
			if (nTopBreaks > 0) {
				nTopBreaks -= 1;
			}

			if (nBottomBreaks > 0) {
				nBottomBreaks -= 1;
			}
		}

		/// <summary>
		/// Totals permanent braces in two passes: runs of chord panels, then joints braced on their
		/// own.
		/// </summary>
		public static int GetTotalBraces(Truss.Truss truss) {
			var totalBraces = 0;
			if (truss.AnalysisModel == null) {
				return totalBraces;
			}

			for (var i = 0; i < truss.AnalysisModel.chords.Count; i++) {
				var ch = truss.AnalysisModel.chords[i];
				// Only chords whose permanent brace type equals exactly the combined PERMANENT_LAT
				// and T_AND_B value take part.
				if (ch.Bracing.BraceInfoPermanent.BraceType == (BracingTypeFlag.PERMANENT_LAT | BracingTypeFlag.T_AND_B)) {
					var nBraceCount = 0;
					for (var j = 0; j < ch.panels.Count; j++) {
						var p = ch.panels[j];
						// Within a run of panels the largest brace count is kept, not the sum;
						// panel counts 1, 2, 1 with no break in the run add 2.
						nBraceCount = Math.Max(nBraceCount, p.BracingPermanent.NumberOfBracesUsed);
                        
                        // A run closes and is added when the panel's end joint uses the T_AND_B
                        // method, at the last panel, or before a sheathed panel.
                        if (GetBracingMethod(p.jpEnd.BracingPermanent.BracingType) == BracingTypeFlag.T_AND_B || 
                            j + 1 >= ch.panels.Count || ch.panels[j + 1].IsPanelSheathed) {
							totalBraces += nBraceCount;
							nBraceCount = 0;
						}
					}
				}
			}

			// The flag stays true only when no member at the joint is a TC or BC, and only such
			// joints add one brace.
			foreach (var j in truss.AnalysisModel.joints) {
				if (GetBracingMethod(j.BracingPermanent.BracingType) == BracingTypeFlag.T_AND_B) {
					var bIsTpOrBc = true;
					for (var i = 0; i < j.mpArray.Count && bIsTpOrBc; i++) {
						if (j.mpArray[i].MemberType == MemberType.BC ||
							j.mpArray[i].MemberType == MemberType.TC) {
							bIsTpOrBc = false;
						}
					}

					if (bIsTpOrBc) {
						totalBraces++;
					}
				}
			}

			return totalBraces;
		}

		/// <summary>
		/// Counts existing stiffener members whose internal label contains either marker; a label
		/// holding both is still counted once.
		/// </summary>
		public static int GetNumSplices(Truss.Truss truss) {
			var totalSplices = 0;
			var sText = "XS";
			var pText = "XP";
			for (var m = truss.Pieces.FirstTrussMember; m != null; m = m.NextMember) {
				if (m.Exist) {
					if (m.MemberType == MemberType.Stiffener) {
						if (m.InternalLabel.IndexOf(sText) != -1 || m.InternalLabel.IndexOf(pText) != -1) {
							totalSplices++;
						}
					}
				}
			}

			return totalSplices;
		}

		/// <summary>
		/// Both angles stay zero when no sloped member of that chord type is found.
		/// </summary>
		public static void GetTopBotAngles(Truss.Truss truss, out float fTopAngle, out float fBotAngle,
			WhichSide iSide) {
			Member mp = null;
			var mpArray = new List<Member>();
			fTopAngle = fBotAngle = 0.0f;

			// The first member in the sorted list that is neither vertical nor horizontal supplies
			// each angle.
			var sortMethod = iSide == WhichSide.LEFT ? SortMethod.SORT_LEFTRIGHT : SortMethod.SORT_RIGHTLEFT;
			GetMembers(truss, ref mpArray, MemberType.TC);
			SortMembers(ref mpArray, sortMethod);

			for (var i = 0; i < mpArray.Count; i++) {
				mp = mpArray[i];
				if (mp.Exist && !TrussHelper.Instance.IsMemberVertical(mp) && !TrussHelper.Instance.IsMemberHorizontal(mp)) {
					fTopAngle = mp.Angle;
					break;
				}
			}

			mpArray.Clear();
			GetMembers(truss, ref mpArray, MemberType.BC);
			SortMembers(ref mpArray, sortMethod);
			for (var i = 0; i < mpArray.Count; i++) {
				mp = mpArray[i];
				if (mp.Exist && !TrussHelper.Instance.IsMemberVertical(mp) && !TrussHelper.Instance.IsMemberHorizontal(mp)) {
					fBotAngle = mp.Angle;
					break;
				}
			}
		}

		/// <summary>
		/// A selectedQuantity of -1 means the quantity from the truss defaults is used.
		/// </summary>
		public static void GetBevelCount(Truss.Truss truss, ref int nSingleBevels, ref int nDoubleBevels, int selectedQuantity = -1) {
			int nActualTrusses;
			
			nSingleBevels = nDoubleBevels = 0;

            if (selectedQuantity != -1) nActualTrusses = selectedQuantity;
            else nActualTrusses = truss.Defaults.Basics.Quantity;

            for (var m = truss.Pieces.FirstTrussMember; m != null; m = m.NextMember) {
				var mp = m as WoodMember;
				if (mp != null) {
					var bevelLType = GetBevelTypeLR(truss, mp, WhichSide.LEFT);
                    // Layer-0 members are weighted by the ply count and members on other layers
                    // count once; both ends of each wood member are classified.
                    var lTimes = m.Layer == 0 ? truss.Defaults.Basics.Plies : 1;

                    if (bevelLType == BevelType.Single) {
                        nSingleBevels += lTimes;
					}

					if (bevelLType == BevelType.Double) {
						nDoubleBevels += lTimes;
					}

					var bevelRType = GetBevelTypeLR(truss, mp, WhichSide.RIGHT);
					if (bevelRType == BevelType.Single) {
						nSingleBevels += lTimes;
					}

					if (bevelRType == BevelType.Double) {
						nDoubleBevels += lTimes;
					}
				}
			}

			// Each count is multiplied by quantity, on top of the per-member Plies
			// weight applied to layer 0. With 2 trusses of 3 plies, one single bevel on a layer-0
			// member gives 3 * 2 = 6.
			nSingleBevels *= nActualTrusses;
			nDoubleBevels *= nActualTrusses;
		}

		/// <summary>
		/// The end indices start as 0 for left and 1 for right and are swapped only when the
		/// polygon shows end 0 lies to the right.
		/// </summary>
		public static BevelType GetBevelTypeLR(Truss.Truss truss, WoodMember mp, WhichSide iSide) {
			var pLeft = 0;
			var pRight = 1;

			GetLeftRightMemberEnds(truss, mp, ref pLeft, ref pRight);

			return GetBevelType(mp, iSide == WhichSide.LEFT ? pLeft : pRight);
		}

		/// <summary>
		/// A null member leaves the caller's indices unchanged.
		/// </summary>
		public static void GetLeftRightMemberEnds(Truss.Truss truss, Member mp, ref int pLeft, ref int pRight) {
			if (mp != null) {
				// Compares the x of the polygon vertex just before PointsOnEnd0 with the one at
				// it; an index past the polygon reads as 0. With x values 10 and 50, end 0 is
				// left.
				var x0 = mp.Polygon.Count > mp.PointsOnEnd0 - 1 ? mp.Polygon[mp.PointsOnEnd0 - 1].x : 0.0f;
				var x1 = mp.Polygon.Count > mp.PointsOnEnd0 ? mp.Polygon[mp.PointsOnEnd0].x : 0.0f;
				if (x0 <= x1) {
					pLeft = 0;
					pRight = 1;
				} else {
					pLeft = 1;
					pRight = 0;
				}
			}
		}

		/// <summary>
		/// Returns None when both bevel line coefficients are near zero within 0.001.
		/// </summary>
		public static BevelType GetBevelType(Member mp, int iEnd) {
			var type = BevelType.None;

			var wm = (WoodMember)mp;
			if (wm != null) {
				var bvl = GetCutEnd(wm, iEnd).BevelInfo;

				// Both coefficients nonzero gives Double when the two end lines differ and Single
				// when they match; exactly one nonzero gives Single.
				if (!Tolerance.IsNearEqual(bvl.a.A, 0.0f, 0.001f) &&
					!Tolerance.IsNearEqual(bvl.b.A, 0.0f, 0.001f))  // we have bevel and it is not perpendicular
				{
					// is single or double bevel?
					if (!bvl.a.AreSame(bvl.b)) // are bevel endlines same?
					{
						type = BevelType.Double;
                    }
                    else {
						type = BevelType.Single;
					}
				} else if (!Tolerance.IsNearEqual(bvl.a.A, 0.0f, 0.001f) &&
						   Tolerance.IsNearEqual(bvl.b.A, 0.0f, 0.001f)) {
					type = BevelType.Single;
				} else if (Tolerance.IsNearEqual(bvl.a.A, 0.0f, 0.001f) &&
						   !Tolerance.IsNearEqual(bvl.b.A, 0.0f, 0.001f)) {
					type = BevelType.Single;
				}
			}

			return type;
		}

		/// <summary>
		/// A null or empty polygon, or an unlisted extreme, returns 0, which cannot be told apart
		/// from a real coordinate of 0.
		/// </summary>
		public static float GetMemberExtremePoint(Member mp, Extreme iWhichExtreme) {
			if (mp.Polygon != null && mp.Polygon.Count != 0) {
				switch (iWhichExtreme) {
					case Extreme.RIGHTMOST:
						return mp.Polygon.Max(pt => pt.x);

					case Extreme.HIGHEST:
						return mp.Polygon.Max(pt => pt.y);

					case Extreme.LOWEST:
						return mp.Polygon.Min(pt => pt.y);

					case Extreme.LEFTMOST:
						return mp.Polygon.Min(pt => pt.x);
					default:
						break;
				}
			}

			return 0;
		}

		/// <summary>
		/// The first out value receives the left extent and the second the right, so the result is
		/// true when the offset location is nearer the left extent.
		/// </summary>
		public static bool IsLocationOnLeft(Truss.Truss truss, float location, Point2D offset) {
            var span = CalculateSpan(truss, false, out float spanX, out float leftmostX, out _, out _);
            var xLocation = location - offset.X;
            return Math.Abs(xLocation - spanX) < Math.Abs(xLocation - leftmostX);
        }

		/// <summary>
		/// Spans the members without bearings and stores the resulting cantilevers into the truss
		/// defaults as a side effect.
		/// </summary>
		public static float GetSpan(Truss.Truss truss) {
			return CalculateSpan(truss, false, true);
		}

		/// <summary>
		/// Includes bearing ledges and leaves the truss defaults untouched.
		/// </summary>
		public static float GetMaxSpan(Truss.Truss truss) {
			return CalculateSpan(truss, true, false);
		}

		private static float CalculateSpan(Truss.Truss truss, bool includeBearings, bool storeCantileverValues) {
			var span = CalculateSpan(truss, includeBearings, out _, out _, out var leftCant, out var rightCant);

			if (storeCantileverValues) {
				truss.Defaults.Basics.LeftEnd.Cantilever = leftCant;
				truss.Defaults.Basics.RightEnd.Cantilever = rightCant;
			}
			return span;
		}

		private static float CalculateSpan(Truss.Truss truss, bool includeBearings, out float leftmostX, out float rightMostX, out float leftCant, out float rightCant) {
            return CalculateSpan(truss, includeBearings, out leftmostX, out rightMostX, out leftCant, out rightCant, out _, out _);
		}

		/// <summary>
		/// isFirst stays true only when GetSpanPoints found no qualifying member, which switches
		/// both branches below to default extents.
		/// </summary>
		private static float CalculateSpan(Truss.Truss truss, bool includeBearings, out float leftmostX, out float rightMostX, out float leftCant, out float rightCant, out Point2D leftSpanPoint, out Point2D rightSpanPoint) {
			bool isFirst = true;
			GetSpanPoints(truss, includeBearings, ref isFirst, out leftSpanPoint, out var isLeftFlatCutTopChord, out _, out rightSpanPoint, out var isRightFlatCutTopChord, out _);
			var left = leftSpanPoint.X;
			var right = rightSpanPoint.X;
			float ledgeLeft = 0, ledgeRight = 0;
			// With no bearings both ledges stay 0; a single continuous bearing uses its own width
			// as the right ledge.
			var leftmostBearing = GetLeftmostBearing(truss);
			if (leftmostBearing != null) {
				ledgeLeft = leftmostBearing.Point.X;
				// With cantilevers allowed this is true whenever there is exactly one bearing.
				if (IsContinBearingTruss(truss, 0f, true))
					ledgeRight = ledgeLeft + leftmostBearing.Size;
				else {
					var rightmostBearing = GetRightmostBearing(truss);
					ledgeRight = rightmostBearing.Point.X;
				}
			}

			// Example: members from -12 to 300, Span 300, bearings at 0 and 288; left clamps to 0,
			// extents stay 0 to 300, left cantilever 0, right 12, span 300.
			if (includeBearings) {
				if (!isFirst) {
					left = left > 0 ? left : 0.0f;
					right = right < truss.Defaults.Basics.Span ? right : truss.Defaults.Basics.Span;
				} else {
					right = truss.Defaults.Basics.Span;
				}

				// Widening the extents to cover the ledges means neither cantilever can be
				// negative in this branch.
				var ledL = left < ledgeLeft ? left : ledgeLeft;
				var ledR = right > ledgeRight ? right : ledgeRight;
				leftmostX = ledL;
				rightMostX = ledR;
				leftCant = ledgeLeft - leftmostX;
				rightCant = rightMostX - ledgeRight;
				return ledR - ledL;
			}
			// Without bearings the right end is capped at Span past the left end: left 6, right
			// 320, Span 300 gives right 306 and span 300.
			if (!isFirst) {
				left = left > 0 ? left : 0.0f;
				right = right < truss.Defaults.Basics.Span + left ? right : truss.Defaults.Basics.Span + left;
			} else {
				left = 0.0f;
				right = truss.Defaults.Basics.Span;
			}

			leftmostX = left;
			rightMostX = right;
			leftCant = ledgeLeft - leftmostX;
			rightCant = rightMostX - ledgeRight;
			return right - left;
		}

        /// <summary>
        /// Scans the truss members for the leftmost and rightmost span points and reports whether
        /// each came from a flat-cut top chord and whether that chord met the piggyback test.
        /// </summary>
        private static void GetSpanPoints(Truss.Truss truss, bool includeBearings, ref bool isFirst, out Point2D leftSpanPoint, out bool isLeftFlatCutTopChord, out bool isLeftPiggybackCondition, out Point2D rightSpanPoint, out bool isRightFlatCutTopChord, out bool isRightPiggybackCondition) {
            // Bottom chords, floor members, top purlins and vertical top chords always count;
            // horizontal top chords count only without bearings and under the TopChordCutRise
            // input method.
            bool IsCalculateSpanMember(Member member) {
                return (member.MemberType == MemberType.BC ||
                        member.MemberType == MemberType.Floor ||
                        member.MemberType == MemberType.TOPPURLIN ||
                        (member.MemberType == MemberType.TC && TrussHelperMemberUtils.IsMemberVertical(member)) ||
                        (!includeBearings &&
                            truss.Defaults.GeneralSettings.InputMethod == InputMethod.TopChordCutRise &&
                            member.MemberType == MemberType.TC && TrussHelperMemberUtils.IsMemberHorizontal(member)));
            }

            var left = 0.0f;
            var right = 0.0f;
			isFirst = true;
            leftSpanPoint = new Point2D();
			isLeftFlatCutTopChord = false;
            isLeftPiggybackCondition = false;
            rightSpanPoint = new Point2D();
			isRightFlatCutTopChord = false;
            isRightPiggybackCondition = false;
            for (var currentMember = truss.Pieces.FirstTrussMember; currentMember != null; currentMember = currentMember.NextMember) {
				if (!TrussHelperMemberUtils.IsValidWoodMember(currentMember)) {
					continue;
				}
                if (IsCalculateSpanMember(currentMember)) {
					// On equal x the lowest point wins at both ends, since the right end sorts by
					// negated Y and takes the last.
					Point2D leftmostPoint = currentMember.Polygon.OrderBy(pt => pt.x).ThenBy(pt => pt.Y).First();
					Point2D rightmostPoint = currentMember.Polygon.OrderBy(pt => pt.x).ThenBy(pt => -pt.Y).Last();
					var tempLeft = leftmostPoint.X;
					var tempRight = rightmostPoint.X;
                    if (isFirst || tempLeft < left) {
						left = tempLeft;
                        leftSpanPoint = leftmostPoint;
                    }

                    if (isFirst || tempRight > right) {
                        right = tempRight;
                        rightSpanPoint = rightmostPoint;
                    }
					isFirst = false;
                } else {
                    // Any other member may still set an extreme through a flat cut, tried on the
                    // left end first and on the right only if the left test fails.
                    var member = currentMember as WoodMember;
                    if (IsFlatCutEndTopChord(truss, member, true, out var flatCutSeg, out var leftPiggyback)) {
                        // The piggyback flag comes from the latest matching member even when its
                        // point does not become the extreme.
                        isLeftPiggybackCondition = leftPiggyback;
                        var pLeft = flatCutSeg.point1;
						var tempLeft = pLeft.X;
                        if (isFirst || tempLeft < left) {
                            left = tempLeft;
                            leftSpanPoint = pLeft;
							isLeftFlatCutTopChord = true;
                        }
                        isFirst = false;
                    } else if (IsFlatCutEndTopChord(truss, member, false, out flatCutSeg, out var rightPiggyback)) {
                        isRightPiggybackCondition = rightPiggyback;
						var pRight = flatCutSeg.point2;
						var tempRight = pRight.X;
                        if (isFirst || tempRight > right) {
                            right = tempRight;
                            rightSpanPoint = pRight;
							isRightFlatCutTopChord = true;
                        }
                        isFirst = false;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the bearing-inclusive extents and, unlike GetSpan, stores nothing.
        /// </summary>
        public static float GetCantilever(Truss.Truss truss, bool leftEnd) {
			CalculateSpan(truss, true, out _, out _, out var leftCant, out var rightCant);

			if (!leftEnd) {
				return rightCant;
			}

			return leftCant;
		}

        /// <summary>
        /// True when at least one member contributed and the two span points lie more than a
        /// sixteenth of an inch apart in x.
        /// </summary>
        public static bool AdjustSpanPointsForFlatCutEndTopChord(Truss.Truss truss, out Point2D leftSpanPoint, out bool isLeftFlatCut, out bool isLeftPiggyback, out Point2D rightSpanPoint, out bool isRightFlatCut, out bool isRightPiggyback) {
            var isFirst = true;
            GetSpanPoints(truss, true, ref isFirst, out leftSpanPoint, out isLeftFlatCut, out isLeftPiggyback, out rightSpanPoint, out isRightFlatCut, out isRightPiggyback);
            return !isFirst && Math.Abs(leftSpanPoint.X - rightSpanPoint.X) > Tolerance.SixteenthInch;
		}

		/// <summary>
		/// The extents include bearing ledges, and the result is true in every case.
		/// </summary>
		public static bool GetTrussSpanEnds(Truss.Truss iTruss, out float leftMostX, out float rightMostX) {
			CalculateSpan(iTruss, true, out leftMostX, out rightMostX,
				out _, out _, out _, out _);
			return true;
		}

        /// <summary>
        /// Passes only when the given member is the outermost top chord on the requested side and
        /// its flat cut lines up with the bottom chord end.
        /// </summary>
        private static bool IsFlatCutEndTopChord(Truss.Truss truss, Member tcMember, bool leftEnd, out LineSeg2D flatCut, out bool isPiggybackCondition) {
            bool IsPiggybackTruss() {
                return truss.DesignDataBuilder.TrussType == TrussTypeEnum.TT_PIGGYBACK;
            }
            // Check for a truss with a flat cut end on the top chord.
            var tcMemberEnd = GetLeftmostOrRightmostWoodMember(truss, MemberType.TC, leftEnd);
            var bcMemberEnd = GetLeftmostOrRightmostWoodMember(truss, MemberType.BC, leftEnd);
            isPiggybackCondition = false;
            // With a horizontal end bottom chord the flat cut is checked against its low line;
            // with a sloped one both chords need flat cuts on one line.
            if (tcMember is WoodMember endTC && endTC == tcMemberEnd) {
                if (TrussHelperMemberUtils.IsMemberHorizontal(bcMemberEnd) &&
                    TrussHelperMemberUtils.GetLowHighLines(bcMemberEnd, out var tempBCLine, out _)) {
                    // Sloped and flat cut ends
                    if (!TrussHelperMemberUtils.IsMemberHorizontal(tcMemberEnd) &&
                        !TrussHelperMemberUtils.IsMemberVertical(tcMemberEnd) &&
                        IsFlatCutEndMemberWoodMember(tcMemberEnd, out flatCut)) {
                        var tcLine = Lines.CalcLinePointPoint(flatCut.point1, flatCut.point2);
                        // For piggyback cases only the tail offset line test applies; without a
                        // tail line member, or when it fails, the plain colinear check is not
                        // tried.
                        if (truss.StructureInformation.PiggybackCapTruss || IsPiggybackTruss()) {
                            var tailLineMember = truss.Modifications.PiggyBackReferenceLines.TailOffsetLineMember as LineMember;
                            if (tailLineMember != null) {
                                var tailLine = tailLineMember.Line[LineLocn.Center];
                                if (Lines.AreLinesParallel(tcLine, tempBCLine.ln) && Lines.AreLinesColinear(tailLine, tcLine)) {
                                    isPiggybackCondition = true;
                                    return true;
                                }
                            }
                        } else if (Lines.AreLinesColinear(tcLine, tempBCLine.ln)) {
                            return true;
                        }
                    }
                } else if (!TrussHelperMemberUtils.IsMemberHorizontal(bcMemberEnd) &&
                           !TrussHelperMemberUtils.IsMemberVertical(bcMemberEnd) &&
                           IsFlatCutEndMemberWoodMember(bcMemberEnd, out var tempBCFlatCut) &&
                           // Sloped and flat cut ends
                           !TrussHelperMemberUtils.IsMemberHorizontal(tcMemberEnd) &&
                           !TrussHelperMemberUtils.IsMemberVertical(tcMemberEnd) &&
                           IsFlatCutEndMemberWoodMember(tcMemberEnd, out flatCut)) {
                    var tcLine = Lines.CalcLinePointPoint(flatCut.point1, flatCut.point2);
                    var tempBcLine = Lines.CalcLinePointPoint(tempBCFlatCut.point1, tempBCFlatCut.point2);
                    if (Lines.AreLinesColinear(tcLine, tempBcLine)) {
                        return true;
                    }
                }
            }
            // Every failing path resets the segment, so callers get an empty segment with false.
            flatCut = new LineSeg2D();
            return false;
        }

        /// <summary>
        /// Only a single-bearing truss can qualify; with two or more bearings the result is false.
        /// </summary>
        public static bool IsContinBearingTruss(Truss.Truss truss, float stubDistance, bool allowCantilevers) {
			var tolerance = 0.02f;
			var isContinBearing = false;
			if (truss.Bearings.Count == 1) {
				if (allowCantilevers) {
					return true;
				}
				// Spans all bottom chord polygons without an existence check; with none, MinValue
				// minus MaxValue overflows to negative infinity and only the span comparison can
				// pass.
				var x0 = float.MinValue;
				var x1 = float.MaxValue;
				for (var m = truss.Pieces.FirstTrussMember; m != null; m = m.NextMember) {
					if (m.MemberType == MemberType.BC) {
						for (var k = 0; k < m.Polygon.Count; k++) {
							x0 = Math.Max(x0, m.Polygon[k].x);
							x1 = Math.Min(x1, m.Polygon[k].x);
						}
					}
				}
				var bcLength = x0 - x1;
				var bearing = (Bearing)truss.Bearings[0];
                // The stub clause applies only when stubDistance exceeds the 0.02 tolerance; a 0
                // to 240 bottom chord with a 240.01 bearing passes.
                if (Math.Abs(bearing.Size - bcLength) <= tolerance ||
                    stubDistance > tolerance && 
                    Math.Abs(bearing.Size - (bcLength - stubDistance)) <= tolerance ||
                    Math.Abs(bearing.Size - truss.Defaults.Basics.Span) <= tolerance) {
                    isContinBearing = true;
				}
			}

			return isContinBearing;
		}

		#region Span Utilities
		/// <summary>
		/// Returns null when no member survives the filters below.
		/// </summary>
		public static WoodMember GetLeftmostOrRightmostWoodMember(Truss.Truss truss, MemberType memberType, bool leftmost) {
			WoodMember retMember = null;
			var sortMethod = leftmost ? SortMethod.SORT_LEFTRIGHT : SortMethod.SORT_RIGHTLEFT;

			for (var m = truss.Pieces.FirstTrussMember; m != null; m = m.NextMember) {
				if (m.MemberType == memberType && m.Exist && m.Polygon.Count > 0) {
					if (memberType == MemberType.TC && TrussHelperMemberUtils.IsMemberVertical(m))
						continue;

					var mp = m as WoodMember;
					if (mp == null || mp.BearingBlock || mp.IsScabRepair)
						continue;
                    // Non-structural GA bottom chords whose label begins with FA are left out.
                    if (memberType == MemberType.BC && m.DefaultEntityTypeMember == EntityTypes.EntityTypeMember.GA &&
                        !m.IsStructural && m.InternalLabel.Substring(0, 2) == "FA")
                        continue;
                    // For generic members, a truss member tagged for the opposite end is skipped.
                    if (memberType == MemberType.Generic) {
						var tpmp = m as TrussMember;
						if (tpmp != null && ((leftmost && tpmp.iWhichEnd == 2) || (!leftmost && tpmp.iWhichEnd == 1))) {
							continue;
						}
					}

					// A candidate replaces the current one when CompareMembers returns 1 under the
					// side's sort method.
					if (retMember != null) {
						if (TrussHelperMemberUtils.CompareMembers(m, retMember, (int)sortMethod) == 1) {
							retMember = mp;
						}
					} else {
						retMember = mp;
					}
				}
			}

			return retMember;
		}

		public static Member GetLeftmostOrRightmostMetalWebMember(Truss.Truss truss, bool leftmost) {
			Member retMember = null;
			// Here the left search uses SORT_RIGHTLEFT, the opposite pairing from the wood-member
			// search, with the same replace-on-1 rule.
			var sortMethod = leftmost ? SortMethod.SORT_RIGHTLEFT : SortMethod.SORT_LEFTRIGHT;
			for (var m = truss.Pieces.FirstTrussMember; m != null; m = m.NextMember) {
				if (m.MemberType == MemberType.POSI && m.Exist && m.Polygon.Count > 0) {
					if (!m.IsPosiMember) continue;

					if (retMember != null) {
						if (TrussHelperMemberUtils.CompareMembers(m, retMember, (int)sortMethod) == 1) {
							retMember = m;
						}
					} else {
						retMember = m;
					}
				}
			}

			return retMember;
		}

		/// <summary>
		/// Ties keep the bearing met first, and an empty collection gives null.
		/// </summary>
		public static Bearing GetLeftmostBearing(Truss.Truss truss) {
			Bearing retBearing = null;
			foreach (Bearing b in truss.Bearings) {
				if (retBearing == null) {
					retBearing = b;
				} else if (retBearing != null) {
					if (b.Point.X < retBearing.Point.X) {
						retBearing = b;
					}
				}
			}
			return retBearing;
		}

		public static Bearing GetRightmostBearing(Truss.Truss truss) {
			Bearing retBearing = null;
			foreach (Bearing b in truss.Bearings) {
				if (retBearing == null) {
					retBearing = b;
				} else if (retBearing != null) {
					if (b.Point.X > retBearing.Point.X) {
						retBearing = b;
					}
				}
			}
			return retBearing;
		}

		internal static bool IsFlatCutEndMemberWoodMember(WoodMember member, out LineSeg2D flatCutSeg) {
			flatCutSeg = new LineSeg2D();
			var bIsFlatCut = false;
			if (TrussHelperMemberUtils.IsValidWoodMember(member))
			{
				float yExtreme = float.MaxValue;
				// The last edge wraps from the final vertex back to the first.
				for (var j = 0; j < member.Polygon.Count; j++) {
					var j1 = j + 1;
					if (j1 == member.Polygon.Count)
						j1 = 0;

					var vtxStart = member.Polygon[j];
					var vtxEnd = member.Polygon[j1];
					// Consecutive duplicate vertices form no edge and are skipped.
					if (!Point2DUtils.AreNotEqual(vtxStart, vtxEnd)) {
						continue;
					}

					// yExtreme tracks the lowest horizontal edge found so far, and that edge
					// wins. The segment is stored left to right, so point1 is its left end
					// and point2 its right end.
					if (Tolerance.IsNearEqual(vtxStart.Y, vtxEnd.Y) && vtxStart.Y < yExtreme) {
						yExtreme = vtxStart.Y;
						flatCutSeg = vtxStart.X < vtxEnd.X ? new LineSeg2D(vtxStart, vtxEnd) : new LineSeg2D(vtxEnd, vtxStart);
						bIsFlatCut = true;
					}
				}
			}

			return bIsFlatCut;
		}
		#endregion
	}
}
