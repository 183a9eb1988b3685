using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.Management.Common.UI;

namespace LormeNix.Admin.UI.Shared.Attachments
{
    /// <summary>
    /// The type names and small icons that the Windows shell gives file extensions and folders,
    /// asked once per extension. Where the shell can't be reached (no shell32), a file's type is
    /// named after its extension ("PDF File") and has no icon.
    /// </summary>
    public class ExtensionInfoManager : IExtensionInfoManager
    {
        private const uint FileAttributeNormal = 0x80;
        private const uint FileAttributeDirectory = 0x10;
        private const uint ShgfiIcon = 0x100;
        private const uint ShgfiTypeName = 0x400;
        private const uint ShgfiSmallIcon = 0x1;
        private const uint ShgfiUseFileAttributes = 0x10;

        private readonly Dictionary<string, Tuple<string, ImageSource>> _extensions = new Dictionary<string, Tuple<string, ImageSource>>(StringComparer.OrdinalIgnoreCase);
        private Tuple<string, ImageSource> _folder;

        public string FolderTypeDescription => GetFolderInfo().Item1;

        public ImageSource FolderIcon => GetFolderInfo().Item2;

        public void GetExtensionInfo(string filePath, out string extensionDescription, out ImageSource extensionIcon)
        {
            string extension = Path.GetExtension(filePath) ?? string.Empty;
            if (!_extensions.TryGetValue(extension, out Tuple<string, ImageSource> info))
            {
                string fallback = extension.Length > 1 ? extension.Substring(1).ToUpperInvariant() + " File" : "File";
                info = GetShellInfo(extension.Length > 0 ? "file" + extension : "file", FileAttributeNormal, fallback);
                _extensions[extension] = info;
            }

            extensionDescription = info.Item1;
            extensionIcon = info.Item2;
        }

        private Tuple<string, ImageSource> GetFolderInfo()
        {
            return _folder ?? (_folder = GetShellInfo("folder", FileAttributeDirectory, "File folder"));
        }

        private static Tuple<string, ImageSource> GetShellInfo(string path, uint attributes, string fallbackDescription)
        {
            var info = new ShFileInfo();
            try
            {
                if (SHGetFileInfo(path, attributes, ref info, (uint)Marshal.SizeOf(info), ShgfiUseFileAttributes | ShgfiTypeName | ShgfiIcon | ShgfiSmallIcon) == IntPtr.Zero)
                {
                    return Tuple.Create(fallbackDescription, (ImageSource)null);
                }
            }
            catch (Exception exception) when (exception is DllNotFoundException || exception is EntryPointNotFoundException)
            {
                return Tuple.Create(fallbackDescription, (ImageSource)null);
            }

            ImageSource icon = null;
            if (info.hIcon != IntPtr.Zero)
            {
                try
                {
                    icon = Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    icon.Freeze();
                }
                finally
                {
                    DestroyIcon(info.hIcon);
                }
            }

            return Tuple.Create(string.IsNullOrEmpty(info.szTypeName) ? fallbackDescription : info.szTypeName, icon);
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ShFileInfo
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref ShFileInfo psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
    }
}
