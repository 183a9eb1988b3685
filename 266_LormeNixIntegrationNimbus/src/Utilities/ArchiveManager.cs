using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using System.Linq;

namespace LormeNix.Integration.Nimbus.Utilities
{
    /// <summary>
    /// Archives model files before they are removed and cleans up old archives.
    /// </summary>
    public class ArchiveManager : IArchiveManager
    {
        /// <summary>
        /// Archives older than this many days are deleted, for example one last written 15 days
        /// ago.
        /// </summary>
        private const int MAX_FILE_AGE = 14; //in days
        private readonly IDirectory _directory;
        private readonly IPath _path;
        private readonly IFile _file;
        private readonly IDirectoryInfo _archiveDirectory;
        private readonly IFileUtilities _fileUtilities;

        /// <summary>
        /// Creates a new instance of <see cref="ArchiveManager"/>
        /// </summary>
        public ArchiveManager(IDirectory directory, IPath path, IFile file, IFileUtilities fileUtilities)
        {
            _directory = directory;
            _path = path;
            _file = file;
            _fileUtilities = fileUtilities;
            // CreateDirectory leaves an existing folder in place, so every instance shares one
            // archive folder.
            _archiveDirectory = _directory.CreateDirectory(
                _path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                                     "LormeNix",
                                     "Projects",
                                     "Archive"
                                     ));
        }

        /// <summary>
        /// Creates a new instance of <see cref="ArchiveManager"/>
        /// </summary>
        public ArchiveManager() : this(new DirectoryWrapper(), new PathWrapper(), new FileWrapper(), new FileUtilities()) { }

        /// <summary>
        /// Compresses and removes a <see cref="IFile"/> from the Model directory.
        /// </summary>
        /// <param name="ignoreExt">File extension to not remove.</param>
        public bool DeleteFile(IFileInfo modelfileInfo, string ignoreExt = null)
        {
            if (modelfileInfo.Exists)
            {
                // Archiving comes first, so the model is still zipped before its folder is
                // cleared.
                ArchiveFile(modelfileInfo);

                // The whole folder of the model is cleared, not just the file, except for files
                // with ignoreExt.
                _fileUtilities.ClearDirectory(modelfileInfo.Directory, ignoreExt);

                return true;
            }

            return false;
        }

        /// <summary>
        /// This method will compress and move the model file to an archive direcotry.
        /// The name and number of the archived file is handled by this method.
        /// </summary>
        private void ArchiveFile(IFileInfo modelFileInfo)
        {
            // Old archives are pruned before the new one is added, so the new archive is never a
            // candidate.
            CleanupOldArchives(_archiveDirectory);

            var zipFile = CreateArchiveFile(modelFileInfo);
            CopyFileToArchive(zipFile);
        }

        /// <summary>
        /// This method moves the compressed model file to the archive dir.
        /// </summary>
        private void CopyFileToArchive(IFileInfo archiveFileInfo)
        {
            var archiveFileName = archiveFileInfo.Name;
            var utf8ArchiveFileName = _path.Combine(_archiveDirectory.FullName, archiveFileName);

            // Moves the zip rather than copying it, so the temporary zip is removed from its first
            // location.
            archiveFileInfo.MoveTo(utf8ArchiveFileName);
        }

        /// <summary>
        /// This will remove any old archive files that haven't been written since maxfileage.
        /// </summary>
        private void CleanupOldArchives(IDirectoryInfo directoryInfo)
        {
            foreach (var file in directoryInfo.GetFiles()
                .Where(x => System.DateTime.UtcNow.Subtract(x.LastWriteTimeUtc).TotalDays > MAX_FILE_AGE))
            {
                file.Delete();
            }
        }

        /// <summary>
        /// Compresses the given directory into a zip archive ready to be moved to the archive.
        /// </summary>
        protected IFileInfo CreateArchiveFile(IFileInfo modelFileInfo)
        {
            //We need to create a unique zip file to hold this directory.
            var zipName = CreateArchiveFileName(modelFileInfo);

            // We don't need to archive parent folder since we are doing deep archiving (archive files and sub-directories).
            var zipFile = _fileUtilities.CompressDirectory(modelFileInfo, zipName);

            return zipFile;
        }

        /// <summary>
        /// Creates a unique archive file name.
        /// </summary>
        protected string CreateArchiveFileName(IFileInfo modelFileInfo)
        {
            var modelFileNameWoExtension = _path.GetFileNameWithoutExtension(modelFileInfo.Name);
            // For example model "Job7.ext" in folder "42" gives "Job7-42".
            var archivedFileName = string.Join("-", new string[] { modelFileNameWoExtension, modelFileInfo.Directory.Name });
            var guidUsed = archivedFileName;

            var archiveCount = 0;
            while (_file.Exists(_path.Combine(_archiveDirectory.FullName, guidUsed + FileUtilities.ZipExtension)))
            {
                //Name is already taken; try the next number.
                archiveCount++;
                // Collisions gain a counter, for example "Job7-42 - (1)" and then "Job7-42 - (2)".
                guidUsed = string.Format("{0} - ({1})", archivedFileName, archiveCount);
            }

            return guidUsed;
        }
    }
}
