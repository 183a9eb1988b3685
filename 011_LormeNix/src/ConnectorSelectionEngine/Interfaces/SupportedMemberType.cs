/*
 * Numbers supported roles 0 to 7, which differ from SupportingMemberType, where TrussBottomChord
 * is 3, not 1.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum SupportedMemberType
    {
        Beam = 0,
        TrussBottomChord = 1,
        TrussTopChord = 2,
        RafterOrJoist = 3,
        StackingTruss = 4,
        StackingTrussWithUplift = 5,
        Compression = 6,
        Tension = 7
    }
}
