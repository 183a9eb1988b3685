/*
 * Holds what a packaged report asks of its user interface: identity, image, allowed data context
 * types, languages, units sets, setting groups and parameter definitions. Instances are produced
 * by PackageReader from an XML file. TryLoadFromJob builds that file's path from the job, loads
 * it, then fills current values from the job. Parameters and settings fall back to package
 * defaults independently, whenever the job cannot copy its own values. The internal Set methods
 * put a default entry at the front of the language and units lists, and they parse the context
 * type names, falling back to None.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
    public class PackagedReportUiRequirements
    {
        private Guid _id;
        private string _name;
        private string _description;
        private byte[] _imageBytes;
        /// <summary>
        /// Unlike the other collections, this is not created by the constructor, so
        /// AllowedContextTypes returns null until SetContextData has run.
        /// </summary>
        private IList<DataContextType> _allowedTypes;
        private DataContextType _defaultPrimaryType;
        private DataContextType _requiredSecondaryType;
        private List<Language> _availableLanguages;
        private List<UnitsSet> _availableUnitsSets;
        private Dictionary<string, PackagedSettingGroup> _settingGroups;
        private Dictionary<string, PackagedParameterDefinition> _parameterDefinitions;

        #region Constructors

        /// <summary>
        /// Starting with empty collections lets UsesTranslation, UsesUnits, HasParameters and
        /// HasSettings return false before anything is loaded, instead of throwing.
        /// </summary>
        public PackagedReportUiRequirements()
        {
            _availableLanguages = new List<Language>();
            _availableUnitsSets = new List<UnitsSet>();
            _settingGroups = new Dictionary<string, PackagedSettingGroup>();
            _parameterDefinitions = new Dictionary<string, PackagedParameterDefinition>();
        }
        #endregion

        /// <summary>
        /// Parameters and settings are decided separately, so a job may supply its own parameter
        /// values while its settings are reset to defaults, or the other way round. On failure the
        /// out object is whatever the loader left in it, and only result explains why.
        /// </summary>
        public static bool TryLoadFromJob(PackagedReportJob reportJob, out PackagedReportUiRequirements uiRequirements, out OperationResult result)
        {
            var packageItemFileName = PackageWriter.CreateUiRequirementsPackageFileName(reportJob.PackageId, reportJob.PackageItemName);
            var packageRootItemPath = Path.Combine(reportJob.PackageStore, packageItemFileName);

            string failureReason;
            if (PackageReader.TryLoadUiRequirementsFromXmlFile(packageRootItemPath, out uiRequirements, out failureReason))
            {
                // A failed copy means the job had no usable values, so every parameter is reset
                // from its package default rather than left unset.
                if (!reportJob.TryCopyParametersToUiRequirements(uiRequirements))
                    uiRequirements.InitialiseParametersFromDefaults();

                if (!reportJob.TryCopySettingsToUiRequirements(uiRequirements))
                    uiRequirements.InitialiseSettingsFromDefaults();
                
                result = OperationResult.CreateOkResult();
            }
            else
            {
                // The fixed message comes first and the reader's reason is passed as a separate
                // argument, so both reach the failed result.
                result = OperationResult.CreateFailedResult("Error loading UI requirements package:", failureReason);
            }

            return result.OK;
        }

        /// <summary>
        /// Unlike TryLoadFromJob, this leaves current values as loaded, and it sets the output to
        /// null on failure.
        /// </summary>
        public static bool TryLoadFromXmlFile(string file, out PackagedReportUiRequirements packagedReportUiRequirements, out OperationResult result)
        {
            string failureReason;
            if (PackageReader.TryLoadUiRequirementsFromXmlFile(file, out packagedReportUiRequirements, out failureReason))
            {
                result = OperationResult.CreateOkResult();
                return true;
            }

            result = OperationResult.CreateFailedResult(failureReason);
            packagedReportUiRequirements = null;
            return false;
        }

        #region Public Properties

        public Guid Id
        {
            get { return _id; }
            internal set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            internal set { _description = value; }
        }

        public byte[] ImageBytes
        {
            get { return _imageBytes; }
            internal set { _imageBytes = value; }
        }

        public IList<DataContextType> AllowedContextTypes
        {
            get { return _allowedTypes; }
        }

        public DataContextType DefaultPrimaryType
        {
            get { return _defaultPrimaryType; }
        }

        public DataContextType RequiredSecondaryType
        {
            get { return _requiredSecondaryType; }
        }

        public IList<Language> AvailableLanguages
        {
            get { return _availableLanguages; }
        }

        /// <summary>
        /// True for any non-empty list. After SetAvailableLanguages the default language is always
        /// at index 0, so passing an empty list there still makes this true.
        /// </summary>
        public bool UsesTranslation
        {
            get { return _availableLanguages.Any(); }
        }

        public IList<UnitsSet> AvailableUnitsSets
        {
            get { return _availableUnitsSets; }
        }

        public bool UsesUnits
        {
            get { return _availableUnitsSets.Any(); }
        }

        /// <summary>
        /// DataContextType.None is the "not used" marker that SetContextData stores when a type
        /// name fails to parse.
        /// </summary>
        public bool UsesPrimaryContext
        {
            get { return _defaultPrimaryType != DataContextType.None; }
        }

        public bool UsesSecondaryContext
        {
            get { return _requiredSecondaryType != DataContextType.None; }
        }

        public bool HasParameters
        {
            get { return _parameterDefinitions.Count > 0; }
        }

        public Dictionary<string, PackagedParameterDefinition> ParameterDefinitions
        {
            get { return _parameterDefinitions; }
        }

        public bool HasSettings
        {
            get { return _settingGroups.Count > 0; }
        }

        public Dictionary<string, PackagedSettingGroup> SettingGroups
        {
            get { return _settingGroups; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// A parameter with no default, or with empty default values, gets a null current value. A
        /// non-null but empty Values sequence also gives a null current value.
        /// </summary>
        public void InitialiseParametersFromDefaults()
        {
            // Only the first default value is used. With defaults A then B, CurrentValue becomes
            // A's Source.
            foreach (var definition in _parameterDefinitions.Values)
                definition.CurrentValue = definition.DefaultValue?.Values?.FirstOrDefault()?.Source;
        }

        public void InitialiseSettingsFromDefaults()
        {
            foreach (var group in _settingGroups.Values)
            {
                // The default string is copied as it stands, so a setting with no default ends
                // with a null current value.
                foreach (var setting in group.Settings)
                    setting.CurrentValue = setting.DefaultValue;
            }
        }

        public bool ValidateParameterCurrentValues(out OperationResult result)
        {
            result = OperationResult.CreateOkResult();
            return true;
        }

        public bool ValidateSettingCurrentValues(out OperationResult result)
        {
            result = OperationResult.CreateOkResult();
            return true;
        }
        #endregion

        #region Internal Functions

        /// <summary>
        /// The caller's list is changed in place and then kept, not copied, so later changes the
        /// caller makes to it show through AvailableLanguages.
        /// </summary>
        internal void SetAvailableLanguages(List<Language> languages)
        {
            // Insert the default language at the front of the list
            languages.Insert(0, Language.DefaultLanguage);
            _availableLanguages = languages;
        }

        /// <summary>
        /// As with languages, the list passed in gains the default units set at index 0 and is then
        /// held by reference.
        /// </summary>
        internal void SetAvailableUnitsSets(List<UnitsSet> unitsSets)
        {
            // Insert the "units set" for the native units of the report
            unitsSets.Insert(0, UnitsSet.DefaultUnitsSet);
            _availableUnitsSets = unitsSets;
        }


        /// <summary>
        /// The allowed types come from multiContext. When that yields none but the primary type
        /// parses, the primary type becomes the only allowed type. For example, an empty result
        /// with primaryType "X" gives allowed = [X] and DefaultPrimaryType = X.
        /// </summary>
        internal void SetContextData(string multiContext, string primaryType, string secondaryType)
        {
            // Populate allowed types...
            _allowedTypes = DataContextHelper.DefineAllowedContextTypes(multiContext);

            // Populate preferred primary type...
            var primaryTypeParsed = Enum.TryParse(primaryType, out _defaultPrimaryType);
            // When parsing fails, the allowed list is left exactly as DataContextHelper returned
            // it.
            if (!primaryTypeParsed)
                _defaultPrimaryType = DataContextType.None;
            else if (_allowedTypes.Count == 0)
                _allowedTypes = new List<DataContextType> { _defaultPrimaryType };

            // Populate required secondary type...
            var secondaryTypeParsed = Enum.TryParse(secondaryType, out _requiredSecondaryType);
            // A secondary type that fails to parse, or is null, becomes None, which makes
            // UsesSecondaryContext false.
            if (!secondaryTypeParsed)
                _requiredSecondaryType = DataContextType.None;
        }
        #endregion
    }
}
