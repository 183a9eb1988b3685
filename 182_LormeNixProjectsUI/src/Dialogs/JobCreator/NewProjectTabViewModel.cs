using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// The job creator's tab for a new project (its reference rule checks it): the controller's
    /// project, which Save stores first, so that the transactions and structures saved after it
    /// find their project and its folder.
    /// </summary>
    public class NewProjectTabViewModel : ValidatableViewModel, IJobCreatorInput
    {
        private readonly JobCreatorController _controller;

        public NewProjectTabViewModel(JobCreatorController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// The project the tab edits: the controller's (a new one, or the copy of the project copied).
        /// </summary>
        public Project Project => _controller.Project;

        /// <summary>
        /// Stores the project: a new one is inserted (on its facility's shared root), then given
        /// the attachment folder its database id names and updated; one already stored is updated.
        /// </summary>
        public IList<BrokenRule> Save(bool copyJobFiles)
        {
            var projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            var brokenRules = new List<BrokenRule>();
            if (!Project.DatabaseId.HasValue)
            {
                brokenRules.AddRange(projectManagerBC.Insert(Project));
                if (brokenRules.Any())
                {
                    return brokenRules;
                }

                Project.AttachmentPath = projectManagerBC.GenerateProjectAttachmentFolderPath(Project);
            }

            brokenRules.AddRange(projectManagerBC.Update(Project));
            return brokenRules;
        }

        /// <summary>
        /// A stored project is read again from the database, dropping the tab's changes; a new one
        /// is only in memory and goes with the dialog.
        /// </summary>
        public void CancelChanges()
        {
            if (Project != null && Project.DatabaseId.HasValue)
            {
                ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().RefreshProjectWithoutChildren(Project);
            }
        }

        public void Cleanup()
        {
        }
    }
}
