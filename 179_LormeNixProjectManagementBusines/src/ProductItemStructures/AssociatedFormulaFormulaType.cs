/*
 * Kind of value an associated formula computes; Quantity is 0.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum AssociatedFormulaFormulaType
    {
        Quantity,
        Length,
        CompositeItemProperty,
        UserFormula
    }
}
