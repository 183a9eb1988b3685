/*
 * Backs the dialog that creates or edits one report data set. It holds the SQL text or the chosen
 * provider command, the query parameters, the result fields, the filters and the precalculated
 * values, and writes them into the DesignDataSetDefn through CommitChanges when OK passes
 * validation. Field refreshes and the row key editor also write into that same definition. The
 * constructor loads the LormeNix command list, builds the parameter descriptors, then asks the
 * provider for the query's columns to rebuild the field list. Edits set _isSchemaModified, and
 * fields are fetched again lazily on a tab change, on Refresh or on OK. Setting a category clears
 * the selected command, so callers set the category before the command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Designer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class EditDataSetViewModel : BaseViewModel<LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportDefinition>
    {
		#region Fields/Associated

		/// <summary>
		/// Matches the table after a FROM that has whitespace before it. Group 1 is an optional
		/// schema prefix with its dot, group 2 is that prefix, group 3 is the table name (plain, or
		/// bracketed with any characters except newline and ']'), and group 4 is the following
		/// space, comma or end. With group 0 that makes five groups, which GenerateDataSetName
		/// checks. For 'select * from dbo.Orders where x', group 3 is 'Orders'.
		/// </summary>
		private const string _sqlTableIdentifierRegex = @"(?<=\sfrom\s+)(([_#\w][_#\w@$]*|\[[^\r\n\]]+\])\.)?([_#\w][_#\w@$]*|\[[^\r\n\]]+\])(\s|,|$)";

        private readonly DesignerMainViewModel _designerMainViewModel;
        private readonly FiltersViewModel _filterModel;
        private readonly PrecalculatedValuesViewModel _precalcValuesViewModel;

        /// <summary>
        /// Set once in the constructor when the parent data source's provider is 'LormeNix'. It
        /// switches naming from SQL table names to command names and enables the command and
        /// category lists.
        /// </summary>
        private bool _isLormeNixDataSet;
        /// <summary>
        /// Comes from DesignerUtility.CanConfigureResultSets. It gates both the extra configurable
        /// category names and the custom result set command.
        /// </summary>
        private bool _supportsConfigurableCategories;

        private string _windowTitle;
        /// <summary>
        /// The name when the dialog opened. Validation and the used-name set both leave it out, so
        /// a data set in edit mode can keep its own name.
        /// </summary>
        private string _originalName;
        /// <summary>
        /// The last automatic name. RegenerateDataSetName compares the current name against it to
        /// tell whether the user has typed a name of their own.
        /// </summary>
        private string _generatedName;
        /// <summary>
        /// Upper-cased names of the report's other data sets, so the clash check in
        /// GenerateDataSetName ignores case.
        /// </summary>
        private HashSet<string> _usedNames;

        private DesignDataSetDefn _designDataSet;
        private DesignDataSourceDefn _dataSourceParent;

        /// <summary>
        /// The view wraps _availableCommands, sorts by DisplayName and filters by the selected
        /// category. It has to be refreshed after the list is changed in place, because a plain
        /// List raises no change notifications.
        /// </summary>
        private ListCollectionView _commandsLormeNixDataProvider;
        private List<DataCommandDescriptor> _availableCommands;

        private string _selectedCategory;
        private ListCollectionView _queryColumns;
        private string _commandText;
        /// <summary>
        /// Set by the CommandText setter and cleared by UpdateFields. While it is set,
        /// UpdateDataSetDefinition fetches the columns again before writing the fields.
        /// </summary>
        private bool _isCommandTextChanged;

        private DesignQueryParameterDescriptor _selectedParameter;
        private ListCollectionView _queryParametersView;

        /// <summary>
        /// _availableCategories backs the _categories view and is rebuilt in place by
        /// PopulateCommandsLormeNixDataProvider.
        /// </summary>
        private List<string> _availableCategories;
        private ListCollectionView _categories;
        /// <summary>
        /// Categories the provider lets the user configure. A null or empty list makes
        /// CanConfigureCustomResultSets accept any selected category.
        /// </summary>
        private List<string> _configurableCategories;

        private DataCommandDescriptor _selectedCommand;
        /// <summary>
        /// One descriptor per parameter shown in the grid. Each descriptor's value has
        /// OnQueryParameterPropertyChanged attached for as long as it is in the list.
        /// </summary>
        private ObservableCollection<DesignQueryParameterDescriptor> _queryParameters;
        private bool _isCommandDescriptionSupported;
        private bool _isFieldsOrderAlphabetical;
        /// <summary>
        /// Records that the command, its parameters or an edited expression changed since the
        /// fields were last fetched. UpdateFields clears it.
        /// </summary>
        private bool _isSchemaModified;
        private bool _autoGenerateQueryReportParameter;
        /// <summary>
        /// Loaded the first time CreateAdapterParameter needs it, then reused. It maps a data
        /// source name to that source's standard selection lists.
        /// </summary>
        private Dictionary<string, List<IExternalSelectionList>> _standardSelectionListsMap;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EditDataSetViewModel"/> class.
        /// </summary>
        public EditDataSetViewModel(DesignDataSetDefn designDataSet, bool isEditMode, DesignDataSourceDefn dataSourceParent, DesignerMainViewModel designerMainViewModel)
            : base(designerMainViewModel.CurrentReportDefinition, isEditMode ? EditMode.Edit : EditMode.AddNew)
        {
            // Edits are written back into this same DesignDataSetDefn instance that the caller
            // passed in.
            this._designDataSet = designDataSet;
            this._dataSourceParent = dataSourceParent;
            this._originalName = this._designDataSet.Name;
            this._designerMainViewModel = designerMainViewModel;
            // The stored command text is also the command name that is matched, ignoring case,
            // when the LormeNix command list is loaded below.
            this._commandText = this._designDataSet.Query.CommandText.Expression;

            this._availableCategories = new List<string>();
            this._configurableCategories = new List<string>();
            this._categories = new ListCollectionView(this._availableCategories);
            this._availableCommands = new List<DataCommandDescriptor>();
            this._commandsLormeNixDataProvider = new ListCollectionView(this._availableCommands);
            // Commands are listed by DisplayName, and IsDataCommandSelectable hides those outside
            // _selectedCategory.
            this._commandsLormeNixDataProvider.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            this._commandsLormeNixDataProvider.Filter = IsDataCommandSelectable;

            // Both options are read from the shared designer settings. Their setters write them
            // back, so a change carries over to later dialogs.
            this._isFieldsOrderAlphabetical = ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically;
            this._autoGenerateQueryReportParameter = ReportDesignerSettings.Instance.AutoGenerateQueryReportParameter;

            this.OkCommand = new DelegateCommand(this.ProcessOkCommand);
            this.SqlCommand = new DelegateCommand(this.ShowSqlHelper);
            this.RefreshCommand = new DelegateCommand(this.RefreshFields);
            // Add and Delete have can-execute checks: adding needs command text, and deleting
            // needs a selected parameter.
            this.AddParameterCommand = new DelegateCommand(this.AddQueryParameter, this.CanAddQueryParameter);
            this.DeleteParameterCommand = new DelegateCommand(this.DeleteQueryParameter, this.CanDeleteQueryParameter);
            this.EditExpressionCommand = new DelegateCommand(this.EditExpression);
            this.TabSelectionChangedCommand = new DelegateCommand(this.ProcessTabSelectionChanged);
            this.RowKeyExpressionCommand = new DelegateCommand(this.RowKeyExpression);
            this.ConfigureCustomResultSetsCommand = new DelegateCommand(this.ConfigureCustomResultSets, this.CanConfigureCustomResultSets);
            this.OpenParametersDialogCommand = new DelegateCommand(this.OpenParametersDialog);
            this.FindResultSetCommand = new DelegateCommand(this.FindResultSet);

            if (isEditMode)
            {
                this._windowTitle = ReportingResourceHelper.GetResourceString("WindowTitle_EditDataSet");
            }
            else
            {
                this._windowTitle = ReportingResourceHelper.GetResourceString("WindowTitle_CreateDataSet");
                // A new data set is bound to the parent data source here. In edit mode the query
                // keeps the data source it already has.
                this._designDataSet.Query.DataSourceName = this._dataSourceParent.Name;
                this._designDataSet.Query.DataSourceDefn = this._dataSourceParent;
            }

            this._usedNames = new HashSet<string>();

            // Every other data set name in the report is recorded upper-cased. In edit mode the
            // data set's own original name is skipped, so keeping it is no clash; in add mode
            // nothing is skipped.
            foreach (DesignDataSetDefn dataSet in designDataSet.GetDesignReport().DataSetDefinitions)
            {
                if (!isEditMode || dataSet.Name != this._originalName)
                {
                    this._usedNames.Add(dataSet.Name.ToUpperInvariant());
                }
            }

            this._queryParameters = new ObservableCollection<DesignQueryParameterDescriptor>();
            // Only the 'LormeNix' provider gets the command and category lists. Other providers
            // work from free SQL text.
            if (this._dataSourceParent.ConnectionProperties.DataProvider == "LormeNix")
            {
                this._isLormeNixDataSet = true;

                this._supportsConfigurableCategories = DesignerUtility.CanConfigureResultSets(this._dataSourceParent);

                // Loads commands and categories and selects the command whose name matches the
                // stored command text. It sets _selectedCommand and _selectedCategory directly, so
                // the clearing logic in the SelectedCategory setter does not run.
                this.PopulateCommandsLormeNixDataProvider(this._dataSourceParent, this._commandText);
            }

            // Wraps the data set's precalculated values. Its CommitChanges runs whenever the
            // fields are rewritten into the data set.
            this._precalcValuesViewModel = new PrecalculatedValuesViewModel(this._designDataSet.PrecalculatedValues, isEditMode);

            // A new data set always takes the generated name. An existing one only records the
            // generated name, so that a later command change can tell whether the name was still
            // the automatic one.
            if (isEditMode == false)
            {
                this.RegenerateDataSetName(true);
            }
            else
            {
                this.GenerateDataSetName();
            }

            // Reads _selectedCommand, so it has to follow PopulateCommandsLormeNixDataProvider. It
            // also has to precede RefreshFields, which builds its parameter collection from
            // _queryParameters.
            this.PopulateSelectedQueryParameters(this._designDataSet.Query.QueryParameters);

            // When fields already exist, the provider is queried once here to recover each field's
            // description, display name and, where needed, its type. This may prompt the user for
            // parameter values and warn about execution time.
            List<QueryColumn> queryColumns = new List<QueryColumn>();
            List<QueryColumn> updatedQueryColumns = null;
            if ((this._designDataSet.Fields != null) && (this._designDataSet.Fields.Count > 0))
            {
                updatedQueryColumns = this.RefreshFields();
            }

            // Each stored field becomes a QueryColumn carrying its field name and data field. Its
            // type comes from TypeNameText, or is object when the type code is Empty.
            foreach (DesignField dataSetColumn in this._designDataSet.Fields.Values)
            {
                Type type;

                // data type
                if (dataSetColumn.Type == TypeCode.Empty)
                {
                    // unknown
                    type = typeof(object);
                }
                else
                {
                    // Type.GetType returns null for a name it cannot resolve. The matching
                    // refreshed column's type then stands in.
                    type = Type.GetType(dataSetColumn.TypeNameText);
                }
                
                // description and original display name
                string description = String.Empty;
                string originalDisplayName = String.Empty;
                if (updatedQueryColumns != null)
                {
                    foreach (QueryColumn queryColumn in updatedQueryColumns)
                    {
                        // Fields are matched to refreshed columns by exact data field name, and
                        // the first match is used.
                        if (queryColumn.QueryColumnName == dataSetColumn.DataField)
                        {
                            originalDisplayName = queryColumn.OriginalDisplayName;
                            description = queryColumn.Description;
                            if (type == null && queryColumn.Type != null)
                            {
                                type = queryColumn.Type;
                            }
                            break;
                        }
                    }
                }

                queryColumns.Add(new QueryColumn(dataSetColumn.Name, dataSetColumn.DataField, type, description, originalDisplayName));
            }

            this.QueryColumns = new ListCollectionView(queryColumns);
            this.QueryColumns.MoveCurrentToFirst();

            // The filter view model works on the data set's own Filters collection.
            this._filterModel = new FiltersViewModel(this._designDataSet, this._designDataSet.Filters, true);
            this._filterModel.UseExternalFiltering = this._designDataSet.UsesExternalFiltering;

            // With no provider command, external filtering support follows the saved flag. With a
            // command it follows the command's own support, and filter values are checked against
            // the provider through DoExternalFilterValidation.
            if (this._selectedCommand == null)
            {
				this._filterModel.SupportsExternalFiltering = this._designDataSet.UsesExternalFiltering;
            }
            else
            {
                this._filterModel.SupportsExternalFiltering = this._selectedCommand.SupportsExternalFiltering;
                this._filterModel.ExternalFilterValidation = DoExternalFilterValidation;
            }



            // ensure that all the query parameters are in sync with the data provider - if not warn the user
            var dataSetQueryParams = this._designDataSet.Query.QueryParameters;

            // A saved parameter whose name the selected command does not declare will not survive.
            // With a non-empty declared list it was already left out of the grid above, and with
            // an empty list the parameters section is disabled and nothing is saved. One message
            // is shown, on the first such name found. No check runs when the command's Parameters
            // is null.
            if (dataSetQueryParams != null && dataSetQueryParams.Count > 0 && this._selectedCommand != null)
            {
                // there are parameters in the model, so need to check that they are all still supported by data provider
                bool queryParamsDeleted = false;

                if (this._selectedCommand.Parameters != null)
                {
                    foreach (DesignQueryParameter queryParameter in dataSetQueryParams)
                    {
                        bool isPresentInDataProvider = false;

                        foreach (QueryParameterDescriptor providerQueryParameter in this._selectedCommand.Parameters)
                        {
                            if (queryParameter.Name == providerQueryParameter.Name)
                            {
                                isPresentInDataProvider = true;
                                break;
                            }
                        }

                        if (isPresentInDataProvider == false)
                        {
                            queryParamsDeleted = true;
                            break;
                        }
                    }
                }

                if (queryParamsDeleted)
                {
                    // then show a message to the user
                    MessageBox.Show(ReportingResourceHelper.GetResourceString("QueryParameters_ParametersDeleted_Message"), 
                                    ReportingResourceHelper.GetResourceString("QueryParameters_ParametersDeleted_MessageTitle"));
                }
            }
        }

        #endregion

        #region Public Properties

        public string WindowTitle
        {
            get { return this._windowTitle; }
        }

        /// <summary>Gets the parent (associated) data source definition.</summary>
        /// <value>The parent data source definition.</value>
        public DesignDataSourceDefn DataSourceParent
        {
            get { return this._dataSourceParent; }
        }

        public DesignDataSetDefn DesignDataSet
        {
            get { return this._designDataSet; }
        }

        /// <summary>Gets a value indicating whether this data set has a LormeNix data provider.</summary>
        /// <value><c>True</c> if this data set has a LormeNix data provider; otherwise, <c>False</c>.</value>
        public bool IsLormeNixDataSet
        {
            get { return this._isLormeNixDataSet; }
        }

        /// <summary>Gets the LormeNix data provider commands available for the data source.</summary>
        /// <value>A collection of LormeNix data provider command.</value>
        public ListCollectionView LormeNixDataProviderCommands
        {
            get { return this._commandsLormeNixDataProvider; }
        }

        public ListCollectionView AvailableCategories
        {
            get { return this._categories; }
        }

        /// <summary>Gets or sets the data set query command text.</summary>
        /// <value>The data set query command.</value>
        public string CommandText
        {
            get { return this._commandText; }
            // A change marks the text as changed for UpdateDataSetDefinition. For SQL data sets it
            // also regenerates the name from the new table; LormeNix names follow SelectedCommand
            // instead.
            set
            {
                if (this._commandText != value)
                {
                    this._commandText = value;
                    this.IsCommandTextChanged = true;
                    this.OnPropertyChanged("CommandText");

                    if (!this._isLormeNixDataSet)
                    {
                        this.RegenerateDataSetName(false);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected data command.
        /// </summary>
        /// <value>The selected data command.</value>
        public DataCommandDescriptor SelectedCommand
        {
            get { return this._selectedCommand; }
            // Selecting a command writes its Name straight into _commandText, so
            // IsCommandTextChanged is not set; SetSchemaModified tracks the change instead. The
            // parameter grid is rebuilt from the data set's saved query parameters against the new
            // command. A null command empties the text and turns off external filtering.
            set
            {
                if (this._selectedCommand != value)
                {
                    this._selectedCommand = value;

                    if (this._selectedCommand != null)
                    {
                        this._commandText = this._selectedCommand.Name;
                        this._filterModel.SupportsExternalFiltering = this._selectedCommand.SupportsExternalFiltering;
                    }
                    else
                    {
                        this._commandText = String.Empty;
                        this._filterModel.SupportsExternalFiltering = false;
                    }

                    if (this._isLormeNixDataSet)
                    {
                        this.RegenerateDataSetName(false);
                    }


                    this.PopulateSelectedQueryParameters(this._designDataSet.Query.QueryParameters);
                    this.SetSchemaModified();

                    this.OnPropertyChanged("IsQueryParametersEnabled");
                    this.OnPropertyChanged("SelectedCommand");
                    this.OnPropertyChanged("AreQueryParametersDiscoverable");
                }
            }
        }


        /// <summary>
        /// Gets or sets the query columns.
        /// </summary>
        /// <value>The query columns.</value>
        public ListCollectionView QueryColumns
        {
            // Each read reapplies the ordering. With IsFieldsOrderAlphabetical set the view sorts
            // by FullDisplayName; otherwise the sort is cleared and the columns keep the
            // provider's order.
            get
            {
                if (_queryColumns != null)
                {
                    if (_isFieldsOrderAlphabetical)
                    {
                        _queryColumns.SortDescriptions.Add(new SortDescription("FullDisplayName", ListSortDirection.Ascending));
                    }
                    else
                    {
                        _queryColumns.SortDescriptions.Clear();
                    }
                }

                return this._queryColumns;
            }
            set
            {
                if (this._queryColumns != value)
                {
                    this._queryColumns = value;
                    this.OnPropertyChanged("QueryColumns");
                }
            }
        }

        /// <summary>Gets a value indicating whether the command text has been changed by the user.</summary>
        /// <value><c>True</c> if the user has changed the command text; <c>False</c> if not.</value>
        public bool IsCommandTextChanged
        {
            get { return this._isCommandTextChanged; }
            set { this._isCommandTextChanged = value; }
        }

        /// <summary>Gets or sets the currently selected query parameter.</summary>
        /// <value>
        /// The query parameter descriptor of the currently selected query parmeter.
        /// </value>
        public DesignQueryParameterDescriptor SelectedParameter
        {
            get { return this._selectedParameter; }
            set
            {
                if (this._selectedParameter != value)
                {
                    this._selectedParameter = value;
                    this.OnPropertyChanged("SelectedParameter");
                    this.OnPropertyChanged("SelectedParameterDescription");
                }
            }
        }

        public FiltersViewModel FilterModel
        {
            get
            {
                return _filterModel;
            }
        }

        public PrecalculatedValuesViewModel PrecalcValuesViewModel
        {
            get { return this._precalcValuesViewModel; }
        }

        public string SelectedCategory
        {
            get { return this._selectedCategory; }
            set
            {
                if (this._selectedCategory != value)
                {
                    this._selectedCategory = value;

                    this.RefreshAvailableCommands();

                    this.OnPropertyChanged("SelectedCategory");
                }
            }
        }

        /// <summary>Gets a value indicating whether query parameters are discoverable for the selected command, that is if missing query parameters will be discovered when executing the command.</summary>
        /// <value><c>True</c> if query parameters are discoverable for the selected command; <c>False</c> if not.</value>
        public bool AreQueryParametersDiscoverable
        {
            get { return this._selectedCommand != null && this._selectedCommand.Parameters != null && this._selectedCommand.Parameters.Count > 0; }
        }

        /// <summary>Gets or sets the list of query parameters.</summary>
        /// <value>The query parameter collection.</value>
        public ObservableCollection<DesignQueryParameterDescriptor> QueryParameters
        {
            get { return this._queryParameters; }
            set
            {
                if (this._queryParameters != value)
                {
                    this._queryParameters = value;
                    this.OnPropertyChanged("QueryParameters");
                }
            }
        }

        public ListCollectionView QueryParametersView
        {
            get
            {
                return this._queryParametersView;
            }
        }

        /// <summary>
        /// A null Parameters list means the command does not declare its parameters, so the section
        /// stays enabled. Only an explicitly empty list disables it, and UpdateDataSetDefinition
        /// then saves no parameters.
        /// </summary>
        public bool IsQueryParametersEnabled
        {
            get
            {
                // disable the query parameters section if selected command has been defined as having no query parameters
                if (this._selectedCommand != null && this._selectedCommand.Parameters != null && this._selectedCommand.Parameters.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        public string SelectedParameterDescription
        {
            // The description comes from the selected command's descriptor of the same name. Free
            // SQL parameters and unmatched names give an empty string.
            get
            {
                if (this._selectedParameter != null)
                {
                    QueryParameterDescriptor parameterDescriptor = this.FindParameterDescriptor(this._selectedParameter.QueryParameter.Name);

                    if (parameterDescriptor != null)
                    {
                        return parameterDescriptor.Description;
                    }
                }

                return String.Empty;
            }
        }

        /// <summary>Gets a value indicating whether a data command description is supported</summary>
        /// <value><c>True</c> if a data command description is supported; <c>False</c> if not.</value>
        public bool IsCommandDescriptionSupported
        {
            get { return this._isCommandDescriptionSupported; }
        }

        public bool IsFieldsOrderAlphabetical
        {
            get { return this._isFieldsOrderAlphabetical; }
            set 
            {
                // Persists the choice to the designer settings and raises QueryColumns, so the
                // bound view reads the getter again and picks up the new ordering.
                if (this._isFieldsOrderAlphabetical != value)
                {
                    this._isFieldsOrderAlphabetical = value;
                    ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically = this._isFieldsOrderAlphabetical;
                    this.OnPropertyChanged("IsFieldsOrderAlphabetical");
                    this.OnPropertyChanged("QueryColumns");
                }
            }
        }

        public DesignExpression RowKey
        {
            // Read straight from the data set. RowKeyExpression hands this object to the
            // expression editor and raises this property name on OK.
            get { return this._designDataSet.RowKey; }
        }

        public bool AutoGenerateQueryReportParameter
        {
            get { return this._autoGenerateQueryReportParameter; }
            set
            {
                // Persisted in the same way as the field order. OpenParametersDialog reads it to
                // decide whether an unset query parameter gets a new report parameter.
                if (this._autoGenerateQueryReportParameter != value)
                {
                    this._autoGenerateQueryReportParameter = value;
                    ReportDesignerSettings.Instance.AutoGenerateQueryReportParameter = value;
                    this.OnPropertyChanged("AutoGenerateQueryReportParameter");
                }
            }
        }

        #endregion

        #region Public Commands

        public ICommand OkCommand { get; private set; }

        public ICommand SqlCommand { get; private set; }

        public ICommand ConfigureCustomResultSetsCommand { get; private set; }

        public ICommand RefreshCommand { get; private set; }

        public ICommand AddParameterCommand { get; private set; }

        public ICommand DeleteParameterCommand { get; private set; }

        public ICommand EditExpressionCommand { get; private set; }

        public ICommand TabSelectionChangedCommand { get; private set; }

        public ICommand RowKeyExpressionCommand { get; private set; }

        public ICommand OpenParametersDialogCommand { get; private set; }

        public ICommand FindResultSetCommand { get; private set; }

        #endregion

        #region IValidateableObject Members

        public override void Validate()
        {
            // Errors is cleared before DataSetValidation runs, because that method adds the RowKey
            // error straight into Errors as well as returning its list.
            this.Errors.Clear();

            List<BrokenRule> brokenRules = this.DataSetValidation();
            if (brokenRules != null && brokenRules.Count > 0)
            {
                this.Errors.AddRange(brokenRules.ToArray());
            }
        }

        #endregion

        #region BaseDialogModel Members

        /// <summary>
        /// Called when the attached window is about to be closed, by Windows or programatically.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default implementation always returns <c>True</c>.  Subclasses can override it to
        /// perform various operations, including displaying prompts to the user as appropriate.
        /// </para>
        /// </remarks>
        /// <param name="closeResult">
        /// <para>
        /// True if dialog is being closed by the OK button, or false if dialog is being closed by Cancel button..
        /// </para>
        /// </param>
        /// <returns>
        /// <para><c>True</c> if it is OK to close the dialog, <c>False</c> if not.</para>
        /// </returns>
        public override bool CanClose(bool closeResult)
        {
            if (closeResult == false)
            {
                // not doing OK - no questions asked - just close
                return true;
            }

            // process other model's CanClose methods
            return base.CanClose(closeResult);
        }

        #endregion

        #region Private Methods

        private void PopulateCommandsLormeNixDataProvider(DesignDataSourceDefn dataSourceParent, string selectedCommand)
        {
            // A non-empty list means this is a reload, such as after custom result sets are
            // configured, so the schema is marked modified at the end. The first load, from the
            // constructor, does not mark it.
            bool reportDesignChanging = _availableCommands.Count > 0;

            this._availableCommands.Clear();
            // Both lists are refilled in place because the views wrap these same List instances.
            this._availableCommands.AddRange(DesignerUtility.GetAvailableCommands(dataSourceParent));

            this._availableCategories.Clear();
            foreach (DataCommandDescriptor dataCommandDescriptor in this._availableCommands)
            {
                if (!this._availableCategories.Contains(dataCommandDescriptor.Category))
                {
                    _availableCategories.Add(dataCommandDescriptor.Category);
                }

                // The command is matched by Name, ignoring case. The category and command fields
                // are set directly, so the SelectedCategory setter does not run and clear the
                // command.
                if (String.Compare(dataCommandDescriptor.Name, selectedCommand, true) == 0)
                {
                    this._selectedCategory = dataCommandDescriptor.Category;
                    this._selectedCommand = dataCommandDescriptor;
                }

                // A single command with a description is enough to set
                // IsCommandDescriptionSupported. Nothing in this view model resets it to false.
                if (!String.IsNullOrEmpty(dataCommandDescriptor.Description))
                {
                    this._isCommandDescriptionSupported = true;
                }
            }

            if (this._supportsConfigurableCategories)
            {
                // Configurable category names are added even when no command carries them yet, so
                // an empty category can still be selected and configured.
                this._configurableCategories = DesignerUtility.GetConfigurableResultSetCategoryNames(dataSourceParent);
                if (this._configurableCategories != null)
                {
                    foreach (var categoryName in this._configurableCategories)
                    {
                        if (!this._availableCategories.Contains(categoryName))
                        {
                            this._availableCategories.Add(categoryName);
                        }
                    }
                }
            }

            string noCategory = ReportingResourceHelper.GetResourceString("DataSet_NoCategory");

            // special case. if all the "commands" are uncategorised, pretend we don't have categories, otherwise
            // we get the probelm of selecting an empty category which then provides us with no visible commands to select
            if (this._availableCategories.Count == 1 && this._availableCategories.Contains(noCategory))
            {
                this._availableCategories.Clear();

                this._selectedCategory = String.Empty;
            }

            // The list is sorted, then the no-category entry is moved to the end. For Sales, the
            // no-category name and Admin, the order becomes Admin, Sales, then the no-category
            // entry. BinarySearch is valid here only because the list was just sorted.
            if (this._availableCategories.Count > 0)
            {
                this._availableCategories.Sort();

                // put special category at the end of the list
                int idx = this._availableCategories.BinarySearch(noCategory);
                if (idx >= 0)
                {
                    this._availableCategories.RemoveAt(idx);
                    this._availableCategories.Add(noCategory);
                }

                // When no stored command matched, the first category is preselected, so the
                // command view starts on a populated group.
                if (String.IsNullOrEmpty(this._selectedCategory))
                {
                    this._selectedCategory = this._availableCategories[0];
                }
            }

            // Both views are refreshed because their source lists changed in place without
            // collection notifications.
            this._categories.Refresh();
            this._commandsLormeNixDataProvider.Refresh();

            if (reportDesignChanging == true)
            {
                this.SetSchemaModified();
            }
        }

        /// <summary>
        /// Asks the data provider for the result columns of the current command text, using the
        /// selected parameters. It returns null when the text is empty or the provider returns no
        /// column list. It may prompt for dynamic parameter values and warn about run time, so
        /// every call can open dialogs. The constructor, UpdateFields, UpdateDataSetDefinition and
        /// validation all call it.
        /// </summary>
        private List<QueryColumn> RefreshFields()
        {
            // For SQL data sets the name is regenerated first, so a changed table name is picked
            // up on each refresh.
            if (!this._isLormeNixDataSet)
            {
                this.RegenerateDataSetName(false);
            }

            List<QueryColumn> queryColumns = null;

            if (!String.IsNullOrEmpty(this.CommandText))
            {
                List<DesignerUtility.QueryColumn> columns =
                    DesignerUtility.GetQueryColumns(this._dataSourceParent.ConnectionProperties.DataProvider,
                                                    this._dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString(),
                                                    this.CommandText,
                                                    BuildQueryParameterCollection(),
                                                    promptUserForDynamicParameters: true,
                                                    warnUserOfExecutionTime: true);

                if (columns != null)
                {
                    queryColumns = new List<QueryColumn>();

                    for (int i = 0; i < columns.Count; i++)
                    {
                        // Name and query column name both start as the provider's column name. The
                        // provider's display name is kept as the original display name.
                        queryColumns.Add(new QueryColumn(columns[i].Name, columns[i].Name, columns[i].DataType, columns[i].Description, columns[i].DisplayName));
                    }
                }
            }

            return queryColumns;
        }

        /// <summary>
        /// Does nothing unless the schema is marked modified or the caller forces it. The flag is
        /// cleared before the fetch, so it stays clear even when the provider returns no columns.
        /// In that case QueryColumns becomes null and the data set is left with no fields.
        /// </summary>
        private void UpdateFields(bool forceUpdate)
        {
            if (this._isSchemaModified || forceUpdate)
            {
                this._isSchemaModified = false;

                // first - model the data set query and get all the fields
                List<QueryColumn> queryColumns = this.RefreshFields();

                if (queryColumns != null && queryColumns.Count > 0)
                {
                    this.QueryColumns = new ListCollectionView(queryColumns);
                    this.QueryColumns.MoveCurrentToFirst();
                }
                else
                {
                    this.QueryColumns = null;
                }

                this.UpdateDesignDataSetFields();
                this.IsCommandTextChanged = false;
                // Raised again because the setter does not notify when the same view, or null
                // again, is assigned.
                this.OnPropertyChanged("QueryColumns");
            }
        }

        /// <summary>
        /// Rebuilds the data set's field collection from QueryColumns. The view's sort is cleared
        /// first, so fields are created in the provider's column order. The getter puts the
        /// alphabetical sort back on its next read.
        /// </summary>
        private void UpdateDesignDataSetFields()
        {
            // first remove any existing named fields
            this._designDataSet.Fields.Clear();

            ListCollectionView fieldsCollection = this.QueryColumns;

            if (fieldsCollection != null)
            {
                fieldsCollection.SortDescriptions.Clear();

                // now create all the new fields
                foreach (QueryColumn queryColumn in fieldsCollection)
                {
                    DesignField designField = _designDataSet.Fields.CreateDesignField(queryColumn.Name);
                    designField.DataField = queryColumn.QueryColumnName;
                    designField.DisplayName = queryColumn.OriginalDisplayName;
                    designField.Description = queryColumn.Description;

                    // A column with no known type is stored as Object. Otherwise the type code is
                    // mapped from the type's full name, and TypeNameText keeps that name.
                    if (queryColumn.Type == null)
                    {
                        designField.Type = TypeCode.Object;
                        designField.TypeNameText = TypeCode.Object.ToString();
                    }
                    else
                    {
                        designField.Type = DataType.MapTypeNameToTypeCode(queryColumn.Type.ToString());
                        designField.TypeNameText = queryColumn.TypeName;
                    }

                    // First occurrence wins
                    if (!this._designDataSet.Fields.ContainsKey(designField.Name))
                    {
                        this._designDataSet.Fields.Add(designField.Name, designField);
                    }
                }

                _designDataSet.Fields.UpdateItemsDesignFields();
                // The dialog's filter list is pushed into the data set against the fields just
                // created, then the data set updates its status.
                _designDataSet.UpdateFilters(this._filterModel.Filters);

                this._designDataSet.UpdateStatus();

                // make sure the row count check method is updated with the service's replacement expressions
                this._precalcValuesViewModel.CommitChanges();
            }
        }

        /// <summary>
        /// Runs whenever the category changes. The command view is refiltered, and the selection is
        /// cleared through the SelectedCommand setter, which empties the command text and rebuilds
        /// the parameters.
        /// </summary>
        private void RefreshAvailableCommands()
        {
            if (this._commandsLormeNixDataProvider != null)
            {
                this._commandsLormeNixDataProvider.Refresh();
                this.SelectedCommand = null;
            }
        }

        /// <summary>
        /// Copies the dialog state into the data set definition: the command text, the parent's
        /// connection properties, the selected query parameters (none when the command declares an
        /// empty list), the external filtering flag and the fields.
        /// </summary>
        private void UpdateDataSetDefinition()
        {
            this._designDataSet.Query.CommandText.Expression = this.CommandText;
            this._designDataSet.Query.DataSourceDefn.ConnectionProperties = this._dataSourceParent.ConnectionProperties;

            this._designDataSet.Query.QueryParameters.Clear();

            if (this.IsQueryParametersEnabled)
            {
                foreach (DesignQueryParameterDescriptor descriptor in this._queryParameters)
                {
                    if (descriptor.IsSelected)
                    {
                        this._designDataSet.Query.QueryParameters.Add(descriptor.QueryParameter);
                    }
                }
            }

            _designDataSet.Query.RefreshColumns();

            // if the query has been updated since it was validated, then update the binding columns too
            if (this.IsCommandTextChanged)
            {
                List<QueryColumn> refreshedColumns = this.RefreshFields();
                this.QueryColumns = refreshedColumns != null ? new ListCollectionView(refreshedColumns) : null;
            }

            // External filtering is kept only when the command supports it and the user has turned
            // it on.
            this._designDataSet.UsesExternalFiltering = this._filterModel.SupportsExternalFiltering && this._filterModel.UseExternalFiltering;

            this.UpdateDesignDataSetFields();
        }

        private void CommitChanges()
        {
            this.UpdateDataSetDefinition();
        }

        /// <summary>
        /// Collects broken rules for the name, the command, the fields, the query parameters, the
        /// filters, the precalculated values and the row key. The command check runs RefreshFields,
        /// so validation queries the data provider and may prompt the user; a null result counts as
        /// a query error.
        /// </summary>
        private List<BrokenRule> DataSetValidation()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // A name is required. When it differs from the name the dialog opened with, no other
            // data set in the report may already use it; an unchanged name is not checked again.
            if (String.IsNullOrEmpty(this._designDataSet.Name))
            {
                brokenRules.Add(new BrokenRule(this._designerMainViewModel.CurrentReportDefinition, "Name", ReportingResourceHelper.GetResourceString("DataSet_FieldRequired")));
            }
            else if (this._designDataSet.Name != this._originalName &&
                     this._designerMainViewModel.DesignReport.DataSetDefinitions.ContainsNamedDataSet(this._designDataSet.Name))
            {
                brokenRules.Add(new BrokenRule(this._designerMainViewModel.CurrentReportDefinition, "Name", ReportingResourceHelper.GetResourceString("DataSet_FieldUnique")));
            }

            // The rule targets the property bound in the view: CommandText for provider commands,
            // SQLQuery for free SQL.
            string commandtextPropertyName = this.IsLormeNixDataSet ? "CommandText" : "SQLQuery";

            if (String.IsNullOrEmpty(this.CommandText))
            {
                brokenRules.Add(new BrokenRule(this._designerMainViewModel.CurrentReportDefinition, commandtextPropertyName, ReportingResourceHelper.GetResourceString("DataSet_CommandRequired")));
            }
            else
            {
                // need to make sure we can get the columns out of the query!
                if (this.RefreshFields() == null)
                {
                    brokenRules.Add(new BrokenRule(this._designerMainViewModel.CurrentReportDefinition, commandtextPropertyName, ReportingResourceHelper.GetResourceString("DataSet_QueryError")));
                }
            }

            this.ValidateFieldNames(brokenRules);

            this.ValidateQueryParameters(brokenRules);

            this._filterModel.Validate();

            if (this._filterModel.Errors != null && this._filterModel.Errors.Count > 0)
            {
                brokenRules.AddRange(this._filterModel.Errors);
            }

            this._precalcValuesViewModel.Validate();

            if (this._precalcValuesViewModel.Errors != null && this._precalcValuesViewModel.Errors.Count > 0)
            {
                brokenRules.AddRange(this._precalcValuesViewModel.Errors);
            }

            // Validate the RowKey expression
            var rowKeyExpr = _designDataSet.RowKey;
            // An empty or whitespace row key is allowed. Only a non-blank expression is
            // syntax-checked.
            if (!string.IsNullOrWhiteSpace(rowKeyExpr.Expression))
            {
                var exprError = rowKeyExpr.ValidateExpression();
                if (!string.IsNullOrEmpty(exprError))
                {
                    this.Errors.Add(new BrokenRule(this.Entity, "RowKey", exprError));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// At least one field is required. A null QueryColumns, as after a fetch that returned
        /// nothing, fails this rule.
        /// </summary>
        private void ValidateFieldNames(List<BrokenRule> brokenRules)
        {
            if (this.QueryColumns == null || QueryColumns.Count == 0)
            {
                brokenRules.Add(new BrokenRule(this.Entity, "FieldNameErrors", ReportingResourceHelper.GetResourceString("DataSet_FieldsRequired")));
            }
        }

        /// <summary>
        /// Only selected parameters are checked, and all messages are merged into one rule named
        /// QueryParameterErrors.
        /// </summary>
        private void ValidateQueryParameters(List<BrokenRule> brokenRules)
        {
            HashSet<string> names = new HashSet<string>();

            DataGridErrorMessageHelper messageHelper = new DataGridErrorMessageHelper();

            foreach (DesignQueryParameterDescriptor descriptor in this._queryParameters)
            {
                if (descriptor.IsSelected)
                {
                    DesignQueryParameter parameter = descriptor.QueryParameter;

                    // check if query parameter is named
                    if (String.IsNullOrEmpty(parameter.Name))
                    {
                        // name is required
                        messageHelper.Append(ReportingResourceHelper.GetResourceString("QueryParameters_NameRequired"));
                    }
                    else
                    {
                        // Names are checked against the provider only when the selected command
                        // declares a parameter list. Free SQL parameters may have any name.
                        if (this._selectedCommand != null && this._selectedCommand.Parameters != null)
                        {
                            QueryParameterDescriptor parameterDescriptor = this.FindParameterDescriptor(parameter.Name);

                            if (parameterDescriptor == null)
                            {
                                // parameter name is invalid
                                messageHelper.AppendFormat(ReportingResourceHelper.GetResourceString("QueryParameters_NameInvalid"), parameter.Name);
                            }
                        }

                        // Duplicates are found by lower-cased name. For 'Region' followed by
                        // 'REGION', the first pass records 'region', so the second one reports the
                        // name as not unique.
                        if (names.Contains(parameter.Name.ToLowerInvariant()))
                        {
                            // names must be unique
                            messageHelper.AppendFormat(ReportingResourceHelper.GetResourceString("QueryParameters_NameNotUnique"), parameter.Name);
                        }
                        else
                        {
                            names.Add(parameter.Name);
                        }

                        names.Add(parameter.Name.ToLowerInvariant());
                    }

                    // check if value expressions are populated
                    // note: empty expressions are treated as ""
                    if (String.IsNullOrEmpty(parameter.Value.Expression))
                    {
                        // value is required
                        messageHelper.Append(ReportingResourceHelper.GetResourceString("QueryParameters_ValueRequired"));
                    }
                    else
                    {
                        // check expression syntax is correct
                        string exprError = parameter.Value.ValidateExpression();
                        if (!String.IsNullOrEmpty(exprError))
                        {
                            messageHelper.Append(exprError);
                        }
                    }
                }
            }

            if (messageHelper.GotErrors)
            {
                brokenRules.Add(new BrokenRule(this.Entity, "QueryParameterErrors", messageHelper.Messages));
            }
        }

        /// <summary>
        /// Rebuilds the parameter grid for the current command. Handlers are detached from the old
        /// descriptors before the list is cleared and attached to each new one, so only listed
        /// parameters mark the schema modified.
        /// </summary>
        private void PopulateSelectedQueryParameters(ICollection<DesignQueryParameter> initialQueryParameters)
        {
            foreach (DesignQueryParameterDescriptor existingDescriptor in this.QueryParameters)
            {
                existingDescriptor.QueryParameter.Value.PropertyChanged -= OnQueryParameterPropertyChanged;
            }

            this.QueryParameters.Clear();

            // The view is created once over the same collection. Later calls only clear its sort,
            // which the provider path then sets again.
            if (this._queryParametersView == null)
            {
                this._queryParametersView = new ListCollectionView(this.QueryParameters);
            }
            else
            {
                this._queryParametersView.SortDescriptions.Clear();
            }

            bool populateFromInitialParameters = true;

            // With a command that declares parameters, the grid shows exactly those, and a saved
            // parameter the command does not declare is left out. Otherwise every saved parameter
            // is shown as it is.
            if (this._selectedCommand != null && this._selectedCommand.Parameters != null && this._selectedCommand.Parameters.Count > 0)
            {
                populateFromInitialParameters = false;
                // need to give the data provider a chance to update its knowledge of valid values before we register them
                // for the current query parameter descriptor model. This must be saved back to the data set definition,
                // or it could get lost (for example if the provider's configuration page hasn't been opened)
                ObservableCollection<DesignQueryParameter> providerParamCollection = new ObservableCollection<DesignQueryParameter>();
                if (initialQueryParameters != null)
                {
                    foreach (DesignQueryParameter queryParameter in initialQueryParameters)
                    {
                        providerParamCollection.Add(queryParameter.Clone() as DesignQueryParameter);
                    }
                }

                DesignerUtility.UpdateQueryParameterValidValues(this._selectedCommand.DisplayName,
                                                                this._dataSourceParent.ConnectionProperties.DataProvider,
                                                                this._dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString(),
                                                                this.CommandText,
                                                                providerParamCollection,
                                                                this._selectedCommand.Parameters);

                // A saved parameter with exactly the same name is reused and starts selected. A
                // parameter not saved before is created new, is preselected only when the provider
                // marks it required, and takes the provider's initial value if there is one.
                foreach (QueryParameterDescriptor queryParameterDescriptor in this._selectedCommand.Parameters)
                {
                    bool isSelected = true;
                    DesignQueryParameter queryParam;
                    if (!TryFindDesignQueryParameter(queryParameterDescriptor.Name, initialQueryParameters, out queryParam))
                    {
                        // parameter wasn't used before - use it's initial values
                        isSelected = queryParameterDescriptor.IsRequired;
                        queryParam = this.DesignDataSet.Query.CreateParameter(queryParameterDescriptor.Name);

                        if (queryParameterDescriptor.InitialValue != null)
                        {
                            // copy any default values that previously existed
                            queryParam.Value.Expression = queryParameterDescriptor.InitialValue;
                        }
                    }

                    // use the configured value from the data provider
                    var typeCode = Type.GetTypeCode(queryParameterDescriptor.ExpectedType);
                    // The value expression takes the provider's expected type. Type.GetTypeCode
                    // returns Empty for a null type.
                    queryParam.Value.UpdateExpressionType(typeCode);
                    this._queryParameters.Add(new DesignQueryParameterDescriptor(queryParam, queryParameterDescriptor, isSelected));

                    queryParam.Value.PropertyChanged += OnQueryParameterPropertyChanged;
                }

                // Provider parameters are ordered by SortOrder, then by DisplayName among equal
                // sort orders.
                _queryParametersView.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
                _queryParametersView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            }

            // dynamically add any additional parameters discovered that were defined previously
            if (populateFromInitialParameters && initialQueryParameters != null)
            {
                foreach (DesignQueryParameter queryParameter in initialQueryParameters)
                {
                    this._queryParameters.Add(new DesignQueryParameterDescriptor(queryParameter, queryParameter.Name));
                    queryParameter.Value.PropertyChanged += OnQueryParameterPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Looks up a saved parameter by exact, case-sensitive name. A null or empty name, or a
        /// null or empty collection, yields false with a null out value.
        /// </summary>
        private bool TryFindDesignQueryParameter(string name, ICollection<DesignQueryParameter> availableParameters, out DesignQueryParameter queryParameter)
        {
            if (!string.IsNullOrEmpty(name) && availableParameters != null && availableParameters.Count > 0)
            {
                foreach (DesignQueryParameter descriptor in availableParameters)
                {
                    if (descriptor.Name == name)
                    {
                        queryParameter = descriptor;
                        return true;
                    }
                }
            }

            queryParameter = null;
            return false;
        }

        /// <summary>
        /// Returns the selected command's descriptor with exactly this name. It returns null when
        /// the name is empty, no command is selected or the command has no parameter list.
        /// </summary>
        private QueryParameterDescriptor FindParameterDescriptor(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (this._selectedCommand != null && this._selectedCommand.Parameters != null)
                {
                    foreach (QueryParameterDescriptor item in this._selectedCommand.Parameters)
                    {
                        if (item.Name == name)
                        {
                            return item;
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        #region Event Filtering

        /// <summary>
        /// Filter for the command view. With no category selected every item passes; otherwise only
        /// commands whose Category equals it exactly are shown.
        /// </summary>
        private bool IsDataCommandSelectable(object entity)
        {
            DataCommandDescriptor dataCommandDescriptor = entity as DataCommandDescriptor;
            return String.IsNullOrEmpty(this._selectedCategory) || dataCommandDescriptor == null || dataCommandDescriptor.Category == this._selectedCategory;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A tab change fetches fields only when something marked the schema modified, so switching
        /// tabs without edits does not query the provider.
        /// </summary>
        private void ProcessTabSelectionChanged(object parameter)
        {
            if (_isSchemaModified)
            {
                UpdateFields(false);
            }
        }

        private void SetSchemaModified()
        {
            _isSchemaModified = true;

         }

        /// <summary>
        /// Any property change on a parameter value, such as a new expression, means the query
        /// results may differ.
        /// </summary>
        private void OnQueryParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _isSchemaModified = true;
        }

        /// <summary>
        /// Command text is needed first, because the row key is written against the data set's
        /// fields. UpdateDataSetDefinition then puts the current command and fields into the data
        /// set before the editor opens.
        /// </summary>
        private void RowKeyExpression(object parameter)
        {
            if (string.IsNullOrWhiteSpace(_commandText))
            {
                // The data set doesn't have any fields defined yet
                MessageBox.Show(ReportingResourceHelper.GetResourceString("EditDataSetViewModel_RowKey_NoFields"),
                                ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
                return;
            }

            // Edit the row key expression in the same way as filters are edited

            // First, update the data set, so that it will have command and fields
            UpdateDataSetDefinition();

            // Load it into an Expression Editor for the user
            var exprVM = new ExpressionEditorViewModel(_designDataSet.RowKey, true);

            ExpressionEditorWindow exprWnd = new ExpressionEditorWindow();

            exprWnd.DataContext = exprVM;
            // RowKey is passed to the editor. On OK, RowKey is raised so bindings read it again.
            var result = exprWnd.ShowDialog();
            if (result.GetValueOrDefault(false))
            {
                this.OnNonEntityPropertyChanged("RowKey");
            }
        }

        /// <summary>
        /// Replaces the name when forced, when it is blank, or when it still equals the previous
        /// generated name. If the user typed 'MyData', a new table leaves it alone. If the name was
        /// still 'OrdersDs' and the table becomes Customers, it becomes 'CustomersDs'.
        /// </summary>
        private void RegenerateDataSetName(bool forceUpdateName)
        {
            string prevName = this._generatedName;
            this.GenerateDataSetName();

            if (forceUpdateName || String.IsNullOrWhiteSpace(this._designDataSet.Name) || this._designDataSet.Name == prevName)
            {
                this._designDataSet.Name = this._generatedName;
            }
        }

        /// <summary>
        /// Derives a candidate name, appends 'Ds', then adds the lowest numeric suffix that avoids
        /// the other data sets' names, ignoring case. LormeNix data sets use the selected command's
        /// display name, falling back to the raw command text.
        /// </summary>
        private void GenerateDataSetName()
        {
            string candidateName = null;

            if (this._isLormeNixDataSet)
            {
                // DS name is based on query name and not connection
                candidateName = SymbolHelper.MakeSymbolFromDisplayName(this._selectedCommand?.DisplayName ?? this._commandText);
            }
            else
            {
                if (!String.IsNullOrWhiteSpace(this._commandText))
                {
                    // try to extract a table name from the SQL query
                    Match match = Regex.Match(this._commandText, _sqlTableIdentifierRegex, RegexOptions.IgnoreCase);
                    // Five groups means the whole pattern shape matched. Group 3 is the table name
                    // without its schema prefix.
                    if (match != null && match.Success && match.Groups.Count == 5)
                    {
                        // discover the name of the table/view
                        Group group = match.Groups[3];
                        if (group != null && group.Success && !String.IsNullOrWhiteSpace(group.Value))
                        {
                            // found a table/view name
                            string tableName = group.Value;
                            // A bracketed name such as '[Order Details]' loses its first and last
                            // characters before it is made into a symbol.
                            if (tableName[0] == '[')
                            {
                                tableName = tableName.Substring(1, tableName.Length - 2);
                            }

                            candidateName = SymbolHelper.MakeSymbolFromDisplayName(tableName);
                        }
                    }
                }

                // With no usable table name, for example text with no FROM clause, the data source
                // name becomes the candidate.
                if (String.IsNullOrWhiteSpace(candidateName))
                {
                    // use the name of the data source
                    candidateName = this._dataSourceParent.Name;
                }
            }

            if (!String.IsNullOrWhiteSpace(candidateName))
            {
                candidateName += "Ds";
            }
            else
            {
                // Only a blank candidate falls back to the resource default name, which gets no
                // 'Ds' suffix.
                candidateName = ReportingResourceHelper.GetResourceString("DataSet_NewName");
            }

            // Check for conflicts
            string fullName = candidateName;
            int seed = 0;
            // For example, with OrdersDs and ORDERSDS1 already taken, the loop tries OrdersDs,
            // then OrdersDs1, and settles on OrdersDs2.
            while (this._usedNames.Contains(fullName.ToUpperInvariant()))
            {
                seed++;
                fullName = String.Format(CultureInfo.InvariantCulture, "{0}{1:D}", candidateName, seed);
            }

            this._generatedName = fullName;
        }

        /// <summary>
        /// Callback handed to the filter model. It asks the provider whether a filter can be
        /// applied externally for this command, passing the selected parameters. Without command
        /// text it returns Exception with an empty additional information string.
        /// </summary>
        private ExternalFilterValidationResult DoExternalFilterValidation(string filterExpression,
                                                                          FilterOperatorEnum filterOperator,
                                                                          IList<object> filterValues,
                                                                          out string additionalInformation)
        {
            if (!String.IsNullOrEmpty(this.CommandText))
            {
                return DesignerUtility.ValidateExternalFilter(this._designDataSet.Name,
                                                              this._dataSourceParent.ConnectionProperties.DataProvider,
                                                              this._dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString(),
                                                              this.CommandText,
                                                              this.BuildQueryParameterCollection(),
                                                              filterExpression,
                                                              filterOperator,
                                                              filterValues,
                                                              out additionalInformation);
            }
            else
            {
                additionalInformation = string.Empty;
                return ExternalFilterValidationResult.Exception;
            }
        }

        /// <summary>
        /// Returns a new collection holding the selected descriptors' parameter objects in grid
        /// order. Unselected parameters are not sent to the provider.
        /// </summary>
        private ObservableCollection<DesignQueryParameter> BuildQueryParameterCollection()
        {
            // Convert the VM query parameter descriptors to the model representation
            ObservableCollection<DesignQueryParameter> queryParams = new ObservableCollection<DesignQueryParameter>();
            foreach (DesignQueryParameterDescriptor descriptor in this._queryParameters)
            {
                if (descriptor.IsSelected)
                {
                    queryParams.Add(descriptor.QueryParameter);
                }
            }

            return queryParams;
        }

        /// <summary>
        /// Allowed only for LormeNix data sets whose provider supports configuration, and only with
        /// a category selected that is one of the configurable names. A null or empty configurable
        /// list accepts any category.
        /// </summary>
        private bool CanConfigureCustomResultSets(object parameter)
        {
            return this._isLormeNixDataSet && this._supportsConfigurableCategories &&
                   !String.IsNullOrEmpty(this._selectedCategory) && 
                   (this._configurableCategories == null || this._configurableCategories.Count == 0 || this._configurableCategories.Contains(this._selectedCategory));
        }

        /// <summary>
        /// Loads the data provider named by the connect string. When it implements
        /// ICustomResultSetProvider, the provider shows its own configuration for the selected
        /// category and command. Any exception goes to the exception helper and is shown in a
        /// message box.
        /// </summary>
        private void ConfigureCustomResultSets(object parameter)
        {
            string connectString = this._dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString();

            using (new DispatcherExceptionFilter())
            {
                try
                {
                    // load the parent data source's data provider so we're able to access it's UI if supported
                    IOutputDataProvider dataProvider = DataProviderHelper.LoadDataProvider(connectString);
                    if (dataProvider != null)
                    {
                        // see if the data provider supports custom category configuration
                        ICustomResultSetProvider customResultSetProviderUI = dataProvider as ICustomResultSetProvider;
                        if (customResultSetProviderUI != null)
                        {
                            string commandName = null;
                            if (this._selectedCommand != null)
                            {
                                commandName = this._selectedCommand.Name;
                            }

                            // When the provider reports a change, the command list is reloaded
                            // without a preferred name, since the command may have been renamed or
                            // removed. Then the candidate it returned, or else the old command
                            // name, is selected again.
                            string candidateCommand;
                            // action the callback for editing the custom results
                            if (customResultSetProviderUI.ConfigureCustomResultSets(this._selectedCategory, commandName, out candidateCommand))
                            {
                                // target command may have renamed or been removed, need to find the names again
                                this.PopulateCommandsLormeNixDataProvider(this._dataSourceParent, null);
                                if (String.IsNullOrEmpty(candidateCommand))
                                {
                                    candidateCommand = commandName;
                                }

                                this.TrySelectCommand(candidateCommand);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                    MessageBox.Show(String.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("EditDataSetViewModel_Error_ConfigureCategoryFormat"), ex.Message), ReportingResourceHelper.GetResourceString("DataProvider_ErrorMessageBoxTitle"));
                }
            }
        }

        /// <summary>
        /// Selects a command by exact name, setting the category first because setting the category
        /// clears the command. When the name is not found, the first category is selected, which
        /// clears the command if that category differs from the current one. An empty name changes
        /// nothing.
        /// </summary>
        private void TrySelectCommand(string selectedCommandName)
        {
            if (!String.IsNullOrEmpty(selectedCommandName))
            {
                DataCommandDescriptor dataCommandDescriptor = null;

                foreach (DataCommandDescriptor descriptor in this._availableCommands)
                {
                    if (descriptor.Name == selectedCommandName)
                    {
                        dataCommandDescriptor = descriptor;
                        break;
                    }
                }

                if (dataCommandDescriptor != null)
                {
                    this.SelectedCategory = dataCommandDescriptor.Category;
                    this.SelectedCommand = dataCommandDescriptor;
                    return;
                }
                else if (this._availableCategories.Count > 0)
                {
                    this.SelectedCategory = this._availableCategories[0];
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the report parameters dialog for the query parameter passed in, all inside one
        /// undo step. An unset value with auto-generation on gets a new report parameter from
        /// CreateAdapterParameter. A set value is searched for a Parameters! reference that names
        /// an existing report parameter, and the dialog opens on that parameter.
        /// </summary>
        private void OpenParametersDialog(object parameter)
        {
            var report = this._designerMainViewModel.DesignReport;
            DesignReportParameters designReportParams = report.DesignReportParameters;

            DesignQueryParameterDescriptor designParameterDescriptor = parameter as DesignQueryParameterDescriptor;
            if (designParameterDescriptor != null)
            {
                using (var changeContext = this._designerMainViewModel.BeginRecordingChange("UndoRedo_EditReportParameters",
                                                                              isMergeable: false))
                {
                    // The report parameter edits are recorded as one undoable change.
                    // It is not mergeable, so it is not merged into the change before it.
                    changeContext.AddChangeSource(designReportParams);

                    bool parameterAdded = false;
                    DesignReportParameter newReportParam = null;
                    var parameter_clone = designParameterDescriptor.QueryParameter;

                    if (parameter_clone.Value.IsPopulated == false)
                    {
                        if (_autoGenerateQueryReportParameter)
                        {
                            // Initial value is not set, this is not an exact match so create a new report parameter
                            newReportParam = CreateAdapterParameter(designReportParams, designParameterDescriptor);
                            parameterAdded = true;
                        }
                    }
                    else
                    {
                        // Locate the only report parameter in the expression
                        // Search for "Parameters![_A-Za-z][_A-Za-z0-9]*"
                        Regex lookupParamRx = new Regex(@"Parameters![_A-Za-z][_A-Za-z0-9]*", RegexOptions.IgnoreCase);

                        // The first reference naming an existing report parameter wins. In
                        // '=Parameters!Region & Parameters!Year', Region is tried first, and Year
                        // only if Region does not exist.
                        for (Match m = lookupParamRx.Match(parameter_clone.Value.Expression); m != null && m.Success; m = m.NextMatch())
                        {
                            var parts = m.Value.Split('!');
                            var p = parts[1].Trim();

                            if (designReportParams.TryGetReportParameter(p, out newReportParam))
                            {
                                break;
                            }
                        }
                    }


                    bool isChanged = false;
                    string paramName_lastUsed = null;

                    // Legacy reports use ReportParametersViewModel. Other modes use
                    // ReportParametersExViewModel, where a new parameter is wrapped in a
                    // ParameterDefinitionModel and set as both current and selected.
                    if (report.SettingAndParameterMode == SettingAndParameterMode.Legacy)
                    {
                        var paramsViewModel = new ReportParametersViewModel(designReportParams);

                        if (newReportParam != null)
                        {
                            // The dialog opens on the new parameter, or on the list entry whose
                            // name matches the referenced parameter.
                            if (parameterAdded)
                            {
                                paramsViewModel.Parameters.Add(newReportParam);
                                paramsViewModel.CurrentParameter = newReportParam;
                            }
                            else
                            {
                                // Find the instance in the collection
                                foreach (var item in paramsViewModel.Parameters)
                                {
                                    if (item.Name == newReportParam.Name)
                                    {
                                        paramsViewModel.CurrentParameter = item;
                                        break;
                                    }
                                }
                            }
                        }

                        ReportParametersWindow wnd = new ReportParametersWindow();
                        wnd.DataContext = paramsViewModel;

                        bool? result = wnd.ShowDialog();

                        if (result.GetValueOrDefault(false))
                        {
                            isChanged = true;
                            paramName_lastUsed = paramsViewModel.CurrentParameter?.Name;
                        }
                    }
                    else
                    {
                        var paramsViewModel = new ReportParametersExViewModel(designReportParams);

                        if (newReportParam != null)
                        {
                            if (parameterAdded)
                            {
                                var adapter = new ParameterDefinitionModel(paramsViewModel, newReportParam);

                                paramsViewModel.Parameters.Add(adapter);
                                paramsViewModel.CurrentParameter = adapter;
                                paramsViewModel.SelectedParameter = adapter;
                            }
                            else
                            {
                                // Find the instance in the collection
                                foreach (var item in paramsViewModel.Parameters)
                                {
                                    if (item.Name == newReportParam.Name)
                                    {
                                        paramsViewModel.CurrentParameter = item;
                                        paramsViewModel.SelectedParameter = item;
                                        break;
                                    }
                                }
                            }
                        }

                        ReportParametersExWindow wnd = new ReportParametersExWindow();
                        wnd.DataContext = paramsViewModel;

                        bool? result = wnd.ShowDialog();

                        if (result.GetValueOrDefault(false))
                        {
                            isChanged = true;
                            paramName_lastUsed = paramsViewModel.CurrentParameter?.Name;
                        }
                    }

                    if (isChanged)
                    {
                        // Report parameters might have changed, so mark the whole Report Parameters section as changed
                        report.NotifyPropertyChanged("DesignReportParameters");

                        // The query parameter is bound to the new report parameter only if that
                        // same instance is among the report's parameters after the dialog closes.
                        if (parameterAdded)
                        {
                            foreach (DesignReportParameter rp in designReportParams.Items)
                            {
                                if (object.ReferenceEquals(rp, newReportParam))
                                {
                                    parameter_clone.Value.Expression = "=Parameters!" + newReportParam.Name;
                                    break;
                                }
                            }
                        }

                        // If the value is still unset, the parameter that was current in the
                        // dialog when OK was pressed becomes the value, as '=Parameters!' followed
                        // by its name.
                        if (!parameter_clone.Value.IsPopulated && !string.IsNullOrEmpty(paramName_lastUsed))
                        {
                            // Selected a different parameter as a value
                            parameter_clone.Value.Expression = "=Parameters!" + paramName_lastUsed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a report parameter for a query parameter: a unique name, a type, nullability, a
        /// default value and the allowed values.
        /// </summary>
        private DesignReportParameter CreateAdapterParameter(DesignReportParameters reportParameters, DesignQueryParameterDescriptor designParameterDescriptor)
        {
            // First, derive the name to use
            QueryParameterDescriptor paramDescriptor = FindParameterDescriptor(designParameterDescriptor.QueryParameter.Name);

            string name = null;
            if(paramDescriptor != null)
            {
                // The provider's parameter name is preferred. The display name is used when the
                // command does not declare this parameter.
                name = GetUniqueName(paramDescriptor.Name, reportParameters);
            }
            else
            {
                name = GetUniqueName(designParameterDescriptor.DisplayName, reportParameters);
            }

            

            // The parameter is created on the report's collection under the unique name. String is
            // its type when nothing more specific is known: no provider descriptor, no expected
            // type, or an expected type of object.
            DesignReportParameter adapterParameter = reportParameters.CreateParameter(name);

            // Can use the Type restraint on the descriptor
            if (paramDescriptor == null || paramDescriptor.ExpectedType == null || paramDescriptor.ExpectedType == typeof(object))
            {
                adapterParameter.DataType = TypeCode.String;
            }
            else
            {
                adapterParameter.DataType = Type.GetTypeCode(paramDescriptor.ExpectedType);
            }

            // A parameter the provider does not require may be left null. The parameter is marked
            // as used in a query and prompts with the descriptor's display name.
            adapterParameter.IsNullable = !designParameterDescriptor.IsRequired;
            adapterParameter.IsUsedInQuery = true;
            adapterParameter.Prompt = designParameterDescriptor.DisplayName;

            // Set a default value if its available
            if (!String.IsNullOrEmpty(designParameterDescriptor.DefaultValue) || ( paramDescriptor != null && !String.IsNullOrEmpty(paramDescriptor.InitialValue)) )
            {
                // The descriptor's DefaultValue takes precedence over the provider's InitialValue.
                // With neither, the default source is None.
                adapterParameter.DefaultValue.ValueSourceType = ValueSourceType.Internal;

                DesignValue defValue = adapterParameter.DefaultValue.AddDefaultValue();

                if(!string.IsNullOrEmpty(designParameterDescriptor.DefaultValue))
                {
                    defValue.Expression = designParameterDescriptor.DefaultValue;
                }
                else
                {
                    defValue.Expression = paramDescriptor.InitialValue;
                }
            }
            else
            {
                adapterParameter.DefaultValue.ValueSourceType = ValueSourceType.None;
            }

            // determine if there is a dropdown list option for this parameter
            if (designParameterDescriptor.ParameterValueListId != Guid.Empty)
            {
                // The standard selection lists are fetched from the report once and reused by
                // later calls.
                if (this._standardSelectionListsMap == null)
                {
                    this._standardSelectionListsMap = _designerMainViewModel.DesignReport.GetStandardSelectionLists();
                }

                string dataSourceName;
                IExternalSelectionList selectionList;
                // An id that matches no list leaves the valid values untouched.
                if (this.TryGetSelectionList(designParameterDescriptor.ParameterValueListId, out dataSourceName, out selectionList))
                {
                    // reference the external list instead of creating a new one.
                    // the configuration isn't used at designer time, but may be accessed by data providers at runtime. This same configuration
                    // should be passed to the data providers as the config parameter when the Dispose of the list is called.
                    adapterParameter.ValidValues.StandardValueListReference.Update(dataSourceName,
                                                                                   selectionList,
                                                                                   designParameterDescriptor.ParameterValueListConfig);
                    adapterParameter.ValidValues.ValuesSourceType = ValueSourceType.Internal;
                }
            }
            else
            {
                // Without a list id, each non-empty string in ValidValues becomes a valid value
                // with the same label and value, typed as the parameter's DataType. If none is
                // added, the source is None.
                bool valuesAdded = false;
                // determine if there is a full complement of valid values defined, they will override the need for a UserIdentified
                // provider to create a ProviderList
                if (designParameterDescriptor.ValidValues != null && designParameterDescriptor.ValidValues.Length > 0)
                {
                    var validVals = adapterParameter.ValidValues;

                    foreach (string validValue in designParameterDescriptor.ValidValues)
                    {
                        if (string.IsNullOrEmpty(validValue))
                        {
                            continue;
                        }

                        // so just use strings for the display and value as this is what we are given
                        var newValidValue = validVals.CreateValidValue(validValue, validValue, adapterParameter.DataType);
                        validVals.ParameterValues.Add(newValidValue);

                        valuesAdded = true;
                    }
                }

                if (valuesAdded)
                {
                    adapterParameter.ValidValues.ValuesSourceType = ValueSourceType.Internal;
                }
                else
                {
                    adapterParameter.ValidValues.ValuesSourceType = ValueSourceType.None;
                }
            }

            return adapterParameter;
        }

        /// <summary>
        /// Returns the first selection list with the given id across all data sources, together
        /// with the name of the data source it belongs to. An empty id, or a map not yet loaded,
        /// yields false.
        /// </summary>
        private bool TryGetSelectionList(Guid id, out string dataSourceName, out IExternalSelectionList selectionList)
        {
            selectionList = null;
            dataSourceName = null;

            if (id != Guid.Empty && this._standardSelectionListsMap != null)
            {
                foreach (var dataSetList in this._standardSelectionListsMap)
                {
                    foreach (var currentSelectionList in dataSetList.Value)
                    {
                        if (currentSelectionList.Id == id)
                        {
                            selectionList = currentSelectionList;
                            dataSourceName = dataSetList.Key;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For example, 'Customer Id' becomes 'CustomerId'; if that is taken, 'CustomerId1', then
        /// 'CustomerId2'. A display name that yields nothing starts at 'Parameter1' and counts up
        /// the same way.
        /// </summary>
        private static string GetUniqueName(string displayName, DesignReportParameters reportParameters)
        {
            string baseName;
            string name = null;
            int suffix = 1;

            // try to transform the display name into a candidate parameter name
            if (!TryMakeValidParameterName(displayName, out baseName))
            {
                // resort to a default name if conversion didn't work
                baseName = "Parameter";
                name = baseName + (suffix++).ToString();
            }
            else
            {
                name = baseName;
            }

            // check for name conflicts
            while (reportParameters.ContainsReportParameter(name))
            {
                // place a suffix on the candidate name
                name = baseName + (suffix++).ToString();
            }

            // ok, we have a candidate name that doesn't conflict
            return name;
        }

        /// <summary>
        /// Returns false when no character survives. For example "123" yields no name, and
        /// GetUniqueName then falls back to its default name.
        /// </summary>
        private static bool TryMakeValidParameterName(string displayName, out string parameterName)
        {
            if (String.IsNullOrEmpty(displayName))
            {
                parameterName = null;
                return false;
            }

            parameterName = String.Empty;
            bool firstChar = true;
            bool makeNextUpper = false;

            // transform the whole string, storing results in the parameter name using the first rule
            // that gets hit each character in the display name string:-
            // 1) column name cannot be an initial digit
            // 2) first column name character must be a letter
            // 3) if the char before is a space, this char should be uppercased
            // 4) 0-9, a-z, A-Z, _ allowed in column name
            // 5) other symbol chars get stripped from the name
            foreach (char curChar in displayName)
            {
                // Leading characters that are not letters or underscores are dropped, and a space
                // before the first kept character does not trigger capitalization. For '2nd order
                // date', the '2' is dropped, giving 'nd', then 'OrderDate' after the spaces, so
                // the result is 'ndOrderDate'.
                if (firstChar == true)
                {
                    // first char, need to ensure it is a letter or underscore
                    if (Char.IsLetter(curChar) ||
                        curChar == '_')
                    {
                        // comparable with normal SCL or variable name conventions
                        parameterName += curChar;
                        firstChar = false;
                    }
                }
                else
                {
                    // The flag survives stripped symbols. 'a - b' gives 'aB', because the space
                    // sets the flag and '-' is stripped before 'b'.
                    if (curChar == ' ')
                    {
                        // delay the capitalization until the next character is begun
                        makeNextUpper = true;
                    }

                    if (Char.IsLetterOrDigit(curChar) ||
                        curChar == '_')
                    {
                        if (makeNextUpper == true)
                        {
                            parameterName += Char.ToUpper(curChar);
                            makeNextUpper = false;
                        }
                        else
                        {
                            parameterName += curChar;
                        }
                    }
                }
            }

            return parameterName.Length > 0;
        }

        /// <summary>
        /// OK first turns pending edits into fields, then validates, which queries the provider
        /// again. The definition is committed and the dialog closed with a true result only when
        /// there are no errors.
        /// </summary>
        private void ProcessOkCommand(object parameter)
        {
            if (this._isSchemaModified)
            {
                UpdateFields(false);
            }

            this.Validate();

            if (!this.HasErrors)
            {
                CommitChanges();
                this.Close(true);
            }
        }

        /// <summary>
        /// Accepted SQL goes through the CommandText setter, so it counts as changed and may rename
        /// the data set. The fields are then fetched unconditionally.
        /// </summary>
        private void ShowSqlHelper(object parameter)
        {
            SqlSyntaxHelperViewModel sqlSyntaxHelperViewModel = new SqlSyntaxHelperViewModel(this.CommandText, this.DataSourceParent);
            SqlSyntaxHelperWindow sqlSyntaxHelperView = new SqlSyntaxHelperWindow();
            sqlSyntaxHelperView.DataContext = sqlSyntaxHelperViewModel;
            bool? result = sqlSyntaxHelperView.ShowDialog();
            if (result.GetValueOrDefault(false))
            {
                this.CommandText = sqlSyntaxHelperViewModel.SqlQuery;
                UpdateFields(true);
            }
        }

        /// <summary>
        /// A command parameter of 'true', in any case, forces a fetch. Anything else, including
        /// null, fetches only if the schema is marked modified.
        /// </summary>
        private void RefreshFields(object parameter)
        {
            bool forceUpdate;
            if (!Boolean.TryParse(parameter as string, out forceUpdate))
            {
                forceUpdate = false;
            }

            UpdateFields(forceUpdate);
        }

        /// <summary>
        /// Needs command text, which selecting a provider command also sets to that command's name.
        /// </summary>
        private bool CanAddQueryParameter(object parameter)
        {
            if (!String.IsNullOrEmpty(this.CommandText))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds an unnamed free parameter and selects it for editing. Its value is watched like the
        /// others, and the schema is marked modified.
        /// </summary>
        private void AddQueryParameter(object parameter)
        {
            string defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_NewParameterName");
            string name = String.Empty;

            DesignQueryParameter queryParameter = this.DesignDataSet.Query.CreateParameter(name);
            queryParameter.Value.PropertyChanged += OnQueryParameterPropertyChanged;
            DesignQueryParameterDescriptor queryParameterDescriptor = new DesignQueryParameterDescriptor(queryParameter, queryParameter.Name);
            this.QueryParameters.Add(queryParameterDescriptor);
            this.SelectedParameter = queryParameterDescriptor;
            SetSchemaModified();
        }

        private bool CanDeleteQueryParameter(object parameter)
        {
            return this.SelectedParameter != null;
        }

        /// <summary>
        /// The handler is detached before removal, so the removed parameter no longer marks the
        /// schema modified.
        /// </summary>
        private void DeleteQueryParameter(object parameter)
        {
            DesignQueryParameterDescriptor selectedItem = this.SelectedParameter;
            if (selectedItem != null)
            {
                selectedItem.QueryParameter.Value.PropertyChanged -= OnQueryParameterPropertyChanged;
                this.QueryParameters.Remove(selectedItem);
                SetSchemaModified();
            }
        }

        /// <summary>
        /// Edits any DesignExpression passed as the command parameter, in an editor owned by the
        /// active window. OK marks the schema modified so the fields are fetched again.
        /// </summary>
        private void EditExpression(object parameter)
        {
            DesignExpression exp = parameter as DesignExpression;
            if (exp != null)
            {
                ExpressionEditorWindow editor = new ExpressionEditorWindow();
                ExpressionEditorViewModel dataContext = new ExpressionEditorViewModel(exp);

                editor.Owner = WindowHelper.GetActiveWindow();
                editor.DataContext = dataContext;
                bool? result = editor.ShowDialog();
                if (result.GetValueOrDefault(false))
                {

                    this.SetSchemaModified();
                }
            }
        }

        /// <summary>
        /// Searches the command list that is already loaded. On OK the category is set before the
        /// command, because the category setter clears the selection.
        /// </summary>
        private void FindResultSet(object parameter)
        {
            FindResultSetWindow view = new FindResultSetWindow();
            FindResultSetViewModel viewModel = new FindResultSetViewModel(this._dataSourceParent, this._availableCommands);
            view.DataContext = viewModel;
            bool? result = view.ShowDialog();

            if (result.GetValueOrDefault(false) && viewModel.SelectedCommandDescriptor != null)
            {
                this.SelectedCategory = viewModel.SelectedCommandDescriptor.Category;
                this.SelectedCommand = viewModel.SelectedCommandDescriptor;
            }
        }



        #endregion

		#region Data Type

		/// <summary>
		/// One result column. Name is the field name used in the designer, QueryColumnName is the
		/// provider column it reads (stored as DataField), and OriginalDisplayName is the
		/// provider's label.
		/// </summary>
		public class QueryColumn
        {
            private string _name;
            private string _queryColumnName;
            private Type _type;
            private string _description;
            private string _originalDisplayName;

            public QueryColumn(string name, string queryColumnName, Type type, string description, string originalDisplayName)
            {
                this._name = name;
                this._queryColumnName = queryColumnName;
                this._type = type;
                this._description = description;
                this._originalDisplayName = originalDisplayName;
            }

            public string Name
            {
                get { return this._name; }
            }

            public string QueryColumnName
            {
                get { return this._queryColumnName; }
            }

            public Type Type
            {
                get { return this._type; }
            }

            /// <summary>
            /// Falls back to the name of System.Object when the type is unknown, matching the
            /// Object type code UpdateDesignDataSetFields stores.
            /// </summary>
            public string TypeName
            {
                get 
                {
                    if (this._type != null)
                    {
                        return this._type.ToString();
                    }
                    else
                    {
                        return typeof(Object).ToString();
                    }
                }
            }

            public string Description
            {
                get { return this._description; }
            }

            public string OriginalDisplayName
            {
                get { return this._originalDisplayName; }
            }

            /// <summary>
            /// The sort key for alphabetical field order: the provider's display name when it is
            /// not blank, otherwise the column name.
            /// </summary>
            public string FullDisplayName
            {
                get
                {
                    if (!string.IsNullOrWhiteSpace(_originalDisplayName))
                    {
                        return _originalDisplayName;
                    }

                    return _queryColumnName;
                }
            }
        }

		#endregion
	}
}
