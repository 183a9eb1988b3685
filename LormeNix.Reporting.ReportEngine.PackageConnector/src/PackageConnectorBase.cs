using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.PackageConnector
{
    /// <summary>
    /// What a packaged run asks its host for, answered from the package it was given (languages,
    /// translations, units sets, images, shared styles, subreports, custom report items, shared
    /// parameters and settings) and from its job (user, seat and product). A package run has no
    /// database, no instrumentation log and no test options.
    /// </summary>
    public abstract class PackageConnectorBase : BaseDataConnector
    {
        private readonly string _userId;
        private readonly string _userAlias;
        private readonly string _userFullName;
        private readonly string _seatId;
        private readonly string _productName;
        private readonly string _productVersion;

        protected PackageConnectorBase(string userId, string userAlias, string userFullName, string seatId, string productName, string productVersion)
        {
            _userId = userId;
            _userAlias = userAlias;
            _userFullName = userFullName;
            _seatId = seatId;
            _productName = productName;
            _productVersion = productVersion;
        }

        #region The package
        internal abstract Guid PackageId { get; }
        internal abstract Dictionary<Guid, Language> Languages { get; }
        internal abstract Dictionary<string, TranslationDictionary> Translations { get; }
        internal abstract Dictionary<Guid, UnitsSet> UnitsSets { get; }
        internal abstract bool InternalUnitsImperial { get; }
        internal abstract Dictionary<Guid, byte[]> Images { get; }
        internal abstract List<PackagedSharedImage> SharedImages { get; }
        internal abstract Dictionary<string, string> SharedStyles { get; }
        internal abstract Dictionary<Guid, PackagedSubreportDefinition> Subreports { get; }
        internal abstract Dictionary<string, PackagedCriDefinition> CriDefinitions { get; }
        internal abstract string FrameImageCriSettingsXml { get; }
        internal abstract string MemberImageCriSettingsXml { get; }
        internal abstract IEnumerable<PackagedParameterDefinition> ParameterDefinitions { get; }
        internal abstract IEnumerable<PackagedSettingGroup> SettingGroups { get; }
        internal abstract string BuildTranslationKey(Guid targetId, string locale);
        #endregion

        public override Language LoadLanguage(Guid id)
        {
            return Languages.TryGetValue(id, out Language language) ? language : null;
        }

        public override TranslationDictionary GetTranslationDictionary(string locale, Guid id, bool isBlock)
        {
            return Translations.TryGetValue(BuildTranslationKey(id, locale), out TranslationDictionary dictionary) ? dictionary : null;
        }

        public override UnitsSet LoadUnitsSet(Guid id)
        {
            return UnitsSets.TryGetValue(id, out UnitsSet unitsSet) ? unitsSet : null;
        }

        public override bool AreSystemInternalUnitsImperial()
        {
            return InternalUnitsImperial;
        }

        public override byte[] GetSharedImageBytesById(Guid sharedImageId)
        {
            if (Images.TryGetValue(sharedImageId, out byte[] bytes))
                return bytes;
            PackagedSharedImage shared = SharedImages.FirstOrDefault(i => i.Id == sharedImageId);
            return shared == null ? null : shared.ImageBytes;
        }

        public override bool TryGetBlockTemplateById(Guid blockId, out string template, out string name, out string description)
        {
            return TryGetSubreport(blockId, out template, out name, out description);
        }

        protected bool TryGetSubreport(Guid id, out string template, out string name, out string description)
        {
            if (Subreports.TryGetValue(id, out PackagedSubreportDefinition subreport))
            {
                template = subreport.Template;
                name = subreport.Name;
                description = subreport.Description;
                return true;
            }
            template = name = description = null;
            return false;
        }

        /// <summary>
        /// A package keeps no context types beside its reports: the types are those the report
        /// definition names.
        /// </summary>
        public override bool TryGetReportAllowedContextTypesById(Guid reportId, out IList<DataContextType> allowedContextTypes)
        {
            return TryGetAllowedContextTypes(reportId, out allowedContextTypes);
        }

        public override bool TryGetBlockAllowedContextTypesById(Guid blockId, out IList<DataContextType> allowedContextTypes)
        {
            return TryGetAllowedContextTypes(blockId, out allowedContextTypes);
        }

        private bool TryGetAllowedContextTypes(Guid id, out IList<DataContextType> allowedContextTypes)
        {
            allowedContextTypes = null;
            if (!TryGetReportTemplateById(id, out string template, out string _, out string _) && !TryGetBlockTemplateById(id, out template, out string _, out string _))
                return false;
            Report report = new RDLParser(template, id).Parse(false);
            allowedContextTypes = report.ReportDefinition.DataSourcesDefn == null
                ? new List<DataContextType>()
                : report.ReportDefinition.DataSourcesDefn.Items.Values.SelectMany(d => d.AllowedContextTypes).Distinct().ToList();
            return true;
        }

        /// <summary>
        /// The shared styles of the package, each kept as its style element.
        /// </summary>
        public override Styles LoadSharedStyles()
        {
            StringBuilder xml = new StringBuilder("<Styles>");
            foreach (string style in SharedStyles.Values)
                xml.Append(style);
            xml.Append("</Styles>");
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml.ToString());
            return new Styles(null, null, document.DocumentElement);
        }

        public override void LoadInstrumentationManagerConfiguration(out bool enableLogging, out bool includeLowLevelLogging, out string instrumentationLogPath)
        {
            enableLogging = false;
            includeLowLevelLogging = false;
            instrumentationLogPath = null;
        }

        public override void LoadTestOptions(out bool inTestMode, out DateTime? nowOverride, out DateTime? executionTime, out string seatIdOverride, out bool hasFieldOverrides)
        {
            inTestMode = false;
            nowOverride = null;
            executionTime = null;
            seatIdOverride = null;
            hasFieldOverrides = false;
        }

        public override void LoadEnvironmentUserData(out string userId, out string userAlias, out string userFullName)
        {
            userId = _userId;
            userAlias = _userAlias;
            userFullName = _userFullName;
        }

        public override void LoadEnvironmentProductData(out string productName, out string productVersion)
        {
            productName = _productName;
            productVersion = _productVersion;
        }

        public override void LoadDatabaseDefaults(out string defaultSqlConnectionString, out string secondaryUdmLocation)
        {
            defaultSqlConnectionString = string.Empty;
            secondaryUdmLocation = string.Empty;
        }

        public override string LoadEnvironmentSeatId()
        {
            return _seatId;
        }

        /// <summary>
        /// The job knows one user, its own.
        /// </summary>
        public override string LoadUsernameForUserId(Guid? userId)
        {
            return IsJobUser(userId) ? _userAlias : null;
        }

        public override string LoadFullNameForUserId(Guid? userId)
        {
            return IsJobUser(userId) ? _userFullName : null;
        }

        public override string LoadAliasForUserId(Guid? userId)
        {
            return IsJobUser(userId) ? _userAlias : null;
        }

        private bool IsJobUser(Guid? userId)
        {
            return userId.HasValue && Guid.TryParse(_userId, out Guid jobUser) && jobUser == userId.Value;
        }

        public override bool TryGetCustomReportItemLocation(string typeName, out string assemblyLocation)
        {
            assemblyLocation = CriDefinitions.TryGetValue(typeName, out PackagedCriDefinition definition) ? definition.AssemblyPath : null;
            return assemblyLocation != null;
        }

        /// <summary>
        /// Creates the custom report item from the assembly the package names for its type.
        /// </summary>
        public override ICustomReportItem LoadCustomReportItem(string typeName)
        {
            if (!CriDefinitions.TryGetValue(typeName, out PackagedCriDefinition definition))
                return null;
            string path = Path.IsPathRooted(definition.AssemblyPath) ? definition.AssemblyPath : SystemHelper.PathHelper.ResolveAssemblyPath(definition.AssemblyPath);
            return Assembly.LoadFrom(path).CreateInstance(definition.ClassName) as ICustomReportItem;
        }

        public override List<ReportParameter> GetAllSharedParameters(ReportDefn reportDefinition)
        {
            return ParameterDefinitions.Where(p => p.IsShared).Cast<ReportParameter>().ToList();
        }

        public override Dictionary<string, ReportSettingDefinition> GetAllSharedSettings(bool activeOnly)
        {
            var settings = new Dictionary<string, ReportSettingDefinition>();
            foreach (PackagedSettingGroup group in SettingGroups.Where(g => g.GroupType == PackagedSettingGroupType.Shared))
            {
                foreach (PackagedSettingDefinition setting in group.Settings.Where(s => s.SharedDefinitionId.HasValue))
                    settings[setting.Name] = setting.MakeReportSettingDefinition();
            }
            return settings;
        }

        public override void GetAllSharedParametersAndSettings(bool activeOnly, out IList<ReportParameter> parameters, out IList<ReportSettingDefinition> settings)
        {
            parameters = GetAllSharedParameters(null);
            settings = GetAllSharedSettings(activeOnly).Values.ToList();
        }

        /// <summary>
        /// The settings of the frame image custom report items, as the package's XML.
        /// </summary>
        public override bool TryGetFrameImageSettingsCollection(out object settingsCollection)
        {
            settingsCollection = FrameImageCriSettingsXml;
            return !string.IsNullOrEmpty(FrameImageCriSettingsXml);
        }

        public override bool TryGetMemberImageSettingsCollection(out object settingsCollection)
        {
            settingsCollection = MemberImageCriSettingsXml;
            return !string.IsNullOrEmpty(MemberImageCriSettingsXml);
        }
    }
}
