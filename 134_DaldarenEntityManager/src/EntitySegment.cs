using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Provides access to an entity segment.
    /// </summary>
    internal class EntitySegment
    {
        #region Private Variables

        /// <summary>
        /// The segment, item and slice type are set once in the constructor and never changed
        /// afterwards, so an instance always reports the same pairing.
        /// </summary>
        private LineSeg seg;
        private IEntity entity;
        private BuildingSliceType type;

        #endregion Private Variables

        /// <summary>
        /// EntitySegment constructor.
        /// </summary>
        /// <param name="segment">Line Segment <see cref="LineSeg"/>. Used to create a segment.</param>
        /// <param name="item">Structural Entity object <see cref="IEntity"/>.</param>
        /// <param name="geometryType">Structural Entity Type <see cref="BuildingSliceType"/>.</param>
        internal EntitySegment(LineSeg segment, IEntity item, BuildingSliceType geometryType)
        {
            // No argument is checked; a null segment or item is stored as given, and a null item
            // only changes what Type reports.
            seg = segment;
            entity = item;
            type = geometryType;
        }

        /// <summary>
        /// Gets type of entity.
        /// </summary>
        /// <value>Returns entity type <see cref="BuildingSliceType"/>.</value>
        internal BuildingSliceType Type
        {
            get
            {
                // A structural slice needs an item to belong to, so without one it reports Invalid
                // instead of Structural; other slice types are returned unchanged even with no
                // item.
                if ((type == BuildingSliceType.Structural) && entity == null)
                {
                    return BuildingSliceType.Invalid;
                }
                return type;
            }
        }

        /// <summary>
        /// Gets Dynamic Entity.
        /// </summary>
        /// <value>Returns Structural Entity object.<see cref="IEntity"/>.</value>
        internal IEntity Entity
        {
            get
            {
                return entity;
            }
        }

        /// <summary>
        /// Gets the entity segment.
        /// </summary>
        /// <value>Returns entity segment.<see cref="LineSeg"/>.</value>
        internal LineSeg Segment
        {
            get
            {
                return seg;
            }
        }
    }
}
