/*
 * Checks connectors from a hanger data source against an engineered connection and builds design
 * records showing which fixings pass and why others fail. The public DesignHanger overloads,
 * DesignAllHangersOrTieDowns and DesignAgainstAllHangersOrTieDowns first store the connection,
 * options and data manager in fields. They then sort the constructs on skew, build
 * ConnectionAttributeData, and run candidates through DesignAHanger or the manufacturer loop. A
 * candidate's HangerAttributeData comes from CreateHangerAttributes and goes to
 * ConnectorSuitsConnection for connector-level checks, then to SuitableHangerFixing, which turns
 * each fixing into a FixingDesignRecord after FixingSuitsConnection. Failure reasons collect in
 * DesignFailureLog objects, and LogAllFailureReasons makes most checks keep going instead of
 * returning early. Because this state lives in instance fields, each entry point must finish its
 * setup before the checks run, and calls on one instance overwrite each other's state.
 */
namespace LormeNix.ConnectionDesign.Engine
  {
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using LormeNix.ConnectionDesign.Data;
  using LormeNix.ConnectionDesign.Interfaces;
  using LormeNix.ConnectionDesign.Objects;
  using LormeNix.ConnectionDesign.XmlDatabase;
  using LormeNix.Geometry;
  using LormeNix.Geometry.Utilities;
  using LormeNix.MaterialManagement.BusinessInterfaces;
  using LormeNix.Pieces;
  using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

  /// <summary>
  /// Holds the state for one design run in the fields below; the public entry points fill them, and
  /// the private checks read them through the properties or directly.
  /// </summary>
  internal class HangerDesignEngine
    {
    #region Fields

    /// <summary>
    /// Sentinel compared against (int)country. DesignHangers and the private
    /// DesignAllHangersOrTieDowns keep Options.Country when given it, and
    /// SetOptionsCountryAndSortConstructsOnSkew uses it to mean that neither the database nor the
    /// options supplied a country.
    /// </summary>
    private const int InvalidCountryCode = -1;
    /// <summary>
    /// Fallback SupportingWallType that CreateFixingAttributes gives a fixing whose
    /// AllowedWallMaterial is Undefined; SuitableSupportingWallOrNailerSupportType tests it with a
    /// bitwise and against the connection's NailerAndSupportTypes.
    /// </summary>
    private const DataMaterialType DefaultSupportingWallTypes = (DataMaterialType)767;

    /// <summary>
    /// Data manager that the record lookups go through. InitDesign sets it to null, and the
    /// material and manufacturer paths replace it per candidate or per manufacturer, so Database is
    /// usable only after one of them has assigned it.
    /// </summary>
    private HangerDataManager _database;
    /// <summary>
    /// Connection under design. The entry points re-sort its construct collections on skew, and the
    /// geometry checks match hanger member records to constructs by their index in that order.
    /// </summary>
    private EngineeredConnection _connection;
    private HangerDesignOptions _options;
    /// <summary>
    /// Rebuilt by CreateConnectionAttributes at the start of each design entry point.
    /// CreateHangerAttributes, the application checks and the wall checks read it, so it must exist
    /// before hanger attributes are made.
    /// </summary>
    private ConnectionAttributeData _connectionAttributes;
    private ConnectionDesignOptions _connectionDesignOptions;
    /// <summary>
    /// Created once per engine; each FixingReactionChecks call is given the connection, database,
    /// options and attributes.
    /// </summary>
    private readonly ReactionHandler _reactionHandler;
    /// <summary>
    /// Runs the fastener interference check near the end of FixingSuitsConnection.
    /// </summary>
    private readonly HangerFastenerInterference _fastenerInterference;
    #endregion Fields

    #region Properties

    internal HangerDataManager Database
      {
      get { return _database; }
      }

    internal EngineeredConnection Connection
      {
      get { return _connection; }
      }

    internal HangerDesignOptions Options
      {
      get { return _options; }
      }

    internal ConnectionAttributeData ConnectionAttributes
      {
      get { return _connectionAttributes; }
      set { _connectionAttributes = value; }
      }

    internal ConnectionDesignOptions ConnectionDesignOptions
      {
      get { return _connectionDesignOptions; }
      set { _connectionDesignOptions = value; }
      }

    internal ReactionHandler ReactionHandler
      {
      get { return _reactionHandler; }
      }
    #endregion Properties
    #region Construction


    /// <summary>
    /// Leaves the design state null, so a DesignHanger, DesignAllHangersOrTieDowns or
    /// GetAllConnectors call must run before any check or property use that needs it.
    /// </summary>
    public HangerDesignEngine()
      {
      _database = null;
      _connection = null;
      _options = null;
      _connectionAttributes = null;
      _connectionDesignOptions = null;
      _reactionHandler = new ReactionHandler();
      _fastenerInterference = new HangerFastenerInterference();
      }

    /// <summary>
    /// Takes the connection, options, connection attributes and design options from designEngine
    /// through its properties and pairs them with a different data manager; the reaction and
    /// interference helpers are new ones, not taken from designEngine.
    /// </summary>
    public HangerDesignEngine(HangerDesignEngine designEngine, HangerDataManager database)
      {
      _database = database;
      _connection = designEngine.Connection;
      _options = designEngine.Options;
      _connectionAttributes = designEngine.ConnectionAttributes;
      _connectionDesignOptions = designEngine.ConnectionDesignOptions;
      _reactionHandler = new ReactionHandler();
      _fastenerInterference = new HangerFastenerInterference();
      }
    #endregion Construction
    #region Methods

    /// <summary>
    /// Checks if a hanger is compatible with a defined connection.
    /// </summary>
    /// <param name="database"> xml database connection.</param>
    /// <param name="xmlHangerName">Name of the hanger to design with, in the xml datbase.</param>
    /// <param name="connection">Connection to design against.</param>
    /// <param name="options">Options considered in designing.</param>
    /// <param name="hangerDesignRecord">returns the design record for the name provided if any.</param>
    /// <returns>true if design Passed.</returns>
    public bool DesignHanger(HangerDataManager database, string xmlHangerName, EngineeredConnection connection, HangerDesignOptions options, out HangerDesignRecord hangerDesignRecord)
      {
      // The name is turned into an id here, and the Guid overload makes its own argument checks.
      // Whatever id GetHangerId returns, Guid.Empty included, is passed on, because that overload
      // does not test for it.
      if (database == null)
        throw (new ArgumentNullException("database"));
      var hangerId = database.GetHangerId(xmlHangerName);
      return (DesignHanger(database, hangerId, connection, options, out hangerDesignRecord));
      }

    /// <summary>
    /// Checks if a hanger is compatible with a defined connection.
    /// </summary>
    /// <param name="database">xml database connection.</param>
    /// <param name="xmlHangerId">Name of the hanger to design with, in the xml datbase.</param>
    /// <param name="connection">Connection to design against.</param>
    /// <param name="options">Options considered in designing.</param>
    /// <param name="hangerDesignRecord">returns the design record for the ID provided if any.</param>
    /// <returns>true if design Passed.</returns>
    public bool DesignHanger(HangerDataManager database, Guid xmlHangerId, EngineeredConnection connection, HangerDesignOptions options, out HangerDesignRecord hangerDesignRecord)
      {
      if (database == null)
        throw (new ArgumentNullException("database"));
      if (connection == null)
        throw (new ArgumentNullException("connection"));
      if (options == null)
        throw (new ArgumentNullException("options"));
      // The fields are set before the next call because SetOptionsCountryAndSortConstructsOnSkew
      // reads Options.Country through the property, and CreateConnectionAttributes reads
      // Connection and Options.
      _connection = connection;
      _options = options;
      _database = database;
      // Passing the database lets an Options.Country still equal to InvalidCountryCode be filled
      // from database.GetCountry() before the sort method is chosen for that country.
      SetOptionsCountryAndSortConstructsOnSkew(_connection.SupportedConstructs, options, database);
      CreateConnectionAttributes();
      var fixingRecords = new FixingRecordCollection();
      // Comes after CreateConnectionAttributes because CreateHangerAttributes hands
      // _connectionAttributes to DesignOptionsHandler.SetHangerAttributesUsage.
      var hangerAttributes = this.CreateHangerAttributes(xmlHangerId, null);
      // HangerSuitsConnection passes Guid.Empty as the fixing id, so every fixing listed for the
      // hanger is designed and recorded in fixingRecords.
      var bRet = HangerSuitsConnection(hangerAttributes, fixingRecords);
      // The record is built whether or not the design passed, so the caller gets the fixing
      // records and their failure logs through the out value in both cases.
      ConnectionDesignHelper.CreateDefaultDesignRecord(this.Database, this.Connection, this.ConnectionAttributes, hangerAttributes, fixingRecords, out hangerDesignRecord);
      return (bRet);
      }

    /// <summary>
    /// Design a hanger for a given list of hanger ID's (Xml Design)
    /// </summary>
    /// <param name="database">The hanger database.</param>
    /// <param name="xmlHangerInventory">The xml hanger inventory to search through.</param>
    /// <param name="connection">The connection to design.</param>
    /// <param name="options">The options used for designing.</param>
    /// <param name="hangerDesignRecords">The out design records.</param>
    /// <returns>true if a suitable hanger is found.</returns>
    public bool DesignHanger(HangerDataManager database, List<Guid> xmlHangerInventory, EngineeredConnection connection, HangerDesignOptions options, out HangerRecordCollection hangerDesignRecords)
      {
      // Ids are turned into names, and the name-list overload is run with no connection design
      // options, so this behaves exactly as a name-based design.
      var xmlHangerNameList = ConnectionDesignHelper.GetInventoryNameList(xmlHangerInventory, database);
      return this.DesignHanger(database, xmlHangerNameList, connection, options, null, out hangerDesignRecords);
      }

    /// <summary>
    /// Design a hanger for a given list of hanger names (Xml Design)
    /// </summary>
    /// <param name="database">The hanger database.</param>
    /// <param name="xmlHangerInventory">The xml hanger inventory to search through.</param>
    /// <param name="connection">The connection to design.</param>
    /// <param name="options">The options used for designing.</param>
    /// <param name="hangerDesignRecords">The out design records.</param>
    /// <returns>true if a suitable hanger is found.</returns>
    public bool DesignHanger(HangerDataManager database, List<string> xmlHangerInventory, EngineeredConnection connection, HangerDesignOptions options, out HangerRecordCollection hangerDesignRecords)
      {
      // Same as the six-argument overload with connectionDesignOptions left null.
      return this.DesignHanger(database, xmlHangerInventory, connection, options, null, out hangerDesignRecords);
      }

    /// <summary>
    /// Design a hanger for a given list of hanger names (Xml Design)
    /// </summary>
    /// <param name="database">The hanger database.</param>
    /// <param name="xmlInventory">The xml hanger inventory to search through.</param>
    /// <param name="connection">The connection to design.</param>
    /// <param name="options">The options used for designing.</param>
    /// <param name="hangerDesignRecords">The out design records.</param>
    /// <returns>true if a suitable hanger is found.</returns>
    public bool DesignHanger(HangerDataManager database, List<string> xmlInventory, EngineeredConnection connection, HangerDesignOptions options, ConnectionDesignOptions connectionDesignOptions, out HangerRecordCollection hangerDesignRecords)
      {
      // Designs hangers by name in two passes: first the preferred names for the standard
      // connection, then the whole inventory in its own order, stopping once
      // DesignQuantityRequired designs have passed. A DesignQuantityRequired of zero or less is
      // never matched by ==, so in that case every name is designed.
      if (database == null)
        throw (new ArgumentNullException("database"));
      if (xmlInventory == null)
        throw (new ArgumentNullException("xmlInventory"));
      if (connection == null)
        throw (new ArgumentNullException("connection"));
      if (options == null)
        throw (new ArgumentNullException("options"));
      // Fields first, for the same ordering reason as in the Guid overload: the country and
      // attribute setup read them through the properties.
      _connection = connection;
      _options = options;
      _database = database;
      _connectionDesignOptions = connectionDesignOptions;
      SetOptionsCountryAndSortConstructsOnSkew(_connection.SupportedConstructs, options, database);
      CreateConnectionAttributes();
      hangerDesignRecords = new HangerRecordCollection();
      // The preference needs to be only hangers in the standard connection.
      int passCount = 0;
      var returnValue = false;
      // Records from the preferred pass keyed by hanger name: passes, plus failures when
      // ReportFailures is set. The inventory pass reuses them, so no name is designed twice.
      var failureRecordList = new Dictionary<string, HangerDesignRecord>();
      // Empty when the connection attributes have no standard connection, and the preferred pass
      // is then skipped.
      List<string> prefList = GetPreferredHangerNames(xmlInventory);
      // Preferred names that passed; the inventory pass uses it to tell a cached pass from a
      // cached failure.
      var namesProcessed = new List<string>();
      if (prefList != null && prefList.Count > 0)
        {
        foreach (var xmlHangerName in prefList)
          {
          HangerDesignRecord hangerDesignRecord = null;
          // DesignAHanger looks the name up in Database, which was set just above.
          if (this.DesignAHanger(xmlHangerName, this.Options.Country, out hangerDesignRecord))
            {
            passCount++;
            namesProcessed.Add(xmlHangerName);
            var cachekey = xmlHangerName;
            // A name listed twice among the preferred names keeps its first record.
            if (!failureRecordList.ContainsKey(cachekey))
              failureRecordList.Add(cachekey, hangerDesignRecord);
            // Reaching the quantity in the preferred pass returns the cached records, any reported
            // failures included, and skips the inventory pass. Example: with quantity 1, if the
            // first preferred name passes, passCount becomes 1, the loop breaks and the result
            // holds that one record.
            if (passCount == this.Options.DesignQuantityRequired)
              {
              returnValue = true;
              hangerDesignRecords.AddRange(failureRecordList.Values);
              break;
              }
            }
          else
            if (this.Options.ReportFailures)
              failureRecordList.Add(xmlHangerName, hangerDesignRecord);
          }
        }

      // Preferred names come up again here in inventory order and take their cached records
      // instead of a new design.
      if (!returnValue)
        {
        foreach (var xmlHangerName in xmlInventory)
          {
          var designPassed = false;
          HangerDesignRecord hangerDesignRecord = null;
          // Trace with quantity 2: preferred A passes, making the count 1. The inventory is A then
          // B. A is cached as passed, so the count goes from 1 to 0 and back to 1, and A's record
          // is added. B passes, the count reaches 2 and the loop stops with both records.
          if (failureRecordList.ContainsKey(xmlHangerName))
            {
            hangerDesignRecord = failureRecordList[xmlHangerName];
            designPassed = namesProcessed.Contains(xmlHangerName);
            // A preferred pass was already counted above, so it is not counted a second time.
            if (designPassed)
              passCount--;
            }
          else
            designPassed = this.DesignAHanger(xmlHangerName, this.Options.Country, out hangerDesignRecord);
          // A failed design with ReportFailures set adds the failure record, which is null when
          // DesignAHanger found no id for the name.
          if (designPassed)
            {
            passCount++;
            hangerDesignRecords.Add(hangerDesignRecord);
            if (passCount == this.Options.DesignQuantityRequired)
              {
              returnValue = true;
              break;
              }
            } 
          else
            {
            if (this.Options.ReportFailures)
              hangerDesignRecords.Add(hangerDesignRecord);
            }
          }
        }
      // The loop flag is replaced here, so the method reports success when at least one design
      // passed, even if fewer than DesignQuantityRequired did.
      returnValue = passCount > 0;
      // With no pass and UseSpecial set, a general special-hanger record is appended, but the
      // return value stays false.
      if (passCount <= 0 && options.UseSpecial)
        {
        // Read from the current Database; when it holds no special hanger, nothing is added.
        var hangerSpecialDesignRecordGeneral = Database.SpecialHanger;
        if (hangerSpecialDesignRecordGeneral != null)
          {
          var hangerGeneralRecord2 = ConnectionDesignHelper.CreateSpecialDesignRecord(hangerSpecialDesignRecordGeneral);
          hangerDesignRecords.Add(hangerGeneralRecord2);
          }
        }
      return (returnValue);
      }

    /// <summary>
    /// Searches through the connector database and returns all suitable connectors.
    /// </summary>
    /// <param name="country"> Country enum to choose connectors.</param>
    /// <param name="manufacturer"> Manufacturer to choose connectors.</param>
    /// <param name="productType"> Type of product.</param>
    /// <returns>A list of connectors.</returns>
    public IHangerRecordCollection GetAllConnectors(MANAGED_CTRY_CODE country, string manufacturer, ConnectorProductFilterType productType)
      {
      // Replaces the connection and data manager with fresh ones for this listing. Options and
      // connection attributes are left as earlier calls set them, and CreateHangerAttributes reads
      // those attributes.
      _connection = new EngineeredConnection(productType);
      _database = ConnectionDesignHelper.GetHangerDataManager(country, manufacturer);
      // Set to Hanger before listing so that code keyed on Connection.ConnectionType treats the
      // connectors as hangers. This includes the hanger-area and centre-location calculations
      // reached through GetConnectorFixings and CreateFixingAttributes.
      _connection.ConnectionType = ConnectionType.Hanger;
      var allConnectors = Database.GetAllRecords<HangerGeneral>();
      // Lists connectors without running design checks: the product-type filter and the presence
      // of fixings decide which records come back.
      return (CreateHangerRecordCollection(allConnectors));
      }

    /// <summary>
    /// Design a hanger for a given IMaterial (Material Design)
    /// </summary>
    /// <param name="material"> material to search by. </param>
    /// <param name="country"> country. </param>
    /// <param name="connection"> connection to design. </param>
    /// <param name="options"> hanger design options. </param>
    /// <param name="hangerDesignRecord"> returns the design record for the material provided if any. </param>
    /// <returns>true if suitable hanger is found, otherwise returns false.</returns>
    public bool DesignHanger(
      IMaterial material,
      MANAGED_CTRY_CODE country,
      EngineeredConnection connection,
      HangerDesignOptions options,
      out HangerDesignRecord hangerDesignRecord)
      {
      // Same as the six-argument material overload with connectionDesignOptions left null.
      return this.DesignHanger(material, country, connection, options, null, out hangerDesignRecord);
      }

    /// <summary>
    /// Design a hanger for a given IMaterial (Material Design)
    /// </summary>
    /// <param name="material"> material to search by. </param>
    /// <param name="country"> country. </param>
    /// <param name="connection"> connection to design. </param>
    /// <param name="options"> hanger design options. </param>
    /// <param name="hangerDesignRecord"> returns the design record for the material provided if any. </param>
    /// <returns>true if suitable hanger is found, otherwise returns false.</returns>
    public bool DesignHanger(
      IMaterial material,
      MANAGED_CTRY_CODE country,
      EngineeredConnection connection,
      HangerDesignOptions options,
      ConnectionDesignOptions connectionDesignOptions,
      out HangerDesignRecord hangerDesignRecord)
      {
      // InitDesign clears the data manager, and DesignAHanger then takes one from the material, so
      // the material decides which data source is used.
      if (material == null)
        throw new ArgumentNullException("material");
      InitDesign(country, connection, options, connectionDesignOptions);
      return this.DesignAHanger(material, country, out hangerDesignRecord);
      }

    /// <summary>
    /// Design a hanger or hangers for the given hangers in IMaterials considerlist. (Consider List Design)
    /// </summary>
    /// <param name="considerList"> consider List. </param>
    /// <param name="country"> country. </param>
    /// <param name="connection"> The connection to design. </param>
    /// <param name="options"> the options used for design. </param>
    /// <param name="hangerDesignRecords"> The design records. </param>
    /// <returns> true if design is a passd.</returns>
    public bool DesignHanger(
      IConsiderList considerList,
      MANAGED_CTRY_CODE country,
      EngineeredConnection connection,
      HangerDesignOptions options,
      out HangerRecordCollection hangerDesignRecords)
      {
      // Same as the six-argument consider-list overload with connectionDesignOptions left null.
      return this.DesignHanger(considerList, country, connection, options, null, out hangerDesignRecords);
      }

    /// <summary>
    /// Design Against All Connectors
    /// </summary>
    /// <param name="country"></param>
    /// <param name="connection"></param>
    /// <param name="options"></param>
    /// <param name="hangerDesignRecords"></param>
    /// <returns></returns>
    public bool DesignAgainstAllHangersOrTieDowns(MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, out HangerRecordCollection hangerDesignRecords)
      {
      // Both manufacturer searches run InitDesign again with null connection design options, and
      // the second one leaves _database set to its own data manager.
      HangerRecordCollection nailRecords, almeDexRecords;
      // The non-short-circuit | makes both the NP and ALMEDEX searches run. Records from both are
      // merged.
      var returnValue = (this.DesignAllHangersOrTieDowns(country, "NP", connection, options, null, out nailRecords) | this.DesignAllHangersOrTieDowns(country, "ALMEDEX", connection, options, null, out almeDexRecords));
      // The first search's collection becomes the result and receives the second's records after
      // its own, so the output lists the first manufacturer's records and then the second's.
      hangerDesignRecords = nailRecords;
      hangerDesignRecords.AddRange(almeDexRecords);
      return returnValue;
      }

    /// <summary>
    /// Design a hanger or hangers for the given hangers in IMaterials considerlist. (Consider List Design)
    /// </summary>
    /// <param name="considerList"> consider List. </param>
    /// <param name="country"> country. </param>
    /// <param name="connection"> The connection to design. </param>
    /// <param name="options"> the options used for design. </param>
    /// <param name="hangerDesignRecords"> The design records. </param>
    /// <returns> true if design is a passd.</returns>
    public bool DesignHanger(
      IConsiderList considerList,
      MANAGED_CTRY_CODE country,
      EngineeredConnection connection,
      HangerDesignOptions options,
      ConnectionDesignOptions connectionDesignOptions,
      out HangerRecordCollection hangerDesignRecords)
      {
      // An empty consider list is rejected with the same exception as a null one.
      if (considerList == null || !considerList.Materials.Any())
        throw new ArgumentNullException("considerList");
      InitDesign(country, connection, options, connectionDesignOptions);
      return this.DesignHangers(considerList.Materials, country, out hangerDesignRecords);
      }

    /// <summary>
    /// Design a hanger/tiedown or hangers for the given hangers/tiedowns in a given manufacturer. 
    /// (Database Design)
    /// </summary>
    /// <param name="country">country</param>
    /// <param name="manufacturerId">manufacturer.</param>
    /// <param name="connection">The connection to design.</param>
    /// <param name="options">the options used for design.</param>
    /// <param name="hangerDesignRecords">The design records.</param>
    /// <returns>true if design is a passd.</returns>
    public bool DesignAllHangersOrTieDowns(MANAGED_CTRY_CODE country, string manufacturerId, EngineeredConnection connection, HangerDesignOptions options, ConnectionDesignOptions connectionDesignOptions, out HangerRecordCollection hangerDesignRecords)
      {
      // The private overload then loads the data manager for the country and manufacturer, which
      // InitDesign has just cleared.
      InitDesign(country, connection, options, connectionDesignOptions);
      return this.DesignAllHangersOrTieDowns(country, manufacturerId, out hangerDesignRecords);
      }

    /// <summary>
    /// Super class method for Common code.
    /// </summary>
    /// <param name="country"></param>
    /// <param name="connection"></param>
    /// <param name="options"></param>
    /// <param name="connectionDesignOptions"></param>
    private void InitDesign(MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, ConnectionDesignOptions connectionDesignOptions)
      {

      // Shared setup for the material, consider-list, material-list and manufacturer entry points;
      // unlike the name-based entry points, it takes a country and no data manager.
      if (connection == null)
        throw new ArgumentNullException("connection");
      if (options == null)
        throw new ArgumentNullException("options");
      _connection = connection;
      _connectionDesignOptions = connectionDesignOptions;
      _options = options;
      // Cleared so no data manager from an earlier run is used; the material and manufacturer
      // paths assign their own per candidate or per manufacturer.
      _database = null;
      if (_options != null)
        {
        // A DataAccess already on the options is kept; otherwise the one cached for this country
        // is attached.
        if (_options.DataAccess == null)
          _options.DataAccess = HangerDataCache.GetXmlDataAccess(country);
        // The country argument overwrites Options.Country here, even when it is
        // InvalidCountryCode.
        _options.Country = country;
        }

      // No database is passed, so the sort method comes from the options' country. Sorting comes
      // before the attribute and geometry work because member records are matched to constructs by
      // index and several checks read SupportedConstructs[0].
      SortConstructsOnSkew(_connection.SupportedConstructs, options);
      CreateConnectionAttributes();
      }
    
    /// <summary>
    /// Material-list entry point; unlike the consider-list overload, it does not reject an empty
    /// list.
    /// </summary>
    public bool DesignHanger(
      IEnumerable<IMaterial> materialList,
      MANAGED_CTRY_CODE country,
      EngineeredConnection connection,
      HangerDesignOptions options,
      ConnectionDesignOptions connectionDesignOptions,
      out HangerRecordCollection hangerDesignRecords)
      {
      InitDesign(country, connection, options, connectionDesignOptions);
      return DesignHangers(materialList, country, out hangerDesignRecords);
      }

    /// <summary>
    /// Material counterpart of the name-list design: preferred materials first, then the whole
    /// list, stopping at DesignQuantityRequired passes, with the special-hanger fallback when
    /// nothing passed.
    /// </summary>
    private bool DesignHangers(
      IEnumerable<IMaterial> materialList,
      MANAGED_CTRY_CODE country,
      out HangerRecordCollection hangerDesignRecords)
      {
      // Checked here because the material-list entry point reaches this method without a null
      // check of its own.
      if (materialList == null)
        throw new ArgumentNullException("materialList");
      hangerDesignRecords = new HangerRecordCollection();
      var passCount = 0;
      var returnValue = false;
      // InvalidCountryCode leaves Options.Country unchanged; any other country replaces it.
      Options.Country = (int)country == InvalidCountryCode ? Options.Country : country;
      // Keyed by material using the material's equality, so a cached record is found again when
      // materialList yields an equal material.
      var failureRecordList = new Dictionary<IMaterial, HangerDesignRecord>();
      // Materials from materialList whose Id is among the preferred connector ids, in preferred-id
      // order.
      var prefList = GetPreferredMaterials(materialList);
      if (prefList != null && prefList.Count > 0)
        {
        foreach (var selectedMaterial in prefList)
          {
          HangerDesignRecord hangerDesignRecord = null;
          if (this.DesignAHanger(selectedMaterial, country, out hangerDesignRecord))
            {
            passCount++;
            var cachekey = selectedMaterial;
            if (!failureRecordList.ContainsKey(cachekey))
              failureRecordList.Add(cachekey, hangerDesignRecord);
            // Same early stop as in the name version: the cached records, reported failures
            // included, become the result, and the full list is skipped.
            if (passCount == this.Options.DesignQuantityRequired)
              {
              returnValue = true;
              hangerDesignRecords.AddRange(failureRecordList.Values);
              break;
              }
            } else 
            if (this.Options.ReportFailures)
              failureRecordList.Add(selectedMaterial, hangerDesignRecord);
            }
          }

      if (!returnValue)
        {
        foreach (var selectedMaterial in materialList)
          {
          var designPassed = false;
          HangerDesignRecord hangerDesignRecord = null;
          // A material designed in the preferred pass takes its cached record instead of being
          // designed again.
          if (failureRecordList.ContainsKey(selectedMaterial))
            {
            hangerDesignRecord = failureRecordList[selectedMaterial];
            // DesignAHanger assigns SelectedMaterial in its pass branch, and this comparison
            // relies on that to tell a cached pass from a cached failure.
            designPassed = hangerDesignRecord.SelectedMaterial == selectedMaterial;
            }
          else
            designPassed = this.DesignAHanger(selectedMaterial, country, out hangerDesignRecord);
          if (designPassed)
            {
            passCount++;
            hangerDesignRecords.Add(hangerDesignRecord);
            if (passCount == this.Options.DesignQuantityRequired)
              {
              returnValue = true;
              break;
              }
            } else
            if (this.Options.ReportFailures)
              hangerDesignRecords.Add(hangerDesignRecord);
          }
        }
      // As in the name version, any pass at all makes the result true, even if the count falls
      // short of DesignQuantityRequired.
      returnValue = passCount > 0;
      if (passCount <= 0 && _options.UseSpecial)
        {
        // this.Database is the data manager left by the last material designed, since
        // DesignAHanger replaces it for each material.
        var hangerSpecialDesignRecordGeneral = this.Database.SpecialHanger;
        if (hangerSpecialDesignRecordGeneral != null)
          {
          var hangerGeneralRecord2 = ConnectionDesignHelper.CreateSpecialDesignRecord(hangerSpecialDesignRecordGeneral);
          hangerDesignRecords.Add(hangerGeneralRecord2);
          }
        }
      return (returnValue);
      }

    /// <summary>
    /// METhod for desiging a single material.
    /// </summary>
    /// <param name="material">The material used to design</param>
    /// <param name="country">The country</param>
    /// <param name="hangerDesignRecord">The result design record</param>
    /// <returns></returns>
    private bool DesignAHanger(IMaterial material, MANAGED_CTRY_CODE country, out HangerDesignRecord hangerDesignRecord)
      {
      // Designs one material. Its hanger id and fixing ids come from the material, and each listed
      // fixing is checked into one shared fixing-record collection. The record returned is the one
      // built for the last fixing processed.
      var returnValue = false;
      // A fresh record is returned when the material is null or yields no hanger id or fixing
      // list, so callers get a non-null record with a false result.
      hangerDesignRecord = new HangerDesignRecord();
      if (material != null)
        {
        var hangerXmlId = Guid.Empty;
        List<Guid> fixingXmlIdCollection = null;
        // Replaces _database with the data manager the helper returns for the material, so
        // materials in one list can be designed against different data sources.
        this._database = ConnectionDesignHelper.GetHangerXmlIDAndFixingXmlIDListFromIMaterial(material, country, out hangerXmlId, out fixingXmlIdCollection);
        if (hangerXmlId != Guid.Empty && fixingXmlIdCollection != null)
          {
          var fixingRecords = new FixingRecordCollection();
          var hangerAttributes = this.CreateHangerAttributes(hangerXmlId, material);
          // A filter of None accepts any product type; otherwise the hanger's ProductType must be
          // among the filter's flags. A rejected hanger returns false with the empty record.
          if (IsConnectorProductTypeInFilter(hangerAttributes, this._connection.ConnectorProductTypeFilter))
            {
            // Each fixing overwrites hangerDesignRecord, so the record handed back is the one
            // built after the last fixing.
            foreach (var fixingXmlId in fixingXmlIdCollection)
              {
              // Guid.Empty is skipped for connectors that have pieces. For other materials it
              // reaches ConnectorSuitsConnection, where an empty id means every fixing of the
              // hanger.
              if (fixingXmlId != Guid.Empty || !(material is IConnector) || (material as IConnector).ConnectorPieces.Count <= 0)
                {
                var bRet = ConnectorSuitsConnection(hangerAttributes, fixingXmlId, fixingRecords);
                // Built with material.Id so the record refers to the material rather than to the
                // hanger alone.
                ConnectionDesignHelper.CreateDefaultDesignRecord(this.Database, Connection, ConnectionAttributes, material.Id, hangerAttributes, fixingRecords, out hangerDesignRecord);
                hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
                // User design options can still reject a record that the engineering checks
                // passed.
                var userDesignOptionsPass = DesignOptionsHandler.IsUsableByUserDesignOptions(hangerDesignRecord);
                if ((bRet && userDesignOptionsPass) || returnValue)
                  {
                  returnValue = true;
                  // Each record lists every fixing checked so far. Once one has passed, the later
                  // records are marked passed too and name the first passing fixing.
                  hangerDesignRecord.SelectedMaterial = material;
                  hangerDesignRecord.MappedMaterial = material;
                  hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
                  hangerDesignRecord.SelectedFixingTitle = ConnectionDesignHelper.GetFirstPassedDesignFixingTitle(hangerDesignRecord);
                  }
                else if (this.Options.ReportFailures)
                  {
                  // Under ReportFailures, the failing record gets the material mapped and the
                  // fixing title filled, but SelectedMaterial stays unassigned. Without
                  // ReportFailures, the record stays as CreateDefaultDesignRecord made it.
                  hangerDesignRecord.MappedMaterial = material;
                  hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
                  hangerDesignRecord.SelectedFixingTitle = ConnectionDesignHelper.GetFirstPassedDesignFixingTitle(hangerDesignRecord);
                  }
                }
              }
            }
          }
        }
      return (returnValue);
      }

    /// <summary>
    /// Method for design a single hanger in a given xml database.
    /// </summary>
    /// <param name="xmlHangerName">The name of the hanger in the database</param>
    /// <param name="country">country of the database</param>
    /// <param name="hangerDesignRecord">The result design record.</param>
    /// <returns>Boolean flag to indicate if design passed. </returns>
    private bool DesignAHanger(string xmlHangerName, MANAGED_CTRY_CODE country, out HangerDesignRecord hangerDesignRecord)
      {
      // Designs one hanger by its name in the current Database, checking every fixing it lists.
      var returnValue = false;
      // Stays null when the name is empty or GetHangerId gives Guid.Empty; the name-list design
      // can then store a null record under ReportFailures.
      hangerDesignRecord = null;
      if (string.IsNullOrEmpty(xmlHangerName) == false)
        {
        // Requires Database to be set, which the name-list entry point does before calling here.
        var hangerId = this.Database.GetHangerId(xmlHangerName);
        if (hangerId != Guid.Empty)
          {
          var hangerAttributes = this.CreateHangerAttributes(hangerId);
          var fixingRecords = new FixingRecordCollection();
          var bRet = HangerSuitsConnection(hangerAttributes, fixingRecords);
          ConnectionDesignHelper.CreateDefaultDesignRecord(this.Database, Connection, ConnectionAttributes, hangerAttributes, fixingRecords, out hangerDesignRecord);
          // Both the engineering result and the user design options must pass. Without
          // ReportFailures, a failing record keeps the fields CreateDefaultDesignRecord gave it.
          var useOptionsPass = DesignOptionsHandler.IsUsableByUserDesignOptions(hangerDesignRecord);
          if (bRet && useOptionsPass)
            {
            returnValue = true;
            hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
            hangerDesignRecord.SelectedFixingTitle = ConnectionDesignHelper.GetFirstPassedDesignFixingTitle(hangerDesignRecord);
            }
          else
            if (this.Options.ReportFailures)
            {
            hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
            hangerDesignRecord.SelectedFixingTitle = ConnectionDesignHelper.GetFirstPassedDesignFixingTitle(hangerDesignRecord);
            }
          }
        }
      return (returnValue);
      }   

    /// <summary>
    /// Designs all hangers in a specified database.
    /// </summary>
    /// <param name="country">The databse country.</param>
    /// <param name="manufacturerID">The manufacdturer identification.</param>
    /// <param name="hangerDesignRecords">The hangers design records.</param>
    /// <returns>The result true if a suitable hanger is found, otherwise false.</returns>
    private bool DesignAllHangersOrTieDowns(MANAGED_CTRY_CODE country, string manufacturerID, out HangerRecordCollection hangerDesignRecords)
      {
      // Designs every connector in one manufacturer's data, giving each of its fixings a separate
      // design record.
      hangerDesignRecords = new HangerRecordCollection();
      int passCount = 0;
      Options.Country = (int)country == InvalidCountryCode ? Options.Country : country;
      // Replaces _database, so later Database reads in this run go to this manufacturer's data.
      _database = ConnectionDesignHelper.GetHangerDataManager(country, manufacturerID);
      // The product-type filter below decides which general records go on to fixing design.
      foreach (var hangerGeneralRecord in _database.GetAllRecords<HangerGeneral>())
        {
        HangerAttributeData hangerAttributes = this.CreateHangerAttributes(hangerGeneralRecord.Id);
        if (IsConnectorProductTypeInFilter(hangerAttributes, this._connection.ConnectorProductTypeFilter))
          {
          FixingRecordCollection hangerConnectorFixingRecords = new FixingRecordCollection();
          // Used here to enumerate the hanger's fixings: GetConnectorFixings marks its records
          // passed without checks, and only their FixingId values are read below.
          GetConnectorFixings(hangerAttributes, hangerConnectorFixingRecords);
          foreach (var currentConnector in hangerConnectorFixingRecords)
            {
            // A fresh collection per fixing keeps each design record to one fixing. This differs
            // from DesignAHanger with a material, which shares one collection across fixings.
            var hangerConnectorFixingRecord = new FixingRecordCollection();
            var bRet = ConnectorSuitsConnection(hangerAttributes, currentConnector.FixingId, hangerConnectorFixingRecord);
            HangerDesignRecord hangerDesignRecord;
            ConnectionDesignHelper.CreateDefaultDesignRecord(this.Database, Connection, ConnectionAttributes, hangerGeneralRecord.Id, hangerAttributes, hangerConnectorFixingRecord, out hangerDesignRecord);
            hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
            var useOptionsPass = DesignOptionsHandler.IsUsableByUserDesignOptions(hangerDesignRecord);
            if (bRet && useOptionsPass)
              {
              passCount++;
              hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
              hangerDesignRecord.SelectedFixingTitle = ConnectionDesignHelper.GetFirstPassedDesignFixingTitle(hangerDesignRecord);
              hangerDesignRecords.Add(hangerDesignRecord);
              }
            else 
              if (this.Options.ReportFailures)
              {
              // Under ReportFailures a failure is counted in passCount as well, so the result is
              // true whenever at least one record was added, passing or not.
              passCount++;
              hangerDesignRecord.IsGeometryOnly = this._options.DesignForGeometricalFitOnly;
              hangerDesignRecord.SelectedFixingTitle = ConnectionDesignHelper.GetFirstPassedDesignFixingTitle(hangerDesignRecord);
              hangerDesignRecords.Add(hangerDesignRecord);
              }
            }
          }
        }
      // False when no connector got past the filter, or, without ReportFailures, when no fixing
      // passed.
      return (passCount > 0);
      }

    /// <summary>
    /// Create the connection attributes to allow for test check of conditions.
    /// </summary>
    private void CreateConnectionAttributes()
      {
      // Derives the connection-wide flags and limits that the application, wall and condition
      // checks read, and selects the standard connection and its preferred connectors.
      _connectionAttributes = new ConnectionAttributeData();
      // A flag is set when at least one supported construct has that application type; flags are
      // never cleared in this loop.
      foreach (var supportedConstruct in Connection.SupportedConstructs)
        {
        if (supportedConstruct.ApplicationType == ApplicationType.Infill)
          _connectionAttributes.SupportsInfill = true;
        if (supportedConstruct.ApplicationType == ApplicationType.Floor)
          _connectionAttributes.SupportsFloor = true;
        if (supportedConstruct.ApplicationType == ApplicationType.Truss)
          _connectionAttributes.SupportsTruss = true;
        }
      // Later supporting constructs overwrite values such as NailerAndSupportTypes and the nailer
      // heights, so with several matching constructs the last one wins.
      foreach (var supportingConstruct in Connection.SupportingConstructs)
        {
        if (supportingConstruct.ConstructType == ConstructType.TrussTopChord)
          _connectionAttributes.TopChord = true;
        if (supportingConstruct.ConstructType == ConstructType.TrussBottomChord)
          _connectionAttributes.BottomChord = true;
        if (supportingConstruct.PitchBreak)
          _connectionAttributes.PitchBreak = true;
        // Top mount is recorded for hanger connections alone, when a supporting construct's
        // ConnectionFace includes the Top bit.
        if (Connection.ConnectionType == ConnectionType.Hanger && (supportingConstruct.ConnectionFace & ConnectionFace.Top) == ConnectionFace.Top)
          _connectionAttributes.TopMount = true;
        if (supportingConstruct.ConstructType == ConstructType.Wall || supportingConstruct.ConstructType == ConstructType.Support)
          _connectionAttributes.NailerAndSupportTypes = supportingConstruct.MaterialType;
        // The fixing height and overall height set here feed SuitableFixingWallDepth.
        // WallConnection turns on the wall branches of the application, width, deflection and
        // support-type checks.
        if (supportingConstruct.ApplicationType == ApplicationType.Wall || (supportingConstruct.ConstructType == ConstructType.Support && supportingConstruct.ApplicationType == ApplicationType.Any))
          {
          // This is also used when the support is of any application type.  Usually for the floor beam when the wall job is also a floor beam job
          // has the support and wall types that give support mode.
          _connectionAttributes.WallConnection = true;
          _connectionAttributes.NailerFixingHeight = supportingConstruct.FixingHeight;
          _connectionAttributes.NailerAndSupportOverallHeight = supportingConstruct.ElementDepth;
          _connectionAttributes.NailerAndSupportTypes = supportingConstruct.MaterialType;
          }

        // GirderDepth becomes the depth of the deepest non-wall supporting construct. Example:
        // supporting depths of 300 and 450 give 450.
        if (supportingConstruct.ApplicationType != ApplicationType.Wall && supportingConstruct.ElementDepth > _connectionAttributes.GirderDepth)
          _connectionAttributes.GirderDepth = supportingConstruct.ElementDepth;
        }
      // Applied only when the cache holds standard connection options; MaxUserAllowedReaction is
      // set to 0 before SetStandardConnection runs.
      StandardConnectionOptions standardConnectionOptions = HangerDataCache.StandardConnectionOptions;
      if (standardConnectionOptions != null)
        {
        _connectionAttributes.MaxUserAllowedReaction = 0;
        DesignOptionsHandler.SetStandardConnection(_connectionAttributes, this._connection, standardConnectionOptions);
        }
      var standardConnection = ConnectionAttributes.StandardConnection;
      // Preferred connectors come from the user's selections stored under this standard
      // connection's ID. Options is read here, so the entry points set _options before calling
      // this method.
      if (standardConnection != null && Options != null && Options.HasStandardConnectionSelections && Options.StandardConnectionSelections.ContainsKey(standardConnection.ID))
        {
        var prefHangerList = Options.StandardConnectionSelections[standardConnection.ID];
        if (prefHangerList != null && prefHangerList.Count > 0)
          {
          ConnectionAttributes.PreferredConnectors = new List<Guid>();
          ConnectionAttributes.PreferredConnectors.AddRange(prefHangerList);
          }
        }
      // Copied so that FixingConnectionDesignTypeCheck and FixingConnectorUsageCheck compare each
      // fixing against the connection's values.
      _connectionAttributes.ConnectionDesignType = Connection.ConnectionDesignType;
      ConnectionAttributes.ConnectionType = Connection.ConnectionType;
      }

    /// <summary>
    /// Reads the hanger's name, application type, supported member ids, stock state, connection
    /// group, dimensions and general record from Database, so Database and the connection
    /// attributes must be set first. Mount starts as Face and becomes Top when the general record's
    /// ApplicationType holds every ToeNailToTopMount bit. The last step applies
    /// DesignOptionsHandler.SetHangerAttributesUsage using the connection attributes, connection
    /// and design options.
    /// </summary>
    internal HangerAttributeData CreateHangerAttributes(Guid hangerId, IMaterial material = null)
      {
      var hangerAttributes = new HangerAttributeData();
      hangerAttributes.HangerId = hangerId;
      hangerAttributes.Name = Database.GetHangerName(hangerId);
      hangerAttributes.HangerApplicationType = this.Database.GetHangerApplicationType(hangerId);
      hangerAttributes.SupportedMembers = this.Database.GetHangerSupportedMemberIds(hangerId);
      hangerAttributes.InStock = Database.GetHangerStocked(hangerId, material);
      hangerAttributes.ProductTypeID = this.Database.GetHangerConnectionGroup(hangerId);
      hangerAttributes.Mount = Mount.Face;
      hangerAttributes.HangerDimensionData = new HangerDimensionData(Database.GetDimension(hangerId));
      hangerAttributes.Material = material;
      // get the complete hanger general record
      var hangerGeneralRecord = Database.FindHangerGeneralRecord(hangerId);
      // With no general record, Series, ProductType, IsFastenerOnly and IsSpecifiedByOthers keep
      // their defaults, and the product-type filters see the default ProductType.
      if (hangerGeneralRecord != null)
        {
        hangerAttributes.Series = hangerGeneralRecord.Series;
        hangerAttributes.ProductType = hangerGeneralRecord.ProductType;
        if ((hangerGeneralRecord.ApplicationType & HangerApplicationType.ToeNailToTopMount) == HangerApplicationType.ToeNailToTopMount)
          hangerAttributes.Mount = Mount.Top;
        hangerAttributes.IsFastenerOnly = hangerGeneralRecord.IsFastenerOnly;
        hangerAttributes.IsSpecifiedByOthers = hangerGeneralRecord.IsSpecifiedByOthers;
        }
      // Set hanger attribute usage internal connectors.
      DesignOptionsHandler.SetHangerAttributesUsage(hangerAttributes, _connectionAttributes, _connection, _connectionDesignOptions);

      return hangerAttributes;
      }

    /// <summary>
    /// Checks if a hanger suits a connection.
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="fixingRecords"></param>
    /// <returns>True if a hanger is compatible.</returns>
    private bool HangerSuitsConnection(HangerAttributeData hangerAttributes, FixingRecordCollection fixingRecords)
      {
      // Guid.Empty makes SuitableHangerFixing design every fixing listed for the hanger.
      return this.ConnectorSuitsConnection(hangerAttributes, Guid.Empty, fixingRecords, true);
      }

    /// <summary>
    /// Checks if a connector suits a connection.
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="fixingID"></param>
    /// <param name="fixingRecords"></param>
    /// <returns>True if a connector is compatible.</returns>
    private bool ConnectorSuitsConnection(HangerAttributeData hangerAttributes, Guid fixingID, FixingRecordCollection fixingRecords)
      {
        // Both wrappers pass includeFixingCheck as true, so the fixing stage runs from either one.
        return this.ConnectorSuitsConnection(hangerAttributes, fixingID, fixingRecords, true);
      }
    /// <summary>
    /// Checks if a connector suits a connection.
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="fixingID"></param>
    /// <param name="fixingRecords"></param>
    /// <returns>True if a connector is compatible.</returns>
    private bool ConnectorSuitsConnection(HangerAttributeData hangerAttributes, Guid fixingID, FixingRecordCollection fixingRecords, bool includeFixingCheck)
      {
      // One log for connector-level failures. SuitableHangerFixing copies it into every fixing
      // record and fails each fixing whenever it holds an entry.
      DesignFailureLog failureLog = new DesignFailureLog();
      // Most checks below follow one pattern: log the reason, then, unless LogAllFailureReasons is
      // set, write failure records for the fixings and return false. A licence failure returns
      // without writing fixing records, so fixingRecords is left as it was.
      if (!this.IsLicensedConnector(hangerAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailConnectorLicenseCheck);
        if (!_options.LogAllFailureReasons)
          {
          return false;
          }
        }

      // The stock check runs only when the options do not consider non-stocked hangers and
      // DesignOptionsHandler allows it.
      if (this.AllowIsInStockFlagCheck(_options))
      {
        if (!hangerAttributes.InStock)
        {
          DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailUnstocked);
          if (!_options.LogAllFailureReasons)
          {
            WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
            return false;
          }
        }
      }

      // ConstructVerticalConnectionCheck writes its own log entries; hangers specified by others
      // skip it and the next two checks.
      if (!hangerAttributes.IsSpecifiedByOthers && !this.ConstructVerticalConnectionCheck(hangerAttributes, failureLog) && !_options.LogAllFailureReasons)
        {
        WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
        return false;
        }
      // Reads the first supported construct, so the connection needs at least one supported
      // construct by this point.
      if (!hangerAttributes.IsSpecifiedByOthers && AllowSupportedTrussMaxDepthCheck(Connection.SupportedConstructs[0]) && !this.Connection.IsConnectionSupportedOffsetValid)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.ConnectionCaptionOffsetOutOfRange);
        if (!_options.LogAllFailureReasons)
          {
          WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
          return false;
          }
        }
      // Applies the sixty percent height rule when max-depth checking applies to the first
      // supported construct.
      if (!hangerAttributes.IsSpecifiedByOthers && AllowSupportedTrussMaxDepthCheck(Connection.SupportedConstructs[0]) && !this.SolutionPassesSixtyPercentRule(hangerAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailSixtyPercentRule);
        if (!_options.LogAllFailureReasons)
          {
          WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
          return false;
          }
        }
      // Enforced only when the connection applies pre- and post-design processing; otherwise any
      // product type passes here.
      if (!this.IsValidConnectorProductType(hangerAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.NotAppropriateConnection);
        if (!_options.LogAllFailureReasons)
          {
          WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
          return false;
          }
        }
      // Fails when the hanger supports fewer members than the connection has supported constructs,
      // or, when supporting fewer trusses is not allowed, whenever the counts differ. Example:
      // three constructs with a two-member hanger fail; two constructs with a three-member hanger
      // fail unless fewer trusses are allowed. This failure returns even under
      // LogAllFailureReasons.
      if (hangerAttributes.SupportedMembers.Count < this.Connection.SupportedConstructs.Count
        || !DesignOptionsHandler.GetCanConnectorSupportLessTrusses(_options) && hangerAttributes.SupportedMembers.Count != this.Connection.SupportedConstructs.Count)
        {
        // The second number logged is 0 when fewer trusses are allowed, and the hanger's member
        // count otherwise.
        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.InsufficientSplayedToeNailConnectedMembers, this.Connection.SupportedConstructs.Count,
          DesignOptionsHandler.GetCanConnectorSupportLessTrusses(_options) ? 0 : hangerAttributes.SupportedMembers.Count, hangerAttributes.SupportedMembers.Count);
        WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
        return false;
        }
      // A virtual hanger fails when UseNails rules out nails for this connection.
      if (!this.UseNails() && hangerAttributes.IsVirtual)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.PlyToPlyHangerOnly);
        if (!_options.LogAllFailureReasons)
          {
          WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
          return false;
          }
        }
      // IsHangerApplicationValid logs every rule the hanger breaks, not just the first.
      if (!IsHangerApplicationValid(hangerAttributes.HangerApplicationType, failureLog) && !_options.LogAllFailureReasons)
        {
        WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
        return false;
        }

      // Check all constructs are designed
      if (!_options.DesignForGeometricalFitOnly)
      {
        // Undesigned constructs fail. Designed but overstressed ones fail unless overstressed
        // designs are allowed or DesignOptionsHandler turns the overstress check off.
        // Geometric-fit-only designs skip this block.
        foreach (var supportingConstruct in Connection.SupportingConstructs)
        {
          if (!supportingConstruct.Designed)
          {
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailSupportingTrussUndesigned);
            if (!_options.LogAllFailureReasons)
            {
              WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
              return false;
            }
          }
          else if (supportingConstruct.Overstressed && !_options.DesignOverstressed
            && DesignOptionsHandler.GetAllowConstructOverstressCkeck(_options))
          {
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailSupportingConstructOverstressed);
            if (!_options.LogAllFailureReasons)
            {
              WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
              return false;
            }
          }
        }

        // Same tests for the supported constructs, logged with the supported statuses.
        foreach (var supportedConstruct in Connection.SupportedConstructs)
        {
          if (!supportedConstruct.Designed)
          {
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailSupportedTrussUndesigned);
            if (!_options.LogAllFailureReasons)
            {
              WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
              return false;
            }
          }
          else if (supportedConstruct.Overstressed && !_options.DesignOverstressed
            && DesignOptionsHandler.GetAllowConstructOverstressCkeck(_options))
          {
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailSupportedConstructOverstressed);
            if (!_options.LogAllFailureReasons)
            {
              WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
              return false;
            }
          }
        }
      }

      // All supporting and supported construct checks made
      if (!SuitableSupportingMemberGeometry(hangerAttributes, failureLog) && !_options.LogAllFailureReasons)
        {
        // SuitableSupportingMemberGeometry has already logged the out-of-range values.
        WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
        return false;
        }

      // Receives details of the failing hanger condition for the log entry.
      var conditionFailure = new DesignFailureLog.ConditionFailure();
      if (!HangerConditionCheck(hangerAttributes, conditionFailure))
        {
        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailHangerCondition, conditionFailure);
        if (!_options.LogAllFailureReasons)
          {
          WriteOutAllFixingsAsFailures(hangerAttributes, failureLog, fixingID, fixingRecords);
          return false;
          }
        }

      // Under LogAllFailureReasons this runs even after earlier failures, so each fixing is still
      // recorded with its own reasons. SuitableHangerFixing then marks them failed because
      // failureLog is not empty.
      if (includeFixingCheck &&
          !SuitableHangerFixing(hangerAttributes, fixingID, fixingRecords, failureLog))
        return (false);
      return (true);
      }

    /// <summary>
    /// Fails a standard single-member design when the hanger is shorter than 60 percent of the
    /// supported construct's depth, with both heights rounded to whole multiples of
    /// Tolerance.Distance.
    /// </summary>
    private bool SolutionPassesSixtyPercentRule(HangerAttributeData hangerAttributes)
      {
      bool passed = true;
      if (Connection.ApplyPreAndPostDesignProcessing && hangerAttributes != null
        && IsConnectorProductTypeInFilter(hangerAttributes, ConnectorProductFilterType.Standard) && Connection.SupportedConstructs.Count == 1)
      {
        var supportedConstruct = Connection.SupportedConstructs[0];
        // A depth of zero or less skips the rule, which then passes.
        if (supportedConstruct.ElementDepth > 0)
        {
          // Example: a hanger of 7.4 and a member of 11.6 units of Tolerance.Distance round to 7
          // and 12. Integer division gives 700 / 12 = 58, which is below 60, so the rule fails.
          var hangerActualUsedHeight = hangerAttributes.OverallHeight / Tolerance.Distance;
          var supportedActualUsedHeight = supportedConstruct.ElementDepth / Tolerance.Distance;
          
          var hangerInches = (int)Math.Round(hangerActualUsedHeight);
          var supportedInches = (int)Math.Round(supportedActualUsedHeight);

          if ((hangerInches * 100 / supportedInches) < 60)
            passed = false;
        }
      }
      return passed;
    }

    /// <summary>
    /// Without pre- and post-design processing, any product type is accepted.
    /// </summary>
    private bool IsValidConnectorProductType(HangerAttributeData hangerAttributes)
      {
      var bReturn = true;
      if (Connection.ApplyPreAndPostDesignProcessing)
        {
        bReturn = IsConnectorProductTypeInFilter(hangerAttributes, Connection.ConnectorProductTypeFilter);
        }
      return bReturn;
      }

    private static bool IsConnectorProductTypeInFilter(HangerAttributeData hangerAttributes, ConnectorProductFilterType filter)
      {
      // A None filter accepts any type; otherwise the hanger's ProductType must be within the
      // filter. Example: a filter of Standard | SkewedToeNail accepts a SkewedToeNail hanger. A
      // ProductType of zero passes any filter, because HasFlag of zero is true.
      return filter == ConnectorProductFilterType.None || filter.HasFlag(hangerAttributes.ProductType);
      }

    /// <summary>
    /// Checked per supported construct for standard products under pre- and post-design processing.
    /// A face-mounted fixing fails where the connection forbids face mount, and a top-mounted one
    /// where it forbids top mount; several constructs can each add a log entry.
    /// </summary>
    private bool SuitableHangerMount(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, DesignFailureLog failureLog)
      {
      bool suitableMount = true;
      if (this.Connection.ApplyPreAndPostDesignProcessing && IsConnectorProductTypeInFilter(hangerAttributes, ConnectorProductFilterType.Standard))
        {
        foreach (var construct in Connection.SupportedConstructs)
          {
          bool isTopMount = Connection.AllowTopMount(construct);
          bool isFaceMount = Connection.AllowFaceMount(construct);
          if (fixingAttributes.Mount == Mount.Face && !isFaceMount)
            {
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.PreLormenixRulesFaceMountNotAllowed);
            suitableMount = false;
            }
          else if (fixingAttributes.Mount == Mount.Top && !isTopMount)
            {
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.PreLormenixRulesTopMountNotAllowed);
            suitableMount = false;
            }
          }
        }
      return suitableMount;
      }

    /// <summary>
    /// Compares each supporting construct with the hanger's supporting member record of the same
    /// index. Thickness is checked for each construct; depth and slope are skipped for walls unless
    /// the option allows wall geometry checks. All constructs are checked, so several failures can
    /// be logged.
    /// </summary>
    private bool SuitableSupportingMemberGeometry(HangerAttributeData hangerAttributes, DesignFailureLog failureLog)
      {
      bool testResults = true;
      int memberIndex = 0;
      var distTol = DesignOptionsHandler.GetDistanceTolerance(_options);
      var angTol = DesignOptionsHandler.GetAngleTolerance(_options);
      var checkConnectorFaceOnWallMemberSupportingConstructs = DesignOptionsHandler.GetAllowGeometryCheckOnWallMember(_options);
      foreach (var supportingConstruct in Connection.SupportingConstructs)
      {
        // A missing member record returns false at once, without a log entry.
        var hangerMember = Database.FindHangerMemberRecord(hangerAttributes.HangerId, memberIndex, true);
        if (hangerMember == null)
        {
          return false;
        }

        if (!ConditionHandler.IsMinMaxTestSuccessful(supportingConstruct.TotalThickness, hangerMember.MinThickness, hangerMember.MaxThickness, distTol))
        {
          DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportingThickness, supportingConstruct.TotalThickness, hangerMember.MinThickness, hangerMember.MaxThickness);
          testResults = false;
        }

        if (supportingConstruct.ConstructType != ConstructType.Wall || checkConnectorFaceOnWallMemberSupportingConstructs)
        {
          var invalidElementTypes = _database != null ? _database.GetDataAccess().InvalidSupportingElementTypes(this.Connection.ConnectionType) : null;
          // With continuous depth calculation, the depth is measured at the connection location's
          // X, leaving out element types invalid for this connection type; otherwise
          // GetElementDepth is used with the same exclusions.
          var elementDepth = _database != null && _database.GetDataAccess().UseContinuousDepthCalculation() ? supportingConstruct.ElementCollection.ContinuousDepthAtX(supportingConstruct.ConnectionLocation.X, invalidElementTypes, distTol) : supportingConstruct.GetElementDepth(false, invalidElementTypes);
          if (!ConditionHandler.IsMinMaxTestSuccessful(elementDepth, hangerMember.MinDepth, hangerMember.MaxDepth, distTol))
            {
              // Outside the NA_CUSTOM region, a depth outside the range fails. In NA_CUSTOM the
              // construct still passes when it has a fixing height and its element depth minus
              // that height fits. Example: depth 400, fixing height 100 and member range 250 to
              // 350 give 300, which fits, so nothing fails.
              if (DesignOptionsHandler.GetDesignRegion(_options) != LormeNixRegion.NA_CUSTOM)
              {
                DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportingDepth, elementDepth, hangerMember.MinDepth, hangerMember.MaxDepth);
                testResults = false;
              }
              else if (supportingConstruct.FixingHeight == 0 || !ConditionHandler.IsMinMaxTestSuccessful(supportingConstruct.ElementDepth - supportingConstruct.FixingHeight, hangerMember.MinDepth, hangerMember.MaxDepth, distTol))
              {
                DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportingDepth, elementDepth, hangerMember.MinDepth, hangerMember.MaxDepth);
                testResults = false;
              }
            }
          if (!ConditionHandler.IsMinMaxTestSuccessful(supportingConstruct.Slope, hangerMember.MinSlope, hangerMember.MaxSlope, angTol))
          {
            DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportingPitch, supportingConstruct.Slope, hangerMember.MinSlope, hangerMember.MaxSlope);
            testResults = false;
          }
        }

        memberIndex++;
      }
        // The result is accumulated, so a thickness failure is not hidden by a passing depth or
        // slope.
        return testResults;
      }

    /// <summary>
    /// Returns a poly for a hanger placed onto a supporting construct poly.
    /// </summary>
    /// <param name="hangerDimensionData">The hanger dimension data.</param>
    /// <param name="isTrussTopChord">If the supporting construct is a truss topchord.</param>
    /// <returns>A polygon with points of the hanger overlayed on a supporting construct.</returns>
    private Polygon2D GetHangerOnSupportingPoly(HangerDimensionData hangerDimensionData, bool isTrussTopChord)
      {
      // Builds a rectangle of the hanger's width and height at the connection centre; the
      // face-mount area check compares it with the supporting construct's elements.
      var hangerPoly = new Polygon2D();
      // Read from the first supported construct, or 0 when there is none; used to lower the
      // rectangle's base for top-chord supports.
      var supportingDepth = (this.Connection.SupportedConstructs.Count > 0) ? this.Connection.SupportedConstructs[0].ElementDepth : 0;
      var overallWidth = hangerDimensionData.OverallWidth;
      var overallHeight = hangerDimensionData.OverallHeight;
      // For a truss top chord the rectangle starts that depth below the connection centre;
      // otherwise it starts at the centre.
      var centerPoint = isTrussTopChord ? new Point2D(this._connection.Centre.X, this._connection.Centre.Y - supportingDepth) : new Point2D(this._connection.Centre.X, this._connection.Centre.Y);
      var leftType = hangerDimensionData.LeftFlangeType;
      var rightType = hangerDimensionData.RightFlangeType;
      // There are points on the construct that this should be at the right tolerance of.
      var tolerance = DesignOptionsHandler.GetDistanceTolerance(_options);
      // Matching flange types give a centred rectangle, added only when its width and height
      // exceed the tolerance; otherwise the polygon stays empty.
      if (leftType == rightType)
        {
        var leftX = centerPoint.X - overallWidth / 2.0f;
        var rightX = centerPoint.X + overallWidth / 2.0f;
        if ((rightX - leftX) > tolerance && System.Math.Abs(overallHeight) > tolerance)
          {
          hangerPoly.Add(new Point2D(leftX, centerPoint.Y));
          hangerPoly.Add(new Point2D(leftX, centerPoint.Y + overallHeight));
          hangerPoly.Add(new Point2D(rightX, centerPoint.Y + overallHeight));
          hangerPoly.Add(new Point2D(rightX, centerPoint.Y));
          }
        }
      else
        {
        float leftX, rightX;
        var leftFlangeWidth = hangerDimensionData.LeftFlangeWidth;
        var rightFlangeWidth = hangerDimensionData.RightFlangeWidth;
        // Only the right flange is wider than the tolerance, so the body is centred and the flange
        // extends to the right. Example: centre X 0, width 100 and right flange 20 give leftX -40
        // and rightX 60.
        if (leftFlangeWidth < tolerance && rightFlangeWidth > tolerance)
          {
          leftX = centerPoint.X - 0.5f * (overallWidth - rightFlangeWidth);
          rightX = leftX + overallWidth;
          }
        else
          if (leftFlangeWidth > tolerance && rightFlangeWidth < tolerance)
          {
          // Mirror case for a left flange alone. Example: width 100 and left flange 20 give rightX
          // 40 and leftX -60.
          rightX = centerPoint.X + 0.5f * (overallWidth - leftFlangeWidth);
          leftX = rightX - overallWidth;
          }
        else
          {
          // Both flanges, or neither, are wider than the tolerance, so the rectangle is centred on
          // the connection centre.
          leftX = centerPoint.X - overallWidth / 2.0f;
          rightX = centerPoint.X + overallWidth / 2.0f;
          }
        // In this branch the rectangle is added without the width and height test of the
        // matching-type branch.
        hangerPoly.Add(new Point2D(leftX, centerPoint.Y));
        hangerPoly.Add(new Point2D(leftX, centerPoint.Y + overallHeight));
        hangerPoly.Add(new Point2D(rightX, centerPoint.Y + overallHeight));
        hangerPoly.Add(new Point2D(rightX, centerPoint.Y));
        }
      return (hangerPoly);

      }

    /// <summary>
    /// Gets the area intersection of the poly provided with the Construct.
    /// </summary>
    /// <param name="construct">The construct.</param>
    /// <param name="hangerPoly">The poly.</param>
    /// <returns>The calculated area</returns>
    private float GetSupportingArea(EngineeredConstruct construct, Polygon2D hangerPoly)
      {
      // Sums the areas where each of the construct's elements overlaps the hanger polygon; null
      // elements and element types invalid for this connection type add nothing.
      var returnValue = 0.0f;
      IEnumerable<ElementType> invalidTypes = new List<ElementType>();
      if (_database != null)
        invalidTypes = _database.GetDataAccess().InvalidSupportingElementTypes(this.Connection.ConnectionType);
      foreach (var element in construct.ElementCollection)
        {
        if (element != null && !invalidTypes.Contains(element.Type))
          {
          var intersection = new Polygon2D();
          Polygon2D ccwElementPoly = ConnectionDesignHelper.ClockwiseElementPoly(element);
          // Get the intersection of the hanger poly with this element and calculate the area and add it up.
          Polygon2DUtils.iIntersectPolygons(hangerPoly, ccwElementPoly, intersection);
          // An intersection of two points or fewer has no area and is skipped.
          if (intersection.Count > 2)
            returnValue += ConnectionDesignHelper.GetPolygonArea(intersection);
          }
        }
      return (returnValue);
      }

    /// <summary>
    /// Checks the suitability of a connector supported members.
    /// </summary>
    /// <param name="hangerAttributes">Hanger attributes.</param>
    /// <returns>True if supported members are suitable.</returns>
    private bool SuitableSupportedMemberGeometry(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, DesignFailureLog failureLog)
      {
      // The NA_CUSTOM region matches hanger members to constructs by skew; other regions match
      // them by index.
      if (DesignOptionsHandler.GetDesignRegion(_options) == LormeNixRegion.NA_CUSTOM)
        {
        return SuitableSupportedMemberGeometryNA(hangerAttributes, fixingAttributes, failureLog);
        }
      return SuitableSupportedMemberGeometryGeneral(hangerAttributes, fixingAttributes, failureLog);
      }

    /// <summary>
    /// Checks each supported construct against the hanger's supported member record of the same
    /// index, in the skew-sorted order. Thickness, wall width, depth, slope and skew failures are
    /// all logged before returning.
    /// </summary>
    private bool SuitableSupportedMemberGeometryGeneral(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, DesignFailureLog failureLog)
      {
      bool testResults = true;
      var memberIndex = 0;
      var distTol = DesignOptionsHandler.GetDistanceTolerance(_options);
      var angTol = DesignOptionsHandler.GetAngleTolerance(_options);
      foreach (EngineeredConstruct supportedConstruct in Connection.SupportedConstructs)
      {
        // A missing member record returns false at once without a log entry, even if earlier
        // constructs logged failures.
        var hangerMember = Database.FindHangerMemberRecord(hangerAttributes.HangerId, memberIndex, false);
        if (hangerMember == null)
        {
          return false;
        }

        if (!ConditionHandler.IsMinMaxTestSuccessful(supportedConstruct.TotalThickness, hangerMember.MinThickness, hangerMember.MaxThickness, distTol))
        {
          DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedThickness, supportedConstruct.TotalThickness, hangerMember.MinThickness, hangerMember.MaxThickness);
          testResults = false;
        }

          // For wall connections the supported member must be at least as wide as the fixing plus
          // its width tolerance. Example: a fixing 45 wide with tolerance 2 needs 47, so a member
          // 44 wide fails; this is logged as a thickness failure.
          if (ConnectionAttributes.WallConnection)
            {
            var fixingWidth = GetConnectionMemberWidth(supportedConstruct);
            if (fixingWidth < fixingAttributes.FixingDimensionData.OverallWidth + fixingAttributes.WidthTolerance)
              {
                DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedThickness, fixingWidth, fixingAttributes.FixingDimensionData.OverallWidth, null);
                testResults = false;
              }
            }
        // The maximum depth is lifted when max-depth checking does not apply to this construct or
        // the first supporting construct is a Nailer; the log still reports the record's MaxDepth.
        float maximumDepth = hangerMember.MaxDepth;
        if (!AllowSupportedTrussMaxDepthCheck(supportedConstruct) || this.Connection.SupportingConstructs[0].ConstructType == ConstructType.Nailer)
          maximumDepth = float.MaxValue;
        if (!ConditionHandler.IsMinMaxTestSuccessful(supportedConstruct.ElementDepth, hangerMember.MinDepth, maximumDepth, distTol))
        {
          DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedDepth, supportedConstruct.ElementDepth, hangerMember.MinDepth, hangerMember.MaxDepth);
          testResults = false;
        }
        if (!ConditionHandler.IsMinMaxTestSuccessful(supportedConstruct.Slope, hangerMember.MinSlope, hangerMember.MaxSlope, angTol))
        {
          DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedPitch, supportedConstruct.Slope, hangerMember.MinSlope, hangerMember.MaxSlope);
          testResults = false;
        }

        // CheckSupportedSkew also accepts the opposite skew when the hanger has the OppositeSkew
        // application flag.
        if (!CheckSupportedSkew(supportedConstruct.Skew, hangerMember.MinSkew, hangerMember.MaxSkew, hangerAttributes.HangerApplicationType, angTol))
        {
          DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedSkew, supportedConstruct.Skew, hangerMember.MinSkew, hangerMember.MaxSkew);
          testResults = false;
        }

        memberIndex++;
      }
        return testResults;
    }

    /// <summary>
    /// Matches NA_CUSTOM hanger members to supported constructs by skew instead of by index.
    /// Members are gathered and sorted by the width of their skew range. Each construct takes the
    /// narrowest unused member whose range fits its skew, and then the thickness, width, depth and
    /// slope checks run.
    /// </summary>
    private bool SuitableSupportedMemberGeometryNA(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, DesignFailureLog failureLog)
    {
        bool testResults = true;
        var memberIndex = 0;
        var distTol = DesignOptionsHandler.GetDistanceTolerance(_options);
        var angTol = DesignOptionsHandler.GetAngleTolerance(_options);
        //Gets all members on the hanger.
        List<HangerMember> hangerMembers = new List<HangerMember>();
        HangerMember hangerMember = null;
        // Gathers members until a lookup returns null, so member indexes must run from 0 without a
        // gap. Without supported connectors, members are read by index from the hanger; with them,
        // from the connector at that member index and connector index 0.
        while (true)
        {
            hangerMember = null;
            if (fixingAttributes.SupportedConnectors.Count == 0)
            {
                hangerMember = Database.FindHangerMemberRecord(hangerAttributes.HangerId, memberIndex, false);
            }
            else
            {
                // Xml has connectors.
                var fixingHangerConnector = GetHangerFixingConnector(fixingAttributes.SupportedConnectors, memberIndex, 0);
                if (fixingHangerConnector != null)
                {
                    var memberCenterLineId = fixingHangerConnector.MemberId;
                    hangerMember = Database.FindHangerMemberRecord(memberCenterLineId);
                }
            }
            //Break condition of loop
            if (hangerMember != null)
                hangerMembers.Add(hangerMember);
            else
                break;
            memberIndex++;
        }
        //Sorts the members in such a way that the closest skew matching comes first.
        hangerMembers.Sort((a, b) => (a.MaxSkew - a.MinSkew).CompareTo(b.MaxSkew - b.MinSkew));

        // Each construct removes its chosen member from the list, so no member serves two
        // constructs.
        foreach (var supportedConstruct in Connection.SupportedConstructs)
            {
                HangerMember currentHangerMember = null;
                //Gets the skew matching hanger members first
                foreach (var member in hangerMembers)
                {
                    // The sort puts narrow ranges first. Example: with skew ranges 0 to 45 and 0
                    // to 15 and a construct skew of 10, the 0 to 15 member is taken.
                    if (CheckSupportedSkew(supportedConstruct.Skew, member.MinSkew, member.MaxSkew, hangerAttributes.HangerApplicationType, angTol))
                    {
                        //This is the skew matching member, so takes this to be the currentHanger member.
                        currentHangerMember = member;
                        break;
                    }
                }
                //If a skew matching member is not found, gets the member with the most skew which will also reflect the failed skewCheck error.
                if (currentHangerMember == null)
                {
                    // When no member fits the skew, the member with the lowest score min(MinSkew -
                    // skew, skew - MaxSkew) is reported. Example: for skew 30, ranges 0 to 15 and
                    // 10 to 20 score -30 and -20, so the 0 to 15 member is logged.
                    float minSkewError = float.MaxValue;
                    foreach(var member in hangerMembers)
                    {
                        float thiMinSkewError = Math.Min(member.MinSkew - supportedConstruct.Skew, supportedConstruct.Skew - member.MaxSkew);
                        if(thiMinSkewError < minSkewError)
                        {
                            currentHangerMember = member;
                            minSkewError = thiMinSkewError;
                        }
                    }
                    // With no members left, the failure is logged as too few connected members
                    // rather than as a skew failure.
                    if (currentHangerMember != null)
                        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedSkew, supportedConstruct.Skew, currentHangerMember.MinSkew, currentHangerMember.MaxSkew);
                    else
                        DesignFailureLogUtilities.Add(failureLog, 
                            HangerDesignStatus.InsufficientSplayedToeNailConnectedMembers, 
                            this.Connection.SupportedConstructs.Count, 
                            hangerAttributes.SupportedMembers.Count, 
                            hangerAttributes.SupportedMembers.Count);
                    // Returns at once, even under LogAllFailureReasons, so later constructs are
                    // not checked.
                    return false;
                }
                else
                {
                    //Remove alaready selected hanger member from the lsit of hanger members.
                    hangerMembers.Remove(currentHangerMember);
                }
                
                
                // Skew is not checked again here, because the member was chosen for it.
                if (!ConditionHandler.IsMinMaxTestSuccessful(supportedConstruct.TotalThickness, currentHangerMember.MinThickness, currentHangerMember.MaxThickness, distTol))
                {
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedThickness, supportedConstruct.TotalThickness, currentHangerMember.MinThickness, currentHangerMember.MaxThickness);
                    testResults = false;
                }
                if (ConnectionAttributes.WallConnection)
                {
                    var fixingWidth = GetConnectionMemberWidth(supportedConstruct);
                    if (fixingWidth < fixingAttributes.FixingDimensionData.OverallWidth + fixingAttributes.WidthTolerance)
                    {
                        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedThickness, fixingWidth, fixingAttributes.FixingDimensionData.OverallWidth, null);
                        testResults = false;
                    }
                }
                float maximumDepth = currentHangerMember.MaxDepth;
                if (!AllowSupportedTrussMaxDepthCheck(supportedConstruct) || this.Connection.SupportingConstructs[0].ConstructType == ConstructType.Nailer)
                    maximumDepth = float.MaxValue;
                if (!ConditionHandler.IsMinMaxTestSuccessful(supportedConstruct.ElementDepth, currentHangerMember.MinDepth, maximumDepth, distTol))
                {
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedDepth, supportedConstruct.ElementDepth, currentHangerMember.MinDepth, currentHangerMember.MaxDepth);
                    testResults = false;
                }
                if (!ConditionHandler.IsMinMaxTestSuccessful(supportedConstruct.Slope, currentHangerMember.MinSlope, currentHangerMember.MaxSlope, angTol))
                {
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSupportedPitch, supportedConstruct.Slope, currentHangerMember.MinSlope, currentHangerMember.MaxSlope);
                    testResults = false;
                }
            }
            // Result of the thickness, width, depth and slope checks over all constructs.
            return testResults;
    }

    /// <summary>
    /// Returns true if the supported construct skew falls into the hanger min, max skew range.
    /// </summary>
    /// <param name="skew"></param>
    /// <param name="minimumSkew"></param>
    /// <param name="maximumSkew"></param>
    /// <param name="angleTolerance"></param>
    /// <returns></returns>
    private bool CheckSupportedSkew(float skew, float minimumSkew, float maximumSkew, HangerApplicationType hangerApplicationType, float angleTolerance)
      {
      // Passes when the skew is within the range plus tolerance; otherwise hangers with the
      // OppositeSkew flag may pass by mirroring the skew. Example: with range 0 to 45, skew 150
      // gives 180 - 150 = 30, which fits, so it passes; skew -20 is tested as 20 and also passes.
      var bReturn = true;

      if (!ConditionHandler.IsMinMaxTestSuccessful(skew, minimumSkew, maximumSkew, angleTolerance))
        {
        bReturn = false;
        // The band tests that choose how to mirror use zero tolerance. A skew between 0 and 90, or
        // outside -90 to 180, that missed the range gets no second try.
        if (hangerApplicationType.HasFlag(HangerApplicationType.OppositeSkew))
          {
          // The result is true if the opposite skew is accepted.
          if (ConditionHandler.IsMinMaxTestSuccessful(skew, 90.0f, 180.0f, 0.0f))
            {
            if (ConditionHandler.IsMinMaxTestSuccessful(180f - skew, minimumSkew, maximumSkew, angleTolerance))
              bReturn = true;
            }
          else if (ConditionHandler.IsMinMaxTestSuccessful(skew, -90.0f, 0.0f, 0.0f))
            {
            if (ConditionHandler.IsMinMaxTestSuccessful(System.Math.Abs(skew), minimumSkew, maximumSkew, angleTolerance))
              bReturn = true;
            }

          }
        }
      return (bReturn);
      }

    /// <summary>
    /// Returns true if supported truss max depth is allowed.
    /// </summary>
    /// <param name="construct"></param>
    /// <returns></returns>
    private bool AllowSupportedTrussMaxDepthCheck(EngineeredConstruct construct)
      {
      // Only truss top and bottom chords can have the max-depth check turned off; any other
      // construct type keeps it.
      var returnValue = true;
      if (construct.ConstructType == ConstructType.TrussBottomChord || construct.ConstructType == ConstructType.TrussTopChord)
        returnValue = DesignOptionsHandler.GetAllowSupportedTrussMaxDepthCheck(_options);
      return (returnValue);
      }

    private bool AllowIsInStockFlagCheck(HangerDesignOptions options)
    {
      // Stock is checked only when options are present, non-stocked hangers are not considered,
      // and DesignOptionsHandler allows the check.
      var returnValue = false;
      if (options != null && !options.ConsiderNonStockedHangers)
      {
        returnValue = DesignOptionsHandler.GetAllowIsInStockFlagCheck(options);
      }
      return returnValue;
    }

    /// <summary>
    /// Checks if a hanger fixing area and the excluded area overlap.
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="fixingAttributes"></param>
    /// <returns></returns>
    private bool DoesHangerFixingAreaAndExcludedAreaOverlap(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes)
      {
      // Reports whether the fixing's hanger rectangle meets an excluded area on the same
      // connection face. Only non-custom hangers on hanger connections, with fixing data and
      // options present, are tested.
      var overLap = false;
      if (fixingAttributes != null && this._options != null && this.Connection.ConnectionType == ConnectionType.Hanger)
        {
        var hangerPoly = new Polygon2D();
        var face = ConnectionFace.Undefined;
        if (hangerAttributes.IsCustom == false)
          {
          // hangerPoly is passed non-null so GetHangerArea fills it. face comes back as the last
          // supported construct's connection face, or Undefined when there is no dimension data.
          var hangerArea = GetHangerArea(fixingAttributes.FixingDimensionData, ref hangerPoly, ref face);
          if (hangerArea != null && hangerPoly != null && _options.ExcludeArea != null && _options.ExcludeArea.Count > 0)
            {
            foreach (var excludedPolygon in _options.ExcludeArea)
              {
              // An Undefined face matches no excluded area.
              if (face != ConnectionFace.Undefined && excludedPolygon.ConnectionFace == face)
                {
                var intersection = new Polygon2D();
                // More than two intersection points means the overlap has area.
                if (Polygon2DUtils.iIntersectPolygons(hangerPoly, excludedPolygon.Polygon, intersection) > 2)
                  {
                  overLap = true;
                  break;
                  }
                // no intersection
                }
              }
            }
          }
        }
      return (overLap);
      }

    /// <summary>
    /// Calculates the hanger area.
    /// </summary>
    /// <param name="hangerDimensionData">The hanger dimension data.</param>
    /// <returns>Returns the hanger area according to hanger dimension data.</returns>
    private List<PointF> GetHangerArea(HangerDimensionData hangerDimensionData)
      {
      // Wrapper for fixing records that need only the corner list, not the polygon or the face.
      Polygon2D polygon = null;
      var face = ConnectionFace.Undefined;
      return (GetHangerArea(hangerDimensionData, ref polygon, ref face));
      }

    /// <summary>
    /// Calculates the bottom truss intersection area.
    /// </summary>
    /// <param name="hangerDimensionData">The hanger dimension data.</param>
    /// <returns>Returns the bottom truss intersection area according to hanger dimension data.</returns>
    private List<PointF> GetHangerArea(HangerDimensionData hangerDimensionData, ref Polygon2D hangerPoly, ref ConnectionFace connectionFace)
      {
      // Builds the hanger rectangle on the supported side. Width and offset come from the
      // dimension data and the base sits at the connection centre. The horizontal position comes
      // from PositionMode, relative to the combined thickness of the supported constructs. Returns
      // null and leaves hangerPoly empty for non-hanger connections, missing data or a degenerate
      // rectangle.
      List<PointF> hangerArea = null;
      connectionFace = ConnectionFace.Undefined;
      // Cleared first so that no earlier points remain when no rectangle is built.
      if (hangerPoly != null)
        {
        hangerPoly.Clear();
        }
      if (hangerDimensionData != null && this.Connection.ConnectionType == ConnectionType.Hanger)
        {
        var overallWidth = (float)hangerDimensionData.OverallWidth;
        var overallHeight = (float)hangerDimensionData.OverallHeight;
        var leftFlangeWidth = (float)hangerDimensionData.LeftFlangeWidth;
        var originOffset = (float)hangerDimensionData.OriginOffset;
        PositionMode positionMode = hangerDimensionData.PositionMode;
        var centerPoint = new Point2D(this._connection.Centre.X, this._connection.Centre.Y);

        // A NaN origin offset switches to CheckRange and rebuilds the width and offset from the
        // flange widths. Example: width 100 with a left flange of 30 splits into 30 and 70, so the
        // width becomes 40 and the offset 30 + 20 = 50.
        if (float.IsNaN(originOffset))
          {
          positionMode = PositionMode.CheckRange;
          var absoluteWidth = Math.Abs(overallWidth);
          var absoluteLeftFlangeWidth = Math.Abs(leftFlangeWidth);
          var smallerWidth = absoluteLeftFlangeWidth;
          var largerWidth = absoluteWidth - absoluteLeftFlangeWidth;
          if (smallerWidth > largerWidth)
            {
            var swapWidth = smallerWidth;
            smallerWidth = largerWidth;
            largerWidth = swapWidth;
            }
          overallWidth = (largerWidth - smallerWidth);
          originOffset = (absoluteLeftFlangeWidth + overallWidth / 2.0f);
          }

        // Used for the evaluation for the largest depth
        var largestDepth = 0.0f;
        var sumConstructThickness = 0.0f;
        connectionFace = ConnectionFace.Undefined;
        // The supported constructs' thicknesses are summed, the largest depth is kept, and the
        // face is taken from the last construct.
        foreach (EngineeredConstruct construct in this.Connection.SupportedConstructs)
          {
          sumConstructThickness += (float)construct.TotalThickness;
          largestDepth = (float)Math.Max((double)largestDepth, construct.ElementDepth);
          connectionFace = construct.ConnectionFace;
          }

        var xposMinusThickness = centerPoint.X - sumConstructThickness / 2.0f;
        var xposBackChordCenter = centerPoint.X;
        var xposPlusThickness = centerPoint.X + sumConstructThickness / 2.0f;
        // On the bottom face the offset is measured from the other side and the thickness edges
        // swap. Example: width 100 and offset 20 give an offset of 80.
        if (connectionFace == ConnectionFace.Bottom)
          {
          // The hangerDimension left and right are defined by the specified face so must flip the width for top
          // Same with the origin offset
          leftFlangeWidth = (float)hangerDimensionData.RightFlangeWidth;
          originOffset = (overallWidth - originOffset);
          xposMinusThickness = centerPoint.X + sumConstructThickness / 2.0f;
          xposPlusThickness = centerPoint.X - sumConstructThickness / 2.0f;
          }
        var left = xposBackChordCenter;
        var distributed = xposBackChordCenter;
        var right = xposBackChordCenter;
        // With no usable width or height, the rectangle falls back to the supported constructs
        // themselves. Example: two supported constructs 45 thick with a deepest depth of 240 give
        // width 90, height 240 and offset 45, spanning 45 on each side of the centre.
        if (Tolerance.IsNearZero(overallWidth) || Tolerance.IsNearZero(overallHeight))
          {
          overallWidth = sumConstructThickness;
          overallHeight = largestDepth;
          originOffset = sumConstructThickness / 2.0f;
          positionMode = PositionMode.CheckRange;
          }
        // x position where the left side of the hanger should be, which can vary based on center point of hanger supporting constructs.
        // Using positionmode which gives you for left range param, right range etc.
        if (positionMode == PositionMode.CheckRange)
          {
          // CheckRange positions the rectangle from the centre. Example: centre 0, offset 50 and
          // width 40 give left -50 and right -10.
          left = distributed - originOffset;
          right = distributed + (overallWidth - originOffset);
          }
        else if (positionMode == PositionMode.Left)
          {
          // Left mode positions the rectangle from the minus-thickness edge. Example: centre 0,
          // total thickness 90, offset 10 and width 60 put the edge at -45, so left is -55 and
          // right is 5.
          left = xposMinusThickness - originOffset;
          right = xposMinusThickness + (overallWidth - originOffset);
          }
        else if (positionMode == PositionMode.Right)
          {
          // Right mode positions the rectangle from the plus-thickness edge in the same way.
          left = xposPlusThickness - originOffset;
          right = xposPlusThickness + (overallWidth - originOffset);
          }
        // Modes other than these three leave left and right at the centre, so this test yields no
        // rectangle for them.
        if ((right - left) > 0.0 && overallHeight > 0.0f)
          {
          hangerArea = new List<PointF>();
          hangerArea.Add(new PointF((float)left, centerPoint.Y));
          hangerArea.Add(new PointF((float)left, centerPoint.Y + overallHeight));
          hangerArea.Add(new PointF((float)right, centerPoint.Y + overallHeight));
          hangerArea.Add(new PointF((float)right, centerPoint.Y));
          if (hangerArea != null && hangerPoly != null)
            {
            foreach (var area in hangerArea)
              {
              hangerPoly.Add(new Point2D(area.X, area.Y));
              }
            }
          }
        }
      return (hangerArea);
      }

    /// <summary>
    /// Checks for a vertical connection between supporting and supported constructs.
    /// </summary>
    /// <param name="hangerAttributes">Attributes of hanger to be used.</param>
    /// <param name="failureLog">A record of failure messages.</param>
    /// <returns>True if attributes satisfy rule.</returns>
    private bool ConstructVerticalConnectionCheck(HangerAttributeData hangerAttributes, DesignFailureLog failureLog)
      {
      // Checks that the vertical spans of the supporting and supported constructs meet as
      // Connection.RequiredVerticalConnectionSegmentOverlap requires. A threshold of zero or more
      // needs an overlap at least that long. A negative threshold limits the endpoint distances
      // between the spans to its size. Connections without constructs on both sides, other
      // connection types, skewed toe-nail products and constructs lacking connection points all
      // pass.
      var bReturn = true;
      if (this.Connection.SupportingConstructs.Count > 0 && this.Connection.SupportedConstructs.Count > 0)
        {
        if (this.Connection.ConnectionType == ConnectionType.Hanger || this.Connection.ConnectionType == ConnectionType.TieDown)
          {

          if (hangerAttributes.ProductType != ConnectorProductFilterType.SkewedToeNail)
            {
            var isOverlapping = false;
            var isIntersecting = false;
            var validConnectionPoints = true;
            // A null connection point on any construct skips the check, which then passes.
            foreach (var construct in Connection.SupportingConstructs)
              {
              if (construct.LowerConnectionPoint == null || construct.UpperConnectionPoint == null)
                {
                validConnectionPoints = false;
                break;
                }
              }
            // The supported construct's location is checked as well so that connectors are not wedged
            // into constructs which do not have super imposed connection points.
            if (validConnectionPoints)
              {
              foreach (var construct in Connection.SupportedConstructs)
                {
                if (construct.LowerConnectionPoint == null || construct.UpperConnectionPoint == null)
                  {
                  validConnectionPoints = false;
                  break;
                  }
                }
              }
            if (validConnectionPoints)
              {
              var intersectionThreshold = Connection.RequiredVerticalConnectionSegmentOverlap;
              
              // Each side's span runs from the highest upper point to the lowest lower point of
              // its constructs.
              float? topOfSupportingMember = null;
              float? bottomOfSupportingMember = null;
              foreach (var supportingConstruct in Connection.SupportingConstructs)
                {
                topOfSupportingMember = !topOfSupportingMember.HasValue ? supportingConstruct.UpperConnectionPoint.Value.Y : Math.Max(topOfSupportingMember.Value, supportingConstruct.UpperConnectionPoint.Value.Y);
                bottomOfSupportingMember = !bottomOfSupportingMember.HasValue ? supportingConstruct.LowerConnectionPoint.Value.Y : Math.Min(bottomOfSupportingMember.Value, supportingConstruct.LowerConnectionPoint.Value.Y);
                }
              float? topOfSupportedMember = null;
              float? bottomOfSupportedMember = null;
              foreach (var supportedConstruct in Connection.SupportedConstructs)
                {
                topOfSupportedMember = !topOfSupportedMember.HasValue ? supportedConstruct.UpperConnectionPoint.Value.Y : Math.Max(topOfSupportedMember.Value, supportedConstruct.UpperConnectionPoint.Value.Y);
                bottomOfSupportedMember = !bottomOfSupportedMember.HasValue ? supportedConstruct.LowerConnectionPoint.Value.Y : Math.Min(bottomOfSupportedMember.Value, supportedConstruct.LowerConnectionPoint.Value.Y);
                }
              if (topOfSupportingMember.HasValue && bottomOfSupportingMember.HasValue && topOfSupportedMember.HasValue && bottomOfSupportedMember.HasValue)
                {
                // Max and min are taken again so that a span whose upper point lies below its
                // lower point is still ordered.
                var supportingMemberTop = Math.Max(topOfSupportingMember.Value, bottomOfSupportingMember.Value);
                var supportingMemberBottom = Math.Min(topOfSupportingMember.Value, bottomOfSupportingMember.Value);
                var supportedMemberTop = Math.Max(topOfSupportedMember.Value, bottomOfSupportedMember.Value);
                var supportedMemberBottom = Math.Min(topOfSupportedMember.Value, bottomOfSupportedMember.Value);

                LineSeg2D connectedSegment = null;
                float? minDistance = null;
                var distTol = _options.DistanceTolerance ?? Tolerance.Distance;
                // Both spans are placed on x = 0, so only their Y ranges matter.
                var supportingLine = new LineSeg2D(new Point2D(0.0f, supportingMemberBottom), new Point2D(0.0f, supportingMemberTop));
                var supportedLine = new LineSeg2D(new Point2D(0.0f, supportedMemberBottom), new Point2D(0.0f, supportedMemberTop));

                // Example: supporting span 0 to 300, supported span 100 to 250 and threshold 200
                // give an overlap of 150, shorter than 200, so the check fails as overlapped. With
                // no overlap at all, and no allowable case, it fails both as overlapped and as not
                // intersecting.
                if (Tolerance.IsNearZero(intersectionThreshold) || intersectionThreshold > 0.0)
                  {
                  connectedSegment = new LineSeg2D();
                  if (LineSeg2DUtils.LineSegmentsOverlap(supportingLine.Start, supportingLine.End, supportedLine.Start, supportedLine.End, distTol, connectedSegment)
                    || AllowableOverlap(supportingLine, supportedLine))
                    {
                    if (connectedSegment.Length < intersectionThreshold)
                      isOverlapping = true;
                    }
                  else
                    isOverlapping = isIntersecting = true;
                  }
                else if (intersectionThreshold < 0.0)
                  {
                  // With a negative threshold, the distances from each end of one span to the
                  // other span are taken both ways. If all four are non-negative and the smallest
                  // exceeds both Tolerance.Distance and the threshold's size, the check fails.
                  // Example: threshold -10 with a smallest distance of 25 fails; 5 passes.
                  var startToEnd = LineSeg2DUtils.GetDistFromPoint(supportingLine, supportedLine.Start);
                  var endToEnd = LineSeg2DUtils.GetDistFromPoint(supportingLine, supportedLine.End);
                  if (startToEnd >= 0.0 && endToEnd >= 0.0)
                    {
                    minDistance = Math.Min(startToEnd, endToEnd);
                    startToEnd = LineSeg2DUtils.GetDistFromPoint(supportedLine, supportingLine.Start);
                    endToEnd = LineSeg2DUtils.GetDistFromPoint(supportedLine, supportingLine.End);
                    if (startToEnd >= 0.0 && endToEnd >= 0.0)
                      {
                      minDistance = Math.Min(minDistance.Value, Math.Min(startToEnd, endToEnd));
                      if (Tolerance.Distance < minDistance && minDistance > Math.Abs(intersectionThreshold))
                        isOverlapping = true;
                      }
                    }
                  }
                bReturn = (!isOverlapping && !isIntersecting);
                if (!bReturn && failureLog != null)
                  {
                  if (isOverlapping)
                    {
                    // The logged length is the overlap in the non-negative case, or the negated
                    // smallest distance (0 when near zero) in the negative case.
                    float? reportLength = null;
                    if (connectedSegment != null)
                      reportLength = connectedSegment.Length;
                    else if (minDistance.HasValue)
                      reportLength = Tolerance.IsNearZero(minDistance.Value) ? 0.0f : -(minDistance.Value);
                    if(reportLength.HasValue)
                      DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.ConnectionOverlappedForRequiredConnectionSegment, reportLength.Value, null, null);
                    }
                  if (isIntersecting)
                    DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.ConstructsDoNotIntersect);
                  }
                }
              }
            }
          }
        }
      return (bReturn);
      }

    private bool AllowableOverlap(LineSeg2D supportingSeg, LineSeg2D supportedSeg)
      {
      bool bReturn = false;
      // This will allow a connector to be sure if and only if the connector is a skewedToeNail
      // there are zero blocking require
      // this is NOT in support mode.
      // and the members are exactly the same size - meaning the two clumps are exactly overlapping.
      if (Connection.ConnectorProductTypeFilter.HasFlag(ConnectorProductFilterType.BlockingRequired) ||
          Connection.ConnectorProductTypeFilter.HasFlag(ConnectorProductFilterType.SkewedToeNail))
        {
        if (LineSeg2DUtils.AreSame(supportingSeg, supportedSeg) && 
          Tolerance.IsNearZero(supportedSeg.Length) && 
          Tolerance.IsNearZero(supportingSeg.Length))
          {
            bReturn = true;
          }
        }
      return bReturn;
      }

    /// <summary>
    /// Returns the first record among the ids whose member and connector indexes both match, or
    /// null; each id costs a database lookup.
    /// </summary>
    private HangerFixingConnector GetHangerFixingConnector(List<Guid> supportedConnectors, int memberIndex, int connectorIndex)
      {
      HangerFixingConnector returnValue = null;
      foreach (var xmlId in supportedConnectors)
        {
        var hangerFixingConnector = Database.FindHangerFixingConnectorRecord(xmlId);
        if (hangerFixingConnector != null && hangerFixingConnector.MemberIndex == memberIndex && hangerFixingConnector.ConnectorIndex == connectorIndex)
          {
          returnValue = hangerFixingConnector;
          break;
          }
        }
      return (returnValue);
      }

    /// <summary>
    /// Calculates width of supported construct based on element max and min x extents.
    /// </summary>
    /// <param name="construct">The construct.</param>
    /// <returns>The width.</returns>
    private float GetConnectionMemberWidth(EngineeredConstruct construct)
      {
      // Width of the construct's element ring along X: the largest vertex X minus the smallest.
      // Example: vertices at X 10, 30 and 55 give 45.
      double minX = 0;
      double maxX = 0;
      bool firstPoint = true;
      foreach (var point in construct.ElementRing.Vertices)
        {
        if (firstPoint)
          {
          minX = point.X;
          maxX = point.X;
          firstPoint = false;
          }
        else
          {
          if (point.X < minX)
            minX = point.X;
          if (point.X > maxX)
            maxX = point.X;
          }
        }
      // A ring with no vertices also gives 0 here and takes the thickness fallback below.
      var returnValue = (float)(maxX - minX);
      // if the values are equal this could be a rotated construct, we need to calculate using an orientation matrix. 
      // This is where we plugin the thickness.
      if (Math.Abs(returnValue) < DesignOptionsHandler.GetDistanceTolerance(_options))
        returnValue = construct.ElementThickness * construct.PlyQuantity;
      // Example of the fallback: element thickness 38 and ply quantity 2 give 76.
      return (returnValue);
      }

    /// <summary>
    /// Method for checking condition of a certain condition type hanger condition associated with a Nail. 
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="conditionType"></param>
    /// <param name="conditionUsageType"></param>
    /// <returns></returns>
    private bool HasHangerConditionOfType(HangerAttributeData hangerAttributes, HangerConditionType conditionType, HangerConditionUsageType conditionUsageType)
      {
      // Presence mode returns true when a supporting or supported condition expression of the
      // hanger holds a condition of this type and usage; nothing is evaluated.
      HangerCondition failedCondition = null;
      return (CheckFilteredHangerConditionList(hangerAttributes, conditionType, conditionUsageType, ref failedCondition, null, true));
      }

    /// <summary>
    /// Method for checking hanger conditions. 
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="conditionFailure"></param>
    /// <returns></returns>
    private bool HangerConditionCheck(HangerAttributeData hangerAttributes, DesignFailureLog.ConditionFailure conditionFailure)
      {
      // Evaluates the hanger conditions and stops at the first construct whose conditions fail,
      // filling conditionFailure.
      HangerCondition failedCondition = null;
      return (CheckFilteredHangerConditionList(hangerAttributes, HangerConditionType.Unchecked, HangerConditionUsageType.Fail, ref failedCondition, conditionFailure));
      }

    /// <summary>
    /// Method for returning the hanger Condition which Failed in design operation. 
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="checkType"></param>
    /// <param name="checkUsageType"></param>
    /// <returns></returns>
    private HangerCondition GetFailedCondition(HangerAttributeData hangerAttributes, HangerConditionType checkType, HangerConditionUsageType checkUsageType)
      {
      // Evaluates the conditions and returns the one ConditionHandler reported as failed, or null
      // when none was reported.
      HangerCondition failedCondition = null;
      CheckFilteredHangerConditionList(hangerAttributes, checkType, checkUsageType, ref failedCondition, null);
      return (failedCondition);
      }

    /// <summary>
    /// Checks the hanger conditions of the supporting and supported constructs.
    /// </summary>
    /// <param name="hangerAttributes"></param>
    /// <param name="checkType"></param>
    /// <param name="checkUsageType"></param>
    /// <param name="failedCondition"></param>
    /// <param name="conditionFailure"></param>
    /// <returns></returns>
    private bool CheckFilteredHangerConditionList(HangerAttributeData hangerAttributes, HangerConditionType checkType, HangerConditionUsageType checkUsageType,
      ref HangerCondition failedCondition, DesignFailureLog.ConditionFailure conditionFailure, bool checkConditionPresenceInExpression = false)
      {
      // Walks the hanger's condition expressions for each supporting construct, then each
      // supported construct. It either looks for a condition of a given type (presence mode) or
      // evaluates the conditions (check mode).
      string calculationNote = null;
      // Presence mode starts false and turns true only on a match; check mode starts true and
      // returns false at the first failing construct.
      bool addConditionSuccess = checkConditionPresenceInExpression == false;
      // Shared across constructs: hangerAttributes.Mount becomes Top whenever ConditionHandler
      // leaves this at Top, and it is not set back to Face here.
      Mount mount = Mount.Face;
      for (var index = 0; index < this.Connection.SupportingConstructs.Count; index++)
        {
        var supportingConstruct = this.Connection.SupportingConstructs[index];
        // The index picks the expressions for that construct, and true selects the supporting
        // side.
        var hangerConditions = Database.GetHangerConditionExpressions(hangerAttributes.HangerId, index, true);
        if (hangerConditions != null && hangerConditions.Count > 0)
          {
          if (checkConditionPresenceInExpression)
            {
            var conditions = ConditionHandler.GetConditionsOfType(Database, hangerConditions, checkType, checkUsageType);
            if (conditions != null && conditions.Count > 0)
              return true;
            }
          else if (!ConditionHandler.CheckCondition(Database, hangerConditions, checkType, checkUsageType, supportingConstruct, this.Connection, Options, conditionFailure, hangerAttributes.HangerDimensionData, true, ref failedCondition, ref mount, ref calculationNote))
            return (false);
          }
        if (mount == Mount.Top)
          hangerAttributes.Mount = Mount.Top;
        }
      for (var index = 0; index < this.Connection.SupportedConstructs.Count; index++)
        {
        var supportedConstruct = this.Connection.SupportedConstructs[index];
        var hangerConditions = this.Database.GetHangerConditionExpressions(hangerAttributes.HangerId, index, false);
        if (hangerConditions != null && hangerConditions.Count > 0)
          {
          if (checkConditionPresenceInExpression)
            {
            var conditions = ConditionHandler.GetConditionsOfType(Database, hangerConditions, checkType, checkUsageType);
            if (conditions != null && conditions.Count > 0)
              return true;
            }
          else if (!ConditionHandler.CheckCondition(Database, hangerConditions, checkType, checkUsageType, supportedConstruct, this.Connection, this.Options, conditionFailure, hangerAttributes.HangerDimensionData, false, ref failedCondition, ref mount, ref calculationNote))
            return (false);
          }
        if (mount == Mount.Top)
          hangerAttributes.Mount = Mount.Top;
        }
      
      // A calculation note is stored only when the checks get this far; an early failure drops it.
      if (!string.IsNullOrEmpty(calculationNote))
        hangerAttributes.SolutionNotes = calculationNote;
      return (addConditionSuccess);
      }

    /// <summary>
    /// Method for checking fixing condition of a certain condition type fixing condition associated with a fixing. 
    /// </summary>
    /// <param name="fixingAttributes">The fixing for which the condition is to be checked for. </param>
    /// <param name="conditionType"></param>
    /// <param name="conditionUsageType"></param>
    /// <returns>True if the condition of provided conditionType is available for the fixing,otherwise false. </returns>
    private bool HasFixingConditionOfType(FixingAttributeData fixingAttributes, HangerConditionType conditionType, HangerConditionUsageType conditionUsageType)
      {
      // Presence mode for the fixing's own expressions; nothing is evaluated.
      HangerCondition failedCondition = null;
      return (CheckFilteredFixingCondition(fixingAttributes, conditionType, conditionUsageType, fixingAttributes.FixingDimensionData, ref failedCondition, null, true));
      }

    /// <summary>
    /// Method for checking fixing condition. 
    /// </summary>
    /// <param name="fixingAttributes">The fixing for which the condition is to be checked for. </param>
    /// <param name="conditionFailure"></param>
    private bool FixingConditionCheck(FixingAttributeData fixingAttributes, DesignFailureLog.ConditionFailure conditionFailure)
      {
      // Evaluates the fixing's conditions. Under LogAllFailureReasons it carries on past failures
      // and returns false at the end.
      HangerCondition failedCondition = null;
      return (CheckFilteredFixingCondition(fixingAttributes, HangerConditionType.Unchecked, HangerConditionUsageType.Fail, fixingAttributes.FixingDimensionData, ref failedCondition, conditionFailure));
      }

    /// <summary>
    /// Method for returning the fixing Condition which Failed in design operation. 
    /// </summary>
    /// <param name="fixingAttributes">The fixing for which the condition is to be checked for. </param>
    /// <param name="checkType"></param>
    /// <param name="checkUsageType"></param>
    /// <returns></returns>
    private HangerCondition GetFailedCondition(FixingAttributeData fixingAttributes, HangerConditionType checkType, HangerConditionUsageType checkUsageType)
      {
      // Evaluates the fixing's conditions and returns the one reported as failed, or null.
      HangerCondition failedCondition = null;
      CheckFilteredFixingCondition(fixingAttributes, checkType, checkUsageType, fixingAttributes.FixingDimensionData, ref failedCondition, null);
      return (failedCondition);
      }

    /// <summary>
    /// Method for Checking a condition for a certain condition type and condition usage type fixing condition associated with a fixing. 
    /// </summary>
    /// <param name="fixingAttributes">The fixing for which the condition is to be checked for. </param>
    /// <param name="checkType"></param>
    /// <param name="checkUsageType"></param>
    /// <param name="hangerDimensionData"></param>
    /// <param name="failedCondition"></param>
    /// <param name="conditionFailure"></param>
    /// <returns></returns>
    private bool CheckFilteredFixingCondition(FixingAttributeData fixingAttributes, HangerConditionType checkType, HangerConditionUsageType checkUsageType, HangerDimensionData hangerDimensionData, ref HangerCondition failedCondition, DesignFailureLog.ConditionFailure conditionFailure, bool checkConditionPresenceInExpression = false)
      {
      // Same walk as the hanger version, over the fixing's supporting and supported expressions.
      // Here, however, failures can be collected under LogAllFailureReasons and the solution note
      // is saved on failure.
      string calculationNote = null;
      bool addConditionSuccess = checkConditionPresenceInExpression == false;

      var preferences = this.Options;
      // Expected as one queue of expressions per supporting construct, in order; extra queues are
      // ignored, and constructs without a queue are not checked.
      var supportingConditions = Database.GetFixingSupportingConditionExpressions(fixingAttributes.FixingId);
      if (supportingConditions != null && supportingConditions.Count > 0)
      {
        // Each entry is cast to Queue<ConditionExpressionParameter>, so a non-null entry of
        // another type throws InvalidCastException.
        var supportingCollection = (System.Collections.IEnumerator)supportingConditions.GetEnumerator();
        // Reset for each side, so a Top result on the supporting side does not carry into the
        // supported walk.
        var mount = Mount.Face;
        for (var index = 0; supportingCollection.MoveNext() && index < this.Connection.SupportingConstructs.Count; index++)
        {
          var conditions = (Queue <ConditionExpressionParameter>)supportingCollection.Current;
          if (conditions != null && conditions.Count > 0)
          {
            if (checkConditionPresenceInExpression)
            {
              var returnConditions = ConditionHandler.GetConditionsOfType(Database, conditions, checkType, checkUsageType);
              if (returnConditions != null && returnConditions.Count > 0)
                return true;
            }
            else
              if (!ConditionHandler.CheckCondition(Database, conditions, checkType, checkUsageType,
              this.Connection.SupportingConstructs[index],
              this.Connection,
              preferences, conditionFailure,
              hangerDimensionData,
              true,
              ref failedCondition,
              ref mount,
              ref calculationNote))
              {
                // The note is saved before returning so the failure record can show the
                // calculation.
                if (!string.IsNullOrEmpty(calculationNote))
                  fixingAttributes.SolutionNotes = calculationNote;
                // Under LogAllFailureReasons later constructs are still evaluated, and the result
                // stays false.
                if (!this.Options.LogAllFailureReasons)
                  return false;
                addConditionSuccess = false;
              }
          }
          if (mount == Mount.Top)
            fixingAttributes.Mount = Mount.Top;
        }
      }

      var supportedConditions = Database.GetFixingSupportedConditionExpressions(fixingAttributes.FixingId);
      if (supportedConditions != null && supportedConditions.Count > 0)
      {
        var supportedCollection = (System.Collections.IEnumerator)supportedConditions.GetEnumerator();
        var mount = Mount.Face;
        for (var index = 0; supportedCollection.MoveNext() && index < this.Connection.SupportedConstructs.Count; index++)
        {
          var conditions = (Queue<ConditionExpressionParameter>)supportedCollection.Current;
          if (conditions != null && conditions.Count > 0)
          {
            if (checkConditionPresenceInExpression)
            {
              var returnConditions = ConditionHandler.GetConditionsOfType(Database, conditions, checkType, checkUsageType);
              if (returnConditions != null && returnConditions.Count > 0)
                return true;
            }
            else
              if (!ConditionHandler.CheckCondition(Database, conditions, checkType, checkUsageType,
              this.Connection.SupportedConstructs[index],
              this.Connection,
              preferences, conditionFailure,
              hangerDimensionData,
              false,
              ref failedCondition,
              ref mount,
              ref calculationNote))
            {
              if (!string.IsNullOrEmpty(calculationNote))
                fixingAttributes.SolutionNotes = calculationNote;
              if (!this.Options.LogAllFailureReasons)
                return false;
              addConditionSuccess = false;
            }
          }
          if (mount == Mount.Top)
            fixingAttributes.Mount = Mount.Top;
        }
      }
      // The last note produced overwrites any note saved during a failure.
      if (!string.IsNullOrEmpty(calculationNote))
        fixingAttributes.SolutionNotes = calculationNote;
      return (addConditionSuccess);
      }

    /// <summary>
    /// Method for Checking a condition for a certain condition type and condition usage type fixing condition 
    /// associated with a fixing and hanger. 
    /// </summary>
    /// <param name="fixingAttributes">The fixing for which the condition is to be checked for. </param>
    /// <param name="hangerAttributes"></param>
    /// <param name="checkType"></param>
    /// <param name="checkUsageType"></param>
    /// <returns></returns>
    private HangerCondition GetFailedDesignExtCondition(FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, HangerConditionType checkType, HangerConditionUsageType checkUsageType)
      {
      // The fixing's conditions take precedence; the hanger's are examined only when the fixing
      // reports no failed condition.
      HangerCondition failedCondition = null;
      // Look at the fixing first
      failedCondition = GetFailedCondition(fixingAttributes, checkType, checkUsageType);
      if (failedCondition == null)
        failedCondition = GetFailedCondition(hangerAttributes, checkType, checkUsageType);
      return (failedCondition);
      }

    /// <summary>
    /// Method for Checking a condition for a certain condition type and condition usage type fixing condition 
    /// associated with a fixing and hanger. 
    /// </summary>
    /// <param name="fixingAttributes">The fixing for which the condition is to be checked for. </param>
    /// <param name="hangerAttributes"></param>
    /// <param name="checkType"></param>
    /// <param name="checkUsageType"></param>
    /// <returns>True if the condition of provided condition type is available for the fixing or hanger,otherwise false. </returns>
    private bool HasConditionOfType(FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, HangerConditionType checkType, HangerConditionUsageType checkUsageType)
      {
      // True when the fixing, or failing that the hanger, has a condition of this type and usage.
      bool? hasConditionOfType = HasFixingConditionOfType(fixingAttributes, checkType, checkUsageType);
      if (hasConditionOfType == false)
        hasConditionOfType = HasHangerConditionOfType(hangerAttributes, checkType, checkUsageType);
      return (hasConditionOfType.Value);
      }

    /// <summary>
    /// Designs the hanger's fixings, either every fixing when fixingID is Guid.Empty or just the
    /// matching one. Each goes into a FixingDesignRecord added to fixingRecords, and the result is
    /// true when at least one fixing passed.
    /// </summary>
    private bool SuitableHangerFixing(HangerAttributeData hangerAttributes, Guid fixingID, List<FixingDesignRecord> fixingRecords, DesignFailureLog hangerFailureLog)
      {
      bool returnValue = false;
      var fixingRecordIDList = Database.GetHangerFixingIdList(hangerAttributes.HangerId);
      foreach (var id in fixingRecordIDList)
        {
        // A fixingID not listed for the hanger adds no record and gives false.
        if (fixingID == Guid.Empty || id == fixingID)
          {
          var fixVarAttributes = CreateFixingAttributes(id, hangerAttributes);
          var fixingFailureLog = new DesignFailureLog();
          // FixingSuitsConnection runs first, so its reasons are recorded even when a
          // connector-level failure in hangerFailureLog fails the fixing anyway.
          bool passedDesign = this.FixingSuitsConnection(fixVarAttributes, hangerAttributes, fixingFailureLog) && hangerFailureLog.Count == 0;
          var fixingRecord = CreateFixingRecord(fixVarAttributes);
          fixingRecord.PassedDesign = passedDesign;
          // Virtual hangers produce nail records.
          fixingRecord.IsNail = hangerAttributes.IsVirtual;
          //Copy the hanger failure log to the fixing failure log used for the fixing record.
          DesignFailureLogUtilities.Add(hangerFailureLog, fixingRecord.FailureLog);
          DesignFailureLogUtilities.Add(fixingFailureLog, fixingRecord.FailureLog);
          fixingRecord.SolutionNotes = fixVarAttributes.SolutionNotes;
          // Corner list of the hanger rectangle, or null when none can be built.
          fixingRecord.HangerArea = this.GetHangerArea(fixVarAttributes.FixingDimensionData);
          fixingRecord.RemovedFasteners = GetRemovedFasteners(fixVarAttributes);
          fixingRecord.RequiredWebFillersAndStiffeners = fixVarAttributes.RequiredWebFillersAndStiffeners;
          fixingRecord.IsAntiSplitPlateRequired = fixVarAttributes.IsAntiSplitPlateRequired;
          fixingRecord.AntiSplitPlateInformation = fixVarAttributes.AntiSplitPlateConditionInfo;
          fixingRecord.FixingMessage = fixVarAttributes.FixingMessage;
          fixingRecord.ProcessedCapacityCheckingMode = fixVarAttributes.ProcessedCapacityCheckingMode;
          SetTimberGroupInfo(fixingRecord, fixVarAttributes);
          // This should be performed even when there is a hanger failure.
          fixingRecords.Add(fixingRecord);
          if (passedDesign)
            returnValue = true;
          }
        }
      return (returnValue);
      }

    /// <summary>
    /// Replaces the record's timber group map with new lists built from the fixing's map; a null or
    /// empty map leaves the record unchanged.
    /// </summary>
    private void SetTimberGroupInfo(FixingDesignRecord fixingRecord, FixingAttributeData fixingAttributes)
      {
      if (fixingRecord != null && fixingAttributes != null && fixingAttributes.UsedTimberGroupMap != null && fixingAttributes.UsedTimberGroupMap.Count > 0)
        {
        fixingRecord.TimberGroupListMap.Clear();
        foreach (var pair in fixingAttributes.UsedTimberGroupMap)
          {
          fixingRecord.TimberGroupListMap.Add(pair.Key, new List<ITimberGroupInfo>(pair.Value));
          }
        }
      }

    /// <summary>
    /// Lists the hanger's fixings without any checks, marking each record passed. It is used for
    /// connector listings and to enumerate fixing ids in the manufacturer design.
    /// </summary>
    private void GetConnectorFixings(HangerAttributeData hangerAttributes, List<FixingDesignRecord> fixingRecords)
      {
      var fixingRecordIDList = Database.GetHangerFixingIdList(hangerAttributes.HangerId);
      foreach (var id in fixingRecordIDList)
        {
        var fixVarAttributes = CreateFixingAttributes(id, hangerAttributes);
        var fixingRecord = CreateFixingRecord(fixVarAttributes);
        // Passed here means listed, not designed.
        fixingRecord.PassedDesign = true;
        fixingRecord.IsNail = hangerAttributes.IsVirtual;
        fixingRecord.SolutionNotes = fixVarAttributes.SolutionNotes;
        fixingRecord.HangerArea = this.GetHangerArea(fixVarAttributes.FixingDimensionData);
        fixingRecord.RemovedFasteners = GetRemovedFasteners(fixVarAttributes);
        fixingRecord.RequiredWebFillersAndStiffeners = fixVarAttributes.RequiredWebFillersAndStiffeners;
        fixingRecord.IsAntiSplitPlateRequired = fixVarAttributes.IsAntiSplitPlateRequired;
        fixingRecord.AntiSplitPlateInformation = fixVarAttributes.AntiSplitPlateConditionInfo;
        fixingRecord.Mount = fixVarAttributes.Mount;
        SetTimberGroupInfo(fixingRecord, fixVarAttributes);
        fixingRecords.Add(fixingRecord);
        }
      }

    /// <summary>
    /// Turns removed fixing connectors into nail ids: fixing connector, then hanger connector, then
    /// that connector's Title looked up in the connector-to-nail map. Missing records and
    /// Guid.Empty nail ids are skipped.
    /// </summary>
    private List<Guid> GetRemovedFasteners(FixingAttributeData fixingAttributes)
      {
      List<Guid> removedFasteners = new List<Guid>();
      if (fixingAttributes != null
        && fixingAttributes.RemovedConnectors != null && fixingAttributes.RemovedConnectors.Count > 0)
        {
        foreach (var fixingConnecterID in fixingAttributes.RemovedConnectors)
          {
          // Uses _database directly, so it needs the data manager set for the current design.
          var fixingConnector = this._database.FindHangerFixingConnectorRecord(fixingConnecterID);
          if (fixingConnector != null)
            {
            var hangerConnector = this._database.FindHangerConnectorRecord(fixingConnector.ConnectorId);
            if (hangerConnector != null)
              {
              var map = this._database.GetHangerMaterialMap();
              var nailID = map[HangerMaterialMap.MapID.ConnectorToNailMap, hangerConnector.Title];
              if (nailID != Guid.Empty)
                {
                removedFasteners.Add(nailID);
                }
              }
            }
          }
        }
      return (removedFasteners);
      }

    /// <summary>
    /// Method for creating the web filler stiffener requirement information and setting same to fixing. 
    /// </summary>
    /// <param name="fixingAttributes"></param>
    /// <param name="hangerAttributes"></param>
    /// <param name="conditionFailure"></param>
    /// <returns></returns>
    private bool CreateRequiredWebFillerAndStiffenerInformation(FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, DesignFailureLog.ConditionFailure conditionFailure)
      {
      // The first branch handles an EagleRimBoardStiffenerTest condition of usage FailWithSolution
      // found on the fixing or, failing that, on the hanger. Otherwise, when the seat length check
      // is allowed, a bearing check that passes but reports an exceeded length adds Stiffeners to
      // the fixing's requirements. A failed bearing check returns false.
      var bReturn = true;
      // EG RTST Condition.
      HangerCondition hangerCondition = GetFailedDesignExtCondition(fixingAttributes, hangerAttributes, HangerConditionType.EagleRimBoardStiffenerTest, HangerConditionUsageType.FailWithSolution);
      //Checks IJoist replacement first before doing anything else.
      if (hangerCondition != null
        && hangerCondition.ConditionType == HangerConditionType.EagleRimBoardStiffenerTest
        && hangerCondition.ConditionUsageType == HangerConditionUsageType.FailWithSolution)
        bReturn = ConditionHandler.IsSettingIJoistFillerStiffenerSupportInfoSuccess(hangerCondition, this.Database, this.Connection, fixingAttributes, hangerAttributes.HangerId, conditionFailure);
      else if (DesignOptionsHandler.GetAllowSeatLengthCheck(Options))
        {
        bool bearingLengthExceeded;
        bReturn = ConditionHandler.CheckBearingLength(Connection, hangerAttributes.OverallDepth, out bearingLengthExceeded);
        if (bReturn && bearingLengthExceeded)
          fixingAttributes.RequiredWebFillersAndStiffeners |= WebFillerStiffener.Stiffeners;
        }
      return (bReturn);
      }

    /// <summary>
    /// Checks that the fixing may be used on a connection that carries an I-joist.
    /// </summary>
    /// <param name="hangerAttributes">Attributes of the hanger.</param>
    /// <param name="fixingAttributes">Attributes of the fixing.</param>
    /// <param name="failureLog">A record of failure messages.</param>
    /// <returns>True if the fixing is suitable.</returns>
    private bool IJoistConnectorCheck(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, DesignFailureLog failureLog)
      {
      // Applies only when the options fail non-I-joist hangers and the connection carries an
      // I-joist. The fixing then fails if its I-joist usage is None, if it lacks the flag for this
      // connection type, or if neither the fixing nor the hanger has a FailWithSolution
      // EagleRimBoardStiffenerTest condition. Cleat connections count as hangers. Example: a
      // tie-down connection with a usage of Hanger alone fails with the tie-down status.
      var bReturn = true;
      if (Options.FailNonIJoistHangersOnIJoistConnections && ConditionHandler.HasIJoistInConnection(Connection) && hangerAttributes != null && Database != null)
        {
        var isTieDown = Connection.ConnectionType == ConnectionType.TieDown;
        var isHanger = Connection.ConnectionType == ConnectionType.Hanger || Connection.ConnectionType == ConnectionType.Cleat;
        var isPadstud = Connection.ConnectionType == ConnectionType.Padstud;
        var isCleatOnWall = Connection.ConnectionType == ConnectionType.CleatOnWall;
        var usage = fixingAttributes.IJoistConnectionTypeUsage;
        if (usage == ConnectionTypeUsage.None)
          bReturn = false;
        else if ((isTieDown && !usage.HasFlag(ConnectionTypeUsage.TieDown))
          || (isCleatOnWall && !usage.HasFlag(ConnectionTypeUsage.CleatOnWall))
          || (isHanger && !usage.HasFlag(ConnectionTypeUsage.Hanger))
          || (isPadstud && !usage.HasFlag(ConnectionTypeUsage.Padstud)))
          bReturn = false;
        else if (!HasConditionOfType(fixingAttributes, hangerAttributes, HangerConditionType.EagleRimBoardStiffenerTest, HangerConditionUsageType.FailWithSolution))
          bReturn = false;
        if (!bReturn && failureLog != null)
          {
          if (isTieDown || isCleatOnWall)
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.NonIJoistTieDownOnIJoistConnection);
          else
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.NonIJoistHangerOnIJoistConnection);
          }
        }
      return (bReturn);
      }

    /// <summary>
    /// Method for creating an Anti Split Plate Requirement information and setting same to fixing.
    /// </summary>
    /// <param name="fixingAttributes"></param>
    /// <param name="hangerAttributes"></param>
    /// <param name="conditionFailure"></param>
    /// <returns></returns>
    private bool GetRequiredAntiSplitPlateConditionInformation(FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, DesignFailureLog.ConditionFailure conditionFailure)
      {
      // Cleared first so a result from an earlier call on the same attributes does not remain when
      // no condition applies.
      fixingAttributes.IsAntiSplitPlateRequired = false;
      // Ask the options structure if we want to allow anti split plates.
      if (_options.AllowAntiSplitPlateUsage == true)
        {
        // Looks for a FailWithSolution IJoistCapacityTest condition on the fixing, then on the
        // hanger. Finding one marks the plate required, and the result then depends on building
        // its information.
        HangerCondition hangerCondition = GetFailedDesignExtCondition(fixingAttributes, hangerAttributes, HangerConditionType.IJoistCapacityTest, HangerConditionUsageType.FailWithSolution);
        if (hangerCondition != null
          && hangerCondition.ConditionType == HangerConditionType.IJoistCapacityTest
          && hangerCondition.ConditionUsageType == HangerConditionUsageType.FailWithSolution)
          {
          fixingAttributes.IsAntiSplitPlateRequired = true;
          return (ConditionHandler.GetRequiredAntiSplitPlateConditionInformation(hangerCondition, fixingAttributes, conditionFailure));
          }
        }
      // No condition so pass condition check
      return (true);
      }

    /// <summary>
    /// Writes out all fixing records as failure.
    /// </summary>
    /// <param name="hangerAttributes">Attributes of the hanger.</param>
    /// <param name="failureLog">A record of case failures.</param>
    /// <param name="currentFixingId">Attributes of the fixing.</param>
    /// <param name="fixingRecords">Used to return resulting Fixing.</param>
    private void WriteOutAllFixingsAsFailures(HangerAttributeData hangerAttributes,
      DesignFailureLog failureLog, Guid currentFixingId,
      List<FixingDesignRecord> fixingRecords)
      {
      // With Guid.Empty, each fixing listed for the hanger gets a failure record; otherwise only
      // currentFixingId does.
      if (currentFixingId == Guid.Empty)
        {
        var fixingRecordIDList = Database.GetHangerFixingIdList(hangerAttributes.HangerId);
        foreach (var id in fixingRecordIDList)
          {
          var fixingFailureRecord = GetFailedFixingRecord(id, failureLog, hangerAttributes);
          if (fixingFailureRecord != null)
            {
            fixingRecords.Add(fixingFailureRecord);
            }
          }
        }
      else
        {
        var fixingFailureRecord = GetFailedFixingRecord(currentFixingId, failureLog, hangerAttributes);
        if (fixingFailureRecord != null)
          fixingRecords.Add(fixingFailureRecord);
        }
     }

    /// <summary>
    /// Builds the fixing's attributes, which also evaluates its mount conditions and factory-fit
    /// settings, and copies failureLog into the record. Guid.Empty yields null.
    /// </summary>
    private FixingDesignRecord GetFailedFixingRecord(Guid fixingId, DesignFailureLog failureLog, HangerAttributeData hangerAttributes)
      {
      FixingDesignRecord returnValue = null;
      if (fixingId != Guid.Empty)
        {
        FixingAttributeData fixingData =
            CreateFixingAttributes(fixingId, hangerAttributes);
        returnValue = CreateFixingRecord(fixingData);
        DesignFailureLogUtilities.Add(failureLog, returnValue.FailureLog);
        returnValue.PassedDesign = false;
        }
      return (returnValue);
      }

    /// <summary>
    /// Checks if a fixing is suitable to a connection.
    /// </summary>
    /// <param name="fixingAttributes">The supposed fixing attirbute.</param>
    /// <param name="hangerAttributes"></param>
    /// <param name="failureLog">Failure log to record messages.</param>
    /// <returns>True if fixing is suitable.</returns>
    private bool FixingSuitsConnection(FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, DesignFailureLog failureLog)
      {
      // Runs the fixing-level checks in order. Each failure adds a reason and, unless
      // LogAllFailureReasons is set, returns false at once; the final user-options call only adds
      // log entries.
      var bReturn = true;
      // The fixing's allowed supporting member types are tested against the connection's wall and
      // nailer settings.
      if (!this.IsFixingApplicationValid(fixingAttributes.SupportingMemberTypes, failureLog))
        {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      if (!FixingConnectorUsageCheck(fixingAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailConnectionTypeUsageCheck);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      if (!FixingConnectionDesignTypeCheck(fixingAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailConnectionDesignTypeCheck);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      var conditionFailure = new DesignFailureLog.ConditionFailure();
      if (!(FixingConditionCheck(fixingAttributes, conditionFailure)))
      {
        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.NailConditionFailed, conditionFailure);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
      }
      // Application Type Check for nails. For now, only applicable for cleat application and face mount, nails will fail.
      if (!FixingApplicationTypeCheck(fixingAttributes.Mount))
      {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FixingApplicationNotAcceptable);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
      }
      if (!CheckSupportingNailDiameter(fixingAttributes))
      {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.NailDiameterTooLarge);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
      }
      
      // Supported geometry is checked per fixing because the wall width test uses the fixing's
      // width and the NA_CUSTOM matching uses the fixing's supported connectors.
      if (!this.SuitableSupportedMemberGeometry(hangerAttributes, fixingAttributes, failureLog))
        {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }

      // Check supporting construct's material type against the fixing
      if (!IsSuitableForConstructMaterialType(fixingAttributes, failureLog))
      {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
      }

      if (DoesHangerFixingAreaAndExcludedAreaOverlap(hangerAttributes, fixingAttributes))
        { // Check for interfering connectors
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.ExcludedFastenerFaceSelected);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      // This failure does not return early, so later checks still run and log even without
      // LogAllFailureReasons.
      if (!IsSupportingFixingAreaValid(hangerAttributes, fixingAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FastenerAreaOverlapsSupporting);
        // Lists the invalid element types present on the first supporting construct, each once,
        // joined with ", " in the log entry.
        if (_database != null)
        {
          var invalidElementTypes = _database.GetDataAccess().InvalidSupportingElementTypes(this.Connection.ConnectionType);
          if (invalidElementTypes.Any())
          {
            var invalidElementTypesOnSupporting = new List<ElementType>();
            var supportingConstruct = this.Connection.SupportingConstructs[0];
            foreach (var element in supportingConstruct.ElementCollection)
            {
              if (invalidElementTypes.Contains(element.Type) && !invalidElementTypesOnSupporting.Contains(element.Type))
                invalidElementTypesOnSupporting.Add(element.Type);
            }
            if (invalidElementTypesOnSupporting.Count > 0)
              failureLog.AddGeneral(HangerDesignStatus.InvalidElementsOnSupporting, string.Join(", ", invalidElementTypesOnSupporting));
          }
        }
        bReturn = false;
        }
      // The interference helper writes its own reasons to failureLog.
      if (!_fastenerInterference.CheckFastenerInterference(this.Database, this.Options, this.Connection, hangerAttributes, fixingAttributes, failureLog))
        {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      // Checks the fixing's support material or wall type against the connection's nailer and wall
      // materials.
      if (!SuitableSupportingWallOrNailerSupportType(fixingAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.SupportingWallSupportTypeWillCauseFastenerFailureToAccessNonSupportingMember);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      if (!SuitableFixingWallDepth(fixingAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.SpecifiedMinimumFixingDepthAboveExceedsWallSupportDepth);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      if (!CheckHoleReduction(fixingAttributes, failureLog))
        {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      if (!SuitableInstallationGap(fixingAttributes, failureLog))
        {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      if (!FixingDeflectionChecks(fixingAttributes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailDeflection);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      if (!SuitableHangerMount(hangerAttributes, fixingAttributes, failureLog))
      {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
      }
      // IJoist connector check
      if (!IJoistConnectorCheck(hangerAttributes, fixingAttributes, failureLog))
        {
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      // A fresh ConditionFailure for each condition check keeps the details of one failure from
      // mixing with the next.
      conditionFailure = new DesignFailureLog.ConditionFailure();
      if (!this.CreateRequiredWebFillerAndStiffenerInformation(fixingAttributes, hangerAttributes, conditionFailure))
        {
        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.WebFillerOrStiffenerConditionFailure, conditionFailure);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }
      conditionFailure = new DesignFailureLog.ConditionFailure();
      if (!this.GetRequiredAntiSplitPlateConditionInformation(fixingAttributes, hangerAttributes, conditionFailure))
        {
        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.AntiSplitPlateConditionFailure, conditionFailure);
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
        }

      // NOW Does the reaction test
      if (!this.ReactionHandler.FixingReactionChecks(this.Connection, this.Database, this._options, this._connectionAttributes, fixingAttributes, hangerAttributes, failureLog) && !this._options.DesignForGeometricalFitOnly)
      {
        // Reaction failures are ignored when designing for geometric fit only.
        bReturn = false;
        if (!_options.LogAllFailureReasons)
          return (bReturn);
      }
      //Needs to do this for failure log 
      DesignOptionsHandler.IsUsableByUserDesignOptions(hangerAttributes, this._options, failureLog);
      // The user-options call just before this adds reasons to failureLog but does not change the
      // result.
      return (bReturn);
      }

    /// <summary>
    /// Fails a face-mounted standard fixing on a hanger connection when the supporting construct's
    /// elements cover less of the hanger rectangle than its own area, within the area tolerance
    /// plus a slope allowance. A ConstructNotAllowed condition on the fixing's supporting
    /// expressions overrides the failure, and tie-down supporting applications are not tested.
    /// </summary>
    private bool IsSupportingFixingAreaValid(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes)
      {
      var bReturn = true;

      // only valid when a computed check and it is a hanger being design.
      var supportingArea = DesignOptionsHandler.GetAllowConnectorAreaCheck(_options);
      if (supportingArea && fixingAttributes.Mount == Mount.Face && this.Connection.ConnectionType == ConnectionType.Hanger)
        {
        if (hangerAttributes.ProductType.HasFlag(ConnectorProductFilterType.Standard))
          {
          var constructSupporting = this.Connection.SupportingConstructs[0];
          if (constructSupporting.ApplicationType != ApplicationType.TieDown)
            {
            // Get the tolerance
            var tolerance = DesignOptionsHandler.GetAreaTolerance(_options) + SlopeToleranceAdjustment(fixingAttributes.FixingDimensionData, constructSupporting.Slope, hangerAttributes.HangerId);
            // The top-chord flag comes from a HasFlag test on the supporting construct's type.
            var hangerPoly = this.GetHangerOnSupportingPoly(fixingAttributes.FixingDimensionData, constructSupporting.ConstructType.HasFlag(ConstructType.TrussTopChord));
            var polyArea = Polygon2DUtils.CalcArea(hangerPoly);
            if (Tolerance.Compare(this.GetSupportingArea(constructSupporting, hangerPoly), polyArea, tolerance) < 0)
              {
              bReturn = false;
              // The failure is overridden when a supporting condition expression refers to a
              // ConstructNotAllowed condition record.
              var supportingConditions = Database.GetFixingSupportingConditionExpressions(fixingAttributes.FixingId);
              if (supportingConditions != null && supportingConditions.Any())
                {
                foreach (var conditionCollection in supportingConditions)
                  {
                  if (conditionCollection != null)
                    {
                    foreach (var conditionParameter in conditionCollection)
                      {
                      // Only identifier parameters name a condition record.
                      if (conditionParameter.Identifier())
                        {
                        var condition = Database.FindHangerConditionRecord(conditionParameter.Id);
                        if (condition != null && condition.ConditionType == HangerConditionType.ConstructNotAllowed)
                          {
                          bReturn = true;
                          break;
                          }
                        }
                      }
                    }
                  if (bReturn == true)
                    {
                    break;
                    }
                  }
                }
              }
            }
          }
        }

      return (bReturn);
      }

    /// <summary>
    /// Slope tolerance adjustment.
    /// </summary>
    /// <param name="hangerDimensionData">The Hanger Dimension Data.</param>
    /// <param name="constructSlope">The construct slope.</param>
    /// <param name="hangerID">The Hanger ID.</param>
    /// <returns>Returns the slope adjustment.</returns>
    private float SlopeToleranceAdjustment(HangerDimensionData hangerDimensionData, float constructSlope, Guid hangerID)
      {
      // Extra area allowed for sloped supports: half the tangent of the first supporting member's
      // MaxSlope, times the sum of the squared flange widths. Example: a MaxSlope of 45 degrees
      // gives 0.5, and flanges of 20 and 30 give 0.5 * (400 + 900) = 650.
      var returnValue = 0.0f;
      var hangerMember = this.Database.FindHangerMemberRecord(hangerID, 0, true); // May need more work when not supporting.
      // No allowance is given when there is no member record, when its MaxSlope is not positive,
      // or when the construct is flat.
      if (hangerMember != null && hangerMember.MaxSlope > 0.0f && Math.Abs(constructSlope) > 0.0f)
        {
        var maxTanTheta = (float)(Math.Tan(hangerMember.MaxSlope * Math.PI / 180.0) / 2.0);
        var right = (float)(Math.Pow(hangerDimensionData.RightFlangeWidth, 2.0) * maxTanTheta);
        var left = (float)(Math.Pow(hangerDimensionData.LeftFlangeWidth, 2.0) * maxTanTheta);
        returnValue = left + right;
        }
      return (returnValue);
      }

    /// <summary>
    /// Check for nail diameter and compare it with top chord thickness. 
    /// </summary>
    /// <param name="fixingAttributes"></param>
    /// <returns></returns>
    private bool CheckSupportingNailDiameter(FixingAttributeData fixingAttributes)
      {
      // A nail fixing on a supporting edge or face fails when a supporting construct is thinner
      // than the multiplier times the nail diameter, less a quarter of the distance tolerance.
      // Example: multiplier 6, diameter 3.75 and tolerance 2 require 22.5 - 0.5 = 22, so a
      // thickness of 20 fails. Skipped unless DesignOptionsHandler allows it.
      if (DesignOptionsHandler.GetAllowNailDiameterOnSupportingMemberCheck(_options))
        {
        var tolerance = DesignOptionsHandler.GetDistanceTolerance(_options) / 4;
        // Multiplier defaults to 6 but can be changed by the data access.
        var nailDiameterMultiplier = GetNailDiameterMultiplier();
        foreach (var supportingConstruct in this.Connection.SupportingConstructs)
          {
          foreach (var hangerFixingConnectorID in fixingAttributes.SupportingConnectors)
            {
            var hangerFixingConnector = this.Database.FindHangerFixingConnectorRecord(hangerFixingConnectorID);
            if (hangerFixingConnector != null)
              {
              if (hangerFixingConnector.HangerConnectionSide ==
                  HangerConnectionSide.SupportingMemberEdge ||
                  hangerFixingConnector.HangerConnectionSide ==
                  HangerConnectionSide.SupportingMemberFace)
                {
                var hangerConnector = this.Database.FindHangerConnectorRecord(hangerFixingConnector.ConnectorId);
                if (hangerConnector != null
                  && hangerConnector.FastenerType == FastenerTypesEnum.Nail
                  && (supportingConstruct.TotalThickness < nailDiameterMultiplier * hangerConnector.Diameter - tolerance))
                  return (false);
                }
              }
            }
          }
        }
      return (true);
      }

    /// <summary>
    /// Method to create the fixing design record.
    /// </summary>
    /// <param name="fixingAttributes">The attributes that are to be used for creating fixing design record.</param>
    /// <returns>Returns the fixing design record.</returns>
    private FixingDesignRecord CreateFixingRecord(FixingAttributeData fixingAttributes)
      {
      // Null attributes give a blank record. Otherwise the record comes from
      // CreateDefaultFixingDesignRecord, and if that yields null, null is returned.
      FixingDesignRecord fixingRecord = new FixingDesignRecord();
      if (fixingAttributes != null)
        {
        fixingRecord = ConnectionDesignHelper.CreateDefaultFixingDesignRecord(this.Database, fixingAttributes.FixingId);
        if (fixingRecord != null)
          {
          fixingRecord.ProcessedCapacityCheckingMode = fixingAttributes.ProcessedCapacityCheckingMode;
          fixingRecord.CatalogNote = fixingAttributes.CatalogNote;
          fixingRecord.IsBlockHeel = fixingAttributes.IsBlockHeel;
          fixingRecord.Mount = fixingAttributes.Mount;
          // Processed and overall capacities are computed from the fixing's reaction limits for
          // the respective checking mode.
          fixingRecord.Capacities = this.GetCapacities(fixingAttributes, CapacityCheckingMode.Processed);
          fixingRecord.OverallCapacities = GetCapacities(fixingAttributes, CapacityCheckingMode.Overall);
          fixingRecord.SupportMaterial = fixingAttributes.SupportMaterial;
          fixingRecord.SupportedMaterialTypes = fixingAttributes.SupportedMaterialTypes;
          fixingRecord.SupportingMaterialTypes = fixingAttributes.SupportingMaterialTypes;
          fixingRecord.LeftFlangeType = fixingAttributes.FixingDimensionData.LeftFlangeType;
          fixingRecord.RightFlangeType = fixingAttributes.FixingDimensionData.RightFlangeType;
          fixingRecord.PositionMode = fixingAttributes.FixingDimensionData.PositionMode;
          fixingRecord.ConnectionDesignType = fixingAttributes.ConnectionDesignType;
          fixingRecord.SupportingCentreLocationPoints.AddRange(fixingAttributes.SupportingCentreLocationPoints);
          fixingRecord.SupportedCentreLocationPoints.AddRange(fixingAttributes.SupportedCentreLocationPoints);
          // A new list, so notes added to the attributes later do not appear in the record.
          fixingRecord.TraceNotes = new List<string>(fixingAttributes.TraceNotes);
          }
        }
      return (fixingRecord);
      }

    /// <summary>
    /// Gives one centre point per construct on the chosen side, used as the fixing's location
    /// points. For hanger connections, the supporting side uses the connection centre shifted by
    /// the position mode, and the supported side uses each construct's connection location.
    /// Tie-downs use the construct location on the supporting side and the connection centre on the
    /// supported side; other connection types give an empty list.
    /// </summary>
    private List<Point2D> GetConnectorLowerCentreLocation(HangerDimensionData fixingDimensionData, bool isSupporting)
      {
      List<Point2D> lowerCentreLocation = new List<Point2D>();
      if (fixingDimensionData != null)
        {
        var constructCollection = ConnectionDesignHelper.GetConstructs(_connection, isSupporting);
        if (constructCollection != null && constructCollection.Count > 0)
          {
          foreach (var construct in constructCollection)
            {
            if (this.Connection.ConnectionType == ConnectionType.Hanger)
              {
              if (isSupporting)
                {
                var isCenterRegterationSet = false;
                if (fixingDimensionData != null && fixingDimensionData.PositionMode != PositionMode.CheckRange)
                  {
                  var overallWidth = fixingDimensionData.OverallWidth;
                  // Options are not passed here; the smaller of that result and Tolerance.Distance
                  // is used.
                  var tolerance = Math.Min(DesignOptionsHandler.GetDistanceTolerance(null), Tolerance.Distance);
                  if (overallWidth >= tolerance)
                    {
                    var positionMode = fixingDimensionData.PositionMode;
                    var originOffset = fixingDimensionData.OriginOffset;
                    var halfOverallWidth = overallWidth / 2.0f;
                    // Flange widths count only for Planed flanges.
                    var leftFlangeWidth = fixingDimensionData.LeftFlangeType == FlangeType.Planed ? fixingDimensionData.LeftFlangeWidth : 0.0f;
                    var rightFlangeWidth = fixingDimensionData.RightFlangeType == FlangeType.Planed ? fixingDimensionData.RightFlangeWidth : 0.0f;
                    var connectableWidth = fixingDimensionData.OverallWidth - (leftFlangeWidth + rightFlangeWidth);
                    // The centre is shifted by half the width minus the offset. Example: width 100
                    // with planed flanges of 20 and 10 leaves a connectable width of 70. Centre
                    // mode with an offset of 30 shifts by 20; Left mode uses offset 20 and shifts
                    // by 30; Right mode uses offset 90 and shifts by -40.
                    if (positionMode == PositionMode.Centre)
                      {
                      var centreDistFromDefaultCenter = (halfOverallWidth - originOffset);
                      lowerCentreLocation.Add(new Point2D(this.Connection.Centre.X + centreDistFromDefaultCenter, this.Connection.Centre.Y));
                      isCenterRegterationSet = true;
                      }
                    else if (positionMode == PositionMode.Left)
                      {
                      originOffset = leftFlangeWidth;
                      var centreDistFromDefaultCenter = (halfOverallWidth - originOffset);
                      lowerCentreLocation.Add(new Point2D(this.Connection.Centre.X + centreDistFromDefaultCenter, this.Connection.Centre.Y));
                      isCenterRegterationSet = true;
                      }
                    else if (positionMode == PositionMode.Right)
                      {
                      originOffset = (leftFlangeWidth + connectableWidth);
                      var centreDistFromDefaultCenter = (halfOverallWidth - originOffset);
                      lowerCentreLocation.Add(new Point2D(this.Connection.Centre.X + centreDistFromDefaultCenter, this.Connection.Centre.Y));
                      isCenterRegterationSet = true;
                      }
                    }
                  }
                // CheckRange, narrow hangers and other modes use the connection centre unshifted.
                if (!isCenterRegterationSet)
                  {
                  lowerCentreLocation.Add(this.Connection.Centre);
                  isCenterRegterationSet = true;
                  }
                }
              else
                lowerCentreLocation.Add(construct.ConnectionLocation);
              }
            else
              {
              if (this.Connection.ConnectionType == ConnectionType.TieDown)
                {
                if (isSupporting)
                  lowerCentreLocation.Add(construct.ConnectionLocation);
                else
                  lowerCentreLocation.Add(this.Connection.Centre);
                }
              }
            }
          }
        }
      return (lowerCentreLocation);
      }

    /// <summary>
    /// Null attributes yield null capacities.
    /// </summary>
    private Capacities GetCapacities(FixingAttributeData fixingAttributes, CapacityCheckingMode capacityCheckingMode)
      {
      Capacities capacities = null;
      if (fixingAttributes != null)
        {
        capacities = this.GetCapacities(fixingAttributes.GetReactionLimits(capacityCheckingMode), capacityCheckingMode);
        }
      return (capacities);
      }

    /// <summary>
    /// For each load id in the limits, finds the matching connection load and takes, per direction,
    /// the smallest limit among its reaction attributes. A direction is set only when the load
    /// carries that force. Example: up-lift limits of 5 and 3 for a load with ForceUp give Up 3.
    /// Ids with no matching load contribute nothing.
    /// </summary>
    private Capacities GetCapacities(Dictionary<Guid, List<ReactionAttributeData>> loadReactionLimits, CapacityCheckingMode capacityCheckingMode)
      {
      Capacities capacities = null;
      if (loadReactionLimits != null)
        {
        capacities = new Capacities();
        capacities.LoadReactionLimits = loadReactionLimits;
        foreach (var loadIDKey in loadReactionLimits.Keys)
          {
          // Supported constructs are searched before supporting ones.
          var engLoad = GetMatchingLoad(loadIDKey, capacityCheckingMode);
          if (engLoad != null)
            {
            foreach (var reactionAttributes in loadReactionLimits[loadIDKey])
              {
              if (reactionAttributes != null)
                {
                if (engLoad.ForceUp != null)
                  {
                  capacities.Up = capacities.IsUpSet ? Math.Min(capacities.Up, reactionAttributes.UpLift) : reactionAttributes.UpLift;
                  }
                if (engLoad.ForceDown != null)
                  {
                  capacities.Down = capacities.IsDownSet ? Math.Min(capacities.Down, reactionAttributes.DownLoad) : reactionAttributes.DownLoad;
                  }
                if (engLoad.ForceLeft != null)
                  {
                  capacities.Left = capacities.IsLeftSet ? Math.Min(capacities.Left, reactionAttributes.LeftLoad) : reactionAttributes.LeftLoad;
                  }
                if (engLoad.ForceRight != null)
                  {
                  capacities.Right = capacities.IsRightSet ? Math.Min(capacities.Right, reactionAttributes.RightLoad) : reactionAttributes.RightLoad;
                  }
                if (engLoad.ForceFront != null)
                  {
                  capacities.Front = capacities.IsFrontSet ? Math.Min(capacities.Front, reactionAttributes.FrontLoad) : reactionAttributes.FrontLoad;
                  }
                if (engLoad.ForceBack != null)
                  {
                  capacities.Back = capacities.IsBackSet ? Math.Min(capacities.Back, reactionAttributes.BackLoad) : reactionAttributes.BackLoad;
                  }
                }
              }
            }
          }
        }
      return (capacities);
      }

    /// <summary>
    /// Method to check connection design type.
    /// Based on if the fixing connection design type allows the creation of a connection with the user selected connection design type. 
    /// </summary>
    /// <param name="fixingAttributes">The attributes that are to be used for fixing</param>
    /// <returns>bool</returns>
    private bool FixingConnectionDesignTypeCheck(FixingAttributeData fixingAttributes)
      {
      // Passes when either type is None; otherwise the fixing's flags must include the user's
      // type. Example: a fixing type holding two flags accepts a user type equal to either of
      // them.
      var fixingConnDesignType = fixingAttributes.ConnectionDesignType;
      var userSelectedConnDesignType = this.ConnectionAttributes.ConnectionDesignType;
      if (fixingConnDesignType != ConnectionDesignType.None && userSelectedConnDesignType != ConnectionDesignType.None)
        {
        if (!fixingConnDesignType.HasFlag(userSelectedConnDesignType))
          return (false);
        }
      return (true);
      }

    /// <summary>
    /// Method for checking if the provided hanger attributes applies to a Xml licensed hanger to be used for design or not. 
    /// </summary>
    /// <param name="hangerAttributes">The attributes that are to be used for checking the license</param>
    /// <returns>bool</returns>
    private bool IsLicensedConnector(HangerAttributeData hangerAttributes)
      {
      // No checker means the connector counts as licensed. The hanger name is checked as a
      // connector, and when a material is attached, its name must also be licensed under the KPK
      // id type.
      var bRet = true;
      if (this._options != null && _options.LicenseChecker != null && hangerAttributes != null)
        {
        bRet = this._options.LicenseChecker.IsLicensed(hangerAttributes.Name, Objects.ConnectorIdType.Connector, this._options.Country, this.Connection.ConnectionType);
        if (bRet && hangerAttributes.Material != null)
          {
          bRet = this._options.LicenseChecker.IsLicensed(hangerAttributes.Material.Name, Objects.ConnectorIdType.KPK, this._options.Country, this.Connection.ConnectionType);
          }
        }
      return (bRet);
      }

    /// <summary>
    /// Checks if a fixing type useage is valid to the connection.
    /// </summary>
    /// <param name="fixingAttributes">The attributes that are used in fixing.</param>
    /// <returns>bool</returns> 
    private bool FixingConnectorUsageCheck(FixingAttributeData fixingAttributes)
      {
      // Runs only when DesignOptionsHandler allows it. A fixing with usage flags must carry the
      // flag for the connection's type when that type is Hanger, Padstud, TieDown or CleatOnWall;
      // other connection types pass. A fixing with usage None fails only on Padstud and
      // CleatOnWall connections.
      if (DesignOptionsHandler.GetAllowConnectionTypeUsageCheck(_options))
        {
        var connectionType = this.ConnectionAttributes.ConnectionType;
        var ftu = fixingAttributes.ConnectionTypeUsage;
        if (ftu != ConnectionTypeUsage.None)
          {
          if (connectionType == ConnectionType.Hanger && !ftu.HasFlag(ConnectionTypeUsage.Hanger))
            return false;
          if (connectionType == ConnectionType.Padstud && !ftu.HasFlag(ConnectionTypeUsage.Padstud))
            return false;
          if (connectionType == ConnectionType.TieDown && !ftu.HasFlag(ConnectionTypeUsage.TieDown))
            return false;
          if (connectionType == ConnectionType.CleatOnWall && !ftu.HasFlag(ConnectionTypeUsage.CleatOnWall))
            return false;
          }
        else
          {
          if (connectionType == ConnectionType.Padstud || connectionType == ConnectionType.CleatOnWall)
            return false;
          }
        }
      return (true);
      }

    /// <summary>
    /// Checks if a fixing suits the wall depth.
    /// </summary>
    /// <param name="fixingAttributes">The attributes that are used in fixing.</param>
    /// <returns>true if a wall depth is suitable, otherwise false.</returns>
    private bool SuitableFixingWallDepth(FixingAttributeData fixingAttributes)
      {
      // Applies to wall connections that are not top-mounted and have a known overall height: the
      // height left above the fixing must be at least the fixing's MinimumDepthAbove. Example: an
      // overall height of 240 with a fixing height of 150 leaves 90, so a minimum of 100 fails.
      if (ConnectionAttributes.WallConnection && ConnectionAttributes.TopMount == false &&
        ConnectionAttributes.NailerAndSupportOverallHeight != 0.0F)
        {
        if ((ConnectionAttributes.NailerAndSupportOverallHeight - ConnectionAttributes.NailerFixingHeight) <
            fixingAttributes.MinimumDepthAbove)
          return (false);
        }
      return (true);
      }

    /// <summary>
    /// For tie-downs, a fixing with a hole reduction must not weaken a supported construct below
    /// its stress factor: the remaining ratio (thickness - hole) / thickness must be at least the
    /// construct's factor. Example: thickness 45 and hole 9 leave 0.8, so a stress factor of 0.85
    /// fails. The first failing construct stops the loop.
    /// </summary>
    private bool CheckHoleReduction(FixingAttributeData fixingAttributes, DesignFailureLog failureLog)
      {
      var testPass = true;
      if (_connection != null && _connection.ConnectionType == ConnectionType.TieDown)
      {
        // Retrieve distance tolerance and check whether hole reduction is set.
        var distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(_options);
        if (!Tolerance.IsNearZero(fixingAttributes.HoleReduction, distanceTolerance))
          {
          // false selects the supported constructs.
          bool isSupporting = false;
          foreach (var construct in ConnectionDesignHelper.GetConstructs(_connection, isSupporting))
            {
            if (!Tolerance.IsNearZero(construct.StressFactor, distanceTolerance))
              {
              var thickness = construct.ElementThickness;
              var stressFactor = (thickness - fixingAttributes.HoleReduction) / thickness;
              if (stressFactor < construct.StressFactor)
                {
                // Calculate new stress factor from gross thickness and hole diameter.
                // If it is less than construct stress factor then fail. 
                DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.ConstructStressFactorExceedsReducedMemberThicknessDueToFastenerHole,
                  construct.StressFactor, null, stressFactor);
                testPass = false;
                break;
                }
              }
            }
          }
        }
      return (testPass);
      }

    /// <summary>
    /// The fixing's installation gap is tested against the options' minimum and maximum using the
    /// distance tolerance.
    /// </summary>
    private bool SuitableInstallationGap(FixingAttributeData fixingAttributeData, DesignFailureLog failureLog)
      {
      var testPass = true;
      var distanceTolerance = DesignOptionsHandler.GetDistanceTolerance(_options);

      if (!ConditionHandler.IsMinMaxTestSuccessful(fixingAttributeData.InstallationGap, Options.MinInstallationGap, Options.MaxInstallationGap, distanceTolerance))
        {
        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.InstallationGapOverallException, fixingAttributeData.InstallationGap, Options.MinInstallationGap, Options.MaxInstallationGap);
        testPass = false;
        }
      return (testPass);
      }

    private EngineeredLoad GetMatchingLoad(Guid loadGuid, CapacityCheckingMode capacityCheckingMode)
      {
      EngineeredLoad matchingLoad = null;
      matchingLoad = CheckConstructLoads(loadGuid, Connection.SupportedConstructs, capacityCheckingMode);
      if (matchingLoad == null)
        matchingLoad = CheckConstructLoads(loadGuid, Connection.SupportingConstructs, capacityCheckingMode);
      return (matchingLoad);
      }

    /// <summary>
    /// Returns the first load with this id from either the overall or the processed connection
    /// loads, searching constructs in order.
    /// </summary>
    private static EngineeredLoad CheckConstructLoads(Guid loadGuid, EngineeredConstructCollection constructs, CapacityCheckingMode capcityCheckingMode)
      {
      EngineeredLoad returnValue = null;
      foreach (var construct in constructs)
        {
        var loads = capcityCheckingMode == CapacityCheckingMode.Overall ? construct.OverallConnectionLoads : construct.ConnectionLoads;
        foreach (var load in loads)
          {
          var loadGuidLocal = load.Guid;
          if (loadGuidLocal.Equals(loadGuid))
            {
            returnValue = load;
            break;
            }
          }
        if (returnValue != null)
          break;
        }
      return (returnValue);
      }

    /// <summary>
    /// Checks supported material types, then supporting ones; without LogAllFailureReasons, a
    /// supported failure stops before the supporting check.
    /// </summary>
    private bool IsSuitableForConstructMaterialType(FixingAttributeData fixingAttributes, DesignFailureLog failureLog)
      {
      var returnValue = true;
      if (!IsSuitableForConstructMaterialType(fixingAttributes, false))
      {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailSupportedMaterialTypeCheck);
        returnValue = false;
        if (!this.Options.LogAllFailureReasons)
          return (returnValue);
      }
      if (!IsSuitableForConstructMaterialType(fixingAttributes, true))
      {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailSupportingMaterialTypeCheck);
        returnValue = false;
        if (!this.Options.LogAllFailureReasons)
          return (returnValue);
      }
      return (returnValue);
      }

    /// <summary>
    /// Undefined allowed types accept any construct, and constructs of Undefined material are
    /// skipped. Otherwise each construct's material must share a flag with the allowed types.
    /// Example: with A, B and C as separate flags, allowed types A | B accept a construct of B and
    /// reject one of C.
    /// </summary>
    private bool IsSuitableForConstructMaterialType(FixingAttributeData fixingAttributes, bool isSupporting)
      {
      bool returnValue = true;
      if (fixingAttributes != null)
      {
        var materialTypes =  isSupporting ? fixingAttributes.SupportingMaterialTypes : fixingAttributes.SupportedMaterialTypes;
        if (materialTypes != DataMaterialType.Undefined)
        {
          var constructs = ConnectionDesignHelper.GetConstructs(this.Connection, isSupporting);
          if (constructs != null)
          {
            foreach (var construct in constructs)
            {
              if ((construct.MaterialType != DataMaterialType.Undefined) && ((materialTypes & construct.MaterialType) == DataMaterialType.Undefined))
              {
                returnValue = false;
                break;
              }
            }
          }
        }
      }
      return (returnValue);
      }
    /// <summary>
    /// Method to check the nailer type and support type to see that there are no mismatches.
    /// </summary>
    /// <param name="fixingAttributes"></param>
    /// <returns></returns>
    private bool SuitableSupportingWallOrNailerSupportType(FixingAttributeData fixingAttributes)
      {
      //Allowed materiials are null and wall.
      if (MaterialTypesSuggestNailer(ConnectionAttributes.NailerAndSupportTypes))
        {
        // When the connection's materials suggest a nailer, the fixing's SupportMaterial must be
        // Nailer or Combination.
        if (fixingAttributes.SupportMaterial == SupportMaterial.Nailer || fixingAttributes.SupportMaterial == SupportMaterial.Combination)
          return (true);
        return (false);
        }
        // Other wall connections accept any fixing when their materials are Undefined; otherwise
        // the materials must share a flag with the fixing's SupportingWallType, which defaults to
        // DefaultSupportingWallTypes. Non-wall connections pass.
        if (ConnectionAttributes.WallConnection)
        {
          if (ConnectionAttributes.NailerAndSupportTypes == DataMaterialType.Undefined || (ConnectionAttributes.NailerAndSupportTypes & fixingAttributes.SupportingWallType) != DataMaterialType.Undefined)
            return (true);
          return (false);
        }
      return (true);
      }

    /// <summary>
    /// Gets if the material type suggest a nailer usage.
    /// </summary>
    /// <param name="materialType">The type of material being compared.</param>
    /// <returns>Returns true if the material type suggests a nailer usage.</returns>
    private bool MaterialTypesSuggestNailer(DataMaterialType materialType)
      {
      // True when the types include pBA together with Timber or pSL.
      return ((materialType.HasFlag(DataMaterialType.Timber) || materialType.HasFlag(DataMaterialType.Timber) || materialType.HasFlag(DataMaterialType.pSL))
        && materialType.HasFlag(DataMaterialType.pBA));
      }

    /// <summary>
    /// Check the deflection check against each of the supported constructs. 
    /// </summary>
    /// <param name="fixingAttributes">The attributes that are to be used in fixing.</param>
    /// <returns></returns>
    private bool FixingDeflectionChecks(FixingAttributeData fixingAttributes)
      {
      // Only wall connections are checked; a supported construct whose deflection exceeds the
      // fixing's maximum fails.
      if (ConnectionAttributes.WallConnection)
        {
        foreach (EngineeredConstruct supportedConstruct in Connection.SupportedConstructs)
          {
          if (supportedConstruct.Deflection > fixingAttributes.MaximumDeflection)
            return (false);
          }
        }
      return (true);
      }

    /// <summary>
    /// Method for creating the fixing attributes when given a fixing Id.
    /// </summary>
    /// <param name="fixingId">The fixing id to be used for generating fixing attributes.</param>
    /// <param name="hangerAttributes"></param>
    /// <returns>Returns the fixing attributes.</returns>
    internal FixingAttributeData CreateFixingAttributes(Guid fixingId, HangerAttributeData hangerAttributes)
      {
      // Fills fixing attributes from the fixing record, its dimension data and the current
      // connection; an unknown id returns attributes with their defaults.
      FixingAttributeData fixingAttributes = new FixingAttributeData();
      HangerFixing limitHangerFixing = Database.FindHangerFixingRecord(fixingId);
      if (limitHangerFixing != null)
        {

        fixingAttributes.FixingId = fixingId;
        fixingAttributes.Title = limitHangerFixing.Title;
        fixingAttributes.Description = limitHangerFixing.Description;
        fixingAttributes.Index = limitHangerFixing.FixingIndex;
        fixingAttributes.MaximumDeflection = limitHangerFixing.MaxDeflectionX;
        fixingAttributes.MinimumDepthAbove = limitHangerFixing.MinDepthAbove;
        fixingAttributes.WidthTolerance = limitHangerFixing.WidthTolerance;
        fixingAttributes.SupportingWallType = limitHangerFixing.AllowedWallMaterial == DataMaterialType.Undefined ? DefaultSupportingWallTypes : limitHangerFixing.AllowedWallMaterial;
        fixingAttributes.SupportedMaterialTypes = limitHangerFixing.AllowedSupportedMaterials;
        fixingAttributes.SupportingMaterialTypes = limitHangerFixing.AllowedSupportingMaterials;
        fixingAttributes.SupportingMemberTypes = limitHangerFixing.AllowedSupportingMembers;
        fixingAttributes.BracketQty = limitHangerFixing.BracketQty;
        fixingAttributes.InstallationGap = limitHangerFixing.InstallationGap;
        fixingAttributes.EffectiveHeight = limitHangerFixing.EffectiveHeight;
        fixingAttributes.RequiredWebFillersAndStiffeners = WebFillerStiffener.None;
        fixingAttributes.IsAntiSplitPlateRequired = false;
        fixingAttributes.AntiSplitPlateConditionInfo = null;
        fixingAttributes.CatalogNote = limitHangerFixing.CatalogNote;
        fixingAttributes.IsBlockHeel = false;
        // Set Mount from the hanger conditions expressions.
        fixingAttributes.Mount = ConditionHandler.MountCondition(this.Database, fixingAttributes, hangerAttributes);
        fixingAttributes.SupportMaterial = limitHangerFixing.SupportMaterial;
        // Set only when the record's flag equals 1.
        fixingAttributes.UseSupportedWoodGroup = (limitHangerFixing.UseGirderPlateGroup == 1);
        fixingAttributes.UseSupportingWoodGroup = (limitHangerFixing.UseCarriedTrussPlateGroup == 1);
        fixingAttributes.SupportedConnectors = Database.GetFixingSupportedConnectors(fixingId);
        fixingAttributes.SupportingConnectors = Database.GetFixingSupportingConnectors(fixingId);
        fixingAttributes.ConnectionTypeUsage = limitHangerFixing.ConnectionTypeUsage;
        fixingAttributes.IJoistConnectionTypeUsage = limitHangerFixing.IJoistConnectionTypeUsage;
        fixingAttributes.FixingMessage = limitHangerFixing.Message;
        fixingAttributes.HoleReduction = limitHangerFixing.HoleReduction;
        // Fixing Dimension Data
        HangerDimensionData fixingDimensionData = new HangerDimensionData(Database.GetDimension(limitHangerFixing.Id));
        // The dimension data is assigned before the centre points below, which are computed from
        // it.
        fixingAttributes.FixingDimensionData = fixingDimensionData;
        //CentreDistance
        fixingAttributes.SupportingCentreLocationPoints.AddRange(GetConnectorLowerCentreLocation(fixingDimensionData, true));
        // Centre points depend on the connection type and centre, so Connection must be set.
        fixingAttributes.SupportedCentreLocationPoints.AddRange(GetConnectorLowerCentreLocation(fixingDimensionData, false));
        //Connection Design Type
        if (this.Connection.ConnectionType == ConnectionType.TieDown)
          {
          fixingAttributes.ConnectionDesignType = limitHangerFixing.TieDownConnectionDesignType;
          }
        else if (this.Connection.ConnectionType == ConnectionType.Hanger)
          {
          // Other connection types keep the default design type.
          fixingAttributes.ConnectionDesignType = limitHangerFixing.HangerConnectionDesignType;
          }
        // Applied last, after the dimensions, mount and centre points are in place.
        DesignOptionsHandler.SetFactoryFitHangerAttributes(Database, hangerAttributes, this._connection, this._connectionDesignOptions, fixingAttributes);
        }
      return (fixingAttributes);
      }

    /// <summary>
    /// Method for checking if a hanger application type is Valid for the structure.
    /// </summary>
    /// <param name="hangerApplicationType"></param>
    /// <param name="failureLog"></param>
    /// <returns>Returns true if is valid otherwise false.</returns>
    private bool IsHangerApplicationValid(HangerApplicationType hangerApplicationType, DesignFailureLog failureLog)
      {
      // Each failing rule adds its own reason and the method carries on, so one hanger can log
      // several reasons. The rules test whole flag sets with a bitwise and.
      var bReturn = true;
      if (ConnectionAttributes.Virtual && (hangerApplicationType & HangerApplicationType.PlyToPly) != HangerApplicationType.PlyToPly)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.PlyToPlyHangerOnly);
        bReturn = false;
        }
      if (ConnectionAttributes.SupportsInfill && (hangerApplicationType & HangerApplicationType.EmbeddedWall) != HangerApplicationType.EmbeddedWall)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.EmbeddedWallHangerOnly);
        bReturn = false;
        }
      if (DesignOptionsHandler.GetAllowFloorBeamHangerApplicationTypeCheck(Options) == true && ConnectionAttributes.SupportsFloor && (hangerApplicationType & HangerApplicationType.FloorBeam) != HangerApplicationType.FloorBeam)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FloorBeamHangerOnly);
        bReturn = false;
        }
      // Floor connections also need the cleat application flag, logged with the floor-beam status.
      if (ConnectionAttributes.SupportsFloor && (hangerApplicationType & HangerApplicationType.CleatApplication) != HangerApplicationType.CleatApplication)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FloorBeamHangerOnly);
        bReturn = false;
        }
      // Connections supporting trusses, with no infill or floor construct, need the cleat
      // application flag.
      if (ConnectionAttributes.SupportsTruss && !ConnectionAttributes.SupportsInfill && !ConnectionAttributes.SupportsFloor && (hangerApplicationType & HangerApplicationType.CleatApplication) != HangerApplicationType.CleatApplication)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.TrussRafterHangerOnly);
        bReturn = false;
        }
      if (ConnectionAttributes.WallConnection)
        {
        // A wall connection needs the Wall flag unless its materials suggest a nailer.
        if ((!hangerApplicationType.HasFlag(HangerApplicationType.Wall) && !MaterialTypesSuggestNailer(ConnectionAttributes.NailerAndSupportTypes)))
          {
          DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.NailerOrWallHangerOnly);
          bReturn = false;
          }
        // Top-mounted wall connections need a toe-nail-to-top-mount or top-mount hanger; other
        // wall connections reject toe-nail-to-top-mount hangers.
        if (ConnectionAttributes.TopMount)
          {
          if (!hangerApplicationType.HasFlag(HangerApplicationType.ToeNailToTopMount) && !hangerApplicationType.HasFlag(HangerApplicationType.TopMount))
            {
            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.ToeNailTopMountHangerOnly);
            bReturn = false;
            }
          }
        else if ((hangerApplicationType & HangerApplicationType.ToeNailToTopMount) == HangerApplicationType.ToeNailToTopMount)
          {
          DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.ToeNailTopMountHangerNotAllowed);
          bReturn = false;
          }
        }
      // For non-wall connections, top chords need the skewed face mount flag, bottom chords need
      // the Ulterior flag, and pitch breaks need the ply-to-ply flag.
      if (!ConnectionAttributes.WallConnection)
        {
        if (ConnectionAttributes.TopChord && (hangerApplicationType & HangerApplicationType.SkewedFaceMount) != HangerApplicationType.SkewedFaceMount)
          {
          DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FaceMountTopChordHangerOnly);
          bReturn = false;
          }
        if (ConnectionAttributes.BottomChord && (hangerApplicationType & HangerApplicationType.Ulterior) != HangerApplicationType.Ulterior)
          {
          DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FaceMountBottomChordHangerOnly);
          bReturn = false;
          }
        if (ConnectionAttributes.PitchBreak && (hangerApplicationType & HangerApplicationType.PlyToPly) != HangerApplicationType.PlyToPly)
          {
          DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FaceMountPitchBreakHangerOnly);
          bReturn = false;
          }
        }
      return (bReturn);
      }

    /// <summary>
    /// Method to determine if a give fixing application type is valid.
    /// </summary>
    /// <param name="fixingApplicationType">The fixing application type passed for determining its validity.</param>
    /// <param name="failureLog">The failure log which records reasons for failure.</param>
    /// <returns></returns>
    private bool IsFixingApplicationValid(HangerApplicationType fixingApplicationType, DesignFailureLog failureLog)
      {
      // Compares the fixing's type by equality, so a value holding other flags besides FaceMount
      // or ToeNailed is not caught here. Face-mounted fasteners need a wall connection; toe-nailed
      // ones need nailer materials.
      var returnValue = true;
      if (fixingApplicationType == HangerApplicationType.FaceMount && !ConnectionAttributes.WallConnection)
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FaceMountedFastenerOnMemberHangerOnly);
        returnValue = false;
        }
      if (fixingApplicationType == HangerApplicationType.ToeNailed && !MaterialTypesSuggestNailer(ConnectionAttributes.NailerAndSupportTypes))
        {
        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.ToeNailedFastenerOnMemberHangerOnly);
        returnValue = false;
        }
      return (returnValue);
      }

    /// <summary>
    /// Method for checking if use nails is enabled.
    /// </summary>
    /// <returns></returns>
    private bool UseNails()
    {
      // Nails are allowed by default. When DesignOptionsHandler lets the options decide, AllowNail
      // is used, and nails are ruled out by a load on the first supporting construct whose
      // ForceDown, in absolute value, exceeds MaxNailForce times the load's duration. Example:
      // MaxNailForce 1.0 and duration 0.8 allow 0.8, so a ForceDown of -1.2 rules nails out.
      var useNails = true;
      if (DesignOptionsHandler.GetAllowToSetUseNails(Options))
      {
        useNails = Options.AllowNail;
        if (useNails && Connection.SupportingConstructs.Count > 0)
        {
          var supportingConstruct = Connection.SupportingConstructs[0];
          if (supportingConstruct != null)
          {
            var nailMaxForce = Options.MaxNailForce;
            foreach (EngineeredLoad load in supportingConstruct.ConnectionLoads)
            {
              if ((load.ForceDown != null && nailMaxForce * load.Duration < -load.ForceDown) ||
                    (load.ForceDown != null && nailMaxForce * load.Duration < load.ForceDown))
              {
                useNails = false;
                break;
              }
            }
          }
        }
      }

      return useNails;
    }

    /// <summary>
    /// Builds listing records for connectors that pass the product-type filter and have at least
    /// one fixing. Records are made without connection attributes and kept only when their HangerId
    /// is not empty.
    /// </summary>
    private HangerRecordCollection CreateHangerRecordCollection(IEnumerable<HangerGeneral> hangers)
      {
      var hangerHeaderRecords = new HangerRecordCollection();
      foreach (var hangerGeneral in hangers)
        {
        var hangerAttributes = CreateHangerAttributes(hangerGeneral.Id);
        if (IsConnectorProductTypeInFilter(hangerAttributes, this._connection.ConnectorProductTypeFilter))
          {
          var fixingRecords = new FixingRecordCollection();
          GetConnectorFixings(hangerAttributes, fixingRecords);
          if (fixingRecords.Count > 0)
            {
            HangerDesignRecord hangerDesignRecord;
            ConnectionDesignHelper.CreateDefaultDesignRecord(this.Database, Connection, null, hangerGeneral.Id, hangerAttributes, fixingRecords, out hangerDesignRecord);
            if (hangerDesignRecord.HangerId != Guid.Empty)
              hangerHeaderRecords.Add(hangerDesignRecord);
            }
          }
        }
      return hangerHeaderRecords;
      }

    /// <summary>
    /// Empty when there is no standard connection.
    /// </summary>
    private List<IMaterial> GetPreferredMaterials(IEnumerable<IMaterial> materialList)
      {
      var materialsList = new List<IMaterial>();
      if (this.ConnectionAttributes != null && this.ConnectionAttributes.StandardConnection != null)
        materialsList = GetPreferredMaterials(materialList, this.ConnectionAttributes.StandardConnection, this.Options);
      return materialsList;
      }

    /// <summary>
    /// The options' selections take precedence: when they exist but have none for this standard
    /// connection, the list is empty. The standard connection's own PreferredConnectors are used
    /// only when the options hold no selections. Materials follow the order of the ids, and each
    /// appears once.
    /// </summary>
    private static List<IMaterial> GetPreferredMaterials(IEnumerable<IMaterial> materialList, StandardConnection standardConnection, HangerDesignOptions options)
      {
      var returnValue = new List<IMaterial>();
      if (materialList != null && standardConnection != null)
        {
        var filteredMaterialList = materialList.ToList();
        var connectorIDs = new List<Guid>();
        if (options != null && options.HasStandardConnectionSelections)
          {
          if (options.StandardConnectionSelections.ContainsKey(standardConnection.ID))
            {
            var preferredConnectorList = options.StandardConnectionSelections[standardConnection.ID];
            if (preferredConnectorList != null && preferredConnectorList.Any())
              {
              connectorIDs.AddRange(preferredConnectorList);
              }
            }
          }
        else if (standardConnection.PreferredConnectors != null && standardConnection.PreferredConnectors.Count > 0)
            connectorIDs.AddRange(standardConnection.PreferredConnectors);

        foreach (var Id in connectorIDs)
          {
          // The first material in the list with this id is taken.
          var material = filteredMaterialList.Find(s => s.Id == Id);
          if (material != null && !returnValue.Contains(material))
            returnValue.Add(material);
          }
        }
      return returnValue;
      }

    /// <summary>
    /// Empty when there is no standard connection; otherwise the names come from
    /// DesignOptionsHandler for the current Database and attributes.
    /// </summary>
    private List<string> GetPreferredHangerNames(List<string> xmlInventoryList)
    {
      var returnValue = new List<string>();
      if (this.ConnectionAttributes != null && this.ConnectionAttributes.StandardConnection != null)
      {
        returnValue = DesignOptionsHandler.GetStandardConnectionPreferredXmlNames(Database, ConnectionAttributes);
      }
      return returnValue;
    }

    /// <summary>
    /// No database is passed, so the country is taken from the options.
    /// </summary>
    private void SortConstructsOnSkew(EngineeredConstructCollection constructs, HangerDesignOptions options)
      {
      SetOptionsCountryAndSortConstructsOnSkew(constructs, options, null);
      }

    private void SetOptionsCountryAndSortConstructsOnSkew(EngineeredConstructCollection constructs, HangerDesignOptions options, HangerDataManager database)
      {
      // The database's country, or InvalidCountryCode when no database is given.
      MANAGED_CTRY_CODE countryCode = database != null ? database.GetCountry() : (MANAGED_CTRY_CODE)InvalidCountryCode;
      if (options != null)
        {
        // Reads the field-backed Options property, so _options must already be set. A stored
        // country of InvalidCountryCode is replaced by the database's country when one is known.
        // Example: Options.Country -1 with a database country gives the database country; a valid
        // stored country is kept.
        options.Country = (int)Options.Country == InvalidCountryCode && (int)countryCode != InvalidCountryCode
          ? countryCode : options.Country;
        countryCode = options.Country;
        }
      // Collections of zero or one construct are left in their order.
      if (constructs != null && constructs.Count > 1)
        {
        var skewCompareMethod = GetSkewSortMethodFromDataAccess(options, countryCode);
        constructs.SortOnSkew(skewCompareMethod);
        }
      }

    /// <summary>
    /// The options' DataAccess is kept when set; otherwise the one cached for the country is
    /// attached to them. With no data access at all, the Origin compare method is used.
    /// </summary>
    private SkewCompareMethod GetSkewSortMethodFromDataAccess(HangerDesignOptions options, MANAGED_CTRY_CODE country)
      {
      var returnValue = HangerDataCache.GetXmlDataAccess(country);
      if (options != null)
        {
      if (options.DataAccess == null)
          options.DataAccess = returnValue;
        else
          returnValue = options.DataAccess;
        }
      // Cannot function with a nul Data Acess!!
      if (returnValue == null)
        return (SkewCompareMethod.Origin);
      return (returnValue.GetSkewCompareMethod());
      }

    private float GetNailDiameterMultiplier()
      {
      // 6 is used when there are no options or no data access; otherwise the data access supplies
      // the multiplier.
      var returnValue = 6.0f;
      if (Options != null)
        {
        var xmlDataAccess = Options.DataAccess != null ? Options.DataAccess : HangerDataCache.GetXmlDataAccess(Options.Country);
        if (xmlDataAccess != null)
          {
          returnValue = xmlDataAccess.GetNailDiameterMultiplier();
          }
        }
      return (returnValue);
      }

    /// <summary>
    /// Rejects face-mounted fixings when the first supporting construct is a floor application and
    /// the data access says face mount is not allowed on floor trusses. With no data manager, any
    /// mount is allowed.
    /// </summary>
    private bool FixingApplicationTypeCheck(Mount fixingMount)
      {
      bool isAllowedWithFaceMount = true;
      if (_database != null && !_database.GetDataAccess().FaceMountAllowedOnFloorTrusses())
        {
        if (_connection.SupportingConstructs.Count > 0
          && _connection.SupportingConstructs[0].ApplicationType == ApplicationType.Floor
          && fixingMount == Mount.Face)
          isAllowedWithFaceMount = false;
        }
      return (isAllowedWithFaceMount);
      }
    #endregion Methods
    }
  }
