namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The price settings chosen for a recost run (the recosting wizard's options), handed to
    /// the pricing engine.
    /// </summary>
    public class RecostPriceSettingsArgs
    {
    }
}
