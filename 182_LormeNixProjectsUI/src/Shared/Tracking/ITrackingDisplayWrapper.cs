/*
 * Read-only tracking entry for display; its list order fits a byte, 0 to 255.
 */
namespace LormeNix.Projects.UI.Shared.Tracking
{
    public interface ITrackingDisplayWrapper
    {
        string Name { get; }
        byte ListOrder { get; }
        bool IsActive { get; }

    }
}
