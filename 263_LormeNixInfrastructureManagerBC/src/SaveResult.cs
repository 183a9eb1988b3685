/*
 * Carries the outcome of a save: the broken rules, the entity timestamps after the save keyed by
 * entity Id, the timestamps the entities had before it, and one ignore flag per submitted change.
 * Every collection starts out empty, so callers never read null from a getter.
 */
namespace LormeNix.Infrastructure.ManagerBC
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;
    using Foundation.Validation;

    public class SaveResult
    {
        private readonly List<BrokenRule> _brokenRules = new List<BrokenRule>();
        private readonly Dictionary<Guid, SqlBinary> _timestampDictionary = new Dictionary<Guid, SqlBinary>();
        private readonly Dictionary<Guid, SqlBinary> _originalTimestamps = new Dictionary<Guid, SqlBinary>();

        private bool[] _ignoreChanges = new bool[] { };

        public List<BrokenRule> BrokenRules
        {
            get
            {
                return _brokenRules;
            }
        }

        public Dictionary<Guid, SqlBinary> TimestampDictionary
        {
            get
            {
                return _timestampDictionary;
            }
        }

        public Dictionary<Guid, SqlBinary> OriginalTimeStamps
        {
            get
            {
                return _originalTimestamps;
            }
        }

        public bool[] IgnoreChanges
        {
            get
            {
                return _ignoreChanges;
            }

            set
            {
                // A null assignment becomes an empty array, so the getter never returns null.
                _ignoreChanges = value ?? new bool[] { };
            }
        }
    }
}
