/*
 * Merges several rendered report files of one output type into a single target file. The
 * AppendFiles overloads route by output type: XML and CSV inputs are merged through an
 * IFileHandler, HTML comes down to copying at most the first input, and PDF, ETP and Autodesk
 * types return without touching any file. AppendPdfFiles and AppendEtpFiles merge those two
 * formats directly on disk instead. The existing target is kept and extended only when the caller
 * asks for it and the target already exists; otherwise the target is written fresh from the
 * inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using LormeNix.Reporting.ReportEngine.Core.Render;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Provides logic for appending multiple output files.
    /// </summary>
    public static class FileAppender
    {
        /// <summary>
        /// Appends multiple output files.
        /// </summary>
        /// <param name="targetFile">The target output file path.</param>
        /// <param name="fileType">The type of output file.</param>
        /// <param name="appendToTarget">if set to <c>true</c>, appends to target file; otherwise creates a new one.</param>
        /// <param name="filePaths">The file paths of the files to append.</param>
        public static void AppendFiles(string targetFile, OutputPresentationType fileType, bool appendToTarget, IList<string> filePaths)
        {
            // All reads, writes, copies and existence checks go through the shared
            // BasicFileHandler instance.
            AppendFiles(targetFile, fileType, appendToTarget, filePaths, BasicFileHandler.Instance);
        }

        /// <summary>
        /// Appends multiple output files.
        /// </summary>
        /// <param name="targetFile">The target output file path.</param>
        /// <param name="fileType">The type of output file.</param>
        /// <param name="appendToTarget">if set to <c>true</c>, appends to target file; otherwise creates a new one.</param>
        /// <param name="filePaths">The file paths of the files to append.</param>
        /// <param name="fileHandler">The file handler for reading/writing.</param>
        public static void AppendFiles(string targetFile, OutputPresentationType fileType, bool appendToTarget, IList<string> filePaths, IFileHandler fileHandler)
        {
            // A null or empty list is a no-op, so the target is neither created nor changed.
            if (filePaths is null || filePaths.Count < 1)
            {
                return;
            }

            // Asking to append to a target that does not exist yet falls back to creating it, so
            // later steps can rely on performAppend meaning the target is really there.
            bool performAppend = appendToTarget && fileHandler.Exists(targetFile);
            switch (fileType)
            {
                case OutputPresentationType.HTML:
                    // HTML inputs are never joined: with an existing target, or with two or more
                    // inputs, only the first input can ever reach the target.
                    if (performAppend || filePaths.Count > 1)
                    {
                        // The path comparison ignores case; when it matches, copying the file onto
                        // itself is skipped.
                        if (performAppend || String.Compare(targetFile, filePaths[0], true) == 0)
                        {
                            return;
                        }
                        else
                        {
                            // Example: three inputs and a fresh target gives a target holding only
                            // filePaths[0]; the other two are dropped.
                            fileHandler.CopyToTarget(filePaths[0], targetFile);
                            return;
                        }
                    }
                    else
                    {
                        // A single input with no append is copied straight to the target.
                        fileHandler.CopyToTarget(filePaths[0], targetFile);
                    }
                    break;

                case OutputPresentationType.XML:
                    AppendXmlFiles(targetFile, performAppend, filePaths, fileHandler);
                    break;

                case OutputPresentationType.CSV:
                    AppendDelimitedTextFiles(targetFile, performAppend, filePaths, fileHandler);
                    break;

                // These types fall through with nothing written here; PDF and ETP merging is done
                // by the separate AppendPdfFiles and AppendEtpFiles methods.
                case OutputPresentationType.PDF:
                case OutputPresentationType.ETP:
                case OutputPresentationType.Autodesk:
                    break;

                default:
                    // Any other output type is rejected, with the type value formatted into a
                    // localized message.
                    throw new NotSupportedException(String.Format(System.Globalization.CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("FileAppender_FormatNotSupported_Format"), fileType));
            }
        }

        /// <summary>
        /// Appends the PDF files.
        /// </summary>
        /// <param name="targetFile">The target file path.</param>
        /// <param name="filePaths">The file paths of the input PDF files.</param>
        public static void AppendPdfFiles(string targetFile, IList<string> filePaths)
        {
            // The target must already exist as a PDF, because it is opened for modification rather
            // than created.
            using (PdfDocument target = PdfReader.Open(targetFile, PdfDocumentOpenMode.Modify))
            {
                bool firstFile = true;
                foreach (string currentFile in filePaths)
                {
                    // PdfSharpCore needs Import mode on a source document before its pages can be
                    // added to another document.
                    using (PdfDocument appendDocument = PdfReader.Open(currentFile, PdfDocumentOpenMode.Import))
                    {
                        // Title, author, subject and creator are copied from the first input only,
                        // overwriting those of the target; later inputs add pages but no metadata.
                        if (firstFile)
                        {
                            firstFile = false;
                            target.Info.Title = appendDocument.Info.Title;
                            target.Info.Author = appendDocument.Info.Author;
                            target.Info.Subject = appendDocument.Info.Subject;
                            target.Info.Creator = appendDocument.Info.Creator;
                        }
                        // Pages are added in list order after the target's own pages, so the
                        // result reads target first, then each input in turn.
                        foreach (PdfPage currentPage in appendDocument.Pages)
                        {
                            target.AddPage(currentPage);
                        }
                    }
                }

                // The merged document is written back over the path it was opened from.
                target.Save(targetFile);
            }
        }

        /// <summary>
        /// Appends the ETP files.
        /// </summary>
        /// <param name="targetFile">The target file path.</param>
        /// <param name="filePaths">The file paths of the input ETP files.</param>
        public static void AppendEtpFiles(string targetFile, IList<string> filePaths)
        {
            byte[] originalContents = null;
            // The whole target is read into memory and the reader is disposed before the writer
            // reopens the same path below.
            using (ReaderEtp reader = new ReaderEtp(targetFile))
            {
                originalContents = reader.Contents;
            }

            using (OneFileStreamGen writer = new OneFileStreamGen(targetFile, true, null))
            {
                BinaryWriter binaryWriter = writer.GetBinaryWriter();
                // The target's last four bytes are dropped so that the appended data continues in
                // their place; only the final input keeps its own ending four bytes.
                binaryWriter.Write(originalContents, 0, originalContents.Length - 4);
                originalContents = null;
                // Example: a 1000-byte input that is not the last one is written from offset 48
                // with length 1000 - (48 + 4) = 948; if it were the last one, the length would be
                // 952.
                for (int i = 0; i <= filePaths.Count - 1; i++)
                {
                    using (ReaderEtp reader = new ReaderEtp(filePaths[i]))
                    {
                        // Skip over the beginning 48 bytes, and the ending four bytes for all but the very last file
                        int firstCutOffBytes = 48;
                        int lastCutOffBytes = i == filePaths.Count - 1 ? 0 : 4;
                        binaryWriter.Write(reader.Contents, firstCutOffBytes, reader.Contents.Length - (firstCutOffBytes + lastCutOffBytes));
                    }
                }
            }
        }

        private static void AppendDelimitedTextFiles(string targetFile, bool appendToTarget, IList<string> filePaths, IFileHandler fileHandler)
        {
            // The appendToTarget flag is passed to GetStreamWriter, so the existing target text is
            // either kept or replaced before the inputs are added.
            using (StreamWriter writer = fileHandler.GetStreamWriter(targetFile, appendToTarget))
            {
                foreach (string sourceFile in filePaths)
                {
                    using (StreamReader reader = fileHandler.GetStreamReader(sourceFile))
                    {
                        // Each input is copied whole and no separator is inserted, so when an
                        // input does not end in a line break, the next input's first line joins
                        // onto its last line.
                        string content = reader.ReadToEnd();
                        writer.Write(content);
                    }
                }
            }
        }

        private static void AppendXmlFiles(string targetFile, bool appendToTarget, IList<string> filePaths, IFileHandler fileHandler)
        {
            string tempFile = null;
            string fileToWrite;
            int fileIndex;
            // Appending cannot write into the target while it is also being read as the first
            // input, so output goes to a temporary file that is copied over the target afterwards.
            if (appendToTarget)
            {
                fileIndex = -1;
                // Starting the index at -1 adds one extra pass that reads the target itself before
                // the inputs; for example, two inputs give passes -1, 0 and 1.
                tempFile = Path.GetTempFileName();
                fileToWrite = tempFile;
            }
            else
            {
                fileIndex = 0;
                fileToWrite = targetFile;
            }

            try
            {
                // The writer always truncates, because existing target content re-enters as the
                // source at index -1 rather than being kept in place.
                using (StreamWriter textWriter = fileHandler.GetStreamWriter(fileToWrite, false))
                using (XmlWriter writer = XmlWriter.Create(textWriter))
                {
                    bool isFirstXmlRootReport = true;
                    for (int i = fileIndex; i < filePaths.Count; ++i)
                    {
                        // A negative index stands for the original target; any other value selects
                        // an input path.
                        string sourceFile = i < 0 ? targetFile : filePaths[i];
                        using (StreamReader textReader = fileHandler.GetStreamReader(sourceFile))
                        using (XmlReader reader = XmlReader.Create(textReader))
                        {
                            // A source the helper cannot position on a root element adds nothing
                            // and is skipped.
                            if (XmlHelper.TryReadToRootElement(reader))
                            {
                                if (isFirstXmlRootReport)
                                {
                                    // The first root found must be Reports, and its start tag,
                                    // surrounded by line breaks, becomes the single root of the
                                    // output; any other first root throws.
                                    if (reader.LocalName != "Reports")
                                    {
                                        throw new NotSupportedException(EngineResourceHelper.GetResourceString("DeliveryProcessor_XML_CannotAppendError"));
                                    }

                                    writer.WriteWhitespace("\r\n");
                                    XmlHelper.CopyStartElement(reader, writer);
                                    writer.WriteWhitespace("\r\n");
                                    isFirstXmlRootReport = false;
                                }

                                // After the first source, a Reports root in a later source
                                // contributes only its children, while any other root is copied in
                                // whole as a child of the merged Reports element.
                                if (reader.LocalName != "Reports")
                                {
                                    writer.WriteNode(reader, false);
                                    writer.WriteNode(reader, false); // Write another as the read didn't catch the first row
                                }
                                else if (!reader.IsEmptyElement)
                                {
                                    // An empty Reports element such as <Reports/> contributes
                                    // nothing, and one leading whitespace node is skipped before
                                    // copying starts.
                                    if (reader.Read())
                                    {
                                        if (reader.NodeType == XmlNodeType.Whitespace)
                                        {
                                            reader.Read();
                                        }

                                        // Each WriteNode call copies one child subtree and moves
                                        // the reader past it, so the loop stops on the source's
                                        // closing Reports tag.
                                        while (reader.NodeType != XmlNodeType.EndElement)
                                        {
                                            writer.WriteNode(reader, false);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The merged Reports element is closed only when one was opened; if no source
                    // had a root element, the output holds no XML content.
                    if (!isFirstXmlRootReport)
                    {
                        writer.WriteEndElement();
                    }
                }

                // The target is overwritten only after the writers are disposed, so the copied
                // temp file is complete.
                if (tempFile != null)
                {
                    fileHandler.CopyToTarget(tempFile, targetFile, true);
                }
            }
            finally
            {
                // The temporary file is deleted even when merging throws; the target is replaced
                // only on success.
                if (tempFile != null)
                {
                    fileHandler.Delete(tempFile);
                }
            }
        }
    }
}
