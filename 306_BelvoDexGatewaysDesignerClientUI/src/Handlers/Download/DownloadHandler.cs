using System.Collections.Generic;
using System.IO;
using System.Linq;
using CefSharp;

namespace BelvoDex.Gateways.Designer.Client.UI.Handlers.Download
{
    /// <summary>A folder that the browser's downloads are saved in.</summary>
    public sealed class DownloadFilePath
    {
        private DownloadFilePath(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; }

        /// <summary>The folder for every download.</summary>
        public static DownloadFilePath Default(string folder) => new DownloadFilePath(folder);
    }

    /// <summary>
    /// Saves each download, under the name the page suggests, in the first of its folders, without
    /// asking; with no folder the download is cancelled.
    /// </summary>
    public sealed class DownloadHandler : IDownloadHandler
    {
        private readonly List<DownloadFilePath> _paths;

        public DownloadHandler(IEnumerable<DownloadFilePath> paths)
        {
            _paths = paths?.ToList() ?? new List<DownloadFilePath>();
        }

        public DownloadHandler(DownloadFilePath path)
            : this(new[] { path })
        {
        }

        public string OnBeforeDownload(IWebBrowser chromiumWebBrowser, string suggestedName)
        {
            var folder = _paths.FirstOrDefault()?.Folder;
            return folder == null ? null : Path.Combine(folder, Path.GetFileName(suggestedName));
        }
    }
}
