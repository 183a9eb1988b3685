using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Helper methods for working with delivery definitions
    /// </summary>
    public static class DeliveryDefinitionHelper
    {
        /// <summary>
        /// Gets the  effective delivery definition for an output report
        /// </summary>
        /// <typeparam name="TScheme"></typeparam>
        /// <typeparam name="TOutputReport"></typeparam>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="scheme"></param>
        /// <param name="outputReport"></param>
        /// <returns></returns>
        public static TDeliveryDefinition GetRuntimeDeliveryDefinition<TScheme,
            TOutputReport,
            TDeliveryDefinition>(TScheme scheme,
            TOutputReport outputReport)
            where TScheme : class, IOutputScheme<TOutputReport, TDeliveryDefinition>
            where TOutputReport : class, IOutputReport<TDeliveryDefinition>
            where TDeliveryDefinition : class, IDeliveryDefinition
        {
            // The inherited flag is discarded for callers that only need the definition.
            bool wasInherited;
            return GetRuntimeDeliveryDefinition<TScheme, TOutputReport, TDeliveryDefinition>(scheme, outputReport, out wasInherited);
        }

        /// <summary>
        /// Gets the  effective delivery definition for an output report.
        /// </summary>
        /// <typeparam name="TScheme"></typeparam>
        /// <typeparam name="TOutputReport"></typeparam>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="scheme"></param>
        /// <param name="outputReportId"></param>
        /// <param name="wasInherited"></param>
        /// <returns></returns>
        public static TDeliveryDefinition GetRuntimeDeliveryDefinition<TScheme,
            TOutputReport,
            TDeliveryDefinition>(TScheme scheme,
            Guid outputReportId,
            out bool wasInherited)
            where TScheme : class, IOutputScheme<TOutputReport, TDeliveryDefinition>
            where TOutputReport : class, IOutputReport<TDeliveryDefinition>
            where TDeliveryDefinition : class, IDeliveryDefinition
        {
            TOutputReport report;
            // If the id is not found, no definition is returned and wasInherited is false.
            if (!scheme.TryGetOutputReportById(outputReportId, out report) || report == null)
            {
                wasInherited = false;
                return default(TDeliveryDefinition);
            }
            return GetRuntimeDeliveryDefinition<TScheme, TOutputReport, TDeliveryDefinition>(scheme, report, out wasInherited);
        }

        /// <summary>
        /// Gets the effective delivery definition for an output report
        /// </summary>
        /// <typeparam name="TScheme"></typeparam>
        /// <typeparam name="TOutputReport"></typeparam>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="scheme"></param>
        /// <param name="outputReport"></param>
        /// <param name="wasInherited">is true when the delivery definition of the output report was <see cref="Constants.TargetType.Inherit"/></param>
        /// <returns></returns>
        public static TDeliveryDefinition GetRuntimeDeliveryDefinition<TScheme,
            TOutputReport,
            TDeliveryDefinition>(TScheme scheme,
            TOutputReport outputReport,
            out bool wasInherited)
            where TScheme : class, IOutputScheme<TOutputReport, TDeliveryDefinition>
            where TOutputReport : class, IOutputReport<TDeliveryDefinition>
            where TDeliveryDefinition : class, IDeliveryDefinition
        {
            TDeliveryDefinition runtimeDeliveryDef = default(TDeliveryDefinition);    // this is what we return
            // An override set on the output report takes precedence over its own definition, and
            // the same rule is applied again at scheme level below.
            if (outputReport.OverriddenDeliveryDefinition == null)
            {
                runtimeDeliveryDef = outputReport.DeliveryDefinition;
            }
            else
            {
                runtimeDeliveryDef = outputReport.OverriddenDeliveryDefinition;
            }
            // A missing definition and an explicit Inherit are treated the same: both fall back to
            // the scheme. The scheme's result is returned as found, even if it is itself null or
            // Inherit.
            if (runtimeDeliveryDef == null || runtimeDeliveryDef.TargetType == TargetType.Inherit)
            {
                wasInherited = true;
                if (scheme.OverriddenDeliveryDefinition == null)
                {
                    runtimeDeliveryDef = scheme.DeliveryDefinition;
                }
                else
                {
                    runtimeDeliveryDef = scheme.OverriddenDeliveryDefinition;
                }
            }
            else
            {
                wasInherited = false;
            }

            return runtimeDeliveryDef;
        }

        /// <summary>
        /// Determines whether the current or inherited delivery target represents email delivery
        /// </summary>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="deliveryDef">the current delivery definition</param>
        /// <param name="inheritDeliveryDef">the delivery definition from which any settings will be inherited</param>
        /// <returns></returns>
        public static bool IsEmailDeliveryTarget<TDeliveryDefinition>(TDeliveryDefinition deliveryDef,
            TDeliveryDefinition inheritDeliveryDef)
            where TDeliveryDefinition : class, IDeliveryDefinition
        {
            // Only one level of inheritance is checked. If inheritDeliveryDef is also Inherit,
            // this returns false.
            if (deliveryDef.TargetType == TargetType.Inherit)
            {
                return (inheritDeliveryDef.TargetType == TargetType.EmailAttach || inheritDeliveryDef.TargetType == TargetType.EmailBody);
            }
            else
            {
                return (deliveryDef.TargetType == TargetType.EmailAttach || deliveryDef.TargetType == TargetType.EmailBody);
            }
        }

        /// <summary>
        /// Determines if full pdf and external pages can be included
        /// </summary>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="deliveryDefinition"></param>
        /// <returns></returns>
        public static bool CanIncludeExternalPages<TDeliveryDefinition>(TDeliveryDefinition deliveryDefinition)
            where TDeliveryDefinition : class, IDeliveryDefinition
        {
            if (deliveryDefinition == null)
            {
                return false;
            }
            switch (deliveryDefinition.TargetType)
            {
                case TargetType.File:
                case TargetType.EmailAttach:
                    // A file or attachment qualifies only when its file type is set and is PDF. A
                    // null FileType counts as not PDF.
                    return deliveryDefinition.FileType.HasValue && deliveryDefinition.FileType.Value == FileType.Pdf;

                case TargetType.Printer:
                    // Printer output qualifies whatever the file type.
                    return true;

                case TargetType.EmailBody:
                case TargetType.Inherit:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Calculates the delivery fields to resolve in the <paramref name="deliveryDef"/> based on target type.
        /// </summary>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="deliveryDef">the <see cref="IDeliveryDefinition"/> to resolve</param>
        /// <returns></returns>
        public static DeliveryFieldSet CalculateFieldsToResolve<TDeliveryDefinition>(TDeliveryDefinition deliveryDef)
        where TDeliveryDefinition : class, IDeliveryDefinition
        {
            // Only fields that actually contain a symbol are flagged, so fields without symbols
            // are never rewritten during resolution.
            DeliveryFieldSet fieldsToResolve = DeliveryFieldSet.None;
            // if we are writing a file, always check the file name
            if (deliveryDef.TargetType == TargetType.File || deliveryDef.TargetType == TargetType.EmailAttach)
            {
                // check the filename, default or overridden
                if (HasSymbols(deliveryDef.FileName))
                {
                    fieldsToResolve |= DeliveryFieldSet.FileName;
                }
            }

            // for file delivery, check the path and command line
            if (deliveryDef.TargetType == TargetType.File)
            {
                // check the file path, default or overridden
                if (HasSymbols(deliveryDef.FilePath))
                {
                    fieldsToResolve |= DeliveryFieldSet.FilePath;
                }

                // check the command line, default or overridden
                if (HasSymbols(deliveryDef.FileCommandLine))
                {
                    fieldsToResolve |= DeliveryFieldSet.CommandLine;
                }
            }

            // for email delivery, check the email addresses, subject, body and additional attachments
            if (deliveryDef.TargetType == TargetType.EmailAttach || deliveryDef.TargetType == TargetType.EmailBody)
            {
                // check the email To, default or overridden
                if (HasSymbols(deliveryDef.EmailTo))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailTo;
                }

                // check the email Sender, default or overridden
                if (HasSymbols(deliveryDef.EmailSender))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailSender;
                }

                // check the email CC, default or overridden
                if (HasSymbols(deliveryDef.EmailCC))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailCC;
                }

                // check the email ReplyTo, default or overridden
                if (HasSymbols(deliveryDef.EmailReplyTo))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailReplyTo;
                }

                // check the email subject, default or overridden
                if (HasSymbols(deliveryDef.EmailSubject))
                {
                    fieldsToResolve |= DeliveryFieldSet.EmailSubject;
                }

                // check the attachments, default or overridden
                if (HasSymbols(deliveryDef.AdditionalAttachments))
                {
                    fieldsToResolve |= DeliveryFieldSet.AdditionalAttachments;
                }

                // only attach has a body to resolve
                if (deliveryDef.TargetType == TargetType.EmailAttach)
                {
                    if (HasSymbols(deliveryDef.EmailMessageBody))
                    {
                        fieldsToResolve |= DeliveryFieldSet.EmailMessageBody;
                    }
                }
            }

            return fieldsToResolve;
        }

        /// <summary>
        /// Returns true if the delivery property contains at least one symbol
        /// </summary>
        /// <param name="deliveryProperty"></param>
        /// <returns></returns>
        public static bool HasSymbols(string deliveryProperty)
        {
            // Null, empty and whitespace values never hold symbols.
            if (string.IsNullOrWhiteSpace(deliveryProperty))
            {
                return false;
            }
            // Delimiters pair from left to right, and an empty or blank pair is skipped. For
            // example, "50%% off" and "% %" give false, "%Name%" gives true, and "a%%b%X%" pairs
            // "%%" and then "%X%", so it is true. A lone trailing '%' ends the scan.
            int index = deliveryProperty.IndexOf('%');
            while (index >= 0)
            {
                int end = deliveryProperty.IndexOf('%', index + 1);
                if (end >= 0)
                {
                    string symbol = deliveryProperty.Substring(index + 1, end - index - 1);
                    if (!string.IsNullOrWhiteSpace(symbol))
                    {
                        return true;
                    }
                    // The search restarts after the closing '%', so a closing delimiter is never
                    // reused as the opening of the next pair.
                    index = deliveryProperty.IndexOf('%', end + 1);
                }
                else
                {
                    index = -1;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the symbols in the difinition fields listed
        /// </summary>
        /// <typeparam name="TOutputReport"></typeparam>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="resolvedDeliveryDef"></param>
        /// <param name="fieldsToResolve"></param>
        /// <param name="instruction"></param>
        /// <param name="outputReport"></param>
        /// <param name="runtimeReport"></param>
        /// <param name="monitorProgress">determines if we need to monitor progress</param>
        /// <param name="resolveRuntimeSymbols">determines if runtime symbols will be resolved if possible</param>
        /// <param name="runtimeSymbolValues">a list of <see cref="RuntimeSymbol"/> used to resolve symbols without a report and instruction</param>
        /// <returns></returns>
        public static DeliveryFieldSet ResolveSymbols<TOutputReport,
            TDeliveryDefinition>(
            TDeliveryDefinition resolvedDeliveryDef,
            DeliveryFieldSet fieldsToResolve,
            ReportInstruction instruction,
            TOutputReport outputReport,
            Report runtimeReport,
            bool monitorProgress,
            bool resolveRuntimeSymbols,
            Dictionary<string, RuntimeSymbol> runtimeSymbolValues)
            where TOutputReport : class, IOutputReport<TDeliveryDefinition>
            where TDeliveryDefinition : class, IDeliveryDefinition
        {
            DeliveryFieldSet resolvedFields = DeliveryFieldSet.None;
            // Without flagged fields no mapping is built and no progress task is started.
            if (fieldsToResolve == DeliveryFieldSet.None)
            {
                return resolvedFields;
            }
            // The monitor is null when progress is not monitored. The using statement accepts
            // null, and the mapping checks for it before reporting.
            using (IProgressMonitor monitor = monitorProgress ? ProgressHelper.BeginMonitoredTask(false, EngineResourceHelper.GetResourceString("DeliveryProcessor_ResolveSymbols_ProgressFormat"), GetReportNameAndComment(runtimeReport)) : null)
            {
                DeliverySymbolMapping<TOutputReport, TDeliveryDefinition> symbolMapping;
                // Without both a report and an instruction, only the supplied runtime symbols can
                // be used, and unknown symbols are not kept as literal text.
                if (runtimeReport == null || instruction == null)
                {
                    symbolMapping = new DeliverySymbolMapping<TOutputReport, TDeliveryDefinition>(runtimeSymbolValues);
                }
                else
                {
                    symbolMapping = new DeliverySymbolMapping<TOutputReport, TDeliveryDefinition>(instruction, outputReport, runtimeReport, monitor, resolveRuntimeSymbols);
                }
                resolvedFields = UpdateDeliveryFields(resolvedDeliveryDef, fieldsToResolve, symbolMapping);
            }
            // The returned set lists the fields that still contain symbols after resolution, not
            // the fields that were changed.
            return resolvedFields;
        }

        private static string GetReportNameAndComment(Report runtimeReport)
        {
            if (runtimeReport == null)
            {
                return string.Empty;
            }

            string reportNameAndComment = runtimeReport.Name;
            if (!string.IsNullOrWhiteSpace(runtimeReport.Comment))
            {
                // A comment is appended in brackets only when it is not blank, for example "Sales
                // [monthly]".
                reportNameAndComment = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", runtimeReport.Name, runtimeReport.Comment);
            }

            return reportNameAndComment;
        }

        /// <summary>
        /// Updates the fields listed
        /// </summary>
        /// <typeparam name="TOutputReport"></typeparam>
        /// <typeparam name="TDeliveryDefinition"></typeparam>
        /// <param name="deliveryDefinition"></param>
        /// <param name="fieldsToUpdate"></param>
        /// <param name="symbolMapping"></param>
        /// <returns></returns>
        public static DeliveryFieldSet UpdateDeliveryFields<TOutputReport,
            TDeliveryDefinition>(TDeliveryDefinition deliveryDefinition,
            DeliveryFieldSet fieldsToUpdate,
            DeliverySymbolMapping<TOutputReport, TDeliveryDefinition> symbolMapping
            )
            where TOutputReport : class, IOutputReport<TDeliveryDefinition>
            where TDeliveryDefinition : class, IDeliveryDefinition
        {
            // Each field sets SelectedFieldType before evaluation, so the symbol kinds allowed for
            // that field apply. All e-mail address fields share one permission set.
            DeliveryFieldSet resolvedFields = DeliveryFieldSet.None;

            // resolve file name
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.FileName))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.FileName;
                deliveryDefinition.FileName = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FileName, symbolMapping, '%');
                // A field is reported back only if symbols remain after evaluation, such as
                // symbols kept as literal text.
                if (HasSymbols(deliveryDefinition.FileName))
                {
                    resolvedFields |= DeliveryFieldSet.FileName;
                }
            }

            // resolve file path
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.FilePath))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.FilePath;
                deliveryDefinition.FilePath = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FilePath, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.FilePath))
                {
                    resolvedFields |= DeliveryFieldSet.FilePath;
                }
            }

            // resolve command line
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.CommandLine))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.CommandLine;
                deliveryDefinition.FileCommandLine = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FileCommandLine, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.FileCommandLine))
                {
                    resolvedFields |= DeliveryFieldSet.CommandLine;
                }
            }

            // resolve email to
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailTo))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
                deliveryDefinition.EmailTo = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailTo, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.EmailTo))
                {
                    resolvedFields |= DeliveryFieldSet.EmailTo;
                }
            }

            // resolve email sender
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailSender))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
                deliveryDefinition.EmailSender = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailSender, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.EmailSender))
                {
                    resolvedFields |= DeliveryFieldSet.EmailSender;
                }
            }

            // resolve email ReplyTo
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailReplyTo))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
                deliveryDefinition.EmailReplyTo = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailReplyTo, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.EmailReplyTo))
                {
                    resolvedFields |= DeliveryFieldSet.EmailReplyTo;
                }
            }

            // resolve email cc
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailCC))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
                deliveryDefinition.EmailCC = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailCC, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.EmailCC))
                {
                    resolvedFields |= DeliveryFieldSet.EmailCC;
                }
            }

            // resolve email subject
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailSubject))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.EmailSubject;
                deliveryDefinition.EmailSubject = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailSubject, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.EmailSubject))
                {
                    resolvedFields |= DeliveryFieldSet.EmailSubject;
                }
            }

            // resolve email message body
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailMessageBody))
            {
                symbolMapping.SelectedFieldType = DeliverySymbolField.EmailBody;
                deliveryDefinition.EmailMessageBody = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailMessageBody, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.EmailMessageBody))
                {
                    resolvedFields |= DeliveryFieldSet.EmailMessageBody;
                }
            }

            // resolve additional attachments
            if (fieldsToUpdate.HasFlag(DeliveryFieldSet.AdditionalAttachments))
            {
                // Additional attachments are file paths, so they resolve with FilePath
                // permissions, including UserFolder.
                symbolMapping.SelectedFieldType = DeliverySymbolField.FilePath;
                deliveryDefinition.AdditionalAttachments = SymbolMapper.EvaluateSymbolString(deliveryDefinition.AdditionalAttachments, symbolMapping, '%');
                if (HasSymbols(deliveryDefinition.AdditionalAttachments))
                {
                    resolvedFields |= DeliveryFieldSet.AdditionalAttachments;
                }
            }

            return resolvedFields;
        }
    }
}
