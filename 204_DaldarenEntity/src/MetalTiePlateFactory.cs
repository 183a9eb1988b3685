namespace Daldaren.Entity
{
    using EntityWoodWall.MetalTiePlates;
    using Daldaren.Geometry;
    using Daldaren.Serialization;
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// Factory for creating various aspects of the Metal Tie Plate Component
    /// </summary>
    public class MetalTiePlateFactory
    {

        /// <summary>
        /// Creates a new instance of the normal Metal Tie Plate Component
        /// </summary>
        /// <returns></returns>
        public static IMetalTiePlateComponent NewComponent()
        {
            // Factory components are always user-placed, never system generated.
            return new MetalTiePlateComponent();
        }

        /// <summary>
        /// Creates a new member of the Metal Tie Plate Component
        /// </summary>
        /// <param name="referenceLocation"></param>
        /// <param name="parentMember"></param>
        /// <param name="props"></param>
        /// <param name="parentComponent"></param>
        /// <returns></returns>
        public static IMetalTiePlateMember NewMember(FPoint referenceLocation, IWoodWallMember parentMember, PlateRow parentRow, MetalTiePlateProperties props, IMetalTiePlateComponent parentComponent)
        {
            // The new plate is not added to the component here; the caller must call AddEntity.
            return new MetalTiePlateMember(referenceLocation, parentMember, parentRow, props, parentComponent);
        }

    }
}
