/*
 * Collects change tokens grouped by level name, plus a map from package type to package names.
 * Changes with no level are stored in the same dictionary under a reserved key, which the
 * per-level read hides and the non-level accessor exposes. Add methods append to a level's list or
 * create it. Remove methods delete tokens by item id and drop a level, together with its name in
 * Levels, once its list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class ModelChangeInfo : ModelSyncFilters, IModelChangeInfoAccessor
    {
        /// <summary>
        /// Map of levels and the items that changed on those levels
        /// </summary>
        private Dictionary<string, List<IModelItemChangeToken>> _modelItems;

        /// <summary>
        /// Map of packages based on their package type.
        /// </summary>
        private Dictionary<Guid, List<string>> _packageMap;

        private Dictionary<string, List<IModelItemChangeToken>> ModelItems
        {
            get { return _modelItems; }
            set { _modelItems = value; }
        }
        private Dictionary<Guid, List<string>> PackageMap
        {
            get { return _packageMap; }
            set { _packageMap = value; }
        }
        /// <summary>
        /// This is the reserved key for non-level changes. A real level with this exact name would
        /// be merged with them and hidden by the parameterless GetLevelChanges.
        /// </summary>
        private const string _imaginaryLevelName = "_Imaginary_Level_Name_";
        private string ImaginaryLevelName
        {
            get { return _imaginaryLevelName; }
        }

        public ModelChangeInfo()
        {
            _modelItems = new Dictionary<string, List<IModelItemChangeToken>>();
            _packageMap = new Dictionary<Guid, List<string>>();
        }

        /// <summary>
        /// Unlike the public constructor, this one creates no dictionaries; both come only from
        /// what SetFields assigns from the serialized data.
        /// </summary>
        protected ModelChangeInfo(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #region IModelChangeInfoAccessor Members

        /// <summary>
        /// Copies every entry except the reserved non-level key into a new dictionary. The set of
        /// levels is a copy, but each value is the same list object held in ModelItems.
        /// </summary>
        public Dictionary<string, IEnumerable<IModelItemChangeToken>> GetLevelChanges()
        {
            var changes = new Dictionary<string, IEnumerable<IModelItemChangeToken>>();
            foreach (var kvp in ModelItems)
            {
                if (kvp.Key == ImaginaryLevelName)
                    continue;

                changes.Add(kvp.Key, kvp.Value);
            }
            return changes;
        }

        /// <summary>
        /// Scans the entries linearly, comparing keys by ordinal string equality. An unknown or
        /// null name yields an empty sequence rather than null.
        /// </summary>
        public IEnumerable<IModelItemChangeToken> GetLevelChanges(string levelName)
        {
            foreach (var kvp in ModelItems)
            {
                if (kvp.Key == levelName)
                    return kvp.Value;
            }

            return Enumerable.Empty<IModelItemChangeToken>();
        }

        public IEnumerable<IModelItemChangeToken> GetNonLevelChanges()
        {
            return GetLevelChanges(ImaginaryLevelName);
        }

        public Dictionary<Guid, IEnumerable<string>> GetPackageMapChanges()
        {
            var packageMap = new Dictionary<Guid, IEnumerable<string>>();
            foreach (var kvp in PackageMap)
                packageMap.Add(kvp.Key, kvp.Value);

            return packageMap;
        }

        /// <summary>
        /// Returns the dictionary's own key collection, so it reflects any later AddPackageMapEntry
        /// calls.
        /// </summary>
        public IEnumerable<Guid> GetPackageTypeChanges()
        {
            return PackageMap.Keys;
        }

        #endregion

        /// <summary>
        /// Removes every token on the level whose ItemID matches, not just the first. For example,
        /// with ids A, B, A: at lc 0 the first A is removed and lc drops to -1, and the loop
        /// returns to index 0, where it finds B. It then removes the second A at index 1. An
        /// unknown level name does nothing.
        /// </summary>
        public void RemoveLevelChanges(string levelName, Guid changedItemId)
        {
            List<IModelItemChangeToken> changesOnLevel;
            if (ModelItems.TryGetValue(levelName, out changesOnLevel))
            {
                // parse through to find the item
                for (int lc = 0; lc < changesOnLevel.Count(); lc++)
                {
                    if (changesOnLevel[lc].ItemID == changedItemId)
                    {
                        changesOnLevel.Remove(changesOnLevel[lc]);
                        lc--;
                    }
                }

                // An emptied level loses both its key and its entry in Levels, so a later
                // AddLevelChanges starts a fresh list.
                if (!changesOnLevel.Any())
                {
                    ModelItems.Remove(levelName);
                    Levels.Remove(levelName);
                }
            }
        }
        public void RemoveNonLevelChanges(Guid changedItemId)
        {
            List<IModelItemChangeToken> changesOnLevel;
            if (ModelItems.TryGetValue(ImaginaryLevelName, out changesOnLevel))
            {
                // parse through to find the item
                for (int lc = 0; lc < changesOnLevel.Count(); lc++)
                {
                    if (changesOnLevel[lc].ItemID == changedItemId)
                    {
                        changesOnLevel.Remove(changesOnLevel[lc]);
                        lc--;
                    }
                }
                if (!changesOnLevel.Any())
                {
                    ModelItems.Remove(ImaginaryLevelName);
                    Levels.Remove(ImaginaryLevelName);
                }
            }
        }

        /// <summary>
        /// A new level stores the caller's list itself, not a copy, so later edits to that list
        /// show up here; an existing level gets the items appended. Neither overload adds anything
        /// to Levels.
        /// </summary>
        public void AddLevelChanges(string levelName, List<IModelItemChangeToken> changedItems)
        {
            List<IModelItemChangeToken> changesOnLevel;
            if (ModelItems.TryGetValue(levelName, out changesOnLevel))
            {
                changesOnLevel.AddRange(changedItems);
                return;
            }

            ModelItems.Add(levelName, changedItems);
        }

        public void AddLevelChanges(string levelName, IModelItemChangeToken changedItem)
        {
            List<IModelItemChangeToken> changesOnLevel;
            if (ModelItems.TryGetValue(levelName, out changesOnLevel))
            {
                changesOnLevel.Add(changedItem);
                return;
            }

            ModelItems.Add(levelName, new List<IModelItemChangeToken> { changedItem });
        }

        public void AddNonLevelChanges(List<IModelItemChangeToken> changedItems)
        {
            List<IModelItemChangeToken> changesOnLevel;
            if (ModelItems.TryGetValue(ImaginaryLevelName, out changesOnLevel))
            {
                changesOnLevel.AddRange(changedItems);
                return;
            }

            ModelItems.Add(ImaginaryLevelName, changedItems);
        }

        public void AddNonLevelChanges(IModelItemChangeToken changedItem)
        {
            List<IModelItemChangeToken> changesOnLevel;
            if (ModelItems.TryGetValue(ImaginaryLevelName, out changesOnLevel))
            {
                changesOnLevel.Add(changedItem);
                return;
            }

            ModelItems.Add(ImaginaryLevelName, new List<IModelItemChangeToken> { changedItem });
        }

        /// <summary>
        /// Creates the type's list on first use and appends to it otherwise, keeping repeated
        /// names. Each call also passes the name to Packages.
        /// </summary>
        public void AddPackageMapEntry(Guid packageType, string packageName)
        {
            List<string> packageNames;
            if (PackageMap.TryGetValue(packageType, out packageNames))
            {
                packageNames.Add(packageName);
            }
            else
            {
                PackageMap.Add(packageType, new List<string> { packageName });
            }

            Packages.Add(packageName);
        }
    }
}
