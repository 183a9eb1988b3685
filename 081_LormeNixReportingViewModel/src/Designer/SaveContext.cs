namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Describes the context for which a Design Save
    /// call is being made.
    /// </summary>
    public enum SaveContext
    {
        /// <summary>Standard saving operation.</summary> 
        Save,

        /// <summary>Save automatically performed before entering Designer Preview.</summary>
        SaveBeforePreview,

        /// <summary>Save automatically performed before closing the Designer.</summary>
        SaveAndClose,

        /// <summary>
        /// Save is automatically performed before closing the Designer when the Designer did not
        /// enter in Design mode from a main view and it was not a save as operation so there is not
        /// change to cancel. 
        /// </summary>
        SaveAndCloseNoCancel
    }
}
