using System;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// Gives the tax rates of tax rate groups, read through the tax rate groups' manager that the
    /// caller hands over (made when first needed).
    /// </summary>
    public class TaxRateProvider
    {
        private readonly Lazy<TaxRateGroupManagerBC> _taxRateGroupManagerBC;

        public TaxRateProvider(Func<TaxRateGroupManagerBC> taxRateGroupManagerBC)
        {
            _taxRateGroupManagerBC = new Lazy<TaxRateGroupManagerBC>(taxRateGroupManagerBC);
        }

        /// <summary>
        /// The tax rate groups' manager.
        /// </summary>
        public TaxRateGroupManagerBC TaxRateGroupManagerBC => _taxRateGroupManagerBC.Value;
    }
}
