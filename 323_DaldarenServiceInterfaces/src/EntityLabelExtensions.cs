using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Draws an entity's label with the entity (parts 195, 196, 197, 204).
    /// </summary>
    public static class EntityLabelExtensions
    {
        /// <summary>
        /// Adds what the entity's label draws in the view to the entity's group; nothing when it
        /// has no label or the label draws nothing.
        /// </summary>
        public static void AddLabelPrimitives(this IEntityLabel entity, GroupPrimitive group, ViewType viewType, DrawingBufferArgs args)
        {
            IDraw label = entity.Label as IDraw;
            if (label == null)
                return;
            DrawingBuffer buffer = label.GetDrawingBuffer(viewType, args);
            if (buffer != null)
                group.Primitives.AddRange(buffer.Primitives);
        }
    }
}
