/*
 * Displays a fill-gap preview made of three parts: an arrow-shaped polygon laid along the gap
 * segment, the convex hull of the gap-filling framing's primitives, and those primitives
 * themselves. The constructor extracts the primitives once and builds the arrow once. Both
 * therefore stay fixed for the entity's lifetime, and later changes to the fill-gap object are not
 * shown. Content is drawn only in the Design view.
 */
using System;
using System.Collections.Generic;

using LormeNix.TrussBase.Interfaces;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Persistence.Utilities;
using Daldaren.Collections;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.MaterialManagement.BusinessEntities;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.BusinessEntities.Interfaces;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here

    public class InteractiveFillGapEntityFactory
    {
        /// <summary>
        /// Returns the new entity as IInteractiveFillGapEntity, since the entity class itself is
        /// internal.
        /// </summary>
        public static IInteractiveFillGapEntity NewInstance(LineSeg fillGapSeg,
                                                            bool drawDoubleArrow,
                                                            Units unitConverter,
                                                            IFillGaps fillGap)
        {
            return new InteractiveFillGapEntity(fillGapSeg, drawDoubleArrow, unitConverter,
                                                fillGap);
        }
    }

    internal class InteractiveFillGapEntity : EntityBase, IInteractiveFillGapEntity, IEntity, ISpecializedUndoRedoMemento
    {
        PolygonN fillGapPoly;
        PrimitiveBuffer primBuffer;


        public InteractiveFillGapEntity(LineSeg fillGapSeg,
                                        bool drawDoubleArrow,
                                        Units unitConverter,
                                        IFillGaps fillGap)
            : base()
        {
            primBuffer = InteractiveAutoFrameEntity.ExtractPrimitives(fillGap);
            BuildPolygon(fillGapSeg, drawDoubleArrow, unitConverter);
        }
        /// <summary>
        /// Creats a polygon with the indeterminate arrow shape
        /// </summary>
        void BuildPolygon(LineSeg fillGapSeg,
                            bool drawDoubleArrow,
                            Units unitConverter)
        {
            // Sizes are fixed in inches and converted to internal units: the shaft is 1 inch wide,
            // and the heads are 2 inches across and 2 inches long. Example: a double arrow on a 3
            // inch gap gets head length min(2, 1.5) = 1.5 and shaft length 1.5, so both head bases
            // meet at the midpoint. A single arrow on a 1.5 inch gap gets a 1.5 inch head and zero
            // shaft, leaving only a head based at the start.
            FPointArray polygonPointArray = new FPointArray();

            float gapLength = fillGapSeg.Length();
            float arrowWidthInternal = unitConverter.DistanceToInternal(1, Units.LengthUnits.Inches);
            float arrowWingsInternal = unitConverter.DistanceToInternal(2, Units.LengthUnits.Inches);
            float arrowLengthInternal = unitConverter.DistanceToInternal(2, Units.LengthUnits.Inches);
            // Heads are shortened to fit short gaps, so the shaft never runs behind the start or
            // into the start head.
            arrowLengthInternal = Math.Min(arrowLengthInternal, drawDoubleArrow ? gapLength * 0.5f : gapLength);
            // Measured from the start point to the base of the end head, so with a start head the
            // visible shaft is shorter than this value.
            float shaftLengthInternal = gapLength - arrowLengthInternal;

            // Get the line direction and rotation of the line segment (lineSeg)
            FPoint lineRotation;
            FPoint lineDir = fillGapSeg.LineDirection;
            // The direction turned 90 degrees counter-clockwise; adding it offsets points to one
            // side of the segment, and subtracting it offsets them to the other side.
            lineRotation = new FPoint(-lineDir.Y, lineDir.X); // Same as  MathHelper.RotateDeg

            // Points run along the positive side from the start to the end tip, then back along
            // the negative side, which gives one closed outline.
            if (drawDoubleArrow)
            {
                // Start point
                polygonPointArray.Add(fillGapSeg[0]); // 1
                polygonPointArray.Add(fillGapSeg[0] + lineRotation * (arrowWingsInternal * 0.5f) + (lineDir * arrowLengthInternal)); // 2
                polygonPointArray.Add(fillGapSeg[0] + lineRotation * (arrowWidthInternal * 0.5f) + (lineDir * arrowLengthInternal)); // 3
            }
            else
            {
                // Start point
                polygonPointArray.Add(fillGapSeg[0] + lineRotation * (arrowWidthInternal * 0.5f)); // 1' 
            }

            // Shaft Start
            polygonPointArray.Add(fillGapSeg[0] + lineRotation * (arrowWidthInternal * 0.5f) + (lineDir * shaftLengthInternal)); // 4
            polygonPointArray.Add(fillGapSeg[0] + lineRotation * (arrowWingsInternal * 0.5f) + (lineDir * shaftLengthInternal)); // 5

            // End point
            polygonPointArray.Add(fillGapSeg[1]); // 6
            polygonPointArray.Add(fillGapSeg[0] - lineRotation * (arrowWingsInternal * 0.5f) + (lineDir * shaftLengthInternal)); // 7
            polygonPointArray.Add(fillGapSeg[0] - lineRotation * (arrowWidthInternal * 0.5f) + (lineDir * shaftLengthInternal)); // 8

            // Shaft Start
            if (drawDoubleArrow)
            {
                polygonPointArray.Add(fillGapSeg[0] - lineRotation * (arrowWidthInternal * 0.5f) + (lineDir * arrowLengthInternal)); // 9
                polygonPointArray.Add(fillGapSeg[0] - lineRotation * (arrowWingsInternal * 0.5f) + (lineDir * arrowLengthInternal)); // 10
            }
            else
            {
                polygonPointArray.Add(fillGapSeg[0] - lineRotation * (arrowWidthInternal * 0.5f)); // 4'
            }

            // The outline has ten points with a double arrow and seven with a single one.
            fillGapPoly = new PolygonN(polygonPointArray);
        }

        /// <summary>
        /// Other views get an empty buffer. In the Design view, the arrow is drawn as OFF_OFF and
        /// the primitive hull as OFF_ON, but only when the hull has three or more points.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {

            DrawingBuffer buffer = new DrawingBuffer();
            
            if (viewType == ViewType.Design)
            {
                GroupPrimitive groupPrim = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.MultiPoint);
                groupPrim.DrawOrderHint = Primitive.DrawingOrderHint.Before3dLines;

                Mask detail = Types.MaskDetail(FamilyType.PolyLine, InteractiveLineID.OFF_OFF);
                PolyLine gapSeg = new PolyLine(detail, fillGapPoly);
                gapSeg.ColorMask = gapSeg.FillMask = detail;
                groupPrim.Primitives.Add(gapSeg);


                // Creates hull polygon utilizing the primitives that exists in the raw visual regoin of the shade region
                PolygonN hullRegion;
                if (InteractiveAutoFrameEntity.CreatePrimitiveHull(primBuffer,out hullRegion))
                {
                    System.Drawing.PointF[] pointArray = new System.Drawing.PointF[hullRegion.NumPoints];
                    for (int i = 0; i < hullRegion.NumPoints; i++)
                    {
                        pointArray[i] = hullRegion[i];
                    }
                    InteractiveLineID id = InteractiveLineID.OFF_ON;
                    Mask detail2 = Types.MaskDetail(FamilyType.PolyLine, id);
                    PolyLine gapSeg2 = new PolyLine(detail2, pointArray, true);
                    gapSeg2.ColorMask = gapSeg2.FillMask = detail2;
                    groupPrim.Primitives.Add(gapSeg2);
                }

                // The mask is taken here, before the framing primitives are appended, so it
                // reflects only the arrow and hull outlines.
                groupPrim.SetMaskFromPrimitives();

                // Visible geometry
                groupPrim.Primitives.AddRange(primBuffer);

                buffer.Add(groupPrim);
            }
            return buffer;
        }

        public override ViewType ViewsNotValidForDrawing
        {
            get { return ViewType.Wind; }
        }

        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.ENTITYNAME_INTERACTIVEFILLGAP); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.ENTITYNAME_INTERACTIVEFILLGAP); }
        }

        public override bool RegisterLocalMaskEnums()
        {
            return false;
        }

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return UndoRedoMemento.Empty;
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
        }
    }
}
