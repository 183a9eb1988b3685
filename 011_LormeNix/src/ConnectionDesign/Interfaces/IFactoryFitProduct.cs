namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// A product fitted in the factory, one entry of the connection options (FactoryFitProduct, part 130).
    /// </summary>
    public interface IFactoryFitProduct
    {
    }
}
