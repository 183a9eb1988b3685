/*
 * Declares the public surface of connection design. It loads regional data, turns XML identifiers
 * into material Guids for a country, and designs, checks or summarises hanger connections for an
 * engineered connection under a set of design options. It also opens WinForms dialogs and controls
 * for editing standard connections, loading conditions, constructs and options. Design and check
 * calls return a Boolean. Design results come back through out parameters, as either one
 * IHangerDesignRecord or an IHangerRecordCollection.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IConnectionDesignAPI
    {
        void LoadData(LormeNixRegion lormeNixRegion);
        /// <summary>
        /// This overload adds a flag that tells the loader whether the editor is the caller.
        /// </summary>
        void LoadData(LormeNixRegion lormeNixRegion, bool isLoadedByLormeNixEditor);

        /// <summary>
        /// Each Get...MaterialID call maps an XML identifier to a material Guid within one country.
        /// The overloads that take a manufacturer identifier add it to the lookup.
        /// </summary>
        Guid GetManufacturerMaterialID(string xmlManufacturerID, MANAGED_CTRY_CODE country);
        Guid GetFastenerMaterialID(string xmlFastenerID, MANAGED_CTRY_CODE country);
        Guid GetFastenerMaterialID(string xmlFastenerID, MANAGED_CTRY_CODE country, string xmlManufarcturerID);
        Guid GetHangerMaterialID(string xmlHangerID, MANAGED_CTRY_CODE country);
        Guid GetHangerMaterialID(String xmlHangerID, MANAGED_CTRY_CODE country, string xmlManufarcturerID);
        Guid GetConnectorMaterialID(String xmlConnectorID, MANAGED_CTRY_CODE country);
        Guid GetConnectorMaterialID(String xmlConnectorID, MANAGED_CTRY_CODE country, string xmlManufarcturerID);
        /// <summary>
        /// The returned ConnectorUsage can carry several bits at once, such as Both, which is
        /// Hanger plus Holddown.
        /// </summary>
        ConnectorUsage GetConnectorUsage(Guid materialId, LormeNixRegion region, MANAGED_CTRY_CODE country, String manufacturer);

        /// <summary>
        /// The DesignConnection overloads differ in where the candidate products come from: a
        /// consider list, the facility alone, one given material, or an explicit material list with
        /// no facility. The single-material overload returns one record rather than a collection.
        /// </summary>
        Boolean DesignConnection(Guid facilityId, IConsiderList considerList, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerRecordCollection results);
        Boolean DesignConnection(Guid facilityId, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerRecordCollection results);
        Boolean DesignConnection(Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerDesignRecord record);
        Boolean DesignConnection(IEnumerable<IMaterial> materialList, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerRecordCollection results);
        /// <summary>
        /// This is the batch form. Connections and options are passed as two separate lists, and
        /// the result is a list of record collections.
        /// </summary>
        void DesignConnections(Guid facilityId, MANAGED_CTRY_CODE country, List<IEngineeredConnection> connections, List<IHangerDesignOptions> optionsList,
            out List<IHangerRecordCollection> resultsLists);

        /// <summary>
        /// The productType argument is a flag set, so several categories can be requested in one
        /// call by combining them with |.
        /// </summary>
        IHangerRecordCollection GetAllConnectors(MANAGED_CTRY_CODE country, string manufacturer, ConnectorProductFilterType productType);
        Boolean DesignConnectionAllProducts(MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerRecordCollection results);

        /// <summary>
        /// The check overloads compare against a previous design record or against one material.
        /// The CheckAndValidate variants also return the record produced by the validation.
        /// </summary>
        Boolean CheckConnectionDesign(Guid facilityId, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, IHangerDesignRecord previousDesignRecord);
        Boolean CheckConnectionDesign(Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options);
        Boolean CheckAndValidateConnectionDesign(Guid facilityId, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options, IHangerDesignRecord previousDesignRecord, out IHangerDesignRecord validationDesignRecord);
        Boolean CheckAndValidateConnectionDesign(Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerDesignRecord validationDesignRecord);

        /// <summary>
        /// The DesignHanger overloads take a hanger data manager directly in place of a facility
        /// and country. The inventory is given as XML names or Guids, and the single-hanger
        /// overloads return one record.
        /// </summary>
        Boolean DesignHanger(IHangerDataManager database, System.Collections.Generic.List<String> xmlHangerInventory, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerRecordCollection hangerDesignRecords);
        Boolean DesignHanger(IHangerDataManager database, System.Collections.Generic.List<Guid> xmlHangerInventory, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerRecordCollection hangerDesignRecords);
        Boolean DesignHanger(IHangerDataManager database, Guid xmlHangerId, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerDesignRecord hangerDesignRecord);
        Boolean DesignHanger(IHangerDataManager database, String xmlHangerName, IEngineeredConnection connection, IHangerDesignOptions options,
            out IHangerDesignRecord hangerDesignRecord);

        /// <summary>
        /// The edit calls take a parent Form that owns the dialog they show. EditDesignOptions
        /// edits separate butt and cross options for a facility and returns the dialog's result.
        /// </summary>
        void EditStandardConnections(Form parentForm, MANAGED_CTRY_CODE country);
        void EditLoadingConditions(Form parentForm);
        void EditConnectionConstructs(Form parentForm);
        DialogResult EditDesignOptions(IConnectionOptions buttConnectionOptions, IConnectionOptions crossConnectionOptions, Guid facilityId);
        /// <summary>
        /// Returns the hanger's area as a list of float points for the given material, connection
        /// and options.
        /// </summary>
        List<PointF> GetHangerArea(Guid facilityId, IMaterial material, MANAGED_CTRY_CODE country,
            IEngineeredConnection connection, IHangerDesignOptions options);
        /// <summary>
        /// Consider lists are fetched per facility, separately for butt and cross connections.
        /// </summary>
        List<IConsiderList> GetAvailableButtConnectionConsiderLists(Guid facilityId);
        List<IConsiderList> GetAvailableCrossConnectionConsiderLists(Guid facilityId);
        MANAGED_CTRY_CODE GetSQLDatabaseMatchingCountry();
        IConnectionDesignOptions GetConnectionDesignOptionsCopy(Guid facilityId);
        IStandardConnectionOptions GetStandardConnectionOptionsCopy();
        /// <summary>
        /// Matching works against a list of standard connection logs. The two Does... checks below
        /// each take one log alongside the connection.
        /// </summary>
        IStandardConnection GetMatchingStandardConnection(IEngineeredConnection engineeredConnection,
            System.Collections.Generic.List<IStandardConnectionLog> standardConnectionLogs);
        Boolean DoesConnectionMatchLoadingCondition(IEngineeredConnection connection, ILoadingCondition loadingCondition, IStandardConnectionLog standardConnectionLog);
        Boolean DoesConnectionMatchStandardConnection(IEngineeredConnection connection, IStandardConnection standardConnection, IStandardConnectionLog standardConnectionLog);
        void SetSilentDataChecksFlag(Boolean isSilent);
        /// <summary>
        /// Builds a WinForms control from the edited standard connections, loading conditions,
        /// constructs and country.
        /// </summary>
        UserControl GetStandardConnectionSelectionsUserControl(
            IStandardConnectionCollection editedStandardConnectionCollection,
            ILoadingConditionCollection loadingConditionCollection,
            IConnectionConstructCollection connectionConstructCollection,
            MANAGED_CTRY_CODE country);
        /// <summary>
        /// Maps timber group names to integer values.
        /// </summary>
        Dictionary<string, int> GetAvailableTimberGroupNameValueMap();
        List<DataMaterialType> GetAvailableStandardConnectionDataMaterialTypeFlags();
        /// <summary>
        /// Returns a text summary of a design record. The flag decides whether a reaction summary
        /// is added.
        /// </summary>
        String GetHangerSummary(IHangerDesignRecord designRecord, IEngineeredConnection connection, MANAGED_CTRY_CODE country, IHangerDesignOptions options, Boolean addReactionSummary);
    }
}
