using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using Resources = LormeNix.Common.Resources;

namespace LormeNix.Common.BusinessLogic.OperationsCostsManagement
{
    /// <summary>
    /// This is the business class that contains all the business rule for the entity, TaxRateTypeEffectiveDate.
    /// </summary>
    public class TaxRateTypeEffectiveDateBC : ChildEntityBC<TaxRateTypeEffectiveDate>
    {
        /// <summary>
        /// Create a new instance of Tax Rate Type Effective Date.
        /// </summary>
        /// <param name="parent">Parent of the tax rate type effective date.</param>
        /// <returns>New instance of Tax Rate Type Effective Date.</returns>
        public static TaxRateTypeEffectiveDate CreateEntityByParent(BaseEntity parent)
        {
            TaxRateTypeEffectiveDate effectiveData = null;
            // A null parent yields null.
            if (parent != null)
            {
                effectiveData = new TaxRateTypeEffectiveDate();
                effectiveData.TaxRateTypeId = parent.Id;
                // New dates default to today at 0.0 percent and are editable. The parent's Id
                // becomes TaxRateTypeId, but the entity is not added to the parent's collection
                // here.
                effectiveData.EffectiveDate = DateTime.Today;
                effectiveData.RatePercent = 0.0m;
                effectiveData.IsEditable = true;
            }
            return effectiveData;
        }
    }
}
