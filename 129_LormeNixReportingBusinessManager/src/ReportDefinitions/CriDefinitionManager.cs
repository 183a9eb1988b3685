using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    /// <summary>
    /// Provides management services around CRI registration.
    /// </summary>
    /// <remarks>
    /// There are two ways of managing CRI lists; you can call Load() to
    /// get the current list and interrogate it, modify, and so on,
    /// then call Save(). Otherwise, you can call Update() with
    /// any changed info. The reason for the first approach is that
    /// it avoid errors due to duplicated objects being used in different
    /// people's copies of the following list.
    /// </remarks>
    public class CriDefinitionManager
    {
        #region Private fields
        private TransactionManager _transactionManager;
        private IDictionary<string, CustomReportItemEntry> _allDefinitions;
        private Guid? _lormeNixSettingsId;
        private Guid? _userSettingsId;
        private bool _isInitialised;
        private bool _isDefaultDatabase;
        #endregion Private fields

        #region Public properties
        /// <summary>
        /// Gets a list of custom report items sorted by their 'sequence' property.
        /// </summary>
        /// <value>The sorted cri definitions.</value>
        public IList<CustomReportItemEntry> SortedCriDefinitions
        {
            get
            {
                // Returns a new sorted copy on every call. Changing the list does not change the
                // manager, but changing an entry in it does.
                List<CustomReportItemEntry> result = new List<CustomReportItemEntry>(this.EntriesByType.Values);
                result.Sort(CompareBySequence);
                return result;
            }
        }

        /// <summary>
        /// Gets sorted CRI type names, sorted by their defined sequence number.
        /// </summary>
        /// <value>The sorted cri types.</value>
        public IList<string> SortedCriTypes
        {
            get
            {
                IList<CustomReportItemEntry> entries = this.SortedCriDefinitions;
                int i = 0;
                string[] result = new string[entries.Count];
                foreach (CustomReportItemEntry entry in entries)
                {
                    result[i++] = entry.CriType;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this manager has been initialised
        /// (i.e., whether we have done our first saved the CRI definitions.
        /// </summary>
        /// <value><c>true</c> if this instance is initialised; otherwise, <c>false</c>.</value>
        public bool IsInitialised
        {
            get
            {
                // Reading this property triggers the first load, which is what sets the flag.
                this.EnsureLoaded();
                return _isInitialised;
            }
        }
        #endregion Public properties

        #region Private properties
        private IDictionary<string, CustomReportItemEntry> EntriesByType
        {
            get
            {
                this.EnsureLoaded();
                return _allDefinitions;
            }
        }

        /// <summary>
        /// The highest Sequence among loaded entries, or -1 when there are none.
        /// </summary>
        private int MaxSequence
        {
            get
            {
                int? result = null;
                foreach (CustomReportItemEntry entry in this.EntriesByType.Values)
                {
                    if (result.HasValue)
                    {
                        result = Math.Max(result.Value, entry.Sequence);
                    }
                    else
                    {
                        result = entry.Sequence;
                    }
                }
                // -1 lets callers number new entries from MaxSequence + 1 starting at 0.
                return result ?? -1;
            }
        }
        #endregion Private properties

        #region Construction
        public CriDefinitionManager()
            : this(TransactionManager.DefaultInstance)
        {
        }

        public CriDefinitionManager(TransactionManager database)
        {
            // A null argument falls back to the default instance and is treated exactly like
            // passing that instance.
            if (database == null)
            {
                _transactionManager = LormeNix.Infrastructure.ManagerBC.TransactionManager.DefaultInstance;
                _isDefaultDatabase = true;
            }
            else
            {
                _transactionManager = database;
                _isDefaultDatabase = (database == LormeNix.Infrastructure.ManagerBC.TransactionManager.DefaultInstance);
            }
        }
        #endregion Construction

        #region Methods
        /// <summary>
        /// Tries to get a cri item by type. Quietly searches without case sensitivity if
        /// the type is not found directly.
        /// </summary>
        /// <param name="criType">Type of the cri.</param>
        /// <param name="entry">The entry.</param>
        /// <returns></returns>
        public bool TryGetCriByType(string criType, out CustomReportItemEntry entry)
        {
            // The dictionary is built without a comparer, so this first lookup is exact and
            // case-sensitive. A null criType throws here.
            if(this.EntriesByType.TryGetValue(criType, out entry) == true)
            {
                return true;
            }
            else
            {
                string upperType = criType.ToUpperInvariant();
                // _allDefinitions is read directly, which is valid because EntriesByType above has
                // already loaded it.
                foreach(CustomReportItemEntry candidate in _allDefinitions.Values)
                {
                    // Fallback: the first entry whose CriType matches ignoring case, or whose
                    // class name ends with the given text ignoring case. Dictionary enumeration
                    // order decides which entry wins when several match.
                    if (string.CompareOrdinal(candidate.CriType.ToUpperInvariant(), upperType) == 0)
                    {
                        entry = candidate;
                        return true;
                    }
                    else
                    {
                        if (candidate.CriClassName.ToUpperInvariant().EndsWith(upperType, StringComparison.Ordinal))
                        {
                            entry = candidate;
                            return true;
                        }
                    }
                }
                entry = null;
                return false;
            }
        }

        /// <summary>
        /// Gets the changes that we'll need to store to commit the current
        /// CRI definition list to the database.
        /// </summary>
        /// <returns></returns>
        public ChangedEntity[] GetChanges()
        {
            List<CriDefinition> userDefinitions = new List<CriDefinition>();
            List<CriDefinition> lormeNixDefinitions = new List<CriDefinition>();

            ICollection<CustomReportItemEntry> entries = this.EntriesByType.Values;
            // Sequences are made contiguous before encoding, so the stored XML carries the same
            // order as SortedCriDefinitions.
            ResequenceEntries(entries);
            foreach (CustomReportItemEntry entry in entries)
            {
                CriDefinition definition = entry.Definition;
                // Vendor and user definitions are stored in two separate settings records, split
                // by the IsUserDefined flag set during loading.
                if(definition.IsUserDefined == true)
                {
                    userDefinitions.Add(definition);
                }
                else
                {
                    lormeNixDefinitions.Add(definition);
                }
            }

            string lormeNixXmlEntries = CriDefinitionHelper.EncodeCollection(lormeNixDefinitions, true);
            string userXmlEntries = CriDefinitionHelper.EncodeCollection(userDefinitions, true);

            List<ChangedEntity> result = new List<ChangedEntity>(2);

            // Each call yields the changes needed to create or update one settings record, even
            // when its list is empty.
            result.AddRange(GetSettingsChanges(lormeNixXmlEntries, false));

            result.AddRange(GetSettingsChanges(userXmlEntries, true));
            return result.ToArray();
        }

        /// <summary>
        /// Saves any changes that have been made to the list of CRIdefinitions.
        /// </summary>
        public List<BrokenRule> Save()
        {
            ChangedEntity[] changes = this.GetChanges();

            // A manager built on the default transaction manager saves through the reporting
            // settings manager. Any other transaction manager saves directly.
            if (_isDefaultDatabase == true)
            {
                ReportingSettingsManagerBC criManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
                return criManager.UpdateChanges(changes, null);
            }
            else
            {
                return _transactionManager.Save(changes);
            }
        }

        /// <summary>
        /// Updates the list of all cri entries, replacing any existing set.
        /// </summary>
        /// <param name="allEntries">All entries.</param>
        public void UpdateAll(ICollection<CustomReportItemEntry> allEntries)
        {
            // This does not trigger a load. Once _allDefinitions is set, EnsureLoaded never reads
            // the stored settings for this instance.
            if (_allDefinitions == null)
            {
                _allDefinitions = new Dictionary<string, CustomReportItemEntry>();
            }
            else
            {
                _allDefinitions.Clear();
            }

            if (allEntries.Count > 0)
            {
                foreach (CustomReportItemEntry entry in allEntries)
                {
                    // Keyed by CriType, so a later entry with the same type replaces an earlier
                    // one. A null collection throws at the Count check above.
                    _allDefinitions[entry.CriType] = entry;
                }

                ResequenceEntries(_allDefinitions.Values);
            }
        }

        /// <summary>
        /// Updates the list with the given entries.
        /// </summary>
        /// <remarks>
        /// If you update an entry that already exists, it will find and replace the existing
        /// entry, preserving the sequence number of the existing one. Unknown entries are
        /// added at the end.
        /// </remarks>
        /// <param name="newOrUpdatedEntries">The cri entries to update.</param>
        public void Update(ICollection<CustomReportItemEntry> newOrUpdatedEntries)
        {
            // Reading EntriesByType loads the stored definitions first if nothing is held yet.
            IDictionary<string, CustomReportItemEntry> existingEntries = this.EntriesByType;
            List<CustomReportItemEntry> newEntries = new List<CustomReportItemEntry>();
            foreach (CustomReportItemEntry incomingEntry in newOrUpdatedEntries)
            {
                CustomReportItemEntry existingEntry;
                if (existingEntries.TryGetValue(incomingEntry.CriType, out existingEntry) == true)
                {
                    // A replacement takes over the old entry's position, so updating an item never
                    // reorders the list.
                    incomingEntry.Sequence = existingEntry.Sequence;
                    _allDefinitions[incomingEntry.CriType] = incomingEntry;
                }
                else
                {
                    newEntries.Add(incomingEntry);
                }
            }
            if (newEntries.Count > 0)
            {
                // MaxSequence is -1 when the list is empty, so the first added entry gets 0.
                int sequence = this.MaxSequence + 1;
                // New entries keep the order of their own incoming Sequence values, then are
                // renumbered after the current maximum. With a maximum of 4, incoming sequences 7
                // and 2 become 5 (was 2) and 6 (was 7).
                newEntries.Sort(CompareBySequence);
                foreach (CustomReportItemEntry newEntry in newEntries)
                {
                    newEntry.Sequence = sequence++;
                    // Add throws if two unknown entries in the same call share a CriType. Entries
                    // whose type already exists were handled above and do not reach this point.
                    _allDefinitions.Add(newEntry.CriType, newEntry);
                }
            }
        }

        /// <summary>
        /// Initialises the specified initial CRI definitions.
        /// </summary>
        /// <remarks>
        /// The given XML formatted list of <see cref="CriDefinition"/>s is
        /// classed as the default loaded in by LormeNix (under their company owner ID)
        /// just in case your databse permissions don't allow you to save under that ID.
        /// </remarks>
        /// <param name="initialXmlCriDefs">Encoded CriDefinitions.</param>
        public void Initialise(string initialXmlCriDefs)
        {
            // Runs only when no LormeNix-owned record was found. Otherwise the given XML is
            // ignored.
            if (this.IsInitialised == false)
            {
                IList<CriDefinition> definitions = CriDefinitionHelper.DecodeCollection(initialXmlCriDefs);
                foreach (CriDefinition definition in definitions)
                {
                    // The supplied defaults are always stored as vendor definitions, whatever flag
                    // they carried in the XML.
                    definition.IsUserDefined = false;
                    CustomReportItemEntry entry = new CustomReportItemEntry(definition);
                    // Merged into whatever was already loaded, so user definitions of the same
                    // type are replaced by these defaults.
                    _allDefinitions[entry.CriType] = entry;
                }
                ResequenceEntries(_allDefinitions.Values);

                _isInitialised = true;

                // Saves at once, creating the vendor record, so the next load finds it and reports
                // the manager as initialised.
                this.Save();
            }
        }
        #endregion Methods

        #region Property change handling
        private void EnsureLoaded()
        {
            if (_allDefinitions == null)
            {
                Load();
            }
        }

        private void Load()
        {
            // Cleared before loading because only finding the LormeNix-owned settings record sets
            // it again. Whether a user record exists plays no part in this flag.
            _isInitialised = false;
            IList<CriDefinition> lormeNixLoaded = this.LoadDefinitions(false);
            IList<CriDefinition> userLoaded = this.LoadDefinitions(true);

            _allDefinitions = new Dictionary<string, CustomReportItemEntry>();

            if (lormeNixLoaded != null)
            {
                foreach(CriDefinition definition in lormeNixLoaded)
                {
                    CustomReportItemEntry entry = new CustomReportItemEntry(definition);
                    _allDefinitions[entry.CriType] = entry;
                }
            }

            // Load the user's customised ones. If one of the ones loaded
            // previously is in the list, it will be overwritten.
            if (userLoaded != null)
            {
                foreach (CriDefinition definition in userLoaded)
                {
                    CustomReportItemEntry entry = new CustomReportItemEntry(definition);
                    _allDefinitions[entry.CriType] = entry;
                }
            }

            // The merged set may hold gaps or clashes between the vendor and user sequence
            // numbers. This renumbers them to 0..n-1, keeping their relative order.
            ResequenceEntries(_allDefinitions.Values);
        }

        /// <summary>
        /// Renumbers entries 0..n-1 in order of their current Sequence, working on a copy of the
        /// list. Sequences 3, 8, 8, 20 become 0, 1, 2, 3. List.Sort is not stable, so entries that
        /// shared a sequence may come out in either order.
        /// </summary>
        private static void ResequenceEntries(ICollection<CustomReportItemEntry> entries)
        {
            List<CustomReportItemEntry> result = new List<CustomReportItemEntry>(entries);
            result.Sort(CompareBySequence);
            for(int i = 0; i < result.Count; ++i)
            {
                result[i].Sequence = i;
            }
        }

        private IList<CriDefinition> LoadDefinitions(bool isUserDefined)
        {
            string definitionsXML = null;
            if (isUserDefined == true)
            {
                ReportingSettings settings = this.GetSettings
                    (ReportingSettingsManagerBC.CriConfigurationSettingsId,
                    ReportingSettingsManagerBC.GenericOperatingCompanyId);
                if (settings != null)
                {
                    _userSettingsId = settings.Id;
                    definitionsXML = settings.SettingsXml;
                }
            }
            else
            {
                ReportingSettings settings = this.GetSettings
                    (ReportingSettingsManagerBC.CriConfigurationSettingsId,
                    ReportingSettingsManagerBC.GenericLormeNixId);
                if (settings != null)
                {
                    // Only the presence of the LormeNix-owned record marks the manager as
                    // initialised. This is what makes Initialise skip its work on later runs.
                    _isInitialised = true;
                    _lormeNixSettingsId = settings.Id;
                    definitionsXML = settings.SettingsXml;
                }
            }

            // Each decoded definition is stamped as user or vendor here. GetChanges later relies
            // on this flag to write it back to the record it came from.
            IList<CriDefinition> result = CriDefinitionHelper.DecodeCollection(definitionsXML);
            foreach (CriDefinition definition in result)
            {
                definition.IsUserDefined = isUserDefined;
            }
            return result;
        }

        private ReportingSettings GetSettings(Guid id)
        {
            if (_isDefaultDatabase)
            {
                return ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().Get(id);
            }
            else
            {
                return _transactionManager.Get(typeof(ReportingSettings), id) as ReportingSettings;
            }
        }

        private ReportingSettings GetSettings(Guid targetId, Guid ownerId)
        {
            if (_isDefaultDatabase)
            {
                return ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetByTargetAndOwnerIds(targetId, ownerId);
            }
            else
            {
                return ReportingSettingsManagerBC.GetByTargetAndOwnerIds(_transactionManager, targetId, ownerId);
            }
        }

        private ChangedEntity[] GetSettingsChanges(string xmlCriEntries, bool isUserDefined)
        {
            ReportingSettings existingSettings = null;
            if (isUserDefined == true)
            {
                if (_userSettingsId != null)
                {
                    existingSettings = this.GetSettings(_userSettingsId.Value);
                    // The stored id no longer resolves to a record. It is cleared, and a new
                    // record is built below instead of updating a missing one.
                    if (existingSettings == null)
                    {
                        // All change tracking must have been reset.
                        _userSettingsId = null;
                    }
                }
            }
            else
            {
                if (_lormeNixSettingsId != null)
                {
                    existingSettings = this.GetSettings(_lormeNixSettingsId.Value);
                    if (existingSettings == null)
                    {
                        // All change tracking must have been reset.
                        _lormeNixSettingsId = null;
                    }
                }
            }

            ReportingSettings newSettings;
            if (existingSettings == null)
            {
                newSettings = new ReportingSettings();
                newSettings.TargetType = SettingsTargetType.CriConfiguration;
                newSettings.TargetId = ReportingSettingsManagerBC.CriConfigurationSettingsId;
                newSettings.SettingsXml = xmlCriEntries;
                newSettings.IsUserDefined = isUserDefined;
                if (isUserDefined)
                {
                    newSettings.OwnerType = ReportingSettingsOwnerType.OperatingCompany;
                    newSettings.OwnerId = ReportingSettingsManagerBC.GenericOperatingCompanyId;
                    // The new record's id is remembered, so a later GetChanges on this instance
                    // finds it and updates it rather than creating another.
                    _userSettingsId = newSettings.Id;
                }
                else
                {
                    newSettings.OwnerType = ReportingSettingsOwnerType.LormeNix;
                    newSettings.OwnerId = ReportingSettingsManagerBC.GenericLormeNixId;
                    _lormeNixSettingsId = newSettings.Id;
                }
            }
            else
            {
                // A clone is changed rather than the fetched record, so the helper can compare the
                // old and new states to produce the change set.
                newSettings = existingSettings.Clone() as ReportingSettings;
                newSettings.SettingsXml = xmlCriEntries;
            }

            return LormeNix.Infrastructure.ManagerBC.ManagerBCHelper.GetChanges(existingSettings, newSettings, EntityCacheFactory.Instance.GetCache<ReportingSettings>());
        }
        #endregion Change handling

        #region Overrides
        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (_allDefinitions == null)
            {
                // A manager filled through UpdateAll reports its count here even though Load never
                // ran.
                return "Not initialised.";
            }
            else
            {
                return string.Format("{0} CRIs registered.", _allDefinitions.Count);
            }
        }
        #endregion Overrides

        #region CriEntryComparer
        private class CriEntryComparer : Comparer<CustomReportItemEntry>
        {
            public override int Compare(CustomReportItemEntry lhs, CustomReportItemEntry rhs)
            {
                // Compares only Sequence. Null entries throw, and entries with equal sequences
                // compare as equal.
                return lhs.Sequence.CompareTo(rhs.Sequence);
            }
        }
        /// <summary>
        /// Gets a comparer that allows sorting by the sequence property of a <see cref="CustomReportItemEntry"/>.
        /// </summary>
        public static readonly IComparer<CustomReportItemEntry> CompareBySequence = new CriEntryComparer();
        #endregion CriEntryComparer
    }
}
