/*
 * Gives a piece and its calculated and wastage quantities, both settable floats.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public interface IItemDataProvider
    {
        Piece Piece { get; }
        float CalculatedQuantity { get; set; }
        float WastageQuantity { get; set; }
    }
}
