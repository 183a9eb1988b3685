using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;

// Contracts part 204's wood wall reads of the entities inside it (written from its callers, with
// the members they call).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An item placed in a wall that the wall's elevation dimensions as a user-defined material
    /// item: the wall's horizontal chain runs through each item's bottom-left corner in X order,
    /// and each blocking row dimensions the height of its leftmost item.
    /// </summary>
    public interface IExposeUDMItem
    {
        /// <summary>The item's bottom-left corner in the wall's elevation.</summary>
        FPoint BottomLeftCornerInElevationView { get; }
    }

    /// <summary>
    /// A structure whose members are nailed to a top plate (a wall): an opening's header cripples
    /// stop under the depth of that plate's material.
    /// </summary>
    public interface IStructuralWithNailingMember
    {
        Daldaren.Materials.IInventoryMaterial TopPlateMaterial { get; }

        /// <summary>
        /// Whether the structure stands on a sill plate (part 283's export takes the sill plates
        /// of the walls that do).
        /// </summary>
        bool HasSillPlate { get; }
    }
}

namespace Daldaren.ServiceInterfaces.IFCExporter.Interfaces
{
    /// <summary>
    /// A member or plate inside a wall component that exports itself to IFC as one building
    /// element of that component: the component keeps the elements whose mesh has faces.
    /// </summary>
    public interface IExportBuildingElementIFC
    {
        BuildingElementExportArgs GetIFCExportArgs(Transform3D parentTransform, IFCLOD lod);
    }
}

namespace Daldaren.ServiceInterfaces.MCADExporter
{
    /// <summary>
    /// A member or plate inside a wall component that exports itself to MCAD as one part of that
    /// component: the component keeps the parts whose mesh has faces.
    /// </summary>
    public interface IExportBuildingElementMCAD
    {
        MCADExportArgs GetMCADExportArgs(Transform3D parentTransform);
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// A ledger fastened to a wall's face and how it is attached (a truss header lists a ledger
    /// among its member kinds when it holds one; the elevation report rows the external ones).
    /// </summary>
    public interface ILedgerEx : ILedger
    {
        Daldaren.Shared.DisplayProperties.Attachment AttachmentType { get; }

        // What the elevation report (part 186) reads of a ledger on a wall.

        /// <summary>The ledger's material.</summary>
        Daldaren.Materials.IMaterial GetMaterial();

        /// <summary>The kind of structural the ledger is.</summary>
        Daldaren.ServiceInterfaces.StructuralType StructureType { get; }

        /// <summary>The ledger's reference edge (its length along the wall).</summary>
        Daldaren.Geometry.LineSeg3D ReferenceEdge { get; }

        /// <summary>The text of the ledger's label.</summary>
        string GetLabel();
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The connection list of a wood wall component: its connections are kept as the component
    /// gives them, without contact surfaces of their own (a component's connections are worked
    /// out from its members). A component made before the list had its own kind has its plain
    /// list taken over on load.
    /// </summary>
    [System.Serializable]
    public class SurfaceLessConnectionObjectList : ConnectionObjectList
    {
        public SurfaceLessConnectionObjectList()
        {
        }

        public SurfaceLessConnectionObjectList(System.Collections.Generic.IEnumerable<ConnectionObject> connections)
            : base(connections)
        {
        }
    }
}
