/*
 * Orders delivery definitions by target type and then by only those settings that matter for that
 * target, so definitions that would deliver the same way compare as 0. Compare forwards to the
 * static CompareTo with the two flags fixed at construction, and CompareTo picks a per-target
 * helper. Each helper chains field comparisons in a fixed order where the first nonzero result
 * wins. The chains are built on CompareStringProperties, which treats blank strings as missing,
 * and CompareNullable, which sorts a missing value first. compareTopLevel widens file and e-mail
 * attachment comparisons, and mergePrintSettings drops printer settings from printer comparisons.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Delivery Definition Comparer.
    /// </summary>
    public sealed class DeliveryDefinitionComparer<TDeliveryDefinition> : IComparer<TDeliveryDefinition> where TDeliveryDefinition : IDeliveryDefinition
    {
        #region Fields

        /// <summary>
        /// When false, e-mail attachment targets are compared by file settings only, and file
        /// targets skip the path and open-with settings.
        /// </summary>
        private readonly bool _compareTopLevel;
        /// <summary>
        /// When true, the printer settings strings are ignored for printer targets.
        /// </summary>
        private readonly bool _mergePrintSettings;

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor for the comparer
        /// </summary>
        /// <param name="compareTopLevel">True to have the objects compared by their top level, and false to have the email attachments compared.</param>
        public DeliveryDefinitionComparer(bool compareTopLevel, bool mergePrintSettings)
        {
            _compareTopLevel = compareTopLevel;
            _mergePrintSettings = mergePrintSettings;
        }

        /// <summary>
        /// A null definition sorts before a non-null one, and two nulls are equal. For matching
        /// target types that have no case in the switch, diff stays 0, so such definitions compare
        /// equal on target type alone.
        /// </summary>
        public static int CompareTo(TDeliveryDefinition lhs, TDeliveryDefinition rhs, bool compareTopLevel, bool mergePrintSettings)
        {
            int diff;
            if (lhs == null && rhs == null)
            {
                diff = 0;
            }
            else if (lhs == null)
            {
                diff = -1;
            }
            else if (rhs == null)
            {
                diff = 1;
            }
            else
            {
                diff = lhs.TargetType.CompareTo(rhs.TargetType);
                if (diff == 0)
                {
                    switch (lhs.TargetType)
                    {
                        case TargetType.Printer:
                            diff = ComparePrinterConfiguration(lhs, rhs, mergePrintSettings);
                            break;
                        case TargetType.File:
                            diff = CompareFileConfiguration(lhs, rhs, compareTopLevel);
                            break;
                        case TargetType.EmailAttach:
                            // At top level an attachment is compared as an e-mail; otherwise only
                            // its file name, name type, file type and extension decide, as for a
                            // file without path or open-with settings.
                            if (compareTopLevel)
                            {
                                diff = CompareEmailConfiguration(lhs, rhs);
                            }
                            else
                            {
                                diff = CompareFileConfiguration(lhs, rhs, false);
                            }
                            break;
                        case TargetType.EmailBody:
                            diff = CompareEmailConfiguration(lhs, rhs);
                            break;
                    }
                }
            }

            return diff;
        }

        #endregion

        #region IComparer<TPrintConfiguration> Members

        public int Compare(TDeliveryDefinition lhs, TDeliveryDefinition rhs)
        {
            return CompareTo(lhs, rhs, _compareTopLevel, _mergePrintSettings);
        }

        #endregion

        #region ToString

        /// <summary>
        /// The text reflects only compareTopLevel, so two comparers that differ only in
        /// mergePrintSettings show the same text.
        /// </summary>
        public override string ToString()
        {
            if (_compareTopLevel)
            {
                return @"Compare By Output Target";
            }

            return @"Compare E-mail Attachments";
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the selection-type difference when the types differ. When both selection types
        /// are missing, the switch is skipped and only the printer settings can differ.
        /// </summary>
        private static int ComparePrinterConfiguration(TDeliveryDefinition lhs, TDeliveryDefinition rhs, bool mergePrintSettings)
        {
            int diff;
            // Problem if can't compare PrinterSelectionType
            if (CompareNullable(lhs.PrinterSelectionType, rhs.PrinterSelectionType, out diff))
            {
                if (lhs.PrinterSelectionType.HasValue)
                {
                    switch (lhs.PrinterSelectionType.Value)
                    {
                        // The default printer and a prompted printer carry no further fields to
                        // compare.
                        case PrinterSelectionType.UseTheWindowsDefaultPrinter:
                        case PrinterSelectionType.PromptUserForPrinter:
                            break;
                        case PrinterSelectionType.UseASpecificPrinter:
                        case PrinterSelectionType.AnyPrinterThatMatches:
                            diff = CompareStringProperties(lhs.PrinterName, rhs.PrinterName);
                            break;
                        case PrinterSelectionType.AnyPrinterThatSupports:
                            // The three requirements are checked in order, and the first one that
                            // differs supplies diff; if all three tie, diff is 0.
                            if (!CompareNullable(lhs.PrinterRequireColour, rhs.PrinterRequireColour, out diff) ||
                                !CompareNullable(lhs.PrinterRequireDoubleSided, rhs.PrinterRequireDoubleSided, out diff) ||
                                !CompareNullable(lhs.PrinterRequirePageSizeId, rhs.PrinterRequirePageSizeId, out diff))
                            {
                                break;
                            }
                            diff = 0;
                            break;
                        case PrinterSelectionType.UseASpecificLogicalPrinter:
                            // diff already holds 0 when the ids match and holds the id difference
                            // otherwise.
                            if (CompareNullable(lhs.OutputLogicalPrinterId, rhs.OutputLogicalPrinterId, out diff))
                            {
                                diff = 0;
                            }
                            break;
                    }
                }

                // Print Settings are only compared if not forcing this report drop prompt and can't merge them.
                if (!mergePrintSettings && diff == 0)
                {
                    // Blank and missing settings count as equal here, so an empty string against
                    // null does not produce a difference.
                    diff = CompareStringProperties(lhs.PrinterSettings, rhs.PrinterSettings);
                }
            }

            return diff;
        }

        /// <summary>
        /// File name, file name type and file type are always compared in that order. The extension
        /// check at the end runs whether or not compareTopLevel is set, but only when every earlier
        /// comparison tied.
        /// </summary>
        private static int CompareFileConfiguration(TDeliveryDefinition lhs, TDeliveryDefinition rhs, bool compareTopLevel)
        {
            var diff = CompareStringProperties(lhs.FileName, rhs.FileName);
            // Each CompareNullable writes its result into diff, so when FileNameType or FileType
            // differ, that difference is what gets returned.
            if (diff == 0 && CompareNullable(lhs.FileNameType, rhs.FileNameType, out diff) && CompareNullable(lhs.FileType, rhs.FileType, out diff))
            {
                if (compareTopLevel)
                {
                    diff = CompareStringProperties(lhs.FilePath, rhs.FilePath);
                    // The path and the open-with type must match before any open-with-specific
                    // field is examined.
                    if (diff == 0 && CompareNullable(lhs.FileOpenWithType, rhs.FileOpenWithType, out diff))
                    {
                        // Yes these can be null
                        if (lhs.FileOpenWithType.HasValue)
                        {
                            switch (lhs.FileOpenWithType.Value)
                            {
                                case FileOpenWithType.Nothing:
                                case FileOpenWithType.AssociatedProgram:
                                    // nothing more compare and continue.
                                    break;
                                case FileOpenWithType.PhysicalProgram:
                                    diff = CompareStringProperties(lhs.FilePhysicalProgram, rhs.FilePhysicalProgram);
                                    break;
                                case FileOpenWithType.LogicalProgram:
                                    // The boolean result is not needed here because the out value
                                    // is itself the result.
                                    CompareNullable(lhs.OutputLogicalProgramId, rhs.OutputLogicalProgramId, out diff);
                                    break;
                                default:
                                    // Unknown...just skip
                                    break;
                            }

                            if (diff == 0)
                            {
                                // Any open-with type other than Nothing, including one not listed
                                // above, also compares the command line and then the run mode.
                                if (lhs.FileOpenWithType.Value != FileOpenWithType.Nothing)
                                {
                                    diff = CompareStringProperties(lhs.FileCommandLine, rhs.FileCommandLine);
                                    if (diff == 0)
                                    {
                                        diff = lhs.FileCommandRunMode.CompareTo(rhs.FileCommandRunMode);
                                    }
                                }
                            }
                        }
                    }
                }

                if (diff == 0)
                {
                    if (lhs.FileType.HasValue)
                    {
                        // Only Csv and Xml have extensions compared, each from its own property;
                        // other file types keep the earlier result.
                        switch (lhs.FileType.Value)
                        {
                            case FileType.Csv:
                                // NOTE: The other type (XmlFileExtension) is only used in the GUI so old code.
                                diff = CompareStringProperties(lhs.FileExtension, rhs.FileExtension);
                                break;
                            case FileType.Xml:
                                // NOTE: The other type (FileExtension) is only used in the GUI so old code.
                                diff = CompareStringProperties(lhs.XmlFileExtension, rhs.XmlFileExtension);
                                break;
                        }
                    }
                }
            }

            return diff;
        }

        /// <summary>
        /// Recipients, CC, sender, reply-to, subject, the attach-to-previous flag and the size
        /// limit are compared in that order, and the first difference decides. The message body is
        /// compared only for EmailAttach targets once all of these tie; for EmailBody targets it is
        /// never checked.
        /// </summary>
        private static int CompareEmailConfiguration(TDeliveryDefinition lhs, TDeliveryDefinition rhs)
        {
            int diff;
            if (IsEqualString(lhs.EmailTo, rhs.EmailTo, out diff) && IsEqualString(lhs.EmailCC, rhs.EmailCC, out diff) && IsEqualString(lhs.EmailSender, rhs.EmailSender, out diff) &&
                IsEqualString(lhs.EmailReplyTo, rhs.EmailReplyTo, out diff) && IsEqualString(lhs.EmailSubject, rhs.EmailSubject, out diff) && IsEqual(lhs.AttachToPreviousEmail, rhs.AttachToPreviousEmail, out diff) &&
                IsEqual(lhs.EmailSizeLimit, rhs.EmailSizeLimit, out diff) && lhs.TargetType == TargetType.EmailAttach)
            {
                // Only compare the body if we are sending email.
                diff = CompareStringProperties(lhs.EmailMessageBody, rhs.EmailMessageBody);
            }

            return diff;
        }

        /// <summary>
        /// Wraps CompareStringProperties so comparisons can be chained with &amp;&amp; while the
        /// deciding value stays in diff.
        /// </summary>
        private static bool IsEqualString(string lhs, string rhs, out int diff)
        {
            diff = CompareStringProperties(lhs, rhs);
            return diff == 0;
        }

        /// <summary>
        /// The same chaining helper for any IComparable&lt;T&gt; value.
        /// </summary>
        private static bool IsEqual<T>(T lhs, T rhs, out int diff) where T : IComparable<T>
        {
            diff = lhs.CompareTo(rhs);
            return diff == 0;
        }

        /// <summary>
        /// Blank means null, empty or whitespace only. A blank string sorts before a non-blank one
        /// and two blanks are equal, e.g. null against a space-only string gives 0 and null against
        /// "a" gives -1. Otherwise an ordinal comparison is used, so "B" sorts before "a", and only
        /// the sign of the result matters.
        /// </summary>
        private static int CompareStringProperties(string lhs, string rhs)
        {
            // See if either string is missing
            var isLhsEmpty = String.IsNullOrWhiteSpace(lhs);
            var isRhsEmpty = String.IsNullOrWhiteSpace(rhs);

            if (isLhsEmpty == isRhsEmpty)
            {
                // Either both are missing and equal so 0 diff or both are there so compare them.
                return isLhsEmpty ? 0 : String.CompareOrdinal(lhs, rhs);
            }

            // One is null return 1 and -1 accordingly.
            return isLhsEmpty ? -1 : 1;
        }

        /// <summary>
        /// A missing value sorts first: null against 3 gives -1, 3 against null gives 1, and two
        /// nulls give 0. Returns true only when diff is 0, which lets callers move on to the next
        /// field.
        /// </summary>
        private static bool CompareNullable<T>(T? lhs, T? rhs, out int diff) where T : struct, IComparable
        {
            if (lhs.HasValue)
            {
                diff = rhs.HasValue ? lhs.Value.CompareTo(rhs.Value) : 1;
            }
            else
            {
                diff = rhs.HasValue ? -1 : 0;
            }

            return diff == 0;
        }

        #endregion
    }
}
