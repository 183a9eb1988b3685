using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.DataConnector
{
    /// <summary>
    /// Selects whether loads may be served from a cache. UseCache is zero, so an unset mode uses
    /// the cache and Bypass must be set explicitly.
    /// </summary>
    public enum CachingMode
    {
        UseCache = 0,
        Bypass
    }

    /// <summary>
    /// Callback that receives exceptions for logging. Callers get one from SupplyExceptionLogger
    /// rather than logging through the connector directly.
    /// </summary>
    public delegate void ExceptionLogger(Exception ex);

    /// <summary>
    /// A connector to a datastore that holds configuration data suitable for loading various types of object
    /// used to render a report.  This connector may retain resources and connectivity that can survive several
    /// report runs, or for a specific report run. The report jet will call Release on this interface when it
    /// is done using it.
    /// </summary>
    public interface IDataConnector
    {
        /// <summary>
        /// Called once the engine is done with this connector. The connector may hold resources
        /// across several report runs, and this is the point at which they can be freed. Do not
        /// call other members afterwards.
        /// </summary>
        void Release();

        /// <summary>
        /// Allow access to services to log exceptions
        /// </summary>
        ExceptionLogger SupplyExceptionLogger();

        /// <summary>
        /// Custom data caching behaviour - useful for integration, so that changes in the data store are
        /// not difficult to reconcile with subsequent reports.
        /// </summary>
        CachingMode CachingMode { set; get; }

        /// <summary>
        /// Given the Id, this method returns back the localization data that is tied to that Id.
        /// The identifier is a known value that is provided by the package file when starting
        /// a report job.
        /// </summary>
        /// <param name="id">The id of the localization data to load.</param>
        /// <returns>A localization object that contains a language.</returns>
        Language LoadLanguage(Guid id);

        /// <summary>
        /// Given a complete target language locale, a report package Id, and whether the report should aggregate language
        /// results from other places, return back a translation dictionary that represents the localized
        /// contents of this report.
        /// The system calling this function should ensure that if any lookup fails for the translation table
        /// that the behaviour must be: proceed in original language.
        /// </summary>
        /// <param name="locale">the full target language culture/locale</param>
        /// <param name="id">the scope of the resource look-up</param>
        /// <param name="isBlock">whether a block or report scope</param>
        /// <returns>the translation dictionary</returns>
        TranslationDictionary GetTranslationDictionary(string locale, Guid id, bool isBlock);

        /// <summary>
        /// Given the Id, this method returns back the relevant set of units that is tied to that Id.
        /// The identifier is a known value that is provided by the package file when starting
        /// a report job.
        /// </summary>
        UnitsSet LoadUnitsSet(Guid id);

        /// <summary>
        /// Returns whether, according to the database, the server was installed in Imperial mode
        /// </summary>
        /// <returns>True if installed in Imperial mode, otherwise False</returns>
        bool AreSystemInternalUnitsImperial();

        /// <summary>
        /// Returns whether HP Printer Compatibility has been enabled (i.e. Ghostscript is run with the -dPrinted parameter)
        /// </summary>
        /// <returns>True if Ghostscript is run with the -dPrinted parameter, otherwise False</returns>
        bool IsHpPrinterCompatibilityEnabled();

        /// <summary>
        /// Given the Id of a shared image, this method returns back the image as a byte[].
        /// </summary>
        byte[] GetSharedImageBytesById(Guid sharedImageId);

        /// <summary>
        /// Given the output report id, this method will return back the parent scheme name.
        /// </summary>
        string GetParentSchemeName(Guid outputReportId);

        /// <summary>
        /// Given the output ReportId a report definitionId is given back.
        /// </summary>
        bool TryGetReportId(Guid outputReportId, out Guid reportId);

        /// <summary>
        /// Given the report Id, this method returns back the report RDLX template.
        /// </summary>
        bool TryGetReportTemplateById(Guid reportId, out string template, out string name, out string description);

        /// <summary>
        /// Given the block Id, this method returns back the block BDLX template.
        /// </summary>
        bool TryGetBlockTemplateById(Guid blockId, out string template, out string name, out string description);

        /// <summary>
        /// Given the report Id, this method returns back the allowed context types for the report.
        /// </summary>
        bool TryGetReportAllowedContextTypesById(Guid reportId, out IList<DataContextType> allowedContextTypes);

        /// <summary>
        /// Given the block Id, this method returns back the allowed context types for the block.
        /// </summary>
        bool TryGetBlockAllowedContextTypesById(Guid blockId, out IList<DataContextType> allowedContextTypes);

        /// <summary>
        /// Given empty properties, this method returns back a populated style for the shared style cascade instance.
        /// </summary>
        Styles LoadSharedStyles();

        /// <summary>
        /// All three values come back through out parameters. includeLowLevelLogging refines
        /// enableLogging, and instrumentationLogPath gives where the log is written.
        /// </summary>
        void LoadInstrumentationManagerConfiguration(
            out bool enableLogging,
            out bool includeLowLevelLogging,
            out string instrumentationLogPath);

        /// <summary>
        /// nowOverride and executionTime are nullable, so null means that no override of that time
        /// is set. seatIdOverride sits beside the value from LoadEnvironmentSeatId.
        /// hasFieldOverrides tells the caller whether per-field overrides exist to look up through
        /// TryGetFieldOverride.
        /// </summary>
        void LoadTestOptions(out bool inTestMode, out DateTime? nowOverride, out DateTime? executionTime,
            out string seatIdOverride, out bool hasFieldOverrides);

        /// <summary>
        /// Looks up an override by field name and data set name. Following the Try pattern,
        /// stringValue holds the override only when the result is true. The value is always a
        /// string whatever the field's type.
        /// </summary>
        bool TryGetFieldOverride(string fieldName, string dataSetName, out string stringValue);

        /// <summary>
        /// Fills in the id, alias and full name of the user running the report, all through out
        /// parameters.
        /// </summary>
        void LoadEnvironmentUserData(out string userId, out string userAlias, out string userFullName);

        /// <summary>
        /// Fills in the product name and version string of the running environment.
        /// </summary>
        void LoadEnvironmentProductData(out string productName, out string productVersion);

        /// <summary>
        /// Supplies the default SQL connection string and secondaryUdmLocation, both as strings.
        /// </summary>
        void LoadDatabaseDefaults(out string defaultSqlConnectionString, out string secondaryUdmLocation);

        /// <summary>
        /// Returns the seat id for this environment. LoadTestOptions can supply a separate
        /// seatIdOverride.
        /// </summary>
        string LoadEnvironmentSeatId();

        /// <summary>
        /// Given a user id this method returns the user's identifier.
        /// The shared session values do not exist when this method is called, so it uses an explicit string.
        /// If the userId is null the commandLineUserId string is used to fetch the record.  If commandLineUserId is
        /// also null, no user record is fetched and the method returns null.
        /// </summary>
        string LoadUsernameForUserId(Guid? userId);

        /// <summary>
        /// Takes the same nullable user id as LoadUsernameForUserId, so callers should allow for a
        /// null id and handle a null result the same way.
        /// </summary>
        string LoadFullNameForUserId(Guid? userId);

        /// <summary>
        /// Takes the same nullable user id as LoadUsernameForUserId, so callers should allow for a
        /// null id and handle a null result the same way.
        /// </summary>
        string LoadAliasForUserId(Guid? userId);

        /// <summary>
        /// Determines if the CRI type has a custom assembly location defined.
        /// </summary>
        /// <param name="typeName">The namespace qualified class name of the CRI.</param>
        /// <param name="assemblyLocation">The location of the assembly, valid if this method returns true. Otherwise null.</param>
        /// <returns>True if assemblyLocation contains the assembly location.</returns>
        bool TryGetCustomReportItemLocation(String typeName, out String assemblyLocation);

        /// <summary>
        /// Deserializes and returns a custom report item instance of the given type.
        /// DataConnector implementations are responsible for memory management when the Report is done with the Cri.
        /// </summary>
        /// <param name="typeName">The namespace qualified class name of the CRI.</param>
        /// <returns>An ICustomReportItem object.</returns>
        ICustomReportItem LoadCustomReportItem(String typeName);

        /// <summary>
        /// Gets a default cri state source, if any, for the given runtime context.  Currently runtime context is
        /// expected to be a PackagedReportJob, however if the implementation simply ignores the context object
        /// it will always return a null ICriStateSource.
        /// </summary>
        ICriStateSource GetDefaultCriStateSource(Object runtimeContext);

        /// <summary>
        /// Unlike GetAllSharedSettings, this takes the report definition and returns a list rather
        /// than a dictionary keyed by name. GetAllSharedParametersAndSettings returns parameters
        /// and settings together as lists.
        /// </summary>
        List<ReportParameter> GetAllSharedParameters(ReportDefn reportDefinition);

        /// <summary>
        /// Obtains dictionary of all shared report setting definitions
        /// </summary>
        /// <param name="activeOnly">active only flag</param>
        /// <returns>A dictionary of shared report settings</returns>
        Dictionary<string, ReportSettingDefinition> GetAllSharedSettings(bool activeOnly);

        /// <summary>
        /// Retrieves all shared report parameters and settings as (IList) objects
        /// to avoid declaring data classes outside of the engine
        /// </summary>
        /// <param name="activeOnly"></param>
        /// <param name="parameters"></param>
        /// <param name="settings"></param>
        void GetAllSharedParametersAndSettings(bool activeOnly,
            out IList<Core.ReportParameter> parameters,
            out IList<Core.ReportSettingDefinition> settings);

        /// <summary>
        /// A method that returns a class containing the image settings for the
        /// Container Coordinates image.
        /// </summary>
        bool TryGetFrameImageSettingsCollection(out object settingsCollection);

        /// <summary>
        /// A method that returns a class containing the image settings for the
        /// Connector Label image.
        /// </summary>
        bool TryGetMemberImageSettingsCollection(out object settingsCollection);

        /// <summary>
        /// A method that checks AutodeskOutput feature status
        /// </summary>
        bool HasAutodeskRenderingSupport();

        /// <summary>
        /// Loads the Autodesk rendering support object
        /// </summary>
        IAutodeskRenderingSupport LoadAutodeskRenderingSupport();
    }
}
