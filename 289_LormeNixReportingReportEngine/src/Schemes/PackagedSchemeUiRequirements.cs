/*
 * Holds what a packaged scheme needs from the UI. This covers its identity and image, the allowed
 * data-context types, the languages and units sets, the output report names, and per-Guid
 * dictionaries of parameter definitions and setting groups. Instances come from PackageReader
 * loading an XML package, either from a given file or from a job. With a job, the package is found
 * in the job's package store and the job's parameter and setting values are copied in afterwards.
 * The reader fills the object through the internal setters and Set methods. The three dictionaries
 * are created once in the constructor, and only their contents change later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    public class PackagedSchemeUiRequirements
    {
        public PackagedSchemeUiRequirements()
        {
            _availableLanguages = new List<Language>();
            _availableUnitsSets = new List<UnitsSet>();
            _outputReportNames = new Dictionary<Guid, string>();
            _settingGroups = new Dictionary<Guid, Dictionary<string, PackagedSettingGroup>>();
            _parameterDefinitions = new Dictionary<Guid, Dictionary<string, PackagedParameterDefinition>>();
        }

        /// <summary>
        /// The package file name comes from the job's package id and item name, joined to the job's
        /// package store folder. The returned bool is the same as result.OK.
        /// </summary>
        public static bool TryLoadFromJob(PackagedSchemeJob schemeJob, out PackagedSchemeUiRequirements uiRequirements, out OperationResult result)
        {
            // From job, load the matching scheme UI requirements package
            string requirementsDestinationPath = PackageWriter.CreateSchemeUiRequirementsPackageFileName(schemeJob.PackageId, schemeJob.PackageItemName);
            requirementsDestinationPath = Path.Combine(schemeJob.PackageStore, requirementsDestinationPath);
            string errorMessage;
            if (PackageReader.TryLoadSchemeUiRequirementsFromXmlFile(requirementsDestinationPath, out uiRequirements, out errorMessage))
            {
                // Now copy parameter values and setting values held in the job
                // If copy failed for any reason, initialise to default values
                if (!schemeJob.TryCopyParametersToUiRequirements(uiRequirements))
                    uiRequirements.InitialiseParametersFromDefaults();
                // Parameters and settings are handled separately. A failed parameter copy resets
                // only the parameters to defaults and leaves the setting copy unaffected, and the
                // reverse also holds.
                if (!schemeJob.TryCopySettingsToUiRequirements(uiRequirements))
                    uiRequirements.InitialiseSettingsFromDefaults();

                result = OperationResult.CreateOkResult();
            }
            else
            {
                // The failure result pairs fixed text with the reader's own message so the cause
                // stays visible.
                result = OperationResult.CreateFailedResult("Error loading UI requirements package:", errorMessage);
            }

            return result.OK;
        }

        public static bool TryLoadFromXmlFile(string file, out PackagedSchemeUiRequirements packagedSchemeUiRequirements, out OperationResult result)
        {
            if (PackageReader.TryLoadSchemeUiRequirementsFromXmlFile(file, out packagedSchemeUiRequirements, out string loadFailMessage))
            {
                result = OperationResult.CreateOkResult();
                return true;
            }

            result = OperationResult.CreateFailedResult(loadFailMessage);
            // The out value is cleared on failure so the caller never gets a partly loaded object.
            packagedSchemeUiRequirements = null;
            return false;
        }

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

        public IList<DataContextType> AllowedContextTypes => _allowedTypes;

        public DataContextType DefaultPrimaryType => _defaultPrimaryType;

        public DataContextType RequiredSecondaryType => _requiredSecondaryType;

        public IList<Language> AvailableLanguages => _availableLanguages;

        /// <summary>
        /// SetAvailableLanguages always inserts the default language, so once it has run this is
        /// true even when the package listed no languages.
        /// </summary>
        public bool UsesTranslation => _availableLanguages.Any();

        public IList<UnitsSet> AvailableUnitsSets => _availableUnitsSets;

        /// <summary>
        /// The same holds as for languages: SetAvailableUnitsSets always adds the default units
        /// set, so this is true once it has been called.
        /// </summary>
        public bool UsesUnits => _availableUnitsSets.Any();

        /// <summary>
        /// DataContextType.None is the marker for no primary context. SetContextData stores None
        /// whenever the primary type text can't be parsed.
        /// </summary>
        public bool UsesPrimaryContext => _defaultPrimaryType != DataContextType.None;

        public bool UsesSecondaryContext => _requiredSecondaryType != DataContextType.None;

        public Dictionary<Guid, string> OutputReportNames => _outputReportNames;

        public bool HasParameters => _parameterDefinitions.Count > 0;

        public Dictionary<Guid, Dictionary<string, PackagedParameterDefinition>> ParameterDefinitions => _parameterDefinitions;

        public bool HasSettings => _settingGroups.Count > 0;

        public Dictionary<Guid, Dictionary<string, PackagedSettingGroup>> SettingGroups => _settingGroups;

        /// <summary>
        /// A parameter with no default, or a default with no values, gets a null current value. An
        /// empty Values collection also gives a null current value.
        /// </summary>
        public void InitialiseParametersFromDefaults()
        {
            foreach (var packagedParameterDefinitionDictionary in _parameterDefinitions.Values)
            {
                foreach (var packagedParameterDefinition in packagedParameterDefinitionDictionary.Values)
                {
                    // Only the Source of the first default value is taken, and any later values
                    // are ignored.
                    packagedParameterDefinition.CurrentValue = packagedParameterDefinition.DefaultValue?.Values?.Select(v => v.Source).FirstOrDefault();
                }
            }
        }

        public void InitialiseSettingsFromDefaults()
        {
            foreach (var packagedSettingGroupDictionary in _settingGroups.Values)
            {
                foreach (var settingGroup in packagedSettingGroupDictionary.Values)
                {
                    foreach (var packagedSettingDefinition in settingGroup.Settings)
                    {
                        // Every setting in every group is overwritten with its default, including
                        // any value copied in from a job earlier.
                        packagedSettingDefinition.CurrentValue = packagedSettingDefinition.DefaultValue;
                    }
                }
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

        internal void SetAvailableLanguages(List<Language> languages)
        {
            // Add default language as first item in the list
            languages.Insert(0, Language.DefaultLanguage);
            // The caller's list is changed in place by the insert and then kept as the field, so
            // later changes to that list show through AvailableLanguages.
            _availableLanguages = languages;
        }

        internal void SetAvailableUnitsSets(List<UnitsSet> unitsSets)
        {
            // Add default units set as first item in the list
            unitsSets.Insert(0, UnitsSet.DefaultUnitsSet);
            // As with languages, the passed list gets the default at index 0 and becomes the field
            // itself.
            _availableUnitsSets = unitsSets;
        }

        internal void SetContextData(string multiContext, string primaryType, string secondaryType)
        {
            // The allowed types come from the multi-context text. If that list is empty and a
            // primary type parses, the primary type becomes the only allowed type.
            _allowedTypes = DataContextHelper.DefineAllowedContextTypes(multiContext);

            // Enum.TryParse fails on null or unknown text, and the code then stores None. It also
            // accepts numeric text, which is kept as the parsed value.
            if (Enum.TryParse(primaryType, out _defaultPrimaryType))
            {
                if (_allowedTypes.Count == 0)
                    _allowedTypes = new List<DataContextType> { _defaultPrimaryType };
            }
            else
                _defaultPrimaryType = DataContextType.None;

            if (!Enum.TryParse(secondaryType, out _requiredSecondaryType))
                _requiredSecondaryType = DataContextType.None;
        }

        private Guid _id;
        private string _name;
        private string _description;
        private byte[] _imageBytes;
        /// <summary>
        /// This stays null until SetContextData runs, because the constructor doesn't set it, so
        /// AllowedContextTypes returns null before then.
        /// </summary>
        private IList<DataContextType> _allowedTypes;
        private DataContextType _defaultPrimaryType;
        private DataContextType _requiredSecondaryType;
        private List<Language> _availableLanguages;
        private List<UnitsSet> _availableUnitsSets;
        /// <summary>
        /// These dictionaries are readonly references; the reader fills their contents, and the
        /// getters hand out the live objects.
        /// </summary>
        private readonly Dictionary<Guid, string> _outputReportNames;
        private readonly Dictionary<Guid, Dictionary<string, PackagedSettingGroup>> _settingGroups;
        private readonly Dictionary<Guid, Dictionary<string, PackagedParameterDefinition>> _parameterDefinitions;
    }
}
