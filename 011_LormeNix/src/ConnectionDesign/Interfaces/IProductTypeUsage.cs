namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// Whether a connector product type is used in design (ProductTypeUsage, part 130).
    /// </summary>
    public interface IProductTypeUsage
    {
    }
}
