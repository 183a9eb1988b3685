using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Tolerance = LormeNix.Reporting.Utilities.MathHelper.Tolerance;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Shape : ILoggable
    {

        /// <summary>
        /// A comparison class to be able to sort Member (Polygons) on the LeftMost extremity.
        /// </summary>
        private class MemberPolygonComparator : IComparer<Member>
        {
            /// <summary>
            /// Members whose leftmost X values lie within 0.5 of each other compare equal, so their
            /// order after a sort is not fixed. Because of this tolerance the ordering is not
            /// transitive, for example 0.0, 0.4 and 0.8.
            /// </summary>
            public int Compare(Member lhs, Member rhs)
            {
                // The second argument of true is passed to GetExtremity here, while the beam
                // pocket code passes false or takes the default, so these X values can differ from
                // those used for gap testing.
                double lx = lhs.GetExtremity(ExtremityType.Leftmost, true).X;
                double rx = rhs.GetExtremity(ExtremityType.Leftmost, true).X;

                if (Tolerance.IsNearEqual(lx, rx, 0.5))
                {
                    return 0;
                }

                return (lx < rx) ? -1 : 1;
            }

            public static readonly MemberPolygonComparator Instance = new MemberPolygonComparator();
        }

        /// <summary>
        /// A comparison class to be able to sort MemberPolygon's on one extremity along
        /// the X axis.
        /// </summary>
        private class MemberPointComparator : IComparer<PointMember>
        {
            public int Compare(PointMember lhs, PointMember rhs)
            {
                // Points within 1.0 of each other are treated as one location, and only the member
                // line then breaks the tie.
                if (lhs.Point.IsNearEqual(rhs.Point, 1.0))
                {
                    // If either member has no found lines, two coincident points compare equal,
                    // even when the members differ.
                    if (lhs.Member.HasFoundLines && rhs.Member.HasFoundLines)
                    {
                        // Only the second member line (index 1) is compared, so MemberLines must
                        // hold at least two entries whenever HasFoundLines is true.
                        LineEquation2 lhsM = lhs.Member.MemberLines[1].Line;
                        LineEquation2 rhsM = rhs.Member.MemberLines[1].Line;

                        // Lines are ordered by Distance first, then by Beta, then by Alpha, each
                        // within 0.01, so two members lying along the same line still group
                        // together.
                        if (Tolerance.IsNearEqual(lhsM.Distance, rhsM.Distance, 0.01))
                        {
                            if (Tolerance.IsNearEqual(lhsM.Beta, rhsM.Beta, 0.01))
                            {
                                if (Tolerance.IsNearEqual(lhsM.Alpha, rhsM.Alpha, 0.01))
                                {
                                    return 0;
                                }

                                return (lhsM.Alpha < rhsM.Alpha) ? -1 : 1;
                            }

                            return (lhsM.Beta < rhsM.Beta) ? -1 : 1;
                        }

                        return (lhsM.Distance < rhsM.Distance) ? -1 : 1;
                    }

                    return 0;
                }

                // Once X is near-equal, this branch never returns 0, so two points with the same Y
                // compare as 1 both ways. Sorting stays deterministic only when the inputs differ.
                if (Tolerance.IsNearEqual(lhs.Point.X, rhs.Point.X, 1.0))
                {
                    return (lhs.Point.Y < rhs.Point.Y) ? -1 : 1;
                }

                return (lhs.Point.X < rhs.Point.X) ? -1 : 1;
            }

            public static readonly MemberPointComparator Instance = new MemberPointComparator();
        }

        /// <summary>
        /// A comparator to determine whether one point comes before another point.
        /// </summary>
        private class MemberEndComparator : IComparer<PointMember>
        {
            /// <summary>
            /// This method is virtual so the grouped variant can add an Id tiebreak. The base
            /// comparison returns 0 only when X is near-equal and Y is equal.
            /// </summary>
            public virtual int Compare(PointMember lhs, PointMember rhs)
            {
                if (Tolerance.IsNearEqual(lhs.Point.X, rhs.Point.X, 1.0))
                {
                    if (lhs.Point.Y == rhs.Point.Y)
                    {
                        return 0;
                    }

                    return (lhs.Point.Y < rhs.Point.Y) ? -1 : 1;
                }

                return (lhs.Point.X < rhs.Point.X) ? -1 : 1;
            }

            public static readonly MemberEndComparator Instance = new MemberEndComparator();
        }

        /// <summary>
        /// A comparison class that will compare endpoints and if they
        /// are identical, it will use the Id of the member to determine
        /// the relative position so they can be properlhs grouped by
        /// members.
        /// </summary>
        private class GroupedMemberEndComparator : MemberEndComparator
        {
            public override int Compare(PointMember lhs, PointMember rhs)
            {
                // The base Compare returns 0 for points with near-equal X and equal Y, and this
                // Id tiebreak then orders them.
                int comparison = base.Compare(lhs, rhs);

                if (comparison == 0)
                {
                    //  they are identical, so now we use the Ids to order them
                    comparison = String.Compare(lhs.Member.Id, rhs.Member.Id);
                }

                return comparison;
            }

            public static readonly GroupedMemberEndComparator Instance = new GroupedMemberEndComparator();
        }

        /// <summary>
        /// A structure that can hold basic information about ends that are vertical for a
        /// member.
        /// </summary>
        private struct EndVerticalInfo
        {
            #region Fields

            /// <summary>
            /// A plain value struct; copies taken from collections must be written back for a
            /// change to persist.
            /// </summary>
            private string _memberId;
            private Vector2 _edgePoint;
            private ExternalEdge _edgeType;

            #endregion

            #region Properties

            public string MemberId
            {
                get {
                    return _memberId;
                }

                set {
                    _memberId = value;
                }
            }

            public Vector2 EdgePoint
            {
                get {
                    return _edgePoint;
                }

                set {
                    _edgePoint = value;
                }
            }

            public ExternalEdge EdgeType
            {
                get {
                    return _edgeType;
                }

                set {
                    _edgeType = value;
                }
            }

            #endregion

            #region Construction

            /// <summary>
            /// Create a structure that represents information about termination points of vertical members.
            /// </summary>
            /// <param name="memberId">The identifier for the member.</param>
            /// <param name="edgePoint">The location of the termination.</param>
            /// <param name="edgeType">The edge where the point is located.</param>
            public EndVerticalInfo(string memberId, Vector2 edgePoint, ExternalEdge edgeType)
            {
                _memberId = memberId;
                _edgePoint = edgePoint;
                _edgeType = edgeType;
            }

            #endregion
        }

        /// <summary>
        /// An internal class that holds information about a screw that is located in a
        /// cluster.
        /// </summary>
        internal class ScrewInfo : ILoggable
        {
            private int _numberOfScrews;

            /// <summary>
            /// The identifier for the member where the screw is located.
            /// </summary>
            private string _memberId;

            /// <summary>
            /// The identifier of the joint where the ScrewInfo is located.
            /// </summary>
            private int _jointNumber;

            /// <summary>
            /// The location of the point (in the online viewer the location is represented as
            /// (0,0) at the Board Bottom Left Corner).
            /// </summary>
            private Vector2 _position;

            /// <summary>
            /// Get/Set the number of screws that are recommended for the cluster.
            /// </summary>
            public int NumberOfScrews
            {
                get => _numberOfScrews;

                set => _numberOfScrews = value;
            }

            public string MemberId
            {
                get => _memberId;

                set => _memberId = value;
            }

            public int JointNumber
            {
                get => _jointNumber;

                set => _jointNumber = value;
            }

            public Vector2 Position
            {
                get => _position;

                set => _position = value;
            }

            /// <summary>
            /// Uses the invariant culture with a two-digit joint number, so for joint 7 the log
            /// reads "M1 (Joint 07)" on any locale.
            /// </summary>
            public string LogId => String.Format(CultureInfo.InvariantCulture,
                "{0} (Joint {1:D2})", _memberId, JointNumber);

            public string ObjectType => "Joint Screws";

            /// <summary>
            /// Only the position and the screw count are logged; the member and joint appear
            /// through LogId.
            /// </summary>
            public void DumpState(Log output)
            {
                output.WritePositionField("Position", _position);
                output.WriteIntField("Screw Count", _numberOfScrews);
            }
        }

        /// <summary>
        /// Represents a line created for adding details to an outline.  The segment includes comments on external
        /// routing.
        /// </summary>
        internal struct OutlineSegment
        {
            /// <summary>
            /// The line start point.
            /// </summary>
            private Vector2 _start;

            /// <summary>
            /// The line end point.
            /// </summary>
            private Vector2 _end;

            /// <summary>
            /// The member where the segment originates.
            /// </summary>
            private Member _member;

            /// <summary>
            /// Where the segment starts from (in the online viewer the location is represented as (0,0)
            /// at the Board Bottom Left Corner).
            /// </summary>
            public Vector2 Start
            {
                get => _start;

                set => _start = value;
            }

            /// <summary>
            /// Where the segment ends (in the online viewer the location is represented as (0,0) at
            /// the Board Bottom Left Corner).
            /// </summary>
            public Vector2 End
            {
                get => _end;

                set => _end = value;
            }

            /// <summary>
            /// The member where the segment originated
            /// </summary>
            public Member Member
            {
                get => _member;

                set => _member = value;
            }
        }

        /// <summary>
        /// An internal class that can hold information regarding errors in datasets that indicate an error.  This isn't
        /// used in WCConvert at this point.
        /// </summary>
        internal class Accident : ILoggable
        {
            /// <summary>
            /// The polygon points where the accident was detected.
            /// </summary>
            private Vector2Collection _polygonPoints;

            /// <summary>
            /// The member where the accident occurred.
            /// </summary>
            private string _memberId;

            /// <summary>
            /// Obtained by joining member-Polygon points in clockwise order foll. by lapply-Polygon(clockwise
            /// order) + point cordinates of points on lapply with cordinates matching points on truss will be
            /// joined to get  Checking polygon which allows us to determine if a point is in the truss(1 pixel
            /// away from the edge inward) or out of the truss
            /// </summary>
            public Vector2Collection PolygonPoints
            {
                get => _polygonPoints;

                set => _polygonPoints = value;
            }

            public string MemberId
            {
                get => _memberId;

                set => _memberId = value;
            }

            /// <summary>
            /// Starts with an empty polygon and an empty Id so that DumpState and LogId never see
            /// null.
            /// </summary>
            public Accident()
            {
                _polygonPoints = new Vector2Collection();
                _memberId = string.Empty;
            }

            public string LogId => _memberId;

            public string ObjectType => "Accident";

            public void DumpState(Log output) => output.WriteVerticies("Polygon", _polygonPoints);
        }

        /// <summary>
        /// Handle internal match documentation
        /// </summary>
        /// <param name="output">output stream</param>
        public void DumpState(Log output)
        {
            output.WritePositionField("Apex", _apex);
            output.WritePositionField("Lower Apex", _lowerApex);
            output.LogState("Members", _members);
            output.LogState("Posi Members", _posiMembers);
            output.LogState("Pretend Members", _pretendMembers);
            output.LogState("Pretend Posi Members", _pretendPosiMembers);
            output.LogState("Joints", _joints);

            // The fields below are written only in verbose mode, keeping the default log limited
            // to geometry and joints.
            if (output.Options.IsVerbose)
            {
                output.WriteBoolField("Use Variant Labels", _useVariantLabels);
                output.WritePaperSizeField("Screw Text Size", _screwTextSize);
                output.WriteBoolField("Invert Member Type", _isInvertedMemberType);
                output.LogState(_outline);
                output.WriteBoolField("Use External Polygon", _useExternalPolygon);
                output.WriteVerticies("Exterior Polygon", _exteriorPolygon);
                output.WriteCollection("Exterior Description", string.Empty, _exteriorDescription);
                output.LogState("Joint Screws", _jointScrews);
                output.LogState("Scab Connections", _scabConnections);
                output.LogState("Moment Connections", _momentConnections);
                output.WriteCollection("Bearings by JointID", string.Empty, _bearingPolygonMap);
                output.LogState("Notches", _notches);
                output.LogState("Accidents", _accidents);
                output.LogState("Nail Clusters", _nailClusters);
                output.WriteBoolField("Show Strongbacks", _drawStrongbackBlocks);
                output.WriteEnumField("Shape Definition", _shapeDefinition);
                output.WriteCollection("Shapes by Part", string.Empty, _shapeDefinitions);
                output.WriteAngleField("Angle", _angle);
                output.LogState("Member Text", _memberTexts);
                output.LogState("Member Text Settings", _memberTextSettings);

                // The outline segments may never be built, so this block is skipped when the list
                // is null or empty.
                if (_outlineSegments != null && _outlineSegments.Count > 0)
                {
                    output.WriteLine("BEGIN Outline Segments");
                    foreach (OutlineSegment segment in _outlineSegments)
                    {
                        output.WriteLineSegmentField($"\t{segment.Member}", segment.Start, segment.End);
                    }

                    output.WriteLine("END Outline Segments");
                }

                output.WriteRectangleField("Zoom Rectangle", _zoomRectangle);
                output.WriteRectangleField("Clip Rectangle", _clipRectangle);
            }
        }

        #region ILoggable Interface

        public string LogId => "Main Shape";

        public string ObjectType => "Shape";

        #endregion

        /// <summary>
        /// Create appropriate Member Text settings, then determine the size of the bounding box and create a polygon for
        /// it.
        /// </summary>
        /// <param name="member">The member definition to use to create text.</param>
        /// <param name="output">Output options and handler.</param>
        /// <param name="drawVariantText"> indicating we want to draw text option</param>
        /// <param name="suppressStackText">A flag for whether or not to suppress this label since it is a stacked member.</param>
        /// <param name="jointId">The joint point that is attached to the screw.A value less than 1 indicates it is not a joint screw.</param>
        private void CreateMemberText(Member member, OutputContext output, bool drawVariantText, bool suppressStackText, int jointId)
        {
            // The label for a member is suppressed when the first matching rule applies: stacked
            // non-master members, then front scabs, back scabs, hidden types, and finally members
            // outside the requested joint.
            MemberTypeSpecialization memberTypeSpecialization = FindMemberTypeSpecialization(member);

            bool hideTitleText = false;

            // Only a stacked member that names a master is hidden, so the master keeps the single
            // shared label.
            if (suppressStackText && member.IsStacked && !string.IsNullOrEmpty(member.MasterMemberId))
            {
                //  This is to not draw multiple labels because we're stacked
                hideTitleText = true;
            }
            else if (memberTypeSpecialization == MemberTypeSpecialization.FrontScab && _options.SuppressFrontScabLabel)
            {
                hideTitleText = true;
            }
            else if (memberTypeSpecialization == MemberTypeSpecialization.BackScab && _options.SuppressBackScabLabel)
            {
                hideTitleText = true;
            }
            else if (SuppressMemberLabelForType(member, _options.ShowMemberText))
            {
                hideTitleText = true;
            }
            else if (jointId > 0 && !IsMemberPartOfJoint(member, jointId))
            {
                hideTitleText = true;
            }

            // ShowOddSizedMembers overrides every suppression above, so a label is still built
            // when hideTitleText is true.
            if (!hideTitleText || _options.ShowOddSizedMembers)
            {
                MemberTextSettings settings;
                // With more than one settings entry, a specialised entry is looked up and cloned
                // so that the changes made below do not alter the shared instance. The lookup can
                // return null, and null is passed on.
                if (_memberTextSettings.Count > 1)
                {
                    settings = FindMemberTextSettings(member, memberTypeSpecialization);
                    if (settings != null)
                    {
                        settings = ((ICloneable)settings).Clone() as MemberTextSettings;
                    }
                }
                else
                {
                    // A single entry means the shared default is cloned too, so the settings
                    // changes made by CalculateMemberTextString do not carry over to later members.
                    settings = ((ICloneable)DefaultMemberTextSettings).Clone() as MemberTextSettings;
                }

                string text = string.Empty;
                CalculateMemberTextString(member, out text, ref settings);

                ImageTextSettings imageSettings;
                // Joint screw labels (jointId of 1 or more) ask for optimised placement.
                bool optimize = jointId > 0;
                // The text is passed by ref, so the placement step may rewrite it, and the
                // duplicate check below uses the rewritten text.
                CreateMemberText(output, drawVariantText, suppressStackText, optimize, settings, member, ref text, out imageSettings);

                // Variant text is only measured and never stored. A duplicate label is dropped
                // only when HideDuplicateLabels is set; IsNewMemberLabel also records the key as
                // seen.
                if (!drawVariantText && (!settings.HideDuplicateLabels || IsNewMemberLabel(member, text)))
                {
                    MemberText memberText = new MemberText();
                    // RefId is based on 1 and equals the list position plus one, as long as
                    // entries are only appended.
                    memberText.RefId = _memberTexts.Count + 1;
                    memberText.Text = text;
                    memberText.InitialiseImageSettings(imageSettings);
                    memberText.UpdatePolygon(member);
                    // Posi material has its own opacity setting.
                    memberText.IsOpaque = member.IsMaterialPosi ? _options.PosiStrutMemberTextOpaque : _options.MemberTextOpaque;
                    _memberTexts.Add(memberText);
                }
            }
        }

        /// <summary>
        /// For plan diagrams we differentiate the left and right most members indicating how they will be mounted
        /// in the field.
        /// </summary>
        /// <param name="leftMemberId">Outbound parameter.  Identifier of the member that is left most. </param>
        /// <param name="rightMemberId">Outbound parameter.  Identifier of the member that is right most.</param>
        private void CalculatePlanEndMembers(out string leftMemberId, out string rightMemberId)
        {
            leftMemberId = string.Empty;
            rightMemberId = string.Empty;

            // With exactly one member, both Ids stay empty, so that member is labelled Inside
            // rather than as an end.
            if (_members.Count != 1)
            {
                // Despite the names, these hold X coordinates and not areas.
                double minArea = double.MaxValue;
                double maxArea = double.MinValue;

                foreach (Member member in _members)
                {
                    double memberX = member.GetExtremity(ExtremityType.Leftmost).X;
                    // Strict comparisons mean that when two members tie on X, the first one in
                    // _members wins.
                    if (memberX < minArea)
                    {
                        leftMemberId = member.Id;
                        minArea = memberX;
                    }

                    // The same member can be both leftmost and rightmost, in which case the left
                    // branch in CalculatePlanMemberTextString takes precedence.
                    memberX = member.GetExtremity(ExtremityType.Rightmost).X;
                    if (memberX > maxArea)
                    {
                        rightMemberId = member.Id;
                        maxArea = memberX;
                    }
                }
            }
        }


        /// <summary>
        /// Create appropriate Member Text settings for a diagram PLAN, then determine the size of the bounding box and create a polygon for
        /// it.
        /// </summary>
        /// <param name="member">The member definition to use to create text.</param>
        /// <param name="output">Output options and handler.</param>
        /// <param name="leftMemberId">Identifier of the member that is left most.</param>
        /// <param name="rightMemberId">Identifier of the member that is right most.</param>
        private void CreatePlanMemberText(Member member, OutputContext output, string leftMemberId, string rightMemberId)
        {
            MemberTextSettings settings;
            if (_memberTextSettings.Count > 1)
            {
                settings = FindMemberTextSettings(member, FindMemberTypeSpecialization(member));
                if (settings != null)
                {
                    // The settings are cloned because Location and ShowMemberLabel are overwritten
                    // for each member in CalculatePlanMemberTextString.
                    settings = ((ICloneable)settings).Clone() as MemberTextSettings;
                }
            }
            else
            {
                settings = ((ICloneable)DefaultMemberTextSettings).Clone() as MemberTextSettings;
            }

            string text = string.Empty;
            CalculatePlanMemberTextString(member, leftMemberId, rightMemberId, out text, ref settings);

            ImageTextSettings imageSettings;
            CreatePlanMemberText(output, settings, member, text, out imageSettings);

            // Plan labels are never removed as duplicates and always use the non-posi opacity.
            MemberText memberText = new MemberText();
            memberText.RefId = _memberTexts.Count + 1;
            memberText.Text = text;
            memberText.InitialiseImageSettings(imageSettings);
            memberText.UpdatePolygon(member);
            memberText.IsOpaque = _options.MemberTextOpaque;
            _memberTexts.Add(memberText);
        }




        /// <summary>
        /// Calculate the text string for a member in a PLAN diagram.  This adds identifiers to the left and
        /// right most member information.
        /// </summary>
        /// <param name="member">The member definition to use to create text.</param>
        /// <param name="leftMemberId">Identifier of the member that is left most.</param>
        /// <param name="rightMemberId">Identifier of the member that is right most.</param>
        /// <param name="text">The text to be displayed with the member. (Output)</param>
        /// <param name="settings">The rendering settings for the member title (and the member). (In / Out)</param>
        private void CalculatePlanMemberTextString(Member member, string leftMemberId, string rightMemberId, out string text, ref MemberTextSettings settings)
        {
            // This is set on a per-member copy of the settings, so it does not carry over to
            // later members.
            if (string.IsNullOrEmpty(member.Label))
            {
                //  don't display it if it has no Label, even if the settings say so
                settings.ShowMemberLabel = false;
            }

            bool isLeft = false;
            bool isRight = false;
            StringBuilder builder = new StringBuilder();

            // Empty Ids never match a real member Id, so all members fall to Inside when no ends
            // were found.
            if (member.Id == leftMemberId)
            {
                isLeft = true;
                settings.Location = MemberTextLocation.Left;
            }
            else if (member.Id == rightMemberId)
            {
                isRight = true;
                settings.Location = MemberTextLocation.Right;
            }
            else
            {
                settings.Location = MemberTextLocation.Inside;
            }

            // End members are padded with two spaces on their outer side. For example, the
            // leftmost member gives "  A1  2x4 SPF".
            if (isLeft)
            {
                builder.Append("  ");
            }

            if (settings.ShowMemberLabel)
            {
                builder.Append(member.Label);
                builder.Append("  ");
            }

            builder.Append(member.Size);

            builder.Append(" ");
            builder.Append(member.Grade);

            //  add extra space at the end
            if (isRight)
            {
                builder.Append("  ");
            }

            text = builder.ToString();
        }


        /// <summary>
        /// Create the title text for the plan
        /// </summary>
        /// <param name="output">Output options and handler.</param>
        /// <param name="settings">The rendering settings for the member title (and the member). (In / Out)</param>
        /// <param name="member">The member definition to use to create text.</param>
        /// <param name="text">text for which we are offsetting</param>
        /// <param name="imageSettings">Output Image Settings</param>
        private void CreatePlanMemberText(OutputContext output, MemberTextSettings settings, Member member, string text, out ImageTextSettings imageSettings)
        {
            imageSettings = new ImageTextSettings();
            // Plan labels are always horizontal, whatever the direction of the member.
            imageSettings.Angle = 0.0;
            imageSettings.TextSize = settings.TextSize;
            
            CalculateTextLocationInside(output, member, text, settings,
                out imageSettings.Flag, out imageSettings.Location);
        }


        /// <summary>
        /// Calculate whether the text for the member has been seen before.
        /// This prevents us from rendering the width of individual members that are identical to ones that
        /// have already been drawn.  So the top two members should only show 100 in the following case
        /// of 100 200 100.
        /// </summary>
        /// <param name="member">The member that will be rendered.</param>
        /// <param name="text">The calculated text for the member.</param>
        private bool IsNewMemberLabel(Member member, string text)
        {
            // The set is created lazily, so it persists across calls until it is cleared
            // elsewhere.
            if (_memberLabelsSeen == null)
            {
                _memberLabelsSeen = new HashSet<string>();
            }

            // The key includes the member type, so identical text on chords and webs is still
            // shown once per type, for example "Web:2x4 SPF".
            string key = $"{member.MemberType}:{text}";
            if (!_memberLabelsSeen.Contains(key))
            {
                _memberLabelsSeen.Add(key);
                return true;
            }

            return false;
        }

        /// <summary>
        /// If the text is "outside" and the height of the text is greater than the
        /// offset, then the offset should be the size of the number of lines in the
        /// text that is being displayed.
        /// </summary>
        /// <param name="initialOffset">The initial offset for the text.</param>
        /// <param name="memberTextSettings">The text settings.</param>
        /// <returns>The revised offset for the text that is being displayed.</returns>
        private double UpdateOffset(double initialOffset, MemberTextSettings memberTextSettings)
        {
            // Outside text is pushed at least one text height away. For example, an offset of 2
            // with TextSize 8 gives 8.
            return memberTextSettings.IsInside
                 ? initialOffset
                 : System.Math.Max(initialOffset, memberTextSettings.TextSize);
        }

        /// <summary>
        /// Determine if the testExtremity is more to the left or
        /// bottom.
        /// </summary>
        /// <param name="extremityType">Which direction to compare.</param>
        /// <param name="testExtremity">A point that is to be tested.</param>
        /// <param name="currentExtremity">point most to the left and bottom.</param>
        private static void UpdateExtremity(ExtremityType extremityType,
                                            Vector2 testExtremity,
                                            ref Vector2 currentExtremity)
        {
            switch (extremityType)
            {
                case ExtremityType.Leftmost:
                {
                    // Leftmost and Rightmost break ties within 0.1 on X by taking the smaller Y.
                    // Topmost treats a smaller Y as higher, which implies Y grows downward.
                    if (testExtremity.X < currentExtremity.X)
                    {
                        currentExtremity = testExtremity;
                    }
                    else if (Tolerance.IsNearEqual(testExtremity.X, currentExtremity.X, 0.1) &&
                             testExtremity.Y < currentExtremity.Y)
                        {
                            currentExtremity = testExtremity;
                        }
                }
                break;

                case ExtremityType.Topmost:
                {
                    if (testExtremity.Y < currentExtremity.Y)
                    {
                        currentExtremity = testExtremity;
                    }
                }
                break;
                case ExtremityType.Rightmost:
                {
                    if (testExtremity.X > currentExtremity.X)
                    {
                        currentExtremity = testExtremity;
                    }
                    else if (Tolerance.IsNearEqual(testExtremity.X, currentExtremity.X, 0.1) &&
                             testExtremity.Y < currentExtremity.Y)
                        {
                            currentExtremity = testExtremity;
                        }
                }
                break;

                case ExtremityType.Bottommost:
                {
                    if (testExtremity.Y > currentExtremity.Y)
                    {
                        currentExtremity = testExtremity;
                    }
                }
                break;

                default:
                {
                    // An unknown extremity type resets the result to the origin rather than
                    // leaving it unchanged.
                    currentExtremity = Vector2.Origin;
                }
                break;
            }
        }

        /// <summary>
        /// Evaluate the truss members for beanm pockets.  A beam pocket is a space between two support points.
        /// </summary>
        /// <remarks>
        /// This version assumes that the specification of the threshold for the beam pocket gap and the candidate
        /// member are handles.
        ///
        /// Candidate members are the lowest chords, or bottom chords where columns are used to support bearing locations.
        ///
        /// Beam pockets are used for truss designs where the bearing locations are not supported, and where we do not
        /// want to suggest that the truss bearings are supported.
        ///
        /// This was requested by the WA office for pieces of equipment where the bearings and support columns are
        /// incompatible and shouldn't be used to give the impression the bearings are supported, but rather just to
        /// show the bearings are not supported.
        /// </remarks>
        private void FindBeamPockets()
        {
            // The list is recreated on every call, so earlier pockets are discarded even when the
            // call returns early.
            _beamPockets = new System.Collections.Generic.List<BeamPocket>();

            //SORT MEMBER COLLECTION
            List<Member> candidateMembers = new List<Member>();
            // The sentinels stay at MaxValue and MinValue when there are no supports or bearings,
            // and the end-gap tests below then fail.
            double minSupportX = double.MaxValue;
            double maxSupportX = double.MinValue;
            double minBearingX = double.MaxValue;
            double maxBearingX = double.MinValue;

            foreach (Member member in _members)
            {
                //  record all the supports, not just candidates
                if (member.MemberType == CutMemberType.Support)
                {
                    minSupportX = Math.Min(minSupportX, member.GetExtremity(ExtremityType.Leftmost).X);
                    maxSupportX = Math.Max(maxSupportX, member.GetExtremity(ExtremityType.Rightmost).X);
                }
                else if (member.MemberType == CutMemberType.Bearing)
                {
                    minBearingX = Math.Min(minBearingX, member.GetExtremity(ExtremityType.Leftmost).X);
                    maxBearingX = Math.Max(maxBearingX, member.GetExtremity(ExtremityType.Rightmost).X);
                }
                
                if (BeamPocket.IsCandidateMember(this, member))
                {
                    candidateMembers.Add(member);
                }
            }

            if (candidateMembers.Count < 1)
            {
                //  no candidates for beam pockets.
                return;
            }

            if (candidateMembers.Count > 1)
            {
                //  sort members from left to right to simplify gap testing
                candidateMembers.Sort(Member.CompareByX);
            }

            Member firstMember = candidateMembers[0];
            double firstLeftmost = firstMember.GetExtremity(ExtremityType.Leftmost).X;
            // A left end pocket needs both a support and a bearing to start more than 0.01 left of
            // the first candidate. The pocket spans from the leftmost of those to the candidate.
            if (Tolerance.IsLessThan(minSupportX, firstLeftmost, 0.01) && Tolerance.IsLessThan(minBearingX, firstLeftmost, 0.01))
            {
                double leftEdge = Math.Min(minSupportX, minBearingX);
                List<Member> innerMembers;
                if (CheckBeamPocketCandidateGap(leftEdge, firstLeftmost, candidateMembers, out innerMembers))
                {
                    double containedBearingHeight = BeamPocketContainedBearingHeight(leftEdge, firstLeftmost);
                    // A null left member marks a pocket open on the left end; a null right member
                    // below marks one open on the right.
                    _beamPockets.Add(new BeamPocket(null, firstMember, innerMembers, containedBearingHeight, this));
                }
            }

            // Adjacent sorted candidates that touch within 0.01 are not gaps. Overlapping
            // candidates give a negative gap, which the minimum gap check rejects when
            // BeamPocketGapMin is positive.
            for (int i = 0; i < candidateMembers.Count - 1; ++i)
            {
                Member leftMember = candidateMembers[i];
                Member rightMember = candidateMembers[i+1];
                // These use the false variant of GetExtremity, while the end checks use the
                // default, so the two edges may be measured differently.
                double leftRightmost = leftMember.GetExtremity(ExtremityType.Rightmost, false).X;
                double rightLeftmost = rightMember.GetExtremity(ExtremityType.Leftmost, false).X;
                if (!Tolerance.IsNearEqual(leftRightmost, rightLeftmost, 0.01))
                {
                    List<Member> innerMembers;
                    if (CheckBeamPocketCandidateGap(leftRightmost, rightLeftmost, candidateMembers, out innerMembers))
                    {
                        double containedBearingHeight = BeamPocketContainedBearingHeight(leftRightmost, rightLeftmost);
                        _beamPockets.Add(new BeamPocket(leftMember, rightMember, innerMembers, containedBearingHeight, this));
                    }
                }
            }

            Member lastMember = candidateMembers[candidateMembers.Count - 1];
            double lastRightmost = lastMember.GetExtremity(ExtremityType.Rightmost).X;
            if (Tolerance.IsLessThan(lastRightmost, maxSupportX, 0.01) && Tolerance.IsLessThan(lastRightmost, maxBearingX, 0.01))
            {
                double rightEdge = Math.Max(maxSupportX, maxBearingX);
                List<Member> innerMembers;
                if (CheckBeamPocketCandidateGap(lastRightmost, rightEdge, candidateMembers, out innerMembers))
                {
                    double containedBearingHeight = BeamPocketContainedBearingHeight(lastRightmost, rightEdge);
                    _beamPockets.Add(new BeamPocket(lastMember, null, innerMembers, containedBearingHeight, this));
                }
            }
        }

        /// <summary>
        /// Check all members that are either above the bearing gap, or contained within the gap to determine if
        /// the space is a candidate for creating a beam pocket.
        /// </summary>
        /// <param name="leftEdge">The left edge of the beam opening.</param>
        /// <param name="rightEdge">The right edge of the beam opening.</param>
        /// <param name="candidateMembers">A list of all the candidate members.</param>
        /// <param name="innerMembers">List of members that are present within the determined beam pocket - this may be
        /// null.</param>
        /// <returns>The appropriate value for determining whether the bearing gap meets criteria for a beam pocket.</returns>
        private bool CheckBeamPocketCandidateGap(double leftEdge, double rightEdge, List<Member> candidateMembers, out List<Member> innerMembers)
        {
            innerMembers = null;

            // A BeamPocketGapMax of 0 or less, within 0.1, means there is no upper limit.
            double gap = rightEdge - leftEdge;
            if (Tolerance.IsLessThan(gap, _options.BeamPocketGapMin, 0.1) ||
                (Tolerance.IsGreaterThan(_options.BeamPocketGapMax, 0.0, 0.1) &&
                 Tolerance.IsGreaterThan(gap, _options.BeamPocketGapMax, 0.1)))
            {
                return false;
            }

            bool commonMemberBearsOnBeam = true;

            //  Find the "inner" members - if they are vertical, then they are ok to cross the beam pocket area.
            foreach (Member member in _members)
            {
                // Candidates themselves are never tested as intruders, even when they overlap the
                // gap.
                if (!candidateMembers.Contains(member))
                {
                    //  some other member
                    double memberLeft = member.GetExtremity(ExtremityType.Leftmost, false).X;
                    double memberRight = member.GetExtremity(ExtremityType.Rightmost, false).X;

                    // A member counts as inside only if it lies wholly within the edges, within
                    // 0.1. Members that only partly cross the gap are ignored.
                    if (Tolerance.IsLessThanOrNearEqual(memberRight, rightEdge, 0.1) &&
                        Tolerance.IsGreaterThanOrNearEqual(memberLeft, leftEdge, 0.1))
                    {
                        //  membere falls between the edges
                        if (member.IsVertical(false))
                        {
                            // a vertical member between the beam pocket edges
                            if (innerMembers == null)
                            {
                                innerMembers = new List<Member>();
                            }

                            innerMembers.Add(member);
                        }
                        else
                        {
                            //  non-vertical member, invalidate the candidate
                            commonMemberBearsOnBeam = false;
                            break;
                        }
                    }
                }
            }

            if (commonMemberBearsOnBeam)
            {
                // Any posi member wholly inside the gap rejects the pocket, whether or not it is
                // vertical.
                foreach (Member posiMember in _posiMembers)
                {
                    double memberLeft = posiMember.GetExtremity(ExtremityType.Leftmost, false).X;
                    double memberRight = posiMember.GetExtremity(ExtremityType.Rightmost, false).X;

                    if (Tolerance.IsLessThanOrNearEqual(memberRight, rightEdge, 0.1) &&
                        Tolerance.IsGreaterThanOrNearEqual(memberLeft, leftEdge, 0.1))
                    {
                        //  Posi members are not allowed in the bearing for this pocket region
                        commonMemberBearsOnBeam = false;
                        break;
                    }
                }
            }

            return commonMemberBearsOnBeam;

        }

        /// <summary>
        /// For a given gap in a bottom chord, determine the bearing height for the bottom chord.  As of this style, we
        /// are assuming the height is the maximum height of any bearing within horizontally that is on top of the truss.
        /// </summary>
        /// <param name="leftEdge">The left edge of the beam pocket.</param>
        /// <param name="rightEdge">The right edge of the beam pocket.</param>
        /// <returns>The height of the bearings for the horizontal span of the beam pocket.</returns>
        private double BeamPocketContainedBearingHeight(double leftEdge, double rightEdge)
        {
            double bearingHeight = 0.0;
            // Rectangles whose X range lies within the gap are considered, and only the tallest
            // height is kept. The result is 0 when none qualify.
            foreach (Rectangle memberRectangle in _bearingPolygonMap.Values)
            {
                if (Tolerance.IsGreaterThanOrNearEqual(memberRectangle.X, leftEdge, 0.01) &&
                    Tolerance.IsLessThanOrNearEqual(memberRectangle.ExtremeX, rightEdge, 0.01) &&
                    TryFindPoint(out Vector2 bearingPoint, out _, TrussPoint.LowerRight, 0) &&
                    bearingPoint.Y > memberRectangle.ExtremeY)
                {
                    //  This actually qualifies as a bearing point within the gap and does not sit on the bottom
                    //  chord above.
                    bearingHeight = Math.Max(bearingHeight, memberRectangle.Height);
                }
            }

            return bearingHeight;
        }

        /// <summary>
        /// Find the member that is spliced to the supplied member.
        /// </summary>
        /// <param name="member">The member to use to start locating splice joints.</param>
        /// <param name="ignoreMemberId">The member ID to skip when testing the spices.</param>
        /// <param name="splicedMember">The outbound member that is located.</param>
        /// <returns>true when the member is found; false otherwise.</returns>
        private bool TryFindSplicedMember(Member member, string ignoreMemberId, out Member splicedMember)
        {
            List<Joint> memberJoints = FindJoints(member);
            foreach (Joint joint in memberJoints)
            {
                if (joint.Style == JointType.Splice)
                {
                    // best case, look for a 2-way joint
                    foreach (Member tryMember in joint.Polygons)
                    {
                        // A splice partner must share the same member type and must not be the
                        // ignored Id. A null ignore Id gives -1, so nothing is skipped.
                        if (tryMember.Id != member.Id && tryMember.MemberType == member.MemberType && (ignoreMemberId?.CompareTo(tryMember.Id) ?? -1) != 0)
                        {
                            splicedMember = tryMember;
                            return true;
                        }
                    }
                }
                else if (joint.Style == JointType.MultiWeb)
                {
                    // try for a multi-web with spliced web called a chord
                    if (joint.TryFindJointSpliceChords(out Member firstChordCandidate, out Member secondChordCandidate))
                    {
                        // Assumes the member is one of the two chords; otherwise the first
                        // candidate is taken.
                        Member tryMember = member.Id == firstChordCandidate.Id ? secondChordCandidate : firstChordCandidate;
                        // When ignoreMemberId is null, the null-conditional gives null, which is
                        // not equal to 0, so the candidate is accepted.
                        if (ignoreMemberId?.CompareTo(tryMember.Id) != 0)
                        {
                            splicedMember = tryMember;
                            return true;
                        }
                    }
                }
            }

            splicedMember = null;
            return false;
        }

        /// <summary>
        /// A comparison structure that will compare joints in a way that can establish
        /// whether two joints are the same.
        /// </summary>
        private struct JointPair : IComparable<JointPair>
        {
            public int StartJoint;
            public int EndJoint;

            public JointPair(int startJoint, int endJoint)
            {
                // The pair is normalised so that (5, 3) and (3, 5) store as (3, 5) and compare
                // equal.
                if (startJoint < endJoint)
                {
                    StartJoint = startJoint;
                    EndJoint = endJoint;
                }
                else
                {
                    StartJoint = endJoint;
                    EndJoint = startJoint;
                }
            }

            public int CompareTo(JointPair other)
            {
                if (StartJoint == other.StartJoint)
                {
                    if (EndJoint == other.EndJoint)
                    {
                        return 0;
                    }

                    return (EndJoint < other.EndJoint) ? -1 : 1;
                }

                return (StartJoint < other.StartJoint) ? -1 : 1;
            }
        }

        private struct PointDistancePair : IComparable<PointDistancePair>
        {
            public double Distance;
            public Vector2 Point;

            public PointDistancePair(double distance, Vector2 point)
            {
                Distance = distance;
                Point = point;
            }

            public int CompareTo(PointDistancePair other)
            {
                // Exact floating point equality is used here, with no tolerance, unlike the
                // comparers above.
                if (Distance == other.Distance)
                {
                    return 0;
                }

                return (Distance < other.Distance) ? -1 : 1;
            }
        }

        #region Scab Shapes

        internal enum MemberTerminationCheck
        {
            NoCheck,
            AllTerminate,
            AtLeastOneThrough
        }


        #endregion

        /// <summary>
        /// Exposes the tolerant point-and-line ordering for use outside this class.
        /// </summary>
        public static readonly IComparer<PointMember> PointMemberComparer = MemberPointComparator.Instance;
    }
}
