/*
 * View model behind the designer's property grid. It holds the main designer view model and hands
 * out the commands that property editors bind to. Most command properties build their command on
 * first read, passing in the main view model, and cache it so that every later read returns the
 * same instance. DesignExpressionEditorCommand instead caches the main view model's own command,
 * and BlockWidthEditorCommand is built from this object. The two commands created in the
 * constructor open modal dialogs for precalculated values and custom chart colours, inside a
 * recorded change. RequestInvalidateRequery passes change notices on to bindings and also raises
 * GroupNames when data sets change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using PrecalculatedValue = LormeNix.Reporting.ReportEngine.Core.PrecalculatedValue;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Each instance keeps its own command caches, so all bindings that read the same property of
    /// one instance share a single command object.
    /// </summary>
    public class PropertiesWindowUCViewModel : BaseViewModel
    {
        #region Members
        /// <summary>
        /// Set once in the constructor and never reassigned in this class; every command property
        /// and both dialog methods reach the designer through it.
        /// </summary>
        private DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// Each of these backing fields stays null until its matching property is first read, and
        /// it then holds that command for the life of this instance.
        /// </summary>
        private ICommand _DesignStylesEditorCommand;
        private ICommand _DesignExpressionEditorCommand;
        private ICommand _DesignCodeEditorCommand;
        private ICommand _DesignModulesClassesEditorCommand;
        private ICommand _DesignReportParametersEditorCommand;
        private ICommand _DesignReportSettingDefinitionsEditorCommand;
        private ICommand _ConfigurePrerequisiteCommandCommand;
        private ICommand _editChartDataCommand;
        private ICommand _SharedImageEditorCommand;
        private ICommand _ReportSettingsEditorCommand;
        private ICommand _ReportCategoriesEditorCommand;
        private ICommand _GroupingSortingEditorCommand;
        private ICommand _BorderEditorCommand;
        private ICommand _EditActivePreviewValuesCommand;
        private ICommand _SelectSubReportCommand;
        private ICommand _EditSubreportParametersCommand;
        private ICommand _EditEmbeddedImagesCommand;
        private ICommand _EditEmbeddedValueListsCommand;
        private ICommand _BrowseForImageCommand;
        private ICommand _filtersEditorCommand;
        private ICommand _sortingEditorCommand;
        private ICommand _reportPageSizeEditorCommand;
        private ICommand _reportTranslationEditorCommand;
        private ICommand _blockWidthEditorCommand;
        private ICommand _allowedPrimaryContextTypesEditorCommand;
        private ICommand _changeSecuredStateCommand;
        #endregion


        #region Constructor

        public PropertiesWindowUCViewModel(DesignerMainViewModel designerMainViewModel)
        {
            // The main view model is stored first; the command properties need it, though they
            // only read it when first accessed.
            this._designerMainViewModel = designerMainViewModel;
            // Unlike the lazily cached commands, these two are created at once and wrap private
            // methods of this class, so they run against this view model rather than a nested
            // command type.
            this.EditPrecalcValuesCommand = new DelegateCommand(this.EditPrecalculatedValues);
            this.EditCustomPaletteCommand = new DelegateCommand(this.EditCustomPalette);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Read-only access to the main view model, which the command properties pass to the nested
        /// command types they create.
        /// </summary>
        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return _designerMainViewModel;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no DesignReport is loaded, so bound editors must
        /// accept a null source. Otherwise it builds a new list on every read from the grouping
        /// names followed by the data set names, then sorts it with the default string comparer.
        /// Duplicates across the two sources are kept. For example, groupings ["Region"] and data
        /// sets ["Orders", "Customers"] give ["Customers", "Orders", "Region"].
        /// </summary>
        public ICollection<string> GroupNames
        {
            get
            {
                List<string> retVal = null;

                if (this.DesignerMainViewModel.DesignReport != null)
                {
                    DesignReport report = this.DesignerMainViewModel.DesignReport;
                    // Built with the list constructor and AddRange, so sorting here reorders only
                    // this new list and leaves the report's own name collections untouched.
                    retVal = new List<string>(report.DesignGroupingNames.Names);
                    retVal.AddRange(report.DataSetNames.Names);
                    retVal.Sort();
                }

                return retVal;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the design styles editor.
        /// </summary>
        public ICommand DesignStylesEditorCommand
        {
            get
            {
                // The null check makes creation lazy: the first read constructs the command and
                // every later read returns the cached one. The other cached command properties
                // below follow the same pattern.
                if (_DesignStylesEditorCommand == null)
                {
                    _DesignStylesEditorCommand = new DesignerMainViewModel.DesignStylesEditorCmd(this.DesignerMainViewModel);
                }
                return _DesignStylesEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report expression editor.
        /// </summary>
        public ICommand DesignExpressionEditorCommand
        {
            get
            {
                if (_DesignExpressionEditorCommand == null)
                {
                    // This property stores the main view model's existing command instead of
                    // constructing a nested command. The value is captured on first read, so if
                    // the main view model later swaps its command, this property still returns the
                    // old one.
                    _DesignExpressionEditorCommand = this.DesignerMainViewModel.DesignExpressionEditorCommand;
                }
                return _DesignExpressionEditorCommand;
            }
        }


        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report code editor.
        /// </summary>
        public ICommand DesignCodeEditorCommand
        {
            get
            {
                if (_DesignCodeEditorCommand == null)
                {
                    _DesignCodeEditorCommand = new DesignerMainViewModel.DesignCodeEditorCmd(this.DesignerMainViewModel);
                }
                return _DesignCodeEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report modules/classes editor.
        /// </summary>
        public ICommand DesignModulesClassesEditorCommand
        {
            get
            {
                if (_DesignModulesClassesEditorCommand == null)
                {
                    _DesignModulesClassesEditorCommand = new DesignerMainViewModel.DesignModulesClassesEditorCmd(this.DesignerMainViewModel);
                }
                return _DesignModulesClassesEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report parameters editor.
        /// </summary>
        public ICommand DesignReportParametersEditorCommand
        {
            get
            {
                if (_DesignReportParametersEditorCommand == null)
                {
                    _DesignReportParametersEditorCommand = new DesignerMainViewModel.DesignReportParametersEditorCmd(this.DesignerMainViewModel);
                }
                return _DesignReportParametersEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report setting definitions editor.
        /// </summary>
        public ICommand DesignReportSettingDefinitionsEditorCommand
        {
            get
            {
                if (_DesignReportSettingDefinitionsEditorCommand == null)
                {
                    _DesignReportSettingDefinitionsEditorCommand = new DesignerMainViewModel.DesignReportSettingDefinitionsEditorCmd(this.DesignerMainViewModel);
                }
                return _DesignReportSettingDefinitionsEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the prerequisite report command editor.
        /// </summary>
        public ICommand ConfigurePrerequisiteCommandCommand
        {
            get
            {
                if (_ConfigurePrerequisiteCommandCommand == null)
                {
                    _ConfigurePrerequisiteCommandCommand = new DesignerMainViewModel.ConfigurePrerequisiteCommandCmd(this.DesignerMainViewModel);
                }
                return _ConfigurePrerequisiteCommandCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the edit chart data editor.
        /// </summary>
        public ICommand EditChartDataCommand
        {
            get
            {
                if (_editChartDataCommand == null)
                {
                    _editChartDataCommand = new DesignerMainViewModel.EditChartDataCmd(this.DesignerMainViewModel);
                }
                return _editChartDataCommand;
            }
        }

        /// <summary>
        /// Cached on first read like the commands above, backed by the main view model's
        /// SharedImageEditorCmd.
        /// </summary>
        public ICommand SharedImageEditorCommand
        {
            get
            {
                if (_SharedImageEditorCommand == null)
                {
                    _SharedImageEditorCommand = new DesignerMainViewModel.SharedImageEditorCmd(this.DesignerMainViewModel);
                }
                return _SharedImageEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report setting editor.
        /// </summary>
        public ICommand ReportSettingsEditorCommand
        {
            get
            {
                if (_ReportSettingsEditorCommand == null)
                {
                    _ReportSettingsEditorCommand = new DesignerMainViewModel.SettingsEditorCmd(this.DesignerMainViewModel);
                }
                return _ReportSettingsEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report categories editor.
        /// </summary>
        public ICommand ReportCategoriesEditorCommand
        {
            get
            {
                // The same lazy pattern, written with explicit this qualifiers; the behaviour is
                // unchanged.
                if (this._ReportCategoriesEditorCommand == null)
                {
                    this._ReportCategoriesEditorCommand = new DesignerMainViewModel.ReportCategoriesEditorCmd(this.DesignerMainViewModel);
                }

                return this._ReportCategoriesEditorCommand;
            }
        }

        /// <summary>
        /// Cached on first read, backed by the main view model's GroupingSortingEditorCmd.
        /// </summary>
        public ICommand GroupingSortingEditorCommand
        {
            get
            {
                if (this._GroupingSortingEditorCommand == null)
                {
                    this._GroupingSortingEditorCommand = new DesignerMainViewModel.GroupingSortingEditorCmd(this.DesignerMainViewModel);
                }

                return this._GroupingSortingEditorCommand;
            }
        }

        /// <summary>
        /// Cached on first read, backed by the main view model's BorderEditorCmd.
        /// </summary>
        public ICommand BorderEditorCommand
        {
            get
            {
                if (this._BorderEditorCommand == null)
                {
                    this._BorderEditorCommand = new DesignerMainViewModel.BorderEditorCmd(this.DesignerMainViewModel);
                }

                return this._BorderEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the active preview values editor for active report settings.
        /// </summary>
        public ICommand EditActivePreviewValuesCommand
        {
            get
            {
                if (_EditActivePreviewValuesCommand == null)
                {
                    _EditActivePreviewValuesCommand = new DesignerMainViewModel.EditActivePreviewValuesCmd(this.DesignerMainViewModel);
                }
                return _EditActivePreviewValuesCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for selecting a sub-report.
        /// </summary>
        public ICommand SelectSubreportCommand
        {
            get
            {
                if (_SelectSubReportCommand == null)
                {
                    _SelectSubReportCommand = new DesignerMainViewModel.SelectSubreportCmd(this.DesignerMainViewModel);
                }
                return _SelectSubReportCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for editing sub-report parameters.
        /// </summary>
        public ICommand EditSubreportParametersCommand
        {
            get
            {
                if (_EditSubreportParametersCommand == null)
                {
                    _EditSubreportParametersCommand = new DesignerMainViewModel.EditSubreportParametersCmd(this.DesignerMainViewModel);
                }
                return _EditSubreportParametersCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for editing embedded images.
        /// </summary>
        public ICommand EditEmbeddedImagesCommand
        {
            get
            {
                if (_EditEmbeddedImagesCommand == null)
                {
                    _EditEmbeddedImagesCommand = new DesignerMainViewModel.EditEmbeddedImagesCmd(this.DesignerMainViewModel);
                }
                return _EditEmbeddedImagesCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for editing embedded value lists.
        /// </summary>
        public ICommand EditEmbeddedValueListsCommand
        {
            get
            {
                if (_EditEmbeddedValueListsCommand == null)
                {
                    _EditEmbeddedValueListsCommand = new DesignerMainViewModel.EditEmbeddedValueListsCmd(this.DesignerMainViewModel);
                }
                return _EditEmbeddedValueListsCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for browsing for an image source.
        /// </summary>
        public ICommand BrowseForImageCommand
        {
            get
            {
                if (_BrowseForImageCommand == null)
                {
                    _BrowseForImageCommand = new DesignerMainViewModel.BrowseForImageCmd(this.DesignerMainViewModel);
                }
                return _BrowseForImageCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report filters editor.
        /// </summary>
        public ICommand FiltersEditorCommand
        {
            get
            {
                if (_filtersEditorCommand == null)
                {
                    _filtersEditorCommand = new DesignerMainViewModel.FiltersEditorCmd(this.DesignerMainViewModel);
                }
                return _filtersEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report sorting editor.
        /// </summary>
        public ICommand SortingEditorCommand
        {
            get
            {
                if (_sortingEditorCommand == null)
                {
                    _sortingEditorCommand = new DesignerMainViewModel.SortingEditorCmd(this.DesignerMainViewModel);
                }
                return _sortingEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report page size editor.
        /// </summary>
        public ICommand ReportPageSizeEditorCommand
        {
            get
            {
                if (_reportPageSizeEditorCommand == null)
                {
                    _reportPageSizeEditorCommand = new DesignerMainViewModel.ReportPageSizeEditorCmd(this.DesignerMainViewModel);
                }
                return _reportPageSizeEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for displaying the report translation editor.
        /// </summary>
        public ICommand ReportTranslationEditorCommand
        {
            get
            {
                if (_reportTranslationEditorCommand == null)
                {
                    _reportTranslationEditorCommand = new DesignerMainViewModel.ReportTranslationEditorCmd(this.DesignerMainViewModel);
                }
                return _reportTranslationEditorCommand;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this command is the nested BlockWidthEditorCmd defined at the end
        /// of this class, and it receives this view model rather than the main one.
        /// </summary>
        public ICommand BlockWidthEditorCommand
        {
            get
            {
                if (_blockWidthEditorCommand == null)
                {
                    _blockWidthEditorCommand = new BlockWidthEditorCmd(this);
                }
                return _blockWidthEditorCommand;
            }
        }

        /// <summary>
        /// Cached on first read, backed by the main view model's MultiContextEditorCmd.
        /// </summary>
        public ICommand AllowedPrimaryContextTypesEditorCommand
        {
            get
            {
                if (_allowedPrimaryContextTypesEditorCommand == null)
                {
                    _allowedPrimaryContextTypesEditorCommand = new DesignerMainViewModel.MultiContextEditorCmd(this.DesignerMainViewModel);
                }
                return _allowedPrimaryContextTypesEditorCommand;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand"/> for changing the secured state of the loaded report.
        /// </summary>
        public ICommand ChangeSecuredStateCommand
        {
            get
            {
                if (_changeSecuredStateCommand == null)
                {
                    _changeSecuredStateCommand = new DesignerMainViewModel.ChangeSecuredStateCmd(this.DesignerMainViewModel);
                }
                return _changeSecuredStateCommand;
            }
        }
        #endregion

        /// <summary>
        /// Assigned only in the constructor; the private setter keeps bindings from replacing it.
        /// </summary>
        public ICommand EditPrecalcValuesCommand { get; private set; }

        public ICommand EditCustomPaletteCommand { get; private set; }

        /// <summary>
        /// Forwards every property name, including "PropertyModelItemsChanged" and "DataSets", to
        /// OnNonEntityPropertyChanged. Only "DataSets" raises an extra GroupNames change first,
        /// because that list includes the data set names and must be re-read.
        /// "PropertyModelItemsChanged" never triggers the GroupNames notice.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            if (propertyName != "PropertyModelItemsChanged")
            {
                if (propertyName == "DataSets")
                {
                    OnPropertyChanged(nameof(GroupNames));
                }
            }

            OnNonEntityPropertyChanged(propertyName);
        }

        /// <summary>
        /// Expects the bound IPropertyModel as the command parameter. It returns without doing
        /// anything if the parameter is null, is of another type, or has empty Values, and it also
        /// does nothing if Value is not DesignPrecalculatedValues. Otherwise it opens the dialog
        /// inside a recorded change so the edit becomes one undo/redo step.
        /// </summary>
        private void EditPrecalculatedValues(object parameter)
        {
            var propModel = parameter as IPropertyModel;
            if (propModel == null || propModel.Values.IsNullOrEmpty())
            {
                return;
            }
            DesignPrecalculatedValues preCalcValues = propModel.Value as DesignPrecalculatedValues;

            if (preCalcValues != null)
            {
                using (var context = _designerMainViewModel.BeginRecordingChange("UndoRedo_EditCalculations", false))
                {
                    // The memento source is registered before the dialog opens, so the state is
                    // captured before any edits. The hard cast requires DesignParent to implement
                    // IDocumentPathNode; if it does not, the cast throws InvalidCastException.
                    context.AddMementoChangeSource((IDocumentPathNode)preCalcValues.DesignParent, preCalcValues);

                    // The dialog's view model receives the same DesignPrecalculatedValues instance
                    // that the property holds, not a copy made here.
                    var vm = new EditPrecalcValuesViewModel(preCalcValues);
                    var dlg = new EditPrecalcValuesWindow
                    {
                        DataContext = vm
                    };
                    // ShowDialog blocks until the window closes; the recording context stays open
                    // for that whole time.
                    bool? result = dlg.ShowDialog();
                    // A null result, meaning the window closed without a result, counts as cancel.
                    // Only on OK is the property model refreshed so the grid shows the new values.
                    if (result.GetValueOrDefault(false))
                    {
                        propModel.Refresh();
                    }
                }
            }
        }


        /// <summary>
        /// Follows the same guard pattern as EditPrecalculatedValues: it needs an IPropertyModel
        /// with non-empty Values whose Value is DesignCustomColours. It also requires the colours'
        /// DesignParent to be a DesignChart; otherwise it returns without opening anything or
        /// recording a change.
        /// </summary>
        private void EditCustomPalette(object parameter)
        {
            var propModel = parameter as IPropertyModel;
            if (propModel == null || propModel.Values.IsNullOrEmpty())
            {
                return;
            }

            DesignCustomColours coloursValues = propModel.Value as DesignCustomColours;

            if (coloursValues != null)
            {
                DesignChart designChart = coloursValues.DesignParent as DesignChart;
                if (designChart != null)
                {
                    // Record undo/redo step for altering Custom Palette colors and re-draw.
                    using (var context = _designerMainViewModel.BeginRecordingChange("UndoRedo_EditCustomPalette", false))
                    {
                        // The colour collection is registered as an indexed collection change
                        // source before the dialog opens, so changes to its entries fall inside
                        // this undo step.
                        context.AddIndexedCollectionChangeSource(coloursValues);

                        EditCustomColoursWindow editCustomColoursWindow = new EditCustomColoursWindow();
                        var vm = new EditCustomColoursViewModel(coloursValues);
                        editCustomColoursWindow.DataContext = vm;
                        // The chart is updated only on OK, using the colour list from the dialog's
                        // view model; cancel or a null result leaves the palette as it was.
                        if (editCustomColoursWindow.ShowDialog().GetValueOrDefault(false))
                        {
                            designChart.UpdateCustomPalette(vm.ColourValues);
                        }
                    }
                }
            }
        }

        #region BlockWidthEditorCmd
        /// <summary>
        /// Command built by BlockWidthEditorCommand and bound to the owning
        /// PropertiesWindowUCViewModel through the generic base class. Unlike the two dialog
        /// methods above, its Execute opens the dialog without starting a recorded change.
        /// </summary>
        internal class BlockWidthEditorCmd : BaseCommand<PropertiesWindowUCViewModel>
        {
            #region Constructor
            public BlockWidthEditorCmd(PropertiesWindowUCViewModel viewModel)
                : base(viewModel)
            {
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Acts only when the parameter is a DesignItemPropertyModel whose RawValue is
            /// DesignRSize. Any other parameter, including null, is ignored without error.
            /// </summary>
            public override void Execute(object parameter)
            {
                var model = parameter as DesignItemPropertyModel;
                if (model != null)
                {
                    DesignRSize size = model.RawValue as DesignRSize;
                    if (size != null)
                    {
                        // The dialog's view model starts from the current DesignRSize, which it
                        // receives directly.
                        BlockWidthEditorViewModel viewModel = new BlockWidthEditorViewModel(size);
                        var dlg = new BlockWidthEditorWindow
                        {
                            DataContext = viewModel
                        };

                        // As in the other dialogs, a null dialog result counts as cancel.
                        if (dlg.ShowDialog().GetValueOrDefault(false))
                        {
                            // The new width goes back through the property model's Value setter,
                            // replacing the property value with the dialog's BlockWidth only on
                            // OK.
                            model.Value = viewModel.BlockWidth;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
    }
}
