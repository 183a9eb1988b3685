/*
 * Builds a chart from creation parameters through a simplified dialog. The constructor creates a
 * temporary DesignChart and wraps its filters, groupings and data in child view models. Most
 * properties below read and write the chart's own expressions directly. PaletteValue and
 * SelectedSubType turn combo-box display names into stored values, and handlers on the chart and
 * on those expressions keep them in step when the text changes elsewhere. OK runs Validate, which
 * also picks the tab of the first error; only when no errors remain does it pack the edits into
 * ChartCreationOptions on the creation parameters and close. Close unhooks the handlers and
 * deletes the temporary chart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Foundation.Validation;

namespace LormeNix.Reporting.ViewModel.Designer
{
    // This class is a simpler version of a bunch of built-in view models:
    //  - ChartPropertiesViewModel
    //  - ChartDataEditorViewModel
    //  - FiltersViewModel
    public class ChartCreationAssistantViewModel : BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// Temporary chart created in the constructor; edits made here go straight into it, and
        /// Close deletes it.
        /// </summary>
        private readonly DesignChart _designChart;
        private readonly CreationParameters _createParams;
        private int _selectedTabIndex;

        private string _name;
        private FiltersViewModel _filtersViewModel;
        private ChartDataViewModel _chartDataViewModel;
        private GroupingDataViewModel _categoriesGroupingViewModel;
        private GroupingDataViewModel _seriesGroupingViewModel;
        private DesignDataSetDefn _selectedDataSet;
        private readonly List<DesignDataSetDefn> _dataSets;
        /// <summary>
        /// Built over the chart; it says whether categories apply and supplies tab and colour
        /// labels, and is refreshed when the chart type changes.
        /// </summary>
        private readonly ChartProfile _chartProfile;
        private string _paletteValue;
        private string _selectedSubType;

        /// <summary>
        /// Keyed by display name; each entry's Value is what gets written into the palette
        /// expression.
        /// </summary>
        private Dictionary<string, NamedSelectFromValue> _supportedPalettes;
        /// <summary>
        /// Rebuilt on each ChartType change, because the converter is handed the chart and its list
        /// can depend on the chart's type.
        /// </summary>
        private Dictionary<string, NamedSelectFromValue> _supportedChartSubTypes;
        private ChartSubTypeConverter _subTypeConverter;


        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex != value)
                {
                    _selectedTabIndex = value;
                    OnNonEntityPropertyChanged("SelectedTabIndex");
                }
            }
        }

        public ChartProfile ChartProfile
        {
            get { return _chartProfile; }
        }

        public ChartDataViewModel ChartDataViewModel
        {
            get { return _chartDataViewModel; }
        }

        public FiltersViewModel FiltersViewModel
        {
            get { return _filtersViewModel; }
        }

        public GroupingDataViewModel CategoriesGroupingViewModel
        {
            get { return _categoriesGroupingViewModel; }
        }

        public GroupingDataViewModel SeriesGroupingViewModel
        {
            get { return _seriesGroupingViewModel; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public ICollection<DesignDataSetDefn> DataSets
        {
            get { return _dataSets; }
        }

        public DesignDataSetDefn SelectedDataSet
        {
            get { return _selectedDataSet; }
            set
            {
                if (_selectedDataSet != value)
                {
                    _selectedDataSet = value;
                    // The name is copied onto the chart itself, so the selection lives in the
                    // chart as well as in this field.
                    _designChart.DataSetName = _selectedDataSet.Name;
                    OnPropertyChanged("SelectedDataSet");
                }
            }
        }

        public DesignExpression Caption
        {
            get { return _designChart.ChartTitle.Caption; }
        }

        public ChartTypeEnum ChartType
        {
            get { return _designChart.Type; }
            set
            {
                if (_designChart.Type != value)
                {
                    _designChart.Type = value;
                    OnPropertyChanged("ChartType");

                    // Refresh the supported chart subtypes.
                    string oldValue = _designChart.SubType.Expression;
                    _supportedChartSubTypes = BuildStandardValues(_subTypeConverter);
                    OnPropertyChanged("ChartSubTypes");
                    // Reapplies the saved expression text through the setter so it is looked up in
                    // the rebuilt list; the setter does nothing if the text equals the current
                    // _selectedSubType.
                    SelectedSubType = oldValue;
                }
            }
        }

        public ICollection ChartTypes
        {
            get
            {
                // A new converter is made on every read, so the list is not cached.
                ChartTypeConverter converter = new ChartTypeConverter();
                return converter.GetStandardValues();
            }
        }

        public DesignExpression ChartSubTypeExpression
        {
            get { return _designChart.SubType; }
        }

        public ICollection ChartSubTypes
        {
            get { return _supportedChartSubTypes; }
        }

        public string SelectedSubType
        {
            get { return _selectedSubType; }
            set
            {
                // Use the actual value from the NamedSelectFromValue of the selection
                //  if the text from the combobox can be parsed with a know value. Otherwise
                //  we just use the text.
                if (_selectedSubType != value)
                {
                    NamedSelectFromValue chartSubType;
                    // The lookup key is the display name. A null value, for example from a cleared
                    // combo box, is not looked up because a dictionary key cannot be null.
                    if (value != null && _supportedChartSubTypes.TryGetValue(value, out chartSubType))
                    {
                        ChartSubTypeExpression.Expression = chartSubType.Value.ToString();
                    }
                    else
                    {
                        ChartSubTypeExpression.Expression = value;
                    }                    

                    // The field keeps the text the user chose even when the expression received
                    // the mapped value instead.
                    _selectedSubType = value;
                    OnPropertyChanged("SelectedSubType");
                }
            }
        }

        public DesignExpression Palette
        {
            get { return _designChart.Palette; }
        }

        public string PaletteValue
        {
            get { return _paletteValue; }
            set
            {
                // Use the actual value from the NamedSelectFromValue of the selection
                //  if the text from the combobox can be parsed with a know value. Otherwise
                //  we just use the text.
                if (_paletteValue != value)
                {
                    NamedSelectFromValue palette;
                    // As with the subtype, null skips the lookup because dictionary keys cannot be
                    // null.
                    if (value != null && _supportedPalettes.TryGetValue(value, out palette))
                    {
                        Palette.Expression = palette.Value.ToString();
                    }
                    else
                    {
                        Palette.Expression = value;
                    }

                    _paletteValue = value;
                    OnPropertyChanged("PaletteValue");
                }
            }
        }

        public ICollection Palettes
        {
            get { return _supportedPalettes; }
        }

        public ICollection LegendLayouts
        {
            get
            {
                LegendLayoutConverter converter = new LegendLayoutConverter();
                return converter.GetStandardValues();
            }
        }

        public ICollection LegendPositions
        {
            get
            {
                LegendPositionConverter converter = new LegendPositionConverter();
                return converter.GetStandardValues();
            }
        }

        public DesignLegend Legend
        {
            get { return _designChart.Legend; }
        }

        public ICommand OkCommand { get; private set; }
        public ICommand EditExpressionCommand { get; private set; }


        /// <summary>
        /// Creates the chart from the creation parameters and builds each child editor over it; the
        /// base view model gets the report entity in View mode.
        /// </summary>
        public ChartCreationAssistantViewModel(CreationParameters createParams)
            : base(createParams.VisualParent.GetDesignReport().ReportEntity, EditMode.View)
        {
            _createParams = createParams;

            _designChart = DesignChart.CreateInstance(createParams);

            _name = _designChart.Name;
            _chartProfile = new ChartProfile(_designChart);

            // The handler reacts only to Type, so the DataSetName write made by the
            // SelectedDataSet setter below does not trigger it.
            _designChart.PropertyChanged += OnChartPropertyChanged;

            // Filters start from an empty list.
            _filtersViewModel = new FiltersViewModel(_designChart, new List<DesignFilter>(), false);
            _chartDataViewModel = new ChartDataViewModel(_chartProfile);

            // The categories editor exists only when the profile uses categories and the first
            // category grouping is dynamic; otherwise it stays null.
            if (_chartProfile.UsesCategories && _designChart.CategoryGroupings.Count > 0 && _designChart.CategoryGroupings[0].DynamicCategories != null)
            {
                DesignDynamicCategories dynamicCategories = _designChart.CategoryGroupings[0].DynamicCategories;
                _categoriesGroupingViewModel = new GroupingDataViewModel(new EditableDynamicCategories(dynamicCategories));
            }

            // The series grouping editor stays null unless the first series grouping is dynamic,
            // and CreateChartCreationOptions, OnChartPropertyChanged and Validate allow for that.
            if (_designChart.SeriesGroupings.Count > 0 && _designChart.SeriesGroupings[0].DynamicSeries != null)
            {
                DesignDynamicSeries dynamicSeries = _designChart.SeriesGroupings[0].DynamicSeries;
                _seriesGroupingViewModel = new GroupingDataViewModel(new EditableDynamicSeries(dynamicSeries, _chartProfile.SeriesColourLabel));
            }

            var report = _designChart.GetDesignReport();
            _dataSets = new List<DesignDataSetDefn>(report.DataSetDefinitions);
            // Sorted with the data set assistant's comparer; the first entry after sorting becomes
            // the default, and the setter writes its name onto the chart.
            _dataSets.Sort(DataSetAssistantViewModel.DataSetComparer);
            SelectedDataSet = _dataSets.Count > 0 ? _dataSets[0] : null;

            OkCommand = new DelegateCommand(OnOk);
            EditExpressionCommand = new DelegateCommand(OnEditExpression);

            _supportedPalettes = BuildStandardValues(new PaletteConverter());
            // The fields are set directly, not through PaletteValue and SelectedSubType, so the
            // existing expressions are not rewritten during setup.
            _paletteValue = Palette.Expression;

            _subTypeConverter = new ChartSubTypeConverter();
            _supportedChartSubTypes = BuildStandardValues(_subTypeConverter);
            _selectedSubType = ChartSubTypeExpression.Expression;

            // The field already starts at 0, so this raises no notification.
            SelectedTabIndex = 0;

            // Hooked last, after the fields above already hold the initial expression text.
            Palette.PropertyChanged += OnPaletteExpressionChanged;
            ChartSubTypeExpression.PropertyChanged += OnSubTypeExpressionChanged;
        }


        // From: ChartControlProperties.BuildChartSubtypeList() and ChartControlProperties.BuildPalettesList()
        private Dictionary<string, NamedSelectFromValue> BuildStandardValues(ExpressionStandardListConverter converter)
        {
            // A null converter gives an empty dictionary; if two entries share a name, the later
            // one overwrites the earlier.
            Dictionary<string, NamedSelectFromValue> namedValues = new Dictionary<string, NamedSelectFromValue>();
            if (converter != null)
            {
                // The context carries the chart so the converter can base its list on it.
                ICollection standardValues = converter.GetStandardValues(new DesignTypeDescriptorContext(null, _designChart));
                foreach (NamedSelectFromValue standardValue in standardValues)
                {
                    namedValues[standardValue.Name] = standardValue;
                }
            }

            return namedValues;
        }

        /// <summary>
        /// Collects the dialog's state for the caller: the name, the selected data set's name (null
        /// when none), the chart's caption, subtype, palette and legend as its properties return
        /// them, the filters, the dynamic groupings and the data values.
        /// </summary>
        private ChartCreationOptions CreateChartCreationOptions()
        {
            ChartCreationOptions chartProperties = new ChartCreationOptions();
            chartProperties.Name = Name;
            chartProperties.DataSetName = _selectedDataSet?.Name;
            chartProperties.Caption = Caption;
            chartProperties.ChartType = ChartType;
            chartProperties.Subtype = ChartSubTypeExpression;
            chartProperties.Palette = Palette;
            chartProperties.Legend = Legend;
            chartProperties.Filters.AddRange(_filtersViewModel.Filters);

            if (_chartProfile.UsesCategories && _categoriesGroupingViewModel != null)
            {
                // Pending grouping edits are committed before DesignItem is read; the as-cast
                // yields null if the item is of another type.
                _categoriesGroupingViewModel.CommitChanges();
                chartProperties.Categories = _categoriesGroupingViewModel.EditableGrouping.DesignItem as DesignDynamicCategories;
            }
            if (_seriesGroupingViewModel != null)
            {
                _seriesGroupingViewModel.CommitChanges();
                chartProperties.Series = _seriesGroupingViewModel.EditableGrouping.DesignItem as DesignDynamicSeries;
            }
            chartProperties.DataValues = _chartDataViewModel.ChartDataValues;

            return chartProperties;
        }

        private void OnOk(object parameter)
        {
            Validate();
            // Options are built and stored only when Validate left no errors; otherwise the dialog
            // stays open on the tab Validate selected.
            if (Errors.Count < 1)
            {
                _createParams.ExtraParameters = CreateChartCreationOptions();
                Close(true);
            }
        }

        private void OnEditExpression(object parameter)
        {
            // Any parameter that is not a DesignExpression is ignored.
            DesignExpression expression = parameter as DesignExpression;
            if (expression != null)
            {
                ExpressionEditorViewModel expressionViewModel = new ExpressionEditorViewModel(expression);
                ExpressionEditorWindow expressionEditor = new ExpressionEditorWindow { DataContext = expressionViewModel };

                // The editor is modal; only an explicit true counts as accepted, while false or
                // null leaves the notification unraised.
                bool? result = expressionEditor.ShowDialog();
                if (result == true)
                {
                    // The editor may not notify the changed expression, so raise it explicitly.
                    expression.OnPropertyChanged("Expression");
                }
            }
        }

        private void OnChartPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Type changes matter; the profile refreshes first because the data editor was
            // built over that same profile, and the series editor then takes the profile's new
            // colour label.
            if (e.PropertyName == "Type")
            {
                _chartProfile.RefreshData();
                _chartDataViewModel.RefreshData();
                if (_seriesGroupingViewModel != null)
                {
                    _seriesGroupingViewModel.ColourLabel = _chartProfile.SeriesColourLabel;
                }
                OnPropertyChanged("ChartProfile");
            }
        }

        private void OnSubTypeExpressionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Expression")
            {
                // Writes the field rather than the setter, so the expression is not written back
                // while its own change is being reported.
                _selectedSubType = ChartSubTypeExpression.Expression;
                OnPropertyChanged("SelectedSubType");
            }
        }

        private void OnPaletteExpressionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Expression")
            {
                _paletteValue = Palette.Expression;
                OnPropertyChanged("PaletteValue");
            }
        }

        private void ValidateExpression(DesignExpression expression, string propertyName, List<BrokenRule> brokenRules)
        {
            // A null or empty result from the expression means it is valid.
            string error = expression.ValidateExpression();
            if (!String.IsNullOrEmpty(error))
            {
                brokenRules.Add(new BrokenRule(Entity, propertyName, error));
            }
        }


        public override bool CanClose(bool closeResult)
        {
            // Asks the base with true whatever result was requested.
            return base.CanClose(true);
        }

        public override void Close(bool closeResult)
        {
            // Handlers are removed before the chart is deleted, so the Delete below cannot reach
            // them.
            _designChart.PropertyChanged -= OnChartPropertyChanged;
            ChartSubTypeExpression.PropertyChanged -= OnSubTypeExpressionChanged;
            Palette.PropertyChanged -= OnPaletteExpressionChanged;

            base.Close(closeResult);

            // Remove the design item geometry so the design model doesn't pick it up.
            _designChart.Delete();
        }

        public override void Validate()
        {
            // Cleared first so a repeated OK shows only the current problems.
            Errors.Clear();
            base.Validate();

            // Validate each tab and set the tabindex of the first tab that has errors
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // Tab indices are 0 general, 1 filters, 2 categories, 3 series and 4 data; only the
            // first failing check sets it. For example, a blank name plus invalid filters gives 0,
            // because later checks only set it while it is still -1.
            int showTab = -1;

            if (string.IsNullOrWhiteSpace(_name))
            {
                brokenRules.Add(new BrokenRule(Entity, "Name", "DesignChart_Name_RequiredField"));
            }

            // Generic universal tab...
            ValidateExpression(Caption, "Caption", brokenRules);
            ValidateExpression(ChartSubTypeExpression, "SubType", brokenRules);
            ValidateExpression(Palette, "Palette", brokenRules);
            if (brokenRules.Count > 0)
            {
                showTab = 0;
            }

            // Filter tab...
            if (!ViewModelHelper.IsValidViewModel(_filtersViewModel, brokenRules))
            {
                if (showTab < 0)
                {
                    showTab = 1;
                }
            }

            // Categories tab...will always be page 2 when visible
            if (_chartProfile.UsesCategories)
            {
                // At least one of the categories or series groupings must be populated; both
                // messages go straight into Errors, each formatted with both tab labels.
                if ((_categoriesGroupingViewModel == null || !_categoriesGroupingViewModel.IsGroupingPopulated) &&
                    (_seriesGroupingViewModel == null || !_seriesGroupingViewModel.IsGroupingPopulated))
                {
                    string message = ReportingResourceHelper.GetResourceString("EditChartData_CategoryOrSeriesExprMustBeSet");
                    Errors.Add(new BrokenRule(Entity, "SeriesGroupingExpression", string.Format(message, _chartProfile.CategoryTabLabel, _chartProfile.SeriesTabLabel)));
                    Errors.Add(new BrokenRule(Entity, "CategoryGroupingExpression", string.Format(message, _chartProfile.CategoryTabLabel, _chartProfile.SeriesTabLabel)));
                    if (showTab < 0)
                    {
                        showTab = 2;
                    }
                }
            }
            // Series tab...will always be page 3 when visible
            else
            {
                // Without categories, the series grouping alone must be populated.
                if (_seriesGroupingViewModel == null || !_seriesGroupingViewModel.IsGroupingPopulated)
                {
                    string message = ReportingResourceHelper.GetResourceString("EditChartData_GroupExprMustBeSet");
                    Errors.Add(new BrokenRule(Entity, "SeriesGroupingExpression", String.Format(message, _chartProfile.SeriesTabLabel)));
                    if (showTab < 0)
                    {
                        showTab = 3;
                    }
                }
            }
            // Runs whether or not the profile uses categories; a failure moves the tab only if no
            // earlier check chose one.
            if (!ViewModelHelper.IsValidViewModel(_categoriesGroupingViewModel, brokenRules))
            {
                if (showTab < 0)
                {
                    showTab = 2;
                }
            }
            if (!ViewModelHelper.IsValidViewModel(_seriesGroupingViewModel, brokenRules))
            {
                if (showTab < 0)
                {
                    showTab = 3;
                }
            }

            // Data tab...always the last tab
            if (!ViewModelHelper.IsValidViewModel(_chartDataViewModel, brokenRules))
            {
                if (showTab < 0)
                {
                    showTab = 4;
                }
            }

            // Rules gathered in brokenRules reach Errors only when some check chose a tab; the
            // grouping messages above were added to Errors directly.
            if (showTab >= 0)
            {
                SelectedTabIndex = showTab;
                Errors.AddRange(brokenRules.ToArray());
            }
        }
    }
}
