using System.IO;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// What a copied project keeps by the user's copy options (the job creator, part 182), and a
    /// project's attachment folder.
    /// </summary>
    public partial class ProjectManagerBC
    {
        /// <summary>
        /// Takes off a copied project what the user's copy options leave behind: its user-defined
        /// values, its attachment folder and its note. Its transactions and structures are the
        /// transaction and structure managers' to process.
        /// </summary>
        public void ProcessCopyOptions(Project project, User user)
        {
            if (project == null || user == null)
            {
                return;
            }

            UserCopyOptions options = user.CopyOptions;
            if (!options.HasFlag(UserCopyOptions.UserDefinedFields))
            {
                project.UserDefinedValues.Clear();
            }

            if (!options.HasFlag(UserCopyOptions.Attachments))
            {
                project.AttachmentPath = null;
            }

            if (!options.HasFlag(UserCopyOptions.Notes))
            {
                project.Note = null;
            }
        }

        /// <summary>
        /// The attachment folder of a project: on its facility's shared root (under the facility's
        /// project attachment folder where one is set), a folder named by the project's database id
        /// (its id before it is saved). The transactions' and structures' folders lie under it.
        /// </summary>
        public DirectoryPath GenerateProjectAttachmentFolderPath(Project project)
        {
            string folderName = project.DatabaseId.HasValue ? project.DatabaseId.Value.ToString() : project.Id.ToString();
            string parentFolder = project.Facility?.ProjectAttachmentFolder;
            string relativePath = string.IsNullOrWhiteSpace(parentFolder) ? folderName : Path.Combine(parentFolder, folderName);
            return new DirectoryPath(project.Facility?.SharedRootPath, relativePath, null, false);
        }
    }
}
