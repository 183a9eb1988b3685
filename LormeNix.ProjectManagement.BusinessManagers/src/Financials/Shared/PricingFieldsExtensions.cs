namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The kinds of pricing fields, as the pricing screens (part 182) tell them apart.
    /// </summary>
    public static class PricingFieldsExtensions
    {
        /// <summary>
        /// Whether the field is a margin or markup percentage: a value shown rounded, so an edit
        /// that leaves its shown value as it was is no change.
        /// </summary>
        public static bool IsMarginPercentField(this PricingFields? field)
        {
            return field == PricingFields.MarginPercent || field == PricingFields.MarkupPercent;
        }
    }
}
