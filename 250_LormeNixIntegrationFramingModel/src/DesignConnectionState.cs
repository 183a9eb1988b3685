namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Values are explicit and should stay fixed because they may be stored or exchanged.
    /// </summary>
    public enum DesignConnectionState
    {
        NotApplicable = 0,
        Connected = 1,
        Broken = 2,
        NoConnection = 3,
        Designed,
        NotDesigned,
        // Part 185's states: a truss not processed (with a warning when several share its name),
        // processed, and valid.
        NotProcessed = 6,
        NotProcessedWarningOnMultiple = 7,
        Processed = 8,
        Valid = 9
    }
}
