using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    public static class ViewDrawingBufferExtensions
    {
        /// <summary>
        /// The view's drawing anew: its router's changes since it last drew (part 324's option
        /// review grid command asks the job's current view, which is a view router); null for a
        /// view that routes none.
        /// </summary>
        public static PrimitiveChangeBuffer GetDrawingBuffer(this IView view)
        {
            return (view as Daldaren.Interfaces.IViewRouter)?.GetDrawingBuffer();
        }
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entity of the ID among the parent's entities (searched into when recursive), or null
        /// (part 324's option combos look their options up in the option container).
        /// </summary>
        public static IEntity FindChildEntity(IEntityParent parent, System.Guid id, bool recursive)
        {
            return parent?.Entities.FindChildEntity(id, recursive);
        }
    }
}
