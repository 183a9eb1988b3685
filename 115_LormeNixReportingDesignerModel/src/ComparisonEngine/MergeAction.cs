namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    /// <summary>
    /// Actions available from the compare view
    /// </summary>
    public enum MergeAction
    {
        /// <summary>
        /// Inserts the control from the preview
        /// </summary>
        Insert,
        /// <summary>
        /// Deletes the control from the design view
        /// </summary>
        Delete,
        /// <summary>
        /// Overwrite the design controls properties
        /// </summary>
        Overwrite
    }
}
