using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;
using DesignReport = LormeNix.Reporting.DesignerModel.Layout.DesignReport;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Dialog state for creating or editing one report data source. Edits are held in fields and
    /// are written to the data source only by CommitChanges, which the OK command calls after
    /// validation passes; until then the definition keeps its prior provider and connect string.
    /// </summary>
    public class EditDataSourceViewModel : BaseViewModel<LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinition>
    {
        #region fields

        ICommand _okCommand;
        ICommand _testConnectionCommand;
        ICommand _useConnectionCommand;

        string _title;

        DesignDataSourceDefn _dataSource;
        DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// Name the data source had on entry. Validation skips the uniqueness check while the name
        /// still equals this, so an edited source does not collide with itself.
        /// </summary>
        string _originalName;
        string _generatedName;
        /// <summary>
        /// Upper-cased names of the other data sources in the report, so the generated-name check
        /// ignores case. In edit mode the source being edited is left out, so it can keep its own
        /// name.
        /// </summary>
        HashSet<string> _usedNames;

        string _selectedRegion;
        bool _isLormeNixDataProvider;
        bool _isSqlDataProvider;
        string _connectionString;

        List<ExternalConnectionInfo> _connections;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EditDataSourceViewModel"/> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="isEditState">if set to <c>true</c> [is edit state].</param>
        /// <param name="designerMainViewModel">The designer main view model.</param>
        public EditDataSourceViewModel(DesignDataSourceDefn dataSource, bool isEditState, DesignerMainViewModel designerMainViewModel)
            : base(designerMainViewModel.CurrentReportDefinition, isEditState ? EditMode.Edit : EditMode.AddNew)
        {
            // The base constructor has already run with the report definition and mode. These
            // fields must be set before the region and name logic below, which read them.
            _designerMainViewModel = designerMainViewModel;
            _dataSource = dataSource;
            _originalName = dataSource.Name;
            // Copied from the definition regardless of provider, so a region connect string such
            // as "Region=x" also seeds the SQL text box until the user changes it.
            _connectionString = dataSource.ConnectionProperties.ConnectString.Expression;
         

            if (isEditState)
            {
                _title = ReportingResourceHelper.GetResourceString("WindowTitle_EditDataSource");
            }
            else
            {
                _title = ReportingResourceHelper.GetResourceString("WindowTitle_CreateDataSource");
            }

            // Ensure the available regions are loaded, and cache for future consumers.
            Cursor currentCursor = Mouse.OverrideCursor;
            // The region lookup can take a while. The previous override cursor is saved and
            // restored rather than cleared, so an outer wait cursor survives. If
            // UpdateRegionDisplayNames throws, the cursor is not restored.
            Mouse.OverrideCursor = Cursors.Wait;
            DataProviderHelper.UpdateRegionDisplayNames();
            Mouse.OverrideCursor = currentCursor;

            // If region info is present in the datasource, use it as the initial 
            // selection.  Otherwise, preselect the first item in the LoV.
            if (_dataSource.ConnectionProperties.ConnectString.Expression.StartsWith("Region="))
            {
                // Replace removes every "Region=" occurrence, not only the prefix. The key is
                // lower-cased to match the form used when the region list is checked.
                _selectedRegion = _dataSource.ConnectionProperties.ConnectString.Expression.Replace("Region=", "");
                _selectedRegion = _selectedRegion.ToLowerInvariant();
            }
            else
            {
                // Case is likely wrong, but it's just a placeholder to ensure
                // that the combo box actually has a selected item.
                _selectedRegion = "test";
            }

            // make sure we got something that's in the list...
            if (!DataProviderHelper.IsRegionSupported(_selectedRegion))
            {
                // use the first one on the list instead...
                if (this.LormeNixRegions.Count > 0)
                {
                    // LormeNixRegions builds a new view sorted by DisplayName on each call, so
                    // item 0 is the first region alphabetically by display name, not the first one
                    // stored.
                    DataProviderHelper.DataProviderRegionMapping mapping = this.LormeNixRegions.GetItemAt(0) as DataProviderHelper.DataProviderRegionMapping;
                    _selectedRegion = mapping.RegionKey;
                }
                else
                {
                    // With no regions available the selection stays empty. Validation then reports
                    // the provider field as required when the region provider is chosen.
                    _selectedRegion = string.Empty;
                }
            }

            _usedNames = new HashSet<string>();
            foreach (DesignDataSourceDefn baseExisting in ((DesignReport)_dataSource.GetDesignReport()).DataSourceDefinitions)
            {
                // In add mode every existing name counts as taken. In edit mode only the entry
                // whose name matches the edited source is skipped, so any other source with that
                // same name would be skipped as well.
                if (Mode == EditMode.AddNew || baseExisting.Name != _dataSource.Name)
                {
                    _usedNames.Add(baseExisting.Name.ToUpperInvariant());
                }
            }

            // set the default selected tab to be appropriate for the current datasource
            if (_dataSource.ConnectionProperties.DataProvider == "SQL")
            {
                 _isSqlDataProvider = true;
            }
            else
            {
                _isLormeNixDataProvider = true;
            }

            // Only a new source gets its name overwritten here. An edited source keeps its name,
            // but _generatedName is still computed so later setter calls can tell whether the user
            // has since renamed it.
            RegenerateDataSourceName(Mode == EditMode.AddNew);
        }

        #endregion
        #region public methods properties

        /// <summary>
        /// Gets the window title.
        /// </summary>
        /// <value>The window title.</value>
        public string WindowTitle
        {

            get { return _title; }

        }

        /// <summary>
        /// Gets the designer main view model.
        /// </summary>
        /// <value>The designer main view model.</value>
        public DesignerMainViewModel DesignerMainViewModel
        {
            get { return _designerMainViewModel; }
        }

        /// <summary>
        /// Gets a view of the regions.
        /// </summary>
        /// <value>The list of LormeNix IO regions..</value>
        public ListCollectionView LormeNixRegions
        {
            get
            {
                // A fresh view over the shared RegionMappings list on every read. Sorting here
                // does not reorder the list itself, and callers that cache the view will not see
                // later sort changes.
                ListCollectionView view = new ListCollectionView(DataProviderHelper.RegionMappings);

                // sort the list by the display text...
                SortDescription sortDesc = new SortDescription("DisplayName", ListSortDirection.Ascending);
                view.SortDescriptions.Add(sortDesc);

                return view;
            }
        }
        /// <summary>
        /// Gets the Design data source.
        /// </summary>
        /// <value>The Design data source.</value>
        public DesignDataSourceDefn DesignDataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Gets or sets the selected region.
        /// </summary>
        /// <value>The selected region.</value>
        public string SelectedRegion
        {
            get { return _selectedRegion; }
            set
            {
                if (UpdateNonEntityProperty("SelectedRegion", ref _selectedRegion, value))
                {
                    // The name is replaced only while it is blank or still equals the last
                    // generated name. This keeps a name the user typed when the region changes.
                    RegenerateDataSourceName(string.IsNullOrWhiteSpace(_dataSource.Name) || _dataSource.Name == _generatedName);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is lormenix data provider].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is lormenix data provider]; otherwise, <c>false</c>.
        /// </value>
        public bool IsLormeNixDataProvider
        {
            get { return _isLormeNixDataProvider; }
            set
            {
                if (UpdateNonEntityProperty("IsLormeNixDataProvider", ref _isLormeNixDataProvider, value))
                {
                    // The two radio flags drive each other. The re-entrant set stops after one
                    // step because UpdateNonEntityProperty returns false once the value is already
                    // equal, which keeps the flags exact opposites.
                    IsSqlDataProvider = !_isLormeNixDataProvider;
                    // Runs after the paired flag has flipped, so regeneration sees the new
                    // provider. The inner setter call has already regenerated once; this second
                    // pass produces the same result.
                    RegenerateDataSourceName(string.IsNullOrWhiteSpace(_dataSource.Name) || _generatedName == _dataSource.Name);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is SQL data provider].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is SQL data provider]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSqlDataProvider
        {
            get { return _isSqlDataProvider; }
            set
            {
                if (UpdateNonEntityProperty("IsSqlDataProvider", ref _isSqlDataProvider, value))
                {
                    IsLormeNixDataProvider = !_isSqlDataProvider;
                    RegenerateDataSourceName(string.IsNullOrWhiteSpace(_dataSource.Name) || _generatedName == _dataSource.Name);
                }
            }
        }

        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        /// <value>The connection string.</value>
        public string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                if (UpdateNonEntityProperty("ConnectionString", ref _connectionString, value))
                {
                    // The generated SQL name depends on the connection string (for example
                    // "[user]"), so a new connection string can change the proposed name.
                    RegenerateDataSourceName(string.IsNullOrWhiteSpace(_dataSource.Name) || _generatedName == _dataSource.Name);
                }
            }
        }

        /// <summary>
        /// This provides a list of available connection objects
        /// that are known to be available in the local environment.
        /// </summary>
        public System.Collections.IEnumerable PresetConnections
        {
            // Built once on first read, then cached for the life of the dialog. The first entry is
            // always the default connection, whose string is the bracketed marker that
            // RegenerateDataSourceName treats as a login name.
            get
            {
                ExternalConnectionInfo connection;
                if (_connections == null)
                {
                    _connections = new List<ExternalConnectionInfo>();

                    _connections.Add(new ExternalConnectionInfo(ReportingResourceHelper.GetResourceString("DataSource_UseDefaultConnection"), "[SAPPHIRE]"));

                    try
                    {
                        // Load UDL and UDM connection files...
                        string[] udlFiles = RdlEngineConfig.FindUdlAndUdmFiles();
                        foreach (string udlFile in udlFiles)
                        {
                            if (RdlEngineConfig.TryGetConnectionInfo(udlFile, out connection))
                            {
                                _connections.Add(connection);
                            }
                        }

                        // ... and UDX files
                        foreach (DataProviderHelper.DataProviderRegionMapping regionMap in DataProviderHelper.RegionMappings)
                        {
                            // Loads a provider for every region only to ask whether it offers UDX
                            // connections. Providers that do not implement IUdxProvider add
                            // nothing.
                            IOutputDataProvider tmpProvider = DataProviderHelper.LoadDataProvider(string.Format("Region={0}", regionMap.RegionKey));
                            IUdxProvider udxProvider = tmpProvider as IUdxProvider;
                            if (udxProvider != null)
                            {
                                string udxDisplayName;
                                IDataProviderInfo dataProviderInfo = tmpProvider as IDataProviderInfo;
                                if (dataProviderInfo != null)
                                {
                                    // The display name only labels the progress message; the
                                    // connection entries are keyed by region.
                                    udxDisplayName = dataProviderInfo.DisplayName();
                                }
                                else
                                {
                                    udxDisplayName = regionMap.RegionKey;
                                }

                                // Shows progress while each provider lists its connections, and is
                                // disposed even when enumeration throws.
                                using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("UdxProvider_LoadingDefinitionsFormat"), udxDisplayName))
                                {
                                    foreach (UdxDescriptor udx in udxProvider.AvailableConnections())
                                    {
                                        _connections.Add(RdlEngineConfig.MakeConnectionInfo(regionMap.RegionKey, udx));
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return _connections;
            }
        }

        /// <summary>
        /// Gets the use connection command.
        /// </summary>
        /// <value>The use connection command.</value>
        public ICommand UseConnectionCommand
        {
            get
            {
                if (_useConnectionCommand == null)
                {
                    _useConnectionCommand = new UseConnectionCmd(this);
                }

                return _useConnectionCommand;
            }
        }

        /// <summary>
        /// Gets the test connection command.
        /// </summary>
        /// <value>
        /// The test connection command.
        /// </value>
        public ICommand TestConnectionCommand
        {
            get
            {
                if (_testConnectionCommand == null)
                {
                    _testConnectionCommand = new TestConnectionCmd(this);
                }

                return _testConnectionCommand;
            }
        }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>
        /// The ok command.
        /// </value>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }

                return _okCommand;
            }
        }



        #endregion

        #region public methods
        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override void Validate()
        {
            // Errors are rebuilt from scratch on each call, so fixed problems disappear on the
            // next OK.
            Errors.Clear();
            List<BrokenRule> validationErrors = DataSourceValidation();
            if (validationErrors != null && validationErrors.Count > 0)
            {
                Errors.AddRange(validationErrors.ToArray());
            }
        }

        /// <summary>
        /// Determines whether this instance [can close].
        /// </summary>
        /// <param name="closeResult">if set to <c>true</c> [close result].</param>
        public override bool CanClose(bool closeResult)
        {
            // Cancelling is always allowed; only an OK close goes through the base checks.
            if (!closeResult)
            {
                return true;
            }

            return base.CanClose(closeResult);
        }
        #endregion
        #region private methods

        /// <summary>
        /// Commits the changes.
        /// </summary>
        void CommitChanges()
        {
            // Only the active provider's settings are written. Inputs on the other tab are
            // discarded, and a region source is always stored in the "Region=<key>" form that the
            // constructor parses back.
            if (IsLormeNixDataProvider)
            {
                _dataSource.ConnectionProperties.DataProvider = "LormeNix";
                _dataSource.ConnectionProperties.ConnectString.Expression = "Region=" + _selectedRegion;
            }
            else
            {
                _dataSource.ConnectionProperties.DataProvider = "SQL";
                _dataSource.ConnectionProperties.ConnectString.Expression = _connectionString;
            }

            // Called after the provider and connect string change, so context types are derived
            // from the new values.
            _dataSource.RefreshSupportedContextTypes();
        }
        List<BrokenRule> DataSourceValidation()
        {
            List<BrokenRule> returnList = new List<BrokenRule>();
            // The name is edited directly on the data source, so it is read from there and not
            // from a local field.
            if (string.IsNullOrEmpty(DesignDataSource.Name))
            {
                returnList.Add(new BrokenRule(DesignerMainViewModel.CurrentReportDefinition, "Name", ReportingResourceHelper.GetResourceString("DataSource_FieldRequired")));
            }
            else if (DesignDataSource.Name != _originalName && DesignerMainViewModel.DesignReport.DataSourceDefinitions.ContainsName(DesignDataSource.Name))
            {
                returnList.Add(new BrokenRule(DesignerMainViewModel.CurrentReportDefinition, "Name", ReportingResourceHelper.GetResourceString("DataSource_NameUnique")));
            }

            if (IsSqlDataProvider)
            {
                if (string.IsNullOrEmpty(ConnectionString))
                {
                    returnList.Add(new BrokenRule(DesignerMainViewModel.CurrentReportDefinition, "ConnectionString", ReportingResourceHelper.GetResourceString("DataSource_FieldRequired")));
                }
            }
            else if (string.IsNullOrWhiteSpace(_selectedRegion))
            {
                returnList.Add(new BrokenRule(DesignerMainViewModel.CurrentReportDefinition, "DataProvider", ReportingResourceHelper.GetResourceString("DataSource_FieldRequired")));
            }

            return returnList;
        }

        /// <summary>
        /// Regenerates the name of the data source.
        /// </summary>
        /// <param name="updateDataSource">if set to <c>true</c> [update data source].</param>
        void RegenerateDataSourceName(bool updateDataSource)
        {
            if (_isSqlDataProvider)
            {
                // Windows logins are represented in the connection string with [blah]
                string windowsLoginConnection = _connectionString;
                if (!string.IsNullOrWhiteSpace(windowsLoginConnection) &&
                    windowsLoginConnection[0] == '[' &&
                    windowsLoginConnection[windowsLoginConnection.Length - 1] == ']')
                {
                    // We'll base the name off the name of the windows login; we'll chop off the leading '['
                    string userName = windowsLoginConnection.Substring(1, windowsLoginConnection.Length - 2);
                    string baseName = SymbolHelper.MakeSymbolFromDisplayName(Path.GetFileNameWithoutExtension(userName));
                    _generatedName = GenerateDataSourceName(baseName);
                }
                else
                {
                    // Unknown how to base the name off the connection string.
                    _generatedName = GenerateDataSourceName("Sql");
                }
            }
            else if (!string.IsNullOrWhiteSpace(_selectedRegion))
            {
                // Get the symbol associated with this selected region...
                string baseName = SymbolHelper.MakeSymbolFromDisplayName(DataProviderHelper.GetDataProviderName("region=" + _selectedRegion));
                _generatedName = GenerateDataSourceName(baseName);
            }
            else
            {
                // Don't know how to base the name on available settings; don't autogenerate the name.
                updateDataSource = false;
            }

            if (updateDataSource)
            {
                _dataSource.Name = _generatedName;
            }
        }

        /// <summary>
        /// Returns baseName + "Ds", or the localized default if baseName is blank, made unique
        /// against _usedNames ignoring case. For example, if "SalesDs" and "SalesDs1" are taken,
        /// the result is "SalesDs2".
        /// </summary>
        private string GenerateDataSourceName(string baseName)
        {
            // Append "Ds" to the region description...
            string initialName = null;
            if (!string.IsNullOrWhiteSpace(baseName))
            {
                initialName = baseName + "Ds";
            }
            
            if (initialName == null)
            {
                // At this point, all other options had failed to produce a name for us.  
                // Just give it a default name.
                initialName = ReportingResourceHelper.GetResourceString("DataSource_NewName");
            }

            // Iterate until we find a name that's not used by any existing/generated data sources.
            string dataSourceName = initialName;
            int postfix = 0;
            // Only names of other data sources are in _usedNames; a generated name is never added,
            // so regenerating can return the same name again.
            while (_usedNames.Contains(dataSourceName.ToUpperInvariant()))
            {
                postfix++;
                // "D" gives a plain integer with no padding, and the invariant culture keeps
                // digits stable across locales.
                dataSourceName = string.Format(CultureInfo.InvariantCulture, "{0}{1:D}", initialName, postfix);
            }

            return dataSourceName;
        }
        #endregion

        #region Nested Commands
        /// <summary>
        /// Use Connection command
        /// </summary>
        internal class UseConnectionCmd : BaseCommand<EditDataSourceViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="UseConnectionCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public UseConnectionCmd(EditDataSourceViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            public override void Execute(object parameter)
            {
                ExternalConnectionInfo connection = parameter as ExternalConnectionInfo;
                if (connection != null)
                {
                    // Goes through the property setter so the name is regenerated from the chosen
                    // connection.
                    this.ViewModel.ConnectionString = connection.ReportConnectionString;
                }
            }
        }

        /// <summary>
        /// Test Connection command
        /// </summary>
        internal class TestConnectionCmd : BaseCommand<EditDataSourceViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TestConnectionCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public TestConnectionCmd(EditDataSourceViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            public override void Execute(object parameter)
            {
                // The check runs on the UI thread; the wait cursor is the only feedback. If
                // CheckConnectionString throws, the cursor is not restored.
                Cursor cursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;

                string result;
                if (this.ViewModel.IsLormeNixDataProvider)
                {
                    // Tests what is currently typed, not the committed definition; the string is
                    // built the same way as in CommitChanges.
                    result = DesignerUtility.CheckConnectionString("LormeNix", "Region=" + this.ViewModel.SelectedRegion, true);
                }
                else
                {
                    result = DesignerUtility.CheckConnectionString(
                        "SQL",
                        this.ViewModel.ConnectionString,
                        true);
                }

                Mouse.OverrideCursor = cursor;

                // An empty result means success; any other text is the failure reason shown to the
                // user.
                if (string.IsNullOrEmpty(result))
                {
                    System.Windows.MessageBox.Show(
                       ReportingResourceHelper.GetResourceString("TestConnection_Ok"),
                       ReportingResourceHelper.GetResourceString("TestConnection_Title"),
                       System.Windows.MessageBoxButton.OK,
                       System.Windows.MessageBoxImage.Asterisk);
                }
                else
                {
                    System.Windows.MessageBox.Show(
                        string.Format(ReportingResourceHelper.GetResourceString("TestConnection_FailedFormat"), result as string),
                        ReportingResourceHelper.GetResourceString("TestConnection_Title"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Ok command
        /// </summary>
        internal class OkCmd : BaseCommand<EditDataSourceViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="OkCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public OkCmd(EditDataSourceViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When overridden in a derived class, esutes the command
            /// </summary>
            /// <param name="parameter">Command Parameter</param>
            public override void Execute(object parameter)
            {
                // Validate refills Errors, so HasErrors reflects the current input.
                this.ViewModel.Validate();

                if (!this.ViewModel.HasErrors)
                {
                    // Commit happens before close so the definition is updated by the time the
                    // dialog result is read.
                    this.ViewModel.CommitChanges();
                    this.ViewModel.Close(true);
                }
            }
        }
        #endregion
    }
}
