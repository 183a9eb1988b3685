/*
 * How a product property value is obtained; Actual is 0.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum ProductPropertyCalculationType
    {
        Actual,
        Formula,
        Manual,
        System
    }
}
