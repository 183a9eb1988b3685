namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The type of configuration block in the hierarchy.
    /// </summary>
    /// <remarks>
    /// Used in the selection dependency assignment for 'blocks' that are not
    /// location based (currently this is only the Language Block, but may be
    /// other blocks as well). For non location based blocks, the SelectedElement
    /// value will always be null, as no meaningful information is present for
    /// location information to derive which element was selected.
    /// </remarks> 
    public enum ElementType
    {
        /// <summary>
        /// Only these two kinds exist. For non location based blocks SelectedElement is null
        /// regardless of this value.
        /// </summary>
        Business,
        Facility
    }
}
