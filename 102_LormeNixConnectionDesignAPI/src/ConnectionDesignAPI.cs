using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.Presenter;
using LormeNix.ConnectionDesign.View;
using LormeNix.MaterialManagement.BusinessInterfaces;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.API
{
  /// <summary>
  /// This is the primary class that clients use to create a Connection Design
  /// for any supported type to Metal Trusses. The single instance is retrieved through the Instance property.<br />
  /// Clients need to create an instance of an engineered connection before one can call DesignConnection.
  /// </summary>
  public class ConnectionDesignAPI : IConnectionDesignAPI
  {
    #region Private Fields

    /// <summary>
    /// This holds the single shared API instance. It is created on first access to Instance and
    /// then kept for the life of the process.
    /// </summary>
    private static ConnectionDesignAPI _instance = null;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// The private constructor means this property is the only way to get an instance. Every caller
    /// therefore shares the same object.
    /// </summary>
    public static ConnectionDesignAPI Instance
    {
      get
      {
        if ( _instance == null )
        {
          _instance = new ConnectionDesignAPI();
        }

        return _instance;
      }
    }

    #endregion Public Properties

    #region Constructors

    private ConnectionDesignAPI()
    {
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// This method will load the complete design data for the supplied region from the USRM database.
    /// If the connection designed engine was previously loaded for a different region, this method will fix that as well.
    /// If no region is supplied, the region of the first available XML database is used.
    /// </summary>
    /// <param name="lormeNixRegion">The region to try to load an associated engineering database</param>
    public void LoadData( LormeNixRegion lormeNixRegion )
    {
      LoadData( lormeNixRegion, false );
    }

    /// <summary>
    /// This method will load the complete design data for the supplied region from the USRM database.
    /// If the connection designed engine was previously loaded for a different region, this method will fix that as well.
    /// If no region is supplied, the region of the first available XML database is used.
    /// </summary>
    /// <param name="lormeNixRegion">The region to try to load an associated engineering database</param>
    /// <param name="isLoadedByLormeNixEditor">Boolean flag indicating if connection design data is loaded by LormeNix Editor</param>
    public void LoadData( LormeNixRegion lormeNixRegion, bool isLoadedByLormeNixEditor )
    {
      // This must be done first before loading standard conneciton options to prevent race condition that may occur
      // during load of standard connection data from xml
      // but call only if loaded then called by LormeNix Editor. The main focus of this
      // method is to call the LoadUserSetting.doc when flagged by editor or when connection design dialog loaded.
      // Not when it is done from job load.
      if ( isLoadedByLormeNixEditor )
      {
        // This runs only for the editor path, and it must happen before StandardConnectionOptions
        // is first read below. Loads that come from opening a job leave the removal of excess
        // standard connection objects enabled.
        HangerDataCache.DisableRemovingExcessStandardConnectionObjects();
      }
      // make sure standard connection options gets loaded
      StandardConnectionOptions standardConnectionOptions = HangerDataCache.StandardConnectionOptions;

      // An Unknown region is replaced with the region of the first available XML data assembly. If
      // there is none, the region stays Unknown and is passed on as is.
      if ( lormeNixRegion == LormeNixRegion.Unknown )
      {
        XmlDataAccess xmlDataAccess = HangerDataCache.GetXmlDataAssemblyDataAccess( HangerDataCache.GetFirstAvailableXmlDataAssembly() );

        if ( xmlDataAccess != null )
        {
          lormeNixRegion = xmlDataAccess.GetRegion();
        }
      }

      // make sure to load SQL based databases first
      MANAGED_CTRY_CODE country = HangerDataCache.GetCountryMatchingSQLDatabase( lormeNixRegion );

      // The country for the SQL database is resolved before the XML data is touched, so that the
      // SQL-based data is in place first. If no XML data exists for the region, no hanger data
      // manager is loaded.
      XmlDataAccess dataAccess = HangerDataCache.GetXmlDataAssemblyDataAccess( lormeNixRegion );

      if ( dataAccess != null )
      {
        // The manager with no manufacturer is created first with the extra false flag. After that,
        // one manager is loaded for each manufacturer named in the XML file names.
        HangerDataCache.GetHangerDataManager( lormeNixRegion, country, string.Empty, false );

        // An empty manufacturer list leaves only the general manager loaded.
        foreach (string wood_supplier in dataAccess.GetAvailableManufacturersFromXmlFileNames())
        {
          HangerDataCache.GetHangerDataManager(lormeNixRegion, country, wood_supplier);
        }
      }
    }

    /// <summary>
    /// This method retrieves the mapped material guid of a manufacturer used in the wood design specification.
    /// </summary>
    /// <param name="xmlManufacturerID">This is the unique string encoding used in the wood design specification.</param>
    /// <param name="country">This is the managed country code of the material.</param>
    /// <returns>Return System.Guid.Emtpy if a material is not matched.</returns>
    public Guid GetManufacturerMaterialID( string xmlManufacturerID, MANAGED_CTRY_CODE country )
    {
      Guid mappedGuid = System.Guid.Empty;

      // Returns Guid.Empty when no hanger data manager has been loaded for the country.
      HangerDataManager dataManager = ConnectionDesignHelper.GetHangerDataManager( country );

      if ( dataManager != null )
      {
        mappedGuid = dataManager.GetSupplierMaterialGuidFromMap( xmlManufacturerID );
      }

      return mappedGuid;
    }

    /// <summary>
    /// This method retrieves the negic fastener material id associated with the specified xml fastener id.  This method will return Guid.Empty if
    /// the id is not valid or the hanger data manager has not been loaded yet.
    /// </summary>
    /// <param name="xmlFastenerID">Wood design specification xml fastener ID (wood design specification fasteners always are stored with the id SDS00000)</param>
    /// <param name="country">Managed country code specifying what countries' materials to search in.</param>
    /// <returns>Return Guid.Empty if the ID is invalid or could not be matched to an existing fastener.</returns>
    public Guid GetFastenerMaterialID( string xmlFastenerID, MANAGED_CTRY_CODE country )
    {
      return GetFastenerMaterialID( xmlFastenerID, country, string.Empty );
    }

    /// <summary>
    /// This method retrieves the negic fastener material id associated with the specified xml fastener id.  This method will return Guid.Empty if
    /// the id is not valid or the hanger data manager has not been loaded yet.
    /// </summary>
    /// <param name="xmlFastenerID">Wood design specification xml fastener ID (wood design specification fasteners always are stored with the id SDS00000)</param>
    /// <param name="country">Managed country code specifying what countries' materials to search in.</param>
    /// <param name="xmlManufarcturerID">Wood design specification ID for manufacturer if wanting to restrict matching materials to a specific product database.</param>
    /// <returns>Return Guid.Empty if the ID is invalid or could not be matched to an existing fastener.</returns>
    public Guid GetFastenerMaterialID( string xmlFastenerID, MANAGED_CTRY_CODE country, string xmlManufarcturerID )
    {
      Guid mappedGuid = System.Guid.Empty;

      // An empty manufacturer ID selects the manager without a manufacturer restriction. Returns
      // Guid.Empty when no manager is found.
      HangerDataManager dataManager = ConnectionDesignHelper.GetHangerDataManager( country, xmlManufarcturerID );

      if ( dataManager != null )
      {
        mappedGuid = dataManager.GetFastenerMaterialGuidFromMap( xmlFastenerID );
      }

      return mappedGuid;
    }

    /// <summary>
    /// This method retrieves the USRM hanger negic material id associated with the hanger xml product id specified.  This method will return
    /// System.Guid.Empty if the id is not valid or the hanger data manager has not been loaded yet.
    /// </summary>
    /// <param name="xmlHangerID">Wood design specification xml hanger ID</param>
    /// <param name="country">Managed country code specifying what countries' materials to search in.</param>
    /// <returns>Return System.Guid.Empty if the ID is invalid or could not be matched to an existing hanger.</returns>
    public Guid GetHangerMaterialID( string xmlHangerID, MANAGED_CTRY_CODE country )
    {
      return GetHangerMaterialID( xmlHangerID, country, string.Empty );
    }

    /// <summary>
    /// This method retrieves the USRM hanger negic material id associated with the hanger xml product id specified.  This method will return
    /// System.Guid.Empty if the id is not valid or the hanger data manager has not been loaded yet.
    /// </summary>
    /// <param name="xmlHangerID">Wood design specification xml hanger ID</param>
    /// <param name="country">Managed country code specifying what countries' materials to search in.</param>
    /// <param name="xmlManufarcturerID">Wood design specification ID for manufacturer if wanting to restrict matching materials to a specific product database.</param>
    /// <returns>Return System.Guid.Empty if the ID is invalid or could not be matched to an existing hanger.</returns>
    public Guid GetHangerMaterialID( string xmlHangerID, MANAGED_CTRY_CODE country, string xmlManufarcturerID )
    {
      Guid mappedGuid = System.Guid.Empty;

      // An empty manufacturer ID selects the manager without a manufacturer restriction. Returns
      // Guid.Empty when no manager is found.
      HangerDataManager dataManager = ConnectionDesignHelper.GetHangerDataManager( country, xmlManufarcturerID );

      if ( dataManager != null )
      {
        mappedGuid = dataManager.GetHangerMaterialGuidFromMap( xmlHangerID );
      }

      return mappedGuid;
    }

    /// <summary>
    /// Looks up the connector without restricting it to a manufacturer.
    /// </summary>
    public Guid GetConnectorMaterialID( string xmlConnectorID, MANAGED_CTRY_CODE country )
    {
      return GetConnectorMaterialID( xmlConnectorID, country, string.Empty );
    }

    public Guid GetConnectorMaterialID( string xmlConnectorID, MANAGED_CTRY_CODE country, string xmlManufarcturerID )
    {
      Guid mappedGuid = System.Guid.Empty;

      // An empty manufacturer ID selects the manager without a manufacturer restriction. Returns
      // Guid.Empty when no manager is found.
      HangerDataManager dataManager = ConnectionDesignHelper.GetHangerDataManager( country, xmlManufarcturerID );

      if ( dataManager != null )
      {
        mappedGuid = dataManager.GetConnectorMaterialGuidFromMap( xmlConnectorID );
      }

      return mappedGuid;
    }

    /// <summary>
    /// Passing Unknown asks for the country of the SQL database without tying it to any particular
    /// region.
    /// </summary>
    public MANAGED_CTRY_CODE GetSQLDatabaseMatchingCountry()
    {
      return HangerDataCache.GetCountryMatchingSQLDatabase( LormeNixRegion.Unknown );
    }


    /// <summary>
    /// This method retrieves default connector usage from the xml database.
    /// </summary>
    /// <param name="materialId">Negic id of connector material</param>
    /// <param name="region">This is the region of the job.</param>
    /// <param name="country">This is the managed country code of the material.</param>
    /// <param name="manufacturer">This is the name of the manufacturer. This is matched to Manufacturer attribute element of all wood design specification files.</param>
    /// <returns>Returns connection type usage flags used to restrict what connection types a connector material can be used in.</returns>
    public ConnectorUsage GetConnectorUsage( Guid materialId, LormeNixRegion region, MANAGED_CTRY_CODE country, string manufacturer )
    {
      return DataUtilities.GetConnectorUsageFromXmlDatabase( materialId, region, country, manufacturer );
    }

    /// <summary>
    /// This method retrieves a deep copy of optomized Hanger Design Options from the cache.
    /// </summary>
    /// <returns>Returns a clone of the cache copy of optimized hanger design options</returns>
    public IConnectionDesignOptions GetConnectionDesignOptionsCopy( Guid facilityId )
    {
      // The caller gets a separate object filled with Copy from the cached options. The cached
      // facility options are not returned directly.
      ConnectionDesignOptions connectionDesignOptions = new ConnectionDesignOptions();
      connectionDesignOptions.Copy( HangerDataCache.GetConnectionDesignOptions( facilityId ) );
      return connectionDesignOptions;
    }

    /// <summary>
    /// This method retrieves a deep copy of optomized Standard Connection Options from the cache.
    /// </summary>
    /// <returns>Returns a clone of the cache copy of optimized standard connection options</returns>
    public IStandardConnectionOptions GetStandardConnectionOptionsCopy()
    {
      // The caller gets a separate object filled with Copy from the cached standard connection
      // options. The cached object is not returned directly.
      StandardConnectionOptions standardConnectionOptions = new StandardConnectionOptions();
      standardConnectionOptions.Copy( HangerDataCache.StandardConnectionOptions );
      return standardConnectionOptions;
    }

    /// <summary>
    /// This method retrieves the standard connection that matches the specified engineered connection.
    /// </summary>
    /// <param name="engineeredConnection">Engeineered connection used to specify the attributes to search for a match by.</param>
    /// <param name="standardConnectionLogs">Returns a list of logs messages indicating how the engine did or did not attempt
    /// to match a standard connection to the engineered connection.</param>
    /// <returns>Return a standard connection that has completely matched the connection attributes</returns>
    public IStandardConnection GetMatchingStandardConnection( IEngineeredConnection engineeredConnection, List<IStandardConnectionLog> standardConnectionLogs )
    {
      // A log list is built only when the caller supplies one. Passing null turns logging off in
      // the handler and leaves nothing to merge.
      List<StandardConnectionLog> logs = ( standardConnectionLogs != null ) ? new List<StandardConnectionLog>() : null;

      // The connection is cast with as, so a non-EngineeredConnection implementation reaches the
      // handler as null.
      StandardConnection standardConnection = DesignOptionsHandler.GetStandardConnection( engineeredConnection as EngineeredConnection, HangerDataCache.StandardConnectionOptions, logs );

      if ( logs != null )
      {
        // Logs are appended to the caller's list. Entries the caller already had are kept.
        standardConnectionLogs.AddRange( logs );
      }

      return standardConnection;
    }

    /// <summary>
    /// The method returns whether the specified engineered connection is compatible with the load condition.
    /// </summary>
    /// <param name="connection">The connection information to look up a load condition with.</param>
    /// <param name="loadingCondition">The current load condition.  If the connection is compatible with this load, there is no need for the
    /// API to go through the entire engine to look for any load conditions that match the specified criterion</param>
    /// <param name="standardConnectionLog">An object containing the information on why a connection did/did not match a load condition.</param>
    /// <returns></returns>
    public bool DoesConnectionMatchLoadingCondition( IEngineeredConnection connection, ILoadingCondition loadingCondition, IStandardConnectionLog standardConnectionLog )
    {
      // Each interface argument is cast with as, so other implementations arrive as null. The
      // match is always checked against the cached standard connection options.
      return DesignOptionsHandler.DoesConnectionMatchLoadingCondition( HangerDataCache.StandardConnectionOptions, connection as EngineeredConnection, loadingCondition as LoadingCondition, standardConnectionLog as StandardConnectionLog );
    }


    /// <summary>
    /// The method returns whether the specified engineered connection is compatible with the standard connection.
    /// </summary>
    /// <param name="connection">The connection information to look up a standard connection with.</param>
    /// <param name="standardConnection">The current standard connection.  If the connection is compatible with this standard connection, there is no need for the
    /// API to go through the entire engine to look for any standard connections that match the specified criterion</param>
    /// <param name="standardConnectionLog">An object containing the information on why a connection did/did not match a standard connection.</param>
    /// <returns></returns>
    public bool DoesConnectionMatchStandardConnection( IEngineeredConnection connection, IStandardConnection standardConnection, IStandardConnectionLog standardConnectionLog )
    {
      // Each interface argument is cast with as, so other implementations arrive as null. The
      // match is always checked against the cached standard connection options.
      return DesignOptionsHandler.DoesConnectionMatchStandardConnection( HangerDataCache.StandardConnectionOptions, connection as EngineeredConnection, standardConnection as StandardConnection, standardConnectionLog as StandardConnectionLog );
    }

    /// <summary>
    /// This method set the flag so that all data related messages will be suppressed if appropriate
    /// </summary>
    /// <param name="isSilent">Flag to control whether to suppress messages. If it is true, it will not show messages if appropriate.</param>
    public void SetSilentDataChecksFlag( bool isSilent )
    {
      DataUtilities.SetSilentDataChecksFlag( isSilent );
    }

    public UserControl GetStandardConnectionSelectionsUserControl( IStandardConnectionCollection editedStandardConnectionCollection, ILoadingConditionCollection loadingConditionCollection, IConnectionConstructCollection connectionConstructCollection, MANAGED_CTRY_CODE country )
    {
      EditOptionsControl control = null;

      // All three collections are required. If any is null, the method returns null and no control
      // is built.
      if ( editedStandardConnectionCollection != null && loadingConditionCollection != null && connectionConstructCollection != null )
      {
        Cursor currentCursor = Cursor.Current;
        // The wait cursor covers only the construction of the control and its presenter. The
        // earlier cursor is put back before the method returns.
        Cursor.Current = Cursors.WaitCursor;
        control = new EditOptionsControl();
        // The presenter is given the control at construction. The final true argument is the only
        // thing that differs from the internal EditStandardConnections overload, which passes
        // false.
        EditOptionsPresenter presenter = new EditOptionsPresenter( control, editedStandardConnectionCollection as StandardConnectionCollection, loadingConditionCollection as LoadingConditionCollection, connectionConstructCollection as ConnectionConstructCollection, country, true );
        Cursor.Current = currentCursor;
      }
      return control;
    }

    /// <summary>
    /// Method to retrieve all available timber groups in our local XML database files.
    /// Use this method to help populate a combo box for the user to pick an appropriate timber group to match to a given connection.
    /// This will allow the user to pick a timber group to enter into the engineered connection object.
    /// </summary>
    /// <returns>Return a list of unique available timber grpoups and assoicated values from our local XML databases.</returns>
    public Dictionary<string, int> GetAvailableTimberGroupNameValueMap()
    {
      return DataUtilities.GetAvailableTimberGroupNameValueMap();
    }

    public List<DataMaterialType> GetAvailableStandardConnectionDataMaterialTypeFlags()
    {
      return DataUtilities.GetAvailableStandardConnectionDataMaterialTypeFlags();
    }


    /// <summary>
    /// Returns a hanger are that is used when determining if connection will fit in the object.  This is typically used by LormeNix Estimator
    /// for determining if a connection will snap to web of a truss or not.
    /// </summary>
    /// <param name="material"></param>
    /// <param name="country"> </param>
    /// <param name="connection"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    public List<PointF> GetHangerArea( Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options )
    {
      List<PointF> hangerArea = null;

      if ( material != null && connection != null && options != null )
      {
        IHangerDesignRecord hangerDesignRecord = null;

        // A hanger area is returned only after a successful design of this material. On any
        // failure, or when the area is missing or empty, the result is null rather than an empty
        // list.
        if ( DesignConnection( facilityId, material, country, connection as EngineeredConnection, options as HangerDesignOptions, out hangerDesignRecord ) )
        {
          // The true argument is passed on to the helper that picks the fixing record whose area
          // is used.
          FixingDesignRecord fixingDesignRecord = ConnectionDesignHelper.GetSelectedFixingDesignRecord( hangerDesignRecord as HangerDesignRecord, true );

          if ( fixingDesignRecord != null && fixingDesignRecord.HangerArea != null && fixingDesignRecord.HangerArea.Count > 0 )
          {
            hangerArea = fixingDesignRecord.HangerArea;
          }
        }
      }

      return hangerArea;
    }

    /// <summary>
    /// This method shows a dialog allowing the designer to edit the butt and cross connection design options.
    /// </summary>
    /// <param name="buttConnectionOptions">Options for use with butt connections; must be of the butt connection type.</param>
    /// <param name="crossConnectionOptions">Options for use with cross connections; must be of the cross connection type.</param>
    /// <returns>Return dialog result indicating if options were saved or not</returns>
    public DialogResult EditDesignOptions( IConnectionOptions buttConnectionOptions, IConnectionOptions crossConnectionOptions, Guid facilityId )
    {
      DialogResult result = DialogResult.None;

      // Both options must be present. The first must be of butt type and the second of cross type,
      // and if the order or the types are wrong the method returns DialogResult.None without
      // showing anything.
      if ( buttConnectionOptions != null && crossConnectionOptions != null )
      {
        // check the connection types to see if one of them is of ButtConnectionOptions and
        // the other is of CrossConnectionOptions
        if (( buttConnectionOptions as ConnectionOptions ).ConnectionType == ConnectionType.Butt &&
            ( crossConnectionOptions as ConnectionOptions ).ConnectionType == ConnectionType.Cross )
        {
          Cursor currentCursor = Cursor.Current;
          // The cursor is restored before the modal dialog opens, so the wait cursor does not stay
          // up while the user edits.
          Cursor.Current = Cursors.WaitCursor;
          EditOptionsForm editOptionsForm = new EditOptionsForm();
          EditOptionsPresenter presenter = new EditOptionsPresenter( editOptionsForm, buttConnectionOptions as ConnectionOptions, crossConnectionOptions as ConnectionOptions, facilityId );
          Cursor.Current = currentCursor;
          // The dialog is shown without an owner form, unlike the standard connection editors that
          // take a parentForm.
          result = editOptionsForm.ShowDialog();
          editOptionsForm.Dispose();
        }
      }

      return result;
    }

    /// <summary>
    /// This method returns a list of the butt connection compatible connectors
    /// </summary>
    /// <returns>Return a list of IConsiderList references for butt connections</returns>
    public List<IConsiderList> GetAvailableButtConnectionConsiderLists( Guid facilityId )
    {
      return DataUtilities.GetConnectorConsiderLists( ConnectionType.Butt, facilityId );
    }

    /// <summary>
    /// This method returns a list of the cross connection compatible connectors
    /// </summary>
    /// <returns>Return a list of IConsiderList references for cross connections</returns>
    public List<IConsiderList> GetAvailableCrossConnectionConsiderLists( Guid facilityId )
    {
      return DataUtilities.GetConnectorConsiderLists( ConnectionType.Cross, facilityId );
    }

    public bool DesignConnection( Guid facilityId, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection results )
    {
      // Interface arguments are cast with as, so only the concrete EngineeredConnection and
      // HangerDesignOptions types are designed. Other types return false.
      return DesignConnectionHelper( facilityId, country, connection as EngineeredConnection, options as HangerDesignOptions, out results );
    }

    public bool DesignConnectionAllProducts( MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection results )
    {
      // This calls the private overload with the concrete types, which designs against all hangers
      // or tie-downs.
      return DesignConnectionAllProducts( country, connection as EngineeredConnection, options as HangerDesignOptions, out results );
    }

    public void DesignConnections( Guid facilityId, MANAGED_CTRY_CODE country, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList, out List<IHangerRecordCollection> resultsList )
    {
      DesignAllConnectionsHelper( facilityId, country, connections, optionsList, out resultsList );
    }

    /// <summary>
    /// This method generates a string summary of how a hanger connection was designed
    /// </summary>
    /// <param name="designRecord">Connection design record of a successfull hanger connection design</param>
    /// <param name="connection">The connection that was designed</param>
    /// <param name="country">The country managed code used to designed the connection</param>
    /// <param name="options">The options that were used to designe the connection</param>
    /// <param name="addReactionSummary">True to include the reaction summary; false otherwise</param>
    /// <returns>Return a string summary.  Returns empty string if a success connection design was not passed in.</returns>
    public string GetHangerSummary( IHangerDesignRecord designRecord, IEngineeredConnection connection, MANAGED_CTRY_CODE country,
      IHangerDesignOptions options, bool addReactionSummary )
    {
      Guid uniqueID = Guid.Empty;
      List<Guid> fixingIDs = null;
      // This call is needed for the data manager it returns. The unique ID and fixing IDs it also
      // hands back are not used. designRecord must not be null, because its MappedMaterial is read
      // here before any check.
      HangerDataManager hangerDataManager = ConnectionDesignHelper.GetHangerXmlIDAndFixingXmlIDListFromIMaterial( designRecord.MappedMaterial, country, out uniqueID, out fixingIDs );

      // The summary is built with null passed for the fourth argument, and the other arguments are
      // cast to their concrete types.
      return DesignSummaryHelper.GetHangerSummary( designRecord as HangerDesignRecord, hangerDataManager, options as HangerDesignOptions, null, connection as EngineeredConnection, country, addReactionSummary );
    }

    /// <summary>
    /// This method designs a hanger and returns a connection design record.  The design options that will drive the
    /// sorting of hanger and fasteners in design is all driven by the material properties sent in.
    /// If properties are not set in the current material instance sent in, the material will be matched to a
    /// version in the database.  If it cannot be matched, it does not return any results.
    /// This version of the method designs based on hanger and flange thickness feature layers (if feature defintion is of type HolddownHanger or StandardBracingHanger)
    /// and the actual hanger material reference.  IT DOES NOT design based on fasteners stored in Fixing feature layers (if any exist).  To design based
    /// on inventory levels, consider list material reference and fasteners, use the method that accepts a IConsiderList reference directly.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="material">Material from current job from Editor.  It must not be clone of a material in DB.</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="record">Design record that is returned after a design is done.</param>
    /// <returns>Return true and a successful design record if the design could be completed; false otherwise.</returns>
    public bool DesignConnection( Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerDesignRecord record )
    {
      return DesignConnectionWithMaterial( facilityId, material, country, connection as EngineeredConnection, options as HangerDesignOptions, out record );
    }

    /// <summary>
    /// This method designs a hanger and returns a connection design record.  The design options that will drive the
    /// sorting of hanger and fasteners in design is all driven by the material properties sent in.
    /// This version of the method designs based on hanger and flange thickness feature layers (if feature defintion is of type HolddownHanger or StandardBracingHanger)
    /// and the actual hanger material reference.  IT DOES NOT design based on fasteners stored in Fixing feature layers (if any exist).  To design based
    /// on inventory levels, consider list material reference and fasteners, use the method that accepts a IConsiderList reference directly.
    /// </summary>
    /// <param name="materialList">List of material to design this connection (of type IMaterial) against. All materials sent in must not be clone of materials in DB.</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="results">Design records (of type IHangerRecordCollection) containing records of materials that were designed successfully and/or failed design.</param>
    /// <returns>Return true and successful connection designs if the connection could be designed and sorted logical; false otherwise.</returns>
    public bool DesignConnection( IEnumerable<IMaterial> materialList, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection results )
    {
      // This overload has no facility argument, so Guid.Empty is passed as the facility whose
      // cached design options are used.
      return DesignConnection( Guid.Empty, materialList, country, connection as EngineeredConnection, options as HangerDesignOptions, out results );
    }

    /// <summary>
    /// This method designs against a an inventory of material and their associated fastener consider lists.  This version of design
    /// DOES NOT factor in the hanger and flange thickness feature layers of feature definitions of types HolddownHanger and StandardBracingHanger.
    /// Use this design method to specify an inventory of items to design with.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="considerList">Inventory of material to design against</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="results">Design records (of type IHangerRecordCollection) containing records of materials that were designed
    /// successfully and/or failed design.</param>
    /// <returns>Return true and successful connection designs if the connection could be designed and sorted logical; false otherwise.</returns>
    public bool DesignConnection( Guid facilityId, IConsiderList considerList, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection results )
    {
      return DesignConnectionWithConsiderList( facilityId, considerList, country, connection as EngineeredConnection, options as HangerDesignOptions, out results );
    }

    /// <summary>
    /// This method will design a material mapping to the design specification ID specified in a design record.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="previousDesignRecord">Optional parameter; must be of type HangerDesignRecord.  This is the information from the current change (before).  It contains
    /// information about the material, how it was designed previously.</param>
    /// <returns>Returns true if material could designed; false otherwise.</returns>
    public bool CheckConnectionDesign( Guid facilityId, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, IHangerDesignRecord previousDesignRecord )
    {
      // A null material makes the check fall back to the previous record's mapped material. No
      // inventory validation is done.
      return CheckConnectionDesignHelper( facilityId, country, connection as EngineeredConnection, options as HangerDesignOptions, null, previousDesignRecord );
    }

    /// <summary>
    /// This method will design a material mapping to the design specification ID specified in a design record.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="material">Material to design</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <returns>Returns true if material could designed; false otherwise.</returns>
    public bool CheckConnectionDesign( Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options )
    {
      // The explicit material is used, and no previous record is passed.
      return CheckConnectionDesignHelper( facilityId, country, connection as EngineeredConnection, options as HangerDesignOptions, material, null );
    }

    /// <summary>
    /// This method will design a material mapping to the design specification ID specified in a design record.  If the
    /// material does not design, the engine will go against the entire inventory to see if any fit.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="previousDesignRecord">Optional parameter; must be of type HangerDesignRecord.  This is the information from the current change (before).  It contains
    /// information about the material, how it was designed previously.</param>
    /// <param name="validationDesignRecord">Returns a design record if design fails</param>
    /// <returns>Returns true if material could designed; false otherwise.</returns>
    public bool CheckAndValidateConnectionDesign( Guid facilityId, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, IHangerDesignRecord previousDesignRecord, out IHangerDesignRecord validationDesignRecord )
    {
      // Validation is turned on, so a failed direct check falls back to the consider list on the
      // options.
      return CheckAndValidateConnectionDesignHelper( facilityId, country, connection as EngineeredConnection, options as HangerDesignOptions, null, previousDesignRecord, out validationDesignRecord );
    }

    /// <summary>
    /// This method will design a material mapping to the design specification ID specified in a design record.  If the 
    /// material does not design, the engine will go against the entire inventory to see if any fit.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="material">Material to design</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="validationDesignRecord">Returns a design record if design fails</param>
    /// <returns>Returns true if material could designed; false otherwise.</returns>
    public bool CheckAndValidateConnectionDesign( Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerDesignRecord validationDesignRecord )
    {
      return CheckAndValidateConnectionDesignHelper( facilityId, country, connection as EngineeredConnection, options as HangerDesignOptions, material, null, out validationDesignRecord );
    }

    /// <summary>
    /// This method "checks" to see if each connection can be designed that matches the material.
    /// Each material is fed to the engine to see it will design.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connections">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="optionsList">Design options that are to be used during design.</param>
    /// <param name="previousDesignResults"></param>
    /// <returns></returns>
    public List<bool> CheckConnectionDesigns( Guid facilityId, MANAGED_CTRY_CODE country, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList, IHangerRecordCollection previousDesignResults )
    {
      IHangerRecordCollection validationResults = null;

      // The out results are required by the shared helper, but a plain check never fills them.
      return CheckValidateAllConnectionDesignsHelper( facilityId, country, false, connections, optionsList, null, previousDesignResults, out validationResults );
    }

    /// <summary>
    /// This method "checks" to see if each connection can be designed that matches the material.
    /// Each material is fed to the engine to see it will design.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connections">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="optionsList">Design options that are to be used during design.</param>
    /// <param name="previousMaterials">List of materials that are to be checked against.  The engine will attempt to design the material against each
    /// connection parameter passed in.  Counts must match the number of connections being checked with.</param>
    /// <returns>Returns a list of boolean values indicated whether or not the material checks against the supplied connections.</returns>
    public List<bool> CheckConnectionDesigns( Guid facilityId, MANAGED_CTRY_CODE country, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList, List<IMaterial> previousMaterials )
    {
      IHangerRecordCollection validationResults = null;

      // The out results are required by the shared helper, but a plain check never fills them.
      return CheckValidateAllConnectionDesignsHelper( facilityId, country, false, connections, optionsList, previousMaterials, null, out validationResults );
    }

    /// <summary>
    /// This method "checks" to see if each connection can be designed that matches the material.
    /// Each material is fed to the engine to see it will design, if it does not design, the engine then goes
    /// against the entire inventory to see if it designs with anything.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connections">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="optionsList">Design options that are to be used during design.</param>
    /// <param name="previousDesignResults"></param>
    /// <param name="validationResults">Returns a collection of successful design records for each connection that validates against it</param>
    /// <returns></returns>
    public List<bool> CheckAndValidateConnectionDesigns( Guid facilityId, MANAGED_CTRY_CODE country, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList, IHangerRecordCollection previousDesignResults, out IHangerRecordCollection validationResults )
    {
      return CheckValidateAllConnectionDesignsHelper( facilityId, country, true, connections, optionsList, null, previousDesignResults, out validationResults );
    }

    /// <summary>
    /// This method "checks" to see if each connection can be designed that matches the material.
    /// Each material is fed to the engine to see it will design, if it does not design, the engine then goes
    /// against the entire inventory to see if it designs with anything.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="country">Country managed code to use for design</param>
    /// <param name="connections">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="optionsList">Design options that are to be used during design.</param>
    /// <param name="previousMaterials">List of materials that are to be checked against.  The engine will attempt to first design the material against each
    /// connection parameter passed in.  If it does not, it will go against the entire inventory.  Counts must match the number of connections being
    /// checked with.</param>
    /// <param name="validationResults">Returns a collection of successful design records for each connection that validates against it</param>
    /// <returns></returns>
    public List<bool> CheckAndValidateConnectionDesigns( Guid facilityId, MANAGED_CTRY_CODE country, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList, List<IMaterial> previousMaterials, out IHangerRecordCollection validationResults )
    {
      return CheckValidateAllConnectionDesignsHelper( facilityId, country, true, connections, optionsList, previousMaterials, null, out validationResults );
    }

    /// <summary>
    /// This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// This overload of the DesignHanger method designs a hanger based on design actions sought in the design options.
    /// IMPORTANT CONSIDERATIONS:
    /// Use this version of the DesignHanger method when you have already encoded the hanger to use and the exact fastener instances
    /// you would like to use in the design.  This version of the method does NOT factor in flange or hanger thickness parameters.
    /// This version of the method does NOT attempt to figure out sub-indexing to establish the use of design rules by matching dimension
    /// and gauge attributes of hangers against their reference fasteners.  Both hangers and fasteners must already be in the engine's
    /// expected data format before using this version of the design method.  Use the DesignHanger(IHangerDataManager database, List{Guid} xmlHangerInventory,
    /// IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords) method instead to run a more
    /// sophisticated design inventory loop using hanger recipe options, I.E. flange thickness, hanger thickness and inventory for design.
    /// </summary>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlHangerId">Optional parameter if using the hanger guid id.  This id is the wood design specification encoded Ids that can be matched with USRM negic material ids via an index.</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecord">The design record that will be returned after the design method returns.</param>
    /// <returns>Returns true or false based on if a hanger was successfully designed (AllPassDesign).</returns>
    public bool DesignHanger( IHangerDataManager database, Guid xmlHangerId, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerDesignRecord hangerDesignRecord )
    {
      return DesignHangerHelper( database as HangerDataManager, xmlHangerId, string.Empty, connection as EngineeredConnection, options as HangerDesignOptions, out hangerDesignRecord );
    }

    /// <summary>
    /// This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// This overload of the DesignHanger method designs a hanger based on design actions sought in the design options.
    /// IMPORTANT CONSIDERATIONS:
    /// Use this version of the DesignHanger method when you have already encoded the hanger to use and the exact fastener instances
    /// you would like to use in the design.  This version of the method does NOT factor in flange or hanger thickness parameters.
    /// This version of the method does NOT attempt to figure out sub-indexing to establish the use of design rules by matching dimension
    /// and gauge attributes of hangers against their reference fasteners.  Both hangers and fasteners must already be in the engine's
    /// expected data format before using this version of the design method.  Use the DesignHanger(IHangerDataManager database, List{Guid} xmlHangerInventory,
    /// IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords) method instead to run a more
    /// sophisticated design inventory loop using hanger recipe options, I.E. flange thickness, hanger thickness and inventory for design.
    /// </summary>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlHangerName">Optional parameter if using the unique hanger product name.  This name is the wood design specification assigned name that can be matched with USRM negic material ids via an index.</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecord">The design record that will be returned after the design method returns.</param>
    /// <returns>Returns true or false based on if a hanger was successfully designed (AllPassDesign).</returns>
    public bool DesignHanger( IHangerDataManager database, string xmlHangerName, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerDesignRecord hangerDesignRecord )
    {
      return DesignHangerHelper( database as HangerDataManager, Guid.Empty, xmlHangerName, connection as EngineeredConnection, options as HangerDesignOptions, out hangerDesignRecord );
    }

    /// <summary>
    /// This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// In this version of the method, the developer would send in a list of hangers to be designed.  
    /// IMPORTANT CONSIDERATIONS:
    /// This version of the DesignHanger method designs against a list of Wood Design Specification XML encoded hangers.  Wood Design Specification
    /// XML ids have a known structured format of a letter code followed by 6 to 7 ids.  This corresponds to the following hanger xml code examples:
    /// LUS26-2 (SDH00014), THJA210212-2 (SDH00025), HGUS210261 (SDH00016).  All of these can be matched to feature indexes in the DB to look
    /// for the same product and all of its corresponding rule based matching fastener instances of no fasteners and only fasteners with a material
    /// instance match.  The algorithm will also look for material fastener matches based on dimentional STTF attributes.  The results are stored
    /// as design records for each hanger in the inventory loop and are designed first for the "pricing" condition and only fasteners
    /// with exactly the same gauge.  If no success is found, it will go two fastener sizes larger but same gauge (classified as "Pricing" condition).
    /// It will then go all fastener sizes in the same gauge for an optimized solution.  If no solution was found, then it goes to relaod the data again
    /// and go against all fastener sizes instead of same gauge.  The information about these designs are stored in a HangerRecordCollection class.
    /// This version runs on a nested loop to allow the developer to send in something like 4 hangers, each with 4 unique fastener configurations to
    /// let the engine run through a series of unique inventory permutations for design.
    /// </summary>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlHangerInventory">List of guids corresponding to the hangers and their unique fasteners to use for inventory based design.</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecords">The design records containing information about each successfull (if it occurs) design status.</param>
    /// <returns>Returns true or false based on if the
    /// inventory engine is iterating over a list of hangers to find ones that design successfully.  If any hanger design returns a hanger that design figid based on dowels, hanger material
    /// thickness, flange thickness, fasteners, then the method returns true.</returns>
    public bool DesignHanger( IHangerDataManager database, List<Guid> xmlHangerInventory, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords )
    {
      return DesignHangerHelper( database as HangerDataManager, xmlHangerInventory, null, connection as EngineeredConnection, options as HangerDesignOptions, out hangerDesignRecords );
    }

    /// <summary>
    /// This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// In this version of the method, the developer would send in a list of hangers to be designed.  
    /// IMPORTANT CONSIDERATIONS:
    /// This version of the DesignHanger method designs against a list of Wood Design Specification XML encoded hangers.  Wood Design Specification
    /// XML ids have a known structured format of a letter code followed by 6 to 7 ids.  This corresponds to the following hanger xml code examples:
    /// LUS26-2 (SDH00014), THJA210212-2 (SDH00025), HGUS210261 (SDH00016).  All of these can be matched to feature indexes in the DB to look
    /// for the same product and all of its corresponding rule based matching fastener instances of no fasteners and only fasteners with a material
    /// instance match.  The algorithm will also look for material fastener matches based on dimentional STTF attributes.  The results are stored
    /// as design records for each hanger in the inventory loop and are designed first for the "pricing" condition and only fasteners
    /// with exactly the same gauge.  If no success is found, it will go two fastener sizes larger but same gauge (classified as "Pricing" condition).
    /// It will then go all fastener sizes in the same gauge for an optimized solution.  If no solution was found, then it goes to relaod the data again
    /// and go against all fastener sizes instead of same gauge.  The information about these designs are stored in a HangerRecordCollection class.
    /// This version runs on a nested loop to allow the developer to send in something like 4 hangers, each with 4 unique fastener configurations to
    /// let the engine run through a series of unique inventory permutations for design.
    /// </summary>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlHangerInventory">List of hanger names corresponding to the hangers and their unique fasteners to use for inventory based design.</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecords">The design records containing information about each successfull (if it occurs) design status.</param>
    /// <returns>Returns true or false based on if a hanger design figh based on dowels, hanger material thickness, flange thickness, fasteners</returns>
    public bool DesignHanger( IHangerDataManager database, List<string> xmlHangerInventory, IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords )
    {
      return DesignHangerHelper( database as HangerDataManager, null, xmlHangerInventory, connection as EngineeredConnection, options as HangerDesignOptions, out hangerDesignRecords );
    }

    /// <summary>
    ///  This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// This version will update the design record passed in with new design data if it design or not.
    /// IMPORTANT CONSIDERATIONS:
    /// Use this version of the DesignHanger method when you have already encoded the hanger to use and the exact fastener instances
    /// you would like to use in the design.  This version of the method does NOT factor in flange or hanger thickness parameters.
    /// This version of the method does NOT attempt to figure out sub-indexing to establish the use of design rules by matching dimension
    /// and gauge attributes of hangers against their reference fasteners.  Both hangers and fasteners must already be in the engine's
    /// expected data format before using this version of the design method.  Use the DesignHanger(IHangerDataManager database, List{Guid} xmlHangerInventory,
    /// IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords) method instead to run a more
    /// sophisticated design inventory loop using hanger recipe options, I.E. flange thickness, hanger thickness and inventory for design.
    /// </summary>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlHangerId"></param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecord">The design record classification containing information about how engine was used to attempt to design, sort and emit output
    /// on how the engine was used to attempt to design and select fasteners to build a feature to represent hanger.</param>
    /// <returns>Returns true or false based on if a hanger design figh based on dowels, hanger material thickness, flange thickness, fasteners</returns>
    public bool DesignHanger( HangerDataManager database, Guid xmlHangerId, EngineeredConnection connection, HangerDesignOptions options, HangerDesignRecord hangerDesignRecord )
    {
      bool designSucceeded = false;

      if ( hangerDesignRecord != null )
      {
        IHangerDesignRecord result = null;

        designSucceeded = DesignHangerHelper( database, xmlHangerId, string.Empty, connection, options, out result );

        // The caller's record is overwritten only on success, or on failure when ReportFailures is
        // set. Otherwise the record passed in keeps its earlier contents. If hangerDesignRecord is
        // null, no design is attempted and the result is false.
        if ( designSucceeded || options.ReportFailures )
        {
          if ( result != null && hangerDesignRecord != null )
          {
            hangerDesignRecord.Copy( result as HangerDesignRecord );
          }
        }
      }
      return designSucceeded;
    }

    /// <summary>
    ///  This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// This version will update the design record passed in with new design data if it design or not.
    /// IMPORTANT CONSIDERATIONS:
    /// Use this version of the DesignHanger method when you have already encoded the hanger to use and the exact fastener instances
    /// you would like to use in the design.  This version of the method does NOT factor in flange or hanger thickness parameters.
    /// This version of the method does NOT attempt to figure out sub-indexing to establish the use of design rules by matching dimension
    /// and gauge attributes of hangers against their reference fasteners.  Both hangers and fasteners must already be in the engine's
    /// expected data format before using this version of the design method.  Use the DesignHanger(IHangerDataManager database, List{Guid} xmlHangerInventory,
    /// IEngineeredConnection connection, IHangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords) method instead to run a more
    /// sophisticated design inventory loop using hanger recipe options, I.E. flange thickness, hanger thickness and inventory for design.
    /// </summary>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlHangerName">Unique wood design specification name to use for design.  This name is used to match up against negic material id indicies to uniquely
    /// identify a material to use for design.</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecord">The design record classification containing information about how engine was used to attempt to design, sort and emit output
    /// on how the engine was used to attempt to design and select fasteners to build a feature to represent hanger.</param>
    /// <returns>Returns true or false based on if a hanger design figh based on dowels, hanger material thickness, flange thickness, fasteners</returns>
    public bool DesignHanger( HangerDataManager database, string xmlHangerName, EngineeredConnection connection, HangerDesignOptions options, HangerDesignRecord hangerDesignRecord )
    {
      bool designSucceeded = false;

      if ( hangerDesignRecord != null )
      {
        IHangerDesignRecord result = null;

        designSucceeded = DesignHangerHelper( database, Guid.Empty, xmlHangerName, connection, options, out result );

        // The caller's record is overwritten only on success, or on failure when ReportFailures is
        // set. Otherwise the record passed in keeps its earlier contents. If hangerDesignRecord is
        // null, no design is attempted and the result is false.
        if ( designSucceeded || options.ReportFailures )
        {
          if ( result != null && hangerDesignRecord != null )
          {
            hangerDesignRecord.Copy( result as HangerDesignRecord );
          }
        }
      }

      return designSucceeded;
    }

    /// <summary>
    ///  This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// In this version of the method, the developer would send in a list of hangers to be designed.  
    /// IMPORTANT CONSIDERATIONS:
    /// This version of the DesignHanger method designs against a list of Wood Design Specification XML encoded hangers.  Wood Design Specification
    /// XML ids have a known structured format of a letter code followed by 6 to 7 ids.  This corresponds to the following hanger xml code examples:
    /// LUS26-2 (SDH00014), THJA210212-2 (SDH00025), HGUS210261 (SDH00016).  All of these can be matched to feature indexes in the DB to look
    /// for the same product and all of its corresponding rule based matching fastener instances of no fasteners and only fasteners with a material
    /// instance match.  The algorithm will also look for material fastener matches based on dimentional STTF attributes.  The results are stored
    /// as design records for each hanger in the inventory loop and are designed first for the "pricing" condition and only fasteners
    /// with exactly the same gauge.  If no success is found, it will go two fastener sizes larger but same gauge (classified as "Pricing" condition).
    /// It will then go all fastener sizes in the same gauge for an optimized solution.  If no solution was found, then it goes to relaod the data again
    /// and go against all fastener sizes instead of same gauge.  The information about these designs are stored in a HangerRecordCollection class.
    /// This version runs on a nested loop to allow the developer to send in something like 4 hangers, each with 4 unique fastener configurations to
    /// let the engine run through a series of unique inventory permutations for design.
    /// </summary>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlHangerInventory">List of guids corresponding to the hangers and their unique fasteners to use for inventory based design.</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecords">The design records that will be returned after the design method returns.</param>
    /// <returns>Returns true or false based on if a hanger design figh based on dowels, hanger material thickness, flange thickness, fasteners</returns>
    public bool DesignHanger( HangerDataManager database, List<Guid> xmlHangerInventory, EngineeredConnection connection, HangerDesignOptions options, out List<HangerDesignRecord> hangerDesignRecords )
    {
      hangerDesignRecords = null;
      IHangerRecordCollection hangerRecordCollection = null;

      bool designSucceeded = DesignHangerHelper( database, xmlHangerInventory, null, connection, options, out hangerRecordCollection );

      // call the design equations trace utility to write out the hanger record collection passed in to engine if appropriate
      DesignTraceUtility.XmlTraceDump( connection, options, hangerRecordCollection as HangerRecordCollection );

      if ( designSucceeded || options.ReportFailures )
      {
        if ( hangerRecordCollection != null )
        {
          // The list is a new container built from the collection's records. Adding or removing
          // entries does not change the collection, although the records themselves are shared.
          hangerDesignRecords = new List<HangerDesignRecord>( hangerRecordCollection as HangerRecordCollection );
        }
      }

      return designSucceeded;
    }

    /// <summary>
    /// This method is used to directly design a hanger and represent what the engine would produce in the transaction report
    /// if this hanger were run through the engine.  The database passed in must have cluster indexes if used for design.
    /// The engine is designed to use the xml indexes with the material id and optomized fastener id to match material and
    /// fastener data.  Errors will be generated if the data manager has not mapped the xml ids to guids in the database.
    /// In this version of the method, the developer would send in a list of hangers to be designed.  
    /// IMPORTANT CONSIDERATIONS:
    /// This version of the DesignHanger method designs against a list of Wood Design Specification XML encoded hangers.  Wood Design Specification
    /// XML ids have a known structured format of a letter code followed by 6 to 7 ids.  This corresponds to the following hanger xml code examples:
    /// LUS26-2 (SDH00014), THJA210212-2 (SDH00025), HGUS210261 (SDH00016).  All of these can be matched to feature indexes in the DB to look
    /// for the same product and all of its corresponding rule based matching fastener instances of no fasteners and only fasteners with a material
    /// instance match.  The algorithm will also look for material fastener matches based on dimentional STTF attributes.  The results are stored
    /// as design records for each hanger in the inventory loop and are designed first for the "pricing" condition and only fasteners
    /// with exactly the same gauge.  If no success is found, it will go two fastener sizes larger but same gauge (classified as "Pricing" condition).
    /// It will then go all fastener sizes in the same gauge for an optimized solution.  If no solution was found, then it goes to relaod the data again
    /// and go against all fastener sizes instead of same gauge.  The information about these designs are stored in a HangerRecordCollection class.
    /// This version runs on a nested loop to allow the developer to send in something like 4 hangers, each with 4 unique fastener configurations to
    /// let the engine run through a series of unique inventory permutations for design.
    /// </summary>
    /// <param name="facilityId">Mandatory parameter specifying the facility this method is being called from.  This parameter
    /// is necessary to ensure correct design options are being used during design which differ depending on facility module</param>
    /// <param name="database">Pointer to data manager used from which to read feature definition and materials data from.  This has also been equipped with index information
    /// that lets the reader to find materials based on number indexes to grab more targeted data sets to attempt to find a suitable material to match the supplied material.</param>
    /// <param name="xmlInventory">List of hanger names corresponding to the hangers and their unique fasteners to use for inventory based design.</param>
    /// <param name="connection">Engineered connection containing tension forces and wood utilization values.</param>
    /// <param name="options">Design options that are to be used during design.</param>
    /// <param name="hangerDesignRecords">The design records that will be returned after the design method returns.</param>
    /// <returns>Returns true or false based on if a hanger design figh based on dowels, hanger material thickness, flange thickness, fasteners</returns>
    public bool DesignHanger( Guid facilityId, HangerDataManager database, List<string> xmlInventory, EngineeredConnection connection, HangerDesignOptions options, out List<HangerDesignRecord> hangerDesignRecords )
    {
      bool designSucceeded = false;

      hangerDesignRecords = null;

      if ( database != null && connection != null && options != null )
      {
        // The facility's cached connection design options go to the engine together with the
        // per-call options. The same inventory can therefore design differently from one facility
        // to another.
        ConnectionDesignOptions currentConnectionDesignOptions = HangerDataCache.GetConnectionDesignOptions( facilityId );

        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerRecordCollection hangerRecords = null;

          designSucceeded = engine.DesignHanger( database, xmlInventory, connection, options, currentConnectionDesignOptions, out hangerRecords );

          // call the design equations trace utility to write out the hanger record collection passed in to engine if appropriate
          DesignTraceUtility.XmlTraceDump( connection, options, hangerRecords );

          if ( designSucceeded || options.ReportFailures )
          {
            if ( hangerRecords != null )
            {
              // The list is a new container built from the collection's records. Adding or
              // removing entries does not change the collection, although the records themselves
              // are shared.
              hangerDesignRecords = new List<HangerDesignRecord>( hangerRecords );
            }
          }
        }
      }

      return designSucceeded;
    }

    private bool DesignHangerHelper( HangerDataManager database, Guid xmlHangerId, string xmlHangerName, EngineeredConnection connection, HangerDesignOptions options, out IHangerDesignRecord hangerDesignRecord )
    {
      bool designSucceeded = false;

      // The out record starts as a new empty record rather than null. Callers always get an object
      // back, even when the inputs are null or the design fails without ReportFailures.
      hangerDesignRecord = new HangerDesignRecord();

      if ( database != null && connection != null && options != null )
      {
        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerDesignRecord record = null;

          // A non-empty Guid takes precedence over the name. If the Guid is empty and the name is
          // null or empty, no design runs and the result is false with the empty record.
          if ( xmlHangerId != Guid.Empty )
          {
            designSucceeded = engine.DesignHanger( database, xmlHangerId, connection, options, out record );
          }
          else if ( !string.IsNullOrEmpty( xmlHangerName ) )
          {
            designSucceeded = engine.DesignHanger( database, xmlHangerName, connection, options, out record );
          }

          // The engine's record replaces the empty one only on success, or on failure when
          // ReportFailures is set. Otherwise the caller sees the blank record.
          if ( designSucceeded || options.ReportFailures )
          {        
            if ( record != null )
            {
              hangerDesignRecord = record;
            }
          }
        }
      }

      return designSucceeded;
    }

    private bool DesignHangerHelper( HangerDataManager database, List<Guid> xmlHangerGuidInventory, List<string> xmlHangerNameInventory, EngineeredConnection connection, HangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords )
    {
      bool designSucceeded = false;

      hangerDesignRecords = null;

      if ( database != null && connection != null && options != null )
      {
        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerRecordCollection hangerRecordCollection = null;

          // The Guid inventory takes precedence over the name inventory when both are non-empty.
          // If both are null or empty, nothing is designed and the trace still runs with a null
          // collection.
          if ( xmlHangerGuidInventory != null && xmlHangerGuidInventory.Count > 0 )
          {
            designSucceeded = engine.DesignHanger( database, xmlHangerGuidInventory, connection, options, out hangerRecordCollection );
          }
          else if ( xmlHangerNameInventory != null && xmlHangerNameInventory.Count > 0 )
          {
            designSucceeded = engine.DesignHanger( database, xmlHangerNameInventory, connection, options, out hangerRecordCollection );
          }

          // call the design equations trace utility to write out the hanger record collection passed in to engine if appropriate
          DesignTraceUtility.XmlTraceDump( connection, options, hangerRecordCollection );

          // Records from a failed design are handed back only when ReportFailures is set.
          // Otherwise the out value stays null even though the engine may have produced records.
          if ( designSucceeded || options.ReportFailures )
          {
            if ( hangerRecordCollection != null )
            {
              hangerDesignRecords = hangerRecordCollection;
            }
          }
        }
      }

      return designSucceeded;
    }

    private bool DesignHangerHelper( Guid facilityId, HangerDataManager database, List<string> xmlInventory, EngineeredConnection connection, HangerDesignOptions options, out IHangerRecordCollection hangerDesignRecords )
    {
      bool designSucceeded = false;

      hangerDesignRecords = null;

      if ( database != null && connection != null && options != null )
      {
        ConnectionDesignOptions currentConnectionDesignOptions = HangerDataCache.GetConnectionDesignOptions( facilityId );

        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerRecordCollection hangerRecordCollection = null;

          designSucceeded = engine.DesignHanger( database, xmlInventory, connection, options, currentConnectionDesignOptions, out hangerRecordCollection );

          // call the design equations trace utility to write out the hanger record collection passed in to engine if appropriate
          DesignTraceUtility.XmlTraceDump( connection, options, hangerRecordCollection );

          if ( designSucceeded || options.ReportFailures )
          {
            if ( hangerRecordCollection != null )
            {
              hangerDesignRecords = hangerRecordCollection;
            }
          }
        }
      }

      return designSucceeded;
    }

    /// <summary>
    /// This method will load a dialog allowing the user to edit the standard connection selections.
    /// </summary>
    /// <param name="parentForm">A reference to the parentForm is necassary for dialog display.</param>
    public void EditStandardConnections( Form parentForm, MANAGED_CTRY_CODE country )
    {
      // disable standard connection dynamics
      HangerDataCache.DisableRemovingExcessStandardConnectionObjects();

      StandardConnectionOptions options = HangerDataCache.StandardConnectionOptions;

      if ( options != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        EditOptionsForm editOptionsForm = new EditOptionsForm();
        // The presenter works on the collections held by the cached options object. That same
        // object is what gets saved afterwards.
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( editOptionsForm.EditOptionsControl, options.StandardConnectionCollection, options.LoadingConditionCollection, options.ConnectionConstructCollection, country, false );
        editOptionsForm.Text = "Standard Connections";
        // The presenter's FormClosing handler is attached so that it runs whenever the form
        // closes.
        editOptionsForm.FormClosing += optionsPresenter.FormClosing;
        Cursor.Current = currentCursor;
        if ( editOptionsForm.ShowDialog( parentForm ) == DialogResult.OK )
        {
          HangerDataCache.SaveStandardConnectionOptions( options );
        }
        editOptionsForm.Dispose();
      }
    }

    /// <summary>
    /// This method will load a dialog allowing the user to edit the loading conditions.
    /// </summary>
    /// <param name="parentForm">A reference to the parentForm is necassary for dialog display.</param>
    public void EditLoadingConditions( Form parentForm )
    {
      // disable standard connection dynamics
      HangerDataCache.DisableRemovingExcessStandardConnectionObjects();

      StandardConnectionOptions options = HangerDataCache.StandardConnectionOptions;

      if ( options != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        EditOptionsForm editOptionsForm = new EditOptionsForm();
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( editOptionsForm.EditOptionsControl, options.LoadingConditionCollection, options.StandardConnectionCollection );
        editOptionsForm.Text = "Standard Connection Loading Conditions";
        editOptionsForm.FormClosing += optionsPresenter.FormClosing;
        Cursor.Current = currentCursor;
        if ( editOptionsForm.ShowDialog( parentForm ) == DialogResult.OK )
        {
          HangerDataCache.SaveStandardConnectionOptions( options );
        }
        editOptionsForm.Dispose();
      }
    }

    /// <summary>
    /// This method will load a dialog allowing the user to edit the connection constructs.
    /// </summary>
    /// <param name="parentForm">A reference to the parentForm is necassary for dialog display.</param>
    public void EditConnectionConstructs( Form parentForm )
    {
      // disable standard connection dynamics
      HangerDataCache.DisableRemovingExcessStandardConnectionObjects();

      StandardConnectionOptions options = HangerDataCache.StandardConnectionOptions;

      if ( options != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        EditOptionsForm editOptionsForm = new EditOptionsForm();
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( editOptionsForm.EditOptionsControl, options.ConnectionConstructCollection, options.StandardConnectionCollection );
        editOptionsForm.Text = "Standard Connection Constructs";
        editOptionsForm.FormClosing += optionsPresenter.FormClosing;
        Cursor.Current = currentCursor;
        if ( editOptionsForm.ShowDialog( parentForm ) == DialogResult.OK )
        {
          HangerDataCache.SaveStandardConnectionOptions( options );
        }
        editOptionsForm.Dispose();
      }
    }

    /// <summary>
    /// This method creates a control allowing the user to edit the product usage in factory fit designs.
    /// </summary>
    internal EditOptionsControl EditProductUsage( ProductTypeUsageCollection productTypeUsageCollection )
    {
      EditOptionsControl editOptionsControl = null;

      if ( productTypeUsageCollection != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        editOptionsControl = new EditOptionsControl();
        // No country is known in this context, so UNKNOWN_CTRY_CODE is passed to the presenter.
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( editOptionsControl, productTypeUsageCollection, MANAGED_CTRY_CODE.CTRY_UNKNOWN );
        Cursor.Current = currentCursor;
      }

      return editOptionsControl;
    }

    /// <summary>
    /// This method creates a control allowing the user to edit the factory fit options.
    /// </summary>
    internal EditOptionsControl EditFactoryFitOptions( FactoryFitProductCollection factoryFitProductCollection )
    {
      EditOptionsControl editOptionsControl = null;

      if ( factoryFitProductCollection != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        editOptionsControl = new EditOptionsControl();
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( editOptionsControl, factoryFitProductCollection, MANAGED_CTRY_CODE.CTRY_UNKNOWN );
        Cursor.Current = currentCursor;
      }

      return editOptionsControl;
    }

    /// <summary>
    /// This method creates a control allowing the user to edit the standard connection selections.
    /// </summary>
    internal EditOptionsControl EditStandardConnections( StandardConnectionCollection standardConnectionCollection, LoadingConditionCollection loadingConditionCollection, ConnectionConstructCollection connectionConstructCollection )
    {
      EditOptionsControl control = null;

      if ( standardConnectionCollection != null && loadingConditionCollection != null && connectionConstructCollection != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        control = new EditOptionsControl();
        // This uses the unknown country and false for the last flag, unlike the public control
        // method, which passes a country and true.
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( control, standardConnectionCollection, loadingConditionCollection, connectionConstructCollection, MANAGED_CTRY_CODE.CTRY_UNKNOWN, false );
        Cursor.Current = currentCursor;
      }

      return control;
    }

    /// <summary>
    /// This method creates a control allowing the user to edit the loading conditions.
    /// </summary>
    internal EditOptionsControl EditLoadingConditions( LoadingConditionCollection loadingConditionCollection, StandardConnectionCollection standardConnectionCollection )
    {
      EditOptionsControl control = null;

      // Only the loading condition collection is required here. The standard connection collection
      // may be null.
      if ( loadingConditionCollection != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        control = new EditOptionsControl();
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( control, loadingConditionCollection, standardConnectionCollection );
        Cursor.Current = currentCursor;
      }

      return control;
    }

    /// <summary>
    /// This method creates a control allowing the user to edit the connection constructs.
    /// </summary>
    internal EditOptionsControl EditConnectionConstructs( ConnectionConstructCollection connectionConstructCollection, StandardConnectionCollection standardConnectionCollection )
    {
      EditOptionsControl control = null;

      // Only the construct collection is required here. The standard connection collection may be
      // null.
      if ( connectionConstructCollection != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        control = new EditOptionsControl();
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( control, connectionConstructCollection, standardConnectionCollection );
        Cursor.Current = currentCursor;
      }

      return control;
    }

    internal EditOptionsControl EditDesignOptions( ConnectionOptions connectionOptions, Guid facilityId )
    {
      EditOptionsControl control = null;

      if ( connectionOptions != null )
      {
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        control = new EditOptionsControl();
        EditOptionsPresenter optionsPresenter = new EditOptionsPresenter( control, connectionOptions, facilityId );
        Cursor.Current = currentCursor;
      }

      return control;
    }

    private void DesignAllConnectionsHelper( Guid facilityId, MANAGED_CTRY_CODE country, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList, out List<IHangerRecordCollection> resultsList )
    {
      resultsList = new List<IHangerRecordCollection>();

      if ( connections != null && connections.Count > 0 && optionsList != null )
      {
        // Each connection is cast to EngineeredConnection by the foreach, so every element must be
        // that concrete type. The first options entry with the same ConnectionType is the one
        // used.
        foreach ( EngineeredConnection engineeredConnection in connections )
        {
          // get the matching hanger design options
          HangerDesignOptions hangerDesignOptionsMatched = null;

          foreach ( HangerDesignOptions options in optionsList )
          {
            if ( options.ConnectionType == engineeredConnection.ConnectionType )
            {
              hangerDesignOptionsMatched = options;
              break;
            }
          }

          // only process this input if a valid options was matched
          if ( hangerDesignOptionsMatched != null )
          {
            IHangerRecordCollection hangerDesignResults = null;

            DesignConnection( facilityId, country, engineeredConnection, hangerDesignOptionsMatched, out hangerDesignResults );

            // only store the results if the are not null
            if ( hangerDesignResults != null && hangerDesignResults != null )
            {
              // Only non-null result collections are kept, so a failed design that reports nothing
              // also leaves no placeholder.
              resultsList.Add( hangerDesignResults );
            }
          }
        }
      }
    }

    private bool DesignConnectionHelper( Guid facilityId, MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, out IHangerRecordCollection results )
    {
      bool designSucceeded = false;

      results = null;

      // Designing with options alone needs a ConsiderList on those options. Without one the method
      // returns false and results stays null, and the engine is never called.
      if ( options != null && options.ConsiderList != null )
      {
        designSucceeded = DesignConnectionWithConsiderList( facilityId, options.ConsiderList, country, connection, options, out results );
      }

      return designSucceeded;
    }

    private bool DesignConnectionAllProducts( MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, out IHangerRecordCollection results )
    {
      bool designSucceeded = false;

      results = null;

      // both connection and options are required.
      if ( connection != null && options != null )
      {
        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerRecordCollection hangerDesignResults = null;

          // This design does not use a facility or a consider list. The engine searches all
          // hangers or tie-downs for the country.
          designSucceeded = engine.DesignAgainstAllHangersOrTieDowns( country, connection, options, out hangerDesignResults );

          // call the design equations trace utility to write out the hanger record collection passed in to engine if appropriate
          DesignTraceUtility.XmlTraceDump( connection, options, hangerDesignResults );

          // Records from a failed design are returned only when ReportFailures is set.
          if ( designSucceeded || options.ReportFailures )
          {
            if ( hangerDesignResults != null && hangerDesignResults != null )
            {
              results = hangerDesignResults;
            }
          }
        }
      }

      return designSucceeded;
    }

    private bool DesignConnectionWithConsiderList( Guid facilityId, IConsiderList considerList, MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, out IHangerRecordCollection results )
    {
      bool designSucceeded = false;

      results = null;

      // to be valid, the input must not be null
      if ( connection != null && options != null && considerList != null )
      {
        ConnectionDesignOptions currentDesignOptions = HangerDataCache.GetConnectionDesignOptions( facilityId );

        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerRecordCollection hangerDesignResults = null;

          // The consider list is the inventory being designed against. The facility options are
          // read from the cache for each call.
          designSucceeded = engine.DesignHanger( considerList, country, connection, options, currentDesignOptions, out hangerDesignResults );

          // call the design equations trace utility to write out the hanger record collection passed in to engine if appropriate
          DesignTraceUtility.XmlTraceDump( connection, options, hangerDesignResults );

          // Records from a failed design are returned only when ReportFailures is set.
          if ( designSucceeded || options.ReportFailures )
          {
            if ( hangerDesignResults != null && hangerDesignResults != null )
            {
              results = hangerDesignResults;
            }
          }
        }
      }

      return designSucceeded;
    }

    public IHangerRecordCollection GetAllConnectors( MANAGED_CTRY_CODE country, string manufacturer, ConnectorProductFilterType productType )
    {
      // Returns whatever the engine produces for the filter. There is no input check here.
      HangerDesignEngine engine = new HangerDesignEngine();

      IHangerRecordCollection allHangers = engine.GetAllConnectors( country, manufacturer, productType );

      return allHangers;
    }

    private bool DesignConnectionWithMaterial( Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, out IHangerDesignRecord result )
    {
      bool designSucceeded = false;

      result = null;

      // to be valid, the input must not be null
      if ( connection != null && options != null )
      {
        ConnectionDesignOptions currentDesignOptions = HangerDataCache.GetConnectionDesignOptions( facilityId );

        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerDesignRecord hangerDesignResults = null;

          // A null material leaves the result false and the record null, even though the engine
          // was created.
          if ( material != null )
          {
            designSucceeded = engine.DesignHanger( material, country, connection, options, currentDesignOptions, out hangerDesignResults );

            // A record from a failed design is returned only when ReportFailures is set.
            if ( designSucceeded || options.ReportFailures )
            {
              if ( hangerDesignResults != null && hangerDesignResults != null )
              {
                result = hangerDesignResults;
              }
            }
          }
        }
      }

      return designSucceeded;
    }

    private bool DesignConnection( Guid facilityId, IEnumerable<IMaterial> materialList, MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, out IHangerRecordCollection results )
    {
      bool designSucceeded = false;

      results = null;

      // to be valid, the input must not be null
      if ( connection != null && options != null && materialList != null )
      {
        ConnectionDesignOptions currentDesignOptions = HangerDataCache.GetConnectionDesignOptions( facilityId );

        HangerDesignEngine engine = new HangerDesignEngine();

        if ( engine != null )
        {
          HangerRecordCollection hangerDesignResults = null;

          // Every material in the list is designed against the same connection and options,
          // together with the facility's cached options.
          designSucceeded = engine.DesignHanger( materialList, country, connection, options, currentDesignOptions, out hangerDesignResults );

          // call the design equations trace utility to write out the hanger record collection passed in to engine if appropriate
          DesignTraceUtility.XmlTraceDump( connection, options, hangerDesignResults );

          // Records from a failed design are returned only when ReportFailures is set.
          if ( designSucceeded || options.ReportFailures )
          {
            if ( hangerDesignResults != null && hangerDesignResults != null )
            {
              results = hangerDesignResults;
            }
          }
        }
      }

      return designSucceeded;
    }

    private bool CheckConnectionDesignHelper( Guid facilityId, MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, IMaterial material, IHangerDesignRecord previousDesignRecord )
    {
      IHangerDesignRecord validationDesignRecord = null;

      // The validation record is discarded because validate is false, so it could never be filled
      // anyway.
      return CheckValidateConnectionDesignHelper( facilityId, country, false, connection, options, material, previousDesignRecord, out validationDesignRecord );
    }

    private bool CheckAndValidateConnectionDesignHelper( Guid facilityId, MANAGED_CTRY_CODE country, EngineeredConnection connection, HangerDesignOptions options, IMaterial material, IHangerDesignRecord previousDesignRecord, out IHangerDesignRecord validationDesignRecord )
    {
      validationDesignRecord = null;

      return CheckValidateConnectionDesignHelper( facilityId, country, true, connection, options, material, previousDesignRecord, out validationDesignRecord );
    }

    private bool CheckValidateConnectionDesignHelper( Guid facilityId, MANAGED_CTRY_CODE country, bool validate, EngineeredConnection connection, HangerDesignOptions options, IMaterial material, IHangerDesignRecord previousDesignRecord, out IHangerDesignRecord validationDesignRecord )
    {
      bool valid = false;

      validationDesignRecord = null;

      // get the material to use
      IMaterial materialToUse = null;

      // An explicit material takes precedence over the material held by the previous design
      // record. If neither is available, the direct check is skipped and only the consider-list
      // validation can make the result true.
      if ( material != null )
      {
        materialToUse = material;
      }
      else if ( previousDesignRecord != null && previousDesignRecord.MappedMaterial != null )
      {
        materialToUse = previousDesignRecord.MappedMaterial;
      }

      if ( materialToUse != null )
      {
        IHangerDesignRecord designRecord = null;

        // A check passes only if three things hold. The design must succeed, it must come back
        // with the very same material instance that was passed in (this compares references, not
        // values), and every fixing must pass. The && short-circuits, so designRecord is only read
        // after DesignConnectionWithMaterial has returned true and set it.
        if ( DesignConnectionWithMaterial( facilityId, materialToUse, country, connection, options, out designRecord ) && materialToUse == designRecord.MappedMaterial && designRecord.AllFixingsPassedDesign )
        {
          valid = true;
        }
      }

      // The fallback to the whole consider list runs only when validating and the direct check has
      // failed. Plain checks return the direct result unchanged.
      if ( !valid && validate )
      {
        if ( options != null && options.ConsiderList != null )
        {
          IHangerRecordCollection designResults = null;

          var previousDesignQuantityRequired = options.DesignQuantityRequired;
          bool previousReportFailures = options.ReportFailures;

          // set the design quantity to 1
          options.DesignQuantityRequired = 1;
          options.ReportFailures = false;

          // ReportFailures was just set to false, so the condition below can only be met when this
          // design succeeds. A failed validation always leaves validationDesignRecord null.
          valid = DesignConnection( facilityId, options.ConsiderList, country, connection, options, out designResults );

          if ( valid || options.ReportFailures )
          {
            if ( designResults != null && (designResults).Count > 0 )
            {
              // Only the first record of the consider-list design is returned as the validation
              // result. Any other successful records are dropped.
              validationDesignRecord = designResults[ 0 ];
            }
          }

          options.DesignQuantityRequired = previousDesignQuantityRequired;
          options.ReportFailures = previousReportFailures;
        }
      }

      return valid;
    }

    private List<bool> CheckValidateAllConnectionDesignsHelper( Guid facilityId, MANAGED_CTRY_CODE country, bool validate, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList, List<IMaterial> previousDesignedMaterials, IHangerRecordCollection prevoiusDesignedResults, out IHangerRecordCollection validationDesignResults )
    {
      List<bool> checksList = new List<bool>();

      validationDesignResults = null;

      // both must be non null and have at least one element
      if ( connections != null && connections.Count > 0 && optionsList != null )
      {
        // check conditions to fix previousDesignedMaterials list if not provided directly
        if ( previousDesignedMaterials == null && prevoiusDesignedResults != null && prevoiusDesignedResults.Count == connections.Count )
        {
          previousDesignedMaterials = new List<IMaterial>();

          // extract out materials into a list from design results
          foreach ( IHangerDesignRecord designRecord in prevoiusDesignedResults )
          {
            previousDesignedMaterials.Add( designRecord.MappedMaterial );
          }
        }

        // count to fix previousDesignedMaterials list must be non null with same number of entries as connections list
        if ( previousDesignedMaterials != null && previousDesignedMaterials.Count == connections.Count )
        {
          HangerRecordCollection validationCollection = null;

          for ( int count = 0; count < connections.Count; count++ )
          {
            EngineeredConnection connection = connections[count] as EngineeredConnection;

            // search for matching connection type options
            HangerDesignOptions matchedOptions = null;

            // The first options entry whose ConnectionType matches the connection is used. Any
            // later entries of the same type are ignored.
            foreach ( HangerDesignOptions options in optionsList )
            {
              if ( options.ConnectionType == connection.ConnectionType )
              {
                matchedOptions = options;
                break;
              }
            }

            // design each match
            if ( matchedOptions != null )
            {
              IHangerDesignRecord designRecord = null;

              // get the material to use, it should not be null since it was pre-checked up above
              IMaterial materialToUse = previousDesignedMaterials[count];

              // design this material and connection
              bool valid = CheckValidateConnectionDesignHelper( facilityId, country, validate, connection, matchedOptions, materialToUse, null, out designRecord );

              // A result is added only for connections that found matching options. Unmatched
              // connections add nothing, so checksList can be shorter than connections and then no
              // longer lines up with it by index. For example, connections [butt, cross] with
              // options only for butt give a list of one entry.
              checksList.Add( valid );

              if ( validate )
              {
                if ( validationCollection == null )
                {
                  validationCollection = new HangerRecordCollection();
                }

                // In validate mode a record is added for every matched connection, even when it
                // passed directly or validation found nothing. In those cases designRecord is
                // null, and the null entry keeps positions aligned with checksList.
                validationCollection.Add( designRecord as HangerDesignRecord );
              }
            }
          }

          // store validation collection if valid
          if ( validate )
          {
            // Stays null if validate is true but no connection matched any options.
            validationDesignResults = validationCollection;
          }
        }
      }

      return checksList;
    }

    internal List<Guid> GetSortedProductTypes()
    {
      List<Guid> productTypeIDs = null;
      List<int> productTypeIntIDs = null;
      List<string> productTypeNames = null;

      // Only the Guid list is kept. The integer IDs and names are discarded.
      GetSortedProductTypes( out productTypeIDs, out productTypeIntIDs, out productTypeNames );
      return productTypeIDs;
    }

    internal void GetSortedProductTypes( out List<Guid> productTypeIDs, out List<int> productTypeIntIDs, out List<string> productTypeNames )
    {
      HangerDataManager dataManager = ConnectionDesignHelper.GetHangerDataManagerForSQLDatabaseMatchingCountry();

      if ( dataManager != null )
      {
        DataUtilities.GetSortedProductTypes( dataManager, out productTypeIDs, out productTypeIntIDs, out productTypeNames );
      }
      // cannot go against an xml database so set out values to empty lists
      else
      {
        productTypeIntIDs = new List<int>();
        productTypeIDs = new List<Guid>();
        productTypeNames = new List<string>();
      }
    }

    /// <summary>
    /// This method will verify that the input material id is a valid connector and is compatible with the specified connection type
    /// </summary>
    /// <param name="connectorMaterialId">Material id to check, this should be a connector material and of the same product type used with design options for the connection type specified.</param>
    /// <param name="connectionType">Connection type to verify that this connector can be used in.</param>
    /// <returns>Return true if material at connectorMaterialId is a connector and is able to be used in the connection type specified; false otherwise.</returns>
    internal bool IsConnectorCompatibleWithConnectionType( Guid connectorMaterialId, ConnectionType connectionType )
    {
      bool isConnectorCompatibleWithConnectionType = false;

      // An empty Guid is never compatible. Only butt and cross connection types are checked, and
      // any other type returns false.
      if ( connectorMaterialId != Guid.Empty )
      {
        if ( connectionType == ConnectionType.Butt || connectionType == ConnectionType.Cross )
        {
          HangerDataManager dataManager = ConnectionDesignHelper.GetHangerDataManagerForSQLDatabaseMatchingCountry();

          // The SQL-matching data manager is passed straight through, even when it is null.
          isConnectorCompatibleWithConnectionType = DataUtilities.IsMaterialUsageCompatibleWithConnectionType( connectorMaterialId, connectionType, dataManager );
        }
      }

      return isConnectorCompatibleWithConnectionType;
    }

    /// <summary>
    /// This method takes in a dictionary indexed by product guid filled with a dictionary of fastener type selections.  The values
    /// represent the selected value of the factory fit type selection.
    /// </summary>
    /// <param name="factoryFitSelections"></param>
    internal void SetFactoryFitValues( Guid facilityId, Dictionary<Guid, Dictionary<Guid, bool>> factoryFitSelections, bool setToDefaultIfNotInDictionary )
    {
      FactoryFitProductCollection factoryFitProductCollection = null;

      // check if one exists first
      ConnectionDesignOptions options = HangerDataCache.GetConnectionDesignOptions( facilityId );

      if ( options != null )
      {
        factoryFitProductCollection = options.FactoryFitProductCollection;
      }
      else
      {
        options = new ConnectionDesignOptions();
      }

      // create one if needed
      if ( factoryFitProductCollection == null )
      {
        factoryFitProductCollection = new FactoryFitProductCollection();
        options.FactoryFitProductCollection = factoryFitProductCollection;
      }

      // get the sorted product list from the database
      List<Guid> sortedProductIDs = null;
      List<int> sortedProductIntIDs = null;
      List<string> sortedProductNames = null;

      GetSortedProductTypes( out sortedProductIDs, out sortedProductIntIDs, out sortedProductNames );

      // now sort factory fit product list (and synchronize if needed)
      DataUtilities.SortAndSynchronizeFactoryFitProductCollection( factoryFitProductCollection, sortedProductIDs, sortedProductIntIDs );

      // assign default values if needed
      if ( setToDefaultIfNotInDictionary )
      {
        // The default comes from a newly constructed entity type. Resetting therefore follows
        // whatever that constructor sets IsSelected to.
        bool factoryFitDefault = ( new FactoryFitEntityType() ).IsSelected;

        // With the reset flag set, every hanger and hold-down entry is reset first. Products
        // missing from the dictionary then end up at the default and do not keep older values.
        foreach ( FactoryFitProduct factoryFitProduct in factoryFitProductCollection )
        {
          // set all factory fit values to default
          foreach ( FactoryFitEntityType factoryFitEntityType in factoryFitProduct.HangerFactoryFitEntityTypeCollection )
          {
            factoryFitEntityType.IsSelected = factoryFitDefault;
          }

          // set all hold down factory fit values to default
          foreach ( FactoryFitEntityType factoryFitEntityType in factoryFitProduct.HoldDownFactoryFitEntityTypeCollection )
          {
            factoryFitEntityType.IsSelected = factoryFitDefault;
          }
        }
      }

      // set values if any exist in dictionary
      if ( factoryFitSelections != null && factoryFitSelections.Count > 0 )
      {
        foreach ( KeyValuePair<Guid, Dictionary<Guid, bool>> productEntry in factoryFitSelections )
        {
          // locate the factory fit product in the collection
          FactoryFitProduct factoryFitProduct = DataUtilities.GetFactoryFitProduct( productEntry.Key, factoryFitProductCollection );

          // Product Guids that are not in the collection are ignored without any message.
          if ( factoryFitProduct != null )
          {
            foreach ( KeyValuePair<Guid, bool> entityEntry in factoryFitSelections[productEntry.Key] )
            {
              // Each selection is applied both to the hanger collection and to the hold-down
              // collection. An entity type found in both gets the same value in both.
              FactoryFitEntityType factoryFitEntityType = DataUtilities.GetFactoryFitEntityType( entityEntry.Key, factoryFitProduct.HangerFactoryFitEntityTypeCollection );

              if ( factoryFitEntityType != null )
              {
                factoryFitEntityType.IsSelected = entityEntry.Value;
              }

              factoryFitEntityType = DataUtilities.GetFactoryFitEntityType( entityEntry.Key, factoryFitProduct.HoldDownFactoryFitEntityTypeCollection );

              if ( factoryFitEntityType != null )
              {
                factoryFitEntityType.IsSelected = entityEntry.Value;
              }
            }
          }
        }
      }

      // store the changes
      HangerDataCache.SaveConnectionDesignOptions( options, facilityId );
    }

    internal void SetProductUsageValues( Guid facilityId, Dictionary<Guid, Dictionary<Guid, EntityTypeUsage>> hangerSelections, Dictionary<Guid, Dictionary<Guid, EntityTypeUsage>> holdDownSelections, bool setToDefaultIfNotInDictionary )
    {
      ProductTypeUsageCollection productTypeUsageCollection = null;

      // check if one exists first
      ConnectionDesignOptions options = HangerDataCache.GetConnectionDesignOptions( facilityId );

      if ( options != null )
      {
        productTypeUsageCollection = options.ProductTypeUsageCollection;
      }
      else
      {
        options = new ConnectionDesignOptions();
      }

      // create one if needed
      if ( productTypeUsageCollection == null )
      {
        productTypeUsageCollection = new ProductTypeUsageCollection();
        options.ProductTypeUsageCollection = productTypeUsageCollection;
      }

      // get the sorted product list from the database
      List<Guid> sortedProductIDs = null;
      List<int> sortedProductIntIDs = null;
      List<string> sortedProductNames = null;

      GetSortedProductTypes( out sortedProductIDs, out sortedProductIntIDs, out sortedProductNames );

      // now sort product type usage collection (and synchronize if needed)
      DataUtilities.SortAndSynchronizeProductTypeUsageCollection( productTypeUsageCollection, sortedProductIDs, sortedProductIntIDs );

      // assign default values if needed
      if ( setToDefaultIfNotInDictionary )
      {
        // A newly constructed usage is the default. Each entry copies it with the true flag.
        EntityTypeUsage defaultUsage = new EntityTypeUsage();

        // With the reset flag set, every entry is reset before the dictionaries are applied.
        // Products missing from them end up at the default usage.
        foreach ( ProductTypeUsage productTypeUsage in productTypeUsageCollection )
        {
          // set all hanger type usage to default
          foreach ( EntityTypeUsage entityType in productTypeUsage.HangerEntityTypeUsageCollection )
          {
            entityType.Copy( defaultUsage, true );
          }

          // set all hold down type usage to default
          foreach ( EntityTypeUsage entityType in productTypeUsage.HoldDownEntityTypeUsageCollection )
          {
            entityType.Copy( defaultUsage, true );
          }
        }
      }

      // set hanger values if any exist in dictionary
      if ( hangerSelections != null && hangerSelections.Count > 0 )
      {
        foreach ( KeyValuePair<Guid, Dictionary<Guid, EntityTypeUsage>> productEntry in hangerSelections )
        {
          // locate the product usage in the collection
          ProductTypeUsage productTypeUsage = DataUtilities.GetProductUsage( productEntry.Key, productTypeUsageCollection );

          if ( productTypeUsage != null )
          {
            // Hanger selections go only into hanger usage entries. Hold-down selections are
            // handled separately below.
            foreach ( KeyValuePair<Guid, EntityTypeUsage> entityEntry in hangerSelections[productEntry.Key] )
            {
              EntityTypeUsage factoryFitEntityType = DataUtilities.GetFactoryFitEntityType( entityEntry.Key, productTypeUsage.HangerEntityTypeUsageCollection );

              if ( factoryFitEntityType != null )
              {
                factoryFitEntityType.Copy( entityEntry.Value, true );
              }
            }
          }
        }
      }

      // set hold down values if any exist in dictionary
      if ( holdDownSelections != null && holdDownSelections.Count > 0 )
      {
        foreach ( KeyValuePair<Guid, Dictionary<Guid, EntityTypeUsage>> productEntry in holdDownSelections )
        {
          // locate the product usage in the collection
          ProductTypeUsage productTypeUsage = DataUtilities.GetProductUsage( productEntry.Key, productTypeUsageCollection );

          if ( productTypeUsage != null )
          {
            // Hold-down selections go only into hold-down usage entries.
            foreach ( KeyValuePair<Guid, EntityTypeUsage> entityEntry in holdDownSelections[productEntry.Key] )
            {
              EntityTypeUsage factoryFitEntityType = DataUtilities.GetFactoryFitEntityType( entityEntry.Key, productTypeUsage.HoldDownEntityTypeUsageCollection );

              if ( factoryFitEntityType != null )
              {
                factoryFitEntityType.Copy( entityEntry.Value, true );
              }
            }
          }
        }
      }

      // store the changes
      HangerDataCache.SaveConnectionDesignOptions( options, facilityId );
    }

    /// <summary>
    /// Sets the standard connection selections instance of connector guids while performing a compatibility check on the saving
    /// version with the data management system.
    /// </summary>
    /// <param name="standardConnectionSelections">Dictionary consisting of key valuse of Guid to Guid.  The Key is the format of
    /// {7ec3c97a-11cf-8b44-941c-87a0398c8e4a} and the value of the dictionary is one or more Guids of the prefixed format, {FFC3C97A-11CF-8B44-941C-87A0398C8E4A}.
    /// The key represents a standard connection and the value one or more ranking possibilities of connectors that can be used.</param>
    internal void SetStandardConnectionsSelections( Dictionary<Guid, Guid[]> standardConnectionSelections )
    {
      // A null or empty dictionary changes and saves nothing.
      if ( standardConnectionSelections != null && standardConnectionSelections.Count > 0 )
      {
        StandardConnectionOptions options = HangerDataCache.StandardConnectionOptions;

        if ( options != null )
        {
          // create one if needed
          if ( options.StandardConnectionCollection == null )
          {
            options.StandardConnectionCollection = new StandardConnectionCollection();
          }

          StandardConnectionCollection standardConnectionCollection = options.StandardConnectionCollection;

          foreach ( KeyValuePair<Guid, Guid[]> standardConnectionSelection in standardConnectionSelections )
          {
            // match up the standard connection
            foreach ( StandardConnection standardConnection in standardConnectionCollection )
            {
              // Keys are matched to existing standard connections by ID. Keys with no match are
              // ignored.
              if ( standardConnectionSelection.Key == standardConnection.ID )
              {
                // make a copy of the guids to store
                List<Guid> preferredConnectors = new List<Guid>();

                // check each material id for compatibility
                foreach ( Guid materialID in standardConnectionSelection.Value )
                {
                  // Guid.Empty entries are always kept, even when they repeat. Any other ID is
                  // kept once, and only if it is compatible with the connection type. For example,
                  // {Empty, A, A, B} where B is incompatible becomes {Empty, A}.
                  if ( materialID == Guid.Empty )
                  {
                    preferredConnectors.Add( materialID );
                  }
                  else if ( materialID != Guid.Empty && !preferredConnectors.Contains( materialID ) && IsConnectorCompatibleWithConnectionType( materialID, standardConnection.ConnectionType ) )
                  {
                    preferredConnectors.Add( materialID );
                  }
                }

                // If no ID survives, the connection keeps its earlier preferred connectors and is
                // not cleared.
                if ( preferredConnectors.Count <= 0 )
                {
                  break;
                }
                else
                {
                  // The filtered list replaces the connection's preferred connectors in the order
                  // given, so the ranking order is kept.
                  standardConnection.PreferredConnectors = preferredConnectors;
                }
                break;
              }
            }
          }

          // store the changes
          HangerDataCache.SaveStandardConnectionOptions( options );
        }
      }
    }

    #endregion
  }
}
