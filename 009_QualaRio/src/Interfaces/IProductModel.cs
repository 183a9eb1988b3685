/*
 * Contract for a product's width, depth and quantity, with checks for joist type and connection
 * eligibility.
 */
namespace QualaRio.Interfaces
{
    public interface IProductModel
    {
        double TotalWidth(bool withQuantity);

        double TotalDepth(bool withQuantity);

        int ProductQuantity();

        bool IsJoistType();

        bool IsTypeValidForConnection();
    }
}
