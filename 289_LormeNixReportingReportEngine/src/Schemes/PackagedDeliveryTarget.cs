using System;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Defines a final output target used by an OutputReport.
    /// </summary>
    public sealed class PackagedDeliveryTarget : IDeliveryDefinition, ICloneable
    {
        private string                                                  _comment;
        private Guid?                                                   _languageId;
        private Guid?                                                   _unitId;
        private Constants.TargetType                                     _targetType;
        private Constants.FileType?                                  _fileType;
        private string                                                  _fileName;
        private Constants.FileNameType?                              _fileNameType;
        private Constants.FileExistsAction?                          _fileExistsAction;
        private string                                                  _fileExtension;
        private string                                                  _xmlFileExtension;
        /// <summary>
        /// Null and an empty string are kept as given; the property summary reserves the empty
        /// string for the default delimiter.
        /// </summary>
        private string                                                  _csvDelimiter;
        private Constants.CsvQuoteMode                                   _csvQuoteMode;
        private Constants.CsvLineEnding                                  _csvLineEnding;
        private bool                                                    _compressEtpImages;
        private string                                                  _pdfDocumentAuthor;
        private string                                                  _pdfDocumentCreator;
        private Constants.ImageCompression?                       _imageCompression;

        /// <summary>
        /// The parameterless constructor leaves every field at its default: strings and nullable
        /// settings null, enums at their zero value and CompressEtpImages false.
        /// </summary>
        public PackagedDeliveryTarget()
        {
        }

        /// <summary>
        /// Gets or sets a comment about this OutputTarget.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Gets or sets an overriding language to use to format this OutputTarget.
        /// </summary>
        public Guid? LanguageId
        {
            get { return _languageId; }
            set { _languageId = value; }
        }

        /// <summary>
        /// Gets or sets an overriding unit of measure to use to format this OutputTarget.
        /// </summary>
        public Guid? UnitId
        {
            get { return _unitId; }
            set { _unitId = value; }
        }

        /// <summary>
        /// Gets or sets the target type of this OutputTarget.
        /// </summary>
        public Constants.TargetType TargetType
        {
            get { return _targetType; }
            set { _targetType = value; }
        }

        /// <summary>
        /// Gets or sets the file type desired from this OutputTarget.
        /// </summary>
        public Constants.FileType? FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        /// <summary>
        /// If the type of the OutputTarget is FileType.File or FileType.FileAndOpen, then this property
        /// specifies the name of the output file, which is subject to the rules in FileNameType.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// If the type of the OutputTarget is FileType.File or FileType.FileAndOpen, then this property
        /// specifies how FileName should be used to generate a file name when processing.
        /// </summary>
        public Constants.FileNameType? FileNameType
        {
            get { return _fileNameType; }
            set { _fileNameType = value; }
        }

        /// <summary>
        /// Indicates what action to take if the output file already exists.
        /// </summary>
        public Constants.FileExistsAction? FileExistsAction
        {
            get { return _fileExistsAction; }
            set { _fileExistsAction = value; }
        }

        /// <summary>
        /// If the type of the OutputTarget is FileType.File or FileType.FileAndOpen, then this property
        /// specifies the file extension of the output file.
        /// </summary>
        public string FileExtension
        {
            get { return _fileExtension; }
            set { _fileExtension = value; }
        }

        /// <summary>
        /// Gets or sets the file extension to use when creating files for server and data connections.
        /// </summary>
        public string XmlFileExtension
        {
            get { return _xmlFileExtension; }
            set { _xmlFileExtension = value; }
        }

        /// <summary>
        /// Gets or sets the field delimiter to use when creating CSV files, or an empty string
        /// if the default delimiter should be used. CSV only.
        /// </summary>
        public string CsvDelimiter
        {
            get { return _csvDelimiter; }
            set { _csvDelimiter = value; }
        }

        /// <summary>
        /// Gets or sets the rule to use to determine which CSV fields are surrounded with quotation marks. CSV only.
        /// </summary>
        public Constants.CsvQuoteMode CsvQuoteMode
        {
            get { return _csvQuoteMode; }
            set { _csvQuoteMode = value; }
        }

        /// <summary>
        /// Gets or sets the line ending to use after each line when creating CSV files. CSV only.
        /// </summary>
        public Constants.CsvLineEnding CsvLineEnding
        {
            get { return _csvLineEnding; }
            set { _csvLineEnding = value; }
        }

        /// <summary>
        /// If true, the *_entireTruss.png, *_top.png and *_side.png images in a .pdf.etp file should be compressed saving space but with a small loss of detail.
        /// The suggested setting is true when emailing PDF.ETP files and false when the files are to be processed or stored locally.
        /// </summary>
        public bool CompressEtpImages
        {
            get { return _compressEtpImages; }
            set { _compressEtpImages = value; }
        }

        /// <summary>
        /// Stored and cloned like the other settings; nothing in this class reads it.
        /// </summary>
        public string PdfDocumentAuthor
        {
            get { return _pdfDocumentAuthor; }
            set { _pdfDocumentAuthor = value; }
        }

        public string PdfDocumentCreator
        {
            get { return _pdfDocumentCreator; }
            set { _pdfDocumentCreator = value; }
        }

        /// <summary>
        /// Gets or sets the image compression level to apply to the truss images in the BPI Packaged format(only).
        /// </summary>
        public Constants.ImageCompression? ImageCompression
        {
            get { return _imageCompression; }
            set { _imageCompression = value; }
        }

        /// <summary>
        /// These members exist to satisfy IDeliveryDefinition; reads return null, false, zero or
        /// RunAndReturn and writes are discarded, so file path, launch, printer and e-mail settings
        /// never persist on this target.
        /// </summary>
        public string FilePath { get => null; set { } }
        public Constants.FileOpenWithType? FileOpenWithType { get => null; set { } }
        public string FilePhysicalProgram { get => null; set { } }
        public Guid? OutputLogicalProgramId { get => null; set { } }
        public string FileCommandLine { get => null; set { } }
        /// <summary>
        /// The getter always reports RunAndReturn, so code that assigns RunAndReturn here and reads
        /// it back sees the same value, although nothing is stored.
        /// </summary>
        public Constants.CommandRunType FileCommandRunMode { get => Constants.CommandRunType.RunAndReturn; set { } }
        public Constants.PrinterSelectionType? PrinterSelectionType { get => null; set { } }
        public string PrinterName { get => null; set { } }
        public string PrinterSettings { get => null; set { } }
        public bool? PrinterRequireColour { get => null; set { } }
        public bool? PrinterRequireDoubleSided { get => null; set { } }
        public Guid? PrinterRequirePageSizeId { get => null; set { } }
        public Guid? OutputLogicalPrinterId { get => null; set { } }
        public string EmailTo { get => null; set { } }
        public string EmailCC { get => null; set { } }
        public string EmailSender { get => null; set { } }
        public string EmailReplyTo { get => null; set { } }
        public string EmailSubject { get => null; set { } }
        public string EmailMessageBody { get => null; set { } }
        /// <summary>
        /// The getter always returns zero, whatever value is assigned.
        /// </summary>
        public short EmailSizeLimit { get => 0;  set { } }
        public string AdditionalAttachments { get => null; set { } }
        /// <summary>
        /// The getter always returns false, so a packaged target never reports that it attaches to
        /// a previous e-mail.
        /// </summary>
        public bool AttachToPreviousEmail { get => false; set { } }

        #region ICloneable

        /// <inheritdoc cref="ICloneable.Clone"/>
        public object Clone()
        {
            // Clone copies only the backing fields; the interface members above have no storage,
            // so nothing is lost by leaving them out. Every copied field is a string, Guid, enum
            // or nullable value, so the copy shares no mutable state with this instance.
            var packagedDeliveryTarget = new PackagedDeliveryTarget
                {
                    _comment                  = _comment,
                    _languageId               = _languageId,
                    _unitId                   = _unitId,
                    _targetType               = _targetType,
                    _fileType                 = _fileType,
                    _fileName                 = _fileName,
                    _fileNameType             = _fileNameType,
                    _fileExistsAction         = _fileExistsAction,
                    _fileExtension            = _fileExtension,
                    _xmlFileExtension         = _xmlFileExtension,
                    _csvDelimiter             = _csvDelimiter,
                    _csvQuoteMode             = _csvQuoteMode,
                    _csvLineEnding            = _csvLineEnding,
                    _compressEtpImages        = _compressEtpImages,
                    _pdfDocumentAuthor        = _pdfDocumentAuthor,
                    _pdfDocumentCreator       = _pdfDocumentCreator,
                    _imageCompression         = _imageCompression,
            };

            return packagedDeliveryTarget;
        }

        #endregion
    }
}
