using Daldaren.Geometry;

// The roof accessory container's members that part 088's outlooker fabricator reads and sets when it
// blocks between outlookers, which no part declares (the accessory manager that makes containers is in
// no part): written from that caller, with only the members called. The container's orientation and
// vertical justification are in RoofAccessoryContainerJustification.cs.
namespace Daldaren.ServiceInterfaces.Accessory
{
    public partial interface IRoofAccessoryContainerEntity
    {
        /// <summary>
        /// The planes the container's members are set between (the roof plane on top; no bottom plane
        /// for blocking on a plane), and the entity they are laid out from, if any.
        /// </summary>
        IPlane TopReferencePlane { get; set; }

        IPlane BottomReferencePlane { get; set; }

        IEntity ReferenceObject { get; set; }

        /// <summary>
        /// The container's members, and those it holds itself (the same members: a container holds no
        /// sub-containers).
        /// </summary>
        EntityCollection Entities { get; }

        EntityCollection InternalEntities { get; }

        /// <summary>
        /// Takes the entity in as a member; false when it is one already.
        /// </summary>
        bool AddEntity(IEntity entity);
    }

    public partial interface IRoofAccessoryContainerProperties
    {
        /// <summary>
        /// Whether the container holds the blocking along a valley.
        /// </summary>
        bool IsValleyBlocking { get; set; }

        /// <summary>
        /// The line the members are laid along, in 3D, and the plane their tops are set to.
        /// </summary>
        LineSeg3D ReferenceLineSeg3D { get; set; }

        Plane3D TopPlane { get; set; }

        /// <summary>
        /// The material of the dimensional blocks.
        /// </summary>
        Daldaren.Materials.MaterialSelectionBase DimBlockMaterial { get; set; }

        /// <summary>
        /// Lays the blocks' material flat.
        /// </summary>
        void SetMaterialOnFlat();
    }

    public partial interface IAccessoryBlockingMember
    {
        /// <summary>
        /// How the member is made (the project's truss level display finds the sets' most fabricated
        /// kind from it).
        /// </summary>
        FabricatedType FabricationType { get; set; }
    }
}
