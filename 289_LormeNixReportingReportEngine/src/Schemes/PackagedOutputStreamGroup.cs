using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// A group of <see cref="PackagedOutputStream"/> which refer to the same <see cref="PackagedDeliveryTarget"/>.
    /// </summary>
    public sealed class PackagedOutputStreamGroup :IOutputStreamGroup<PackagedOutputStream, PackagedDeliveryTarget>
    {
        private readonly PackagedDeliveryTarget     _keyDeliveryDefinition;
        private readonly List<PackagedOutputStream> _deliveryInstructions;
        private readonly List<PackagedOutputStreamGroup>? _subGroups;
        private readonly bool                    _isPrintedPdfStream;
        private readonly int                     _firstInstructionIndex;
        private readonly int                     _lastInstructionIndex;
        private          string                  _outputFilePath;
        private          bool                    _useStagingArea;
        private          string                  _originalOutputFilePath;

        /// <inheritdoc />
        public IReadOnlyList<PackagedOutputStreamGroup> InnerStreamGroups
        {
            get
            {
                if (_subGroups == null)
                {
                    return _emptyStreamGroups;
                }

                return _subGroups;
            }
        }

        /// <summary>
        /// True if this is a Printer OutputTarget group comprising imported pages IE PDFs.
        /// </summary>
        public bool IsPrintedPdfStream => _isPrintedPdfStream;

        /// <summary>
        /// Index of the first instruction that generated a <see cref="OutputStreams"/>. 
        /// </summary>
        public int FirstInstructionIndex => _firstInstructionIndex;

        /// <summary>
        /// Index of the last instruction that generated a <see cref="OutputStreams"/>. 
        /// </summary>
        public int LastInstructionIndex => _lastInstructionIndex;

        /// <summary>
        /// Physical location of the file into which to write <see cref="OutputStreams"/>, for <see cref="Constants.TargetType"/> <see cref="KeyDeliveryDefinition"/>.
        /// </summary>
        public string OutputFilePath
        {
            get { return _outputFilePath; }
            set { _outputFilePath = value; }
        }

        /// <summary>
        /// Initializes a new instance of the PackagedOutputStreamGroup class. If the <see cref="PackagedDeliveryTarget"/> of the <see cref="PackagedOutputStream"/>s
        /// is <see cref="Constants.TargetType.EmailAttach"/> or <see cref="Constants.TargetType.EmailBody"/> then this Group will have child groups, one for each email and each created child group
        /// will have its file related delivery target settings reset to default values.
        /// </summary>
        /// <param name="streams">Packaged Output Streams to be grouped.</param>
        public PackagedOutputStreamGroup(IList<PackagedOutputStream> streams)
        {
            // With no streams both indexes stay at -1 and the key delivery definition stays null.
            _lastInstructionIndex  = -1;
            _firstInstructionIndex = -1;

            //The following loop finds the range of OutputStream pages.
            bool isFirst = true; 
            // The range is built from ExecutionSequence values, so the first index is the smallest
            // sequence and the last the largest, whatever order the streams arrive in. For
            // example, sequences 5, 2 and 9 give 2 and 9.
            foreach (var stream in streams)
            {
                if (isFirst)
                {
                    isFirst                = false;
                    _firstInstructionIndex = stream.ExecutionSequence;
                    _lastInstructionIndex  = stream.ExecutionSequence;
                }
                else
                {
                    _firstInstructionIndex = System.Math.Min(stream.ExecutionSequence, _firstInstructionIndex);
                    _lastInstructionIndex  = System.Math.Max(stream.ExecutionSequence, _lastInstructionIndex);
                }
            }

            if (streams.Count > 0)
            {
                //Clone the KeyDeliveryDefinition incase of any modifications that we make will also effect other groups. 
                _keyDeliveryDefinition = (PackagedDeliveryTarget)streams[0].OutputConfiguration.Clone();

                // E-mail groups hold only child groups and no streams of their own, except
                // EmailBody, which keeps its streams as well; other target types hold their
                // streams directly and have no child groups.
                if (_keyDeliveryDefinition.TargetType == Constants.TargetType.EmailAttach || 
                    _keyDeliveryDefinition.TargetType == Constants.TargetType.EmailBody)
                {
                    //If the group contains streams that require an email, these streams are broken up into sub groups where each is an attachment
                    //to an email resulting in the creation of a child group for each of these attachments.
                    List<PackagedOutputStream> allStreams;
                    if (_keyDeliveryDefinition.TargetType == Constants.TargetType.EmailBody)
                    {
                        _deliveryInstructions = new List<PackagedOutputStream>(streams);
                        // Only the first stream's attachments are split into child groups. A null
                        // AttachedStreams list, which packaged streams always return, gives no
                        // child groups.
                        allStreams = new List<PackagedOutputStream>(streams[0].AttachedStreams ?? new List<PackagedOutputStream>());
                    }
                    else
                    {
                        allStreams = new List<PackagedOutputStream>();

                        foreach (var stream in streams)
                        {
                            allStreams.Add(stream);

                            if (stream.AttachedStreams != null)
                            {
                                allStreams.AddRange(stream.AttachedStreams);
                            }
                        }
                    }

                    //Alter the file related delivery target settings to a default value...
                    foreach (var packagedOutputStream in allStreams)
                    {
                        // OutputConfiguration is the stream's own target, not the cloned key, so
                        // these resets change the stream itself. On a packaged target, only the
                        // TargetType assignment is kept; the other setters discard their values.
                        var deliveryTarget = packagedOutputStream.OutputConfiguration;
                        deliveryTarget.TargetType        = Constants.TargetType.File;
                        deliveryTarget.FilePath          = string.Empty;
                        deliveryTarget.FileOpenWithType  = Constants.FileOpenWithType.Nothing;
                        deliveryTarget.FileCommandLine   = string.Empty;
                        deliveryTarget.FileCommandRunMode = Constants.CommandRunType.RunAndReturn;
                    }

                    //...the child groups are created.
                    var orderedStreamGroups = CollectionHelper.GroupBy(allStreams, PageNumbering<PackagedOutputStream, PackagedOutputStreamGroup, PackagedDeliveryTarget>.CompareByEmailAttachment);
                    
                    _subGroups = new List<PackagedOutputStreamGroup>();

                    foreach (var streamGroup in orderedStreamGroups)
                    {
                        var orderedStreams = CollectionHelper.EnsureSorted(streamGroup, PageNumbering<PackagedOutputStream, PackagedOutputStreamGroup, PackagedDeliveryTarget>.CompareByExecutionSequence);
                        _subGroups.AddRange(PageNumbering<PackagedOutputStream, PackagedOutputStreamGroup, PackagedDeliveryTarget>.GroupByFileOutput(orderedStreams));
                    }
                }
                else
                {
                    _deliveryInstructions = new List<PackagedOutputStream>(streams);
                    
                    //Change the value of _isPrintedPdfStream if necessary.
                    if (_keyDeliveryDefinition.TargetType == Constants.TargetType.Printer)
                    {
                        // Only printer groups are checked; a single stream with imported pages
                        // marks the whole group as a printed PDF stream.
                        if (_deliveryInstructions.Any(stream => stream.HasImportedPages))
                        {
                            //This group contains printed PDFs.
                            _isPrintedPdfStream = true;
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
        public PackagedDeliveryTarget KeyDeliveryDefinition
        {
            get { return _keyDeliveryDefinition; }
        }

        /// <inheritdoc />
        public IReadOnlyList<PackagedOutputStream> OutputStreams
        {
            get
            {
                if (_deliveryInstructions == null)
                {
                    return _emptyStreams;
                }

                return _deliveryInstructions;
            }
        }

        /// <summary>
        /// Updates the ReportInstruction objects and the
        /// PackagedOutputStream.TotalPageCount values to reflect
        /// any changes to the printed page numbers due to re-printing
        /// of existing stored copies.
        /// </summary>
        /// <param name="raiseChangedEvent">If true, the page numbering of the stream will raise an
        /// event when it produces a substitution to extant page numbering. If, as is usual, the
        /// pages are being regenerated by the print action, this parameter is false.</param>
        public void ResolvePageNumbering(bool raiseChangedEvent)
        {
            // A parent group only forwards numbering to its child groups, because its own streams,
            // if any, are not renumbered here.
            if (_subGroups != null)
            {
                foreach (var subGroup in _subGroups)
                {
                    subGroup.ResolvePageNumbering(raiseChangedEvent);
                }

                return;
            }

            if (_deliveryInstructions == null)
            {
                return;
            }

            // The mapper is built before the loop: it reverses and trims each instruction's
            // numbering actions, and it marks streams in repeated sections that take their numbers
            // from an earlier stream. GetNextIncludedIndex steps over these marked streams.
            var mapper = new PageNumberMapper(this);
            var isFirst = true;
            var streamStart = 0;
            var startPageNumber = 0;

            // The loop runs one step past the last stream so that the final section is flushed
            // when i equals Count.
            for (var i = 0; i <= _deliveryInstructions.Count; mapper.GetNextIncludedIndex(ref i))
            {
                var complete = i == _deliveryInstructions.Count;
                // A section ends at the end of the list or at the next stream whose instruction
                // restarts numbering. Every stream in that section is then given its start page
                // and the section total.
                if (!isFirst && (complete || _deliveryInstructions[i].Instruction?.ResetPageNumber != null))
                {
                    var s = _deliveryInstructions[streamStart];
                    // The section's first page is its reset value, or 1 when there is none. A
                    // stream with no instruction falls back to IncludeFileInstruction, which is
                    // always null for packaged streams.
                    var reset = s.Instruction != null
                        ? s.Instruction.ResetPageNumber ?? 1
                        : s.IncludeFileInstruction?.ResetPageNumber ?? 1;
                    var updateStart = reset;
                    // Total = pages in section + reset - 1. For example, 10 pages starting at 5
                    // give a total of 14 and pages 5 to 14.
                    var totalPageCount = startPageNumber + reset - 1;

                    for (var j = streamStart; j < i; mapper.GetNextIncludedIndex(ref j))
                    {
                        var stream = _deliveryInstructions[j];
                        mapper.SavePageNumberInfo(j, updateStart, totalPageCount);
                        stream.FixupPageNumbers(updateStart, totalPageCount, raiseChangedEvent);
                        updateStart += stream.TotalPageCount;
                        // This move sits inside the inner loop, so an empty section leaves
                        // streamStart unchanged.
                        streamStart = i;
                    }
                }

                if (!complete)
                {
                    var stream = _deliveryInstructions[i];
                    if (isFirst || stream.Instruction?.ResetPageNumber != null)
                    {
                        // The page count starts again at the first stream and at every restart, so
                        // startPageNumber counts only the current section.
                        startPageNumber = 0;
                        isFirst         = false;
                    }

                    startPageNumber += stream.TotalPageCount;
                }
            }

            // Skipped streams are numbered last, after every stream they copy from has stored its
            // numbers; a copied stream that was never saved makes the dictionary lookup throw.
            mapper.NumberSkippedStreams(raiseChangedEvent);
        }

        private static readonly PackagedOutputStream[] _emptyStreams = new PackagedOutputStream[0];

        private static readonly PackagedOutputStreamGroup[] _emptyStreamGroups = new PackagedOutputStreamGroup[0];

        /// <summary>
        /// A comparer for checking if one group precedes another
        /// according to the first instruction index value of each group.
        /// </summary>
        public static readonly IComparer<PackagedOutputStreamGroup> CompareByFirstInstructionIndex = new CompareByInstructionSequence(true);

        /// <summary>
        /// A comparer for checking if one group precedes another
        /// according to the last instruction index value of each group.
        /// </summary>
        public static readonly IComparer<PackagedOutputStreamGroup> CompareByLastInstructionIndex = new CompareByInstructionSequence(false);

        private sealed class CompareByInstructionSequence : IComparer<PackagedOutputStreamGroup>
        {
            private readonly bool _compareByFirstInstruction;

            /// <summary>
            /// Construct the comparer. The group instruction sequence used for comparison depends
            /// on whether the comparison is for the first or last instruction in the group.
            /// </summary>
            /// <param name="compareByFirstInstruction">True if comparing by first instruction, false if comparing by last instruction.</param>
            public CompareByInstructionSequence(bool compareByFirstInstruction)
            {
                _compareByFirstInstruction = compareByFirstInstruction;
            }

            /// <inheritdoc />
            public int Compare(PackagedOutputStreamGroup lhs, PackagedOutputStreamGroup rhs)
            {
                if (_compareByFirstInstruction)
                {
                    return lhs.FirstInstructionIndex.CompareTo(rhs.FirstInstructionIndex);
                }

                return lhs.LastInstructionIndex.CompareTo(rhs.LastInstructionIndex);
            }
        }

        private sealed class PageNumberMapper
        {
            private readonly List<PackagedOutputStream> _deliveryInstructions;
            private readonly List<int>                 _loopLengths = new List<int>();
            private readonly List<bool>                _foundLoopLengths = new List<bool>();
            private readonly Dictionary<int, int>      _pageNumberMapping = new Dictionary<int, int>();
            private readonly Dictionary<int, int>      _mappedPageNumbers = new Dictionary<int, int>();
            private readonly Dictionary<int, int>      _mappedPageCounts = new Dictionary<int, int>();

            internal PageNumberMapper(PackagedOutputStreamGroup group)
            {
                _deliveryInstructions = group._deliveryInstructions;
                MapStreams();
            }

            /// <summary>
            /// True once every repeat level that was opened has also been closed.
            /// </summary>
            internal bool MappingComplete => _loopLengths.Count == 0 && _foundLoopLengths.Count == 0;

            internal void GetNextIncludedIndex(ref int index)
            {
                // Always moves forward at least one place, then past any streams mapped to an
                // earlier stream.
                ++index;
                while (_pageNumberMapping.ContainsKey(index))
                {
                    ++index;
                }
            }

            internal void SavePageNumberInfo(int streamIndex, int startPageNumber, int pageCount)
            {
                // Numbers are stored only for streams that some skipped stream copies from. Saving
                // the same index twice throws, because Dictionary.Add rejects duplicate keys.
                if (_pageNumberMapping.ContainsValue(streamIndex))
                {
                    _mappedPageNumbers.Add(streamIndex, startPageNumber);
                    _mappedPageCounts.Add(streamIndex, pageCount);
                }
            }

            internal void NumberSkippedStreams(bool raiseChangedEvent)
            {
                foreach (var skippedIndex in _pageNumberMapping.Keys)
                {
                    var skip = _deliveryInstructions[skippedIndex];
                    var map = _pageNumberMapping[skippedIndex];
                    skip.FixupPageNumbers(_mappedPageNumbers[map], _mappedPageCounts[map], raiseChangedEvent);
                }
            }

            private void MapStreams()
            {
                foreach (var stream in _deliveryInstructions)
                {
                    // Each action list is reversed in place on the shared instruction, so building
                    // a second mapper over the same instructions reverses them back.
                    stream.Instruction?.PageNumberingActions.Reverse();
                }

                for (var streamIndex = 0; streamIndex < _deliveryInstructions.Count; ++streamIndex)
                {
                    var instruction = _deliveryInstructions[streamIndex].Instruction;

                    if (instruction == null)
                    {
                        continue;
                    }

                    for (var actionLevel = 0; actionLevel < instruction.PageNumberingActions.Count; ++actionLevel)
                    {
                        var action = instruction.PageNumberingActions[actionLevel];
                        bool repeat;

                        if (action == PageNumberingAction.Repeat ||
                            action == PageNumberingAction.GroupRepeat)
                        {
                            // A repeat with no matching end in this or a later stream is treated
                            // as broken: its actions are removed and the same level is checked
                            // again.
                            repeat = IsRepeatBroken(streamIndex, actionLevel);
                            if (!repeat)
                            {
                                AddLevel(action);
                            }
                        }
                        else
                        {
                            // A non-start action at a level with no open loop is treated as stray
                            // and removed in the same way.
                            repeat = actionLevel >= _loopLengths.Count;
                            if (!repeat)
                            {
                                ProcessAction(action, ref actionLevel, streamIndex);
                            }
                        }

                        if (repeat)
                        {
                            RemoveBrokenRepeat(streamIndex, actionLevel);
                            // Removing the action shifts the next one into this level, so the
                            // index steps back to read it.
                            --actionLevel;
                        }
                    }
                }
            }

            private bool IsRepeatBroken(int streamIndex, int actionLevel)
            {
                var s = streamIndex;
                while (s < _deliveryInstructions.Count)
                {
                    // Streams with no instruction or too few actions are passed over.
                    var instruction = _deliveryInstructions[s++].Instruction;
                    if (instruction == null || actionLevel >= instruction.PageNumberingActions.Count)
                    {
                        continue;
                    }

                    var action = instruction.PageNumberingActions[actionLevel];

                    if (action == PageNumberingAction.EndRepeat ||
                        action == PageNumberingAction.EndGroupRepeat)
                    {
                        return false;
                    }
                }

                return true;
            }

            private void RemoveBrokenRepeat(int streamIndex, int actionLevel)
            {
                var s = streamIndex;
                while (s < _deliveryInstructions.Count)
                {
                    var instruction = _deliveryInstructions[s++].Instruction;
                    if (instruction == null || actionLevel >= instruction.PageNumberingActions.Count)
                    {
                        continue;
                    }

                    var action = instruction.PageNumberingActions[actionLevel];

                    instruction.PageNumberingActions.RemoveAt(actionLevel);

                    // Removal stops at the first end marker, so only the broken repeat's span is
                    // trimmed.
                    if (action == PageNumberingAction.EndRepeat || action == PageNumberingAction.EndGroupRepeat)
                    {
                        return;
                    }
                }
            }

            private void AddLevel(PageNumberingAction action)
            {
                _loopLengths.Add(1);
                // A GroupRepeat level does not know its loop length until NextGroupRepeat is seen;
                // a StartRepeat level knows it at once.
                _foundLoopLengths.Add(action != PageNumberingAction.GroupRepeat);
            }

            private void ProcessAction(PageNumberingAction action, ref int actionLevel, int streamIndex)
            {
                if (!_foundLoopLengths[actionLevel])
                {
                    // While the length is still being found, each stream adds one to the loop
                    // length. Once it is known, a stream copies its numbering from the stream one
                    // loop earlier, for example index 7 with length 3 copies index 4.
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

                if (action == PageNumberingAction.EndRepeat || action == PageNumberingAction.EndGroupRepeat)
                {
                    // Closing a loop removes its level and steps the index back so that the action
                    // now at this level is read next.
                    _loopLengths.RemoveAt(actionLevel);
                    _foundLoopLengths.RemoveAt(actionLevel);
                    --actionLevel;
                }
            }

            private void AddMapping(int skippedStreamIndex, int mappedStreamIndex)
            {
                var level = mappedStreamIndex;
                // Mappings are followed through to the first stream in the chain, so a mapping
                // never points at another skipped stream.
                while (_pageNumberMapping.TryGetValue(level, out var result))
                {
                    level = result;
                }

                if (!_pageNumberMapping.TryGetValue(skippedStreamIndex, out var map))
                {
                    _pageNumberMapping.Add(skippedStreamIndex, level);
                }
                else if (level < map)
                {
                    _pageNumberMapping[skippedStreamIndex] = level;
                }
            }
        }
    }
}
