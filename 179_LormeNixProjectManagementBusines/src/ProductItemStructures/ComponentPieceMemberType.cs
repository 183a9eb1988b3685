/*
 * Member roles of a component's pieces, numbered implicitly from TopChords at 0 to Others at 11.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum ComponentPieceMemberType
    {
        TopChords,
        BottomChords,
        Webs,
        Wedge,
        Blocks,
        Slider,
        Scabs,
        TrimEnds,
        Ribbon,
        OutsideGableStud,
        GableStud,
        Others
    }
}
