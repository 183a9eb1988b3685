/*
 * Puts System.IO calls and assembly-name reading behind IFileIOService, so the merger can be given
 * another implementation. Copying forces destination attributes to normal around an overwriting
 * copy. File listing covers only the top directory, and assembly metadata reads never throw but
 * hand back nulls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LormeNix.Foundation.Utilities.Files
{
    public interface IFileIOService
    {
        bool DirectoryExists(string path);

        bool FileExists(string path);

        string[] GetFiles(string path, string searchPattern);

        void CopyFile(string sourceFileName, string destFileName);

        void GetAssemblyInfo(string assemblyPath, out string assemblyName, out Version version, out string publicKeyToken, out string culture);
    }

    [ExcludeFromCodeCoverage]
    public sealed class FileIOService : IFileIOService
    {
        public void CopyFile(string sourceFileName, string destFileName)
        {
            // Open the file and set it back to the standard file attributes, in case they are set as read only
            // so that they can be copied correctly. This is typically something that exists with a network drive
            MarkFileAttributesNormal(destFileName);
            // Clearing attributes on the destination first lets File.Copy overwrite a read-only
            // target. The second call clears any attributes the copy carried over from the source.
            File.Copy(sourceFileName, destFileName, true);
            MarkFileAttributesNormal(destFileName);
        }

        // Sets file attributes to normal, e.g. from read only
        private static void MarkFileAttributesNormal(string filePath)
        {
            // A missing file is skipped, so the first call does nothing when the destination is
            // new.
            if (File.Exists(filePath))
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
            }
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void GetAssemblyInfo(string assemblyPath, out string assemblyName, out Version version, out string publicKeyToken, out string culture)
        {
            // All outputs start as null, so any failure, including a file that is not a managed
            // assembly, leaves them null, and the empty catch swallows every exception.
            assemblyName = default;
            version = default;
            publicKeyToken = default;
            culture = default;
            try
            {
                var an = AssemblyName.GetAssemblyName(assemblyPath);
                if (an != null)
                {
                    assemblyName = an.Name;
                    version = an.Version;
                    culture = an.CultureName;

                    // An unsigned assembly gives an empty token array and leaves publicKeyToken
                    // null. Otherwise the bytes become lowercase hex without separators, for
                    // example bytes 0xAB,0x01 give AB-01 and then ab01.
                    var pk = an.GetPublicKeyToken();
                    if (pk != null && pk.Length > 0)
                    {
                        publicKeyToken = BitConverter.ToString(pk).Replace("-", string.Empty).ToLowerInvariant();
                    }
                }
            }
            catch
            {
            }
        }

        public string[] GetFiles(string path, string searchPattern)
        {
            return Directory.GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
        }
    }

}
