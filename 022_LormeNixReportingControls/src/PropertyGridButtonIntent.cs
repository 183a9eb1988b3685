namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// PropertyGrid inline button intent.
    /// </summary>
    public enum PropertyGridButtonIntent
    {
        /// <summary>
        /// Expression editor.
        /// </summary>
        ExpressionEditor = 0,
        /// <summary>
        /// Dialog launcher.
        /// </summary>
        DialogLauncher = 1,
        /// <summary>
        /// Inline dropdown.
        /// </summary>
        DropDown = 2
    }
}
