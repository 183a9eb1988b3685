using LormeNix.Reporting.ReportEngine.Constants;
using System;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Interface to a define object stored on a <see cref="OutputReport"/>.
    /// </summary>
    public interface IDeliveryDefinition : ICloneable
    {
        #region Properties
        /// <summary>
        /// Property to get or set the admin comment for the <see cref="OutputReport"/>
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Property to get or set the resolved language identifier
        /// </summary>
        Guid? LanguageId { get; set; }

        /// <summary>
        /// Property to get or set the resolved units identifier.
        /// </summary>
        Guid? UnitId { get; set; }

        /// <summary>
        /// Property to get or set the default delivery choice of File or Printer
        /// </summary>
        TargetType TargetType { get; set; }

        /// <summary>
        /// Property to get or set the Default Output Type for files see <seealso cref="FileType" />
        /// </summary>
        FileType? FileType { get; set; }

        /// <summary>
        /// Property to get or set the File Path to override the default file path
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Property to get or set the Physical File Name (excludes Path and Extension unless using <see cref="FileNameType.OriginalName"/>)
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Property to get or set how to form the file name see <see cref="FileNameType" />
        /// </summary>
        FileNameType? FileNameType { get; set; }

        /// <summary>
        /// Property to get or set what to do if the file exists? <see cref="FileExistsAction"/>
        /// </summary>
        FileExistsAction? FileExistsAction { get; set; }

        /// <summary>
        /// Property to get or set Open with style for the file if the output to a file. <see cref="FileOpenWithType" />
        /// </summary>
        FileOpenWithType? FileOpenWithType { get; set; }

        /// <summary>
        /// Property to get or set Physical File Program if the output to a file.
        /// This will contain a platform physical executable + command args (if required) 
        /// to run the file output using.
        /// </summary>
        string FilePhysicalProgram { get; set; }

        /// <summary>
        /// Property to get or set Logical File Program if the output to a file.
        /// This will contain the id of the entry in th .OutputPrograms file to use
        /// to resolve the platform physical executable for the controlled platform.
        /// </summary>
        Guid? OutputLogicalProgramId { get; set; }

        /// <summary>
        /// Property to get or set Command Line if the output to a file and configured to run a program.
        /// </summary>
        string FileCommandLine { get; set; }

        /// <summary>
        /// Property to get or set Command run mode, if run after creation or on creation.
        /// </summary>
        CommandRunType FileCommandRunMode { get; set; }

        /// <summary>
        /// Property to get or set the resolved Pdf Document Author
        /// </summary>
        string PdfDocumentAuthor { get; set; }

        /// <summary>
        /// Property to get or set the resolved Pdf Document Creator
        /// </summary>
        string PdfDocumentCreator { get; set; }

        /// <summary>
        /// Property to get or set the Image Compression (etp only) <see cref="ImageCompression"/>
        /// </summary>
        ImageCompression? ImageCompression { get; set; }

        /// <summary>
        /// Property to get or set the resolved Csv Delimiter
        /// </summary>
        string CsvDelimiter { get; set; }

        /// <summary>
        /// Property to get or set the Csv Write Mode <see cref="CsvQuoteMode" />
        /// </summary>
        CsvQuoteMode CsvQuoteMode { get; set; }

        /// <summary>
        /// Property to get or set the resolved File extension
        /// </summary>
        string FileExtension { get; set; }

        /// <summary>
        /// Property to get or set the resolved XML File extension
        /// </summary>
        string XmlFileExtension { get; set; }

        /// <summary>
        /// Property to get or set the Printer Selection Type see <see cref="PrinterSelectionType" />
        /// </summary>
        PrinterSelectionType? PrinterSelectionType { get; set; }

        /// <summary>
        /// Property to get or set the Printer Name for when using PrinterSelectionType.PhysicalPrinter
        /// </summary>
        string PrinterName { get; set; }

        /// <summary>
        /// Property to get or set the Printer Settings (null will use driver defaults, will attempt to be populate (with resolver) from PrinterPreferences.xml
        /// </summary>
        string PrinterSettings { get; set; }

        /// <summary>
        /// Property to get or set whether Colour will need to be supported by the printer for resolution
        /// </summary>
        bool? PrinterRequireColour { get; set; }

        /// <summary>
        /// Property to get or set whether Double Sided will need to be supported by the printer for resolution
        /// </summary>
        bool? PrinterRequireDoubleSided { get; set; }

        /// <summary>
        /// Property to get or set whether a particular Page Size will need to be supported by the printer for resolution
        /// </summary>
        Guid? PrinterRequirePageSizeId { get; set; }

        /// <summary>
        /// Property to get or set Logical Printer if the output to a printer.
        /// This will contain the id of the logical printer entry to use
        /// to resolve the physical printer for the controlled platform.
        /// </summary>
        Guid? OutputLogicalPrinterId { get; set; }

        /// <summary>
        /// Property to get or set the To email address to send too, can contain symbols for replacement at resolution
        /// </summary>
        string EmailTo { get; set; }

        /// <summary>
        /// Property to get or set the CC email address to send too, can contain symbols for replacement at resolution
        /// </summary>
        string EmailCC { get; set; }

        /// <summary>
        /// Property to get or set the sender email address, can contain symbols for replacement at resolution
        /// </summary>
        string EmailSender { get; set; }

        /// <summary>
        /// Property to get or set the ReplyTo email address to send too, can contain symbols for replacement at resolution
        /// </summary>
        string EmailReplyTo { get; set; }

        /// <summary>
        /// Property to get or set the email subject, can contain symbols for replacement at resolution
        /// </summary>
        string EmailSubject { get; set; }

        /// <summary>
        /// Property to get or set the email message body, can contain symbols for replacement at resolution
        /// </summary>
        string EmailMessageBody { get; set; }

        /// <summary>
        /// Property to get or set the additional file attachments to send (Supports a list of XML Paths incl. wildcards), can contain symbols for replacement at resolution
        /// </summary>
        string AdditionalAttachments { get; set; }

        /// <summary>
        /// Property to indicate whether to attached the file to be sent to this email to the previous email send or create a new email
        /// </summary>
        bool AttachToPreviousEmail { get; set; }

        /// <summary>
        /// Property for the attachment size limit for email leave blank for no limit or 
        /// if you enter value 0 for no limit, otherwise specify the limit in MBytes
        /// </summary>
        short EmailSizeLimit { get; set; }

        /// <summary>
        /// Property to get or set the Csv Line End Option <see cref="LormeNix.Reporting.ReportEngine.Constants.CsvLineEnding" />
        /// </summary>
        CsvLineEnding CsvLineEnding { get; set; }

        /// <summary>
        /// Property to get or set whether to compress etps
        /// </summary>
        bool CompressEtpImages { get; set; }
        #endregion
    }
}
