using LormeNix.Projects.UI.Dialogs.JobCreator;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Interface for a class allowing other menu items and actions to create a new job.
    /// </summary>
    public interface ICreateJob
    {
        #region Methods

        /// <summary>
        /// Allows consumers of this interface to call the New Job dialog.
        /// This method was added as work-around for the Application Framework
        /// issue that required us to utilize an ApplicationSelectionList item
        /// for the primary New Job events.  Please see the comments on the
        /// LormeNix.Projects.UI.Controller.CreateJobController class for details.
        /// </summary>
        /// <param name="initialTabIndex">
        /// Optional argument.  Specifies which tab should be opened initially.
        /// </param>
        /// <returns>
        /// True if the job was created successfully; otherwise, false.
        /// </returns>
        bool Create(int? initialTabIndex = null, JobCreatorDialogInitializationData initData = null);

        #endregion
    }
}
