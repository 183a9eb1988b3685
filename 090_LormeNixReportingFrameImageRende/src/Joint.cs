/*
 * Models one joint of a frame drawing: the member polygons that meet there, the end code each
 * member brings (kept in _memberEnds in step with _memberIds), and seven derived joint points. A
 * caller fills the joint with InitialiseData and AddPolygon in matching order, may mark it with
 * InitialiseBearingPolygon or InitialiseScabConnectionData, and then calls CalculateJointPoints.
 * That method picks a JointType style and a CutMemberType from the members' types, orientations
 * and shared vertices, and fills the point fields, falling back to the input centre. TryGetPoint,
 * FindBasePoint and the other queries then read those fields and lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Rectangle = LormeNix.Reporting.Utilities.MathHelper.Rectangle;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Holds the members meeting at one joint and the results of classifying them. Most loops read
    /// _members[i] together with _memberEnds[i], so both lists must be filled in matching order.
    /// Other lookups go through _memberIds and match ids case-insensitively. Clone copies the lists
    /// but shares the Member objects.
    /// </summary>
    internal class Joint : ICloneable, ILoggable
    {
        #region Class Data Members

        /// <summary>
        /// Joint number, -1 until an InitialiseData overload sets it.
        /// TryGetOtherSpliceMemberEndJoint compares it with a member's StartJointId, and LogId and
        /// ToString format it.
        /// </summary>
        private int _id;
        /// <summary>
        /// Member count supplied by the caller and kept apart from _members.Count.
        /// CalculateJointPoints branches on it being 1, 2 or more than 2, so a value that disagrees
        /// with the lists sends it down a branch built for another count. The default of -1 matches
        /// none of those branches.
        /// </summary>
        private int _numberOfMembers;
        /// <summary>
        /// CalculateJointPoints always leaves this true on return. While it is false, TryGetPoint
        /// returns none of the derived points and adds no polygons.
        /// </summary>
        private bool _foundPoints;
        /// <summary>
        /// Member type the joint is classed under. It starts as Slider and is rewritten by
        /// CalculateJointPoints, by LocateStandardPoints (which can turn it into MultiChord) and by
        /// IsStackSpliceJoint. ToString, IsOfType and the splice-chord lookups read it.
        /// </summary>
        private CutMemberType _memberType;
        /// <summary>
        /// Style chosen by CalculateJointPoints and refined by CalculateExtendedStyle. It holds the
        /// enum's default value until then.
        /// </summary>
        private JointType _jointStyle;
        /// <summary>
        /// Centre passed in by the caller. It is the fallback value for every derived point and the
        /// only position that Transform moves.
        /// </summary>
        private Vector2 _centre;
        /// <summary>
        /// Set only in the metal-member branch of CalculateJointPoints, when the first two chord
        /// members share a type and have near-equal angles.
        /// </summary>
        private bool _isProfileJoint;
        private bool _isFake;
        /// <summary>
        /// Explicit reference point. The constructor fills it with 99999.99 on both axes, and
        /// TryGetPoint treats any X of 90000 or more as "no reference set".
        /// </summary>
        private Vector2 _reference;

        /// <summary>
        /// The seven derived points below are written by CalculateJointPoints and by the second
        /// InitialiseData overload, and FindBasePoint returns them for the matching JointPoint
        /// value. Most branches fill all seven, with the centre as the usual fallback.
        /// </summary>
        private Vector2 _jointCentre;
        private Vector2 _jointInterior;
        private Vector2 _jointExterior;
        private Vector2 _jointInteriorConnection;
        private Vector2 _jointExteriorConnection;
        private Vector2 _jointLeftCentreVertical;
        private Vector2 _jointRightCentreVertical;
        /// <summary>
        /// Bounds given to InitialiseBearingPolygon. Only the bearing branch of
        /// CalculateJointPoints reads them, DumpState prints them, and the copy constructor keeps
        /// them only when _isBearingJoint is set.
        /// </summary>
        private Rectangle _bearingBounds;

        private bool _isBearingJoint;

        /// <summary>
        /// Scab data is stored by InitialiseScabConnectionData and handed back unchanged by
        /// FindScabConnectionData; no calculation in this class uses it.
        /// </summary>
        private bool _isScabJoint;
        private int _numberOfConnectorsInRow;
        private int _connectorRowCount;
        private double _connectorSpacing;
        private double _connectorRowSpacing;
        /// <summary>
        /// Member polygons in the order AddPolygon received them. Index i here is taken to describe
        /// the same member as index i of _memberEnds, and the Polygons property exposes this very
        /// list.
        /// </summary>
        private List<Member> _members = new List<Member>();
        /// <summary>
        /// Member ids and their end codes, appended by InitialiseData so that index i of each list
        /// belongs together. The code treats end 1 as the first End0Points points of a member's
        /// polygon and end 2 as the remaining points. Code 0 gets its own handling in most
        /// branches.
        /// </summary>
        private List<string> _memberIds = new List<string>();
        private List<int> _memberEnds = new List<int>();

        #endregion

        #region Public Properties

        public int Id { get { return _id; } }
        public int NumberOfMembers { get { return _numberOfMembers; } }

        /// <summary>
        /// Writable from outside, so a caller can mark points as found without running
        /// CalculateJointPoints. TryGetPoint relies only on this flag.
        /// </summary>
        public bool FoundPoints
        {
            get { return _foundPoints; }
            set { _foundPoints = value; }
        }
        /// <summary>
        /// Returns the internal list itself, not a copy. Adding or removing through it changes the
        /// joint and can break the index pairing with MemberEnds.
        /// </summary>
        public List<Member> Polygons { get { return _members; } }

        /// <summary>
        /// Returns the same list instance that InitialiseData appends to. Changes made through it
        /// are seen by ContainsJoint and by the classification code.
        /// </summary>
        public List<string> MemberIds { get { return _memberIds; } }

        public List<int> MemberEnds { get { return _memberEnds; } }

        public JointType Style { get { return _jointStyle; } }

        public Vector2 Centre { get { return _centre; } }

        public bool IsProfileJoint { get { return _isProfileJoint; } }

        public bool IsScabJoint { get { return _isScabJoint; } }

        public bool IsBearingJoint { get { return _isBearingJoint; } }

        /// <summary>
        /// Assigning any point with X below 90000 makes JointPoint.ExplicitReference resolve to it
        /// in TryGetPoint.
        /// </summary>
        public Vector2 ReferencePoint
        {
            get { return _reference; }
            set { _reference = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an empty joint. Every branch of CalculateJointPoints reads the lists, so
        /// InitialiseData and AddPolygon must run before it can classify anything.
        /// </summary>
        public Joint()
        {
            // Both the id and the member count start at -1 to mark the joint as not yet
            // initialised. A count of -1 makes CalculateJointPoints skip its one-, two- and
            // many-member routes.
            _id = -1;
            _centre = Vector2.Origin;
            _numberOfMembers = -1;
            _memberType = CutMemberType.Slider;
            _foundPoints = false;
            _isBearingJoint = false;
            _isProfileJoint = false;
            _isFake = false;
            _isScabJoint = false;
            _numberOfConnectorsInRow = 0;
            _connectorRowCount = 0;
            _connectorSpacing = 0.0;
            _connectorRowSpacing = 0.0;
            // This sentinel sits well above the 90000 threshold used by TryGetPoint, so
            // ExplicitReference fails until ReferencePoint is set.
            _reference = new Vector2(99999.99, 99999.99);
        }

        #endregion

        #region Copy Constructor

        /// <summary>
        /// Copy used by Clone. The three lists get new List instances holding the same Member
        /// objects. Geometry changes to a member therefore show in both joints, while adding or
        /// removing members in one does not affect the other.
        /// </summary>
        private Joint(Joint data)
        {
            _memberType = data._memberType;
            _id = data._id;
            _centre = data._centre;
            _numberOfMembers = data._numberOfMembers;
            _memberEnds = new List<int>(data._memberEnds);
            _memberIds = new List<string>(data._memberIds);
            _jointStyle = data._jointStyle;
            _members = new List<Member>(data._members);
            _foundPoints = data._foundPoints;
            _jointCentre = data._jointCentre;
            _jointInterior = data._jointInterior;
            _jointExterior = data._jointExterior;
            _jointInteriorConnection = data._jointInteriorConnection;
            _jointExteriorConnection = data._jointExteriorConnection;
            _jointLeftCentreVertical = data._jointLeftCentreVertical;
            _jointRightCentreVertical = data._jointRightCentreVertical;
            _isBearingJoint = data._isBearingJoint;
            _isProfileJoint = data._isProfileJoint;
            _isFake = data._isFake;
            _isScabJoint = data._isScabJoint;
            _numberOfConnectorsInRow = data._numberOfConnectorsInRow;
            _connectorRowCount = data._connectorRowCount;
            _connectorSpacing = data._connectorSpacing;
            _connectorRowSpacing = data._connectorRowSpacing;
            // Bounds are carried over only for a bearing joint. Otherwise the copy gets a default
            // rectangle, the same value a newly constructed joint has.
            if (_isBearingJoint)
            {
                _bearingBounds = data._bearingBounds;
            }
            else
            {
                _bearingBounds = default(Rectangle);
            }
            _reference = data._reference;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the identity and centre and appends the ids and end codes. Earlier entries are not
        /// cleared, so a second call adds to the lists. The two lists should have equal length and
        /// follow the order in which AddPolygon later adds the polygons. numberOfMembers is stored
        /// as given and not checked against either list.
        /// </summary>
        public void InitialiseData(int id, int numberOfMembers, List<string> memberIds, List<int> memberEnds, Vector2 centre)
        {
            _id = id;

            _centre = centre;

            _numberOfMembers = numberOfMembers;

            _memberIds.AddRange(memberIds);
            _memberEnds.AddRange(memberEnds);
        }

        /// <summary>
        /// Appends without checking for duplicates. The position matters: it must match the
        /// member's entry in the end-code list, because most loops pair the two lists by index.
        /// </summary>
        public void AddPolygon(Member polygon)
        {
            _members.Add(polygon);
        }

        /// <summary>
        /// Looks up a member id case-insensitively in the id list. It returns the index of the
        /// first match and that entry's end code through endType. When the id is absent it returns
        /// -1 with endType 0, and with duplicate ids only the first entry is ever reported.
        /// </summary>
        public int ContainsJoint(string memberId, out int endType)
        {
            endType = 0;
            for (var c = 0; c < _memberIds.Count; c++)
            {
                if (string.Compare(_memberIds[c], memberId, true) == 0)
                {
                    endType = _memberEnds[c];
                    return c;
                }
            }

            return -1;
        }

        /// <summary>
        /// Tests identity, not equality. The casts to object force a reference comparison, so a
        /// different Member instance with the same id or points does not count as present.
        /// </summary>
        public bool IsPolygonPresent(Member member)
        {
            foreach (var polygon in _members)
            {
                if ((object)member == (object)polygon)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans the end vertices of every member for a point that lines up with originalPoint and
        /// writes the last such vertex to extension. With no hit, extension stays default(Vector2).
        /// The loop never stops early, so later members and later vertices override earlier hits.
        /// </summary>
        public void FindExtension(Vector2 originalPoint, out Vector2 extension)
        {
            // extension is not reassigned inside the loop. Every same-point and line test below is
            // therefore made against this initial value, and only the final step writes the chosen
            // vertex.
            extension = default(Vector2);

            var intersection = new Vector2(0.0, 0.0);

            var found = false;
            Member member;
            int i;
            int masterPoints;

            // _memberEnds[i] is read with the polygon index, so the end-code list must be at least
            // as long as the member list and in the same order.
            for (i = 0; i < _members.Count; i++)
            {
                var end = _memberEnds[i];
                member = _members[i];

                // End 1 vertices are the first End0Points entries of the polygon, so they are
                // scanned from index 0 upwards.
                if (end == 1)
                {
                    masterPoints = member.End0Points;

                    for (var p = 0; p < masterPoints; p++)
                    {
                        var end0Point = member.Points[p];

                        // Ignore where the points are the same.

                        if (!Legacy.AreSamePoint(end0Point, extension, 0.5))
                        {
                            // A candidate must pass three tests. First, both lines must form; a
                            // negative return from CalcLinePointPoint2 rejects it. Second, the two
                            // lines must be parallel within 0.001. Third, the vertex must not lie
                            // on the segment from extension to originalPoint within 0.1.
                            var overlapTestPassed = true;

                            // Check that the extension goes on towards the end point    

                            var linef = new LineEquation2();

                            if (Legacy.CalcLinePointPoint2(ref linef, extension, originalPoint) < 0)
                            {
                                overlapTestPassed = false;
                            }

                            var line = new LineEquation2();

                            if (Legacy.CalcLinePointPoint2(ref line, extension, end0Point) < 0)
                            {
                                overlapTestPassed = false;
                            }

                            // Check that the master and current polygon are parallel - this is because the master polygon may only be partially cut

                            if (overlapTestPassed)
                            {
                                // Parallel lines through a common point are what make the vertex
                                // count as lying along the extension.
                                if (Legacy.AreLinesParallel(linef, line, 0.001))
                                {
                                    // One polygon may have been cut for the joint, the other is uncut but is still in the drawing so check whether the original points lies along the lines

                                    if (!Legacy.IsPointOnLseg(end0Point, extension, originalPoint, 0.1))
                                    {
                                        // Only the latest qualifying vertex is kept. Because the
                                        // scan continues, the last match in member order and
                                        // vertex order is the one returned.
                                        intersection = end0Point;

                                        found = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For any other end code the scan runs backwards over the last End0Points
                    // vertices. With 10 points and End0Points 4, the loop index runs 10, 9, 8, 7,
                    // reading Points[9] down to Points[6].
                    masterPoints = member.End0Points;

                    for (var point = member.NumberOfPoints; point > member.NumberOfPoints - masterPoints; point--)
                    {
                        var end0Point = member.Points[point - 1];

                        // Ignore where the points are the same.

                        if (!Legacy.AreSamePoint(end0Point, extension, 0.5))
                        {
                            var overlapTestPassed = true;

                            // Check that the extension goes on towards the end point    

                            var linef = new LineEquation2();

                            if (Legacy.CalcLinePointPoint2(ref linef, extension, originalPoint) < 0)
                            {
                                overlapTestPassed = false;
                            }

                            var line = new LineEquation2();

                            if (Legacy.CalcLinePointPoint2(ref line, extension, end0Point) < 0)
                            {
                                overlapTestPassed = false;
                            }

                            // Check that the master and current polygon are parallel - this is because the master polygon may only be partially cut

                            if (overlapTestPassed)
                            {
                                if (Legacy.AreLinesParallel(linef, line, 0.001))
                                {
                                    // One polygon may have been cut for the joint, the other is uncut but is still in the drawing so check whether the original points lies along the lines

                                    if (!Legacy.IsPointOnLseg(end0Point, extension, originalPoint, 0.1))
                                    {
                                        intersection = end0Point;

                                        found = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Only a found candidate replaces the default. With no members or no qualifying
            // vertex, the caller receives default(Vector2).
            if (found)
            {
                extension = intersection;
            }
        }

        /// <summary>
        /// Builds the ids of members that have a vertex within 0.5 of point, each id followed by a
        /// colon, e.g. "A:B:" for two hits. A member is listed at most once however many of its
        /// vertices match. The result is an empty string when none match.
        /// </summary>
        public void FindAllMemberNames(Vector2 point, out string memberNames)
        {
            var builder = new StringBuilder();

            foreach (var polygon in _members)
            {
                var found = false;

                var points = polygon.NumberOfPoints;

                // The loop condition stops at a member's first matching vertex, so each member
                // adds its id at most once.
                for (var p = 0; p < points && !found; p++)
                {
                    if (Legacy.AreSamePoint(point, polygon.Points[p], 0.5))
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    builder.Append(polygon.Id);
                    builder.Append(":");
                }
            }

            memberNames = builder.ToString();
        }


        /// <summary>
        /// Lists every member id in list order, each followed by a colon, without filtering. A
        /// member added twice appears twice, and an empty joint gives an empty string.
        /// </summary>
        public void FindAllMemberNames(out string memberNames)
        {
            var builder = new StringBuilder();

            foreach (var polygon in _members)
            {
                builder.Append(polygon.Id);
                builder.Append(":");
            }

            memberNames = builder.ToString();
        }

        /// <summary>
        /// Looks for a vertex of another member (one whose id differs from memberId, compared
        /// case-insensitively) within 1.0 of point. On a hit it returns point itself, the vertex
        /// index, and the matching member's id through memberId. endType is 1 if the index is below
        /// End0Points and 2 otherwise. The first hit in member order, then vertex order, wins.
        /// </summary>
        public Vector2 LocateSecondPoint(Vector2 point, out int endType, out int pointIndex, ref string memberId)
        {
            endType = 0;

            pointIndex = 0;

            // Returned on a miss: point shifted by 100 on both axes, with endType 0, pointIndex 0
            // and memberId unchanged. A miss is therefore signalled by the end code of 0.
            var p2 = new Vector2(point.X + 100, point.Y + 100);

            foreach (var polygon in _members)
            {
                if (string.Compare(polygon.Id, memberId, true) != 0)
                {
                    for (var p = 0; p < polygon.NumberOfPoints; p++)
                    {
                        if (Legacy.AreSamePoint(polygon.Points[p], point, 1.0))
                        {
                            p2 = point;
                            pointIndex = p;

                            memberId = polygon.Id;

                            if (p < polygon.End0Points)
                            {
                                endType = 1;
                            }
                            else
                            {
                                endType = 2;
                            }

                            return p2;
                        }
                    }
                }
            }

            return p2;
        }

        /// <summary>
        /// Walks from start toward end, looking for a vertex of another member that lies on that
        /// segment within 0.5, is not start itself, and is closer to start than end is. The first
        /// such vertex in member and vertex order is returned, which is not necessarily the nearest
        /// one. With none, end is returned with endType 0 and pointIndex 0.
        /// </summary>
        public Vector2 InterceptPoint(Vector2 end, Vector2 start, out int endType, out int pointIndex,
            ref string memberId)
        {
            endType = 0;

            pointIndex = 0;

            // The far end's distance from start is the limit a candidate vertex must stay strictly
            // below.
            var distanceToRemoteEnd = Legacy.GetDistPointPoint2(end, start);

            var intersectPoint = end;

            foreach (var polygon in _members)
            {
                if (string.Compare(polygon.Id, memberId, true) != 0)
                {
                    for (var p = 0; p < polygon.NumberOfPoints; p++)
                    {
                        if (Legacy.IsPointOnLseg(polygon.Points[p], end, start, 0.5))
                        {
                            if (!Legacy.AreSamePoint(polygon.Points[p], start, 0.5))
                            {
                                // A vertex must be strictly nearer than the far end. With start
                                // (0,0) and end (100,0), a vertex at (40,0.2) gives 40 − 100 < 0
                                // and is accepted. A vertex at end itself gives 0 and is not.
                                if (Legacy.GetDistPointPoint2(polygon.Points[p], start) - distanceToRemoteEnd < 0.0)
                                {
                                    intersectPoint = polygon.Points[p];

                                    pointIndex = p;

                                    memberId = polygon.Id;

                                    if (p < polygon.End0Points)
                                    {
                                        endType = 1;
                                    }
                                    else
                                    {
                                        endType = 2;
                                    }

                                    return intersectPoint;
                                }
                            }
                        }
                    }
                }
            }

            return intersectPoint;
        }

        /// <summary>
        /// Considers only members whose end code is above 0. Among their vertices on the segment
        /// from first to second (tolerance 2.0), it finds the one nearest first and returns it with
        /// its member id. Ties keep the earliest vertex. When no vertex qualifies it returns second
        /// with an empty memberId.
        /// </summary>
        public Vector2 ClosestPointBetween(Vector2 first, Vector2 second, out string memberId)
        {
            var intersect = second;

            var i = 0;
            int j = 0;

            Vector2 polyPoint;

            double distance = 0.0;
            double poloyDistance;
            bool touch = false;

            memberId = string.Empty;

            for (i = 0; i < this._members.Count; i++)
            {
                if (this._memberEnds[i] > 0)
                {
                    var polygon = this._members[i];

                    for (j = 0; j < polygon.NumberOfPoints; j++)
                    {
                        polyPoint = polygon.Points[j];

                        if (Legacy.IsPointOnLseg(polyPoint, first, second, 2.0))
                        {
                            poloyDistance = Legacy.GetDistPointPoint(first, polyPoint);
                            // touch records that a candidate has been seen. The first candidate
                            // always becomes the current best, and later ones replace it only when
                            // strictly closer to first.
                            if (!touch)
                            {
                                distance = poloyDistance;

                                intersect = polyPoint;
                                memberId = polygon.Id;
                            }
                            else if (poloyDistance < distance)
                            {
                                distance = poloyDistance;

                                intersect = polyPoint;
                                memberId = polygon.Id;
                            }

                            touch = true;
                        }
                    }
                }
            }

            return intersect;
        }

        /// <summary>
        /// Searches only members with end code 0 for an edge passing through point within 2.0, and
        /// returns the first such edge with its member id. Edges join consecutive vertices, and the
        /// last vertex joins back to vertex 0. On a miss all outputs are empty or default and the
        /// result is false.
        /// </summary>
        public bool LocateLinePoints(Vector2 point, out string memberId, out Vector2 lineStartPoint, out Vector2 lineEndPoint)
        {
            for (var i = 0; i < _memberEnds.Count; i++)
            {
                if (_memberEnds[i] == 0)
                {
                    var polygon = _members[i];

                    for (var j = 0; j < polygon.NumberOfPoints; j++)
                    {
                        var vertex1 = polygon.Points[j];
                        var nextVertex = j + 1;
                        // The modulo closes the outline: for a 4-point polygon, j = 3 gives
                        // nextVertex 0, so the edge from Points[3] to Points[0] is tested as well.
                        nextVertex = nextVertex % polygon.NumberOfPoints;
                        var vertex2 = polygon.Points[nextVertex];

                        if (Legacy.IsPointOnLseg(point, vertex1, vertex2, 2.0))
                        {
                            memberId = polygon.Id;
                            lineStartPoint = vertex1;
                            lineEndPoint = vertex2;

                            return true;
                        }
                    }
                }
            }

            memberId = string.Empty;
            lineStartPoint = default(Vector2);
            lineEndPoint = default(Vector2);

            return false;
        }

        /// <summary>
        /// Decides which way to step from vertex pointIndex of member memberId. The step normally
        /// goes toward the inside of the member's end run, and it is reversed when it would follow
        /// an edge shared with another member. Returns 1 or -1. If memberId is not found it returns
        /// 1 without further checks. pointIndex must be a valid index into that member's points.
        /// </summary>
        public int FindPolygonDirection(int endType, int pointIndex, string memberId)
        {
            var direction = 1;
            Member memberPolygon = null;

            Member subjectPolygon = null;

            var found = false;
            var foundOverlap = false;

            Vector2 junctionPoint = Vector2.Origin;
            Vector2 adjacentPoint = Vector2.Origin;
            var foundIndex = 0;

            for (var p = 0; p < _members.Count && !found; p++)
            {
                if (string.Compare(_members[p].Id, memberId, true) == 0)
                {
                    foundIndex = p;

                    memberPolygon = _members[p];

                    junctionPoint = memberPolygon.Points[pointIndex];

                    found = true;

                    // End 1 steps down (-1) from any vertex after the first, and up from vertex 0.
                    // Other end codes step up unless pointIndex is the last vertex. For end 1 at
                    // index 3 the step is -1 and the adjacent vertex is 2.
                    if (endType == 1)
                    {
                        if (pointIndex > 0)
                        {
                            direction = -1;
                        }
                        else
                        {
                            direction = 1;
                        }
                    }
                    else
                    {
                        if (pointIndex < memberPolygon.NumberOfPoints - 1)
                        {
                            direction = 1;
                        }
                        else
                        {
                            direction = -1;
                        }
                    }
                }
            }

            if (found)
            {
                // Only an index past the last vertex is wrapped, to 0. The direction rules above
                // keep the index from going below 0.
                var adjacentIndex = pointIndex + direction;

                if (adjacentIndex > memberPolygon.NumberOfPoints - 1)
                {
                    adjacentIndex = 0;
                }

                adjacentPoint = memberPolygon.Points[adjacentIndex];

                // An overlap means another member has a single edge that holds both the junction
                // vertex and the adjacent vertex within 0.5. The search stops at the first such
                // member.
                for (var p = 0; p < _members.Count && !foundOverlap; p++)
                {
                    if (p != foundIndex)
                    {
                        var p2 = 0;

                        subjectPolygon = _members[p];

                        for (var vertex = 0; vertex < subjectPolygon.NumberOfPoints; vertex++)
                        {
                            p2 = vertex + 1;

                            if (p2 >= subjectPolygon.NumberOfPoints)
                            {
                                p2 = 0;
                            }

                            if (Legacy.IsPointOnLseg(junctionPoint, subjectPolygon.Points[vertex],
                                    subjectPolygon.Points[p2], 0.5))
                            {
                                if (Legacy.IsPointOnLseg(adjacentPoint, subjectPolygon.Points[vertex],
                                        subjectPolygon.Points[p2], 0.5))
                                {
                                    foundOverlap = true;
                                }
                            }
                        }
                    }
                }

                // A step along a shared edge is flipped. In the index 3 example, an overlap
                // covering vertices 3 and 2 makes the method return +1.
                if (foundOverlap)
                {
                    direction *= -1;
                }
            }

            return direction;
        }

        /// <summary>
        /// Checks whether point is a vertex of the member at polygonIndex, limited to that member's
        /// end run. X and Y must each lie within 0.5, so the match region is a square, not a
        /// circle. It returns the first matching index through pointIndex, or -1 with false. Only
        /// the upper bound of polygonIndex is checked.
        /// </summary>
        public bool IsPointPresent(Vector2 point, int endType, int polygonIndex, out int pointIndex)
        {
            var found = false;

            pointIndex = -1;

            if (polygonIndex < _members.Count)
            {
                var subjectPolygon = _members[polygonIndex];

                var index = 0;

                int limit;

                // End 1 covers indices 0 to End0Points − 1, scanned upwards.
                if (endType == 1)
                {
                    limit = subjectPolygon.End0Points;

                    for (; index < limit && !found; index++)
                    {
                        var polyPoint = subjectPolygon.Points[index];

                        if (Tolerance.IsNearEqual(polyPoint.X, point.X, 0.5) &&
                            Tolerance.IsNearEqual(polyPoint.Y, point.Y, 0.5))
                        {
                            found = true;

                            pointIndex = index;
                        }
                    }
                }
                else if (endType == 2)
                {
                    // End 2 covers the points after the end-1 run, scanned from the last one down.
                    // With 10 points and End0Points 4, limit is 6 and the indices read are 9, 8,
                    // 7, 6, 5, 4.
                    limit = subjectPolygon.NumberOfPoints - subjectPolygon.End0Points;

                    for (index = 1; index <= limit && !found; index++)
                    {
                        var polyPoint = subjectPolygon.Points[(subjectPolygon.NumberOfPoints) - index];

                        if (Tolerance.IsNearEqual(polyPoint.X, point.X, 0.5) &&
                            Tolerance.IsNearEqual(polyPoint.Y, point.Y, 0.5))
                        {
                            found = true;

                            pointIndex = (subjectPolygon.NumberOfPoints) - index;
                        }
                    }
                }
                else
                {
                    // Any other end code, including 0, searches every vertex of the member.
                    limit = subjectPolygon.NumberOfPoints;

                    for (; index < limit && !found; index++)
                    {
                        var polyPoint = subjectPolygon.Points[index];

                        if (Tolerance.IsNearEqual(polyPoint.X, point.X, 0.5) &&
                            Tolerance.IsNearEqual(polyPoint.Y, point.Y, 0.5))
                        {
                            found = true;

                            pointIndex = index;
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Classifies the joint and fills the seven derived points. A metal member sends the joint
        /// down its own route, which overrides all others. Otherwise an end-0 entry selects the
        /// edge-based route, and failing both the route depends on _numberOfMembers being 1, 2 or
        /// more. apex decides which side points are interior (nearer apex in X); lowerApex is used
        /// only in the many-member route. The final step always leaves _foundPoints true, putting
        /// every point on _centre when no route set them.
        /// </summary>
        public void CalculateJointPoints(Vector2 apex, Vector2 lowerApex)
        {
            int end0Count;

            var firstPolyId = string.Empty;
            var found = false;

            // firstPolyId is the id of the first entry with end code 0, and found records that one
            // exists. found selects the non-metal route below, so a joint with any end-0 entry
            // never reaches the member-count routes.
            for (var c2 = 0; c2 < _memberEnds.Count && !found; c2++)
            {
                if (_memberEnds[c2] == 0)
                {
                    found = true;
                    firstPolyId = _memberIds[c2];
                }
            }

            // end0Count here counts OtherWeb members. Exactly one gives Cripple style and any
            // other count gives MultiWeb in the routes that use it. The one- and two-member routes
            // reuse the variable to hold an end code.
            end0Count = 0;

            foreach (var poly in _members)
            {
                if (poly.MemberType == CutMemberType.OtherWeb)
                {
                    end0Count++;
                }
            }

            // Any member flagged as metal sends the whole joint down this route, and none of the
            // later routes run for it.
            if (IsUSPJoint())
            {
                var alreadyDone = false;
                Member diagPolygon = null;
                var diagEnd = -1;

                _foundPoints = false;
                _jointStyle = JointType.USP;

                // alreadyDone ends true when some member's id equals firstPolyId, meaning the
                // end-0 member is present, and that member's type becomes the joint's member type.
                // Otherwise the block below classifies the joint from its chord members.
                foreach (var poly in _members)
                {
                    if (string.Compare(poly.Id, firstPolyId, true) == 0)
                    {
                        alreadyDone = true;
                        _memberType = poly.MemberType;
                        break;
                    }
                }

                if (!alreadyDone)
                {
                    var memCount = 0;

                    Member diagPolyNum2 = null;
                    var diagEnd2 = -1;

                    // Collects the first two Diagonal or LTDiagonal members in list order,
                    // together with their end codes. The loop condition holds throughout, because
                    // alreadyDone is false here.
                    for (var poly = 0; poly < _members.Count && !alreadyDone; poly++)
                    {
                        if (_members[poly].MemberType == CutMemberType.Diagonal ||
                            _members[poly].MemberType == CutMemberType.LTDiagonal)
                        {
                            memCount++;

                            if (memCount == 1)
                            {
                                diagEnd = _memberEnds[poly];
                                diagPolygon = _members[poly];
                            }
                            else if (memCount == 2)
                            {
                                diagPolyNum2 = _members[poly];
                                diagEnd2 = _memberEnds[poly];
                            }
                        }
                    }

                    // Two chord members of the same type put all main points at the centre.
                    // Near-equal angles (within 0.02) make a profile joint, whose interior
                    // connection is the intersection of the two members' lines. Other angles make
                    // the style Splice.
                    if (memCount > 1 && diagPolygon.MemberType == diagPolyNum2.MemberType)
                    {
                        var angle1 = diagPolygon.FindMemberAngle();
                        var angle2 = diagPolyNum2.FindMemberAngle();

                        _foundPoints = true;
                        _jointCentre = _centre;
                        _jointInterior = _centre;
                        _jointExterior = _centre;

                        // The angle tolerance is 0.02 in whatever unit FindMemberAngle returns.
                        // Only this comparison separates the profile case from the Splice case.
                        if (Tolerance.IsNearEqual(angle1, angle2, 0.02))
                        {
                            _memberType = diagPolygon.MemberType;

                            FindProfileEdge(diagPolygon, diagPolyNum2, out _jointInteriorConnection);

                            _isProfileJoint = true;
                        }
                        else
                        {
                            _memberType = diagPolygon.MemberType;
                            _jointStyle = JointType.Splice;
                        }
                    }
                    else if (memCount > 1)
                    {
                        if (diagPolygon.MemberType == CutMemberType.Diagonal ||
                            diagPolyNum2.MemberType == CutMemberType.Diagonal)
                        {
                            _memberType = CutMemberType.Diagonal;
                        }
                        else if (diagPolygon.MemberType == CutMemberType.LTDiagonal ||
                                 diagPolyNum2.MemberType == CutMemberType.LTDiagonal)
                        {
                            _memberType = CutMemberType.LTDiagonal;
                        }
                        else
                        {
                            _memberType = diagPolygon.MemberType;
                        }

                        _foundPoints = true;

                        // Swaps so that diagPolygon is the member whose type became the joint
                        // type. Only its end code is needed afterwards, so diagEnd2 is not swapped
                        // back.
                        if (diagPolygon.MemberType != _memberType)
                        {
                            var swapPolygon = diagPolygon;
                            diagPolygon = diagPolyNum2;
                            diagPolyNum2 = swapPolygon;
                            diagEnd = diagEnd2;
                        }

                        Vector2 sidePoint1;
                        Vector2 sidePoint2;

                        // Side points of an end: for end 1, Points[0] and Points[N − End0Points −
                        // 1]; otherwise Points[N − 1] and Points[N − End0Points]. With N = 8 and
                        // End0Points = 3, end 1 gives indices 0 and 4 and end 2 gives indices 7
                        // and 5.
                        if (diagEnd == 1)
                        {
                            sidePoint1 = diagPolygon.Points[0];

                            sidePoint2 =
                                diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points - 1];
                        }
                        else
                        {
                            sidePoint1 = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                            sidePoint2 = diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points];
                        }

                        // The centre is the midpoint of the two side points. SortXFromPoint then
                        // labels the side point nearer apex in X as interior and the other as
                        // exterior.
                        var sideCentre = (sidePoint1 + sidePoint2) / 2.0;

                        Vector2 interiorPoint;
                        Vector2 exteriorPoint;
                        SortXFromPoint(sidePoint1, sidePoint2, apex, out interiorPoint,
                            out exteriorPoint);

                        _jointCentre = sideCentre;
                        _jointInterior = interiorPoint;
                        _jointExterior = exteriorPoint;
                    }
                    else if (memCount == 1 && _numberOfMembers == 1 && !diagPolygon.IsVertical(true))
                    {
                        // A lone non-vertical chord in a single-member joint becomes USPEnd, with
                        // its points taken from that member's end by the same index rule.
                        _memberType = diagPolygon.MemberType;
                        _jointStyle = JointType.USPEnd;
                        _foundPoints = true;

                        Vector2 sidePoint1;
                        Vector2 sidePoint2;

                        if (diagEnd == 1)
                        {
                            sidePoint1 = diagPolygon.Points[0];

                            sidePoint2 =
                                diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points - 1];
                        }
                        else
                        {
                            sidePoint1 = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                            sidePoint2 = diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points];
                        }

                        var sideCentre = (sidePoint1 + sidePoint2) / 2.0;

                        Vector2 interiorPoint;
                        Vector2 exteriorPoint;
                        SortXFromPoint(sidePoint1, sidePoint2, apex, out interiorPoint,
                            out exteriorPoint);

                        _jointCentre = sideCentre;
                        _jointInterior = interiorPoint;
                        _jointExterior = exteriorPoint;
                    }
                }
                else
                {
                    // When the end-0 member is present, the joint gets points only if another
                    // member of the opposite chord type ends at the joint. Those points all sit at
                    // the centre. The member type itself was already taken from the end-0 member.
                    CutMemberType otherType;

                    if (_memberType == CutMemberType.Diagonal)
                    {
                        otherType = CutMemberType.LTDiagonal;
                    }
                    else
                    {
                        otherType = CutMemberType.Diagonal;
                    }

                    alreadyDone = false;

                    for (var index = 0; index < _members.Count && !alreadyDone; index++)
                    {
                        if (_members[index].MemberType == otherType && _memberEnds[index] != 0)
                        {
                            _foundPoints = true;
                            alreadyDone = true;

                            _jointCentre = _centre;
                            _jointInterior = _centre;
                            _jointExterior = _centre;
                        }
                    }
                }

                // Whatever happened above, the first member that reports vertical through
                // IsVertical(true) is looked for next. Its end code decides whether vertical-based
                // points replace the chord results. A vertical with end code 0 skips both branches
                // below and keeps the earlier results.
                alreadyDone = false;

                for (var index = 0; index < _members.Count && !alreadyDone; index++)
                {
                    if (_members[index].IsVertical(true))
                    {
                        alreadyDone = true;

                        diagEnd = _memberEnds[index];

                        diagPolygon = _members[index];
                    }
                }


                // Only a vertical member with a non-zero end code is used. Its side points come
                // from its end by the usual index rule and are sorted against apex.
                if (alreadyDone && diagEnd > 0)
                {
                    Vector2 sidePoint1;
                    Vector2 sidePoint2;

                    if (diagEnd == 1)
                    {
                        sidePoint1 = diagPolygon.Points[0];

                        sidePoint2 =
                            diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points - 1];
                    }
                    else
                    {
                        sidePoint1 = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                        sidePoint2 = diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points];
                    }

                    var sideCentre = (sidePoint1 + sidePoint2) / 2.0;

                    Vector2 interiorPoint;
                    Vector2 exteriorPoint;
                    SortXFromPoint(sidePoint1, sidePoint2, apex, out interiorPoint,
                        out exteriorPoint);

                    alreadyDone = false;

                    // With an end-0 member present, FindEdge projects the vertical's centre,
                    // interior and exterior X positions onto that member's edge line. FindEdge
                    // produces a point only for Diagonal or LTDiagonal members and writes the
                    // origin otherwise. Its return value is not checked here.
                    for (var index = 0; index < _members.Count && !alreadyDone; index++)
                    {
                        if (_memberEnds[index] == 0)
                        {
                            alreadyDone = true;

                            diagPolygon = _members[index];
                        }
                    }

                    if (alreadyDone)
                    {
                        _foundPoints = true;

                        _jointStyle = JointType.USPVertical;

                        FindEdge(sideCentre.X, diagPolygon, out _jointCentre);
                        FindEdge(interiorPoint.X, diagPolygon, out _jointInterior);
                        FindEdge(exteriorPoint.X, diagPolygon, out _jointExterior);
                    }
                    else if (_numberOfMembers > 1)
                    {
                        // There are times when a 2x4 vertical is being braced  by a diagonal at one end and an endpost at the opposite end
                        // causing of vertical stud to only be seen as a endpost
                        // Check for the member being another vertical and find points

                        var foundDiagonal = false;

                        // This search covers all members without stopping, so the last vertical
                        // wins. Any LTDiagonal member switches the style to USPEndVertical with
                        // type LTDiagonal. In both outcomes the X positions are projected onto
                        // that last vertical itself.
                        for (var m = 0; m < _members.Count; m++)
                        {
                            if (_members[m].MemberType == CutMemberType.LTDiagonal)
                            {
                                foundDiagonal = true;
                            }

                            if (_members[m].IsVertical(true))
                            {
                                alreadyDone = true;

                                diagPolygon = _members[m];

                                diagEnd = _memberEnds[m];
                            }
                        }

                        // The non-short-circuit & evaluates both flags. This has no side effect
                        // here, since both are plain booleans.
                        if (alreadyDone & foundDiagonal)
                        {
                            _memberType = CutMemberType.LTDiagonal;
                            _foundPoints = true;
                            _jointStyle = JointType.USPEndVertical;

                            FindEdge(sideCentre.X, diagPolygon, out _jointCentre);
                            FindEdge(interiorPoint.X, diagPolygon, out _jointInterior);
                            FindEdge(exteriorPoint.X, diagPolygon, out _jointExterior);
                        }
                        else if (alreadyDone)
                        {
                            _memberType = CutMemberType.Diagonal;
                            _foundPoints = true;
                            _jointStyle = JointType.USPVertical;

                            FindEdge(sideCentre.X, diagPolygon, out _jointCentre);
                            FindEdge(interiorPoint.X, diagPolygon, out _jointInterior);
                            FindEdge(exteriorPoint.X, diagPolygon, out _jointExterior);
                        }
                    }
                    else
                    {
                        // With a single member and no end-0 entry, the vertical's own side points
                        // are used directly, without projection.
                        _memberType = CutMemberType.LTDiagonal;
                        _foundPoints = true;
                        _jointStyle = JointType.USPVertical;
                        _jointCentre = sideCentre;
                        _jointInterior = interiorPoint;
                        _jointExterior = exteriorPoint;
                    }
                }
                else if (!alreadyDone)
                {
                    // No vertical member: counts members that are neither Diagonal nor LTDiagonal
                    // and keeps the last one counted as diagPolygon. One such member gives
                    // USPSingleWeb and several give USPMultiWeb.
                    var noUspPolyCount = 0;

                    for (var m = 0; m < _members.Count; m++)
                    {
                        if (_members[m].MemberType != CutMemberType.LTDiagonal &&
                            _members[m].MemberType != CutMemberType.Diagonal)
                        {
                            noUspPolyCount++;

                            diagEnd = _memberEnds[m];
                            diagPolygon = _members[m];
                        }
                    }

                    // For a single web, its side centre, interior and exterior X values are
                    // projected onto the end-0 member when one exists. Without an end-0 member no
                    // points are set here and the final fallback applies.
                    if (noUspPolyCount == 1)
                    {
                        Vector2 sidePoint1;
                        Vector2 sidePoint2;

                        if (diagEnd == 1)
                        {
                            sidePoint1 = diagPolygon.Points[0];

                            sidePoint2 =
                                diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points - 1];
                        }
                        else
                        {
                            sidePoint1 = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                            sidePoint2 = diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points];
                        }

                        var sideCentre = (sidePoint1 + sidePoint2) / 2.0;

                        Vector2 interiorPoint;
                        Vector2 exteriorPoint;

                        SortXFromPoint(sidePoint1, sidePoint2, apex, out interiorPoint,
                            out exteriorPoint);

                        alreadyDone = false;

                        for (var index = 0; index < _members.Count && !alreadyDone; index++)
                        {
                            if (_memberEnds[index] == 0)
                            {
                                alreadyDone = true;

                                diagPolygon = _members[index];
                            }
                        }

                        if (alreadyDone)
                        {
                            _foundPoints = true;

                            _jointStyle = JointType.USPSingleWeb;

                            FindEdge(sideCentre.X, diagPolygon, out _jointCentre);
                            FindEdge(interiorPoint.X, diagPolygon, out _jointInterior);
                            FindEdge(exteriorPoint.X, diagPolygon, out _jointExterior);
                        }
                    }
                    else if (noUspPolyCount > 1)
                    {
                        Vector2 sidePoint1;
                        Vector2 sidePoint2;
                        Vector2 interiorPoint;
                        Vector2 exteriorPoint;

                        if (diagEnd == 1)
                        {
                            sidePoint1 = diagPolygon.Points[0];

                            sidePoint2 =
                                diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points - 1];
                        }
                        else
                        {
                            sidePoint1 = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                            sidePoint2 = diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points];
                        }

                        // Looks for another web whose side point shares an X (within 0.5) with one
                        // of diagPolygon's side points. The matched side is replaced with that
                        // web's far side, so the span covers both webs. Example: diagPolygon sides
                        // at X 100 and 190, other web sides at X 280 and 190. The fourth test
                        // matches, commonSide becomes the X 190 point and sidePoint2 the X 280
                        // point.
                        var foundCommonSide = false;
                        Vector2 commonSide = Vector2.Origin;

                        for (var m = 0; m < _members.Count && !foundCommonSide; m++)
                        {
                            if (_members[m].MemberType != CutMemberType.LTDiagonal &&
                                _members[m].MemberType != CutMemberType.Diagonal &&
                                string.Compare(_members[m].Id, diagPolygon.Id, true) != 0)
                            {
                                var end = _memberEnds[m];

                                var polygon = _members[m];

                                Vector2 polygonSide1;
                                Vector2 polygonSide2;

                                if (end == 1)
                                {
                                    polygonSide1 = polygon.Points[0];

                                    polygonSide2 = polygon.Points[
                                        polygon.NumberOfPoints - polygon.End0Points - 1];
                                }
                                else
                                {
                                    polygonSide1 = polygon.Points[polygon.NumberOfPoints - 1];

                                    polygonSide2 =
                                        polygon.Points[polygon.NumberOfPoints - polygon.End0Points];
                                }

                                // The tests run in a fixed order and the first match wins. The
                                // loop condition also stops at the first web that matches.
                                if (Tolerance.IsNearEqual(polygonSide1.X, sidePoint1.X, 0.5))
                                {
                                    foundCommonSide = true;
                                    commonSide = sidePoint1;
                                    sidePoint1 = polygonSide2;
                                }
                                else if (Tolerance.IsNearEqual(polygonSide2.X, sidePoint1.X, 0.5))
                                {
                                    foundCommonSide = true;
                                    commonSide = sidePoint1;
                                    sidePoint1 = polygonSide1;
                                }
                                else if (Tolerance.IsNearEqual(polygonSide1.X, sidePoint2.X, 0.5))
                                {
                                    foundCommonSide = true;
                                    commonSide = sidePoint1;
                                    sidePoint2 = polygonSide2;
                                }
                                else if (Tolerance.IsNearEqual(polygonSide2.X, sidePoint2.X, 0.5))
                                {
                                    foundCommonSide = true;
                                    commonSide = sidePoint2;

                                    sidePoint2 = polygonSide1;
                                }
                            }
                        }

                        if (foundCommonSide)
                        {
                            foundCommonSide = false;

                            // Interior and exterior are re-sorted from the widened span. The
                            // centre X comes from commonSide, not from the span's midpoint.
                            SortXFromPoint(sidePoint1, sidePoint2, apex, out interiorPoint,
                                out exteriorPoint);

                            alreadyDone = false;

                            for (var index = 0; index < _members.Count && !alreadyDone; index++)
                            {
                                if (_memberEnds[index] == 0)
                                {
                                    alreadyDone = true;

                                    diagPolygon = _members[index];
                                }
                            }

                            if (alreadyDone)
                            {
                                foundCommonSide = true;

                                _foundPoints = true;

                                _jointStyle = JointType.USPMultiWeb;

                                FindEdge(commonSide.X, diagPolygon, out _jointCentre);
                                FindEdge(interiorPoint.X, diagPolygon, out _jointInterior);
                                FindEdge(exteriorPoint.X, diagPolygon, out _jointExterior);
                            }
                        }

                        // With no shared side, or no end-0 member to project onto, falls back to a
                        // single web. First choice is any unstacked web; the loop does not stop,
                        // so the last one wins. Otherwise the first stacked web is used. Its side
                        // midpoint becomes the centre, and the points are again projected onto the
                        // end-0 member when one exists.
                        if (!foundCommonSide)
                        {
                            // Look for a member with a free end

                            for (var m = 0; m < _members.Count; m++)
                            {
                                if (_members[m].MemberType != CutMemberType.LTDiagonal &&
                                    _members[m].MemberType != CutMemberType.Diagonal &&
                                    _members[m].IsStacked == false)
                                {
                                    foundCommonSide = true;

                                    diagEnd = _memberEnds[m];

                                    diagPolygon = _members[m];
                                }
                            }

                            if (foundCommonSide)
                            {
                                if (diagEnd == 1)
                                {
                                    sidePoint1 = diagPolygon.Points[0];

                                    sidePoint2 =
                                        diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points - 1];
                                }
                                else
                                {
                                    sidePoint1 = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                                    sidePoint2 = diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points];
                                }

                                // Here the centre is the web's own side midpoint, unlike the
                                // shared-side case above.
                                commonSide = (sidePoint1 + sidePoint2) / 2.0;
                                SortXFromPoint(sidePoint1, sidePoint2, apex, out interiorPoint, out exteriorPoint);

                                alreadyDone = false;

                                for (var index = 0; index < _members.Count && !alreadyDone; index++)
                                {
                                    if (_memberEnds[index] == 0)
                                    {
                                        alreadyDone = true;

                                        diagPolygon = _members[index];
                                    }
                                }

                                if (alreadyDone)
                                {
                                    _foundPoints = true;

                                    _jointStyle = JointType.USPMultiWeb;

                                    FindEdge(commonSide.X, diagPolygon, out _jointCentre);
                                    FindEdge(interiorPoint.X, diagPolygon, out _jointInterior);
                                    FindEdge(exteriorPoint.X, diagPolygon, out _jointExterior);
                                }
                            }
                            else
                            {
                                // Look for a member with a stacked end

                                for (var m = 0; m < _members.Count && !foundCommonSide; m++)
                                {
                                    if (_members[m].MemberType != CutMemberType.LTDiagonal &&
                                        _members[m].MemberType != CutMemberType.Diagonal &&
                                        _members[m].IsStacked)
                                    {
                                        foundCommonSide = true;

                                        diagEnd = _memberEnds[m];

                                        diagPolygon = _members[m];
                                    }
                                }

                                if (foundCommonSide)
                                {
                                    if (diagEnd == 1)
                                    {
                                        sidePoint1 = diagPolygon.Points[0];

                                        sidePoint2 =
                                            diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points - 1];
                                    }
                                    else
                                    {
                                        sidePoint1 = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                                        sidePoint2 =
                                            diagPolygon.Points[diagPolygon.NumberOfPoints - diagPolygon.End0Points];
                                    }

                                    commonSide = (sidePoint1 + sidePoint2) / 2.0;
                                    SortXFromPoint(sidePoint1, sidePoint2, apex, out interiorPoint, out exteriorPoint);

                                    alreadyDone = false;

                                    for (var index = 0; index < _members.Count && !alreadyDone; index++)
                                    {
                                        if (_memberEnds[index] == 0)
                                        {
                                            alreadyDone = true;

                                            diagPolygon = _members[index];
                                        }
                                    }

                                    if (alreadyDone)
                                    {
                                        _foundPoints = true;

                                        _jointStyle = JointType.USPMultiWeb;

                                        FindEdge(commonSide.X, diagPolygon, out _jointCentre);
                                        FindEdge(interiorPoint.X, diagPolygon, out _jointInterior);
                                        FindEdge(exteriorPoint.X, diagPolygon, out _jointExterior);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (found)
            {
                // When IsStackSpliceJoint succeeds it sets the style to StackSplice and the member
                // type itself. This route then adds no points, and the final fallback puts them at
                // the centre.
                if (!IsStackSpliceJoint())
                {
                    // Cripple for exactly one OtherWeb member, MultiWeb otherwise. Later steps may
                    // refine the style further.
                    if (end0Count == 1)
                    {
                        _jointStyle = JointType.Cripple;
                    }
                    else
                    {
                        _jointStyle = JointType.MultiWeb;
                    }

                    // Look the for the member within the joint for which the joint located was found for

                    Member firstPolygon = null;

                    // The member of the first end-0 entry drives this route, and its type becomes
                    // the joint's member type. If its polygon is missing, no points are set here.
                    var foundPoly = false;

                    foreach (var poly in _members)
                    {
                        if (string.Compare(poly.Id, firstPolyId, true) == 0)
                        {
                            foundPoly = true;
                            firstPolygon = poly;
                            break;
                        }
                    }

                    if (foundPoly)
                    {
                        _memberType = firstPolygon.MemberType;

                        // An OtherWeb primary member takes its points from
                        // CalculatePrimaryWebPoints, but only when more than one member meets. A
                        // single OtherWeb member leaves the points to the fallback.
                        if (_memberType == CutMemberType.OtherWeb)
                        {
                            if (_numberOfMembers > 1)
                            {
                                CalculatePrimaryWebPoints(apex);
                                CalculateExtendedStyle();
                            }
                        }
                        else
                        {
                            var foundEdge = false;

                            // TestValidEdge looks for one of the member's two lines that another
                            // ending member touches. That line becomes the edge along which the
                            // joint points are collected.
                            foundEdge = TestValidEdge(firstPolygon, out Vector2 first, out Vector2 second,
                                out bool isSAHeelFound);

                            // For a member with stacked chords, the other end-0 entries are tried
                            // in turn. If none yields an edge, the original member and id are
                            // restored so the later branches use them.
                            if (!foundEdge && firstPolygon.NumberOfStackedChords > 0)
                            {
                                var originalId = firstPolyId;
                                var originalPolygon = firstPolygon;

                                // look at the other end in case it is a stacked chord

                                for (var end0Index = 0; end0Index < _memberEnds.Count && !foundEdge; end0Index++)
                                {
                                    if (_memberEnds[end0Index] == 0)
                                    {
                                        firstPolyId = _memberIds[end0Index];

                                        if (originalId != firstPolyId)
                                        {
                                            // Ids are compared case-insensitively here, but the
                                            // check against originalId just above uses plain
                                            // string inequality.
                                            for (var index = 0; index < _members.Count; index++)
                                            {
                                                if (string.Compare(_members[index].Id, firstPolyId, true) == 0)
                                                {
                                                    firstPolygon = _members[end0Index];

                                                    foundEdge = TestValidEdge(firstPolygon, out first, out second,
                                                        out isSAHeelFound);
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!foundEdge)
                                {
                                    firstPolyId = originalId;
                                    firstPolygon = originalPolygon;
                                }
                            }

                            if (foundEdge)
                            {
                                // Gathers the end vertices of ending members that lie on the edge
                                // within 5, then picks the two extremes relative to apex.
                                LocateStandardPoints(first, second,
                                    out Vector2Collection points);

                                FindExtremeJointEdges(points, apex, out var shortestIndex, out var longestIndex);

                                if (points.Count > 0)
                                {
                                    _foundPoints = true;

                                    // Applies when exactly one point lies on the edge and two
                                    // members with different names meet. Their FindLineEnd(…,
                                    // true) lines are compared. FieldSplice needs parallel lines
                                    // and an end of the second member that overlaps the first
                                    // member while lying more than 5 from the first member's
                                    // second line end.
                                    if (points.Count == 1 && _members.Count == 2 && string.Compare(_members[0].Id, _members[1].Id, true) != 0)
                                    {
                                        // Handle field splice case - one type is member is a cripple but not a standard field splice

                                        var memberStart0 = _members[0].FindLineEnd(0, true);
                                        var memberEnd0 = _members[0].FindLineEnd(1, true);

                                        var member1Start0 = _members[1].FindLineEnd(0, true);
                                        var member1End0 = _members[1].FindLineEnd(1, true);

                                        var foundOverlap = true;

                                        var firstLine = new LineEquation2();
                                        var secondLine = new LineEquation2();

                                        if (Legacy.CalcLinePointPoint2(ref firstLine, memberStart0, memberEnd0) < 0)
                                        {
                                            foundOverlap = false;
                                        }

                                        if (Legacy.CalcLinePointPoint2(ref secondLine, member1Start0, member1End0) < 0)
                                        {
                                            foundOverlap = false;
                                        }

                                        // Either line failing to form (a negative return) blocks
                                        // the field-splice test.
                                        if (foundOverlap && Legacy.AreLinesParallel(firstLine, secondLine, 0.001))
                                        {
                                            if (_members[0].OverlapPoint(member1Start0) && Legacy.GetDistPointPoint(memberEnd0, member1Start0) > 5.0 ||
                                                _members[0].OverlapPoint(member1End0) && Legacy.GetDistPointPoint(memberEnd0, member1End0) > 5.0)
                                            {
                                                _jointStyle = JointType.FieldSplice;
                                            }
                                        }
                                    }
                                    // locate the limits

                                    Vector2 summit = default(Vector2);

                                    // The centre is the midpoint of the two extremes. Interior is
                                    // the extreme farthest from apex and exterior the nearest.
                                    Legacy.CalcMidpoint(ref summit, points[shortestIndex], points[longestIndex]);

                                    _jointCentre = summit;
                                    _jointInterior = points[longestIndex];
                                    _jointExterior = points[shortestIndex];
                                    var shortest = shortestIndex;
                                    var longest = longestIndex;

                                    // The connection points are the inner points between the
                                    // centre and each extreme, and the last qualifying point on
                                    // each side wins. Example: interior at X 0, exterior at X 100,
                                    // points at X 40 and 60. The summit X is 50, so X 40 becomes
                                    // the interior connection and X 60 the exterior connection.
                                    for (var i2 = 0; i2 < points.Count; i2++)
                                    {
                                        var xDist = points[i2].X;

                                        if (_jointInterior.X < summit.X)
                                        {
                                            if (xDist < summit.X && xDist > _jointInterior.X)
                                            {
                                                longestIndex = i2;
                                            }

                                            if (xDist > summit.X && xDist < _jointExterior.X)
                                            {
                                                shortestIndex = i2;
                                            }
                                        }
                                        else
                                        {
                                            if (xDist > summit.X && xDist < _jointInterior.X)
                                            {
                                                longestIndex = i2;
                                            }

                                            if (xDist < summit.X && xDist > _jointExterior.X)
                                            {
                                                shortestIndex = i2;
                                            }
                                        }
                                    }

                                    // With no inner point on either side, both connections fall
                                    // back to the centre. With an inner point on only one side,
                                    // the other index is copied from it, so both connections
                                    // become that same point.
                                    if (shortest == shortestIndex && longest == longestIndex)
                                    {
                                        _jointInteriorConnection = _jointCentre;
                                        _jointExteriorConnection = _jointCentre;
                                    }
                                    else
                                    {
                                        if (shortest == shortestIndex)
                                        {
                                            shortestIndex = longestIndex;
                                        }

                                        if (longest == longestIndex)
                                        {
                                            longestIndex = shortestIndex;
                                        }

                                        _jointInteriorConnection = points[longestIndex];
                                        _jointExteriorConnection = points[shortestIndex];
                                    }

                                    // Style refinement runs after the points are set. It can
                                    // change only the style and, through the branches just below,
                                    // the left and right vertical points.
                                    CalculateExtendedStyle();

                                    // The styles listed here are all tied to a vertical or
                                    // horizontal member, so their left and right points come from
                                    // that member's outline.
                                    if (_jointStyle == JointType.VerticalWeb ||
                                        _jointStyle == JointType.EndVertical ||
                                        _jointStyle == JointType.HorizontalTopChord ||
                                        _jointStyle == JointType.Nib || _jointStyle == JointType.Haunch)
                                    {
                                        // For these styles, left and right are the extremities of
                                        // the first member for which IsVertical(false) is true.
                                        // reverse is set for end 1 when the member's first point
                                        // is higher in Y than its last, and for other end codes
                                        // when it is lower; it is passed on to GetExtremity.
                                        var verticalFound = false;

                                        for (var index = 0; index < _members.Count && !verticalFound; index++)
                                        {
                                            if (_members[index].IsVertical(false))
                                            {
                                                var subjectPolygon = _members[index];

                                                verticalFound = true;

                                                var reverse = false;

                                                if (_memberEnds[index] == 1)
                                                {
                                                    // The first vertical ends the search through the
                                                    // loop condition, so later verticals never change
                                                    // the result.
                                                    if (subjectPolygon.Points[0].Y >
                                                        subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                                    {
                                                        reverse = true;
                                                    }
                                                }
                                                else if (subjectPolygon.Points[0].Y <
                                                         subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                                {
                                                    reverse = true;
                                                }

                                                _jointLeftCentreVertical =
                                                    subjectPolygon.GetExtremity(ExtremityType.Leftmost, reverse);
                                                _jointRightCentreVertical =
                                                    subjectPolygon.GetExtremity(ExtremityType.Rightmost, reverse);
                                            }
                                        }

                                        // Without a vertical member, the interior and exterior
                                        // points are ordered by X to give left and right.
                                        if (!verticalFound)
                                        {
                                            if (_jointInterior.X < _jointExterior.X)
                                            {
                                                _jointLeftCentreVertical = _jointInterior;
                                                _jointRightCentreVertical = _jointExterior;
                                            }
                                            else
                                            {
                                                _jointLeftCentreVertical = _jointExterior;
                                                _jointRightCentreVertical = _jointInterior;
                                            }
                                        }
                                    }
                                    else if (_jointStyle == JointType.Wall)
                                    {
                                        // Wall style takes left and right from the first Wall
                                        // member, with the same reverse rule. Without a Wall
                                        // member they keep their earlier values.
                                        var foundWall = false;

                                        for (var index = 0; index < _members.Count && !foundWall; index++)
                                        {
                                            if (_members[index].MemberType == CutMemberType.Wall)
                                            {
                                                var subjectPolygon = _members[index];

                                                var reverse = false;

                                                if (_memberEnds[index] == 1)
                                                {
                                                    if (subjectPolygon.Points[0].Y >
                                                        subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                                    {
                                                        reverse = true;
                                                    }
                                                }
                                                else if (subjectPolygon.Points[0].Y <
                                                         subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                                {
                                                    reverse = true;
                                                }

                                                foundWall = true;

                                                _jointLeftCentreVertical =
                                                    subjectPolygon.GetExtremity(ExtremityType.Leftmost, reverse);
                                                _jointRightCentreVertical =
                                                    subjectPolygon.GetExtremity(ExtremityType.Rightmost, reverse);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Every other style uses interior as left and exterior as
                                        // right, without ordering them by X.
                                        _jointLeftCentreVertical = _jointInterior;
                                        _jointRightCentreVertical = _jointExterior;
                                    }
                                }
                            }
                            else if (isSAHeelFound)
                            {
                                // No valid edge was found. TestValidEdge then reports, through
                                // isSAHeelFound, whether a Slider is present. The first
                                // SideArchHeel member is preferred, then the first Slider. Every
                                // point is put at that member's leftmost extremity and the style
                                // becomes Saheel.
                                var searching = true;
                                Member foundPolygon = null;

                                foreach (var polygon in _members)
                                {
                                    if (polygon.MemberType == CutMemberType.SideArchHeel)
                                    {
                                        searching = false;
                                        foundPolygon = polygon;
                                        break;
                                    }
                                }

                                if (searching)
                                {
                                    foreach (var polygon in _members)
                                    {
                                        if (polygon.MemberType == CutMemberType.Slider)
                                        {
                                            searching = false;
                                            foundPolygon = polygon;
                                            break;
                                        }
                                    }
                                }

                                if (!searching)
                                {
                                    if (foundPolygon != null)
                                    {
                                        _foundPoints = true;

                                        Vector2 point;
                                        var leftmost = foundPolygon.GetExtremity(ExtremityType.Leftmost, true);

                                        point = leftmost;

                                        _jointCentre = point;
                                        _jointInterior = point;
                                        _jointExterior = point;
                                        _jointInteriorConnection = point;
                                        _jointExteriorConnection = point;
                                        _jointLeftCentreVertical = point;
                                        _jointRightCentreVertical = point;

                                        _jointStyle = JointType.Saheel;
                                    }
                                }
                            }
                            else if (IsBearingJoint)
                            {
                                // Bearing route, reached only after InitialiseBearingPolygon. The
                                // rectangle's far corner is found by intersecting a vertical line
                                // at ExtremeX with a horizontal line at ExtremeY. The diagonal
                                // from the rectangle origin to that corner is then tested against
                                // four sides built from the member's two FindLineEnd lines.
                                FindTwoLongestEdges(firstPolygon, out Vector2 point1, out Vector2 point2,
                                    out Vector2 point3, out Vector2 point4);

                                var verticalLine = new LineEquation2();
                                var horizontalLine = new LineEquation2();
                                var computedIntersection = default(Vector2);

                                Legacy.CalcLineVert(ref verticalLine, _bearingBounds.ExtremeX);
                                Legacy.CalcLineHorz(ref horizontalLine, _bearingBounds.ExtremeY);

                                var comparisonPoint = _bearingBounds.Origin;

                                // If the two helper lines do not intersect, no style or points are
                                // set here and the earlier values remain.
                                if (Legacy.IntersectLines(ref computedIntersection, verticalLine, horizontalLine))
                                {
                                    var foundBearing = false;
                                    Vector2 start = Vector2.Origin;
                                    Vector2 end = Vector2.Origin;

                                    // Sides are tested in the order 1–2, 2–3, 3–4, 4–1 with
                                    // tolerance 5.0, and the first touch wins.
                                    if (Legacy.DoesLsegTouchLseg(comparisonPoint, computedIntersection, point1, point2, 5.0))
                                    {
                                        foundBearing = true;
                                        start = point1;
                                        end = point2;
                                    }
                                    else if (Legacy.DoesLsegTouchLseg(comparisonPoint, computedIntersection, point2, point3, 5.0))
                                    {
                                        foundBearing = true;
                                        start = point2;
                                        end = point3;
                                    }
                                    else if (Legacy.DoesLsegTouchLseg(comparisonPoint, computedIntersection, point3, point4, 5.0))
                                    {
                                        foundBearing = true;
                                        start = point3;
                                        end = point4;
                                    }
                                    else if (Legacy.DoesLsegTouchLseg(comparisonPoint, computedIntersection, point4, point1, 5.0))
                                    {
                                        foundBearing = true;
                                        start = point4;
                                        end = point1;
                                    }

                                    if (foundBearing)
                                    {
                                        _jointStyle = JointType.Bearing;

                                        _foundPoints = true;

                                        // Only _jointCentre is set here: it goes to whichever end
                                        // of the rectangle diagonal (origin or far corner) lies
                                        // closer to the touched side. The other points keep their
                                        // earlier values, and the fallback does not run because
                                        // _foundPoints is now true.
                                        var distance = Legacy.GetLsegDistFromPoint(start, end, comparisonPoint);
                                        var otherDistance = Legacy.GetLsegDistFromPoint(start, end, computedIntersection);

                                        if (distance < otherDistance)
                                        {
                                            _jointCentre = comparisonPoint;
                                        }
                                        else
                                        {
                                            _jointCentre = computedIntersection;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (_numberOfMembers == 1)
            {
                // One member with no end-0 entry: style End, using the member named by the first
                // id entry and the end code at index 0. If that member is missing, only the style
                // changes.
                _jointStyle = JointType.End;

                end0Count = -1;

                firstPolyId = _memberIds[0];

                Member subjectPolygon = null;

                var foundSingle = false;

                foreach (var polygon in _members)
                {
                    if (string.Compare(polygon.Id, firstPolyId, true) == 0)
                    {
                        foundSingle = true;
                        subjectPolygon = polygon;
                        break;
                    }
                }

                if (foundSingle)
                {
                    _memberType = subjectPolygon.MemberType;

                    _foundPoints = true;

                    Vector2 end0Point;
                    Vector2 end1Point;

                    // End points of the member's end: for end 1, Points[0] and Points[N −
                    // End0Points − 1]; for other codes, Points[N − 1] and Points[End0Points]. With
                    // N = 8 and End0Points = 3, end 1 gives indices 0 and 4 and other codes give 7
                    // and 3.
                    if (_memberEnds[0] == 1)
                    {
                        end0Count = subjectPolygon.NumberOfPoints - subjectPolygon.End0Points;

                        end0Point = subjectPolygon.Points[0];

                        end1Point = subjectPolygon.Points[end0Count - 1];
                    }
                    else
                    {
                        end0Count = subjectPolygon.End0Points;

                        end1Point = subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1];

                        end0Point = subjectPolygon.Points[(end0Count)];
                    }

                    // as apex maybe a different height the springline of the gable then adjust value used for comparison

                    Vector2 adjApex = new Vector2(apex.X, 0.0);

                    // Only X is compared: both points and apex are projected to Y 0 first, so the
                    // point nearer apex in X becomes interior. With apex X 500 and end points at X
                    // 100 and 140, the distances are 400 and 360, so the X 140 point is interior.
                    var distance = Legacy.GetDistPointPoint(new Vector2(end0Point.X, 0.0), adjApex);
                    var distance2 = Legacy.GetDistPointPoint(new Vector2(end1Point.X, 0.0), adjApex);


                    if (distance > distance2)
                    {
                        _jointInterior = end1Point;
                        _jointExterior = end0Point;
                    }
                    else
                    {
                        _jointInterior = end0Point;
                        _jointExterior = end1Point;
                    }

                    Vector2 cp = default(Vector2);
                    Legacy.CalcMidpoint(ref cp, end0Point, end1Point);
                    _jointCentre = cp;
                    _jointInteriorConnection = _jointCentre;
                    _jointExteriorConnection = _jointCentre;
                    _jointLeftCentreVertical = _jointInterior;
                    _jointRightCentreVertical = _jointExterior;
                }
            }
            else if (_numberOfMembers == 2)
            {
                // Two members with no end-0 entry: the style starts as MultiWeb and the members
                // are looked up by the first two ids. Duplicate ids make both lookups return the
                // same polygon.
                _jointStyle = JointType.MultiWeb;

                firstPolyId = _memberIds[0];

                Member firstPoly = null;

                Member secondPoly = null;

                var foundPoly = false;

                foreach (var poly in _members)
                {
                    if (string.Compare(poly.Id, firstPolyId, true) == 0)
                    {
                        foundPoly = true;
                        firstPoly = poly;
                        break;
                    }
                }

                if (foundPoly)
                {
                    firstPolyId = _memberIds[1];
                    foundPoly = false;

                    for (var index = 0; index < _members.Count && !foundPoly; index++)
                    {
                        if (string.Compare(_members[index].Id, firstPolyId, true) == 0)
                        {
                            foundPoly = true;
                            secondPoly = _members[index];
                        }
                    }
                }

                if (foundPoly)
                {
                    // Member type rules, in order. A non-vertical Diagonal paired with an
                    // LTDiagonal, in either order, gives Diagonal. Otherwise a first member that
                    // is not a chord hands over the second member's type. Otherwise any LTDiagonal
                    // wins, and failing that the first member's type is used.
                    var type1 = firstPoly.MemberType;
                    var type2 = secondPoly.MemberType;
                    var overrideDiagonalType = false;

                    if (type1 == CutMemberType.Diagonal && !firstPoly.IsVertical(false))
                    {
                        if (type2 == CutMemberType.LTDiagonal)
                        {
                            overrideDiagonalType = true;
                        }
                    }
                    else if (type1 == CutMemberType.LTDiagonal && type2 == CutMemberType.Diagonal && !secondPoly.IsVertical(false))
                    {
                        overrideDiagonalType = true;
                    }

                    if (overrideDiagonalType)
                    {
                        _memberType = CutMemberType.Diagonal;
                    }
                    else if (type1 != CutMemberType.Diagonal && type1 != CutMemberType.LTDiagonal)
                    {
                        _memberType = secondPoly.MemberType;
                    }
                    else if (type1 == CutMemberType.LTDiagonal || type2 == CutMemberType.LTDiagonal)
                    {
                        _memberType = CutMemberType.LTDiagonal;
                    }
                    else
                    {
                        _memberType = firstPoly.MemberType;
                    }

                    // Find which two points overlap to create the joint

                    var intersectionPoints = new Vector2Collection();

                    // Collects every pair of vertices, one from each member, within 0.5 of each
                    // other. A vertex can be added more than once if it matches several vertices
                    // of the other member, and single keeps the last match.
                    var single = default(Vector2);

                    foreach (var point1 in firstPoly.Points)
                    {
                        foreach (var point2 in secondPoly.Points)
                        {
                            if (Legacy.AreSamePoint(point1, point2, 0.5))
                            {
                                intersectionPoints.Add(point1);
                                single = point1;
                            }
                        }
                    }

                    // Several shared vertices give BentSplice, or Splice when the members'
                    // FindLineEnd(…, false) lines agree in Alpha, Beta and Distance within 0.5
                    // each.
                    if (intersectionPoints.Count > 1)
                    {
                        var uniqueCheck = true;

                        var max = 0.0;
                        var min = 0.0;
                        var maxIndex = 0;
                        var minIndex = 0;

                        _jointStyle = JointType.BentSplice;

                        var first1 = firstPoly.FindLineEnd(0, false);
                        var second1 = firstPoly.FindLineEnd(1, false);

                        var first2 = secondPoly.FindLineEnd(0, false);
                        var second2 = secondPoly.FindLineEnd(1, false);

                        var firstLine = new LineEquation2();
                        var secondLine = new LineEquation2();

                        if (Legacy.CalcLinePointPoint2(ref firstLine, first1, second1) > 0)
                        {
                            if (Legacy.CalcLinePointPoint2(ref secondLine, first2, second2) > 0)
                            {
                                if (Tolerance.IsNearEqual(firstLine.Alpha, secondLine.Alpha, 0.5) &&
                                    Tolerance.IsNearEqual(firstLine.Beta, secondLine.Beta, 0.5) &&
                                    Tolerance.IsNearEqual(firstLine.Distance, secondLine.Distance, 0.5))
                                {
                                    _jointStyle = JointType.Splice;
                                }
                            }
                        }

                        // Among the shared vertices, the one nearest apex in X becomes interior
                        // and the farthest becomes exterior. With apex X 0 and shared vertices at
                        // X 10 and 30, interior is the X 10 point, exterior the X 30 point, and
                        // the centre their midpoint.
                        for (var p = 0; p < intersectionPoints.Count; p++)
                        {
                            var originToJointPoint = new Vector2(apex.X, 0.0);

                            var distance = Legacy.GetDistPointPoint(new Vector2(intersectionPoints[p].X, 0.0), originToJointPoint);

                            if (uniqueCheck)
                            {
                                min = distance;
                                max = distance;
                                minIndex = 0;
                                maxIndex = 0;
                                uniqueCheck = false;
                            }
                            else
                            {
                                if (System.Math.Abs(distance) > System.Math.Abs(max))
                                {
                                    max = distance;
                                    maxIndex = p;
                                }

                                if (System.Math.Abs(distance) < System.Math.Abs(min))
                                {
                                    min = distance;
                                    minIndex = p;
                                }
                            }
                        }

                        _foundPoints = true;

                        // Equal indices mean every shared vertex is equally far from apex in X, so
                        // the Y extremes are used instead. For a Diagonal joint exterior is the
                        // highest vertex and interior the lowest; for other types it is the other
                        // way round.
                        if (minIndex == maxIndex)
                        {
                            // Cripple case - find the extremes.

                            var max2 = 0.0;
                            // Index 0 seeds both extremes, and later vertices replace them only on
                            // a strictly greater or smaller Y.
                            var min2 = 0.0;

                            for (var c = 0; c < intersectionPoints.Count; c++)
                            {
                                var y = intersectionPoints[c].Y;

                                if (c == 0)
                                {
                                    max2 = y;
                                    min2 = y;
                                    maxIndex = 0;
                                    minIndex = 0;
                                }
                                else
                                {
                                    if (_memberType == CutMemberType.Diagonal)
                                    {
                                        if (y > max2)
                                        {
                                            max2 = y;
                                            maxIndex = c;
                                        }

                                        if (y < min2)
                                        {
                                            min2 = y;
                                            minIndex = c;
                                        }
                                    }
                                    else
                                    {
                                        if (y < max2)
                                        {
                                            max2 = y;
                                            maxIndex = c;
                                        }

                                        if (y > min2)
                                        {
                                            min2 = y;
                                            minIndex = c;
                                        }
                                    }
                                }
                            }
                        }

                        // Connections sit on the centre, and left and right copy interior and
                        // exterior without ordering.
                        _jointInterior = intersectionPoints[minIndex];

                        _jointExterior = intersectionPoints[maxIndex];

                        Legacy.CalcMidpoint(ref _jointCentre, _jointInterior, _jointExterior);
                        _jointInteriorConnection = _jointCentre;
                        _jointExteriorConnection = _jointCentre;
                        _jointLeftCentreVertical = _jointInterior;
                        _jointRightCentreVertical = _jointExterior;
                    }
                    else if (intersectionPoints.Count > 0)
                    {
                        // With one shared vertex, every point sits on it. The style is Splice when
                        // the two members' lines match tightly: Alpha and Beta within 0.01,
                        // Distance within 0.2. The FindLineEnd side is false for both members when
                        // the first member is Diagonal, and true otherwise.
                        _foundPoints = true;

                        _jointCentre = single;

                        _jointInterior = single;

                        _jointExterior = single;
                        _jointInteriorConnection = single;
                        _jointExteriorConnection = single;
                        _jointLeftCentreVertical = single;
                        _jointRightCentreVertical = single;

                        Vector2 edge1;

                        Vector2 edge2;

                        if (firstPoly.MemberType == CutMemberType.Diagonal)
                        {
                            edge1 = firstPoly.FindLineEnd(0, false);

                            edge2 = firstPoly.FindLineEnd(1, false);
                        }
                        else
                        {
                            edge1 = firstPoly.FindLineEnd(0, true);

                            edge2 = firstPoly.FindLineEnd(1, true);
                        }

                        var foundSplice = true;

                        var firstLine = new LineEquation2();
                        var secondLine = new LineEquation2();

                        if (Legacy.CalcLinePointPoint2(ref firstLine, edge1, edge2) < 0)
                        {
                            foundSplice = false;
                        }

                        if (firstPoly.MemberType == CutMemberType.Diagonal)
                        {
                            edge1 = secondPoly.FindLineEnd(0, false);

                            edge2 = secondPoly.FindLineEnd(1, false);
                        }
                        else
                        {
                            edge1 = secondPoly.FindLineEnd(0, true);

                            edge2 = secondPoly.FindLineEnd(1, true);
                        }

                        if (Legacy.CalcLinePointPoint2(ref secondLine, edge1, edge2) < 0)
                        {
                            foundSplice = false;
                        }

                        if (foundSplice &&
                            Tolerance.IsNearEqual(firstLine.Alpha, secondLine.Alpha, 0.01) &&
                            Tolerance.IsNearEqual(firstLine.Beta, secondLine.Beta, 0.01) &&
                            Tolerance.IsNearEqual(firstLine.Distance, secondLine.Distance, 0.2))
                        {
                            _jointStyle = JointType.Splice;
                        }
                        else
                        {
                            // No splice: the extended style is worked out, and a MultiWeb result
                            // becomes End when no end code is 0.
                            CalculateExtendedStyle();

                            if (_jointStyle == JointType.MultiWeb)
                            {
                                // Check for screwed together

                                var openEnd = true;

                                // A single end-0 entry is enough to keep the MultiWeb style.
                                foreach (var index in _memberEnds)
                                {
                                    if (index == 0)
                                    {
                                        openEnd = false;
                                    }
                                }

                                if (openEnd)
                                {
                                    _jointStyle = JointType.End;
                                }
                            }
                            else if (_jointStyle == JointType.Wall || _jointStyle == JointType.Nib)
                            {
                                // Wall style takes left and right from the first Wall member, and
                                // Nib style from the first vertical member, each with the usual
                                // reverse rule.
                                var foundWall = false;

                                for (var index = 0; index < _members.Count && !foundWall; index++)
                                {
                                    var subjectPolygon = _members[index];

                                    if ((_jointStyle == JointType.Wall &&
                                         subjectPolygon.MemberType == CutMemberType.Wall) ||
                                        (_jointStyle == JointType.Nib && subjectPolygon.IsVertical(false)))
                                    {
                                        var reverse = false;

                                        if (_memberEnds[index] == 1)
                                        {
                                            if (subjectPolygon.Points[0].Y >
                                                subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                            {
                                                reverse = true;
                                            }
                                        }
                                        else if (subjectPolygon.Points[0].Y <
                                                 subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                        {
                                            reverse = true;
                                        }

                                        foundWall = true;

                                        _jointLeftCentreVertical =
                                            subjectPolygon.GetExtremity(ExtremityType.Leftmost, reverse);
                                        _jointRightCentreVertical =
                                            subjectPolygon.GetExtremity(ExtremityType.Rightmost, reverse);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Mixed diagonal jointId case or a jointId of a diagonal at the end of a vertical

                        CalculateExtendedStyle();

                        // No shared vertex: the style is refined first, and the points then come
                        // from a vertical member's extremities or from a chord member's end run.
                        // end0Count is reset to -1 to mean "end code not yet found".
                        end0Count = -1;

                        if (firstPoly.IsVertical(false))
                        {
                            var reverse = false;

                            // The end code is taken from the first member's own entry, and the
                            // loop stops at the first match.
                            for (var index = 0; index < _memberIds.Count && end0Count < 0; index++)
                            {
                                if (string.Compare(_memberIds[index], firstPoly.Id, true) == 0)
                                {
                                    end0Count = _memberEnds[index];
                                }
                            }

                            // With the first member vertical and end code 0, its extremities are
                            // used, with reverse decided by the second member's end code and the
                            // first member's point heights.
                            if (end0Count == 0)
                            {
                                var foundEnd0Count = end0Count;

                                for (var index = 0; index < _memberIds.Count; index++)
                                {
                                    if (string.Compare(_memberIds[index], secondPoly.Id, true) == 0)
                                    {
                                        foundEnd0Count = _memberEnds[index];
                                    }
                                }

                                // The second member's end code comes from its last entry in the id
                                // list, because this loop does not stop early.
                                if (foundEnd0Count == 1)
                                {
                                    if (firstPoly.Points[0].Y > firstPoly.Points[firstPoly.NumberOfPoints - 1].Y)
                                    {
                                        reverse = true;
                                    }
                                }
                                else if (firstPoly.Points[0].Y < firstPoly.Points[firstPoly.NumberOfPoints - 1].Y)
                                {
                                    reverse = true;
                                }

                                _jointInterior = firstPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                _jointExterior = firstPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                _jointInteriorConnection = _jointCentre;
                                _jointExteriorConnection = _jointCentre;
                                _jointLeftCentreVertical = firstPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                _jointRightCentreVertical = firstPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                _foundPoints = true;
                            }
                            else if (end0Count > 0)
                            {
                                // A positive end code uses the first and last points of the end
                                // run: Points[0] and Points[End0Points − 1] for end 1, Points[N −
                                // 1] and Points[End0Points] otherwise. reverse is set for an
                                // LTDiagonal member.
                                if (firstPoly.MemberType == CutMemberType.LTDiagonal)
                                {
                                    reverse = true;
                                }

                                _foundPoints = true;

                                if (end0Count == 1)
                                {
                                    _jointInterior = firstPoly.Points[0];

                                    _jointExterior = firstPoly.Points[firstPoly.End0Points - 1];

                                    _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                    _jointInteriorConnection = _jointCentre;
                                    _jointExteriorConnection = _jointCentre;
                                    _jointLeftCentreVertical = firstPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                    _jointRightCentreVertical =
                                        firstPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                }
                                else
                                {
                                    _jointInterior = firstPoly.Points[firstPoly.NumberOfPoints - 1];

                                    _jointExterior = firstPoly.Points[firstPoly.End0Points];

                                    _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                    _jointInteriorConnection = _jointCentre;
                                    _jointExteriorConnection = _jointCentre;
                                    _jointLeftCentreVertical = firstPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                    _jointRightCentreVertical =
                                        firstPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                }
                            }
                        }
                        else if (secondPoly.IsVertical(false))
                        {
                            // Second member vertical: the end code is read from the first member's
                            // entry, the LTDiagonal check also reads the first member, and the
                            // points come from the second member.
                            var reverse = false;

                            for (var index = 0; index < _memberIds.Count && end0Count < 0; index++)
                            {
                                if (string.Compare(_memberIds[index], firstPoly.Id, true) == 0)
                                {
                                    end0Count = _memberEnds[index];
                                }
                            }

                            if (end0Count == 0)
                            {
                                var secondEnd0Count = end0Count;

                                for (var index = 0; index < _memberIds.Count; index++)
                                {
                                    if (string.Compare(_memberIds[index], secondPoly.Id, true) == 0)
                                    {
                                        secondEnd0Count = _memberEnds[index];
                                    }
                                }

                                if (secondEnd0Count == 1)
                                {
                                    if (secondPoly.Points[0].Y > secondPoly.Points[secondPoly.NumberOfPoints - 1].Y)
                                    {
                                        reverse = true;
                                    }
                                }
                                else if (secondPoly.Points[0].Y < secondPoly.Points[secondPoly.NumberOfPoints - 1].Y)
                                {
                                    reverse = true;
                                }

                                _jointInterior = secondPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                _jointExterior = secondPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                _jointInteriorConnection = _jointCentre;
                                _jointExteriorConnection = _jointCentre;
                                _jointLeftCentreVertical = secondPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                _jointRightCentreVertical =
                                    secondPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                _foundPoints = true;
                            }
                            else if (end0Count > 0)
                            {
                                if (firstPoly.MemberType == CutMemberType.LTDiagonal)
                                {
                                    reverse = true;
                                }

                                _foundPoints = true;

                                if (end0Count == 1)
                                {
                                    _jointInterior = secondPoly.Points[0];

                                    _jointExterior = secondPoly.Points[secondPoly.End0Points - 1];

                                    _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                    _jointInteriorConnection = _jointCentre;
                                    _jointExteriorConnection = _jointCentre;
                                    _jointLeftCentreVertical =
                                        secondPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                    _jointRightCentreVertical =
                                        secondPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                }
                                else
                                {
                                    _jointInterior = secondPoly.Points[secondPoly.NumberOfPoints - 1];

                                    _jointExterior = secondPoly.Points[secondPoly.End0Points];

                                    _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                    _jointInteriorConnection = _jointCentre;
                                    _jointExteriorConnection = _jointCentre;

                                    _jointLeftCentreVertical =
                                        secondPoly.GetExtremity(ExtremityType.Leftmost, reverse);
                                    _jointRightCentreVertical =
                                        secondPoly.GetExtremity(ExtremityType.Rightmost, reverse);
                                }
                            }
                        }
                        else
                        {
                            // Neither member vertical. A Diagonal member (the first member is
                            // checked before the second) gives End style, and failing that an
                            // OtherWeb member gives SingleWeb; either way the points come from
                            // that member's end run. If neither type is present nothing is set and
                            // the fallback applies.
                            Member diagPolygon = null;

                            var isDiag = false;

                            var foundWeb = false;

                            if (firstPoly.MemberType == CutMemberType.Diagonal)
                            {
                                diagPolygon = firstPoly;

                                isDiag = true;
                            }
                            else if (secondPoly.MemberType == CutMemberType.Diagonal)
                            {
                                diagPolygon = secondPoly;

                                isDiag = true;
                            }

                            if (isDiag)
                            {
                                _jointStyle = JointType.End;

                                _foundPoints = true;

                                // The first matching id supplies the end code. An id that is not
                                // found leaves it at -1, which selects the end-2 layout below.
                                for (var index = 0; index < _memberIds.Count; index++)
                                {
                                    if (string.Compare(_memberIds[index], diagPolygon.Id, true) == 0)
                                    {
                                        end0Count = _memberEnds[index];

                                        break;
                                    }
                                }

                                if (end0Count == 1)
                                {
                                    _jointInterior = diagPolygon.Points[0];

                                    _jointExterior = diagPolygon.Points[diagPolygon.End0Points - 1];

                                    _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                    _jointInteriorConnection = _jointCentre;
                                    _jointExteriorConnection = _jointCentre;
                                    _jointLeftCentreVertical = _jointInterior;
                                    _jointRightCentreVertical = _jointExterior;
                                }
                                else
                                {
                                    _jointInterior = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                                    _jointExterior = diagPolygon.Points[diagPolygon.End0Points];

                                    _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                    _jointInteriorConnection = _jointCentre;
                                    _jointExteriorConnection = _jointCentre;
                                    _jointLeftCentreVertical = _jointInterior;
                                    _jointRightCentreVertical = _jointExterior;
                                }
                            }
                            else
                            {
                                if (firstPoly.MemberType == CutMemberType.OtherWeb)
                                {
                                    diagPolygon = firstPoly;

                                    foundWeb = true;
                                }
                                else if (secondPoly.MemberType == CutMemberType.OtherWeb)
                                {
                                    diagPolygon = secondPoly;

                                    foundWeb = true;
                                }

                                if (foundWeb)
                                {
                                    _jointStyle = JointType.SingleWeb;
                                    _foundPoints = true;

                                    for (var index = 0; index < _memberIds.Count; index++)
                                    {
                                        if (string.Compare(_memberIds[index], diagPolygon.Id, true) == 0)
                                        {
                                            end0Count = _memberEnds[index];

                                            break;
                                        }
                                    }

                                    if (end0Count == 1)
                                    {
                                        _jointInterior = diagPolygon.Points[0];

                                        _jointExterior = diagPolygon.Points[diagPolygon.End0Points - 1];

                                        _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                        _jointInteriorConnection = _jointCentre;
                                        _jointExteriorConnection = _jointCentre;
                                        _jointLeftCentreVertical = _jointInterior;
                                        _jointRightCentreVertical = _jointExterior;
                                    }
                                    else
                                    {
                                        _jointInterior = diagPolygon.Points[diagPolygon.NumberOfPoints - 1];

                                        _jointExterior = diagPolygon.Points[diagPolygon.End0Points];

                                        _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                        _jointInteriorConnection = _jointCentre;
                                        _jointExteriorConnection = _jointCentre;
                                        _jointLeftCentreVertical = _jointInterior;
                                        _jointRightCentreVertical = _jointExterior;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (_numberOfMembers > 2)
            {
                // More than two members and no end-0 entry. end0Count still counts OtherWeb
                // members at this point.
                if (end0Count == 1)
                {
                    _jointStyle = JointType.Cripple;
                }
                else
                {
                    _jointStyle = JointType.MultiWeb;
                }

                Member firstPolygon = null;
                Member secondPolygon = null;

                var foundCount = 0;
                var foundPoly = false;

                var endType1 = 0;
                var endType2 = 0;

                var diagonal1Count = 0;
                var diagonal2Count = 0;

                // Members whose ids start with "T", "B" or "E" are taken in id-list order. The
                // first two become firstPolygon and secondPolygon, and all of them feed the
                // Diagonal and LTDiagonal counts. StartsWith here is case-sensitive, and so are
                // the lookups for the second and later ids; the first lookup is case-insensitive.
                for (var index = 0; index < _memberIds.Count; index++)
                {
                    var polygonId = _memberIds[index];

                    if (polygonId.StartsWith("T") || polygonId.StartsWith("B") ||
                        polygonId.StartsWith("E"))
                    {
                        foundCount++;

                        if (foundCount == 1)
                        {
                            foundPoly = false;

                            for (var index2 = 0; index2 < _members.Count; index2++)
                            {
                                if (string.Compare(_members[index2].Id, polygonId, true) == 0)
                                {
                                    foundPoly = true;

                                    firstPolygon = _members[index2];

                                    endType1 = _memberEnds[index2];

                                    _memberType = firstPolygon.MemberType;

                                    diagonal1Count += _members[index2].MemberType == CutMemberType.Diagonal ? 1 : 0;
                                    diagonal2Count += _members[index2].MemberType == CutMemberType.LTDiagonal ? 1 : 0;

                                    break;
                                }
                            }
                        }

                        if (foundPoly && foundCount == 2)
                        {
                            foundPoly = false;

                            var otherName = _memberIds[index];

                            for (var index3 = 0; index3 < _members.Count; index3++)
                            {
                                if (string.Compare(_members[index3].Id, otherName) == 0)
                                {
                                    foundPoly = true;

                                    secondPolygon = _members[index3];

                                    endType2 = _memberEnds[index3];

                                    // The second member's type replaces the first's unless the
                                    // first was LTDiagonal.
                                    if (_memberType != CutMemberType.LTDiagonal)
                                    {
                                        _memberType = secondPolygon.MemberType;
                                    }

                                    diagonal1Count += _members[index3].MemberType == CutMemberType.Diagonal ? 1 : 0;
                                    diagonal2Count += _members[index3].MemberType == CutMemberType.LTDiagonal ? 1 : 0;

                                    break;
                                }
                            }
                        }

                        if (foundCount > 2)
                        {
                            for (var index3 = 0; index3 < _members.Count; index3++)
                            {
                                if (string.Compare(_members[index3].Id, _memberIds[index]) == 0)
                                {
                                    diagonal1Count += _members[index3].MemberType == CutMemberType.Diagonal ? 1 : 0;
                                    diagonal2Count += _members[index3].MemberType == CutMemberType.LTDiagonal ? 1 : 0;

                                    break;
                                }
                            }
                        }
                    }
                }

                // More Diagonal than LTDiagonal members among those ids forces the member type to
                // Diagonal.
                if (diagonal1Count > diagonal2Count && _memberType != CutMemberType.Diagonal)
                {
                    _memberType = CutMemberType.Diagonal;
                }

                // foundPoly reflects the last lookup made: the second member's lookup when two ids
                // matched, the first's when only one did.
                if (foundPoly)
                {
                    var foundEdge = false;
                    var foundMasterEnd = false;

                    // foundEdge is set when a vertex in either member's end run matches apex
                    // within 0.5, and foundMasterEnd when one matches lowerApex. IsValidPointIndex
                    // limits the check to the member's end run.
                    if (foundCount > 1)
                    {
                        var index = 0;

                        // index counts the position of each point during the foreach, so
                        // IsValidPointIndex can test it against End0Points.
                        foreach (var point in firstPolygon.Points)
                        {
                            if (IsValidPointIndex(index, firstPolygon, endType1))
                            {
                                if (Legacy.AreSamePoint(point, apex, 0.5))
                                {
                                    foundEdge = true;
                                }

                                if (Legacy.AreSamePoint(point, lowerApex, 0.5))
                                {
                                    foundMasterEnd = true;
                                }
                            }

                            index++;
                        }

                        index = 0;
                        foreach (var point in secondPolygon.Points)
                        {
                            if (IsValidPointIndex(index, secondPolygon, endType2))
                            {
                                if (Legacy.AreSamePoint(point, apex, 0.5))
                                {
                                    foundEdge = true;
                                }

                                if (Legacy.AreSamePoint(point, lowerApex, 0.5))
                                {
                                    foundMasterEnd = true;
                                }
                            }

                            index++;
                        }
                    }

                    // The same all-pairs match at 0.5 as in the two-member route, taken between
                    // the first two named members only.
                    var intersectionPoints = new Vector2Collection();


                    if (foundCount > 1)
                    {
                        foreach (var point1 in firstPolygon.Points)
                        {
                            foreach (var point2 in secondPolygon.Points)
                            {
                                if (Legacy.AreSamePoint(point1, point2, 0.5))
                                {
                                    intersectionPoints.Add(point1);
                                }
                            }
                        }
                    }

                    if (intersectionPoints.Count > 0)
                    {
                        _foundPoints = true;

                        // The same Diagonal and LTDiagonal pairing rule as in the two-member route
                        // applies. A joint type that is not yet a chord type becomes LTDiagonal if
                        // either member is one, and Diagonal otherwise.
                        bool top = false;

                        CutMemberType type1 = firstPolygon.MemberType;
                        CutMemberType type2 = secondPolygon.MemberType;

                        if (type1 == CutMemberType.Diagonal && !firstPolygon.IsVertical(false))
                        {
                            if (type2 == CutMemberType.LTDiagonal)
                            {
                                top = true;
                            }
                        }
                        else if (type1 == CutMemberType.LTDiagonal && type2 == CutMemberType.Diagonal &&
                                 !secondPolygon.IsVertical(false))
                        {
                            top = true;
                        }

                        if (top)
                        {
                            _memberType = CutMemberType.Diagonal;
                        }
                        else if (_memberType != CutMemberType.Diagonal && _memberType != CutMemberType.LTDiagonal)
                        {
                            if (type1 == CutMemberType.LTDiagonal || type2 == CutMemberType.LTDiagonal)
                            {
                                _memberType = CutMemberType.LTDiagonal;
                            }
                            else
                            {
                                _memberType = CutMemberType.Diagonal;
                            }
                        }

                        // With two or more shared vertices, the centre is the higher one by Y for
                        // Diagonal and the lower one for LTDiagonal, and the other becomes
                        // exterior. Only the first two shared vertices are compared.
                        if (intersectionPoints.Count > 1 && _memberType == CutMemberType.Diagonal)
                        {
                            if (intersectionPoints[0].Y > intersectionPoints[1].Y)
                            {
                                _jointCentre = intersectionPoints[0];
                                _jointExterior = intersectionPoints[1];
                            }
                            else
                            {
                                _jointCentre = intersectionPoints[1];
                                _jointExterior = intersectionPoints[0];
                            }
                        }
                        else if (intersectionPoints.Count > 1 && _memberType == CutMemberType.LTDiagonal)
                        {
                            if (intersectionPoints[0].Y < intersectionPoints[1].Y)
                            {
                                _jointCentre = intersectionPoints[0];
                                _jointExterior = intersectionPoints[1];
                            }
                            else
                            {
                                _jointCentre = intersectionPoints[1];
                                _jointExterior = intersectionPoints[0];
                            }
                        }
                        else
                        {
                            _jointCentre = intersectionPoints[0];
                            _jointExterior = intersectionPoints[0];
                        }

                        // Interior and every remaining point start on the centre, so the
                        // style-specific steps below only widen or replace them.
                        _jointInterior = _jointCentre;

                        _jointInteriorConnection = _jointCentre;
                        _jointExteriorConnection = _jointCentre;
                        _jointLeftCentreVertical = _jointCentre;
                        _jointRightCentreVertical = _jointCentre;


                        CalculateExtendedStyle();

                        // VerticalWeb: every vertical member can widen the left and right points
                        // to its extremities. When a vertical's left extremity lies further left
                        // than the current left point, its right extremity can also pull the
                        // interior connection leftwards. The mirror rule applies on the right.
                        if (_jointStyle == JointType.VerticalWeb)
                        {
                            for (var index = 0; index < _members.Count; index++)
                            {
                                if (_members[index].IsVertical(false))
                                {
                                    var subjectPolygon = _members[index];

                                    var reverse = false;

                                    if (_memberEnds[index] == 1)
                                    {
                                        if (subjectPolygon.Points[0].Y > subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                        {
                                            reverse = true;
                                        }
                                    }
                                    else if (subjectPolygon.Points[0].Y < subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                    {
                                        reverse = true;
                                    }

                                    Vector2 left = subjectPolygon.GetExtremity(ExtremityType.Leftmost, reverse);
                                    Vector2 right = subjectPolygon.GetExtremity(ExtremityType.Rightmost, reverse);
                                    // The nearest verticals are the ones that will be used for setting out

                                    if (_jointLeftCentreVertical.X > left.X)
                                    {
                                        // Example: with everything at X 100 and a vertical
                                        // spanning X 80 to 90, the left point moves to X 80 and
                                        // the interior connection to X 90. The right side stays,
                                        // since 90 is not beyond 100.
                                        _jointLeftCentreVertical = left;

                                        if (right.X < _jointInteriorConnection.X)
                                        {
                                            _jointInteriorConnection = right;
                                        }
                                    }

                                    left = subjectPolygon.GetExtremity(ExtremityType.Leftmost, reverse);
                                    right = subjectPolygon.GetExtremity(ExtremityType.Rightmost, reverse);

                                    if (_jointRightCentreVertical.X < right.X)
                                    {
                                        _jointRightCentreVertical = right;

                                        if (left.X > _jointExteriorConnection.X)
                                        {
                                            _jointExteriorConnection = left;
                                        }
                                    }
                                }
                            }
                        }
                        else if (_jointStyle == JointType.Wall)
                        {
                            // Wall style uses the first Wall member's extremities, with reverse
                            // taken from that member's end code as elsewhere.
                            var foundWall = false;

                            for (var index = 0; index < _members.Count && !foundWall; index++)
                            {
                                if (_members[index].MemberType == CutMemberType.Wall)
                                {
                                    var subjectPolygon = _members[index];

                                    var endConnection = _memberEnds[index];

                                    foundWall = true;

                                    var reverse = false;

                                    if (endConnection == 1)
                                    {
                                        if (subjectPolygon.Points[0].Y >
                                            subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                        {
                                            reverse = true;
                                        }
                                    }
                                    else if (subjectPolygon.Points[0].Y <
                                             subjectPolygon.Points[subjectPolygon.NumberOfPoints - 1].Y)
                                    {
                                        reverse = true;
                                    }

                                    _jointLeftCentreVertical =
                                        subjectPolygon.GetExtremity(ExtremityType.Leftmost, reverse);
                                    _jointRightCentreVertical =
                                        subjectPolygon.GetExtremity(ExtremityType.Rightmost, reverse);
                                }
                            }
                        }
                        else if (_jointStyle == JointType.Haunch)
                        {
                            // Check if there isn't room for a bottom chord

                            if (this.TestValidEdge(firstPolygon, out Vector2 start, out Vector2 end, out bool isSAHeelFound))
                            {
                                // Haunch: the points are recomputed along the first member's valid
                                // edge exactly as in the end-0 route, with left and right ordered
                                // by X. If no edge is valid, the earlier values stay.
                                LocateStandardPoints(start, end, out var points);

                                FindExtremeJointEdges(points, apex, out int shortestIndex, out int longestIndex);

                                if (points.Count > 0)
                                {
                                    Legacy.CalcMidpoint(ref _jointCentre, points[shortestIndex], points[longestIndex]);

                                    _jointInterior = points[longestIndex];
                                    _jointExterior = points[shortestIndex];

                                    var primaryShortest = shortestIndex;
                                    var primaryLongest = longestIndex;

                                    // look for joint arm points

                                    for (var p = 0; p < points.Count; p++)
                                    {
                                        // Inner points between the centre and each extreme become
                                        // the connections; the last qualifying point on each side
                                        // wins.
                                        var xDist = points[p].X;

                                        if (_jointInterior.X < _jointCentre.X)
                                        {
                                            if (xDist < _jointCentre.X && xDist > _jointInterior.X)
                                            {
                                                longestIndex = p;
                                            }

                                            if (xDist > _jointCentre.X && xDist < _jointExterior.X)
                                            {
                                                shortestIndex = p;
                                            }
                                        }
                                        else
                                        {
                                            if (xDist > _jointCentre.X && xDist < _jointInterior.X)
                                            {
                                                longestIndex = p;
                                            }

                                            if (xDist < _jointCentre.X && xDist > _jointExterior.X)
                                            {
                                                shortestIndex = p;
                                            }
                                        }
                                    }

                                    if (primaryShortest == shortestIndex && primaryLongest == longestIndex)
                                    {
                                        _jointInteriorConnection = _jointCentre;
                                        _jointExteriorConnection = _jointCentre;
                                    }
                                    else
                                    {
                                        if (primaryShortest == shortestIndex)
                                        {
                                            shortestIndex = longestIndex;
                                        }

                                        if (primaryLongest == longestIndex)
                                        {
                                            longestIndex = shortestIndex;
                                        }

                                        _jointInteriorConnection = points[longestIndex];
                                        _jointExteriorConnection = points[shortestIndex];
                                    }

                                    if (_jointInterior.X < _jointExterior.X)
                                    {
                                        _jointLeftCentreVertical = _jointInterior;
                                        _jointRightCentreVertical = _jointExterior;
                                    }
                                    else
                                    {
                                        _jointLeftCentreVertical = _jointExterior;
                                        _jointRightCentreVertical = _jointInterior;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Other styles order interior and exterior by X to give left and
                            // right. Here both are usually the centre or one of the two shared
                            // vertices.
                            if (_jointInterior.X < _jointExterior.X)
                            {
                                _jointLeftCentreVertical = _jointInterior;
                                _jointRightCentreVertical = _jointExterior;
                            }
                            else
                            {
                                _jointLeftCentreVertical = _jointExterior;
                                _jointRightCentreVertical = _jointInterior;
                            }
                        }

                        // Applies to every style except Haunch and TopBottom. A member vertex at
                        // apex gives Apex style, with interior at the first member's line end for
                        // its end code: end 1 uses FindLineEnd(0, true) and end 2 uses
                        // FindLineEnd(1, true). Otherwise a vertex at lowerApex moves the centre
                        // and the left and right points onto lowerApex.
                        if (_jointStyle != JointType.Haunch && _jointStyle != JointType.TopBottom)
                        {
                            // if it is an apex joint change the style

                            if (foundEdge)
                            {
                                _jointStyle = JointType.Apex;
                                _jointInterior = firstPolygon.FindLineEnd(endType1 - 1, true);
                            }
                            else if (foundMasterEnd)
                            {
                                _jointCentre = lowerApex;
                                _jointLeftCentreVertical = lowerApex;
                                _jointRightCentreVertical = lowerApex;
                            }
                        }
                    }

                    // Two named members but no shared vertex. Each member gets a score: 1 if
                    // horizontal, 2 if vertical, 3 if both. Any non-zero score gives SingleWeb.
                    // Two scores of 0 fall through to the spray case below.
                    if (foundCount > 1 && intersectionPoints.Count == 0)
                    {
                        Member singlePolygon = null;

                        var foundSingle = false;

                        var firstVertical = 0;
                        var secondVertical = 0;

                        if (firstPolygon.IsHorizontal())
                        {
                            firstVertical++;
                        }

                        if (secondPolygon.IsHorizontal())
                        {
                            secondVertical++;
                        }

                        if (firstPolygon.IsVertical(false))
                        {
                            firstVertical += 2;
                        }

                        if (secondPolygon.IsVertical(false))
                        {
                            secondVertical += 2;
                        }

                        if (firstVertical != 0 || secondVertical != 0)
                        {
                            foundSingle = true;
                        }

                        if (foundSingle)
                        {
                            _jointStyle = JointType.SingleWeb;
                            _foundPoints = true;

                            CalculateExtendedStyle();

                            // Centre, interior and exterior go to the end point of the member
                            // scoring 0 (Points[0] for end 1, the last point otherwise). When both
                            // members score, only the vertical-related styles use the member
                            // scoring exactly 2. Without such a member, or without its end entry,
                            // all three go to the origin.
                            if (firstVertical == 0)
                            {
                                singlePolygon = firstPolygon;
                            }
                            else if (secondVertical == 0)
                            {
                                singlePolygon = secondPolygon;
                            }
                            else if (_jointStyle == JointType.VerticalWeb ||
                                     _jointStyle == JointType.Nib || _jointStyle == JointType.EndVertical)
                            {
                                if (firstVertical == 2)
                                {
                                    singlePolygon = firstPolygon;
                                }
                                else if (secondVertical == 2)
                                {
                                    singlePolygon = secondPolygon;
                                }
                            }

                            if (singlePolygon != null)
                            {
                                var foundEndConnect1 = false;
                                var endConnect1 = 0;

                                for (var index = 0; index < _members.Count && !foundEndConnect1; index++)
                                {
                                    if (string.Compare(_members[index].Id, singlePolygon.Id, true) == 0)
                                    {
                                        endConnect1 = _memberEnds[index];
                                        foundEndConnect1 = true;
                                    }
                                }

                                // An end code other than 1, including 0, takes the polygon's last
                                // point.
                                var singlePoint =
                                    foundEndConnect1
                                        ? (endConnect1 == 1 ? singlePolygon.Points[0] :
                                            singlePolygon.Points[singlePolygon.NumberOfPoints - 1])
                                        : Vector2.Origin;

                                _jointCentre = singlePoint;
                                _jointInterior = singlePoint;
                                _jointExterior = singlePoint;
                            }
                            else
                            {
                                _jointCentre = Vector2.Origin;
                                _jointInterior = Vector2.Origin;
                                _jointExterior = Vector2.Origin;
                            }

                            // The member scoring 1 (horizontal) sets the connection points. Among
                            // its end-run vertices, the one with the highest Y becomes the
                            // interior connection and the one with the lowest Y the exterior
                            // connection. An end code of 0 puts both on the centre.
                            if (firstVertical == 1)
                            {
                                singlePolygon = firstPolygon;
                            }
                            else if (secondVertical == 1)
                            {
                                singlePolygon = secondPolygon;
                            }
                            else
                            {
                                singlePolygon = null;
                            }

                            if (singlePolygon != null)
                            {
                                var limitEnd = -1;
                                for (var index = 0; index < _memberIds.Count && limitEnd < 0; index++)
                                {
                                    if (string.Compare(_memberIds[index], singlePolygon.Id, true) == 0)
                                    {
                                        limitEnd = _memberEnds[index];
                                    }
                                }

                                // An id missing from the list leaves limitEnd at -1, which matches
                                // neither end branch, so both connections become default(Vector2).
                                if (limitEnd == 0)
                                {
                                    _jointInteriorConnection = _jointCentre;
                                    _jointExteriorConnection = _jointCentre;
                                }
                                else
                                {
                                    var firstExtreme = default(Vector2);

                                    var secondExtreme = default(Vector2);

                                    var end = -1;

                                    if (limitEnd == 1)
                                    {
                                        var first0PointRun = true;

                                        end = singlePolygon.End0Points;

                                        for (var points = 0; points < end; points++)
                                        {
                                            var end0FirstPoint = singlePolygon.Points[points];

                                            if (first0PointRun)
                                            {
                                                firstExtreme = end0FirstPoint;

                                                secondExtreme = end0FirstPoint;

                                                first0PointRun = false;
                                            }
                                            else
                                            {
                                                if (end0FirstPoint.Y > firstExtreme.Y)
                                                {
                                                    firstExtreme = end0FirstPoint;
                                                }

                                                if (end0FirstPoint.Y < secondExtreme.Y)
                                                {
                                                    secondExtreme = end0FirstPoint;
                                                }
                                            }
                                        }
                                    }
                                    else if (limitEnd == 2)
                                    {
                                        // End 2 scans from the last vertex down to index
                                        // End0Points, as IsPointPresent does.
                                        var second0PointRun = true;

                                        end = singlePolygon.NumberOfPoints - singlePolygon.End0Points;

                                        for (var points = 1; points <= end; points++)
                                        {
                                            var end1FirstPoint =
                                                singlePolygon.Points[
                                                    singlePolygon.NumberOfPoints - points];

                                            if (second0PointRun)
                                            {
                                                firstExtreme = end1FirstPoint;

                                                secondExtreme = end1FirstPoint;

                                                second0PointRun = false;
                                            }
                                            else
                                            {
                                                if (end1FirstPoint.Y > firstExtreme.Y)
                                                {
                                                    firstExtreme = end1FirstPoint;
                                                }

                                                if (end1FirstPoint.Y < secondExtreme.Y)
                                                {
                                                    secondExtreme = end1FirstPoint;
                                                }
                                            }
                                        }
                                    }


                                    _jointInteriorConnection = firstExtreme;
                                    _jointExteriorConnection = secondExtreme;
                                }
                            }
                            else
                            {
                                _jointInteriorConnection = _jointCentre;
                                _jointExteriorConnection = _jointCentre;
                            }


                            // The member scoring 2 (vertical) sets left and right, to its end-run
                            // vertices with the lowest and highest X. If no member scores 2 but
                            // some vertical is present, singlePolygon keeps the value set for the
                            // connection step. With no vertical anywhere it is cleared, and left
                            // and right copy interior and exterior.
                            if (firstVertical == 2)
                            {
                                singlePolygon = firstPolygon;
                            }
                            else if (secondVertical == 2)
                            {
                                singlePolygon = secondPolygon;
                            }
                            else
                            {
                                var foundVertical = false;

                                foreach (var poly in _members)
                                {
                                    if (poly.IsVertical(false))
                                    {
                                        foundVertical = true;
                                        break;
                                    }
                                }

                                if (!foundVertical)
                                {
                                    singlePolygon = null;
                                }
                            }

                            // The same end-code lookup as above: code 0 gives the centre, and a
                            // missing id leaves both points at default(Vector2).
                            if (singlePolygon != null)
                            {
                                var limitEnd = -1;

                                for (var index = 0; index < _memberIds.Count && limitEnd < 0; index++)
                                {
                                    if (string.Compare(_memberIds[index], singlePolygon.Id, true) == 0)
                                    {
                                        limitEnd = _memberEnds[index];

                                        break;
                                    }
                                }

                                if (limitEnd == 0)
                                {
                                    _jointLeftCentreVertical = _jointCentre;
                                    _jointRightCentreVertical = _jointCentre;
                                }
                                else
                                {
                                    var firstExtreme = default(Vector2);

                                    var secondExtreme = default(Vector2);

                                    var end = -1;

                                    if (limitEnd == 1)
                                    {
                                        var first0PointRun = true;

                                        end = singlePolygon.End0Points;

                                        for (var index = 0; index < end; index++)
                                        {
                                            var first0Point = singlePolygon.Points[index];

                                            if (first0PointRun)
                                            {
                                                firstExtreme = first0Point;

                                                secondExtreme = first0Point;

                                                first0PointRun = false;
                                            }
                                            else
                                            {
                                                if (first0Point.X > secondExtreme.X)
                                                {
                                                    secondExtreme = first0Point;
                                                }

                                                if (first0Point.X < firstExtreme.X)
                                                {
                                                    firstExtreme = first0Point;
                                                }
                                            }
                                        }
                                    }
                                    else if (limitEnd == 2)
                                    {
                                        var second0PointRun = true;

                                        end = singlePolygon.NumberOfPoints - singlePolygon.End0Points;

                                        for (var index = 1; index <= end; index++)
                                        {
                                            var first1Point =
                                                singlePolygon.Points[
                                                    singlePolygon.NumberOfPoints - index];

                                            if (second0PointRun)
                                            {
                                                firstExtreme = first1Point;

                                                secondExtreme = first1Point;

                                                second0PointRun = false;
                                            }
                                            else
                                            {
                                                if (first1Point.X > secondExtreme.X)
                                                {
                                                    secondExtreme = first1Point;
                                                }

                                                if (first1Point.X < firstExtreme.X)
                                                {
                                                    firstExtreme = first1Point;
                                                }
                                            }
                                        }
                                    }

                                    _jointLeftCentreVertical = firstExtreme;
                                    _jointRightCentreVertical = secondExtreme;
                                }
                            }
                            else
                            {
                                _jointLeftCentreVertical = _jointInterior;
                                _jointRightCentreVertical = _jointExterior;
                            }
                        }
                        else
                        {
                            // MultiChord Spray Case

                            var slopeAngle1 = firstPolygon.FindMemberAngle();
                            // Spray case: one member's angle is above π and the other's below. The
                            // first vertical OtherWeb member then gives Apex style, with its
                            // extremities as interior and exterior. The centre is the lowest
                            // vertex of its end run when that run has more than two points, and
                            // otherwise the midpoint of the extremities. Without such a member
                            // nothing is set here.
                            var slopeAngle2 = secondPolygon.FindMemberAngle();

                            if ((slopeAngle1 > System.Math.PI && slopeAngle2 < System.Math.PI) || (slopeAngle1 < System.Math.PI && slopeAngle2 > System.Math.PI))
                            {
                                Member vertical = null;

                                var foundVertical = false;

                                for (var index = 0; index < _members.Count && !foundVertical; index++)
                                {
                                    vertical = _members[index];

                                    if (vertical.MemberType == CutMemberType.OtherWeb &&
                                        vertical.IsVertical(false))
                                    {
                                        _foundPoints = true;

                                        foundVertical = true;

                                        var reverse = false;

                                        // The vertical's own end code drives both the reverse rule
                                        // and which end run is searched for the centre.
                                        var end = _memberEnds[index];

                                        _jointStyle = JointType.Apex;

                                        if (end == 1)
                                        {
                                            if (vertical.Points[0].Y > vertical.Points[vertical.NumberOfPoints - 1].Y)
                                            {
                                                reverse = true;
                                            }
                                        }
                                        else if (vertical.Points[0].Y <
                                                 vertical.Points[vertical.NumberOfPoints - 1].Y)
                                        {
                                            reverse = true;
                                        }

                                        _jointInterior = vertical.GetExtremity(ExtremityType.Leftmost, reverse);
                                        _jointExterior = vertical.GetExtremity(ExtremityType.Rightmost, reverse);
                                        if (end == 1 && vertical.End0Points > 2)
                                        {
                                            Vector2 mid = vertical.Points[0];

                                            // For end 1 the run is indices 0 to End0Points − 1.
                                            // For end codes above 1 it is End0Points to N − 1,
                                            // scanned downwards. Only a strictly lower Y replaces
                                            // the current candidate, so ties keep the first vertex
                                            // seen.
                                            for (var midIndex = 1; midIndex < vertical.End0Points; midIndex++)
                                            {
                                                if (vertical.Points[midIndex].Y < mid.Y)
                                                {
                                                    mid = vertical.Points[midIndex];
                                                }
                                            }

                                            _jointCentre = mid;
                                        }
                                        else if (end > 1 && vertical.NumberOfPoints - vertical.End0Points > 2)
                                        {
                                            Vector2 mid = vertical.Points[vertical.NumberOfPoints - 1];

                                            for (var midIndex = vertical.NumberOfPoints - 2;
                                                 midIndex >= vertical.End0Points;
                                                 midIndex--)
                                            {
                                                if (vertical.Points[midIndex].Y < mid.Y)
                                                {
                                                    mid = vertical.Points[midIndex];
                                                }
                                            }

                                            _jointCentre = mid;
                                        }
                                        else
                                        {
                                            _jointCentre = (_jointExterior - _jointInterior) / 2.0 + _jointInterior;
                                        }

                                        _jointInteriorConnection = _jointCentre;
                                        _jointExteriorConnection = _jointCentre;
                                        _jointLeftCentreVertical = _jointInterior;
                                        _jointRightCentreVertical = _jointExterior;
                                    }
                                }
                            }
                        }
                    }
                    else if (foundCount == 1)
                    {
                        // Only one member id matched. Every point goes to that member's end point
                        // (Points[0] for end 1, the last point otherwise), and then a vertical
                        // member, if any, supplies left and right.
                        foundPoly = false;

                        for (var index = 0; index < _members.Count; index++)
                        {
                            if (string.Compare(_members[index].Id, firstPolygon.Id, true) == 0)
                            {
                                endType1 = _memberEnds[index];

                                foundPoly = true;
                                _foundPoints = true;

                                CalculateExtendedStyle();

                                break;
                            }
                        }

                        if (foundPoly)
                        {
                            // An end code of 0 or 2 both select the last point here.
                            var foundEndPoint = (endType1 == 1) ? firstPolygon.Points[0]
                                : firstPolygon.Points[firstPolygon.NumberOfPoints - 1];

                            _jointCentre = foundEndPoint;
                            _jointInterior = foundEndPoint;
                            _jointExterior = foundEndPoint;
                            _jointInteriorConnection = foundEndPoint;
                            _jointExteriorConnection = foundEndPoint;
                            _jointLeftCentreVertical = foundEndPoint;
                            _jointRightCentreVertical = foundEndPoint;

                            // Check for a vertical member with the same joint number
                            Member verticalPolygon = null;
                            var verticalFound = false;

                            for (var index = 0; index < _members.Count; index++)
                            {
                                if (_members[index].IsVertical(false))
                                {
                                    verticalFound = true;

                                    endType1 = _memberEnds[index];

                                    verticalPolygon = _members[index];

                                    break;
                                }
                            }

                            // reverse is set when the vertical's point at the joint end is higher
                            // in Y than its other end point. Only the first vertical member is
                            // used.
                            if (verticalFound)
                            {
                                Vector2 verticalPoint1, verticalPoint2;

                                if (endType1 == 1)
                                {
                                    verticalPoint1 = verticalPolygon.Points[0];

                                    verticalPoint2 = verticalPolygon.Points[verticalPolygon.NumberOfPoints - 1];
                                }
                                else
                                {
                                    verticalPoint1 = verticalPolygon.Points[verticalPolygon.NumberOfPoints - 1];

                                    verticalPoint2 = verticalPolygon.Points[0];
                                }

                                var reverse = false;

                                if (verticalPoint1.Y > verticalPoint2.Y)
                                {
                                    reverse = true;
                                }

                                _jointLeftCentreVertical = verticalPolygon.GetExtremity(ExtremityType.Leftmost, reverse);
                                _jointRightCentreVertical = verticalPolygon.GetExtremity(ExtremityType.Rightmost, reverse);
                            }
                        }
                    }
                }
                else
                {
                    // No matching member id: all points at the centre.
                    _foundPoints = true;

                    _jointCentre = _centre;
                    _jointInterior = _centre;
                    _jointExterior = _centre;
                    _jointInteriorConnection = _centre;
                    _jointExteriorConnection = _centre;
                    _jointLeftCentreVertical = _centre;
                    _jointRightCentreVertical = _centre;
                }
            }

            if (_foundPoints == false)
            {
                // case of engineering lateral jounts

                _foundPoints = true;

                // Safety net for every route that set no points: all seven go to _centre and the
                // flag is set.
                _jointCentre = _centre;

                _jointInterior = _centre;

                _jointExterior = _centre;
                _jointInteriorConnection = _centre;
                _jointExteriorConnection = _centre;
                _jointLeftCentreVertical = _centre;
                _jointRightCentreVertical = _centre;
            }
        }

        /// <summary>
        /// Seeds a joint directly. It sets the id, centre, found flag, fake flag and member type,
        /// and puts all seven derived points on centre. The member lists, member count and style
        /// are left untouched.
        /// </summary>
        public void InitialiseData(int newId, Vector2 centre, bool foundPoints, bool isFake,
            CutMemberType memberType)
        {
            _id = newId;
            _foundPoints = foundPoints;
            _isFake = isFake;

            _centre = centre;
            _memberType = memberType;

            _jointCentre = centre;

            _jointInterior = centre;

            _jointExterior = centre;
            _jointInteriorConnection = centre;
            _jointExteriorConnection = centre;
            _jointLeftCentreVertical = centre;
            _jointRightCentreVertical = centre;
        }

        /// <summary>
        /// Maps the seven stored point kinds to their fields. Every other JointPoint value gives a
        /// new default-constructed Vector2.
        /// </summary>
        public Vector2 FindBasePoint(JointPoint jointPoint)
        {
            switch (jointPoint)
            {
                case JointPoint.Centre:
                    return _jointCentre;

                case JointPoint.Interior:
                    return _jointInterior;

                case JointPoint.Exterior:
                    return _jointExterior;

                case JointPoint.InteriorConnection:
                    return _jointInteriorConnection;

                case JointPoint.ExteriorConnection:
                    return _jointExteriorConnection;

                case JointPoint.StandardLeft:
                    return _jointLeftCentreVertical;

                case JointPoint.StandardRight:
                    return _jointRightCentreVertical;

                default:
                    return new Vector2();
            }
        }

        /// <summary>
        /// Resolves one JointPoint to a position. The derived points need _foundPoints.
        /// excludeMultiChordJoints first rejects joints with more than one Diagonal or more than
        /// one LTDiagonal member. SettingOut, BottomOfVertical, TopOfVertical and ExplicitReference
        /// are handled after the switch and override its result, so they work even when
        /// _foundPoints is false. polygons receives this joint's members whenever _foundPoints is
        /// true and the exclusion did not apply.
        /// </summary>
        public bool TryGetPoint(List<Member> polygons, JointPoint jointPoint, bool excludeMultiChordJoints,
            Vector2 apex, ShapeDefinition shape, out Vector2 point)
        {
            var result = false;

            point = Vector2.Origin;

            if (_foundPoints)
            {
                if (excludeMultiChordJoints)
                {
                    // This early return also skips the SettingOut and vertical cases below, and
                    // adds nothing to polygons.
                    if (FindNumberOfMembers(CutMemberType.Diagonal) > 1 ||
                        FindNumberOfMembers(CutMemberType.LTDiagonal) > 1)
                    {
                        return false;
                    }
                }

                // Assumed true here; only the default branch of the switch sets it back to false.
                result = true;

                switch (jointPoint)
                {
                    case JointPoint.Centre:
                    case JointPoint.Interior:
                    case JointPoint.Exterior:
                    case JointPoint.InteriorConnection:
                    case JointPoint.ExteriorConnection:
                    case JointPoint.StandardLeft:
                    case JointPoint.StandardRight:
                        point = FindBasePoint(jointPoint);
                        break;

                    case JointPoint.LeftAtVertical:
                        {
                            // The first member with a known external edge decides: on a left edge
                            // LeftAtVertical gives the left point, on a right edge the right
                            // point. With no known edge the apex side decides, and a joint
                            // straddling the apex gets the average of both points.
                            var externalEdge = DetermineEdge();

                            switch (externalEdge)
                            {
                                case ExternalEdge.Left:
                                    point = _jointLeftCentreVertical;

                                    break;

                                case ExternalEdge.Right:
                                    point = _jointRightCentreVertical;

                                    break;

                                default:
                                    if (IsLeftOfApex(apex))
                                    {
                                        point = _jointLeftCentreVertical;
                                    }
                                    else if (IsRightOfApex(apex))
                                    {
                                        point = _jointRightCentreVertical;
                                    }
                                    else
                                    {
                                        point = AverageOfPoints(_jointRightCentreVertical, _jointLeftCentreVertical);
                                    }

                                    break;
                            }

                            break;
                        }

                    case JointPoint.RightAtVertical:
                        {
                            // Mirror of LeftAtVertical: each edge case or apex side picks the
                            // opposite point.
                            var externalEdge = DetermineEdge();

                            switch (externalEdge)
                            {
                                case ExternalEdge.Left:
                                    point = _jointRightCentreVertical;

                                    break;

                                case ExternalEdge.Right:
                                    point = _jointLeftCentreVertical;

                                    break;

                                default:
                                    if (IsLeftOfApex(apex))
                                    {
                                        point = _jointRightCentreVertical;
                                    }
                                    else if (IsRightOfApex(apex))
                                    {
                                        point = _jointLeftCentreVertical;
                                    }
                                    else
                                    {
                                        point = AverageOfPoints(_jointRightCentreVertical, _jointLeftCentreVertical);
                                    }


                                    break;
                            }

                            break;
                        }

                    case JointPoint.StandardCentre:
                        {
                            // StandardCentre always averages the two stored vertical points,
                            // whatever the edges or apex.
                            point = AverageOfPoints(_jointRightCentreVertical, _jointLeftCentreVertical);

                            break;
                        }

                    case JointPoint.MinimumPoint:
                        {
                            // MinimumPoint takes the lower of interior and exterior by Y, and
                            // MaximumPoint the higher. On equal Y both return the exterior point.
                            point = DefineLowerOfPoints(_jointInterior, _jointExterior);

                            break;
                        }

                    case JointPoint.MaximumPoint:
                        {
                            point = DefineHigherOfPoints(_jointExterior, _jointInterior);

                            break;
                        }

                    // Values outside the switch fail here, but the four values handled after the
                    // switch reset result.
                    default:
                        result = false;

                        break;
                }

                // The members are appended without clearing polygons, so repeated calls accumulate
                // entries.
                for (var poly = 0; poly < _members.Count; poly++)
                {
                    polygons.Add(_members[poly]);
                }
            }

            // SettingOut always succeeds with the input centre, even before the points are
            // calculated.
            if (jointPoint == JointPoint.SettingOut)
            {
                result = true;

                point = _centre;
            }
            else if (jointPoint == JointPoint.BottomOfVertical)
            {
                // Each vertical member writes point in turn, so the last vertical decides point.
                // result becomes true on a successful bottom-right lookup and, in the Duo case,
                // then follows the bottom-left lookup.
                foreach (var member in _members)
                {
                    if (member.IsVertical(false))
                    {
                        if (member.TryFindBottomRight(out point))
                        {
                            result = true;

                            // Duo cases involve a gable stud, having the joint point at the bottom left will place
                            // the joint to in-line with the gable truss.
                            // Mono has the vertical in line with the truss so use bottom right as usual but duo
                            // should always use the left point to be moved on its own.

                            if (point.X < apex.X && shape == ShapeDefinition.Duo)
                            {
                                // On a Duo shape, a vertical left of the apex uses its bottom-left
                                // point instead, and result follows that lookup.
                                result = member.TryFindBottomLeft(out point);
                            }
                        }
                    }
                }
            }
            else if (jointPoint == JointPoint.TopOfVertical)
            {
                // TopOfVertical reads into a separate variable, so a failed top-right lookup
                // leaves point unchanged. Otherwise it follows the same last-vertical and Duo
                // left-side rules.
                foreach (var member in _members)
                {
                    if (member.IsVertical(false))
                    {
                        if (member.TryFindTopRight(out var rightPoint))
                        {
                            result = true;

                            point = rightPoint;

                            // Duo cases involve a gable stud, having the joint point at the top left will place
                            // the joint to in-line with the gable truss.
                            // Mono has the vertical in line with the truss so use top right as usual but duo
                            // should always use the left point to be moved on its own.

                            if (rightPoint.X < apex.X && shape == ShapeDefinition.Duo)
                            {
                                result = member.TryFindTopLeft(out point);
                            }
                        }
                    }
                }
            }
            else if (jointPoint == JointPoint.ExplicitReference)
            {
                // The 90000 threshold separates a set reference from the constructor's 99999.99
                // sentinel. Only X is checked.
                if (_reference.X < 90000)
                {
                    result = true;

                    point = _reference;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Marks the joint as a bearing joint. It must be called before CalculateJointPoints for
        /// the bearing branch to run, and Clone keeps the bounds only because this flag is set.
        /// </summary>
        public void InitialiseBearingPolygon(Rectangle bearingBounds)
        {
            _bearingBounds = bearingBounds;
            _isBearingJoint = true;
        }

        /// <summary>
        /// Adds one entry at the joint centre for each listed id whose member has the given type,
        /// so every analog point shares the same position and only the label differs. An id listed
        /// twice gives two entries.
        /// </summary>
        public bool TryFindAnalogPoints(CutMemberType memberType, out LabelledPointList analogPoints)
        {
            analogPoints = new LabelledPointList();

            foreach (var memberId in _memberIds)
            {
                if (IsOfType(memberType, memberId))
                {
                    // IsOfType receives the id, so an empty id in the list matches any member of
                    // the type.
                    analogPoints.Add(_centre, memberId);
                }
            }

            return analogPoints.Count > 0;
        }

        public bool ContainsType(CutMemberType memberType)
        {
            foreach (var poly in _members)
            {
                if (poly.MemberType == memberType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null or empty id matches any member of the type. Otherwise the member must also carry
        /// that id, compared case-insensitively.
        /// </summary>
        public bool IsOfType(CutMemberType memberType, string memberId)
        {
            foreach (var poly in _members)
            {
                if (string.IsNullOrEmpty(memberId))
                {
                    if (poly.MemberType == memberType)
                    {
                        return true;
                    }
                }
                else if (string.Compare(poly.Id, memberId, true) == 0)
                {
                    if (poly.MemberType == memberType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares against the joint's classified type rather than its members. A MultiChord joint
        /// also counts as Diagonal or LTDiagonal when checkMemberReference is set.
        /// </summary>
        public bool IsOfType(CutMemberType memberType, bool checkMemberReference)
        {
            if (_memberType == memberType)
            {
                return true;
            }

            if (_memberType == CutMemberType.MultiChord && checkMemberReference)
            {
                if (memberType == CutMemberType.LTDiagonal || memberType == CutMemberType.Diagonal)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// JointType.Any matches every joint.
        /// </summary>
        public bool IsOfStyle(JointType jointType)
        {
            var result = false;

            if (jointType == _jointStyle || jointType == JointType.Any)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// True when any member is a Slider, because the empty id matches every member.
        /// </summary>
        public bool IsSlider()
        {
            return IsOfType(CutMemberType.Slider, string.Empty);
        }

        /// <summary>
        /// Looks for a Slider member whose FindLineEnd(…, false) line is parallel, within 0.001, to
        /// another member's FindLineEnd(…, true) line. If the slider's start lies on that line
        /// within 0.5, the slider is found at once. Otherwise the other member's false-side line is
        /// used, and if the start is not on it either, the slider's true-side ends are reported
        /// instead. The other member's type is returned through memberType.
        /// </summary>
        public bool IsSlider(out Vector2 startPoint, out Vector2 endPoint, out CutMemberType memberType)
        {
            var isSlider = false;

            startPoint = Vector2.Origin;

            endPoint = Vector2.Origin;

            memberType = CutMemberType.Unknown;

            var sliderLineEquation = new LineEquation2();

            var otherLineEquation = new LineEquation2();

            // A lone Slider member never qualifies; another member is needed to compare its line
            // with.
            if (ContainsType(CutMemberType.Slider) && _members.Count > 1)
            {
                for (var index = 0; !isSlider && index < _members.Count; index++)
                {
                    if (_members[index].MemberType == CutMemberType.Slider)
                    {
                        Vector2 polyStart = _members[index].FindLineEnd(0, false);
                        Vector2 polyEnd = _members[index].FindLineEnd(1, false);

                        if (Legacy.CalcLinePointPoint2(ref sliderLineEquation, polyStart, polyEnd) > 0)
                        {
                            for (var subIndex = 0; subIndex < _members.Count && !isSlider; subIndex++)
                            {
                                if (subIndex != index)
                                {
                                    var start = _members[subIndex].FindLineEnd(0, true);

                                    var end = _members[subIndex].FindLineEnd(1, true);

                                    var foundMatch = true;

                                    if (Legacy.CalcLinePointPoint2(ref otherLineEquation, start, end) < 0)
                                    {
                                        foundMatch = false;
                                    }

                                    if (foundMatch && Legacy.AreLinesParallel(sliderLineEquation, otherLineEquation, 0.001))
                                    {
                                        memberType = _members[subIndex].MemberType;

                                        if (Legacy.IsPointOnLine(polyStart, otherLineEquation, 0.5))
                                        {
                                            isSlider = true;
                                        }
                                        else
                                        {
                                            start = _members[subIndex].FindLineEnd(0, false);

                                            end = _members[subIndex].FindLineEnd(1, false);

                                            foundMatch = Legacy.CalcLinePointPoint2(ref otherLineEquation, start, end) > 0;

                                            // Once the other member's second line forms, the
                                            // slider counts as found whether or not its start lies
                                            // on that line. The on-line test only chooses which
                                            // slider line is reported.
                                            if (foundMatch)
                                            {
                                                isSlider = true;

                                                if (!Legacy.IsPointOnLine(polyStart, otherLineEquation, 0.5))
                                                {
                                                    polyStart = _members[index].FindLineEnd(0, true);

                                                    polyEnd = _members[index].FindLineEnd(1, true);
                                                }
                                            }
                                        }

                                        // These outputs are also written for parallel pairs that
                                        // do not qualify, so a false result may still carry line
                                        // ends and a member type.
                                        startPoint = polyStart;

                                        endPoint = polyEnd;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return isSlider;
        }

        /// <summary>
        /// True when any member carries the given part id. Unlike IsOfPart, 0 gets no special
        /// treatment.
        /// </summary>
        public bool IsPartPresent(int partId)
        {
            foreach (var polygon in _members)
            {
                if (polygon.PartId == partId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the input centre is transformed. The derived points, the reference point and the
        /// member polygons stay as they are.
        /// </summary>
        public void Transform(Legacy.TransformationMatrix2 transform)
        {
            _centre = transform.Transform(_centre);
        }

        /// <summary>
        /// Returns the angle of the first Diagonal or LTDiagonal member that is neither vertical
        /// nor horizontal, measured from its first to its last point. When only horizontal chord
        /// members exist, the result is true with angle 0; otherwise it is false with 0.
        /// </summary>
        public bool TryFindAngle(out double angle)
        {
            var result = false;

            var horizontalFound = false;

            angle = 0.0;

            foreach (var polygon in _members)
            {
                if (polygon.MemberType == CutMemberType.LTDiagonal ||
                    polygon.MemberType == CutMemberType.Diagonal)
                {
                    if (!polygon.IsVertical(false))
                    {
                        if (polygon.IsHorizontal())
                        {
                            horizontalFound = true;
                        }
                        else
                        {
                            var end = polygon.Points.Count - 1;

                            Vector2 first = polygon.Points[0];
                            Vector2 second = polygon.Points[end];

                            angle = Legacy.GetLsegAngle(first, second);

                            result = true;

                            break;
                        }
                    }
                }
            }

            if (!result && horizontalFound)
            {
                result = true;

                angle = 0.0;
            }

            return result;
        }

        /// <summary>
        /// Returns the FindLineEnd(…, false) line of a member with the given type. With several
        /// such members the last one wins, because the loop does not stop.
        /// </summary>
        public bool TryFindUpperLine(CutMemberType memberType, out Vector2 bottomChordStart, out Vector2 bottomChordEnd)
        {
            var result = false;

            bottomChordStart = Vector2.Origin;

            bottomChordEnd = Vector2.Origin;

            foreach (var polygon in _members)
            {
                if (polygon.MemberType == memberType)
                {
                    bottomChordStart = polygon.FindLineEnd(0, false);

                    bottomChordEnd = polygon.FindLineEnd(1, false);

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Intersects the FindLineEnd(…, true) lines of the first non-vertical Diagonal member and
        /// the first LTDiagonal member. The result is false, with the origin, when either line is
        /// missing or IntersectLines reports no intersection.
        /// </summary>
        public bool TryFindSettingOutPoint(out Vector2 settingOutPoint)
        {
            var result = false;

            var topChord = new LineEquation2();

            var diagonal = new LineEquation2();

            var topChordFound = false;

            var diagonalFound = false;

            settingOutPoint = Vector2.Origin;

            foreach (var polygon in _members)
            {
                if (polygon.MemberType == CutMemberType.Diagonal && !polygon.IsVertical(false))
                {
                    if (!topChordFound)
                    {
                        var start = polygon.FindLineEnd(0, true);

                        var end = polygon.FindLineEnd(1, true);

                        topChordFound = Legacy.CalcLinePointPoint2(ref topChord, start, end) > 0;
                    }
                }
                else if (polygon.MemberType == CutMemberType.LTDiagonal)
                {
                    if (!diagonalFound)
                    {
                        var start = polygon.FindLineEnd(0, true);

                        var end = polygon.FindLineEnd(1, true);

                        diagonalFound = Legacy.CalcLinePointPoint2(ref diagonal, start, end) > 0;
                    }
                }
            }

            if (diagonalFound && topChordFound)
            {
                if (Legacy.IntersectLines(ref settingOutPoint, topChord, diagonal))
                {
                    result = true;
                }
            }
            else
            {
                settingOutPoint = Vector2.Origin;
            }

            return result;
        }

        /// <summary>
        /// Counts the members that are neither Diagonal nor LTDiagonal, so every other type counts
        /// as a web here.
        /// </summary>
        public int FindNumberOfWebs()
        {
            var num = 0;
            foreach (var poly in _members)
            {
                if (poly.MemberType != CutMemberType.LTDiagonal && poly.MemberType != CutMemberType.Diagonal)
                {
                    num++;
                }
            }

            return num;
        }

        /// <summary>
        /// Stores the scab connector layout and marks the joint as a scab joint.
        /// FindScabConnectionData returns the values as given.
        /// </summary>
        public void InitialiseScabConnectionData(int numberConnectorsinRow, int numberOfRows, double connectorSpacing, double rowSpacing)
        {
            this._isScabJoint = true;
            this._numberOfConnectorsInRow = numberConnectorsinRow;
            this._connectorRowCount = numberOfRows;
            this._connectorSpacing = connectorSpacing;
            this._connectorRowSpacing = rowSpacing;
        }

        public void FindScabConnectionData(out int numberConnectorsinRow, out int numberOfRows, out double connectorSpacing, out double rowSpacing)
        {
            numberConnectorsinRow = this._numberOfConnectorsInRow;
            numberOfRows = this._connectorRowCount;
            connectorSpacing = this._connectorSpacing;
            rowSpacing = this._connectorRowSpacing;
        }

        /// <summary>
        /// Part id 0 matches every joint, including one with no members. Any other id needs a
        /// member with that part.
        /// </summary>
        public bool IsOfPart(int partId)
        {
            var result = false;

            if (partId != 0)
            {
                foreach (var polygon in _members)
                {
                    if (polygon.PartId == partId)
                    {
                        result = true;

                        break;
                    }
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns π/2 unless the joint has exactly two members whose FindLineEnd(…, true) angles
        /// agree within 0.1.
        /// </summary>
        public double FindSpliceAngle()
        {
            var result = Math.PI * 0.5;

            if (this._numberOfMembers == 2 && this._members.Count > 1)
            {
                var polygon1 = this._members[0];
                var polygon2 = this._members[1];

                var start = polygon1.FindLineEnd(0, true);
                var end = polygon1.FindLineEnd(1, true);

                var angle = Legacy.GetLsegAngle(start, end);

                start = polygon2.FindLineEnd(0, true);
                end = polygon2.FindLineEnd(1, true);

                if (Tolerance.IsNearEqual(angle, Legacy.GetLsegAngle(start, end), 0.1))
                {
                    // The first end code minus 1 selects the line end: 0 for end 1, 1 for end 2.
                    // The returned angle runs from that end's true point to its false point on the
                    // first member.
                    var end0 = this._memberEnds[0] - 1;

                    start = polygon1.FindLineEnd(end0, true);
                    end = polygon1.FindLineEnd(end0, false);

                    result = Legacy.GetLsegAngle(start, end);
                }
            }

            return result;
        }

        /// <summary>
        /// Finds another member whose line runs parallel to polygon's (within 0.01) with a Distance
        /// difference under 0.999. It reports that member's joint at the far side: its EndJointId
        /// when its StartJointId is this joint, else its StartJointId. It returns false with -1
        /// when no such member exists or polygon's own line cannot be formed.
        /// </summary>
        public bool TryGetOtherSpliceMemberEndJoint(Member polygon, out int endJoint)
        {
            Member otherMember = null;

            Vector2 polygonPoint1 = polygon.FindLineEnd(0, true);
            Vector2 polygonPoint2 = polygon.FindLineEnd(1, true);

            endJoint = -1;

            var polygonLine = new LineEquation2();
            var otherLine = new LineEquation2();

            var foundLines = false;

            if (Legacy.CalcLinePointPoint2(ref polygonLine, polygonPoint1, polygonPoint2) > 0)
            {
                for (var index = 0; index < this._members.Count && !foundLines; index++)
                {
                    // Members are skipped by reference, so another instance of the same member is
                    // still considered.
                    if ((object)this._members[index] != (object)polygon)
                    {
                        polygonPoint1 = this._members[index].FindLineEnd(0, true);
                        polygonPoint2 = this._members[index].FindLineEnd(1, true);

                        if (Legacy.CalcLinePointPoint2(ref otherLine, polygonPoint1, polygonPoint2) > 0)
                        {
                            if (Legacy.AreLinesParallel(polygonLine, otherLine, 0.01) && Math.Abs(polygonLine.Distance - otherLine.Distance) < 0.999)
                            {
                                var foundJointId = -1;

                                foundLines = true;

                                otherMember = this._members[index];

                                foundJointId = otherMember.StartJointId;

                                if (foundJointId == this._id)
                                {
                                    endJoint = otherMember.EndJointId;
                                }
                                else
                                {
                                    endJoint = foundJointId;
                                }
                            }
                        }
                    }
                }
            }

            return foundLines;
        }

        /// <summary>
        /// Delegates to the fuller overload and discards the priority.
        /// </summary>
        public bool FindPrimaryMember(out string memberId, out CutMemberType memberType, out Member member)
        {
            return this.FindPrimaryMember(out memberId, out memberType, out member, out _);
        }

        /// <summary>
        /// Picks the most important member by fixed priority. 7: non-vertical Diagonal with end
        /// code 0. 6: sloping Diagonal. 5: horizontal Diagonal. 4: non-vertical LTDiagonal. 3:
        /// other LTDiagonal. 2: vertical Diagonal. 1: other horizontal member. 0: other member with
        /// end code 0. Earlier members win ties.
        /// </summary>
        internal bool FindPrimaryMember(out string memberId, out CutMemberType memberType, out Member member, out int priority)
        {
            var found = false;

            memberId = string.Empty;
            memberType = CutMemberType.Unknown;
            member = null;
            priority = -1;

            Member current;
            var currentPriority = -2;
            var testPriority = -1;

            // The scan stops once priority 6 or 7 is held, so a priority-7 member after a
            // priority-6 one is never reached.
            for (int memberIndex = 0; memberIndex < this._members.Count && currentPriority < 6; memberIndex++)
            {
                current = this._members[memberIndex];

                if (current.MemberType == CutMemberType.Diagonal && _memberEnds[memberIndex] == 0 && !current.IsVertical(false))
                {
                    testPriority = 7;
                }
                else if (current.MemberType == CutMemberType.Diagonal && !current.IsVertical(false) && !current.IsHorizontal())
                {
                    testPriority = 6;
                }
                else if (current.MemberType == CutMemberType.Diagonal && !current.IsVertical(false))
                {
                    testPriority = 5;
                }
                else if (current.MemberType == CutMemberType.LTDiagonal && !current.IsVertical(false))
                {
                    testPriority = 4;
                }
                else if (current.MemberType == CutMemberType.LTDiagonal)
                {
                    testPriority = 3;
                }
                else if (current.MemberType == CutMemberType.Diagonal)
                {
                    testPriority = 2;
                }
                else if (current.IsHorizontal())
                {
                    testPriority = 1;
                }
                else if (this._memberEnds[memberIndex] == 0)
                {
                    testPriority = 0;
                }

                // testPriority is not reset for each member, so a member matching no rule keeps
                // the previous value and cannot win. The exception is the very first member: -1
                // beats the starting -2, so it is chosen with priority -1.
                if (testPriority > currentPriority)
                {
                    found = true;

                    currentPriority = testPriority;
                    // A stacked member reports its master member's id when it has one, while
                    // member still refers to the stacked polygon.
                    memberId = current.IsStacked && current.MasterMemberId != null ? current.MasterMemberId : current.Id;
                    memberType = current.MemberType;
                    member = this._members[memberIndex];
                    priority = testPriority;
                }
            }

            return found;
        }

        /// <summary>
        /// True for the six USP styles that the metal-member route of CalculateJointPoints sets.
        /// Splice, which that route can also set, is not among them.
        /// </summary>
        public static bool IsUspJointType(JointType jointType)
        {
            return jointType == JointType.USPEnd
                   || jointType == JointType.USPEndVertical
                   || jointType == JointType.USP
                   || jointType == JointType.USPMultiWeb
                   || jointType == JointType.USPSingleWeb
                   || jointType == JointType.USPVertical;
        }

        /// <summary>
        /// For MultiWeb or VerticalWeb joints of a chord type, takes the first two members of the
        /// joint's type. It succeeds when their first member lines are colinear within the given
        /// tolerances. The outputs may still be set when the result is false.
        /// </summary>
        public bool TryFindJointSpliceChords(out Member member1, out Member member2)
        {
            member1 = null;
            member2 = null;

            if (this._jointStyle == JointType.MultiWeb || this._jointStyle == JointType.VerticalWeb)
            {
                if (this._memberType == CutMemberType.Diagonal || this._memberType == CutMemberType.LTDiagonal)
                {
                    foreach (var geometry in this._members)
                    {
                        if (geometry.MemberType == this._memberType)
                        {
                            if (member1 == null)
                            {
                                member1 = geometry;
                            }
                            else if (member2 == null)
                            {
                                member2 = geometry;
                                break;
                            }
                        }
                    }

                    if (member1 != null && member2 != null)
                    {
                        // Only each member's first member line is compared, built from its segment
                        // start and end.
                        var topline = new LineEquation2(member1.MemberLines[0].Segment.Start, member1.MemberLines[0].Segment.End);
                        var bottomline = new LineEquation2(member2.MemberLines[0].Segment.Start, member2.MemberLines[0].Segment.End);

                        if (Legacy.AreLinesColinear4(topline, bottomline, 0.0001, 0.001))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Works only for Splice chord joints. With exactly two members the answer depends on
        /// position: if memberId matches the first id entry, the second polygon is returned, else
        /// the first. That assumes the id list and the polygon list share order. Otherwise the
        /// first member of the joint's type with a different id is returned.
        /// </summary>
        internal bool TryFindOtherSpliceChordMember(string memberId, out Member otherMember)
        {
            otherMember = null;

            if (this._jointStyle == JointType.Splice)
            {
                if (this._memberType == CutMemberType.Diagonal || this._memberType == CutMemberType.LTDiagonal)
                {
                    if (this._numberOfMembers == 2)
                    {
                        if (string.Compare(this._memberIds[0], memberId, true) == 0)
                        {
                            otherMember = this._members[1];
                        }
                        else
                        {
                            otherMember = this._members[0];
                        }
                    }
                    else
                    {
                        foreach (var geometry in this._members)
                        {
                            // This comparison is case-sensitive, unlike the id lookup in the
                            // two-member case.
                            if (geometry.MemberType == this._memberType && geometry.Id != memberId)
                            {
                                otherMember = geometry;
                                break;
                            }
                        }
                    }
                }
            }

            return otherMember != null;
        }

        /// <summary>
        /// Top focus looks for Diagonal members and any other focus for LTDiagonal. The result is
        /// true only when two are found, taking the first two in list order.
        /// </summary>
        public bool TryFindPlanMembers(PlanFocus planFocus, out Member member1, out Member member2)
        {
            var foundType = planFocus == PlanFocus.Top ? CutMemberType.Diagonal : CutMemberType.LTDiagonal;

            member1 = null;
            member2 = null;

            foreach (var poly in _members)
            {
                if (poly.MemberType == foundType)
                {
                    if (member1 == null)
                    {
                        member1 = poly;
                    }
                    else if (member2 == null)
                    {
                        member2 = poly;
                        break;
                    }
                }
            }

            return member1 != null && member2 != null;
        }

        //
        // Private Methods
        //

        private static Vector2 AverageOfPoints(Vector2 first, Vector2 second)
        {
            var result = (first + second) * 0.5;

            return result;
        }

        /// <summary>
        /// Returns first unless second is strictly higher in Y, so ties give first.
        /// </summary>
        private static Vector2 DefineHigherOfPoints(Vector2 first, Vector2 second)
        {
            var result = first;

            if (first.Y < second.Y)
            {
                result = second;
            }

            return result;
        }

        /// <summary>
        /// Returns first only when it is strictly lower in Y, so ties give second.
        /// </summary>
        private static Vector2 DefineLowerOfPoints(Vector2 first, Vector2 second)
        {
            var result = second;

            if (first.Y < second.Y)
            {
                result = first;
            }

            return result;
        }

        /// <summary>
        /// Refines a MultiWeb or SingleWeb style from member types and orientations and leaves
        /// other styles alone. The checks run in sequence and later ones overwrite earlier results,
        /// except where VerticalWeb, Splice or Haunch return at once. A Wall member overrides
        /// everything that comes before it.
        /// </summary>
        private void CalculateExtendedStyle()
        {
            if (_jointStyle == JointType.MultiWeb || _jointStyle == JointType.SingleWeb)
            {
                // Non-vertical members of both chord types give TopBottom. diagonalsFound tracks
                // LTDiagonal members and diagonal2Found tracks Diagonal members.
                var diagonalsFound = false;

                var diagonal2Found = false;

                for (var index = 0; index < _members.Count; index++)
                {
                    if (!_members[index].IsVertical(false))
                    {
                        if (_members[index].MemberType == CutMemberType.LTDiagonal)
                        {
                            diagonalsFound = true;
                        }
                        else if (_members[index].MemberType == CutMemberType.Diagonal)
                        {
                            diagonal2Found = true;
                        }
                    }
                }

                if (diagonalsFound && diagonal2Found)
                {
                    _jointStyle = JointType.TopBottom;
                }

                // For vertical members: a Diagonal, or an OtherWeb whose id starts with "EV",
                // gives EndVertical. One with end code 0 gives WebWeb. An OtherWeb, or a Slider
                // whose id starts with "ST", gives VerticalWeb and returns, unless EndVertical was
                // already set. Each later vertical can overwrite an earlier result.
                for (var index = 0; index < _members.Count; index++)
                {
                    if (_members[index].IsVertical(false))
                    {
                        if (_members[index].MemberType == CutMemberType.Diagonal ||
                            (_members[index].MemberType == CutMemberType.OtherWeb &&
                             _members[index].Id.StartsWith("EV")))
                        {
                            _jointStyle = JointType.EndVertical;
                        }
                        else if (_memberEnds[index] == 0)
                        {
                            _jointStyle = JointType.WebWeb;
                        }
                        else if (_jointStyle != JointType.EndVertical)
                        {
                            if (_members[index].MemberType == CutMemberType.OtherWeb ||
                                (_members[index].MemberType == CutMemberType.Slider && _members[index].Id.StartsWith("ST")))
                            {
                                _jointStyle = JointType.VerticalWeb;

                                return;
                            }
                        }
                    }
                }

                LineEquation2 endEquation = new LineEquation2();
                LineEquation2 memberEquation = new LineEquation2();
                LineEquation2 firstEndEquation = new LineEquation2();
                LineEquation2 firstMemberEquation = new LineEquation2();
                LineSegment2 firstSegment = new LineSegment2();
                int matches = 0;

                bool foundOverlap = false;

                // Splice test: ending, unstacked chord members are each compared with the first
                // one. A pair whose end lines and whole-member lines are both parallel within
                // 0.001, and whose end segments overlap within 2.0, marks an overlap. Splice needs
                // that overlap and exactly two such members.
                for (var index = 0; index < this._members.Count; index++)
                {
                    var member = _members[index];

                    if (member.MemberType == CutMemberType.LTDiagonal || member.MemberType == CutMemberType.Diagonal)
                    {
                        if (this._memberEnds[index] != 0 && member.IsStacked == false)
                        {
                            // The end segment comes from FindEndPoints for the member's own end
                            // code; the whole-member line runs from its first point to its last
                            // point.
                            member.FindEndPoints(this._memberEnds[index], out Vector2 start, out Vector2 end);

                            if (Legacy.CalcLinePointPoint2(ref endEquation, start, end) > 0)
                            {
                                if (Legacy.CalcLinePointPoint2(ref memberEquation, member.Points[0], member.Points[member.Points.Count - 1]) > 0)
                                {
                                    matches++;

                                    if (matches == 1)
                                    {
                                        firstEndEquation = endEquation;
                                        firstMemberEquation = memberEquation;
                                        firstSegment = new LineSegment2(start, end);
                                    }
                                    else if (Legacy.AreLinesParallel(endEquation, firstEndEquation, 0.001) && Legacy.AreLinesParallel(memberEquation, firstMemberEquation, 0.001) &&
                                        Legacy.LineSegOverlap(new LineSegment2(start, end), firstSegment, 2.0))
                                    {
                                        foundOverlap = true;
                                    }
                                }
                            }

                        }
                    }
                }

                if (foundOverlap && matches == 2)
                {
                    _jointStyle = JointType.Splice;

                    return;
                }

                int diagonalCount = 0;

                // Horizontal ending members. An LTDiagonal turns EndVertical into Nib, and
                // otherwise it is counted. Collar gives Collar. OtherWeb gives HorizontalWeb when
                // any end code is 0 and HorizontalWebEnd otherwise. Every other type gives
                // HorizontalTopChord.
                for (var index = 0; index < _members.Count; index++)
                {
                    if (_members[index].IsHorizontal() && _memberEnds[index] != 0)
                    {
                        switch (_members[index].MemberType)
                        {
                            case CutMemberType.LTDiagonal when _jointStyle == JointType.EndVertical:
                                _jointStyle = JointType.Nib;
                                break;
                            case CutMemberType.LTDiagonal:
                                diagonalCount++;
                                break;
                            case CutMemberType.Collar:
                                _jointStyle = JointType.Collar;
                                break;
                            case CutMemberType.OtherWeb:
                                {
                                    var isNewConnection = true;

                                    foreach (var end in _memberEnds)
                                    {
                                        if (end == 0)
                                        {
                                            isNewConnection = false;
                                            break;
                                        }
                                    }

                                    if (!isNewConnection)
                                    {
                                        _jointStyle = JointType.HorizontalWeb;
                                    }
                                    else
                                    {
                                        _jointStyle = JointType.HorizontalWebEnd;
                                    }

                                    break;
                                }

                            default:
                                _jointStyle = JointType.HorizontalTopChord;
                                break;
                        }
                    }
                }

                // Exactly one counted horizontal LTDiagonal gives TopBottom, overriding whatever
                // the horizontal check set.
                if (diagonalCount == 1)
                {
                    _jointStyle = JointType.TopBottom;
                }

                // Any Wall member overrides the style set so far.
                for (var index = 0; index < _members.Count; index++)
                {
                    if (_members[index].MemberType == CutMemberType.Wall)
                    {
                        _jointStyle = JointType.Wall;

                        break;
                    }
                }

                // HorizontalTopChord becomes Haunch when a sloping Diagonal member is present.
                if (_jointStyle == JointType.HorizontalTopChord)
                {
                    foreach (var polygon in _members)
                    {
                        if (polygon.MemberType == CutMemberType.Diagonal && (!polygon.IsHorizontal()) && (!polygon.IsVertical(false)))
                        {
                            _jointStyle = JointType.Haunch;

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The joint is left of apex when both the left and right points lie strictly left of it,
        /// or when the right point is within 0.1 of the apex X.
        /// </summary>
        private bool IsLeftOfApex(Vector2 apex)
        {
            if (_jointLeftCentreVertical.X < apex.X && _jointRightCentreVertical.X < apex.X)
            {
                return true;
            }

            if (Tolerance.IsNearEqual(_jointRightCentreVertical.X, apex.X, 0.1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The mirror of IsLeftOfApex. When both points lie within 0.1 of the apex X both tests are
        /// true, and TryGetPoint checks the left side first.
        /// </summary>
        private bool IsRightOfApex(Vector2 apex)
        {
            if (_jointLeftCentreVertical.X > apex.X && _jointRightCentreVertical.X > apex.X)
            {
                return true;
            }

            if (Tolerance.IsNearEqual(_jointLeftCentreVertical.X, apex.X, 0.1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the edge of the first member that reports one, or Unknown when none does or
        /// there are no members.
        /// </summary>
        private ExternalEdge DetermineEdge()
        {
            var externalEdge = ExternalEdge.Unknown;

            foreach (var polygon in _members)
            {
                externalEdge = polygon.ExternalEdge;

                if (externalEdge != ExternalEdge.Unknown)
                {
                    break;
                }
            }

            return externalEdge;
        }

        /// <summary>
        /// True when any member is flagged as metal; this flag alone selects the metal route of
        /// CalculateJointPoints.
        /// </summary>
        private bool IsUSPJoint()
        {
            foreach (Member polygon in _members)
            {
                if (polygon.IsMaterialMetal)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts members of exactly the given type; TryGetPoint uses it for its multi-chord
        /// exclusion.
        /// </summary>
        private int FindNumberOfMembers(CutMemberType memberType)
        {
            var num = 0;

            foreach (var polygon in _members)
            {
                if (polygon.MemberType == memberType)
                {
                    num++;
                }
            }

            return num;
        }
        /// <summary>
        /// Labels two side points by their X relative to a reference. For points on opposite sides,
        /// the one with the smaller X gap is closest, and first wins a tie. When both are left of
        /// the reference, the larger X is closest. Otherwise the smaller X is closest.
        /// </summary>
        private void SortXFromPoint(Vector2 firstPoint, Vector2 secondPoint, Vector2 referencePoint, out Vector2 closestPoint, out Vector2 farthestPoint)
        {
            // With reference X 50: points at 20 and 80 tie on gap, so 20 (first) is closest.
            // Points at 10 and 30 give 30, and points at 60 and 90 give 60.
            if ((firstPoint.X < referencePoint.X && secondPoint.X > referencePoint.X) || (firstPoint.X > referencePoint.X && secondPoint.X < referencePoint.X))
            {
                if (Math.Abs(firstPoint.X - referencePoint.X) > Math.Abs(secondPoint.X - referencePoint.X))
                {
                    closestPoint = secondPoint;
                    farthestPoint = firstPoint;
                }
                else
                {
                    closestPoint = firstPoint;
                    farthestPoint = secondPoint;
                }
            }
            else if (firstPoint.X < referencePoint.X)
            {
                if (firstPoint.X < secondPoint.X)
                {
                    farthestPoint = firstPoint;
                    closestPoint = secondPoint;
                }
                else
                {
                    farthestPoint = secondPoint;
                    closestPoint = firstPoint;
                }
            }
            else if (firstPoint.X < secondPoint.X)
            {
                farthestPoint = secondPoint;
                closestPoint = firstPoint;
            }
            else
            {
                farthestPoint = firstPoint;
                closestPoint = secondPoint;
            }
        }

        /// <summary>
        /// Projects an X position onto a chord member's edge line. A vertical line at xDistance is
        /// intersected with the line through FindLineEnd(0, r) and FindLineEnd(1, r), where r is
        /// false for Diagonal and true for LTDiagonal. Other member types, or a line that cannot be
        /// formed, return false with the origin.
        /// </summary>
        private bool FindEdge(double xDistance, Member polygon, out Vector2 edgePoint)
        {
            var result = false;

            var reverse = false;

            edgePoint = Vector2.Origin;

            if (polygon.MemberType == CutMemberType.Diagonal)
            {
                reverse = false;

                result = true;
            }
            else if (polygon.MemberType == CutMemberType.LTDiagonal)
            {
                reverse = true;

                result = true;
            }

            if (result)
            {
                Vector2 end0;
                Vector2 end1;

                var verticalLine = new LineEquation2();
                var edgeLine = new LineEquation2();

                end0 = polygon.FindLineEnd(0, reverse);
                end1 = polygon.FindLineEnd(1, reverse);

                // The return value of IntersectLines is not checked, so edgePoint is whatever that
                // call leaves when the lines do not meet.
                if (Legacy.CalcLinePointPoint2(ref edgeLine, end0, end1) > 0)
                {
                    Legacy.CalcLineVert(ref verticalLine, xDistance);
                    Legacy.IntersectLines(ref edgePoint, verticalLine, edgeLine);
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Intersects the lines of two members; it is used for the profile joint's interior
        /// connection. The FindLineEnd side is chosen from the first member's type (false for
        /// Diagonal, true for LTDiagonal) and used for both members. Other types, or lines that do
        /// not form, give false with the origin.
        /// </summary>
        private bool FindProfileEdge(Member firstPolygon, Member secondPolygon, out Vector2 edgePoint)
        {
            var result = false;

            var isDiagonal = false;

            edgePoint = Vector2.Origin;

            if (firstPolygon.MemberType == CutMemberType.Diagonal)
            {
                isDiagonal = false;

                result = true;
            }
            else if (firstPolygon.MemberType == CutMemberType.LTDiagonal)
            {
                isDiagonal = true;

                result = true;
            }

            if (result)
            {
                Vector2 end0;
                Vector2 end1;

                var firstLine = new LineEquation2();
                var secondLine = new LineEquation2();

                end0 = firstPolygon.FindLineEnd(0, isDiagonal);
                end1 = firstPolygon.FindLineEnd(1, isDiagonal);

                var foundEdge = true;

                if (Legacy.CalcLinePointPoint2(ref firstLine, end0, end1) < 0)
                {
                    foundEdge = false;
                }

                end0 = secondPolygon.FindLineEnd(0, isDiagonal);
                end1 = secondPolygon.FindLineEnd(1, isDiagonal);

                if (Legacy.CalcLinePointPoint2(ref secondLine, end0, end1) < 0)
                {
                    foundEdge = false;
                }

                if (foundEdge)
                {
                    Legacy.IntersectLines(ref edgePoint, firstLine, secondLine);
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// For every id entry with a non-zero end code, collects the end-run vertices of its member
        /// that lie within 5 of the segment from lineStart to lineEnd. As a side effect it folds
        /// the chord types it meets into _memberType. Meeting both Diagonal and LTDiagonal turns it
        /// into MultiChord, which then stays.
        /// </summary>
        private void LocateStandardPoints(Vector2 lineStart, Vector2 lineEnd, out Vector2Collection points)
        {
            points = new Vector2Collection();

            for (var index = 0; index < _memberEnds.Count; index++)
            {
                if (_memberEnds[index] != 0)
                {
                    var name = _memberIds[index];

                    var found = false;

                    Member subjectPolygon = null;

                    for (int ind = 0; ind < _members.Count && !found; ind++)
                    {
                        if (string.Compare(_members[ind].Id, name, true) == 0)
                        {
                            found = true;

                            subjectPolygon = _members[ind];
                        }
                    }

                    if (found)
                    {
                        // A Diagonal meeting an LTDiagonal joint makes MultiChord; otherwise the
                        // Diagonal type is adopted unless MultiChord is already set. The
                        // LTDiagonal check below is the mirror.
                        if (subjectPolygon.MemberType == CutMemberType.Diagonal)
                        {
                            // cater for a mixed members (top and bottom - this is a type other than the collecting type

                            if (_memberType == CutMemberType.LTDiagonal)
                            {
                                _memberType = CutMemberType.MultiChord;
                            }
                            else if (_memberType != CutMemberType.MultiChord)
                            {
                                _memberType = subjectPolygon.MemberType;
                            }
                        }

                        if (subjectPolygon.MemberType == CutMemberType.LTDiagonal)
                        {
                            if (_memberType == CutMemberType.Diagonal)
                            {
                                _memberType = CutMemberType.MultiChord;
                            }
                            else if (_memberType != CutMemberType.MultiChord)
                            {
                                _memberType = subjectPolygon.MemberType;
                            }
                        }

                        var start = 0;
                        var end = 0;

                        // End 1 walks Points[0] up to Points[End0Points − 1].
                        if (_memberEnds[index] == 1)
                        {
                            start = 0;

                            end = subjectPolygon.End0Points;

                            for (var vertex = start; vertex < end; vertex++)
                            {
                                var point = subjectPolygon.Points[vertex];

                                if (Legacy.IsPointOnLseg(point, lineStart, lineEnd, 5))
                                {
                                    points.Add(point);
                                }
                            }
                        }
                        else if (_memberEnds[index] == 2)
                        {
                            // End 2 walks Points[N − 1] down to Points[End0Points].
                            start = 1;

                            end = subjectPolygon.NumberOfPoints - subjectPolygon.End0Points;

                            for (var vertex = start; vertex <= end; vertex++)
                            {
                                var point = subjectPolygon.Points[subjectPolygon.NumberOfPoints - vertex];

                                if (Legacy.IsPointOnLseg(point, lineStart, lineEnd, 5))
                                {
                                    points.Add(point);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the member's two lines as given by FindLineEnd with true (first pair) and with
        /// false (second pair). It always returns true and does not compare edge lengths itself.
        /// </summary>
        private bool FindTwoLongestEdges(Member polygon, out Vector2 lowLineStart, out Vector2 lowLineEnd,
                                            out Vector2 upperLineStart, out Vector2 upperLineEnd)
        {
            lowLineStart = polygon.FindLineEnd(0, true);

            lowLineEnd = polygon.FindLineEnd(1, true);

            upperLineStart = polygon.FindLineEnd(0, false);

            upperLineEnd = polygon.FindLineEnd(1, false);

            return true;
        }

        /// <summary>
        /// Finds which of the member's two lines another member touches. The first other member
        /// with a non-zero end code and one of the listed types that touches a line decides, and
        /// the FindLineEnd(…, false) line is tested before the true-side line. The method also
        /// records whether SideArchHeel and Slider members are present.
        /// </summary>
        private bool TestValidEdge(Member polygon, out Vector2 startPoint, out Vector2 endPoint, out bool isSAHeelFound)
        {
            bool found;
            bool ledgerBoardFound;
            Vector2 cornerPoint1, cornerPoint2, cornerPoint3, cornerPoint4;

            found = false;
            startPoint = new Vector2();
            endPoint = new Vector2();
            isSAHeelFound = false;
            ledgerBoardFound = false;

            FindTwoLongestEdges(polygon, out cornerPoint1, out cornerPoint2, out cornerPoint3, out cornerPoint4);

            for (var index = 0; index < this._members.Count; index++)
            {
                Member member = this._members[index];

                if (member != null)
                {
                    // The !found term ends touch testing after the first hit, but the type flags
                    // below still look at every member.
                    if ((object)member != (object)polygon && !found && _memberEnds[index] != 0)
                    {
                        if (member.MemberType == CutMemberType.Diagonal ||
                            member.MemberType == CutMemberType.LTDiagonal ||
                            member.MemberType == CutMemberType.OtherWeb ||
                            member.MemberType == CutMemberType.Wall ||
                            member.MemberType == CutMemberType.Collar ||
                            member.MemberType == CutMemberType.Slider ||
                            member.MemberType == CutMemberType.Lattice)
                        {
                            if (member.IsTouchingLineSegment(cornerPoint3, cornerPoint4, -1))
                            {
                                found = true;
                                startPoint = cornerPoint3;
                                endPoint = cornerPoint4;
                            }
                            else if (member.IsTouchingLineSegment(cornerPoint1, cornerPoint2, -1))
                            {
                                found = true;
                                startPoint = cornerPoint1;
                                endPoint = cornerPoint2;
                            }
                        }
                    }

                    if (member.MemberType == CutMemberType.SideArchHeel)
                    {
                        isSAHeelFound = true;
                    }
                    else if (member.MemberType == CutMemberType.Slider)
                    {
                        ledgerBoardFound = true;
                    }
                }
            }

            // When no line is touched, the SideArchHeel flag is replaced by the Slider flag, so
            // isSAHeelFound then means a Slider is present.
            if (!found)
            {
                isSAHeelFound = ledgerBoardFound;
            }

            return found;
        }

        /// <summary>
        /// From points on a joint edge, picks the index of the point nearest apex (shortestIndex)
        /// and of the farthest (longestIndex). Empty input gives -1 for both. The result is always
        /// true, so callers must check the count before indexing.
        /// </summary>
        private bool FindExtremeJointEdges(Vector2Collection points, Vector2 apex, out int shortestIndex, out int longestIndex)
        {
            var found = true;

            var first = true;

            shortestIndex = -1;

            longestIndex = -1;

            double longest = -1.0;

            double shortest = -1.0;

            double difference = -1.0;

            var eitherSideX = false;

            var eitherSideY = false;

            // eitherSideX records a point left of apex and eitherSideY a point right of it.
            foreach (var point in points)
            {
                if (point.X < apex.X)
                {
                    eitherSideX = true;
                }

                if (point.X > apex.X)
                {
                    eitherSideY = true;
                }
            }

            // With points on both sides of apex, shortestIndex becomes the smallest X and
            // longestIndex the largest. The variable max ends up holding the smallest X and min
            // the largest.
            if (eitherSideX && eitherSideY)
            {
                var max = 0.0;
                var min = 0.0;

                // This simple point is not extreme in any direction so use the max and min X values.

                for (var index = 0; index < points.Count; index++)
                {
                    if (first)
                    {
                        max = points[index].X;

                        min = max;

                        shortestIndex = index;

                        longestIndex = index;

                        first = false;
                    }
                    else
                    {
                        var d = points[index].X;

                        if (d < max)
                        {
                            max = d;

                            shortestIndex = index;
                        }

                        if (d > min)
                        {
                            min = d;

                            longestIndex = index;
                        }
                    }
                }
            }
            else
            {
                // Otherwise distance is measured along one axis only. If every point has the same
                // X as its predecessor within 0.1, the Y gaps are used, else the X gaps.
                var horizontalCase = true;
                var predicateDone = true;
                var previous = new Vector2();

                foreach (var point in points)
                {
                    if (predicateDone)
                    {
                        predicateDone = false;
                    }
                    else if (horizontalCase)
                    {
                        if (!Tolerance.IsNearEqual(point.X, previous.X, 0.1))
                        {
                            horizontalCase = false;
                        }
                    }

                    previous = point;
                }

                for (var index = 0; index < points.Count; index++)
                {
                    var newApex = apex;

                    // Example on the X axis: with apex X 100 and points at X 40 and 70, the gaps
                    // are 60 and 30, so longestIndex is 0 and shortestIndex is 1.
                    if (horizontalCase)
                    {
                        newApex.X = 0;
                    }
                    else
                    {
                        newApex.Y = 0;
                    }

                    var newPoint = points[index];

                    if (horizontalCase)
                    {
                        newPoint.X = 0;
                    }
                    else
                    {
                        newPoint.Y = 0;
                    }

                    difference = Legacy.GetDistPointPoint(newPoint, newApex);

                    if (first)
                    {
                        shortest = difference;

                        longest = difference;

                        shortestIndex = index;

                        longestIndex = index;

                        first = false;
                    }
                    else
                    {
                        if (Math.Abs(difference) > Math.Abs(longest))
                        {
                            longest = difference;

                            longestIndex = index;
                        }

                        if (Math.Abs(difference) < Math.Abs(shortest))
                        {
                            shortest = difference;

                            shortestIndex = index;
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Sets the points for a joint whose primary member is a web. It considers OtherWeb members
        /// and Sliders whose ids start with "ST". The last horizontal one with a non-zero end code
        /// gives the centre, interior and exterior, or failing that the last vertical one. With
        /// neither, _foundPoints goes false and the caller's fallback puts everything on the
        /// centre.
        /// </summary>
        private void CalculatePrimaryWebPoints(Vector2 apex)
        {
            Member horizontalPoly = null;

            Member verticalPoly = null;

            int horizontalEnd = -1;

            int verticalEnd = -1;

            for (var index = 0; index < _members.Count; index++)
            {
                Member polygon = _members[index];

                // Later members overwrite earlier ones in both slots, because the loop does not
                // stop.
                if (polygon.MemberType == CutMemberType.OtherWeb ||
                    (polygon.MemberType == CutMemberType.Slider && polygon.Id.StartsWith("ST")))
                {
                    if (polygon.IsHorizontal())
                    {
                        int end = _memberEnds[index];

                        if (end != 0)
                        {
                            horizontalPoly = polygon;
                            horizontalEnd = end;
                        }
                    }
                    else if (polygon.IsVertical(false))
                    {
                        verticalPoly = polygon;
                        verticalEnd = _memberEnds[index];
                    }
                }
            }

            _foundPoints = true;
            if (horizontalPoly != null)
            {
                _jointCentre = FindCentreOfPolygonEnd(horizontalPoly, horizontalEnd);

                _jointInterior = horizontalPoly.FindInteriorSidePoint(horizontalEnd, apex);
                _jointExterior = horizontalPoly.GetExteriorSide(horizontalEnd, apex);

                _jointInteriorConnection = _jointInterior;
                _jointExteriorConnection = _jointExterior;
            }
            else if (verticalPoly != null)
            {
                _jointCentre = FindCentreOfPolygonEnd(verticalPoly, verticalEnd);

                _jointInterior = verticalPoly.FindInteriorSidePoint(verticalEnd, apex);
                _jointExterior = verticalPoly.GetExteriorSide(verticalEnd, apex);

                _jointInteriorConnection = _jointInterior;
                _jointExteriorConnection = _jointExterior;
            }
            else
            {
                _foundPoints = false;
            }

            // The vertical member, when present, also supplies left and right, ordered by X.
            // Otherwise both go to the centre.
            if (verticalPoly != null)
            {
                var left = verticalPoly.FindInteriorSidePoint(verticalEnd, apex);
                var right = verticalPoly.GetExteriorSide(verticalEnd, apex);

                if (left.X < right.X)
                {
                    _jointLeftCentreVertical = left;
                    _jointRightCentreVertical = right;
                }
                else
                {
                    _jointLeftCentreVertical = right;
                    _jointRightCentreVertical = left;
                }
            }
            else
            {
                _jointLeftCentreVertical = _jointCentre;
                _jointRightCentreVertical = _jointCentre;
            }
        }

        /// <summary>
        /// Midpoint of the first and last point of an end run. With N = 8 and End0Points = 3, end 1
        /// averages Points[0] and Points[2], and any other code averages Points[3] and Points[7].
        /// </summary>
        private Vector2 FindCentreOfPolygonEnd(Member polygon, int horizontalEnd)
        {
            Vector2 start;
            Vector2 end;

            if (horizontalEnd == 1)
            {
                start = polygon.Points[0];
                end = polygon.Points[polygon.End0Points - 1];
            }
            else
            {
                start = polygon.Points[(polygon.End0Points)];
                end = polygon.Points[polygon.NumberOfPoints - 1];
            }

            return (start + end) / 2.0;
        }

        /// <summary>
        /// Applies only with more than two members. The stacked members' FindLineEnd(…, true) lines
        /// are compared pairwise, and two lines parallel within 0.01 with a Distance difference
        /// under 0.999 make a stack splice. On success it also sets the style to StackSplice and
        /// the member type to the first member's type.
        /// </summary>
        private bool IsStackSpliceJoint()
        {
            var result = false;

            if (_numberOfMembers > 2)
            {
                var previousEquations = new List<LineEquation2>();

                var lineEquation = new LineEquation2();

                Vector2 start;
                Vector2 end;
                var foundLines = false;
                foreach (var member in _members)
                {
                    // Only stacked members take part, so unstacked members never form a stack
                    // splice.
                    if (member.IsStacked)
                    {
                        start = member.FindLineEnd(0, true);
                        end = member.FindLineEnd(1, true);

                        if (Legacy.CalcLinePointPoint2(ref lineEquation, start, end) > 0)
                        {
                            foreach (var equation in previousEquations)
                            {
                                if (Legacy.AreLinesParallel(lineEquation, equation, 0.01)
                                        && Math.Abs(lineEquation.Distance - equation.Distance) < 0.999)
                                {
                                    foundLines = true;
                                }
                            }

                            if (foundLines)
                            {
                                break;
                            }

                            // Only a formed line that matched no earlier line is stored for later
                            // comparison.
                            previousEquations.Add(lineEquation);
                        }
                    }
                }

                if (foundLines)
                {
                    result = true;
                    this._jointStyle = JointType.StackSplice;
                    this._memberType = this._members[0].MemberType;
                }
            }

            return result;
        }

        /// <summary>
        /// End 1 covers indices below End0Points. Every other code, including 0, covers End0Points
        /// and above.
        /// </summary>
        private bool IsValidPointIndex(int pointIndex, Member memberPolygon, int memberEndType)
        {
            if (memberEndType == 1)
            {
                return pointIndex < memberPolygon.End0Points;
            }

            return pointIndex >= memberPolygon.End0Points;
        }

        /// <summary>
        /// Gives text such as "Joint 5 (Diagonal, Splice)"; the D format prints a negative id with
        /// its sign.
        /// </summary>
        public override string ToString()
        {
            return $"Joint {_id:D} ({_memberType}, {_jointStyle})";
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: the lists are new, but the Member objects are shared (see the copy
        /// constructor).
        /// </summary>
        public object Clone()
        {
            return new Joint(this);
        }

        #endregion

        #region ILoggable Members

        /// <summary>
        /// Two-digit id formatted with the invariant culture: id 5 gives "#05", and an
        /// uninitialised joint gives "#-01".
        /// </summary>
        public string LogId
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "#{0:D2}", this._id);
            }
        }

        public string ObjectType
        {
            get
            {
                return "Joint";
            }
        }

        /// <summary>
        /// Writes the whole state in a fixed order. The member block is left out when there are no
        /// members, and the bearing rectangle is written even for joints that are not bearing
        /// joints.
        /// </summary>
        public void DumpState(Log output)
        {
            output.WriteIntField("Connecting Member Count", this._numberOfMembers);

            output.WriteBoolField("Points Found", this._foundPoints);

            if (this._members != null && this._members.Count > 0)
            {
                output.WriteLine("BEGIN Members at Joint");

                var index = 1;

                foreach (var polygon in this._members)
                {
                    // Members are numbered from 1 in list order.
                    output.WriteLine("\t#{0:D}: {1}", index++, polygon.Id);
                }

                output.WriteLine("END Members at Joint");
            }

            output.WriteCollection("Member Names", string.Empty, this._memberIds);

            output.WriteCollection("Member Ends", string.Empty, this._memberEnds);

            output.WriteEnumField("Member Type", this._memberType);

            output.WriteEnumField("Joint Style", this._jointStyle);

            output.WritePositionField("Centre", this._centre);

            output.WritePositionField("Reference", this._reference);

            output.WriteBoolField("Is Profile Joint", this._isProfileJoint);

            output.WriteBoolField("Is Fake Joint", this._isFake);

            output.WritePositionField("Joint Centre", this._jointCentre);

            output.WritePositionField("Joint Interior", this._jointInterior);

            output.WritePositionField("Joint Exterior", this._jointExterior);

            output.WritePositionField("Interior Connection", this._jointInteriorConnection);

            output.WritePositionField("Exterior Connection", this._jointExteriorConnection);

            output.WritePositionField("Left Centre Vertical", this._jointLeftCentreVertical);

            output.WritePositionField("Right Centre Vertical", this._jointRightCentreVertical);

            output.WriteRectangleField("Bearing", this._bearingBounds);

            output.WriteBoolField("Is Bearing Joint", this._isBearingJoint);

            output.WriteBoolField("Is Scab Joint", this._isScabJoint);

            output.WriteIntField("Connectors in Row", this._numberOfConnectorsInRow);

            output.WriteIntField("Connector Row Count", this._connectorRowCount);

            output.WriteDistanceField("Connector Spacing", this._connectorSpacing);

            output.WriteDistanceField("Connector Row Spacing", this._connectorRowSpacing);
        }
        #endregion
        /// <summary>
        /// Lightweight IJoint built from raw joint data. The id and end lists are stored by
        /// reference, not copied, and the reference point starts equal to the centre.
        /// </summary>
        internal class AutoGeneratedJoint : FrameImageHelper.FrameData.IJoint
        {
            public AutoGeneratedJoint(int id, List<string> memberIds, List<int> memberEnds, Vector2 centre)
            {
                // Later changes to the caller's lists show through MemberEnds and Descriptions,
                // because the lists are stored by reference.
                this.Id = id;
                this.Centre = centre;
                this.ReferencePoint = centre;

                this.MemberEnds = memberEnds;
                this.Descriptions = memberIds;
            }

            public int Id { get; private set; }

            public Vector2 Centre { get; private set; }

            public Vector2 ReferencePoint { get; private set; }

            public ICollection<int> MemberEnds { get; private set; }

            public ICollection<string> Descriptions { get; private set; }
        }
    }
}
