/*
 * Loads query results for a stored gadget setting into a table for binding, and reloads it on a
 * timer, when the gadget becomes active, or on demand. Initialize hands the gadget to an
 * initializer once, queues a background GetDataSource on the view's dispatcher and builds a
 * DispatcherTimer whose interval comes from RefreshRate. GetDataSource turns the saved filter XML
 * into SQL through MetadataParser, runs it through the query manager, converts chart date columns
 * to strings and assigns DataSourceView, which disposes the previous table first. Changes to the
 * refresh rate and to refresh-on-focus are saved at once through the UserSelectedGadget manager.
 * Close deletes the setting and disposes the gadget only when the delete reports no errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using Prism;
using Prism.Commands;

namespace LormeNix.Common.UI.Shared
{
    /// <summary>
    /// Subclasses supply View and GadgetType; View must be available before Initialize or Refresh,
    /// since both dispatch through View.Dispatcher.
    /// </summary>
    public abstract class GadgetBase : ObservableObject, IGadget, IDisposable, IActiveAware
    {
        #region Fields

        private readonly DelegateCommand _refreshCommand;
        private readonly DelegateCommand _closeCommand;

        /// <summary>
        /// Per-user gadget record that the refresh settings, the query and the persistence calls
        /// all read from.
        /// </summary>
        private UserSelectedGadget _settings;
        /// <summary>
        /// Current result table, owned by this gadget and torn down by ClearDataSource when it is
        /// replaced or the gadget is disposed.
        /// </summary>
        private DataTable _dataSource;
        private DispatcherTimer _refreshTimer;
        /// <summary>
        /// Limits initializer.Initialize to the first Initialize call; later calls only rebuild the
        /// timer and reload.
        /// </summary>
        private bool _isInitialized;
        private bool _isPreview;
        private bool _isActive;
        /// <summary>
        /// Set through RefreshNextFocus to put off a load until the gadget next becomes active.
        /// </summary>
        private bool _refreshNextFocus;
        private bool _isLoaded;
        /// <summary>
        /// Multiplier applied to the selected maximum result count; while it is null,
        /// MaxNumberOfResults returns null.
        /// </summary>
        private int? _pageOfMaxNumberOfResults;
        /// <summary>
        /// Category of allowed result limits, fetched once in the constructor; MaxNumberOfResults
        /// looks up the query's chosen item in it.
        /// </summary>
        private readonly ApplicationSelectionListCategory _maxNumberOfResultsToReturn;
        #endregion Fields

        #region Constructors

        public GadgetBase()
        {
            _closeCommand = new DelegateCommand(Close);
            // The refresh command is gated by CanRefresh, which subclasses may override; the base
            // version always allows it.
            _refreshCommand = new DelegateCommand(Refresh, CanRefresh);
            _maxNumberOfResultsToReturn =
                    ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()
                        .Get(ApplicationSelectionListCategoryType.MaximumNumberOfResultsToReturn);
        }

        #endregion Constructors

        #region Properties

        public ICommand CloseCommand => _closeCommand;

        public abstract FrameworkElement View { get; }

        public ICommand RefreshCommand => _refreshCommand;

        public UserSelectedGadget Settings
        {
            get => _settings;
            set => Set(ref _settings, value);
        }

        public DataTable DataSourceView
        {
            get => _dataSource;
            private set
            {
                // This is a reference comparison: assigning the same table does nothing, while a
                // different one, null included, clears and disposes the old table before the new
                // one is stored.
                if (_dataSource != value)
                {
                    ClearDataSource();
                    _dataSource = value;

                    // replace DBNull values of first row with 0's to make sure it doesn't start with Null category name
                    if (GadgetType == GadgetType.BarChart && _dataSource != null && _dataSource.Rows.Count > 0)
                    {
                        var row = _dataSource.Rows[0];
                        // Only row 0 is patched; null cells in later rows keep DBNull.
                        for (var j = 0; j < row.ItemArray.Length; j++)
                        {
                            if (row.ItemArray[j] == DBNull.Value)
                                _dataSource.Rows[0][j] = "0";
                        }
                    }

                    // If a bound listener throws while handling the change, the new table is
                    // dropped and a second notification announces null, so the view ends up with
                    // no data instead of the failing table.
                    try
                    {
                        OnPropertyChanged(() => DataSourceView);
                    }
                    catch
                    {
                        _dataSource = null;
                        OnPropertyChanged(() => DataSourceView);
                    }
                }
            }
        }

        public abstract GadgetType GadgetType { get; }

        public RefreshRate RefreshRate
        {
            // The gadget-level override wins; when it is null the query's rate is used, and with
            // no settings the gadget never refreshes.
            get => _settings == null ? RefreshRate.NoRefresh : _settings.RefreshRate ?? _settings.QueryModel.RefreshRate;

            set
            {
                // The check uses the effective rate, fallback included, so assigning a value equal
                // to the inherited one stores nothing; other writes are saved at once and, once a
                // timer exists, change its interval.
                if (_settings != null && RefreshRate != value)
                {
                    _settings.RefreshRate = value;
                    ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().Update(_settings);

                    if (_refreshTimer != null)
                        SetInterval(value);
                }
            }
        }

        public bool RefreshOnFocus
        {
            // Same fallback order as RefreshRate: the gadget value, then the query value, then
            // false.
            get => _settings == null ? false : _settings.RefreshOnFocus ?? _settings.QueryModel?.RefreshOnFocus ?? false;
            set
            {
                if (_settings != null && RefreshOnFocus != value)
                {
                    _settings.RefreshOnFocus = value;
                    ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().Update(_settings);
                }
            }
        }

        public bool IsPreview
        {
            get => _isPreview;
            set => Set(ref _isPreview, value);
        }

        public virtual bool IsActive
        {
            get => _isActive;
            set
            {
                // Set returns true only on a real change, so assigning the same value again
                // neither refreshes nor raises IsActiveChanged.
                if (Set(ref _isActive, value))
                {
                    if (_isActive)
                    {
                        // Focus triggers a load when RefreshOnFocus is set or a
                        // refresh was deferred; the deferred flag is cleared after queuing it.
                        // This reads the gadget value with the query fallback.
                        if (RefreshOnFocus || _refreshNextFocus)
                        {
                            Refresh();
                            _refreshNextFocus = false;
                        }
                    }

                    // The event starts with an empty delegate, so it can be raised here without a
                    // null check.
                    IsActiveChanged(this, EventArgs.Empty);
                }
            }
        }

        public virtual bool IsEditable
        {
            get { return false; }
        }

        public event EventHandler IsActiveChanged = delegate { };

        public bool RefreshNextFocus
        {
            get => _refreshNextFocus;
            set => Set(ref _refreshNextFocus, value);
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set => Set(ref _isLoaded, value);
        }

        public int? MaxNumberOfResults
        {
            get
            {
                // Gives a limit only when the query names a result-count item, a page is set and
                // that id is among the category's active items; the "is var" pattern only binds
                // the lookup result so the next clause can test it for null.
                if (_settings?.QueryModel.NumberOfResultsSelectionListId != null
                    && PageOfMaxNumberOfResults.HasValue
                    && _maxNumberOfResultsToReturn.ActiveApplicationSelectionListItems
                       .FirstOrDefault(i => i.Id == _settings.QueryModel.NumberOfResultsSelectionListId) is var
                       maxNumberOfResultsSelection
                    && maxNumberOfResultsSelection != null)
                {
                    // The item's Value is text, and a non-numeric value yields null. For example,
                    // Value "25" with page 3 gives 25 * 3 = 75; the decimal is cast to int before
                    // multiplying, so "12.9" counts as 12.
                    if (decimal.TryParse(maxNumberOfResultsSelection.Value, out decimal max))
                    {
                        return (int)max * PageOfMaxNumberOfResults;
                    }
                }

                return null;
            }
        }

        public int? PageOfMaxNumberOfResults
        {
            get => _pageOfMaxNumberOfResults;
            set => Set(ref _pageOfMaxNumberOfResults, value);
        }

        #endregion Properties

        #region Methods

        public void Initialize(IGadgetInitializer initializer)
        {
            if (initializer == null)
                throw new ArgumentNullException("initializer");

            if (!_isInitialized)
            {
                initializer.Initialize(this);
                _isInitialized = true;
            }
            else if (_refreshTimer != null)
            {
                // On re-initialization the old timer is detached and stopped before a new one
                // replaces it, so its ticks no longer reach Timer_Tick.
                _refreshTimer.Tick -= Timer_Tick;
                _refreshTimer.Stop();
            }

            // The load is queued at Background priority on the view's dispatcher instead of
            // running inline, so Initialize returns before the query runs.
            View.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { GetDataSource(); }));

            _refreshTimer = new DispatcherTimer();
            _refreshTimer.Tick += Timer_Tick;

            // SetInterval enables the new timer only for a nonzero rate.
            SetInterval(RefreshRate);
        }

        /// <summary>
        /// Refresh only queues the work; the new table arrives later through DataSourceView.
        /// </summary>
        public void Refresh()
        { View.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { GetDataSource(); })); }

        public virtual void Save()
        {
            ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().Update(_settings);
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable

        public void ResetRefreshRatesToDefault()
        {
            if (_settings != null)
            {
                // Nulling both gadget overrides makes the RefreshRate and RefreshOnFocus getters
                // fall back to the query's values.
                _settings.RefreshOnFocus = null;
                _settings.RefreshRate = null;
                ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().Update(_settings);
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            //Determine if this app is in the foreground with the correct window active
            if (Settings.QueryModel.GadgetModel.IsInForeground)
                Refresh();
        }

        private void SetInterval(RefreshRate rate)
        {
            // The enum's numeric value is read as minutes, so a value of 5 gives a five-minute
            // interval, and 0 turns the timer off.
            _refreshTimer.Interval = TimeSpan.FromMinutes((int)rate);
            _refreshTimer.IsEnabled = (int)rate != 0;
        }

        protected virtual bool CanRefresh() { return true; }

        protected virtual void Close()
        {
            // Delete returns a collection of errors; a non-empty result is shown and the gadget
            // stays alive, otherwise the gadget is disposed.
            var result = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>().Delete(_settings);

            if (result != null && result.Count > 0)
                MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_DeletingData, result);
            else
                Dispose();
        }

        /// <summary>
        /// Helper for chart case.
        /// Datetime fields in charts must be converted to string format prior to returning
        /// since they are not supported natively.
        /// </summary>
        private void ProcessDateTimeFieldsInChart(ref DataTable table, IList<BusinessPropertyMetadata> properties)
        {
            // Properties are matched to columns by position, so properties[i] must describe
            // table.Columns[i]; the column types are changed on a clone.
            var dateTimeFieldIndices = new List<int>();
            var cloned = table.Clone();

            for (int i = 0; i < properties.Count; i++)
            {
                var field = properties[i];
                if (field.DataType == typeof(DateTime) && !field.IsTime)
                {
                    //  need to reset data type for clossened table before import
                    cloned.Columns[i].DataType = typeof(string);
                    dateTimeFieldIndices.Add(i);
                }
            }

            // With no date columns the caller keeps the original table unchanged.
            if (dateTimeFieldIndices.Count == 0)
                return;

            int rowIndex = 0;
            foreach (DataRow row in table.Rows)
            {
                cloned.ImportRow(row);
                // ImportRow copies the row, then each date column is overwritten with the short
                // date string (format "d", current culture); values that are not DateTime, such as
                // DBNull, become null.
                dateTimeFieldIndices.ForEach(i =>
                {
                    var clonedRow = cloned.Rows[rowIndex];
                    clonedRow[i] = row[i] is DateTime dateData ? dateData.ToString("d") : null;
                });
                rowIndex++;
            }
            // Because table is passed by ref, the caller's variable now points at the string-typed
            // clone.
            table = cloned;
        }

        ///<summary>
        /// 1)Read the filterxml from the UserSelectedGadget object 
        /// For puposes of this method, grab the containers left side properties
        /// which are the chart's selected series fields.
        /// 2)Generate a SQL query based off of that
        /// 3)Execute that query
        /// 4)Create new table with a new datacolumn.
        /// 
        /// </summary>
        protected virtual IList<BusinessPropertyMetadata> GetDataSource()
        {
            try
            {
                // A query with no Content clears the view, and the method returns null.
                if (_settings.QueryModel.Content != null)
                {
                    // Column charts and maps request the container query format; only column
                    // charts apply the result limit.
                    bool isContainerFormat = GadgetType == GadgetType.ColumnChart ||
                                             GadgetType == GadgetType.Map;

                    var maxNumberOfResultsToReturn = GadgetType == GadgetType.ColumnChart ? MaxNumberOfResults : null;
                    // Bar and pie charts get this flag passed to the parser and have their date
                    // columns converted after the query runs.
                    bool isAdvancedGadget = this.GadgetType == GadgetType.BarChart ||
                                            this.GadgetType == GadgetType.PieChart;

                    // AlternateContent is used instead of Content when it holds non-whitespace
                    // text; IsEditable is passed twice, once inverted and once as-is.
                    var queryString = MetadataParser.ParseXML(
                        !string.IsNullOrWhiteSpace(_settings.QueryModel.AlternateContent)
                            ? _settings.QueryModel.AlternateContent
                            : _settings.QueryModel.Content, _settings.QueryModel.BusinessObjectMetadata, true,
                        out ParseXmlOutParameters dataTableOutProperties, !IsEditable, _settings.FilterContent,
                        IsEditable, isContainerFormat, _settings.QueryModel.IncludeHistory, false,
                        maxNumberOfResultsToReturn, isAdvancedGadget);

                    //If sql string does not make it all the way to the front end, the below code snippet will provide extra information for debugging
                    queryString = $"--******************* Gadget Name: {_settings.QueryModel.Name} *******************\n"
                                  + queryString;

                    if (dataTableOutProperties is null)
                        throw new Exception(Common.Resources.Resource.InvalidOutput);

                    var dataView = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(queryString, dataTableOutProperties);

                    //we need to turn datetime typed fields to varchars before returning
                    //this must be done because charts dont natively support datetime type
                    if (isAdvancedGadget)
                    {
                        ProcessDateTimeFieldsInChart(ref dataView, dataTableOutProperties.SelectedProperties);
                    }

                    // Assigning through the property disposes the previous table and notifies
                    // bindings.
                    DataSourceView = dataView;

                    return dataTableOutProperties.SelectedProperties;
                }
                else
                {
                    DataSourceView = null;

                }
            }
            catch
            {
                // Any failure while parsing, running or converting is swallowed and leaves
                // DataSourceView as it was.
                return null;
            }

            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is disabled and unhooked so no further ticks reach a disposed gadget,
                // and nulling it keeps later RefreshRate changes from touching it.
                if (_refreshTimer != null)
                {
                    _refreshTimer.IsEnabled = false;
                    _refreshTimer.Tick -= Timer_Tick;
                    _refreshTimer.Stop();
                    _refreshTimer = null;
                }

                ClearDataSource();
            }
        }

        private void ClearDataSource()
        {
            if (_dataSource != null)
            {
                // Constraints, rows, each column's entry under
                // DataColumnPropertyInfo.ExtendedPropertyKey and the columns themselves are
                // cleared before the table is disposed.
                _dataSource.Constraints.Clear();
                _dataSource.Clear();

                foreach (DataColumn column in _dataSource.Columns)
                {
                    column.ExtendedProperties[DataColumnPropertyInfo.ExtendedPropertyKey] = null;
                    column.Dispose();
                }

                _dataSource.Columns.Clear();
                _dataSource.Dispose();
                _dataSource = null;
            }
        }

        #endregion Methods
    }
}
