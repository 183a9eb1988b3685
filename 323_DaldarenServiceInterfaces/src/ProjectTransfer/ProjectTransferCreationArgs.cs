/*
 * Holds the inputs for a project transfer: the parent job path, a target directory or file, a
 * resource directory and an optional progress incrementor. The shorter constructors chain into the
 * full one; those without a resource directory take a default from a localized string followed by
 * the platform directory separator, and those without progress pass null.
 */
using System;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.ServiceInterfaces.ProjectTransfer
{
    public class ProjectTransferCreationArgs
    {
        private readonly string parentJobFullPath;
        private readonly string targetDirectoryOrFile;
        private readonly string resourceDirectory;
        /// <summary>
        /// Null when built through a constructor that takes no progress argument.
        /// </summary>
        private readonly ProgressBarIncrementor progress;

        public string ParentJobFullPath
        {
            get { return this.parentJobFullPath; }
        }

        public string TargetDirectoryOrFile
        {
            get { return this.targetDirectoryOrFile; }
        }

        public string ResourceDirectory
        {
            get { return this.resourceDirectory; }
        }

        public ProgressBarIncrementor Progress
        {
            get { return this.progress; }
        }

        public ProjectTransferCreationArgs(string parentJobFullPath, string targetDirectoryOrFile, string resourceDirectory, ProgressBarIncrementor progress)
        {
            this.parentJobFullPath = parentJobFullPath;
            this.targetDirectoryOrFile = targetDirectoryOrFile;
            this.resourceDirectory = resourceDirectory;
            this.progress = progress;
        }

        public ProjectTransferCreationArgs(string parentJobFullPath, string targetDirectoryOrFile, string resourceDirectory)
            : this(parentJobFullPath, targetDirectoryOrFile, resourceDirectory, null)
        {
        }

        public ProjectTransferCreationArgs(string parentJobFullPath, string targetDirectoryOrFile)
            : this(parentJobFullPath, targetDirectoryOrFile, GetDefaultResourceDirectory(targetDirectoryOrFile))
        {
        }

        public ProjectTransferCreationArgs(string parentJobFullPath, string targetDirectoryOrFile, ProgressBarIncrementor progress) 
            : this(parentJobFullPath, targetDirectoryOrFile, GetDefaultResourceDirectory(targetDirectoryOrFile), progress)
        {
        }

        /// <summary>
        /// Builds a folder name ending in the platform separator; ProjectTransferResourceCollection
        /// later combines it with '.' and a separator to form relative target paths.
        /// </summary>
        private static string GetDefaultResourceDirectory(string targetDirectoryOrFile)
        {
            return string.Format("{0}{1}", Strings.Text(Strings.ID.WALLS_RESOURCE_DIRECTORY), Path.DirectorySeparatorChar);
        }

        public override string ToString()
        {
            // Shows only the file name of the source job but the whole target string, e.g.
            // 'Source: parent.job, Target: out'.
            return "Source: " + Path.GetFileName(this.ParentJobFullPath) + ", Target: " + this.TargetDirectoryOrFile;
        }
    }
}
