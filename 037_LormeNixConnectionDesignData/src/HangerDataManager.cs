/*
 * Loads a hanger XML database, from a shared cache or from a resource stream of a data assembly,
 * and answers design queries about hangers, fixings, connectors, members, reactions, suppliers and
 * groups. Constructors get the database, then call ImportAllObjectData, ReadExtraData and
 * SetSpecialHanger in that order, because ReadExtraData reads the hangers the import put into the
 * dictionary. Records sit in a Guid-keyed dictionary that the Find...Record methods check before
 * querying the database and caching what they find. Getters build on those lookups and fall back
 * to zero, empty or false. Reaction selection filters by member, timber group and load duration,
 * and interpolates when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using MapID = LormeNix.ConnectionDesign.Data.HangerMaterialMap.MapID;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Class for manipulating hanger data.
    /// </summary>
    public class HangerDataManager : IHangerDataManager
    {
        /// <summary>
        /// Delegate that returns additional field values in addition to the Xml Hanger database.
        /// </summary>
        /// <param name="hangerName">
        /// Contains hanger title.
        /// </param>
        /// <param name="inStock">
        /// Stock flag that is returned by function.
        /// </param>
        /// <param name="cost">
        /// Cost value that is returned by function.
        /// </param>
        /// <param name="sell">
        /// Sell value that is returned by function.
        /// </param>
        /// <returns>
        /// True if value returned OK.
        /// </returns>
        public delegate bool ExtraHangerDataDelegate(string hangerName, ref bool inStock, ref float cost, ref float sell);

        #region Private Fields

        /// <summary>
        /// The database this instance reads from. It stays null when no database could be obtained;
        /// in that case the dictionaries are never filled and IsInitialised returns false.
        /// </summary>
        private XmlDatabaseCore _xmlDB;
        /// <summary>
        /// Every imported record, keyed by its Id. The Find...Record methods add records found by a
        /// database query here, so a later lookup of the same Id skips the query.
        /// GetHangerMaterialMapObsolete removes obsolete map records from it.
        /// </summary>
        private Dictionary<Guid, XmlDatabaseObject> _dataDictionary;
        /// <summary>
        /// Reactions registered through AddInterpolatedReaction. It is created on first add, and
        /// FindHangerFixingReactionRecord checks it before _dataDictionary, so an entry here
        /// shadows a stored reaction with the same Id.
        /// </summary>
        private Dictionary<Guid, HangerFixingReaction> _interpolatedHangerFixingReactions;
        /// <summary>
        /// Hanger title to Id, filled by ReadExtraData. Titles are keys, so when two hangers share
        /// a title the one read last is kept; GetHangerId and GetHangerList depend on this.
        /// </summary>
        private Dictionary<string, Guid> _hangerIdLookup;
        /// <summary>
        /// Hanger Id to title, filled by ReadExtraData alongside _hangerIdLookup. GetHangerName,
        /// GetFirstHangerName and GetHangerCount read it.
        /// </summary>
        private Dictionary<Guid, string> _hangerNameLookup;
        /// <summary>
        /// Set by SetSpecialHanger to the first hanger of a supplier whose title or description
        /// mentions "special". It stays at its previous value, null at first, when no such supplier
        /// has a hanger.
        /// </summary>
        private HangerGeneral _specialHanger;
        /// <summary>
        /// The assembly that supplies the XML resource stream and the XmlDataAccess used by
        /// GetReactionFilter and GetDataAccess. It can be null after a failed regional lookup.
        /// </summary>
        private System.Reflection.Assembly _xmlDataAssembly;
        /// <summary>
        /// The title and message of the first error recorded through SetError; ShowIfError only
        /// displays them when both are non-empty.
        /// </summary>
        private string _errorTitle;
        private string _errorMessage;
        /// <summary>
        /// A static string used as the lock object, shared by every instance, so the second cache
        /// check and the load that may follow run for one constructor at a time.
        /// </summary>
        private static string _hangerDataManagerLock = "HangerDataManagerLock";
        /// <summary>
        /// Manufacturer and country are recorded only by the constructors that take them. The
        /// constructors that take an XmlDatabaseCore leave them at null and CTRY_UNKNOWN, and
        /// GetManufacturer and GetCountry return these values.
        /// </summary>
        private string _xmlDBManufacturer = null;
        private MANAGED_CTRY_CODE _xmlDBCountry = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
        /// <summary>
        /// Built on the first call to GetHangerMaterialMap and reused for every later call.
        /// </summary>
        private HangerMaterialMap _hangerMaterialMap;

        #endregion

        /// <summary>
        /// Delegate that returns extra hanger data not in the Xml.
        /// </summary>
        public ExtraHangerDataDelegate GetExtraHangerData;

        /// <summary>
        /// The hanger belonging to the special supplier, if any.
        /// </summary>
        public HangerGeneral SpecialHanger
        {
            get { return _specialHanger; }
        }

        #region Constructors

        /// <summary>
        /// Constructor for HangerDataManager that initialises the parameters to default values.
        /// </summary>
        public HangerDataManager()
        {
            // Each other constructor chains here, directly or through another overload, so the
            // dictionaries exist before any import runs. _interpolatedHangerFixingReactions is
            // left null until a reaction is added.
            _xmlDB = null;            
            _xmlDataAssembly = null;
            _dataDictionary = new Dictionary<Guid, XmlDatabaseObject>();
            _hangerIdLookup = new Dictionary<string, Guid>();
            _hangerNameLookup = new Dictionary<Guid, string>();            
            _errorTitle = null;
            _errorMessage = null;
            _xmlDBManufacturer = null;
            _xmlDBCountry = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
            _hangerMaterialMap = null;

            GetExtraHangerData = null;
        }
        /// <summary>
        /// Passes Region Unknown so the main private constructor derives the region from the
        /// country. Error display is off, and the manufacturer is an empty string rather than null.
        /// </summary>
        private HangerDataManager(MANAGED_CTRY_CODE country) : this(LormeNixRegion.Unknown, country, "", false) { }
        private HangerDataManager(MANAGED_CTRY_CODE country, string manufacturer) : this(LormeNixRegion.Unknown, country, manufacturer, false) { }
        /// <summary>
        /// Resolves to the private region-based constructor with a null manufacturer and no
        /// delegate, and with error display off.
        /// </summary>
        private HangerDataManager(LormeNixRegion region, MANAGED_CTRY_CODE country) : this(region, country, null, null, false) { }

        /// <summary>
        /// Constructor for HangerDataManager that loads the XML database for the supplied region, country, and manufacturer. The optional showErrorMessage determines whether or not error messages 
        /// get displayed (defaults to false). Note that any XML database loaded by this constructor is a static reference object, so that a reference can used for other instances of HangerDataManager 
        /// rather than loading the XML database again.
        /// </summary>
        /// <param name="region">
        /// The region for the XML database: GXA, DS, etc.
        /// </param>
        /// <param name="country">
        /// The country for the XML database: CSA, IAPMO, etc.
        /// </param>
        /// <param name="manufacturer">
        /// The manufacturer for the XML database.
        /// </param>
        /// <param name="showErrorMessage">
        /// The optional showErrorMessage determines whether or not error messages get displayed (defetult value is false).
        /// </param>
        public HangerDataManager(LormeNixRegion region, MANAGED_CTRY_CODE country, string manufacturer, bool showErrorMessage) : this(region, country, manufacturer, null, showErrorMessage) { }
        /// <summary>
        /// Same path as the region constructor above, but with a null manufacturer, the given
        /// delegate, and error display turned on.
        /// </summary>
        private HangerDataManager(LormeNixRegion region, MANAGED_CTRY_CODE country, ExtraHangerDataDelegate getExtraHangerData) : this(region, country, null, getExtraHangerData, true) { }

        /// <summary>
        /// Constructor for HangerDataManager that loads the supplied XML database into static reference objects. Redirects to HangerDataManager(xmlDB). Included for backwards compatibility 
        /// with applications that used this constructor with the XML database loaded from an embedded resource.
        /// </summary>
        /// <param name="region">
        /// The region for the XML database: GXA, DS, etc.
        /// </param>
        /// <param name="xmlDB">
        /// The XML database that the HangerDataManager uses.
        /// </param>
        public HangerDataManager(LormeNixRegion region, XmlDatabaseCore xmlDB) : this(xmlDB)
        {
            // This body runs after this(xmlDB) has already imported the data and called
            // ShowIfError, so an error from resolving the regional assembly here is recorded but
            // not displayed by this constructor.
            string errorMessage = null;
            _xmlDataAssembly = HangerDataCache.GetXmlDataAssembly(region, ref errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SetError("Loading regional Xml assembly.", errorMessage);
            }
        }
        
        /// <summary>
        /// Constructor for HangerDataManager that loads the supplied XML database into static reference objects.
        /// </summary>
        /// <param name="xmlDB">
        /// The XML database that the HangerDataManager uses.
        /// </param>
        public HangerDataManager(XmlDatabaseCore xmlDB) : this()
        {
            // A null database leaves the instance empty: the lookups stay empty and IsInitialised
            // returns false.
            if (xmlDB != null)
            {
                _xmlDB = xmlDB;
                // The import must come first, because ReadExtraData collects HangerGeneral records
                // from _dataDictionary. SetSpecialHanger queries the database itself.
                ImportAllObjectData();
                ReadExtraData();
                SetSpecialHanger();
            }
            // Error display is unconditional for this constructor; it only shows something if
            // SetError was called during the import steps.
            ShowIfError();
        }
        
        /// <summary>
        /// Constructor for HangerDataManager that loads the XML database for the supplied region, country, manufacturer, and delegate method while showing any error message. This method is used 
        /// when the resource assembly XML data has been loaded.
        /// </summary>
        /// <param name="xmlAssembly">
        /// Assembly that contains XML database to be loaded containing hanger information.
        /// </param>
        /// <param name="country">
        /// The country for the XML database: CSA, IAPMO, etc.
        /// </param>
        /// <param name="manufacturer">
        /// The manufacturer for the XML database.
        /// </param>
        /// <param name="getExtraHangerData">
        /// Delegate method that returns additional hanger data for extra fields like cost, etc.
        /// </param>
        /// <param name="showErrorMessage">
        /// Flag that specifies whether or not error messages are to show.
        /// </param>
        public HangerDataManager(System.Reflection.Assembly xmlAssembly, MANAGED_CTRY_CODE country, string manufacturer, ExtraHangerDataDelegate getExtraHangerData, bool showErrorMessage) : this()
        {
            // The delegate, manufacturer and country are stored before loading so that
            // ReadExtraData, GetManufacturer and GetCountry see them.
            GetExtraHangerData = getExtraHangerData;
            _xmlDBManufacturer = manufacturer;
            _xmlDBCountry = country;

            // With a null assembly nothing is loaded and the instance stays uninitialised.
            if (xmlAssembly != null)
            {
                _xmlDataAssembly = xmlAssembly;
                // The first cache lookup runs without the lock, so when the database is already
                // cached no lock is taken.
                _xmlDB = HangerDataCache.GetXmlDatabase(xmlAssembly, country, manufacturer, true);
                if (_xmlDB == null)
                {
                    // Every instance locks the same static object here, so only one constructor at
                    // a time can re-check the cache and load.
                    lock (_hangerDataManagerLock)
                    {
                        if (_xmlDB == null)
                        {
                            // The cache is checked again under the lock, because another instance
                            // may have loaded and cached this database while this one waited.
                            _xmlDB = HangerDataCache.GetXmlDatabase(xmlAssembly, country, manufacturer, true);
                            if (_xmlDB == null)
                            {
                                // LoadXmlDatabase reads the resource stream and adds the result to
                                // the cache, so later instances find it in the cache lookups
                                // above.
                                _xmlDB = LoadXmlDatabase(_xmlDataAssembly, country, manufacturer, showErrorMessage);
                            }
                        }
                    }
                }
            
                // The import steps run only when a database was obtained, from the cache or from
                // the load.
                if (_xmlDB != null)
                {
                    ImportAllObjectData();
                    ReadExtraData();
                    SetSpecialHanger();
                }
            }
            // Shown here whatever showErrorMessage was; that flag only controls whether
            // LoadXmlDatabase records its stream error.
            ShowIfError();
        }

        private HangerDataManager(LormeNixRegion region, MANAGED_CTRY_CODE country, string manufacturer, ExtraHangerDataDelegate getExtraHangerData, bool showErrorMessage) : this()
        {
            // Same setup as the assembly constructor, except that the assembly is found from the
            // region here.
            GetExtraHangerData = getExtraHangerData;
            _xmlDBManufacturer = manufacturer;
            _xmlDBCountry = country;


            // When the region is Unknown it is derived from the country through
            // HangerDataCache.GetRegion.
            if (region == LormeNixRegion.Unknown)
            {
                region = HangerDataCache.GetRegion(country);
            }

            string errorMessage = null;
            // The error text comes back through the ref parameter. Any text is recorded, but
            // loading still goes on with whatever assembly was returned.
            _xmlDataAssembly = HangerDataCache.GetXmlDataAssembly(region, ref errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SetError("Loading regional Xml assembly.", errorMessage);
            }

            // Same order as in the assembly constructor: a cache lookup without the lock, then a
            // second lookup and a possible load under the shared lock.
            _xmlDB = HangerDataCache.GetXmlDatabase(_xmlDataAssembly, country, manufacturer, true);
            if (_xmlDB == null)
            {
                lock (_hangerDataManagerLock)
                {
                    if (_xmlDB == null)
                    {
                        _xmlDB = HangerDataCache.GetXmlDatabase(_xmlDataAssembly, country, manufacturer, true);
                        if (_xmlDB == null)
                        {
                            _xmlDB = LoadXmlDatabase(_xmlDataAssembly, country, manufacturer, showErrorMessage);
                        }
                    }
                }
            }

            // Import only when a database exists, for the same ordering reason as in the other
            // constructors.
            if (_xmlDB != null)
            {
                ImportAllObjectData();
                ReadExtraData();
                SetSpecialHanger();
            }

            // Unlike the public assembly constructor, this one displays errors only when
            // showErrorMessage is true.
            if (showErrorMessage)
                ShowIfError();
        }

        /// <summary>
        /// Method that sets delegate for extra hanger data that is not in the Xml.
        /// </summary>
        /// <param name="getExtraHangerData">
        /// Delegate that returns extra hanger data not in the Xml.
        /// </param>
        public void SetExtraHangerData(ExtraHangerDataDelegate getExtraHangerData)
        {
            // Replacing the delegate re-runs ReadExtraData, so cost, sell and stock are applied to
            // hangers that were already imported. Hangers for which the new delegate returns false
            // keep their current values.
            GetExtraHangerData = getExtraHangerData;

            // Without a database there are no hangers to update, so only the delegate is stored.
            if (_xmlDB != null)
            {
                ReadExtraData();
                SetSpecialHanger();
            }
        }

        /// <summary>
        /// Loads the XML database for the supplied region, country, and manufacturer. The optional showErrorMessage determines whether or not error messages 
        /// get displayed (defaults to false). Note that any XML database loaded by this method is placed in a cache, so that a reference can used for other instances 
        /// of HangerDataManager rather than loading the XML database again.
        /// </summary>
        /// <param name="xmlAssembly">
        /// Assembly that contains XML database to be loaded containing hanger information.
        /// </param>
        /// <param name="country">
        /// The country for the XML database: CSA, IAPMO, etc.
        /// </param>
        /// <param name="manufacturer">
        /// The manufacturer for the XML database.
        /// </param>
        /// <param name="showErrorMessage">
        /// The optional showErrorMessage determines whether or not error messages get displayed (defetult value is false).
        /// </param>
        /// <returns>
        /// The loaded XML datavase is returned (this will be null if the database cannot be loaded).
        /// </returns>
        public XmlDatabaseCore LoadXmlDatabase(System.Reflection.Assembly xmlAssembly, MANAGED_CTRY_CODE country, string manufacturer, bool showErrorMessage)
        {
            // Returns null when the assembly is null or no resource stream is available. Errors
            // are only recorded through SetError here and are never displayed by this method.
            XmlDatabaseCore xmlDB = null;

            if (xmlAssembly != null)
            {
                Stream xmlStream = GetXmlDataResourceStream(xmlAssembly, country, manufacturer);
                // The stream error is recorded only when the country is known and showErrorMessage
                // is set; an unknown country returns null without recording anything.
                if (xmlStream == null && country != MANAGED_CTRY_CODE.CTRY_UNKNOWN && showErrorMessage)
                {
                    SetError("Loading regional Xml stream.", "Could not create stream. Xml database will not be loaded.");
                }

                if (xmlStream != null)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // The using blocks dispose both the stream and the reader once the document
                    // has loaded, including when Load throws.
                    using (xmlStream)
                    using (XmlTextReader textReader = new XmlTextReader(xmlStream))
                    {
                        // With a null XmlResolver the reader does not fetch external resources
                        // such as DTDs or entities referenced by the document.
                        textReader.XmlResolver = null;
                        xmlDoc.Load(textReader);
                    }

                    // Read data into XmlDataBase.
                    xmlDB = new XmlDatabaseCore(xmlDoc);
                    // The new database is cached under its assembly, country and manufacturer, so
                    // that a later HangerDataCache.GetXmlDatabase call with the same three values
                    // finds it.
                    HangerDataCache.AddXmlDatabase(xmlAssembly, country, manufacturer, xmlDB);
                }
            }

            return xmlDB;
        }

        /// <summary>
        /// Finalizer for the HangerDataManager. Closes the XML database if loaded.
        /// </summary>
        ~HangerDataManager()
        {
            // Runs on the garbage collector's finalizer thread and hands the database to
            // HangerDataCache.CloseXmlDatabase; nothing is closed when no database was loaded.
            if (_xmlDB != null)
                HangerDataCache.CloseXmlDatabase(_xmlDB);
        }

        /// <summary>
        /// Reads all the XML database tables into time-of-use dictionaries for future reference.
        /// </summary>
        private void ImportAllObjectData()
        {
            // Pairs the full name of each record class with its Type, and this table is passed to
            // ReflectAllData. Dictionary.Add throws ArgumentException if the same type is added
            // twice, so each new record class must appear only once.
            Dictionary<string, Type> obsoleteTypeDictionary = new Dictionary<string, Type>();
            obsoleteTypeDictionary.Add(typeof(HangerConditionExpression).FullName, typeof(HangerConditionExpression).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerConnector).FullName, typeof(HangerConnector).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerDimension).FullName, typeof(HangerDimension).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerFixing).FullName, typeof(HangerFixing).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerFixingConnector).FullName, typeof(HangerFixingConnector).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerFixingReaction).FullName, typeof(HangerFixingReaction).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerGeneral).FullName, typeof(HangerGeneral).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerGroup).FullName, typeof(HangerGroup).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerMember).FullName, typeof(HangerMember).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerMemberConnector).FullName, typeof(HangerMemberConnector).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerSupplier).FullName, typeof(HangerSupplier).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerDimensionCondition).FullName, typeof(HangerDimensionCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerFloorCondition).FullName, typeof(HangerFloorCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerMaterialCondition).FullName, typeof(HangerMaterialCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerSpanCondition).FullName, typeof(HangerSpanCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerTopMountCondition).FullName, typeof(HangerTopMountCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerVerticalWebCondition).FullName, typeof(HangerVerticalWebCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerNoteCondition).FullName, typeof(HangerNoteCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerFlushCondition).FullName, typeof(HangerFlushCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerPlateCondition).FullName, typeof(HangerPlateCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerUsageCondition).FullName, typeof(HangerUsageCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerStrapLengthCondition).FullName, typeof(HangerStrapLengthCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerOffsetCondition).FullName, typeof(HangerOffsetCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerIdGuidMap).FullName, typeof(HangerIdGuidMap).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerIdMaterialGuidMap).FullName, typeof(HangerIdMaterialGuidMap).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(ExcludedMaterialsMap).FullName, typeof(ExcludedMaterialsMap).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerEndVerticalSetbackDistanceCondition).FullName, typeof(HangerEndVerticalSetbackDistanceCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerNumberOfCarriedTrussRangeCondition).FullName, typeof(HangerNumberOfCarriedTrussRangeCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerIJoistSupportCondition).FullName, typeof(HangerIJoistSupportCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerAntiSplitPlateCondition).FullName, typeof(HangerAntiSplitPlateCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerMinimumOffsetToMemberEndCondition).FullName, typeof(HangerMinimumOffsetToMemberEndCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerBearingAreaCondition).FullName, typeof(HangerBearingAreaCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerConstructDepthCondition).FullName, typeof(HangerConstructDepthCondition).UnderlyingSystemType);
            obsoleteTypeDictionary.Add(typeof(HangerConstructApplicationTypeCondition).FullName, typeof(HangerConstructApplicationTypeCondition).UnderlyingSystemType);
            // ReflectAllData is asked for XmlDatabaseObject results, so every record class in the
            // table comes back through the same loop.
            foreach (XmlDatabaseObject data in _xmlDB.ReflectAllData<XmlDatabaseObject>(obsoleteTypeDictionary))
            {
                // When two records share an Id, the first one read is kept and later ones are
                // skipped, so no duplicate-key exception is thrown.
                if (!_dataDictionary.ContainsKey(data.Id))
                {
                    _dataDictionary.Add(data.Id, data);
                }
            }
        }
        /// <summary>
        /// Method that returns true if the database has been initialised.
        /// </summary>
        /// <returns>
        /// True if the connection data as been initalised with data.
        /// </returns>
        public bool IsInitialised()
        {
            // Both checks are needed: a database object can exist yet report that it is not
            // initialised.
            return (_xmlDB != null && _xmlDB.IsInitialised());
        }

        /// <summary>
        /// Method that gets the special hanger.
        /// </summary>
        private void SetSpecialHanger()
        {
            // Get the special hanger for special option.
            List<HangerSupplier> oSupplierList = XmlDatabaseObject.Query<HangerSupplier>(_xmlDB, "Title=*");
            // Suppliers are checked in the order the query returns them, and the first one that
            // matches and has a hanger wins.
            if (oSupplierList.Count > 0)
            {
                foreach (HangerSupplier supplier in oSupplierList)
                {
                    // ToLower makes the check ignore case, so "Special" in either the title or the
                    // description matches.
                    if ((supplier.Title.ToLower().Contains("special")) || (supplier.Description.ToLower().Contains("special")))
                    {
                        // Only a single HangerGeneral with this SupplierId is taken. If none is
                        // found, the loop moves on to the next supplier.
                        HangerGeneral special = XmlDatabaseObject.QuerySingle<HangerGeneral>(_xmlDB, string.Format("SupplierId=\"{0}\"", supplier.Id));
                        if (special != null)
                        {
                            _specialHanger = special;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method that reads extra hanger data that is not part of the Xml file.
        /// </summary>
        private void ReadExtraData()
        {
            // Hangers come from _dataDictionary, so this only sees hangers after
            // ImportAllObjectData has run.
            List<HangerGeneral> allHangers = GetAllRecords<HangerGeneral>();
            foreach (HangerGeneral hanger in allHangers)
            {
                // The lookups below are filled for every hanger, whether or not a delegate is set.
                if (GetExtraHangerData != null)
                {
                    // Defaults are in stock, cost 0 and sell 0. The values are written to the
                    // hanger only when the delegate returns true, so a false return leaves the
                    // hanger's existing values.
                    bool inStock = true;
                    float cost = 0;
                    float sell = 0;
                    if (GetExtraHangerData(hanger.Title, ref inStock, ref cost, ref sell))
                    {
                        hanger.Cost = cost;
                        hanger.Sell = sell;
                        hanger.InStock = inStock;
                    }
                }
                // The indexer overwrites instead of throwing, so a repeated title keeps the last
                // hanger's Id, while each Id keeps its own title in _hangerNameLookup.
                _hangerIdLookup[hanger.Title] = hanger.Id;
                _hangerNameLookup[hanger.Id] = hanger.Title;
            }
        }

        public Guid GetConnectorMaterialGuidFromMap(string connectorName)
        {
            // Guid.Empty means no match. A null or empty name, or a missing material map, returns
            // it without any lookup.
            Guid connectorId = Guid.Empty;
            HangerMaterialMap materialMap = GetHangerMaterialMap();
            if (materialMap != null && !string.IsNullOrEmpty(connectorName))
            {
                // If this is a material mapping for a saved report, the new "<hgr_title>-<fastener_title>" format
                // may not have been used, so just try the regular key first. If no connectors are found, see if a 
                // "<hgr_title>-<fastener_title>" combination is matching
                connectorId = materialMap[MapID.Connectors, connectorName];
                // When the whole name is not a key, the name is split into hanger and fixing
                // titles and looked up again as "hanger fixing". For example, "HX1F2", with hanger
                // HX1 having a fixing titled F2, is retried as "HX1 F2".
                if (connectorId == Guid.Empty)
                {
                    string hangerName = string.Empty;
                    string fixingName = string.Empty;
                    if (SplitConnectorName(connectorName, ref hangerName, ref fixingName))
                    {
                        connectorId = materialMap[MapID.Connectors, string.Format("{0} {1}", hangerName, fixingName)];
                    }
                }
            }

            return connectorId;
        }

        public Guid GetSupplierMaterialGuidFromMap(string supplierName)
        {
            // Guid.Empty is returned for a null or empty name and when no material map could be
            // built.
            Guid supplierId = Guid.Empty;
            HangerMaterialMap materialMap = GetHangerMaterialMap();
            if (materialMap != null && !string.IsNullOrEmpty(supplierName))
                supplierId = materialMap[MapID.Suppliers, supplierName];

            return supplierId;
        }

        public Guid GetFastenerMaterialGuidFromMap(string fastenerName)
        {
            // Same pattern as the supplier lookup, against the Fasteners section of the map.
            Guid fastenerId = Guid.Empty;
            HangerMaterialMap materialMap = GetHangerMaterialMap();
            if (materialMap != null && !string.IsNullOrEmpty(fastenerName))
                fastenerId = materialMap[MapID.Fasteners, fastenerName];

            return fastenerId;
        }

        public Guid GetHangerMaterialGuidFromMap(string connectorName)
        {
            // Same pattern, against the Hangers section; the parameter is used as the hanger key.
            Guid hangerId = Guid.Empty;
            HangerMaterialMap materialMap = GetHangerMaterialMap();
            if (materialMap != null && !string.IsNullOrEmpty(connectorName))
                hangerId = materialMap[MapID.Hangers, connectorName];

            return hangerId;
        }

        public List<string> GetConnectorNamesFromMap(Guid connectorMaterialID)
        {
            // A single material Guid can map to several connector names, so all of them are
            // returned. The result is an empty list for Guid.Empty or when there is no map.
            List<string> connectorNameList = new List<string>();
            HangerMaterialMap materialMap = GetHangerMaterialMap();
            if (materialMap != null && connectorMaterialID != Guid.Empty)
                connectorNameList = materialMap[MapID.Connectors].GetStringIdList(connectorMaterialID);

            return connectorNameList;
        }

        public bool SplitConnectorName(string connectorName, ref string hangerName, ref string fixingName)
        {
            // On failure hangerName and fixingName are left unchanged and false is returned.
            bool success = false;
            if (!string.IsNullOrEmpty(connectorName))
            {
                // Only the text before the first space is matched against hanger titles;
                // consecutive spaces give empty entries, which the first entry can be.
                string[] nameSplitList = connectorName.Split(new char[] {' '});
                string nameStart = nameSplitList.Length > 0 ? nameSplitList[0] : null;
                HangerMaterialMap materialMap = GetHangerMaterialMap();
                if (materialMap != null)
                {
                    // Note: don't use the GetConnectorNamesFromMap as the strings aren't (necessarily) unique
                    // in the material map - a given hanger could be attached to multiple fastenings.
                    HangerIdMaterialGuidMap idMaterialMap = materialMap[MapID.Hangers];
                    if (idMaterialMap != null)
                    {
                        // 1) For each hanger name in the Hangers map
                        List<string> materialNameIdList = idMaterialMap.GetStringIdList();
                        // Titles are tried in the order the map lists them, and the first hanger
                        // title that the first word starts with and whose remainder is one of its
                        // fixings wins. So "HX" can be chosen over "HX1" if it comes first and has
                        // a matching fixing.
                        if (materialNameIdList != null && materialNameIdList.Count > 0)
                        {
                            foreach (string materialName in materialNameIdList)
                            {
                                // 2) If the connector name string starts with the hanger name in the Xml file
                                if (nameStart.StartsWith(materialName))
                                {
                                    // The remainder is cut from the whole connector name, not from
                                    // the first word, so the fixing part keeps any later words.
                                    // Trim removes the space between the two titles.
                                    string otherPart = connectorName.Substring(materialName.Length).Trim();

                                    // 3) And we can find the fixing portion in our Xml                                        
                                    if (GetFixingId(materialName, otherPart) != Guid.Empty)
                                    {
                                        // 4) We assume we've found the right part
                                        hangerName = materialName;
                                        fixingName = otherPart;
                                        success = true;
                                        break;
                                    }                                    
                                }
                            }                            
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Creates a HangerMterialMap if needed and returns it.
        /// Creates new maps based on the obsolete map types if necessary and sets _dataDictionary to remove the obsolete map types.
        /// </summary>
        /// <returns>The HangerMaterialMap making up the hanger material mapping for the current XML.</returns>
        public HangerMaterialMap GetHangerMaterialMap()
        {
            // The map is built once. Records added to the dictionary later do not change it.
            if (_hangerMaterialMap == null)
            {
                // Attempt to create a map from the obsolete maps first in case this is an old XML
                _hangerMaterialMap = GetHangerMaterialMapObsolete();
                // When no obsolete map could be built, the map is assembled from the current
                // HangerIdMaterialGuidMap and ExcludedMaterialsMap records.
                if (_hangerMaterialMap == null)
                {
                    _hangerMaterialMap = new HangerMaterialMap();
                    List<HangerIdMaterialGuidMap> HangerGuidMaterialMapCollection = GetAllRecords<HangerIdMaterialGuidMap>();
                    foreach (HangerIdMaterialGuidMap hangerGuidMaterialMap in HangerGuidMaterialMapCollection)
                    {
                        if (hangerGuidMaterialMap != null)
                        {
                            // Each record is copied into the section for its own MapID, so several
                            // records with the same MapID are merged into one section.
                            _hangerMaterialMap[hangerGuidMaterialMap.MapID].Copy(hangerGuidMaterialMap);
                        }
                    }

                    List<ExcludedMaterialsMap> excludedMaterialMapCollection = GetAllRecords<ExcludedMaterialsMap>();
                    foreach (ExcludedMaterialsMap excludedMap in excludedMaterialMapCollection)
                    {
                        // Each excluded map is added as a new ExcludedMaterialsMap built from the
                        // record, not as the record itself.
                        _hangerMaterialMap.ExcludedMaterialsMaps.Add(new ExcludedMaterialsMap(excludedMap));
                    }
                }
            }
            return _hangerMaterialMap;
        }

        /// <summary>
        /// Creates a HangerMaterialMap using the old style mapping if one exists. If an ID map is found, but the MapID is unsupported, it is not added to the returned HangerMaterialMap. 
        /// Only if at least one ID map is found will the data be removed from _dataDictionary.
        /// This method only returns null if no ID maps supported in the new map are found in the obsolete XML.
        /// </summary>
        /// <returns>The created HangerMaterialMap if a conversion was performed, else null</returns>
        private HangerMaterialMap GetHangerMaterialMapObsolete()
        {
            // With no obsolete HangerIdGuidMap records this returns null straight away, and
            // GetHangerMaterialMap falls back to the current format.
            List<HangerIdGuidMap> hangerIdGuidMaps = this.GetAllRecords<HangerIdGuidMap>();
            if (hangerIdGuidMaps.Count > 0)
            {
                HangerMaterialMap materialMap = new HangerMaterialMap();

                foreach (HangerIdGuidMap obj in hangerIdGuidMaps)
                {
                    if (obj != null)
                    {
                        // The two lists are read as parallel lists, so a record whose Guids and
                        // IDLists counts differ is skipped entirely.
                        if (obj.Guids.Count == obj.IDLists.Count)
                        {
                            foreach (Guid guid in obj.Guids)
                            {
                                foreach (string stringId in obj[guid])
                                {
                                    // Every string id listed under a Guid is assigned to that Guid
                                    // in the section for the record's MapID.
                                    materialMap[obj.MapID, guid] = stringId;
                                }
                            }
                        }
                    }
                }

                // An empty result, for example when every record was skipped, returns null and
                // leaves the obsolete records in the dictionary.
                if (!materialMap.IsEmpty())
                {
                    foreach (HangerIdGuidMap obj in hangerIdGuidMaps)
                    {
                        if (_dataDictionary.ContainsKey(obj.Id))
                        {
                            // Removing the converted records means later
                            // GetAllRecords<HangerIdGuidMap> calls no longer return them.
                            _dataDictionary.Remove(obj.Id);
                        }
                    }
                    return materialMap;
                }
            }
            return null;
        }

        /// <summary>
        /// Method that finds the hanger general record for the specified GUID.
        /// </summary>
        /// <param name="id">
        /// Guid for the record to be passed into the data dictionary.
        /// </param>
        public HangerGeneral FindHangerGeneralRecord(Guid id)
        {
            // Pattern shared by the Find...Record methods: Guid.Empty gives null. An Id already in
            // the dictionary but of another type also gives null, with no query. An unknown Id is
            // queried, and the result is cached only when its Id matches.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerGeneral)
                    {
                        return (_dataDictionary[id] as HangerGeneral);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerGeneralCheck = XmlDatabaseObject.QuerySingle<HangerGeneral>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    // The Id check guards against a query result that is not the requested record;
                    // only an exact match is cached and returned.
                    if (hangerGeneralCheck != null && hangerGeneralCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerGeneralCheck);
                        return (hangerGeneralCheck as HangerGeneral);
                    }
                }
            }
            return null;
        }

        public HangerCondition FindHangerConditionRecord(Guid id)
        {
            // Same lookup-then-query pattern as FindHangerGeneralRecord, typed to HangerCondition.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerCondition)
                    {
                        return (_dataDictionary[id] as HangerCondition);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerConditionCheck = XmlDatabaseObject.QuerySingle<HangerCondition>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerConditionCheck != null && hangerConditionCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerConditionCheck);
                        return (hangerConditionCheck as HangerCondition);
                    }
                }
            }
            return null;
        }

        internal HangerConditionExpression FindHangerConditionExpressionRecord(Guid id)
        {
            // Same pattern for condition expressions. It is internal and used by the
            // condition-expression getters below.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerConditionExpression)
                    {
                        return (_dataDictionary[id] as HangerConditionExpression);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerConnectorCheck = XmlDatabaseObject.QuerySingle<HangerConditionExpression>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerConnectorCheck != null && hangerConnectorCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerConnectorCheck);
                        return (hangerConnectorCheck as HangerConditionExpression);
                    }
                }
            }
            return null;
        }

        public HangerConnector FindHangerConnectorRecord(Guid id)
        {
            // Same pattern for connectors, which GetFixingConnectorValue and the connector
            // description and distance getters use.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerConnector)
                    {
                        return (_dataDictionary[id] as HangerConnector);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerConnectorCheck = XmlDatabaseObject.QuerySingle<HangerConnector>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerConnectorCheck != null && hangerConnectorCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerConnectorCheck);
                        return (hangerConnectorCheck as HangerConnector);
                    }
                }
            }
            return null;
        }

        public HangerDimension FindHangerDimensionRecord(Guid id)
        {
            // Same pattern for dimension records, reached through GetFixingDimension and
            // GetHangerDimension.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerDimension)
                    {
                        return (_dataDictionary[id] as HangerDimension);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerDimensionCheck = XmlDatabaseObject.QuerySingle<HangerDimension>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerDimensionCheck != null && hangerDimensionCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerDimensionCheck);
                        return (hangerDimensionCheck as HangerDimension);
                    }
                }
            }
            return null;
        }

        public HangerFixing FindHangerFixingRecord(Guid id)
        {
            // Same pattern for fixings, which most of the fixing getters and GetReactionIdList
            // depend on.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerFixing)
                    {
                        return (_dataDictionary[id] as HangerFixing);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerFixingCheck = XmlDatabaseObject.QuerySingle<HangerFixing>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerFixingCheck != null && hangerFixingCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerFixingCheck);
                        return (hangerFixingCheck as HangerFixing);
                    }
                }
            }
            return null;
        }

        public HangerFixingConnector FindHangerFixingConnectorRecord(Guid id)
        {
            // Same pattern for fixing connectors, the records that link a fixing to a connector
            // with a position and quantity.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerFixingConnector)
                    {
                        return (_dataDictionary[id] as HangerFixingConnector);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerFixingConnectorCheck = XmlDatabaseObject.QuerySingle<HangerFixingConnector>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerFixingConnectorCheck != null && hangerFixingConnectorCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerFixingConnectorCheck);
                        return (hangerFixingConnectorCheck as HangerFixingConnector);
                    }
                }
            }
            return null;
        }

        public HangerFixingReaction FindHangerFixingReactionRecord(Guid id)
        {
            if (id != Guid.Empty)
            {
                // Interpolated reactions are checked first, so an Id registered through
                // AddInterpolatedReaction is found even though it is not in the database.
                if (_interpolatedHangerFixingReactions != null)
                {
                    if (_interpolatedHangerFixingReactions.ContainsKey(id))
                    {
                        return _interpolatedHangerFixingReactions[id];
                    }
                }

                // After the interpolated set, the normal lookup-then-query path runs.
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerFixingReaction)
                    {
                        return (_dataDictionary[id] as HangerFixingReaction);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerFixingReactionCheck = XmlDatabaseObject.QuerySingle<HangerFixingReaction>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerFixingReactionCheck != null && hangerFixingReactionCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerFixingReactionCheck);
                        return (hangerFixingReactionCheck as HangerFixingReaction);
                    }
                }
            }
            return null;
        }

        public void AddInterpolatedReaction(HangerFixingReaction hf)
        {
            // The dictionary is only created when the first interpolated reaction is added.
            if (_interpolatedHangerFixingReactions == null)
            {
                _interpolatedHangerFixingReactions = new Dictionary<Guid, HangerFixingReaction>();
            }

            // Dictionary.Add throws on a repeated Id, so each reaction must have a new Id, or
            // ClearInterpolatedReactions must run before the same Id is added again.
            _interpolatedHangerFixingReactions.Add(hf.Id, hf);
        }

        public void ClearInterpolatedReactions()
        {
            // Before any reaction has been added this does nothing.
            if (_interpolatedHangerFixingReactions != null)
            {
                _interpolatedHangerFixingReactions.Clear();
            }
        }

        public HangerGroup FindHangerGroupRecord(Guid id)
        {
            // Same pattern for groups, used by GetConnectionGroupDescription.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerGroup)
                    {
                        return (_dataDictionary[id] as HangerGroup);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerGroupCheck = XmlDatabaseObject.QuerySingle<HangerGroup>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerGroupCheck != null && hangerGroupCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerGroupCheck);
                        return (hangerGroupCheck as HangerGroup);
                    }
                }
            }
            return null;
        }

        public HangerMember FindHangerMemberRecord(Guid id)
        {
            if (id != Guid.Empty)
            {
                // Unlike the other lookups, this one never queries the database: only members
                // already in the dictionary are returned.
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerMember)
                    {
                        return (_dataDictionary[id] as HangerMember);
                    }
                }
            }
            return null;
        }

        public HangerMember FindHangerMemberRecord(Guid hangerId, int memberIndex, bool supporting)
        {
            // Searches the hanger's supporting member list when supporting is true, otherwise its
            // supported list. The first member whose MemberIndex equals memberIndex is returned,
            // or null when none does.
            HangerGeneral hg = FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                List<Guid> memberList;
                if (supporting)
                    memberList = hg.SupportingIdList;
                else
                    memberList = hg.SupportedIdList;

                foreach (Guid guid in memberList)
                {
                    HangerMember hangerMember = FindHangerMemberRecord(guid);
                    if (hangerMember != null)
                    {
                        if (hangerMember.MemberIndex == memberIndex)
                        {
                            return hangerMember;
                        }
                    }
                }
            }
            return null;

        }

        public HangerMemberConnector FindHangerMemberConnectorRecord(Guid id)
        {
            // Same pattern for member connectors, which hold the supporting and supported values
            // read by GetFixingConnectorValue.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerMemberConnector)
                    {
                        return (_dataDictionary[id] as HangerMemberConnector);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerMemberConnectorCheck = XmlDatabaseObject.QuerySingle<HangerMemberConnector>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerMemberConnectorCheck != null && hangerMemberConnectorCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerMemberConnectorCheck);
                        return (hangerMemberConnectorCheck as HangerMemberConnector);
                    }
                }
            }
            return null;
        }

        public HangerSupplier FindHangerSupplierRecord(Guid id)
        {
            // Same pattern for suppliers, used by the supplier description and title getters.
            if (id != Guid.Empty)
            {
                if (_dataDictionary.ContainsKey(id))
                {
                    if (_dataDictionary[id] is HangerSupplier)
                    {
                        return (_dataDictionary[id] as HangerSupplier);
                    }
                }
                else
                {
                    XmlDatabaseObject hangerSupplierCheck = XmlDatabaseObject.QuerySingle<HangerSupplier>(_xmlDB, string.Format("Id=\"{0}\"", id));
                    if (hangerSupplierCheck != null && hangerSupplierCheck.Id == id)
                    {
                        _dataDictionary.Add(id, hangerSupplierCheck);
                        return (hangerSupplierCheck as HangerSupplier);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Method that gets all the records in the specified data dictionary out as a list.
        /// </summary>
        /// <typeparam name="T">
        /// Type of XML database object to be returned.
        /// </typeparam>
        /// <returns>
        /// List of XML database objects in the specified data dictionary.
        /// </returns>
        public List<T> GetAllRecords<T>() where T : XmlDatabaseObject
        {
            // The as cast keeps only records of type T or a subtype. The whole dictionary is
            // scanned on every call, and the order follows dictionary enumeration.
            List<T> records = new List<T>();
            foreach (Guid _id in _dataDictionary.Keys)
            {
                T record = _dataDictionary[_id] as T;
                if (record != null)
                {
                    records.Add(record);
                }
            }
            return records;
        }

        public string GetManufacturer()
        {
            // Null unless a constructor that takes a manufacturer was used.
            return _xmlDBManufacturer;
        }

        public MANAGED_CTRY_CODE GetCountry()
        {
            return _xmlDBCountry;
        }

        public HangerApplicationType GetHangerApplicationType(Guid hangerId)
        {
            // A missing hanger returns the enum's zero value rather than null.
            HangerGeneral hanger = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hanger, null))
            {
                return hanger.ApplicationType;
            }
            return 0;
        }

        public HangerConditionType GetHangerConditionType(Guid conditionId)
        {
            // Same fallback: the zero value of HangerConditionType when the condition is not
            // found.
            HangerCondition cond = this.FindHangerConditionRecord(conditionId);
            if (!object.Equals(cond, null))
            {
                return cond.ConditionType;
            }

            return 0;
        }

        public string GetConditionExpressionAsString(Guid ConditionExpressionId)
        {
            // Tokens are appended in queue order. For example, Condition A, AND, Condition B gives
            // "A AND B". Any token other than Condition, AND or OR adds nothing, and an unknown
            // expression gives an empty string.
            string result = string.Empty;

            HangerConditionExpression hc = this.FindHangerConditionExpressionRecord(ConditionExpressionId);
            if (hc != null)
            {
                foreach (ConditionExpressionParameter cep in hc.ParameterisedExpression())
                {
                    if (cep.Token == ConditionToken.Condition)
                    {
                        result += this.FindHangerConditionRecord(cep.Id).Name;
                    }
                    else if (cep.Token == ConditionToken.AND)
                    {
                        result += " AND ";
                    }
                    else if (cep.Token == ConditionToken.OR)
                    {
                        result += " OR ";
                    }
                }
            }

            return result;
        }

        internal Queue<ConditionExpressionParameter> GetHangerConditionExpressions(Guid hangerId, int memberIndex, bool supporting)
        {
            // Null is returned when the member or its expression is missing, whereas
            // GetReactionConditionExpression returns an empty queue in that case.
            Queue<ConditionExpressionParameter> cepQueue = null;
            HangerMember hm = this.FindHangerMemberRecord(hangerId, memberIndex, supporting);
            if (hm != null)
            {
                HangerConditionExpression hce = this.FindHangerConditionExpressionRecord(hm.ConditionExpressionId);
                if (hce != null)
                {
                    cepQueue = hce.ParameterisedExpression();
                }
            }
            return cepQueue;
        }

        internal Queue<ConditionExpressionParameter> GetReactionConditionExpression(Guid reactionId)
        {
            // A missing reaction or expression gives an empty queue, never null.
            HangerFixingReaction hfr = this.FindHangerFixingReactionRecord(reactionId);
            if (!object.Equals(hfr, null))
            {
                HangerConditionExpression hce = this.FindHangerConditionExpressionRecord(hfr.ConditionExpressionId);
                if (!object.Equals(hce, null))
                {
                    return hce.ParameterisedExpression();
                }
            }
            return new Queue<ConditionExpressionParameter>();
        }

        internal Queue<Queue<ConditionExpressionParameter>> GetFixingSupportedConditionExpressions(Guid fixingId)
        {
            // One queue is added for each Id in the fixing's supported list. A missing expression
            // adds an empty queue, so positions in the result still line up with the Id list.
            Queue<Queue<ConditionExpressionParameter>> paramExprAll = new Queue<Queue<ConditionExpressionParameter>>();
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                foreach (Guid condId in hf.SupportedConditionExpressionIdList)
                {
                    HangerConditionExpression hce = this.FindHangerConditionExpressionRecord(condId);
                    if (!object.Equals(hce, null))
                    {
                        paramExprAll.Enqueue(hce.ParameterisedExpression());
                    }
                    else
                    {
                        paramExprAll.Enqueue(new Queue<ConditionExpressionParameter>());
                    }
                }
            }
            return paramExprAll;
        }

        internal Queue<Queue<ConditionExpressionParameter>> GetFixingSupportingConditionExpressions(Guid fixingId)
        {
            // Same as the supported version, over the fixing's supporting list, and again with an
            // empty queue for each missing expression.
            Queue<Queue<ConditionExpressionParameter>> paramExprAll = new Queue<Queue<ConditionExpressionParameter>>();
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                foreach (Guid condId in hf.SupportingConditionExpressionIdList)
                {
                    HangerConditionExpression hce = this.FindHangerConditionExpressionRecord(condId);
                    if (!object.Equals(hce, null))
                    {
                        paramExprAll.Enqueue(hce.ParameterisedExpression());
                    }
                    else
                    {
                        paramExprAll.Enqueue(new Queue<ConditionExpressionParameter>());
                    }
                }
            }
            return paramExprAll;
        }

        public List<Guid> GetHangerSupportedMemberIds(Guid hangerId)
        {
            // The Ids are copied into a new list, so changes to the result do not touch the hanger
            // record.
            List<Guid> hangerIdList = new List<Guid>();

            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                foreach (Guid mId in hg.SupportedIdList)
                {
                    hangerIdList.Add(mId);
                }
            }

            return hangerIdList;
        }

        public float GetHangerMetalThickness(Guid hangerId)
        {
            float metalThickness = 0.0f;

            // Only the first supported member is read. The result is 0 when the hanger has no
            // supported members or that member is not in the dictionary.
            List<Guid> supportedMembers = this.GetHangerSupportedMemberIds(hangerId);
            if (supportedMembers.Any())
            {
                HangerMember hm = this.FindHangerMemberRecord(supportedMembers[0]);
                if (!object.Equals(hm, null))
                {
                    metalThickness = hm.MetalThickness;
                }
            }

            return metalThickness;
        }

        public float GetHangerOverallWidth(Guid fixingOrHangerId)
        {
            // The same Guid is tried first as a fixing Id and then as a hanger Id through
            // GetDimension; 0 means no dimension was found.
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.OverallWidth;
            }
            return 0.0f;
        }

        public float GetHangerOverallHeight(Guid fixingOrHangerId)
        {
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.OverallHeight;
            }
            return 0.0f;
        }

        public float GetHangerOverallDepth(Guid fixingOrHangerId)
        {
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.OverallDepth;
            }
            return 0.0f;
        }

        public float GetHangerFlangeWidth(Guid hangerId)
        {
            // Flange width is taken to be the left flange width.
            return GetHangerLeftFlangeWidth(hangerId);
        }

        public float GetHangerLeftFlangeWidth(Guid fixingOrHangerId)
        {
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.LeftFlangeWidth;
            }
            return 0.0f;
        }

        public float GetHangerRightFlangeWidth(Guid fixingOrHangerId)
        {
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.RightFlangeWidth;
            }
            return 0.0f;
        }

        public FlangeType GetHangerLeftFlangeType(Guid fixingOrHangerId)
        {
            // With no dimension, the FlangeType default is returned, which is its zero value.
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.LeftFlangeType;
            }
            return default(FlangeType);
        }

        public FlangeType GetHangerRightFlangeType(Guid fixingOrHangerId)
        {
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.RightFlangeType;
            }
            return default(FlangeType);
        }

        public float GetHangerOriginOffset(Guid fixingOrHangerId)
        {
            HangerDimension hd = GetDimension(fixingOrHangerId);
            if (hd != null)
            {
                return hd.OriginOffset;
            }
            return 0.0f;
        }

        public HangerDimension GetDimension(Guid fixingOrHangerId)
        {
            // Get fixing dimensions, fallback to hanger dimensions
            HangerDimension hd = this.GetFixingDimension(fixingOrHangerId);
            if (hd == null)
                hd = this.GetHangerDimension(fixingOrHangerId);

            return hd;
        }

        public void GetHangerMemberThicknessRange(Guid memberId, out float minimumThickness, out float maximumThickness)
        {
            // Both outputs are 0 when the member is not in the dictionary. The depth, skew and
            // slope range methods below work the same way.
            minimumThickness = 0.0f;
            maximumThickness = 0.0f;
            HangerMember hm = this.FindHangerMemberRecord(memberId);
            if (!object.Equals(hm, null))
            {
                minimumThickness = hm.MinThickness;
                maximumThickness = hm.MaxThickness;
            }
        }

        public void GetHangerMemberDepthRange(Guid memberId, out float minimumDepth, out float maximumDepth)
        {
            minimumDepth = 0.0f;
            maximumDepth = 0.0f;
            HangerMember hm = this.FindHangerMemberRecord(memberId);
            if (!object.Equals(hm, null))
            {
                minimumDepth = hm.MinDepth;
                maximumDepth = hm.MaxDepth;
            }
        }

        public void GetHangerMemberSkewRange(Guid memberId, out float minimumSkew, out float maximumSkew)
        {
            minimumSkew = 0.0f;
            maximumSkew = 0.0f;
            HangerMember hm = this.FindHangerMemberRecord(memberId);
            if (!object.Equals(hm, null))
            {
                minimumSkew = hm.MinSkew;
                maximumSkew = hm.MaxSkew;
            }
        }

        public void GetHangerMemberSlopeRange(Guid memberId, out float minimumSlope, out float maximumSlope)
        {
            minimumSlope = 0.0f;
            maximumSlope = 0.0f;
            HangerMember hm = this.FindHangerMemberRecord(memberId);
            if (!object.Equals(hm, null))
            {
                minimumSlope = hm.MinSlope;
                maximumSlope = hm.MaxSlope;
            }
        }

        public void GetHangerSupportingDepthRange(Guid hangerId, out float minimumDepth, out float maximumDepth)
        {
            // firstMemb makes the first member found set both bounds instead of comparing against
            // the starting 0. For example, ranges 200–300 and 150–250 give 150 and 300, whereas
            // without the flag the minimum would stay 0. With no members both stay 0.
            bool firstMemb = true;
            minimumDepth = 0.0f;
            maximumDepth = 0.0f;
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                foreach (Guid memberId in hg.SupportingIdList)
                {
                    HangerMember hm = this.FindHangerMemberRecord(memberId);
                    if (!object.Equals(hm, null))
                    {
                        if (firstMemb || hm.MinDepth < minimumDepth)
                        {
                            minimumDepth = hm.MinDepth;
                        }
                        if (firstMemb || hm.MaxDepth > maximumDepth)
                        {
                            maximumDepth = hm.MaxDepth;
                        }
                        firstMemb = false;
                    }
                }
            }
        }

        public void GetHangerSupportingSlopeRange(Guid hangerId, out float minimumSlope, out float maximumSlope)
        {
            // Same min/max scan over supporting members. For example, slopes -10 to 5 and -5 to 20
            // give -10 and 20; the flag stops the starting 0 from capping a negative maximum.
            bool firstMemb = true;
            minimumSlope = 0.0f;
            maximumSlope = 0.0f;
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                foreach (Guid memberId in hg.SupportingIdList)
                {
                    HangerMember hm = this.FindHangerMemberRecord(memberId);
                    if (!object.Equals(hm, null))
                    {
                        if (firstMemb || hm.MinSlope < minimumSlope)
                        {
                            minimumSlope = hm.MinSlope;
                        }
                        if (firstMemb || hm.MaxSlope > maximumSlope)
                        {
                            maximumSlope = hm.MaxSlope;
                        }
                        firstMemb = false;
                    }
                }
            }
        }

        public void GetHangerSupportingThicknessRange(Guid hangerId, out float minimumThickness, out float maximumThickness)
        {
            // Same scan for thickness. Members missing from the dictionary are skipped and do not
            // reset the flag.
            bool firstMemb = true;
            minimumThickness = 0.0f;
            maximumThickness = 0.0f;
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                foreach (Guid memberId in hg.SupportingIdList)
                {
                    HangerMember hm = this.FindHangerMemberRecord(memberId);
                    if (!object.Equals(hm, null))
                    {
                        if (firstMemb || hm.MinThickness < minimumThickness)
                        {
                            minimumThickness = hm.MinThickness;
                        }
                        if (firstMemb || hm.MaxThickness > maximumThickness)
                        {
                            maximumThickness = hm.MaxThickness;
                        }
                        firstMemb = false;
                    }
                }
            }
        }

        public void GetFixingDesignValues(Guid fixingId, out float connectorValue, out float connectorHeight, out float connectorLength, out float connectorDistance, out float aWFactor)
        {
            // All five outputs are 0 when the fixing cannot be found.
            connectorValue = 0.0f;
            connectorHeight = 0.0f;
            connectorLength = 0.0f;
            connectorDistance = 0.0f;
            aWFactor = 0.0f;
            HangerFixing hfg = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hfg, null))
            {
                connectorValue = hfg.ConnectorValue;
                connectorHeight = hfg.ConnectorHeight;
                connectorLength = hfg.ConnectorLength;
                connectorDistance = hfg.ConnectorDistance;
                aWFactor = hfg.AwFactor;
            }
        }

        public List<Guid> GetHangerFixingIdList(Guid hangerId)
        {
            // A copy of the fixing Ids, empty for an unknown hanger.
            List<Guid> fixingList = new List<Guid>();

            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                foreach (Guid fId in hg.FixingIdList)
                {
                    fixingList.Add(fId);
                }
            }

            return fixingList;
        }

        public ReactionFilter GetReactionFilter()
        {
            // Unknown is returned when no XmlDataAccess is available for the assembly, for example
            // when the assembly is null.
            ReactionFilter reactionFilter = ReactionFilter.Unknown;
            XmlDataAccess dataAccess = HangerDataCache.GetXmlDataAssemblyDataAccess(this._xmlDataAssembly);
            if (dataAccess != null)
            {
                reactionFilter = dataAccess.GetReactionFilter();
            }

            return reactionFilter;
        }

        public List<Guid> GetReactionIdList(Guid fixingId, TimberGroupInfo timberGroupInfo, float loadDuration, int memberIndex, bool supporting, out List<HangerFixingReaction> interpolatedHangerFixingReactions)
        {
            List<Guid> reactionIdList = new List<Guid>();
            interpolatedHangerFixingReactions = new List<HangerFixingReaction>();
            List<Guid> reactionList = null;
            List<HangerFixingReaction> interpolationList = new List<HangerFixingReaction>();

            HangerFixing fme = this.FindHangerFixingRecord(fixingId);
            if (fme != null)
            {
                // Picks the supporting or supported reaction list; without a fixing record,
                // reactionList stays null and the result is empty.
                if (supporting)
                    reactionList = fme.SupportingReactionIdList;
                else
                    reactionList = fme.SupportedReactionIdList;
            }

            if (reactionList != null)
            {
                // The filter is read once per call and applied to every reaction.
                ReactionFilter reactionFilter = GetReactionFilter();
                foreach (Guid reactionId in reactionList)
                {
                    HangerFixingReaction fr = this.FindHangerFixingReactionRecord(reactionId);
                    if (fr != null)
                    {
                        bool addReaction = false;

                        // Reactions for another member index are neither selected nor used for
                        // interpolation.
                        if (memberIndex == fr.MemberIndex)
                        {
                            addReaction = true;

                            // The timber checks apply only when the filter has the TimberGroup
                            // flag, and in that case a null timberGroupInfo rejects every
                            // reaction.
                            if ((reactionFilter & ReactionFilter.TimberGroup) == ReactionFilter.TimberGroup)
                            {
                                if (timberGroupInfo == null)
                                    addReaction = false;

                                if (addReaction)
                                {
                                    // Rejects when the shared material bits are exactly Timber and
                                    // the wood-group bits do not overlap. For example, both Timber
                                    // with WoodGroup 2 against Value 4 is rejected. When wood
                                    // groups overlap, the reaction is kept whatever its material.
                                    if ((fr.MaterialTypes & timberGroupInfo.MaterialType) == DataMaterialType.Timber && (fr.WoodGroup & timberGroupInfo.Value) == 0)
                                    {
                                        addReaction = false;
                                    }
                                    else if ((fr.WoodGroup & timberGroupInfo.Value) == 0)
                                    {
                                        // With no wood-group overlap and no pure timber match, the
                                        // reaction is kept only if both material types are defined
                                        // and share a bit; an Undefined material on either side
                                        // rejects it.
                                        if (fr.MaterialTypes != DataMaterialType.Undefined && timberGroupInfo.MaterialType != DataMaterialType.Undefined)
                                        {
                                            if ((fr.MaterialTypes & timberGroupInfo.MaterialType) == 0)
                                            {
                                                addReaction = false;
                                            }
                                        }
                                        else
                                            addReaction = false;
                                    }
                                }
                            }

                            if (addReaction)
                            {
                                // The duration check runs when the filter is Unknown or includes
                                // LoadDuration. So under Unknown the timber checks are skipped but
                                // durations must still match.
                                if (reactionFilter == ReactionFilter.Unknown || ((reactionFilter & ReactionFilter.LoadDuration) == ReactionFilter.LoadDuration))
                                {
                                    // A non-zero result from Tolerance.Compare counts as a
                                    // duration mismatch, which rejects the reaction.
                                    if (Tolerance.Compare(fr.LoadDuration, loadDuration) != 0)
                                    {
                                        addReaction = false;
                                    }

                                    // Collect values for interpolation (skip-out on specials (with DOL -1))
                                    if (Tolerance.Compare(fr.LoadDuration, loadDuration) != 0 && fr.LoadDuration > -1.0f)
                                    {
                                        interpolationList.Add(fr);
                                    }
                                }
                            }
                        }

                        if (addReaction)
                        {
                            // The reaction's Id from the fixing list is added, not the Id of the
                            // record found.
                            reactionIdList.Add(reactionId);
                        }
                    }
                }
            }

            // interpolation
            if (!reactionIdList.Any() && interpolationList.Any())
            {
                // no reactions found - interpolate
                interpolationList.Sort((HangerFixingReaction x, HangerFixingReaction y) => x.LoadDuration.CompareTo(y.LoadDuration));
                // CalcInterpolatedReaction relies on the ascending sort above: it treats the first
                // entry as the lowest duration and the last as the highest.
                HangerFixingReaction irec = CalcInterpolatedReaction(loadDuration, interpolationList);
                if (irec != null)
                {
                    // The interpolated reaction is only handed back through the out list; it is
                    // not stored here, and the caller has to register it with
                    // AddInterpolatedReaction to look it up by Id.
                    interpolatedHangerFixingReactions.Add(irec);
                }
            }

            return reactionIdList;
        }

        /// <summary>
        /// Calculates Reaction Interpolation.
        /// </summary>
        /// <param name="dol">Duration of Load</param>
        /// <param name="interpolationList">List of reactions for interpolation</param>
        private static HangerFixingReaction CalcInterpolatedReaction(float dol, List<HangerFixingReaction> interpolationList)
        {
            // Below the lowest duration, values scale linearly from 0 at duration 0. For example,
            // lowest 10 with MaxDownLoad 500 gives 200 at duration 4. Above the highest, the
            // highest record's values are copied. In between, the bracketing pair is interpolated.
            HangerFixingReaction interpolatedReaction = null;

            if (dol < interpolationList[0].LoadDuration)
            {
                // less than lowest value: interpolate between zero and the lowest value
                HangerFixingReaction ilr = interpolationList[0];
                interpolatedReaction = new HangerFixingReaction (
                    dol,
                    Interpolate(0.0f, ilr.LoadDuration, dol, 0.0f, ilr.MaxDownLoad),
                    Interpolate(0.0f, ilr.LoadDuration, dol, 0.0f, ilr.MaxUplift),
                    Interpolate(0.0f, ilr.LoadDuration, dol, 0.0f, ilr.BearingDown),
                    Interpolate(0.0f, ilr.LoadDuration, dol, 0.0f, ilr.BearingUplift),
                    ilr.WoodGroup,
                    ilr.MaterialTypes);
            }
            else if (dol > interpolationList.Last().LoadDuration)
            {
                // greater than highest value: all values at highest value
                HangerFixingReaction ihr = interpolationList.Last();
                // Above the highest duration no extrapolation is done: every value stays at the
                // highest record's value, with the requested duration.
                interpolatedReaction = new HangerFixingReaction (
                    dol,
                    ihr.MaxDownLoad,
                    ihr.MaxUplift,
                    ihr.BearingDown,
                    ihr.BearingUplift,
                    ihr.WoodGroup,
                    ihr.MaterialTypes);
            }
            else if (interpolationList.Count > 1)
            {
                // With a single candidate, dol is always below or above it, so this loop only runs
                // with two or more candidates. It returns null if no pair brackets dol.
                for (int i = 0; i < interpolationList.Count - 1; i++)
                {
                    HangerFixingReaction ilr = interpolationList[i];
                    HangerFixingReaction ihr = interpolationList[i + 1];

                    // find index of the point just after interpolation point
                    if (ilr.LoadDuration <= dol && ihr.LoadDuration >= dol)
                    {
                        // For example, durations 10 and 20 with MaxDownLoad 500 and 800 give 650
                        // at 15. WoodGroup and MaterialTypes are taken from the upper record.
                        interpolatedReaction = new HangerFixingReaction (
                            dol,
                            Interpolate(ilr.LoadDuration, ihr.LoadDuration, dol, ilr.MaxDownLoad, ihr.MaxDownLoad),
                            Interpolate(ilr.LoadDuration, ihr.LoadDuration, dol, ilr.MaxUplift, ihr.MaxUplift),
                            Interpolate(ilr.LoadDuration, ihr.LoadDuration, dol, ilr.BearingDown, ihr.BearingDown),
                            Interpolate(ilr.LoadDuration, ihr.LoadDuration, dol, ilr.BearingUplift, ihr.BearingUplift),
                            ihr.WoodGroup,
                            ihr.MaterialTypes);
                        break;
                    }
                }
            }

            return interpolatedReaction;
        }

        /// <summary>
        /// Linear interpolation.
        /// </summary>
        /// <param name="lwr">x0 i.e. lower lwrVal.</param>
        /// <param name="upr">x1 i.e. upper uprVal.</param>
        /// <param name="med">x that lies somewhere between x0 and x1.</param>
        /// <param name="lwrVal">y0.</param>
        /// <param name="uprVal">y1.</param>
        private static float Interpolate(float lwr, float upr, float med, float lwrVal, float uprVal)
        {
            // Straight-line interpolation: with lwr 10, upr 20, med 15, lwrVal 500 and uprVal 800
            // the result is 500 + 300 × 5 / 10 = 650. Values of med outside the range extrapolate
            // along the same line.
            return lwrVal + (uprVal - lwrVal) * (med - lwr) / (upr - lwr);
        }

        public bool GetFixingConnectorLocation(Guid fixingConnectorId, out Point3D connectorLocation)
        {
            // Only X and Y come from the record; Z keeps whatever a new Point3D holds. The method
            // returns false with that default point when the fixing connector is missing.
            connectorLocation = new Point3D();

            HangerFixingConnector fc = this.FindHangerFixingConnectorRecord(fixingConnectorId);
            if (!object.Equals(fc, null))
            {
                connectorLocation.X = fc.X;
                connectorLocation.Y = fc.Y;
                return true;
            }

            return false;
        }

        public float GetFixingConnectorSupportedValue(Guid fixingConnectorId, Guid reactionId, ReactionDirection rDir)
        {
            // Reads the member connector's SupportedValue through GetFixingConnectorValue.
            return GetFixingConnectorValue(fixingConnectorId, reactionId, false, rDir);
        }

        public float GetFixingConnectorSupportingValue(Guid fixingConnectorId, Guid reactionId, ReactionDirection rDir)
        {
            // Reads the member connector's SupportingValue through GetFixingConnectorValue.
            return GetFixingConnectorValue(fixingConnectorId, reactionId, true, rDir);
        }

        public float GetFixingConnectorValue(Guid fixingConnectorId, Guid reactionId, bool supporting, ReactionDirection rDir)
        {
            // Goes from fixing connector to reaction, then to connector and its member connectors.
            // The first member connector whose title equals the reaction's title for the requested
            // direction gives the value; otherwise 0.
            HangerFixingConnector fc = this.FindHangerFixingConnectorRecord(fixingConnectorId);
            if (!object.Equals(fc, null))
            {
                // Reaction lookup includes registered interpolated reactions, so values can be
                // read for them once they have been added.
                HangerFixingReaction fr = this.FindHangerFixingReactionRecord(reactionId);
                if (!object.Equals(fr, null))
                {
                    HangerConnector hc = this.FindHangerConnectorRecord(fc.ConnectorId);
                    if (!object.Equals(hc, null))
                    {
                        foreach (Guid mcId in hc.MemberConnectorIdList)
                        {
                            HangerMemberConnector mtc = this.FindHangerMemberConnectorRecord(mcId);
                            if (!object.Equals(mtc, null))
                            {
                                if ((rDir == ReactionDirection.UpDown && mtc.Title == fr.MemberUpDownConnectorTitle) ||
                                    (rDir == ReactionDirection.LeftRight && mtc.Title == fr.MemberLeftRightConnectorTitle) ||
                                    (rDir == ReactionDirection.FrontBack && mtc.Title == fr.MemberFrontBackConnectorTitle))
                                {
                                    if (supporting)
                                    {
                                        return mtc.SupportingValue;
                                    }
                                    else
                                    {
                                        return mtc.SupportedValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return 0.0f;
        }

        public bool FixingConnectorRemovable(Guid fixingConnectorId)
        {
            // False when the fixing connector cannot be found.
            HangerFixingConnector fc = this.FindHangerFixingConnectorRecord(fixingConnectorId);
            if (!object.Equals(fc, null))
            {
                return fc.RemovableConnector;
            }

            return false;
        }

        public bool FixingConnectorSlanted(Guid fixingConnectorId)
        {
            // Slanted comes from the linked connector's application type, not from the fixing
            // connector record; it is false if either record is missing.
            HangerFixingConnector fc = this.FindHangerFixingConnectorRecord(fixingConnectorId);
            if (!object.Equals(fc, null))
            {
                HangerConnector hc = this.FindHangerConnectorRecord(fc.ConnectorId);
                if (!object.Equals(hc, null))
                {
                    return (hc.ApplicationType == ConnectorApplicationType.Slanted);
                }
            }

            return false;
        }

        public void GetFixingConnectorDistances(Guid fixingConnectorId, out float endDist, out float edgeDist)
        {
            // The distances come from the linked connector record, and both stay 0 when either
            // record is missing.
            endDist = 0.0f;
            edgeDist = 0.0f;
            HangerFixingConnector fc = this.FindHangerFixingConnectorRecord(fixingConnectorId);
            if (!object.Equals(fc, null))
            {
                HangerConnector hc = this.FindHangerConnectorRecord(fc.ConnectorId);
                if (!object.Equals(hc, null))
                {
                    endDist = hc.EndDistance;
                    edgeDist = hc.EdgeDistance;
                }
            }
        }

        public float GetFixingMaximumDeflection(Guid fixingId)
        {
            // Returns the fixing's MaxDeflectionX, or 0 for an unknown fixing.
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                return hf.MaxDeflectionX;
            }

            return 0.0f;
        }

        public float GetFixingWidthTolerance(Guid fixingId)
        {
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                return hf.WidthTolerance;
            }

            return 0.0f;
        }

        public float GetFixingMinimumDepthAbove(Guid fixingId)
        {
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                return hf.MinDepthAbove;
            }

            return 0.0f;
        }

        public DataMaterialType GetFixingSupportingWallType(Guid fixingId)
        {
            // Undefined is returned when the fixing is missing; the two construct-type getters
            // below do the same.
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                return hf.AllowedWallMaterial;
            }

            return DataMaterialType.Undefined;
        }

        public DataMaterialType GetFixingSupportingConstructType(Guid fixingId)
        {
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                return hf.AllowedSupportingMaterials;
            }

            return DataMaterialType.Undefined;
        }

        public DataMaterialType GetFixingSupportedConstructType(Guid fixingId)
        {
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                return hf.AllowedSupportedMaterials;
            }

            return DataMaterialType.Undefined;
        }

        public List<Guid> GetFixingSupportedConnectors(Guid fixingId)
        {
            // A copy of the supported connector Ids, empty for an unknown fixing.
            List<Guid> fixingSupportedList = new List<Guid>();

            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                foreach (Guid sId in hf.SupportedConnectorIdList)
                {
                    fixingSupportedList.Add(sId);
                }
            }

            return fixingSupportedList;
        }

        public List<Guid> GetFixingSupportingConnectors(Guid fixingId)
        {
            // A copy of the supporting connector Ids, empty for an unknown fixing.
            List<Guid> fixingSupportingList = new List<Guid>();

            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                foreach (Guid sId in hf.SupportingConnectorIdList)
                {
                    fixingSupportingList.Add(sId);
                }
            }

            return fixingSupportingList;
        }

        public int GetReactionTimberGroup(Guid reactionId)
        {
            // 0 when the reaction cannot be found, in either the interpolated set or the
            // dictionary.
            HangerFixingReaction hfr = this.FindHangerFixingReactionRecord(reactionId);
            if (!object.Equals(hfr, null))
            {
                return hfr.WoodGroup;
            }

            return 0;
        }

        public bool GetHangerGeneralDetails(Guid hangerId, ref string hangerName, ref string hangerDescription, ref string imageFileName, ref bool isFastenerOnly, ref bool isSpecifiedByOthers)
        {
            // When the hanger is missing, false is returned and every ref argument keeps the value
            // the caller passed in.
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                hangerName = hg.Title;
                hangerDescription = hg.Description;
                imageFileName = hg.BitmapName;
                isFastenerOnly = hg.IsFastenerOnly;
                isSpecifiedByOthers = hg.IsSpecifiedByOthers;
                return true;
            }
            return false;
        }

        public string GetFirstHangerName()
        {
            string hangerName = string.Empty;
            // An empty string is returned when no hangers were read.
            if (_hangerNameLookup.Count > 0)
            {
                // Dictionary order is not guaranteed; this loop takes the first enumerated name.
                foreach (Guid id in _hangerNameLookup.Keys)
                {
                    hangerName = _hangerNameLookup[id];
                    break;
                }
            }
            return hangerName;
        }

        public string GetHangerName(Guid hangerId)
        {
            // Reads the title lookup filled by ReadExtraData, not the record itself; an empty
            // string means the Id is unknown.
            string hangerName = string.Empty;
            if (_hangerNameLookup.ContainsKey(hangerId))
            {
                hangerName = _hangerNameLookup[hangerId];
            }
            return hangerName;
        }

        public string GetHangerBitmapFile(Guid hangerId)
        {
            string hangerBitmap = string.Empty;
            // An empty string is returned for an unknown hanger.
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (!object.Equals(hg, null))
            {
                hangerBitmap = hg.BitmapName;
            }
            return hangerBitmap;
        }

        public string GetFixingTitle(Guid fixingId)
        {
            // An empty string is returned for an unknown fixing.
            string fixingTitle = string.Empty;
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (hf != null)
            {
                fixingTitle = hf.Title;
            }
            return fixingTitle;
        }

        public List<HangerGroup> GetGroupTypeList()
        {
            // Queries the database directly on every call instead of the dictionary.
            return XmlDatabaseObject.Query<HangerGroup>(_xmlDB, "*");
        }

        public List<HangerSupplier> GetSupplierList()
        {
            // Also a direct database query, so it is not affected by what the dictionary holds.
            return XmlDatabaseObject.Query<HangerSupplier>(_xmlDB, "*");
        }

        public List<HangerConnector> GetFastenerList()
        {
            // Built from the dictionary, so it includes connectors that were imported or later
            // cached by FindHangerConnectorRecord.
            List<HangerConnector> connectorList = new List<HangerConnector>();
            foreach (Guid id in _dataDictionary.Keys)
            {
                if (_dataDictionary[id] is HangerConnector)
                {
                    HangerConnector connector = _dataDictionary[id] as HangerConnector;
                    connectorList.Add(connector);
                }
            }
            return connectorList;
        }

        public List<HangerGeneral> GetHangerList()
        {
            // One entry per distinct title: hangers that share a title show up once, and empty
            // titles are skipped.
            List<HangerGeneral> hangerList = new List<HangerGeneral>();
            foreach (string hangerName in _hangerIdLookup.Keys)
            {
                if (!string.IsNullOrEmpty(hangerName))
                {
                    HangerGeneral hangerGeneral = this.FindHangerGeneralRecord(_hangerIdLookup[hangerName]);
                    if (hangerGeneral != null)
                    {
                        hangerList.Add(hangerGeneral);
                    }
                }
            }
            return hangerList;
        }

        public bool GetFixingDescription(Guid fixingId, ref string fixingDescription, ref string fixingTitle, ref string fixingMessage, ref int fixingIndex)
        {
            // When the fixing is missing, false is returned and the ref arguments are left
            // unchanged.
            HangerFixing hf = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(hf, null))
            {
                fixingDescription = hf.Description;
                fixingTitle = hf.Title;
                fixingMessage = hf.Message;
                fixingIndex = hf.FixingIndex;
                return true;
            }

            return false;
        }

        public bool GetFixingConnectorDescription(Guid connectorId, ref string connectorDescription, ref int connectorQty, ref HangerConnectionSide hangerConnectionSide)
        {
            // Quantity and side are written as soon as the fixing connector is found, even if the
            // connector record is then missing and the method returns false.
            HangerFixingConnector hangerFixingConnector = this.FindHangerFixingConnectorRecord(connectorId);
            if (!object.Equals(hangerFixingConnector, null))
            {
                connectorQty = hangerFixingConnector.ConnectorQty;
                hangerConnectionSide = hangerFixingConnector.HangerConnectionSide;
                HangerConnector hc = this.FindHangerConnectorRecord(hangerFixingConnector.ConnectorId);
                if (!object.Equals(hc, null))
                {
                    connectorDescription = hc.Description;
                    return true;
                }
            }
            return false;
        }

        public int GetFixingBracketQty(Guid fixingId)
        {
            // 0 brackets for an unknown fixing.
            HangerFixing fr = this.FindHangerFixingRecord(fixingId);
            if (!object.Equals(fr, null))
            {
                return fr.BracketQty;
            }

            return 0;
        }

        public Guid GetHangerSupplier(Guid hangerId)
        {
            // Guid.Empty is returned for an unknown hanger.
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (hg != null)
            {
                return hg.SupplierId;
            }
            return Guid.Empty;
        }

        public Guid GetHangerConnectionGroup(Guid hangerId)
        {
            // Guid.Empty is returned for an unknown hanger.
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (hg != null)
            {
                return hg.GroupId;
            }
            return Guid.Empty;
        }

        public bool FindAllSuppliers(out List<Guid> supplierList)
        {
            // The out list is always assigned, and the return value says whether it has any
            // entries.
            List<Guid> supplierNames = new List<Guid>();
            List<HangerSupplier> suppliers = XmlDatabaseObject.Query<HangerSupplier>(_xmlDB, "*");
            foreach (HangerSupplier supplier in suppliers)
            {
                supplierNames.Add(supplier.Id);
            }

            supplierList = supplierNames;
            return (supplierNames.Count > 0);
        }

        public string GetSupplierDescription(Guid supplierId)
        {
            // Empty when the supplier is unknown or its description is empty.
            string supplierDescription = string.Empty;

            HangerSupplier hs = this.FindHangerSupplierRecord(supplierId);
            if (hs != null)
            {
                if (hs.Description.Length > 0)
                {
                    supplierDescription = hs.Description;
                }
            }

            return supplierDescription;
        }

        public string GetSupplierTitle(Guid supplierId)
        {
            // Empty when the supplier is unknown or its title is empty.
            string supplierTitle = string.Empty;
            HangerSupplier hs = this.FindHangerSupplierRecord(supplierId);
            if (hs != null)
            {
                if (hs.Title.Length > 0)
                {
                   supplierTitle= hs.Title;
                }
            }

            return supplierTitle;
        }

        public bool FindAllConnectionGroups(out List<Guid> groupList)
        {
            // Same shape as FindAllSuppliers, over HangerGroup records queried directly from the
            // database.
            List<Guid> groupNames = new List<Guid>();
            List<HangerGroup> groups = XmlDatabaseObject.Query<HangerGroup>(_xmlDB, "*");
            foreach (HangerGroup group in groups)
            {
                groupNames.Add(group.Id);
            }

            groupList = groupNames;
            return (groupNames.Count > 0);
        }

        public string GetConnectionGroupDescription(Guid groupId)
        {
            // Empty when the group is unknown or its description is empty.
            HangerGroup hg = this.FindHangerGroupRecord(groupId);
            if (hg != null)
            {
                if (hg.Description.Length > 0)
                {
                    return hg.Description;
                }
            }

            return string.Empty;
        }

        public float GetHangerCost(Guid hangerId)
        {
            // Cost is set by ReadExtraData when the delegate returns true; an unknown hanger gives
            // 0.
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (hg != null)
            {
                return hg.Cost;
            }
            return 0.0f;
        }

        public float GetHangerSell(Guid hangerId)
        {
            // Sell is set in the same way as Cost; an unknown hanger gives 0.
            HangerGeneral hg = this.FindHangerGeneralRecord(hangerId);
            if (hg != null)
            {
                return hg.Sell;
            }
            return 0.0f;
        }

        public bool GetHangerStocked(Guid hangerId, IMaterial material = null)
        {
            // 1a) If a material instance was passed in (that's NOT a flag in  the XML - so this goes through first), 
            //     then check the material cache for the cached in Stocked flag into MaterialStandard
            // 1b) If there's no material (and it's a flag in the XML) or no Mtl_xref value in the cache, 
            //		then get value from the Hanger XML
            bool? materialInStock = null;
            // The material cache is only consulted when materials can be accessed; otherwise the
            // XML flag decides.
            if (SuiteApiHelper.CanAccessMaterials)
            {
                if (material != null)
                    materialInStock = HangerDataCache.GetIsInStockMaterialFlag(material);

                if (!materialInStock.HasValue && hangerId != Guid.Empty)   // Set to look for a null hanger Id option
                    materialInStock = HangerDataCache.GetIsInStockMaterialFlag(hangerId);
            }

            // 2) Default to hanger Xml if nothing has been set
            if (!materialInStock.HasValue)
            {
                HangerGeneral hg = FindHangerGeneralRecord(hangerId);
                if (hg != null)
                {
                    materialInStock = hg.InStock;
                }
            }

            // False when no source gave a value, for example an unknown hanger Id with no cached
            // material flag.
            return materialInStock.GetValueOrDefault(false);
        }

        public Guid GetHangerId(string hangerName)
        {
            // The title must match exactly: the dictionary uses the default ordinal,
            // case-sensitive string comparison.
            Guid hangerId = Guid.Empty;
            if (!string.IsNullOrEmpty(hangerName) && _hangerIdLookup.ContainsKey(hangerName))
            {
                hangerId = _hangerIdLookup[hangerName];
            }
            return hangerId;
        }

        public Guid GetFixingId(string hangerName, string fixingName)
        {
            // Searches only the named hanger's fixings. The first one whose title equals
            // fixingName, with a case-sensitive comparison, is returned; SplitConnectorName uses
            // this to validate a split.
            Guid fixingId = Guid.Empty;

            Guid hangerId = GetHangerId(hangerName);
            if (hangerId != Guid.Empty)
            {
                List<Guid> fixingIdList = GetHangerFixingIdList(hangerId);
                foreach (Guid id in fixingIdList)
                {
                    HangerFixing def = FindHangerFixingRecord(id);
                    if (def != null && def.Title.Equals(fixingName))
                    {
                        return id;
                    }
                }
            }

            return fixingId;
        }

        public Guid GetHangerGroupId(int hangerGroupNumId)
        {
            // A negative number always gives Guid.Empty. Otherwise the first group in dictionary
            // order whose NumID matches is returned.
            Guid hangerGroupId = Guid.Empty;
            if (hangerGroupNumId >= 0)
            {
                List<HangerGroup> allGroups = GetAllRecords<HangerGroup>();
                foreach (HangerGroup data in allGroups)
                {
                    if (data.NumID == hangerGroupNumId)
                    {
                        hangerGroupId = data.Id;
                        break;
                    }
                }
            }

            return hangerGroupId;
        }

        public Guid GetXmlDatabaseId<T>(string legacyId) where T : XmlDatabaseObject
        {
            // Returns the first record of type T whose LegacyId() equals the string, or Guid.Empty
            // for an empty string or no match.
            Guid id = Guid.Empty;
            if (!string.IsNullOrEmpty(legacyId))
            {
                List<T> objects = GetAllRecords<T>();
                foreach (T record in objects)
                {
                    XmlDatabaseObject xmldbObject = record as XmlDatabaseObject;
                    if ((xmldbObject as T).LegacyId() == legacyId)
                    {
                        id = xmldbObject.Id;
                        break;
                    }
                }
            }

            return id;
        }

        public Guid GetXmlDatabaseId<T>(XmlDatabaseObject xmlDatabaseObject) where T : XmlDatabaseObject
        {
            // Matches by DataEquals instead of by Id, so a record with equal data but a different
            // Id is found.
            Guid id = Guid.Empty;
            if (xmlDatabaseObject != null)
            {
                List<T> objects = GetAllRecords<T>();
                foreach (T record in objects)
                {
                    XmlDatabaseObject xmldbObject = record as XmlDatabaseObject;
                    if (xmldbObject.DataEquals(xmlDatabaseObject))
                    {
                        id = xmldbObject.Id;
                        break;
                    }
                }
            }

            return id;
        }

        public Guid GetAdditionalHangerId(AdditionalHanger additionalHanger, Guid hangerId, Guid fixingId)
        {
            // The fixing must belong to the hanger. The stored additional hanger is matched on
            // both HangerID and FixingID, and its own Id is returned, or Guid.Empty if none
            // matches.
            if (additionalHanger != null)
            {
                HangerGeneral hg = FindHangerGeneralRecord(hangerId);
                if (hg != null)
                {
                    foreach (Guid fId in hg.FixingIdList)
                    {
                        if (fId == fixingId)
                        {
                            HangerFixing hf = FindHangerFixingRecord(fId);
                            if (hf != null)
                            {
                                if (hf.AdditionalHangers != null)
                                {
                                    foreach (AdditionalHanger ah in hf.AdditionalHangers)
                                    {
                                        if (ah.HangerID == additionalHanger.HangerID && ah.FixingID == additionalHanger.FixingID)
                                        {
                                            return ah.Id;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return Guid.Empty;
        }

        private Stream GetXmlDataResourceStream(System.Reflection.Assembly xmlDataAssembly, MANAGED_CTRY_CODE country, string manufacturer)
        {
            // Null when the assembly has no XmlDataAccess or it returns no stream for this country
            // and manufacturer.
            Stream xmlStream = null;
            XmlDataAccess dataAccess = HangerDataCache.GetXmlDataAssemblyDataAccess(xmlDataAssembly);
            if (dataAccess != null)
            {
                xmlStream = dataAccess.GetResourceStream(country, manufacturer);
            }
            return xmlStream;
        }

        private void ShowIfError()
        {
            // MessageBox.Show is modal, so the constructor that calls this waits until the user
            // closes the dialog.
            if (!string.IsNullOrEmpty(_errorTitle) && !string.IsNullOrEmpty(_errorMessage))
            {
                MessageBox.Show(_errorMessage, _errorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetError(string errorTitle, string errorMessage)
        {
            // The first recorded error is kept; later calls are ignored while both title and
            // message are set.
            if (string.IsNullOrEmpty(_errorTitle) || string.IsNullOrEmpty(_errorMessage))
            {
                _errorTitle = errorTitle;
                _errorMessage = errorMessage;
            }
        }

        public XmlDatabaseCore GetXmlDB()
        {
            // The database in use, possibly shared through the cache with other instances.
            return _xmlDB;
        }

        public int GetHangerCount()
        {
            // Counts distinct hanger Ids, so it can be higher than the number of entries
            // GetHangerList returns when titles repeat.
            return _hangerNameLookup.Count;
        }

        public System.Reflection.Assembly GetXmlDataAssembly()
        {
            return _xmlDataAssembly;
        }

        public bool IsValidDatabase()
        {
            // Same result as IsInitialised.
            return IsInitialised();
        }

        public XmlDataAccess GetDataAccess()
        {
            // Looked up again from the cache on every call, using the current assembly.
            return HangerDataCache.GetXmlDataAssemblyDataAccess(_xmlDataAssembly);
        }

        /// <summary>
        /// Retrieves the <see cref="HangerDimension" /> for for the given <see cref="HangerFixing"/>. 
        /// If none was found, and the Obsolete HangerDimension info has been populated, 
        /// then a new HangerDimension object (but not loaded into the XmlDb database) is returned.
        /// </summary>
        /// <param name="fixingId">HangerFixing unique identifier.</param>
        /// <returns>
        /// HangerDimension of the hanger fixing. If none was found, and the Obsolete HangerDimension info has been populated,
        /// then a new HangerDimension object (but not loaded into the XmlDb database) is returned.
        /// </returns>
        private HangerDimension GetFixingDimension(Guid fixingId)
        {
            HangerDimension dim = null;
            if (fixingId != Guid.Empty)
            {
                HangerFixing hangerFixing = this.FindHangerFixingRecord(fixingId);
                if (hangerFixing != null)
                {
                    // An empty dimension Id skips the lookup and goes straight to the fixing's
                    // obsolete dimension data.
                    if (hangerFixing.FixingDimensionId != Guid.Empty)
                        dim = this.FindHangerDimensionRecord(hangerFixing.FixingDimensionId);

                    if (dim == null)
                    {
                        dim = hangerFixing.GetObsoleteFixingDimension();
                    }
                }
            }

            return dim;
        }

        /// <summary>
        /// Retrieves the <see cref="HangerDimension" /> associated with the given <see cref="HangerGeneral"/>.
        /// </summary>
        /// <param name="hangerId">HangerGeneral unique identifier.</param>
        /// <returns>HangerDimension of the hanger section.</returns>
        private HangerDimension GetHangerDimension(Guid hangerId)
        {
            HangerDimension dim = null;
            if (hangerId != Guid.Empty)
            {
                // A missing hanger, or a hanger with an empty DimensionId, gives null because
                // FindHangerDimensionRecord returns null for Guid.Empty.
                HangerGeneral hangerGeneral = this.FindHangerGeneralRecord(hangerId);
                if (hangerGeneral != null)
                    dim = this.FindHangerDimensionRecord(hangerGeneral.DimensionId);
            }

            return dim;
        }
        #endregion
    }
}
