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
        }
    }
}
