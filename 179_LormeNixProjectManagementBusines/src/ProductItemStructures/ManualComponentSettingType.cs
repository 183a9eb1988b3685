/*
 * Setting choices for a manual component, from Always at 0 to NoSetting at 8.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum ManualComponentSettingType
    {
        Always,
        Yes,
        No,
        Never,
        Boring,
        MoveFromFloorToRoof,
        MoveFromRoofToFloor,
        Nailing,
        NoSetting
    }
}
