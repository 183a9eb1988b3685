/*
 * Shear panel data: weight and width from the mixins, panel height and thickness, and nominal wall
 * height. It also has a use type, minimum top and bottom screw counts, the screw holes at the
 * edges, a holdown distance to edge, and a default strapping flag. It does not extend IMaterial.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IShearPanel : IHasWeight, IHasWidth
    {
        bool IncludeStrappingByDefault { get; }
        float PanelHeight { get; }
        float PanelThickness { get; }
        float NominalWallHeight { get; }
        ShearPanelUseType UseType { get; }
        short MinimumScrewQtyTop { get; }
        short MinimumScrewQtyBottom { get; }
        short ScrewHolesAvailableAtEdges { get; }
        float HoldownDistanceToEdge { get; }
    }
}
