/*
 * Sets up a collation processor for packaged schemes that runs without user interaction and does
 * not re-prompt for command input on each process. Collation failures become exceptions whose text
 * comes from a resource lookup, and command settings initialisation does nothing. Delivery targets
 * are ordered by a nested comparer. It ranks targets by target type first and, only for file
 * targets, by a fixed chain of file settings.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    public class EngineCollationProcessor : CollationProcessor<PackagedScheme, PackagedOutputReport,
        PackagedDeliveryTarget, EngineCollationFlowNode, EngineNodeModifier>
    {
        protected override bool IsInteractionAllowed { get { return false; } }

        protected override bool RepromptCommandInputForEachProcess { get { return false; } }

        /// <summary>
        /// Hands the base class a delegate to FailProcessing, so any failure it reports stops
        /// processing by throwing rather than returning.
        /// </summary>
        protected override Action<string> FailCollationMethod { get { return FailProcessing; } }

        protected override IComparer<PackagedDeliveryTarget> DeliveryComparer
        {
            get { return PackagedDeliveryTargetComparer.Instance; }
        }

        protected override CommandSettingsInitialiser SettingsInitialiser { get { return InitialiseCommandSettings; } }

        private static void FailProcessing(string errorMessageKey)
        {
            // The key is turned into readable text through the resource helper before it is
            // wrapped in the generic exception message.
            throw new Exception(string.Format("Collation processing failed: {0}",
                EngineResourceHelper.GetResourceString(errorMessageKey)));
        }

        /// <summary>
        /// Ignores all three arguments and returns an empty string.
        /// </summary>
        private static string InitialiseCommandSettings(Guid instanceId, ProcessingCommand command, object settings)
        {
            // Nothing to do for the present
            return string.Empty;
        }

        #region Nested Types

        /// <summary>
        /// Two targets compare as zero when their type matches and, for file targets, every
        /// compared file setting matches.
        /// </summary>
        internal class PackagedDeliveryTargetComparer : IComparer<PackagedDeliveryTarget>
        {
            private PackagedDeliveryTargetComparer() { }

            private static PackagedDeliveryTargetComparer _instance;
            internal static PackagedDeliveryTargetComparer Instance
            {
                get
                {
                    // The instance is created lazily on first access and reused afterwards.
                    if (_instance == null)
                    {
                        _instance = new PackagedDeliveryTargetComparer();
                    }
                    return _instance;
                }
            }

            public static int CompareTo(PackagedDeliveryTarget lhs, PackagedDeliveryTarget rhs)
            {
                int diff = lhs.TargetType.CompareTo(rhs.TargetType);

                // Printer, email and any other non-file types stop at the type comparison, so two
                // targets of one of those types always compare as equal.
                if (diff == 0)
                {
                    switch (lhs.TargetType)
                    {
                        case TargetType.Printer:
                            // Printer targets use no configuration settings, and are the same
                            break;
                        case TargetType.File:
                            diff = CompareFileConfiguration(lhs, rhs);
                            break;
                        case TargetType.EmailAttach:
                        case TargetType.EmailBody:
                        default:
                            break;
                    }
                }

                return diff;
            }

            public int Compare(PackagedDeliveryTarget lhs, PackagedDeliveryTarget rhs)
            {
                return CompareTo(lhs, rhs);
            }

            private static int CompareFileConfiguration(PackagedDeliveryTarget lhs, PackagedDeliveryTarget rhs)
            {
                // The chain runs in this order: name, name type, file type, path, then extension.
                // The first difference found is returned; for example, equal names with lhs
                // FileNameType null and rhs set give -1.
                int diff = CompareStringProperties(lhs.FileName, rhs.FileName);
                if (diff == 0
                    && CompareNullable(lhs.FileNameType, rhs.FileNameType, out diff)
                    && CompareNullable(lhs.FileType, rhs.FileType, out diff))
                {
                    diff = CompareStringProperties(lhs.FilePath, rhs.FilePath);
                    if (diff == 0)
                    {
                        // Reaching here means both FileType values are equal, so checking lhs
                        // alone is enough. Only Csv and Xml compare an extension, each using its
                        // own property; other file types stay at zero.
                        if (lhs.FileType.HasValue)
                        {
                            switch(lhs.FileType.Value)
                            {
                                case FileType.Csv:
                                    diff = CompareStringProperties(lhs.FileExtension, rhs.FileExtension);
                                    break;
                                case FileType.Xml:
                                    diff = CompareStringProperties(lhs.XmlFileExtension, rhs.XmlFileExtension);
                                    break;
                            }
                        }
                    }
                }

                return diff;
            }

            private static int CompareStringProperties(string lhs, string rhs)
            {
                bool lhsIsEmpty = string.IsNullOrWhiteSpace(lhs);
                bool rhsIsEmpty = string.IsNullOrWhiteSpace(rhs);
                // Null, empty and whitespace-only strings all count as empty and sort before any
                // non-empty string. For example, "" against "a" gives -1 and "  " against null
                // gives 0.
                if (lhsIsEmpty != rhsIsEmpty)
                {
                    return lhsIsEmpty ? -1 : 1;
                }

                // Two non-empty strings are compared ordinally, so case and culture rules do not
                // apply.
                return lhsIsEmpty ? 0 : string.CompareOrdinal(lhs, rhs);
            }

            /// <summary>
            /// A missing value sorts before a present one. The method returns true only when the
            /// values are equal, which lets the caller move on to the next property.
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
        }

        #endregion
    }
}
