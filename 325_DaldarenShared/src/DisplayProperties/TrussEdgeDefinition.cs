namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// An edge of a truss or member that something is placed against (328's substitutions fold
    /// the truss properties' old nested edge enums into it).
    /// </summary>
    public enum TrussEdgeDefinition
    {
        None,
        Top,
        Bottom,
        TopChord,
        BottomChord,
        Center
    }
}
