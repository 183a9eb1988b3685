/*
 * Manages ReportingSettings rows, each keyed by a target id and an owner id with an owner type,
 * through loading, layered resolution, saving and data transfer. Reads go through GetByTarget or
 * the GetByTargetAndOwnerIds custom function and prefer instances already in the manager's map, so
 * edits held on cached entities are reused. Owner types are ranked LormeNix, OperatingCompany,
 * Facility, User, and ResolveSettingValues walks that order so each more specific level inherits
 * missing CRI and report values from the levels before it. The frame image, member image, designer
 * delivery and entity translation helpers turn XML into ChangedEntity lists through
 * GetXmlSettingsChanges or ManagerBCHelper.GetChanges, and UpdateChangesInternal applies those
 * lists. The data mover overrides select, filter, remap and describe settings by owner type, owner
 * id and target when settings move between systems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.Extensions;
using LormeNix.Reporting.BusinessLogic.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.EntityTranslations;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.Resources;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;

namespace LormeNix.Reporting.BusinessManagers.Settings
{
    /// <summary>
    /// Get, Lookup, AddToMap, RemoveFromMap, Insert, Update, Cache and UpdateChangesInternal are
    /// not defined in this class, so they come from the base manager. The static members work
    /// against a TransactionManager directly and use the instance map only when GetByTarget picks
    /// up the shared manager.
    /// </summary>
    public class ReportingSettingsManagerBC : BaseParentManagerBC<ReportingSettings, ReportingSettingsManagerBC>,
        ISettingsDataTransferManager, ICompositeIdDataTransferManager, IDataTransferManager, IDataManager
    {
        #region Constants
        /// <summary>
        /// Fixed owner ids that mark a row as owned by the generic LormeNix, OperatingCompany or
        /// Facility level rather than by a specific user or organization. IsKnownUser and
        /// IsOwnerGeneric test against exactly these three ids.
        /// </summary>
        public static readonly Guid GenericLormeNixId = ReportingConstants.GenericLormeNixId;
        public static readonly Guid GenericOperatingCompanyId = ReportingConstants.GenericOperatingCompanyId;
        public static readonly Guid GenericFacilityId = new Guid("{83310695-1204-4e0b-8970-14fe858b18fe}");

        /// <summary>
        /// Fixed target ids for system-wide settings rows. Settings for a report definition, output
        /// report or output scheme use that entity's id as TargetId instead, as
        /// RetrieveDependencies shows.
        /// </summary>
        public static readonly Guid CriConfigurationSettingsId = ReportingConstants.CriConfigurationSettingsId;
        public static readonly Guid SystemSettingsTargetId = new Guid("{85B09E31-7C17-4F0B-8B80-D7D663184EC0}");
        public static readonly Guid FrameImageSettingsId = ReportingConstants.FrameImageSettingsId;
        public static readonly Guid MemberImageSettingsId = ReportingConstants.MemberImageSettingsId;
        public static readonly Guid UserSettingsId = new Guid("{09C48939-866E-4A4A-AA9E-1FF2D70A3C7D}");
        public static readonly Guid ManagementRibbonSettingsId = new Guid("{D0B4D43D-0B2E-4F0A-A60F-F4FC38773F22}");

        /// <summary>
        /// More fixed target ids. IsKnownTarget and GetKnownTargetName recognize them when display
        /// names are built, and the designer, composer and translation helpers read and write rows
        /// under them.
        /// </summary>
        public static readonly Guid DesignerDefaultsTargetId = new Guid("{6617E749-5909-4059-A175-09968CF9AB5F}");
        public static readonly Guid ComposerDefaultsTargetId = new Guid("{67FAF4A0-C05D-42BA-ADEC-D3A8DBF90C7F}");
        public static readonly Guid MediaSizeAdjustmentTargetId = new Guid("{FF772E42-179F-4480-A3E0-B4945C361659}");
        public static readonly Guid DesignerDefaultDeliveryDefinitionTargetId = new Guid("{6d194d69-81d2-4893-9301-7ba6ad72caad}");
        public static readonly Guid DesignerLivePreviewDeliveryDefinitionTargetId = new Guid("{703DDE93-A4BA-431A-86FD-9422923DCC04}");
        public static readonly Guid ResultSetSearchOptionsTargetId = new Guid("{A100984F-C410-4EC9-BB3F-F847907A971F}");        
        public static readonly Guid EntityTranslationsTargetId = ReportingConstants.EntityTranslationsTargetId;
        #endregion
        #region Comparers
        /// <summary>
        /// Orders owner types from least to most specific. It is public so callers can sort or
        /// search owner type lists the same way GetOwnerTypesRange does.
        /// </summary>
        public static readonly IComparer<ReportingSettingsOwnerType> CompareSettingsOwnerTypes = new SettingsOwnerTypeComparer();
        private static readonly IComparer<OwnedSetting> _compareOwnedSettings = new OwnedSettingComparer();
        /// <summary>
        /// Holds every enum value sorted by CompareSettingsOwnerTypes and is filled once by the
        /// static constructor. GetOwnerTypesRange slices it by index, so its order is the
        /// specificity order used throughout. The capacity of 4 is only an initial size.
        /// </summary>
        private static readonly List<ReportingSettingsOwnerType> _sortedOwnerTypes = new List<ReportingSettingsOwnerType>(4);
        private static readonly ReportingSettingsOwnerType[] _allOwners;

        /// <summary>
        /// Runs before any static member is used, so _sortedOwnerTypes is ready before
        /// GetOwnerTypesRange first reads it. Enum values missing from the priority table all
        /// compare equal and sort after User. List.Sort is not stable, so the relative order of
        /// those values is not fixed.
        /// </summary>
        static ReportingSettingsManagerBC()
        {
            foreach (ReportingSettingsOwnerType ownerType in Enum.GetValues(typeof(ReportingSettingsOwnerType)))
            {
                _sortedOwnerTypes.Add(ownerType);
            }
            _sortedOwnerTypes.Sort(CompareSettingsOwnerTypes);

            _allOwners = _sortedOwnerTypes.ToArray();
        }

        private class SettingsOwnerTypeComparer : IComparer<ReportingSettingsOwnerType>
        {
            #region Member Variables
            /// <summary>
            /// Maps each ranked owner type to its rank. A lower number means a less specific level.
            /// </summary>
            static IDictionary<ReportingSettingsOwnerType, int> _ownerTypePriorities;
            #endregion
            #region Construction
            static SettingsOwnerTypeComparer()
            {
                _ownerTypePriorities = new SortedDictionary<ReportingSettingsOwnerType, int>();
                // Ranks follow insertion order: LormeNix 0, OperatingCompany 1, Facility 2, User
                // 3.
                int priority = 0;
                _ownerTypePriorities.Add(ReportingSettingsOwnerType.LormeNix, priority++);
                _ownerTypePriorities.Add(ReportingSettingsOwnerType.OperatingCompany, priority++);
                _ownerTypePriorities.Add(ReportingSettingsOwnerType.Facility, priority++);
                _ownerTypePriorities.Add(ReportingSettingsOwnerType.User, priority++);
            }
            #endregion
            #region Methods
            /// <summary>
            /// Compares by rank and gives any type missing from the table rank 4, the table's
            /// Count, so it sorts after User. Example: (Facility, OperatingCompany) compares 2
            /// against 1 and returns 1, while two unranked types both get 4 and return 0.
            /// </summary>
            public static int CompareOwnerTypes(ReportingSettingsOwnerType lhs, ReportingSettingsOwnerType rhs)
            {
                int lhsPriority;
                if (!_ownerTypePriorities.TryGetValue(lhs, out lhsPriority))
                    lhsPriority = _ownerTypePriorities.Count;
                int rhsPriority;
                if (!_ownerTypePriorities.TryGetValue(rhs, out rhsPriority))
                    rhsPriority = _ownerTypePriorities.Count;
                if (lhsPriority == rhsPriority)
                    return 0;
                return lhsPriority < rhsPriority ? -1 : 1;
            }
            #endregion
            #region IComparer Members
            public int Compare(ReportingSettingsOwnerType lhs, ReportingSettingsOwnerType rhs)
            {
                return CompareOwnerTypes(lhs, rhs);
            }
            #endregion
        }

        /// <summary>
        /// Sorts owned-setting records by owner type rank, then puts generic owners before specific
        /// ones within the same type, so the specific owner of a type comes last.
        /// GetByTargetAndOwnerTypes reads the sorted array backwards and therefore prefers specific
        /// rows over generic ones.
        /// </summary>
        private class OwnedSettingComparer : IComparer<OwnedSetting>
        {
            #region IComparer<OwnedSetting> Members
            public int Compare(OwnedSetting lhs, OwnedSetting rhs)
            {
                int result = SettingsOwnerTypeComparer.CompareOwnerTypes(lhs.OwnerType, rhs.OwnerType);
                if (result == 0 && lhs.IsGeneric != rhs.IsGeneric)
                {
                    result = lhs.IsGeneric ? -1 : 1;
                }

                return result;
            }
            #endregion
        }

        /// <summary>
        /// Identifies a CRI setting by CriName, then by CriType, using culture-sensitive
        /// string.Compare. InheritCriSettings uses it to pair settings between levels.
        /// </summary>
        private class CriSettingComparer : IComparer<CriSetting>
        {
            private CriSettingComparer()
            {
            }

            #region IComparer<CriSetting> Members

            public int Compare(CriSetting lhs, CriSetting rhs)
            {
                int result = string.Compare(lhs.CriName, rhs.CriName);
                if (result == 0)
                    result = string.Compare(lhs.CriType, rhs.CriType);

                return result;
            }

            #endregion

            public static readonly CriSettingComparer Instance = new CriSettingComparer();
        }

        /// <summary>
        /// Identifies a CRI setting value by Name alone, so values with the same name in different
        /// settings also compare equal.
        /// </summary>
        private class CriSettingValueComparer : IComparer<CriSettingValue>
        {
            private CriSettingValueComparer()
            {
            }

            #region IComparer<CriSettingValue> Members

            public int Compare(CriSettingValue lhs, CriSettingValue rhs)
            {
                return string.Compare(lhs.Name, rhs.Name);
            }

            #endregion

            public static readonly CriSettingValueComparer Instance = new CriSettingValueComparer();
        }

        private class ReportSettingComparer : IComparer<ReportSetting>
        {
            private ReportSettingComparer()
            {
            }

            #region IComparer<ReportSetting> Members

            /// <summary>
            /// Two settings with the same non-null SharedSettingId match whatever their names are.
            /// When lhs has no SharedSettingId and the ids compare equal, the comparison moves on
            /// to AssociatedSubreport, with null read as empty, and then to Name. Example: (no
            /// shared id, subreport null, Name "Title") and (no shared id, subreport "", Name
            /// "Title") compare as 0.
            /// </summary>
            public int Compare(ReportSetting lhs, ReportSetting rhs)
            {
                int result = (lhs.SharedSettingId ?? Guid.Empty).CompareTo(rhs.SharedSettingId ?? Guid.Empty);
                if (result == 0 && !lhs.SharedSettingId.HasValue)
                {
                    var lhsAssociatedSubreport = lhs.AssociatedSubreport == null ? string.Empty : lhs.AssociatedSubreport;
                    var rhsAssociatedSubreport = rhs.AssociatedSubreport == null ? string.Empty : rhs.AssociatedSubreport;

                    result = String.Compare(lhsAssociatedSubreport, rhsAssociatedSubreport);
                    if (result == 0)
                        result = String.Compare(lhs.Name, rhs.Name);
                }

                return result;
            }

            #endregion

            public static readonly ReportSettingComparer Instance = new ReportSettingComparer();
        }
        #endregion
        #region Manager Overrides
        /// <summary>
        /// Returning true is what lets GetByTargetAndOwnerIds keep a freshly read record in the map
        /// after realizing it.
        /// </summary>
        protected override Boolean Realize(ReportingSettings entity)
        {
            // This allows us to calculate the inferred settings ownership to make file load more reliable.
            entity.CalculateInferredOwnership();
            return true;
        }
        #endregion Manager Overrides
        #region Methods
        /// <summary>
        /// Reads through the default transaction manager, so results come from the shared ManagerBC
        /// instance.
        /// </summary>
        public static EntityCollection<ReportingSettings> GetByTarget(Guid targetId)
        {
            return GetByTarget(targetId, TransactionManager.DefaultInstance);
        }

        public static EntityCollection<ReportingSettings> GetByTarget(Guid targetId, TransactionManager transactionManager)
        {
            // If the transaction manager is the default instance then we can use ManagerBC to cache reporting settings as they are used.
            // Frameimage settings are a good example of where we want to ensure the same reporting settings instance is used across 
            // multiple settings load functions.  When the user saves settings we rehydrate frame image settings to ensure any user cached 
            // data within the FrameImageSettingsContext will be pushed out to each instance of their settings.
            ReportingSettingsManagerBC manager = null;
            if (transactionManager == TransactionManager.DefaultInstance)
                manager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();

            EntityCollection<ReportingSettings> result = new EntityCollection<ReportingSettings>();
            // Collects every ReportingSettings id whose SettingsTargetType parent is targetId. Ids
            // whose entity loads as null are skipped, so the result can be shorter than the id
            // list, and it is empty when nothing matches.
            foreach(Guid settingsId in transactionManager.GetIdsByParent(typeof(ReportingSettings), typeof(SettingsTargetType), targetId, null))
            {
                ReportingSettings settings = null;
                if (manager != null)
                    settings = manager.Get(settingsId);
                else
                    settings = transactionManager.Get(typeof(ReportingSettings), settingsId, null) as ReportingSettings;
                if (settings != null)
                {
                    result.Add(settings);
                }
            }
            return result;
        }
        /// <summary>
        /// Loads each row whose owner parent id is ownerId through this manager's Get, so instances
        /// already in the map are returned where present.
        /// </summary>
        public EntityCollection<ReportingSettings> GetByOwner(Guid ownerId)
        {
            var result = new EntityCollection<ReportingSettings>();
            foreach (Guid settingsId in GetIdsByParent(typeof(ReportingSettingsOwnerType), ownerId, false, null))
            {
                result.Add(Get(settingsId));
            }
            return result;
        }

        /// <summary>
        /// Returns at most one row per owner type for targetId and for the owner ids derived from
        /// userId and owners. Records are sorted by rank and then by generic-first, and read from
        /// the end, so the first record seen for each type is the most specific one. Example:
        /// OperatingCompany rows owned by GenericOperatingCompanyId and by a specific company id
        /// sort generic first, so reading backwards the specific row fills the key and the generic
        /// row is skipped. The SortedDictionary orders its keys by enum value, not by rank.
        /// </summary>
        public IDictionary<ReportingSettingsOwnerType, ReportingSettings> GetByTargetAndOwnerTypes(
            Guid targetId, Guid userId, IEnumerable<ReportingSettingsOwnerType> owners)
        {
            OwnedSetting[] sortedOwnedSettings = GetSortedOwnedSettings(targetId, userId, owners);
            SortedDictionary<ReportingSettingsOwnerType, ReportingSettings> ownedSettings = new SortedDictionary<ReportingSettingsOwnerType, ReportingSettings>();
            for (int i = sortedOwnedSettings.Length - 1; i >= 0; --i)
            {
                OwnedSetting ownedSetting = sortedOwnedSettings[i];
                // The skip test uses the record's OwnerType, but the key written below is the
                // loaded entity's OwnerType. A record whose Get returns null leaves its type open
                // for a lower-priority record.
                if (ownedSettings.ContainsKey(ownedSetting.OwnerType))
                    continue;

                ReportingSettings reportingSettings = Get(ownedSetting.ReportingSettingsId);
                if (reportingSettings != null)
                {
                    ownedSettings[reportingSettings.OwnerType] = reportingSettings;
                }
            }

            return ownedSettings;
        }

        /// <summary>
        /// Registers every row that targets the entity with the archive context, so the entity is
        /// archived together with its settings. It always reads through the default transaction
        /// manager.
        /// </summary>
        internal static void FindDependantReportingSettings(BaseEntity entity, ArchiveContext context)
        {
            EntityCollection<ReportingSettings> targetSettings = GetByTarget(entity.Id);
            foreach (ReportingSettings settings in targetSettings)
            {
                context.AddReportingSettings(entity, settings);
            }
        }

        /// <summary>
        /// Finds settings whose TargetId is the entity's id. It searches availableEntities when
        /// given and otherwise loads from storage through GetByTarget. The same includeUserSettings
        /// rule applies in both branches.
        /// </summary>
        internal static ICollection<IDataMoverIntegration> FindReportDependantReportingSettings(
            IDataMoverIntegration entity
            , DataTransferEntities availableEntities
            , bool includeUserSettings
            )
        {
            List<IDataMoverIntegration> dependantSettings = new List<IDataMoverIntegration>();
            if (availableEntities != null)
            {
                List<ReportingSettings> availableSettings;
                if (availableEntities.TryFindTransferEntities(out availableSettings))
                {
                    foreach (ReportingSettings reportingSettings in availableSettings)
                    {
                        if (reportingSettings.TargetId == entity.EntityId)
                        {
                            // Without includeUserSettings, only LormeNixUser-level settings count
                            // as dependants of the report.
                            if (includeUserSettings || reportingSettings.OwnerType == ReportingSettingsOwnerType.LormeNix)
                                dependantSettings.Add(reportingSettings);
                        }
                    }
                }
            }
            else
            {
                // Without availableEntities, the rows come from storage through the default
                // transaction manager.
                EntityCollection<ReportingSettings> targetSetting = GetByTarget(entity.EntityId);
                if (targetSetting != null)
                {
                    foreach (ReportingSettings reportingSettings in targetSetting)
                    {
                        if (includeUserSettings || reportingSettings.OwnerType == ReportingSettingsOwnerType.LormeNix)
                            dependantSettings.Add(reportingSettings);
                    }
                }
            }

            return dependantSettings;
        }

        /// <summary>
        /// Builds the changes that turn each stored row into its imported version, matched by Id.
        /// The stored side is whatever Get returns for that Id. The changes are returned, not
        /// applied.
        /// </summary>
        internal IEnumerable<ChangedEntity> ImportSettings(
            ICollection<ReportingSettings> allImportedSettings
            )
        {
            List<ChangedEntity> sortedEntities = new List<ChangedEntity>();
            foreach (ReportingSettings setting in allImportedSettings)
            {
                var existingSettings = Get(setting.Id);
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(existingSettings, setting, Cache));
            }

            return sortedEntities;
        }

        /// <summary>
        /// Runs the GetByTargetAndOwnerIds custom function through the default transaction manager,
        /// then returns the mapped instance or maps and realizes the new record. The result is null
        /// when no row matches or realizing fails.
        /// </summary>
        public ReportingSettings GetByTargetAndOwnerIds(Guid targetId, Guid ownerId)
        {
            ReportingSettings record = TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ReportingSettingsBC.CustomFunction.GetByTargetAndOwnerIds,
                typeof(ReportingSettings),
                new object[] { targetId, ownerId }) as ReportingSettings;

            if (record != null)
            {
                // Normally we would just return a result coming from the database.  However, the act of retrieving it from the database will
                // circumvent any cache in-place ... this includes the settings context caching the user settings as the end-user makes changes,
                // as well as OutputJobManagerBC.SubmitJobInternal using the ReportingSettings as an entity key when attaching prerequisite
                // OutputBasedJobs.  In order to get the manager to use any objects in the cache instead of the data from the database, we have 
                // to try and get the entity from the cache.
                ReportingSettings altRecord = this.Lookup(record.Id);

                // A mapped instance wins, and the record just read from the store is discarded.
                if (altRecord != null)
                    return altRecord;

                // If it wasn't in the cache, we want to add it before realizing it, since the realize normally calls back into this.Get
                AddToMap(record);

                // Realize the record right here to avoid the entity being reluctantly realized
                if (!Realize(record))
                {
                    // If for some reason it fails to realize then go back to the original implementation
                    RemoveFromMap(record);
                    record = null;
                }
            }

            return record;
        }

        /// <summary>
        /// Returns the raw store result without consulting or filling any manager map. The result
        /// is null when transactionManager is null or when no row matches.
        /// </summary>
        public static ReportingSettings GetByTargetAndOwnerIds(
            TransactionManager transactionManager, Guid targetId, Guid ownerId)
        {
            // This is a static method so that it can be used downstream without hydrating an actual ReportingSettingsManagerBC object.
            if (transactionManager != null)
            {
                return transactionManager.ExecuteCustomFunction(
                    ReportingSettingsBC.CustomFunction.GetByTargetAndOwnerIds,
                    typeof(ReportingSettings),
                    new object[] { targetId, ownerId }) as ReportingSettings;
            }

            return null;
        }

        /// <summary>
        /// Returns the mapped entity for id and reloads it when the stored timestamp differs from
        /// the entity's. When the timestamp query returns null, the cached entity is kept. When Get
        /// finds nothing, the result is null and no query runs.
        /// </summary>
        public ReportingSettings GetLatest(Guid id)
        {
            ReportingSettings cachedValue = this.Get(id);
            if (cachedValue != null)
            {
                // verify the latest timestamp every time(very fast query)
                object queriedStamp = TransactionManager.DefaultInstance.ExecuteCustomFunction(
                    ReportingSettingsBC.CustomFunction.GetTimeStampById, typeof(ReportingSettings), new object[] { id });
                if (queriedStamp != null)
                {
                    // The custom function's result is cast directly to SqlBinary, so it must have
                    // that type whenever it is non-null.
                    SqlBinary sqlTimestamp = (SqlBinary)queriedStamp;
                    if (!cachedValue.TimeStamp.Equals(sqlTimestamp))
                    {
                        // Removing the entity from the map first makes the following Get load the
                        // row again instead of returning the stale instance.
                        RemoveFromMap(cachedValue);
                        cachedValue = this.Get(id);
                    }
                }
            }
            return cachedValue;
        }

        public List<ChangedEntity> GetFrameImageSettingsChanges(FrameImageSettingsContext context)
        {
            // we'll always save to both LormeNix and OpCo level.
            // Consider the useraccess > job_creation > save user settings, save userAccess and job_creation
            // will both look for changes. When they find no settings, a change would be made to create both levels

            
            bool serializeUser = context.SerializeOwned(true, out string userSettingsXml);

            bool serializeLormeNix = context.SerializeOwned(false, out string lormeNixSettingsXml);

            return GetXmlSettingsChanges(FrameImageSettingsId,
                        serializeUser ? userSettingsXml : null,
                        serializeLormeNix ? lormeNixSettingsXml : null);
        }

        /// <summary>
        /// Same as the instance overload, except that existing rows are read through
        /// transactionManager and compared against the shared ReportingSettings entity cache.
        /// </summary>
        public static List<ChangedEntity> GetFrameImageSettingsChanges(
            FrameImageSettingsContext context
            , TransactionManager transactionManager
            )
        {
            // we'll always save to both LormeNix and OpCo level.
            // Consider the useraccess > job_creation > save user settings, save userAccess and job_creation
            // will both look for changes. When they find no settings, a change would be made to create both levels
            
            bool serializeUser = context.SerializeOwned(true, out string userSettingsXml);
            bool serializeLormeNix = context.SerializeOwned(false, out string lormeNixSettingsXml);

            return GetXmlSettingsChanges(transactionManager, FrameImageSettingsId,
                        serializeUser ? userSettingsXml : null,
                        serializeLormeNix ? lormeNixSettingsXml : null);
        }

        /// <summary>
        /// Parses the XML into a context, computes the changes for both generic owner rows and
        /// applies them. It returns the broken rules that UpdateChangesInternal reports.
        /// </summary>
        public List<BrokenRule> SaveFrameImageSettings(string settingsXml)
        {
            var settingsContext = new FrameImageSettingsContext(settingsXml);
            var changes = GetFrameImageSettingsChanges(settingsContext);
            return UpdateChangesInternal(changes);
        }

        /// <summary>
        /// Serializes both levels of the loaded context. The SerializeAll return value is ignored,
        /// so the string returned is whatever it wrote to result.
        /// </summary>
        public string LoadFrameImageSettings()
        {
            string result;
            LoadFrameImageSettingsContext().SerializeAll(out result);
            return result;
        }

        public static FrameImageSettingsContext LoadFrameImageSettingsContext()
        {
            return LoadFrameImageSettingsContext(TransactionManager.DefaultInstance);
        }

        /// <summary>
        /// Takes the SettingsXml of the first row owned by GenericLormeNixId and of the first row
        /// owned by GenericOperatingCompanyId. Later duplicates and rows with other owners are
        /// ignored, and a missing level stays null. The context receives the LormeNix XML first and
        /// the OperatingCompany XML second.
        /// </summary>
        public static FrameImageSettingsContext LoadFrameImageSettingsContext(TransactionManager transactionManager)
        {
            string lormeNixSettingsXml = null;
            string userSettingsXml = null;
            foreach (ReportingSettings reportingSettings in GetByTarget(FrameImageSettingsId, transactionManager))
            {
                // OwnerId alone decides the level; OwnerType is not checked.
                if (reportingSettings.OwnerId == GenericLormeNixId && lormeNixSettingsXml == null)
                {
                    lormeNixSettingsXml = reportingSettings.SettingsXml;
                }
                else if (reportingSettings.OwnerId == GenericOperatingCompanyId && userSettingsXml == null)
                {
                    userSettingsXml = reportingSettings.SettingsXml;
                }
            }
            var context = new FrameImageSettingsContext(lormeNixSettingsXml, userSettingsXml);
            context.IsLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

            return context;
        }

        /// <summary>
        /// Exports the given diagram styles and viewports, expanded with what they depend on, as
        /// frame image settings XML. It returns false when both collections are null or empty, or
        /// when SerializeAll fails.
        /// </summary>
        public bool ExportFrameImageDiagramStyles(
            XmlWriter writer,
            ICollection<Guid> diagramStyleIds,
            ICollection<Guid> viewportIds)
        {
            int diagramStyleCount = (diagramStyleIds == null ? 0 : diagramStyleIds.Count);
            int viewportCount = (viewportIds == null ? 0 : viewportIds.Count);
            int itemCount = diagramStyleCount + viewportCount;
            if (itemCount > 0)
            {
                // The package manager is disposed when the block exits, including on the early
                // return of true.
                using (DbPackageManager input = ReportingExportPackager.CreateDefaultManager())
                {
                    var inputPackager = new ReportingExportPackager(input);

                    // Create a list of the top level items to serialize ...
                    ExportKey[] topLevelKeys = new ExportKey[itemCount];
                    // Keys fill the array in order, all diagram styles first and then all
                    // viewports, so the array length equals itemCount exactly. Example: 2 style
                    // ids and 1 viewport id give the keys [style, style, viewport].
                    int keyIndex = 0;
                    if (diagramStyleIds != null)
                    {
                        foreach (Guid diagramStyleId in diagramStyleIds)
                        {
                            topLevelKeys[keyIndex++] = new ExportKey(typeof(DiagramStyleObject), diagramStyleId);
                        }
                    }
                    if (viewportIds != null)
                    {
                        foreach (Guid viewportId in viewportIds)
                        {
                            topLevelKeys[keyIndex++] = new ExportKey(typeof(ViewportDefinitionObject), viewportId);
                        }
                    }

                    // Expand the package from the top level items ...
                    inputPackager.ExportTopLevelItems(topLevelKeys);

                    // Create an image settings context and serialize it as an xml ...
                    DatabasePackage resultDb = inputPackager.BuildPackage(false);
                    FrameImageSettingsContext context = new FrameImageSettingsContext(resultDb);
                    if (context.SerializeAll(writer))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Merges settingsXml into the stored context and returns the resulting changes without
        /// applying them. Null, empty or whitespace XML gives an empty array.
        /// </summary>
        public IList<ChangedEntity> ImportFrameImageSettings(string settingsXml)
        {
            if (!String.IsNullOrWhiteSpace(settingsXml))
            {
                // The import goes into the loaded context, so the changes compare the stored rows
                // with the stored settings plus the imported ones.
                var settingsContext = LoadFrameImageSettingsContext();
                settingsContext.ImportSettings(settingsXml, null);
                return GetFrameImageSettingsChanges(settingsContext);
            }

            return new ChangedEntity[0];
        }

        /// <summary>
        /// Mirrors GetFrameImageSettingsChanges for MemberImageSettingsId. A false SerializeOwned
        /// result again deletes that owner's stored row.
        /// </summary>
        public List<ChangedEntity> GetMemberImageSettingsChanges(MemberImageSettingsContext context)
        {
            // we'll always save to both LormeNix and OpCo level.
            // Consider the useraccess > job_creation > save user settings, save userAccess and job_creation
            // will both look for changes. When they find no settings, a change would be made to create both levels

            bool serializeUser = context.SerializeOwned(true, out string userSettingsXml);
            bool serializeLormeNix = context.SerializeOwned(false, out string lormeNixSettingsXml);

            return GetXmlSettingsChanges(MemberImageSettingsId,
                        serializeUser ? userSettingsXml : null,
                        serializeLormeNix ? lormeNixSettingsXml : null);
        }

        /// <summary>
        /// Same as the instance overload, except that rows are read through transactionManager and
        /// compared against the shared entity cache.
        /// </summary>
        public static List<ChangedEntity> GetMemberImageSettingsChanges(
            MemberImageSettingsContext context, TransactionManager transactionManager)
        {
            // we'll always save to both LormeNix and OpCo level.
            // Consider the useraccess > job_creation > save user settings, save userAccess and job_creation
            // will both look for changes. When they find no settings, a change would be made to create both levels

            bool serializeUser = context.SerializeOwned(true, out string userSettingsXml);
            bool serializeLormeNix = context.SerializeOwned(false, out string lormeNixSettingsXml);

            return GetXmlSettingsChanges(transactionManager, MemberImageSettingsId,
                        serializeUser ? userSettingsXml : null,
                        serializeLormeNix ? lormeNixSettingsXml : null);
        }

        /// <summary>
        /// Applies the XML to both generic owner rows under MemberImageSettingsId and returns any
        /// broken rules.
        /// </summary>
        public List<BrokenRule> SaveMemberImageSettings(string settingsXml)
        {
            var settingsContext = new MemberImageSettingsContext(settingsXml);
            var changes = GetMemberImageSettingsChanges(settingsContext);
            return UpdateChangesInternal(changes);
        }

        /// <summary>
        /// Returns null when neither generic row exists, which separates "nothing saved" from a
        /// serialized context. In the other case the SerializeAll return value is ignored.
        /// </summary>
        public string LoadMemberImageSettings()
        {
            bool hasChanges;
            string result;
            MemberImageSettingsContext context = LoadMemberImageSettingsContext(out hasChanges);
            if (hasChanges)
                context.SerializeAll(out result);
            else
                result = null;
            return result;
        }

        public static MemberImageSettingsContext LoadMemberImageSettingsContext(out bool hasSavedSettings)
        {
            return LoadMemberImageSettingsContext(TransactionManager.DefaultInstance, out hasSavedSettings);
        }

        /// <summary>
        /// hasSavedSettings becomes true only when a first GenericLormeNixId or
        /// GenericOperatingCompanyId row is taken. Rows with any other owner leave it false.
        /// </summary>
        public static MemberImageSettingsContext LoadMemberImageSettingsContext(TransactionManager transactionManager, out bool hasSavedSettings)
        {
            string lormeNixSettingsXml = null;
            string userSettingsXml = null;
            hasSavedSettings = false;
            foreach (ReportingSettings reportingSettings in GetByTarget(MemberImageSettingsId, transactionManager))
            {
                if (reportingSettings.OwnerId == GenericLormeNixId && lormeNixSettingsXml == null)
                {
                    lormeNixSettingsXml = reportingSettings.SettingsXml;
                    hasSavedSettings = true;
                }
                else if (reportingSettings.OwnerId == GenericOperatingCompanyId && userSettingsXml == null)
                {
                    userSettingsXml = reportingSettings.SettingsXml;
                    hasSavedSettings = true;
                }
            }
            var context = new MemberImageSettingsContext(lormeNixSettingsXml, userSettingsXml);
            context.IsLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

            return context;
        }

        /// <summary>
        /// Exports the given member diagram styles, expanded with what they depend on, as member
        /// image XML. It returns false when there are none or when serialization fails.
        /// </summary>
        public bool ExportMemberImageEntities(
            XmlWriter writer,
            ICollection<Guid> memberDiagramStyleIds)
        {
            int diagramStyleCount = (memberDiagramStyleIds == null ? 0 : memberDiagramStyleIds.Count);
            if (diagramStyleCount > 0)
            {
                using (DbPackageManager input = ReportingExportPackager.CreateDefaultManager())
                {

                    var inputPackager = new ReportingExportPackager(input);

                    // Create a list of the top level items to serialize ...
                    ExportKey[] topLevelKeys = new ExportKey[diagramStyleCount];
                    // The array is sized from the collection's Count, so each id fills exactly one
                    // slot.
                    int keyIndex = 0;
                    foreach (Guid memberDiagramStyleId in memberDiagramStyleIds)
                    {
                        topLevelKeys[keyIndex++] = new ExportKey(typeof(MemberDiagramStyleObject), memberDiagramStyleId);
                    }

                    // Expand the package from the top level items ...
                    inputPackager.ExportTopLevelItems(topLevelKeys);

                    // Create an image settings context and serialize it as an xml ...
                    DatabasePackage resultDb = inputPackager.BuildPackage(false);
                    MemberImageSettingsContext context = new MemberImageSettingsContext(resultDb);
                    if (context.SerializeAll(writer))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Follows the same pattern as ImportFrameImageSettings: the XML is merged into the loaded
        /// context, and the changes are returned unapplied or as an empty array for blank input.
        /// </summary>
        public IList<ChangedEntity> ImportMemberImageSettings(string settingsXml)
        {
            if (!String.IsNullOrWhiteSpace(settingsXml))
            {
                bool hasSavedSettings;
                MemberImageSettingsContext settingsContext = LoadMemberImageSettingsContext(out hasSavedSettings);
                settingsContext.ImportSettings(settingsXml, null);
                return GetMemberImageSettingsChanges(settingsContext);
            }

            return new ChangedEntity[0];
        }

        /// <summary>
        /// Collects the designer and composer default rows, either of which may be absent. Building
        /// each row can insert or update a stored row, as GetExportDefaultSettings shows.
        /// </summary>
        public IReadOnlyList<ReportingSettings> GetDefaultSettings()
        {
            EntityCollection<ReportingSettings> defaultSettings = new EntityCollection<ReportingSettings>();
            ReportingSettings designerDefaults = GetExportDefaultSettings(DesignerDefaultsTargetId);
            if (designerDefaults != null)
            {
                defaultSettings.Add(designerDefaults);
            }

            ReportingSettings composerDefaults = GetExportDefaultSettings(ComposerDefaultsTargetId);
            if (composerDefaults != null)
            {
                defaultSettings.Add(composerDefaults);
            }

            // The read-only wrapper keeps callers from adding or removing items.
            return new ReadOnlyObservableCollection<ReportingSettings>(defaultSettings);
        }

        /// <summary>
        /// Returns the SettingsXml of the userId-owned row under the designer default delivery
        /// target, or null when there is no such row.
        /// </summary>
        public string GetDesignerDefaultDeliveryDefinitionXml(Guid userId)
        {
            ReportingSettings settings = GetByTargetAndOwnerIds(
                                DesignerDefaultDeliveryDefinitionTargetId,
                                userId);

            if (settings != null)
            {
                return settings.SettingsXml;
            }

            return null;
        }

        /// <summary>
        /// When the user's designer default delivery row exists, it is compared with a clone
        /// carrying the new XML. Otherwise a new User-owned UserConfiguration row is created under
        /// a fresh id. The changes are applied immediately and the broken rules are returned.
        /// </summary>
        public List<BrokenRule> UpdateDesignerDefaultDeliveryDefinition(
            Guid userId,
            string deliveryDefinitonXml)
        {
            List<ChangedEntity> sortedEntities = new List<ChangedEntity>();

            //The designer has a customized DeliveryDefinition modified from the users default (if specified)
            //This customized def will be its default.
            ReportingSettings updatedSettings = GetByTargetAndOwnerIds(
                DesignerDefaultDeliveryDefinitionTargetId, userId);
            if (updatedSettings != null)
            {
                ReportingSettings existingSettings = updatedSettings.Clone() as ReportingSettings;
                existingSettings.SettingsXml = deliveryDefinitonXml;
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(updatedSettings, existingSettings, Cache));
            }
            else
            {
                updatedSettings =
                    new ReportingSettings(
                        Guid.NewGuid(),
                        true,
                        ReportingSettingsOwnerType.User,
                        userId,
                        SettingsTargetType.UserConfiguration,
                        targetId: DesignerDefaultDeliveryDefinitionTargetId,
                        settingsXml: deliveryDefinitonXml);
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(null, updatedSettings, Cache));
            }

            return UpdateChangesInternal(sortedEntities);
        }

        /// <summary>
        /// Returns the SettingsXml of the userId-owned row under the live preview delivery target,
        /// or null when there is no such row.
        /// </summary>
        public string GetDesignerLivePreviewDeliveryDefinitionXml(Guid userId)
        {
            ReportingSettings settings = GetByTargetAndOwnerIds(
                                DesignerLivePreviewDeliveryDefinitionTargetId,
                                userId);

            if (settings != null)
            {
                return settings.SettingsXml;
            }

            return null;
        }

        /// <summary>
        /// Same update-or-create flow as UpdateDesignerDefaultDeliveryDefinition, but under
        /// DesignerLivePreviewDeliveryDefinitionTargetId.
        /// </summary>
        public List<BrokenRule> UpdateDesignerLivePreviewDeliveryDefinition(
            Guid userId,
            string deliveryDefinitonXml)
        {
            List<ChangedEntity> sortedEntities = new List<ChangedEntity>();

            ReportingSettings updatedSettings = GetByTargetAndOwnerIds(
                DesignerLivePreviewDeliveryDefinitionTargetId, userId);
            if (updatedSettings != null)
            {
                ReportingSettings existingSettings = updatedSettings.Clone() as ReportingSettings;
                existingSettings.SettingsXml = deliveryDefinitonXml;
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(updatedSettings, existingSettings, Cache));
            }
            else
            {
                updatedSettings =
                    new ReportingSettings(
                        Guid.NewGuid(),
                        true,
                        ReportingSettingsOwnerType.User,
                        userId,
                        SettingsTargetType.UserConfiguration,
                        targetId: DesignerLivePreviewDeliveryDefinitionTargetId,
                        settingsXml: deliveryDefinitonXml);
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(null, updatedSettings, Cache));
            }

            return UpdateChangesInternal(sortedEntities);
        }
       
        /// <summary>
        /// Reads both generic levels of the entity translations. Each out value is null when its
        /// row is missing.
        /// </summary>
        public void GetEntityTranslationsXml(
            out string lormeNixSettingXml,
            out string operatingCompanySettingXml)
        {
            lormeNixSettingXml = null;
            operatingCompanySettingXml = null;

            //lormenix
            ReportingSettings updatedSettings = GetByTargetAndOwnerIds(
                    EntityTranslationsTargetId, GenericLormeNixId);
            lormeNixSettingXml = updatedSettings?.SettingsXml;

            //operating company
            updatedSettings = GetByTargetAndOwnerIds(
                EntityTranslationsTargetId, GenericOperatingCompanyId);
            operatingCompanySettingXml = updatedSettings?.SettingsXml;
        }

        public List<BrokenRule> UpdateEntityTranslations(
            string entityTranslationsXml,
            TranslationOwnerType ownerType)
        {
            List<ChangedEntity> sortedEntities = new List<ChangedEntity>();

            Guid guidId;
            ReportingSettingsOwnerType reportOwnerType;
            Guid ownerId;

            // LormeNix translations always use the fixed DatabaseTranslationsId when created.
            // OperatingCompany translations get a new id. Any other owner type saves nothing and
            // reports no broken rules.
            switch (ownerType)
            {
                case TranslationOwnerType.LormeNix:
                    guidId = ReportingConstants.DatabaseTranslationsId;
                    reportOwnerType = ReportingSettingsOwnerType.LormeNix;
                    ownerId = GenericLormeNixId;
                    break;
                case TranslationOwnerType.OperatingCompany:
                    guidId = Guid.NewGuid();
                    reportOwnerType = ReportingSettingsOwnerType.OperatingCompany;
                    ownerId = GenericOperatingCompanyId;
                    break;
                default:
                    return new List<BrokenRule>(0);
            }

            // An existing row for the owner is updated in place. guidId and reportOwnerType matter
            // only when a new row is created.
            ReportingSettings updatedSettings = GetByTargetAndOwnerIds(
                EntityTranslationsTargetId, ownerId);
            if (updatedSettings != null)
            {
                ReportingSettings existingSettings = updatedSettings.Clone() as ReportingSettings;
                existingSettings.SettingsXml = entityTranslationsXml;
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(updatedSettings, existingSettings, Cache));
            }
            else
            {
                updatedSettings =
                    new ReportingSettings(
                        guidId,
                        true,
                        reportOwnerType,
                        ownerId,
                        SettingsTargetType.SystemConfiguration,
                        targetId: EntityTranslationsTargetId,
                        settingsXml: entityTranslationsXml);
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(null, updatedSettings, Cache));
            }

            return UpdateChangesInternal(sortedEntities);
        }

        private static ReportingSettings CreateFrameImageSettingsEntity(bool isUserDefined)
        {
            ReportingSettingsOwnerType ownerType;
            Guid ownerId;
            if (isUserDefined)
            {
                ownerType = ReportingSettingsOwnerType.OperatingCompany;
                ownerId = GenericOperatingCompanyId;
            }
            else
            {
                ownerType = ReportingSettingsOwnerType.LormeNix;
                ownerId = GenericLormeNixId;
            }

            return new ReportingSettings(Guid.NewGuid(), isUserDefined, ownerType, ownerId,
                SettingsTargetType.SystemConfiguration, FrameImageSettingsId, null, null, new SqlBinary());
        }

        /// <summary>
        /// Produces the changes that leave at most one GenericLormeNixId row and one
        /// GenericOperatingCompanyId row under targetId. The first row of each generic owner is
        /// updated when its XML is not blank. Every other row is deleted: duplicates, rows with
        /// other owners, and rows whose new XML is blank. Missing rows are created. Example: rows
        /// L1, L2 (LormeNix) and O (OperatingCompany), with LormeNix XML "&lt;a/&gt;" and user XML
        /// null, give update L1, delete L2 and delete O.
        /// </summary>
        private List<ChangedEntity> GetXmlSettingsChanges(
         Guid targetId,
         String userSettingsXml,
         String lormeNixSettingsXml)
        {
            // Null, empty or whitespace XML counts as absent, not as an empty document to store.
            bool serializeUser = (!String.IsNullOrWhiteSpace(userSettingsXml));
            bool serializeLormeNix = (!String.IsNullOrWhiteSpace(lormeNixSettingsXml));

            ReportingSettings lormeNixSettings = null;
            ReportingSettings userSettings = null;

            var record = GetByTarget(targetId);
            // The capacity is only a starting size; deletions can push the list past two entries.
            List<ChangedEntity> sortedEntities = new List<ChangedEntity>(Math.Min(record.Count, 2));
            foreach (var setting in record)
            {
                bool fallThrough = true;
                if (setting.OwnerId == GenericLormeNixId)
                {
                    // Only the first LormeNix row is reused and updated. Any later row with the
                    // same owner falls through and is deleted.
                    if (serializeLormeNix && lormeNixSettings == null)
                    {
                        lormeNixSettings = setting.Clone() as ReportingSettings;
                        lormeNixSettings.SettingsXml = lormeNixSettingsXml;
                        fallThrough = false;
                        sortedEntities.AddRange(ManagerBCHelper.GetChanges(setting, lormeNixSettings, Cache));
                    }
                }
                else if (setting.OwnerId == GenericOperatingCompanyId)
                {
                    if (serializeUser && userSettings == null)
                    {
                        userSettings = setting.Clone() as ReportingSettings;
                        userSettings.SettingsXml = userSettingsXml;
                        fallThrough = false;
                        sortedEntities.AddRange(ManagerBCHelper.GetChanges(setting, userSettings, Cache));
                    }
                }
                
                if (fallThrough)
                {
                    // We must be pruning old User settings, such as the user that is in the custom administrator role, if any
                    sortedEntities.AddRange(ManagerBCHelper.GetChanges(setting, null, Cache));
                }
            }

            // Rows are created only for levels that have XML and got no reused row in the loop.
            if (serializeLormeNix && lormeNixSettings == null)
            {
                lormeNixSettings = CreateXmlSettingsEntity(targetId, false); 
                lormeNixSettings.SettingsXml = lormeNixSettingsXml;
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(null, lormeNixSettings, Cache));
            }
            if (serializeUser && userSettings == null)
            {
                userSettings = CreateXmlSettingsEntity(targetId, true);
                userSettings.SettingsXml = userSettingsXml;
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(null, userSettings, Cache));
            }

            return sortedEntities;
        }

        /// <summary>
        /// Applies the same rules as the instance overload, but reads through transactionManager
        /// and compares against the shared ReportingSettings entity cache instead of the manager's
        /// Cache.
        /// </summary>
        private static List<ChangedEntity> GetXmlSettingsChanges(
            TransactionManager transactionManager,
            Guid targetId,
            String userSettingsXml,
            String lormeNixSettingsXml)
        {
            bool serializeUser = (!String.IsNullOrWhiteSpace(userSettingsXml));
            bool serializeLormeNix = (!String.IsNullOrWhiteSpace(lormeNixSettingsXml));

            ReportingSettings lormeNixSettings = null;
            ReportingSettings userSettings = null;

            var record = GetByTarget(targetId, transactionManager);
            List<ChangedEntity> sortedEntities = new List<ChangedEntity>(Math.Min(record.Count, 2));
            EntityCache propertyCache = EntityCacheFactory.Instance.GetCache<ReportingSettings>();
            foreach (var setting in record)
            {
                bool fallThrough = true;
                if (setting.OwnerId == GenericLormeNixId)
                {
                    if (serializeLormeNix && lormeNixSettings == null)
                    {
                        lormeNixSettings = setting.Clone() as ReportingSettings;
                        lormeNixSettings.SettingsXml = lormeNixSettingsXml;
                        fallThrough = false;
                        sortedEntities.AddRange(ManagerBCHelper.GetChanges(setting, lormeNixSettings, propertyCache));
                    }
                }
                else if (setting.OwnerId == GenericOperatingCompanyId)
                {
                    if (serializeUser && userSettings == null)
                    {
                        userSettings = setting.Clone() as ReportingSettings;
                        userSettings.SettingsXml = userSettingsXml;
                        fallThrough = false;
                        sortedEntities.AddRange(ManagerBCHelper.GetChanges(setting, userSettings, propertyCache));
                    }
                }

                if (fallThrough)
                {
                    // We must be pruning old User settings, such as the user that is in the custom administrator role, if any
                    sortedEntities.AddRange(ManagerBCHelper.GetChanges(setting, null, propertyCache));
                }
            }

            if (serializeLormeNix && lormeNixSettings == null)
            {
                lormeNixSettings = CreateXmlSettingsEntity(targetId, false);
                lormeNixSettings.SettingsXml = lormeNixSettingsXml;
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(null, lormeNixSettings, propertyCache));
            }
            if (serializeUser && userSettings == null)
            {
                userSettings = CreateXmlSettingsEntity(targetId, true);
                userSettings.SettingsXml = userSettingsXml;
                sortedEntities.AddRange(ManagerBCHelper.GetChanges(null, userSettings, propertyCache));
            }

            return sortedEntities;
        }

        /// <summary>
        /// isUserDefined true builds a GenericOperatingCompanyId row and false builds a
        /// GenericLormeNixId row. Both are SystemConfiguration rows under targetId, with a new id
        /// and an empty SqlBinary timestamp. Callers set SettingsXml afterwards.
        /// </summary>
        private static ReportingSettings CreateXmlSettingsEntity(Guid targetId, bool isUserDefined)
        {
            ReportingSettingsOwnerType ownerType;
            Guid ownerId;
            if (isUserDefined)
            {
                ownerType = ReportingSettingsOwnerType.OperatingCompany;
                ownerId = GenericOperatingCompanyId;
            }
            else
            {
                ownerType = ReportingSettingsOwnerType.LormeNix;
                ownerId = GenericLormeNixId;
            }

            return new ReportingSettings(Guid.NewGuid(), isUserDefined, ownerType, ownerId,
                SettingsTargetType.SystemConfiguration, targetId, null, null, new SqlBinary());
        }

        /// <summary>
        /// Maps the three generic owner ids to their owner types and returns true. Any other id is
        /// reported as a User owner, and the method returns false.
        /// </summary>
        private static bool IsOwnerGeneric(Guid ownerId, out ReportingSettingsOwnerType ownerType)
        {
            if (ownerId == GenericFacilityId)
            {
                ownerType = ReportingSettingsOwnerType.Facility;
                return true;
            }
            else if (ownerId == GenericOperatingCompanyId)
            {
                ownerType = ReportingSettingsOwnerType.OperatingCompany;
                return true;
            }
            else if (ownerId == GenericLormeNixId)
            {
                ownerType = ReportingSettingsOwnerType.LormeNix;
                return true;
            }
            else
            {
                ownerType = ReportingSettingsOwnerType.User;
            }

            return false;
        }

        /// <summary>
        /// Resolves owner ids for the requested types, fetches the matching rows for targetId in
        /// one custom function call, flags generic owners and sorts the records with
        /// _compareOwnedSettings. A null result from the call yields an empty array.
        /// </summary>
        private OwnedSetting[] GetSortedOwnedSettings(Guid targetId, Guid userId, IEnumerable<ReportingSettingsOwnerType> ownerTypes)
        {
            // Replace ReportingSettingsOwnerType.LoggedInUser with the user id.
            Guid[] ownerIds = LoggedInUserHelper.GetIdsForOwnerTypes(userId, ownerTypes);

            IEnumerable<OwnedSetting> ownedSettingsRecords = TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ReportingSettingsBC.CustomFunction.GetByTargetAndMultipleOwnerIds,
                typeof(ReportingSettings),
                new object[] { targetId, ownerIds }) as IEnumerable<OwnedSetting>;

            if (ownedSettingsRecords != null)
            {
                List<OwnedSetting> ownedSettings = new List<OwnedSetting>(ownedSettingsRecords);
                foreach (OwnedSetting record in ownedSettings)
                {
                    ReportingSettingsOwnerType ignored;
                    // Generic owners are the fixed LormeNix, OperatingCompany and Facility ids.
                    // The flag drives the within-type ordering in OwnedSettingComparer.
                    record.IsGeneric = IsOwnerGeneric(record.OwnerId, out ignored);
                }
                ownedSettings.Sort(_compareOwnedSettings);

                return ownedSettings.ToArray();
            }
            else
            {
                return new OwnedSetting[0];
            }
        }

        /// <summary>
        /// Resolves layered settings for targetId and userId over the owner types from LormeNix to
        /// User. Facility is kept because excludeFacilityInSimpleCompany is false. The legacy
        /// defaults are used only when no LormeNix row exists.
        /// </summary>
        public void ResolveSettingValues(
            Guid targetId,
            Guid userId,
            ReportSettings legacyLormeNixDefaultSettings,
            CriSettings legacyLormeNixDefaultCriSettings,
            ref ReportSettings reportSettings,
            ref CriSettings criSettings,
            ref CriSettings prerequisiteSettings)
        {
            ReportingSettingsOwnerType[] ownerTypes =
                GetOwnerTypesRange(ReportingSettingsOwnerType.User,
                    false, // Facilities matter
                    true // LormeNix users can have design and print settings, so yes, include LormeNix users
                    );
            var ownedSettings = GetByTargetAndOwnerTypes(targetId, userId, ownerTypes);
            ResolveSettingValues(ownerTypes, ownedSettings, legacyLormeNixDefaultSettings, legacyLormeNixDefaultCriSettings,
                ref reportSettings, ref criSettings, ref prerequisiteSettings);
        }

        /// <summary>
        /// Resolves from owned settings the caller has already fetched, over the same owner range,
        /// with no legacy fallback.
        /// </summary>
        public void ResolveSettingValues(
            IDictionary<ReportingSettingsOwnerType, ReportingSettings> ownedSettings,
            ref ReportSettings reportSettings,
            ref CriSettings criSettings,
            ref CriSettings prerequisiteSettings)
        {
            ResolveSettingValues(GetOwnerTypesRange(ReportingSettingsOwnerType.User, false, true),
                ownedSettings, null, null,
                ref reportSettings, ref criSettings, ref prerequisiteSettings);
        }

        /// <summary>
        /// Walks sortedOwnerTypes from least to most specific. At each level with data, the level's
        /// parsed settings inherit what they lack from the result so far and then become the
        /// result, so a more specific value wins and a missing value comes from below. Example:
        /// LormeNix gives A=1, B=2 and User gives A=5, so the result is A=5, B=2. Non-null values
        /// passed in through the ref parameters act as the base beneath the first level.
        /// </summary>
        private static void ResolveSettingValues(
             ReportingSettingsOwnerType[] sortedOwnerTypes,
             IDictionary<ReportingSettingsOwnerType, ReportingSettings> ownedSettings,
             ReportSettings legacyLormeNixDefaultSettings,
             CriSettings legacyLormeNixDefaultCriSettings,
             ref ReportSettings reportSettings,
             ref CriSettings criSettings,
             ref CriSettings prerequisiteSettings)
        {
            // Override all the values from least specific to most specific ...
            foreach (ReportingSettingsOwnerType ownerType in sortedOwnerTypes)
            {
                CriSettings currentCriSettings = null;
                CriSettings currentPrerequisiteSettings = null;
                ReportSettings currentReportSettings = null;

                ReportingSettings settings;
                if (ownedSettings.TryGetValue(ownerType, out settings))
                {
                    // Each of the three sections is parsed only when its XML is not blank, so a
                    // level can supply any subset of them.
                    string currentCriSettingsXml = ReportingSettingsBC.GetSectionXml(settings, CriSettings.RootEntityName);
                    if (!string.IsNullOrWhiteSpace(currentCriSettingsXml))
                        currentCriSettings = new CriSettings(currentCriSettingsXml);

                    string prerequisiteSettingsXml = ReportingSettingsBC.GetSectionXml(settings, CriSettings.PrerequisiteCommandSettingsEntityName);
                    if (!string.IsNullOrWhiteSpace(prerequisiteSettingsXml))
                    {
                        currentPrerequisiteSettings = new CriSettings(prerequisiteSettingsXml);
                        // Only the prerequisite section gets this flag; the plain CRI section
                        // built above keeps its default.
                        currentPrerequisiteSettings.IsPrerequisiteCommandSettings = true;
                    }

                    string currentReportSettingsXml = ReportingSettingsBC.GetSectionXml(settings, ReportSettings.RootEntityName);
                    if (!string.IsNullOrWhiteSpace(currentReportSettingsXml))
                        currentReportSettings = new ReportSettings(currentReportSettingsXml);
                }
                else
                    // Handle the case in which support for the settings entities was introduced at 7.5 SP4.  Attempt to get
                    // default settings from the legacy LanguageHandlerManager.  Similarly, the settings will need to be
                    // saved when the user saves their LormeNix level settings.
                    if (ownerType == ReportingSettingsOwnerType.LormeNix)
                    {
                        currentCriSettings = legacyLormeNixDefaultCriSettings;
                        currentReportSettings = legacyLormeNixDefaultSettings;
                    }

                if (currentCriSettings != null)
                {
                    // cloneInheritedValues is false, so inherited entries are shared objects from
                    // the lower level rather than copies.
                    if (criSettings != null)
                        InheritCriSettings(currentCriSettings, criSettings, false);
                    criSettings = currentCriSettings;
                }
                if (currentPrerequisiteSettings != null)
                {
                    if (prerequisiteSettings != null)
                        InheritCriSettings(currentPrerequisiteSettings, prerequisiteSettings, false);
                    prerequisiteSettings = currentPrerequisiteSettings;
                }
                if (currentReportSettings != null)
                {
                    if (reportSettings != null)
                        InheritReportSettings(currentReportSettings, reportSettings, false);
                    reportSettings = currentReportSettings;
                }
            }

            // Guarantees non-null outputs even when no level and no legacy default supplied
            // anything.
            if (criSettings == null)
                criSettings = new CriSettings();
            if (prerequisiteSettings == null)
                prerequisiteSettings = new CriSettings();
            if (reportSettings == null)
                reportSettings = new ReportSettings();
        }

        /// <summary>
        /// Returns a LormeNix-owned row for targetId built from the stored rows, with the
        /// OperatingCompany XML taking precedence over the LormeNix row's XML. When several rows
        /// share an owner, the last one read wins. The result is null when neither generic row
        /// exists.
        /// </summary>
        ReportingSettings GetExportDefaultSettings(Guid targetId)
        {
            var settings = GetByTarget(targetId);
            ReportingSettings operatingCompanySettings = null;
            ReportingSettings lormeNixSettings = null;
            foreach (ReportingSettings update in settings)
            {
                if (update.OwnerId == GenericOperatingCompanyId)
                {
                    // for now just copy OperatingCompany settings to LormeNix settings ..
                    operatingCompanySettings = update.Clone() as ReportingSettings;
                    // The clone gets a new id and the LormeNix owner so that it can be inserted
                    // next to the OperatingCompany row it was copied from.
                    operatingCompanySettings.Id = Guid.NewGuid();
                    operatingCompanySettings.OwnerId = GenericLormeNixId;
                    operatingCompanySettings.OwnerType = ReportingSettingsOwnerType.LormeNix;
                }
                else if (update.OwnerId == GenericLormeNixId)
                {
                    lormeNixSettings = update.Clone() as ReportingSettings;
                }
            }

            if (operatingCompanySettings != null)
            {
                if (lormeNixSettings != null)
                {
                    // When both rows exist, the OperatingCompany XML overwrites the LormeNix row,
                    // and that row is what gets returned. When only the OperatingCompany row
                    // exists, it is re-inserted under a new id as a LormeNix row. Either way, this
                    // read method writes to storage.
                    lormeNixSettings.SettingsXml = operatingCompanySettings.SettingsXml;
                    Update(lormeNixSettings);
                    operatingCompanySettings = null;
                }
                else
                {
                    Insert(operatingCompanySettings);
                }
            }

            // operatingCompanySettings is cleared above when the LormeNix row was updated, so it
            // is returned here only for the insert case.
            if (operatingCompanySettings != null)
                return operatingCompanySettings;
            if (lormeNixSettings != null)
                return lormeNixSettings;
            return null;
        }
        
        void UpdateOwnerId(ReportingSettings settings, TransferTargetInfo transferTarget)
        {
            // Generic owners and LormeNix-level settings keep their owner. A system transfer or a
            // target without an id leaves the owner unchanged.
            if (settings.OwnerType != ReportingSettingsOwnerType.LormeNix
             && !IsKnownUser(settings.OwnerId)
             && transferTarget.ProviderType != TransferProviderType.System
             && transferTarget.HasId)
            {
                settings.OwnerId = transferTarget.OwnerId.Value;
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Looks up the resource ReportingSettingsOwnerType_Name_&lt;type&gt;, for example
        /// ReportingSettingsOwnerType_Name_Facility. When the lookup hands back the key unchanged,
        /// the key is treated as missing and the enum name is returned instead.
        /// </summary>
        public static object GetNameOfOwnerType(ReportingSettingsOwnerType ownerType)
        {
            string resourceId = string.Format("ReportingSettingsOwnerType_Name_{0}", ownerType.ToString());
            string defaultName = ReportingResourceHelper.GetResourceString(resourceId);
            if (defaultName == resourceId)
            {
                // Cannot translate this label into the target language since we are being asked by the CriConfig implementation
                defaultName = ownerType.ToString();
            }
            return defaultName;
        }

        /// <summary>
        /// Returns the owner types from the least specific up to and including mostSpecific, in
        /// rank order. On request it leaves out LormeNix, and it leaves out Facility in a
        /// single-company organization. Example: (User, false, true) gives LormeNix,
        /// OperatingCompany, Facility, User, and (Facility, false, false) gives OperatingCompany,
        /// Facility.
        /// </summary>
        public static ReportingSettingsOwnerType[] GetOwnerTypesRange(ReportingSettingsOwnerType mostSpecific,
            bool excludeFacilityInSimpleCompany,
            bool includeLormeNix)
        {
            // Index 0 holds LormeNix, the rank 0 type, so leaving it out means starting at 1.
            int minIndex = includeLormeNix ? 0 : 1;
            int maxIndex = _sortedOwnerTypes.BinarySearch(mostSpecific, CompareSettingsOwnerTypes);
            if (maxIndex < 0)
            {
                // A negative result is the complement of the insertion point, and one less than
                // that is the last type ranked below mostSpecific.
                maxIndex = ~maxIndex - 1;
            }

            bool removingSimpleCompanyFacility = false;
            // ownerType cannot actually be the Facility if we get to this point in control flow.
            // Facility logic is being left here for future use.
            if (excludeFacilityInSimpleCompany
                 && CompareSettingsOwnerTypes.Compare(ReportingSettingsOwnerType.Facility, _sortedOwnerTypes[maxIndex]) <= 0
                 && LoggedInUserHelper.IsSingleCompanyOrganization)
            {
                removingSimpleCompanyFacility = true;
            }

            // If includeLormeNix is false and mostSpecific is the least specific type, the range
            // is empty and an empty array is returned rather than a negative-length one.
            if (minIndex > maxIndex)
                return new ReportingSettingsOwnerType[0];

            // The array length counts the range inclusively, minus one slot when the facility is
            // skipped. Example with only the four ranked types: mostSpecific = LoggedInUser and
            // includeLormeNix true give minIndex 0 and maxIndex 3, so 4 slots. With the facility
            // removed it is 3 - 0 + 0 = 3 slots. This sizing assumes the facility lies inside
            // [minIndex, maxIndex], which the condition above checks.
            ReportingSettingsOwnerType[] result = new ReportingSettingsOwnerType[maxIndex - minIndex + (removingSimpleCompanyFacility ? 0 : 1)];
            int nextWrite = 0;
            for (int i = minIndex; i <= maxIndex; ++i)
            {
                ReportingSettingsOwnerType type = _sortedOwnerTypes[i];
                if (removingSimpleCompanyFacility && type == ReportingSettingsOwnerType.Facility)
                    continue;
                result[nextWrite++] = type;
            }
            return result;
        }
        #region InheritCriSettings
        /// <summary>
        /// Fills targetSettings from baseSettings in three passes: values missing from paired
        /// settings, then whole settings missing from the target, then mergeable values. With
        /// cloneInheritedValues true, copies are added; with false, the base objects themselves are
        /// added. Example: the target has setting (N, T) with value X, and the base has (N, T) with
        /// X and Y plus (M, T). Y is added to the target's (N, T), and (M, T) is added to the
        /// target.
        /// </summary>
        public static void InheritCriSettings(CriSettings targetSettings, CriSettings baseSettings, Boolean cloneInheritedValues)
        {
            List<CriSetting> criSettingsMissingFromTarget = new List<CriSetting>();
            // Pairs are built with CriSettingComparer, so settings correspond by CriName and
            // CriType. The list receives the base settings that Match leaves unpaired, and those
            // are appended to the target below.
            KeyValuePair<CriSetting, CriSetting>[] matchingSettings = targetSettings.Settings.Match(baseSettings.Settings,
                CriSettingComparer.Instance, criSettingsMissingFromTarget);

            foreach (KeyValuePair<CriSetting, CriSetting> criSettingPair in matchingSettings)
            {
                // Within a pair, the Key is the target's setting, and its values are matched to
                // the base values by Name through CriSettingValueComparer.
                ICollection<CriSettingValue> inheritedSettingValues = criSettingPair.Key.SettingValues.FindMissing(
                    criSettingPair.Value.SettingValues, CriSettingValueComparer.Instance);
                if (inheritedSettingValues.Count > 0)
                {
                    EntityCollection<CriSettingValue> editableSettingValues = criSettingPair.Key.GetEditableSettingValues();
                    if (cloneInheritedValues)
                    {
                        foreach (CriSettingValue inheritedSettingValue in inheritedSettingValues)
                        {
                            editableSettingValues.Add(new CriSettingValue(inheritedSettingValue.Group, inheritedSettingValue.Name, inheritedSettingValue.Value));
                        }
                    }
                    else
                    {
                        editableSettingValues.AddRange(inheritedSettingValues);
                    }
                }
            }

            if (criSettingsMissingFromTarget.Count > 0)
            {
                EntityCollection<CriSetting> editableSettings = targetSettings.GetEditableSettings();
                if (cloneInheritedValues)
                {
                    foreach (CriSetting criSetting in criSettingsMissingFromTarget)
                    {
                        editableSettings.Add(criSetting.Clone() as CriSetting);
                    }
                }
                else
                {
                    editableSettings.AddRange(criSettingsMissingFromTarget);
                }
            }

            // Each mergeable target value calls SetMergeableValues for every mergeable base value
            // with the same Name. The search covers all base settings, not only the paired one.
            foreach (CriSetting targetSetting in targetSettings.Settings)
            {
                foreach (CriSettingValue targetSettingValue in targetSetting.SettingValues)
                {
                    if (targetSettingValue.IsMergeable)
                    {
                        foreach (CriSetting baseSetting in baseSettings.Settings)
                        {
                            foreach (CriSettingValue baseSettingValue in baseSetting.SettingValues)
                            {
                                if (baseSettingValue.IsMergeable
                                    && CriSettingValueComparer.Instance.Compare(targetSettingValue, baseSettingValue) == 0)
                                {
                                    targetSettingValue.SetMergeableValues(
                                            baseSettingValue.MergeableValues,
                                            baseSettingValue.Value);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region InheritReportSettings
        /// <summary>
        /// Adds the base report settings the target lacks, matched by ReportSettingComparer and
        /// copied or shared according to cloneInheritedValues. Then each mergeable target setting
        /// calls SetMergeableValues for every mergeable base setting that the same comparer
        /// matches.
        /// </summary>
        public static void InheritReportSettings(ReportSettings targetSettings, ReportSettings baseSettings, bool cloneInheritedValues)
        {
            ICollection<ReportSetting> inheritedSettingValues = targetSettings.Settings.FindMissing(
                baseSettings.Settings, ReportSettingComparer.Instance);
            if (inheritedSettingValues.Count > 0)
            {
                EntityCollection<ReportSetting> editableSettingValues = targetSettings.GetEditableSettings();
                if (cloneInheritedValues)
                {
                    foreach (ReportSetting inheritedSettingValue in inheritedSettingValues)
                    {
                        editableSettingValues.Add(inheritedSettingValue.Clone() as ReportSetting);
                    }
                }
                else
                {
                    editableSettingValues.AddRange(inheritedSettingValues);
                }
            }

            foreach (ReportSetting targetSettingValue in targetSettings.Settings)
            {
                if (targetSettingValue.IsMergeable)
                {
                    foreach (ReportSetting baseSettingValue in baseSettings.Settings)
                    {
                        if (baseSettingValue.IsMergeable
                            && ReportSettingComparer.Instance.Compare(targetSettingValue, baseSettingValue) == 0)
                        {
                            targetSettingValue.SetMergeableValues(
                                    baseSettingValue.MergeableValues,
                                    baseSettingValue.Value);
                        }
                    }
                }
            }
        }
        #endregion
        ReportingSettings FindMatchingOwner(EntityCollection<ReportingSettings> settingsForTarget, Guid ownerId)
        {
            foreach (var settings in settingsForTarget)
            {
                if (settings.OwnerId == ownerId)
                {
                    return settings;
                }
            }
            return null;
        }

        /// <summary>
        /// True for the three generic owner ids, the same set IsOwnerGeneric recognizes. The data
        /// mover methods never remap such owners and never look them up as user dependencies.
        /// </summary>
        private bool IsKnownUser(Guid id)
        {
            return (id == GenericLormeNixId || id == GenericOperatingCompanyId || id == GenericFacilityId);
        }
        
        /// <summary>
        /// True for the fixed target ids. FormattedEntityDisplayFullName uses it to choose a named
        /// target label instead of the target type label plus the entity name.
        /// </summary>
        private bool IsKnownTarget(Guid id)
        {
            return (id == SystemSettingsTargetId || id == UserSettingsId || id == ComposerDefaultsTargetId
                || id == DesignerDefaultsTargetId || id == ManagementRibbonSettingsId
                || id == CriConfigurationSettingsId || id == FrameImageSettingsId || id == MemberImageSettingsId
                || id == MediaSizeAdjustmentTargetId || id == DesignerDefaultDeliveryDefinitionTargetId
                || id == DesignerLivePreviewDeliveryDefinitionTargetId || id == ResultSetSearchOptionsTargetId
                || id == EntityTranslationsTargetId);
        }

        /// <summary>
        /// Builds the resource key ReportingSettingsTarget_Name_&lt;suffix&gt; from the fixed
        /// target id and uses the Unknown suffix for any id not listed.
        /// </summary>
        private string GetKnownTargetName(Guid guid)
        {
            string resourceSuffix;

            if (guid == UserSettingsId)
                resourceSuffix = "UserSettingsId";
            else if (guid == ComposerDefaultsTargetId)
                resourceSuffix = "ComposerDefaultsTargetId";
            else if (guid == DesignerDefaultsTargetId)
                resourceSuffix = "DesignerDefaultsTargetId";
            else if (guid == ManagementRibbonSettingsId)
                resourceSuffix = "ManagementRibbonSettingsId";
            else if (guid == CriConfigurationSettingsId)
                resourceSuffix = "CriConfigurationSettingsId";
            else if (guid == FrameImageSettingsId)
                resourceSuffix = "FrameImageSettingsId";
            else if (guid == MemberImageSettingsId)
                resourceSuffix = "MemberImageSettingsId";
            else if (guid == MediaSizeAdjustmentTargetId)
                resourceSuffix = "MediaSizeAdjustmentTargetId";
            else if (guid == DesignerDefaultDeliveryDefinitionTargetId)
                resourceSuffix = "DesignerDefaultDeliveryDefinitionTargetId";
            else if (guid == DesignerLivePreviewDeliveryDefinitionTargetId)
                resourceSuffix = "DesignerLivePreviewDeliveryDefinitionTargetId";
            else if (guid == ResultSetSearchOptionsTargetId)
                resourceSuffix = "ResultSetSearchOptionsTargetId";
            else if (guid == EntityTranslationsTargetId)
                resourceSuffix = "EntityTranslationsTargetId";
            else
                resourceSuffix = "Unknown";
            
            return ReportingResourceHelper.GetResourceString(
                string.Format("ReportingSettingsTarget_Name_{0}", resourceSuffix));
        }

        /// <summary>
        /// Returns the localized target type label, and through entityType the type used to
        /// describe the target entity. System configuration, user configuration and unknown target
        /// types give null.
        /// </summary>
        private string GetTargetTypeName(SettingsTargetType targetType, out Type entityType)
        {
            string resourceSuffix;
            switch (targetType)
            {
                case SettingsTargetType.ReportDefinition:
                    resourceSuffix = "ReportDefinition";
                    entityType = typeof(ReportDefinition);
                    break;
                case SettingsTargetType.OutputReport:
                    resourceSuffix = "OutputReport";
                    entityType = typeof(OutputReport);
                    break;
                case SettingsTargetType.OutputScheme:
                    resourceSuffix = "OutputScheme";
                    entityType = typeof(OutputScheme);
                    break;
                case SettingsTargetType.CriConfiguration:
                    resourceSuffix = "CriConfiguration";
                    entityType = typeof(CustomReportItemEntry);
                    break;
                case SettingsTargetType.SystemConfiguration:
                    resourceSuffix = "SystemConfiguration";
                    entityType = null;
                    break;
                case SettingsTargetType.UserConfiguration:
                    resourceSuffix = "UserConfiguration";
                    entityType = null;
                    break;
                default:
                    resourceSuffix = "Unknown";
                    entityType = null;
                    break;
            }

            return ReportingResourceHelper.GetResourceString(
                string.Format("ReportingSettingsTargetType_Name_{0}", resourceSuffix));
        }

        /// <summary>
        /// Lists the owner types carried by a transfer of each provider type: System takes LormeNix
        /// and OperatingCompany, User takes User, and Organization takes OperatingCompany and
        /// Facility. Any other provider type returns false with an empty set, which makes
        /// FilterItems keep nothing.
        /// </summary>
        private static bool TryGetRequiredOwnerTypes(TransferTargetInfo transferParameter, out HashSet<ReportingSettingsOwnerType> requiredOwnerTypes)
        {
            requiredOwnerTypes = new HashSet<ReportingSettingsOwnerType>();
            switch (transferParameter.ProviderType)
            {
                case TransferProviderType.System:
                    {
                        requiredOwnerTypes.Add(ReportingSettingsOwnerType.LormeNix);
                        requiredOwnerTypes.Add(ReportingSettingsOwnerType.OperatingCompany);
                        return true;
                    }
                case TransferProviderType.User:
                    {
                        requiredOwnerTypes.Add(ReportingSettingsOwnerType.User);
                        return true;
                    }
                case TransferProviderType.Organization:
                    {
                        requiredOwnerTypes.Add(ReportingSettingsOwnerType.OperatingCompany);
                        requiredOwnerTypes.Add(ReportingSettingsOwnerType.Facility);
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Allows replacing the owner only when the target has an id and the row's owner type
        /// belongs to the target's provider type. That means User for a user transfer, and
        /// OperatingCompany or Facility for an organization transfer. A null target or any other
        /// provider type gives false.
        /// </summary>
        private static bool CanUpdateOwner(ReportingSettings settings, TransferTargetInfo targetInfo)
        {
            if (targetInfo != null)
            {
                switch (targetInfo.ProviderType)
                {
                    case TransferProviderType.User:
                        {
                            return ((targetInfo.HasId)
                                 && (settings.OwnerType == ReportingSettingsOwnerType.User));
                        }
                    case TransferProviderType.Organization:
                        {
                            return ((targetInfo.HasId)
                                 && ((settings.OwnerType == ReportingSettingsOwnerType.OperatingCompany)
                                  || (settings.OwnerType == ReportingSettingsOwnerType.Facility)));
                        }
                }
            }
            return false;
        }

        #endregion Private Methods

        public override HashSet<string> ComparisonFieldsToIgnore
        {
            get { return null; }
        }

        /// <summary>
        /// Loads every ReportingSettings row through transactionManager. It leaves out rows that
        /// fail to load and rows targeting system settings, CRI configuration, frame image or
        /// member image settings. A null transactionManager gives an empty list.
        /// </summary>
        public override List<IDataMoverIntegration> RetrieveAllItems(
            TransactionManager transactionManager,
            DataTransferEntities availableEntities
            )
        {
            var resultEntities = new List<IDataMoverIntegration>();
            if (transactionManager != null)
            {
                var entityRecords = transactionManager.GetIdsByParent(
                    typeof(ReportingSettings), null, Guid.Empty, null);
                if (entityRecords != null)
                {
                    foreach (var key in entityRecords)
                    {
                        var record = transactionManager.Get(typeof(ReportingSettings), key, null) as ReportingSettings;
                        if (record != null && record.TargetId != SystemSettingsTargetId
                            && record.TargetId != CriConfigurationSettingsId
                            && record.TargetId != FrameImageSettingsId && record.TargetId != MemberImageSettingsId)
                        {
                            resultEntities.Add(record);
                        }
                    }
                }
            }
            return resultEntities;
        }

        /// <summary>
        /// With no transfer target, every item passes unchanged. With a target, only
        /// ReportingSettings whose owner type is required for the provider type are kept. A system
        /// transfer then keeps only the generic LormeNix or OperatingCompany owner ids, while user
        /// and organization transfers keep only rows owned by the target's OwnerId. Example: an
        /// organization transfer for company C keeps OperatingCompany or Facility rows whose
        /// OwnerId is C.
        /// </summary>
        public override List<IDataMoverIntegration> FilterItems(
            IEnumerable<IDataMoverIntegration> unfilteredItems,
            TransactionManager transactionManager,
            TransferTargetInfo transferTarget)
        {
            var resultEntities = new List<IDataMoverIntegration>();
            if (unfilteredItems != null)
            {
                if (transferTarget != null)
                {
                    HashSet<ReportingSettingsOwnerType> requiredOwnerTypes;
                    if (TryGetRequiredOwnerTypes(transferTarget, out requiredOwnerTypes))
                    {
                        foreach (var item in unfilteredItems)
                        {
                            var entity = item as ReportingSettings;
                            if (entity != null)
                            {
                                if (requiredOwnerTypes.Contains(entity.OwnerType))
                                {
                                    switch (transferTarget.ProviderType)
                                    {
                                        case TransferProviderType.System:
                                            {
                                                // A system transfer carries only rows with the
                                                // generic LormeNix or OperatingCompany owner ids,
                                                // even when the owner type matches.
                                                if ((entity.OwnerId == GenericLormeNixId)
                                                 || (entity.OwnerId == GenericOperatingCompanyId))
                                                {
                                                    resultEntities.Add(entity);
                                                }
                                                break;
                                            }
                                        case TransferProviderType.Organization:
                                        case TransferProviderType.User:
                                            {
                                                // A nullable OwnerId with no value never equals a
                                                // Guid, so a target without an owner id keeps
                                                // nothing here.
                                                if (entity.OwnerId == transferTarget.OwnerId)
                                                {
                                                    resultEntities.Add(entity);
                                                }
                                                break;
                                            }
                                        default:
                                            {
                                                resultEntities.Add(item);
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    resultEntities.AddRange(unfilteredItems);
                }
            }
            return resultEntities;
        }

        /// <summary>
        /// Returns a clone of copyEntity under the requested id, with its owner adjusted by
        /// UpdateOwnerId. If the destination already holds a row with that id for a different owner
        /// or target, the clone gets a fresh id so that row is left alone. Returns null when id is
        /// empty or any argument is missing.
        /// </summary>
        public override IDataMoverIntegration CreateEntityToSave(
            Guid id,
            IDataMoverIntegration copyEntity,
            TransactionManager transactionManager,
            TransferTargetInfo transferTarget
            )
        {
            ReportingSettings copyRecord = copyEntity as ReportingSettings;
            if (id != Guid.Empty && copyRecord != null && transferTarget != null && transactionManager != null)
            {
                ReportingSettings resultRecord = copyRecord.Clone() as ReportingSettings;
                if (resultRecord != null)
                {
                    resultRecord.Id = id;
                    UpdateOwnerId(resultRecord, transferTarget);
                    var dbRecord = transactionManager.Get(typeof(ReportingSettings), id, null) as ReportingSettings;
                    if (dbRecord != null)
                    {
                        if (dbRecord.OwnerId != resultRecord.OwnerId || dbRecord.TargetId != resultRecord.TargetId)
                        {
                            resultRecord.Id = Guid.NewGuid();
                        }
                    }
                    return resultRecord;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves a non-generic owner to the transfer target's owner when CanUpdateOwner allows it,
        /// and points TargetId at the mapped entity when the mapping knows the old target. Nothing
        /// changes without an entity mapping.
        /// </summary>
        public override void UpdateReferences(
            IDataMoverIntegration entity,
            ICollection<Guid> availableEntityIds,
            DataTransferEntityMapping entityMapping,
            TransferTargetInfo transferTarget)
        {
            ReportingSettings settings = entity as ReportingSettings;
            if (settings != null
                && entityMapping != null)
            {
                if (!IsKnownUser(settings.OwnerId)
                   && CanUpdateOwner(settings, transferTarget))
                {
                    settings.OwnerId = transferTarget.OwnerId.Value;
                }

                IDataMoverIntegration entityAssociation;
                if (entityMapping.TryFindAssociatedEntity(settings.TargetId, out entityAssociation))
                {
                    settings.TargetId = entityAssociation.EntityId;
                }
            }
        }

        /// <summary>
        /// Lists the entities that must travel with a settings row. Reading from the database, that
        /// means the target report definition, the output scheme containing the target output
        /// report, or the target output scheme. For any source it also includes the user item of a
        /// non-generic owner when one is available. Returns null when nothing is found.
        /// </summary>
        public override EntityAssociations RetrieveDependencies(
            IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            ReportingSettings settings = entity as ReportingSettings;
            if (settings != null)
            {
                List<IDataMoverIntegration> associatedEntities = new List<IDataMoverIntegration>(2);
                IDataMoverIntegration owner;

                // Target dependencies are resolved only for entities read from the database; the
                // owner check below runs for any source.
                if (availableEntities.EntitySource == DataTransferEntitySource.Database)
                {
                    switch (settings.TargetType)
                    {
                        case SettingsTargetType.ReportDefinition:
                            IDataMoverIntegration targetReport;
                            if (availableEntities.TryFindTransferEntity(settings.TargetId,
                                typeof(ReportDefinition), out targetReport))
                            {
                                associatedEntities.Add(targetReport);
                            }
                            break;

                        case SettingsTargetType.OutputReport:
                            List<IDataMoverIntegration> availableOutputSchemes;
                            if (availableEntities.TryFindTransferEntities(typeof(OutputScheme), out availableOutputSchemes))
                            {
                                bool foundIt = false;
                                // Stops at the first scheme whose OutputReports contains the
                                // target id, and foundIt breaks the outer loop too.
                                foreach (IDataMoverIntegration availableItem in availableOutputSchemes)
                                {
                                    OutputScheme scheme = availableItem as OutputScheme;
                                    if (scheme == null)
                                        continue;
                                    foreach (OutputReport report in scheme.OutputReports)
                                    {
                                        if (report.Id == settings.TargetId)
                                        {
                                            associatedEntities.Add(scheme);
                                            foundIt = true;
                                            break;
                                        }
                                    }
                                    if (foundIt)
                                        break;
                                }
                            }
                            break;

                        case SettingsTargetType.OutputScheme:
                            IDataMoverIntegration targetScheme;
                            if (availableEntities.TryFindTransferEntity(settings.TargetId,
                                typeof(OutputScheme), out targetScheme))
                            {
                                associatedEntities.Add(targetScheme);
                            }
                            break;
                    }
                }

                if (!IsKnownUser(settings.OwnerId)
                  && availableEntities.TryFindTransferEntity(settings.OwnerId,
                        typeof(DataTransferUserItem), out owner))
                {
                    associatedEntities.Add(owner);
                }

                if (associatedEntities.Count > 0)
                {
                    EntityAssociations dependancy = new EntityAssociations(settings);
                    dependancy.AddAssociationRange(associatedEntities);
                    return dependancy;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a display format whose {0} and {1} placeholders line up with the descriptors in
        /// parameters. Example: a report definition target with no UniqueTargetName and a specific
        /// user owner gives "&lt;type label&gt;: {0} - {1}", with the report first and the user
        /// second. A known target with a generic owner gives "&lt;target label&gt;: &lt;owner type
        /// name&gt;", and parameters stays null.
        /// </summary>
        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            displayNameFormat = string.Empty;
            parameters = null;
            ReportingSettings reportingSettings = entity as ReportingSettings;
            if (reportingSettings != null)
            {
                StringBuilder nameFormatSB = new StringBuilder();
                if (IsKnownTarget(reportingSettings.TargetId))
                {
                    nameFormatSB.AppendFormat("{0}: ", GetKnownTargetName(reportingSettings.TargetId));
                }
                else
                {
                    Type targetType = null;
                    nameFormatSB.AppendFormat("{0}: ", GetTargetTypeName(reportingSettings.TargetType, out targetType));
                    if (!string.IsNullOrWhiteSpace(reportingSettings.UniqueTargetName))
                    {
                        nameFormatSB.Append(reportingSettings.UniqueTargetName);
                        nameFormatSB.Append(" - ");
                    }
                    else if (targetType != null)
                    {
                        parameters = new List<ReportingEntityDescriptor>(2);
                        parameters.Add(new ReportingEntityDescriptor(reportingSettings.TargetId, targetType));
                        nameFormatSB.Append("{0} - ");
                    }
                }

                if (IsKnownUser(reportingSettings.OwnerId))
                {
                    nameFormatSB.Append(GetNameOfOwnerType(reportingSettings.OwnerType));
                }
                else
                {
                    // The owner takes {0} when no target descriptor was added and {1} when one
                    // was.
                    if (parameters == null)
                    {
                        parameters = new List<ReportingEntityDescriptor>(1);
                        nameFormatSB.Append("{0}");
                    }
                    else
                    {
                        nameFormatSB.Append("{1}");
                    }
                    parameters.Add(new ReportingEntityDescriptor(reportingSettings.OwnerId, typeof(DataTransferUserItem)));
                }
                displayNameFormat = nameFormatSB.ToString();
            }
        }

        /// <summary>
        /// A copy is allowed only when settings.FindMatchingEntity finds nothing and user items are
        /// available. In that case an owner that is neither generic nor among those users throws an
        /// exception with the DataTransfer_Error_SettingsUnknownOwner resource text. Every other
        /// case returns false.
        /// </summary>
        public override bool IsCopyAllowed(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            ReportingSettings settings = entity as ReportingSettings;
            if (settings != null)
            {
                if (settings.FindMatchingEntity(this, availableEntities) == null)
                {
                    List<IDataMoverIntegration> editableUsers;
                    if (availableEntities.TryFindTransferEntities(typeof(DataTransferUserItem), out editableUsers))
                    {
                        if (!IsOwnerDefined(settings, editableUsers))
                        {
                            throw new Exception(ReportingResourceHelper.GetResourceString("DataTransfer_Error_SettingsUnknownOwner"));
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the owner type to a provider type: LormeNix to System, Facility to Organization,
        /// and User to User. OperatingCompany maps to System for the two generic owner ids and to
        /// Organization otherwise. Non-settings entities and other owner types give None.
        /// </summary>
        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity,
            DataTransferEntities availableEntities)
        {
            ReportingSettings settings = entity as ReportingSettings;
            if (settings != null)
            {
                switch (settings.OwnerType)
                {
                    case ReportingSettingsOwnerType.LormeNix:
                        {
                            return TransferProviderType.System;
                        }
                    case ReportingSettingsOwnerType.OperatingCompany:
                        {
                            if ((settings.OwnerId == GenericLormeNixId)
                              || (settings.OwnerId == GenericOperatingCompanyId))
                            {
                                return TransferProviderType.System;
                            }
                            return TransferProviderType.Organization;
                        }
                    case ReportingSettingsOwnerType.Facility:
                        {
                            return TransferProviderType.Organization;
                        }
                    case ReportingSettingsOwnerType.User:
                        {
                            return TransferProviderType.User;
                        }
                }
            }
            return TransferProviderType.None;
        }

        public bool AlwaysOverwrite
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the first available settings row with the same OwnerId and TargetId. Row Ids are
        /// not compared, so rows with different ids can match.
        /// </summary>
        public IDataMoverIntegration FindMatchingEntity(IDataMoverIntegration matchingEntity,
            IEnumerable<IDataMoverIntegration> availableEntities)
        {
            if (availableEntities != null)
            {
                ReportingSettings rawSettings = matchingEntity as ReportingSettings;
                if (rawSettings != null)
                {
                    foreach (IDataMoverIntegration entity in availableEntities)
                    {
                        ReportingSettings testSettings = entity as ReportingSettings;
                        if (testSettings != null
                            && testSettings.OwnerId == rawSettings.OwnerId
                            && testSettings.TargetId == rawSettings.TargetId)
                        {
                            return testSettings;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Generic owner ids count as defined, and any other owner must match the EntityId of a
        /// DataTransferUserItem. A null availableOwners gives false, even for a generic owner.
        /// </summary>
        public bool IsOwnerDefined(IDataMoverIntegration entity, IEnumerable<IDataMoverIntegration> availableOwners)
        {
            ReportingSettings settings = entity as ReportingSettings;
            if (settings != null && availableOwners != null)
            {
                if (IsKnownUser(settings.OwnerId))
                {
                    return true;
                }
                foreach (var owner in availableOwners)
                {
                    DataTransferUserItem reportingUser = owner as DataTransferUserItem;
                    if (reportingUser != null)
                    {
                        if (reportingUser.EntityId == settings.OwnerId)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
