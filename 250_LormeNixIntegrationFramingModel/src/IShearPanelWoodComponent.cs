/*
 * Extends a wood wall component with shear panel details: the panel type, model, placement and
 * fabrication types, and the strapping attachment and material.
 */
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    public interface IShearPanelWoodComponent : IWoodWallComponent, IModelEntityItem, IEntityItem
    {
        ShearPanelType ShearComponentType { get; }
        string Model { get; }
        PlacementType PlacementType { get; }
        PanelMaterialFabricationType FabricationType { get; }
        StrappingAttachment StrappingAttachment { get; }
        string StrappingMaterial { get; }
    }
}
