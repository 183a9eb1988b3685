/*
 * Floor web directions with explicit values 0 to 7, from ChaseFloating through Zweb, so reordering
 * the names keeps their numbers.
 */
namespace LormeNix.Serialization.Truss
{
    public enum FloorWebDirection
    {
        ChaseFloating = 0,
        ChaseCentered = 1,
        Left = 2,
        Right = 3,
        OutsideIn = 4,
        EqualPanel = 5,
        EqualPanelSymmetrical = 6,
        Zweb = 7,
    }
}
