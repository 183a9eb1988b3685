using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.DataAccess.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of tax rate types.
    /// </summary>
    public class TaxRateTypeManagerBC : RootEntityManagerBC<TaxRateType, TaxRateTypeManagerBC>
    {
        protected override bool Realize(TaxRateType entity)
        {
            return true;
        }

        /// <summary>
        /// Whether a stored tax rate group type refers to the tax rate type (part 074's DAC).
        /// </summary>
        public bool IsTaxRateTypeInUsed(BaseEntity taxRateType)
        {
            return ((TaxRateTypeDAC)DAC).IsTaxRateTypeInUsed(taxRateType.Id);
        }
    }
}
