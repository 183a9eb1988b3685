namespace LormeNix.Reporting.ReportEngine.Core
{
    //
    // Note: We could have simply used the type System.Windows.FlowDirection to represent this enumeration, but we would
    // then be exposed whenever the WPF system changes these values.
    //
    public enum FlowListDirectionEnum
    {
        /// <summary>
        /// Unknown is the first member and so the value of an unset field. It is never read as
        /// LeftRight by default.
        /// </summary>
        Unknown,
        LeftRight,              // WPF is LeftToRight
        TopDown,                // WPF is TopToBottom, BUT populates in COLUMN FIRST ORDER.
        TopDownFill,            // This fills in ROW order - that is, ACROSS the Top FIRST, then Down
    }
}
