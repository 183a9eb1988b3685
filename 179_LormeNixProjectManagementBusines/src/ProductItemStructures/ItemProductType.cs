/*
 * Item product types marked for persistent serialization. Individual onward repeat
 * ItemAndPieceType's names two higher (Individual is 3 here and 1 there), so convert by name.
 */
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [PersistentlySerializable]
    public enum ItemProductType
    {
        RoofTrusses,
        FloorTrusses,
        WallPanels,
        Individual,
        Composite,
        Aggregate,
        Manual,
        Ancillary,
        ServiceItem,
        Manufactured,
        ManufacturedComposite,
    }
}
