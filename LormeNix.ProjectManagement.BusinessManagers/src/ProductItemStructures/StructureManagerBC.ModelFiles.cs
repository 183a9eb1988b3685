using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The files of a structure's model folder, as the model import, sync and file moves of the
    /// projects screens (part 182) handle them: the files a new import keeps, the model file's
    /// name, the copy of the folder to a new place, and the structures' engineering job files.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// The files of the structure's model folder (full paths) that an import or a model removal
        /// leaves in place: the structure's engineering job file, and with
        /// <paramref name="includeManualComponentFiles"/> the design files of its component items
        /// (those named after an item, whatever their extension), which the model does not give
        /// back. Empty where the structure has no model folder.
        /// </summary>
        public IList<string> GetFilesToPreserve(Structure structure, bool includeManualComponentFiles)
        {
            var files = new List<string>();
            if (structure == null)
            {
                return files;
            }

            string modelFolder = GetModelPath(structure);
            if (string.IsNullOrEmpty(modelFolder) || !Directory.Exists(modelFolder))
            {
                return files;
            }

            string jobFile = GetEngineeringJobFilePath(structure);
            if (!string.IsNullOrEmpty(jobFile) && File.Exists(jobFile))
            {
                files.Add(jobFile);
            }

            if (includeManualComponentFiles)
            {
                var itemNames = new HashSet<string>(GetComponentItems(structure)
                    .Select(item => item.Name)
                    .Where(name => !string.IsNullOrWhiteSpace(name)), StringComparer.OrdinalIgnoreCase);
                files.AddRange(Directory.GetFiles(modelFolder)
                    .Where(file => itemNames.Contains(Path.GetFileNameWithoutExtension(file)))
                    .Where(file => !files.Contains(file, StringComparer.OrdinalIgnoreCase)));
            }

            return files;
        }

        /// <summary>
        /// The name (without extension) the structure's model file takes in its folder: its model
        /// name, else its reference, else its id, with the characters a file name can't hold
        /// replaced. The project and transaction are those the structure is named under.
        /// </summary>
        public string GenerateStructureModelName(Structure structure, Project project, OrderTransaction orderTransaction)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            string fileName = GenerateStructureModelFileName(structure);
            return Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// Copies a model's folder to a new place: every file beside the source model file goes to
        /// the target model file's folder (made where missing), the model file itself under the
        /// target's name; files named in <paramref name="filesToSkip"/> stay behind. With
        /// <paramref name="overwrite"/> files already at the target are replaced. The copied model
        /// file keeps the model's saved and synced times (its write and access times), so the sync
        /// check does not read the copy as a changed model. False where the source model file is
        /// not there or a copy fails (<paramref name="callerName"/> names the caller in the trace).
        /// </summary>
        public bool CopyModelFiles(string sourceModelFile, string targetModelFile, Guid modelId, DateTime modelSyncDateTime, DateTime modelSavedDateTime,
            bool overwrite, IEnumerable<string> filesToSkip, string callerName)
        {
            if (string.IsNullOrWhiteSpace(sourceModelFile) || string.IsNullOrWhiteSpace(targetModelFile) || !File.Exists(sourceModelFile))
            {
                return false;
            }

            string sourceFolder = Path.GetDirectoryName(sourceModelFile);
            string targetFolder = Path.GetDirectoryName(targetModelFile);
            var skipped = new HashSet<string>(filesToSkip ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            try
            {
                Directory.CreateDirectory(targetFolder);
                foreach (string file in Directory.GetFiles(sourceFolder))
                {
                    if (skipped.Contains(file))
                    {
                        continue;
                    }

                    bool isModelFile = string.Equals(file, sourceModelFile, StringComparison.OrdinalIgnoreCase);
                    string target = isModelFile ? targetModelFile : Path.Combine(targetFolder, Path.GetFileName(file));
                    if (string.Equals(file, target, StringComparison.OrdinalIgnoreCase) || (!overwrite && File.Exists(target)))
                    {
                        continue;
                    }

                    File.Copy(file, target, overwrite);
                    if (isModelFile)
                    {
                        if (modelSavedDateTime != DateTime.MinValue)
                        {
                            File.SetLastWriteTime(target, modelSavedDateTime);
                        }

                        if (modelSyncDateTime != DateTime.MinValue)
                        {
                            File.SetLastAccessTime(target, modelSyncDateTime);
                        }
                    }
                }
            }
            catch (IOException e)
            {
                System.Diagnostics.Trace.TraceWarning("{0}: the files of model {1} could not be copied to {2}: {3}", callerName, modelId, targetFolder, e.Message);
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                System.Diagnostics.Trace.TraceWarning("{0}: the files of model {1} could not be copied to {2}: {3}", callerName, modelId, targetFolder, e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the engineering job file of each structure (named after its job name, in its
        /// model's folder).
        /// </summary>
        public void DeleteEngineeringJobFiles(IEnumerable<Structure> structures)
        {
            DeleteEngineeringJobFiles(structures.Select(GetEngineeringFileProperties).ToList());
        }
    }

    public partial interface IStructureManagerBC
    {
        IList<string> GetFilesToPreserve(Structure structure, bool includeManualComponentFiles);
    }
}
