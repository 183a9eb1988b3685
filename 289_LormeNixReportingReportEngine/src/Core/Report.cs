using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// One run of a report definition: its parameter values, data, settings, output units and
    /// language, and the state its items keep while they run (in Cache, keyed by the item).
    /// </summary>
    public partial class Report
    {
        private readonly ReportDefn _reportDefinition;
        private readonly ReportLog _log;
        private RCache _cache;
        private DataSets _dataSets;
        private DataSources _dataSources;
        private string _name;
        private string _description;
        private string _comment;
        private int _pageNumber = 1;
        private int _totalPages = 1;
        private int _startPageNumber = 1;
        private int _maximumPages;
        private Page _currentPage;
        private Pages _pages;
        private UnitsSet _outputUnitsSet;
        private Language _outputLanguage;
        private TranslationDictionary _translationDictionary;
        private ReadOnlyCollection<DataContextPart> _dataContexts;
        private ReadOnlyCollection<DataContextPart> _originalUserDataContext;
        private readonly Dictionary<string, object> _namedValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private IDictionary<string, object> _schemeValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, RuntimeSymbol> _runtimeSymbols = new Dictionary<string, RuntimeSymbol>(StringComparer.OrdinalIgnoreCase);
        private LabelledSettingsMap<RuntimeCriSetting> _criSettings = RuntimeCriSetting.EmptyCriSettingsMap;
        private LabelledSettingsMap<RuntimeReportSettings> _reportSettingsMap = RuntimeReportSettings.EmptyReportSettings;
        private IDictionary<Guid, RuntimeReportSetting> _sharedSettings = RuntimeReportSettings.EmptySharedSettings;
        private RuntimeReportSettings _reportSettings;
        private List<ReportItem> _excludedPageNumItems;
        private IReportEnvironmentService _environmentService;
        private bool _runtimeParameterValuesAvailable;
        private SubreportState _originalSubreportState;
        private int _hostStateDepth;
        private readonly Stack<Row> _currentScopeRows = new Stack<Row>();

        public Report(ReportDefn reportDefinition)
        {
            _reportDefinition = reportDefinition ?? throw new ArgumentNullException(nameof(reportDefinition));
            _log = new ReportLog();
            _log.Add(reportDefinition.Log);
            _cache = new RCache();
            _name = reportDefinition.Name;
            _description = reportDefinition.Description;
            if (reportDefinition.DataSetsDefn != null)
                _dataSets = new DataSets(this, reportDefinition.DataSetsDefn);
            if (reportDefinition.DataSourcesDefn != null)
                _dataSources = new DataSources(this, reportDefinition.DataSourcesDefn);
            foreach (KeyValuePair<string, RuntimeSymbol> symbol in reportDefinition.RuntimeSymbols)
                _runtimeSymbols[symbol.Key] = symbol.Value;
        }

        #region Properties
        public ReportDefn ReportDefinition { get { return _reportDefinition; } }

        public ReportLog Log { get { return _log; } }

        /// <summary>
        /// Run state of the definition's items, keyed by item and name.
        /// </summary>
        public RCache Cache { get { return _cache; } }

        /// <summary>
        /// Takes the run state kept in another cache (of an earlier run of the same design).
        /// </summary>
        public void MergeCache(RCache cache)
        {
            _cache.Merge(cache);
        }

        /// <summary>
        /// Logs each size of the definition that came out negative, in the definition's log and
        /// this report's.
        /// </summary>
        public void UpdateNegativeSizeErrors()
        {
            // The sizes log to the definition's log; the new entries are taken into this one.
            int logged = _reportDefinition.Log.ErrorItems.Count;
            foreach (RSize size in _reportDefinition.NegativeSizes)
                size.LogNegativeSizeErrors();
            _log.Add(_reportDefinition.Log, logged);
        }

        public DataSets DataSets { get { return _dataSets; } }

        public DataSources DataSources { get { return _dataSources; } }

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

        /// <summary>
        /// The author written in the report's definition.
        /// </summary>
        public string Author
        {
            get { return ReportDefinition.Author; }
            set { ReportDefinition.Author = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public int PageNumber
        {
            get { return _pageNumber; }
            set { _pageNumber = value; }
        }

        public int TotalPages
        {
            get { return _totalPages; }
            set { _totalPages = value; }
        }

        /// <summary>
        /// The number of the report's first page, where a report continues the numbering of the
        /// one before it.
        /// </summary>
        public int StartPageNumber
        {
            get { return _startPageNumber; }
            set { _startPageNumber = value; }
        }

        /// <summary>
        /// The most pages a run may make; 0 sets no limit.
        /// </summary>
        public int MaximumPages
        {
            get { return _maximumPages; }
            set { _maximumPages = value; }
        }

        public Page CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }

        /// <summary>
        /// The pages of the last layout, or null before one.
        /// </summary>
        public Pages Pages { get { return _pages; } }

        public UnitsSet OutputUnitsSet
        {
            get { return _outputUnitsSet; }
            set { _outputUnitsSet = value; }
        }

        public Language OutputLanguage { get { return _outputLanguage; } }

        internal TranslationDictionary TranslationDictionary { get { return _translationDictionary; } }

        public Guid SubmittedByUserId { get; set; }

        public string SubmittedBySeatId { get; set; }

        public string DeliveryTargetType { get; set; }

        public string DeliverySubType { get; set; }

        public Guid? MailingInfoId { get; private set; }

        public Guid OutputReportId { get; private set; }

        public bool SuppressEmptyPages { get; set; }

        public string UserAlias { get; set; }

        public bool IsCancellationPending { get; set; }

        public ReadOnlyCollection<DataContextPart> DataContexts
        {
            get { return _dataContexts; }
            set { _dataContexts = value; }
        }

        public ReadOnlyCollection<DataContextPart> OriginalUserDataContext
        {
            get { return _originalUserDataContext; }
            set { _originalUserDataContext = value; }
        }

        /// <summary>
        /// The named values the report's expressions have set (SetValue), by name; setting it
        /// replaces them with a copy of those given.
        /// </summary>
        public IDictionary<string, object> ReportValues
        {
            get { return _namedValues; }
            set
            {
                _namedValues.Clear();
                if (value != null)
                {
                    foreach (KeyValuePair<string, object> pair in value)
                        _namedValues[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// The values that expressions of every report of a delivery share (GetSchemeValue).
        /// </summary>
        public IDictionary<string, object> SchemeValues
        {
            get { return _schemeValues; }
            set { _schemeValues = value ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); }
        }

        public IDictionary<string, RuntimeSymbol> RuntimeSymbols { get { return _runtimeSymbols; } }

        internal LabelledSettingsMap<RuntimeCriSetting> CriSettings { get { return _criSettings; } }

        internal LabelledSettingsMap<RuntimeReportSettings> ReportSettingsMap { get { return _reportSettingsMap; } }

        /// <summary>
        /// The settings of the main report.
        /// </summary>
        public RuntimeReportSettings ReportSettings { get { return _reportSettings; } }

        internal SettingAndParameterMode SettingAndParameterMode { get { return _reportDefinition.SettingAndParameterMode; } }

        /// <summary>
        /// Set while pages are built, when the page numbers are known only once every report of
        /// the output is laid out; the text items that show them are then noted in
        /// ExcludedPageNumItems and written again by RunPageNum.
        /// </summary>
        public bool ExcludedPageNumItem { get; set; }

        internal List<ReportItem> ExcludedPageNumItems { get { return _excludedPageNumItems; } }

        public bool RuntimeParameterValuesAvailable { get { return _runtimeParameterValuesAvailable; } }

        public IReportEnvironmentService EnvironmentService
        {
            get
            {
                if (_environmentService == null)
                    _environmentService = new ReportEnvironmentService(this);
                return _environmentService;
            }
        }

        /// <summary>
        /// The state source of custom report items that name none.
        /// </summary>
        public ICriStateSource DefaultCriStateSource
        {
            get
            {
                IDataConnector connector = Connector.Current;
                return connector == null ? null : connector.GetDefaultCriStateSource(this);
            }
        }

        internal bool IsProcessingSubreport { get { return _originalSubreportState != null; } }

        internal SubreportState OriginalSubreportState { get { return _originalSubreportState; } }

        /// <summary>
        /// The data source of the first data set, whose context the report runs in.
        /// </summary>
        internal DataSourceDefn PrimaryDataSource
        {
            get
            {
                ReportDefn definition = IsProcessingSubreport ? _originalSubreportState.HostReportDefinition : _reportDefinition;
                if (definition.DataSourcesDefn == null || definition.DataSourcesDefn.Items.Count == 0)
                    return null;
                return definition.DataSourcesDefn.Items.Values.Cast<DataSourceDefn>().FirstOrDefault();
            }
        }
        #endregion

        #region Named values, symbols and settings
        public void SetOutputLanguage(Guid languageId)
        {
            LoadOutputLanguage(languageId);
            _translationDictionary = _outputLanguage.IsDefault
                ? null
                : LocalizationManager.LoadDictionaryForReport(_reportDefinition.ReportDefinitionId, _outputLanguage.Locale);
        }

        /// <summary>
        /// The output language, with the translations given (the designer's, not yet saved)
        /// instead of those stored for the report.
        /// </summary>
        public void SetOutputLanguage(Guid languageId, TranslationDictionary translationDictionary)
        {
            LoadOutputLanguage(languageId);
            _translationDictionary = _outputLanguage.IsDefault ? null : translationDictionary;
        }

        private void LoadOutputLanguage(Guid languageId)
        {
            Language language = null;
            if (languageId != Guid.Empty && languageId != LanguageConstants.DefaultLanguageId)
            {
                IDataConnector connector = Connector.Current;
                if (connector != null)
                    language = connector.LoadLanguage(languageId);
            }
            _outputLanguage = language ?? LocalizationManager.LoadDefaultLanguage();
        }

        public void SetRuntimeIdentity(Guid? mailingInfoId, Guid outputReportId)
        {
            MailingInfoId = mailingInfoId;
            OutputReportId = outputReportId;
        }

        internal void SetNamedValue(string name, object value, bool isSchemeValue)
        {
            if (name == null)
                return;
            if (isSchemeValue)
                _schemeValues[name] = value;
            else
                _namedValues[name] = value;
        }

        internal bool TryGetNamedValue(string name, bool isSchemeValue, out object value)
        {
            value = null;
            if (name == null)
                return false;
            return isSchemeValue ? _schemeValues.TryGetValue(name, out value) : _namedValues.TryGetValue(name, out value);
        }

        internal void UpdateRuntimeSymbol(string name, RuntimeSymbol symbol)
        {
            if (!string.IsNullOrEmpty(name))
                _runtimeSymbols[name] = symbol;
        }

        public void SetupCriSettings(IEnumerable<RuntimeCriSetting> criSettings)
        {
            _criSettings = criSettings == null ? RuntimeCriSetting.EmptyCriSettingsMap : RuntimeCriSetting.SortCriSettings(criSettings);
        }

        /// <summary>
        /// Sorts the settings by the report they belong to; the main report's own are those with
        /// no subreport named.
        /// </summary>
        public void SetupReportSettings(RuntimeReportSettings reportSettings)
        {
            _reportSettingsMap = RuntimeReportSettings.SortReportSettings(reportSettings, out _sharedSettings);
            RuntimeReportSettings mainSettings;
            _reportSettings = _reportSettingsMap.TryGetSetting(string.Empty, out mainSettings) ? mainSettings : null;
        }

        internal bool TryGetSharedSettingValue(Guid sharedSettingId, out RuntimeReportSetting setting)
        {
            setting = null;
            return _sharedSettings != null && _sharedSettings.TryGetValue(sharedSettingId, out setting);
        }
        #endregion

        /// <summary>
        /// Marks the time that a header or footer is measured outside the item being laid out;
        /// the report's page number and current page are put back when it ends.
        /// </summary>
        /// <summary>
        /// Marks the time a subreport of the host definition gets its data: the report then
        /// counts as processing a subreport.
        /// </summary>
        internal IDisposable EnterSubreport(ReportDefn hostReportDefinition)
        {
            return new SubreportScope(this, hostReportDefinition);
        }

        /// <summary>
        /// Makes a row the current one of the scope that filters and lookups compare their
        /// candidate rows with (the alias current), until the result is disposed.
        /// </summary>
        internal IDisposable PushCurrentScopeRow(Row row)
        {
            _currentScopeRows.Push(row);
            return new ActionScope(() => _currentScopeRows.Pop());
        }

        /// <summary>
        /// The current row of the scope, or null outside filters and lookups.
        /// </summary>
        internal Row CurrentScopeRow
        {
            get { return _currentScopeRows.Count == 0 ? null : _currentScopeRows.Peek(); }
        }

        internal IDisposable HostState()
        {
            return new HostStateScope(this);
        }

        /// <summary>
        /// Notes a text item whose page number text is written once the numbering is known.
        /// </summary>
        internal void AddExcludedPageNumItem(ReportItem item)
        {
            if (_excludedPageNumItems == null)
                _excludedPageNumItems = new List<ReportItem>();
            if (!_excludedPageNumItems.Contains(item))
                _excludedPageNumItems.Add(item);
        }

        /// <summary>
        /// Evaluates a page number text item again for its page of the final numbering.
        /// </summary>
        internal string RunPageNum(ReportItem sourceItem, int pageNumber, int totalPageCount)
        {
            int savedPage = _pageNumber;
            int savedTotal = _totalPages;
            try
            {
                _pageNumber = pageNumber;
                _totalPages = totalPageCount;
                Textbox textbox = sourceItem as Textbox;
                return textbox == null ? string.Empty : textbox.RunText(this, null);
            }
            finally
            {
                _pageNumber = savedPage;
                _totalPages = savedTotal;
            }
        }

        /// <summary>
        /// Drops the run state that pages held back for a later render; true when done.
        /// </summary>
        internal bool PerformDeferredCleanup(List<Pages> pages)
        {
            if (pages != null)
            {
                foreach (Pages set in pages)
                    set.Dispose();
            }
            _cache = new RCache();
            return true;
        }

        private sealed class ActionScope : IDisposable
        {
            private System.Action _action;

            public ActionScope(System.Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                _action?.Invoke();
                _action = null;
            }
        }

        private sealed class SubreportScope : IDisposable
        {
            private readonly Report _report;
            private readonly SubreportState _previous;

            public SubreportScope(Report report, ReportDefn host)
            {
                _report = report;
                _previous = report._originalSubreportState;
                report._originalSubreportState = new SubreportState(host);
            }

            public void Dispose()
            {
                _report._originalSubreportState = _previous;
            }
        }

        private sealed class HostStateScope : IDisposable
        {
            private readonly Report _report;
            private readonly int _pageNumber;
            private readonly Page _currentPage;
            private bool _disposed;

            public HostStateScope(Report report)
            {
                _report = report;
                _pageNumber = report._pageNumber;
                _currentPage = report._currentPage;
                report._hostStateDepth++;
            }

            public void Dispose()
            {
                if (_disposed)
                    return;
                _disposed = true;
                _report._pageNumber = _pageNumber;
                _report._currentPage = _currentPage;
                _report._hostStateDepth--;
            }
        }

        /// <summary>
        /// What a subreport's run replaced in the report that hosts it.
        /// </summary>
        internal sealed class SubreportState
        {
            internal SubreportState(ReportDefn hostReportDefinition)
            {
                HostReportDefinition = hostReportDefinition;
            }

            internal ReportDefn HostReportDefinition { get; }
        }
    }
}
