using System.Collections.Generic;

// A list of entity segments and an entity segment's copy, which no part declares: written from part
// 088's hip infill (it hands a hip infill copies of its chords' and bottom chord's segments).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Entity segments in order (a hip infill's top chords).
    /// </summary>
    public class EntitySegmentCollection : List<EntitySegment>
    {
        public EntitySegmentCollection()
        {
        }

        /// <summary>
        /// A list of copies of the segments.
        /// </summary>
        public EntitySegmentCollection(IEnumerable<EntitySegment> segments)
        {
            foreach (EntitySegment segment in segments)
            {
                Add(new EntitySegment(segment));
            }
        }
    }

    public partial class EntitySegment
    {
        /// <summary>
        /// A copy: the same line of the same entity.
        /// </summary>
        public EntitySegment(EntitySegment source)
            : this(source.Entity, source.LocalMask, source.Index, source.ViewType)
        {
            SelectedEntityDetail = source.SelectedEntityDetail;
            absoluteSegment = source.absoluteSegment;
        }

        private Daldaren.Geometry.LineSeg3D absoluteSegment;

        /// <summary>
        /// A segment of no entity: a fixed line in space (part 202's truss ends mirrored across the
        /// truss's centre line, and the roof lines of a truss set).
        /// </summary>
        public static EntitySegment CreateAbsoluteEntitySegment(Daldaren.Geometry.LineSeg3D segment)
        {
            EntitySegment entitySegment = new EntitySegment(null, default(Daldaren.Shared.Mask), 0, default(Daldaren.Shared.ViewType));
            entitySegment.absoluteSegment = new Daldaren.Geometry.LineSeg3D(segment);
            return entitySegment;
        }

        /// <summary>
        /// The segment in plan (Seg2D).
        /// </summary>
        public Daldaren.Geometry.LineSeg Segment2D()
        {
            return Seg2D;
        }
    }
}
