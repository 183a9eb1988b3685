using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Xml;

namespace LormeNix.Foundation.Utilities.Files
{
    public static class FileHelper
    {
        public enum MoveAllFilesInDirectoryResult
        {
            Successful,
            SourcePathInvalid,
            DestinationPathInvalid,
            SourcePathDoesNotExist,
            CopyFilesFailed,
            DeleteFilesFailed,
        }

        public static Boolean HasFileSystemAccessPermission(FileSystemSecurity security, FileSystemRights accessRight, WindowsIdentity sid = null)
        {
            WindowsIdentity ownedSid = null;
            if (sid == null) sid = ownedSid = WindowsIdentity.GetCurrent();

            //  Get all access rules for this sid
            using (ownedSid)
            foreach (FileSystemAccessRule rule in security.GetAccessRules(true, true, typeof(SecurityIdentifier)))
            {
                //  Does the owner apply?
                if (rule.IdentityReference.Equals(sid.User) || sid.Groups.Any(g => g.Equals(rule.IdentityReference)))
                {
                    //  Is the rights present?
                    if ((rule.FileSystemRights & accessRight) == accessRight)
                    {
                        //  yes: Allow is authorative,
                        //  no: Deny is authorative
                        return rule.AccessControlType == AccessControlType.Allow;
                    }
                }
            }

            return false;
        }

        #region Public Methods

        /// <summary>
        ///     Store the file specified by the full path, <paramref name="filePath"/>, with the specified
        ///     <paramref name="fileName"/> in the specified <paramref name="destinationFolder"/>.
        /// </summary>
        /// <param name="filePath">Path to exiting file which requires storage.  Case does not matter.</param>
        /// <param name="fileName">Name of new file, complete with extension.</param>
        /// <param name="destinationFolder">Path where file should be placed.  This path is created if it does not exist.</param>
        /// <param name="overwrite">If true, already existing file will be overwritten.</param>
        /// <returns></returns>
        public static Boolean Store(String filePath, String fileName, String destinationFolder, Boolean overwrite)
        {
            String destinationPath;

            CreatePath(destinationFolder);
            if (!Directory.Exists(destinationFolder))
            {
                throw new IOException(String.Format("Cannot create directory '{0}'; file with that name already exists.", destinationFolder));
            }

            destinationPath = Path.Combine(destinationFolder, fileName);
            if (destinationPath.ToLower() == filePath.ToLower())
            {
                return false;
            }

            File.Copy(filePath, destinationPath, overwrite);
            return true;
        }

        /// <summary>
        ///     Store the file specified by the full path, <paramref name="filePath"/>, in the specified folder,
        ///     <paramref name="relativeDestinationFolder"/>.
        /// </summary>
        /// <param name="filePath">Path to exiting file which requires storage.  Case does not matter.</param>
        /// <param name="relativeDestinationFolder">Path below <paramref name="repositoryFolder"/> where file
        /// should be placed.  This path is created if it does not exist.</param>
        /// <param name="repositoryFolder">Repository location into which file should be placed.</param>
        /// <returns></returns>
        public static Boolean Store(String filePath, String relativeDestinationFolder, String repositoryFolder)
        {
            return Store(filePath, Path.GetFileName(filePath), Path.Combine(repositoryFolder, relativeDestinationFolder), true);
        }

        /// <summary>
        /// Creates a folder hierarchy given a path to the desired directory.
        /// </summary>
        /// <param name="path">A fully qualified path to create.</param>
        /// <returns>TRUE if the path was created, else FALSE.</returns>
        public static Boolean CreatePath(String path)
        {
            if (Directory.Exists(path))
            {
                return false;
            }

            Directory.CreateDirectory(path);
            return true;
        }

