/*
 * Kinds of component pieces, numbered implicitly from Members at 0 to TrussDesign at 9.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum ComponentPieceType
    {
        Members,
        Plates,
        Sheathing,
        Miscellaneous,
        Blank,
        Chord,
        Gusset,
        MaterialsPlate,
        Plate,
        TrussDesign
    }
}
