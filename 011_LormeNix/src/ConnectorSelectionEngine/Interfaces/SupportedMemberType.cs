namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum SupportedMemberType
    {
        Beam = 0,
        TrussBottomChord = 1,
        TrussTopChord = 2
    }
}
