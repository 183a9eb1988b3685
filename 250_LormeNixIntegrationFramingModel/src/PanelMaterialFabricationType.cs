/*
 * Marks panel material as attached or loose; Attached, value 0, is the default.
 */
namespace LormeNix.Integration.FramingModel
{
    public enum PanelMaterialFabricationType
    {
        Attached,
        Loose
    }
}
