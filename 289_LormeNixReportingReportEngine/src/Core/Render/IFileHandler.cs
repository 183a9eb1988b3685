using System.IO;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.ReportEngine.Core.Render
{
    /// <summary>
    /// The interface for a class that provides access to read and copy files.
    /// The Embedder may intercept file activity and package resources.
    /// </summary>
    public interface IFileHandler
    {
        bool Exists(string targetFile);

        string ReadAllText(string sourceFile);

        void WriteAllText(string targetFile, string contents);

        void CopyToTarget(string sourceFile, string targetFile);

        void CopyToTarget(string sourceFile, string targetFile, bool overwrite);

        void Delete(string targetFile);

        StreamReader GetStreamReader(string sourceFile);

        /// <summary>
        /// appendToTarget chooses between appending to an existing file and replacing it.
        /// </summary>
        StreamWriter GetStreamWriter(string targetFile, bool appendToTarget);

        /// <summary>
        /// Returns a stream generator for targetFile. overwrite decides whether an existing file
        /// may be replaced.
        /// </summary>
        IStreamGen GetStreamGenerator(string targetFile, bool overwrite, IPageItemRasterizer pageItemRasterizer);
    }
}
