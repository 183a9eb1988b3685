/*
 * Builds drawing primitives for a member's steel shape and appends them to a caller-supplied
 * GroupPrimitive: extruded 3D solids for projection views, and flat outlines for elevation,
 * cut-report and plan views. The elevation view reuses the projection path: it fills a temporary
 * group with solids, keeps only the faces turned toward a horizontal view direction, and flattens
 * them into polylines. Hollow rectangular sections take a separate path. CreatePointLoop builds an
 * outer and an inner eight-point loop, and those loops are split into four wall outlines. The
 * outlines are either extruded through CreateAndAddSolid3D or drawn flat through
 * CreatePolyLineForFlange. Most methods walk every Polyhedron in Members; the elevation helper and
 * the cut report use only the first one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Member
{
    internal partial class CMember : IMember
    {
        #region Private GetPrimititives(....), PrimitiveUtilities

        /// <summary>
        /// For each member polyhedron it adds up to three solids, in this order: one built from the
        /// left and right loops with flangeMask, one from the two grillage loops with flangeMask,
        /// and one web solid with webMask. GetShapeMaterialElevationView calls this with an empty
        /// temporary group and flattens the result.
        /// </summary>
        private void GetProjectionPrimitivesForShapeMaterialMember(GroupPrimitive gp, IShapeMaterial shapeMaterial,
            Mask switchMask, Mask webMask, Mask flangeMask)
        {
            // The loop casts each entry of Members to Polyhedron, so an entry of any other type
            // throws InvalidCastException.
            foreach (Polyhedron member in this.Members)
            {
                Point3DArray left, right, rightGriliage, leftGrilage,
                    webTopGeomtry, webBottomGeomtry, bottomInLeft, bottomInRight,
                    topInLeft, topInRight, topGeomtry, bottomGeomtry;

                // The two true flags select this twelve-output overload. All twelve loops are
                // filled again for each member before any solid is built.
                GetShapeMaterialPoints(member, shapeMaterial, true, true, out left, out right,
                    out rightGriliage, out leftGrilage, out webTopGeomtry, out webBottomGeomtry, out bottomInLeft,
                    out bottomInRight, out topInLeft, out topInRight, out topGeomtry, out bottomGeomtry);

                int i;

                #region 1 Left face

                // The first solid is a prism: the left loop is one cap, the right loop in reverse
                // order is the other, and one quad joins each pair of neighbouring points.
                Solid3D leftRectFace = new Solid3D(switchMask, flangeMask);

                List<Point3D> flangeLeft = new List<Point3D>();
                List<Point3D> flangeRight = new List<Point3D>();

                for (i = 0; i < left.Count; i++)
                {
                    flangeLeft.Add(left[i]);
                }
                leftRectFace.AddFace(flangeLeft);

                #endregion

                #region 2 Right face

                // The right loop is stored reversed, so flangeRight[Count - 1 - k] is right[k]
                // again. The side loop below relies on that mapping.
                for (int j = 0; j < right.Count; j++)
                {
                    var point = right[right.Count - 1 - j];
                    flangeRight.Add(point);
                }
                leftRectFace.AddFace(flangeRight);

                #endregion

                #region 3-6 Four sides

                List<Point3D> pointsFlangeFace = new List<Point3D>();
                // The loop runs to flangeRight.Count but also indexes flangeLeft, so left must
                // have at least as many points as right. Each side quad is left[i], left[i+1],
                // right[i+1], right[i].
                for (i = 0; i < flangeRight.Count; i++)
                {
                    pointsFlangeFace.Clear();

                    // The modulo wraps the last quad back to point 0. With 4 points, i = 3 gives
                    // position1 = 0, which closes the ring of side faces.
                    var position1 = (i + 1) % flangeRight.Count;

                    pointsFlangeFace.Add(new Point3D(flangeLeft[i].X, flangeLeft[i].Y, flangeLeft[i].Z));
                    pointsFlangeFace.Add(new Point3D(flangeLeft[position1].X, flangeLeft[position1].Y, flangeLeft[position1].Z));
                    pointsFlangeFace.Add(new Point3D(flangeRight[flangeRight.Count - 1 - position1].X, flangeRight[flangeRight.Count - 1 - position1].Y, flangeRight[flangeRight.Count - 1 - position1].Z));
                    pointsFlangeFace.Add(new Point3D(flangeRight[flangeRight.Count - 1 - i].X, flangeRight[flangeRight.Count - 1 - i].Y, flangeRight[flangeRight.Count - 1 - i].Z));

                    leftRectFace.AddFace(pointsFlangeFace);
                }
                gp.Primitives.Add(leftRectFace);

                #endregion

                #region 2 Flanges

                // The second solid repeats the prism pattern with the grillage loops. Here the
                // right loop is the unreversed cap and the left loop is reversed, so the side
                // quads list the right point first.
                Solid3D flange = new Solid3D(switchMask, flangeMask);

                List<Point3D> rightGrilagePrims = new List<Point3D>();
                foreach (var s in rightGriliage)
                {
                    rightGrilagePrims.Add(s);
                }
                flange.AddFace(rightGrilagePrims);

                List<Point3D> leftGrilagePrims = new List<Point3D>();
                for (i = 0; i < leftGrilage.Count; i++)
                {
                    var point = leftGrilage[leftGrilage.Count - 1 - i];
                    leftGrilagePrims.Add(point);
                }
                flange.AddFace(leftGrilagePrims);


                // The loop runs to rightGrilagePrims.Count, and leftGrilagePrims[Count - 1 - k]
                // maps back to leftGrilage[k]. Each quad is rightGriliage[i], leftGrilage[i],
                // leftGrilage[i+1], rightGriliage[i+1], wrapping at the end as above.
                for (i = 0; i < rightGrilagePrims.Count; i++)
                {
                    var position1 = (i + 1) % rightGrilagePrims.Count;

                    pointsFlangeFace.Clear();

                    pointsFlangeFace.Add(new Point3D(rightGrilagePrims[i].X, rightGrilagePrims[i].Y, rightGrilagePrims[i].Z));
                    pointsFlangeFace.Add(new Point3D(leftGrilagePrims[rightGrilagePrims.Count - 1 - i].X, leftGrilagePrims[rightGrilagePrims.Count - 1 - i].Y, leftGrilagePrims[rightGrilagePrims.Count - 1 - i].Z));
                    pointsFlangeFace.Add(new Point3D(leftGrilagePrims[rightGrilagePrims.Count - 1 - position1].X, leftGrilagePrims[rightGrilagePrims.Count - 1 - position1].Y, leftGrilagePrims[rightGrilagePrims.Count - 1 - position1].Z));
                    pointsFlangeFace.Add(new Point3D(rightGrilagePrims[position1].X, rightGrilagePrims[position1].Y, rightGrilagePrims[position1].Z));

                    flange.AddFace(pointsFlangeFace);
                }
                gp.Primitives.Add(flange);

                #endregion

                #region Web

                // The web solid is not a prism. It collects up to eight loops as faces, in a fixed
                // order, and skips any loop that came back empty. The solid is added to the group
                // even if every loop was empty.
                Solid3D web = new Solid3D(switchMask, webMask);

                List<Point3D> webInTopPrims = new List<Point3D>();
                foreach (var s in webTopGeomtry)
                {
                    webInTopPrims.Add(s);
                }

                if (webTopGeomtry.Count > 0)
                    web.AddFace(webInTopPrims);

                List<Point3D> webTopInRight = new List<Point3D>();
                foreach (var s in topInRight)
                {
                    webTopInRight.Add(s);
                }
                if (webTopInRight.Count > 0)
                    web.AddFace(webTopInRight);

                List<Point3D> webTopPrims = new List<Point3D>();
                foreach (var s in topGeomtry)
                {
                    webTopPrims.Add(s);
                }
                if (webTopPrims.Count > 0)
                    web.AddFace(webTopPrims);

                List<Point3D> webBottomPrims = new List<Point3D>();
                // Only the bottom loop is reversed before it is added. Every other web loop keeps
                // the order GetShapeMaterialPoints produced.
                for (i = 0; i < bottomGeomtry.Count; i++)
                {
                    var point = bottomGeomtry[bottomGeomtry.Count - 1 - i];
                    webBottomPrims.Add(point);
                }
                if (bottomGeomtry.Count > 0)
                    web.AddFace(webBottomPrims);

                List<Point3D> webInBottomPrims = new List<Point3D>();
                foreach (var s in webBottomGeomtry)
                {
                    webInBottomPrims.Add(s);
                }

                if (webInBottomPrims.Count > 0)
                    web.AddFace(webInBottomPrims);

                List<Point3D> webBottomInLeft = new List<Point3D>();
                foreach (var s in bottomInLeft)
                {
                    webBottomInLeft.Add(s);
                }
                if (webBottomInLeft.Count > 0)
                    web.AddFace(webBottomInLeft);

                List<Point3D> webBottomInRight = new List<Point3D>();
                foreach (var s in bottomInRight)
                {
                    webBottomInRight.Add(s);
                }
                if (webBottomInRight.Count > 0)
                    web.AddFace(webBottomInRight);

                List<Point3D> webTopInLeft = new List<Point3D>();
                foreach (var s in topInLeft)
                {
                    webTopInLeft.Add(s);
                }
                if (webTopInLeft.Count > 0)
                    web.AddFace(webTopInLeft);

                gp.Primitives.Add(web);

                #endregion
            }

            // The group mask becomes the OR of every primitive's mask. This includes any
            // primitives that were already in gp before the call.
            foreach (var v in gp.Primitives)
            {
                gp.Mask |= v.Mask;
            }
        }

        /// <summary>
        /// Adds an outer and an inner cylinder for a round hollow section along centerReference.
        /// The radii are half of OutsideDiameter and half of InsideDiameter.
        /// </summary>
        public void GetProjectionHollowShapePrimitivesCylinder(GroupPrimitive gp, LineSeg3D centerReference,
            IMaterial shapeMaterial, Mask switchMask, Mask colorMask)
        {
            IInventorySteelMaterial psm = shapeMaterial.InventoryMaterial as IInventorySteelMaterial;

            // colorMask goes into the factory call, and both cylinders then get switchMask as
            // their Mask.
            Solid3D.CreateMultiLayerCylinder(colorMask, psm.OutsideDiameter / 2, centerReference, NumberOfSidesForCircular, psm.InsideDiameter / 2, out Solid3D outsideCylinder, out Solid3D insideCylinder);
            outsideCylinder.Mask = switchMask;
            insideCylinder.Mask = switchMask;

            // The shift uses only the X and Y of the reference line's end point. Both cylinders
            // get the same transform, so they stay coaxial.
            var transform = new Transform();
            transform.Translate(new FPoint(centerReference.EndPoint.X, centerReference.EndPoint.Y));

            outsideCylinder.GeometricTransform(transform);
            insideCylinder.GeometricTransform(transform);

            gp.Primitives.Add(outsideCylinder);
            gp.Primitives.Add(insideCylinder);
        }

        /// <summary>
        /// For a hollow rectangular section, it extrudes the four wall pieces of the tube for each
        /// member. The outline comes only from centerPoint, angle and the section sizes. Each
        /// member contributes only its minimum Z and its Depth, so several members give identical
        /// outlines at their own positions. Materials that are not steel, or not hollow, add
        /// nothing.
        /// </summary>
        public void GetProjectionHollowShapePrimitives(GroupPrimitive gp, IMaterial shapeMaterial, Mask switchMask,
            Mask colorMask, FPoint centerPoint, float angle)
        {

            foreach (Polyhedron member in this.Members)
            {
                var s = shapeMaterial.InventoryMaterial as IInventorySteelMaterial;
                if (s != null && s.Shape.IsHollow())
                {
                    //Calculate outside flange
                    PointF[] flangeLeft = this.CreatePointLoop((PointF)centerPoint, s.ActualWidth, s.ActualDepth, angle);

                    //Calculate inside flange
                    PointF[] flangeRight = this.CreatePointLoop((PointF)centerPoint,
                            s.ActualWidth - s.Thickness * 2,
                            s.ActualDepth - s.Thickness * 2, 
                            angle);

                    // Loop indices 0 to 7 are CreatePointLoop's p1 to p8. This outline runs along
                    // the +v2 side of the outer loop (indices 0, 1, 2) and back along the inner
                    // loop (1, 0), closing at outer index 7.
                    PointF[] geometry1 = new[]
                    {
                        flangeLeft[0],
                        flangeLeft[1],
                        flangeLeft[2],
                        flangeRight[1],
                        flangeRight[0],
                        flangeLeft[7]
                    };

                    // This is the +v1 wall: outer points 2 and 3 plus inner points 1 to 4. Its
                    // ends meet the neighbouring outlines at inner 1 and outer 3.
                    PointF[] geometry2 = new[]
                    {
                        flangeRight[1],
                        flangeLeft[2],
                        flangeLeft[3],
                        flangeRight[4],
                        flangeRight[3],
                        flangeRight[2]
                    };

                    // This is the -v2 wall: outer points 3 to 6 plus inner points 5 and 4.
                    // Together the four outlines tile the ring between the two loops.
                    PointF[] geometry3 = new[]
                    {
                        flangeLeft[3],
                        flangeLeft[4],
                        flangeLeft[5],
                        flangeLeft[6],
                        flangeRight[5],
                        flangeRight[4]
                    };

                    // This is the -v1 wall: outer points 7 and 6 plus inner points 0, 7, 6 and 5,
                    // which closes the ring back to the first outline.
                    PointF[] geometry4 = new[]
                    {
                        flangeLeft[7],
                        flangeRight[0],
                        flangeRight[7],
                        flangeRight[6],
                        flangeRight[5],
                        flangeLeft[6]
                    };

                    // Only the Z of this point is used after TranslatePoint, as the base height of
                    // the four extrusions.
                    var centerPoint3D = new Point3D(0, 0, member.Points.MinZ);
                    TranslatePoint(ref centerPoint3D, true);

                    this.CreateAndAddSolid3D(gp, geometry1, member, switchMask, colorMask, centerPoint3D.Z, false);
                    this.CreateAndAddSolid3D(gp, geometry2, member, switchMask, colorMask, centerPoint3D.Z, false);
                    this.CreateAndAddSolid3D(gp, geometry3, member, switchMask, colorMask, centerPoint3D.Z, false);
                    this.CreateAndAddSolid3D(gp, geometry4, member, switchMask, colorMask, centerPoint3D.Z, false);
                }

            }
        }

        /// <summary>
        /// Lays the outline out as a flat polygon at height zValue with normal +Z, then extrudes it
        /// by the polyhedron's Depth into one solid. The polygon carries switchMask and the solid
        /// gets colorMask.
        /// </summary>
        private void CreateAndAddSolid3D(GroupPrimitive gp, PointF[] flange, Polyhedron polyhedron, Mask switchMask, Mask colorMask,
            float zValue, bool drawBorder)
        {
            Polygon3D backFace = new Polygon3D(flange.Length, switchMask);

            foreach (PointF p in flange)
            {
                backFace.AddPoint(p.X, p.Y, zValue);
            }

            // When drawBorder is false, the polygon's outlines are turned off before extrusion.
            // Both hollow-section callers pass false.
            backFace.EnableOutlines = drawBorder;
            backFace.Normal = Vector3DStruct.UnitZ;

            // Extrude to plane
            Solid3D someFlange = Solid3D.CreateExtrusion(backFace, polyhedron.Depth);

            someFlange.ColorMask = colorMask;

            gp.Primitives.Add(someFlange);
        }

        /// <summary>
        /// Draws a shape-material member in elevation. It projects the faces of the member's 3D
        /// solids that turn toward the view onto a plane, and adds them to gp as filled polylines.
        /// If reflectPt is given, it mirrors them about a vertical line.
        /// </summary>
        private void GetShapeMaterialElevationView(GroupPrimitive gp, IShapeMaterial shapeMaterial, Mask switchMask,
            Mask webMask, Mask flangeMask, Point3D reflectPt)
        {
            // The solids go into a temporary group with the same ID and visibility mode, so only
            // their flattened faces end up in gp.
            GroupPrimitive groupPrimitive = new GroupPrimitive(gp.ID, gp.VisibilityMode);

            this.GetProjectionPrimitivesForShapeMaterialMember(groupPrimitive, shapeMaterial, switchMask, webMask,
                flangeMask);

            // The view direction starts as -Y and goes through RotateVector. Its Z part is then
            // dropped and it is renormalised, so the projection plane is always vertical.
            Vector3D viewDirection = new Vector3D(0, -1, 0);
            RotateVector(viewDirection, true);
            viewDirection = new Vector3D(viewDirection.A, viewDirection.B, 0);
            viewDirection.Normalise();

            // Both planes pass through the origin. reflectMtx maps points projected onto the
            // rotated plane into the plane whose normal is -Y, and Point2DY then reads them as 2D.
            Plane3D projectionPlane = new Plane3D(viewDirection.A, viewDirection.B, viewDirection.C, 0);
            Plane3D viewPlane = new Plane3D(0, -1, 0, 0);
            Matrix3D reflectMtx = new Matrix3D();
            reflectMtx.CreateTransformation(projectionPlane, viewPlane);

            FPoint reflectedPoint = null;

            // The mirror axis comes from the reflect point, sent through the same projection and
            // matrix so it lines up with the projected faces.
            if (reflectPt != null)
            {
                reflectedPoint = (reflectMtx * projectionPlane.Project(reflectPt)).Point2DY();
            }

            foreach (Primitive primitive in groupPrimitive.Primitives)
            {
                // The double cast assumes every primitive in the temporary group is a Primitive3D.
                // Any other type throws InvalidCastException.
                foreach (Polygon3D polyFace in ((Primitive3D)(object)primitive).ExtractPolygons())
                {
                    // Only faces whose normal has a positive dot product with the view direction
                    // are kept. For example, with view (0,-1,0) a face with normal (0,-1,0) scores
                    // 1 and is drawn, one with (0,1,0) scores -1 and is dropped, and edge-on faces
                    // score 0 and are dropped.
                    if ((new Vector3D(polyFace.Normal.X, polyFace.Normal.Y, polyFace.Normal.Z)).DotProduct(viewDirection)
                        > 0)
                    {
                        PolygonN projectedPolygon = new PolygonN(polyFace.Count);

                        for (int i = 0; i < polyFace.Count; i++)
                        {
                            projectedPolygon[i] = (reflectMtx * projectionPlane.Project(new Point3D(polyFace.X[i],
                                polyFace.Y[i], polyFace.Z[i]))).Point2DY();
                        }

                        // The reflection is applied to each projected polygon separately, about
                        // the vertical line through the reflected point.
                        if (reflectedPoint != null)
                        {
                            var centerLine = reflectedPoint.VerticalLine();

                            projectedPolygon = projectedPolygon.Reflect(centerLine);
                        }

                        // The polyline takes the face's switch mask, and its fill and line colours
                        // come from the face's ColorMask, so web and flange faces keep their own
                        // colours.
                        PolyLine projectedLine = new PolyLine(polyFace.Mask, projectedPolygon);
                        projectedLine.FillMask = projectedLine.ColorMask = polyFace.ColorMask;
                        gp.Primitives.Add(projectedLine);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the front direction from the first member's Front facet only, rotates it, and runs
        /// the overload twice with the same vector. The false pass runs first, so its primitives
        /// come before those of the true pass in gp.
        /// </summary>
        private void GetElevationPrimitives(GroupPrimitive gp, Mask switchMask, Mask visibleFaceMask, Mask backsideMask,
            Point3D reflectPt)
        {
            Polyhedron polyhedron = Members[0] as Polyhedron;
            Vector3D frontVector = polyhedron.FaceNormal(polyhedron.GetFacetByType(FaceType.Front));
            RotateVector(frontVector, true);
            this.GetElevationPrimitives(gp, switchMask, visibleFaceMask, backsideMask, frontVector, false, reflectPt);
            this.GetElevationPrimitives(gp, switchMask, visibleFaceMask, backsideMask, frontVector, true, reflectPt);
        }

        /// <summary>
        /// Builds the cut-report outline from the first member's Front face points. It adds the
        /// outline to gp as a closed polyline filled with mask, and returns the same points as a
        /// polygon through poly.
        /// </summary>
        public void GetCutReportPrimitives(GroupPrimitive gp, Mask mask, out PolygonN poly)
        {
            Polyhedron polyhedron = Members[0] as Polyhedron;
            var polylinePoints = new List<FPoint>();

            foreach (var point in polyhedron.ExtractFacePoints(FaceType.Front))
            {
                // The parallel test is made once per point, but its result is the same for every
                // point.
                if (MemberAxisReferenceLine.IsParallelToXYplane())
                {
                    var point3D = point;
                    RotatePoint(ref point3D, true);
                    polylinePoints.Add(point.Point2DY());
                }
                else
                {
                    // In this branch each point goes through RotatePoint before Point2DY flattens
                    // it to 2D.
                    var point3D = point;
                    RotatePoint(ref point3D, true);
                    polylinePoints.Add(point3D.Point2DY());
                
                }
            }

            // poly and the polyline are built from the same point list, so the caller gets exactly
            // the outline that was drawn.
            poly = new PolygonN(polylinePoints.ToArray());

            var polyline = new PolyLine(mask, polylinePoints, true);
            polyline.FillMask = mask;            

            gp.Primitives.Add(polyline);

            // As in the projection method, gp.Mask collects the masks of every primitive in the
            // group, including any added before this call.
            foreach (var v in gp.Primitives)
            {
                gp.Mask |= v.Mask;
            }
        }

        /// <summary>
        /// Returns the plan-view web edges: the straight pieces of the flattened right grillage
        /// loop that run parallel to LeftTopSurfaceLine projected to 2D. It returns an empty list
        /// when the material is not an IShapeMaterial.
        /// </summary>
        public IEnumerable<LineSeg> GetPlanViewWebSegments(IMaterial material)
        {
            IShapeMaterial shapeMaterial = material as IShapeMaterial;

            List<LineSeg> segments = new List<LineSeg>();

            if (shapeMaterial == null)
            {
                return segments;
            }

            Point3DArray left, right, bottomInRight, bottomInLeft, rightGriliage, leftGrilage;

            foreach (Polyhedron member in this.Members)
            {
                GetShapeMaterialPoints(member, shapeMaterial, true, out left, out right, out bottomInRight,
                    out bottomInLeft, out rightGriliage, out leftGrilage);

                var parallel = LeftTopSurfaceLine.GetProjectedTo2DLnSeg();
                var webPoints = rightGriliage.ToPlanPointArray();
                var count = webPoints.Count;
                // Only consecutive pairs are tested, with no wrap-around. With 4 points, segments
                // 0-1, 1-2 and 2-3 are checked, and 3-0 is not.
                for (int i = 0; i + 1 < count; i++)
                {
                    var webSegment = new LineSeg(webPoints[i], webPoints[i + 1]);
                    if (parallel.IsParallel(webSegment))
                    {
                        segments.Add(webSegment);
                    }
                }
            }
            return segments;
        }

        /// <summary>
        /// Draws each web segment from GetPlanViewWebSegments as a Line with the given switch and
        /// colour masks. It adds nothing when that list is empty.
        /// </summary>
        public void GetPlanViewWebLinePrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask colorMask)
        {
            var webSegments = GetPlanViewWebSegments(material);

            foreach (var webSegment in webSegments)
            {
                Shared.DrawingPrimitives.Line line = new Shared.DrawingPrimitives.Line(switchMask, colorMask, (PointF)webSegment.StartPoint,
                    (PointF)webSegment.EndPoint); gp.Primitives.Add(line);
            }
        }

        /// <summary>
        /// Draws a round hollow section in plan as two circles about centerPoint, with radii of
        /// half the inside and half the outside diameter. colorMask is set through the constructor,
        /// and Mask is then set to switchMask.
        /// </summary>
        public void GetPlanViewShapePrimitivesCylinder(GroupPrimitive gp, IMaterial shapeMaterial, Mask switchMask,
            Mask colorMask, FPoint centerPoint)
        {
            Units u = new Units();
            IInventorySteelMaterial psm = shapeMaterial.InventoryMaterial as IInventorySteelMaterial;

            Circle innerCircle = new Circle(colorMask, (PointF)centerPoint, psm.InsideDiameter/2);
            Circle outerCircle = new Circle(colorMask, (PointF)centerPoint, psm.OutsideDiameter/2);
            innerCircle.Mask = switchMask;
            outerCircle.Mask = switchMask;
            gp.Primitives.Add(innerCircle);
            gp.Primitives.Add(outerCircle);
        }

        public void GetPlanViewShapePrimitives(GroupPrimitive gp, IMaterial material, Mask switchMask, Mask colorMask,
            FPoint centerPoint, float angle)
        {
            IShapeMaterial shapeMaterial = material as IShapeMaterial;
            if (shapeMaterial != null)
            {
                foreach (Polyhedron member in this.Members)
                {
                    var s = shapeMaterial.InventoryMaterial as IInventorySteelMaterial;
                    if (s != null && s.Shape.IsHollow())
                    {
                        PointF[] flangeLeft = this.CreatePointLoop((PointF)centerPoint, s.ActualWidth, s.ActualDepth, angle);

                        PointF[] flangeRight = this.CreatePointLoop((PointF)centerPoint,
                            s.ActualWidth - s.Thickness * 2,
                            s.ActualDepth - s.Thickness * 2,
                            angle);

                        PointF[] geometry1 = new[]
                        {
                            flangeLeft[0],
                            flangeLeft[1],
                            flangeLeft[2],
                            flangeRight[1],
                            flangeRight[0],
                            flangeLeft[7]
                        };

                        PointF[] geometry2 = new[]
                        {
                            flangeRight[1],
                            flangeLeft[2],
                            flangeLeft[3],
                            flangeRight[4],
                            flangeRight[3],
                            flangeRight[2]
                        };

                        PointF[] geometry3 = new[]
                        {
                            flangeLeft[3],
                            flangeLeft[4],
                            flangeLeft[5],
                            flangeLeft[6],
                            flangeRight[5],
                            flangeRight[4]
                        };

                        PointF[] geometry4 = new[]
                        {
                            flangeLeft[7],
                            flangeRight[0],
                            flangeRight[7],
                            flangeRight[6],
                            flangeRight[5],
                            flangeLeft[6]
                        };

                        // The four wall outlines are filled without borders. The two loops drawn
                        // next are border-only, so the section edge shows as clean outer and inner
                        // rectangles over the fill.
                        this.CreatePolyLineForFlange(gp, geometry1, switchMask, colorMask, true, false);
                        this.CreatePolyLineForFlange(gp, geometry2, switchMask, colorMask, true, false);
                        this.CreatePolyLineForFlange(gp, geometry3, switchMask, colorMask, true, false);
                        this.CreatePolyLineForFlange(gp, geometry4, switchMask, colorMask, true, false);
                        this.CreatePolyLineForFlange(gp, flangeLeft, switchMask, colorMask, false, true);
                        this.CreatePolyLineForFlange(gp, flangeRight, switchMask, colorMask, false, true);
                    }
                    else if (s != null)
                    {
                        if (s.Shape.IsCShape() || s.Shape.IsIShape())
                        {
                            Point3DArray left, right, bottomInRight, bottomInLeft, rightGriliage, leftGrilage;

                            // The outline below reads fixed indices from the flattened loops: left
                            // and right need at least 2 points, the grillage loops at least 3, and
                            // the bottom loops at least 2.
                            GetShapeMaterialPoints(member, shapeMaterial, true, out left, out right, out bottomInRight,
                                out bottomInLeft, out rightGriliage, out leftGrilage);

                            FPointArray planPointsleft, planPointsRight, planPointsrightGriliage,
                                planPointsleftGrilage, planPointsbottomInLeft, planPointsbottomInRight;

                            planPointsleft = left.ToPlanPointArray();
                            planPointsRight = right.ToPlanPointArray();
                            planPointsrightGriliage = rightGriliage.ToPlanPointArray();
                            planPointsleftGrilage = leftGrilage.ToPlanPointArray();
                            planPointsbottomInRight = bottomInRight.ToPlanPointArray();
                            planPointsbottomInLeft = bottomInLeft.ToPlanPointArray();

                            // The twelve points go up one side through the left, right and
                            // grillage loops, then come back through the bottom loops and the 0
                            // indices of the grillage and right loops. The numbered comments give
                            // the drawing order.
                            List<PointF> geometry = new List<PointF>();

                            geometry.Add(new PointF(planPointsleft[0].X, planPointsleft[0].Y)); //1
                            geometry.Add(new PointF(planPointsleft[1].X, planPointsleft[1].Y)); //2
                            geometry.Add(new PointF(planPointsRight[1].X, planPointsRight[1].Y)); //3
                            geometry.Add(new PointF(planPointsrightGriliage[2].X, planPointsrightGriliage[2].Y)); //4
                            geometry.Add(new PointF(planPointsleftGrilage[2].X, planPointsleftGrilage[2].Y)); //5
                            geometry.Add(new PointF(planPointsbottomInRight[1].X, planPointsbottomInRight[1].Y)); //6
                            geometry.Add(new PointF(planPointsbottomInLeft[1].X, planPointsbottomInLeft[1].Y)); //7
                            geometry.Add(new PointF(planPointsbottomInLeft[0].X, planPointsbottomInLeft[0].Y)); //8
                            geometry.Add(new PointF(planPointsbottomInRight[0].X, planPointsbottomInRight[0].Y)); //9
                            geometry.Add(new PointF(planPointsleftGrilage[0].X, planPointsleftGrilage[0].Y)); //10
                            geometry.Add(new PointF(planPointsrightGriliage[0].X, planPointsrightGriliage[0].Y)); //11
                            geometry.Add(new PointF(planPointsRight[0].X, planPointsRight[0].Y)); //12

                            // The outline is closed and filled, with fill and line both using
                            // colorMask.
                            PolyLine polyline = new PolyLine(switchMask, geometry.ToArray(), true);
                            polyline.FillMask = polyline.ColorMask = colorMask;
                            polyline.Fill = true;

                            gp.Primitives.Add(polyline);
                        }
                    }
                }
            }
        }

        #endregion

        #region PrivateHelper

        /// <summary>
        /// Adds one closed polyline to gp. fill and drawBorder control whether it is filled and
        /// whether its edge is drawn, and colorMask is used for both fill and line.
        /// </summary>
        private void CreatePolyLineForFlange(GroupPrimitive gp, PointF[] flange, Mask switchMask, Mask colorMask, bool fill, bool drawBorder)
        {
            PolyLine polyline = new PolyLine(switchMask, flange, true);
            polyline.FillMask = polyline.ColorMask = colorMask;
            polyline.Fill = fill;
            polyline.DrawBorder = drawBorder;
            gp.Primitives.Add(polyline);
        }

        /// <summary>
        /// Returns eight points around a rectangle of width by height centred on position, with
        /// axes v1 and v2 rotated by angle. Each corner is cut by a small step dt along both edges,
        /// so each corner gives two points.
        /// </summary>
        private PointF[] CreatePointLoop(PointF position, float width, float height, float angle = 0)
        {
            PointF[] retVal;
            var wid = width/2;
            var hei = height/2;
            // dt scales with width/height. For example, width 4 and height 2 give dt = 0.02. A
            // height of zero makes dt infinite or NaN under float division.
            var dt = (float)width/(float)height*0.01f;
            var v1 = Vector2DStruct.UnitX;
            var v2 = Vector2DStruct.UnitY;
            v1.Rotate(angle);
            v2.Rotate(angle);

            // a, b, c and d are the corners at -v1+v2, +v1+v2, +v1-v2 and -v1-v2. With position
            // (0,0), width 4, height 2 and unrotated axes, they are (-2,1), (2,1), (2,-1) and
            // (-2,-1).
            var a = (Vector2DStruct) position - v1*wid + v2*hei;
            var b = (Vector2DStruct) position + v1*wid + v2*hei;
            var c = (Vector2DStruct) position + v1*wid - v2*hei;
            var d = (Vector2DStruct) position - v1*wid - v2*hei;

            // Each pair of points sits dt in from a corner along its two edges. In that example,
            // p1 = (-1.98,1), p2 = (1.98,1), p3 = (2,0.98), p4 = (2,-0.98), p5 = (1.98,-1), p6 =
            // (-1.98,-1), p7 = (-2,-0.98) and p8 = (-2,0.98).
            var p1 = a + v1*dt; //the point-clock direction
            var p2 = b - v1*dt;
            var p3 = b - v2*dt;
            var p4 = c + v2*dt;
            var p5 = c - v1*dt;
            var p6 = d + v1*dt;
            var p7 = d + v2*dt;
            var p8 = a - v2*dt;

            // The order p1 to p8 is fixed, and the wall outlines in both hollow-section methods
            // index into it as 0 to 7.
            retVal = new[]
            {
                (PointF)p1,
                (PointF)p2,
                (PointF)p3,
                (PointF)p4,
                (PointF)p5,
                (PointF)p6,
                (PointF)p7,
                (PointF)p8
            };
            return retVal;
        }
        #endregion
    }
}
