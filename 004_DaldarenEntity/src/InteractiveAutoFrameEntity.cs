/*
 * Keeps a list of interactive regions and lets the user switch each one on or off by clicking
 * inside its shaded outline. Each region holds copies of one set of roof lines, plus the
 * roofscape, recognizer, template and the drawing primitives of an auto-frame result. Create
 * appends a region, ProcessUserClickOfRegion toggles the region that was hit, and
 * InteractiveRegions and ValidRegion report the switched-on ones. The shade outline is rebuilt on
 * every hit test and draw. It is the convex hull of the region's framing primitives when that hull
 * has at least three points, and otherwise is built from the roof lines.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Geometry;

using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Collections;
using Daldaren.Shared.DisplayProperties;

using Daldaren.Autoframe;

using LormeNix.Persistence.Utilities;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here


    /// <summary>
    /// The new entity starts with no regions, so ValidRegion is false until Create has been called.
    /// </summary>
    public class InteractiveAutoFrameEntityFactory
    {

        public static IInteractiveAutoFrame NewInstance()
        {
            return new InteractiveAutoFrameEntity();
        }

    }

    public class InteractiveAutoFrameEntity : EntityBase, IInteractiveAutoFrame, IEntity, ISpecializedUndoRedoMemento
    {

         /// <summary>
         /// Builds a fresh list on every read that holds only the regions whose IsOn flag is set,
         /// in creation order; changing the returned list neither adds nor removes regions.
         /// </summary>
         public List<IInteractiveRegion> InteractiveRegions
        {
            get
            {
                List<IInteractiveRegion> retArray = new List<IInteractiveRegion>();
                foreach (InteractiveRegion r in interactiveRegions)
                {
                    if (r.IsOn)
                    {
                        retArray.Add(r);
                    }
                }
                return retArray;
            }
        }

        /// <summary>
        /// One candidate area captured by Create. Apart from IsOn, its state is fixed at
        /// construction and can only be read afterwards; its primitive buffer is the one extracted
        /// during that Create call and is never refreshed.
        /// </summary>
        private class InteractiveRegion : IInteractiveRegion
        {


            public bool IsOn
            {
                get { return isOn; }
                set { isOn = value; }
            }

            public TrussSetGeometricLineCollection RoofLines
            {
                get { return roofLines; }
            }

            public Roofscape CurrentRoofscape
            {
                get { return currentRoofscape; }
            }

            public RoofscapeRecognizer CurrentRecognizer
            {
                get { return currentRecognizer; }
            }

            public FramingTemplate CurrentTemplate
            {
                get { return currentTemplate; }
            }

            public PrimitiveBuffer AutoFrameBuffer
            {
                get { return autoFrameBuffer; }
            }

            /// <summary>
            /// Regions start switched on, so a new region is reported by InteractiveRegions and
            /// ValidRegion at once.
            /// </summary>
            private bool isOn = true;
            private TrussSetGeometricLineCollection roofLines = new TrussSetGeometricLineCollection();
            private Roofscape currentRoofscape;
            private RoofscapeRecognizer currentRecognizer;
            private FramingTemplate currentTemplate;
            private PrimitiveBuffer autoFrameBuffer;


            public InteractiveRegion(TrussSetGeometricLineCollection lines, Roofscape r, RoofscapeRecognizer rr, FramingTemplate ft, PrimitiveBuffer pBuffer)
            {
                // Each line is rebuilt as a new TrussSetGeometricLine in the region's own
                // collection, so adding or removing lines in the caller's collection later does
                // not change the region.
                foreach (TrussSetGeometricLine tsgl in lines)
                {
                    this.roofLines.Add(new TrussSetGeometricLine(tsgl));
                }
                this.currentRoofscape = r;
                this.currentRecognizer = rr;
                this.currentTemplate = ft;
                this.autoFrameBuffer = pBuffer;
            }

            /// <summary>
            /// Produces the outline used both for hit testing and for drawing. The
            /// framing-primitive hull wins whenever it exists, and the roof lines are consulted
            /// only when it fails. If no non-overhang lines remain, the result is an empty polygon
            /// rather than null, so callers can use IsPointInside and NumPoints without a check.
            /// </summary>
            public PolygonN CreateShadeRegion()
            {
                PolygonN retRegion = null;

                if (!CreatePrimitiveHull(this.AutoFrameBuffer, out retRegion))
                {
                    // *** Note ***
                    // We need to exclude the overhangs from the shaded/collision regions.
                    // Region creation does not make use of roof lines that are of type RoofLineType.BackOverhang
                    // or RoofLineType.FrontOverhang.
                    TrussSetGeometricLineCollection setLinesWithoutOverHang = new TrussSetGeometricLineCollection();
                    foreach (TrussSetGeometricLine trussLine in RoofLines)
                    {

                        if (trussLine.LineType != RoofLineType.FrontOverhang
                            && trussLine.LineType != RoofLineType.BackOverhang)
                        {
                            setLinesWithoutOverHang.Add(trussLine);
                        }
                    }

                    // The overhang-free count decides which branch runs; the hull here is
                    // built from the overhang-free lines only.
                    if (setLinesWithoutOverHang.Count > 1)
                    {
                        // The endpoints of every remaining line are pooled and wrapped in a convex
                        // hull; for example, two eave lines with four distinct endpoints give a
                        // quadrilateral.
                        FPointArray linePointArray = new FPointArray();
                        foreach (TrussSetGeometricLine tsgl in setLinesWithoutOverHang)
                        {
                            linePointArray.Add(tsgl.Segment.StartPoint.Point2D());
                            linePointArray.Add(tsgl.Segment.EndPoint.Point2D());

                        }

                        retRegion = new PolygonN(linePointArray.ConvexHull(Units.ToleranceDistance, false));
                    }
                    else if (setLinesWithoutOverHang.Count == 1)
                    {
                        // A lone line cannot enclose an area by itself, so the other roof lines
                        // are used to give it width.
                        retRegion = DrawShadedRegionForSingleNonOverhang(setLinesWithoutOverHang[0]);
                    }

                }

                if (retRegion == null)
                    retRegion = new PolygonN();
                return retRegion;
            }

            /// <summary>
            /// Called when creating a single, non-overhang collision region, like a dormer
            /// </summary>
            /// <param name="trussLine"></param>
            /// <returns></returns>
            private PolygonN DrawShadedRegionForSingleNonOverhang(TrussSetGeometricLine trussLine)
            {
                PolygonN retRegion = null;

                // A ridge uses the hull of all roof line endpoints, overhangs included. Any other
                // line becomes one side of a four-corner polygon whose remaining corners are
                // projections onto the other roof lines.
                if (trussLine.LineType == RoofLineType.Ridge)
                {
                    FPointArray pointArray = new FPointArray();
                    foreach (TrussSetGeometricLine tsgl in RoofLines)
                    {
                        pointArray.Add(tsgl.Segment.StartPoint.Point2D());
                        pointArray.Add(tsgl.Segment.EndPoint.Point2D());

                    }

                    retRegion = new PolygonN(pointArray.ConvexHull(Units.ToleranceDistance, false));
                }
                else
                {


                    // Corners are filled by index, and a fourth corner left unset is caught
                    // further down.
                    retRegion = new PolygonN(4);

                    // With exactly two lines, the corners are this line's start and end points
                    // plus one projection onto the other line.
                    if (RoofLines.Count == 2)
                    {
                        retRegion[0] = trussLine.Segment.StartPoint.Point2D();
                        retRegion[1] = trussLine.Segment.EndPoint.Point2D();

                        // find the other line
                        TrussSetGeometricLine otherLine = null;
                        foreach (TrussSetGeometricLine tsgl in RoofLines)
                        {
                            if (trussLine != tsgl)
                            {
                                otherLine = tsgl;
                                break;
                            }
                        }

                        retRegion[2] = ProjectAPlaneLineFromEndPoint(otherLine, trussLine);
                    }
                    else
                    {
                        // Otherwise the corners run: start point, projection onto the first other
                        // line, this line's end point, then projection onto the second other line.
                        // Any further lines are ignored once index 4 is reached. Example with
                        // lines A (the given one), B and C: 0 = A start, 1 = foot on B, 2 = A end,
                        // 3 = foot on C.
                        retRegion[0] = trussLine.Segment.StartPoint.Point2D();
                        int regionPointIndex = 1;

                        foreach (TrussSetGeometricLine tsgl in RoofLines)
                        {
                            if (trussLine != tsgl)
                            {
                                retRegion[regionPointIndex] = ProjectAPlaneLineFromEndPoint(tsgl, trussLine);
                                ++regionPointIndex;
                            }
                            // Slot 2 is taken by the end point straight after the first
                            // projection, so the end point always sits between the two projections
                            // in corner order.
                            if (regionPointIndex == 2)
                            {
                                retRegion[regionPointIndex] = trussLine.Segment.EndPoint.Point2D();
                                ++regionPointIndex;
                            }
                            else if (regionPointIndex == 4)
                            {
                                break;
                            }
                        }
                    }
                    // With only one other line, three corners get set, so the fourth repeats the
                    // third and the outline becomes a triangle.
                    if (retRegion[3] == null)
                    {
                        retRegion[3] = retRegion[2];
                    }
                }
                return retRegion;
            }
            /// <summary>
            /// Returns the foot of the perpendicular dropped from one of trussLine's endpoints onto
            /// the infinite line through setGeoLine. The end point is used unless it already lies
            /// on setGeoLine's segment within ToleranceDistance, in which case the start point is
            /// used, because projecting a point already on the line would just return that point.
            /// </summary>
            private FPoint ProjectAPlaneLineFromEndPoint(TrussSetGeometricLine setGeoLine,
                                                                    TrussSetGeometricLine trussLine)
            {
                // If trussLine end point is on the edge of the other, just
                // draw a line parallel to the edge and projecting from the other end point
                FPoint endPoint = setGeoLine.Segment.IsPointOnEdge(trussLine.Segment.EndPoint,
                                                                Units.ToleranceDistance)
                                                                ? trussLine.Segment.StartPoint.Point2D()
                                                                : trussLine.Segment.EndPoint.Point2D();

                LineEq lineEq = new LineEq(setGeoLine.Segment.StartPoint.Point2D(), setGeoLine.Segment.EndPoint.Point2D());
                LineEq perpendicularLine = lineEq.Perpendicular(endPoint);
                return lineEq.Intersect(perpendicularLine);
            }
        }


        /// <summary>
        /// Creates a region from the convex hull of a list of primitives
        /// </summary>
        public static bool CreatePrimitiveHull(PrimitiveBuffer buffer, out PolygonN polygon)
        {
            // Every point of every PolyLine in the buffer is pooled through AddUnique, so a corner
            // shared by adjoining members counts once.
            FPointArray hullPoints = new FPointArray();

            List<Primitive> lines = buffer.GetAllPrimitivesOfType(typeof(PolyLine), true);

            foreach (Primitive prim in lines)
            {
                foreach (System.Drawing.PointF pf in ((PolyLine)prim).Points)
                {
                    FPoint fp = pf;
                    hullPoints.AddUnique(fp);
                }
            }

            int prevPointCount = 0;

            // Collinear removal and the hull step repeat until a pass leaves the point count
            // unchanged, or until removal returns null. Example: five points, one of them lying on
            // an edge, drop to four on the first pass; the second pass keeps four, and the loop
            // stops. An empty buffer skips the loop entirely, because both counts start at zero.
            while (prevPointCount != hullPoints.Count)
            {
                prevPointCount = hullPoints.Count;

                // collinearity removal
                FPointArray collRemoval = hullPoints.RemoveCollinearPoints(Units.ToleranceDistance, false);
                if (collRemoval == null)
                    break;

                // convex hull
                hullPoints = collRemoval.ConvexHull(Units.ToleranceDistance, false);
            }

            // Fewer than three hull points cannot enclose an area, so polygon stays null and the
            // false result tells callers to fall back to another outline.
            polygon = null;
            if (hullPoints.Count > 2)
            {
                polygon = new PolygonN(hullPoints);
            }
            return polygon != null;
        }

        /// <summary>
        /// Returns the first region, in creation order, whose shade outline contains the point,
        /// whether that region is on or off. Overlapping regions therefore resolve to the earliest
        /// one, and each test rebuilds the outline.
        /// </summary>
        private InteractiveRegion FindClosestInteractiveRegion(PointF pt)
        {
            foreach (InteractiveRegion r in interactiveRegions)
            {
                PolygonN retRegion = r.CreateShadeRegion();
                if (retRegion.IsPointInside(pt))
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Flips IsOn on the region that was hit; a click outside every region changes nothing.
        /// </summary>
        public void ProcessUserClickOfRegion(PointF pt)
        {
            InteractiveRegion closestInteractiveRegion = FindClosestInteractiveRegion(pt);
            if (closestInteractiveRegion != null)
            {
                if (closestInteractiveRegion.IsOn == false)
                {
                    closestInteractiveRegion.IsOn = true;
                }
                else
                {
                    closestInteractiveRegion.IsOn = false;
                }
            }
        }

        /// <summary>
        /// True when at least one region is on, and false when there are no regions at all.
        /// </summary>
        public bool ValidRegion
        {
            get
            {
                foreach (InteractiveRegion currentInteractiveRegion in interactiveRegions) 
                {
                    if (currentInteractiveRegion.IsOn)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #region INTERACTIVE
        /// <summary>
        /// Extracts the auto-frame's drawable primitives now and stores them, with copies of the
        /// roof lines, in a new switched-on region. Nothing in this class removes a region once it
        /// is added.
        /// </summary>
        public void Create(TrussSetGeometricLineCollection lines, Roofscape r, RoofscapeRecognizer rr, FramingTemplate ft, IAutoFrame autoframe)
        {
            PrimitiveBuffer pBuffer = ExtractPrimitives(autoframe);

            // New Region
            InteractiveRegion interactiveRegion = new InteractiveRegion(lines, r, rr, ft, pBuffer);
            interactiveRegions.Add(interactiveRegion);
        }
        #endregion //INTERACTIVE

        /// <summary>
        /// Collects the Design-view drawing of the container's IStructural entities plus its
        /// HipInfill entities, flattened into one buffer of primitives. Entities that do not
        /// implement IDraw are skipped. A null container gives an empty buffer, and
        /// CreatePrimitiveHull then returns false for it.
        /// </summary>
        public static PrimitiveBuffer ExtractPrimitives(IEntityParent entityContainer)
        {
            PrimitiveBuffer pBuffer = new PrimitiveBuffer();
            
            // Structural
            if (entityContainer != null)
            {
                EntityCollection allEntities = entityContainer.Entities.GetAllEntitiesOfType(typeof(IStructural), true);
                // Exterior Infill
                allEntities.Add(entityContainer.Entities.GetAllEntitiesOfType(typeof(HipInfill), false));

                foreach (object o in allEntities)
                {
                    IDraw t = (IEntity)o as IDraw;
                    if (t != null)
                    {
                        foreach (Primitive p in PrimitiveBuffer.FlattenPrimitives(t.GetDrawingBuffer(ViewType.Design, DrawingBufferArgs.Default), false))
                        {
                            pBuffer.Add(p);
                        }
                    }
                }
            }
            return pBuffer;
        }

        public override string EntityName
        {
            get { return "Interactive AutoFrame Data"; }
        }

        public override string EntityTypeName
        {
            get { return "Interactive AutoFrame Data"; }
        }
        public override bool RegisterLocalMaskEnums()
        {
            return false;
        }

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            entityInfo.Name = this.EntityName;
            entityInfo.ShortInfo = "";
            entityInfo.Properties = "";
        }

        /// <summary>
        /// Outside the Design view, the buffer still holds one empty group. In the Design view,
        /// each switched-on region adds its filled outline and then its framing primitives. The
        /// group mask is the OR of all child masks, taken after everything has been added.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
             // allocate new buffer
            DrawingBuffer buffer = new DrawingBuffer();

            GroupPrimitive groupPrim = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.MultiPoint);
            groupPrim.DrawOrderHint = Primitive.DrawingOrderHint.Before3dLines;
            
            groupPrim.IconImageName = "autoframe.inputFramingTemplates.ico";

            if (viewType == ViewType.Design)
            {

                foreach (InteractiveRegion r in InteractiveRegions)
                {
                    PolygonN retRegion = r.CreateShadeRegion();
                    System.Drawing.PointF[] pointArray = new System.Drawing.PointF[retRegion.NumPoints];
                    for (int i = 0; i < retRegion.NumPoints; i++)
                    {
                        pointArray[i] = retRegion[i];
                    }
                    // OFF_OFF marks a region with no framing primitives; its outline then always
                    // comes from the roof lines, because an empty buffer yields no hull.
                    InteractiveLineID id = InteractiveLineID.OFF_ON;
                    if (r.IsOn == false || r.AutoFrameBuffer.Count == 0)
                    {
                        id = InteractiveLineID.OFF_OFF;
                    }
                    Mask detail = Types.MaskDetail(FamilyType.PolyLine, id);
                    PolyLine gapSeg = new PolyLine(detail, pointArray, true);
                    gapSeg.ColorMask = gapSeg.FillMask = detail;
                    groupPrim.Primitives.Add(gapSeg);
                    
                    groupPrim.Primitives.AddRange(r.AutoFrameBuffer);
                }
            }

            foreach (Primitive p in groupPrim.Primitives)
            {
                groupPrim.Mask |= p.Mask;
            }

            buffer.Add(groupPrim);

            return buffer;
        }

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return UndoRedoMemento.Empty;
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
        }

        /// <summary>
        /// An untyped list that holds only InteractiveRegion objects; each loop casts its elements
        /// back to that type.
        /// </summary>
        private ArrayList interactiveRegions = new ArrayList();
        public InteractiveAutoFrameEntity()
            : base()
        {

        }
    }
}
