namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Whether a beam of several plies shows a label on each ply.
    /// </summary>
    public enum ShowMultiplePlyLabels
    {
        No,
        Yes
    }
}
