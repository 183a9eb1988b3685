using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// An option priced as a set is (its first pricing record stands for it): the option pricing
    /// table (part 182) hands an option to the pricing engine and wraps its pricing for the audit.
    /// </summary>
    public partial class Option : IPriceableEntity
    {
        IPricingRecord IPriceableEntity.Pricing
        {
            get { return Pricing; }
        }

        /// <summary>
        /// An option is priced at the set level.
        /// </summary>
        public PricingLevel PricingGroupLevel
        {
            get { return PricingLevel.Set; }
        }
    }
}
