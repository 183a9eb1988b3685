using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows;
using ComDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using IDataObject = System.Windows.IDataObject;

namespace LormeNix.Common.UI.DragAndDrop
{
    /// <summary>
    /// Mail items or attachments dragged out of a mail client: the clipboard formats
    /// "FileGroupDescriptorW" (the file names) and "FileContents" (one stream per file).
    /// </summary>
    public class OutlookDataObject
    {
        private const string FileGroupDescriptorW = "FileGroupDescriptorW";
        private const string FileContents = "FileContents";

        // A FILEDESCRIPTORW is 592 bytes; its file name (260 wide characters) starts at byte 72.
        private const int DescriptorSize = 592;
        private const int FileNameOffset = 72;
        private const int FileNameLength = 260;

        private readonly IDataObject _data;

        public OutlookDataObject(IDataObject data)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
        }

        /// <summary>Whether dropped data carries files described the mail client's way.</summary>
        public static bool IsOutlookDataObject(IDataObject data)
        {
            return data != null && data.GetDataPresent(FileGroupDescriptorW) && data.GetDataPresent(FileContents);
        }

        /// <summary>The names of the dragged files, in their order.</summary>
        public IList<string> GetFileNames()
        {
            var names = new List<string>();
            var descriptor = _data.GetData(FileGroupDescriptorW) as MemoryStream;
            if (descriptor == null)
            {
                return names;
            }

            byte[] bytes = descriptor.ToArray();
            int count = BitConverter.ToInt32(bytes, 0);
            for (int index = 0; index < count; index++)
            {
                int start = 4 + index * DescriptorSize + FileNameOffset;
                string name = Encoding.Unicode.GetString(bytes, start, FileNameLength * 2);
                int end = name.IndexOf('\0');
                names.Add(end < 0 ? name : name.Substring(0, end));
            }

            return names;
        }

        /// <summary>
        /// Writes each dragged file into a new folder under the temporary path and returns the
        /// files' full paths.
        /// </summary>
        public IList<string> ExtractFiles()
        {
            var files = new List<string>();
            var comData = _data as ComDataObject;
            IList<string> names = GetFileNames();
            if (comData == null || names.Count == 0)
            {
                return files;
            }

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            for (int index = 0; index < names.Count; index++)
            {
                var format = new FORMATETC
                {
                    cfFormat = (short)DataFormats.GetDataFormat(FileContents).Id,
                    dwAspect = DVASPECT.DVASPECT_CONTENT,
                    lindex = index,
                    tymed = TYMED.TYMED_ISTREAM | TYMED.TYMED_HGLOBAL
                };

                comData.GetData(ref format, out STGMEDIUM medium);
                try
                {
                    string path = Path.Combine(folder, Path.GetFileName(names[index]));
                    File.WriteAllBytes(path, ReadMedium(medium));
                    files.Add(path);
                }
                finally
                {
                    ReleaseStgMedium(ref medium);
                }
            }

            return files;
        }

        private static byte[] ReadMedium(STGMEDIUM medium)
        {
            if (medium.tymed == TYMED.TYMED_ISTREAM)
            {
                var stream = (IStream)Marshal.GetObjectForIUnknown(medium.unionmember);
                stream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG stat, 1);
                var buffer = new byte[stat.cbSize];
                stream.Read(buffer, buffer.Length, IntPtr.Zero);
                return buffer;
            }

            if (medium.tymed == TYMED.TYMED_HGLOBAL)
            {
                var size = (int)GlobalSize(medium.unionmember);
                var buffer = new byte[size];
                IntPtr pointer = GlobalLock(medium.unionmember);
                try
                {
                    Marshal.Copy(pointer, buffer, 0, size);
                }
                finally
                {
                    GlobalUnlock(medium.unionmember);
                }

                return buffer;
            }

            throw new NotSupportedException(medium.tymed.ToString());
        }

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref STGMEDIUM medium);

        [DllImport("kernel32.dll")]
        private static extern UIntPtr GlobalSize(IntPtr handle);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr handle);
    }
}
