/*
 * Turns a flat list of output streams into output stream groups, each written out as one file, one
 * print job or one email. Groups whose target produces pages then have their page numbering
 * resolved. GroupOutputStreams first hooks email attachments onto the email that carries them. It
 * then buckets the file, printer and email streams by delivery definition, sorts each bucket by
 * execution sequence, and splits it by target type. GroupByFileOutput and BreakUpOutputStreams do
 * the file and printer splits, and each email body gets a group of its own. Every group is built
 * by reflection, so TOutputStreamGroup must have a constructor that takes the list of streams.
 */
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    public class PageNumbering<TOutputStream, TOutputStreamGroup, TDeliveryDefinition>
        where TOutputStream : IOutputStream<TOutputStream, TDeliveryDefinition>
        where TOutputStreamGroup : IOutputStreamGroup<TOutputStream, TDeliveryDefinition>
        where TDeliveryDefinition : IDeliveryDefinition
    {
        /// <summary>
        /// Streams whose target is neither File, Printer, EmailAttach nor EmailBody fall through
        /// the first switch and end up in no group.
        /// </summary>
        public static IList<TOutputStreamGroup> GroupOutputStreams(IList<TOutputStream> outputStreams, bool mergePrintSettings, bool raisePageChanged)
        {
            if (outputStreams == null)
                throw new ArgumentNullException("GroupOutputStreams: outputStreams should not be null.");

            var result = new List<TOutputStreamGroup>();

            // Holds the last email stream that can carry attachments. Attachments flagged to
            // attach to the previous email are added to its AttachedStreams.
            var prevBrowsableStream = default(TOutputStream);
            var fileOutputAndPrinterStreams = new List<TOutputStream>();
            var emailBrowseableStreams = new List<TOutputStream>();

            // File output of files generated concurrently can step on the toes of each other due to multi-threading so they need to be processed after PDFs have been generated.
            // The pages of emails are also output afterwards since multiple emails may be generated concurrently, and to avoid putting all attachments inside a selected email (after change in multi-threaded processing).
            foreach (var outputStream in outputStreams)
            {
                var deliveryDefinition = outputStream.OutputConfiguration;

                switch (deliveryDefinition.TargetType)
                {
                    case TargetType.File:
                    case TargetType.Printer:
                        fileOutputAndPrinterStreams.Add(outputStream);
                        break;

                    case TargetType.EmailAttach:
                    case TargetType.EmailBody:
                        if (deliveryDefinition.TargetType == TargetType.EmailAttach && outputStream.OutputConfiguration.AttachToPreviousEmail)
                        {
                            // An attachment seen before any email stream is held in the pending
                            // list. It is handed to the next email stream that appears.
                            if (prevBrowsableStream != null)
                                prevBrowsableStream.AttachedStreams.Add(outputStream);
                            else
                                emailBrowseableStreams.Add(outputStream);
                            break;
                        }

                        // An email body, or an attachment not tied to a previous email, becomes
                        // the new carrier. It takes over all pending attachments, replacing any
                        // AttachedStreams it already had.
                        var attachedStreams = new List<TOutputStream>(emailBrowseableStreams);
                        prevBrowsableStream = outputStream;
                        prevBrowsableStream.AttachedStreams = attachedStreams;
                        emailBrowseableStreams.Clear();
                        fileOutputAndPrinterStreams.Add(outputStream);
                        break;
                }
            }

            // Pending attachments left at the end had no email to go into, so processing stops
            // here.
            if (emailBrowseableStreams.Count > 0)
                throw new ProcessingAbortException(EngineResourceHelper.GetResourceString("CollationProcessor_NoEmailTargetDefined"));

            // Streams that compare equal on their top-level delivery definition land in the same
            // bucket. mergePrintSettings is passed through to the delivery definition comparer.
            IComparer<TOutputStream> compareOutputStreamsByDeliveryType = new CompareOutputStreamsByDeliveryType(mergePrintSettings);

            // Organize streams where each group will output as a single file.
            foreach (var outputStreamGroup in fileOutputAndPrinterStreams.GroupBy(compareOutputStreamsByDeliveryType))
            {
                if (outputStreamGroup.Length == 0)
                    continue;
                var sortedStreams = outputStreamGroup.EnsureSorted(CompareByExecutionSequence);
                // The first stream after sorting provides the target type that decides how the
                // whole bucket is split.
                var keyDeliveryDefinition = sortedStreams[0].OutputConfiguration;
                switch (keyDeliveryDefinition.TargetType)
                {
                    case TargetType.File:
                        result.AddRange(GroupByFileOutput(sortedStreams));
                        break;

                    case TargetType.EmailAttach:
                        // Email attachment output should all be grouped into one single file.
                        var emailAttachmentsGroup = CreateOutputStreamGroup(sortedStreams, false);
                        result.Add(emailAttachmentsGroup);
                        break;

                    case TargetType.Printer:
                        result.AddRange(BreakUpOutputStreams(sortedStreams));
                        break;

                    case TargetType.EmailBody:
                        // The one-item list is reused for each body, and a separate group is
                        // created per stream.
                        var emailGroup = new List<TOutputStream>(1);

                        foreach (var outputStream in sortedStreams)
                        {
                            // Email bodies should each be grouped as an email object of their own.
                            emailGroup.Add(outputStream);
                            var outputStreamGroup2 = CreateOutputStreamGroup(emailGroup, false);
                            result.Add(outputStreamGroup2);
                            emailGroup.Clear();
                        }
                        break;
                }
            }

            // Resolve page numbering for all output streams in each group.
            foreach (var outputStreamGroup in result)
            {
                // Only paged targets are renumbered; HTML, XML, CSV, XLSX and email bodies keep
                // their pages as they are.
                if ((IsPagedOutput(outputStreamGroup.KeyDeliveryDefinition)))
                    outputStreamGroup.ResolvePageNumbering(raisePageChanged);
            }

            return result;
        }

        /// <summary>
        /// Group output streams into output files based on their instructions and file exists action.
        /// For each group create the output stream which will be responsible for writing each page of 
        /// the stream to the output.
        /// </summary>
        public static IList<TOutputStreamGroup> GroupByFileOutput(IList<TOutputStream> streams)
        {
            if (streams == null)
                throw new ArgumentNullException("GroupByFileOutput: streams should not be null.");

            var result = new List<TOutputStreamGroup>();

            if (streams.Count > 0)
            {
                var outputStreamGroupStreams = new List<TOutputStream>();
                var firstOutputStream = true;

                foreach (var outputStream in streams)
                {
                    // A null FileExistsAction becomes the enum's default value.
                    var fileExistsAction = outputStream.OutputConfiguration.FileExistsAction.GetValueOrDefault();

                    // firstOutputStream changes only on inherited streams. The first inherited
                    // stream keeps its own action, and each later inherited stream is forced to
                    // append.
                    if (outputStream.IsDeliveryDefinitionInherited)
                    {
                        // First time around, it is a new file, after that, we should append to any new file we create, they are a part of the same report.
                        if (firstOutputStream)
                        {
                            firstOutputStream = false;
                        }
                        else
                        {
                            // In this case we do not want to stop if fileExistsAction is set to a different type when the delivery definition is inherited.
                            fileExistsAction = FileExistsAction.AppendTheNewData;
                        }
                    }

                    // A stream joins the current group only when it has an instruction, isn't told
                    // to start a new stream, and appends. Any other stream, including one with no
                    // instruction, closes the current group and opens a new one. For example, A
                    // (new), B (append), C (append, immediate), D (append) gives [A, B, C] and
                    // [D].
                    if (outputStream.Instruction != null && !outputStream.Instruction.StartNewOutputStream && fileExistsAction == FileExistsAction.AppendTheNewData)
                    {
                        // Append the new data.
                        outputStreamGroupStreams.Add(outputStream);
                    }
                    else
                    {
                        // Instructed to output to new file. Create new output stream group.
                        if (outputStreamGroupStreams.Count > 0)
                        {
                            result.Add(CreateOutputStreamGroup(outputStreamGroupStreams, true));
                            outputStreamGroupStreams.Clear();
                        }

                        outputStreamGroupStreams.Add(outputStream);
                    }

                    // Immediate output closes the group right after this stream, so the next
                    // stream always starts a fresh group.
                    if (outputStream.Instruction != null && outputStream.Instruction.IncludeInImmediateOutput && outputStream.Instruction.ImmediateOutputStream)
                    {
                        result.Add(CreateOutputStreamGroup(outputStreamGroupStreams, true));
                        outputStreamGroupStreams.Clear();
                    }
                }

                // Whatever is still collected when the loop ends becomes the last group.
                if (outputStreamGroupStreams.Count > 0)
                    result.Add(CreateOutputStreamGroup(outputStreamGroupStreams, true));
            }

            return result;
        }

        /// <summary>
        /// Determines whether the delivery definition produces paged output.
        /// </summary>
        public static bool IsPagedOutput(TDeliveryDefinition deliveryDefinition)
        {
            // A null definition counts as not paged, so GroupOutputStreams skips numbering for
            // that group.
            if (deliveryDefinition == null)
                return false;

            bool result;

            switch (deliveryDefinition.TargetType)
            {
                case TargetType.Printer:
                    result = true;
                    break;

                case TargetType.File:
                case TargetType.EmailAttach:
                    // A missing file type is treated as CSV, so it is not paged.
                    switch (deliveryDefinition.FileType ?? FileType.Csv)
                    {
                        case FileType.Pdf:
                        case FileType.Etp:
                        case FileType.Dxf:
                        case FileType.Autodesk:
                            result = true;
                            break;

                        // We output these types for each page of the browsable stream in the multipage ready file. Each page of the browseable should not be treated as a new page.
                        case FileType.Html:
                        case FileType.Xml:
                        case FileType.Csv:
                        case FileType.Xlsx:
                            result = false;
                            break;

                        default:
                            result = false;
                            break;
                    }
                    break;

                case TargetType.Inherit:
                case TargetType.EmailBody:
                default:
                    result = false;
                    break;
            }

            return result;
        }
        private static TOutputStreamGroup CreateOutputStreamGroup(IList<TOutputStream> streams, bool isSingleFileAttachment)
        {
            var type = typeof(TOutputStreamGroup);
            // Reflection passes the stream list as the only constructor argument;
            // isSingleFileAttachment is not handed to the group.
            var obj = type.Assembly.CreateInstance(type.FullName, false, System.Reflection.BindingFlags.CreateInstance, null, new object[] { streams }, null, null);
            return (TOutputStreamGroup)obj;
        }
        /// <summary>
        /// Break up the streams subject for printer output.
        /// </summary>
        private static IList<TOutputStreamGroup> BreakUpOutputStreams(IList<TOutputStream> streams)
        {
            var result = new List<TOutputStreamGroup>();

            if (streams.Count > 0)
            {
                var outputStreamGroupStreams = new List<TOutputStream>();

                foreach (var outputStream in streams)
                {
                    // For printers only StartNewOutputStream splits jobs. A stream with no
                    // instruction joins the current job, unlike in GroupByFileOutput.
                    if (outputStream.Instruction != null && outputStream.Instruction.StartNewOutputStream)
                    {
                        // Instructed to output to new printer job. Create new output stream group.
                        if (outputStreamGroupStreams.Count > 0)
                        {
                            result.Add(CreateOutputStreamGroup(outputStreamGroupStreams, true));
                            outputStreamGroupStreams.Clear();
                        }

                        outputStreamGroupStreams.Add(outputStream);
                    }
                    else
                    {
                        outputStreamGroupStreams.Add(outputStream);
                    }

                    // Immediate output ends the print job after this stream, in the same way as
                    // for files.
                    if (outputStream.Instruction != null && outputStream.Instruction.IncludeInImmediateOutput && outputStream.Instruction.ImmediateOutputStream)
                    {
                        result.Add(CreateOutputStreamGroup(outputStreamGroupStreams, true));
                        outputStreamGroupStreams.Clear();
                    }
                }

                if (outputStreamGroupStreams.Count > 0)
                    result.Add(CreateOutputStreamGroup(outputStreamGroupStreams, true));
            }

            return result;
        }
        private static bool IsFileOutput(TDeliveryDefinition deliveryDefinition)
        {
            if (deliveryDefinition == null)
                return false;

            switch (deliveryDefinition.TargetType)
            {
                case TargetType.File:
                case TargetType.EmailAttach:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Used as the bucketing key in GroupOutputStreams. Only the streams' delivery definitions
        /// are compared, never the streams themselves.
        /// </summary>
        private sealed class CompareOutputStreamsByDeliveryType : IComparer<TOutputStream>
        {
            public CompareOutputStreamsByDeliveryType(bool mergePrintSettings)
            {
                _compareDeliveryDefs = new DeliveryDefinitionComparer<TDeliveryDefinition>(compareTopLevel: true, mergePrintSettings: mergePrintSettings);
            }

            public int Compare(TOutputStream lhs, TOutputStream rhs)
            {
                return _compareDeliveryDefs.Compare(lhs.OutputConfiguration, rhs.OutputConfiguration);
            }

            private readonly IComparer<TDeliveryDefinition> _compareDeliveryDefs;
        }

        public static readonly IComparer<TOutputStream> CompareByEmailAttachment = new CompareEmailAttachmentStreams();
        public static readonly IComparer<TOutputStream> CompareByExecutionSequence = new CompareByDeliverySequence();

        private sealed class CompareEmailAttachmentStreams : IComparer<TOutputStream>
        {
            /// <summary>
            /// Compares only the delivery definitions, with both comparer flags off.
            /// </summary>
            public int Compare(TOutputStream lhs, TOutputStream rhs) => DeliveryDefinitionComparer<TDeliveryDefinition>.CompareTo(lhs.OutputConfiguration, rhs.OutputConfiguration, false, false);
        }

        private sealed class CompareByDeliverySequence : IComparer<TOutputStream>
        {
            /// <summary>
            /// Streams outside immediate output are pushed back by this amount, so they sort after
            /// immediate ones. The order holds only while execution sequences stay below it.
            /// </summary>
            private const int _offset = 1000000;
            public int Compare(TOutputStream lhs, TOutputStream rhs)
            {
                // A null stream compares equal to anything, which leaves its position to the sort.
                if (lhs == null || rhs == null)
                    return 0;

                if (lhs.Instruction != null && rhs.Instruction != null)
                    return GetSequence(lhs).CompareTo(GetSequence(rhs));

                // Streams with an instruction sort before streams without one, and two streams
                // without one compare equal.
                if (lhs.Instruction != null)
                    return -1;

                return rhs.Instruction != null ? 1 : 0;
            }

            private int GetSequence(TOutputStream stream)
            {
                // For example, an immediate stream with sequence 5 gets 5, and a later-output
                // stream with sequence 2 gets 1000002, so the immediate one sorts first.
                if (!stream.Instruction.IncludeInImmediateOutput)
                    return stream.ExecutionSequence + _offset;

                return stream.ExecutionSequence;
            }
        }
    }
}
