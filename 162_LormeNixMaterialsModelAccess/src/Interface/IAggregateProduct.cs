/*
 * Adds a read-only integer quantity to a material product.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IAggregateProduct : IMaterialProduct 
    {
        int Quantity { get; }
    }
}
