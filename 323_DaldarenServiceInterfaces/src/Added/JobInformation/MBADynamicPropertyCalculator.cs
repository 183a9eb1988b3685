using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.Common.BusinessEntities.Formulas;

// The job's MBA attributes as dynamic properties of a model (part 185's model extraction hands
// them to the model search): written from that call, no part held it. The attributes are kept as
// part 186's job report reads them (its MBAAttributeHelper): the definitions ("id=name" lines) in
// MBAAttributes.txt beside the program, the job's values ("id=value" lines) in
// MBAAttributeValues.txt in the job's folder.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Answers the MBA attribute properties ("MBA Attributes.NAME") with the job's value of the
    /// defined attribute of that name (empty when the job's folder gives none); any other
    /// property gets null, so another calculator supplies it.
    /// </summary>
    public class MBADynamicPropertyCalculator : IDynamicPropertyCalculator
    {
        private const string DefinitionsFileName = "MBAAttributes.txt";
        private const string ValuesFileName = "MBAAttributeValues.txt";
        private const string FormulaPrefix = "MBA Attributes.";

        private readonly IJob _job;

        public MBADynamicPropertyCalculator(IJob job)
        {
            _job = job;
        }

        public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
        {
            if (_job == null)
            {
                return null;
            }

            Dictionary<int, string> definitions = ReadEntries(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefinitionsFileName));
            foreach (KeyValuePair<int, string> definition in definitions)
            {
                if (DynamicPropertyIds.TryGetId(FormulaPrefix + definition.Value, out Guid id) && id == propertyId)
                {
                    string value = string.Empty;
                    if (!string.IsNullOrEmpty(_job.Folder))
                    {
                        ReadEntries(Path.Combine(_job.Folder, ValuesFileName)).TryGetValue(definition.Key, out value);
                    }
                    return new StringResult(value ?? string.Empty);
                }
            }

            return null;
        }

        /// <summary>
        /// The file's "id=text" entries (a later line of the same id gives its text); none when the
        /// file is missing. Blank lines, lines starting with '#' and lines without a whole-number
        /// id are skipped.
        /// </summary>
        private static Dictionary<int, string> ReadEntries(string path)
        {
            var entries = new Dictionary<int, string>();
            if (!File.Exists(path))
            {
                return entries;
            }

            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                int separator = text.IndexOf('=');
                if (text.Length == 0 || text[0] == '#' || separator <= 0 ||
                    !int.TryParse(text.Substring(0, separator).Trim(), out int id))
                {
                    continue;
                }
                entries[id] = text.Substring(separator + 1).Trim();
            }

            return entries;
        }
    }
}
