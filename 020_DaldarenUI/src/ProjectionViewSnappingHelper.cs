/*
 * Turns a mouse position in a projection view into a 3D world point, snapping either to nearby
 * grip points or to features of the primitive under the cursor. GetSnapPoint collects candidate
 * snap points from the hit primitive's closest face: its centre, its vertices, its edge midpoints
 * and its edge crossings with other hit primitives. Each candidate is projected to screen, and the
 * nearest one is taken if it lies within the squared pixel tolerance or if the cursor forces
 * snapping. The chosen or raw screen point is then cast as a ray into the scene and resolved
 * against the input plane or the face's own plane. When ortho mode is on and the constraint
 * surface holds input points, the result is then bent to a 45-degree step. All projection goes
 * through the parent view's renderer, and snap settings are read from the view router on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    /// <summary>
    /// This class provides several helper methods and services for the ProjectionView class to support 3D model definition and editing.
    /// </summary>
    class ProjectionViewSnappingHelper
    {
        /// <summary>
        /// The view whose renderer projects and unprojects points, whose interactive cursor
        /// receives the snap type and whose router supplies the snap settings; it is set once in
        /// the constructor and is never null.
        /// </summary>
        private ProjectionView parentView;

        /// <summary>
        /// Snap radius in pixels, stored squared so that distance checks need no square root;
        /// setting 10 stores 100, and reading back truncates the root, so the default reads as 25.
        /// </summary>
        public int PixelSnapTol
        {
            get { return (int)Math.Sqrt(snapTolSq); }
            set { snapTolSq = value * value; }
        }
        /// <summary>
        /// Squared pixel tolerance used by GetSnapPoint, 625 for the default 25 pixels; grip
        /// picking ignores it and uses its own fixed 10-pixel radius.
        /// </summary>
        private int snapTolSq = 25 * 25;

        public ProjectionViewSnappingHelper(ProjectionView projectionView)
        {
            if (projectionView == null)
            {
                throw new ArgumentNullException("projectionView", "Must specify valid ProjectionView instance.");
            }
            parentView = projectionView;
        }

        /// <summary>
        /// Test for the index of the grip point under the given mouse point
        /// </summary>
        /// <param name="mousePt"></param>
        /// <param name="gripPoints"></param>
        /// <param name="gripPointIndex"></param>
        /// <returns></returns>
        public bool GetGripPoint(PointF mousePt, List<Vector3DStruct> gripPoints, out int gripPointIndex)
        {
            bool gripPtFound = false; gripPointIndex = -1;

            // Grip points are projected to screen so the test runs in pixels, and the nearest one
            // is accepted only if its squared distance is under 100: a point 9 pixels away passes,
            // one 10 pixels away does not. An empty list yields index -1 and false.
            PointF[] screenPoints = ProjectWorldPoints(gripPoints);
            int screenPtIndex = FindNearestPoint(screenPoints, mousePt);
            if (screenPtIndex > -1 && Vector2DStruct.DistanceSq(screenPoints[screenPtIndex], mousePt) < 10 * 10)
            {
                gripPointIndex = screenPtIndex;
                gripPtFound = true;
            }
            return gripPtFound;
        }

        /// <summary>
        /// Find the nearest point in the given list of points to the given point
        /// </summary>
        /// <param name="screenPts"></param>
        /// <param name="mousePt"></param>
        /// <returns></returns>
        private static int FindNearestPoint(PointF[] screenPts, PointF mousePt)
        {
            // Linear scan that keeps the smallest squared distance seen; the strict less-than
            // means the first of equally near points wins, and an empty array returns -1.
            int ptIndex = -1;
            float distSq = float.MaxValue;
            for (int idx = 0; idx < screenPts.Length; idx++)
            {
                float ptDistSq = Vector2DStruct.DistanceSq(screenPts[idx], mousePt);
                if (ptDistSq < distSq)
                {
                    ptIndex = idx; distSq = ptDistSq;
                }
            }
            return ptIndex;
        }

        /// <summary>
        /// Project the world points provided to the current view
        /// </summary>
        /// <param name="worldPoints"></param>
        /// <returns></returns>
        private PointF[] ProjectWorldPoints(List<Vector3DStruct> worldPoints)
        {
            // The output keeps the input order, so an index found among the screen points is also
            // the index into the world point list.
            PointF[] screenPoints = new PointF[worldPoints.Count];
            for (int idx = 0; idx < worldPoints.Count; idx++)
            {
                screenPoints[idx] = parentView.RendererTypeEx.Project(worldPoints[idx]);
            }
            return screenPoints;
        }

        /// <summary>
        /// Resolves the world point for the mouse position, optionally snapped to a feature of the
        /// hit primitive and then constrained to a plane and, in ortho mode, to a 45-degree
        /// direction.
        /// </summary>
        public Vector3DStruct GetSnapPoint(PointF mousePt, Primitive3DHitTestDetail primitiveDetail, Plane3DStruct inputPlane, bool surfaceLocked, List<Primitive3DHitTestDetail> allHitPrimitives = null)
        {
            Vector3DStruct snapWorldPoint = Vector3DStruct.Empty;

            bool snapped = false;
            // The cursor's snap type is cleared first and set only when a feature snap is taken,
            // so after a miss the cursor shows None.
            parentView.InteractiveCursor.SnapTypeCursor = Primitive.SnapType.None;
            // Feature snapping needs a hit primitive with a valid closest face; otherwise the code
            // goes straight to plane resolution with snapped still false.
            if (primitiveDetail != null && primitiveDetail.Primitive != null && primitiveDetail.ClosestFace != null && primitiveDetail.ClosestFace.IsFaceValid)
            {
                var snapPoints = GetPrimitiveSnapPoints(primitiveDetail, allHitPrimitives);

                int snapIndx = FindNearestSnapPoint(snapPoints, mousePt);
                if (snapIndx > -1)
                {
                    var snapPt = snapPoints[snapIndx];
                    // A candidate is accepted inside the squared tolerance, or at any distance
                    // when the cursor forces snapping, in which case the nearest candidate always
                    // wins.
                    if (Vector2DStruct.DistanceSq(snapPt.ScreenPoint, mousePt) < snapTolSq || parentView.InteractiveCursor.ForceSnapping)
                    {
                        // Replacing the mouse point with the snap's screen point makes the later
                        // ray cast pass through the snapped feature.
                        mousePt = (PointF)snapPt.ScreenPoint;
                        snapWorldPoint = snapPt.WorldPoint;
                        snapped = true;
                        parentView.InteractiveCursor.SnapTypeCursor = snapPt.SnapType;
                    }
                }
            }

            SnappingAndSelectionSettings snapSettings = ((IViewRouter)parentView.ViewRouter).JobPortalEx().SnappingAndSelectionSettings;

            // This runs even after a snap, because a locked surface can move a snapped point that
            // lies off the input plane onto that plane.
            snapWorldPoint = GetPlanarSnapPoint(mousePt, inputPlane, snapWorldPoint, snapped, surfaceLocked, primitiveDetail?.ClosestFace);
            // Ortho works in the 2D surface coordinates of the input transformer: the start and
            // current points are mapped to the surface, constrained, then mapped back to world;
            // equal points are skipped because they give no direction.
            if (snapSettings.Ortho && parentView.InteractiveCursor.ConstraintSurface.InputPoints.Count > 0)
            {
                IViewInputTransformer inputTransformer = parentView.InputTransformer;

                Vector2DStruct constraintStartPoint = inputTransformer.GetSurfacePoint(parentView.InteractiveCursor.WorldPointStart3D);
                Vector2DStruct tempEndPoint = inputTransformer.GetSurfacePoint(snapWorldPoint);
                if (constraintStartPoint != tempEndPoint)
                {
                    snapWorldPoint = inputTransformer.GetWorldPoint((PointF)GetOrthoPoint(constraintStartPoint, tempEndPoint));
                }
            }
            return snapWorldPoint;
        }

        /// <summary>
        /// Find the nearest snap point in the given list of points to the given point
        /// </summary>
        /// <param name="snapPts"></param>
        /// <param name="mousePt"></param>
        /// <returns></returns>
        private static int FindNearestSnapPoint(SnapPointInfo[] snapPts, PointF mousePt)
        {
            // Same scan as FindNearestPoint but over snap candidates; the first of tied candidates
            // is kept, and -1 means no candidates were produced.
            int snapIndex = -1;
            float snapDistSq = float.MaxValue;
            for (int idx = 0; idx < snapPts.Length; idx++)
            {
                float ptDistSq = Vector2DStruct.DistanceSq(snapPts[idx].ScreenPoint, mousePt);
                if (ptDistSq < snapDistSq)
                {
                    snapIndex = idx; snapDistSq = ptDistSq;
                }
            }
            return snapIndex;
        }

        /// <summary>
        /// Snapping structure for holding pre-selected snap points
        /// </summary>
        struct SnapPointInfo
        {
            /// <summary>
            /// A candidate pairs the screen position used for the distance test with the world
            /// position returned if it is chosen, plus the snap type shown on the cursor.
            /// </summary>
            public Vector2DStruct ScreenPoint;
            public Vector3DStruct WorldPoint;
            public Primitive.SnapType SnapType;

            public SnapPointInfo(Vector2DStruct screenPt, Vector3DStruct worldPt, Primitive.SnapType snap)
            {
                ScreenPoint = screenPt;
                WorldPoint = worldPt;
                SnapType = snap;
            }
        }

        /// <summary>
        /// Builds candidates in a fixed order: centre, end points, midpoints, then intersections.
        /// Each kind needs both the global setting and the primitive's own snap-type flag, and
        /// intersections also need at least two hit primitives. The order only matters for ties,
        /// where the earlier candidate wins.
        /// </summary>
        private SnapPointInfo[] GetPrimitiveSnapPoints(Primitive3DHitTestDetail primitiveDetail, List<Primitive3DHitTestDetail> allHitPrimitives = null)
        {
            if (primitiveDetail == null)
            {
                throw new ArgumentNullException("primitiveDetail", "Must specify valid Primitive3DHitTestDetail to create snap points.");
            }

            List<SnapPointInfo> snapPoints = new List<SnapPointInfo>();

            SnappingAndSelectionSettings snapSettings = ((IViewRouter)parentView.ViewRouter).JobPortalEx().SnappingAndSelectionSettings;

            Primitive3D primitive = primitiveDetail.Primitive;
            IPolygonalFace polyFace = primitiveDetail.ClosestFace;

            if (snapSettings.CenterPointSnap && primitive.SnapTypes.HasFlag(Primitive.SnapType.Center))
            {
                AddPolyCentroidSnapPoint(primitive, polyFace, snapPoints);
            }

            if (snapSettings.EndPointSnap && primitive.SnapTypes.HasFlag(Primitive.SnapType.EndPointSnap))
            {
                AddPolyEndSnapPoints(primitive, polyFace, snapPoints);
            }

            if (snapSettings.MidPointSnap && primitive.SnapTypes.HasFlag(Primitive.SnapType.MidpointSnap))
            {
                AddPolyMidSnapPoints(primitive, polyFace, snapPoints);
            }

            if (snapSettings.IntersectionSnap && primitive.SnapTypes.HasFlag(Primitive.SnapType.IntersectionPointSnap) && allHitPrimitives != null && allHitPrimitives.Count > 1)
            {
                AddPolyIntersectSnapPoints(primitive, polyFace, allHitPrimitives, snapPoints);
            }

            return snapPoints.ToArray();
        }

        private void AddPolyCentroidSnapPoint(Primitive3D primitive, IPolygonalFace polyFace, List<SnapPointInfo> snapPoints)
        {
            if (primitive is LinePrimitive3D)
            {
                return;
            }

            // Averages the face vertices, so a unit square with corners (0,0), (1,0), (1,1), (0,1)
            // gives (0.5,0.5); lines are skipped here, and their midpoint is offered as a midpoint
            // snap instead.
            Vector3DStruct totalPt = Vector3DStruct.Empty;
            int faceIndxCount = polyFace.FaceIndexCount;
            for (int vIndx = 0; vIndx < faceIndxCount; vIndx++)
            {
                totalPt += polyFace.GetFaceVertex(vIndx);
            }
            totalPt /= faceIndxCount;

            snapPoints.Add(new SnapPointInfo(parentView.RendererTypeEx.Project(totalPt), totalPt, Primitive.SnapType.Center));
        }

        private void AddPolyEndSnapPoints(Primitive3D primitive, IPolygonalFace polyFace, List<SnapPointInfo> snapPoints)
        {
            // A line offers just its two ends, while any other primitive offers every vertex of
            // the closest face only, not of the whole primitive.
            if (primitive is LinePrimitive3D)
            {
                LinePrimitive3D linePrim = (LinePrimitive3D)primitive;
                snapPoints.Add(new SnapPointInfo(parentView.RendererTypeEx.Project(linePrim.Start), linePrim.Start, Primitive.SnapType.EndPointSnap));
                snapPoints.Add(new SnapPointInfo(parentView.RendererTypeEx.Project(linePrim.End), linePrim.End, Primitive.SnapType.EndPointSnap));
            }
            else
            {
                Vector3DStruct vertex;
                for (int vIndx = 0; vIndx < polyFace.FaceIndexCount; vIndx++)
                {
                    vertex = polyFace.GetFaceVertex(vIndx);
                    snapPoints.Add(new SnapPointInfo(parentView.RendererTypeEx.Project(vertex), vertex, Primitive.SnapType.EndPointSnap));
                }
            }
        }

        private void AddPolyMidSnapPoints(Primitive3D primitive, IPolygonalFace polyFace, List<SnapPointInfo> snapPoints)
        {
            if (primitive is LinePrimitive3D)
            {
                LinePrimitive3D linePrim = (LinePrimitive3D)primitive;
                snapPoints.Add(new SnapPointInfo(parentView.RendererTypeEx.Project(linePrim.Mid), linePrim.Mid, Primitive.SnapType.MidpointSnap));
            }
            else
            {
                Vector3DStruct edgeStart, edgeEnd, edgeMid;
                for (int vIndx = 0; vIndx < polyFace.FaceIndexCount; vIndx++)
                {
                    edgeStart = polyFace.GetFaceVertex(vIndx);
                    // The modulo wraps the last vertex back to the first so that the polygon is
                    // closed: a triangle v0, v1, v2 yields the midpoints of v0-v1, v1-v2 and
                    // v2-v0.
                    edgeEnd = polyFace.GetFaceVertex((vIndx + 1) % polyFace.FaceIndexCount);
                    edgeMid = (edgeStart + edgeEnd) / 2.0f;

                    snapPoints.Add(new SnapPointInfo(parentView.RendererTypeEx.Project(edgeMid), edgeMid, Primitive.SnapType.MidpointSnap));
                }
            }
        }

        /// <summary>
        /// Returns the segments used for intersection tests: one segment for a line, every closed
        /// edge of the given face otherwise, and an empty list when there is neither a line nor a
        /// face.
        /// </summary>
        private List<(Vector3DStruct, Vector3DStruct)> GetPrimitiveLinePoints(Primitive3D sourcePrimitive, Daldaren.Shared.DrawingPrimitives.IPolygonalFace nearestFace)
        {
            List<(Vector3DStruct, Vector3DStruct)> linePoints = new List<(Vector3DStruct, Vector3DStruct)>();

            var sourceLinePrim = sourcePrimitive as LinePrimitive3D;
            if (sourceLinePrim != null)
            {
                linePoints.Add((sourceLinePrim.Start, sourceLinePrim.End));
            }
            else if (nearestFace != null)
            {
                for (int vIndx = 0; vIndx < nearestFace.FaceIndexCount; vIndx++)
                {
                    var edgeStart = nearestFace.GetFaceVertex(vIndx);
                    var edgeEnd = nearestFace.GetFaceVertex((vIndx + 1) % nearestFace.FaceIndexCount);

                    linePoints.Add((edgeStart, edgeEnd));
                }
            }
            return linePoints;
        }

        private void AddPolyIntersectSnapPoints(Primitive3D primitive, IPolygonalFace polyFace, List<Primitive3DHitTestDetail> allHitPrimitives, List<SnapPointInfo> snapPoints)
        {
            var sourceLinePoints = GetPrimitiveLinePoints(primitive, polyFace);

            // Every other hit primitive whose 3D bounds overlap this one is tested edge against
            // edge, and the primitive itself is skipped by reference. Each crossing found becomes
            // a candidate, so one pair of faces can add several points, and duplicates are kept.
            for (int primIndex = 0; primIndex < allHitPrimitives.Count; primIndex++)
            {
                var hitPrimDet = allHitPrimitives[primIndex];
                if (primitive == hitPrimDet.Primitive)
                {
                    continue;
                }
                if (primitive.Bounds3D.Intersects(hitPrimDet.Primitive.Bounds3D))
                {
                    var otherPrimLinePts = GetPrimitiveLinePoints(hitPrimDet.Primitive, hitPrimDet.ClosestFace);

                    // Reused as the output buffer for every test; it is read only when a test
                    // reports a crossing.
                    Vector3DStruct intersectPt = default;
                    foreach (var srcLinePts in sourceLinePoints)
                    {
                        foreach (var ptPair in otherPrimLinePts)
                        {
                            if (GraphicsUtility3D.LineIntersectLine(srcLinePts.Item1, srcLinePts.Item2, ptPair.Item1, ptPair.Item2, ref intersectPt))
                            {
                                snapPoints.Add(new SnapPointInfo(parentView.RendererTypeEx.Project(intersectPt), intersectPt, Primitive.SnapType.IntersectionPointSnap));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Casts a ray through the screen point from depth 0 to depth 1 of the view volume and
        /// decides which plane the final point lies on.
        /// </summary>
        private Vector3DStruct GetPlanarSnapPoint(PointF snapScreenPoint, Plane3DStruct inputPlane, Vector3DStruct snapWorldPoint, bool snapped, bool surfaceLocked, IPolygonalFace polygonFace)
        {
            Vector3DStruct unprojNear = parentView.RendererTypeEx.Unproject(new Vector3DStruct(snapScreenPoint.X, snapScreenPoint.Y, 0.0f));
            Vector3DStruct unprojFar = parentView.RendererTypeEx.Unproject(new Vector3DStruct(snapScreenPoint.X, snapScreenPoint.Y, 1.0f));

            Vector3DStruct intersectPt = new Vector3DStruct();

            // Handle hit test result
            if (snapped)
            {
                // A snapped point is kept unless the surface is locked and the point is off the
                // input plane by more than the tolerance; then it is replaced by the ray's hit on
                // the input plane, and if the ray misses, the snapped point is kept.
                if (surfaceLocked && !inputPlane.IsPointOn(snapWorldPoint, Units.ToleranceDistance) && inputPlane.IntersectLine(unprojNear, unprojFar, ref intersectPt))
                {
                    snapWorldPoint = intersectPt;
                }

            }
            // Miss or locked; attempt plane intersect.
            else
            {
                // Without a snap, an unlocked surface drags on the plane of the face under the
                // cursor, built from its first vertex and its normal; a locked surface, or no
                // valid face, uses the input plane.
                Plane3DStruct dragPlane = inputPlane;
                if (!surfaceLocked && polygonFace != null && polygonFace.IsFaceValid)
                {
                    Vector3DStruct planePt = polygonFace.GetFaceVertex(0);
                    dragPlane = new Plane3DStruct(planePt, polygonFace.FaceNormal);
                }

                if (dragPlane.IntersectLine(unprojNear, unprojFar, ref intersectPt))
                {
                    snapWorldPoint = intersectPt;
                }
                else
                {
                    // When the ray does not meet the plane, the near-depth point is returned so
                    // that a point always comes back.
                    snapWorldPoint = unprojNear;
                }
            }

            return snapWorldPoint;
        }

        /// <summary>
        /// Constrains the vector from start to end to the nearest multiple of 45 degrees and keeps
        /// its length along that direction.
        /// </summary>
        private Vector2DStruct GetOrthoPoint(Vector2DStruct startPoint, Vector2DStruct endFreePoint)
        {
            Vector2DStruct freeVector = endFreePoint - startPoint;
            Vector2DStruct tmp = freeVector;
            Vector2DStruct unitAxis = Vector2DStruct.UnitX;

            // Locking X
            freeVector.Normalize();
            // The angle from the X axis, between 0 and pi, comes from the arccosine of the
            // normalized vector's dot product with X; the sign of Y is restored further down.
            float cosAngle = (float)Math.Acos(freeVector.Dot(unitAxis));
            // Determine closest locked angle to the free point
            float residualAngle = (float)(cosAngle % (Math.PI / 4));
            if (residualAngle > (Math.PI / 8))
            {
                cosAngle += (float)(Math.PI / 4) - residualAngle;
            }
            else
            {
                cosAngle -= residualAngle;
            }
            cosAngle = (float)Math.Round(cosAngle, 3);

            Vector2DStruct lockOrtho = unitAxis;
            lockOrtho.Rotate(cosAngle);

            // Mirroring across X puts the snapped direction in the lower half whenever the free
            // vector points downward.
            if (freeVector.Y < 0)
            {
                lockOrtho.Y *= -1;
            }

            // Projection the original on to the constrained vector
            float proj = tmp.Dot(lockOrtho);
            lockOrtho.Scale(Math.Abs(proj));

            // Scale back to world
            lockOrtho += startPoint;
            return lockOrtho;
        }
    }
}
