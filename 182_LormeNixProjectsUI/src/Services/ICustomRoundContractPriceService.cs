/*
 * Shows a rounding window; the rounding amount goes in and comes back by ref.
 */
namespace LormeNix.Projects.UI.Services
{
    public interface ICustomRoundContractPriceService
    {
        bool ShowCustomRoundContractPriceWindow(ref decimal? nearestRoundingAmount, string windowTitle);
    }
}
