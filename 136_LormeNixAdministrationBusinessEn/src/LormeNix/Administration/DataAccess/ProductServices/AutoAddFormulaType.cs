namespace LormeNix.Administration.DataAccess.ProductServices
{
    /// <summary>
    /// Designates which typeof cost the Auto Add service should use when adding this service 
    /// from the cost modifier window, or when processing invoices from the billing window.
    /// </summary>
    public enum AutoAddFormulaType
    {
        /// <summary>
        /// Values are implicit (0 and 1), so reordering or inserting members renumbers them.
        /// </summary>
        ServiceUnitCost,
        ServiceUnitPrice
    }
}
