namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material product that is an aggregate of a number of pieces.
    /// </summary>
    public interface IAggregateProduct : IMaterialProduct
    {
        int Quantity { get; }
    }
}
