using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessManagers
{
    /// <summary>
    /// The folders and files of the projects screens (part 182): the models', attachments' and
    /// temporary folders, created, compared, renamed and removed, each failure a broken rule.
    /// </summary>
    public interface IFilepathService
    {
        bool TryCreateDirectory(string path, out BrokenRule brokenRule);

        bool DoesDirectoryExist(string path);

        bool DoesFileExist(string path);

        IEnumerable<BrokenRule> DeleteDirectory(string path, string rootPath, bool removeEmptyParents = false);

        IEnumerable<BrokenRule> TryRenameFile(string oldFilePath, string newFilePath);
    }

    public class FilepathService : IFilepathService
    {
        private static readonly Lazy<FilepathService> _instance = new Lazy<FilepathService>(() => new FilepathService());

        public static FilepathService Instance => _instance.Value;

        public bool TryCreateDirectory(string path, out BrokenRule brokenRule)
        {
            brokenRule = null;
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                brokenRule = new FilePathBrokenRule(path, ex);
                return false;
            }
        }

        /// <summary>
        /// Creates the folder that the model database entry of <paramref name="modelId"/> names.
        /// </summary>
        public bool CreateModelDirectory(Guid modelId, out BrokenRule brokenRule)
        {
            return TryCreateDirectory(ModelRetrievalAPI.GetModelPathByModelId(modelId).FullPath, out brokenRule);
        }

        /// <summary>
        /// Creates a new folder under the user's temporary folder; an empty <paramref name="path"/>
        /// is given the new folder's path.
        /// </summary>
        public bool CreateTemporaryDirectory(ref string path, ref BrokenRule brokenRule)
        {
            if (string.IsNullOrEmpty(path))
                path = MakeTemporaryDirectoryPath();

            return TryCreateDirectory(path, out brokenRule);
        }

        /// <summary>
        /// A path under the user's temporary folder that no file or folder takes yet; nothing is created.
        /// </summary>
        public string MakeTemporaryDirectoryPath()
        {
            return MakeFolderPathUnique(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        }

        /// <summary>
        /// The path itself where nothing stands there, else the first free "path (n)".
        /// </summary>
        public string MakeFolderPathUnique(string path)
        {
            var uniquePath = path;
            for (var n = 1; Directory.Exists(uniquePath) || File.Exists(uniquePath); n++)
                uniquePath = string.Format("{0} ({1})", path, n);

            return uniquePath;
        }

        public bool DoesDirectoryExist(string path)
        {
            return Directory.Exists(path);
        }

        public bool DoesFileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// The files of <paramref name="sourcePath"/> whose copy under <paramref name="destPath"/>
        /// is missing or has other contents (MD5 of each file). A folder that can't be read adds a rule.
        /// </summary>
        public List<FileInfo> CompareFoldersHash(string sourcePath, string destPath, ICollection<BrokenRule> brokenRules, bool includeSubfolders)
        {
            var differing = new List<FileInfo>();
            try
            {
                var option = includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                var source = new DirectoryInfo(sourcePath);
                foreach (var sourceFile in source.GetFiles("*", option))
                {
                    var relativePath = sourceFile.FullName.Substring(source.FullName.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    var destFile = new FileInfo(Path.Combine(destPath, relativePath));
                    if (!destFile.Exists || destFile.Length != sourceFile.Length || !GetHash(sourceFile).SequenceEqual(GetHash(destFile)))
                        differing.Add(sourceFile);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                brokenRules.Add(new FilePathBrokenRule(sourcePath + " or " + destPath, ex));
            }

            return differing;
        }

        /// <summary>
        /// Removes the folder and all it holds. The root itself, or a folder outside it, is not
        /// removed. With <paramref name="removeEmptyParents"/> the parents left empty go too, up to
        /// the root. Each folder that can't be removed gives a rule.
        /// </summary>
        public IEnumerable<BrokenRule> DeleteDirectory(string path, string rootPath, bool removeEmptyParents = false)
        {
            var brokenRules = new List<BrokenRule>();
            if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
                return brokenRules;

            var fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullRoot = string.IsNullOrWhiteSpace(rootPath) ? null : Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (fullRoot != null && !IsUnder(fullPath, fullRoot))
            {
                brokenRules.Add(new FilePathBrokenRule(path));
                return brokenRules;
            }

            try
            {
                Directory.Delete(fullPath, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                brokenRules.Add(new FilePathBrokenRule(path, ex));
                return brokenRules;
            }

            if (removeEmptyParents && fullRoot != null)
            {
                for (var parent = Path.GetDirectoryName(fullPath); parent != null && IsUnder(parent, fullRoot) && !Directory.EnumerateFileSystemEntries(parent).Any(); parent = Path.GetDirectoryName(parent))
                {
                    try
                    {
                        Directory.Delete(parent);
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        brokenRules.Add(new FilePathBrokenRule(parent, ex));
                        break;
                    }
                }
            }

            return brokenRules;
        }

        public IEnumerable<BrokenRule> TryRenameFile(string oldFilePath, string newFilePath)
        {
            var brokenRules = new List<BrokenRule>();
            try
            {
                File.Move(oldFilePath, newFilePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                brokenRules.Add(new FilePathBrokenRule(oldFilePath, ex));
            }

            return brokenRules;
        }

        /// <summary>
        /// The folder under which a project's jobs, models and attachments are kept: its facility's shared root.
        /// </summary>
        public string GetSharedRootPathForFolderLocations(Project project)
        {
            return project.Facility.SharedRootPath;
        }

        /// <summary>
        /// The folder under the shared root that holds the history copies of a project's transactions.
        /// </summary>
        public string GetHistoryRootPath(Project project)
        {
            return Path.Combine(GetSharedRootPathForFolderLocations(project), Resource.HistoryPathPrefix);
        }

        private static bool IsUnder(string path, string root)
        {
            return path.Length > root.Length
                && path.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                && (path[root.Length] == Path.DirectorySeparatorChar || path[root.Length] == Path.AltDirectorySeparatorChar);
        }

        private static byte[] GetHash(FileInfo file)
        {
            using (var md5 = MD5.Create())
            using (var stream = file.OpenRead())
                return md5.ComputeHash(stream);
        }
    }

    /// <summary>
    /// A file or folder that can't be read, written, created or removed; its message names the path.
    /// </summary>
    public class FilePathBrokenRule : BrokenRule
    {
        /// <summary>
        /// A file or folder step that failed with no one path to name (a model copy).
        /// </summary>
        public FilePathBrokenRule() : this(string.Empty)
        {
        }

        public FilePathBrokenRule(string path) : this(path, null)
        {
        }

        public FilePathBrokenRule(string path, Exception exception)
            : base(exception == null ? path : path + ": " + exception.Message, null, exception)
        {
            IsMessage = true;
            FilePath = path;
        }

        public string FilePath { get; }
    }
}
