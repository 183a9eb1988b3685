using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    /// <summary>
    /// A floor panel draws itself into the views (the floor panel report, part 186, asks the job
    /// for the panel's elevation drawing).
    /// </summary>
    public partial class FloorPanelEntity : IDraw
    {
        /// <summary>
        /// The panel as one group: its outline (the floor panel line FloorPanelLineID.Panel) and
        /// what its entities and decking regions draw in plan. In its elevation the panel is seen
        /// laid flat and turned square to its layout (its elevation transform, as its lifting
        /// points are placed); in any other view it is drawn as it lies in plan.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            if ((viewType & ViewsNotValidForDrawing) != 0)
            {
                return buffer;
            }

            GroupPrimitive group = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.CheckChildren);
            if (PlanPolygon != null && PlanPolygon.NumberOfSides > 0)
            {
                group.Primitives.Add(new PolyLine(Types.MaskDetail(FamilyType.FloorPanel, FloorPanelLineID.Panel), PlanPolygon));
            }

            ViewType memberView = viewType == ViewType.Elevation ? ViewType.Plan : viewType;
            foreach (IEntity entity in InternalEntities)
            {
                AddDrawing(group, entity as IDraw, memberView, args);
            }
            foreach (FloorDeckingContainer region in sheathingRegions)
            {
                AddDrawing(group, region as IDraw, memberView, args);
            }

            if (viewType == ViewType.Elevation)
            {
                group.GeometricTransform(GetPanelElevTransform());
            }
            buffer.Primitives.Add(group);
            return buffer;
        }

        private static void AddDrawing(GroupPrimitive group, IDraw drawn, ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer drawing = drawn?.GetDrawingBuffer(viewType, args);
            if (drawing == null)
            {
                return;
            }
            foreach (Primitive primitive in drawing.Primitives)
            {
                group.Primitives.Add(primitive.CreateCopy());
            }
        }
    }
}
