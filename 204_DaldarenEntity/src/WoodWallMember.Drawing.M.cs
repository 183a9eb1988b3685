using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    public partial class WoodWallMember
    {
        // The views that show the wall from above: there the member is its outline in the wall's plan.
        private const ViewType PlanViews = ViewType.Plan | ViewType.PlanView | ViewType.FramingPlanView | ViewType.BottomPlateView;

        /// <summary>
        /// The member drawn with the given mask (its component's colour for it, part 204's wall
        /// components): its outline in the wall's plan in the views from above, else its outline
        /// in the wall's elevation, as one group under the member's name and id. Nothing in a view
        /// the member is not drawn in, or before it has an outline.
        /// </summary>
        public DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args, Mask mask)
        {
            return DrawOutline(viewType, mask, null);
        }

        /// <summary>
        /// As above, with the outline also drawn filled with the fill mask under it (a wall's
        /// cavity filler lying wholly in an opening).
        /// </summary>
        public DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args, Mask mask, Mask fillMask)
        {
            return DrawOutline(viewType, mask, fillMask);
        }

        private DrawingBuffer DrawOutline(ViewType viewType, Mask mask, Mask? fillMask)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            if ((viewType & ViewsNotValidForDrawing) != 0 || Poly == null)
                return buffer;
            PolygonN outline = (viewType & PlanViews) != 0 ? LocalPlanPolygon : Poly;
            if (outline == null)
                return buffer;
            GroupPrimitive gp = new GroupPrimitive(EntityName, ID);
            if (fillMask.HasValue)
                gp.Primitives.Add(new PolyLine(fillMask.Value, outline) { DrawSolid = true });
            gp.Primitives.Add(new PolyLine(mask, outline));
            gp.SetMaskFromPrimitives();
            buffer.Add(gp);
            return buffer;
        }
    }
}
