/*
 * Builds a shell info tip for .mmdl files from a short header read at a fixed offset in the
 * selected file. GetInfo fills a private MMDLFileContents holder from the header and maps its
 * one-character style code to a label. It then formats that label with the version and region,
 * plus the file's size and last write time. Any failure while reading the header gives an empty
 * tip.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SharpShell.Attributes;
using SharpShell.SharpInfoTipHandler;

namespace FolderInfoTipHandler
{
    [ComVisible(true)]
    [COMServerAssociation(AssociationType.ClassOfExtension, ".mmdl")]
    [Guid("078AE5A2-08E6-4A23-AD88-E07EC56F29E0")]
    public class FolderInfoTipHandler : SharpInfoTipHandler
    {
        protected override string GetInfo(RequestedInfoType infoType, bool singleLine)
        {
            MMDLFileContents mmdlFileInfo;

            try
            {
                using (BinaryReader mmdlFile = new BinaryReader(File.OpenRead(SelectedItemPath)))
                {
                    // The header is two region characters, one style character and four raw
                    // version bytes, in that order.
                    mmdlFile.BaseStream.Seek(46, SeekOrigin.Begin);
                    mmdlFileInfo = new MMDLFileContents
                    {
                        Region = new string(mmdlFile.ReadChars(2)),
                        JobStyle = mmdlFile.ReadChar().ToString(),
                        Version = mmdlFile.ReadBytes(4)
                    };
                }
            }
            catch
            {
                // An open or read failure gives no tip, for example when ReadChar hits end of file
                // and throws.
                return string.Empty;
            }

            // Switch statement to give more friendly strings for info tip
            switch (mmdlFileInfo.JobStyle)
            {
                case "B":
                    mmdlFileInfo.JobStyle = "MiveLor Model";
                    break;
                case "V":
                    mmdlFileInfo.JobStyle = "Sapphire Model";
                    break;
                case "E":
                    mmdlFileInfo.JobStyle = "Sapphire Model with Truss Design";
                    break;
                // Unrecognised codes get the same label as "V".
                default:
                    mmdlFileInfo.JobStyle = "Sapphire Model";
                    break;
            }

            // Other requested types get empty text, even though the header has already been read.
            if (infoType != RequestedInfoType.InfoTip)
            {
                return string.Empty;
            }

            return string.Format("Type: {0}" +
                                 Environment.NewLine +
                                 " Version = {1}" +
                                 Environment.NewLine +
                                 " Region = {2}" +
                                 Environment.NewLine +
                                 " Size: {3} Bytes" +
                                 Environment.NewLine +
                                 " Date modified: {4}",
                mmdlFileInfo.JobStyle,
                string.Join(".", mmdlFileInfo.Version),
                mmdlFileInfo.Region,
                new FileInfo(SelectedItemPath).Length,
                File.GetLastWriteTime(SelectedItemPath));
        }

        /// <summary>
        /// Small class implementation that stores data from the MMDL file to be accessed by C#
        /// </summary>
        private class MMDLFileContents
        {
            public string JobStyle { get; set; }
            public string Region { get; set; }
            /// <summary>
            /// Can hold fewer than four bytes if the file ends early, because ReadBytes does not
            /// throw at end of file.
            /// </summary>
            public byte[] Version { get; set; }
        }
    }
}
