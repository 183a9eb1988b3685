/*
 * Answers geometric questions about the truss held by this Shape, reading the member lists, the
 * joint list and the apex point. The only state it changes is the strongback drawing flag.
 * TryFindPoint resolves a TrussPoint in two passes, real members first and then pretend members:
 * each member is filtered by type and shape, and a running best candidate is kept under a rule
 * chosen by the same TrussPoint. The bearing, heel and chord intersection methods build a vertical
 * line at an X position and hand it to TryFindPolygonIntersect with a member type. The remaining
 * methods walk joints, splice and stack links, and vertical webs. Every scan dereferences its
 * collection with the null-forgiving operator, so the collections must be filled before any call.
 */
using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Overall object container.
    /// </summary>
    internal partial class Shape : ILoggable
    {
        /// <summary>
        /// Given a TrussPoint, find that point on the truss, set trussPoint.
        /// If the TruddPoint has an argument, use it to filter applicable members to use in find.
        /// </summary>
        /// <param name="trussPoint">Truss physical point.</param>
        /// <param name="memberId">Mamber being found.</param>
        /// <param name="pointId"><see cref="LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint"/> Point to find.</param>
        /// <param name="partId">Part filter argument.</param>
        /// <returns>A bool reflecting success.</returns>
        public bool TryFindPoint(out LormeNix.Reporting.Utilities.MathHelper.Vector2 trussPoint, out string memberId, LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint pointId, int partId = 0)
        {
            // Running best point. It starts at the origin, but the first accepted member replaces
            // it unconditionally through first, so the origin survives only when no member is
            // accepted or the pointId has no selection case below.
            LormeNix.Reporting.Utilities.MathHelper.Vector2 vector2 = LormeNix.Reporting.Utilities.MathHelper.Vector2.Origin;
            var shouldReturn = false;
            // first stays true until a member is accepted in either pass. While true it forces the
            // current candidate in regardless of the comparison, and at the end it alone decides
            // the return value.
            var first = true;
            // Set only by the FakeHipEndLeft and FakeHipEndRight cases when their first accepted
            // member lies on the wrong side of the apex. While set, the next candidate skips the Y
            // comparison and is judged only by its side of the apex.
            var diagSwitcher = false;
            // True only when the compressor setup below found the top chord member and both of its
            // long lines. Without it the compressor filters reject every stub, so those point ids
            // return false.
            var topPitchFileUsed = false;
            memberId = string.Empty;
            LormeNix.Reporting.Utilities.MathHelper.LineEquation2 topChordLongIn;
            topChordLongIn = default;
            LormeNix.Reporting.Utilities.MathHelper.LineEquation2 topChordLongOut;
            topChordLongOut = default;
            // The two long lines and this id are filled only for the two compressor point ids. For
            // every other pointId they keep their defaults and are never read.
            string memberIdLongMosId = string.Empty;

            /* If we're looking for the peak of a second pitch with TPTs DPPT & DPBT,
             * we'll need to set up a few things.
             */
            if (pointId == LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesCompressorTop || pointId == LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesCompressorBottom)
            {
                // Apex index 0 is used for the top compressor point and 1 for the bottom one,
                // passed straight to TryFindTopChordMember.
                int whichApex = pointId == LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesCompressorTop ? 0 : 1;
                // Both line lookups must succeed for the flag to be set. If the member is found
                // but a line is missing, memberIdLongMosId still holds the id, yet the filters
                // below reject every stub because the flag stays false.
                if (TryFindTopChordMember(whichApex, out memberIdLongMosId))
                {
                    if (TryFindMemberLine(memberIdLongMosId, ObjectLine.LongTop, out topChordLongIn)
                        && TryFindMemberLine(memberIdLongMosId, ObjectLine.LongBottom, out topChordLongOut))
                    {
                        topPitchFileUsed = true;
                    }
                }
            }

            // First pass over real members. Each member goes through the part filter, then the
            // per-point type filter, then the per-point selection rule that may replace the
            // running best point and memberId. Members are visited in list order, so ties that use
            // strict comparisons keep the earlier member.
            foreach (var member in _members!)
            {
                var memberUsed = false;
                // A partId of 0 turns the part filter off; any other value keeps only members
                // whose PartId matches exactly. Pretend members in the second pass are never
                // part-filtered.
                if (partId == 0 || partId == member.PartId)
                {
                    memberUsed = true;
                }

                /* This switch statement is not for the filter part but rather the specific
                 * member used from the TrussPointIDs documentation.
                 */
                if (memberUsed)
                {
                    // Reset before the switch so that any pointId without a case here rejects
                    // every member. If no member passes in either pass, the method returns false
                    // with the origin.
                    memberUsed = false;
                    switch (pointId)
                    {
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordLeft:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.HighestTopChordPoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnelevatedTopChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesElevatedTopChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeJoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.PitchPeaks:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.StuddedPeaks:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchTop:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchSecondPeakTop:
                            // Top chord style points, including pitch peaks, studded peaks and
                            // fake joints, draw only on Chord members.
                            memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Chord;
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordLeft:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.LowestBottomChordPoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeft:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.HeelLowest:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.StuddedHeels:
                            // These bottom chord, hip-end and heel points draw only on Web
                            // members.
                            memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web;
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopLeftChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChordExtremity:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChordWithAngle:
                            // Diagonal lookups take webs that are not vertical, with verticality
                            // judged without cut lines.
                            memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web && !member.IsVertical(includeCutLines: false);
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontal:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalMidpoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalLine:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalLineMidpoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalLineEnd:
                            // Under-top-chord horizontal points take only horizontal webs.
                            memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web && member.IsHorizontal();
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTop:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTopMidpoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTopLeft:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTopRight:
                            // Strongback top points take horizontal chords. The strongback bottom
                            // points below take horizontal members of any type other than Chord.
                            memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Chord && member.IsHorizontal();
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackBottom:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackBottomMidpoint:
                            memberUsed = member.IsHorizontal() && member.MemberType != LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Chord;
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesFakeVerticalPoint0:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesFakeVerticalPoint1:
                            // Web ids that begin with E and Blocking ids that begin with EV
                            // qualify. Since EV also begins with E, the Blocking test is the
                            // narrower of the two prefixes.
                            memberUsed = (member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web && member.Id.StartsWith("E"))
                                || (member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Blocking && member.Id.StartsWith("EV"));
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchSecondPeakBottom:
                            // Only horizontal Blocking members lying wholly left of the apex
                            // qualify here, with their rightmost X below the apex X. The
                            // third-peak case below mirrors this, requiring the leftmost X above
                            // the apex X.
                            memberUsed = member.IsHorizontal() && member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Blocking && member.GetExtremity(ExtremityType.Rightmost).X < _apex.X;
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchThirdPeakBottom:
                            memberUsed = member.IsHorizontal() && member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Blocking && member.GetExtremity(ExtremityType.Leftmost).X > _apex.X;
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities0:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities1:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities2:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities3:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities4:
                            // Cutline extremity points accept every member that passed the part
                            // filter. CutlineExtremities2 has no selection case below, so an
                            // accepted member clears first while trussPoint stays at the origin
                            // and memberId stays empty.
                            memberUsed = true;
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeftWhen21and22Requested:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRightWhen21and22Requested:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeftWhen23and24Requested:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRightWhen23and24Requested:
                            // The fake hip-end variants take any member that is not vertical,
                            // whatever its type.
                            memberUsed = !member.IsVertical(false);
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesCompressorTop:
                            // A stub qualifies for the top compressor point when its rightmost
                            // point is left of the apex and the LongBottom line lies further above
                            // that point than the LongTop line. Example: distances of 3 from
                            // LongBottom and 1 from LongTop accept it; equal distances reject it.
                            if (topPitchFileUsed && member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Stub)
                            {
                                var extremityRight = member.GetExtremity(ExtremityType.Rightmost);
                                if (extremityRight.X < _apex.X
                                    && LormeNix.Reporting.Utilities.MathHelper.Legacy.GetLineDistAbovePoint(topChordLongOut, extremityRight) > LormeNix.Reporting.Utilities.MathHelper.Legacy.GetLineDistAbovePoint(topChordLongIn, extremityRight))
                                {
                                    memberUsed = true;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesCompressorBottom:
                            // Mirror of the top case for the right side. The stub's leftmost point
                            // must be right of the apex, and the same line-distance test applies.
                            if (topPitchFileUsed && member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Stub)
                            {
                                var extremityLeft = member.GetExtremity(ExtremityType.Leftmost);
                                if (extremityLeft.X > _apex.X
                                    && LormeNix.Reporting.Utilities.MathHelper.Legacy.GetLineDistAbovePoint(topChordLongOut, extremityLeft) > LormeNix.Reporting.Utilities.MathHelper.Legacy.GetLineDistAbovePoint(topChordLongIn, extremityLeft))
                                {
                                    memberUsed = true;
                                }
                            }
                            break;
                        default: break;
                    }
                }

                // Selection step. The rule for the pointId decides whether this member's chosen
                // point beats the running best. The non-short-circuit | still evaluates each
                // comparison, but first alone is enough to accept the initial candidate.
                if (memberUsed)
                {
                    LormeNix.Reporting.Utilities.MathHelper.Vector2 vector3;
                    switch (pointId)
                    {
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChord:
                            // Keeps the smallest leftmost X, so the result is the leftmost point
                            // of the leftmost qualifying member.
                            vector3 = member.GetExtremity(ExtremityType.Leftmost);
                            if (vector3.X < vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordLeft:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordLeft:
                            // The Left variants keep the rightmost point with the largest X, the
                            // opposite extreme from the plain TopChord and BottomChord cases
                            // above.
                            vector3 = member.GetExtremity(ExtremityType.Rightmost);
                            if (vector3.X > vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities1:
                            // Keeps the bottommost point with the largest Y; CutlineExtremities1
                            // shares this rule.
                            vector3 = member.GetExtremity(ExtremityType.Bottommost);
                            if (vector3.Y > vector2.Y | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.HighestTopChordPoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.LowestBottomChordPoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontal:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities0:
                            // Keeps the topmost point with the smallest Y. CutlineExtremities0 and
                            // the under-top-chord horizontal share this rule.
                            vector3 = member.GetExtremity(ExtremityType.Topmost);
                            if (vector3.Y < vector2.Y | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeft:
                            // Keeps the topmost point on or left of the apex. If the first
                            // accepted top lies right of the apex, the apex stands in and
                            // diagSwitcher lets the next left-side member replace it whatever its
                            // Y. Example with apex X 100: tops (120,10), (80,50) and (70,40) give
                            // the apex, then (80,50) despite its larger Y, then (70,40). memberId
                            // stays empty while the apex stands in, and later right-side tops are
                            // ignored.
                            vector3 = member.GetExtremity(ExtremityType.Topmost);
                            if (vector3.Y < vector2.Y | first | diagSwitcher)
                            {
                                if (vector3.X <= _apex.X)
                                {
                                    diagSwitcher = false;
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    diagSwitcher = true;
                                    vector2 = _apex;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRight:
                            vector3 = member.GetExtremity(ExtremityType.Topmost);
                            if (vector3.Y < vector2.Y | first | diagSwitcher)
                            {
                                if (vector3.X >= _apex.X)
                                {
                                    diagSwitcher = false;
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    diagSwitcher = true;
                                    vector2 = _apex;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChord:
                            // Keeps the bottommost point with the largest Y among points on or
                            // left of the apex. A first candidate right of the apex puts the apex
                            // in its place with no member id, and later right-side candidates are
                            // ignored.
                            vector3 = member.GetExtremity(ExtremityType.Bottommost);
                            if (vector3.Y > vector2.Y | first)
                            {
                                if (vector3.X <= _apex.X)
                                {
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    vector2 = _apex;
                                }
                                first = false;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopLeftChord:
                            vector3 = member.GetExtremity(ExtremityType.Bottommost);
                            if (vector3.Y > vector2.Y | first)
                            {
                                if (vector3.X >= _apex.X)
                                {
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    vector2 = _apex;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChordExtremity:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnelevatedTopChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeftWhen21and22Requested:
                            // Keeps the leftmost point measured without cut lines. When
                            // IsNearEqual reports the two X values equal with tolerance 0.5, the
                            // point with the smaller Y wins, so a later member can replace the
                            // best without being strictly further left.
                            vector3 = member.GetExtremity(ExtremityType.Leftmost, includeCutLines: false);
                            if (vector3.X < vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            else if (LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(vector3.X, vector2.X, 0.5) && vector3.Y < vector2.Y)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChordWithAngle:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesElevatedTopChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeftWhen23and24Requested:
                            // Mirror of the rule above using the rightmost point without cut
                            // lines: the largest X wins, with the same near-tie preference for the
                            // smaller Y.
                            vector3 = member.GetExtremity(ExtremityType.Rightmost, includeCutLines: false);
                            if (vector3.X > vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            else if (LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(vector3.X, vector2.X, 0.5) && vector3.Y < vector2.Y)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeJoint:
                            // Tests line end 0 of the member and, only if it does not win, line
                            // end 1, keeping whichever has the smaller Y. For the first accepted
                            // member, end 0 is taken without looking at end 1.
                            vector3 = member.FindLineEnd(0, true);
                            if (vector3.Y < vector2.Y | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            else
                            {
                                vector3 = member.FindLineEnd(1, true);
                                if (vector3.Y < vector2.Y)
                                {
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.HeelLowest:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.PitchPeaks:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities3:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRightWhen21and22Requested:
                            // Vertical webs are skipped here, yet such a member still counts as
                            // accepted and clears first below. The leftmost X wins, and near ties
                            // within the 0.5 tolerance go to the larger Y, the opposite of the
                            // earlier tie-breaks.
                            if (member.MemberType != LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web || !member.IsVertical(includeCutLines: false))
                            {
                                vector3 = member.GetExtremity(ExtremityType.Leftmost);
                                if (vector3.X < vector2.X | first)
                                {
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                                else if (LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(vector3.X, vector2.X, 0.5) && vector3.Y > vector2.Y)
                                {
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.StuddedHeels:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.StuddedPeaks:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities4:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRightWhen23and24Requested:
                            if (member.MemberType != LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web || !member.IsVertical(includeCutLines: false))
                            {
                                // Mirror using the rightmost point: the largest X wins, near ties
                                // go to the larger Y, and vertical webs are skipped the same way.
                                vector3 = member.GetExtremity(ExtremityType.Rightmost);
                                if (vector3.X > vector2.X | first)
                                {
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                                else if (LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearEqual(vector3.X, vector2.X, 0.5) && vector3.Y > vector2.Y)
                                {
                                    vector2 = vector3;
                                    memberId = member.Id;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackBottom:
                            // Topmost point measured without cut lines; the smallest Y wins.
                            vector3 = member.GetExtremity(ExtremityType.Topmost, includeCutLines: false);
                            if (vector3.Y < vector2.Y | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackBottomMidpoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchSecondPeakBottom:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchThirdPeakBottom:
                            // Bottommost point; the largest Y wins. The pitch peak bottom cases
                            // rely on their filter having already split members by side of the
                            // apex.
                            vector3 = member.GetExtremity(ExtremityType.Bottommost);
                            if (vector3.Y > vector2.Y | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesFakeVerticalPoint0:
                            // The point compared here comes from FindExtremity with index 0.
                            // FakeVerticalPoint0 keeps the smallest X, and FakeVerticalPoint1
                            // below keeps the largest.
                            vector3 = member.FindExtremity(ExtremityType.Leftmost, 0);
                            if (vector3.X < vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesFakeVerticalPoint1:
                            vector3 = member.FindExtremity(ExtremityType.Rightmost, 0);
                            if (vector3.X > vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalMidpoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTop:
                            // The four line-end groups differ only in the end index, the flag
                            // passed to FindLineEnd, and which X wins. End 1 without the flag
                            // keeps the smallest X, end 0 without it the largest, end 0 with it
                            // the smallest, and end 1 with it the largest.
                            vector3 = member.FindLineEnd(1, false);
                            if (vector3.X < vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalLine:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTopMidpoint:
                            vector3 = member.FindLineEnd(0, false);
                            if (vector3.X > vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalLineMidpoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTopLeft:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchTop:
                            vector3 = member.FindLineEnd(0, true);
                            if (vector3.X < vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontalLineEnd:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesStrongBackTopRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesPitchSecondPeakTop:
                            vector3 = member.FindLineEnd(1, true);
                            if (vector3.X > vector2.X | first)
                            {
                                vector2 = vector3;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesCompressorTop:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesCompressorBottom:
                            // Among accepted stubs, the topmost point with the largest Y wins.
                            // memberId reports the top chord found during setup, not the stub
                            // itself.
                            vector3 = member.GetExtremity(ExtremityType.Topmost);
                            if (vector3.Y > vector2.Y | first)
                            {
                                vector2 = vector3;
                                memberId = memberIdLongMosId;
                            }
                            break;
                        default: break;
                    }
                    // Every accepted member clears first, even when the switch above had no case
                    // for the pointId or skipped the member.
                    first = false;
                }
            }

            /* Second pass, now for pretend members!  Looked through the TPT doc and could find no TPT that used
             * PtnType.Blocking or PtnType.Nailer as their argument filter, so won't be repeating that
             * switch here.  Just member type macthing, and only for a few TPTs.
             */
            diagSwitcher = false;
            // Second pass over pretend members, with no part filter and a shorter type filter.
            // diagSwitcher is reset just before it, but first and the running best carry over, so
            // a pretend member must beat the real-member result to replace it.
            foreach (var member in _pretendMembers!)
            {
                var memberUsed = false;
                // Only the top and bottom chord, hip-end, diagonal, under-top-chord horizontal and
                // first two cutline point ids can match pretend members. Every other pointId
                // leaves memberUsed false in this pass.
                switch (pointId)
                {
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChord:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordLeft:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordRight:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.HighestTopChordPoint:
                        memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Chord;
                        break;
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChord:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordLeft:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordRight:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.LowestBottomChordPoint:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeft:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRight:
                        memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web;
                        break;
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChord:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopLeftChord:
                        memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web && !member.IsVertical(includeCutLines: false);
                        break;
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontal:
                        memberUsed = member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web && member.IsHorizontal();
                        break;
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities0:
                    case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities1:
                        memberUsed = true;
                        break;
                    default: break;
                }

                if (memberUsed)
                {
                    LormeNix.Reporting.Utilities.MathHelper.Vector2 vector4;
                    // These selection rules repeat those of the first pass for the same point ids,
                    // comparing against the best carried over from real members.
                    switch (pointId)
                    {
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChord:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChord:
                            vector4 = member.GetExtremity(ExtremityType.Leftmost);
                            if (vector4.X < vector2.X | first)
                            {
                                vector2 = vector4;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordLeft:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordLeft:
                            vector4 = member.GetExtremity(ExtremityType.Rightmost);
                            if (vector4.X > vector2.X | first)
                            {
                                vector2 = vector4;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopChordRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesBottomChordRight:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities1:
                            vector4 = member.GetExtremity(ExtremityType.Bottommost);
                            if (vector4.Y > vector2.Y | first)
                            {
                                vector2 = vector4;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.HighestTopChordPoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.LowestBottomChordPoint:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesUnderTopChordHorizontal:
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.CutlineExtremities0:
                            vector4 = member.GetExtremity(ExtremityType.Topmost);
                            if (vector4.Y < vector2.Y | first)
                            {
                                vector2 = vector4;
                                memberId = member.Id;
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndLeft:
                            vector4 = member.GetExtremity(ExtremityType.Topmost);
                            if (vector4.Y < vector2.Y | first | diagSwitcher)
                            {
                                if (vector4.X <= _apex.X)
                                {
                                    diagSwitcher = false;
                                    vector2 = vector4;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    diagSwitcher = true;
                                    vector2 = _apex;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.FakeHipEndRight:
                            vector4 = member.GetExtremity(ExtremityType.Topmost);
                            if (vector4.Y < vector2.Y | first | diagSwitcher)
                            {
                                if (vector4.X >= _apex.X)
                                {
                                    diagSwitcher = false;
                                    vector2 = vector4;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    diagSwitcher = true;
                                    vector2 = _apex;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesLeftDiagonalChord:
                            vector4 = member.GetExtremity(ExtremityType.Bottommost);
                            // As in the first pass, the apex stands in only when this is the very
                            // first accepted member across both passes.
                            if (vector4.Y > vector2.Y | first)
                            {
                                if (vector4.X <= _apex.X)
                                {
                                    vector2 = vector4;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    vector2 = _apex;
                                }
                            }
                            break;
                        case LormeNix.Reporting.FrameImageHelper.Settings.TrussPoint.IdentifiesTopLeftChord:
                            vector4 = member.GetExtremity(ExtremityType.Bottommost);
                            if (vector4.Y > vector2.Y | first)
                            {
                                if (vector4.X >= _apex.X)
                                {
                                    vector2 = vector4;
                                    memberId = member.Id;
                                }
                                else if (first)
                                {
                                    vector2 = _apex;
                                }
                            }
                            break;
                        default: break;
                    }
                    first = false;
                }
            }

            // trussPoint is always assigned. When the method returns false, no member was
            // accepted, so it holds the origin.
            trussPoint = vector2;
            // Success means at least one member passed a filter in either pass, not that the point
            // was moved away from the origin.
            if (!first)
            {
                shouldReturn = true;
            }
            return shouldReturn;
        }

        /// <summary>
        /// Given two member ids return the id of the joint they intersect at the given side.
        /// No such thing as a Bearing joint.
        /// </summary>
        /// <param name="firstMemberId">First MemberId.</param>
        /// <param name="secondMemberid">Second MemberId.</param>
        /// <param name="side"><see cref="LormeNix.Reporting.FrameImageHelper.Settings.SideFilter"/>Left or Right side.</param>
        /// <returns>JointId.</returns>
        public int ShareJoint(string firstMemberId, string secondMemberid, LormeNix.Reporting.FrameImageHelper.Settings.SideFilter side)
        {
            // Scans joints in list order and returns the first joint that contains both members
            // and whose angle falls on the requested side of the fixed threshold. A ContainsJoint
            // result of zero or more counts as containing.
            foreach (var joint in _joints!)
            {
                if (joint.ContainsJoint(firstMemberId, out var _) >= 0 && joint.ContainsJoint(secondMemberid, out var _) >= 0)
                {
                    // The boolean result of TryFindAngle is not checked; the angle it produces is
                    // compared as it stands.
                    joint.TryFindAngle(out var angle);
                    // Angles above the threshold match LeftSide and angles below it match
                    // RightSide. An angle exactly equal to it, or any other SideFilter value,
                    // matches neither, and the scan moves on to the next joint.
                    if (((angle > 4.71238898038469 && side == LormeNix.Reporting.FrameImageHelper.Settings.SideFilter.LeftSide)
                        || (angle < 4.71238898038469 && side == LormeNix.Reporting.FrameImageHelper.Settings.SideFilter.RightSide)))
                    {
                        return joint.Id;
                    }
                }
            }

            // -1 means no joint passed both the membership and side tests, which includes an empty
            // joint list.
            return -1;
        }

        /// <summary>
        /// Given a distance and a trussPoint for selecting either the highest or lowest vertical from bottom chords, find the intersection.
        /// </summary>
        /// <param name="distance">Distance to find vertical intersection.</param>
        /// <param name="highestPoint">Flag for getting highest or lowest.</param>
        /// <param name="highestMember">Flag for selecting highest member for use rather than member's highest or lowest point.</param>
        /// <param name="intersect">Filled in intersection.</param>
        /// <returns>Bool reflecting success.</returns>
        public bool TryFindBottomChordIntersect(double distance, bool highestPoint, bool highestMember, out LormeNix.Reporting.Utilities.MathHelper.Vector2 intersect)
        {
            // CalcLineVert fills the line for the given distance. The intersection search then
            // runs against Chord members, with both flags passed through unchanged.
            LormeNix.Reporting.Utilities.MathHelper.LineEquation2 lineEquation = default;
            LormeNix.Reporting.Utilities.MathHelper.Legacy.CalcLineVert(ref lineEquation, distance);
            return TryFindPolygonIntersect(lineEquation, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Chord, highestPoint, highestMember, out intersect);
        }

        /// <summary>
        /// Find the TPT that doesn't care about a join, return the intersect and pointId.
        /// Make a vertical line from bearingLocation bottom to top.
        /// If it intersects a web first, return it, else look to intersect a topchord.
        /// </summary>
        /// <param name="bearingLocation">Location of bearing.</param>
        /// <param name="highestPoint">Flag to control use of highest vs lowest members.</param>
        /// <param name="highestMember">Flag to control use of highest vs lowest member.</param>
        /// <param name="bearingHeight">Point to fill in.</param>
        /// <returns>Bool reflecting success.</returns>
        public bool TryFindBearingHeight(double bearingLocation, bool highestPoint, bool highestMember, out LormeNix.Reporting.Utilities.MathHelper.Vector2 bearingHeight)
        {
            // Delegates to the overload below and discards the member id.
            return TryFindBearingHeight(bearingLocation, highestPoint, highestMember, out bearingHeight, out var _);
        }

        /// <summary>
        /// Find the TPT that doesn't care about a join, return the intersect and pointId.
        /// Make a vertical line from bearingLocation bottom to top.
        /// If it intersects a web first, return it, else look to intersect a topchord.
        /// </summary>
        /// <param name="bearingLocation">Location of bearing.</param>
        /// <param name="highestPoint">Flag to control use of highest vs lowest members.</param>
        /// <param name="highestMember">Flag to control use of highest vs lowest member.</param>
        /// <param name="bearingHeight">Point to fill in.</param>
        /// <param name="memberId">Member being found.</param>
        /// <returns>Bool reflecting success.</returns>
        public bool TryFindBearingHeight(double bearingLocation, bool highestPoint, bool highestMember, out LormeNix.Reporting.Utilities.MathHelper.Vector2 bearingHeight, out string memberId)
        {
            LormeNix.Reporting.Utilities.MathHelper.LineEquation2 lineEquation = default;
            // The line is built from bearingLocation the same way the chord intersection builds it
            // from distance.
            LormeNix.Reporting.Utilities.MathHelper.Legacy.CalcLineVert(ref lineEquation, bearingLocation);

            // We can't ever return a member with highestMember == false and highestPoint == false, so just make them highest point if highestMember is false.
            if (!highestMember)
            {
                highestPoint = true;
            }

            // Only Web members are passed as the type. Whenever highestMember is false, the call
            // is made with highestPoint true.
            return TryFindPolygonIntersect(lineEquation, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web, highestPoint, highestMember, out bearingHeight, out memberId);
        }

        /// <summary>
        /// Bearing pointId for a heel.
        /// </summary>
        /// <param name="heelLocation">Location of heel.</param>
        /// <param name="heelHeight">Resulting point.</param>
        /// <returns>Bool reflecting success.</returns>
        public bool TryFindHeelHeight(double heelLocation, out LormeNix.Reporting.Utilities.MathHelper.Vector2 heelHeight)
        {
            bool shouldReturn = false;
            LormeNix.Reporting.Utilities.MathHelper.LineEquation2 lineEquation = default;
            LormeNix.Reporting.Utilities.MathHelper.Legacy.CalcLineVert(ref lineEquation, heelLocation);
            // Webs are tried first, and only if no web is hit is the same line tried against
            // chords. Both attempts ask for the highest point, not the highest member.
            if (TryFindPolygonIntersect(lineEquation, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web, useHighestPoint: true, useHighestMember: false, out heelHeight))
            {
                shouldReturn = true;
            }
            else if (TryFindPolygonIntersect(lineEquation, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Chord, useHighestPoint: true, useHighestMember: false, out heelHeight))
            {
                // This second call overwrites heelHeight, so when both searches fail the out value
                // is whatever the chord search left.
                shouldReturn = true;
            }

            return shouldReturn;
        }

        /// <summary>
        /// Find all Joints involving this Member.
        /// </summary>
        /// <param name="member">Member we care about</param>
        /// <returns>List of relevant Joints.</returns>
        public List<Joint> FindJoints(Member member)
        {
            // Matches joints by id against the member's start and end joint ids, in list order. A
            // joint whose id equals both is added once, while duplicate ids in the list are each
            // added.
            var startJoint = member.StartJointId;
            var endJoint = member.EndJointId;
            var foundJoints = new List<Joint>();

            foreach (var joint in _joints!)
            {
                if (joint.Id == startJoint || joint.Id == endJoint)
                {
                    foundJoints.Add(joint);
                }
            }

            // The list is empty, never null, when no joint matches.
            return foundJoints;
        }

        /// <summary>
        /// Given Member type find its more than one parts.
        /// </summary>
        /// <param name="member">Member we care about.</param>
        /// <returns>List of additional Members.</returns>
        public List<Member> FindAdditionalMembers(Member member)
        {
            // Follows the splice chain from the member. Then, if the last member reached is
            // stacked, it adds that member's master and the master's own splice chain. The
            // starting member itself is never in the result.
            var members = new List<Member>();
            // idChecker carries the id of the member just left and is passed to
            // TryFindSplicedMember on each step. It is null on the first step of each chain.
            string? idChecker = null;

            // Looking for spliced master members.
            while (TryFindSplicedMember(member, idChecker, out var additionalMember))
            {
                members.Add(additionalMember);
                idChecker = member.Id;
                // member now points at the latest chain link, so the IsStacked test below is made
                // on the end of the splice chain rather than on the original member.
                member = additionalMember;
            }

            // Looking for stacked children members.
            if (member.IsStacked)
            {
                // Only the first member whose Id equals MasterMemberId is used; the break stops
                // the scan once its chain is collected. If no member matches, nothing is added for
                // the stack.
                foreach (var potentialMasterMember in _members!)
                {
                    if (potentialMasterMember.Id == member.MasterMemberId)
                    {
                        members.Add(potentialMasterMember);
                        member = potentialMasterMember;
                        // Reset so that the master's chain starts fresh, as the first chain did.
                        idChecker = null;

                        // We found the master member, now look for spliced partners.
                        while (TryFindSplicedMember(member, idChecker, out var additionalMember))
                        {
                            members.Add(additionalMember);
                            idChecker = member.Id;
                            member = additionalMember;
                        }

                        break;
                    }
                }
            }

            return members;
        }

        /// <summary>
        /// See if there is a vertical web with rightmost extremity of the given ExtremityTypre.
        /// </summary>
        /// <param name="extremityType">Leftmost or Rightmost.</param>
        /// <param name="member">Member found.</param>
        /// <returns>Bool reflecting success.</returns>
        public bool FindEndVertical(ExtremityType extremityType, out Member? member)
        {
            // shouldReturn also marks that a candidate exists. The first vertical web seeds
            // xResult and member, and later ones replace them only when strictly further out, so
            // ties keep the earlier member.
            bool shouldReturn = false;
            var xResult = 0.0;
            member = null;
            foreach (var memberIn in _members!)
            {
                if (memberIn.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web && memberIn.IsVertical(includeCutLines: false))
                {
                    if (!shouldReturn)
                    {
                        xResult = memberIn.GetExtremity(extremityType).X;
                        member = memberIn;
                    }
                    else
                    {
                        var xResultLocal = memberIn.GetExtremity(extremityType).X;
                        // Only Leftmost and Rightmost are compared. For any other extremity type,
                        // the first vertical web found is returned.
                        if (extremityType == ExtremityType.Leftmost)
                        {
                            if (xResultLocal < xResult)
                            {
                                xResult = xResultLocal;
                                member = memberIn;
                            }
                        }
                        else if (extremityType == ExtremityType.Rightmost && xResultLocal > xResult)
                        {
                            xResult = xResultLocal;
                            member = memberIn;
                        }
                    }

                    shouldReturn = true;
                }
            }

            // True when at least one vertical web exists, in which case member is non-null.
            return shouldReturn;
        }

        /// <summary>
        /// Locate the verticals at the ends.
        /// Decide if they're really ends.
        /// Return to drawer for drawing info.
        /// </summary>
        /// <param name="rightSide">Bool determining side used.</param>
        /// <returns>A collection of one or two Vector2s.</returns>
        public LormeNix.Reporting.Utilities.MathHelper.Vector2Collection FindEndVerticals(bool rightSide)
        {
            // Both points start at the apex and only their X is changed, so each returned point
            // keeps the apex Y.
            LormeNix.Reporting.Utilities.MathHelper.Vector2 vector2 = _apex;
            LormeNix.Reporting.Utilities.MathHelper.Vector2 vector3 = _apex;
            var boolLeft = false;
            var boolRight = false;
            // The capacity is two, but each call takes only one branch of rightSide and can set
            // only one flag, so the collection holds zero or one point.
            LormeNix.Reporting.Utilities.MathHelper.Vector2Collection vector2Collection = new(2);
            foreach (var member in _members!)
            {
                if (member.MemberType == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.Web && member.IsVertical(includeCutLines: false))
                {
                    if (!rightSide)
                    {
                        // If the rightmost is to the left of Apex it can't be a right vertical, go find the leftmost.
                        var vector4 = member.GetExtremity(ExtremityType.Rightmost);
                        // A vertical web counts for the left side only when its whole extent is
                        // left of the apex. Example with apex X 100: webs spanning 20 to 25, 60 to
                        // 65 and 95 to 105 give X 20, and the last web is ignored because its
                        // rightmost X is past the apex.
                        if (vector4.X < _apex.X)
                        {
                            vector4 = member.GetExtremity(ExtremityType.Leftmost);
                            if (vector4.X < vector2.X)
                            {
                                vector2.X = vector4.X;
                                boolLeft = true;
                            }
                        }
                    }
                    else
                    {
                        // If the rightmost is at or to the right of Apex, keep the rightmost one.
                        var vector5 = member.GetExtremity(ExtremityType.Rightmost);
                        // The right side uses >= against both the apex and the current best, so a
                        // vertical whose rightmost X equals the apex X counts. Example with apex X
                        // 100: rightmost X values of 100, 140 and 120 set the flag and leave X at
                        // 140.
                        if (vector5.X >= _apex.X && vector5.X >= vector3.X)
                        {
                            vector3.X = vector5.X;
                            boolRight = true;
                        }
                    }
                }
            }

            if (boolLeft)
            {
                // Reached only for a left-side call that found a qualifying vertical.
                vector2Collection.Add(vector2);
            }

            if (boolRight)
            {
                vector2Collection.Add(vector3);
            }

            return vector2Collection;
        }

        /// <summary>
        /// Set the state of the bool for use when drawing strongback blocking.
        /// </summary>
        /// <param name="draw">Bool for drawing or not.</param>
        public void UpdateStrongbackBlockDrawStatus(bool draw)
        {
            // Overwrites the flag outright, so repeated calls keep only the last value.
            _drawStrongbackBlocks = draw;
        }
    }
}
