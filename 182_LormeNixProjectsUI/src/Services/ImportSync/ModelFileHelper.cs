using System;
using System.IO;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// What kind of model file a path names: a structure's model (MMDL) or a tract groups
    /// (options) model (TMDL), which the model file reader keeps across renames.
    /// </summary>
    internal static class ModelFileHelper
    {
        private const string TMDLExtension = ".tmdl";

        /// <summary>
        /// Whether the file is a tract groups model: its extension is the TMDL one, or the one
        /// the import gives tract groups files (compared without regard to case).
        /// </summary>
        public static bool FileIsTMDL(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath.Trim());
            string tractGroupsExtension = Resource.ImportTractGroups_TractGroupsFileExtension;
            return string.Equals(extension, TMDLExtension, StringComparison.OrdinalIgnoreCase)
                || (!string.IsNullOrEmpty(tractGroupsExtension) && filePath.Trim().EndsWith(tractGroupsExtension, StringComparison.OrdinalIgnoreCase));
        }
    }
}
