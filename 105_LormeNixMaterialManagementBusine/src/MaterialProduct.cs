namespace LormeNix.MaterialManagement.BusinessModel
{
    // Part 182's import/export service names this material product by alias and uses none of its members yet.
    public class MaterialProduct
    {
    }
}
