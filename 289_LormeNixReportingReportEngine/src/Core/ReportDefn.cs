using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The report definition read from the Report element of an RDL document: its data sources
    /// and data sets, parameters, pages, code and the suite's extensions. A runtime Report is
    /// made from it; the definition itself holds no run state.
    /// </summary>
    [Serializable]
    public class ReportDefn : ReportLink
    {
        private int _objectCount;
        private readonly ReportLog _log;
        private Guid _reportDefinitionId;
        private string _name;
        private string _description;
        private string _author;
        private Expression _language;
        private DataSourcesDefn _dataSourcesDefn;
        private DataSetsDefn _dataSetsDefn;
        private ReportParameters _reportParameters;
        private ReportPages _reportPages;
        private ExReportDefn _extensions;
        private Code _code;
        private CodeModules _codeModules;
        private Classes _classes;
        private EmbeddedImages _embeddedImages;
        private EmbeddedValueLists _embeddedValueLists;
        private string _dataElementName;
        private DataElementStyleEnum _dataElementStyle = DataElementStyleEnum.Auto;
        private bool _suppressReportsElement;
        private string _dataSchema;
        private string _dataTransform;
        private string _defaultXmlFileExtension;
        private bool _discardTextActivePreviewChanges;
        private bool _doNotOverwrite;
        private SettingAndParameterMode _settingAndParameterMode = SettingAndParameterMode.Extended;
        private Subreport _subreport;
        private readonly List<Subreport> _containedSubReports = new List<Subreport>();
        private readonly List<RSize> _negativeSizes = new List<RSize>();
        private readonly LocalizableTextDictionary _localizableTextDictionary = new LocalizableTextDictionary();
        private readonly Dictionary<string, RuntimeSymbol> _runtimeSymbols = new Dictionary<string, RuntimeSymbol>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CustomReportItem> _customizableCris = new Dictionary<string, CustomReportItem>();
        private readonly List<string> _settingsItemNames = new List<string>();
        private readonly ListDictionary _luEmbeddedValueLists = new ListDictionary();
        private readonly NameTable<ReportItem> _luReportItems = new NameTable<ReportItem>();
        private readonly NameTable<ReportLink> _luAggrScope = new NameTable<ReportLink>();
        private readonly List<ICacheData> _dataCache = new List<ICacheData>();
        private bool _applyUnitsUsed;
        private bool _containsPageNumberExpression;

        /// <summary>
        /// Reads the definition. A subreport's definition is read with the Subreport item that
        /// holds it, so that page sizes and margins come from the main report.
        /// </summary>
        internal ReportDefn(XmlNode reportNode, ReportLog log, Guid reportDefinitionId, Subreport subreport)
            : this(reportNode, log, reportDefinitionId, subreport, 0)
        {
        }

        /// <summary>
        /// Reads the definition, numbering its elements from objectCount on.
        /// </summary>
        internal ReportDefn(XmlNode reportNode, ReportLog log, Guid reportDefinitionId, Subreport subreport, int objectCount)
            : base(null, null)
        {
            _objectCount = objectCount;
            OwnerReport = this;
            _log = log ?? new ReportLog();
            _reportDefinitionId = reportDefinitionId;
            _subreport = subreport;

            foreach (XmlNode xNode in reportNode.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Description":
                        _description = xNode.InnerText;
                        break;
                    case "Author":
                        _author = xNode.InnerText;
                        break;
                    case "Language":
                        _language = new Expression(this, this, xNode, ExpressionType.String);
                        break;
                    case "DataSources":
                        _dataSourcesDefn = new DataSourcesDefn(this, this, xNode);
                        break;
                    case "DataSets":
                        _dataSetsDefn = new DataSetsDefn(this, this, xNode);
                        break;
                    case "Code":
                        _code = new Code(this, this, xNode);
                        break;
                    case "CodeModules":
                        _codeModules = new CodeModules(this, this, xNode);
                        break;
                    case "Classes":
                        _classes = new Classes(this, this, xNode);
                        break;
                    case "LormeNixExtensions":
                        _extensions = new ExReportDefn(this, this, xNode);
                        break;
                    case "EmbeddedImages":
                        _embeddedImages = new EmbeddedImages(this, this, xNode);
                        break;
                    case "EmbeddedValueLists":
                        _embeddedValueLists = new EmbeddedValueLists(this, this, xNode);
                        break;
                    case "ReportParameters":
                        _reportParameters = new ReportParameters(this, this, xNode);
                        break;
                    case "ReportPages":
                        _reportPages = new ReportPages(this, this, xNode);
                        break;
                    case "DataElementName":
                        _dataElementName = xNode.InnerText;
                        break;
                    case "DefaultXmlFileExtension":
                        _defaultXmlFileExtension = xNode.InnerText;
                        break;
                    case "DiscardTextActivePreviewChanges":
                        _discardTextActivePreviewChanges = XmlUtil.Boolean(xNode.InnerText, _log);
                        break;
                    case "DoNotOverwrite":
                        _doNotOverwrite = XmlUtil.Boolean(xNode.InnerText, _log);
                        break;
                    case "SettingAndParameterMode":
                        if (!Enum.TryParse(xNode.InnerText, true, out _settingAndParameterMode))
                            _log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportDefn_UnknownElement"), xNode.InnerText));
                        break;
                    // Settings of the XML rendering, which this engine does not produce; they are
                    // kept for the designer.
                    case "DataElementStyle":
                        _dataElementStyle = Core.DataElementStyle.GetStyle(xNode.InnerText, _log);
                        break;
                    case "SuppressReportsElement":
                        _suppressReportsElement = XmlUtil.Boolean(xNode.InnerText, _log);
                        break;
                    case "DataSchema":
                        _dataSchema = xNode.InnerText;
                        break;
                    case "DataTransform":
                        _dataTransform = xNode.InnerText;
                        break;
                    default:
                        _log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportDefn_UnknownElement"), xNode.Name));
                        break;
                }
            }

            if (_reportPages == null)
                _log.LogError(ErrorCode.rsInvalidReportDefinition, EngineResourceHelper.GetResourceString("RDLEngine_ReportDefn_RequiredBody"));
        }

        #region Properties
        internal ReportLog Log { get { return _log; } }

        /// <summary>
        /// The greatest severity among the errors logged while reading this definition.
        /// </summary>
        public int ErrorMaxSeverity { get { return _log.MaxSeverity; } }

        /// <summary>
        /// The ids of the shared setting definitions that this report's setting definitions stand
        /// for, or null when it has no setting definitions.
        /// </summary>
        public HashSet<Guid> SharedSettingIdsReferenced
        {
            get
            {
                if (ReportSettingDefinitions == null)
                    return null;
                var ids = new HashSet<Guid>();
                foreach (ReportSettingDefinition d in ReportSettingDefinitions)
                {
                    if (d.SharedSettingDefinitionId.HasValue)
                        ids.Add(d.SharedSettingDefinitionId.Value);
                }
                return ids;
            }
        }

        public Guid ReportDefinitionId
        {
            get { return _reportDefinitionId; }
            set { _reportDefinitionId = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        internal Expression Language { get { return _language; } set { _language = value; } }

        internal DataSourcesDefn DataSourcesDefn { get { return _dataSourcesDefn; } set { _dataSourcesDefn = value; } }

        internal DataSetsDefn DataSetsDefn { get { return _dataSetsDefn; } set { _dataSetsDefn = value; } }

        internal ReportParameters ReportParameters { get { return _reportParameters; } set { _reportParameters = value; } }

        internal ReportPages ReportPages { get { return _reportPages; } set { _reportPages = value; } }

        internal ExReportDefn ExSections { get { return _extensions; } set { _extensions = value; } }

        internal Code Code { get { return _code; } set { _code = value; } }

        internal CodeModules CodeModules
        {
            get { return _codeModules; }
            set { _codeModules = value; }
        }

        internal Classes Classes { get { return _classes; } set { _classes = value; } }

        internal EmbeddedImages EmbeddedImages { get { return _embeddedImages; } set { _embeddedImages = value; } }

        internal EmbeddedValueLists EmbeddedValueLists { get { return _embeddedValueLists; } set { _embeddedValueLists = value; } }

        /// <summary>
        /// The embedded value lists by name.
        /// </summary>
        internal ListDictionary LUEmbeddedValueLists { get { return _luEmbeddedValueLists; } }

        /// <summary>
        /// The report items by name, filled as they are read.
        /// </summary>
        internal NameTable<ReportItem> LUReportItems { get { return _luReportItems; } }

        /// <summary>
        /// The data regions and groupings by name, the scopes an aggregate may name.
        /// </summary>
        internal NameTable<ReportLink> LUAggrScope { get { return _luAggrScope; } }

        /// <summary>
        /// The report's embedded images by name.
        /// </summary>
        internal NameTable<EmbeddedImage> LUEmbeddedImages
        {
            get
            {
                NameTable<EmbeddedImage> images = new NameTable<EmbeddedImage>();
                if (_embeddedImages != null)
                {
                    foreach (EmbeddedImage image in _embeddedImages.Items)
                        images[image.Name.Nm] = image;
                }
                return images;
            }
        }

        public string DataElementName { get { return _dataElementName; } }

        /// <summary>
        /// The data element name as written (the designer edits it).
        /// </summary>
        internal string OriginalDataElementName { get { return _dataElementName; } set { _dataElementName = value; } }

        internal DataElementStyleEnum DataElementStyle { get { return _dataElementStyle; } set { _dataElementStyle = value; } }

        internal bool SuppressReportsElement { get { return _suppressReportsElement; } set { _suppressReportsElement = value; } }

        internal string DataSchema { get { return _dataSchema; } set { _dataSchema = value; } }

        internal string DataTransform { get { return _dataTransform; } set { _dataTransform = value; } }

        public string DefaultXmlFileExtension { get { return _defaultXmlFileExtension; } set { _defaultXmlFileExtension = value; } }

        public bool DiscardTextActivePreviewChanges { get { return _discardTextActivePreviewChanges; } set { _discardTextActivePreviewChanges = value; } }

        public bool DoNotOverwrite { get { return _doNotOverwrite; } set { _doNotOverwrite = value; } }

        internal SettingAndParameterMode SettingAndParameterMode
        {
            get { return _settingAndParameterMode; }
            set { _settingAndParameterMode = value; }
        }

        /// <summary>
        /// The Subreport item of the report that holds this one, or null for a main report.
        /// </summary>
        internal Subreport Subreport
        {
            get { return _subreport; }
            set { _subreport = value; }
        }

        internal List<Subreport> ContainedSubReports { get { return _containedSubReports; } }

        internal bool ContainsSubreport { get { return _containedSubReports.Count > 0; } }

        internal LocalizableTextDictionary LocalizableTextDictionary { get { return _localizableTextDictionary; } }

        /// <summary>
        /// The runtime symbols that the report's expressions set, by name.
        /// </summary>
        internal IDictionary<string, RuntimeSymbol> RuntimeSymbols { get { return _runtimeSymbols; } }

        internal Dictionary<string, CustomReportItem> CustomizableCris { get { return _customizableCris; } }

        internal List<string> SettingsItemNames { get { return _settingsItemNames; } }

        /// <summary>
        /// The aggregate functions of the definition's expressions, whose cached values a new run
        /// of data clears.
        /// </summary>
        internal List<ICacheData> DataCache { get { return _dataCache; } }

        internal bool ApplyUnitsUsed
        {
            get { return _applyUnitsUsed; }
            set { _applyUnitsUsed = value; }
        }

        /// <summary>
        /// Set when an expression of the definition calls ApplyLocalization.
        /// </summary>
        internal bool ApplyLocalizationUsed { get; set; }

        /// <summary>
        /// Set when the definition is edited or shown as a report block rather than a report; its
        /// parameters and settings are then localized as the block's.
        /// </summary>
        public bool? IsReportBlock { get; set; }

        internal bool ContainsPageNumberExpression
        {
            get { return _containsPageNumberExpression; }
            set { _containsPageNumberExpression = value; }
        }

        internal IList<RSize> NegativeSizes { get { return _negativeSizes; } }

        internal StyleManager StyleManager { get { return _extensions == null ? null : _extensions.StyleManager; } }

        internal ReportSettingDefinitions ReportSettingDefinitions { get { return _extensions == null ? null : _extensions.ReportSettingDefinitions; } }

        /// <summary>
        /// The parameters that the report's expressions or queries refer to.
        /// </summary>
        internal List<ReportParameter> RequiredParameters
        {
            get
            {
                if (_reportParameters == null)
                    return null;
                return _reportParameters.Items.Values.Cast<ReportParameter>().Where(p => p.IsReferenced).ToList();
            }
        }
        #endregion

        /// <summary>
        /// The number given to the last element read.
        /// </summary>
        internal int ObjectCount
        {
            get { return _objectCount; }
            set { _objectCount = value; }
        }

        internal int GetObjectNumber()
        {
            return ++_objectCount;
        }

        /// <summary>
        /// Notes a size that came out negative, so that a designer can report it.
        /// </summary>
        internal void AddNegativeRSize(RSize size)
        {
            if (size != null && !_negativeSizes.Contains(size))
                _negativeSizes.Add(size);
        }

        internal bool TryGetReportSettingDefinitionByName(string name, out ReportSettingDefinition definition)
        {
            definition = null;
            if (string.IsNullOrEmpty(name) || ReportSettingDefinitions == null)
                return false;
            foreach (ReportSettingDefinition d in ReportSettingDefinitions)
            {
                if (!d.IsShared && d.Name == name)
                {
                    definition = d;
                    return true;
                }
            }
            return false;
        }

        internal bool TryGetSharedSettingDefinition(string name, out ReportSettingDefinition definition)
        {
            definition = null;
            if (string.IsNullOrEmpty(name) || ReportSettingDefinitions == null)
                return false;
            foreach (ReportSettingDefinition d in ReportSettingDefinitions)
            {
                if (d.IsShared && d.Name == name)
                {
                    definition = d;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the names and parses the expressions of the whole definition, once all of it
        /// is read.
        /// </summary>
        internal override void FinalPass()
        {
            if (_extensions != null)
                _extensions.FinalPass();
            if (_code != null)
                _code.FinalPass();
            if (_embeddedValueLists != null)
                _embeddedValueLists.FinalPass();
            if (_dataSourcesDefn != null)
                _dataSourcesDefn.FinalPass();
            if (_dataSetsDefn != null)
                _dataSetsDefn.FinalPass();
            if (_reportParameters != null)
                _reportParameters.FinalPass();
            if (_reportPages != null)
                _reportPages.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            if (_reportPages == null)
                return;
            foreach (ReportPage page in _reportPages.Items)
                page.LayoutFinalPass();
        }

        /// <summary>
        /// The layout pass for a report being designed or run; the report is not needed by the
        /// pages' own pass.
        /// </summary>
        internal void LayoutFinalPass(Report report)
        {
            LayoutFinalPass();
        }

        /// <summary>
        /// Parses the report parameters again after shared parameter definitions changed.
        /// </summary>
        internal void RefreshSharedParameters()
        {
            if (_reportParameters != null)
                _reportParameters.FinalPass();
        }

        /// <summary>
        /// Reads the shared setting definitions again (their localisation keys and values) after
        /// they changed.
        /// </summary>
        internal void RefreshSharedSettings()
        {
            if (ReportSettingDefinitions == null)
                return;
            foreach (ReportSettingDefinition definition in ReportSettingDefinitions)
            {
                if (!definition.IsShared)
                    continue;
                definition.UpdateLocalization(this);
                definition.FinalPass();
            }
        }

        /// <summary>
        /// Runs every page of the definition through a renderer that is not paged.
        /// </summary>
        internal void Run(IPresent ip)
        {
            if (_reportPages == null)
                return;
            Report report = ip.Report();
            if (_subreport == null)
            {
                // A main report gets its data before any item runs; a subreport gets it from the
                // Subreport item that runs it.
                foreach (ReportPage page in _reportPages.Items)
                {
                    if (!page.IsHidden(report))
                        page.Run(ip);
                }
                return;
            }
            foreach (ReportPage page in _reportPages.Items)
                page.Body.Run(ip, null);
        }

        /// <summary>
        /// Lays out every visible page of the definition into pages.
        /// </summary>
        internal void RunPage(Pages pages)
        {
            if (_reportPages == null)
                return;
            foreach (ReportPage page in _reportPages.Items)
            {
                if (page.IsHidden(pages.Report))
                    continue;
                pages.CurrentReportPage = page;
                page.Body.RunPage(pages);
            }
        }

        /// <summary>
        /// Adds the name of a data region or grouping to the scopes aggregates can name; a name
        /// used twice is logged.
        /// </summary>
        internal void AddScope(Name name, ReportLink scope)
        {
            if (name == null || string.IsNullOrEmpty(name.Nm))
                return;
            if (_luAggrScope.ContainsKey(name.Nm))
            {
                _log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportItem_DuplicateName"), name.Nm));
                return;
            }
            _luAggrScope.Add(name.Nm, scope);
        }

        internal void AddReportItem(ReportItem item)
        {
            if (item == null || item.Name == null || string.IsNullOrEmpty(item.Name.Nm))
                return;
            if (_luReportItems.ContainsKey(item.Name.Nm))
            {
                _log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportItem_DuplicateName"), item.Name.Nm));
                return;
            }
            _luReportItems.Add(item.Name.Nm, item);
        }
    }
}
