/*
 * Displays an outlooker preview: the outlooker's fabrication outline as a polygon, plus the
 * framing primitives extracted from it, grouped together in one Design-view primitive. Both are
 * captured once in the constructor. Unlike the fill-gap preview, no convex hull is drawn.
 */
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
    public class InteractiveOutlookerEntityFactory
    {
        /// <summary>
        /// Returns the internal entity through IInteractiveOutlookerEntity; the framing object is
        /// read only during construction.
        /// </summary>
        public static IInteractiveOutlookerEntity NewInstance(OutlookerFraming of)
        {
            return new InteractiveOutlookerEntity(of);
        }
    }

    internal class InteractiveOutlookerEntity : EntityBase, IInteractiveOutlookerEntity, IEntity, ISpecializedUndoRedoMemento
    {
        PolygonN outlookerPoly;
        PrimitiveBuffer primBuffer;


        public InteractiveOutlookerEntity(OutlookerFraming of)
            : base()
        {
            primBuffer = InteractiveAutoFrameEntity.ExtractPrimitives(of);
            BuildPolygon(of);
        }
        /// <summary>
        /// Creates a polygon from the outlooker's fabrication outline
        /// </summary>
        void BuildPolygon(OutlookerFraming of)
        {
            // Built once here and never rebuilt; the entity keeps no reference to the framing
            // object itself.
            outlookerPoly = new PolygonN(of.FabricationPoly);
        }

        /// <summary>
        /// The Design view gets one group containing the outline, marked OFF_OFF, followed by the
        /// framing primitives, and other views get an empty buffer. The mask is set before the
        /// primitives are appended, so it covers only the outline.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {

            DrawingBuffer buffer = new DrawingBuffer();

            if (viewType == ViewType.Design)
            {
                GroupPrimitive groupPrim = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.MultiPoint);
                groupPrim.DrawOrderHint = Primitive.DrawingOrderHint.Before3dLines;

                Mask detail = Types.MaskDetail(FamilyType.PolyLine, InteractiveLineID.OFF_OFF);
                PolyLine gapSeg = new PolyLine(detail, outlookerPoly);
                gapSeg.ColorMask = gapSeg.FillMask = detail;
                groupPrim.Primitives.Add(gapSeg);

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
