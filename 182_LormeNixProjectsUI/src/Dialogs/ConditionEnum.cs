namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Special conditions 
    /// </summary>
    public enum ConditionEnum
    {
        /// <summary>
        /// Special values that force a visibility condition to one fixed result.
        /// </summary>
        AlwaysTrue,
        AlwaysFalse,
        // The calculation's own conditions decide (a calculation that has any); appended.
        Custom,
    }
}
