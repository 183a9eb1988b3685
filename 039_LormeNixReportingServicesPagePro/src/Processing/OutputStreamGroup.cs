/*
 * Groups output streams that share one delivery definition and assigns them final page numbers.
 * The constructor records the span of execution sequences and clones the first stream's definition
 * as the group key. It then either keeps the streams as delivery instructions or, for email
 * targets, rewrites each attachment as a plain file output and splits them into nested subgroups
 * by attachment and then by destination file. ResolvePageNumbering walks that tree: subgroups
 * recurse, while a leaf group builds a PageNumberMapper to find streams that reuse an earlier
 * stream's numbering, numbers the rest in restart sessions, then copies the saved numbers onto the
 * reused ones.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.SystemHelper;

using Prod = LormeNix.Reporting.BusinessEntities.Profile;

using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using CommandRunType = LormeNix.Reporting.BusinessEntities.Output.CommandRunType;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    public class OutputStreamGroup : IOutputStreamGroup<OutputStream>
    {
        /// <summary>
        /// Orders groups by the lowest ExecutionSequence of their streams; a group built from an
        /// empty list reports -1 and so sorts before every non-empty one.
        /// </summary>
        public static readonly IComparer<OutputStreamGroup> CompareByFirstInstructionIndex = new CompareByInstructionSequence(true);
        public static readonly IComparer<OutputStreamGroup> CompareByLastInstructionIndex = new CompareByInstructionSequence(false);

        #region "Private Fields"
        /// <summary>
        /// Clone of the first stream's OutputConfiguration, taken before the email branch edits any
        /// configuration, so it keeps the original target type; it stays null for an empty input,
        /// so DeliveryTargetType needs a non-empty group.
        /// </summary>
        private DeliveryDefinition _keyDeliveryDefinition;
        /// <summary>
        /// Streams numbered directly by ResolvePageNumbering; stays null for an EmailAttach group,
        /// and for EmailBody holds the original body streams while the attachments become
        /// _subGroups.
        /// </summary>
        private List<OutputStream> _deliveryInstructions;
        /// <summary>
        /// Set only for email targets; when non-null, ResolvePageNumbering recurses into these
        /// groups instead of numbering _deliveryInstructions.
        /// </summary>
        private List<OutputStreamGroup> _subGroups;
        private bool _isPrintedPdfStream = false;
        private int _firstInstructionIndex;
        private int _lastInstructionIndex;
        private string _outputFilePath;
        private bool _useStagingArea;
        private string _originalOutputFilePath;
        private static readonly OutputStream[] _emptyStreams = new OutputStream[0];
        private static readonly OutputStreamGroup[] _emptyStreamGroups = new OutputStreamGroup[0];
        #endregion

        #region "Public Properties"

        public TargetType DeliveryTargetType
        {
            get { return _keyDeliveryDefinition.TargetType; }
        }

        public System.Collections.Generic.IList<OutputStreamGroup> InnerStreamGroups
        {
            // An absent list is reported as a shared zero-length array, which is fixed size, so
            // callers cannot add to it.
            get { return _subGroups == null ? _emptyStreamGroups : _subGroups; }
        }

        public bool IsPrintedPdfStream
        {
            get { return _isPrintedPdfStream; }
        }

        public int FirstInstructionIndex
        {
            get { return _firstInstructionIndex; }
        }

        public int LastInstructionIndex
        {
            get { return _lastInstructionIndex; }
        }


        public string OutputFilePath
        {
            get { return _outputFilePath; }
            set { _outputFilePath = value; }
        } // outputFilePath

        public bool UseStagingArea
        {
            get { return _useStagingArea; } 
            set { _useStagingArea = value; }
        }

        public string OriginalOutputFilePath
        {
            get { return _originalOutputFilePath; }
            set { _originalOutputFilePath = value; }
        }

        #endregion

        #region "Ctor"

        public OutputStreamGroup(IList<OutputStream> streams)
        {
            // Both bounds start at -1 so an empty input leaves them there; the first stream seeds
            // both and later ones widen them, e.g. sequences 7, 3, 9 give first 3 and last 9.
            _lastInstructionIndex = -1;
            _firstInstructionIndex = -1;
            bool isFirstStream = true;
            foreach (OutputStream stream in streams)
            {
                if (isFirstStream)
                {
                    isFirstStream = false;
                    _firstInstructionIndex = stream.ExecutionSequence;
                    _lastInstructionIndex = stream.ExecutionSequence;
                }
                else
                {
                    _firstInstructionIndex = Math.Min(stream.ExecutionSequence, _firstInstructionIndex);
                    _lastInstructionIndex = Math.Max(stream.ExecutionSequence, _lastInstructionIndex);
            }
            }

            if (streams.Count > 0)
            {
                // Cloning here matters because the loop below changes each stream's configuration
                // object in place to a file target.
                _keyDeliveryDefinition = (DeliveryDefinition)streams[0].OutputConfiguration.Clone();

                if (_keyDeliveryDefinition.TargetType == TargetType.EmailAttach || _keyDeliveryDefinition.TargetType == TargetType.EmailBody)
                {
                    // Email targets require special processing.
                    // Use the EmailAttachment as the delivery instructions.
                    // We will disguise the email attachments as the official output streams.
                    // Create an output group for each email target.
                    // For each email output group, further break it apart into groups for each destination file 
                    // (ie. consecutive instructions with the same destination.)

                    if (_keyDeliveryDefinition.TargetType == TargetType.EmailBody)
                    {
                        // The body streams stay visible through OutputStreams, while the first
                        // stream's AttachedStreams replace streams for the file subgrouping below.
                        _deliveryInstructions = new List<OutputStream>(streams);
                        // Unlike the attachment branch, this reads AttachedStreams without a null
                        // check, so a body stream must carry a list.
                        var inlineStreams = streams[0].AttachedStreams;
                        streams = new List<OutputStream>(inlineStreams.Count);
                        foreach (var stream in inlineStreams)
                        {
                            streams.Add((OutputStream)stream);
                        }
                    }
                    else
                    {
                        // Flattens each stream followed at once by its own attachments, e.g. A
                        // with a1 and a2, then B, gives A, a1, a2, B.
                        List<OutputStream> attachedStreams = new List<OutputStream>();
                        foreach (OutputStream outputStream in streams)
                        {
                            attachedStreams.Add(outputStream);
                            if (outputStream.AttachedStreams != null)
                            {
                                foreach (IOutputStream attachedStream in outputStream.AttachedStreams)
                                {
                                    attachedStreams.Add((OutputStream)attachedStream);
                                }
                            }
                        }
                        streams = attachedStreams;
                    }

                    foreach (var ea in streams)
                    {
                        // Convert the output definition to be compatible with regular processing
                        var def = ea.OutputConfiguration;
                        // These edits land on the stream's own configuration object, so any other
                        // holder of the same stream sees the file target afterwards.
                        def.TargetType = TargetType.File;
                        def.FilePath = string.Empty;
                        def.FileOpenWithType = FileOpenWithType.Nothing;
                        def.FileCommandLine = string.Empty;
                        def.FileCommandRunMode = CommandRunType.RunAndReturn;
                    }
                    // Each bucket is sorted by execution sequence before GroupByFileOutput splits
                    // it, and the resulting groups are appended in bucket order.
                    var groups = streams.GroupBy(PageNumbering<OutputStream, OutputStreamGroup>.CompareByEmailAttachment);
                    _subGroups = new List<OutputStreamGroup>();
                    foreach (var group in groups)
                    {
                        IList<OutputStream> sortedAttachmentStreams = group.EnsureSorted(PageNumbering<OutputStream, OutputStreamGroup>.CompareByExecutionSequence);
                        _subGroups.AddRange(PageNumbering<OutputStream, OutputStreamGroup>.GroupByFileOutput(sortedAttachmentStreams));
                    }
                }
                else
                {
                    // Record all delivery instructions
                    _deliveryInstructions = new List<OutputStream>(streams);
                    // A printer group is flagged as a printed PDF stream as soon as one
                    // instruction has imported pages; the scan stops at the first hit.
                    if (_keyDeliveryDefinition.TargetType == TargetType.Printer)
                    {
                        bool hasImportedPages = false;
                        foreach (OutputStream deliveryInstruction in _deliveryInstructions)
                        {
                            if (deliveryInstruction.HasImportedPages)
                            {
                                hasImportedPages = true;
                                break;
                            }
                        }
                        if (hasImportedPages)
                        {
                            _isPrintedPdfStream = true;
                        }
                    }
                }

            }
        }
        #endregion

        public DeliveryDefinition KeyDeliveryDefinition
        {
            get { return _keyDeliveryDefinition; }
        }

        public IList<OutputStream> OutputStreams
        {
            get { return _deliveryInstructions == null ? _emptyStreams : _deliveryInstructions; }
        }

        /// <summary>
        /// A leaf group is numbered in restart sessions: one begins at the first included stream
        /// and at every included stream whose Instruction.ResetPageNumber is set, and ends at the
        /// next such stream or after the last stream.
        /// </summary>
        public void ResolvePageNumbering(bool raiseChangedEvent)
        {
            if (_subGroups != null)
            {
                foreach (OutputStreamGroup group in _subGroups)
                {
                    group.ResolvePageNumbering(raiseChangedEvent);
                }
            }
            else if (_deliveryInstructions != null)
            {
                // Building the mapper reorders and trims each instruction's PageNumberingActions
                // and records which streams reuse an earlier stream's numbers; those streams are
                // skipped here and numbered at the end.
                PageNumberMapper mapper = new PageNumberMapper(this);
                bool firstRestart = true;
                int firstStreamIndex = 0;
        // Pages counted so far in the current session, from included streams only.
        int pageNumber = 0;

        // The bound is inclusive so one extra pass at index Count closes the last session; every
        // mapped index is below Count, so GetNextIncludedIndex stops at Count rather than past it.
        for (int streamIndex = 0; streamIndex <= _deliveryInstructions.Count; )
        {
          bool hasInstruction = (streamIndex < _deliveryInstructions.Count);

          // If a stream is restarting, end the current restart session and start the next.
          if (!firstRestart && (!hasInstruction || _deliveryInstructions[streamIndex].Instruction?.ResetPageNumber != null))
          {
            OutputStream firstStream = _deliveryInstructions[firstStreamIndex];
            // The session's start number is its first stream's ResetPageNumber, read from
            // IncludeFileInstruction when there is no report instruction, and 1 when unset.
            int nextPageNumber = firstStream.Instruction == null ? firstStream.IncludeFileInstruction.ResetPageNumber.GetValueOrDefault(1) : firstStream.Instruction.ResetPageNumber.GetValueOrDefault(1);
            int previousPageNumber = nextPageNumber;
            // This is the session's last page number: streams of 3 and 2 pages with a reset to 5
            // give pageNumber 5 and 5 + 5 - 1 = 9, so the streams start at 5 and 8 and both get 9.
            int previousPageCount = pageNumber + nextPageNumber - 1;

            for (int i = firstStreamIndex; i < streamIndex; )
            {
              OutputStream restartStream = _deliveryInstructions[i];
              // Saved before the fixup so that streams mapped to this one can take the same
              // numbers in NumberSkippedStreams.
              mapper.SavePageNumberInfo(i, previousPageNumber, previousPageCount);
              restartStream.FixupPageNumbers(previousPageNumber, previousPageCount, raiseChangedEvent);
              previousPageNumber += restartStream.TotalPageCount;
              firstStreamIndex = streamIndex;
              mapper.GetNextIncludedIndex(ref i);
            }
          }

          if (hasInstruction)
          {
            OutputStream stream = _deliveryInstructions[streamIndex];
            // The first included stream always opens a session, even without a reset value.
            if (firstRestart || stream.Instruction?.ResetPageNumber != null)
            {
              pageNumber = 0;
              firstRestart = false;
            }
            // Skipped streams never reach this point, so their pages do not add to the session
            // count.
            pageNumber += stream.TotalPageCount;
          }

          mapper.GetNextIncludedIndex(ref streamIndex);
        }

        // Runs after every session is closed, so each target's numbers have been saved by then.
        mapper.NumberSkippedStreams(raiseChangedEvent);
            }
        }

        /// <summary>
        /// Finds streams that reuse an earlier stream's page numbers, from the Repeat, GroupRepeat,
        /// NextGroupRepeat and end actions on each instruction, keeping one open loop per action
        /// level.
        /// </summary>
        private class PageNumberMapper
        {
            private List<OutputStream> _deliveryInstructions;
            /// <summary>
            /// Per open level, the number of streams in one cycle of the loop; starts at 1.
            /// </summary>
            private List<int> _loopLengths;
            /// <summary>
            /// Whether that cycle length is settled: at once for a Repeat, and for a GroupRepeat
            /// only once its NextGroupRepeat is reached.
            /// </summary>
            private List<bool> _foundLoopLengths;
            /// <summary>
            /// Skipped stream index to the earlier index whose numbers it takes; AddMapping follows
            /// chains, so a target is never itself a key.
            /// </summary>
            private Dictionary<int, int> _pageNumberMapping;
            private Dictionary<int, int> _mappedPageNumbers;
            private Dictionary<int, int> _mappedPageCounts;

            internal PageNumberMapper(OutputStreamGroup group)
            {
                // Shares the group's list rather than copying it, so indices match those used in
                // ResolvePageNumbering.
                _deliveryInstructions = group._deliveryInstructions;
                _loopLengths = new List<int>();
                _foundLoopLengths = new List<bool>();
                _pageNumberMapping = new Dictionary<int, int>();
                _mappedPageNumbers = new Dictionary<int, int>();
                _mappedPageCounts = new Dictionary<int, int>();

                MapStreams();
            }

            internal bool MappingComplete
            {
                get { return _loopLengths.Count == 0 && _foundLoopLengths.Count == 0; }
            }

            internal void GetNextIncludedIndex(ref int index)
            {
                ++index;
                // Steps over every skipped stream so callers only land on streams that are
                // numbered directly.
                while (_pageNumberMapping.ContainsKey(index))
                {
                    ++index;
                }
            }

            internal void SavePageNumberInfo(int streamIndex, int startPageNumber, int pageCount)
            {
                // Only mapping targets are kept; each index is visited in exactly one session, and
                // a second Add for the same key would throw.
                if (_pageNumberMapping.ContainsValue(streamIndex))
                {
                    _mappedPageNumbers.Add(streamIndex, startPageNumber);
                    _mappedPageCounts.Add(streamIndex, pageCount);
                }
            }

            internal void NumberSkippedStreams(bool raiseChangedEvent)
            {
                // Each skipped stream takes its target's start page and session count, so it shows
                // the same numbers as the stream it repeats.
                foreach (int mappedStreamIndex in _pageNumberMapping.Keys)
                {
                    OutputStream stream = _deliveryInstructions[mappedStreamIndex];
                    int mappedTo = _pageNumberMapping[mappedStreamIndex];
                    stream.FixupPageNumbers(_mappedPageNumbers[mappedTo], _mappedPageCounts[mappedTo], raiseChangedEvent);
                }
            }

            private void MapStreams()
            {
                //take care of all the actions
                foreach (OutputStream os in _deliveryInstructions)
                {
                // The reversal is made on the instruction's own list, so the new order, and any
                // removals below, stay on the instruction after numbering.
                os.Instruction?.PageNumberingActions.Reverse();
                }

                for (int streamIndex = 0; streamIndex < _deliveryInstructions.Count; streamIndex++)
                {
                    ReportInstruction instruction = _deliveryInstructions[streamIndex].Instruction;

                    if (instruction != null)
                    {
                        for (int actionLevel = 0; actionLevel < instruction.PageNumberingActions.Count; actionLevel++)
                        {
                            PageNumberingAction action = instruction.PageNumberingActions[actionLevel];
                            bool repeatBroken = false;

                            // An opening action starts a level only if a matching end appears at
                            // this level in this or a later stream.
                            if (action == PageNumberingAction.GroupRepeat || action == PageNumberingAction.Repeat)
                            {
                                repeatBroken = IsRepeatBroken(streamIndex, actionLevel);
                                if (repeatBroken == false)
                                {
                                    AddLevel(action);
                                }
                            }
                            else
                            {
                                // Any other action is valid only at a level that is already open.
                                repeatBroken = (actionLevel >= _loopLengths.Count);
                                if (repeatBroken == false)
                                {
                                ProcessAction(action, ref actionLevel, streamIndex);
                                }
                            }

                            if (repeatBroken)
                            {
                                // Removes this level's actions up to the closing end, then steps
                                // actionLevel back so the action that moved into this position is
                                // read on the next pass.
                                RemoveBrokenRepeat(streamIndex, actionLevel);
                                actionLevel--;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Scans from the current stream itself onward at the same level and reports the repeat
            /// broken when no EndRepeat or EndGroupRepeat appears before the streams run out.
            /// </summary>
            private bool IsRepeatBroken(int streamIndex, int actionLevel)
            {
                while (streamIndex < _deliveryInstructions.Count)
                {
                    // Streams with no instruction or too few actions are passed over.
                    ReportInstruction instruction = _deliveryInstructions[streamIndex++].Instruction;
                    if (instruction == null || actionLevel >= instruction.PageNumberingActions.Count)
                    {
                        continue;
                    }

                    PageNumberingAction nextAction = instruction.PageNumberingActions[actionLevel];

                    if (nextAction == PageNumberingAction.EndRepeat || nextAction == PageNumberingAction.EndGroupRepeat)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Deletes the action at actionLevel from the current and following streams that have
            /// one, stopping after the first end action; deeper actions in those streams move down
            /// one level.
            /// </summary>
            private void RemoveBrokenRepeat(int streamIndex, int actionLevel)
            {
                while (streamIndex < _deliveryInstructions.Count)
                {
                    ReportInstruction instruction = _deliveryInstructions[streamIndex++].Instruction;

                    if (instruction != null && actionLevel < instruction.PageNumberingActions.Count)
                    {
                        PageNumberingAction action = instruction.PageNumberingActions[actionLevel];
                        instruction.PageNumberingActions.RemoveAt(actionLevel);
                        if (action == PageNumberingAction.EndRepeat || action == PageNumberingAction.EndGroupRepeat)
                        {
                            break;
                        }
                    }
                }
            }

            private void AddLevel(PageNumberingAction action)
            {
                _loopLengths.Add(1);
                // Levels are appended, so a new level sits after all levels already open.
                _foundLoopLengths.Add(action != PageNumberingAction.GroupRepeat);
            }

            /// <summary>
            /// Until a cycle length is settled, each action lengthens it; afterwards the stream
            /// maps one cycle back. E.g. GroupRepeat at stream 0, an action at 1 and
            /// NextGroupRepeat at 2 give length 3, so stream 3 maps to 0 and 4 to 1; a Repeat has
            /// length 1, so each later stream chains back to the first.
            /// </summary>
            private void ProcessAction(PageNumberingAction action, ref int actionLevel, int streamIndex)
            {
                if (_foundLoopLengths[actionLevel] == false)
                {
                    _loopLengths[actionLevel]++;
                    if (action == PageNumberingAction.NextGroupRepeat)
                    {
                        _foundLoopLengths[actionLevel] = true;
                    }
                }
                else
                {
                    AddMapping(streamIndex, streamIndex - _loopLengths[actionLevel]);
                }

                // An end closes its level after the stream has been mapped; the decrement makes
                // the caller's increment revisit this same level.
                if (action == PageNumberingAction.EndGroupRepeat || action == PageNumberingAction.EndRepeat)
                {
                    _loopLengths.RemoveAt(actionLevel);
                    _foundLoopLengths.RemoveAt(actionLevel);
                    actionLevel--;
                }
            }

            /// <summary>
            /// Follows existing mappings so the stored target is a stream that is not skipped, e.g.
            /// with 2 mapped to 0, mapping 4 to 2 stores 4 to 0; when the stream is already mapped,
            /// the lower target index is kept.
            /// </summary>
            private void AddMapping(int skippedStreamIndex, int mappedStreamIndex)
            {
                int nextMappedStreamIndex;
                while (_pageNumberMapping.TryGetValue(mappedStreamIndex, out nextMappedStreamIndex))
                {
                    mappedStreamIndex = nextMappedStreamIndex;
                }

                int existingMappedStreamIndex;
                if (!_pageNumberMapping.TryGetValue(skippedStreamIndex, out existingMappedStreamIndex))
                {
                    _pageNumberMapping.Add(skippedStreamIndex, mappedStreamIndex);
                }
                else if (mappedStreamIndex < existingMappedStreamIndex)
                {
                    _pageNumberMapping[skippedStreamIndex] = mappedStreamIndex;
                }
            }
        }

        private class CompareByInstructionSequence : System.Collections.Generic.IComparer<OutputStreamGroup>
        {
            private bool _compareByFirstInstruction;
            public CompareByInstructionSequence(bool compareByFirstInstruction)
            {
                _compareByFirstInstruction = compareByFirstInstruction;
            }
            public int Compare(OutputStreamGroup lhs, OutputStreamGroup rhs)
            {
                if (_compareByFirstInstruction)
                {
                    return lhs.FirstInstructionIndex.CompareTo(rhs.FirstInstructionIndex);
                }
                else
                {
                    return lhs.LastInstructionIndex.CompareTo(rhs.LastInstructionIndex);
                }
            }
        }
    }
}
