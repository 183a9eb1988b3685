using System;
using System.Collections.Generic;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal partial class Shape : ILoggable
  {
    /// <summary>Find the points at a given joint in a shape.
    /// </summary>
    /// <param name="memberType">Define the end type.</param>
    /// <param name="jointType">The joint type we are looking for.</param>
    /// <param name="pointPosition">Define the type of point in the joint to be used.</param>
    /// <param name="excludeMultiMemberJoints">exclude members at this joints and find points above or below.</param>
    /// <param name="partId">Filter joints by PartId.</param>
    /// <param name="webCountsAtJoint">The number of webs required at this joint.</param>
    /// <param name="terminationCheck">Select only end points that point away, towards or check both joints.</param>
    /// <param name="points">The points that are found.</param>
    /// <param name="memberIds">The members that are at the points found.</param>
    /// <remarks>If there are multiple points found then the points are in x order and the member ids are in the same order.</remarks>
    public void FindJointPoints(FrameData.CutMemberType memberType, JointType jointType, JointPoint pointPosition, bool excludeMultiMemberJoints, int partId, IntegerRange[]? webCountsAtJoint, MemberTerminationCheck terminationCheck, bool rightMostOnly, bool jointSpliceCheck, out Vector2Collection points, out List<string> memberIds)
    {
      // USP joint types only support jack start, jack end or sloped positions, so any other
      // requested position is replaced with JackStart before searching.
      if (pointPosition != JointPoint.JackStart && pointPosition != JointPoint.JackEnd && pointPosition != JointPoint.Sloped && Joint.IsUspJointType(jointType))
      {
        pointPosition = JointPoint.JackStart;
      }

      points = new Vector2Collection();
      memberIds = new List<string>();
      List<Member> members = new List<Member>();

      foreach (Joint joint in _joints)
      {
        // An Intersection request skips the member type filter on the joint itself; the member
        // type is still checked against each member returned by TryGetPoint.
        if (joint.IsOfType(memberType, true) || pointPosition == JointPoint.Intersection)
        {
          if (joint.FoundPoints && joint.IsOfStyle(jointType) && IsInRange(joint.FindNumberOfWebs(), webCountsAtJoint) && joint.IsOfPart(partId))
          {
            // With jointSpliceCheck set, a joint is used only if it has both splice chords; the
            // chords themselves are not used here.
            if (!jointSpliceCheck || joint.TryFindJointSpliceChords(out Member? upperChord, out Member? lowerChord))
            {
              // TryGetPoint fills this shared list, so it must be emptied for each joint or
              // members from earlier joints would be reported again.
              members.Clear();
              if (joint.TryGetPoint(members, pointPosition, excludeMultiMemberJoints, _apex, _shapeDefinition, out Vector2 point))
              {
                foreach (Member member in members)
                {
                  if (member.MemberType == memberType)
                  {
                    string memberId = member.Id;

                    // The termination check depends only on the joint, so a joint that fails it
                    // adds nothing for any of its members.
                    if (CheckMemberTermination(joint.Id, terminationCheck))
                    {
                      bool found = false;

                      // insert the point in the collection
                      for (int i = 0; i < points.Count; i++)
                      {
                        // In rightmost mode the collection never grows past one entry: once it
                        // holds a point, a new point replaces it only when it lies further right,
                        // and otherwise it is dropped.
                        if (rightMostOnly)
                        {
                          found = true;

                          // Ties in X keep the existing point, since only a strictly larger X
                          // replaces it.
                          if (points[i].X < point.X)
                          {
                            points[i] = point;
                            memberIds[i] = memberId;
                            break;
                          }

                          continue;
                        }

                        // Insert before the first point with a greater X, keeping the points in
                        // ascending X order; points with equal X keep their arrival order.
                        if (points[i].X > point.X)
                        {
                          found = true;
                          points.Insert(i, point);
                          memberIds.Insert(i, memberId);
                          break;
                        }
                      }

                      // Reached when the collection is empty, or when no existing point lies
                      // further right, so the point goes on the end.
                      if (!found)
                      {
                        memberIds.Add(memberId);
                        points.Add(point);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>Find the points at a given joint in a shape.
    /// </summary>
    /// <param name="pointMembers">The points that are found, with their members.</param>
    /// <param name="memberType">Define the type to search for.</param>
    /// <param name="partId">Filter joints by PartId.</param>
    /// <param name="jointType">The joint type we are looking for.</param>
    /// <param name="pointPosition">Define the type of point in the joint to be used.</param>
    /// <param name="excludeMultiMemberJoints">exclude members at this joints and find points above or below.</param>
    /// <param name="webCountAtJoint">The number of webs required at this joint.</param>
    /// <param name="terminationCheck">Select only end points that point away, towards or check both joints.</param>
    public void FindJointPoints(List<PointMember> pointMembers, FrameData.CutMemberType memberType, int partId, JointType jointType, JointPoint pointPosition, bool excludeMultiMemberJoints, IntegerRange[]? webCountAtJoint, MemberTerminationCheck terminationCheck)
    {
      List<Member> members = new List<Member>();

      // Same USP position rule as the other overload.
      if (pointPosition != JointPoint.JackStart && pointPosition != JointPoint.JackEnd && pointPosition != JointPoint.Sloped && Joint.IsUspJointType(jointType))
      {
        pointPosition = JointPoint.JackStart;
      }

      foreach (Joint joint in _joints)
      {
        if (joint.IsOfType(memberType, true) || pointPosition == JointPoint.Intersection)
        {
          if (joint.FoundPoints && joint.IsOfStyle(jointType) && IsInRange(joint.FindNumberOfWebs(), webCountAtJoint) && joint.IsOfPart(partId))
          {
            // The member list is cleared for each joint, so members returned for earlier
            // joints are not paired again with this joint's point.
            members.Clear();
            if (joint.TryGetPoint(members, pointPosition, excludeMultiMemberJoints, _apex, _shapeDefinition, out Vector2 point))
            {
              foreach (Member m in members)
              {
                PointMember g = new PointMember(point, m);

                if (g.Member.MemberType == memberType && CheckMemberTermination(joint.Id, terminationCheck))
                {
                  pointMembers.Add(g);
                }
              }
            }
          }
        }
      }

      pointMembers.Sort(MemberEndComparator.Instance);
    }

    /// <summary>Find the joint style for a particular joint id.
    /// </summary>
    /// <param name="jointId">The joint to look for.</param>
    public JointType FindJointStyle(int jointId)
    {
      foreach (Joint joint in _joints)
      {
        if (joint.Id == jointId)
        {
          return joint.Style;
        }
      }

      // Any doubles as the "not found" result, so a caller cannot tell a missing joint from one
      // whose style is Any.
      return JointType.Any;
    }

    public JointType FindJointStyle(string memberId, Vector2 point)
    {
      foreach (Joint joint in _joints)
      {
        int memberIndex;
        int jointPartIndex = joint.ContainsJoint(memberId, out memberIndex);

        // memberIndex is the member's end at this joint (ContainsJoint's endType), so a member
        // that passes through the joint (end 0) never matches here.
        if (jointPartIndex > -1 && memberIndex > 0 && joint.IsPointPresent(point, memberIndex, jointPartIndex, out int _))
        {
          return joint.Style;
        }
      }

      return JointType.Any;
    }

    /// <summary>Try to find a point on a joint.
    /// </summary>
    /// <param name="jointId">Joint identifier to check.</param>
    /// <param name="jointPart">joint point to fetch.</param>
    /// <param name="point">The point.</param>
    /// <returns>True if joint found with a valid point.</returns>
    public bool TryFindJointPoint(int jointId, JointPoint jointPart, out Vector2 point)
    {
      List<Member> members = new List<Member>();

      foreach (Joint joint in _joints)
      {
        if (joint.Id == jointId)
        {
          return joint.TryGetPoint(members, jointPart, false, _apex, _shapeDefinition, out point);
        }
      }

      // When no joint has this id, the point is the origin and the result is false.
      point = Vector2.Origin;
      return false;
    }

    /// <summary>Find the posi points for the shape (if any).
    /// </summary>
    /// <param name="selectedPoint">Method used to select the post point.</param>
    /// <param name="posiPoints">The collection of points to return.</param>
    public void FindPosiPoints(PosiPoints selectedPoint, out Vector2Collection posiPoints, out List<string> posiMemberIds)
    {
      posiPoints = new Vector2Collection();
      posiMemberIds = new List<string>();
      List<Member> members = new List<Member>(_posiMembers);
      // The copy is sorted so the returned points are in left to right member order without
      // reordering _posiMembers.
      SortLeftRight(members);

      foreach (Member member in members)
      {
        if (selectedPoint == PosiPoints.Leftmost)
        {
          Vector2 pointLeft = member.FindPosiExtremity(ExtremityType.Leftmost);
          Vector2 pointRight = member.FindPosiExtremity(ExtremityType.Rightmost);

          // The angle sign decides which end is used: a positive angle takes the right extremity
          // as the "leftmost" point, and the Rightmost branch below does the opposite.
          Vector2 posiPoint = (member.FindPosiAngle() > 0) ? pointRight : pointLeft;

          string memberId = string.Empty;
          bool found = false;
          foreach (Member m in _members)
          {
            if (m.OverlapPoint(posiPoint))
            {
              memberId = m.Id;
              found = true;
              break;
            }
          }

          // A point is returned only if some shape member overlaps it, and the id is the first
          // overlapping member in _members order; points and ids stay index-aligned.
          if (found)
          {
            posiMemberIds.Add(memberId);
            posiPoints.Add(posiPoint);
          }
        }
        else if (selectedPoint == PosiPoints.Rightmost)
        {
          Vector2 pointLeft = member.FindPosiExtremity(ExtremityType.Leftmost);
          Vector2 pointRight = member.FindPosiExtremity(ExtremityType.Rightmost);

          Vector2 posiPoint = (member.FindPosiAngle() > 0) ? pointLeft : pointRight;

          bool found = false;
          string memberId = string.Empty;
          foreach (Member m in _members)
          {
            if (m.OverlapPoint(posiPoint))
            {
              memberId = m.Id;
              found = true;
              break;
            }
          }

          if (found)
          {
            posiMemberIds.Add(memberId);
            posiPoints.Add(posiPoint);
          }
        }
        else
        {
          // Search for leftmost on the members in the array.
          bool found = false;
          // Any other selection uses the geometric leftmost extremity, whatever the angle.
          Vector2 posiPoint = member.FindPosiExtremity(ExtremityType.Leftmost);

          string memberId = string.Empty;
          foreach (Member m in _members)
          {
            if (m.OverlapPoint(posiPoint))
            {
              memberId = m.Id;
              found = true;
              break;
            }
          }

          if (found)
          {
            posiMemberIds.Add(memberId);
            posiPoints.Add(posiPoint);
          }
        }
      }
    }

    /// <summary>Calculate the number of stacking chords in a given shape.
    /// </summary>
    /// <remarks>Makes sure that the stacking chord is marked as such.</remarks>
    public void CalculateStacks()
    {
      // Each call adds to the existing counts, so running it twice on the same shape doubles them.
      for (int i = 0; i < _members.Count; i++)
      {
        Member member = _members[i];
        if (member.IsStacked)
        {
          string masterMemberId = member.MasterMemberId;
          if (!string.IsNullOrEmpty(masterMemberId))
          {
            for (int j = 0; j < _members.Count; j++)
            {
              Member nextMember = _members[j];
              // Ids are matched case-insensitively; a stacked member whose master id matches no
              // member is ignored.
              if (string.Compare(nextMember.Id, masterMemberId, true) == 0)
              {
                nextMember.NumberOfStackedChords = nextMember.NumberOfStackedChords + 1;
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>See if the member ID given is an ultraspan and needs to be converted to a reference to the mesh.
    /// </summary>
    /// <param name="memberId">Find this member id in the list.</param>
    /// <returns>True if found and an ultraspan.</returns>
    public bool IsUltraspanMember(string memberId)
    {
      foreach (Member member in _members)
      {
        if (string.Compare(member.Id, memberId, true) == 0)
        {
          // An id that matches no member gives false, the same as a member that is not metal.
          return member.IsMaterialMetal;
        }
      }

      return false;
    }

    /// <summary>Where a shape has a slider this must be added to the shape.
    /// </summary>
    /// <remarks>Used to fill a joint.</remarks>
    public void IdentifySliders(out List<int> sliderJoints, out Vector2Collection sliderStartPoints, out Vector2Collection sliderEnd, out Vector2Collection bottomChordStartPoints, out Vector2Collection bottomChordEndPoints)
    {
      List<Joint> newJoints = new List<Joint>();
      sliderJoints = new List<int>();
      sliderStartPoints = new Vector2Collection();
      sliderEnd = new Vector2Collection();
      bottomChordStartPoints = new Vector2Collection();
      bottomChordEndPoints = new Vector2Collection();

      foreach (Joint joint in _joints)
      {
        if (joint.IsSlider(out Vector2 pointStart, out Vector2 pointEnd, out FrameData.CutMemberType upperType))
        {
          sliderJoints.Add(joint.Id);
          sliderStartPoints.Add(pointStart);
          sliderEnd.Add(pointEnd);
          Vector2 bottomChordStart = Vector2.Origin;
          Vector2 bottomChordEnd = Vector2.Origin;

          if (joint.ContainsType(FrameData.CutMemberType.BottomChord))
          {
            if (joint.TryFindUpperLine(FrameData.CutMemberType.BottomChord, out bottomChordStart, out bottomChordEnd))
            {
              LineEquation2 eq1 = default, eq2 = default;

              // When the bottom chord's upper line lies on the same line as the slider, within
              // 0.01 on each line coefficient, the end collapses onto the start, so a zero-length
              // line marks the chord as coincident with the slider.
              if (Legacy.CalcLinePointPoint2(ref eq1, bottomChordStart, bottomChordEnd) > 0 &&
                Legacy.CalcLinePointPoint2(ref eq2, pointStart, pointEnd) > 0 &&
                Tolerance.IsNearEqual(eq1.Alpha, eq2.Alpha, 0.01) &&
                Tolerance.IsNearEqual(eq1.Beta, eq2.Beta, 0.01) &&
                Tolerance.IsNearEqual(eq1.Distance, eq2.Distance, 0.01))
              {
                bottomChordEnd = bottomChordStart;
              }
            }
          }

          // A start and end are added for every slider, the origin when no bottom chord line is
          // found, so these lists stay index-aligned with sliderJoints.
          bottomChordStartPoints.Add(bottomChordStart);
          bottomChordEndPoints.Add(bottomChordEnd);

          // The new joint id is the slider's id plus 1000; this can only stay unique while real
          // joint ids are below 1000 apart from one another.
          int newjointId = joint.Id + 1000;
          Vector2 centre = (pointStart + pointEnd) / 2;
          Joint? createJoint = joint.Clone() as Joint;

          createJoint.InitialiseData(newjointId, centre, true, true, upperType);

          newJoints.Add(createJoint);
        }
      }

      // New joints are added after the loop because _joints cannot be changed while it is being
      // enumerated.
      _joints.AddRange(newJoints);
    }

    /// <summary>If the point cannot be found then reset the found flag on the joint. This is basically a reference to the fact that we have tried twice.
    /// </summary>
    /// <param name="jointId">The joint in question.</param>
    public void ResetNotFoundPoints(int jointId)
    {
      foreach (Joint joint in _joints)
      {
        if (joint.Id == jointId)
        {
          joint.FoundPoints = false;
          break;
        }
      }
    }

    /// <summary>
    /// The loop skips joints whose id does not match; the result is false when no joint has the
    /// given id.
    /// </summary>
    public bool IsPlateInverted(int jointId, double angle)
    {
      bool isInverted = false;

      foreach (Joint joint in _joints)
      {
        if (joint.Id != jointId)
        {
          continue;
        }

        // A joint holding both a top and a bottom chord is never inverted.
        if (joint.IsOfType(FrameData.CutMemberType.TopChord, true) && joint.IsOfType(FrameData.CutMemberType.BottomChord, true))
        {
          isInverted = false;
          break;
        }

        if (joint.IsOfStyle(JointType.Apex))
        {
          // An apex plate is inverted unless the angle is within 0.1 of 0 or 180, so this test
          // works in degrees.
          isInverted = !Tolerance.IsNearZero(angle, 0.1) && !Tolerance.IsNearEqual(angle, 180, 0.1);
          break;
        }

        if (!joint.TryFindAngle(out double jointAngle))
        {
          break;
        }

        double otherAngle;

        // The opposite direction of the joint angle, kept in the range 0 to 2π; for example 0.5
        // gives 3.64 and 4.0 gives 0.86.
        if (jointAngle < Math.PI)
        {
          otherAngle = jointAngle + Math.PI;
        }
        else
        {
          otherAngle = jointAngle - Math.PI;
        }

        // Any other plate is inverted unless its angle lies along the joint direction either way,
        // within 0.01; these comparisons are in radians, unlike the apex test.
        isInverted = !Tolerance.IsNearEqual(angle, jointAngle, 0.01) && !Tolerance.IsNearEqual(angle, otherAngle, 0.01);
        break;
      }

      return isInverted;
    }

    /// <summary>Used to figure out what member type something is.
    /// </summary>
    /// <returns>The member type, or top chord if the member is not found.</returns>
    public FrameData.CutMemberType DefineMemberType(string memberId)
    {
      foreach (Member member in _members)
      {
        if (string.Compare(member.Id, memberId, true) == 0)
        {
          return member.MemberType;
        }
      }

      // An unknown id is reported as a top chord, so callers cannot tell it apart from a real one.
      return FrameData.CutMemberType.TopChord;
    }

    /// <summary>Find the setting out points in a shape.
    /// </summary>
    /// <returns>Found setting out points.</returns>
    public Vector2Collection FindSettingOutPoints()
    {
      Vector2Collection settingOutPoints = new Vector2Collection();

      // search for the setting out point in the shape - these are only ever valid for bottom
      // chords and top chords.
      foreach (Joint joint in _joints)
      {
        // Only joints where a top chord meets a bottom chord are checked for a setting out point.
        if (joint.ContainsType(FrameData.CutMemberType.TopChord) && joint.ContainsType(FrameData.CutMemberType.BottomChord) && joint.TryFindSettingOutPoint(out Vector2 point))
        {
          settingOutPoints.Add(point);
        }
      }

      return settingOutPoints;
    }

    /// <summary>Find the corners of any gap that is at the end of a web.
    /// </summary>
    /// <param name="memberId">Member to check ends of.</param>
    /// <param name="start">one of the corners.</param>
    /// <param name="end">one of the corners.</param>
    public void FindGap(string memberId, out Vector2 start, out Vector2 end)
    {
      Vector2Collection ends = new Vector2Collection();
      bool first = true;
      start = Vector2.Origin;
      end = Vector2.Origin;

      // sort the end points.
      foreach (Joint joint in _joints)
      {
        int jointPartIndex = joint.ContainsJoint(memberId, out int memberIndex);

        if (jointPartIndex >= 0)
        {
          // The joint centre, not an end of the member, is used as the gap corner.
          Vector2 point = joint.Centre;

          // insert the point in the collection (join sorted left to right)
          if (first)
          {
            first = false;
            ends.Add(point);
          }
          else
          {
            bool inserted = false;

            for (int i = 0; i < ends.Count; i++)
            {
              Vector2 current = ends[i];

              // Within 1 unit in X the points count as one column, and the higher Y is placed
              // first.
              if (Tolerance.IsNearEqual(current.X, point.X, 1))
              {
                if (current.Y < point.Y)
                {
                  inserted = true;
                  ends.Insert(i, point);
                  break;
                }
              }
              else if (current.X > point.X)
              {
                inserted = true;
                ends.Insert(i, point);
                break;
              }
            }

            if (!inserted)
            {
              ends.Add(point);
            }
          }
        }
      }

      // Start and end become the neighbouring pair of sorted centres with the greatest distance
      // between them; with fewer than two centres both stay at the origin.
      if (ends.Count > 0)
      {
        // try to form boxes!
        Vector2 top = ends[0];
        double maxDist = 0;
        double dist = 0;

        for (int i = 1; i < ends.Count; i++)
        {
          Vector2 bottom = top;
          top = ends[i];
          dist = Legacy.GetDistPointPoint(top, bottom);

          // Only a strictly greater distance replaces the pair, so the first of several equal gaps
          // is kept.
          if (dist > maxDist)
          {
            start = bottom;
            end = top;
            maxDist = dist;
          }
        }
      }
    }

    /// <summary>Given a point and a member id find the closest joint on the given member to the point.
    /// </summary>
    /// <param name="point">The point to search from; set to the centre of the closest joint.</param>
    /// <param name="memberId">The member whose joints are searched.</param>
    public int FindClosestJoint(ref Vector2 point, string memberId)
    {
      // first copy this point
      Vector2 temp = point;
      double minDist = 0;
      double dist = 0;
      bool first = true;
      int bestJoint = -1;

      foreach (Joint joint in _joints)
      {
        int jointPartIndex = joint.ContainsJoint(memberId, out int memberIndex);

        if (jointPartIndex >= 0)
        {
          Vector2 position = joint.Centre;
          dist = Legacy.GetDistPointPoint(position, temp);

          // The first matching joint always sets the minimum; after that only a strictly closer
          // joint replaces it. If no joint holds the member, -1 is returned and the point is left
          // unchanged.
          if (dist < minDist || first)
          {
            first = false;
            minDist = dist;
            bestJoint = joint.Id;
            point = position;
          }
        }
      }

      return bestJoint;
    }

    /// <summary>Convert stack chords to their master members.
    /// </summary>
    /// <param name="memberIds">collection of member ids.</param>
    public void ConvertStackChords(List<string> memberIds)
    {
      List<string> converted = new List<string>();
      bool changed = false;

      // Ids with no matching member are dropped from the converted list, but the caller's list is
      // replaced only when at least one stacked id was found, so unmatched ids survive when
      // nothing was stacked.
      foreach (string id in memberIds)
      {
        foreach (Member member in _members)
        {
          if (string.Compare(id, member.Id, true) == 0)
          {
            if (member.IsStacked)
            {
              changed = true;
              converted.Add(member.MasterMemberId);
            }
            else
            {
              converted.Add(id);
            }
            break;
          }
        }
      }

      if (changed)
      {
        memberIds.Clear();
        memberIds.AddRange(converted);
      }
    }

    /// <summary>Find the angle of a joint.
    /// </summary>
    /// <param name="jointId">The ID of the joint in question.</param>
    /// <returns>The splice angle of the joint, or zero if the joint is not found.</returns>
    public double FindJointAngle(int jointId)
    {
      foreach (Joint joint in _joints)
      {
        if (joint.Id == jointId)
        {
          return joint.FindSpliceAngle();
        }
      }

      return 0d;
    }

    /// <summary>Try to find all the notches in a shape.
    /// </summary>
    /// <param name="pointSelection">The notch position required.</param>
    /// <param name="points">The points found.</param>
    /// <returns>True if the points are found.</returns>
    public bool TryFindNotches(NotchPoint pointSelection, out LabelledPointList points)
    {
      bool found = false;
      points = new LabelledPointList();

      foreach (Member member in _members)
      {
        bool valid = member.FindNotch(out Vector2Collection notchPoints);

        // Fewer than three points cannot give the top or bottom corner, which are read from
        // indices 0 and 2.
        if (valid && notchPoints.Count >= 3)
        {
          found = true;

          // FindNotch returns three or four points where 0 is at the start, toe end of the cut regardless which order the cut is created.
          Vector2 point;

          if (pointSelection == NotchPoint.Top)
          {
            // make sure we get the top point
            if (notchPoints[0].Y < notchPoints[2].Y)
            {
              point = notchPoints[0];
            }
            else
            {
              point = notchPoints[2];
            }
          }
          else if (pointSelection == NotchPoint.Bottom)
          {
            // make sure we get the bottom point;
            if (notchPoints[0].Y < notchPoints[2].Y)
            {
              point = notchPoints[2];
            }
            else
            {
              point = notchPoints[0];
            }
          }
          else
          {
            // Any other selection takes the middle notch point.
            point = notchPoints[1];
          }

          points.Add(point, member.Id);
        }
      }

      return found;
    }

    /// <summary>Try to find contact points on a shape.
    /// </summary>
    /// <param name="useRightMostPoint">Should we search from the right?</param>
    /// <param name="contactPoints">Points found.</param>
    /// <returns>True is contact points are found.</returns>
    public bool TryFindContactPoints(bool useRightMostPoint, out LabelledPointList contactPoints)
    {
      bool valid = false;
      contactPoints = new LabelledPointList();

      // order members
      double minMaxValue = 0;
      Member? bestMember = null;
      // The flag means "a top chord has been seen": it is set by the first top chord and then
      // turns on the min or max comparison.
      bool first = false;

      foreach (Member member in _members)
      {
        if (member.MemberType == FrameData.CutMemberType.TopChord)
        {
          double memberValue;
          Vector2 point;

          if (!useRightMostPoint)
          {
            point = member.GetExtremity(ExtremityType.Leftmost, true);
            memberValue = point.X;
          }
          else
          {
            point = member.GetExtremity(ExtremityType.Rightmost, true);
            memberValue = point.X;
          }

          if (first)
          {
            // Only a strictly smaller or larger X replaces the chosen chord, so the earliest of
            // equal chords is kept.
            if (!useRightMostPoint && memberValue < minMaxValue)
            {
              minMaxValue = memberValue;
              bestMember = member;
            }
            else if (useRightMostPoint && memberValue > minMaxValue)
            {
              minMaxValue = memberValue;
              bestMember = member;
            }
          }
          else
          {
            first = true;
            minMaxValue = memberValue;
            bestMember = member;
          }
        }
      }

      // A shape with no top chord returns false without any contact search.
      if (first && TryFindFirstContactPoint(bestMember, out Vector2 cPoint))
      {
        contactPoints.Add(cPoint, bestMember!.Id);
        valid = true;
      }

      return valid;
    }

    /// <summary>Find the points where two members touch each other.
    /// </summary>
    /// <param name="firstMember">The first member.</param>
    /// <param name="secondMember">The second member.</param>
    /// <param name="touchingPoints">The points found on either member.</param>
    /// <returns>True if any touching points are found.</returns>
    public static bool TryFindTouchingPoints(Member firstMember, Member secondMember, out List<Vector2> touchingPoints)
    {
      touchingPoints = new List<Vector2>();
      // Points are collected in both directions, so the same contact can be listed twice.
      touchingPoints.AddRange(firstMember.FindPointsOnMember(secondMember));
      touchingPoints.AddRange(secondMember.FindPointsOnMember(firstMember));

      return touchingPoints.Count > 0;
    }

    /// <summary>Draw the outline of a shape.
    /// </summary>
    /// <param name="output">Output context to display the shape on.</param>
    public void DrawOutline(OutputContext output)
    {
      _outline.Draw(output);
    }

    /// <summary>Creates an outline that encloses all annotations not part of a weld.
    /// </summary>
    /// <param name="annotations">The annotations to clip to.</param>
    /// <param name="offset">The offset distance.</param>
    /// <returns>True if the operation was completed.</returns>
    public bool GenerateOutline(List<Annotation> annotations, double offset)
    {
      // Nothing sets this flag, so the method always returns false.
      bool missingChordOutline = false;

      Vector2 xmin = Vector2.Origin;
      Vector2 xmax = Vector2.Origin;

      bool first = true;

      foreach (Annotation annotation in annotations)
      {
        // Only text and underline annotations fix the outline's horizontal extent; the Y of each
        // corner comes from the annotation that sets the leftmost or rightmost X.
        if (annotation.Type == FrameData.AnnotationType.Text || annotation.Type == FrameData.AnnotationType.Underline)
        {
          Vector2 topLeft = new Vector2(annotation.FindExtremity(ExtremityType.Leftmost).X, annotation.FindExtremity(ExtremityType.Topmost).Y);
          Vector2 topRight = new Vector2(annotation.FindExtremity(ExtremityType.Rightmost).X, topLeft.Y);

          if (first)
          {
            first = false;
            xmin = topLeft;
            xmax = topRight;
          }
          else
          {
            if (xmin.X > topLeft.X)
            {
              xmin = topLeft;
            }
            if (xmax.X < topRight.X)
            {
              xmax = topRight;
            }
          }
        }
      }

      // These are simply the verticals for clipping the outline points.
      LineEquation2 eq1 = default, eq2 = default;

      // With no text or underline annotation no lines are added; the offset is still applied to
      // the existing outline.
      if (!first)
      {
        Legacy.CalcLineVert(ref eq1, xmin.X);
        Vector2 point = Vector2.Origin;
        Vector2 point2 = Vector2.Origin;

        // Closest horizontal lines can still be clipped out ...
        foreach (Member member in _members)
        {
          // The left edge joins the first layer 0 top chord crossing the vertical at xmin, as the
          // right edge does.
          if (member.MemberType == FrameData.CutMemberType.TopChord && !member.IsVertical(false) && member.LayerId == 0)
          {
            Vector2 p1 = member.FindLineEnd(0, false);
            Vector2 p2 = member.FindLineEnd(1, false);

            if (Legacy.IntersectLineLseg(ref point, p1, p2, eq1))
            {
              _outline.AddLine(FrameData.CutMemberType.ExternalLine, xmin, point);
              break;
            }
          }
        }

        Legacy.CalcLineVert(ref eq2, xmax.X);
        foreach (Member member in _members)
        {
          if (member.MemberType == FrameData.CutMemberType.TopChord && !member.IsVertical(false) && member.LayerId == 0)
          {
            Vector2 p1 = member.FindLineEnd(0, false);
            Vector2 p2 = member.FindLineEnd(1, false);
            if (Legacy.IntersectLineLseg(ref point2, p1, p2, eq2))
            {
              _outline.AddLine(FrameData.CutMemberType.ExternalLine, xmax, point2);
              break;
            }
          }
        }

        // Find all the horizontals span the region and then clip ...
        foreach (Member member in _members)
        {
          if (member.MemberType == FrameData.CutMemberType.TopChord && !member.IsVertical(false) && member.LayerId == 0)
          {
            Vector2 p1 = member.FindLineEnd(0, false);
            Vector2 p2 = member.FindLineEnd(1, false);

            // A layer 0 chord inside both verticals is added whole; a chord with one end inside is
            // cut at the left or right crossing point found above; a chord spanning both verticals
            // is not added.
            if (p1.X < xmax.X && p1.X > xmin.X && p2.X < xmax.X && p2.X > xmin.X)
            {
              _outline.AddLine(FrameData.CutMemberType.TopChord, p1, p2);
            }
            else if (p1.X < xmax.X && p1.X > xmin.X)
            {
              if (p2.X < xmin.X)
              {
                // This relies on the crossing point found by the first search, which may belong to
                // another chord or still be the origin if no chord crossed.
                _outline.AddLine(FrameData.CutMemberType.TopChord, point, p1);
              }
              else if (p2.X > xmax.X)
              {
                _outline.AddLine(FrameData.CutMemberType.TopChord, point2, p1);
              }
            }
            else if (p2.X < xmax.X && p2.X > xmin.X)
            {
              if (p1.X < xmin.X)
              {
                _outline.AddLine(FrameData.CutMemberType.TopChord, point, p2);
              }
              else if (p1.X > xmax.X)
              {
                _outline.AddLine(FrameData.CutMemberType.TopChord, point2, p2);
              }
            }
          }
        }

        _outline.AddApex(_apex);
        _outline.ConnectHorizontals();
      }

      _outline.ApplyOffset(offset);

      return missingChordOutline;
    }

    /// <summary>Find scab locators.
    /// </summary>
    /// <param name="checkBottomChord">False if checking top chords.</param>
    /// <returns>The points located.</returns>
    public SortedLabelledPoints FindScabLocators(bool checkBottomChord)
    {
      SortedLabelledPoints locators = new SortedLabelledPoints();

      foreach (Member member in _members)
      {
        if ((checkBottomChord == false && member.MemberType == FrameData.CutMemberType.TopChord) ||
          (checkBottomChord == true && member.MemberType == FrameData.CutMemberType.BottomChord))
        {
          // Only chords on layers -1 and +1 get scab locators.
          if (member.LayerId == -1 || member.LayerId == +1)
          {
            Vector2 pointStart = member.Points[0];
            Vector2 pointEnd = member.Points[member.NumberOfPoints - 1];
            Vector2 closestStart = Vector2.Origin;
            Vector2 closestEnd = Vector2.Origin;

            string startId = string.Empty;
            string endId = string.Empty;

            if (TryFindNearestPhysicalPoint(pointStart, true, out closestStart))
            {
              startId = member.Id;
            }

            if (TryFindNearestPhysicalPoint(pointEnd, true, out closestEnd))
            {
              endId = member.Id;
            }

            // Locators are added only when nearest physical points are found for both ends.
            if (!string.IsNullOrEmpty(endId) && !string.IsNullOrEmpty(startId))
            {
              // The end nearer its physical point decides the pair: that end and its nearest
              // physical point. Both entries are labelled with the member id.
              if (Legacy.GetDistPointPoint(closestStart, pointStart) < Legacy.GetDistPointPoint(closestEnd, pointEnd))
              {
                locators.Add(pointStart, startId);
                locators.Add(closestStart, startId);
              }
              else
              {
                locators.Add(pointEnd, endId);
                locators.Add(closestEnd, endId);
              }
            }
          }
        }
      }

      return locators;
    }
  }
}
