/*
 * Keeps process-wide, lazily filled caches for hanger and connection design data, so that region
 * data assemblies, their data access objects, hanger data managers, open XML databases, stored
 * options and per-material lookups are each built once and then shared. A country is turned into a
 * region by asking each region's data access whether it offers that country. The region leads to a
 * data assembly loaded from disk, the assembly to the XmlDataAccess subclass created from it, and
 * those give a "region~suffix~manufacturer" key under which managers and database lists are
 * stored. Most getters read a dictionary without a lock, then take a Monitor on a dedicated lock
 * object, read again, and build and insert only on a second miss. Options objects are read through
 * SuiteApiHelper by fixed Guid ids, synchronised with current data and written back. A region
 * whose assembly cannot be loaded is added to the skip list, and every later lookup for it returns
 * null at once.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Configuration;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Utilities;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties;
using LormeNix.Foundation.Utilities.Collections;
using EngineeringProperties;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// All members are static, so every field below is shared by all callers in the process. The
    /// dictionaries are filled on demand and, apart from the options and database-list removals
    /// further down, entries are only ever added.
    /// </summary>
    public static class HangerDataCache
    {
        #region Constructors...

        #endregion //Constructors...


        #region Internal constants...

        /// <summary>
        /// A fixed value of -1, which can never clash with a zero-based list index.
        /// </summary>
        internal static int OverallCapacityIndex
        {
            // Returns the same constant on every read; nothing is stored behind it.
            get { return -1; }
        }

        /// <summary>
        /// Exposes the settings id that GetConnectionDesignOptions and SaveConnectionDesignOptions
        /// pass to SuiteApiHelper, so other code in the assembly can address the same stored
        /// per-facility object.
        /// </summary>
        internal static Guid DisplayConnectionDesignOptionsSettingsId
        {
            get { return _connectionDesignOptionsSettingsId; }
        }

        /// <summary>
        /// Hands out the live dictionary instance rather than a copy, so a caller that changes it
        /// changes what every other caller sees.
        /// </summary>
        internal static Dictionary<ConnectionType, ArrayList> AvailabilityLists
        {
            get { return _availabilityLists; }
        }

        #endregion //Internal constants...

        #region Private variable declarations...

        /// <summary>
        /// Passed to DataUtilities.SynchronizeStandardConnectionOptionsToLormeNixData on every
        /// sync. DisableRemovingExcessStandardConnectionObjects sets it to false for the rest of
        /// the process, and only syncs that run after that call see the change.
        /// </summary>
        private static bool _removeExcessStandardConnectionObjects = true;

        // Note: LormeNix services should be ordered in order of preference i.e. when looking for material data
        // the LormeNix Australian service should be favoured and only if the material cannot be found by this service
        // should the other services be queried
        private static LormeNixRegion[] _lormenixRegions = { LormeNixRegion.Australia, LormeNixRegion.NA, LormeNixRegion.LATAM };
        /// <summary>
        /// Regions in this list are treated as having no data: each lookup that checks it returns
        /// null or an unknown value without touching disk. GetXmlDataAssembly appends any region
        /// whose assembly failed to load twice, and nothing removes entries, so the list only
        /// grows.
        /// </summary>
        private static List<LormeNixRegion> _skipRegionLookup = new List<LormeNixRegion>() { LormeNixRegion.UnknownRegion, LormeNixRegion.EA };
        /// <summary>
        /// Region to loaded data assembly. Filled only under the assembly load lock, and the first
        /// assembly stored for a region is kept.
        /// </summary>
        private static Dictionary<LormeNixRegion, Assembly> _assemblyLookup = new Dictionary<LormeNixRegion, Assembly>();
        /// <summary>
        /// Data assembly to the XmlDataAccess instance created from it by reflection. One instance
        /// per assembly, created under the data access lock.
        /// </summary>
        private static Dictionary<Assembly, XmlDataAccess> _dataAccessLookup = new Dictionary<Assembly, XmlDataAccess>();

        /// <summary>
        /// Database key to a list of open XML databases. The list works as a use count:
        /// GetXmlDatabase with addToList appends its first entry again, and CloseXmlDatabase takes
        /// one entry off and closes the database once the list is empty.
        /// </summary>
        private static Dictionary<string, List<XmlDatabaseCore>> _databaseListLookup = new Dictionary<string, List<XmlDatabaseCore>>();
        /// <summary>
        /// Database key to hanger data manager. It uses the same key shape as the database lists,
        /// so there is at most one manager per region, country suffix and manufacturer.
        /// </summary>
        private static Dictionary<string, HangerDataManager> _dataManagerLookup = new Dictionary<string, HangerDataManager>();

        private static Dictionary<ConnectionType, ArrayList> _availabilityLists = new Dictionary<ConnectionType, ArrayList>();

        /// <summary>
        /// The outer key is the country and the inner key is the material, so the same material can
        /// map to different hanger data in different countries. Inner lookups use whatever equality
        /// the material type defines.
        /// </summary>
        private static Dictionary<MANAGED_CTRY_CODE, Dictionary<IMaterial, MaterialXmlData>> _materialXmlDataLookup = new Dictionary<MANAGED_CTRY_CODE, Dictionary<IMaterial, MaterialXmlData>>();

        /// <summary>
        /// Keyed by material alone. The country passed on the first call for a material decides the
        /// values stored, and later calls reuse them whatever country they pass.
        /// </summary>
        private static Dictionary<IMaterial, MaterialTimberGroup> _materialTimberGroupInfoLookup = new Dictionary<IMaterial, MaterialTimberGroup>();

        /// <summary>
        /// In-stock answers by material id. A stored null reads the same as a missing key, so a
        /// null answer is asked for again on the next call, while the first stored entry for the id
        /// is kept.
        /// </summary>
        private static Dictionary<Guid, bool?> _materialIdIsInStockLookup = new Dictionary<Guid, bool?>();
        /// <summary>
        /// Same as the id lookup, but keyed by the material instance.
        /// </summary>
        private static Dictionary<IMaterial, bool?> _materialIsInStockLookup = new Dictionary<IMaterial, bool?>();

        /// <summary>
        /// Ordered timber group name to value map. It stays null until a build finds at least one
        /// group, so a call with no design standard or no usable lumber data leaves it to be built
        /// on a later call.
        /// </summary>
        private static Dictionary<string, int> _materialTimberGroupValueMap = null;

        /// <summary>
        /// Programs directory including its trailing separator. Set once, on the first call that
        /// produces a non-empty path.
        /// </summary>
        private static string _programsPathLookup = null;
        /// <summary>
        /// CTRY_UNKNOWN means not yet decided. GetCountryMatchingSQLDatabase keeps trying until it
        /// finds a real country and then returns the stored value for good.
        /// </summary>
        private static MANAGED_CTRY_CODE _countryMatchingSQLDatabase = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
        /// <summary>
        /// Null until the property getter first reads it, or until the setter stores a modified
        /// instance.
        /// </summary>
        private static HangerEditorOptions _hangerEditorOptions = null;
        /// <summary>
        /// Null until the property getter first builds it; the setter copies into this instance, so
        /// the getter must have run first.
        /// </summary>
        private static StandardConnectionOptions _standardConnectionOptions = null;
        /// <summary>
        /// Facility id to its options. Saving removes the facility's entry, so the next
        /// GetConnectionDesignOptions reads and syncs the stored copy again.
        /// </summary>
        private static Dictionary<Guid, ConnectionDesignOptions> _connectionDesignOptionsLookup = new Dictionary<Guid, ConnectionDesignOptions>();

        /// <summary>
        /// Fixed ids under which SuiteApiHelper stores each settings object; changing one points
        /// the code at a different stored object and leaves the old one behind.
        /// </summary>
        private static Guid _hangerEditorOptionsId = new Guid("F8A3FA63-9E7A-4909-A6CB-0659FAF5159D");
        private static Guid _productTypeUsageCollectionId = new Guid("DD2B0289-EDD9-41A8-9DF2-DB8D90F61A5A");
        private static Guid _factoryFitProductCollectionId = new Guid("1029D274-B942-4B8C-8AFA-952D16048233");
        private static Guid _standardConnectionCollectionId = new Guid("E3B9D344-8FEC-48F9-8A2A-E6B768465913");
        private static Guid _loadingConditionCollectionId = new Guid("B2BAD3E7-5967-4239-A983-18E8A561EBC1");
        private static Guid _connectionConstructCollectionId = new Guid("9F7E0D71-0DFC-4910-953A-AA184D528130");
        private static Guid _connectionDesignOptionsSettingsId = new Guid("BC505AF6-B81E-4E21-9255-A3F08FA396B4");

        /// <summary>
        /// Lock objects are string literals. Literals are interned, so any code in the process that
        /// locks on the same text shares the lock. Each cache has its own lock, so building one
        /// cache does not block the others. Monitor is re-entrant for one thread, which allows the
        /// nested calls below to take several of these locks in turn.
        /// </summary>
        private static string _databaseListLock = "DatabaseListLock";
        private static string _hangerEditorOptionsLock = "HangerEditorOptionsLock";
        private static string _connectionDesignOptionsLock = "ConnectionDesignOptionsLock";
        private static string _standardConnectionsLock = "StandardConnectionsLock";
        private static string _defaultConnectionDesignOptionsLock = "DefaultConnectionDesignOptionsLock";
        private static string _hangerDataManagerLock = "HangerDataManagerLock";
        private static string _extraHangerDataManagerLock = "ExtraHangerDataManagerLock";
        private static string _assemblyLoadLock = "AssemblyLoadLock";
        private static string _dataAccessLock = "DataAccessLock";
        private static string _programsPathLock = "ProgramsPathLock";
        /// <summary>
        /// Also guards the timber group cache in GetMaterialTimberGroupInfo, so the two material
        /// lookups serialise against each other.
        /// </summary>
        private static string _materialXmlDataLock = "MaterialXmlDataLock";
        private static string _timberGroupNameValueMapLock = "TimberGroupNameValueMapLock";
        private static string _materialIdIsInStockMapLock = "MaterialIdIsInStockMapLock";
        private static string _materialIsInStockMapLock = "MaterialIsInStockMapLock";

        /// <summary>
        /// SQL database manufacturers, fetched on the first heuristic country search and reused
        /// after that.
        /// </summary>
        private static IEnumerable<IManufacturer> _manufacturers = null;
        /// <summary>
        /// First hanger and first connector material from the SQL database, fetched once and reused
        /// as probes for every country tested.
        /// </summary>
        private static IMaterial _cachedHangerFromSqlDatabase = null;
        private static IMaterial _cachedConnectorFromSqlDatabase = null;
        /// <summary>
        /// Countries already probed by GetCountryMatchingSQLDatabase. Each is added before it is
        /// probed, so a country is probed at most once per process even when the probe fails.
        /// </summary>
        private static List<MANAGED_CTRY_CODE> _testedCountries = new List<MANAGED_CTRY_CODE>();

        #endregion Private variable declarations...

        #region Internal properties...

        /// <summary>
        /// The getter reads the stored settings under the editor options lock, or falls back to a
        /// fresh default instance when none are stored, so it does not return null.
        /// </summary>
        internal static HangerEditorOptions HangerEditorOptions
        {
            get
            {
                // The first check skips the lock once the value exists. The check inside the lock
                // stops two threads that both saw null from building it twice.
                if (_hangerEditorOptions == null)
                {
                    System.Threading.Monitor.Enter(_hangerEditorOptionsLock);

                    try
                    {
                        if (_hangerEditorOptions == null)
                        {
                            HangerEditorOptions hangerEditorOptions = SuiteApiHelper.GetSettingsObject<HangerEditorOptions>(_hangerEditorOptionsId);

                            if (hangerEditorOptions == null)
                            {
                                hangerEditorOptions = new HangerEditorOptions();
                            }

                            _hangerEditorOptions = hangerEditorOptions;
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_hangerEditorOptionsLock);
                    }
                }

                return _hangerEditorOptions;
            }
            // The setter ignores an unmodified value. It clears IsModified before saving, so the
            // stored copy is saved as unmodified. Passing null throws when IsModified is read.
            set { if (value.IsModified) { _hangerEditorOptions = value; _hangerEditorOptions.IsModified = false; SuiteApiHelper.SaveSettingsObject(_hangerEditorOptionsId, value); } }
        }

        /// <summary>
        /// On first read builds the options under the standard connections lock. Each of the three
        /// collections is loaded from settings by its id, or created empty, and then the object is
        /// synced and saved before any caller sees it.
        /// </summary>
        internal static LormeNix.ConnectionDesign.Objects.StandardConnectionOptions StandardConnectionOptions
        {
            get
            {
                if (_standardConnectionOptions == null)
                {
                    System.Threading.Monitor.Enter(_standardConnectionsLock);

                    try
                    {
                        if (_standardConnectionOptions == null)
                        {
                            _standardConnectionOptions = new LormeNix.ConnectionDesign.Objects.StandardConnectionOptions();

                            if (_standardConnectionOptions != null)
                            {
                                // Each collection is filled only while it is null, so a value
                                // already set by the constructor is kept rather than replaced by
                                // stored settings.
                                if (_standardConnectionOptions.StandardConnectionCollection == null)
                                {
                                    StandardConnectionCollection standardConnectionCollection = SuiteApiHelper.GetSettingsObject<StandardConnectionCollection>(_standardConnectionCollectionId);

                                    if (standardConnectionCollection == null)
                                    {
                                        standardConnectionCollection = new StandardConnectionCollection();
                                    }

                                    _standardConnectionOptions.StandardConnectionCollection = standardConnectionCollection;
                                }

                                if (_standardConnectionOptions.LoadingConditionCollection == null)
                                {
                                    LoadingConditionCollection loadingConditionCollection = SuiteApiHelper.GetSettingsObject<LoadingConditionCollection>(_loadingConditionCollectionId);

                                    if (loadingConditionCollection == null)
                                    {
                                        loadingConditionCollection = new LoadingConditionCollection();
                                    }

                                    _standardConnectionOptions.LoadingConditionCollection = loadingConditionCollection;
                                }

                                if (_standardConnectionOptions.ConnectionConstructCollection == null)
                                {
                                    ConnectionConstructCollection connectionConstructCollection = SuiteApiHelper.GetSettingsObject<ConnectionConstructCollection>(_connectionConstructCollectionId);

                                    if (connectionConstructCollection == null)
                                    {
                                        connectionConstructCollection = new ConnectionConstructCollection();
                                    }

                                    _standardConnectionOptions.ConnectionConstructCollection = connectionConstructCollection;
                                }
                            }

                            // The order matters. Stored collections are first merged with the data
                            // supplied by SuiteApiHelper's LormeNix settings, then synced by
                            // DataUtilities, then saved, so the stored copy matches what is handed
                            // out.
                            SynchronizeStandardConnectionOptionsToLormeNixData(_standardConnectionOptions);
                            SynchronizeStandardConnectionOptions(_standardConnectionOptions);
                            SaveStandardConnectionOptions(_standardConnectionOptions);
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_standardConnectionsLock);
                    }
                }

                return _standardConnectionOptions;
            }
            // Copies into the existing instance instead of replacing it, so references already
            // handed out see the new values. The instance is then saved with
            // SaveStandardConnectionOptions.
            set { _standardConnectionOptions.Copy(value); SaveStandardConnectionOptions(_standardConnectionOptions);  }
        }

        #endregion Internal properties...

        #region Connection Design Options methods...

        /// <summary>
        /// A null value is ignored. An existing entry for the facility is updated in place with
        /// Copy, so callers holding that instance see the change. No lock is taken here;
        /// GetConnectionDesignOptions calls it while holding its own lock.
        /// </summary>
        internal static void AddConnectionDesignOptionsToCache(ConnectionDesignOptions connectionDesignOptionsToAdd, Guid facilityId)
        {
            if (connectionDesignOptionsToAdd != null)
            {
                if (!_connectionDesignOptionsLookup.ContainsKey(facilityId))
                {
                    _connectionDesignOptionsLookup.Add(facilityId, connectionDesignOptionsToAdd);
                }
                else
                {
                    _connectionDesignOptionsLookup[facilityId].Copy(connectionDesignOptionsToAdd);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown facility, and GetConnectionDesignOptions reads that null as
        /// a cache miss.
        /// </summary>
        private static ConnectionDesignOptions GetCachedConnectionDesignOptions(Guid facilityId)
        {
            if (_connectionDesignOptionsLookup.ContainsKey(facilityId))
            {
                return _connectionDesignOptionsLookup[facilityId];
            }

            return null;
        }

        /// <summary>
        /// Removing an unknown facility does nothing.
        /// </summary>
        private static void RemoveCachedConnectionDesignOptions(Guid facilityId)
        {
            if (_connectionDesignOptionsLookup.ContainsKey(facilityId))
            {
                _connectionDesignOptionsLookup.Remove(facilityId);
            }
        }

        /// <summary>
        /// Returns the cached options for a facility, or builds them: it reads the stored
        /// per-facility object, and if none exists or the read throws, it builds defaults from the
        /// shared collections. The result is cached before it is returned.
        /// </summary>
        public static ConnectionDesignOptions GetConnectionDesignOptions(Guid facilityId)
        {
            ConnectionDesignOptions connectionDesignOptions = GetCachedConnectionDesignOptions(facilityId);

            if (connectionDesignOptions == null)
            {
                System.Threading.Monitor.Enter(_connectionDesignOptionsLock);

                try
                {
                    connectionDesignOptions = GetCachedConnectionDesignOptions(facilityId);

                    if (connectionDesignOptions == null)
                    {
                        // Any exception from the settings read is swallowed and handled as
                        // "nothing stored", so a corrupt or unreadable object falls back to
                        // defaults.
                        try
                        {
                            connectionDesignOptions = SuiteApiHelper.GetSettingsObject<ConnectionDesignOptions>(_connectionDesignOptionsSettingsId, facilityId);
                        }
                        catch { connectionDesignOptions = null; }

                        if (connectionDesignOptions == null)
                        {
                            // Defaults are not saved under the facility id, so a facility keeps
                            // getting defaults until options are saved for it.
                            connectionDesignOptions = ReadDefaultConnectionDesignOptionsFromSQLDatabase();
                        }
                        else
                        {
                            // Stored options are synced with current data and written back. The
                            // save also removes the facility's cache entry, which is why the entry
                            // is added only after this step.
                            SynchronizeConnectionDesignOptions(connectionDesignOptions);
                            SaveConnectionDesignOptions(connectionDesignOptions, facilityId);
                        }

                        if (connectionDesignOptions != null)
                        {
                            // Runs after any save, so the entry the save just removed is put back
                            // and the next call is served from the cache.
                            AddConnectionDesignOptionsToCache(connectionDesignOptions, facilityId);
                        }
                     }
                }
                finally
                {
                    System.Threading.Monitor.Exit(_connectionDesignOptionsLock);
                }
            }

            return connectionDesignOptions;
        }

        /// <summary>
        /// Builds options that are not tied to a facility, from the two shared collections stored
        /// under their own ids. Each missing collection is created empty, and both are saved back
        /// after syncing.
        /// </summary>
        private static ConnectionDesignOptions ReadDefaultConnectionDesignOptionsFromSQLDatabase()
        {
            ConnectionDesignOptions connectionDesignOptions = null;

            System.Threading.Monitor.Enter(_defaultConnectionDesignOptionsLock);

            try
            {
                // A fresh instance on every call, so callers never share default options with each
                // other.
                connectionDesignOptions = new ConnectionDesignOptions();

                if (connectionDesignOptions != null)
                {
                    if (connectionDesignOptions.ProductTypeUsageCollection == null)
                    {
                        ProductTypeUsageCollection productTypeUsageCollection = SuiteApiHelper.GetSettingsObject<ProductTypeUsageCollection>(_productTypeUsageCollectionId);

                        if (productTypeUsageCollection == null)
                        {
                            productTypeUsageCollection = new ProductTypeUsageCollection();
                        }

                        connectionDesignOptions.ProductTypeUsageCollection = productTypeUsageCollection;
                    }

                    if (connectionDesignOptions.FactoryFitProductCollection == null)
                    {
                        FactoryFitProductCollection factoryFitProductCollection = SuiteApiHelper.GetSettingsObject<FactoryFitProductCollection>(_factoryFitProductCollectionId);

                        if (factoryFitProductCollection == null)
                        {
                            factoryFitProductCollection = new FactoryFitProductCollection();
                        }

                        connectionDesignOptions.FactoryFitProductCollection = factoryFitProductCollection;
                    }

                    // Syncing before the two saves makes the stored shared collections reflect the
                    // current material data as well.
                    SynchronizeConnectionDesignOptions(connectionDesignOptions);
                    SuiteApiHelper.SaveSettingsObject(_productTypeUsageCollectionId, connectionDesignOptions.ProductTypeUsageCollection);
                    SuiteApiHelper.SaveSettingsObject(_factoryFitProductCollectionId, connectionDesignOptions.FactoryFitProductCollection);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(_defaultConnectionDesignOptionsLock);
            }

            return connectionDesignOptions;
        }

        /// <summary>
        /// Save the connection design options for the specified facility and remove them from the cache
        /// </summary>
        /// <param name="connectionDesignOptions"></param>
        /// <param name="facilityId"></param>
        /// <returns>void</returns>
        public static void SaveConnectionDesignOptions(ConnectionDesignOptions connectionDesignOptions, Guid facilityId)
        {
            // A null options object or Guid.Empty facility id does nothing: nothing is saved and
            // the cache is left as it is.
            if (connectionDesignOptions != null && facilityId != Guid.Empty)
            {
                SuiteApiHelper.SaveSettingsObject(connectionDesignOptions, _connectionDesignOptionsSettingsId, facilityId);

                // Dropping the cache entry makes the next GetConnectionDesignOptions reload from
                // storage, so the cache cannot keep a copy that differs from what was saved.
                RemoveCachedConnectionDesignOptions(facilityId);
            }
        }
        #endregion Connection Design Options methods...

        #region Public methods...

        /// <summary>
        /// Get a specific Data Assembly
        /// </summary>
        /// <param name="country"></param>
        /// <returns>Assembly</returns>
        public static Assembly GetAssembly(MANAGED_CTRY_CODE country)
        {
            // Uses the region that offers the country. If none does, it falls back to the first
            // region assembly that loads, so the result may not contain the country.
            Assembly assembly = GetXmlDataAssembly(country);

            if (assembly == null)
            {
                assembly = GetFirstAvailableXmlDataAssembly();
            }

            return assembly;
        }

        /// <summary>
        /// Get a specific Hanger Data Manager
        /// </summary>
        /// <param name="region"></param>
        /// <param name="country"></param>
        /// <param name="manufacturer"></param>
        /// <returns>HangerDataManager</returns>
        public static HangerDataManager GetHangerDataManager(LormeNixRegion region, MANAGED_CTRY_CODE country, string manufacturer)
        {
            // This overload shows the error message when data is missing.
            return GetHangerDataManager(region, country, manufacturer, true);
        }

        /// <summary>
        /// Get the Hanger Data Manager of a country, its region worked out from the country
        /// </summary>
        public static HangerDataManager GetHangerDataManager(MANAGED_CTRY_CODE country)
        {
            // An empty manufacturer gives a database key with no manufacturer part, that is, the
            // country's manufacturer-neutral data.
            return GetHangerDataManager(country, string.Empty);
        }

        /// <summary>
        /// Get the Hanger Data Manager of a country and manufacturer, its region worked out from the country
        /// </summary>
        public static HangerDataManager GetHangerDataManager(MANAGED_CTRY_CODE country, string manufacturer)
        {
            // The region comes from GetRegion, which may load region assemblies while it searches.
            return GetHangerDataManager(GetRegion(country), country, manufacturer);
        }

        /// <summary>
        /// Get a specific Hanger Data Manager (optionally suppressing popup for missing software to contain required data)
        /// </summary>
        /// <param name="region"></param>
        /// <param name="country"></param>
        /// <param name="manufacturer"></param>
        /// <param name="showErrorMessage"></param>
        /// <returns>HangerDataManager</returns>
        public static HangerDataManager GetHangerDataManager(LormeNixRegion region, MANAGED_CTRY_CODE country, string manufacturer, bool showErrorMessage)
        {
            // Returns null for a skipped region without building anything. Otherwise it looks in
            // the cache, then builds under the manager lock with a second check. The cache key is
            // worked out again from the manager's own country and manufacturer.
            HangerDataManager hangerDataManager = null;

            // Tested first so that a region whose assembly already failed is not looked up again.
            if (!_skipRegionLookup.Contains(region))
            {
                hangerDataManager = GetCachedHangerDataManager(region, country, manufacturer);

                if (hangerDataManager == null)
                {
                    System.Threading.Monitor.Enter(_hangerDataManagerLock);

                    try
                    {
                        hangerDataManager = GetCachedHangerDataManager(region, country, manufacturer);

                        if (hangerDataManager == null)
                        {
                            hangerDataManager = new HangerDataManager(region, country, manufacturer, showErrorMessage);

                            if (hangerDataManager != null)
                            {
                                AddHangerDataManagerToCache(hangerDataManager);
                            }
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_hangerDataManagerLock);
                    }
                }
            }

            return hangerDataManager;
        }

        /// <summary>
        /// Get a specific Hanger Data Manager with extra data
        /// </summary>
        /// <param name="country"></param>
        /// <param name="manufacturer"></param>
        /// <param name="getExtraHangerData"></param>
        /// <returns>HangerDataManager</returns>
        public static HangerDataManager GetHangerDataManager(MANAGED_CTRY_CODE country, string manufacturer, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData)
        {
            // Uses its own lock, separate from the other overload's. Managers are built by
            // LoadHangerDataManager, which returns null when the chosen assembly does not offer
            // the country.
            HangerDataManager hangerDataManager = GetCachedHangerDataManager(country, manufacturer);

            if (hangerDataManager == null)
            {
                System.Threading.Monitor.Enter(_extraHangerDataManagerLock);

                try
                {
                    hangerDataManager = GetCachedHangerDataManager(country, manufacturer);

                    if (hangerDataManager == null)
                    {
                        hangerDataManager = LoadHangerDataManager(country, manufacturer, getExtraHangerData);

                        if (hangerDataManager != null)
                        {
                            AddHangerDataManagerToCache(hangerDataManager);
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(_extraHangerDataManagerLock);
                }
            }

            if (hangerDataManager != null)
            {
                // A null delegate leaves any existing one in place. A different delegate replaces
                // it on the shared cached manager, so every holder of that manager then uses the
                // new one.
                if (getExtraHangerData != null && hangerDataManager.GetExtraHangerData != getExtraHangerData)
                {
                    hangerDataManager.SetExtraHangerData(getExtraHangerData);
                }
            }

            return hangerDataManager;
        }

        /// <summary>
        /// Pre load the Database file for a specific country and manufacturer
        /// </summary>
        /// <param name="country"></param>
        /// <param name="manufacturer"></param>
        /// <returns></returns>
        public static bool PreloadData(MANAGED_CTRY_CODE country, string manufacturer)
        {
            // Returns false when no manager can be built or when building one throws; the
            // exception itself is dropped.
            bool preloaded = true;

            try
            {
                HangerDataManager hangerDataManager = GetHangerDataManager(country, manufacturer, null);

                if (hangerDataManager == null)
                {
                    preloaded = false;
                }
            }
            catch { preloaded = false; }

            return preloaded;
        }

        /// <summary>
        /// Adds one database instance to the list for its key, creating the list under the database
        /// list lock on the first call for that key.
        /// </summary>
        public static void AddXmlDatabase(Assembly xmlDataAssembly, MANAGED_CTRY_CODE country, string manufacturer, XmlDatabaseCore xmlDatabase)
        {
            string databaseKey = GetDatabaseKey(xmlDataAssembly, country, manufacturer);

            List<XmlDatabaseCore> databaseList = GetCachedXmlDatabaseList(databaseKey);

            if (databaseList == null)
            {
                System.Threading.Monitor.Enter(_databaseListLock);

                try
                {
                    databaseList = GetCachedXmlDatabaseList(databaseKey);

                    if (databaseList == null)
                    {
                        databaseList = new List<XmlDatabaseCore>();

                        AddDatabaseListToCache(databaseKey, databaseList);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(_databaseListLock);
                }
            }

            if (databaseList != null)
            {
                // Each call adds one entry, which CloseXmlDatabase later takes back off.
                databaseList.Add(xmlDatabase);
            }
        }

        /// <summary>
        /// Provide the XmlDatabase for the specified country, etc.
        /// </summary>
        /// <param name="xmlDataAssembly"></param>
        /// <param name="country"></param>
        /// <param name="manufacturer"></param>
        /// <param name="addToList"></param>
        /// <returns>XmlDatabaseCore</returns>
        public static XmlDatabaseCore GetXmlDatabase(Assembly xmlDataAssembly, MANAGED_CTRY_CODE country, string manufacturer, bool addToList)
        {
            // Returns the first database in the key's list, or null when the list is missing or
            // empty. With addToList set, that same instance is appended again, which counts one
            // more user.
            XmlDatabaseCore xmlDatabase = null;
            string databaseKey = GetDatabaseKey(xmlDataAssembly, country, manufacturer);

            List<XmlDatabaseCore> databaseList = GetCachedXmlDatabaseList(databaseKey);

            if (databaseList != null && databaseList.Count > 0)
            {
                xmlDatabase = databaseList[0];

                if (addToList)
                {
                    databaseList.Add(xmlDatabase);
                }
            }

            return xmlDatabase;
        }

        /// <summary>
        /// Each call takes one entry off the list of the first key whose list holds the given
        /// database, and closes the database only once that list is empty.
        /// </summary>
        public static void CloseXmlDatabase(XmlDatabaseCore xmlDatabase)
        {
            // The loop stops at the first list that contains the database. An instance that is not
            // in any list is left untouched and is never closed here.
            // It runs from HangerDataManager's finalizer, on the finalizer thread, so the lookup is
            // walked under the lock that guards its additions.
            System.Threading.Monitor.Enter(_databaseListLock);

            try
            {
                foreach (string databaseKey in _databaseListLookup.Keys)
                {
                    List<XmlDatabaseCore> databaseList = _databaseListLookup[databaseKey];

                    if (databaseList != null && databaseList.Contains(xmlDatabase))
                    {
                        databaseList.RemoveAt(databaseList.Count - 1);

                        // The close happens once, when the last entry is removed; earlier calls
                        // only shrink the list.
                        if (databaseList.Count == 0)
                        {
                            xmlDatabase.CloseDatabase(false);
                        }

                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(_databaseListLock);
            }
        }

        /// <summary>
        /// Tries each non-skipped region in preference order and stops at the first match. When
        /// nothing matches, region and country stay unknown and manufacturer stays empty.
        /// </summary>
        public static bool FindXmlDatabaseData(string xmlResourceName, out LormeNixRegion region, out MANAGED_CTRY_CODE country, out string manufacturer)
        {
            bool found = false;
            manufacturer = string.Empty;
            region = LormeNixRegion.UnknownRegion;
            country = MANAGED_CTRY_CODE.CTRY_UNKNOWN;

            foreach (LormeNixRegion lormeNixRegion in _lormenixRegions)
            {
                if (!_skipRegionLookup.Contains(lormeNixRegion))
                {
                    if (FindXmlDatabaseData(xmlResourceName, lormeNixRegion, out country, out manufacturer))
                    {
                        region = lormeNixRegion;
                        found = true;

                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Within one region, each available country is tried in turn. For each country the
        /// resource name of every manufacturer file is compared first, then the name without a
        /// manufacturer. A match is either equality or the given name containing the candidate
        /// name, and the first matching country wins.
        /// </summary>
        public static bool FindXmlDatabaseData(string xmlResourceName, LormeNixRegion region, out MANAGED_CTRY_CODE country, out string manufacturer)
        {
            bool found = false;
            country = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
            manufacturer = string.Empty;

            if (!_skipRegionLookup.Contains(region))
            {
                XmlDataAccess xmlDataAccesss = GetXmlDataAssemblyDataAccess(region);

                if (xmlDataAccesss != null)
                {
                    foreach (MANAGED_CTRY_CODE countryCode in xmlDataAccesss.GetAvailableCountries())
                    {
                        // Reset for each country so a failed country does not carry an earlier
                        // result forward.
                        found = false;

                        string manufacturerXmlFileName = string.Empty;

                        foreach (string xmlFileName in xmlDataAccesss.GetAvailableManufacturersFromXmlFileNames())
                        {
                            string xmlFileResourceName = xmlDataAccesss.GetResourceName(countryCode, xmlFileName);

                            // The contains test lets a longer resource name match. For example,
                            // with a candidate of "A.B" the input "X.A.B" counts as found.
                            if (xmlResourceName == xmlFileResourceName || xmlResourceName.Contains(xmlFileResourceName))
                            {
                                manufacturerXmlFileName = xmlFileName;
                                found = true;

                                break;
                            }
                        }


                        // The manufacturer-neutral name is tried only when no manufacturer
                        // matched. When it matches, manufacturer stays empty.
                        if (!found)
                        {
                            // Check for a resource name that specifies no manufacturer
                            string xmlFileResourceName = xmlDataAccesss.GetResourceName(countryCode, string.Empty);

                            if (xmlResourceName == xmlFileResourceName || xmlResourceName.Contains(xmlFileResourceName))
                            {
                                found = true;
                            }
                        }

                        if (found)
                        {
                            country = countryCode;
                            manufacturer = manufacturerXmlFileName;

                            break;
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Maps a material to its hanger id, hanger name, fixing ids and fixing names, using the
        /// hanger material map of the manufacturer's data manager. The result is cached per country
        /// and material under the material XML data lock. The ref outputs are overwritten from the
        /// cached record, and the method returns the manager the values came from, or the country's
        /// manufacturer-neutral manager.
        /// </summary>
        public static HangerDataManager GetHangerXmlIDAndFixingXmlIDListFromIMaterial(IMaterial material, MANAGED_CTRY_CODE country, ref Guid hangerIDRef, ref List<Guid> fixingXmlIDListRef, ref string hangerNameRef, ref List<string> fixingNamesRef)
        {
            HangerDataManager hangerDataManager = null;
            MaterialXmlData materialXmlData = null;

            if (material != null)
            {
                materialXmlData = GetCachedMaterialXmlData(material, country);

                if (materialXmlData == null)
                {
                    System.Threading.Monitor.Enter(_materialXmlDataLock);

                    try
                    {
                        materialXmlData = GetCachedMaterialXmlData(material, country);

                        if (materialXmlData == null)
                        {
                            List<Guid> fixingXmlIDList = new List<Guid>();
                            List<string> fixingNames = new List<string>();
                            Guid hangerID = Guid.Empty;
                            string hangerName = string.Empty;
                            string manufacturersXmlID = string.Empty;
                            HangerMaterialMap.MapID mapID = HangerMaterialMap.MapID.None;
                            // productID is the material's own id, used to find its XML ids.
                            // hangerProductID starts the same and changes only for connectors,
                            // where it becomes the id of the chosen piece's material.
                            Guid productID = material.Id;
                            Guid hangerProductID = productID;

                            // Only proprietary materials carry a manufacturer. Other materials
                            // keep an empty manufacturer id and so use the country's
                            // manufacturer-neutral manager.
                            if (material is IProprietaryMaterial)
                            {
                                manufacturersXmlID = GetManufacturersXmlID(country, (material as IProprietaryMaterial).ManufacturersId);
                            }

                            hangerDataManager = GetHangerDataManager(country, manufacturersXmlID, null);

                            HangerMaterialMap hangerMaterialMap = hangerDataManager != null ? hangerDataManager.GetHangerMaterialMap() : null;

                            if (material is IConnector)
                            {
                                IConnector conn = (material as IConnector);

                                mapID = HangerMaterialMap.MapID.Connectors;
                                // The first connector piece is the default hanger; a connector
                                // with no pieces makes this index throw.
                                hangerProductID = (conn.ConnectorPieces[0].MemberMaterial as IMaterial).Id;

                                if (conn.ConnectorPieces.Count() > 1)
                                {
                                    // A piece is chosen when its material name begins the
                                    // connector's name, or begins one of the connector's XML ids.
                                    // For example, a connector named "HU26 N" with pieces "HU26"
                                    // and "N10" picks "HU26".
                                    bool found = false;
                                    // Where there are multiple connector pieces make sure the hanger that is
                                    // preferred by the manufacturer is used by looking for the pieces in order.
                                    // The ordering of the connector pieces is sufficient to achieve the desired result
                                    foreach (IConnectorPiece connPiece in conn.ConnectorPieces)
                                    {
                                        // The cast needs each piece to be the concrete
                                        // ConnectorPiece type; any other implementation throws
                                        // here.
                                        ConnectorPiece connPieceREF = (ConnectorPiece)connPiece;
                                        if (conn.Name.StartsWith(connPieceREF.MemberMaterial.Name))
                                        {
                                            hangerProductID = (connPieceREF.MemberMaterial as IMaterial).Id;
                                            found = true;
                                        }
                                        else if (hangerDataManager != null && hangerMaterialMap != null)
                                        {
                                            // The id list is looked up from the connector's own
                                            // id, not the piece's, so every piece is tested
                                            // against the same list.
                                            List<string> xmlIDList = hangerMaterialMap[mapID].GetStringIdList(productID);
                                            if(xmlIDList != null && xmlIDList.Count > 0)
                                            {
                                                foreach (string xmlID in xmlIDList)
                                                {
                                                    if (!string.IsNullOrEmpty(xmlID) && xmlID.StartsWith(connPieceREF.MemberMaterial.Name))
                                                    {
                                                        hangerProductID = (connPieceREF.MemberMaterial as IMaterial).Id;
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        if (found)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (material is IHanger)
                            {
                                mapID = HangerMaterialMap.MapID.Hangers;
                            }
                            else if (material is IFastener)
                            {
                                mapID = HangerMaterialMap.MapID.Fasteners;
                            }
                            else if (material is IAngleAndStrap)
                            {
                                mapID = HangerMaterialMap.MapID.AnglesAndStraps;
                            }

                            // Materials that are not connectors, hangers, fasteners, or angles and
                            // straps leave mapID at None. They get no cached record, so they are
                            // worked out again on each call and fall back to the country's
                            // manager.
                            if (mapID != HangerMaterialMap.MapID.None && hangerDataManager != null && hangerMaterialMap != null)
                            {
                                List<string> stringIdList = hangerMaterialMap[mapID].GetStringIdList(productID);

                                foreach (string id in stringIdList)
                                {
                                    string xmlID = id;

                                    if (!string.IsNullOrEmpty(xmlID))
                                    {
                                        string fixingXmlID = string.Empty;

                                        // A connector's XML id holds both the hanger and the
                                        // fixing. The hanger XML id comes from the Hangers map for
                                        // the chosen piece, and the fixing part is what remains of
                                        // the connector id once the hanger id is removed.
                                        if (mapID == HangerMaterialMap.MapID.Connectors)
                                        {
                                            string connectorXmlID = xmlID;
                                            xmlID = hangerMaterialMap[HangerMaterialMap.MapID.Hangers, hangerProductID];
                                            fixingXmlID = GetFixingXmlIDFromConnectorXmlID(connectorXmlID, xmlID);
                                        }

                                        if (!string.IsNullOrEmpty(xmlID))
                                        {
                                            // Guid.Empty means the manager does not know this
                                            // hanger XML id.
                                            hangerID = hangerDataManager.GetHangerId(xmlID);

                                            // The retry swaps hangerDataManager for the
                                            // manufacturer-neutral one, and that manager is the
                                            // one stored in the cached record.
                                            if (hangerID == Guid.Empty && !string.IsNullOrEmpty(manufacturersXmlID))
                                            {
                                                // Try to find the hanger without specifying the manufacturer (as it may
                                                // be supplied by multiple manufacturers and this may be why it
                                                // could not be found)
                                                hangerDataManager = GetHangerDataManager(country, string.Empty, null);
                                                hangerID = hangerDataManager.GetHangerId(xmlID);
                                            }

                                            if (hangerID != Guid.Empty)
                                            {
                                                // Each fixing id is added once, so repeated XML ids
                                                // do not duplicate entries.
                                                Guid fixingXmID = hangerDataManager.GetFixingId(xmlID, fixingXmlID);

                                                if (fixingXmlIDList != null && !fixingXmlIDList.Contains(fixingXmID))
                                                {
                                                    fixingXmlIDList.Add(fixingXmID);
                                                }
                                            }

                                            if (!string.IsNullOrEmpty(xmlID))
                                            {
                                                // Later ids overwrite hangerID and hangerName, so
                                                // the values kept come from the last id in the list
                                                // that produced a non-empty hanger XML id.
                                                hangerName = xmlID;
                                            }

                                            if (!string.IsNullOrEmpty(fixingXmlID) && !fixingNames.Contains(fixingXmlID))
                                            {
                                                fixingNames.Add(fixingXmlID);
                                            }
                                        }
                                    }
                                }

                                // The record is cached even when no hanger was found, so a failed
                                // lookup is not repeated for the same material and country.
                                materialXmlData = new MaterialXmlData();
                                materialXmlData.HangerID = hangerID;
                                materialXmlData.HangerName = hangerName;
                                materialXmlData.FixingNames = fixingNames;
                                materialXmlData.FixingXmlIDList = fixingXmlIDList;
                                materialXmlData.HangerDataManager = hangerDataManager;

                                AddMaterialXmlDataToCache(material, materialXmlData, country);
                            }
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_materialXmlDataLock);
                    }
                }
            }

            // The outputs are reset before filling. Existing caller lists are cleared and reused,
            // and the cached lists are copied with AddRange rather than handed out, so callers
            // cannot change the cache.
            if(materialXmlData != null)
            {
                hangerIDRef = Guid.Empty;
                hangerNameRef = string.Empty;
                if (fixingXmlIDListRef == null)
                {
                    fixingXmlIDListRef = new List<Guid>();
                }
                else
                {
                    fixingXmlIDListRef.Clear();
                }
                if (fixingNamesRef == null)
                {
                    fixingNamesRef = new List<string>();
                }
                else
                {
                    fixingNamesRef.Clear();
                }

                if (materialXmlData.HangerID != Guid.Empty)
                {
                    hangerIDRef = materialXmlData.HangerID;
                }
                if (!string.IsNullOrEmpty(materialXmlData.HangerName))
                {
                    hangerNameRef = materialXmlData.HangerName;
                }
                if (materialXmlData.FixingXmlIDList != null)
                {
                    fixingXmlIDListRef.AddRange(materialXmlData.FixingXmlIDList);
                }
                if (materialXmlData.FixingNames != null)
                {
                    fixingNamesRef.AddRange(materialXmlData.FixingNames);
                }

                hangerDataManager = materialXmlData.HangerDataManager;
            }

            // Falls back to the country's manufacturer-neutral manager for null materials and for
            // materials with no record.
            if (hangerDataManager == null)
            {
                hangerDataManager = GetHangerDataManager(country, string.Empty, null);
            }

            return hangerDataManager;
        }

        /// <summary>
        /// Provide the timber group name and value
        /// </summary>
        /// <param name="material"></param>
        /// <param name="timberGroupType"></param>
        /// <param name="country"></param>
        /// <param name="timberGroup"></param>
        /// <param name="timberGroupName"></param>
        /// <param name="materialType"></param>
        /// <returns></returns>
        public static bool GetMaterialTimberGroupInfo(IMaterial material, TimberGroupType timberGroupType, MANAGED_CTRY_CODE country, out int timberGroup, out string timberGroupName, out DataMaterialType materialType)
        {
            // Works only for member materials in a country with a design standard. Both timber
            // groups are computed together from the lumber properties and cached per material, and
            // the requested one is copied to the outputs. Returns false when no record exists.
            bool found = false;
            timberGroup = 0;
            timberGroupName = string.Empty;
            materialType = DataMaterialType.Undefined;

            MaterialTimberGroup timberGroupStuff = null;

            if (material != null && material is IMemberMaterial)
            {
                timberGroupStuff = GetCachedMaterialTimberGroupInfoData(material);

                if (timberGroupStuff == null)
                {
                    // Shares the material XML data lock with the hanger lookup rather than having
                    // a lock of its own.
                    System.Threading.Monitor.Enter(_materialXmlDataLock);

                    try
                    {
                        timberGroupStuff = GetCachedMaterialTimberGroupInfoData(material);

                        if (timberGroupStuff == null)
                        {
                            // Only four countries map to a design standard; any other country
                            // leaves the record unbuilt and the method returns false.
                            DesignStandard? designStandard = GetDesignStandard(country);

                            if (designStandard != null)
                            {
                                IEngineeringProperties engineeringProperties = EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(designStandard.Value);

                                if (engineeringProperties != null)
                                {
                                    ILumberProperties lumberProperties = engineeringProperties.GetLumberProperties(material as IMemberMaterial);

                                    if (lumberProperties != null)
                                    {
                                        timberGroupStuff = new MaterialTimberGroup();
                                        timberGroupStuff.HangerWoodGroupInfo = new TimberGroupInfo(lumberProperties.HangerWoodGroup, lumberProperties.HangerWoodGroupName, TimberGroupType.HangerWood, DataMaterialType.Timber);
                                        timberGroupStuff.WoodGroupInfo = new TimberGroupInfo(lumberProperties.WoodGroup, lumberProperties.WoodGroupName, TimberGroupType.Wood, DataMaterialType.Timber);
                                        materialType = DataMaterialType.Timber;

                                        AddMaterialTimberGroupInfoToCache(material, timberGroupStuff);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_materialXmlDataLock);
                    }
                }
            }

            // A cached record with a group type other than HangerWood or Wood still returns true,
            // with outputs left at zero, empty, and whatever material type was set above.
            if (timberGroupStuff != null)
            {
                if (timberGroupType == TimberGroupType.HangerWood)
                {
                    timberGroup = timberGroupStuff.HangerWoodGroupInfo.Value;
                    timberGroupName = timberGroupStuff.HangerWoodGroupInfo.Name;
                    materialType = timberGroupStuff.HangerWoodGroupInfo.MaterialType;
                }
                else if(timberGroupType == TimberGroupType.Wood)
                {
                    timberGroup = timberGroupStuff.WoodGroupInfo.Value;
                    timberGroupName = timberGroupStuff.WoodGroupInfo.Name;
                    materialType = timberGroupStuff.WoodGroupInfo.MaterialType;
                }

                found = true;
            }

            return found;
        }

        /// <summary>
        /// Provide whether the specified material (product) is currently in stock
        /// </summary>
        /// <param name="materialId"></param>
        /// <returns>bool</returns>
        public static bool? GetIsInStockMaterialFlag(Guid materialId)
        {
            // Guid.Empty is never queried and yields null. The query runs under the lock but
            // without a second cache check, so two threads can both query; the cache keeps the
            // first answer stored.
            bool? isInStock = GetCachedMaterialIsInStockData(materialId);

            if (isInStock == null && materialId != Guid.Empty)
            {
                System.Threading.Monitor.Enter(_materialIdIsInStockMapLock);

                try
                {
                    isInStock = SuiteApiHelper.IsMaterialInStock(materialId);

                    AddMaterialIdIsInStockToCache(materialId, isInStock);
                }
                finally
                {
                    System.Threading.Monitor.Exit(_materialIdIsInStockMapLock);
                }
            }

            return isInStock;
        }

        /// <summary>
        /// Determine whether the specified material is currently in stock
        /// </summary>
        /// <param name="material"></param>
        /// <returns>bool</returns>
        public static bool? GetIsInStockMaterialFlag(IMaterial material)
        {
            // A null material is never queried and yields null; otherwise it follows the same
            // pattern as the id overload, keyed by instance.
            bool? isInStock = GetCachedMaterialIsInStockData(material);

            if (isInStock == null && material != null)
            {
                System.Threading.Monitor.Enter(_materialIsInStockMapLock);

                try
                {
                    isInStock = SuiteApiHelper.IsMaterialInStock(material);

                    AddMaterialIsInStockToCache(material, isInStock);
                }
                finally
                {
                    System.Threading.Monitor.Exit(_materialIsInStockMapLock);
                }
            }

            return isInStock;
        }
        #endregion Public methods...

        #region ConnectionDesignOptions methods...

        #region StandardConnection methods...

        /// <summary>
        /// Writes the three collections under their own ids. It does nothing when SuiteApiHelper
        /// reports that suite settings cannot be accessed.
        /// </summary>
        public static void SaveStandardConnectionOptions(StandardConnectionOptions standardConnectionOptions)
        {
            if (SuiteApiHelper.CanAccessSuiteSettings)
            {
                SuiteApiHelper.SaveSettingsObject(_standardConnectionCollectionId, standardConnectionOptions.StandardConnectionCollection);
                SuiteApiHelper.SaveSettingsObject(_loadingConditionCollectionId, standardConnectionOptions.LoadingConditionCollection);
                SuiteApiHelper.SaveSettingsObject(_connectionConstructCollectionId, standardConnectionOptions.ConnectionConstructCollection);
            }
        }

        /// <summary>
        /// Reads the three collections through GetLormeNixSettingsObject, which is a different
        /// source from the stored ones read by GetSettingsObject, and merges them into the given
        /// options. The excess-object flag is passed through.
        /// </summary>
        public static void SynchronizeStandardConnectionOptionsToLormeNixData(StandardConnectionOptions standardConnectionOptions)
        {
            if (SuiteApiHelper.CanAccessSuiteSettings)
            {
                LoadingConditionCollection loadingConditionCollection = SuiteApiHelper.GetLormeNixSettingsObject<LoadingConditionCollection>(_loadingConditionCollectionId);
                ConnectionConstructCollection connectionConstructCollection = SuiteApiHelper.GetLormeNixSettingsObject<ConnectionConstructCollection>(_connectionConstructCollectionId);
                StandardConnectionCollection standardConnectionCollection = SuiteApiHelper.GetLormeNixSettingsObject<StandardConnectionCollection>(_standardConnectionCollectionId);

                DataUtilities.SynchronizeStandardConnectionOptionsToLormeNixData(standardConnectionOptions, loadingConditionCollection, connectionConstructCollection, standardConnectionCollection, _removeExcessStandardConnectionObjects);
            }
        }

        /// <summary>
        /// Skipped when suite settings cannot be accessed, like the other sync and save helpers.
        /// </summary>
        public static void SynchronizeStandardConnectionOptions(StandardConnectionOptions standardConnectionOptions)
        {
            if (SuiteApiHelper.CanAccessSuiteSettings)
            {
                DataUtilities.SynchronizeStandardConnectionOptions(standardConnectionOptions);
            }
        }
        #endregion Standard connections methods...

        #endregion ConnectionDesignOptions methods...

        #region Internal methods...

        /// <summary>
        /// Get the first XmlDataAssembly that can be loaded
        /// </summary>
        /// <returns>Assembly</returns>
        public static Assembly GetFirstAvailableXmlDataAssembly()
        {
            // Tries regions in preference order and returns the first assembly that loads. Each
            // region that fails along the way is added to the skip list by GetXmlDataAssembly, and
            // the error text is discarded.
            Assembly assembly = null;

            foreach (LormeNixRegion lormeNixRegion in _lormenixRegions)
            {
                if (!_skipRegionLookup.Contains(lormeNixRegion))
                {
                    string errorMessage = string.Empty;

                    assembly = GetXmlDataAssembly(lormeNixRegion, ref errorMessage);

                    if (assembly != null)
                    {
                        break;
                    }
                }
            }

            return assembly;
        }

        /// <summary>
        /// Get the XmlDataAccess for the specified country
        /// </summary>
        /// <param name="country"></param>
        /// <returns>XmlDataAccess</returns>
        public static XmlDataAccess GetXmlDataAccess(MANAGED_CTRY_CODE country)
        {
            // Unlike GetAssembly(country), this does not fall back to another region, so a country
            // offered by no region gives null.
            XmlDataAccess xmlDataAccess = null;

            Assembly assembly = GetXmlDataAssembly(country);

            if (assembly != null)
            {
                xmlDataAccess = GetXmlDataAssemblyDataAccess(assembly);
            }

            return xmlDataAccess;
        }

        /// <summary>
        /// Get the region whose data contains the specified country
        /// </summary>
        /// <param name="country"></param>
        /// <returns>LormeNixRegion</returns>
        public static LormeNixRegion GetRegion(MANAGED_CTRY_CODE country)
        {
            // Loads each region's assembly and data access as a side effect while searching. It
            // returns the region the data access reports rather than the loop value, and
            // UnknownRegion when no region offers the country.
            LormeNixRegion region = LormeNixRegion.UnknownRegion;

            foreach (LormeNixRegion lormeNixRegion in _lormenixRegions)
            {
                if (!_skipRegionLookup.Contains(lormeNixRegion))
                {
                    XmlDataAccess xmlDataAccess = GetXmlDataAssemblyDataAccess(lormeNixRegion);

                    if (xmlDataAccess != null && xmlDataAccess.IsCountryAvailable(country))
                    {
                        region = xmlDataAccess.GetRegion();

                        break;
                    }
                }
            }

            return region;
        }

        /// <summary>
        /// Get the XmlDataAssembly for the specified country
        /// </summary>
        /// <param name="country"></param>
        /// <returns>Assembly</returns>
        public static Assembly GetXmlDataAssembly(MANAGED_CTRY_CODE country)
        {
            string errorMessage = string.Empty;

            // The error text is collected and then discarded.
            return GetXmlDataAssembly(GetRegion(country), ref errorMessage);
        }

        /// <summary>
        /// Get the specified XmlDataAssembly
        /// </summary>
        /// <param name="region"></param>
        /// <returns>Assembly</returns>
        public static Assembly GetXmlDataAssembly(LormeNixRegion region)
        {
            string errorMessage = string.Empty;

            return GetXmlDataAssembly(region, ref errorMessage);
        }

        public static Assembly GetXmlDataAssembly(LormeNixRegion region, ref string errorMessage)
        {
            return GetXmlDataAssembly(region, ref errorMessage, true);
        }

        /// <summary>
        /// Serves cached assemblies, and otherwise loads from the file found for the region under
        /// the assembly load lock. If that fails, it tries once more with recursion disabled. If
        /// the second try fails too, the region joins the skip list and later calls return null
        /// straight away.
        /// </summary>
        public static Assembly GetXmlDataAssembly(LormeNixRegion region, ref string errorMessage, bool allowRecursiveCall)
        {
            Assembly assembly = null;

            if (!_skipRegionLookup.Contains(region))
            {
                string xmlDataAssemblyName = string.Empty;

                assembly = GetCachedAssembly(region);

                if (assembly == null)
                {
                    System.Threading.Monitor.Enter(_assemblyLoadLock);

                    try
                    {
                        assembly = GetCachedAssembly(region);

                        if (assembly == null)
                        {
                            // When no file exists the path is empty, and GetAssembly then returns
                            // null without adding any text to errorMessage.
                            xmlDataAssemblyName = GetAssemblyName(region);

                            assembly = GetAssembly(GetAssemblyPath(xmlDataAssemblyName), ref errorMessage);

                            if (assembly != null)
                            {
                                AddAssemblyToCache(region, assembly);
                            }
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_assemblyLoadLock);
                    }
                }

                if (assembly == null && allowRecursiveCall)
                {
                    // Try loading the assembly once more
                    assembly = GetXmlDataAssembly(region, ref errorMessage, false);

                    if (assembly == null)
                    {
                        if (string.IsNullOrEmpty(xmlDataAssemblyName))
                        {
                            xmlDataAssemblyName = GetAssemblyName(region);
                        }

                        // GetAssemblyName returns a name for any region not yet skipped, so a
                        // second failure adds the region here.
                        if (!string.IsNullOrEmpty(xmlDataAssemblyName) && !_skipRegionLookup.Contains(region))
                        {
                            _skipRegionLookup.Add(region);
                        }
                    }
                }
            }

            return assembly;
        }

        /// <summary>
        /// Never loads anything. It searches already-loaded assemblies for one whose cached data
        /// access reports the region.
        /// </summary>
        public static Assembly GetCachedXmlDataAssembly(LormeNixRegion region)
        {
            Assembly assembly = null;

            if (!_skipRegionLookup.Contains(region))
            {
                foreach (Assembly assem in _assemblyLookup.Values)
                {
                    XmlDataAccess dataAccess = GetCachedXmlDataAssemblyDataAccess(assem);

                    if (dataAccess != null && dataAccess.GetRegion() == region)
                    {
                        assembly = assem;

                        break;
                    }
                }
            }

            return assembly;
        }

        public static XmlDataAccess GetXmlDataAssemblyDataAccess(LormeNixRegion region)
        {
            string errorMessage = null;

            return GetXmlDataAssemblyDataAccess(region, ref errorMessage);
        }

        public static XmlDataAccess GetXmlDataAssemblyDataAccess(LormeNixRegion region, ref string errorMessage)
        {
            return GetXmlDataAssemblyDataAccess(GetXmlDataAssembly(region, ref errorMessage));
        }

        /// <summary>
        /// Creates the first type in the assembly that derives from XmlDataAccess, allowing a
        /// non-public constructor, and caches it. An assembly with no such type gives null and is
        /// searched again on every call.
        /// </summary>
        public static XmlDataAccess GetXmlDataAssemblyDataAccess(Assembly xmlDataAssembly)
        {
            XmlDataAccess xmlDataAccess = null;

            if (xmlDataAssembly != null)
            {
                xmlDataAccess = GetCachedXmlDataAssemblyDataAccess(xmlDataAssembly);

                if (xmlDataAccess == null)
                {
                    System.Threading.Monitor.Enter(_dataAccessLock);

                    try
                    {
                        xmlDataAccess = GetCachedXmlDataAssemblyDataAccess(xmlDataAssembly);

                        if (xmlDataAccess == null)
                        {
                            foreach (Type t in xmlDataAssembly.GetTypes())
                            {
                                if (t.IsSubclassOf(typeof(XmlDataAccess)))
                                {
                                    xmlDataAccess = (XmlDataAccess)Activator.CreateInstance(t, true);

                                    if (xmlDataAccess != null)
                                    {
                                        AddDataAccessToCache(xmlDataAssembly, xmlDataAccess);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_dataAccessLock);
                    }
                }
            }

            return xmlDataAccess;
        }

        /// <summary>
        /// A load exception is recorded in errorMessage, and the "cannot be located" text is then
        /// appended as well, so a failed load produces both messages. An empty path returns null
        /// and leaves errorMessage untouched.
        /// </summary>
        public static Assembly GetAssembly(string assemblyPath, ref string errorMessage)
        {
            Assembly assembly = null;

            if (!string.IsNullOrEmpty(assemblyPath))
            {
                if (System.IO.File.Exists(assemblyPath))
                {
                    try
                    {
                        assembly = Assembly.LoadFrom(assemblyPath);
                    }
                    catch (Exception ex)
                    {
                        errorMessage = ex.Message;
                    }
                }

                if (assembly == null)
                {
                    string error = string.Format("{0} cannot be locate{1}", assemblyPath, Environment.NewLine);
                    errorMessage += error;
                }
            }

            return assembly;
        }

        /// <summary>
        /// For a loaded region this returns its module file name. Otherwise it builds the name from
        /// this assembly's module name by inserting "." plus the region's enum name before ".dll",
        /// for example "LormeNix.ConnectionDesign.Data.dll" with Australia becomes
        /// "LormeNix.ConnectionDesign.Data.Australia.dll". A skipped region gives null.
        /// </summary>
        internal static string GetAssemblyName(LormeNixRegion region)
        {
            string assemblyName = null;

            if (!_skipRegionLookup.Contains(region))
            {
                Assembly assembly = GetCachedAssembly(region);

                if (assembly == null || assembly.ManifestModule == null || string.IsNullOrEmpty(assembly.ManifestModule.Name))
                {
                    // The name of this assembly is LormeNix.ConnectionDesign.Data so if we don't know the assembly name then
                    // use the name of this assembly and extend it with e.g. .NorthAmerica
                    Assembly thisAssembly = Assembly.GetExecutingAssembly();

                    if (thisAssembly != null && thisAssembly.ManifestModule != null && !string.IsNullOrEmpty(thisAssembly.ManifestModule.Name))
                    {
                        assemblyName = thisAssembly.ManifestModule.Name;
                    }
                    else
                    {
                        assemblyName = "LormeNix.ConnectionDesign.Data.dll";
                    }

                    // The search runs on a lower-case copy so ".DLL" also matches, and the index
                    // found is used on the original string.
                    string lowerCaseAssemblyName = assemblyName.ToLower();

                    if (lowerCaseAssemblyName.Contains(".dll"))
                    {
                        int index = lowerCaseAssemblyName.LastIndexOf(".dll");

                        if (0 <= index && index <= assemblyName.Length)
                        {
                            assemblyName = assemblyName.Insert(index, "." + region.ToString());
                        }
                    }
                }
                else
                {
                    assemblyName = assembly.ManifestModule.Name;
                }
            }


            return assemblyName;
        }

        /// <summary>
        /// Looks first in the programs directory, then in this assembly's own directory taken from
        /// its CodeBase. If the file exists in neither place it returns an empty string, which
        /// callers treat as not found.
        /// </summary>
        private static string GetAssemblyPath(string assemblyName)
        {
            string assemblyPath = string.Empty;

            if (!string.IsNullOrEmpty(assemblyName))
            {
                assemblyPath = GetProgramsPath() + assemblyName;

                if (!System.IO.File.Exists(assemblyPath))
                {
                    assemblyPath = Assembly.GetExecutingAssembly().CodeBase;
                    // The path after the scheme is absolute: on Windows it starts at the drive, elsewhere at "/".
                    if (assemblyPath.StartsWith("file:///"))
                    {
                        assemblyPath = assemblyPath.Substring("file:///".Length - (System.IO.Path.DirectorySeparatorChar == '/' ? 1 : 0));
                    }

                    assemblyPath = System.IO.Path.GetDirectoryName(assemblyPath);
                    assemblyPath = System.IO.Path.Combine(assemblyPath, assemblyName);
                }

                if (!System.IO.File.Exists(assemblyPath))
                {
                    assemblyPath = string.Empty;
                }
            }

            return assemblyPath;
        }

        /// <summary>
        /// Worked out once under the programs path lock, and then returned from the stored field.
        /// </summary>
        public static string GetProgramsPath()
        {
            if (string.IsNullOrEmpty(_programsPathLookup))
            {
                System.Threading.Monitor.Enter(_programsPathLock);

                try
                {
                    if (string.IsNullOrEmpty(_programsPathLookup))
                    {
                        string programsPath = string.Empty;

                        Assembly assembly = Assembly.GetExecutingAssembly();

                        if (assembly != null)
                        {
                            // The module name is removed from the location to leave the directory
                            // with its trailing separator.
                            programsPath = assembly.Location.Replace(assembly.ManifestModule.Name, string.Empty);
                        }
                        else
                        {
                            // Falls back to the configured programs area when the executing
                            // assembly is not available.
                            programsPath = ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.CONFIGAREA_PROGRAMS, "");
                        }

                        if(!string.IsNullOrEmpty(programsPath))
                        {
                            _programsPathLookup = programsPath;
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(_programsPathLock);
                }
            }

            return _programsPathLookup;
        }

        public static string GetHangerBmpPath()
        {
            // Depends on GetProgramsPath ending with a separator, so the subfolder joins on
            // directly.
            return GetProgramsPath() + @"BMP\HANGERS\";
        }

        /// <summary>
        /// Returns the stored country once known. Otherwise it asks the current configuration, and
        /// if that is unknown too, it searches region data for a country whose material map
        /// contains one of the SQL database manufacturers and the SQL database's first hanger or
        /// first connector. The first country that matches is stored and returned.
        /// </summary>
        public static MANAGED_CTRY_CODE GetCountryMatchingSQLDatabase(LormeNixRegion lormenixRegion = LormeNixRegion.UnknownRegion)
        {
            // The region argument is used only for this configuration lookup; the search below
            // uses its own loop variable.
            if(_countryMatchingSQLDatabase == MANAGED_CTRY_CODE.CTRY_UNKNOWN)
            {
                // Prefer the country set in the current configuration to discovering the value heuristically below
                _countryMatchingSQLDatabase = DataUtilities.GetCountryCodeFromCurrentConfiguration(lormenixRegion);
            }

            if (_countryMatchingSQLDatabase != MANAGED_CTRY_CODE.CTRY_UNKNOWN)
            {
                return _countryMatchingSQLDatabase;
            }

            if (SuiteApiHelper.CanAccessMaterials)
            {
                if (_manufacturers == null)
                {
                    // Fetched once. An empty result skips the search, and the method returns
                    // CTRY_UNKNOWN.
                    _manufacturers = SuiteApiHelper.GetManufacturers();
                }

                if (_manufacturers.Any())
                {
                    foreach (LormeNixRegion lormenixRegion_ in _lormenixRegions)
                    {
                        string errorMessage = string.Empty;

                        Assembly assembly = GetXmlDataAssembly(lormenixRegion_, ref errorMessage);

                        if (assembly != null)
                        {
                            XmlDataAccess xmlDataAccess = GetXmlDataAssemblyDataAccess(assembly);

                            if (xmlDataAccess != null)
                            {
                                foreach (MANAGED_CTRY_CODE country in xmlDataAccess.GetAvailableCountries())
                                {
                                    // Marking the country as tested before probing it means a
                                    // country that fails is not probed again by later calls.
                                    if(!_testedCountries.Contains(country))
                                    {
                                        _testedCountries.Add(country);

                                        List<string> manufacturers = xmlDataAccess.GetAvailableManufacturersFromXmlFileNames();

                                        // The empty entry adds the country's manufacturer-neutral
                                        // data to the manufacturers probed.
                                        manufacturers.Add("");

                                        foreach (string manufacturer in manufacturers)
                                        {
                                            // Passing false suppresses the missing-data popup
                                            // while this search probes many countries.
                                            HangerDataManager hangerDataManager = GetHangerDataManager(xmlDataAccess.GetRegion(), country, manufacturer, false);

                                            if (hangerDataManager != null && hangerDataManager.GetXmlDB() != null)
                                            {
                                                HangerMaterialMap hangerMaterialMap = hangerDataManager.GetHangerMaterialMap();

                                                if (hangerMaterialMap != null)
                                                {
                                                    foreach (IManufacturer mfgr in _manufacturers)
                                                    {
                                                        if (hangerMaterialMap.Contains(HangerMaterialMap.MapID.Suppliers, mfgr.Id))
                                                        {
                                                            IMaterial material_ = null;

                                                            // The probe hanger is fetched from the SQL database
                                                            // only once and then reused for every country. The
                                                            // connector probe is used only when the hanger is
                                                            // absent from this map.
                                                            if (_cachedHangerFromSqlDatabase == null)
                                                            {
                                                                IEnumerable<IMaterial> materials = SuiteApiHelper.GetMaterials(MATERIAL_TYPE.MATTYPE_HANGER);

                                                                if (materials != null && materials.Any())
                                                                {
                                                                    _cachedHangerFromSqlDatabase = materials.First();
                                                                }
                                                            }

                                                            if (_cachedHangerFromSqlDatabase != null && hangerMaterialMap.Contains(HangerMaterialMap.MapID.Hangers, _cachedHangerFromSqlDatabase.Id))
                                                            {
                                                                material_ = _cachedHangerFromSqlDatabase;
                                                            }

                                                            if (material_ == null)
                                                            {
                                                                if (_cachedConnectorFromSqlDatabase == null)
                                                                {
                                                                    IEnumerable<IMaterial> materials = SuiteApiHelper.GetMaterials(MATERIAL_TYPE.MATTYPE_CONNECTOR);

                                                                    if (materials != null && materials.Any())
                                                                    {
                                                                        _cachedConnectorFromSqlDatabase = materials.First();
                                                                    }
                                                                }

                                                                if (_cachedConnectorFromSqlDatabase != null && hangerMaterialMap.Contains(HangerMaterialMap.MapID.Connectors, _cachedConnectorFromSqlDatabase.Id))
                                                                {
                                                                    material_ = _cachedConnectorFromSqlDatabase;
                                                                }
                                                            }

                                                            if (material_ != null)
                                                            {
                                                                _countryMatchingSQLDatabase = country;
                                                                return country;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return MANAGED_CTRY_CODE.CTRY_UNKNOWN;
        }
        #endregion Private methods...

        #region Public methods..
        /// <summary>
        /// Attempt to set the serialised consider lists in the specified schemed connection options
        /// </summary>
        /// <param name="schemedConnectionOptions"></param>
        /// <param name="facilityId"></param>
        public static void SetSerialisedConsiderLists(SchemedConnectionOptions schemedConnectionOptions, Guid facilityId)
        {
            // Fills only lists that are still null. The application category for each list comes
            // from the country matched to the SQL database and the connection type.
            if (SuiteApiHelper.CanAccessSuiteSettings && schemedConnectionOptions != null)
            {
                MANAGED_CTRY_CODE country = GetCountryMatchingSQLDatabase(LormeNixRegion.UnknownRegion);
                ApplicationCategoryEnum buttAppCategory = DataUtilities.GetConsiderListApplicationCategory(country, ConnectionType.Butt);
                ApplicationCategoryEnum crossAppCategory = DataUtilities.GetConsiderListApplicationCategory(country, ConnectionType.Cross);

                SetSerialisedConsiderList(schemedConnectionOptions.ButtConnectionOptions, buttAppCategory, facilityId);
                SetSerialisedConsiderList(schemedConnectionOptions.CrossConnectionOptions, crossAppCategory, facilityId);
            }
        }
        #endregion Public methods..

        #region Internal methods...

        /// <summary>
        /// Get a list of all possible hanger timber groups values along with their names
        /// </summary>
        /// <returns>Dictionary<string, int></returns>
        internal static Dictionary<string, int> GetTimberGroupNameValueMap(IEnumerable<IMaterial> materialList, MANAGED_CTRY_CODE country)
        {
            // Builds the map once, from the material list and country of the first call that finds
            // any group; later calls ignore their arguments. Each call returns a copy, or an empty
            // map when nothing has been built.
            Dictionary<string, int> workMaterialTimberGroupValueMap = new Dictionary<string, int>();

            if (_materialTimberGroupValueMap == null)
            {
                System.Threading.Monitor.Enter(_timberGroupNameValueMapLock);

                try
                {
                    if (_materialTimberGroupValueMap == null)
                    {
                        string noneString = "None";
                        Dictionary<string, int> ordinalHangerWoodGroupValueMap = null;

                        DesignStandard? designStandard = GetDesignStandard(country);

                        if (designStandard != null)
                        {
                            IEngineeringProperties engineeringProperties = EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(designStandard.Value);

                            if (engineeringProperties != null)
                            {
                                // Make sure all possible values are included in the where it is the hanger wood group that is used for the default
                                Dictionary<string, int> materialHangerWoodGroupValueMap = new Dictionary<string, int>();
                                Dictionary<string, int> materialWoodGroupValueMap = new Dictionary<string, int>();

                                // Materials are grouped by width, material-of and grade, so lumber
                                // properties are looked up once per distinct combination.
                                foreach (IMaterial material in materialList.Where(mat => mat is IMemberMaterial).DistinctBy(mat => new {
                                    MaterialOfThickness = (mat as IMemberMaterial).Width,
                                    MaterialOf = (mat as IMemberMaterial).GetMaterialOf(),
                                    MaterialGrade = (mat as IMemberMaterial).GetMaterialGrade()
                                }))
                                {
                                    if (material is IMemberMaterial)
                                    {
                                        ILumberProperties lumberProperties = engineeringProperties.GetLumberProperties(material as IMemberMaterial);

                                        if (lumberProperties != null)
                                        {
                                            // Negative groups are skipped. A missing name falls
                                            // back to the number's text, group 0 is named "None",
                                            // and a repeated name keeps the first value seen.
                                            if (lumberProperties.HangerWoodGroup >= 0)
                                            {
                                                string hangerWoodGroupName =
                                                    !string.IsNullOrEmpty(lumberProperties.HangerWoodGroupName) ? lumberProperties.HangerWoodGroupName :
                                                        lumberProperties.HangerWoodGroup.ToString();

                                                if (!string.IsNullOrEmpty(hangerWoodGroupName))
                                                {
                                                    hangerWoodGroupName =
                                                        lumberProperties.HangerWoodGroup == 0 ? noneString :
                                                            hangerWoodGroupName;

                                                    if (!materialHangerWoodGroupValueMap.ContainsKey(hangerWoodGroupName))
                                                    {
                                                        materialHangerWoodGroupValueMap.Add(hangerWoodGroupName, lumberProperties.HangerWoodGroup);
                                                    }
                                                }
                                            }

                                            if (lumberProperties.WoodGroup >= 0)
                                            {
                                                string woodGroupName =
                                                    !string.IsNullOrEmpty(lumberProperties.WoodGroupName) ? lumberProperties.WoodGroupName :
                                                        lumberProperties.WoodGroup.ToString();

                                                if (!string.IsNullOrEmpty(woodGroupName))
                                                {
                                                    woodGroupName =
                                                        lumberProperties.WoodGroup == 0 ? noneString :
                                                            woodGroupName;

                                                    if (!string.IsNullOrEmpty(woodGroupName) && !materialWoodGroupValueMap.ContainsKey(woodGroupName))
                                                    {
                                                        materialWoodGroupValueMap.Add(woodGroupName, lumberProperties.WoodGroup);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Hanger wood groups are preferred; wood groups are used only when
                                // no hanger wood group was found.
                                if (materialHangerWoodGroupValueMap.Count > 0)
                                {
                                    ordinalHangerWoodGroupValueMap = materialHangerWoodGroupValueMap;
                                }
                                else if (materialWoodGroupValueMap.Count > 0)
                                {
                                    ordinalHangerWoodGroupValueMap = materialWoodGroupValueMap;
                                }
                            }
                        }

                        if (ordinalHangerWoodGroupValueMap != null && ordinalHangerWoodGroupValueMap.Count > 0)
                        {
                            _materialTimberGroupValueMap = new Dictionary<string, int>();

                            int noneValue;

                            // "None" is added first, then the rest sorted by name as text, not by
                            // value. For example, "2", "10" and "None" are added as "None", "10",
                            // "2".
                            if (ordinalHangerWoodGroupValueMap.TryGetValue(noneString, out noneValue))
                            {
                                _materialTimberGroupValueMap.Add(noneString, noneValue);
                                ordinalHangerWoodGroupValueMap.Remove(noneString);
                            }

                            foreach (var valuePair in ordinalHangerWoodGroupValueMap.OrderBy(p => p.Key))
                            {
                                _materialTimberGroupValueMap.Add(valuePair.Key, valuePair.Value);
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(_timberGroupNameValueMapLock);
                }
            }

            if (_materialTimberGroupValueMap != null)
            {
                // A fresh copy, so callers can change their map without touching the cached one.
                workMaterialTimberGroupValueMap = new Dictionary<string, int>(_materialTimberGroupValueMap);
            }

            return workMaterialTimberGroupValueMap;
        }

        internal static void DisableRemovingExcessStandardConnectionObjects()
        {
            // Affects only syncs run after this call, and nothing sets the flag back to true.
            _removeExcessStandardConnectionObjects = false;
        }
        #endregion Internal methods...

        #region Private methods...

        #region Private methods - Material XmlDataCache

        /// <summary>
        /// Trims the connector id, removes every occurrence of the hanger id text, and trims again.
        /// For example, "HU26 N10" with hanger "HU26" gives "N10". hangerXmlID must be non-empty,
        /// because string.Replace throws on a null or empty value to replace.
        /// </summary>
        private static string GetFixingXmlIDFromConnectorXmlID(string connectorXmlID, string hangerXmlID)
        {
            string fixingXmlID = string.Empty;

            if (!string.IsNullOrEmpty(connectorXmlID))
            {
                connectorXmlID = connectorXmlID.Trim();

                if (!string.IsNullOrEmpty(connectorXmlID))
                {
                    fixingXmlID = connectorXmlID.Replace(hangerXmlID, "");
                    fixingXmlID = fixingXmlID.Trim();
                }
            }

            return fixingXmlID;
        }

        /// <summary>
        /// Scans each manufacturer's manager in the country's data for a supplier entry with this
        /// Guid and returns the first XML id found, or an empty string. Managers are created for
        /// every manufacturer tried.
        /// </summary>
        private static string GetManufacturersXmlID(MANAGED_CTRY_CODE country, Guid ManufacturersID)
        {
            string manufacturersXmlID = string.Empty;

            // Get the XmlId from for the ManufactureId
            Assembly assembly = GetAssembly(country);

            if (assembly != null)
            {
                XmlDataAccess xmlDataAccess = GetXmlDataAssemblyDataAccess(assembly);

                if (xmlDataAccess != null)
                {
                    foreach (string manufacturer in xmlDataAccess.GetAvailableManufacturersFromXmlFileNames())
                    {
                        HangerDataManager hangerDataManager = GetHangerDataManager(country, manufacturer, null);

                        if (hangerDataManager != null)
                        {
                            HangerMaterialMap hangerMaterialMap = hangerDataManager.GetHangerMaterialMap();

                            if (hangerMaterialMap != null)
                            {
                                string mfgrsXmlID = hangerMaterialMap[HangerMaterialMap.MapID.Suppliers, ManufacturersID];

                                if (!string.IsNullOrEmpty(mfgrsXmlID))
                                {
                                    manufacturersXmlID = mfgrsXmlID;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return manufacturersXmlID;
        }

        #endregion Private methods - Material XmlDataCache

        #region Private methods - Cache ConsiderList

        /// <summary>
        /// Leaves a list that is already set alone, so only the first load per options object
        /// reaches SuiteApiHelper.
        /// </summary>
        private static void SetSerialisedConsiderList(ConnectionOptions connectionOptions, ApplicationCategoryEnum appCategory, Guid facilityId)
        {
            if (connectionOptions != null && connectionOptions.ConsiderList == null)
            {
                connectionOptions.ConsiderList = SuiteApiHelper.GetConsiderList(connectionOptions.ConsiderListId, appCategory, facilityId);
            }
        }

        #endregion Private methods - Cache ConsiderList

        /// <summary>
        /// Any country other than these four gives null, which makes both timber group methods find
        /// nothing.
        /// </summary>
        private static DesignStandard? GetDesignStandard(MANAGED_CTRY_CODE country)
        {
            DesignStandard? designStandard_ = null;

            switch (country)
            {
                case MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA:
                    designStandard_ = DesignStandard.UnitedStates;
                    break;
                case MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA:
                    designStandard_ = DesignStandard.Canada;
                    break;
                case MANAGED_CTRY_CODE.Mexico:
                    designStandard_ = DesignStandard.MexicanStandard;
                    break;
                case MANAGED_CTRY_CODE.Brazil:
                    designStandard_ = DesignStandard.BrazilianStandard;
                    break;
            }

            return designStandard_;
        }

        /// <summary>
        /// The region comes from the assembly's data access, and the country suffix is used only if
        /// that data access offers the country. A null assembly gives "UnknownRegion" plus the
        /// manufacturer.
        /// </summary>
        private static string GetDatabaseKey(Assembly xmlDataAssembly, MANAGED_CTRY_CODE country, string manufacturer)
        {
            LormeNixRegion region = LormeNixRegion.UnknownRegion;
            string countrySuffix = string.Empty;
            XmlDataAccess xmlDataAccess = GetXmlDataAssemblyDataAccess(xmlDataAssembly);

            if (xmlDataAccess != null)
            {
                region = xmlDataAccess.GetRegion();

                if (xmlDataAccess.IsCountryAvailable(country))
                {
                    countrySuffix = xmlDataAccess.GetCountrySuffix(country);
                }
            }

            return GetDatabaseKey(region, countrySuffix, manufacturer);
        }

        /// <summary>
        /// Joins the parts with "~" and leaves out empty ones. For example, Australia, suffix "S"
        /// and manufacturer "M" give "Australia~S~M", and with no suffix they give "Australia~M".
        /// </summary>
        private static string GetDatabaseKey(LormeNixRegion region, string countrySuffix, string manufacturer)
        {
            string databaseKey = region.ToString();

            if (!string.IsNullOrEmpty(countrySuffix))
            {
                databaseKey += "~" + countrySuffix;
            }

            if (!string.IsNullOrEmpty(manufacturer))
            {
                databaseKey += "~" + manufacturer;
            }

            return databaseKey;
        }

        /// <summary>
        /// Make sure the entity lists are synchronized with what is in the SQL Database
        /// </summary>
        /// <param name="connectionDesignOptions"></param>
        public static void SynchronizeConnectionDesignOptions(ConnectionDesignOptions connectionDesignOptions)
        {
            // Does nothing when suite settings cannot be accessed, so options are then returned
            // unsynced.
            if (SuiteApiHelper.CanAccessSuiteSettings)
            {
                DataUtilities.SynchronizeConnectionDesignOptions(connectionDesignOptions);
            }
        }

        #endregion Private methods...

        #region Private methods...

        #region Dictionary Data Methods...

        /// <summary>
        /// Record the Assembly for the specified region
        /// </summary>
        /// <param name="lormeNixRegion"></param>
        /// <param name="assembly"></param>
        /// <returns>void</returns>
        private static void AddAssemblyToCache(LormeNixRegion lormeNixRegion, Assembly assembly)
        {
            // The add helpers below take no lock and keep the first value stored for a key;
            // callers hold the matching lock while calling them.
            if (!_assemblyLookup.ContainsKey(lormeNixRegion))
            {
                _assemblyLookup.Add(lormeNixRegion, assembly);
            }
        }

        /// <summary>
        /// A region with no entry gives null, which callers read as "not loaded yet".
        /// </summary>
        private static Assembly GetCachedAssembly(LormeNixRegion lormeNixRegion)
        {
            if (!_assemblyLookup.ContainsKey(lormeNixRegion))
            {
                return null;
            }

            return _assemblyLookup[lormeNixRegion];
        }

        private static void AddDataAccessToCache(Assembly xmlDataAssembly, XmlDataAccess xmlDataAccess)
        {
            if (!_dataAccessLookup.ContainsKey(xmlDataAssembly))
            {
                _dataAccessLookup.Add(xmlDataAssembly, xmlDataAccess);
            }
        }

        private static XmlDataAccess GetCachedXmlDataAssemblyDataAccess(Assembly xmlDataAssembly)
        {
            if (!_dataAccessLookup.ContainsKey(xmlDataAssembly))
            {
                return null;
            }

            return _dataAccessLookup[xmlDataAssembly];
        }

        /// <summary>
        /// The database name here is the key built by GetDatabaseKey, not a file name.
        /// </summary>
        private static void AddDatabaseListToCache(string databaseName, List<XmlDatabaseCore> databaseList)
        {
            if (!_databaseListLookup.ContainsKey(databaseName))
            {
                _databaseListLookup.Add(databaseName, databaseList);
            }
        }

        private static List<XmlDatabaseCore> GetCachedXmlDatabaseList(string databaseName)
        {
            if (!_databaseListLookup.ContainsKey(databaseName))
            {
                return null;
            }

            return _databaseListLookup[databaseName];
        }

        /// <summary>
        /// The key is built from the manager's own country and manufacturer, with the assembly of
        /// that country's region.
        /// </summary>
        private static void AddHangerDataManagerToCache(HangerDataManager hangerDataManager)
        {
            if (hangerDataManager != null)
            {
                string manufacturer = hangerDataManager.GetManufacturer();

                MANAGED_CTRY_CODE country = hangerDataManager.GetCountry();

                string databaseKey = GetDatabaseKey(GetXmlDataAssembly(country), country, manufacturer);

                if (!_dataManagerLookup.ContainsKey(databaseKey))
                {
                    _dataManagerLookup.Add(databaseKey, hangerDataManager);
                }
            }
        }

        /// <summary>
        /// Finds the assembly from the country's region.
        /// </summary>
        private static HangerDataManager GetCachedHangerDataManager(MANAGED_CTRY_CODE country, string manufacturer)
        {
            return GetCachedHangerDataManager(GetXmlDataAssembly(country), country, manufacturer);
        }

        /// <summary>
        /// Finds the assembly from the region given rather than the country's.
        /// </summary>
        private static HangerDataManager GetCachedHangerDataManager(LormeNixRegion region, MANAGED_CTRY_CODE country, string manufacturer)
        {
            return GetCachedHangerDataManager(GetXmlDataAssembly(region), country, manufacturer);
        }

        private static HangerDataManager GetCachedHangerDataManager(Assembly xmlDataAssembly, MANAGED_CTRY_CODE country, string manufacturer)
        {
            string databaseKey = GetDatabaseKey(xmlDataAssembly, country, manufacturer);

            if (!_dataManagerLookup.ContainsKey(databaseKey))
            {
                return null;
            }

            return _dataManagerLookup[databaseKey];
        }

        /// <summary>
        /// GetAssembly may fall back to another region's assembly, so the country check stops a
        /// manager being built from data that does not offer the country. The manager is built with
        /// the delegate and false.
        /// </summary>
        private static HangerDataManager LoadHangerDataManager(MANAGED_CTRY_CODE country, string manufacturer, HangerDataManager.ExtraHangerDataDelegate getExtraHangerData)
        {
            HangerDataManager hangerDataManager = null;

            Assembly xmlDataAssemblyName = GetAssembly(country);

            if (xmlDataAssemblyName != null)
            {
                XmlDataAccess xmlDataAccess = GetXmlDataAssemblyDataAccess(xmlDataAssemblyName);

                if (xmlDataAccess != null && xmlDataAccess.IsCountryAvailable(country))
                {
                    hangerDataManager = new HangerDataManager(xmlDataAssemblyName, country, manufacturer, getExtraHangerData, false);
                }
            }

            return hangerDataManager;
        }

        /// <summary>
        /// Convert a ConsiderList to a List<<see cref="LormeNix.MaterialManagement.BusinessInterfaces.IMaterial"/>     
        /// </summary>
        /// <param name="considerList"></param>
        /// <returns>List<<see cref="LormeNix.MaterialManagement.BusinessInterfaces.IMaterial"/>
        private static List<IMaterial> GetMaterialListFromConsiderList(IConsiderList considerList)
        {
            List<IMaterial> materialList = null;

            if (considerList != null && considerList.Materials != null && considerList.Materials.Count() > 0)
            {
                materialList = new List<IMaterial>(considerList.Materials);
            }

            return materialList;
        }

        /// <summary>
        /// Creates the country's inner dictionary on first use, and keeps the first record stored
        /// for a material.
        /// </summary>
        private static void AddMaterialXmlDataToCache(IMaterial material, MaterialXmlData materialXmlData, MANAGED_CTRY_CODE country)
        {
            if (!_materialXmlDataLookup.ContainsKey(country))
            {
                _materialXmlDataLookup.Add(country, new Dictionary<IMaterial, MaterialXmlData>());
            }

            if (!_materialXmlDataLookup[country].ContainsKey(material))
            {
                _materialXmlDataLookup[country].Add(material, materialXmlData);
            }
        }

        /// <summary>
        /// Null when either the country or the material has no entry.
        /// </summary>
        private static MaterialXmlData GetCachedMaterialXmlData(IMaterial material, MANAGED_CTRY_CODE country)
        {
            if (_materialXmlDataLookup.ContainsKey(country))
            {
                if (_materialXmlDataLookup[country].ContainsKey(material))
                {
                    return _materialXmlDataLookup[country][material];
                }
            }

            return null;
        }

        /// <summary>
        /// First record wins; a later call for the same material does not replace it.
        /// </summary>
        private static void AddMaterialTimberGroupInfoToCache(IMaterial material, MaterialTimberGroup materialTimberGroup)
        {
            if (!_materialTimberGroupInfoLookup.ContainsKey(material))
            {
                _materialTimberGroupInfoLookup.Add(material, materialTimberGroup);
            }
        }

        private static MaterialTimberGroup GetCachedMaterialTimberGroupInfoData(IMaterial material)
        {
            if (!_materialTimberGroupInfoLookup.ContainsKey(material))
            {
                return null;
            }

            return _materialTimberGroupInfoLookup[material];
        }

        private static void AddMaterialIdIsInStockToCache(Guid materialId, bool? isInStock)
        {
            if (!_materialIdIsInStockLookup.ContainsKey(materialId))
            {
                _materialIdIsInStockLookup.Add(materialId, isInStock);
            }
        }

        /// <summary>
        /// Gives null both for an unknown id and for a stored null, so callers cannot tell the two
        /// apart.
        /// </summary>
        private static bool? GetCachedMaterialIsInStockData(Guid materialId)
        {
            if (!_materialIdIsInStockLookup.ContainsKey(materialId))
            {
                return null;
            }

            return _materialIdIsInStockLookup[materialId];
        }

        private static void AddMaterialIsInStockToCache(IMaterial material, bool? isInStock)
        {
            if (!_materialIsInStockLookup.ContainsKey(material))
            {
                _materialIsInStockLookup.Add(material, isInStock);
            }
        }

        /// <summary>
        /// Same null behaviour as the id lookup, keyed by material instance.
        /// </summary>
        private static bool? GetCachedMaterialIsInStockData(IMaterial material)
        {
            if (!_materialIsInStockLookup.ContainsKey(material))
            {
                return null;
            }

            return _materialIsInStockLookup[material];
        }
        #endregion Dictionary Data Methods...

        #endregion Private methods...
    }
}
