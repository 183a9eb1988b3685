namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// 
    /// Shows Customer's decision about the Structure Pricing.
    /// 
    public enum StructureOrderDispositionType
    {
        /// 
        /// Structure disposition has not changed, Not Ordered.
        /// 
        None = 0,
        /// 
        /// Customer accepted the Structure Pricing.
        /// 
        Won = 1,
        /// 
        /// Customer did not accept the Structure Pricing.
        /// 
        Lost = 2
    }
}
