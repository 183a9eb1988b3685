namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    // Part 182's projects controller names this product by alias and uses none of its members yet.
    public class Product
    {
    }
}
