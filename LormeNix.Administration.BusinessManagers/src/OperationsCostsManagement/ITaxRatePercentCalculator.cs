using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// Works out the single rate percent that a tax rate group charges, as the admin and projects
    /// screens (parts 135, 156, 182) are handed it.
    /// </summary>
    public interface ITaxRatePercentCalculator
    {
        decimal? CalculateRatePercentForTaxRateGroup(ITaxRateGroup taxRateGroup);
    }
}
