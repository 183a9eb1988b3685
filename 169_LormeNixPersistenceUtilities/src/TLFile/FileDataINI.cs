using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.Persistence.Utilities.TLFile
{
    /// <summary>Represents the contents of an .ini file in data form.</summary>
    public class FileDataINI
    {
        private List<Section> sections;
        private List<Entry> entries;
        /// <summary>
        /// Section names match case-insensitively, so [Trusses] and [TRUSSES] are the same section.
        /// </summary>
        private Dictionary<string, int> sectionLookup; // <sectionName, sectionIndex>
        private bool entriesSorted;
        private Entry searchEntry;
        Comparer<Entry> entryComparer;

        private enum LineType
        {
            Unknown,
            Section,  // [section_name]
            Comment,  // # comment line OR ; comment line
            Entry,    // key=value
        }

        /// <summary>Represents [data_section] lines from .ini file</summary>
        public class Section
        {
            internal Section(string sectionName, int startingIndex)
            {
                Name = sectionName;
                Index = startingIndex;
            }

            /// <summary>The name of the section.</summary>
            public string Name { get; internal set; }

            internal int Index { get; set; }

            /// <summary>The count of key=value entries under the section.</summary>
            public int EntryCount { get; internal set; }

            internal int EntryIndexBegin { get; set; }

            /// <summary>Returns string representation of Section name entry '[section_name]'.</summary>
            public override string ToString()
            {
                return "[" + Name + "]";
            }
        }

        /// <summary>Represents a 'key=value' line from .ini file.</summary>
        public class Entry
        {
            internal Entry(string entryKey, string entryValue, int sectionIdentifier)
            {
                Key = entryKey;
                Value = entryValue;
                SectionID = sectionIdentifier;
            }

            /// <summary>The key=value entry's key string.</summary>
            public string Key { get; internal set; }

            /// <summary>The key=value entry's value string.</summary>
            public string Value { get; internal set; }

            internal int SectionID { get; set; }

            /// <summary>Returns string representation of key=value entry.</summary>
            public override string ToString()
            {
                return Key + "=" + Value;
            }
        }

        /// <summary>Gets an enumerable list of section names and entry counts in the .ini file.</summary>
        public IEnumerable<Section> Sections { get { return this.sections; } }

        /// <summary>Gets an enumerable list of section names in the .ini file.</summary>
        public IEnumerable<String> SectionNames { get { return this.sections.Select(s => s.Name); } }

        /// <summary>Gets the count of sections defined in the file.</summary>
        public int SectionCount { get { return this.sections.Count; } }

        /// <summary>Gets an enumerable list of key/value entries in the .ini file.</summary>
        public IEnumerable<Entry> Entries { get { return this.entries; } }

        /// <summary>Gets the count of key/value entries defined in the file.</summary>
        public int EntryCount { get { return this.entries.Count; } }

        /// <summary>Default constructor - initialize values.</summary>
        protected FileDataINI()
        {
            this.sections = new List<Section>();
            this.entries = new List<Entry>();
            this.sectionLookup = new Dictionary<String, int>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>static method that parses .ini file contents from stream and prepares object instance.</summary>
        public static FileDataINI FromStream(Stream iniTextStream)
        {
            return ParseFromText(new StreamReader(iniTextStream));
        }

        /// <summary>static method that parses .ini file contents from text and prepares object instance.</summary>
        public static FileDataINI FromText(TextReader iniTextReader)
        {
            return ParseFromText(iniTextReader);
        }

        /// <summary>static method that parses .ini file contents from text and prepares an object instance.</summary>
        private static FileDataINI ParseFromText(TextReader reader)
        {
            FileDataINI iniData = new FileDataINI();
            LineType lineType;
            IndexData indexData = new IndexData();
            int currentSectionID = -1;

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lineType = ParseLine(line, ref indexData);

                switch (lineType)
                {
                    case LineType.Section:
                        // [section_name] line
                        string sectionName = indexData.GetSectionName(line);

                        // A repeated section header reuses the first section's index, so its
                        // entries merge into that section. Until SortEntries runs, those entries
                        // are not contiguous.
                        currentSectionID = iniData.sections.Count;
                        int sectionIdx = iniData.GetSectionIndex(sectionName);
                        if (-1 != sectionIdx)
                        {
                            currentSectionID = sectionIdx;
                        }
                        else
                        {
                            Section section = new Section(sectionName, currentSectionID);
                            iniData.sections.Add(section);
                            section.EntryIndexBegin = iniData.entries.Count;

                            iniData.sectionLookup.Add(sectionName, currentSectionID);
                        }
                        break;

                    case LineType.Entry:
                        string key = indexData.GetKey(line);
                        string value = indexData.GetValue(line);

                        // Entries before any section header get section ID -1 and belong to no
                        // section.
                        Entry entry = new Entry(key, value, currentSectionID);
                        iniData.entries.Add(entry);

                        if (-1 != currentSectionID)
                        {
                            Section current_Section = iniData.sections[currentSectionID];
                            current_Section.EntryCount = current_Section.EntryCount + 1;
                        }

                        break;

                    case LineType.Comment:
                    case LineType.Unknown:
                        // ignore lines without necessary tokens or just comments
                        break;
                }
            }
            return iniData;
        }

        /// <summary>Identifies parts of a key=value entry based on position of specific found tokens: '=', '#', ';', '[', and ']'.</summary>
        private static LineType ParseLine(string line, ref IndexData indexData)
        {
            LineType lineType = LineType.Unknown;
            indexData.Begin = -1;
            indexData.End = -1;
            indexData.EqualSign = -1;
            indexData.Comment = -1;

            // The scan stops at the first character that decides the type. "a=b#c" is an entry
            // with value "b#c", while "#a=b" is a comment. EqualSign > 0 rejects an empty key. The
            // length check rejects "a=" when the '=' is last.
            int length = line.Length;
            for (int i = 0; i < length; ++i)
            {
                switch (line[i])
                {
                    case '[':
                        indexData.Begin = i;
                        break;
                    case ']':
                        indexData.End = i;
                        break;
                    case '=':
                        indexData.EqualSign = i;
                        break;
                    case '#':
                    case ';':
                        indexData.Comment = i;
                        break;
                }
                if (indexData.Begin >= 0 && indexData.End > indexData.Begin)
                {
                    lineType = LineType.Section;
                    break;
                }
                else if (indexData.Comment >= 0)
                {
                    lineType = LineType.Comment;
                    break;
                }
                else if (indexData.EqualSign > 0 && indexData.EqualSign < length - 1)
                {
                    lineType = LineType.Entry;
                    break;
                }
            }
            return lineType;
        }

        /// <summary>Alphabetically sort entries in .ini file contents by section then by key.</summary>
        private void SortEntries()
        {
            if (!this.entriesSorted)
            {
                // Entries with section -1 have a null section name, so they sort before every
                // named section.
                this.entries.Sort(CompareEntry_Alpha);

                int currentSectionID = -1;
                for (int i = 0; i < this.entries.Count; ++i)
                {
                    if (this.entries[i].SectionID != currentSectionID)
                    {
                        currentSectionID = this.entries[i].SectionID;
                        // The first sectionless entries match the starting -1 and are skipped, so
                        // sections[-1] is never indexed. After sorting, each section's entries are
                        // contiguous from this index.
                        this.sections[currentSectionID].EntryIndexBegin = i;
                    }
                }
                this.entriesSorted = true;
            }
        }

        private string GetSectionName(Entry entry)
        {
            string sectionName = null;
            if (entry.SectionID != -1)
            {
                sectionName = this.sections[entry.SectionID].Name;
            }
            return sectionName;
        }

        /// <summary>Specialized to sort .ini file key by section then key using the InvariantCulture.</summary>
        private int CompareEntry_Alpha(Entry entry1, Entry entry2)
        {
            int result = 0;
            string section1 = GetSectionName(entry1);
            string section2 = GetSectionName(entry2);

            result = String.Compare(section1, section2, StringComparison.InvariantCultureIgnoreCase);
            if (0 == result)
            {
                result = String.Compare(entry1.Key, entry2.Key, StringComparison.InvariantCultureIgnoreCase);
            }
            return result;
        }

        /// <summary>Gets the index location of the specified section name in the array, or -1 if not found.</summary>
        private int GetSectionIndex(string sectionName)
        {
            int sectionIndex = -1;

            int lookupVal;
            if (this.sectionLookup.TryGetValue(sectionName, out lookupVal))
            {
                sectionIndex = lookupVal;
            }
            return sectionIndex;
        }

        /// <summary>Gets the the value string of a key from a specified section, or null if not found.</summary>
        public string GetEntryValue(string sectionName, string keyName)
        {
            // ensure sorted entries
            if (!this.entriesSorted)
            {
                this.SortEntries();
            }

            int sectionIndex = GetSectionIndex(sectionName);
            int startIndex = 0;
            int endIndex = this.entries.Count - 1;

            // An unknown section name falls back to the range of entries before the first
            // section's begin index.
            Section section = sectionIndex != -1 ? this.sections[sectionIndex] : null;
            if (null != section)
            {
                startIndex = section.EntryIndexBegin;
                endIndex = (startIndex + section.EntryCount) - 1;
            }
            else if (this.sections.Count > 0)
            {
                endIndex = this.sections[0].EntryIndexBegin - 1;
            }

            // The search key and comparer are cached on the instance and overwritten on each
            // lookup.
            if (null == this.searchEntry)
            {
                this.searchEntry = new Entry(null, null, -1);
            }
            this.searchEntry.Key = keyName;
            this.searchEntry.SectionID = sectionIndex;
            if (null == this.entryComparer)
            {
                this.entryComparer = Comparer<Entry>.Create(CompareEntry_Alpha);
            }

            int count = endIndex - startIndex + 1;
            // The binary search is limited to the section's range. With duplicate keys, whichever
            // match it finds is returned.
            int bsResult = this.entries.BinarySearch(startIndex, count, this.searchEntry, this.entryComparer);

            Entry entry = bsResult >= 0 ? this.entries[bsResult] : null;
            return null == entry ? null : entry.Value;
        }

        /// <summary>Returns a short-lived list view starting at the section name and ending just before the next section.</summary>
        public IEnumerable<Entry> GetEntriesInSection(string sectionName)
        {
            // ensure sorted entries
            if (!this.entriesSorted)
            {
                this.SortEntries();
            }

            int sectionIndex = GetSectionIndex(sectionName);
            int startIndex = 0;
            int endIndex = this.entries.Count - 1;

            Section section = sectionIndex != -1 ? this.sections[sectionIndex] : null;
            if (null != section)
            {
                startIndex = section.EntryIndexBegin;
                endIndex = (startIndex + section.EntryCount) - 1;
            }
            else if (this.sections.Count > 0)
            {
                endIndex = this.entries.Count - this.sections.Sum(s => s.EntryCount) - 1;
            }

            int count = endIndex - startIndex + 1;
            // GetRange copies the entries into a new list, so later sorting does not change the
            // result.
            return this.entries.GetRange(startIndex, count);
        }

        /// <summary>Container to encapsulate data: indexes of tokens in a string.</summary>
        private struct IndexData
        {
            public int Begin;
            public int End;
            public int EqualSign;
            public int Comment;

            /// <summary>Gets a value indicating whether this structure has values assigned.</summary>
            public bool IsEmpty { get { return Begin == -1 && End == -1 && EqualSign == -1 && Comment == -1; } }

            /// <summary>Returns whether the specified index is non-negative and less-than the associated string's length.</summary>
            private bool ValidIndex(int index, string sourceLine)
            {
                return index >= 0 && index < sourceLine.Length;
            }

            public string GetSectionName(string sourceLine)
            {
                if (!IsEmpty && ValidIndex(Begin, sourceLine) && ValidIndex(End, sourceLine))
                {
                    // The brackets are excluded, so "[Packages]" gives "Packages". Keys and values
                    // are not trimmed.
                    return sourceLine.Substring(Begin + 1, End - Begin - 1);
                }
                return null;
            }

            public string GetKey(string sourceLine)
            {
                if (!IsEmpty && ValidIndex(EqualSign, sourceLine))
                {
                    return sourceLine.Substring(0, EqualSign);
                }
                return null;
            }

            public string GetValue(string sourceLine)
            {
                if (!IsEmpty && ValidIndex(EqualSign, sourceLine))
                {
                    // The value is everything after the first '=' found by ParseLine.
                    return sourceLine.Substring(EqualSign + 1, sourceLine.Length - 1 - EqualSign);
                }
                return null;
            }
        }

    }
}
