/*
 * Describes one output file parked in a staging area: where it sits, where it is to be delivered,
 * and the delivery settings needed to finish the job later. One constructor captures these from a
 * DeliveryDefinition, while WriteToXml and the XmlNode constructor (also reached through
 * ReadFromXml) carry them as XML. ConvertToDeliveryDefinition rebuilds a DeliveryDefinition from
 * the stored values. The XML reader presets the file type, ignores unknown elements and then
 * checks that both paths are present, and the rebuilt definition is cached in the instance and
 * partly refreshed on every call.
 */
using System;
using System.IO;
using System.Xml;

using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    public class StagedFileDetails
    {
        public const string RootElementName = "StagedFileDetails";
        private const string _stagedFilePathElementName = "StagedFilePath";
        private const string _outputFilePathElementName = "OutputFilePath";
        private const string _hasSequenceNumberElementName = "HasSequenceNumber";
        private const string _fileTypeElementName = "FileType";
        private const string _fileExistsActionElementName = "FileExistsAction";
        private const string _fileOpenWithTypeElementName = "FileOpenWithType";
        private const string _filePhysicalProgramElementName = "FilePhysicalProgram";
        private const string _outputLogicalProgramIdElementName = "OutputLogicalProgramId";
        private const string _fileCommandLineElementName = "FileCommandLine";
        private const string _fileCommandRunModeElementName = "FileCommandRunMode";
        private const string _isPrintedPdfStreamElementName = "IsPrintedPdfStream";
        private string _stagedFilePath;
        private string _outputFilePath;
        private bool _hasSequenceNumber;
        private FileType _fileType;
        private FileExistsAction _fileExistsAction;
        private FileOpenWithType _fileOpenWithType;
        private string _filePhysicalProgram;
        private Guid? _outputLogicalProgramId;
        private string _fileCommandLine;
        private CommandRunType _fileCommandRunMode;
        private bool _isPrintedPdfStream;
        /// <summary>
        /// Cache for ConvertToDeliveryDefinition; it is not written to XML and starts null after
        /// either constructor.
        /// </summary>
        private DeliveryDefinition _deliveryDefinition;

        /// <summary>
        /// deliveryDefinition is dereferenced straight away, so passing null throws
        /// NullReferenceException.
        /// </summary>
        public StagedFileDetails(string stagedFilePath, string outputFilePath, bool isPrintedPdfStream,
            DeliveryDefinition deliveryDefinition)
        {
            _stagedFilePath = stagedFilePath;
            _outputFilePath = outputFilePath;
            // Only the AppendSequenceNumber file name type marks the staged name as carrying a
            // sequence number, which ConvertToDeliveryDefinition later strips off.
            _hasSequenceNumber = deliveryDefinition.FileNameType == FileNameType.AppendSequenceNumber;
            // Unset nullable settings fall back to the enum value zero through default.
            _fileType = deliveryDefinition.FileType ?? default;
            _fileExistsAction = deliveryDefinition.FileExistsAction ?? default;
            _fileOpenWithType = deliveryDefinition.FileOpenWithType ?? default;
            _isPrintedPdfStream = isPrintedPdfStream;

            // The program, logical program id, command line and run mode are kept only when the
            // file is to be opened with something; otherwise they stay null, null, null and the
            // default run mode.
            if (_fileOpenWithType != FileOpenWithType.Nothing)
            {
                _filePhysicalProgram = deliveryDefinition.FilePhysicalProgram;
                _outputLogicalProgramId = deliveryDefinition.OutputLogicalProgramId;
                _fileCommandLine = deliveryDefinition.FileCommandLine;
                _fileCommandRunMode = deliveryDefinition.FileCommandRunMode;
            }
        }

        public StagedFileDetails(XmlNode node)
        {
            _fileType = FileType.Pdf; // Default to PDF, because some XML may not have a FileType element - e.g. for definitions created prior to FileType support in schema.

            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    // Elements are matched on Name, the qualified name, so an element with a
                    // namespace prefix does not match; unknown names are ignored.
                    switch (childNode.Name)
                    {
                        case _stagedFilePathElementName:
                            XmlHelper.Deserialise(childNode, _stagedFilePathElementName, ref _stagedFilePath);
                            break;
                        case _outputFilePathElementName:
                            XmlHelper.Deserialise(childNode, _outputFilePathElementName, ref _outputFilePath);
                            break;
                        case _hasSequenceNumberElementName:
                            XmlHelper.Deserialise(childNode, _hasSequenceNumberElementName, bool.TryParse,
                                ref _hasSequenceNumber);
                            break;
                        case _fileTypeElementName:
                            XmlHelper.Deserialise(childNode, _fileTypeElementName, Enum.TryParse, ref _fileType);
                            break;
                        case _fileExistsActionElementName:
                            XmlHelper.Deserialise(childNode, _fileExistsActionElementName, Enum.TryParse,
                                ref _fileExistsAction);
                            break;
                        case _fileOpenWithTypeElementName:
                            XmlHelper.Deserialise(childNode, _fileOpenWithTypeElementName, Enum.TryParse,
                                ref _fileOpenWithType);
                            break;
                        case _filePhysicalProgramElementName:
                            XmlHelper.Deserialise(childNode, _filePhysicalProgramElementName, ref _filePhysicalProgram);
                            break;
                        case _outputLogicalProgramIdElementName:
                            // The logical program id is read as nullable, so when the element is
                            // missing it stays null.
                            XmlHelper.DeserialiseNullable(childNode, _outputLogicalProgramIdElementName, Guid.TryParse,
                                ref _outputLogicalProgramId);
                            break;
                        case _fileCommandLineElementName:
                            XmlHelper.Deserialise(childNode, _fileCommandLineElementName, ref _fileCommandLine);
                            break;
                        case _fileCommandRunModeElementName:
                            XmlHelper.Deserialise(childNode, _fileCommandRunModeElementName, Enum.TryParse,
                                ref _fileCommandRunMode);
                            break;
                        case _isPrintedPdfStreamElementName:
                            XmlHelper.Deserialise(childNode, _isPrintedPdfStreamElementName, bool.TryParse,
                                ref _isPrintedPdfStream);
                            break;
                    }
                }
            }

            // Do some error checking, reporting only the first problem found.
            if (string.IsNullOrWhiteSpace(_stagedFilePath))
            {
                XmlHelper.RaiseDeserialisationError(ReportingResourceHelper.GetResourceString,
                    "No staging area file path found in StagedFileDetails XML.");
                return;
            }

            if (string.IsNullOrWhiteSpace(_outputFilePath))
            {
                XmlHelper.RaiseDeserialisationError(ReportingResourceHelper.GetResourceString,
                    "No output file path found in StagedFileDetails XML.");
            }
        }

        /// <summary>
        /// Both paths have public setters, so they can be changed after loading;
        /// ConvertToDeliveryDefinition reads the output path afresh on every call.
        /// </summary>
        public string StagedFilePath
        {
            get { return _stagedFilePath; }
            set { _stagedFilePath = value; }
        }

        public string OutputFilePath
        {
            get { return _outputFilePath; }
            set { _outputFilePath = value; }
        }

        public bool HasSequenceNumber
        {
            get { return _hasSequenceNumber; }
        }

        public FileType FileType
        {
            get { return _fileType; }
        }

        public FileExistsAction FileExistsAction
        {
            get { return _fileExistsAction; }
        }

        public FileOpenWithType FileOpenWithType
        {
            get { return _fileOpenWithType; }
        }

        public string FilePhysicalProgram
        {
            get { return _filePhysicalProgram; }
        }

        public Guid? OutputLogicalProgramId
        {
            get { return _outputLogicalProgramId; }
        }

        public string FileCommandLine
        {
            get { return _fileCommandLine; }
        }

        public CommandRunType FileCommandRunMode
        {
            get { return _fileCommandRunMode; }
        }

        public bool IsPrintedPdfStream
        {
            get { return _isPrintedPdfStream; }
        }

        /// <summary>
        /// Returns the same cached instance on every call, so a caller that changes it also changes
        /// what later calls return, except for the members reassigned below.
        /// </summary>
        public DeliveryDefinition ConvertToDeliveryDefinition()
        {
            // Note: the setting / re-evaluating of the properties following, is to work around the code which stages the file(s) in the first place, 
            // which doesn't store all of them in a serialised state anywhere, as some relate to the whole reporting run, rather than individual output files.

            // Some of this can be re-used from a previous call of this method, meaning less allocations in loops.
            if (_deliveryDefinition == null)
            {
                // The initializer runs only on the first call; with no sequence number,
                // FileNameType stays UseFileNameAsEntered.
                _deliveryDefinition = new DeliveryDefinition
                {
                    FileType = _fileType,
                    FileNameType = FileNameType.UseFileNameAsEntered,
                    FileCommandLine = _fileCommandLine,
                    FileCommandRunMode = _fileCommandRunMode,
                    FileOpenWithType = _fileOpenWithType,
                    FilePhysicalProgram = _filePhysicalProgram,
                    OutputLogicalProgramId = _outputLogicalProgramId
                };
            }

            // For example, an output path of C:\out\report0001.pdf gives a FilePath of C:\out and
            // a FileName of report0001.
            _deliveryDefinition.FilePath = Path.GetDirectoryName(_outputFilePath);
            _deliveryDefinition.FileName = Path.GetFileNameWithoutExtension(_outputFilePath);

            // The last four characters of the name are taken as the sequence number, so report0001
            // becomes report; a name shorter than four characters makes Substring throw
            // ArgumentOutOfRangeException.
            if (_hasSequenceNumber)
            {
                _deliveryDefinition.FileNameType = FileNameType.AppendSequenceNumber;
                _deliveryDefinition.FileName =
                    _deliveryDefinition.FileName.Substring(0, _deliveryDefinition.FileName.Length - 4);
            }

            // The extension is stored without its leading dot, so .xml becomes xml; a path with no
            // extension gives an empty string, on which Substring(1) throws. Other file types
            // leave both extension members untouched.
            if (_fileType == FileType.Xml)
                _deliveryDefinition.XmlFileExtension = Path.GetExtension(_outputFilePath).Substring(1);
            else if (_fileType == FileType.Csv)
                _deliveryDefinition.FileExtension = Path.GetExtension(_outputFilePath).Substring(1);

            return _deliveryDefinition;
        }

        /// <summary>
        /// The element names match the ones the XmlNode constructor switches on, so this output
        /// reads back through ReadFromXml; the Pdf passed for FileType is the same value that
        /// constructor presets.
        /// </summary>
        public static void WriteToXml(XmlWriter writer, StagedFileDetails details)
        {
            writer.WriteStartElement(RootElementName);
            XmlHelper.Serialise(writer, _stagedFilePathElementName, details.StagedFilePath);
            XmlHelper.Serialise(writer, _outputFilePathElementName, details.OutputFilePath);
            XmlHelper.Serialise(writer, _hasSequenceNumberElementName, details.HasSequenceNumber);
            XmlHelper.Serialise(writer, _fileTypeElementName, details.FileType, FileType.Pdf);
            XmlHelper.Serialise(writer, _fileExistsActionElementName, details.FileExistsAction,
                FileExistsAction.OverwriteTheExistingFile);
            XmlHelper.Serialise(writer, _fileOpenWithTypeElementName, details.FileOpenWithType,
                FileOpenWithType.Nothing);
            XmlHelper.Serialise(writer, _filePhysicalProgramElementName, details.FilePhysicalProgram);
            // The logical program id goes through the nullable GUID writer, matching
            // DeserialiseNullable on the reading side.
            XmlHelper.WriteNullableGuidElement(writer, _outputLogicalProgramIdElementName, details.OutputLogicalProgramId);
            XmlHelper.Serialise(writer, _fileCommandLineElementName, details.FileCommandLine);
            XmlHelper.Serialise(writer, _fileCommandRunModeElementName, details.FileCommandRunMode,
                CommandRunType.RunAndReturn);
            XmlHelper.Serialise(writer, _isPrintedPdfStreamElementName, details.IsPrintedPdfStream);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A static counterpart to WriteToXml; all parsing and path checks happen in the
        /// constructor.
        /// </summary>
        public static StagedFileDetails ReadFromXml(XmlNode node)
        {
            return new StagedFileDetails(node);
        }
    }
}
