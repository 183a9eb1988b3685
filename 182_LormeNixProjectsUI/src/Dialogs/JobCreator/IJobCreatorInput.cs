using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// Interface for the components comprising the capabilities of the New Order dialog's UserControls.
    /// Should be Implemented by the Order Transaction Entry and Structure Entry view model classes.
    /// </summary>
    public interface IJobCreatorInput : ICleanupable, IValidatableViewModel
    {
        /// <summary>
        /// Save any currently-cached changes created in the tab.
        /// </summary>
        /// <param name="copyJobFiles">If true, a front-end should copy structure input files.</param>
        /// <returns>Returns any reasons the current tab could not be saved.</returns>
        IList<BrokenRule> Save(bool copyJobFiles);

        /// <summary>
        /// Remove any cached changes in the tab that have not been saved.
        /// </summary>
        void CancelChanges();
    }
}
