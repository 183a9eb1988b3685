using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.Truss;

// The roof accessory manager's contract (ManagerAccessory.dll of part 041's list, in no part) and its
// blocking members, as part 088's outlooker fabricator and valley blocking command call them: written
// from those callers, with only the members they call.
namespace Daldaren.ServiceInterfaces.Accessory
{
    /// <summary>
    /// The manager of roof accessories (blocking between outlookers, valley blocking).
    /// </summary>
    public interface IManagerAccessory
    {
        /// <summary>
        /// New container settings, of the manager's defaults.
        /// </summary>
        IRoofAccessoryContainerProperties NewProperties();

        /// <summary>
        /// A new, empty accessory container.
        /// </summary>
        IRoofAccessoryContainerEntity CreateRoofAccessoryContainerInstance();

        /// <summary>
        /// The fabricator of the container's dimensional blocking.
        /// </summary>
        IRoofBlockingFabricator CreateDimensionalRoofBlockingFabricator(IRoofAccessoryContainerEntity container, IEntity referenceObject);

        /// <summary>
        /// Labels the container's members.
        /// </summary>
        void CreateAccessoryLabels(IRoofAccessoryContainerEntity container);

        /// <summary>
        /// Places blocking under the valley truss along the segment, bearing on the support given (none:
        /// the truss alone).
        /// </summary>
        /// (The valley truss is taken as a roof truss base: the roof truss contract stands above, in part 202.)
        void CreateValleyBlocking(IRoofTrussBase valleyTruss, LineSeg blockSegment, ISupportRoofAccessories support = null);

        /// <summary>
        /// Cuts the blocking member back to the plane at its start (true) or its end.
        /// </summary>
        void TrimAccessoryToPlane(IAccessoryBlockingMember member, Plane3D plane, bool atStart);
    }

    /// <summary>
    /// Makes the blocking members of a container between the supports, in their order.
    /// </summary>
    public interface IRoofBlockingFabricator
    {
        EntityCollection FabricateContainer(List<ISupportRoofAccessories> supports);
    }

    /// <summary>
    /// A blocking member of an accessory container: its reference line, the entities its ends bear on,
    /// and whether its geometry could be made.
    /// </summary>
    public partial interface IAccessoryBlockingMember : IStructural
    {
        LineSeg3D MemberReferenceLineSeg { get; }

        IStructural StartEndSupport { get; set; }

        IStructural EndEndSupport { get; set; }

        bool HasInvalidGeometry { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class EntityManagers
    {
        /// <summary>
        /// The roof accessory manager among the registered ones, or null.
        /// </summary>
        public Accessory.IManagerAccessory ManagerAccessory
        {
            get { return FindManager(typeof(Accessory.IManagerAccessory)) as Accessory.IManagerAccessory; }
        }
    }
}
