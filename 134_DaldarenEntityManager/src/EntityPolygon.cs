using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Provides access to an entity polygon.
    /// </summary>
    internal class EntityPolygon
    {
        #region Private Variables

        /// <summary>
        /// The geometry, item and slice type are set once in the constructor and never changed
        /// afterwards, so an instance always reports the same pairing.
        /// </summary>
        private PolygonN poly;
        private IEntity entity;
        private BuildingSliceType type;

        #endregion Private Variables

        /// <summary>
        /// EntityPolygon constructor.
        /// </summary>
        /// <param name="polygon">Polygon by area<see cref="PolygonN"/> Group of points defining the entity area.</param>
        /// <param name="item">Structural Entity object <see cref="IEntity"/>.</param>
        /// <param name="geometryType">Structural Entity Type <see cref="BuildingSliceType"/>.</param>
        internal EntityPolygon(PolygonN polygon, IEntity item, BuildingSliceType geometryType)
        {
            // No argument is checked; a null polygon or item is stored as given, and a null item
            // only changes what Type reports.
            poly = polygon;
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
                // instead of Structural; any other slice type is returned unchanged even when the
                // item is null.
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
        /// Gets the entity Polygon area.
        /// </summary>
        /// <value>Returns entity Polygon area.<see cref="PolygonN"/>.</value>
        internal PolygonN Poly
        {
            get
            {
                return poly;
            }
        }
    }
}
