/*
 * Collects and formats nested method timings in DEBUG builds. Callers bracket code with
 * NestedTimeStampingEntryStart and NestedTimeStampingEntryEnd, which append start and end entries
 * to one shared static list. When an end closes the outermost open start, WriteNestedOutput turns
 * the list into durations and merges repeated identical call trees under the same parent. It then
 * builds one line per call with its depth, seconds and share of the top-level time.
 * SystemTimeStamp separately passes time-stamped messages to a replaceable handler that by default
 * does nothing.
 */
namespace Daldaren.Shared.DebugTools
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using LormeNix.Foundation.Utilities.Collections;

    public static class SystemTimeStamper
    {
        private static Action<string> DebugWriteLineHandler = DefaultWriteLineHandler;
        private static List<TimingEntry> timings;
        private static bool writeOutSystemTimings = true;

        /// <summary>
        /// Inclusive index span of one call in the entry list: Start is its start entry, End its
        /// matching end entry.
        /// </summary>
        [DebuggerDisplay("{Start} {End}")]
        private class TimingRange
        {
            public readonly int End;
            public readonly int Start;

            public TimingRange(int _start, int _end)
            {
                this.Start = _start;
                this.End = _end;
            }
        }

        private class TimingTracker : IComparer<string>
        {
            public MultiMap<string, TimingRange> Entries = new MultiMap<string, TimingRange>();

            public List<string> SortedKeys
            {
                get
                {
                    List<string> returnList = new List<string>(this.Entries.Keys);
                    returnList.Sort(this);
                    return returnList;
                }
            }

            /// <summary>
            /// Names with two or more calls sort before names with fewer, and repeated names sort
            /// among themselves by the index of their first call; every other pair ties. For
            /// example, A with 3 calls against B with 1 gives 1.CompareTo(3) = -1, so A comes
            /// first.
            /// </summary>
            int IComparer<string>.Compare(string x, string y)
            {
                IList<TimingRange> xValues = new List<TimingRange>(this.Entries.GetValues(x));
                IList<TimingRange> yValues = new List<TimingRange>(this.Entries.GetValues(y));

                if (xValues.Count >= 2 || yValues.Count >= 2)
                {
                    if (xValues.Count >= 2 && yValues.Count >= 2)
                    {
                        return xValues[0].Start.CompareTo(yValues[0].Start);
                    }

                    return yValues.Count.CompareTo(xValues.Count);
                }

                return 0;
            }
        }

        [DebuggerDisplay("{methodName} {isMethodStart}")]
        internal class TimingEntry
        {
            public bool isMethodStart;
            /// <summary>
            /// Set when the entry was merged into an identical earlier call and must be removed.
            /// </summary>
            public bool obsolete;
            public string methodName;
            /// <summary>
            /// Holds the millisecond stamp when recorded; FindAndSetMatch replaces a start entry's
            /// value with its call's duration, and CombineEntries adds merged durations to it.
            /// </summary>
            public int time;
            public int timesCombined = 1;

            internal TimingEntry(int systemTime, bool start, string name)
            {
                this.time = systemTime;
                this.isMethodStart = start;
                this.methodName = name;
            }
        }

        private static int StampTime
        {
            get
            {
                var date = DateTime.Now;
                // Milliseconds since local midnight; for 01:02:03.004 this is
                // ((1*60+2)*60+3)*1000+4 = 3723004.
                return (((((date.Hour * 60) + date.Minute) * 60) + date.Second) * 1000) + date.Millisecond;
            }
        }

        [Conditional("DEBUG")]
        public static void NestedTimeStampingEntryStart(string methodName)
        {
            var entry = new TimingEntry(StampTime, true, methodName);
            Timings.Add(entry);
        }

        [Conditional("DEBUG")]
        public static void NestedTimeStampingEntryEnd(string methodName)
        {
            int numNestedMethods = StartsMinusEnds;

            // Ends with no open start are ignored. When this end closes the only open start, the
            // tree is complete and gets formatted; only ClearNestedTimings empties the list.
            if (numNestedMethods > 0)
            {
                var lastEntryToRecord = numNestedMethods == 1;
                var entry = new TimingEntry(StampTime, false, methodName);
                Timings.Add(entry);

                if (lastEntryToRecord)
                {
                    WriteNestedOutput();
                }
            }
        }

        [Conditional("DEBUG")]
        public static void ClearNestedTimings()
        {
            Timings.Clear();
        }

        private static List<TimingEntry> Timings
        {
            get
            {
                if (timings == null)
                {
                    timings = new List<TimingEntry>();
                }

                return timings;
            }

            set
            {
                timings = value;
            }
        }

        public static int StartsMinusEnds
        {
            get
            {
                int count = 0;
                foreach (var stamp in Timings)
                {
                    if (stamp.isMethodStart)
                    {
                        ++count;
                    }
                    else
                    {
                        --count;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Counts nesting forward from the given start until it drops to zero, rewrites that
        /// start's time as the end stamp minus the start stamp, and returns the end's index, or the
        /// last index if no end matches. For [S A@100, S B@110, E B@130, E A@150] and start 0, the
        /// count goes 2, 1, 0, A's time becomes 50 and 3 is returned.
        /// </summary>
        private static int FindAndSetMatch(int start, List<TimingEntry> myTimings)
        {
            int starts = 1;
            int i = start;
            TimingEntry startEntry = myTimings[start];
            for (int next = start + 1; next < myTimings.Count; ++next)
            {
                i = next;
                TimingEntry entry = myTimings[next];
                if (entry.isMethodStart)
                {
                    ++starts;
                }
                else
                {
                    --starts;
                    if (starts == 0)
                    {
                        startEntry.time = entry.time - startEntry.time;
                        break;
                    }
                }
            }

            return i;
        }

        /// <summary>
        /// Rewrites each start in combinedTimes to its duration and records its span by name. Then,
        /// for each repeated name, it folds later calls into earlier identical ones. Names whose
        /// calls do not all fold into one also get a summary entry in cumulativeTimes, holding the
        /// summed durations of the remaining calls and the count of all calls.
        /// </summary>
        private static void GatherTimings(List<TimingEntry> combinedTimes, List<TimingEntry> cumulativeTimes)
        {
            var tracker = new TimingTracker();

            for (int i = 0; i < combinedTimes.Count; ++i)
            {
                TimingEntry entry = combinedTimes[i];
                if (entry.isMethodStart)
                {
                    int firstMatch = i;
                    int lastMatch = FindAndSetMatch(i, combinedTimes);
                    tracker.Entries.Add(entry.methodName, new TimingRange(firstMatch, lastMatch));
                }
            }

            bool obsoleteFirstEntries = false;
            foreach (string repeatingTimings in tracker.SortedKeys)
            {
                var repeats = new List<TimingRange>(tracker.Entries.GetValues(repeatingTimings));
                if (repeats.Count >= 2)
                {
                    int totalRepeats = repeats.Count;

                    // Walks from the last call down so RemoveAt does not shift calls still to
                    // visit; a call already made obsolete while handling another name is simply
                    // dropped.
                    for (int i = repeats.Count - 1; i > 0; --i)
                    {
                        if (combinedTimes[repeats[i].Start].obsolete)
                        {
                            repeats.RemoveAt(i);
                        }
                        else
                        {
                            for (int j = i - 1; j >= 0; --j)
                            {
                                if (CombineEntries(repeats[j], repeats[i], combinedTimes))
                                {
                                    obsoleteFirstEntries = true;
                                    repeats.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }

                    // If one call remains, every repeat merged into it and its own entry already
                    // carries the total; otherwise a separate line reports the sum.
                    if (repeats.Count != 1)
                    {
                        var newTiming = new TimingEntry(0, true, repeatingTimings);
                        newTiming.timesCombined = totalRepeats;

                        foreach (TimingRange timing in repeats)
                        {
                            newTiming.time += combinedTimes[timing.Start].time;
                        }

                        cumulativeTimes.Add(newTiming);
                    }
                }
            }

            // clean up original list.  Could do this above, but then there may be a bunch of versions that would need to be moved many times.
            if (obsoleteFirstEntries)
            {
                // Runs backwards and only after all merging, because every TimingRange holds
                // indices into the list as it was before any removal.
                for (int i = combinedTimes.Count - 1; i >= 0; --i)
                {
                    if (combinedTimes[i].obsolete)
                    {
                        combinedTimes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Merges range2 into range1 when both spans have the same length, the same method names
        /// entry by entry, and the same parent index. Each entry of range2 is then marked obsolete,
        /// and each start's duration and timesCombined are added to the matching start in range1.
        /// For two calls of A, each holding one B under one parent, A and B end with timesCombined
        /// 2.
        /// </summary>
        private static bool CombineEntries(TimingRange range1, TimingRange range2, List<TimingEntry> combinedTimes)
        {
            bool obsoleteFirstEntries = false;

            int start1 = range1.Start;
            int end1 = range1.End;

            int start2 = range2.Start;
            int end2 = range2.End;

            int length1 = end1 - start1;
            int length2 = end2 - start2;

            if (length1 == length2)
            {
                bool match = true;

                for (int j = 0; j <= length1; ++j)
                {
                    if (combinedTimes[start1 + j].methodName != combinedTimes[start2 + j].methodName)
                    {
                        match = false;
                        break;
                    }
                }

                if (match)
                {
                    int entryParent = EntryParent(range1, combinedTimes);
                    int repeatParent = EntryParent(range2, combinedTimes);

                    if (entryParent == repeatParent)
                    {
                        obsoleteFirstEntries = true;

                        for (int j = 0; j <= length1; ++j)
                        {
                            combinedTimes[start2 + j].obsolete = true;

                            if (combinedTimes[start1 + j].isMethodStart)
                            {
                                combinedTimes[start1 + j].time += combinedTimes[start2 + j].time;
                                combinedTimes[start1 + j].timesCombined += combinedTimes[start2 + j].timesCombined;
                            }
                        }
                    }
                }
            }

            return obsoleteFirstEntries;
        }

        /// <summary>
        /// Walks backwards from the span's start and stops at an index whose entry and the next are
        /// both starts while relativeParent is negative, or at index 0. Two ends in a row raise
        /// relativeParent; two starts in a row lower it. In [S P, S A, E A, S A, E A, E P] both A
        /// calls give 0, which is P's index.
        /// </summary>
        private static int EntryParent(TimingRange range, List<TimingEntry> combinedTimes)
        {
            int parentIndex = range.Start;
            int relativeParent = -1;
            while (--parentIndex > 0 && (!combinedTimes[parentIndex].isMethodStart || (!combinedTimes[parentIndex + 1].isMethodStart || relativeParent >= 0)))
            {
                if (combinedTimes[parentIndex].isMethodStart && combinedTimes[parentIndex + 1].isMethodStart)
                {
                    --relativeParent;
                }
                else if (!combinedTimes[parentIndex].isMethodStart && !combinedTimes[parentIndex + 1].isMethodStart)
                {
                    ++relativeParent;
                }
            }

            return parentIndex;
        }

        private static void WriteNestedOutput()
        {
            // Formats nothing unless every start has its end.
            if (StartsMinusEnds == 0)
            {
                // The copy holds the same TimingEntry objects, so duration and merge updates also
                // change the entries in Timings; only the removals stay in the copy.
                var cumulativeTimings = new List<TimingEntry>(Timings);
                var combinedTimings = new List<TimingEntry>();

                // Any exception from merging is swallowed, so formatting goes on with whatever was
                // gathered; the measured gathering time is discarded.
                try
                {
                    var total = StampTime;
                    GatherTimings(cumulativeTimings, combinedTimings);
                    var _ = (StampTime - total) / 1000f;
                }
                catch (Exception)
                {
                    /* catch here just in case there is some weird error gathering the nested timings - don't wanna crash the app. */
                }

                var level = 0;
                var totalTime = 1000000000;

                // A top-level entry is shown without a percentage, and its duration becomes the
                // base for the entries nested below it.
                foreach (var entry in cumulativeTimings)
                {
                    if (entry.isMethodStart)
                    {
                        ++level;
                        var showPercentage = level == 1;
                        WriteLine(entry, level, true, !showPercentage, totalTime);

                        if (showPercentage)
                        {
                            totalTime = entry.time;
                        }
                    }
                    else
                    {
                        --level;
                    }
                }

                // Summary entries for unmerged repeats, shown at depth 1 and skipped when their
                // time is zero.
                if (combinedTimings.Count > 0)
                {
                    foreach (var entry in combinedTimings)
                    {
                        WriteLine(entry, 1, false, false, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one report line: "*** " plus two spaces per level beyond 1, then the name with "
        /// (cN)" when N calls were merged, cut or padded to 50 characters, then seconds. For time
        /// 250 and totalTime 1000 it appends "   0.250" and " 25.0%".
        /// </summary>
        private static void WriteLine(TimingEntry entry, int level, bool showZeroTime, bool showPercentage, int totalTime)
        {
            var time = entry.time;
            var sec = time / 1000f;

            if (showZeroTime || sec > float.Epsilon)
            {
                var theReport = entry.methodName;
                var levelIndicator = "*** ";
                for (int i = 1; i < level; ++i)
                {
                    levelIndicator += "  ";
                }

                if (entry.timesCombined > 1)
                {
                    theReport += $" (c{entry.timesCombined})";
                }

                if (theReport.Length > 50)
                {
                    theReport = theReport.Substring(0, 50);
                }
                else if (levelIndicator.Length < 50)
                {
                    theReport = theReport.PadRight(50);
                }

                levelIndicator += theReport;
                levelIndicator += sec.ToString("0.000").PadLeft(8);

                if (showPercentage)
                {
                    // A base of 0 or 1 gives 0 instead of dividing.
                    var percent = totalTime > 1 ? (100f * time / totalTime) : 0;
                    levelIndicator += percent.ToString("0.0").PadLeft(5) + "%";
                }
            }
        }

        [Conditional("DEBUG")]
        public static void SystemTimeStamp(string message)
        {
            // Passes "<milliseconds since midnight> message" to the handler only while
            // WriteOutSystemTimings is true, which is the default.
            if (WriteOutSystemTimings)
            {
                DebugWriteLineHandler(StampTime.ToString() + " " + message);
            }
        }

        private static void DefaultWriteLineHandler(string mesg)
        {
            // no default behavior to actually write!
        }

        public static void SetCustomWriteLineHandler(Action<string> customWriteLineHandler)
        {
            // Passing null restores the do-nothing default, so the handler is never null.
            DebugWriteLineHandler = customWriteLineHandler ?? new Action<string>(DefaultWriteLineHandler);
        }

        public static bool WriteOutSystemTimings
        {
            get => writeOutSystemTimings;

            set => writeOutSystemTimings = value;
        }
    }
}
