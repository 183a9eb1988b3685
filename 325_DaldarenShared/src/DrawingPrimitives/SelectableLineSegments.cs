using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A selectable entity's lines in space, by segment (part 088's gable framing reads a truss's top
    /// chord lines so).
    /// </summary>
    public static class SelectableLineSegments
    {
        /// <summary>
        /// The entity's line for the segment's line id, in space: the segment made again on this
        /// entity when it names another, and its line raised as EntitySegment.Seg3D raises it; null
        /// when the entity draws no such line.
        /// </summary>
        public static LineSeg3D LineSegment(this ISelectable entity, EntitySegment segment)
        {
            if (entity == null || segment == null)
            {
                return null;
            }
            EntitySegment onEntity = ReferenceEquals(segment.SelectedEntity, entity) || segment.IsAbsoluteEntitySegment
                ? segment
                : new EntitySegment(entity, segment.LocalMask);
            return onEntity.Seg3D;
        }
    }
}
