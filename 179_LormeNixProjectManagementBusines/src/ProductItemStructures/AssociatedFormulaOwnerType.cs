/*
 * Kind of object an associated formula is attached to; Item is 0.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum AssociatedFormulaOwnerType
    {
        Item,
        Piece,
        CompositeItemProperty,
        MaterialPropertyValueProperty
    }
}
