using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.DataConnector
{
    /// <summary>
    /// Base for data connectors: every data lookup is abstract, while optional host features have
    /// virtual defaults that report "not available" (false or null), so a connector only overrides
    /// what its host supports.
    /// </summary>
    public abstract class BaseDataConnector : IDataConnector
    {
        /// <summary>
        /// Holds whatever mode the host sets; nothing in this class reads it.
        /// </summary>
        private CachingMode _cachingMode;

        public abstract Language LoadLanguage(Guid id);

        public abstract TranslationDictionary GetTranslationDictionary(string locale, Guid id, bool isBlock);

        public abstract UnitsSet LoadUnitsSet(Guid id);

        public abstract bool AreSystemInternalUnitsImperial();

        public abstract byte[] GetSharedImageBytesById(Guid sharedImageId);

        public abstract string GetParentSchemeName(Guid outputReportId);

        /// <summary>
        /// Try-methods return false when the id is unknown; callers must check the result before
        /// using the out values.
        /// </summary>
        public abstract bool TryGetReportId(Guid outputReportId, out Guid reportId);

        public abstract bool TryGetReportTemplateById(Guid reportId, out string template, out string name, out string description);

        public abstract bool TryGetBlockTemplateById(Guid blockId, out string template, out string name, out string description);

        public abstract bool TryGetReportAllowedContextTypesById(Guid reportId, out IList<DataContextType> allowedContextTypes);

        public abstract bool TryGetBlockAllowedContextTypesById(Guid blockId, out IList<DataContextType> allowedContextTypes);

        public abstract Styles LoadSharedStyles();

        /// <summary>
        /// All out parameters must be assigned by each override, as the language requires for out
        /// arguments.
        /// </summary>
        public abstract void LoadInstrumentationManagerConfiguration(out bool enableLogging, out bool includeLowLevelLogging,
                                                                     out string instrumentationLogPath);

        public abstract void LoadTestOptions(out bool inTestMode, out DateTime? nowOverride, out DateTime? executionTime,
                                             out string seatIdOverride, out bool hasFieldOverrides);

        public abstract void LoadEnvironmentUserData(out string userId, out string userAlias, out string userFullName);

        public abstract void LoadEnvironmentProductData(out string productName, out string productVersion);

        public abstract void LoadDatabaseDefaults(out string defaultSqlConnectionString,
                                                  out string secondaryUdmLocation);

        public abstract string LoadEnvironmentSeatId();

        public abstract string LoadUsernameForUserId(Guid? userId);

        public abstract string LoadFullNameForUserId(Guid? userId);

        public abstract string LoadAliasForUserId(Guid? userId);

        public abstract bool TryGetCustomReportItemLocation(string typeName, out string assemblyLocation);

        public abstract ICustomReportItem LoadCustomReportItem(string typeName);

        public abstract List<ReportParameter> GetAllSharedParameters(ReportDefn reportDefinition);

        public abstract Dictionary<string, ReportSettingDefinition> GetAllSharedSettings(bool activeOnly);

        public abstract void GetAllSharedParametersAndSettings(bool activeOnly, out IList<ReportParameter> parameters, out IList<ReportSettingDefinition> settings);

        public abstract bool TryGetFrameImageSettingsCollection(out object settingsCollection);

        public abstract bool TryGetMemberImageSettingsCollection(out object settingsCollection);

        /// <summary>
        /// A null logger is allowed; Connector.LogException then drops exceptions silently.
        /// </summary>
        public virtual ExceptionLogger SupplyExceptionLogger()
        {
            return null;
        }

        public virtual CachingMode CachingMode
        {
            get { return _cachingMode; }
            set { _cachingMode = value; }
        }

        /// <summary>
        /// Called by Connector before a connector is replaced, so an override can free host
        /// resources there.
        /// </summary>
        public virtual void Release()
        {
            
        }

        /// <summary>
        /// By default no field has an override, so the value stays null and the caller falls back
        /// to its normal data.
        /// </summary>
        public virtual bool TryGetFieldOverride(string fieldName, string dataSetName, out string stringValue)
        {
            stringValue = null;
            return false;
        }

        /// <summary>
        /// Gets the default state source that should be used when models exploding if no state source is specified.
        /// </summary>
        public virtual ICriStateSource GetDefaultCriStateSource(Object runtimeContext)
        {
            return null;
        }

        /// <summary>
        /// Indicates whether or not basic (lightweight) printer drivers support is allowed for the connector.
        /// This flag is related to such drivers support within the Xps client module.
        /// By default HP drivers rendering support is supposed to be suppressed (for performance reasons),
        /// therefore just return false by default (when such functionality is not supported within the host environment).
        /// </summary>
        /// <returns>True is preferred HP pdf-drivers support or false otherwise.</returns>
        public virtual bool IsHpPrinterCompatibilityEnabled()
        {
            return false;
        }

        /// <summary>
        /// Tells whether or not support for Autodesk model information rendering is available.
        /// Is supposed to be implemented by derived classes. By default its is supposed to regard to optional add-in functionality,
        /// i.e. return false.
        /// </summary>
        public virtual bool HasAutodeskRenderingSupport()
        {
            return false;
        }

        /// <summary>
        /// Loads the interface supporting Autodesk model rendering functionality.
        /// Is supposed to be implemented by derived classes. By default its is supposed to regard to optional add-in functionality,
        /// and therefore basically, by default, return null.
        /// </summary>
        public virtual IAutodeskRenderingSupport LoadAutodeskRenderingSupport()
        {
            return null;
        }
    }
}
