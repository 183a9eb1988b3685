namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Provides common interface for providing SaveAs functionality
    /// </summary>
    public interface ISaveAsable : IViewModel
    {
        /// <summary>
        /// Gets the object that will be used as the source for the Data Entry View in Save As operations.
        /// This object will be merged into the current object being edited (<see cref="RefreshAfterSaveAs"/>
        /// So if only a few properties will be merged, only expose those on the object.  NOTE:  Expose the
        /// COPY -- This object will be merged and pushed to the ISavable during the save as process.
        /// This Save As object (in most cases) should be a CLONE of the current object being edited, and its value will
        /// be merged into the current object.  Then the current object will be prompted to save itself.
        /// </summary>
        /// <returns>A scoped copy of the object</returns>
        object GetSaveAsObject();

        /// <summary>
        /// Called after a SaveAs to take all the bound data and "refresh" for the move.  Used to re-bind to the new
        /// data point (changed Guid) and convert this view/viewmodel from AddNew over to Edit mode for additional saves.
        /// </summary>
        /// <param name="model">The model.</param>
        void RefreshAfterSaveAs(object model);
    }
}
