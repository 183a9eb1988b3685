/*
 * Describes the 2D section of a truss as two chord profiles and bearing polygons, along with a
 * running bounding box in X and Z and reference positions for the walls and the bottom. The
 * list-based constructor builds each chord profile from paired inner and outer segments, widening
 * the box as it goes. It then widens the box by the bearing corners and reads the references from
 * the ends of the outer bottom chord segments. SetTopChordDepth and SetBottomChordDepth rebuild an
 * inner line by offsetting the stored outer segments through CalculateProfileSegments and then
 * running BuildProfile again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Serialization;

namespace Daldaren.Shared
{
    [Serializable]
    public class AtticTrussProfile : Daldaren.Interfaces.IPersist, ISerializable
    {
        /// <summary>
        /// Point Y values are stored here as Z. The box only grows, since every update takes a Min
        /// or a Max against the current value.
        /// </summary>
        private float _minX, _minZ, _maxX, _maxZ;
        private PointProfile _topChordProfile;
        private PointProfile _bottomChordProfile;
        private Polygon4[] _bearings;
        private Matrix3D _toWorld;
        private float _leftWallRef;
        private float _rightWallRef;
        private float _bottomRef;
        private LineSeg[] _outerTCSegs;
        private LineSeg[] _outerBCSegs;

        public float MinX {
            get {
                return _minX;
            }
        }
        public float MinZ {
            get {
                return _minZ;
            }
        }
        public float MaxX {
            get {
                return _maxX;
            }
        }
        public float MaxZ {
            get {
                return _maxZ;
            }
        }

        public PointProfile TopChordProfile {
            get {
                return _topChordProfile;
            }
        }
        public PointProfile BottomChordProfile {
            get {
                return _bottomChordProfile;
            }
        }
        public Polygon4[] Bearings {
            get {
                return _bearings;
            }
        }
        /// <summary>
        /// The array-based constructor never sets _toWorld, so callers get a fresh Matrix3D here
        /// instead of null, and each such call returns a new instance.
        /// </summary>
        public Matrix3D ToWorld {
            get {
                if (_toWorld == null) {
                    return new Matrix3D();
                }
                return _toWorld;
            }
        }
        public float LeftWallReference {
            get {
                return _leftWallRef;
            }
        }
        public float RightWallReference {
            get {
                return _rightWallRef;
            }
            set {
                _rightWallRef = value;
            }
        }
        public float BottomReference {
            get {
                return _bottomRef;
            }
        }
        public LineSeg[] OuterTCSegs {
            get {
                return _outerTCSegs;
            }
        }
        public LineSeg[] OuterBCSegs {
            get {
                return _outerBCSegs;
            }
        }

        public AtticTrussProfile(float minX, float minZ, float maxX, float maxZ, LineSeg[] outerTCSegs, LineSeg[] outerBCSegs, PointProfile topChordProfile, PointProfile bottomChordProfile, Polygon4[] bearings, float leftWallRef, float rightWallRef, float bottomRef) {
            _minX = minX;
            _minZ = minZ;
            _maxX = maxX;
            _maxZ = maxZ;
            _topChordProfile = topChordProfile;
            _bottomChordProfile = bottomChordProfile;
            _bearings = bearings;
            _leftWallRef = leftWallRef;
            _rightWallRef = rightWallRef;
            _bottomRef = bottomRef;
            _outerTCSegs = outerTCSegs;
            _outerBCSegs = outerBCSegs;
        }

        public AtticTrussProfile(List<LineSeg> outerTCSegs, List<LineSeg> innerTCSegs, List<LineSeg> outerBCSegs, List<LineSeg> innerBCSegs, List<Polygon4> bearings, Matrix3D toWorld) {
            // Seeding each bound with the opposite extreme makes the first Min or Max adopt the
            // first real coordinate.
            _minX = float.MaxValue; _minZ = float.MaxValue; _maxX = float.MinValue; _maxZ = float.MinValue;

            _outerTCSegs = outerTCSegs.ToArray();
            _outerBCSegs = outerBCSegs.ToArray();

            // Both profiles widen the same ref box, so after these two calls it covers the points
            // of both chords.
            _topChordProfile = BuildProfile(innerTCSegs, outerTCSegs, ref _minX, ref _minZ, ref _maxX, ref _maxZ);
            _bottomChordProfile = BuildProfile(innerBCSegs, outerBCSegs, ref _minX, ref _minZ, ref _maxX, ref _maxZ);

            _bearings = bearings.ToArray();
            _toWorld = toWorld;

            // bbox pelite
            foreach (Polygon4 poly in _bearings) {
                FPoint p0 = poly[0];
                FPoint p1 = poly[1];
                FPoint p2 = poly[2];
                FPoint p3 = poly[3];
                _minX = Math.Min(_minX, Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X)));
                _minZ = Math.Min(_minZ, Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y)));
                _maxX = Math.Max(_maxX, Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X)));
                _maxZ = Math.Max(_maxZ, Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y)));
            }

            // outerBCSegs must hold at least one segment. The first start and the last end give
            // the wall references, and the higher of their Y values gives the bottom reference.
            // For example, a start of (0, 2) and an end of (10, 3) give left 0, right 10 and
            // bottom 3.
            FPoint sP = outerBCSegs[0].StartPoint;
            FPoint eP = outerBCSegs[outerBCSegs.Count - 1].EndPoint;
            _bottomRef = Math.Max(sP.Y, eP.Y);
            _leftWallRef = sP.X;
            _rightWallRef = eP.X;
        }

        public void SetTopChordDepth(float chordDepth)
        {
            // The outer segments are offset by +chordDepth to get the inner line. The rebuilt
            // profile only widens the box, so the box may stay larger than a shallower new depth
            // needs.
            List<LineSeg> segs = CalculateProfileSegments(new List<LineSeg>(_outerTCSegs), chordDepth, +1);
            _topChordProfile = BuildProfile(segs, new List<LineSeg>(_outerTCSegs), ref _minX, ref _minZ, ref _maxX, ref _maxZ);
        }

        public void SetBottomChordDepth(float chordDepth)
        {
            // Uses sign -1, the opposite offset direction to the top chord. It therefore skips the
            // end clipping, which CalculateProfileSegments applies only for a positive sign.
            List<LineSeg> segs = CalculateProfileSegments(new List<LineSeg>(_outerBCSegs), chordDepth, -1);
            _bottomChordProfile = BuildProfile(segs, new List<LineSeg>(_outerBCSegs), ref _minX, ref _minZ, ref _maxX, ref _maxZ);
        }

        /// <summary>
        /// Returns one offset segment per input, in the same order. segs must not be empty when
        /// sign is positive, since element 0 is read.
        /// </summary>
        public static List<LineSeg> CalculateProfileSegments(List<LineSeg> segs, float chordDepth, int sign)
        {
            List<LineSeg> profileSegs = new List<LineSeg>();
            foreach (LineSeg seg in segs)
            {
                LineSeg profileSeg = seg.ParallelVectorDis(sign * chordDepth);
                profileSegs.Add(profileSeg);
            }
            // Neighbours are mitered pair by pair, so an inner segment can be adjusted by two
            // miters: one shared with the segment before it and one with the segment after it.
            for (int i = 1; i < segs.Count; i++)
            {
                MiterSegments(segs[i - 1], profileSegs[i - 1], segs[i], profileSegs[i]);
            }
            // Offsetting can push the first and last segments past the original outer ends in X.
            // When the offset segment spans the original end X, it is cut back there; otherwise it
            // is left as it is.
            if (sign > 0)
            {
                if (profileSegs[0].StartPoint.X < segs[0].StartPoint.X)
                {
                    float x = segs[0].StartPoint.X;
                    float y;
                    if (IntersectVerticalLine(profileSegs[0], x, out y)) {
                        profileSegs[0] = new LineSeg(new FPoint(x, y), profileSegs[0].EndPoint);
                    }
                }
                int iLast = segs.Count - 1;
                if (profileSegs[iLast].EndPoint.X > segs[iLast].EndPoint.X)
                {
                    float x = segs[iLast].EndPoint.X;
                    float y;
                    if (IntersectVerticalLine(profileSegs[iLast], x, out y)) {
                        profileSegs[iLast] = new LineSeg(profileSegs[iLast].StartPoint, new FPoint(x, y));
                    }
                }
            }
            return profileSegs;
        }

        /// <summary>
        /// Builds a miter line from two original segments and their offsets, then moves the chosen
        /// endpoint of all four segments onto it. When no miter line is found, all four are left
        /// unchanged.
        /// </summary>
        private static void MiterSegments(LineSeg seg1A, LineSeg seg1B, LineSeg seg2A, LineSeg seg2B) {
            int iIntersect11, iIntersect22;
            LineEq seg1AEq = new LineEq(seg1A);
            LineEq seg1BEq = new LineEq(seg1B);
            LineEq seg2AEq = new LineEq(seg2A);
            LineEq seg2BEq = new LineEq(seg2B);
            LineEq miterLineD = GlobalGeometry.CalculateMiterLine(seg1A, seg1AEq, seg1BEq, seg2A, seg2AEq, seg2BEq, out iIntersect11, out iIntersect22);
            if (miterLineD != null) {
                seg1A[iIntersect11] = seg1AEq.Intersect(miterLineD);
                seg1B[iIntersect11] = seg1BEq.Intersect(miterLineD);
                seg2A[iIntersect22] = seg2AEq.Intersect(miterLineD);
                seg2B[iIntersect22] = seg2BEq.Intersect(miterLineD);
            }
        }

        /// <summary>
        /// Interpolates y linearly at x along the segment. For example, (0, 0) to (4, 2) at x = 1
        /// gives y = 0.5.
        /// </summary>
        private static bool IntersectVerticalLine(LineSeg lineSeg, float x, out float y)
        {
            FPoint p0 = lineSeg.StartPoint;
            FPoint p1 = lineSeg.EndPoint;
            // Fails for a vertical segment or for an x outside the segment's X span, whichever way
            // the segment runs. The midpoint Y is still written to y so the out value is set.
            if (p0.X == p1.X || p0.X < p1.X && (x < p0.X || p1.X < x) || p0.X > p1.X && (x < p1.X || p0.X < x)) {
                y = (p0.Y + p1.Y) / 2f;
                return false;
            }
            y = p0.Y + (x - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
            return true;
        }

        /// <summary>
        /// Pairs inside and outside segments by index, up to the length of the shorter list. Each
        /// pair makes one closed area polygon, and both lines are collected as point polygons. The
        /// ref bounds are widened, never reset.
        /// </summary>
        private static PointProfile BuildProfile(List<LineSeg> insideSegs, List<LineSeg> outsideSegs, ref float minX, ref float minZ, ref float maxX, ref float maxZ)
        {
            int iCount = Math.Min(insideSegs.Count, outsideSegs.Count);
            PolygonN[] area = new PolygonN[iCount];
            FPointArray insidePoints = new FPointArray();
            FPointArray outsidePoints = new FPointArray();
            FPoint pInside = new FPoint(float.MinValue, float.MinValue);
            FPoint pOutside = new FPoint(float.MinValue, float.MinValue);
            for (int i = 0; i < iCount; i++)
            {
                LineSeg insideSeg = insideSegs[i];
                LineSeg outsideSeg = outsideSegs[i];
                FPoint p = insideSeg.StartPoint;
                FPoint q = outsideSeg.StartPoint;
                minX = Math.Min(minX, Math.Min(p.X, q.X));
                minZ = Math.Min(minZ, Math.Min(p.Y, q.Y));
                maxX = Math.Max(maxX, Math.Max(p.X, q.X));
                maxZ = Math.Max(maxZ, Math.Max(p.Y, q.Y));
                // The polygon runs inside start, inside end, outside end, outside start, and back
                // to the inside start.
                area[i] = new PolygonN(p, insideSeg.EndPoint, outsideSeg.EndPoint, new FPoint[] { q, p });
                // A start equal to the previous end is skipped, so joined segments add their
                // shared point once. The first start always passes against the float.MinValue
                // sentinel.
                if (pInside.X - p.X != 0 || pInside.Y - p.Y != 0) {
                    insidePoints.AddUnique(p);
                }
                pInside = insideSeg.EndPoint;
                insidePoints.AddUnique(pInside);
                if (pOutside.X - q.X != 0 || pOutside.Y - q.Y != 0) {
                    outsidePoints.AddUnique(q);
                }
                pOutside = outsideSeg.EndPoint;
                outsidePoints.AddUnique(pOutside);
            }
            // Inside the loop only starts reach the box, and here the final ends are added. With
            // no pairs, the MinValue sentinels themselves are folded into the box.
            minX = Math.Min(minX, Math.Min(pInside.X, pOutside.X));
            minZ = Math.Min(minZ, Math.Min(pInside.Y, pOutside.Y));
            maxX = Math.Max(maxX, Math.Max(pInside.X, pOutside.X));
            maxZ = Math.Max(maxZ, Math.Max(pInside.Y, pOutside.Y));
            return new PointProfile(new PolygonN(insidePoints), new PolygonN(outsidePoints), area);
        }

        #region Serialize / DeSerialize

        /// <summary>
        /// Runtime deserialization constructor; restoring the fields is handed to
        /// SerializeHelper.DataIn.
        /// </summary>
        private AtticTrussProfile(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
