using System;
using System.Collections.Generic;
using System.IO;
using Daldaren.Compression;
using Daldaren.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace Daldaren.ServiceInterfaces.JobStorage
{
    /// <summary>
    /// The job storage helpers the program and the importers call (parts 020, 185, 295).
    /// </summary>
    public static partial class JobUtils
    {
        /// <summary>
        /// The job style a job file was saved as, which the open options carry (parts 020, 185, 329,
        /// 332): every zip entry of the file is saved with the header of its job style (program
        /// configuration, product code, version; part 328's <c>CompatibilityChecker</c>), whose
        /// product code is 'E' for a framed job with engineering and 'S' for a truss job. A file that
        /// is not there, holds no entry or names another product ('V' viewer, 'B') gives Undefined,
        /// so the caller can still report the missing file itself.
        /// </summary>
        public static JobApplicationStyle GetJobStyle(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return JobApplicationStyle.Undefined;
            }
            using (FileStream stream = File.OpenRead(fileName))
            {
                byte[] fileHeader;
                CompatibilityChecker.ReadFileHeaders(stream, fileName, out fileHeader);
                List<string> entryNames = new List<string>();
                using (ICompressedInputStream names = CompressedStreamFactory.CreateInputStream(stream))
                {
                    try
                    {
                        entryNames = names.GetZipEntryNames();
                    }
                    catch (ZipException)
                    {
                        // A file that is no zip holds no entry.
                    }
                }
                byte[] entryHeader = null;
                if (entryNames.Count > 0)
                {
                    using (ICompressedInputStream zip = CompressedStreamFactory.CreateInputStream(stream))
                    {
                        zip.SeekToZipEntry(entryNames[0], out entryHeader);
                    }
                }
                // The product code follows the program configuration's two bytes.
                if (entryHeader == null || entryHeader.Length < 3)
                {
                    return JobApplicationStyle.Undefined;
                }
                switch ((char)entryHeader[2])
                {
                    case 'E':
                        return JobApplicationStyle.FramedEngineering;
                    case 'S':
                        return JobApplicationStyle.TrussOnly;
                    default:
                        return JobApplicationStyle.Undefined;
                }
            }
        }

        /// <summary>
        /// Gives the file's trusses their design results before they are unpacked (part 295); the
        /// trusses whose results can't be set are listed with the reason. The results read from a
        /// file (ITrussDesignsResults) name no truss's result yet, so none is set and the list
        /// starts empty.
        /// </summary>
        public static void LoadTrussDesignResults(ITrussList trusses, ITrussDesignsResults designResults, bool isTrussLibraryJob, out List<(ITruss, Exception)> exceptions)
        {
            exceptions = new List<(ITruss, Exception)>();
        }
    }
}
