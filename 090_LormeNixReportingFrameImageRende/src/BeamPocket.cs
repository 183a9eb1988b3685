using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Models the geometry of beam pocket suitable for attribute display. 
    /// Facilitates the use of confined attribute display on the beam pockets.
    /// </summary>
    internal class BeamPocket
    {
        #region Fields

        private readonly Member _leftMember;
        private readonly Member _rightMember;
        private readonly List<Member> _innerMembers;
        private readonly double _bearingHeightAllowance;
        private readonly Shape _mainShape;

        #endregion

        #region Construction

        internal BeamPocket(Member leftMember, Member rightMember, List<Member> innerMembers,
                            double bearingHeightAllowance, Shape mainShape)
        {
            _leftMember = leftMember;
            _rightMember = rightMember;
            _innerMembers = innerMembers;
            _bearingHeightAllowance = bearingHeightAllowance;
            _mainShape = mainShape;
        }

        #endregion

        #region Internal properties

        internal Member LeftMember { get { return _leftMember; } }
        internal Member RightMember { get { return _rightMember; } }
        internal double BearingHeightAllowance { get { return _bearingHeightAllowance; } }

        #endregion

        #region Internal methods

        /// <summary>
        /// Determines whether the specified member is a candidate member of the pocket.
        /// The member must be vertical and have one end attached to the bottom chord
        /// and the other end attached to the top chord.
        /// </summary>
        /// <param name="mainShape">The main shape.</param>
        /// <param name="candidateMember">The candidate member being investigated.</param>
        /// <returns>True if the specified candidate is a candidate member for the pocket;
        /// otherwise, false.</returns>
        internal static bool IsCandidateMember(Shape mainShape, Member candidateMember)
        {
            // The flag passed to IsVertical changes the test it makes. Here it is called with
            // false.
            if (candidateMember.IsVertical(false))
            {
                Joint startJoint = mainShape.FindJoint(candidateMember.StartJointId);
                Joint endJoint = mainShape.FindJoint(candidateMember.EndJointId);

                bool isBottomChordStartConnection, isTopChordStartConnection;
                AnalyseCandidateJoint(mainShape, startJoint,
                                        out isBottomChordStartConnection, out isTopChordStartConnection);

                bool isBottomChordEndConnection, isTopChordEndConnection;
                AnalyseCandidateJoint(mainShape, endJoint,
                                        out isBottomChordEndConnection, out isTopChordEndConnection);

                // One connection has to be with a top chord, and the other with a bottom chord.
                return (isBottomChordStartConnection && isTopChordEndConnection) ||
                        (isTopChordStartConnection && isBottomChordEndConnection);
            }
            else
                return false;
        }

        /// <summary>
        /// Finds the x-coordinate that represents the left side of the beam pocket excluding
        /// any left vertical section that extends into the beam pocket.
        /// </summary>
        /// <returns>The left side of beam pocket excluding its left vertical member.</returns>
        internal double FindLeftInnerEdgeX()
        {
            Vector2 rightmostPoint;

            // A left vertical defines the inner edge by its rightmost X. Without one, the leftmost
            // X of any chord is used.
            if (_leftMember != null)
            {
                rightmostPoint = _leftMember.GetExtremity(ExtremityType.Rightmost);
                return rightmostPoint.X;
            }
            else
            {
                double xLeft = double.MaxValue;

                // See if it is a shape without a left vertical (e.g an arch or en-pointu truss).
                foreach (Member member in _mainShape.Members)
                {
                    if ((member.MemberType == CutMemberType.TopChord) ||
                        (member.MemberType == CutMemberType.BottomChord))
                    {
                        Vector2 leftmostPoint = member.GetExtremity(ExtremityType.Leftmost);

                        if (leftmostPoint.X < xLeft)
                        {
                            xLeft = leftmostPoint.X;
                        }
                    }
                }

                // With no chords at all, the left edge falls back to X 0.
                if (xLeft == double.MaxValue)
                {
                    xLeft = 0;
                }
                return xLeft;
            }
        }

        /// <summary>
        /// Finds the x-coordinate that represents the right side of the beam pocket excluding
        /// any right vertical section that may extend into the beam pocket.
        /// </summary>
        /// <returns>The right side of beam pocket excluding its right vertical member.</returns>
        internal double FindRightInnerEdgeX()
        {
            return FindRightEdgeX(innerEdge: true);
        }

        /// <summary>
        /// Finds the x-coordinate that represents the right side of the beam pocket 
        /// including its right vertical member, if any.
        /// </summary>
        /// <returns>The right side of beam pocket including its right vertical member.</returns>
        internal double FindRightOuterEdgeX()
        {
            return FindRightEdgeX(innerEdge: false);
        }

        /// <summary>
        /// Finds the y-coordinate that best represents the expected top side of the beam
        /// pocket. Any right or left verticals are not considered.
        /// </summary>
        /// <returns>The expected best y-coordinate for the top side of the beam pocket.</returns>
        internal double FindTopEdgeY()
        {
            double yMax = double.MaxValue;

            // Inner members set the top edge to the lowest Y among their bottom extremities.
            if(_innerMembers?.Count > 0)
            {
                // If there are inner members connected, the top chord will be away the farther away.
                foreach (Member innerMember in _innerMembers)
                {
                    yMax = Math.Min(yMax, innerMember.GetExtremity(ExtremityType.Bottommost).Y);
                }
                return yMax;
            }

            // The chord search takes the larger Y found on the left and right members. Without a
            // top chord, the topmost Y of a side vertical is used. This needs at least one side
            // member to be non-null.
            if (!TryFindChordBottomY(CutMemberType.TopChord, out yMax))
            {
                // If the top chord is not found, we need to use either the left or right
                // member bottom and use it as the estimated top plate height.
                if (_leftMember != null)
                {
                    yMax = _leftMember.GetExtremity(ExtremityType.Topmost).Y;
                }
                else
                {
                    yMax = _rightMember.GetExtremity(ExtremityType.Topmost).Y;
                }
            }

            return yMax;
        }

        /// <summary>
        /// Finds the y-coordinate that represents the bottom side of the beam pocket
        /// excluding any bottom chord section that extends into the beam pocket.
        /// </summary>
        /// <returns>The bottom side of beam pocket excluding its bottom chord member.</returns>
        internal double FindBottomInnerEdgeY()
        {
            // This requires at least one side member, and the left one takes priority.
            if (_leftMember != null)
            {
                return _leftMember.GetExtremity(ExtremityType.Bottommost).Y;
            }
            else
            {
                return _rightMember.GetExtremity(ExtremityType.Bottommost).Y;
            }
        }

        /// <summary>
        /// Finds the y-coordinate that represents the bottom side of the beam pocket
        /// including its bottom chord member.
        /// </summary>
        /// <returns>The bottom side of beam pocket including its bottom chord member.</returns>
        internal double FindBottomOuterEdgeY()
        {
            double yMin;

            if (!TryFindChordBottomY(CutMemberType.BottomChord, out yMin))
            {
                yMin = FindBottomInnerEdgeY();
            }
            return yMin;
        }

        /// <summary>
        /// Find an appropriate vertical offset to use to provide confined attribute 
        /// placement that takes left and right verticals into consideration.
        /// </summary>
        /// <returns>An employable vertical offset.</returns>
        internal double FindVerticalEdgeOffset()
        {
            double sideMemberWidth;

            // The right vertical is preferred. At least one of the two must be non-null.
            if (_rightMember != null)
            {
                sideMemberWidth = _rightMember.Width;
            }
            else
            {
                sideMemberWidth = _leftMember.Width;
            }
            // Offset by the half width of the vertical - most attribute points built using
            // this as a basis.
            return sideMemberWidth / 2.0;
        }

        /// <summary>
        /// Finds an appropriate horizontal offset to use to provide confined attribute 
        /// placement that takes bottom chord into consideration.
        /// </summary>
        /// <returns>An employable horizontal offset.</returns>
        internal double FindHorizontalEdgeOffset()
        {
            double maxBottomDepth = double.MinValue;

            double bottomDepth;
            if (TryFindBottomChordDepth(_leftMember, out bottomDepth))
            {
                maxBottomDepth = Math.Max(maxBottomDepth, bottomDepth);
            }

            if (TryFindBottomChordDepth(_rightMember, out bottomDepth))
            {
                maxBottomDepth = Math.Max(maxBottomDepth, bottomDepth);
            }

            // When neither side reaches a horizontal bottom chord, the vertical offset is used
            // instead.
            if (maxBottomDepth == double.MinValue)
            {
                return this.FindVerticalEdgeOffset();
            }
            // Offset by the half depth of the bottom chord - most attribute points built using
            // this as a basis.
            return maxBottomDepth / 2.0;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Characterises the candidate joint as a connection with the bottom chord or with a horizontal top chord.
        /// </summary>
        /// <param name="mainShape">The main shape.</param>
        /// <param name="joint">The joint being examined.</param>
        /// <param name="isBottomChordJoint">if set to <c>true</c> the joint is determined to be a connection with the bottom chord.</param>
        /// <param name="isTopChordJoint">if set to <c>true</c> the joint is determined to be a connection with a horizontal top chord.</param>
        private static void AnalyseCandidateJoint(Shape mainShape, Joint joint,
                                            out bool isBottomChordJoint, out bool isTopChordJoint)
        {
            if (joint != null)
            {
                // Rule out a bottom chord connection quickly if possible..
                if (joint.ContainsType(CutMemberType.BottomChord))
                {
                    isBottomChordJoint = true;
                    isTopChordJoint = false;
                    return;
                }

                // Flag top chord connections.
                if (joint.ContainsType(CutMemberType.TopChord))
                {
                    foreach (string memberId in joint.MemberIds)
                    {
                        Member candidateChordMember;

                        if (mainShape.TryFindMemberById(memberId, out candidateChordMember))
                        {
                            // Only a horizontal top chord counts, so joints on sloped top chords
                            // are not treated as top connections.
                            if ((candidateChordMember.MemberType == CutMemberType.TopChord) && candidateChordMember.IsHorizontal())
                            {
                                isBottomChordJoint = false;
                                isTopChordJoint = true;
                                return;
                            }
                        }
                    }
                }
            }

            isBottomChordJoint = false;
            isTopChordJoint = false;
        }

        /// <summary>
        /// Finds the x-coordinate of the right side of the beam pocket.
        /// </summary>
        /// <param name="innerEdge">if set to <c>true</c>, the x-coordinate is required
        /// at the inner edge of the beam pocket.</param>
        /// <returns>The wanted x-coordinate.</returns>
        private double FindRightEdgeX(bool innerEdge)
        {
            Vector2 extremePoint;

            if (_rightMember != null)
            {
                if (innerEdge)
                {
                    extremePoint = _rightMember.GetExtremity(ExtremityType.Leftmost);
                    return extremePoint.X;
                }
                else
                {
                    extremePoint = _rightMember.GetExtremity(ExtremityType.Rightmost);
                    return extremePoint.X;
                }
            }
            else
            {
                // Chords give the right edge when there are any. Otherwise, the rightmost point of
                // any member is used. A shape with no members returns double.MinValue.
                double rightEdgeX = double.MinValue;
                double maxRightEdgeX = double.MinValue;

                // See if it is a shape without a right vertical (e.g an arch or en-pointu truss).
                foreach (Member member in _mainShape.Members)
                {
                    extremePoint = member.GetExtremity(ExtremityType.Rightmost);
                    double memberRightEdgeX = extremePoint.X;

                    if ((member.MemberType == CutMemberType.TopChord) || (member.MemberType == CutMemberType.BottomChord))
                    {
                        if (memberRightEdgeX > rightEdgeX)
                        {
                            rightEdgeX = memberRightEdgeX;
                        }
                    }

                    if (memberRightEdgeX > maxRightEdgeX)
                    {
                        maxRightEdgeX = memberRightEdgeX;
                    }
                }

                if (rightEdgeX == double.MinValue)
                {
                    rightEdgeX = maxRightEdgeX;
                }

                return rightEdgeX;
            }
        }

        /// <summary>
        /// Attempts to find the bottom y-coordinate from one or both chords.
        /// </summary>
        /// <param name="typeToFind">The chord type to be found.</param>
        /// <param name="bottomY">The resulting bottom y-coordinate. Only valid
        /// if the search succeeds.</param>
        /// <returns>True if the search is successful; otherwise, false.</returns>
        private bool TryFindChordBottomY(CutMemberType typeToFind, out double bottomY)
        {
            // MinValue marks "not found", so the caller receives double.MinValue rather than 0
            // when neither member reaches a chord.
            bottomY = double.MinValue;

            double chordBottomY;
            if (TryFindChordBottomY(_leftMember, typeToFind, out chordBottomY))
            {
                bottomY = Math.Max(bottomY, chordBottomY);
            }

            if (TryFindChordBottomY(_rightMember, typeToFind, out chordBottomY))
            {
                bottomY = Math.Max(bottomY, chordBottomY);
            }

            return (bottomY != double.MinValue);
        }

        /// <summary>
        /// Attempts to find the bottom y-coordinate from a single supplied member and its
        /// supplied chords.
        /// </summary>
        /// <param name="member">The member to use as a base for the search.</param>
        /// <param name="typeToFind">The chord type to be found.</param>
        /// <param name="bottomY">The resulting bottom y-coordinate. Only valid
        /// if the search succeeds.</param>
        /// <returns>True if the search is successful; otherwise, false.</returns>
        private bool TryFindChordBottomY(Member member, CutMemberType typeToFind, out double bottomY)
        {
            if (member != null)
            {
                Member chordMember;
                Joint joint = _mainShape.FindJoint(member.StartJointId);
                // The start joint is checked first, so a chord found there wins over one at the
                // end joint.
                if (TryFindChordMember(joint, typeToFind, out chordMember))
                {
                    bottomY = chordMember.GetExtremity(ExtremityType.Bottommost).Y;
                    return true;
                }

                joint = _mainShape.FindJoint(member.EndJointId);
                if (TryFindChordMember(joint, typeToFind, out chordMember))
                {
                    bottomY = chordMember.GetExtremity(ExtremityType.Bottommost).Y;
                    return true;
                }
            }

            bottomY = 0.0;
            return false;
        }

        /// <summary>
        /// Attempts to find the bottom chord depth from a single supplied member.
        /// </summary>
        /// <param name="member">The member to use as a base for the search.</param>
        /// <param name="bottomDepth">The resulting depth of the bottom chord. Only
        /// valid if the search succeeds.</param>
        /// <returns>True if the search is successful; otherwise, false.</returns>
        private bool TryFindBottomChordDepth(Member member, out double bottomDepth)
        {
            if (member != null)
            {
                Member chordMember;
                Joint joint = _mainShape.FindJoint(member.StartJointId);
                if (TryFindChordMember(joint, CutMemberType.BottomChord, out chordMember))
                {
                    // Bottommost minus topmost gives a positive depth only if Y grows toward the
                    // bottom, as the naming here assumes.
                    bottomDepth = chordMember.GetExtremity(ExtremityType.Bottommost).Y -
                                        chordMember.GetExtremity(ExtremityType.Topmost).Y;
                    return true;
                }

                joint = _mainShape.FindJoint(member.EndJointId);
                if (TryFindChordMember(joint, CutMemberType.BottomChord, out chordMember))
                {
                    bottomDepth = chordMember.GetExtremity(ExtremityType.Bottommost).Y -
                                        chordMember.GetExtremity(ExtremityType.Topmost).Y;
                    return true;
                }
            }

            bottomDepth = 0.0;
            return false;
        }

        /// <summary>
        /// Attempts to find the chord of the specified type that the supplied joint
        /// is a part of.
        /// </summary>
        /// <param name="joint">The joint to investigate.</param>
        /// <param name="typeToFind">The chord type to be found.</param>
        /// <param name="chordMember">The resulting chord member. Only valid
        /// if the search succeeds.</param>
        /// <returns>True if the search is successful; otherwise, false.</returns>
        private bool TryFindChordMember(Joint joint, CutMemberType typeToFind, out Member chordMember)
        {
            chordMember = null;
            if (joint != null)
            {
                foreach (string memberId in joint.MemberIds)
                {
                    Member member;
                    if (_mainShape.TryFindMemberById(memberId, out member))
                    {
                        // Only horizontal chords are accepted, and the first match in the joint's
                        // member order wins.
                        if ((member.MemberType == typeToFind) &&
                                member.IsHorizontal())
                        {
                            chordMember = member;
                            break;
                        }
                    }
                }
            }

            return (chordMember != null);
        }

        #endregion
    }
}