        /// <summary>
        /// Returns A character that corresponds to a hex int16 byte i.e. 0x3D
        /// </summary>
        /// <param name="hexByte">Byte string value to convert to a valid unicode character symbol.</param>
        /// <returns>A character that is a representation of the unicode hexadecimal value.</returns>
        public static Char ToChar(String hexByte)
        {
            return (Char)Int16.Parse(hexByte, NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Move all files and folders in the the source path to the destination path.
        /// </summary>
        /// <returns>If sucessful, returns MoveAllFilesInDirectoryResult.Successful, otherwise
        /// returns MoveAllFilesInDirectoryResult.SourcePathInvalid or MoveAllFilesInDirectoryResult.DestinationPathInvalid
        /// depending on whether the error was with the source or destination path.</returns>
        /// <param name="sourcePath">Source path. Must be a rooted path. Relative paths fail.</param>
        /// <param name="destPath">Destination path. Must be a rooted path. Relative paths fail.</param>
        /// <param name="errorMessage">Message describing why the move operation did not complete successfully.</param>
        public static MoveAllFilesInDirectoryResult MoveAllFilesInDirectory(String sourcePath, String destPath, out String errorMessage)
        {
            errorMessage = String.Empty;

            if (!ValidatePathSpec(sourcePath, "Source path"))
            {
                return MoveAllFilesInDirectoryResult.SourcePathInvalid;
            }

            if (!ValidatePathSpec(destPath, "Destination path"))
            {
                return MoveAllFilesInDirectoryResult.DestinationPathInvalid;
            }

            if (IsAncestorPath(sourcePath, destPath, false))
            {
                errorMessage = "Destination path is the same as or inside the source path.";
                return MoveAllFilesInDirectoryResult.DestinationPathInvalid;
            }

            try
            {
                if (!CopyFilesInDirectoryHelper(sourcePath, destPath, true, true, null))
                {
                    return MoveAllFilesInDirectoryResult.SourcePathDoesNotExist;
                }
                else
                {
                    try
                    {
                        Thread.Sleep(0);
                        if (!DeleteDirectoryHelper(sourcePath, false))
                        {
                            return MoveAllFilesInDirectoryResult.SourcePathDoesNotExist;
                        }
                    }
                    catch (Exception exception)
                    {
                        errorMessage = exception.Message;
                        return MoveAllFilesInDirectoryResult.DeleteFilesFailed;
                    }
                }
            }
            catch(Exception exception)
            {
                errorMessage = exception.Message;
                return MoveAllFilesInDirectoryResult.CopyFilesFailed;
            }

            return MoveAllFilesInDirectoryResult.Successful;
        }

        /// <summary>
        /// Copy files in the source path to the destination path.
        /// </summary>
        /// <param name="sourcePath">Source path. Must be a rooted path. Relative paths fail.</param>
        /// <param name="destPath">Destination path. Must be a rooted path. Relative paths fail.</param>
        /// <param name="includeDirectories">If TRUE, all directories and thier contents will be copied to the destination path.</param>
        /// <param name="fileExtensionsToCopy">List of file extensions to copy, including the "."; i.e., ".dbx"; default is null to copy all file types</param>
        /// <param name="fileNamesOnlyToCopy">List of file names only to copy, specifically the name of the file without extension; default is null to copy all files</param>
        /// <returns>Returns true if all files were copied successfully or there was no error. 
        /// Returns false if either path specification is invalid or the source path does not exist.
        /// </returns>
        public static Boolean CopyFilesInDirectory(
            String sourcePath,
            String destPath,
            Boolean includeDirectories = true,
            IEnumerable<String> fileExtensionsToCopy = null,
            IEnumerable<String> fileNamesOnlyToCopy = null)
        {
            if (!ValidatePathSpec(sourcePath, "Source path"))
            {
                //  Specification of source path is invalid.  No point in going further.
                return false;
            }
            else if (!ValidatePathSpec(destPath, "Destination path"))
            {
                //  Specification of destination path is invalid.  No point in going further.
                return false;
            }
            else
            {
                return CopyFilesInDirectoryHelper(
                    sourcePath,
                    destPath,
                    true,
                    includeDirectories,
                    fileExtensionsToCopy,
                    fileNamesOnlyToCopy);
            }
        }

        /// <summary>
        /// Delete directories and files below path.  This is a replacement for Directory.Delete(path, true),
        /// which does not properly account for the situation where files and folders are ReadOnly.
        /// </summary>
        /// <returns>Returns true if delete successful, otherwise returns false if the directory doesn't exist,
        /// or throws exception.  If argument is invalid, then does nothing.</returns>
        /// <param name="pathToDelete">Name of folder to be deleted with all contents.  Must be fully qualified path.</param>
        /// <param name="retainsItself">If TRUE, all directories and thier contents will be deleted in the path, 
        /// if specified is the same as the passed in path, only the directories and thier contents will be deleted
        /// but retain the top level path.  If FALSE, all directories and contents including the passed in path will be deleted</param>
        public static Boolean DeleteDirectory(String pathToDelete, Boolean retainsItself = false)
        {
            if (!ValidatePathSpec(pathToDelete, "Path To Delete"))
            {
                //  Specification of source path is invalid.  No point in going further.
                return false;
            }

            return DeleteDirectoryHelper(pathToDelete, retainsItself);
        }

        public static String ReplaceInvalidFileNameChars(this String fileName, Char substituteChar = '_')
        {
            if (fileName == null)
                return null;

            Char[] result = fileName.ToCharArray();
            Char[] invalidCharacters = Path.GetInvalidFileNameChars();

            for (var i = 0; i < result.Length; i++)
            {
                if (!Char.IsLetterOrDigit(result[i]))
                {
                    for (var j = 0; j < invalidCharacters.Length; j++)
                    {
                        if (result[i] == invalidCharacters[j])
                        {
                            result[i] = substituteChar;
                            break;
                        }
                    }
                }
            }

            return new String(result);
        }

        /// <summary>
        /// Checks a file name to see if they are valid or contains invalid file name characters
        /// </summary>
        /// <param name="fileName">The string to be validated</param>
        public static Boolean HasInvalidFileNameChars(String fileName)
        {
            Char[] text = fileName.ToCharArray();
            Char[] invalidCharacters = Path.GetInvalidFileNameChars();

            for (var i = 0; i < text.Length; i++)
            {
                //check char if not alphabet and number to check punctuations and symbols only
                if (!Char.IsLetterOrDigit(text[i]))
                {
                    //iterate invalid char list of symbols and punctuations
                    for (var j = 0; j < invalidCharacters.Length; j++)
                    {
                        //if char is equal to invalid char the file name is invalid
                        if (text[i] == invalidCharacters[j])
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region Private Methods

        private static String GetStandardizedPath(String path)
        {
            var dir = Path.GetDirectoryName(path);
            var fileName = Path.GetFileName(path);
            if (dir == null || fileName == null)
                return path;
            return (Path.Combine(dir, fileName));
        }

        private static Boolean IsAncestorPath(String path1, String path2, Boolean checkSelfOnly)
        {
            path1 = GetStandardizedPath(path1);
            for (var dirInfo = new DirectoryInfo(path2); dirInfo != null; dirInfo = checkSelfOnly || path1.Length >= path2.Length ? null : dirInfo.Parent)
            {
                path2 = GetStandardizedPath(dirInfo.FullName);
                if (String.Equals(path1, path2, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Copy files in the source path to the destination path, this is intended to be a helper method.
        /// </summary>
        /// <returns>Returns true if entire copy succesful, otherwise returns false if the
        /// source path does not exist.</returns>
        /// <param name="sourcePath">Source path.</param>
        /// <param name="destPath">Destination path.</param>
        /// <param name="allowCyclicCopy">True if copying a parent to a child folder is acceptable, false otherwise.</param>
        /// <param name="includeDirectories">If TRUE, all directories and thier contents will be copied to the destination path.</param>
        /// <param name="fileExtensionsToCopy">List of file extensions to copy, including the "."; i.e., ".dbx"; null to copy all files</param>
        /// <param name="fileNamesOnlyToCopy">List of file names only to copy, specifically the name of the file without extension; null to copy all files</param>
        private static Boolean CopyFilesInDirectoryHelper(
            String sourcePath,
            String destPath,
            Boolean allowCyclicCopy,
            Boolean includeDirectories,
            IEnumerable<String> fileExtensionsToCopy,
            IEnumerable<String> fileNamesOnlyToCopy = null)
        {
            var source = new DirectoryInfo(sourcePath);

            if (!source.Exists)
            {
                return false;
            }

            if (IsAncestorPath(sourcePath, destPath, allowCyclicCopy))
            {
                //  Source contains destination, or destination contains source.
                //  Copy is not acceptable option, considered a success that is
                //  skipped over in recursive operations.
                return true;
            }

            if (Directory.Exists(destPath))
            {
                var dest = new DirectoryInfo(destPath);
                if ((dest.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    dest.Attributes &= ~FileAttributes.ReadOnly;
                }
            }
            else
            {
                Directory.CreateDirectory(destPath);
            }

            var files = source.GetFiles();

            if (fileExtensionsToCopy != null)
            {
                files = files.Where(f => fileExtensionsToCopy.Contains(f.Extension, StringComparer.CurrentCultureIgnoreCase)).ToArray();
            }

            foreach (var file in files)
            {
                var destFile = Path.Combine(destPath, file.Name);
                if (File.Exists(destFile))
                {
                    File.SetAttributes(destFile, FileAttributes.Normal);
                }
                if (fileNamesOnlyToCopy != null)
                {
                    var fileName = Path.ChangeExtension(file.Name, null);
                    if (fileNamesOnlyToCopy.Contains(fileName, StringComparer.InvariantCultureIgnoreCase)) 
                    {
                        file.CopyTo(destFile, overwrite: true);
                    }
                }
                else
                {
                    file.CopyTo(destFile, overwrite: true);
                }
            }

            if (includeDirectories)
            {
                foreach (var dir in source.GetDirectories())
                {
                    var destDir = Path.Combine(destPath, dir.Name);
                    if (!CopyFilesInDirectoryHelper(
                        dir.FullName,
                        destDir,
                        allowCyclicCopy: false,
                        true,
                        fileExtensionsToCopy,
                        fileNamesOnlyToCopy))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Delete directories and files below path, this is intended to be a helper method.  This is a replacement 
        /// for Directory.Delete(path, true), which does not properly account for the situation where files and 
        /// folders are ReadOnly.
        /// </summary>
        /// <returns>Returns true if delete successful, otherwise returns false if the directory doesn't exist,
        /// or throws exception.</returns>
        /// <param name="pathToDelete">PathToDelete name of folder to be deleted with all contents.</param>
        private static Boolean DeleteDirectoryHelper(String pathToDelete, Boolean retainsItself)
        {
            if (!Directory.Exists(pathToDelete))
            {
                //  Directory does not exist, already deleted, though not expected.
                return false;
            }

            var files = Directory.GetFiles(pathToDelete);
            var directories = Directory.GetDirectories(pathToDelete);

            foreach (var file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (var dir in directories)
            {
                if (!DeleteDirectoryHelper(dir, false))
                {
                    return false;
                }
            }

            if (!retainsItself)
            {
                File.SetAttributes(pathToDelete, FileAttributes.Normal);
                Directory.Delete(pathToDelete, false);
            }

            return true;
        }

        /// <summary>
        /// Validates that the destination path and source path are valid Directory paths.
        /// </summary>
        /// <param name="pathToCheck">Path to check.</param>
        /// <param name="argumentName">Name of the argument to add to error message details.
        ///                            i.e. "Destination path", "Source path", "Path to Delete".</param>
        /// <returns>False if the path is invalid, otherwise true.</returns>
        private static Boolean ValidatePathSpec(String pathToCheck, String argumentName)
        {
            if (String.IsNullOrWhiteSpace(pathToCheck))
            {
                //  Destination path is null or empty.  Treat as invalid and don't proceed further.
                String message = String.Format("{0} is null or empty.  Nothing copied.", argumentName);
                return false;
            }
            else if (!Path.IsPathRooted(pathToCheck))
            {
                //  Destination path is not a fully qualified path, invalid path that cannot be accurately intrepreted during registration.
                String message = String.Format("{0} is not rooted.  Relative paths are not supported.", argumentName);
                return false;
            }

            //  Check that string specified is valid directory form.
            var pathToCheckCheck = new DirectoryInfo(pathToCheck);
            if ((pathToCheckCheck.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
            {
                //  Path appears to be a file path
                String message = String.Format("{0} contains file information.  Only directory paths are supported.", argumentName);
                return false;
            }

            return true;
        }
        #endregion

        #region App Config
        /// <summary>
        /// The namespace of the assemblyBinding section of an application configuration file.
        /// </summary>
        public const String AssemblyBindingNamespace = "urn:schemas-microsoft-com:asm.v1";

        /// <summary>
        /// Loads an application configuration file, giving its document, its configuration element and a
        /// namespace manager in which the prefix "a" stands for <see cref="AssemblyBindingNamespace"/>.
        /// </summary>
        public static void LoadAppConfig(String appConfigPath, out XmlDocument xmlDoc, out XmlNode configNode, out XmlNamespaceManager nodeManager)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.Load(appConfigPath);

            nodeManager = new XmlNamespaceManager(xmlDoc.NameTable);
            nodeManager.AddNamespace("a", AssemblyBindingNamespace);

            configNode = xmlDoc.SelectSingleNode("configuration");
        }
        #endregion
    }
}
