/*
 * Chooses which frame joints get a basic joint label and which member id each label shows, and
 * finds the exterior outline edge that belongs to a member. FindBasicJointLabels reads the shared
 * _joints and _options, filters joints by chord or web type for the requested dimension
 * orientation, can borrow a chord id from a joint sharing a member, and returns two parallel lists
 * ordered by heel X. SnapToExterior reads _members, _exteriorPolygon and _exteriorDescription,
 * where each description entry names the member owning the polygon vertex at the same index.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer.Configuration;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Shape : ILoggable
    {
        /// <summary>
        /// Fills labels and memberIds in step, so index k of memberIds is the text for the joint at
        /// index k of labels; both lists are sorted by the X of each joint's heel base point.
        /// </summary>
        public void FindBasicJointLabels(DimensionOrientation dimensionOrientation, out List<Joint> labels, out List<string> memberIds, bool showBearingJoint)
        {
            // Both outputs are created before any check, so a shape with no joints returns two
            // empty lists rather than nulls.
            labels = new List<Joint>();
            memberIds = new List<string>();

            if (_joints.Count > 0)
            {
                string memberId;
                LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType primaryCase = LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.TopChord;
                bool invertCaseFrame = false;
                bool top = false;

                // Orientations not named in any branch keep TopChord with no inversion;
                // MoveHeelJointLabelToTC flips the inversion in opposite directions for the top
                // and bottom chord cases.
                if (dimensionOrientation == DimensionOrientation.LeftConventional || dimensionOrientation == DimensionOrientation.BottomParallel ||
                    dimensionOrientation == DimensionOrientation.TopParallel || dimensionOrientation == DimensionOrientation.RightPerpendicular || dimensionOrientation == DimensionOrientation.LeftPerpendicular)
                {
                    primaryCase = LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.TopChord;
                    if (_options.MoveHeelJointLabelToTC)
                        invertCaseFrame = true;
                }
                else if (dimensionOrientation == DimensionOrientation.LeftInvertedConventional || dimensionOrientation == DimensionOrientation.RightInvertedConventional)
                {
                    primaryCase = LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.BottomChord;
                    if (!_options.MoveHeelJointLabelToTC)
                        invertCaseFrame = true;
                }
                else if (dimensionOrientation == DimensionOrientation.BothConventional)
                {
                    // In BothConventional mode, top makes the type test below accept joints that
                    // are neither top nor bottom chord, and skips the neighbour search.
                    primaryCase = default(LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType);
                    top = true;
                    invertCaseFrame = true;
                }
                foreach (Joint j in _joints)
                {
                    bool accept = false;
                    bool invertCase = invertCaseFrame;
                    bool match, found;

                    // For bottom chord labels, a joint that already yields a bottom chord id is
                    // type-tested with inversion on for this joint only.
                    if ((primaryCase == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.BottomChord) && !invertCase && TryFindMemberId(j, primaryCase, out memberId, out found) && found)
                        invertCase = true;

                    match = false;
                    // The return value goes into found and the out flag into match; both feed the
                    // accept and search steps below.
                    found = TryFindMemberId(j, primaryCase, out memberId, out match);

                    // A joint is accepted if it is off both chords in top mode, if it is of the
                    // primary chord type, or if it is a web with an id found while labelling the
                    // top chord.
                    if (top && !j.IsOfType(CutMemberType.TopChord, invertCase) && !j.IsOfType(CutMemberType.BottomChord, invertCase))
                    {
                        accept = true;
                    }
                    else if (j.IsOfType(primaryCase, invertCase))
                    {
                        accept = true;
                    }
                    else if ((primaryCase == CutMemberType.TopChord && found) && j.IsOfType(CutMemberType.Web, invertCase))
                    {
                        accept = true;
                    }
                    // && binds tighter than ||, so a vertical-web-dominant joint is checked even
                    // when not yet accepted, but the check can only clear accept, never set it.
                    if (accept && match || IsVerticalWebDominant(j))
                    {
                        Member member = null;
                        CutMemberType type = primaryCase;
                        // This overwrites memberId with the primary member's id, and that id is
                        // the one stored if the joint is kept.
                        j.FindPrimaryMember(out memberId, out type, out member);

                        if (type != primaryCase)
                        {
                            accept = false;
                        }
                    }
                    if (!showBearingJoint && j.IsOfStyle(JointType.Bearing))
                    {
                        accept = false;
                    }
                    if (accept && j.FoundPoints)
                    {
                        // Without an id of its own, a joint borrows the chord id of the nearest
                        // other chord joint that shares one of its members.
                        if (!found && !top)
                        {
                            List<KeyValuePair<string, Vector2>> candidates = new List<KeyValuePair<string, Vector2>>();
                            Vector2 pt;

                            foreach (Joint j2 in _joints)
                            {
                                if (j2 != j && (j2.IsOfType(CutMemberType.TopChord, invertCase) || j2.IsOfType(CutMemberType.BottomChord, invertCase)))
                                {
                                    string allMemberNames;
                                    j2.FindAllMemberNames(out allMemberNames);

                                    for (int i = 0; i < j.NumberOfMembers; i++)
                                    {
                                        string id = j.MemberIds[i];

                                        // IndexOf is a plain substring test, so an id that is part
                                        // of a longer name also counts as shared.
                                        if (allMemberNames.IndexOf(id) != -1)
                                        {
                                            if (allMemberNames.IndexOf("B") != -1 || allMemberNames.IndexOf("T") != -1)
                                            {
                                                string typeName = (primaryCase == CutMemberType.TopChord) ? "T" : "B";
                                                // The id runs from the first occurrence of the
                                                // letter to the next ':' or the end; for "W1:T2:B1"
                                                // with the top chord primary, origin is 3, end is 5,
                                                // giving "T2".
                                                int origin = allMemberNames.IndexOf(typeName);

                                                if (origin != -1)
                                                {
                                                    int end = allMemberNames.IndexOf(":", origin);
                                                    if (end == -1)
                                                        end = allMemberNames.Length;

                                                    string candidateId = allMemberNames.Substring(origin, end - origin);
                                                    candidates.Add(new KeyValuePair<string, Vector2>(candidateId, j2.FindBasePoint(FrameImageHelper.Settings.JointPoint.Heel)));
                                                }
                                                else
                                                {
                                                    // If the wanted letter is missing, the opposite
                                                    // chord's id is taken; the prefix check after the
                                                    // nearest pick then rejects it if it wins.
                                                    typeName = (primaryCase == CutMemberType.TopChord) ? "B" : "T";
                                                    origin = allMemberNames.IndexOf(typeName);

                                                    if (origin != -1)
                                                    {
                                                        int end = allMemberNames.IndexOf(":", origin);
                                                        if (end == -1)
                                                            end = allMemberNames.Length;

                                                        string candidateId = allMemberNames.Substring(origin, end - origin);
                                                        candidates.Add(new KeyValuePair<string, Vector2>(candidateId, j2.FindBasePoint(FrameImageHelper.Settings.JointPoint.Heel)));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            memberId = string.Empty;
                            pt = Vector2.Origin;

                            foreach (KeyValuePair<string, Vector2> pair in candidates)
                            {
                                Vector2 refP = j.FindBasePoint(FrameImageHelper.Settings.JointPoint.Heel);

                                // The empty memberId makes the first candidate always win; after
                                // that only a strictly shorter heel-to-heel distance replaces it,
                                // so ties keep the earlier candidate.
                                if (string.IsNullOrEmpty(memberId) || Legacy.GetDistPointPoint(refP, pair.Value) < Legacy.GetDistPointPoint(refP, pt))
                                {
                                    memberId = pair.Key;
                                    pt = pair.Value;
                                    found = true;
                                }
                            }

                            if (found)
                            {
                                // The chosen id must start with the primary chord's letter, or the
                                // joint gets no label.
                                if ((primaryCase == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.TopChord && !memberId.StartsWith("T")) ||
                                    (primaryCase == LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.BottomChord && !memberId.StartsWith("B")))
                                {
                                    found = false;
                                }
                            }
                        }

                        if (found)
                        {
                            bool added = false;
                            Vector2 p = j.FindBasePoint(FrameImageHelper.Settings.JointPoint.Heel);

                            // Inserting before the first label with a larger heel X keeps both
                            // lists sorted; a joint with an equal X goes after those already
                            // present.
                            for (int i = 0; i < labels.Count; i++)
                            {
                                if (labels[i].FindBasePoint(FrameImageHelper.Settings.JointPoint.Heel).X > p.X)
                                {
                                    added = true;
                                    labels.Insert(i, j);
                                    memberIds.Insert(i, memberId);
                                    break;
                                }
                            }
                            if (!added)
                            {
                                labels.Add(j);
                                memberIds.Add(memberId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for two consecutive exterior vertices both tagged with the member and returns the
        /// line through them; false with a default line when none forms a valid line.
        /// </summary>
        public bool SnapToExterior(string memberId, out LineEquation2 line)
        {
            line = default(LineEquation2);
            // A master member id is swapped for the id of a member that lists it as master; if
            // several do, the last one in _members wins.
            foreach (Member member in _members)
            {
                if (member.MasterMemberId == memberId)
                {
                    memberId = member.Id;
                }
            }
            int i = 0;
            while (i < _exteriorPolygon.Count)
            {
                Vector2 p = _exteriorPolygon[i];
                string mId = _exteriorDescription[i++];

                // The edge from the last vertex back to the first is never tried, because a match
                // needs a following vertex in the list.
                if (string.Compare(mId, memberId, true) == 0 && i < _exteriorPolygon.Count)
                {
                    Vector2 pp = _exteriorPolygon[i];
                    // i is not advanced again, so a failed pair restarts at pp and the edge
                    // starting at pp is still tried.
                    mId = _exteriorDescription[i];

                    // A positive result from CalcLinePointPoint2 is taken as a usable line;
                    // otherwise the scan goes on from pp.
                    if (string.Compare(mId, memberId, true) == 0 && Legacy.CalcLinePointPoint2(ref line, p, pp) > 0)
                    {
                        return true;
                    }
                }
            }
            // Failed attempts may have written into line through the ref argument, so it is reset
            // before reporting failure.
            line = default(LineEquation2);
            return false;
        }
    }
}
