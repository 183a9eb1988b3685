using Daldaren.Shared;

// The views a report drawing asks the job's entities to draw themselves in, which no part holds:
// written from its caller (part 186's truss drawing, which imports Daldaren.Drawing).
namespace Daldaren.Drawing
{
    public static class DrawingJobView
    {
        /// <summary>
        /// The view a truss is drawn in for its report picture: its elevation, the view the truss
        /// entities (the roof truss, the truss header) draw their profile in.
        /// </summary>
        public const ViewType Truss = ViewType.Elevation;
    }
}

namespace Daldaren.ServiceInterfaces
{
    public static class JobPortalEntityDrawing
    {
        /// <summary>
        /// The primitives an entity of the job draws in a view (part 186's truss drawing hands the
        /// entity it found by ID): the job's drawing of it when it draws itself, else none.
        /// </summary>
        public static Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer GetEntityDrawingBuffer(this IJobPortalEx portal, IEntity entity, Daldaren.Shared.ViewType viewType, DrawingBufferArgs args)
        {
            return entity is IDraw drawable
                ? portal.GetEntityDrawingBuffer(drawable, viewType, args)
                : new Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer();
        }
    }
}
