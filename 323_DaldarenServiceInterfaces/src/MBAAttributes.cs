using System;
using System.Collections.Generic;
using System.IO;

// The MBA attributes: the job report of part 186 (its MBAAttributeHelper) adds them as columns and
// part 185's model extraction hands them to the model search (MBADynamicPropertyCalculator); no
// part held them: written from those callers. The attributes are defined once for the program
// (their ids and names) and take their values per job folder.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Reads the MBA attribute definitions and a job folder's attribute values. Both are kept as
    /// text files of "id=text" lines: the definitions (id=name) in MBAAttributes.txt beside the
    /// program, the values (id=value) in MBAAttributeValues.txt in the job's folder. Lines that
    /// are blank, start with '#' or have no whole-number id are skipped.
    /// </summary>
    public static class MBAAttributes
    {
        public const string DefinitionsFileName = "MBAAttributes.txt";

        public const string ValuesFileName = "MBAAttributeValues.txt";

        /// <summary>
        /// The ids of the defined attributes, in the order the definitions file lists them; none
        /// when there is no definitions file.
        /// </summary>
        public static IEnumerable<int> AttributeIDs
        {
            get { return ReadEntries(DefinitionsFilePath).Keys; }
        }

        /// <summary>
        /// The attribute's name; its id as text when it is not defined.
        /// </summary>
        public static string GetAttributeName(int attributeID)
        {
            string name;
            return ReadEntries(DefinitionsFilePath).TryGetValue(attributeID, out name) ? name : attributeID.ToString();
        }

        /// <summary>
        /// The attribute's value for the job in the folder; empty when the folder gives none.
        /// </summary>
        public static string GetAttributeValue(string jobFolder, int attributeID)
        {
            if (string.IsNullOrEmpty(jobFolder))
            {
                return string.Empty;
            }
            string value;
            return ReadEntries(Path.Combine(jobFolder, ValuesFileName)).TryGetValue(attributeID, out value) ? value : string.Empty;
        }

        private static string DefinitionsFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefinitionsFileName); }
        }

        /// <summary>
        /// The file's entries by id, in file order (a later line of the same id gives its text);
        /// none when the file is missing.
        /// </summary>
        private static OrderedEntries ReadEntries(string path)
        {
            OrderedEntries entries = new OrderedEntries();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string text = line.Trim();
                    int separator = text.IndexOf('=');
                    int id;
                    if (text.Length == 0 || text[0] == '#' || separator <= 0 ||
                        !int.TryParse(text.Substring(0, separator).Trim(), out id))
                    {
                        continue;
                    }
                    if (!entries.ContainsKey(id))
                    {
                        entries.Keys.Add(id);
                    }
                    entries[id] = text.Substring(separator + 1).Trim();
                }
            }
            return entries;
        }

        /// <summary>
        /// Texts by id, with the ids in the order first read.
        /// </summary>
        private sealed class OrderedEntries : Dictionary<int, string>
        {
            public new List<int> Keys { get; } = new List<int>();
        }
    }
}
