/*
 * Models a concrete entity as a closed plan polygon that is extruded between a bottom height and a
 * top height, both taken from the inherited base elevation and the ConcreteProperties values. It
 * lets the host hit-test, drag, edit, hatch, label, draw and structurally link that shape. Almost
 * every editing path builds a new PolygonN from planPolygon and passes it to
 * UpdatePolygonAfterModify. That method stores the polygon only when its area validates, and
 * otherwise shows a warning and leaves the shape unchanged. The caller then moves or re-anchors
 * the label only on success. Plan drawing and hatching use the outline directly, while elevation
 * and model drawing and the structural queries use ContactSurfaces, which rebuilds the extruded
 * faces from the current polygon on every access.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using LormeNix.AddIn.Resources;
using LormeNix.Settings;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Generic;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Settings;
using Daldaren.Shared;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DrawingPrimitives.Fonts;
using Daldaren.Shared.DrawingPrimitives.PDF;
using Daldaren.Materials;

// ReSharper disable once CheckNamespace
namespace Daldaren.EntityManager.Concrete
{
    /// <summary>
    /// Holds three pieces of state: the outline (planPolygon), the heights (properties) and the
    /// label. Serialization goes through SerializeHelper in both directions instead of through the
    /// fields directly.
    /// </summary>
    [Serializable]
    public class ConcreteEntity : EntityBase, ISelectable, IPersist, ISerializable, IDraw, IDragDropMove, IEntity, ICloneable, ISupportedModes, IEntityID, IDragDropMovePoint, IDoubleClickDrag, IDragDropMovePointEx, IDragDropMoveSegment, IAttachToLayer, IAllowHatching, IColorizationSchemeArgsProvider, ISimpleModify, IGeometricModifyBase, IModify, IAreaModify, IEntityLabel, IEntityParent,
        // Structural Interfaces
        IStructural, IAllowWallLink, IAllowPostInput, ILinkToEntity
    {
        /// <summary>
        /// Treated everywhere as closed: vertex n-1 connects back to vertex 0. Edits normally
        /// replace it with a new PolygonN instead of changing it in place.
        /// </summary>
        private PolygonN planPolygon;
        /// <summary>
        /// EntityName tolerates a null label, but the copy constructor and the edit methods call
        /// into it directly.
        /// </summary>
        private ILabel label;

        //********************** Properties ***************************//
        public PolygonN PlanPolygon
        {
            get { return planPolygon; }
            set { planPolygon = value; }
        }

		/// <summary>
		/// TopHeight and BottomHeight read through this reference, so assigning a new
		/// ConcreteProperties changes both heights immediately.
		/// </summary>
		public ConcreteProperties Properties
		{

			get { return properties; }
			set { properties = value; }
		}

        public float TopHeight
        {
            // Example: EntityBottomElevation 0, Elevation 10 and Depth 4 give a top of 14, while
            // BottomHeight below gives 10.
            get { return EntityBottomElevation + Properties.Elevation + Properties.Depth; }
        }

        public float BottomHeight
        {
            get { return EntityBottomElevation + Properties.Elevation; }
        }
        //***********************************************************//

        private ConcreteProperties properties = new ConcreteProperties();

        //********************* Constructors **************************//

        public ConcreteEntity() : base()
        {
        }

        /// <summary>
        /// Used by Copy(). The properties and the polygon are deep-copied, and the label copy is
        /// bound to the new entity through CreateCopy(this), so edits to the copy do not reach the
        /// source.
        /// </summary>
        protected ConcreteEntity(ConcreteEntity concrete)
            : base(concrete)
        {
            // Draw Properties
            properties = new ConcreteProperties(concrete.properties);
            planPolygon = new PolygonN(concrete.planPolygon); // deep copy
            // Label
            label = concrete.label.CreateCopy(this);
        }

        //********************* HitTest  ******************************//
        public HitTestConstraintType HitTestConstraint { get { return HitTestConstraintType.None; } }

        /// <summary>
        /// Returns this entity's distance to the pick point, and a smaller value wins. The distance
        /// already found by other entities is read first, then compared with the nearest outline
        /// edge. If that distance equals the other distance (less 0.0001) within ToleranceDistance
        /// and the pick lies inside the polygon, a sixty-fourth of an inch is subtracted, so the
        /// fill wins a tie with an entity drawn under it. The closest segment is recorded only when
        /// this entity ends up nearer.
        /// </summary>
        public float HitTest(ref HitTestDetail detail)
        {
// Standard procedure...
            // get the distance that other entities have detected since we have hit test constraints
            float entityDistance = detail.ClosestDistance;

            // now make sure our line is set up as the closest entity if we are, and get our distance
            float myDistance = SetUpClosestDistance(detail);

// Routine extended for this special case... (concrete section will be OVER the Framing section)
            if (Math.Abs(myDistance - (entityDistance - 0.0001f)) < Units.ToleranceDistance && PlanPolygon.IsPointInside(detail.RequestedSelectionPoint))
            {
                // We want our fill overtop of the entity, not under it... using this method as a tie breaker.
                myDistance -= Units.TolSixtyFourthInchToInternal;
            }
// Back to normal, as you were citizen...

            // only if we are selected - otherwise we do unnecessary calculations
            if (myDistance < entityDistance)
            {
                // set up the closest line seg for hit testing
                SetUpClosestLine(detail);
            }

            // Stays float.MaxValue when there is no polygon, so a missing outline never wins
            // selection.
            return myDistance;
        }

        // function to set up the distance for the hit test
        private float SetUpClosestDistance(HitTestDetail detail)
        {
            float myDistance = float.MaxValue;

            if (planPolygon != null)
            {
                // !!!!!! this is a closed polygon -- change if you decide to have an open polygon
                for (int i = 0; i < planPolygon.NumPoints; i++)
                {
                    // Wraps the last edge back to the first vertex. With 4 points, i = 3 gives k =
                    // 0, which tests the closing edge 3→0.
                    int k = i < planPolygon.NumPoints - 1 ? i + 1 : 0;

                    FPoint p1 = planPolygon[i];
                    FPoint p2 = planPolygon[k];
                    LineSeg outlineSegment = new LineSeg(p1, p2);

                    // The mask is the same for every edge; CheckSeg measures each edge against the
                    // pick under this mask.
                    Mask lineMask = ServiceInterfaces.Types.MaskDetail(ConcreteFamily.Concrete, ConcreteLineIDs.ConcreteLine);

                    float checkSegDistance = detail.CheckSeg(outlineSegment, lineMask);

                    // Keeps the minimum over all edges, so the result is the distance to the
                    // nearest outline edge.
                    if (checkSegDistance < myDistance)
                    {
                        myDistance = checkSegDistance;
                    }
                }
            }

            return myDistance;
        }

        // function to plug in pointers to closest line
        private void SetUpClosestLine(HitTestDetail detail)
        {
            // set up the closest line segment for selection purposes
            Mask lineMask = ServiceInterfaces.Types.MaskDetail(ConcreteFamily.Concrete, ConcreteLineIDs.ConcreteLine);
            // Passes the whole polygon so the detail can work out which edge was nearest and
            // record it for later edit calls such as MoveLine and Split.
            detail.SetUpClosestSegment(this, lineMask, planPolygon);
        }

        /// <summary>
        /// A line hits only when it crosses or touches the outline and is not judged wholly inside
        /// it, with an eighth-inch tolerance. A line drawn entirely within the interior therefore
        /// does not select the entity. The last-drawn-buffer check runs last and only when the
        /// geometric tests pass.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool isHit = false;
            var myPoly = PlanPolygon;
            if (myPoly.IsLineIntersectingOrInside(lineSegment)
                && !myPoly.IsLineInside(lineSegment, 1, 1, Units.TolEighthInchToInternal)
                && LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
            {
                isHit = true;
            }
            return isHit;
        }

        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {

            // Builds the rectangle as a four-point polygon so that the polygon containment and
            // overlap tests can be used on it.
            var testPoly = new PolygonN(rectangle.BottomRight, rectangle.BottomLeft, rectangle.TopLeft, rectangle.TopRight);

            // don't have to worry about the orientation of the polygons going in -- the IsPointInside does an up axis test on
            // each individual segment, so it works with either clockwise or counterclockwise polygons
            if (onlyInside)
            {
                // Window mode: the rectangle must enclose the entire outline.
                return testPoly.CompletelyContains(planPolygon) && RectangleHitTestLastDrawn(ref detail, rectangle, false);
            }
            else
            {
                // Crossing mode: a rectangle lying wholly within the outline does not select, so a
                // drag box inside the interior leaves this entity alone. Otherwise any overlap
                // that the drawn buffer confirms selects it.
                if (planPolygon.CompletelyContains(testPoly))
                {
                    return false;
                }
                return planPolygon.Overlaps(testPoly) && RectangleHitTestLastDrawn(ref detail, rectangle, false);
            }

        }
        /// <summary>
        /// Returns the selected outline edge lifted to the top height. SelectedEntityDetail carries
        /// the line type and AdditionalDetail carries the edge index. An unknown type or an
        /// out-of-range index yields a default LineSeg at the top height.
        /// </summary>
        public LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            ConcreteLineIDs lineType = (ConcreteLineIDs)entitySegment.SelectedEntityDetail;

            LineSeg footPrintLine = new LineSeg();
            if (lineType == ConcreteLineIDs.ConcreteLine)
            {
                if (planPolygon != null && planPolygon.NumPoints > 1 && entitySegment.AdditionalDetail >= 0 && entitySegment.AdditionalDetail < planPolygon.NumPoints)
                {
                    // Example: with 5 points, index 4 pairs with vertex 0 (the closing edge),
                    // while index 2 pairs with vertex 3.
                    int j = ((entitySegment.AdditionalDetail < (planPolygon.NumPoints - 1)) ? (entitySegment.AdditionalDetail + 1) : 0);
                    footPrintLine = new LineSeg(planPolygon[entitySegment.AdditionalDetail], planPolygon[j]);
                }
            }

            float height = TopHeight;  
            LineSeg3D finalLine = new LineSeg3D(
                new Point3D(footPrintLine[0].X, footPrintLine[0].Y, height),
                new Point3D(footPrintLine[1].X, footPrintLine[1].Y, height));

            return finalLine;
        } // LineSegment


        //****************** Serialization *******************//
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing and reading are both delegated to SerializeHelper, so the two must stay
            // symmetric for saved data to round-trip.
            SerializeHelper.DataOut(this, info, context);
        }
        /// <summary>
        /// Called by the formatter when deserializing; it does not chain to a base constructor that
        /// copies state, so SerializeHelper.DataIn must restore everything.
        /// </summary>
        private ConcreteEntity(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }



        //********************************* IDragDropMove members ******************************//
        public bool DragDropMoveTransform(ITransform transform)
        {
            // get the polygon
            PolygonN resultPoly = transform.TransformPolygon(planPolygon);

            // The label is moved by the same transform only when the new outline passes the area
            // check, so the label never follows a rejected move.
            if (UpdatePolygonAfterModify(resultPoly))
            {
                label.TransformLocation(transform);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the single vertex at pointIndex. All the other vertices are copied unchanged, so
        /// pointIndex must be within 0..NumPoints-1.
        /// </summary>
        public bool DragDropMovePointTransform(int pointIndex, ITransform transform)
        {
            FPoint[] newPoints = new FPoint[planPolygon.NumPoints];

            for (int i = 0; i < planPolygon.NumPoints; i++)
            {
                newPoints[i] = planPolygon[i];
            }

            FPoint point = planPolygon[pointIndex];
            newPoints[pointIndex] = transform.TransformPoint(point);

            var resultPoly = new PolygonN(newPoints);

            if (UpdatePolygonAfterModify(resultPoly))
            {
                // A reshape re-anchors the label to the new outline instead of transforming the
                // label as a whole.
                label.UpdateAnchor();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only X and Y of the dragged point are used; height comes from the properties. Unlike the
        /// other drag paths, this one also tells the parent that the entity changed.
        /// </summary>
        public bool UpdatePoint(int index, Point3D draggedPoint)
        {
            FPoint[] newPoints = new FPoint[planPolygon.NumPoints];

            for (int i = 0; i < planPolygon.NumPoints; i++)
            {
                newPoints[i] = planPolygon[i];
            }

            newPoints[index] = new FPoint(draggedPoint.X, draggedPoint.Y);

            var resultPoly = new PolygonN(newPoints);

            if (UpdatePolygonAfterModify(resultPoly))
            {
                label.UpdateAnchor();
                Parent.EntityChanged(this, EntityChangeType.UPDATE);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves both endpoints of edge segmentIndex→segmentIndex+1. The inject flags insert the
        /// original endpoint positions next to the moved ones, which keeps the neighbouring edges
        /// in place and adds a connecting segment. An index outside 0..NumPoints-1 returns false
        /// with no change.
        /// </summary>
        public bool DragDropMoveSegmentTransform(int segmentIndex, ITransform transform, TransformSegmentArgs args)
        {
            if (segmentIndex >= 0 && segmentIndex < planPolygon.NumPoints)
            {
                var resultPoly = new PolygonN(PlanPolygon);

                int i0 = segmentIndex;
                // The modulo wraps the last edge. With 4 points, segment 3 moves vertices 3 and 0.
                int i1 = (segmentIndex + 1) % resultPoly.NumPoints;

                var original0 = resultPoly[i0];
                var original1 = resultPoly[i1];

                resultPoly[i0] = transform.TransformPoint(resultPoly[i0]);
                resultPoly[i1] = transform.TransformPoint(resultPoly[i1]);

                if (args.InjectSegmentAtStartPoint || args.InjectSegmentAtEndPoint)
                {
                    // Switches to an FPointArray so vertices can be inserted. The array still
                    // holds the moved positions at i0 and i1.
                    var points = new FPointArray(resultPoly.Points);

                    if (args.InjectSegmentAtStartPoint)
                    {
                        // Finds where the moved start vertex sits and inserts its original
                        // position before it. Example: a square v0..v3 with segment 1 becomes v0,
                        // o1, v1', v2', v3.
                        var closestVertIndex = points.IndexOfClosestPoint(resultPoly[i0]);

                        points.Insert(closestVertIndex, original0);
                    }

                    if (args.InjectSegmentAtEndPoint)
                    {
                        // The moved end vertex is located by position, because the start insertion
                        // may already have shifted i1. Its original position goes right after it.
                        // Continuing the example: v0, o1, v1', v2', o2, v3.
                        var closestVertIndex = points.IndexOfClosestPoint(resultPoly[i1]);
                        points.Insert(closestVertIndex + 1, original1);
                    }

                    resultPoly = new PolygonN(points);
                }

                // Collapses vertices within a sixteenth inch of each other. A zero or tiny move
                // therefore does not leave the injected originals as duplicates of the moved
                // points.
                resultPoly = resultPoly.RemovedDuplicatePoints(Units.TolSixteenthInchToInternal);

                if (UpdatePolygonAfterModify(resultPoly))
                {
                    label.UpdateAnchor();
                    return true;
                }

                return false;
            }

            return false;
        }


        #region IAllowHatching Members

        /// <summary>
        /// Uses the same family and line mask as the outline drawing and hit testing.
        /// </summary>
        public Mask HatchingMask { get { return Daldaren.ServiceInterfaces.Types.MaskDetail(ConcreteFamily.Concrete, ConcreteLineIDs.ConcreteLine); } }

        public bool AllowHatching { get { return true; } }

        /// <summary>
        /// Only the composite plan view gets a hatch region, namely the outline. Every other view
        /// gets an empty region.
        /// </summary>
        public HatchRegion GetHatchingRegion(ViewType vt)
        {
            if (vt == ViewType.CompositePlan)
            {
                return new HatchRegion(PlanPolygon);
            }

            return new HatchRegion();
        }

        public LineSeg GetHatchingReferenceSeg()
        {
            // A horizontal segment through the origin, so the hatch orientation does not depend on
            // any edge of the outline.
            return new FPoint(0, 0).HorizontalLine().GetASegment();
        }

        public void OnHatchApplied()
        {
        }

        public void OnHatchRemoved()
        {
        }

        #endregion

        /// <summary>
        /// Always describes the plan view and builds a new object on each read.
        /// </summary>
        public ColorizationSchemeArgs Args
        {
            get
            {
                return new ColorizationSchemeArgs
                {
                    Region = GetHatchingRegion(ViewType.CompositePlan),
                    RefSeg = GetHatchingReferenceSeg()
                };
            }
        }

        public override string EntityName
        {
            get
            {
                // a labelled pad goes by its label (Conc1), as the job tree lists it
                if (label == null)
                    return AddInStrings.Text(ConcreteStrings.Concrete_EntityType);
                return label.Text;
            }
        }

        public override string EntityTypeName
        {
            get { return AddInStrings.Text(ConcreteStrings.Concrete_EntityType); }
        }

        //********************************* ISimpleModify ******************************//
        public bool Delete()
        {
            // Delete and Cut share the same removal from the parent container.
            return RemoveFromParentContainer();
        }

        //********************************* IGeometricModifyBase ******************************//
        public bool GeometricTransform(ITransform transform)
        {
            // Applies the transform directly, without the area check used by the drag and edit
            // paths, and always returns true. The label is moved with the same transform.
            PolygonN resultPoly = transform.TransformPolygon(planPolygon);
            planPolygon = new PolygonN(resultPoly);
            label.TransformLocation(transform);
            return true;
        }

        //********************************* IModify ******************************//
        public IModify Copy()
        {
            // Goes through the copy constructor, so the result has its own polygon, properties and
            // label copy.
            return new ConcreteEntity(this);
        }

        public bool Cut()
        {
            return RemoveFromParentContainer();
        }

        /// <summary>
        /// Level reassignment is handled entirely by the EntityBase helper.
        /// </summary>
        public bool AssignToLevel(BribeLio level)
        {
            return EntityBase.AssignEntityToNewLevel(this, level);
        }

        /// <summary>
        /// Leaves every height unchanged and reports success.
        /// </summary>
        public bool Elevate(float distance)
        {
            return true;
        }
        //********************************* IAreaModify ******************************//
        public bool OffsetLine(HitTestDetail detail, ITransform transform)
        {
            // AreaModifyHelper fills resultPoly through the ref argument. The named flag asks it
            // to also adjust entity point relationships.
            PolygonN resultPoly = new PolygonN();
            AreaModifyHelper.OffsetLine(detail, transform, planPolygon, ref resultPoly, modifyEntityPointRelationships: true);

            if (UpdatePolygonAfterModify(resultPoly))
            {
                label.UpdateAnchor();
                return true;
            }

            return false;

        }

        public bool MoveLine(HitTestDetail detail, ITransform transform)
        {
            // Every vertex within 0.05 internal units of either endpoint of the selected segment
            // is moved. A vertex that coincides with an endpoint within that tolerance moves as
            // well.
            float tolerance = 0.05f;

            FPoint[] newPoints = new FPoint[planPolygon.NumPoints];

            for (int i = 0; i < planPolygon.NumPoints; i++)
            {
                FPoint point = planPolygon.Points[i];

                if (detail.ClosestSelectedSegment[0].Equal(point, tolerance) ||
                    detail.ClosestSelectedSegment[1].Equal(point, tolerance))
                {
                    newPoints[i] = transform.TransformPoint(point);
                }
                else
                {
                    newPoints[i] = point;
                }
            }

            var resultPoly = new PolygonN(newPoints);

            if (UpdatePolygonAfterModify(resultPoly))
            {
                label.UpdateAnchor();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the first vertex within 0.05 of the selected point and transforms only that
        /// vertex. If no vertex matches, pointIndex stays 0 and vertex 0 is the one moved.
        /// </summary>
        public bool MovePoint(HitTestDetail detail, ITransform transform)
        {
            float tolerance = 0.05f;
            int pointIndex = 0;

            for (int i = 0; i < planPolygon.NumPoints; i++)
            {
                FPoint point = planPolygon.Points[i];

                if (detail.ClosestSelectedPoint.Equal(point, tolerance))
                {
                    pointIndex = i;
                    break;
                }
            }

            FPoint[] newPoints = new FPoint[planPolygon.NumPoints];

            for (int i = 0; i < planPolygon.NumPoints; i++)
            {
                newPoints[i] = planPolygon.Points[i];
            }

            FPoint point1 = planPolygon.Points[pointIndex];
            newPoints[pointIndex] = transform.TransformPoint(point1);

            var resultPoly = new PolygonN(newPoints);

            if (UpdatePolygonAfterModify(resultPoly))
            {
                label.UpdateAnchor();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inserts one vertex at distance along the selected edge, measured from whichever endpoint
        /// matches ClosestSelectedPoint. A missing segment, a distance not shorter than the
        /// segment, or no matching edge returns false with no change.
        /// </summary>
        public bool Split(HitTestDetail detail, float distance)
        {
            // split each segment into unique segment vertices 
            LineSeg segment = detail.ClosestSelectedSegment;
            bool done = false;
            if (segment != null)
            {
                FPointArray newVertices = new FPointArray(planPolygon.Points);
                float segmentLength = segment.Length();

                if (distance < segmentLength)
                {
                    for (int i = 0; i < planPolygon.NumPoints; i++)
                    {
                        // Wraps so the closing edge from the last vertex to vertex 0 is also
                        // considered.
                        int j = (i + 1) % planPolygon.NumPoints;
                        FPoint v0 = planPolygon.Points[i];
                        FPoint v1 = planPolygon.Points[j];

                        // The edge may be matched in either direction, since the selected
                        // segment's orientation need not follow the polygon's vertex order.
                        if (segment[0].Equal(v0, Units.ToleranceDistance) && segment[1].Equal(v1, Units.ToleranceDistance) ||
                            segment[0].Equal(v1, Units.ToleranceDistance) && segment[1].Equal(v0, Units.ToleranceDistance))
                        {
                            // Example: v0 = (0,0), v1 = (10,0), distance 3. If v0 is the selected
                            // point, alpha = 0.3 gives (3,0). Otherwise the else branch gives
                            // 0.3·0 + 0.7·10 = 7, i.e. (7,0), which is 3 from v1.
                            var alpha = distance / segmentLength;


                            FPoint midVert;
                            if (v0.Equal(detail.ClosestSelectedPoint, 0.05f))
                            {
                                float x = alpha * v1.X + (1 - alpha) * v0.X;
                                float y = alpha * v1.Y + (1 - alpha) * v0.Y;
                                midVert = new FPoint(x, y);
                            }
                            else
                            {
                                float x = alpha * v0.X + (1 - alpha) * v1.X;
                                float y = alpha * v0.Y + (1 - alpha) * v1.Y;
                                midVert = new FPoint(x, y);
                            }


                            // Rejects a computed vertex that does not lie on the selected segment
                            // within tolerance.
                            if (segment.PointOn(midVert, Units.ToleranceDistance))
                            {
                                // Inserting at j places the vertex between v0 and v1. When j is 0
                                // (the closing edge), putting it at the start still places it
                                // between the last vertex and the first in the closed ring.
                                newVertices.Insert(j, midVert);
                                done = true;
                                break;
                            }
                        }
                    }



                    if (done)
                    {
                        // The new outline still goes through the area check, which can reject the
                        // split.
                        return UpdatePolygonAfterModify(new PolygonN(newVertices));
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Inserts numPieces-1 evenly spaced vertices into every edge that matches the selected
        /// segment. The result is written straight to planPolygon. It returns true whenever a
        /// segment was selected, even when no edge matched, and numPieces of 1 or less inserts
        /// nothing.
        /// </summary>
        public bool SplitEqually(HitTestDetail detail, int numPieces)
        {
            // split each segment into unique segment vertices 
            LineSeg segment = detail.ClosestSelectedSegment;
            if (segment != null)
            {
                FPointArray newVertices = new FPointArray(planPolygon.Points);

                for (int i = 0; i < planPolygon.NumPoints; i++)
                {

                    int j = (i + 1) % planPolygon.NumPoints;
                    FPoint v0 = planPolygon.Points[i];
                    FPoint v1 = planPolygon.Points[j];

                    if (segment[0].Equal(v0, Units.ToleranceDistance) && segment[1].Equal(v1, Units.ToleranceDistance) ||
                        segment[0].Equal(v1, Units.ToleranceDistance) && segment[1].Equal(v0, Units.ToleranceDistance))
                    {
                        for (int k = 1; k < numPieces; k++)
                        {

                            // Example: v0 = (0,0), v1 = (9,0), numPieces 3. k = 1 gives alpha 1/3
                            // and x = 6, and k = 2 gives x = 3. Each is inserted at j, in front of
                            // the earlier one, so the order becomes v0, (3,0), (6,0), v1.
                            var alpha = (float)k / (float)numPieces;

                            float x = alpha * v0.X + (1 - alpha) * v1.X;
                            float y = alpha * v0.Y + (1 - alpha) * v1.Y;

                            FPoint midVert = new FPoint(x, y);
                            newVertices.Insert(j, midVert);

                        }
                    }
                }

                planPolygon = new PolygonN(newVertices);

                return true;
            }

            return false;
        }

        public bool AddPoint(HitTestDetail detail, FPoint pointToAdd)
        {
            PolygonN outPolygon;
            int insertIndex;

            // The helper decides where the point goes. The && means the outline is replaced only
            // if the helper succeeds and the area validates.
            if (AreaModifyHelper.AddPoint(planPolygon, detail, pointToAdd, out outPolygon, out insertIndex) &&
                UpdatePolygonAfterModify(outPolygon))
            {
                label.UpdateAnchor();
                return true;
            }

            return false;
        }

        public bool DeletePoint(HitTestDetail detail)
        {
            int origNumPoints = planPolygon.NumPoints;

            bool closestPointIsAnchor = false;
            PolygonN outPolygon;
            int deleteIndex;

            // The helper reports whether the removed vertex was the label anchor, and the label is
            // re-anchored only in that case.
            if (AreaModifyHelper.DeletePoint(planPolygon, detail, null, out closestPointIsAnchor, out outPolygon, out deleteIndex) &&
                UpdatePolygonAfterModify(outPolygon))
            {
                if (closestPointIsAnchor)
                {
                    label.UpdateAnchor();
                }

                return true;
            }

            return false;
        }

        public bool DeleteLine(HitTestDetail detail)
        {
            bool closestPointIsAnchor = false;
            PolygonN outPolygon;

            // Same pattern as DeletePoint: the label moves only when the helper says the anchor
            // was affected.
            if (AreaModifyHelper.DeleteLine(planPolygon, detail, null, out closestPointIsAnchor, out outPolygon) &&
                UpdatePolygonAfterModify(outPolygon))
            {
                if (closestPointIsAnchor)
                {
                    label.UpdateAnchor();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the name and a properties line of the form "Depth: d Elevation: e" in display
        /// units. ShortInfo is left empty.
        /// </summary>
        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            entityInfo.Name = EntityName;
            entityInfo.ShortInfo = "";
            entityInfo.Properties =   
                AddInStrings.Text(ConcreteStrings.ConcreteProps_Depth) + ": " + UnitsFactory.DefaultInstance.InternalToDisplayString(Properties.Depth, Units.Type.Distance, true) + " " +
                AddInStrings.Text(ConcreteStrings.ConcreteProps_Elevation) + ": " + UnitsFactory.DefaultInstance.InternalToDisplayString(Properties.Elevation, Units.Type.Distance, true);
        }

        /// <summary>
        /// Registers the family and line-ID enums with the type service, together with default
        /// colours for the outline and the label. Each entity enum is registered before the colour
        /// style keyed on one of its members.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            Daldaren.ServiceInterfaces.Types.RegisterFamilyEnum(typeof(ConcreteFamily));
            Daldaren.ServiceInterfaces.Types.RegisterEntityEnum(ConcreteFamily.Concrete, typeof(ConcreteLineIDs));


            // register default colors.    
            Color lineColor = Color.Black;
            // Light grey fill with alpha 125 of 255, so roughly half transparent.
            Color fillColor = System.Drawing.Color.FromArgb(125,
                System.Drawing.Color.LightGray.R,
                System.Drawing.Color.LightGray.G,
                System.Drawing.Color.LightGray.B);

            Daldaren.ServiceInterfaces.Types.RegisterDefaultColorStyle(ConcreteFamily.Concrete, ConcreteLineIDs.ConcreteLine, lineColor, fillColor);

            Daldaren.ServiceInterfaces.Types.RegisterEntityEnum(ConcreteFamily.Concrete, typeof(ConcreteLabelLineIDs));

            Daldaren.ServiceInterfaces.Types.RegisterDefaultColorStyle(ConcreteFamily.Concrete, ConcreteLabelLineIDs.ConcreteLabel, Color.Black, Color.Transparent);

            return true;
        }

        /// <summary>
        /// Yields one closed polyline over the outline, but only in composite plan and only with at
        /// least 2 vertices; otherwise the list is empty.
        /// </summary>
        public override IEnumerable<Daldaren.Shared.DrawingPrimitives.Primitive> GetHighlightPrimitives(Mask mask, ViewType view)
        {
            List<Daldaren.Shared.DrawingPrimitives.Primitive> buffer = new List<Daldaren.Shared.DrawingPrimitives.Primitive>();

            if (planPolygon.NumPoints > 1 && view == ViewType.CompositePlan)
            {
                // create the highlighted polygon
                FPoint[] verts = new FPoint[planPolygon.NumPoints];

                for (int i = 0; i < planPolygon.NumPoints; i++)
                {
                    verts[i] = planPolygon[i];
                }

                buffer.Add(new Daldaren.Shared.DrawingPrimitives.PolyLine(mask, verts, true));
            }

            return buffer;
        }

        /// <summary>
        /// Builds one group for the entity. Plan view draws the closed outline and the label.
        /// Elevation and model views draw one 3D face per contact surface. ViewType.None returns
        /// the shared read-only buffer without adding anything.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer drawingBuffer = new DrawingBuffer();
            GroupPrimitive mainGroup = new GroupPrimitive(EntityName, ID);
            Mask concreteMask = ServiceInterfaces.Types.MaskDetail(ConcreteFamily.Concrete, ConcreteLineIDs.ConcreteLine);
            if (viewType == ViewType.None)
            {
                return DrawingBuffer.ReadonlySingleton;
            }
            else if (viewType == ViewType.CompositePlan)
            {
                mainGroup.DrawOrderHint = Primitive.DrawingOrderHint.Structural2;

                // One extra slot is kept so the first vertex can be repeated at the end. With 4
                // points this gives 5 vertices, and the polyline is created with its closed flag
                // false because the closure is explicit.
                PointF[] verts = new PointF[planPolygon.NumPoints + 1];

                for (int i = 0; i < verts.Length - 1; i++)
                {
                    verts[i] = planPolygon[i];
                }
                verts[verts.Length - 1] = planPolygon[0];

                
                var outline = new PolyLine(concreteMask, verts, false)
                {
                    ColorMask = concreteMask,
                    DrawOrderHint = Primitive.DrawingOrderHint.SelectionOutline
                };
                mainGroup.Primitives.Add(outline);



                // Label primitives join the same group, so they share its draw order and mask.
                this.AddLabelPrimitives(mainGroup, viewType, args);
            }

            else if (viewType == ViewType.Elevation || viewType == ViewType.Model)
            {
                // Read once into a local because the property rebuilds the surfaces on each
                // access.
                ContactSurfaceCollection contactSurfaces = ContactSurfaces;
                foreach (var surface in contactSurfaces)
                {
                    var pts = surface.Vertices;
                    var numPoints = pts.Count;
                    var polyFace = new Polygon3D(numPoints, concreteMask);

                    for (int i = 0; i < numPoints; i++)
                    {
                        polyFace.AddPoint(pts[i]);
                    }

                    // Top faces point up and bottom faces point down. Side faces keep whatever
                    // normal Polygon3D gives them by default.
                    if (surface.Face == ContactFaceType.Top)
                    {
                        polyFace.Normal = new Vector3DStruct(0, 0, 1);
                    }
                    else if (surface.Face == ContactFaceType.Bottom)
                    {
                        polyFace.Normal = new Vector3DStruct(0, 0, -1);
                    }

                    mainGroup.Primitives.Add(polyFace);
                }
            }

            // This hint is applied last, so it is the one every view branch ends with.
            mainGroup.DrawOrderHint = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.CommonAlways;

            // Run after all children are added, so the group mask covers every primitive in it.
            mainGroup.SetMaskFromPrimitives();
            drawingBuffer.Add(mainGroup);

            return drawingBuffer;
        }

        // label methods & props
        public ILabel Label { get { return label; }  set { label = value; } }


        public override Type LabelSettingsType => typeof(DisplayConcreteLabelSettings);

        public EntityLabelAppCat LabelApplicationCategory { get { return EntityLabelAppCat.App_25_Concrete; } }

        /// <summary>
        /// Matches by ID instead of by reference.
        /// </summary>
        public bool IsMyLabel(ILabel label)
        {
            return Label.ID == label.ID;
        }

        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            // An empty segment places no constraint on where the label may sit.
            return new LineSeg();
        }

        public LocationLabel GetDefaultLabelLocation(ILabel label)
        {
            FPoint[] points = new FPoint[planPolygon.NumPoints];

            for (int i = 0; i < planPolygon.NumPoints; i++)
            {
                points[i] = planPolygon[i];
            }

            // The default label spot is taken from the lower right of the outline vertices.
            return LocationLabel.LowerRight(points);
        }

        // EntityLabel
        public override string EntityLabelType { get { return AddInStrings.Text(ConcreteStrings.Concrete_EntityType); } }


        public Personality GetMyPersonality { get { return Personality.Concrete; } }

        //********************************* IStructural ******************************//
        public bool Earthed { get { return false; } }
        /// <summary>
        /// The first outline edge (vertex 0 to vertex 1) at the top height; it reads index 1, so
        /// the outline needs at least 2 vertices.
        /// </summary>
        public LineSeg3D ReferenceEdge { get { return new LineSeg3D(new Point3D(this.PlanPolygon[0].X, this.PlanPolygon[0].Y, this.TopHeight), new Point3D(this.PlanPolygon[1].X, this.PlanPolygon[1].Y, this.TopHeight)); } }

        public StructuralType StructureType { get { return StructuralType.Concrete; } }
        public StructuralSubTypeFlag StructureSubTypeFlags { get { return StructuralSubTypeFlag.Foundation; } }
        public IAllowTrussInput AutoEndTrussInputEntity { get { return null; } }
        public bool IsStructural { get { return false; } }

        //********************* IStructuralCustodian ***************************//
        public bool CanProvideExternalCeilingSupport { get {return !Earthed; } }
        //********************************* IStructural ******************************//

        public IMaterial GetMaterial()
        {
            return null;
        }

        public Personality GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return GetMyPersonality;
        }

        public int Weight()
        {
            return 0;
        }

        public string GetLabel()
        {
            // Reads the label text directly; EntityName is the property that falls back to the
            // type name when there is no label.
            return Label.Text;
        }

        //********************** IStructuralCustodian ************************//
        public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
        {
            // Never splits a connection into islands; islands is set to null so the out parameter
            // is assigned.
            islands = null;

            return false;
        }

        public float GetBottomOfReference(FPoint pt)
        {
            // The top and bottom are flat, so the point is ignored and the same heights hold
            // everywhere.
            return BottomHeight;
        }

        public float GetTopOfReference(FPoint pt)
        {
            return TopHeight;
        }

        public bool CanLinkWallTopToMyBottom(FPoint pt)
        {
            // All wall and post linking queries below allow every combination at any point.
            return true;
        }

        public bool CanLinkWallTopToMyTop(FPoint pt)
        {
            return true;
        }

        public bool CanLinkWallBottomToMyBottom(FPoint pt)
        {
            return true;
        }

        public bool CanLinkWallBottomToMyTop(FPoint pt)
        {
            return true;
        }

        public Plane3D GetBottomDefiningPlane(FPoint pt)
        {
            // Returns the first bottom face. BuildContactSurfacesWithTopAndBottomPoints adds
            // exactly one, so this is that face.
            foreach (var surface in ContactSurfaces)
            {
                if (surface.Face == ContactFaceType.Bottom)
                {
                    return surface.Plane;
                }
            }
            return null;
        }

        public Plane3D GetTopDefiningPlane(FPoint pt)
        {
            // Rebuilds the surfaces and asks the collection for its top face; null means no top
            // face was found.
            var top = ContactSurfaces.GetTopSurfaceFace();
            if (top != null)
            {
                return top.Plane;
            }
            return null;
        }

        public bool Overlap2DRectangle(FRect r)
        {
            var polyN1 = this.PlanPolygon;

            var polyN2 = new PolygonN(new Polygon4(r.BottomLeft, r.TopLeft, r.TopRight, r.BottomRight));

            // The corner tests also accept a rectangle whose corners lie inside the outline, in
            // addition to whatever Overlaps reports.
            return polyN1.Overlaps(polyN2) || polyN1.IsPointInside(r.BottomLeft) || polyN1.IsPointInside(r.BottomRight) || polyN1.IsPointInside(r.TopLeft) || polyN1.IsPointInside(r.TopRight);
        }

        public bool CanLinkPostTopToMyBottom(FPoint pt)
        {
            return true;
        }

        public bool CanLinkPostTopToMyTop(FPoint pt)
        {
            return true;
        }

        public bool CanLinkPostBottomToMyBottom(FPoint pt)
        {
            return true;
        }

        public bool CanLinkPostBottomToMyTop(FPoint pt)
        {
            return true;
        }

        LineSeg IAllowPostInput.TopMemberRefSegment()
        {
            return new LineSeg();
        }

        public LinkingType LinkingType { get { return LinkingType.Foundation; } }
        /// <summary>
        /// A new dictionary is built on each read. Example: top 14 and bottom 10 give a middle of
        /// 12.
        /// </summary>
        public Dictionary<LinkLocation, float> LinkToEntityHeight
        {
            get
            {
                return new Dictionary<LinkLocation, float>
                {
                    { LinkLocation.Top, TopHeight },
                    { LinkLocation.Bottom,BottomHeight },
                    { LinkLocation.Middle, (TopHeight + BottomHeight) / 2.0f }
                };
            }
        }

        /// <summary>
        /// Rebuilt on every access from the current outline and heights, so callers that loop over
        /// it should read it once.
        /// </summary>
        public ContactSurfaceCollection ContactSurfaces
        {
            get
            {
                // get our footprint
                FPointArray points = new FPointArray();

                // add polypoints
                foreach (FPoint p in planPolygon.Points)
                {
                    points.Add(p);
                }

                // remove any collinear points for our purposes
                points = ContactSurface.RemoveCollinearPoints(points);

                // get the number of points
                int numPoints = points.Count;

                // see if it is a valid poly
                if (numPoints < 3)
                {
                    // Fewer than 3 remaining vertices cannot enclose an area, so no surfaces are
                    // returned (null, not an empty collection).
                    return null;
                }

                // set up the box / poly
                float topHeight = TopHeight;
                float bottomHeight = BottomHeight;
                Point3DArray topPoints = new Point3DArray();
                Point3DArray bottomPoints = new Point3DArray();

                // set up top and bottom x ys 
                for (var i = 0; i < numPoints; i++)
                {
                    topPoints.Add(new Point3D(points[i].X, points[i].Y, topHeight));
                    bottomPoints.Add(new Point3D(points[i].X, points[i].Y, bottomHeight));
                }

                return BuildContactSurfacesWithTopAndBottomPoints(topPoints, bottomPoints);
            }
        }

        /// <summary>
        /// Makes one side face per edge, then one top face and one bottom face, which share the
        /// same vertex order. Each side face runs top i, top k, bottom k, bottom i.
        /// </summary>
        private ContactSurfaceCollection BuildContactSurfacesWithTopAndBottomPoints(Point3DArray topPoints, Point3DArray btmPoints)
        {

            int numPoints = topPoints.Count;

            ContactSurfaceCollection surfaces = new ContactSurfaceCollection();

            for (int i = 0; i < numPoints; i++)
            {
                // Wraps the last side to vertex 0. With 4 points, i = 3 gives k = 0.
                int k = i + 1 < numPoints ? i + 1 : i + 1 - numPoints;
                var newDim = new ContactSurface(ContactFaceType.Side, new[] { topPoints[i], topPoints[k], btmPoints[k], btmPoints[i] })
                {
                    Weight = 0
                };

                surfaces.Add(newDim);
            }

            var newTop = new ContactSurface(ContactFaceType.Top, topPoints)
            {
                Weight = -8
            };
            surfaces.Add(newTop);

            var newBottom = new ContactSurface(ContactFaceType.Bottom, btmPoints)
            {
                Weight = 7
            };
            surfaces.Add(newBottom);

            return surfaces;
        }

        /// <summary>
        /// This is the common gate for edits. If the area validates, planPolygon is replaced with a
        /// new polygon built from the result's points and the method returns true. Otherwise a
        /// medium-priority OK warning is shown, the outline stays as it was, and false lets callers
        /// skip their label updates.
        /// </summary>
        private bool UpdatePolygonAfterModify(PolygonN resultPoly)
        {
            if (resultPoly.ValidateArea())
            {
                planPolygon = new PolygonN(resultPoly.Points);
                return true;
            }

            DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Medium, ConcreteStrings.ConcreteWarning_Attention.ToString(), ConcreteStrings.ConcreteWarning_AreaInvalid.ToString(), MessageSettings.MessageButtons.OK, ConcreteStrings.ConcreteWarning_Attention.ToString());
            return false;
        }

    }
}
