/*
 * Builds display text for report delivery targets (printer, file, email body, email attachment),
 * decides whether two targets are equivalent, copies inherited settings from a scheme target onto
 * a report target, finds which text fields hold %symbol% placeholders, and validates targets into
 * BrokenRule lists. Nearly all members are static and work only on the DeliveryDefinition objects
 * passed in, with no shared state between calls. The insert and update overrides send the entity
 * through Validate, which picks the file or email checks by TargetType. Email address checks split
 * comma-separated text and replace embedded symbols with a plain letter before applying the
 * email-format PropertyTypeRule. Display helpers read resource strings through a private lookup
 * that falls back to the key on failure.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Rule;
using LormeNix.Reporting.SystemHelper;
using DeliveryFieldSet = LormeNix.Reporting.BusinessEntities.Output.DeliveryFieldSet;
using FileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction;
using FileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;
using System.Globalization;
using System.IO;

namespace LormeNix.Reporting.BusinessLogic.Output
{
    /// <summary>
    /// Only the two validation overrides and ValidateForInsertOrUpdate need an instance; every
    /// other member is static, so UI or engine code can call the display, comparison, copy and
    /// validation helpers with no business component at hand.
    /// </summary>
    public class DeliveryDefinitionBC : ChildEntityBC<DeliveryDefinition>
    {
        #region Constants

        /// <summary>
        /// These keys are passed to GetResourceString, which returns the key itself when the lookup
        /// throws, so a missing resource shows up on screen as one of these identifiers instead of
        /// failing.
        /// </summary>
        private const string WindowsDefaultPrinterId = "DeliveryDefn_Windows_Default_Printer";
        private const string PrinterMatchedConditionsId = "DeliveryDefn_Printer_Matched_Conditions";
        private const string PrinterMatchedPatternId = "DeliveryDefn_Printer_Matched_Pattern";
        private const string PromptForPrinterId = "DeliveryDefn_PromptForPrinter";
        /// <summary>
        /// Format keys used by GetDisplayText with a runtime printer: the prompt format receives
        /// {0} = runtime printer name, and the logical printer format receives {0} = runtime name
        /// and {1} = the configured display text.
        /// </summary>
        private const string RuntimePromptForPrinterKey = "DeliveryDefn_RuntimePromptForPrinterFormat";
        private const string RuntimeLogicalPrinterKey = "DeliveryDefn_RuntimeLogicalPrinterFormat";
        private const string ColourId = "DeliveryDefn_Colour";
        private const string DoubleSidedId = "DeliveryDefn_DoubleSided";
        private const string PaperSizeId = "DeliveryDefn_PaperSize";
        private const string EmailToId = "DeliveryDefn_EmailTo";
        private const string EmailCCId = "DeliveryDefn_EmailCC";
        private const string EmailAttachmentId = "DeliveryDefn_EmailAttachment";
        /// <summary>
        /// Message ID that DoValidateEmailAddressString puts into its single rule when a comma
        /// appears where only one address is allowed; ValidateEmailTarget compares the first
        /// returned rule against it to pick the "SingleAddress" message instead of "InvalidFormat".
        /// </summary>
        private const string _tooManyAddresses = "TooManyAddresses";

        public const int MaxPdfHorizontalMargin = 999;
        public const int MaxPdfVerticalMargin = 999;

        /// <summary>
        /// The 254 limit is applied to EmailSender and EmailReplyTo, the 16384 limit to the whole
        /// EmailTo and EmailCC strings; both are compared with the raw string length, so commas and
        /// spaces count toward the limit.
        /// </summary>
        public const int SingleEmailAddressMaximumLength = 254;
        public const int MultipleEmailAddressMaximumLength = 16384; //2^14 

        #endregion

        #region EmailSymbolMapping Class

        /// <summary>
        /// Symbol mapping used only while checking email format: every symbol name maps to "a", so
        /// SymbolMapper.EvaluateSymbolString replaces each %name% inside an address with that
        /// letter and the format rule judges the remaining text as if the symbol were an ordinary
        /// character.
        /// </summary>
        internal class EmailSymbolMapping : ISymbolMapping
        {
            /// <summary>
            /// Returns true for any name, so no symbol is ever reported as unmapped during address
            /// validation.
            /// </summary>
            public bool TryMapSymbol(String symbolName, out string symbolValue)
            {
                symbolValue = "a";

                return true;
            }
        }

        #endregion

        #region BaseBC Overrides

        /// <summary>
        /// Insert and update share ValidateForInsertOrUpdate, so a rule added there applies to both
        /// operations.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForInsertOrUpdate(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return ValidateForInsertOrUpdate(entity);
        }

        #endregion

        /// <summary>
        /// Chooses the text builder by TargetType. A null definition, ETP and any other unlisted
        /// value such as Inherit fall through to an empty string rather than an error.
        /// </summary>
        public static string GetDisplayText(DeliveryDefinition deliveryDefinition)
        {
            if (deliveryDefinition != null)
            {
                switch (deliveryDefinition.TargetType)
                {
                    case TargetType.Printer:
                        return GetPrinterDisplayText(deliveryDefinition);

                    case TargetType.File:
                        return GetFileDisplayText(deliveryDefinition);

                    case TargetType.EmailBody:
                        return GetEmailDisplayText(deliveryDefinition, false);

                    case TargetType.EmailAttach:
                        return GetEmailDisplayText(deliveryDefinition, true);

                    default:
                        //TargetType.ETP - do nothing - ETP to be excluded from display of Delivery Targets in BC
                        break;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Adjusts the base text only when a runtime printer name is supplied and the target is a
        /// printer that prompts or uses a logical printer; every other target returns the base text
        /// unchanged. The definition must be non-null whenever runtimePrinterName is non-empty,
        /// because PromptsForPrinter reads its properties.
        /// </summary>
        public static string GetDisplayText(DeliveryDefinition deliveryDefinition, string runtimePrinterName)
        {
            string displayText = GetDisplayText(deliveryDefinition);

            // deal with case where delivery target is configured to get printer name at runtime
            if (!String.IsNullOrEmpty(runtimePrinterName))
            {
                if (DeliveryDefinitionBC.PromptsForPrinter(deliveryDefinition))
                {
                    // For a prompting printer the configured text is replaced entirely, since the
                    // configured text only says the user will be prompted.
                    displayText = String.Format(ReportingResourceHelper.GetResourceString(RuntimePromptForPrinterKey), runtimePrinterName);
                }
                else if (DeliveryDefinitionBC.UsesLogicalPrinter(deliveryDefinition))
                {
                    // For a logical printer both names are kept: the runtime printer fills {0} and
                    // the logical printer name produced by GetPrinterDisplayText fills {1}.
                    displayText = String.Format(ReportingResourceHelper.GetResourceString(RuntimeLogicalPrinterKey), runtimePrinterName, displayText);
                }
            }

            return displayText;
        }

        /// <summary>
        /// Convenience overload that always includes the directory in the result.
        /// </summary>
        public static string GetFileDisplayText(DeliveryDefinition deliveryDefinition)
        {
            return GetFileDisplayText(deliveryDefinition, true);
        }

        /// <summary>
        /// Builds "name.ext", optionally combined with FilePath. Example: FileName "Sales",
        /// FileType Pdf, FileNameType AppendDate, FilePath "C:\Out" gives
        /// "C:\Out\Sales[yyyyMMdd].pdf"; the bracketed part is a literal pattern showing where the
        /// date goes, not a real date.
        /// </summary>
        public static string GetFileDisplayText(DeliveryDefinition deliveryDefinition, bool includeFilePath)
        {
            if (deliveryDefinition == null)
            {
                return string.Empty;
            }

            if (String.IsNullOrWhiteSpace(deliveryDefinition.FilePath) || String.IsNullOrWhiteSpace(deliveryDefinition.FileName))
            {
                // The blank path-or-name check runs before includeFilePath is looked at, so both
                // the full and the name-only forms return "." when either field is blank.
                return ".";
            }

            string ext;
            // CSV and XML use the extension the user chose. Other types use the lower-case enum
            // name, for example FileType.Pdf gives "pdf".
            if (deliveryDefinition.FileType == FileType.Csv)
            {
                // A null FileExtension or XmlFileExtension formats as empty text, giving a name
                // ending in a bare dot such as "Export.".
                ext = deliveryDefinition.FileExtension;
            }
            else if (deliveryDefinition.FileType == FileType.Xml)
            {
                ext = deliveryDefinition.XmlFileExtension;
            }
            else
            {
                ext = deliveryDefinition.FileType.ToString().ToLower();
            }

            string formatString;
            // FileNameType is nullable; null and any unlisted value both fall back to the plain
            // "{0}.{1}" pattern.
            if (deliveryDefinition.FileNameType != null)
            {
                switch (deliveryDefinition.FileNameType.Value)
                {
                    case FileNameType.UseFileNameAsEntered:
                        formatString = "{0}.{1}";
                        break;

                    case FileNameType.AppendSequenceNumber:
                        // Bracketed tokens in these patterns are display placeholders for the
                        // sequence number, date or date-time that is appended at output time.
                        formatString = "{0}[nnnn].{1}";
                        break;

                    case FileNameType.AppendDate:
                        formatString = "{0}[yyyyMMdd].{1}";
                        break;

                    case FileNameType.AppendDateAndTime:
                        formatString = "{0}[yyyyMMdd-HHmmss.ff].{1}";
                        break;

                    default:
                        formatString = "{0}.{1}";
                        break;
                }
            }
            else
            {
                formatString = "{0}.{1}";
            }

            // InvariantCulture keeps the formatting independent of user locale; FileName is
            // inserted as stored, so any %symbols% in it appear unresolved in the display text.
            string fileName = string.Format(System.Globalization.CultureInfo.InvariantCulture, formatString, deliveryDefinition.FileName, ext);
            string combinedPath;
            if (includeFilePath)
            {
                // Path.Combine can throw ArgumentException when the path text contains characters
                // it rejects; the catch retries with both parts passed through PathHelper
                // replacement. An exception from the retry is not caught and reaches the caller.
                try
                {
                    combinedPath = Path.Combine(deliveryDefinition.FilePath, fileName);
                }
                catch (ArgumentException)
                {
                    string sanitizedPath;
                    string sanitizedFileName;
                    PathHelper.ReplaceInvalidPathCharacters(deliveryDefinition.FilePath, out sanitizedPath);
                    PathHelper.ReplaceInvalidFileNameCharacters(fileName, out sanitizedFileName);
                    combinedPath = Path.Combine(sanitizedPath, sanitizedFileName);
                }
            }
            else
            {
                // The name-only form returns before the sanitising step, so it is never altered by
                // PathHelper.
                return fileName;
            }

            return combinedPath;
        }

        /// <summary>
        /// False for non-printer targets and for a null PrinterSelectionType, since a null nullable
        /// enum never equals a value.
        /// </summary>
        public static bool PromptsForPrinter(DeliveryDefinition deliveryDefinition)
        {
            return deliveryDefinition.TargetType == TargetType.Printer &&
                deliveryDefinition.PrinterSelectionType == PrinterSelectionType.PromptUserForPrinter;
        }

        public static bool UsesLogicalPrinter(DeliveryDefinition deliveryDefinition)
        {
            return deliveryDefinition.TargetType == TargetType.Printer &&
                deliveryDefinition.PrinterSelectionType == PrinterSelectionType.UseASpecificLogicalPrinter;
        }

        #region DeliveryDefn Comparisons, Inheritance and Copy operations

        /// <summary>
        /// Two definitions match when target type and the settings that type uses are equal. Either
        /// argument null gives false. With justTarget true, differing UnitId or LanguageId are
        /// ignored; otherwise they must also be equal.
        /// </summary>
        public static bool DoTargetsMatch(DeliveryDefinition definition1, DeliveryDefinition definition2, bool justTarget = false)
        {
            if (definition1 == null || definition2 == null)
            {
                return false;
            }

            if (!justTarget && (definition1.UnitId != definition2.UnitId || definition1.LanguageId != definition2.LanguageId))
            {
                return false;
            }

            if (definition1.TargetType != definition2.TargetType)
            {
                return false;
            }

            switch (definition1.TargetType)
            {
                case TargetType.Printer:
                    if (definition1.PrinterSelectionType != definition2.PrinterSelectionType)
                    {
                        return false;
                    }

                    // The two selection types were found equal just above, and .Value requires
                    // non-null, so two printer definitions that both have a null
                    // PrinterSelectionType throw InvalidOperationException here.
                    switch (definition1.PrinterSelectionType.Value)
                    {
                        // Windows default and prompt-for-printer carry no extra settings, so equal
                        // selection types are enough.
                        case PrinterSelectionType.UseTheWindowsDefaultPrinter:
                            break;
                        case PrinterSelectionType.UseASpecificPrinter:
                            if (definition1.PrinterName != definition2.PrinterName ||
                                definition1.PrinterSettings != definition2.PrinterSettings ||
                                definition1.PrintPageFrom != definition2.PrintPageFrom ||
                                definition1.PrintPageTo != definition2.PrintPageTo)
                            {
                                return false;
                            }
                            break;
                        case PrinterSelectionType.UseASpecificLogicalPrinter:
                            if (definition1.OutputLogicalPrinterId != definition2.OutputLogicalPrinterId)
                            {
                                return false;
                            }
                            break;
                        // Page size is compared by PrinterRequirePageSizeId, not by the page size
                        // object that the display text uses.
                        case PrinterSelectionType.AnyPrinterThatSupports:
                            if (definition1.PrinterRequireColour != definition2.PrinterRequireColour ||
                                definition1.PrinterRequireDoubleSided != definition2.PrinterRequireDoubleSided ||
                                definition1.PrinterRequirePageSizeId != definition2.PrinterRequirePageSizeId)
                            {
                                return false;
                            }
                            break;
                        // For pattern matching the pattern is held in PrinterName, the same field
                        // GetPrinterDisplayText shows for this case.
                        case PrinterSelectionType.AnyPrinterThatMatches:
                            if (definition1.PrinterName != definition2.PrinterName)
                            {
                                return false;
                            }
                            break;
                        case PrinterSelectionType.PromptUserForPrinter:
                            break;
                    }
                    break;
                case TargetType.File:
                    // File and EmailBody targets return the helper result directly; EmailAttach
                    // needs three checks, so it falls through to the final true only when all
                    // pass.
                    return CompareFileTargets(definition1, definition2);
                case TargetType.EmailAttach:
                        if (!CompareFileTargets(definition1, definition2))
                        {
                            return false;
                        }

                        // These fields are compared only for attachments; an EmailBody target is
                        // matched on addressing alone, so its EmailMessageBody and
                        // EmailAllowBodyEdit do not affect the result.
                        if (definition1.EmailMessageBody != definition2.EmailMessageBody ||
                            definition1.EmailAllowBodyEdit != definition2.EmailAllowBodyEdit ||
                            definition1.AttachToPreviousEmail != definition2.AttachToPreviousEmail)
                        {
                            return false;
                        }

                        if (!CompareEmailAddressing(definition1, definition2))
                        {
                            return false;
                        }
                    break;
                case TargetType.EmailBody:
                    return CompareEmailAddressing(definition1, definition2);
                default:
                    // ETP and any other remaining type, including Inherit, match once their target
                    // types are equal.
                    break;  // TargetType.ETP - no extra data to match
            }

            return true;
        }

        /// <summary>
        /// Fills a report target from its scheme target only when the report's TargetType is
        /// Inherit; any other type leaves the report untouched. TargetType itself stays Inherit,
        /// and ImageCompression, FileOpenWithType, AdditionalAttachments and AttachToPreviousEmail
        /// are not among the copied fields.
        /// </summary>
        public static void CopyInheritedDeliveryTargetFields(DeliveryDefinition schemeDeliveryDefinition, DeliveryDefinition reportDeliveryDefinition)
        {
            if (schemeDeliveryDefinition == null || reportDeliveryDefinition == null)
            {
                // Thrown without a parameter name, so the message does not say which of the two
                // arguments was null.
                throw new ArgumentNullException();
            }

            if (reportDeliveryDefinition.TargetType == TargetType.Inherit)
            {
                reportDeliveryDefinition.FileExistsAction = schemeDeliveryDefinition.FileExistsAction;
                reportDeliveryDefinition.FileName = schemeDeliveryDefinition.FileName;
                reportDeliveryDefinition.FileNameType = schemeDeliveryDefinition.FileNameType;
                reportDeliveryDefinition.FilePhysicalProgram = schemeDeliveryDefinition.FilePhysicalProgram;
                reportDeliveryDefinition.FilePath = schemeDeliveryDefinition.FilePath;
                reportDeliveryDefinition.FileType = schemeDeliveryDefinition.FileType;
                reportDeliveryDefinition.FileCommandLine = schemeDeliveryDefinition.FileCommandLine;
                reportDeliveryDefinition.FileCommandRunMode = schemeDeliveryDefinition.FileCommandRunMode;

                // CSV, extension and PDF fields are copied whatever FileType the scheme has, so
                // the report carries them even when they are not used by that file type.
                reportDeliveryDefinition.CsvDelimiter = schemeDeliveryDefinition.CsvDelimiter;
                reportDeliveryDefinition.CsvQuoteMode = schemeDeliveryDefinition.CsvQuoteMode;
                reportDeliveryDefinition.CsvLineEnding = schemeDeliveryDefinition.CsvLineEnding;

                reportDeliveryDefinition.FileExtension = schemeDeliveryDefinition.FileExtension;
                reportDeliveryDefinition.XmlFileExtension = schemeDeliveryDefinition.XmlFileExtension;

                reportDeliveryDefinition.PdfDocumentAuthor = schemeDeliveryDefinition.PdfDocumentAuthor;
                reportDeliveryDefinition.PdfDocumentCreator = schemeDeliveryDefinition.PdfDocumentCreator;
                reportDeliveryDefinition.PdfHorizontalMargin = schemeDeliveryDefinition.PdfHorizontalMargin;
                reportDeliveryDefinition.PdfVerticalMargin = schemeDeliveryDefinition.PdfVerticalMargin;

                reportDeliveryDefinition.PrinterErrorAction = schemeDeliveryDefinition.PrinterErrorAction;
                reportDeliveryDefinition.PrinterName = schemeDeliveryDefinition.PrinterName;
                reportDeliveryDefinition.PrinterRequireColour = schemeDeliveryDefinition.PrinterRequireColour;
                reportDeliveryDefinition.PrinterRequireDoubleSided = schemeDeliveryDefinition.PrinterRequireDoubleSided;
                reportDeliveryDefinition.PrinterRequirePageSize = schemeDeliveryDefinition.PrinterRequirePageSize;
                reportDeliveryDefinition.PrinterSelectionType = schemeDeliveryDefinition.PrinterSelectionType;
                reportDeliveryDefinition.OutputLogicalPrinter = schemeDeliveryDefinition.OutputLogicalPrinter;
                reportDeliveryDefinition.EmailAllowBodyEdit = schemeDeliveryDefinition.EmailAllowBodyEdit;
                reportDeliveryDefinition.EmailAllowSubjectEdit = schemeDeliveryDefinition.EmailAllowSubjectEdit;
                reportDeliveryDefinition.EmailCC = schemeDeliveryDefinition.EmailCC;
                reportDeliveryDefinition.EmailMessageBody = schemeDeliveryDefinition.EmailMessageBody;
                reportDeliveryDefinition.EmailReplyTo = schemeDeliveryDefinition.EmailReplyTo;
                reportDeliveryDefinition.EmailSender = schemeDeliveryDefinition.EmailSender;
                reportDeliveryDefinition.EmailSubject = schemeDeliveryDefinition.EmailSubject;
                reportDeliveryDefinition.EmailTo = schemeDeliveryDefinition.EmailTo;

                // Null booleans not valid - overwrite with scheme values if they are true, else set to false
                // doing this overwrite anyway for the ultimate destination (here, the report values) so it will not effect the data in the master scheme
                // we do this to ensure the UI can actually save back down these fields without "bang" errors
                // (DeliveryDefinitionUI always expects to have True or False values).

                if (reportDeliveryDefinition.PrinterRequireColour == null)
                {
                    // Only the report copy is normalised; the scheme object is not modified by
                    // these null checks.
                    reportDeliveryDefinition.PrinterRequireColour = false;
                }

                if (reportDeliveryDefinition.PrinterRequireDoubleSided == null)
                {
                    reportDeliveryDefinition.PrinterRequireDoubleSided = false;
                }

                if (reportDeliveryDefinition.EmailAllowBodyEdit == null)
                {
                    reportDeliveryDefinition.EmailAllowBodyEdit = false;
                }

                if (reportDeliveryDefinition.EmailAllowSubjectEdit == null)
                {
                    reportDeliveryDefinition.EmailAllowSubjectEdit = false;
                }
            }
        }

        /// <summary>
        /// Copies the file settings of an attachment unconditionally, without looking at either
        /// TargetType, then copies the advanced options; no email addressing fields are copied.
        /// </summary>
        public static void CopyEmailAttachmentFields(DeliveryDefinition sourceDeliveryDefinition, DeliveryDefinition reportDeliveryDefinition)
        {
            if (sourceDeliveryDefinition == null || reportDeliveryDefinition == null)
            {
                throw new ArgumentNullException();
            }

            reportDeliveryDefinition.FileExistsAction = sourceDeliveryDefinition.FileExistsAction;
            reportDeliveryDefinition.FileName = sourceDeliveryDefinition.FileName;
            reportDeliveryDefinition.FileNameType = sourceDeliveryDefinition.FileNameType;
            reportDeliveryDefinition.FilePhysicalProgram = sourceDeliveryDefinition.FilePhysicalProgram;
            reportDeliveryDefinition.FilePath = sourceDeliveryDefinition.FilePath;
            reportDeliveryDefinition.FileType = sourceDeliveryDefinition.FileType;
            reportDeliveryDefinition.FileCommandLine = sourceDeliveryDefinition.FileCommandLine;
            reportDeliveryDefinition.FileCommandRunMode = sourceDeliveryDefinition.FileCommandRunMode;
            // Unlike CopyInheritedDeliveryTargetFields, this path also copies ImageCompression,
            // via CopyAdvanceFileOptionFields.
            CopyAdvanceFileOptionFields(sourceDeliveryDefinition, reportDeliveryDefinition);
        }

        /// <summary>
        /// Has no null checks of its own, so a null argument here ends in NullReferenceException
        /// rather than ArgumentNullException.
        /// </summary>
        public static void CopyAdvanceFileOptionFields(DeliveryDefinition sourceDeliveryDefinition, DeliveryDefinition reportDeliveryDefinition)
        {
            reportDeliveryDefinition.CsvDelimiter = sourceDeliveryDefinition.CsvDelimiter;
            reportDeliveryDefinition.CsvQuoteMode = sourceDeliveryDefinition.CsvQuoteMode;
            reportDeliveryDefinition.CsvLineEnding = sourceDeliveryDefinition.CsvLineEnding;

            reportDeliveryDefinition.FileExtension = sourceDeliveryDefinition.FileExtension;
            reportDeliveryDefinition.XmlFileExtension = sourceDeliveryDefinition.XmlFileExtension;

            reportDeliveryDefinition.PdfDocumentAuthor = sourceDeliveryDefinition.PdfDocumentAuthor;
            reportDeliveryDefinition.PdfDocumentCreator = sourceDeliveryDefinition.PdfDocumentCreator;
            reportDeliveryDefinition.PdfHorizontalMargin = sourceDeliveryDefinition.PdfHorizontalMargin;
            reportDeliveryDefinition.PdfVerticalMargin = sourceDeliveryDefinition.PdfVerticalMargin;
            reportDeliveryDefinition.ImageCompression = sourceDeliveryDefinition.ImageCompression;
        }

        /// <summary>
        /// Restores only FileName from the reference definition; every other field on the report
        /// target keeps its current value.
        /// </summary>
        public static void ResetInheritedFileDeliveryTargetFields(DeliveryDefinition referenceDeliveryDefinition, DeliveryDefinition reportDeliveryDefinition)
        {
            if (referenceDeliveryDefinition == null || reportDeliveryDefinition == null)
            {
                throw new ArgumentNullException();
            }

            reportDeliveryDefinition.FileName = referenceDeliveryDefinition.FileName;
        }

        /// <summary>
        /// Returns a flag set naming each field that contains a %symbol% and so must be resolved
        /// before delivery. Example: a File target with FileName "Inv_%Date%", FilePath "C:\Out"
        /// and no command line gives FileName only. The argument must be non-null.
        /// </summary>
        public static DeliveryFieldSet CalculateFieldsToResolve(DeliveryDefinition deliveryDef)
        {
            DeliveryFieldSet fieldsToResolve = DeliveryFieldSet.None;

            if (deliveryDef.TargetType == TargetType.File || deliveryDef.TargetType == TargetType.EmailAttach)
            {
                // FileName is resolved for both file and attachment targets, because an attachment
                // also produces a named file.
                if (HasSymbols(deliveryDef.FileName))
                {
                    fieldsToResolve |= DeliveryFieldSet.FileName;
                }
            }

            if (deliveryDef.TargetType == TargetType.File)
            {
                // FilePath and the command line are resolved only for File targets; attachments do
                // not use them here.
                if (HasSymbols(deliveryDef.FilePath))
                {
                    fieldsToResolve |= DeliveryFieldSet.FilePath;
                }

                if (HasSymbols(deliveryDef.FileCommandLine))
                {
                    fieldsToResolve |= DeliveryFieldSet.CommandLine;
                }
            }

            if (deliveryDef.TargetType == TargetType.EmailBody || deliveryDef.TargetType == TargetType.EmailAttach)
            {
                if (HasSymbols(deliveryDef.EmailTo))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailTo;
                }

                if (HasSymbols(deliveryDef.EmailSender))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailSender;
                }

                if (HasSymbols(deliveryDef.EmailCC))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailCC;
                }

                if (HasSymbols(deliveryDef.EmailReplyTo))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailReplyTo;
                }

                if (HasSymbols(deliveryDef.EmailSubject))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailSubject;
                }

                if (HasSymbols(deliveryDef.AdditionalAttachments))
                {
                    fieldsToResolve |= DeliveryFieldSet.AdditionalAttachments;
                }

                // The message body is resolved only for attachments; an EmailBody target's body is
                // not flagged even when it contains symbols.
                if (deliveryDef.TargetType == TargetType.EmailAttach && HasSymbols(deliveryDef.EmailMessageBody))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailMessageBody;
                }
            }

            return fieldsToResolve;
        }

        /// <summary>
        /// True when the text has at least one pair of '%' characters with something other than
        /// whitespace between them. Examples: "Report_%Date%" is true, "100% % done" is false, and
        /// "%%name%" is false, because the empty pair (0,1) consumes its closing '%' and the search
        /// then finds only one more '%' with no partner.
        /// </summary>
        public static bool HasSymbols(string deliveryProperty)
        {
            if (string.IsNullOrWhiteSpace(deliveryProperty))
            {
                return false;
            }

            // Look for pairs of '%' chars with some non-white space between them.
            for (int startIndex = deliveryProperty.IndexOf('%'); startIndex >= 0; )
            {
                // The closing '%' is searched from the character after the opening one, so two
                // adjacent '%' form an empty pair.
                int endIndex = deliveryProperty.IndexOf('%', startIndex + 1);

                if (endIndex >= 0)
                {
                    // If we found a matched pair, see if there is some non-white space between them.
                    // If there is, its a viable symbol and we return true.
                    int symbolNameLength = endIndex - startIndex - 1;
                    // symbolNameLength is 0 for adjacent '%' characters; Substring of length 0
                    // returns empty text, which counts as blank.
                    if (!String.IsNullOrWhiteSpace(deliveryProperty.Substring(startIndex + 1, symbolNameLength)))
                    {
                        return true;
                    }

                    // Otherwise we look for the next pair of '%' chars.
                    startIndex = deliveryProperty.IndexOf('%', endIndex + 1);
                }
                else
                {
                    // If we didn't find a non white space  between the '%' chars we don't have a viable symbol and return false.
                    startIndex = -1;
                }
            }

            // Reached for null or whitespace-only input, for text with no '%', and when every pair
            // found is blank or the last '%' has no partner.
            return false;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Only File, EmailBody and EmailAttach targets produce rules; printer, ETP and Inherit
        /// targets pass. Returns null rather than an empty array when nothing is broken, so callers
        /// must check for null as ValidateForInsertOrUpdate does.
        /// </summary>
        public static BrokenRule[] Validate(BaseEntity targetEntity, DeliveryDefinition deliveryDefinition, string errorTargetProperty)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            if (deliveryDefinition.TargetType == TargetType.File)
            {
                // An EmailAttach target is not sent through ValidateFileTarget from here; its
                // FileName requirement comes from ValidateEmailTarget instead.
                brokenRules.AddRange(ValidateFileTarget(targetEntity, deliveryDefinition, errorTargetProperty));
            }
            else if (deliveryDefinition.TargetType == TargetType.EmailBody || deliveryDefinition.TargetType == TargetType.EmailAttach)
            {
                brokenRules.AddRange(ValidateEmailTarget(targetEntity, deliveryDefinition, errorTargetProperty));
                brokenRules.AddRange(ValidateAdditionalAttachments(targetEntity, deliveryDefinition, errorTargetProperty));
            }

            return brokenRules.Count > 0 ? brokenRules.ToArray() : null;
        }

        /// <summary>
        /// When errorTargetProperty is non-blank, every file-name, path, CSV, XML and HTML rule is
        /// attached to that one property so a caller can show them on a single control; otherwise
        /// each rule names its own field. The open-with rules at the end always name their own
        /// fields.
        /// </summary>
        public static List<BrokenRule> ValidateFileTarget(BaseEntity targetEntity, DeliveryDefinition deliveryDefinition, string errorTargetProperty)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            bool useProvidedTarget = !String.IsNullOrWhiteSpace(errorTargetProperty);

            if (String.IsNullOrEmpty(deliveryDefinition.FileName))
            {
                string fileNameTarget = useProvidedTarget ? errorTargetProperty : "FileName";
                brokenRules.Add(new BrokenRule(targetEntity, fileNameTarget, "DeliveryDefinition_FileName_RequiredField"));
            }

            // Attachments need no directory of their own, so the path requirement applies to other
            // target types only.
            if (deliveryDefinition.TargetType != TargetType.EmailAttach && String.IsNullOrEmpty(deliveryDefinition.FilePath))
            {
                string filePathTarget = useProvidedTarget ? errorTargetProperty : "FilePath";
                brokenRules.Add(new BrokenRule(targetEntity, filePathTarget, "DeliveryDefinition_FilePath_RequiredField"));
            }

            if (deliveryDefinition.FileType == FileType.Csv)
            {
                brokenRules.AddRange(ValidateCsvTarget(targetEntity, deliveryDefinition, errorTargetProperty));
            }
            else if (deliveryDefinition.FileType == FileType.Xml)
            {
                brokenRules.AddRange(ValidateXmlTarget(targetEntity, deliveryDefinition, errorTargetProperty));
            }
            else if (deliveryDefinition.FileType == FileType.Html)
            {
                // if the first instance options is set then check if the html lang instance option is set to 
                // display multi-language instances as separate HTML pages or append to one HTML page
                if (deliveryDefinition.FileExistsAction != null && deliveryDefinition.FileExistsAction == FileExistsAction.AppendTheNewData)
                {
                    string targetProperty = useProvidedTarget ? errorTargetProperty : "FileExistsAction";
                    brokenRules.Add(new BrokenRule(targetEntity, targetProperty, "FileTargetConfiguration_TheHTMLCannotAppendTheNewData"));
                }
            }

            //All others
            if (deliveryDefinition.TargetType != TargetType.EmailAttach)
            {
                // Open-with checks do not apply to attachments; a physical program needs a
                // non-empty path and a logical program needs a non-empty id, where Guid.Empty
                // counts as missing.
                if (deliveryDefinition.FileOpenWithType == FileOpenWithType.PhysicalProgram && String.IsNullOrEmpty(deliveryDefinition.FilePhysicalProgram))
                {
                    brokenRules.Add(new BrokenRule(targetEntity, "FilePhysicalProgram", "FileTargetConfiguration_PhysicalProgramMustBeSpecified"));
                }
                else if (deliveryDefinition.FileOpenWithType == FileOpenWithType.LogicalProgram &&
                        (deliveryDefinition.OutputLogicalProgramId == null || deliveryDefinition.OutputLogicalProgramId == Guid.Empty))
                {
                    brokenRules.Add(new BrokenRule(targetEntity, "OutputLogicalProgram", "FileTargetConfiguration_LogicalProgramMustBeSpecified"));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Rules here are raised against deliveryDefinition rather than targetEntity, and use the
        /// same message key as the CSV extension check.
        /// </summary>
        public static List<BrokenRule> ValidateXmlTarget(BaseEntity targetEntity, DeliveryDefinition deliveryDefinition, string errorTargetProperty)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            bool useProvidedTarget = !String.IsNullOrWhiteSpace(errorTargetProperty);

            if (String.IsNullOrEmpty(deliveryDefinition.XmlFileExtension))
            {
                string extensionTarget = useProvidedTarget ? errorTargetProperty : "XmlFileExtension";
                brokenRules.Add(new BrokenRule(deliveryDefinition, extensionTarget, "DeliveryDefinition_FileExtension_RequiredField"));
            }

            return brokenRules;
        }

        /// <summary>
        /// Requires a CSV extension and a delimiter of at most one character. The two-character
        /// text "\t" (backslash then t) is the one exception. Examples: "," and ";" pass, ";;"
        /// fails as too long, null fails as missing, and an empty string passes both checks.
        /// </summary>
        public static List<BrokenRule> ValidateCsvTarget(BaseEntity targetEntity, DeliveryDefinition deliveryDefinition, string errorTargetProperty)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            bool useProvidedTarget = !String.IsNullOrWhiteSpace(errorTargetProperty);

            if (String.IsNullOrEmpty(deliveryDefinition.FileExtension))
            {
                string extensionTarget = useProvidedTarget ? errorTargetProperty : "FileExtension";
                brokenRules.Add(new BrokenRule(deliveryDefinition, extensionTarget, "DeliveryDefinition_FileExtension_RequiredField"));
            }

            string delimiterTarget = useProvidedTarget ? errorTargetProperty : "CsvDelimiter";
            if (deliveryDefinition.CsvDelimiter == null)
            {
                brokenRules.Add(new BrokenRule(deliveryDefinition, delimiterTarget, "DeliveryDefinition_CsvDelimiter_RequiredField"));
            }
            else if (deliveryDefinition.CsvDelimiter != "\\t" && deliveryDefinition.CsvDelimiter.Length > 1)
            {
                brokenRules.Add(new BrokenRule(deliveryDefinition, delimiterTarget, "DeliveryDefinition_CsvDelimiter_OverMaxLength"));
            }

            return brokenRules;
        }

        /// <summary>
        /// Addressing is checked for EmailBody targets and for attachments that start a new email;
        /// an attachment with AttachToPreviousEmail set skips all address checks and only needs a
        /// FileName.
        /// </summary>
        public static List<BrokenRule> ValidateEmailTarget(BaseEntity targetEntity, DeliveryDefinition deliveryDefinition, string errorTargetProperty)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            bool useProvidedTarget = !String.IsNullOrWhiteSpace(errorTargetProperty);

            if (deliveryDefinition.TargetType == TargetType.EmailBody || !deliveryDefinition.AttachToPreviousEmail)
            {
                if (String.IsNullOrEmpty(deliveryDefinition.EmailTo))
                {
                    string toTarget = useProvidedTarget ? errorTargetProperty : "EmailTo";
                    brokenRules.Add(new BrokenRule(targetEntity, toTarget, "DeliveryDefinition_EmailTo_RequiredField"));
                }
                else
                {
                    string toTarget = useProvidedTarget ? errorTargetProperty : "EmailTo";
                    // Format and length are checked independently, so one EmailTo value can
                    // produce both an invalid-format rule and an over-length rule.
                    if (ValidateEmailAddresses(deliveryDefinition.EmailTo).Count > 0)
                    {
                        brokenRules.Add(new BrokenRule(targetEntity, toTarget, "DeliveryDefinition_EmailTo_InvalidFormat"));
                    }

                    if (deliveryDefinition.EmailTo.Length > MultipleEmailAddressMaximumLength)
                    {
                        // Length messages are formatted from a resource string with the limit as
                        // {0}, so the rule carries finished text instead of a message ID.
                        string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_EmailTo_OverMaxLength"),
                            MultipleEmailAddressMaximumLength);

                        brokenRules.Add(new BrokenRule(targetEntity, toTarget, errorMessage));
                    }
                }

                // CC is optional; it is only checked when present, and allows multiple
                // comma-separated addresses like To.
                if (!String.IsNullOrEmpty(deliveryDefinition.EmailCC))
                {
                    string ccTarget = useProvidedTarget ? errorTargetProperty : "EmailCC";
                    if (ValidateEmailAddresses(deliveryDefinition.EmailCC).Count > 0)
                    {
                        brokenRules.Add(new BrokenRule(targetEntity, ccTarget, "DeliveryDefinition_EmailCC_InvalidFormat"));
                    }

                    if (deliveryDefinition.EmailCC.Length > MultipleEmailAddressMaximumLength)
                    {
                        string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_EmailCC_OverMaxLength"),
                            MultipleEmailAddressMaximumLength);

                        brokenRules.Add(new BrokenRule(targetEntity, ccTarget, errorMessage));
                    }
                }

                if (String.IsNullOrEmpty(deliveryDefinition.EmailSender))
                {
                    string fromTarget = useProvidedTarget ? errorTargetProperty : "EmailSender";
                    brokenRules.Add(new BrokenRule(targetEntity, fromTarget, "DeliveryDefinition_EmailSender_RequiredField"));                    
                }
                else
                {
                    // Sender allows a single address, so any comma makes the helper return just
                    // the too-many-addresses rule.
                    List<BrokenRule> addressValidationRules = ValidateEmailAddress(deliveryDefinition.EmailSender);
                    string fromTarget = useProvidedTarget ? errorTargetProperty : "EmailSender";

                    if (addressValidationRules.Count > 0)
                    {
                        // Only the first rule is inspected; in the too-many case the helper
                        // returns exactly one rule, and in the format case any failure gives one
                        // InvalidFormat rule however many addresses failed.
                        if (addressValidationRules[0].MessageOrMessageID == _tooManyAddresses)
                        {
                            brokenRules.Add(new BrokenRule(targetEntity, fromTarget, "DeliveryDefinition_EmailSender_SingleAddress"));
                        }
                        else
                        {
                            brokenRules.Add(new BrokenRule(targetEntity, fromTarget, "DeliveryDefinition_EmailSender_InvalidFormat"));
                        }
                    }

                    if (deliveryDefinition.EmailSender.Length > SingleEmailAddressMaximumLength)
                    {
                        string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_EmailSender_OverMaxLength"),
                            SingleEmailAddressMaximumLength);

                        brokenRules.Add(new BrokenRule(targetEntity, fromTarget, errorMessage));
                    }
                }

                // Reply-to is optional and, like the sender, limited to one address of at most 254
                // characters.
                if (!String.IsNullOrEmpty(deliveryDefinition.EmailReplyTo))
                {
                    List<BrokenRule> addressValidationRules = ValidateEmailAddress(deliveryDefinition.EmailReplyTo);
                    string replyTarget = useProvidedTarget ? errorTargetProperty : "EmailReplyTo";

                    if (addressValidationRules.Count > 0)
                    {
                        if (addressValidationRules[0].MessageOrMessageID == _tooManyAddresses)
                        {
                            brokenRules.Add(new BrokenRule(targetEntity, replyTarget, "DeliveryDefinition_EmailReplyTo_SingleAddress"));
                        }
                        else
                        {
                            brokenRules.Add(new BrokenRule(targetEntity, replyTarget, "DeliveryDefinition_EmailReplyTo_InvalidFormat"));
                        }
                    }

                    if (deliveryDefinition.EmailReplyTo.Length > SingleEmailAddressMaximumLength)
                    {
                        string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_EmailReplyTo_OverMaxLength"),
                            SingleEmailAddressMaximumLength);

                        brokenRules.Add(new BrokenRule(targetEntity, replyTarget, errorMessage));
                    }
                }
            }

            // Checked for every attachment, including those attached to a previous email, with the
            // same message key as the file-target check.
            if (deliveryDefinition.TargetType == TargetType.EmailAttach && String.IsNullOrEmpty(deliveryDefinition.FileName))
            {
                string fileNameTarget = useProvidedTarget ? errorTargetProperty : "FileName";
                brokenRules.Add(new BrokenRule(targetEntity, fileNameTarget, "DeliveryDefinition_FileName_RequiredField"));
            }

            return brokenRules;
        }

        /// <summary>
        /// Parses the AdditionalAttachments XML and checks each entry in turn: a blank path,
        /// invalid path characters, then the directory and file-name split. One entry yields at
        /// most one rule, and any number of entries may fail.
        /// </summary>
        public static List<BrokenRule> ValidateAdditionalAttachments(BaseEntity targetEntity, DeliveryDefinition deliveryDefinition, string errorTargetProperty)
        {
            var brokenRules = new List<BrokenRule>();

            if (!String.IsNullOrEmpty(deliveryDefinition.AdditionalAttachments))
            {
                string rulesTarget = String.IsNullOrWhiteSpace(errorTargetProperty) ? "AdditionalAttachments" : errorTargetProperty;

                List<AdditionalAttachment> additionalAttachments = DeliveryDefinition.AdditionalAttachmentsFromXml(deliveryDefinition.AdditionalAttachments);
                foreach (AdditionalAttachment additionalAttachment in additionalAttachments)
                {
                    if (String.IsNullOrWhiteSpace(additionalAttachment.Path))
                    {
                        brokenRules.Add(new BrokenRule(targetEntity, rulesTarget, "DeliveryDefinition_AdditionalAttachments_EmptyPathError"));
                    }
                    else if (additionalAttachment.Path.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                    {
                        string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_AdditionalAttachments_InvalidPathCharacterFormat"), additionalAttachment.Path);
                        brokenRules.Add(new BrokenRule(targetEntity, rulesTarget, errorMessage));
                    }
                    else
                    {
                        const Char widlCardDirectory = '*';
                        const Char wildCardFile = '?';
                        Char[] wildCardChars = new Char[] { widlCardDirectory, wildCardFile };

                        // GetDirectoryName returns empty text for a bare name such as "report.pdf"
                        // and null for a root such as "C:\"; both take the no-directory branch.
                        string dirString = Path.GetDirectoryName(additionalAttachment.Path);
                        string filename = Path.GetFileName(additionalAttachment.Path);
                        if (String.IsNullOrWhiteSpace(dirString))
                        {
                            // A path without a directory is accepted only when its file name
                            // contains a symbol, for example "%AttachmentPath%", whose resolved
                            // value may supply the directory; "report.pdf" alone is rejected.
                            if (String.IsNullOrWhiteSpace(filename) || !HasSymbols(filename))
                            {
                                string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_AdditionalAttachments_EmptyDirectoryFormat"), additionalAttachment.Path);
                                brokenRules.Add(new BrokenRule(targetEntity, rulesTarget, errorMessage));
                            }
                        }
                        else if (dirString.IndexOfAny(wildCardChars) != -1)
                        {
                            string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_AdditionalAttachments_InvalidPathCharacterFormat"), dirString);
                            brokenRules.Add(new BrokenRule(targetEntity, rulesTarget, errorMessage));
                        }
                        else if (String.IsNullOrWhiteSpace(filename) && !additionalAttachment.PromptForAttachments)
                        {
                            string errorMessage = string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_AdditionalAttachments_EmptyFileFormat"), additionalAttachment.Path);
                            brokenRules.Add(new BrokenRule(targetEntity, rulesTarget, errorMessage));
                        }
                    }
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Returns null rather than an empty list, and Validate does not call it.
        /// </summary>
        public static List<BrokenRule> ValidateEtpTarget(BaseEntity targetEntity, DeliveryDefinition deliveryDefinition, string errorTargetProperty)
        {
            // For ETP delivery target type there is nothing to validate.
            return null;
        }

        #endregion

        /// <summary>
        /// For an Inherit target the decision is taken from inheritDeliveryDef; that argument is
        /// only read in that case, so it may be null for any other target type.
        /// </summary>
        public static bool IsEmailDeliveryTarget(DeliveryDefinition deliveryDef, DeliveryDefinition inheritDeliveryDef)
        {
            return (deliveryDef.TargetType == TargetType.Inherit) 
                    ? (inheritDeliveryDef.TargetType == TargetType.EmailAttach || inheritDeliveryDef.TargetType == TargetType.EmailBody)
                    : (deliveryDef.TargetType == TargetType.EmailAttach || deliveryDef.TargetType == TargetType.EmailBody);
        }

        /// <summary>
        /// Printer text comes from resource strings except for a specific printer, which shows
        /// PrinterName, and a logical printer, which shows its Name or empty text when none is
        /// loaded. A null selection type and the Windows default both fall to the default-printer
        /// text at the end.
        /// </summary>
        private static string GetPrinterDisplayText(DeliveryDefinition deliveryDefinition)
        {
            string rescKey;

            if (deliveryDefinition.PrinterSelectionType != null) // Specific printer configured on the delivery target
            {
                switch (deliveryDefinition.PrinterSelectionType)
                {
                    case PrinterSelectionType.UseTheWindowsDefaultPrinter:
                        break;

                    case PrinterSelectionType.UseASpecificPrinter:
                        return deliveryDefinition.PrinterName;

                    case PrinterSelectionType.UseASpecificLogicalPrinter:
                        return deliveryDefinition.OutputLogicalPrinter != null ? deliveryDefinition.OutputLogicalPrinter.Name : String.Empty;

                    case PrinterSelectionType.AnyPrinterThatSupports:
                        // The condition texts are appended with no separator added here, so any
                        // spacing must come from the resource strings. Example: colour true,
                        // double-sided false and a page size set give conditions text + colour
                        // text + page size text with its DisplayName.
                        rescKey = GetResourceString(PrinterMatchedConditionsId);
                        if (deliveryDefinition.PrinterRequireColour != null)
                        {
                            // Each requirement is nullable; null and false both leave its text
                            // out.
                            if ((bool) deliveryDefinition.PrinterRequireColour)
                            {
                                rescKey += GetResourceString(ColourId);
                            }
                        }
                        if (deliveryDefinition.PrinterRequireDoubleSided != null)
                        {
                            if ((bool) deliveryDefinition.PrinterRequireDoubleSided)
                            {
                                rescKey += GetResourceString(DoubleSidedId);
                            }
                        }
                        if (deliveryDefinition.PrinterRequirePageSize != null)
                        {
                            rescKey += String.Format(System.Globalization.CultureInfo.InvariantCulture, GetResourceString(PaperSizeId), deliveryDefinition.PrinterRequirePageSize.DisplayName);
                        }

                        return rescKey;

                    case PrinterSelectionType.AnyPrinterThatMatches:
                        return String.Format(GetResourceString(PrinterMatchedPatternId), deliveryDefinition.PrinterName);

                    case PrinterSelectionType.PromptUserForPrinter:
                        return GetResourceString(PromptForPrinterId);
                }
            }

            //default
            return GetResourceString(WindowsDefaultPrinterId);
        }

        /// <summary>
        /// An attachment added to a previous email shows only the fixed "attach to previous" text.
        /// Otherwise the To text comes first, then CC when it is not blank, then for attachments
        /// the file name without its directory, each part separated by one space.
        /// </summary>
        private static string GetEmailDisplayText(DeliveryDefinition deliveryDefinition, bool asAttachment)
        {
            StringBuilder resultString = new StringBuilder();

            if (asAttachment && deliveryDefinition.AttachToPreviousEmail == true)
            {
                resultString.Append(GetResourceString("DeliveryDefinition_AttachToPrevious"));
            }
            else
            {
                // EmailTo is inserted as stored, so a null value leaves the To format's
                // placeholder empty and symbols appear unresolved.
                resultString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, GetResourceString(EmailToId), deliveryDefinition.EmailTo);

                if (!String.IsNullOrWhiteSpace(deliveryDefinition.EmailCC))
                {
                    resultString.Append(' ');
                    resultString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, GetResourceString(EmailCCId), deliveryDefinition.EmailCC);
                }

                if (asAttachment)
                {
                    resultString.Append(' ');
                    resultString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, GetResourceString(EmailAttachmentId), GetFileDisplayText(deliveryDefinition, false));
                }
            }

            return resultString.ToString();
        }

        /// <summary>
        /// Any exception from the lookup is swallowed and the key is returned, so display text
        /// degrades to identifiers instead of failing. The GetDisplayText overload with a runtime
        /// printer and the validation messages call ReportingResourceHelper directly and get no
        /// such fallback.
        /// </summary>
        private static string GetResourceString(string resKey)
        {
            try
            {
                return ReportingResourceHelper.GetResourceString(resKey);
            }
            catch (Exception)
            {
                // swallow any failure to look up the resource and fall back to the key itself.
            }

            return resKey;
        }

        /// <summary>
        /// Compares the settings shared by all file types, then the options specific to FileType.
        /// Html and Xlsx need only the shared fields, ETP compares PdfHorizontalMargin but not the
        /// vertical margin, and any other file type returns false even when every field is equal.
        /// </summary>
        private static bool CompareFileTargets(DeliveryDefinition definition1, DeliveryDefinition definition2)
        {
            if (definition1.FileType != definition2.FileType ||
                definition1.FileName != definition2.FileName ||
                definition1.FilePath != definition2.FilePath ||
                definition1.FileOpenWithType != definition2.FileOpenWithType ||
                definition1.FilePhysicalProgram != definition2.FilePhysicalProgram ||
                definition1.FileNameType != definition2.FileNameType ||
                definition1.FileExistsAction != definition2.FileExistsAction ||
                definition1.FileCommandLine != definition2.FileCommandLine ||
                definition1.FileCommandRunMode != definition2.FileCommandRunMode)
            {
                return false;
            }

            switch (definition1.FileType)
            {
                case FileType.Pdf:
                    if (definition1.PdfDocumentAuthor != definition2.PdfDocumentAuthor ||
                        definition1.PdfDocumentCreator != definition2.PdfDocumentCreator ||
                        definition1.ImageCompression != definition2.ImageCompression)
                    {
                        return false;
                    }
                    break;
                case FileType.Xml:
                    if (definition1.XmlFileExtension != definition2.XmlFileExtension)
                    {
                        return false;
                    }
                    break;
                case FileType.Csv:
                    if (definition1.CsvDelimiter != definition2.CsvDelimiter ||
                        definition1.CsvQuoteMode != definition2.CsvQuoteMode ||
                        definition1.FileExtension != definition2.FileExtension ||
                        definition1.CsvLineEnding != definition2.CsvLineEnding)
                    {
                        return false;
                    }
                    break;
                case FileType.Etp:
                    if (definition1.PdfHorizontalMargin != definition2.PdfHorizontalMargin)
                    {
                        return false;
                    }
                    break;
                case FileType.Html:
                    break;
                case FileType.Xlsx:
                    break;
                default:
                    return false;
            }

            return true;
        }
        /// <summary>
        /// AdditionalAttachments is compared as its raw XML string, so equivalent attachment lists
        /// written differently do not match.
        /// </summary>
        private static bool CompareEmailAddressing(DeliveryDefinition definition1, DeliveryDefinition definition2)
        {
            if (definition1.EmailCC != definition2.EmailCC ||
                definition1.EmailReplyTo != definition2.EmailReplyTo ||
                definition1.EmailSender != definition2.EmailSender ||
                definition1.EmailSubject != definition2.EmailSubject ||
                definition1.EmailAllowSubjectEdit != definition2.EmailAllowSubjectEdit ||
                definition1.EmailTo != definition2.EmailTo ||
                definition1.AdditionalAttachments != definition2.AdditionalAttachments ||
                definition1.EmailSizeLimit != definition2.EmailSizeLimit)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the entity as both the rule target and the definition, with no override
        /// property, so each rule names its own field. An entity that is not a DeliveryDefinition
        /// becomes null after the cast and makes Validate throw NullReferenceException when it
        /// reads TargetType.
        /// </summary>
        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            DeliveryDefinition deliveryDefinition = entity as DeliveryDefinition;
            var deliveryTargetRules = Validate(deliveryDefinition, deliveryDefinition, null);
            if (deliveryTargetRules != null)
            {
                brokenRules.AddRange(deliveryTargetRules);
            }
            return brokenRules;
        }

        /// <summary>
        /// Single-address mode: any comma produces the too-many-addresses rule without a format
        /// check.
        /// </summary>
        private static List<BrokenRule> ValidateEmailAddress(string emailAddress)
        {
            return DoValidateEmailAddressString(emailAddress, false);
        }
        private static List<BrokenRule> ValidateEmailAddresses(string emailAddresses)
        {
            return DoValidateEmailAddressString(emailAddresses, true);
        }

        /// <summary>
        /// Splits on ',' only, so semicolon-separated text is checked as one address. The input
        /// must be non-null; callers test IsNullOrEmpty first. Returns an empty list when every
        /// entry passes.
        /// </summary>
        private static List<BrokenRule> DoValidateEmailAddressString(string emailAddresses, bool allowMultiple)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            string[] addresses = emailAddresses.Split(',');

            if (addresses.Length > 1 && !allowMultiple)
            {
                brokenRules.Add(new BrokenRule(_tooManyAddresses, (IEnumerable<string>)null, (Exception)null));
                
                return brokenRules;
            }

            var emailRule = new PropertyTypeRule();
            emailRule.Type = PropertyTypeRule.PropertyType.EmailAddress;

            EmailSymbolMapping symbolMapping = new EmailSymbolMapping();
            foreach (var addressString in addresses)
            {
                string address = addressString.Trim();

                // An entry that both starts and ends with '%', such as "%Recipient%", is taken to
                // be wholly supplied by a symbol and skipped, since its resolved value cannot be
                // checked here.
                if (address.StartsWith("%") && address.EndsWith("%"))
                {
                    continue;
                }

                // Remaining embedded symbols are replaced using EmailSymbolMapping, so only the
                // literal parts of a partly symbolic address are checked for format.
                address = SymbolMapper.EvaluateSymbolString(address, symbolMapping, '%');

                // The rule returns null for a valid address; messages for failures are produced
                // under CurrentUICulture.
                BrokenRule brokenRule = emailRule.Validate(address, System.Globalization.CultureInfo.CurrentUICulture);

                if (brokenRule != null)
                {
                    brokenRules.Add(brokenRule);
                }
            }

            return brokenRules;
        }
    }
}
