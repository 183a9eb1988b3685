/*
 * Kinds of board the export tells apart: decking, sheeting and two wall-panel variants.
 */
namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal enum BoardType
    {
        Decking,
        Sheeting,
        WallPanelSheeting,
        WallPanelCladding,
    }
}
