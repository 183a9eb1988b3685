/*
 * Holds every setting needed to send one report's output to a file, a printer or an email, and
 * moves those settings in and out of XML. Most public setters write their backing field and raise
 * OnPropertyChanged only when the value actually changes, while the constructors, Initialise and
 * LoadXml write fields directly and raise nothing. Defaults come from two places that differ
 * slightly: the long constructor replaces selected null arguments with fixed values, whereas the
 * parameterless constructor and LoadXml first run Initialise. SaveToXml and LoadXml must agree on
 * element names, and Equals and GetHashCode must agree on which fields count, so a new setting
 * usually touches the field, its property, both XML methods, Initialise and both comparison
 * methods. Additional email attachments are kept as an XML string and converted to and from lists
 * of AdditionalAttachment by static helpers that Equals also relies on.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// The data and configuration required to deliver the output 
    /// from a report in a particular format.
    /// </summary>
    [Serializable]
    public class DeliveryDefinition : BaseDataMoverEntity
    {
        #region Definitions

        /// <summary>
        /// Fallback extension for delimited text output. The long constructor substitutes it for a
        /// null or empty fileExtension and Initialise sets it, but LoadXml copies whatever text the
        /// FileExtension element holds, so an empty element there yields an empty extension rather
        /// than this value.
        /// </summary>
        public const string DelimitedTextFileDefaultExtension = "csv";
        /// <summary>
        /// Fallback for XmlFileExtension. The constructor uses it when the argument is null, empty
        /// or whitespace, and Initialise sets it before LoadXml reads the XmlFileExtension element.
        /// </summary>
        public const string XmlFileDefaultExtension = "xml";

        /// <summary>
        /// Root element name that SaveToXml writes and that LoadXml requires on the node it is
        /// given. Changing it makes previously saved definitions fail to load, because LoadXml then
        /// returns false after resetting the instance to defaults.
        /// </summary>
        public const string DeliveryDefinitionTagName = "DeliveryDefinition";

        /// <summary>
        /// Element names for the additional attachments XML held in AdditionalAttachments. The root
        /// name also serves as the property-change name raised by the AdditionalAttachments setter
        /// and as the element name SaveToXml and LoadXml use for the whole attachment string, so
        /// renaming it affects the notification name and both stored formats together.
        /// </summary>
        private const string AdditionalAttachmentsRootTagName = "AdditionalAttachments";
        private const string AdditionalAttachmentsEntryTagName = "Entry";
        private const string AdditionalAttachmentsPathTagName = "Path";
        /// <summary>
        /// Entries written by AdditionalAttachmentsToXml carry these three child elements.
        /// AdditionalAttachmentsFromXml accepts any subset of them per entry, but treats any other
        /// child name as an error that empties the whole result.
        /// </summary>
        private const string AdditionalAttachmentsMissingAttachmentsTagName = "MissingAttachmentAction";
        private const string AdditionalAttachmentsPromptForAttachmentsTagName = "PromptForAttachments";

        private string _comment;
        private int _copies;
        /// <summary>
        /// Each id field paired with an object field (language, unit, logical program, required
        /// page size, logical printer) works the same way: setting the object property also
        /// rewrites the id, setting the id property leaves the object as it is, and only the ids
        /// take part in Equals, GetHashCode and the XML.
        /// </summary>
        private Guid? _languageId;
        [Associate("_languageId", true)]
        private ReportingLanguage _language;
        private Guid? _unitId;
        [Associate("_unitId", true)]
        private ReportingUnitSet _unit;
        private Guid? _blockId;
        private TargetType _targetType;
        /// <summary>
        /// Not a constructor parameter, so the long constructor leaves it false; it changes only
        /// through its property or when LoadXml reads an AllowInheritTargetType element.
        /// </summary>
        private bool _allowInheritTargetType;
        /// <summary>
        /// Saved and loaded, but not compared in Equals or hashed, so two definitions that differ
        /// only in display text compare equal.
        /// </summary>
        private string _displayText;
        private FileType? _fileType;
        private string _filePath;
        private string _fileName;
        private FileNameType? _fileNameType;
        private FileExistsAction? _fileExistsAction;
        /// <summary>
        /// The long constructor replaces a null fileType, fileNameType, fileExistsAction,
        /// imageCompression, printerSelectionType and printerErrorAction with a default but passes
        /// fileOpenWithType through, so this field can be null after construction while Initialise
        /// sets it to Nothing.
        /// </summary>
        private FileOpenWithType? _fileOpenWithType;
        private string _filePhysicalProgram;  // phyiscal program
        private Guid? _outputLogicalProgramId; // phyiscal program
        [Associate("_outputLogicalProgramId", true)]
        private OutputLogicalProgram _outputLogicalProgram;  // phyiscal program
        /// <summary>
        /// Saved and loaded together with _fileCommandRunMode; an empty FileCommandRunMode element
        /// on load keeps the RunAndReturn default from Initialise.
        /// </summary>
        private string _fileCommandLine;  // command line
        private CommandRunType _fileCommandRunMode;  // command line
        /// <summary>
        /// Also backs CompressEtpImages, which writes 1 or 0 into it, so the two properties share
        /// one stored value and changing either affects what the other reports.
        /// </summary>
        private int? _pdfHorizontalMargin;
        private int? _pdfVerticalMargin;
        private string _pdfDocumentAuthor;
        private string _pdfDocumentCreator;
        private ImageCompression? _imageCompression;
        private string _csvDelimiter;
        private CsvQuoteMode _csvQuoteMode;
        private string _fileExtension;
        private CsvLineEnding _csvLineEnding;

        /// <summary>
        /// Saved and loaded, but not part of Equals or GetHashCode.
        /// </summary>
        private string _xmlFileExtension;

        private PrinterSelectionType? _printerSelectionType;
        private string _printerName;
        /// <summary>
        /// Equals and GetHashCode treat null, empty and whitespace-only printer settings as the
        /// same value; any non-blank text must match exactly.
        /// </summary>
        private string _printerSettings;
        /// <summary>
        /// The page bounds stay null unless set; Initialise clears both, and LoadXml sets each only
        /// when its element text parses as an Int32.
        /// </summary>
        private int? _printPageFrom;
        private int? _printPageTo;
        private bool? _printerRequireColour;
        private bool? _printerRequireDoubleSided;
        private Guid? _printerRequirePageSizeId;
        [Associate("_printerRequirePageSizeId", true)]
        private ReportingRequiredPageSize _printerRequirePageSize;
        private PrinterErrorAction? _printerErrorAction;
        private bool _shrinkToFit;
        private Guid? _outputLogicalPrinterId;
        [Associate("_outputLogicalPrinterId", true)]
        private OutputLogicalPrinter _outputLogicalPrinter;
        /// <summary>
        /// The email strings default to empty in Initialise but can be null after the long
        /// constructor, which copies its arguments unchanged. Equals compares them with string ==,
        /// so null and empty count as different values.
        /// </summary>
        private string _emailTo;
        private string _emailCC;
        private string _emailSender;
        private string _emailReplyTo;
        private string _emailSubject;
        private string _emailMessageBody;
        private bool? _emailAllowSubjectEdit;
        private bool? _emailAllowBodyEdit;
        private bool _attachToPreviousEmail;
        /// <summary>
        /// Holds XML text, not a list. Equals compares it by parsing both sides and sorting the
        /// parsed entries, so whitespace or entry order differences in the text do not by
        /// themselves make two definitions unequal.
        /// </summary>
        private string _additionalAttachments;
        /// <summary>
        /// Stored as a short. LoadXml accepts only text that parses as Int16, so a stored value
        /// above 32767, for example 40000, is ignored and the current value stays.
        /// </summary>
        private short _emailSizeLimit;

        /// <summary>
        /// Starts true through its initializer. Neither Initialise nor LoadXml resets it or
        /// _errorDescription, so a reused instance keeps its last validity and error text after
        /// loading new XML.
        /// </summary>
        [ClientOnly]
        private bool _isValid = true;

        /// <summary>
        /// The needs flags are written together by ApplyReportRequirements, which bypasses
        /// OnPropertyChanged; Initialise resets them to false, and none of them is saved to XML or
        /// compared in Equals.
        /// </summary>
        [ClientOnly]
        private bool _needsUnits;

        [ClientOnly]
        private bool _needsLocalization;

        [ClientOnly]
        private bool _needsCriCustomization;

        [ClientOnly]
        private bool _needsSettings;

        [ClientOnly]
        private bool _needsParameters;

        [ClientOnly]
        private string _errorDescription;

        /// <summary>
        /// Not saved, loaded, compared, hashed or reset by Initialise; it changes only through its
        /// property.
        /// </summary>
        [ClientOnly]
        private int? _initialPageNumber;

        /// <summary>
        /// This is only used on the client to get the page to show.
        /// </summary>
        [NonSerialized]
        private Guid? _parentId;

        #endregion

        #region Public Properties

        /// <summary>
        /// Unlike the other properties, ParentId raises no change notification. Its field is marked
        /// NonSerialized, so binary serialization leaves it null on the deserialized copy, and
        /// SaveToXml does not write it either.
        /// </summary>
        public Guid? ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                // The compare-then-assign pattern used by these setters raises OnPropertyChanged
                // only for a real change, so assigning the current value again fires nothing;
                // strings compare by value with !=, so an equal but separate string instance also
                // fires nothing.
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }

        public int Copies
        {
            get { return _copies; }
            set
            {
                // No range check is applied here. Initialise sets 1, while the long constructor
                // and LoadXml accept any Int32, including zero or negative values.
                if (_copies != value)
                {
                    _copies = value;
                    OnPropertyChanged("Copies");
                }
            }
        }

        public Guid? LanguageId
        {
            get { return _languageId; }
            set
            {
                // Setting LanguageId alone leaves the Language object unchanged, so the two can
                // refer to different records until Language is assigned again.
                if (_languageId != value)
                {
                    _languageId = value;
                    OnPropertyChanged("LanguageId");
                }
            }
        }

        public ReportingLanguage Language
        {
            get { return _language; }
            set
            {
                if (_language != value)
                {
                    _language = value;
                    // Keeps the id in step with the object: assigning null clears the id,
                    // assigning an object copies its Id. Only "Language" is announced, not
                    // "LanguageId", so listeners watching the id property receive no notification
                    // from this setter.
                    _languageId = value != null ? (Guid?)value.Id : null;
                    OnPropertyChanged("Language");
                }
            }
        }

        public Guid? UnitId
        {
            get { return _unitId; }
            set
            {
                if (_unitId != value)
                {
                    _unitId = value;
                    OnPropertyChanged("UnitId");
                }
            }
        }

        public ReportingUnitSet Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    // Same id synchronisation as Language: the unit's Id is copied, or cleared for
                    // null, and only "Unit" is announced.
                    _unitId = value != null ? (Guid?) value.Id : null;
                    OnPropertyChanged("Unit");
                }
            }
        }

        public Guid? BlockId
        {
            get { return _blockId; }
            set
            {
                if (_blockId != value)
                {
                    _blockId = value;
                    OnPropertyChanged("BlockId");
                }
            }
        }

        public TargetType TargetType
        {
            get { return _targetType; }
            set
            {
                if (_targetType != value)
                {
                    _targetType = value;
                    OnPropertyChanged("TargetType");
                }
            }
        }

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                if (_displayText != value)
                {
                    _displayText = value;
                    OnPropertyChanged("DisplayText");
                }
            }
        }

        public bool AllowInheritTargetType
        {
            get { return _allowInheritTargetType; }
            set
            {
                if (_allowInheritTargetType != value)
                {
                    _allowInheritTargetType = value;
                    OnPropertyChanged("AllowInheritTargetType");
                }
            }
        }

        public FileType? FileType
        {
            get { return _fileType; }
            set
            {
                if (_fileType != value)
                {
                    _fileType = value;
                    OnPropertyChanged("FileType");
                }
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (_filePath != value)
                {
                    _filePath = value;
                    OnPropertyChanged("FilePath");
                }
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        public FileNameType? FileNameType
        {
            get { return _fileNameType; }
            set
            {
                if (_fileNameType != value)
                {
                    _fileNameType = value;
                    OnPropertyChanged("FileNameType");
                }
            }
        }

        public FileExistsAction? FileExistsAction
        {
            get { return _fileExistsAction; }
            set
            {
                if (_fileExistsAction != value)
                {
                    _fileExistsAction = value;
                    OnPropertyChanged("FileExistsAction");
                }
            }
        }

        public FileOpenWithType? FileOpenWithType
        {
            get { return _fileOpenWithType; }
            set
            {
                if (_fileOpenWithType != value)
                {
                    _fileOpenWithType = value;
                    OnPropertyChanged("FileOpenWithType");
                }
            }
        }

        public string FilePhysicalProgram
        {
            get { return _filePhysicalProgram; }
            set
            {
                if (_filePhysicalProgram != value)
                {
                    _filePhysicalProgram = value;
                    OnPropertyChanged("FilePhysicalProgram");
                }
            }
        }

        public Guid? OutputLogicalProgramId
        {
            get { return _outputLogicalProgramId; }
            set
            {
                if (_outputLogicalProgramId != value)
                {
                    _outputLogicalProgramId = value;
                    OnPropertyChanged("OutputLogicalProgramId");
                }
            }
        }

        public OutputLogicalProgram OutputLogicalProgram
        {
            get { return _outputLogicalProgram; }
            set
            {
                if (_outputLogicalProgram != value)
                {
                    _outputLogicalProgram = value;

                    // Mirrors the id from the assigned program, or clears it for null, without
                    // raising a change for OutputLogicalProgramId.
                    if (value != null)
                        _outputLogicalProgramId = value.Id;
                    else
                        _outputLogicalProgramId = null;

                    OnPropertyChanged("OutputLogicalProgram");
                }
            }
        }

        public string FileCommandLine
        {
            get { return _fileCommandLine; }
            set
            {
                if (_fileCommandLine != value)
                {
                    _fileCommandLine = value;
                    OnPropertyChanged("FileCommandLine");
                }
            }
        }

        public CommandRunType FileCommandRunMode
        {
            get { return _fileCommandRunMode; }
            set
            {
                if (_fileCommandRunMode != value)
                {
                    _fileCommandRunMode = value;
                    OnPropertyChanged("FileCommandRunMode");
                }
            }
        }

        public int? PdfHorizontalMargin
        {
            get { return _pdfHorizontalMargin; }
            set
            {
                if (_pdfHorizontalMargin != value)
                {
                    _pdfHorizontalMargin = value;
                    OnPropertyChanged("PdfHorizontalMargin");
                }
            }
        }

        public int? PdfVerticalMargin
        {
            get { return _pdfVerticalMargin; }
            set
            {
                if (_pdfVerticalMargin != value)
                {
                    _pdfVerticalMargin = value;
                    OnPropertyChanged("PdfVerticalMargin");
                }
            }
        }
        
        public string PdfDocumentAuthor
        {
            get { return _pdfDocumentAuthor; }
            set
            {
                if (_pdfDocumentAuthor != value)
                {
                    _pdfDocumentAuthor = value;
                    OnPropertyChanged("PdfDocumentAuthor");
                }
            }
        }

        public string PdfDocumentCreator
        {
            get { return _pdfDocumentCreator; }
            set
            {
                if (_pdfDocumentCreator != value)
                {
                    _pdfDocumentCreator = value;
                    OnPropertyChanged("PdfDocumentCreator");
                }
            }
        }

        public ImageCompression? ImageCompression
        {
            get { return _imageCompression; }
            set
            {
                if (_imageCompression != value)
                {
                    _imageCompression = value;
                    OnPropertyChanged("ImageCompression");
                }
            }
        }

        public string CsvDelimiter
        {
            get { return _csvDelimiter; }
            set
            {
                if (_csvDelimiter != value)
                {
                    _csvDelimiter = value;
                    OnPropertyChanged("CsvDelimiter");
                }
            }
        }

        public CsvQuoteMode CsvQuoteMode
        {
            get { return _csvQuoteMode; }
            set
            {
                if (_csvQuoteMode != value)
                {
                    _csvQuoteMode = value;
                    OnPropertyChanged("CsvQuoteMode");
                }
            }
        }

        public string FileExtension
        {
            get { return _fileExtension; }
            set
            {
                if (_fileExtension != value)
                {
                    _fileExtension = value;
                    OnPropertyChanged("FileExtension");
                }
            }
        }

        public string XmlFileExtension
        {
            get { return _xmlFileExtension; }
            set
            {
                if (_xmlFileExtension != value)
                {
                    _xmlFileExtension = value;
                    OnPropertyChanged("XmlFileExtension");
                }
            }
        }

        public PrinterSelectionType? PrinterSelectionType
        {
            get { return _printerSelectionType; }
            set
            {
                if (_printerSelectionType != value)
                {
                    _printerSelectionType = value;
                    OnPropertyChanged("PrinterSelectionType");
                }
            }
        }

        public string PrinterName
        {
            get { return _printerName; }
            set
            {
                if (_printerName != value)
                {
                    _printerName = value;
                    OnPropertyChanged("PrinterName");
                }
            }
        }

        public string PrinterSettings
        {
            get { return _printerSettings; }
            set
            {
                if (_printerSettings != value)
                {
                    _printerSettings = value;
                    OnPropertyChanged("PrinterSettings");
                }
            }
        }

        public int? PrintPageFrom
        {
            get { return _printPageFrom; }
            set
            {
                if (_printPageFrom != value)
                {
                    _printPageFrom = value;
                    OnPropertyChanged("PrintPageFrom");
                }
            }
        }

        public int? PrintPageTo
        {
            get { return _printPageTo; }
            set
            {
                if (_printPageTo != value)
                {
                    _printPageTo = value;
                    OnPropertyChanged("PrintPageTo");
                }
            }
        }

        public bool? PrinterRequireColour
        {
            get { return _printerRequireColour; }
            set
            {
                if (_printerRequireColour != value)
                {
                    _printerRequireColour = value;
                    OnPropertyChanged("PrinterRequireColour");
                }
            }
        }

        public bool? PrinterRequireDoubleSided
        {
            get { return _printerRequireDoubleSided; }
            set
            {
                if (_printerRequireDoubleSided != value)
                {
                    _printerRequireDoubleSided = value;
                    OnPropertyChanged("PrinterRequireDoubleSided");
                }
            }
        }

        public Guid? PrinterRequirePageSizeId
        {
            get { return _printerRequirePageSizeId; }
            set
            {
                if (_printerRequirePageSizeId != value)
                {
                    _printerRequirePageSizeId = value;
                    OnPropertyChanged("PrinterRequirePageSizeId");
                }
            }
        }

        public ReportingRequiredPageSize PrinterRequirePageSize
        {
            get { return _printerRequirePageSize; }
            set
            {
                if (_printerRequirePageSize != value)
                {
                    _printerRequirePageSize = value;

                    // Mirrors the page size's Id, or clears it for null; only
                    // "PrinterRequirePageSize" is announced, not the id property.
                    if (value == null)
                        _printerRequirePageSizeId = null;
                    else
                        _printerRequirePageSizeId = value.Id;
        
                    OnPropertyChanged("PrinterRequirePageSize");
                }
            }
        }

        public PrinterErrorAction? PrinterErrorAction
        {
            get { return _printerErrorAction; }
            set
            {
                if (_printerErrorAction != value)
                {
                    _printerErrorAction = value;
                    OnPropertyChanged("PrinterErrorAction");
                }
            }
        }

        /// <summary>
        /// The shrink-to-fit value a new definition starts with (as Initialise sets it), which a
        /// report that inherits its delivery and does not override it gets.
        /// </summary>
        public bool DefaultShrinkToFitValue
        {
            get { return false; }
        }

        public bool ShrinkToFit
        {
            get { return _shrinkToFit; }
            set
            {
                if (_shrinkToFit != value)
                {
                    _shrinkToFit = value;
                    OnPropertyChanged("ShrinkToFit");
                }
            }
        }

        public Guid? OutputLogicalPrinterId
        {
            get { return _outputLogicalPrinterId; }
            set
            {
                if (_outputLogicalPrinterId != value)
                {
                    _outputLogicalPrinterId = value;
                    OnPropertyChanged("OutputLogicalPrinterId");
                }
            }
        }

        public OutputLogicalPrinter OutputLogicalPrinter
        {
            get { return _outputLogicalPrinter; }
            set
            {
                if (_outputLogicalPrinter != value)
                {
                    _outputLogicalPrinter = value;

                    // Mirrors the printer's Id, or clears it for null, without raising a change
                    // for OutputLogicalPrinterId.
                    if (value != null)
                        _outputLogicalPrinterId = value.Id;
                    else
                        _outputLogicalPrinterId = null;

                    OnPropertyChanged("OutputLogicalPrinter");
                }
            }
        }

        public string EmailTo
        {
            get { return _emailTo; }
            set
            {
                if (_emailTo != value)
                {
                    _emailTo = value;
                    OnPropertyChanged("EmailTo");
                }
            }
        }

        public string EmailCC
        {
            get { return _emailCC; }
            set
            {
                if (_emailCC != value)
                {
                    _emailCC = value;
                    OnPropertyChanged("EmailCC");
                }
            }
        }

        public string EmailSender
        {
            get { return _emailSender; }
            set
            {
                if (_emailSender != value)
                {
                    _emailSender = value;
                    OnPropertyChanged("EmailSender");
                }
            }
        }

        public string EmailReplyTo
        {
            get { return _emailReplyTo; }
            set
            {
                if (_emailReplyTo != value)
                {
                    _emailReplyTo = value;
                    OnPropertyChanged("EmailReplyTo");
                }
            }
        }

        public string EmailSubject
        {
            get { return _emailSubject; }
            set
            {
                if (_emailSubject != value)
                {
                    _emailSubject = value;
                    OnPropertyChanged("EmailSubject");
                }
            }
        }

        public string EmailMessageBody
        {
            get { return _emailMessageBody; }
            set
            {
                if (_emailMessageBody != value)
                {
                    _emailMessageBody = value;
                    OnPropertyChanged("EmailMessageBody");
                }
            }
        }

        public bool? EmailAllowSubjectEdit
        {
            get { return _emailAllowSubjectEdit; }
            set
            {
                if (_emailAllowSubjectEdit != value)
                {
                    _emailAllowSubjectEdit = value;
                    OnPropertyChanged("EmailAllowSubjectEdit");
                }
            }
        }

        public bool? EmailAllowBodyEdit
        {
            get { return _emailAllowBodyEdit; }
            set
            {
                if (_emailAllowBodyEdit != value)
                {
                    _emailAllowBodyEdit = value;
                    OnPropertyChanged("EmailAllowBodyEdit");
                }
            }
        }

        /// <summary>
        /// Gets or sets the additional attachments XML text. See <see cref="AdditionalAttachmentsFromXml"/> and <see cref="AdditionalAttachmentsToXml"/> for converting between XML and collections of attachments.
        /// </summary>
        public string AdditionalAttachments
        {
            get { return _additionalAttachments; }
            set
            {
                if (_additionalAttachments != value)
                {
                    _additionalAttachments = value;
                    // Raises the change under AdditionalAttachmentsRootTagName, whose text equals
                    // the property name, so listeners see the usual "AdditionalAttachments"
                    // notification.
                    OnPropertyChanged(AdditionalAttachmentsRootTagName);
                }
            }
        }

        public bool AttachToPreviousEmail
        {
            get { return _attachToPreviousEmail; }
            set
            {
                if (_attachToPreviousEmail != value)
                {
                    _attachToPreviousEmail = value;
                    OnPropertyChanged("AttachToPreviousEmail");
                }
            }
        }

        public short EmailSizeLimit
        {
            get { return _emailSizeLimit; }
            set
            {
                if (_emailSizeLimit != value)
                {
                    _emailSizeLimit = value;
                    OnPropertyChanged("EmailSizeLimit");
                }
            }
        }

        public bool NeedsUnits
        {
            get { return _needsUnits; }
            set
            {
                if (_needsUnits != value)
                {
                    _needsUnits = value;
                    OnPropertyChanged("NeedsUnits");
                }
            }
        }

        public bool NeedsLocalization
        {
            get { return _needsLocalization; }
            set
            {
                if (_needsLocalization != value)
                {
                    _needsLocalization = value;
                    OnPropertyChanged("NeedsLocalization");
                }
            }
        }

        public bool NeedsCriCustomization
        {
            get { return _needsCriCustomization; }
            set
            {
                if (_needsCriCustomization != value)
                {
                    _needsCriCustomization = value;
                    OnPropertyChanged("NeedsCriCustomization");
                }
            }
        }

        public bool NeedsSettings
        {
            get { return _needsSettings; }
            set
            {
                if (_needsSettings != value)
                {
                    _needsSettings = value;
                    OnPropertyChanged("NeedsSettings");
                }
            }
        }

        public bool NeedsParameters
        {
            get { return _needsParameters; }
            set
            {
                if (_needsParameters != value)
                {
                    _needsParameters = value;
                    OnPropertyChanged("NeedsParameters");
                }
            }
        }

        public CsvLineEnding CsvLineEnding
        {
            get { return _csvLineEnding; }
            set
            {
                if (_csvLineEnding != value)
                {
                    _csvLineEnding = value;
                    OnPropertyChanged("CsvLineEnding");
                }
            }
        }

        /// <summary>
        /// Has no field of its own: it reads and writes _pdfHorizontalMargin. Any non-zero margin
        /// reads as true, and a null margin also reads as true because the lifted comparison null
        /// != 0 is true. Setting true stores 1 and false stores 0, replacing any margin such as the
        /// default 5, and no PdfHorizontalMargin change is raised.
        /// </summary>
        public bool CompressEtpImages
        {
            get { return _pdfHorizontalMargin != 0; }
            set
            {
                // Captures the old flag before overwriting so the notification fires only on a
                // real flip. The margin is written even when the flag does not change, so setting
                // true on a margin of 5 turns it into 1 without any notification.
                var oldValue = _pdfHorizontalMargin != 0;
                _pdfHorizontalMargin = value ? 1 : 0;
                if (oldValue != value)
                    OnPropertyChanged("CompressEtpImages");
            }
        }

        public int? InitialPageNumber
        {
            get { return _initialPageNumber; }
            set
            {
                if (_initialPageNumber != value)
                {
                    _initialPageNumber = value;
                    OnPropertyChanged("InitialPageNumber");
                }
            }
        }

        /// <summary>
        /// The default value is true if not set.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        public string ErrorDescription
        {
            get { return _errorDescription; }
            set
            {
                if (_errorDescription != value)
                {
                    _errorDescription = value;
                    OnPropertyChanged("ErrorDescription");
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts from Initialise's defaults, the same ones LoadXml falls back to for elements
        /// missing from the XML.
        /// </summary>
        public DeliveryDefinition()
        {
            Initialise();
        }

        /// <summary>
        /// Builds a definition from stored values without running Initialise. Null arguments for
        /// file type, name type, exists action, PDF margins, image compression, CSV delimiter,
        /// printer selection and printer error action get fixed defaults, while every other
        /// argument is copied as is, so strings may stay null. Object references such as Language
        /// or Unit stay null; only their ids are set. No change notifications fire.
        /// </summary>
        public DeliveryDefinition(Guid id,
                                        string comment,
                                        int copies,
                                        Guid? languageId,
                                        Guid? unitId,
                                        Guid? blockId,
                                        TargetType targetType,
                                        FileType? fileType,
                                        string filePath,
                                        string fileName,
                                        FileNameType? fileNameType,
                                        FileExistsAction? fileExistsAction,
                                        FileOpenWithType? fileOpenWithType,
                                        string filePhysicalProgram,
                                        Guid? outputLogicalProgramId,
                                        int? pdfHorizontalMargin,
                                        int? pdfVerticalMargin,
                                        string pdfDocumentAuthor,
                                        string pdfDocumentCreator,
                                        ImageCompression? imageCompression,
                                        string csvDelimiter,
                                        PrinterSelectionType? printerSelectionType,
                                        string printerName,
                                        string printerSettings,
                                        int? printPageFrom,
                                        int? printPageTo,
                                        bool? printerRequireColour,
                                        bool? printerRequireDoubleSided,
                                        Guid? printerRequirePageSizeId,
                                        PrinterErrorAction? printerErrorAction,
                                        Guid? outputLogicalPrinterId,
                                        string emailTo,
                                        string emailCC,
                                        string emailSender,
                                        string emailReplyTo,
                                        string emailSubject,
                                        string emailMessageBody,
                                        bool? emailAllowSubjectEdit,
                                        bool? emailAllowBodyEdit,
                                        SqlBinary timestamp,
                                        string fileExtension,
                                        string fileCommandLine,
                                        CsvQuoteMode csvQuoteMode,
                                        CsvLineEnding csvLineEnding,
                                        string xmlFileExtension,
                                        CommandRunType fileCommandRunMode,
                                        bool attachToPreviousEmail,
                                        string additionalAttachments,
                                        short emailSizeLimit)
            : base(id)
            {
                _comment = comment;
                _copies = copies;

                _languageId = languageId;
                _unitId = unitId;
                _blockId = blockId;
                _targetType = targetType;

                // A null fileType becomes Pdf, the same default Initialise uses.
                if (fileType == null)
                    _fileType = LormeNix.Reporting.BusinessEntities.Output.FileType.Pdf;
                else
                    _fileType = fileType;

                _filePath = filePath;
                _fileName = fileName;

                if (fileNameType == null)
                    _fileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType.UseFileNameAsEntered;
                else
                    _fileNameType = fileNameType;

                // A null exists action becomes FailTheProcessingOfTheReport, matching Initialise.
                if (fileExistsAction == null)
                    _fileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction.FailTheProcessingOfTheReport;
                else
                    _fileExistsAction = fileExistsAction;

                _fileOpenWithType = fileOpenWithType;
                _filePhysicalProgram = filePhysicalProgram;
                _outputLogicalProgramId = outputLogicalProgramId;
                _fileCommandLine = fileCommandLine;
                _fileCommandRunMode = fileCommandRunMode;

                // Null margins become 5, matching Initialise; since CompressEtpImages reads the
                // horizontal margin, a definition built this way reports that flag as true unless
                // the margin passed in was 0.
                if (pdfHorizontalMargin == null)
                    _pdfHorizontalMargin = 5;
                else
                    _pdfHorizontalMargin = pdfHorizontalMargin;

                if (pdfVerticalMargin == null)
                    _pdfVerticalMargin = 5;
                else
                    _pdfVerticalMargin = pdfVerticalMargin;

                _pdfDocumentAuthor = pdfDocumentAuthor;
                _pdfDocumentCreator = pdfDocumentCreator;

                if (imageCompression == null)
                    _imageCompression = LormeNix.Reporting.BusinessEntities.Output.ImageCompression.Medium;
                else
                    _imageCompression = imageCompression;

                // Only a null delimiter gets the comma; an empty string is kept and gives an empty
                // delimiter.
                if (csvDelimiter == null)
                    _csvDelimiter = ",";
                else
                    _csvDelimiter = csvDelimiter;

                _csvLineEnding = csvLineEnding;

                _csvQuoteMode = csvQuoteMode;

                // Null and empty both fall back to csv, but a whitespace-only value such as " " is
                // kept here, whereas the XML extension below also rejects whitespace-only text.
                if (String.IsNullOrEmpty(fileExtension))
                    _fileExtension = DelimitedTextFileDefaultExtension;
                else
                    _fileExtension = fileExtension;

                if (String.IsNullOrWhiteSpace(xmlFileExtension))
                    _xmlFileExtension = XmlFileDefaultExtension;
                else
                    _xmlFileExtension = xmlFileExtension;

                // Printer selection and printer error action fall back to the same defaults
                // Initialise uses when null.
                if (printerSelectionType == null)
                    _printerSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType.UseTheWindowsDefaultPrinter;
                else
                    _printerSelectionType = printerSelectionType;

                _printerName = printerName;
                _printerSettings = printerSettings;
                _printerRequireColour = printerRequireColour;
                _printerRequireDoubleSided = printerRequireDoubleSided;
                _printerRequirePageSizeId = printerRequirePageSizeId;
                _printPageFrom = printPageFrom;
                _printPageTo = printPageTo;

                if (printerErrorAction == null)
                    _printerErrorAction = LormeNix.Reporting.BusinessEntities.Output.PrinterErrorAction.KeepThePrintJobInTheProcessingQueue;
                else
                    _printerErrorAction = printerErrorAction;

                _outputLogicalPrinterId = outputLogicalPrinterId;

                _emailTo = emailTo;
                _emailCC = emailCC;
                _emailSender = emailSender;
                _emailReplyTo = emailReplyTo;
                _emailSubject = emailSubject;
                _emailMessageBody = emailMessageBody;
                _emailAllowSubjectEdit = emailAllowSubjectEdit;
                _emailAllowBodyEdit = emailAllowBodyEdit;

                // The attachment XML is stored as given without parsing; malformed text only shows
                // when it is parsed later, where it reads as no attachments.
                _additionalAttachments = additionalAttachments;
                _attachToPreviousEmail = attachToPreviousEmail;

                _emailSizeLimit = emailSizeLimit;

                // Shrink-to-fit is not a constructor argument and starts false here, the value
                // DefaultShrinkToFitValue reports.
                _shrinkToFit = false;

                _displayText = String.Empty;
                // The timestamp goes through the base class TimeStamp property; it is not compared
                // in Equals and SaveToXml does not write it.
                TimeStamp = timestamp;
            }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Records which optional features the owning report uses. Fields are written directly, so
        /// no change notifications fire and bindings on NeedsUnits and the other flags do not
        /// refresh from this call. This overload leaves NeedsParameters as it was.
        /// </summary>
        public void ApplyReportRequirements(bool reportHasUnits, bool reportHasLocalization,
                                            bool reportHasCriCustomization, bool reportHasSettings)
        {
            _needsUnits = reportHasUnits;
            _needsLocalization = reportHasLocalization;
            _needsCriCustomization = reportHasCriCustomization;
            _needsSettings = reportHasSettings;
        }

        /// <summary>
        /// Runs the four-flag overload first and then sets the parameters flag, so both overloads
        /// apply the same four assignments.
        /// </summary>
        public void ApplyReportRequirements(bool reportHasUnits, bool reportHasLocalization,
                                            bool reportHasCriCustomization, bool reportHasSettings,
                                            bool reportHasParameters)
        {
            ApplyReportRequirements(reportHasUnits, reportHasLocalization, reportHasCriCustomization, reportHasSettings);
            _needsParameters = reportHasParameters;
        }

        /// <summary>
        /// Returns a clone whose Id is Guid.Empty. Because Equals compares Id, the copy never
        /// equals the definition it came from, even when every setting matches. Cloning itself is
        /// done by the base class; this method only adjusts the Id.
        /// </summary>
        internal DeliveryDefinition CreateOverrideCopy()
        {
            var copy = Clone() as DeliveryDefinition;
            copy.Id = Guid.Empty; // this is deliberate so that it doesn't get saved off accidentally
            return copy;
        }

        /// <summary>
        /// This copies all properties from the provided delivery definition and replaces any properties in this delivery definition with the groups specified in the provided definition.
        /// This is not the same as copying only the groups into the delivery definition.
        /// </summary>
        /// <param name="definitionToCopy">The definition which is to be copied.</param>
        internal DeliveryDefinition CopyDefinitionData(DeliveryDefinition definitionToCopy)
        {
            // Returns a new object: a clone of definitionToCopy carrying this instance's Id. This
            // instance is not changed, so callers must use the return value. A null
            // definitionToCopy throws when Clone is called on it.
            var copy = definitionToCopy.Clone() as DeliveryDefinition;
            copy.Id = Id; // we may be copying from an override which has no Id so we need to set this anyway
            return copy;
        }

        /// <summary>
        /// Creates a list of <see cref="AdditionalAttachment"/> from the provided XML. A list is always returned even if no attachments could be parsed.
        /// </summary>
        /// <param name="additionalAttachmentsXml">The XML to parse.</param>
        /// <returns>A list of additional attachments.</returns>
        public static List<AdditionalAttachment> AdditionalAttachmentsFromXml(string additionalAttachmentsXml)
	    {
	        // The list is created first so every exit path, including blank input and malformed
	        // XML, returns it rather than null.
	        var results = new List<AdditionalAttachment>();

	        // Null, empty or whitespace-only text skips parsing and yields an empty list, so an
	        // unset AdditionalAttachments reads as no attachments.
	        if (!String.IsNullOrWhiteSpace(additionalAttachmentsXml))
	        {
	            var doc = new XmlDocument();

	            try
	            {
                    // XmlDocument.LoadXml throws XmlException for text that is not well-formed
                    // XML; the catch below turns that into an empty list.
                    doc.LoadXml(additionalAttachmentsXml);

	                // The path is absolute, so only Entry elements directly under an
	                // AdditionalAttachments root are read; a document with any other root element
	                // yields an empty list without raising an error.
	                var entries = doc.SelectNodes(String.Format("/{0}/{1}", AdditionalAttachmentsRootTagName, AdditionalAttachmentsEntryTagName));

	                foreach (XmlNode entry in entries)
	                {
	                    // Per-entry defaults: a missing Path gives an empty path, a missing action
	                    // gives Continue and a missing prompt flag gives false, so an empty Entry
	                    // element still produces one attachment.
	                    var path = String.Empty;
	                    var missingAttachmentType = MissingAttachmentAction.Continue;
	                    var promptForAttachments = false;
	                    
                        foreach (XmlNode item in entry.ChildNodes)
	                    {
                            // Child nodes are matched by exact, case-sensitive name against the
                            // three tag constants.
                            switch (item.Name)
	                        {
	                            case AdditionalAttachmentsPathTagName:
	                                path = item.InnerText;
	                                break;
                                case AdditionalAttachmentsMissingAttachmentsTagName:
	                                // This Enum.TryParse overload is case-sensitive, so "continue"
	                                // or an unknown name fails and falls back to Continue; numeric
	                                // text such as "1" is accepted as the enum value with that
	                                // number.
	                                if (!Enum.TryParse(item.InnerText, out missingAttachmentType))
	                                    missingAttachmentType = MissingAttachmentAction.Continue;
	                                break;
                                case AdditionalAttachmentsPromptForAttachmentsTagName:
	                                // Boolean.TryParse accepts "True" or "false" in any letter
	                                // case but not "1" or "yes", which fall back to false.
	                                if (!Boolean.TryParse(item.InnerText, out promptForAttachments))
	                                    promptForAttachments = false;
	                                break;
                                default:
	                                // One unexpected child name anywhere in any entry throws, and
	                                // this includes non-element nodes whose names such as
	                                // "#comment" match no case. The catch below then discards
	                                // every entry parsed so far.
	                                throw new XmlException(String.Format("Unknown element \"{0}\" found in the provided xml.", item.Name));
	                        }
	                    }

	                    results.Add(new AdditionalAttachment(path, missingAttachmentType, promptForAttachments));
	                }
	            }
	            catch (XmlException)
	            {
	                // Clearing makes the result all-or-nothing: a document with two good entries
	                // and one bad child yields zero attachments, not two.
	                results.Clear();
	            }
	        }

	        return results;
	    }

	    public static string AdditionalAttachmentsToXml(IEnumerable<AdditionalAttachment> additionalAttachments)
	    {
	        // Builds the XML that AdditionalAttachmentsFromXml reads back: one root holding an
	        // Entry per attachment with Path, MissingAttachmentAction and PromptForAttachments
	        // children. The sequence must not be null, as the foreach would throw.
	        using (var doc = new StringWriter())
	        {
	            // XmlWriter.Create over a StringWriter with default settings writes an XML
	            // declaration naming utf-16 and no indentation; XmlDocument.LoadXml accepts that
	            // declaration when the string is parsed back.
	            var writer = XmlWriter.Create(doc);
	            // Tracks whether the loop ran, since an IEnumerable gives no count without
	            // enumerating it a second time.
	            var hasElements = false;

	            writer.WriteStartElement(AdditionalAttachmentsRootTagName);

	            foreach (var additionalAttachment in additionalAttachments)
	            {
	                hasElements = true;
	                writer.WriteStartElement(AdditionalAttachmentsEntryTagName);
	                writer.WriteElementString(AdditionalAttachmentsPathTagName, additionalAttachment.Path);
	                // The enum and bool are written with ToString, giving names like "Continue"
	                // and "True", which are exactly what the Enum.TryParse and Boolean.TryParse
	                // calls in AdditionalAttachmentsFromXml accept.
	                writer.WriteElementString(AdditionalAttachmentsMissingAttachmentsTagName, additionalAttachment.MissingAttachmentAction.ToString());
	                writer.WriteElementString(AdditionalAttachmentsPromptForAttachmentsTagName, additionalAttachment.PromptForAttachments.ToString());
	                writer.WriteEndElement();
	            }

	            writer.WriteEndElement();
	            // Close flushes the writer into the StringWriter; reading the text before this
	            // could return it incomplete.
	            writer.Close();

	            // An empty input returns null rather than an empty root element;
	            // AdditionalAttachmentsFromXml treats null and an empty root alike, both giving an
	            // empty list.
	            if (!hasElements)
	                return null;

	            return doc.ToString();
	        }
	    }

        /// <summary>
        /// Orders two attachment XML strings by their parsed contents: the list with fewer entries
        /// sorts first, and lists of equal length are compared entry by entry after sorting. Equals
        /// relies on a result of 0, so text that fails to parse counts the same as no attachments;
        /// for example "" and "&lt;bad" compare as 0.
        /// </summary>
        public static int CompareAttachmentLists(string firstXml, string secondXml)
	    {
	        var first = AdditionalAttachmentsFromXml(firstXml);
            var second = AdditionalAttachmentsFromXml(secondXml);
            
            // we compare the count before moving on to the individual items to try and short circuit the comparison as much as we can
            if ((first == null || first.Count == 0) && (second == null || second.Count == 0))
	            return 0;
            if (first == null)
                return -1;
            if (second == null)
                return 1;
            // Example: one entry against two returns -1 before any entry is examined.
            if (first.Count < second.Count)
                return -1;
            if (first.Count > second.Count)
                return 1;

            // we sort the lists to ensure that the order that the items get returned from the xml doesn't affect the comparison
            first.Sort();
            // Sorting touches only the freshly parsed lists and uses the default comparer for
            // AdditionalAttachment, while the loop below calls its CompareTo directly.
            second.Sort();

	        // Counts are equal at this point, so second[i] stays in range; the first pair that
	        // differs decides the sign.
	        for (int i = 0; i < first.Count; i++)
	        {
	            var result = first[i].CompareTo(second[i]);
                if (result != 0)
	                return result;
	        }
            
            return 0;
	    }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Null-tolerant hash for strings and other references used by GetHashCode: null gives 0
        /// instead of throwing. Being static with one parameter, calls like GetHashCode(_comment)
        /// inside this class bind to it rather than to the inherited instance method.
        /// </summary>
        private static int GetHashCode(object obj)
        {
            if (obj == null)
                return 0;

            return obj.GetHashCode();
        }

        /// <summary>
        /// Resets every persisted setting and the needs flags to defaults and clears all ids and
        /// their objects. It does not touch Id, TimeStamp, _isValid, _errorDescription,
        /// _initialPageNumber or _parentId, and raises no change notifications. LoadXml calls it
        /// first, so any element missing from the XML ends up at these values.
        /// </summary>
        private void Initialise()
        {
            _pdfHorizontalMargin = 5;
            _pdfVerticalMargin = 5;
            _imageCompression = LormeNix.Reporting.BusinessEntities.Output.ImageCompression.Medium;
            _fileType = LormeNix.Reporting.BusinessEntities.Output.FileType.Pdf;
            _fileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction.FailTheProcessingOfTheReport;
            // New definitions append date and time to file names, whereas the long constructor
            // falls back to UseFileNameAsEntered for a null name type.
            _fileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType.AppendDateAndTime;
            _fileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType.Nothing;
            _filePhysicalProgram = string.Empty;
            _csvDelimiter = ",";
            _csvLineEnding = CsvLineEnding.CRLF;
            _csvQuoteMode = CsvQuoteMode.Default;
            _fileExtension = DelimitedTextFileDefaultExtension;
            _xmlFileExtension = XmlFileDefaultExtension;
            _fileName = string.Empty;
            // The %UserFolder% text is stored literally; nothing in this class expands it.
            _filePath = @"%UserFolder%";
            _filePhysicalProgram = string.Empty;
            _fileCommandLine = string.Empty;
            _fileCommandRunMode = CommandRunType.RunAndReturn;
            _printerRequireColour = false;
            _printerRequireDoubleSided = false;
            _printerSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType.UseTheWindowsDefaultPrinter;
            _printerErrorAction = LormeNix.Reporting.BusinessEntities.Output.PrinterErrorAction.KeepThePrintJobInTheProcessingQueue;
            // Copies defaults to 1 here; the long constructor has no such fallback and takes its
            // argument as given.
            _copies = 1;
            _emailTo = string.Empty;
            _emailCC = string.Empty;
            _emailSender = string.Empty;
            _emailReplyTo = string.Empty;
            _emailAllowBodyEdit = false;
            _emailAllowSubjectEdit = false;
            _emailSubject = string.Empty;
            _emailMessageBody = string.Empty;
            _attachToPreviousEmail = false;
            // An empty attachments string parses to an empty list, so a fresh definition compares
            // equal to one whose attachments were set to null.
            _additionalAttachments = string.Empty;
            _emailSizeLimit = 0;
            _shrinkToFit = false;

            _comment = string.Empty;
            _displayText = string.Empty;

            _blockId = null;
            _needsUnits = false;
            _needsLocalization = false;
            _needsCriCustomization = false;
            _needsSettings = false;
            _needsParameters = false;
            _printerName = string.Empty;
            _printerSettings = String.Empty;
            _printPageFrom = null;
            _printPageTo = null;
            _outputLogicalPrinterId = null;
            _outputLogicalPrinter = null;
            _printerRequirePageSizeId = null;
            _printerRequirePageSize = null;
            _outputLogicalProgramId = null;
            _outputLogicalProgram = null;
            _pdfDocumentAuthor = string.Empty;
            _pdfDocumentCreator = string.Empty;
            _unitId = null;
            _unit = null;
            _languageId = null;
            _language = null;
            _allowInheritTargetType = false;
            _targetType = TargetType.Printer;
        }

        #endregion Private Methods

        #region Overridden Methods

        /// <summary>
        /// Value equality over the persisted settings, including Id, so a definition with identical
        /// settings but another Id is unequal. DisplayText, XmlFileExtension, the object
        /// references, TimeStamp and the client-side fields are not compared. Anything that is not
        /// a DeliveryDefinition, including null, returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DeliveryDefinition deliveryDefinition = obj as DeliveryDefinition;
            if (deliveryDefinition != null)
            {

                // Nullable values use Equals, where two nulls are equal and null never equals a
                // value; strings use ==, where null and empty differ. Attachments are compared by
                // parsed content through CompareAttachmentLists, which parses both XML strings on
                // every call.
                bool result = Id == deliveryDefinition.Id
                              && _comment == deliveryDefinition._comment
                              && _copies == deliveryDefinition._copies
                              && _languageId.Equals(deliveryDefinition._languageId)
                              && _unitId.Equals(deliveryDefinition._unitId)
                              && _blockId.Equals(deliveryDefinition._blockId)
                              && _targetType == deliveryDefinition._targetType
                              && _allowInheritTargetType == deliveryDefinition._allowInheritTargetType
                              && _fileType.Equals(deliveryDefinition._fileType)
                              && _filePath == deliveryDefinition._filePath
                              && _fileName == deliveryDefinition._fileName
                              && _fileNameType.Equals(deliveryDefinition._fileNameType)
                              && _fileExistsAction.Equals(deliveryDefinition._fileExistsAction)
                              && _fileOpenWithType.Equals(deliveryDefinition._fileOpenWithType)
                              && _filePhysicalProgram == deliveryDefinition._filePhysicalProgram
                              && _outputLogicalProgramId.Equals(deliveryDefinition._outputLogicalProgramId)
                              && _pdfHorizontalMargin.Equals(deliveryDefinition._pdfHorizontalMargin)
                              && _pdfVerticalMargin.Equals(deliveryDefinition._pdfVerticalMargin)
                              && _pdfDocumentAuthor == deliveryDefinition._pdfDocumentAuthor
                              && _pdfDocumentCreator == deliveryDefinition._pdfDocumentCreator
                              && _imageCompression.Equals(deliveryDefinition._imageCompression)
                              && _csvDelimiter == deliveryDefinition._csvDelimiter
                              && _csvQuoteMode == deliveryDefinition._csvQuoteMode
                              && _fileExtension == deliveryDefinition._fileExtension
                              && _csvLineEnding == deliveryDefinition._csvLineEnding
                              && _printerSelectionType.Equals(deliveryDefinition._printerSelectionType)
                              && _printerName == deliveryDefinition._printerName
                              && _printPageFrom.Equals(deliveryDefinition._printPageFrom)
                              && _printPageTo.Equals(deliveryDefinition._printPageTo)
                              && _printerRequireColour.Equals(deliveryDefinition._printerRequireColour)
                              && _printerRequireDoubleSided.Equals(deliveryDefinition._printerRequireDoubleSided)
                              && _printerRequirePageSizeId.Equals(deliveryDefinition._printerRequirePageSizeId)
                              && _printerErrorAction.Equals(deliveryDefinition._printerErrorAction)
                              && _shrinkToFit.Equals(deliveryDefinition._shrinkToFit)
                              && _outputLogicalPrinterId.Equals(deliveryDefinition._outputLogicalPrinterId)
                              && _emailTo == deliveryDefinition._emailTo
                              && _emailCC == deliveryDefinition._emailCC
                              && _emailSender == deliveryDefinition._emailSender
                              && _emailReplyTo == deliveryDefinition._emailReplyTo
                              && _emailSubject == deliveryDefinition._emailSubject
                              && _emailMessageBody == deliveryDefinition._emailMessageBody
                              && _emailAllowSubjectEdit.Equals(deliveryDefinition._emailAllowSubjectEdit)
                              && _emailAllowBodyEdit.Equals(deliveryDefinition._emailAllowBodyEdit)
                              && _fileCommandLine == deliveryDefinition._fileCommandLine
                              && _fileCommandRunMode == deliveryDefinition._fileCommandRunMode
                              && _attachToPreviousEmail == deliveryDefinition._attachToPreviousEmail
                              && CompareAttachmentLists(_additionalAttachments, deliveryDefinition._additionalAttachments) == 0
                              && _emailSizeLimit == deliveryDefinition._emailSizeLimit;

                // Printer settings count only when at least one side has non-blank text, and then
                // they must match exactly. Example: null against "" is equal, "" against "A" is
                // not.
                if (!String.IsNullOrWhiteSpace(_printerSettings) || !String.IsNullOrWhiteSpace(deliveryDefinition._printerSettings))
                    result &= (_printerSettings == deliveryDefinition._printerSettings);

                return result;
            }

            return false;
        }

        /// <summary>
        /// Combines the same fields Equals uses by XOR. The attachment XML is hashed by its parsed
        /// entry count and blank printer settings hash as 0, matching the looser comparison in
        /// Equals (parsed attachments, blank settings treated as equal).
        /// </summary>
        public override int GetHashCode()
        {
            // XOR makes the order of the terms irrelevant; each term must come from a field Equals
            // compares, or two equal definitions could hash differently.
            return Id.GetHashCode()
                   ^ GetHashCode(_comment)
                   ^ _copies.GetHashCode()
                   ^ _languageId.GetHashCode()
                   ^ _unitId.GetHashCode()
                   ^ _blockId.GetHashCode()
                   ^ _targetType.GetHashCode()
                   ^ _allowInheritTargetType.GetHashCode()
                   ^ _fileType.GetHashCode()
                   ^ GetHashCode(_filePath)
                   ^ GetHashCode(_fileName)
                   ^ _fileNameType.GetHashCode()
                   ^ _fileExistsAction.GetHashCode()
                   ^ _fileOpenWithType.GetHashCode()
                   ^ GetHashCode(_filePhysicalProgram)
                   ^ _outputLogicalProgramId.GetHashCode()
                   ^ _pdfHorizontalMargin.GetHashCode()
                   ^ _pdfVerticalMargin.GetHashCode()
                   ^ GetHashCode(_pdfDocumentAuthor)
                   ^ GetHashCode(_pdfDocumentCreator)
                   ^ _imageCompression.GetHashCode()
                   ^ GetHashCode(_csvDelimiter)
                   ^ _csvQuoteMode.GetHashCode()
                   ^ GetHashCode(_fileExtension)
                   ^ _csvLineEnding.GetHashCode()
                   ^ _printerSelectionType.GetHashCode()
                   ^ GetHashCode(_printerName)
                   ^ (String.IsNullOrWhiteSpace(_printerSettings) ? 0 : GetHashCode(_printerSettings))
                   ^ _printPageFrom.GetHashCode()
                   ^ _printPageTo.GetHashCode()
                   ^ _printerRequireColour.GetHashCode()
                   ^ _printerRequireDoubleSided.GetHashCode()
                   ^ _printerRequirePageSizeId.GetHashCode()
                   ^ _printerErrorAction.GetHashCode()
                   ^ _shrinkToFit.GetHashCode()
                   ^ _outputLogicalPrinterId.GetHashCode()
                   ^ GetHashCode(_emailTo)
                   ^ GetHashCode(_emailCC)
                   ^ GetHashCode(_emailSender)
                   ^ GetHashCode(_emailReplyTo)
                   ^ GetHashCode(_emailSubject)
                   ^ GetHashCode(_emailMessageBody)
                   ^ _emailAllowSubjectEdit.GetHashCode()
                   ^ _emailAllowBodyEdit.GetHashCode()
                   ^ GetHashCode(_fileCommandLine)
                   ^ _fileCommandRunMode.GetHashCode()
                   ^ _attachToPreviousEmail.GetHashCode()
                   ^ AdditionalAttachmentsFromXml(_additionalAttachments).Count
                   ^ _emailSizeLimit.GetHashCode();
        }

        /// <summary>
        /// Writes one DeliveryDefinition element with a child per persisted setting; a null writer
        /// writes nothing. Nullable enums and BlockId are written with ToString, which gives an
        /// empty string for null, and LoadXml then keeps Initialise's default because parsing empty
        /// text fails. Some element names differ from the property names (PdfImageCompression,
        /// PrinterRequireSizeId, PrinterShrinkToFit, PrinterLogicalId) and must stay matched with
        /// LoadXml.
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            if (writer != null)
            {
                writer.WriteStartElement(DeliveryDefinitionTagName);
                writer.WriteGuidElement("Id", Id);
                // WriteElementString writes an empty element for a null string, which loads back
                // as an empty string, so null and empty values do not stay distinct through a save
                // and load.
                writer.WriteElementString("Comment", Comment);
                writer.WriteElementString("Copies", Copies.ToString());
                writer.WriteNullableGuidElement("LanguageId", LanguageId);
                writer.WriteNullableGuidElement("UnitId", UnitId);
                // A null BlockId writes an empty element; on load Guid.TryParse fails and _blockId
                // stays null from Initialise.
                writer.WriteElementString("BlockId", BlockId.ToString());
                writer.WriteElementString("TargetType", TargetType.ToString());
                writer.WriteElementString("AllowInheritTargetType",AllowInheritTargetType.ToString());
                writer.WriteElementString("DisplayText", DisplayText);
                writer.WriteElementString("FileType", FileType.ToString());
                writer.WriteElementString("FileName", FileName);
                writer.WriteElementString("FilePath", FilePath);
                writer.WriteElementString("FileNameType", FileNameType.ToString());
                writer.WriteElementString("FileExistsAction", FileExistsAction.ToString());
                writer.WriteElementString("FileOpenWithType", FileOpenWithType.ToString());
                writer.WriteElementString("FilePhysicalProgram", FilePhysicalProgram);
                writer.WriteNullableGuidElement("OutputLogicalProgramId", OutputLogicalProgramId);
                writer.WriteElementString("FileCommandLine", FileCommandLine);
                writer.WriteElementString("FileCommandRunMode", FileCommandRunMode.ToString());
                writer.WriteNullableIntElement("PdfHorizontalMargin", PdfHorizontalMargin);
                writer.WriteNullableIntElement("PdfVerticalMargin", PdfVerticalMargin);
                writer.WriteElementString("PdfDocumentAuthor", PdfDocumentAuthor);
                writer.WriteElementString("PdfDocumentCreator", PdfDocumentCreator);
                writer.WriteElementString("PdfImageCompression", ImageCompression.ToString());
                writer.WriteElementString("CsvDelimiter", CsvDelimiter);
                writer.WriteElementString("CsvQuoteMode", CsvQuoteMode.ToString());
                writer.WriteElementString("CsvLineEnding", CsvLineEnding.ToString());
                writer.WriteElementString("FileExtension", FileExtension);
                writer.WriteElementString("XmlFileExtension", XmlFileExtension);
                writer.WriteElementString("PrinterSelectionType", PrinterSelectionType.ToString());
                writer.WriteElementString("PrinterName", PrinterName);
                writer.WriteElementString("PrinterSettings", PrinterSettings);
                writer.WriteNullableIntElement("PrintPageFrom", PrintPageFrom);
                writer.WriteNullableIntElement("PrintPageTo", PrintPageTo);
                writer.WriteNullableBoolElement("PrinterRequireColour", PrinterRequireColour);
                writer.WriteNullableBoolElement("PrinterRequireDoubleSided", PrinterRequireDoubleSided);
                writer.WriteNullableGuidElement("PrinterRequireSizeId", PrinterRequirePageSizeId);
                writer.WriteElementString("PrinterErrorAction", PrinterErrorAction.ToString());
                // ShrinkToFit is a plain bool passed where a nullable bool is expected; the
                // implicit conversion means a value is always present.
                writer.WriteNullableBoolElement("PrinterShrinkToFit", ShrinkToFit);
                writer.WriteNullableGuidElement("PrinterLogicalId", OutputLogicalPrinterId);
                writer.WriteElementString("EmailTo", EmailTo);
                writer.WriteElementString("EmailCC", EmailCC);
                writer.WriteElementString("EmailSender", EmailSender);
                writer.WriteElementString("EmailReplyTo", EmailReplyTo);
                writer.WriteElementString("EmailSubject", EmailSubject);
                writer.WriteElementString("EmailMessageBody", EmailMessageBody);
                writer.WriteNullableBoolElement("EmailAllowSubjectEdit", EmailAllowSubjectEdit);
                writer.WriteNullableBoolElement("EmailAllowBodyEdit", EmailAllowBodyEdit);
                writer.WriteElementString("AttachToPreviousEmail", AttachToPreviousEmail.ToString());
                // The attachments XML is written as the element's text, so it is escaped on write
                // and LoadXml's InnerText gives back the original string.
                writer.WriteElementString(AdditionalAttachmentsRootTagName, AdditionalAttachments);
                writer.WriteElementString("EmailSizeLimit", EmailSizeLimit.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Resets to defaults and then fills fields from the child elements of a DeliveryDefinition
        /// node. Returns true only when an Id element held a non-empty GUID; otherwise it returns
        /// false, but the fields read so far stay applied and Id is left unchanged. Unknown child
        /// elements are ignored, and when an element repeats, the later one wins.
        /// </summary>
        public override bool LoadXml(XmlNode node)
        {
            // Initialise runs before the node checks, so even a null or wrongly named node wipes
            // this instance's settings back to defaults before false is returned.
            Initialise();
            if (node != null)
            {
                var elementRoot = node as XmlElement;
                // LocalName ignores any namespace prefix, so a prefixed element with the right
                // local name is accepted.
                if (elementRoot != null && elementRoot.LocalName == DeliveryDefinitionTagName)
                {
                    // The Id is parsed into a local and applied only at the end, so an unreadable
                    // or empty Id never overwrites the current one.
                    Guid tempId = Guid.Empty;
                    for (XmlNode xmlNode = elementRoot.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
                    {
                        var element = xmlNode as XmlElement;
                        if (element != null)
                        {
                            switch (element.LocalName)
                            {
                                case "Id":
                                    {
                                        // A failed parse leaves tempId as Guid.Empty, because
                                        // TryParse sets its out value to the empty GUID on
                                        // failure.
                                        Guid.TryParse(element.InnerText, out tempId);
                                        break;
                                    }

                                case "Comment":
                                    _comment = element.InnerText;
                                    break;
                                case "Copies":
                                    {
                                        int copies;

                                        // Most numeric, bool and enum cases use TryParse and keep
                                        // the default on bad text; for example a Copies value of
                                        // "two" leaves the 1 set by Initialise.
                                        if (Int32.TryParse(element.InnerText, out copies))
                                            _copies = copies;

                                        break;
                                    }

                                case "LanguageId":
                                    // new Guid throws FormatException when the text is not a GUID,
                                    // such as an empty element, and the exception is not caught in
                                    // this method; UnitId, OutputLogicalProgramId,
                                    // PrinterRequireSizeId and PrinterLogicalId are read the same
                                    // way.
                                    _languageId = new Guid(element.InnerText);
                                    break;
                                case "UnitId":
                                    _unitId = new Guid(element.InnerText);
                                    break;
                                case "BlockId":
                                    {
                                        Guid blockId;

                                        if (Guid.TryParse(element.InnerText, out blockId))
                                            _blockId = blockId;

                                        break;
                                    }

                                case "TargetType":
                                    {
                                        TargetType fileType;

                                        // Enum.TryParse accepts the names that SaveToXml writes
                                        // with ToString, and also numeric text.
                                        if (Enum.TryParse(element.InnerText, out fileType))
                                            _targetType = fileType;

                                        break;
                                    }

                                case "AllowInheritTargetType":
                                    {
                                        bool value;

                                        if (Boolean.TryParse(element.InnerText, out value))
                                            _allowInheritTargetType = value;

                                        break;
                                    }

                                case "DisplayText":
                                    _displayText = element.InnerText;
                                    break;
                                case "FileType":
                                    {
                                        FileType fileType;

                                        if (Enum.TryParse(element.InnerText, out fileType))
                                            _fileType = fileType;

                                        break;
                                    }

                                case "FileName":
                                    _fileName = element.InnerText;
                                    break;
                                case "FilePath":
                                    _filePath = element.InnerText;
                                    break;
                                case "FileNameType":
                                    {
                                        FileNameType fileNameType;

                                        if (Enum.TryParse(element.InnerText, out fileNameType))
                                            _fileNameType = fileNameType;

                                        break;
                                    }

                                case "FileExistsAction":
                                    {
                                        FileExistsAction fileExistsAction;

                                        if (Enum.TryParse(element.InnerText, out fileExistsAction))
                                            _fileExistsAction = fileExistsAction;

                                        break;
                                    }

                                case "FileOpenWithType":
                                    {
                                        FileOpenWithType fileOpenWithType;

                                        if (Enum.TryParse(element.InnerText, out fileOpenWithType))
                                            _fileOpenWithType = fileOpenWithType;

                                        break;
                                    }


                                case "FilePhysicalProgram":
                                    _filePhysicalProgram = element.InnerText;
                                    break;
                                case "OutputLogicalProgramId":
                                    _outputLogicalProgramId = new Guid(element.InnerText);
                                    break;
                                case "FileCommandLine":
                                    _fileCommandLine = element.InnerText;
                                    break;
                                case "FileCommandRunMode":
                                    {
                                        CommandRunType fileCommandRunMode;

                                        // An empty FileCommandRunMode element is skipped, keeping
                                        // RunAndReturn from Initialise.
                                        if (!element.IsEmpty)
                                        {
                                            if (Enum.TryParse(element.InnerText, out fileCommandRunMode))
                                                _fileCommandRunMode = fileCommandRunMode;
                                        }

                                        break;
                                    }

                                case "PdfHorizontalMargin":
                                    {
                                        int pdfHorizontalMargin;

                                        if (Int32.TryParse(element.InnerText, out pdfHorizontalMargin))
                                            _pdfHorizontalMargin = pdfHorizontalMargin;

                                        break;
                                    }

                                case "PdfVerticalMargin":
                                    {
                                        int pdfVerticalMargin;

                                        if (Int32.TryParse(element.InnerText, out pdfVerticalMargin))
                                            _pdfVerticalMargin = pdfVerticalMargin;

                                        break;
                                    }

                                case "PdfDocumentAuthor":
                                    _pdfDocumentAuthor = element.InnerText;
                                    break;
                                case "PdfDocumentCreator":
                                    _pdfDocumentCreator = element.InnerText;
                                    break;
                                case "PdfImageCompression":
                                    {
                                        ImageCompression imageCompression;

                                        if (Enum.TryParse(element.InnerText, out imageCompression))
                                            _imageCompression = imageCompression;

                                        break;
                                    }

                                case "CsvDelimiter":
                                    
                                        // The delimiter is taken as is, so an empty element leaves
                                        // an empty delimiter rather than the comma Initialise set.
                                        _csvDelimiter = element.InnerText;
                                        if(string.IsNullOrEmpty(_csvDelimiter))
                                            _csvDelimiter = String.Empty;
                                   
                                    break;
                                // CsvAlwaysQuote maps true to AlwaysQuote and false to Default. It
                                // and CsvQuoteMode write the same field, so whichever appears
                                // later in the element order wins; SaveToXml writes only
                                // CsvQuoteMode.
                                case "CsvAlwaysQuote":
                                    {
                                        bool csvAlwaysQuote;

                                        // this element is only present for backwards compatibility with previous data - don't remove this unless you can verify that everyone has been upgraded
                                        if (bool.TryParse(element.InnerText, out csvAlwaysQuote))
                                           _csvQuoteMode = csvAlwaysQuote ? CsvQuoteMode.AlwaysQuote : CsvQuoteMode.Default;

                                        break;
                                    }
                                case "CsvQuoteMode":
                                {
                                    CsvQuoteMode csvQuoteMode;

                                    if (Enum.TryParse(element.InnerText, out csvQuoteMode))
                                        _csvQuoteMode = csvQuoteMode;

                                    break;
                                }
                                case "CsvLineEnding":
                                {
                                    CsvLineEnding csvLineEnding;

                                    if (Enum.TryParse(element.InnerText, out csvLineEnding))
                                        _csvLineEnding = csvLineEnding;

                                    break;
                                }
                                // An empty FileExtension element yields an empty extension; unlike
                                // the constructor, LoadXml does not fall back to csv.
                                case "FileExtension":
                                    _fileExtension = element.InnerText;
                                    break;

                                // Likewise an empty XmlFileExtension element yields an empty
                                // extension instead of xml.
                                case "XmlFileExtension":
                                    _xmlFileExtension = element.InnerText;
                                    break;

                                case "PrinterSelectionType":
                                    {
                                        PrinterSelectionType printerSelectionType;

                                        if (Enum.TryParse(element.InnerText, out printerSelectionType))
                                            _printerSelectionType = printerSelectionType;

                                        break;
                                    }

                                case "PrinterName":
                                    _printerName = element.InnerText;
                                    break;

                                case "PrinterSettings":
                                    _printerSettings = element.InnerText;
                                    break;

                                case "PrintPageFrom":
                                    {
                                        int printPageFrom;

                                        if (Int32.TryParse(element.InnerText, out printPageFrom))
                                            _printPageFrom = printPageFrom;

                                        break;
                                    }

                                case "PrintPageTo":
                                    {
                                        int printPageTo;

                                        if (Int32.TryParse(element.InnerText, out printPageTo))
                                            _printPageTo = printPageTo;

                                        break;
                                    }

                                case "PrinterRequireColour":
                                    {
                                        bool requireColour;

                                        if (Boolean.TryParse(element.InnerText, out requireColour))
                                            _printerRequireColour = requireColour;

                                        break;
                                    }

                                case "PrinterRequireDoubleSided":
                                    {
                                        bool requireDoubleSided;

                                        if (Boolean.TryParse(element.InnerText, out requireDoubleSided))
                                            _printerRequireDoubleSided = requireDoubleSided;

                                        break;
                                    }

                                // The element name is PrinterRequireSizeId, matching SaveToXml,
                                // not the property name PrinterRequirePageSizeId.
                                case "PrinterRequireSizeId":
                                    _printerRequirePageSizeId = new Guid(element.InnerText);
                                    break;

                                case "PrinterErrorAction":
                                    {
                                        PrinterErrorAction printerErrorAction;

                                        if (Enum.TryParse(element.InnerText, out printerErrorAction))
                                            _printerErrorAction = printerErrorAction;

                                        break;
                                    }

                                case "PrinterShrinkToFit":
                                    {
                                        bool shrinkToFit;

                                        if (Boolean.TryParse(element.InnerText, out shrinkToFit))
                                            _shrinkToFit = shrinkToFit;

                                        break;
                                    }

                                case "PrinterLogicalId":
                                    _outputLogicalPrinterId = new Guid(element.InnerText);
                                    break;

                                case "EmailTo":
                                    _emailTo = element.InnerText;
                                    break;

                                case "EmailCC":
                                    _emailCC = element.InnerText;
                                    break;

                                case "EmailSender":
                                    _emailSender = element.InnerText;
                                    break;

                                case "EmailReplyTo":
                                    _emailReplyTo = element.InnerText;
                                    break;

                                case "EmailSubject":
                                    _emailSubject = element.InnerText;
                                    break;

                                case "EmailMessageBody":
                                    _emailMessageBody = element.InnerText;
                                    break;

                                case "EmailAllowSubjectEdit":
                                    {
                                        bool emailAllowSubjectEdit;

                                        if (Boolean.TryParse(element.InnerText, out emailAllowSubjectEdit))
                                            _emailAllowSubjectEdit = emailAllowSubjectEdit;

                                        break;
                                    }

                                case "EmailAllowBodyEdit":
                                    {
                                        bool emailAllowBodyEdit;

                                        if (Boolean.TryParse(element.InnerText, out emailAllowBodyEdit))
                                            _emailAllowBodyEdit = emailAllowBodyEdit;

                                        break;
                                    }

                                case "AttachToPreviousEmail":
                                    {
                                        bool attachToPreviousEmail;

                                        if (Boolean.TryParse(element.InnerText, out attachToPreviousEmail))
                                            _attachToPreviousEmail = attachToPreviousEmail;

                                        break;
                                    }

                                // Stored as the raw XML text; it is not parsed or checked here, so
                                // a malformed value only reads as no attachments when parsed
                                // later.
                                case AdditionalAttachmentsRootTagName:
                                    _additionalAttachments = element.InnerText;
                                    break;

                                case "EmailSizeLimit":
                                    {
                                        short emailSizeLimit;
                                        // Text outside the Int16 range, such as 40000, fails to
                                        // parse and the limit stays at 0 from Initialise.
                                        if (Int16.TryParse(element.InnerText, out emailSizeLimit))
                                            _emailSizeLimit = emailSizeLimit;
                                        break;
                                    }
                            }
                        }
                    }

                    if (tempId != Guid.Empty)
                    {
                        // Writes the base class field directly, so no change notification fires
                        // for the Id.
                        _id = tempId;
                        return true;
                    }
                }
            }

            // Reached for a null node, a node that is not an element or has another name, or a
            // missing, unreadable or empty Id.
            return false;
        }

        #endregion Overridden Methods
    }
}
