/*
 * Lists UnitedStates 0 and Canada 1; these differ from LormeNixRegion, where Canada is 8.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum Region
    {
        UnitedStates = 0,
        Canada = 1,
    }
}
