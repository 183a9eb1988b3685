/*
 * Places a panel in a stacking bundle: the bundle's name and number, the row and its position in
 * that row, and its rotation and X and Y offsets.
 */
namespace LormeNix.Integration.FramingModel
{
    public interface IStackedPanel
    {
        string BundleName { get; }
        int BundleNo { get; }
        int BundleRow { get; }
        int PositionInBundleRow { get; }
        float RotatedAngleInBundle { get; }
        float OffsetXInBundle { get; }
        float OffsetYInBundle { get; }
        bool IsRotatedInBundle { get; }
    }
}
