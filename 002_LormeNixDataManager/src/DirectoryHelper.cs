namespace LormeNix.DataManager
{
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using LormeNix.Foundation.UI.Controls;

    public class DirectoryHelper
    {
        /// <summary>
        /// Displays a dialog box that enables the user to select a Web folder.
        /// </summary>
        /// <param name="rootPath">The current path.</param>
        /// <returns>The path to the browsed directory.</returns>
        /// <remarks>
        /// We aren't using the FolderBrowserDialog in System.Windows.Forms
        /// because it *doesn't* show remote directories mapped to drive letters.
        /// </remarks>
        public static string BrowseDirectory(string rootPath)
        {
            var dirBrowser = new DirectoryBrowser();
            dirBrowser.RootFolder = rootPath;
            dirBrowser.ShowNewFolderButton = true;
            // Cancelling returns the starting path as given.
            if (DialogResult.OK == dirBrowser.ShowDialog())
            {
                var path = dirBrowser.SelectedPath;
                var driveInfo = path.StartsWith(@"\\") ? null : new DriveInfo(path);
                // Mapped network drives are turned into the share's UNC path, so the path still
                // works where the letter is not mapped.
                if (driveInfo != null && driveInfo.DriveType == System.IO.DriveType.Network)
                {
                    // The buffer size in characters; the call may change it.
                    var maxLength = 2000;
                    var builder = new StringBuilder(maxLength);
                    var root = Path.GetPathRoot(path);
                    // The drive root without its backslash, as in "Z:", names the mapping; the
                    // result code is not checked.
                    WNetGetConnection(root.TrimEnd('\\'), builder, ref maxLength);
                    var uncPath = builder.ToString();
                    // Keeps the drive-letter path when no UNC name came back.
                    if (!string.IsNullOrEmpty(uncPath))
                    {
                        path = Path.Combine(uncPath, path.Substring(root.Length));
                    }
                }

                return path;
            }
            else
            {
                return rootPath;
            }
        }

        [DllImport("mpr.dll", EntryPoint = "WNetGetConnection", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern uint WNetGetConnection([MarshalAs(UnmanagedType.LPTStr)] string localName, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName, [MarshalAs(UnmanagedType.U4)] ref int size);
    }
}
