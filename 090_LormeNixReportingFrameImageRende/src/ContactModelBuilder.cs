using System;
using System.Collections.Generic;

using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  ///  This class takes the objects in the frame and generates a ContactModel representing all the edges 
  ///  which touch other edges in the frame.
  /// </summary>
  internal class ContactModelBuilder
  {
    #region Private Members

    /// <summary>
    /// Raw edges of every accepted member and bearing, in the order added; Build reads them but
    /// never clears them.
    /// </summary>
    private List<BuilderEdge> _builderEdges;

    /// <summary>
    /// Orders edges by horizontal flag, then tenth-rounded intercept, then angle, so edges on the
    /// same infinite line end up next to each other.
    /// </summary>
    private static readonly IComparer<BuilderEdge> _compareEdgesByFixedParams = new CompareByFixedPointParameters();
    /// <summary>
    /// Within one infinite line, orders edges by start then end position along it, which the early
    /// break in Build relies on.
    /// </summary>
    private static readonly IComparer<BuilderEdge> _compareEdgesBySegmentParams = new CompareByLineParameters();
    private static readonly IComparer<BuilderEdge> _compareEdgesBySource = new CompareBuilderEdgesByParent();
    private static readonly IComparer<BuilderEdge> _compareEdgesByStartIndex = new CompareBuilderByStartIndex();
    private static readonly IComparer<ContactEdge> _compareContactsBySource = new CompareContactEdgesByParent();
    private static readonly IComparer<ContactEdge> _compareContactsByStartIndex = new CompareContactEdgeByStartIndex();

    #endregion Private Members
    #region BuilderEdge Class

    /// <summary>
    /// One straight side of a member or bearing outline, with a rounded key for its infinite line
    /// and its extent measured along that line.
    /// </summary>
    private class BuilderEdge
    {
      #region Private Members

      private ContactPolygon _parent;
      private int _startIndex;
      private int _endIndex;
      private LineSegment2 _segment;
      private double _infiniteStartParam;
      private double _infiniteEndParam;
      private long _fixedPointXIntercept;
      private int _fixedPointAngle;

      #endregion Private Members
      #region Public Accessors

      public ContactPolygon Parent
      {
        get { return _parent; }
      }

      public int StartPointIndex
      {
        get { return _startIndex; }
      }

      public int EndPointIndex
      {
        get { return _endIndex; }
      }

      public LineSegment2 OriginalLine
      {
        get { return _segment; }
      }

      public long FixedPointXIntercept
      {
        get { return _fixedPointXIntercept; }
      }

      public int FixedPointAngle
      {
        get { return _fixedPointAngle; }
      }

      public double InfiniteStartParameter
      {
        get { return _infiniteStartParam; }
      }

      public double InfiniteEndParameter
      {
        get { return _infiniteEndParam; }
      }

      #endregion Public Accessors
      #region Public Methods

      public BuilderEdge(ContactPolygon parent, int startIndex, int endIndex, LineSegment2 segment)
      {
        _parent = parent;
        _startIndex = startIndex;
        _endIndex = endIndex;
        _segment = segment;

        // To measure how much of the segment is covered by the other line segments, select a fixed point.
        // If multiple fixed points are used, chose the one with the nearest x intercept to the y-axis.
        Vector2 direction = _segment.Direction;
        // Direction is normalised so the tolerance tests and the angle below do not depend on the
        // segment's length.
        direction.Normalise();

        double xIntercept;
        double angle;
        // Near-horizontal lines never cross the x-axis, so their y value is stored in the
        // intercept slot instead.
        if (Tolerance.IsNearZero(direction.Y, 1.0e-6))
        {
          // Horizontal fixed point
          direction = Vector2.XAxis;
          angle = Math.Atan2(0, 1);
          xIntercept = _segment.Start.Y;
        }
        else if (Tolerance.IsNearZero(direction.X, 1.0e-6))
        {
          // Vertical fixed point
          direction = Vector2.YAxis;
          angle = Math.Atan2(1, 0);
          xIntercept = _segment.Start.X;
        }
        else
        {
          // Flipping to a positive Y makes a segment and its reverse produce the same angle and
          // the same parameters, so opposite sides of two touching shapes match.
          if (direction.Y < 0.0)
            direction = new Vector2(-direction.X, -direction.Y);
          angle = Math.Atan2(direction.Y, direction.X);

          // Fixed point from line segment    
          LineSegment2 infiniteLine = new LineSegment2(_segment.Start, _segment.Start + direction);

          // And the x-axis (y=0)
          LineSegment2 xAxis = new LineSegment2(Vector2.Origin, Vector2.XAxis);

          // Check where it intercepts the x-axis
          Vector2 interceptPoint = new Vector2();
          if (infiniteLine.InfiniteIntersection(xAxis, ref interceptPoint))
          {
            xIntercept = interceptPoint.X;
          }
          else
          {
            // Fallback when the intersection call fails; it gives one shared intercept key to
            // every such edge.
            xIntercept = double.MinValue;
          }
        }

        // Rounding to tenths lets nearly collinear edges share a key, for example intercepts 12.34
        // and 12.31 both become 123.
        _fixedPointXIntercept = (long)Math.Round(xIntercept * 10.0, 0, MidpointRounding.AwayFromZero);
        // The angle is stored in hundredths of a radian and cut to an int, for example 0.7854
        // becomes 78. Horizontal is 0 and vertical is 157.
        _fixedPointAngle = (int)Math.Round(angle * 100.0, 3);

        // Using the fixed point & angle, derive generic coordinates for measuring
        // positions along the line segment.
        LineSegment2 parameterLine = new LineSegment2(xIntercept, 0, direction.X + xIntercept, direction.Y);
        double startParam, endParam;
        double maxPerpDelta;
        parameterLine.DeriveParameterFromPerpPoint(_segment.Start, out startParam, out maxPerpDelta);
        parameterLine.DeriveParameterFromPerpPoint(_segment.End, out endParam, out maxPerpDelta);

        // Start is always the lower value so overlap tests can compare one edge's end with the
        // next edge's start.
        _infiniteStartParam = Math.Min(startParam, endParam);
        _infiniteEndParam = Math.Max(startParam, endParam);
      }

      public override string ToString()
      {
        return string.Format("{0} {1}->{2}", _parent, _startIndex, _endIndex);
      }

      #endregion Public Methods
    } // class BuilderEdge

    #endregion BuilderEdge Class
    #region CompareByFixedPointParameters Class

    private class CompareByFixedPointParameters : IComparer<BuilderEdge>
    {
      public int Compare(BuilderEdge lhs, BuilderEdge rhs)
      {
        // Only an angle of exactly 0 counts as horizontal. Horizontal edges sort after all others,
        // because their intercept holds a y value and must not be mixed with x intercepts.
        bool lhsIsHorizontal = lhs.FixedPointAngle == 0;
        bool rhsIsHorizontal = rhs.FixedPointAngle == 0;

        int result = lhsIsHorizontal.CompareTo(rhsIsHorizontal);
        if (result == 0)
        {
          result = lhs.FixedPointXIntercept.CompareTo(rhs.FixedPointXIntercept);
          if (result == 0)
          {
            result = lhs.FixedPointAngle.CompareTo(rhs.FixedPointAngle);
          }
        }
        return result;
      }
    } // class CompareByFixedPointParameters

    #endregion CompareByFixedPointParameters Class
    #region CompareByLineParameters Class

    private class CompareByLineParameters : IComparer<BuilderEdge>
    {
      public int Compare(BuilderEdge lhs, BuilderEdge rhs)
      {
        int result = lhs.InfiniteStartParameter.CompareTo(rhs.InfiniteStartParameter);
        if (result == 0)
        {
          result = lhs.InfiniteEndParameter.CompareTo(rhs.InfiniteEndParameter);
        }
        return result;
      }
    } // class CompareByLineParameters

    #endregion CompareByLineParameters Class
    #region CompareBuilderEdgesByParent Class

    /// <summary>
    /// Polygons are ordered by ToString text, so two different sources with the same id fall into
    /// one group.
    /// </summary>
    private class CompareBuilderEdgesByParent : IComparer<BuilderEdge>
    {
      public int Compare(BuilderEdge lhs, BuilderEdge rhs)
      {
        if (lhs.Parent == null)
        {
          if (rhs.Parent == null)
            return 0;
          return -1;
        }
        else if (rhs.Parent == null)
          return 1;
        // Null parents sort first.
        return string.Compare(lhs.Parent.ToString(), rhs.Parent.ToString());
      }
    } // class CompareBuilderEdgesByParent

    #endregion CompareBuilderEdgesByParent Class
    #region CompareBuilderByStartIndex Class

    private class CompareBuilderByStartIndex : IComparer<BuilderEdge>
    {
      public int Compare(BuilderEdge lhs, BuilderEdge rhs)
      {
        return lhs.StartPointIndex.CompareTo(rhs.StartPointIndex);
      }
    } // class CompareBuilderByStartIndex

    #endregion CompareBuilderByStartIndex Class
    #region CompareContactEdgesByParent Class

    private class CompareContactEdgesByParent : IComparer<ContactEdge>
    {
      public int Compare(ContactEdge lhs, ContactEdge rhs)
      {
        if (lhs.Parent == null)
        {
          if (rhs.Parent == null)
            return 0;
          return -1;
        }
        else if (rhs.Parent == null)
          return 1;
        return string.Compare(lhs.Parent.ToString(), rhs.Parent.ToString());
      }
    } // class CompareContactEdgesByParent

    #endregion CompareContactEdgesByParent Class
    #region CompareContactEdgeByStartIndex Class

    private class CompareContactEdgeByStartIndex : IComparer<ContactEdge>
    {
      public int Compare(ContactEdge lhs, ContactEdge rhs)
      {
        // Sorting on start parameter as well keeps several shared pieces on one original edge in
        // order along that edge.
        int result = lhs.StartPointIndex.CompareTo(rhs.StartPointIndex);
        if (result == 0)
        {
          result = lhs.StartParameter.CompareTo(rhs.StartParameter);
        }
        return result;
      }
    } // class CompareContactEdgeByStartIndex

    #endregion CompareContactEdgeByStartIndex Class
    #region Constructor

    public ContactModelBuilder()
    {
      _builderEdges = new List<BuilderEdge>();
    } // ContactModelBuilder()
    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// Walks the outline as a closed loop: the first edge runs from the last point back to point 0.
    /// An empty Points list throws.
    /// </summary>
    public void AddMember(Member member)
    {
      // Members on any layer other than 0 add no edges at all.
      if (member.LayerId != 0)
        return; // Only accept layer 0.

      int lastPointIndex = member.Points.Count - 1;
      int currentPointIndex = 0;
      Vector2 lastPoint = member.Points[lastPointIndex];

      ContactPolygon parent = new ContactPolygon(member);

      foreach (Vector2 currentPoint in member.Points)
      {
        LineSegment2 currentSegment = new LineSegment2(lastPoint, currentPoint);
        // Drops zero-length or near-zero-length sides so they do not create spurious edges.
        // Anything longer than 1 unit is always kept.
        if (currentSegment.Direction.MagnitudeSquare > 1.0 ||
            (!Tolerance.IsNearZero(currentSegment.Direction.Magnitude, 1.0e-4) && currentSegment.Direction.MagnitudeSquare > 1.0e-6))
        {
          BuilderEdge builder = new BuilderEdge(parent, lastPointIndex, currentPointIndex, currentSegment);
          _builderEdges.Add(builder);
        }
        lastPoint = currentPoint;
        lastPointIndex = currentPointIndex;
        currentPointIndex++;
      }
    }

    public void AddBearing(Bearing bearing)
    {
      Rectangle bounds = bearing.BoundingRectangle;
      bool notNearlyZeroWidth = !Tolerance.IsNearZero(bounds.Width, 1.0e-4);
      bool notNearlyZeroHeight = !Tolerance.IsNearZero(bounds.Height, 1.0e-4);
      // A bearing with a near-zero width or height adds no edges and will not appear in the model.
      if (notNearlyZeroWidth && notNearlyZeroHeight)
      {
        ContactPolygon parent = new ContactPolygon(bearing);

        const int edge0 = 0;
        const int edge1 = 1;
        const int edge2 = 2;
        const int edge3 = 3;

        LineSegment2 builderSegment_0 = new LineSegment2(BearingContactEdge.GetBearingPoint(bearing, edge0), BearingContactEdge.GetBearingPoint(bearing, edge1));
        BuilderEdge builder_0 = new BuilderEdge(parent, edge0, edge1, builderSegment_0);
        _builderEdges.Add(builder_0);

        LineSegment2 builderSegment_1 = new LineSegment2(builderSegment_0.End, BearingContactEdge.GetBearingPoint(bearing, edge2));
        BuilderEdge builder_1 = new BuilderEdge(parent, edge1, edge2, builderSegment_1);
        _builderEdges.Add(builder_1);

        LineSegment2 builderSegment_2 = new LineSegment2(builderSegment_1.End, BearingContactEdge.GetBearingPoint(bearing, edge3));
        BuilderEdge builder_2 = new BuilderEdge(parent, edge2, edge3, builderSegment_2);
        _builderEdges.Add(builder_2);

        // The last side closes the loop back to the start of side 0, so the four sides form one
        // ring indexed 0 to 3.
        LineSegment2 builderSegment_3 = new LineSegment2(BearingContactEdge.GetBearingPoint(bearing, edge3), builderSegment_0.Start);
        BuilderEdge builder_3 = new BuilderEdge(parent, edge3, edge0, builderSegment_3);
        _builderEdges.Add(builder_3);
      }
    } // AddBearing()

    public ContactModel Build()
    {
      // Group identical infinite lines.
      // Create shared edges between lines where applicable.
      IList<BuilderEdge[]> lineGroups = _builderEdges.GroupBySortBy(_compareEdgesByFixedParams, _compareEdgesBySegmentParams);
      List<ContactEdge> sharedEdges = new List<ContactEdge>();
      foreach (BuilderEdge[] group in lineGroups)
      {
        // An edge can only overlap another edge in its own group, so single-edge groups are
        // skipped.
        if (group.Length > 1)
        {
          // only builders within a group can be shared
          int lastIndex = group.Length - 1;
          for (int i = 0; i < lastIndex; i++)
          {
            BuilderEdge left = group[i];
            for (int j = i + 1; j <= lastIndex; j++)
            {
              BuilderEdge right = group[j];

              // Compare each builder to the next until there is no chance they overlap.
              // Since the groups are sorted by start, we can check the end value of one edge to 
              // that start value of the current edge.
              if (Tolerance.IsLessThanOrNearEqual(left.InfiniteEndParameter, right.InfiniteStartParameter, 0.1))
                break;

              // Check if the edges intersect and generate shared contact edges
              LineSegment2 leftOriginalLine = left.OriginalLine;
              LineSegment2 rightOriginalLine = right.OriginalLine;
              double leftParam1;
              double leftMaxPerpParam1;
              double leftParam2;
              double rightParam1;
              double rightMaxPerpParam1;
              double rightParam2;
              double rightMaxPerpparam2;
              // Each segment is projected onto the other. The pair is shared only if both
              // projections overlap [0,1] after clipping.
              if (leftOriginalLine.DeriveParameterFromPerpPoint(rightOriginalLine.Start, out leftParam1, out leftMaxPerpParam1) &&
                  leftOriginalLine.DeriveParameterFromPerpPoint(rightOriginalLine.End, out leftParam2, out leftMaxPerpParam1) &&
                  NormaliseParameterValues(ref leftParam1, ref leftParam2) &&
                  rightOriginalLine.DeriveParameterFromPerpPoint(leftOriginalLine.Start, out rightParam1, out rightMaxPerpParam1) &&
                  rightOriginalLine.DeriveParameterFromPerpPoint(leftOriginalLine.End, out rightParam2, out rightMaxPerpparam2) &&
                  NormaliseParameterValues(ref rightParam1, ref rightParam2))
              {
                // The shorter of the segments will map fully within the range [0, 1] of the other.
                //
                //   Left:  0=========================1
                //   Right:       0====1

                // Therefore we can calculate the overlap values at this stage.
                ContactEdge leftContact = CreateContactEdge(left, leftParam1, leftParam2);
                ContactEdge rightContact = CreateContactEdge(right, rightParam1, rightParam2);

                // The two pieces point at each other so the renderer can find the matching
                // neighbour edge.
                leftContact.SharedEdge = rightContact;
                rightContact.SharedEdge = leftContact;

                sharedEdges.Add(leftContact);
                sharedEdges.Add(rightContact);
              }
            }
          }
        }
      }

      // Stitch the disjointed edges back together to form the original lines again.
      ContactModel result = CreateContactModel(_builderEdges, sharedEdges);
      return result;
    }

    #endregion Public Methods
    #region BuildModelPrivates

    /// <summary>
    /// Splits each polygon's original edges into a closed ring made of shared pieces plus the
    /// non-shared gaps between them.
    /// </summary>
    private static ContactModel CreateContactModel(IList<BuilderEdge> originalEdges, IList<ContactEdge> sharedEdges)
    {
      // Group lines by parent.
      // Unused shared contact lines remain.
      IList<BuilderEdge[]> parentLineGroups = originalEdges.GroupBySortBy(_compareEdgesBySource, _compareEdgesByStartIndex);
      IList<ContactEdge[]> parentContactLineGroups = sharedEdges.GroupBySortBy(_compareContactsBySource, _compareContactsByStartIndex);

      // Build a parent to shared contact line group-mapping
      Dictionary<ContactPolygon, ContactEdge[]> contactLinesByPolygon = new Dictionary<ContactPolygon, ContactEdge[]>(parentContactLineGroups.Count);
      foreach (ContactEdge[] group in parentContactLineGroups)
      {
        // Dictionary.Add throws if two groups share one polygon. That cannot happen because
        // grouping is by parent.
        contactLinesByPolygon.Add(group[0].Parent, group);
      }

      // Combine the shared contact lines & original lines back together
      List<ContactPolygon> polygons = new List<ContactPolygon>(parentLineGroups.Count);
      List<ContactEdge> contactEdges = new List<ContactEdge>();
      foreach (BuilderEdge[] originalPolygonLines in parentLineGroups)
      {
        ContactPolygon parent = originalPolygonLines[0].Parent;
        contactEdges.Clear();
        ContactEdge[] matchingContactLines;
        if (contactLinesByPolygon.TryGetValue(parent, out matchingContactLines))
        {
          // We have a shared contact line group for this polygon
          // Combine the 2 lists of lines (by start index) into 1 list, splitting original lines if required
          // NB: in theory, this could also be done by sorting, just using an iterator since our sets are mostly 
          //     sorted already.

          // The output for these lists will be a contiguous loop of lines (shared or original)
          //   starting and end at 0.  EG:   o  s  o  s  o<-o  s


          int nextSharedEdgeIndex = 0;
          foreach (BuilderEdge currentOriginalEdge in originalPolygonLines)
          {
            // Get the next original line
            int startEdgeIndex = currentOriginalEdge.StartPointIndex;

            // Skip any 0-length shared lines we found
            while (nextSharedEdgeIndex < matchingContactLines.Length &&
                   matchingContactLines[nextSharedEdgeIndex].StartPointIndex < startEdgeIndex)
            {
              nextSharedEdgeIndex++;
            }

            // Non-shared lines are lines with the same index as the current original line,
            //   which come BEFORE an equal index for a shared line.

            // Check for shared lines with the same start index
            double currentStart = 0.0;
            // Every shared piece with this start index lies on this edge. Gaps before, between and
            // after the pieces become non-shared pieces.
            while (nextSharedEdgeIndex < matchingContactLines.Length &&
                   matchingContactLines[nextSharedEdgeIndex].StartPointIndex == startEdgeIndex)
            {
              // First capture any gap in the original line
              ContactEdge currentContactEdge = matchingContactLines[nextSharedEdgeIndex];

              // Example: pieces at 0.2 to 0.5 and 0.7 to 1.0 give the output gap 0 to 0.2, the
              // piece, gap 0.5 to 0.7, then the piece.
              if (!Tolerance.IsNearEqual(currentContactEdge.StartParameter, currentStart, 1.0e-6))
              {
                // We don't overlap to exactly 0.0, so we have to generate a null shared
                // contact line.
                ContactEdge nonSharedContactEdge = CreateContactEdge(currentOriginalEdge, currentStart, currentContactEdge.StartParameter);
                contactEdges.Add(nonSharedContactEdge);
              }

              contactEdges.Add(currentContactEdge);
              nextSharedEdgeIndex++;

              // Continue with the new end parameter
              currentStart = currentContactEdge.EndParameter;
            }

            // Close any gap on the end of the shared lines
            if (!Tolerance.IsNearEqual(currentStart, 1.0, 1.0e-6))
            {
              ContactEdge nonSharedContactEdge = CreateContactEdge(currentOriginalEdge, currentStart, 1.0);
              contactEdges.Add(nonSharedContactEdge);
            }
          }
        }
        else
        {
          foreach (BuilderEdge currentOriginalEdge in originalPolygonLines)
          {
            ContactEdge edgeAsContact = CreateContactEdge(currentOriginalEdge, 0.0, 1.0);
            contactEdges.Add(edgeAsContact);
          }
        }

        // All polygons reuse one list, so SetEdges must copy it.
        parent.SetEdges(contactEdges);

        polygons.Add(parent);
      }

      return new ContactModel(polygons);
    } // CreateContactModel()

    /// <summary>
    /// Parameters are fractions along the original edge, clipped to [0,1]. Sources other than
    /// Member or Bearing throw.
    /// </summary>
    private static ContactEdge CreateContactEdge(BuilderEdge currentEdge, double startParam, double endParam)
    {
      NormaliseParameterValues(ref startParam, ref endParam);

      ContactEdge result;
      if (currentEdge.Parent.Source is Member)
      {
        result = new MemberContactEdge(currentEdge.Parent, currentEdge.StartPointIndex, startParam, currentEdge.EndPointIndex, endParam);
      }
      else if (currentEdge.Parent.Source is Bearing)
      {
        result = new BearingContactEdge(currentEdge.Parent, currentEdge.StartPointIndex, startParam, currentEdge.EndPointIndex, endParam);
      }
      else
        throw new System.InvalidOperationException();
      return result;
    }

    /// <summary>
    /// Sorts the two values, clips them to [0,1] and snaps them to 0 or 1 within 1e-4. Returns
    /// false when the span lies wholly outside, touching an end included. For example, -0.3 and
    /// 0.99995 give 0 and 1.
    /// </summary>
    private static bool NormaliseParameterValues(ref double startParam, ref double endParam)
    {
      double min = Math.Min(startParam, endParam);
      double max = Math.Max(startParam, endParam);
      if (max <= 0.0 || min >= 1.0)
      {
        return false; // clip fully outside of range
      }

      startParam = Math.Max(min, 0.0);
      endParam = Math.Min(max, 1.0);

      if (Tolerance.IsNearZero(startParam, 1.0e-4))
      {
        startParam = 0.0;
      }

      if (Tolerance.IsNearEqual(endParam, 1.0, 1.0e-4))
      {
        endParam = 1.0;
      }
      return true;
    }

 
    #endregion
  }
}
