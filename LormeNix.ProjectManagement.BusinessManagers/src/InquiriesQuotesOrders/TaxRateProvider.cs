using System;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// Where the transaction tax calculator takes the tax rates of tax rate groups from (the
    /// projects shell, part 182, registers <see cref="TaxRateProvider"/> for it).
    /// </summary>
    public interface ITaxRateProvider
    {
        TaxRateGroupManagerBC TaxRateGroupManagerBC { get; }
    }

    /// <summary>
    /// Gives the tax rates of tax rate groups, read through the tax rate groups' manager that the
    /// caller hands over (made when first needed).
    /// </summary>
    public class TaxRateProvider : ITaxRateProvider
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
