using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using Daldaren.ServiceInterfaces;
using BelvoDex.Gateways.Designer.Client.Common;

namespace LormeNix.Integration.Nimbus.Utilities
{
    public interface IFileUtilities
    {
        /// <summary>
        /// Extracts the specified temporary file to the specified directory.
        /// </summary>
        /// <param name="modelFile">The model file.</param>
        /// <param name="directory">The directory.</param>
        /// <returns>The full path of the extracted file.</returns>
        string Extract(TemporaryFileConfig<ModelFileMetaData> modelFile, string directory);

        /// <summary>
        /// Compresses the specified model file information.
        /// </summary>
        /// <param name="modelFileInfo">The model file information.</param>
        /// <param name="zipFileName">The new zip file name.</param>
        IFileInfo CompressDirectory(IFileInfo modelFileInfo, string zipFileName);

        /// <summary>
        /// Clears the directory's contents. Files with the ignoreExt extension are left in place.
        /// </summary>
        void ClearDirectory(IDirectoryInfo directory, string ignoreExt = null);

        /// <summary>
        /// Builds a file dialog filter string for the given extension.
        /// </summary>
        string MakeFileFilter(string extension);

        /// <summary>
        /// Returns the local folder used for the job.
        /// </summary>
        string GetJobFolder(IJobPortalEx jobPortal);

        /// <summary>
        /// Writes the stream to the full path and returns whether the save succeeded.
        /// </summary>
        bool SaveFile(string fullFilePath, IStream fileContentStream);
    }
}
