/*
 * Drives a four-tab assistant that gathers the settings for a new table and hands them back
 * through the creation parameters. The constructor creates a scratch DesignTable from those
 * parameters and gives it to the data set, layout, sorting and filter view models, which edit its
 * fields, sorting and filters directly. On OK, Validate runs every sub-model, collects their
 * errors and jumps to the first failing tab. With no errors, TableProperties copies the choices
 * into ExtraParameters, and then Close deletes the scratch table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Input;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// ViewModel for the table creation assistant.
    /// </summary>
    public class TableCreationAssistantViewModel : BaseViewModel<ReportDefinition>
    {
        #region Fields

        private CreationParameters _createParams = null;
        private DataSetAssistantViewModel _dataSetModel = null;
        private ContainerLayoutAssistantViewModel _layoutModel = null;
        private SortingViewModel _sortingModel = null;
        private FiltersViewModel _filtersModel = null;
        /// <summary>
        /// Scratch table owned by this assistant; it only carries the edits and is deleted on Close
        /// whatever the result.
        /// </summary>
        private DesignTable _table = null;
        private int _selectedTabIndex = 0;
        private ICommand _okCommand = null;

        #endregion

        #region Properties

        public DataSetAssistantViewModel DataSetModel
        {
            get { return _dataSetModel; }
        }

        public ContainerLayoutAssistantViewModel LayoutModel
        {
            get { return _layoutModel; }
        }

        public SortingViewModel SortingModel
        {
            get { return _sortingModel; }
        }

        public FiltersViewModel FiltersModel
        {
            get { return _filtersModel; }
        }

        public CreationParameters CreationOptions
        {
            get { return _createParams; }
        }

        public TableCreationOptions TableProperties
        {
            get
            {
                TableCreationOptions options = new TableCreationOptions();
                // The name is copied even when no data set is chosen; fields, label style, sorts
                // and filters are copied only once a data set is selected.
                options.Name = _dataSetModel.ReportItemName;

                if (_dataSetModel.SelectedDataSet != null)
                {
                    options.DataSetName = _dataSetModel.SelectedDataSet.Name;
                    options.Fields.AddRange(_dataSetModel.SelectedFields);
                    options.LabelStyle = _dataSetModel.SelectedLabelStyle;
                    options.Sorts.AddRange(_sortingModel.SortItems);
                    options.Filters.AddRange(_filtersModel.Filters);
                }

                // The style is serialized to an XML string only when it has content, and StyleXml
                // is left unset otherwise. This must be read before Close, which deletes the
                // table.
                if (_table.Style.IsPopulated)
                {
                    StringBuilder builder = new StringBuilder();
                    using (XmlWriter writer = XmlWriter.Create(builder))
                        _table.Style.ToXml(writer);
                    options.StyleXml = builder.ToString();
                }
                return options;
            }
        }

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

        public ICommand OkCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }
                return _okCommand;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public TableCreationAssistantViewModel(CreationParameters createParams)
            : base(createParams.VisualParent.GetDesignReport().ReportEntity, EditMode.View)
        {
            _createParams = createParams;

            _selectedTabIndex = 0;
            // Each sub-model below is bound to this same table instance, so their edits meet in
            // one object that TableProperties later reads.
            _table = DesignTable.CreateInstance(_createParams);

            _dataSetModel = new DataSetAssistantViewModel(_table, false);
            _layoutModel = new ContainerLayoutAssistantViewModel(_table);
            _sortingModel = new SortingViewModel(_table, _table.Details.Sorting);
            _filtersModel = new FiltersViewModel(_table, _table.Filters, false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// CanClose method for TableCreationAssistantViewModel.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            // Cancelling always closes, while confirming defers to the base check.
            if (!closeResult)
                return true;
            else
                return base.CanClose(closeResult);
        }

        /// <summary>
        /// Close method for TableCreationAssistantViewModel.
        /// </summary>
        public override void Close(bool closeResult)
        {
            base.Close(closeResult);
            // The table is deleted after the base close, on OK and on cancel alike.
            _table.Delete();
        }

        public override void Validate()
        {
            // Clearing first keeps errors from an earlier OK attempt out of this run.
            Errors.Clear();

            int tabWithErrors = -1;

            // Tab indices 0 to 3 match data set, layout, sorting and filters. Each sub-model is
            // validated even after an earlier failure, because TryValidateViewModel is evaluated
            // before the tabWithErrors test. For example, if layout and filters both fail, both
            // error sets are collected and tab 1 is selected.
            if (!TryValidateViewModel(_dataSetModel))
                tabWithErrors = 0;
            if (!TryValidateViewModel(_layoutModel) && tabWithErrors < 0)
                tabWithErrors = 1;
            if (!TryValidateViewModel(_sortingModel) && tabWithErrors < 0)
                tabWithErrors = 2;
            if (!TryValidateViewModel(_filtersModel) && tabWithErrors < 0)
                tabWithErrors = 3;

            if (tabWithErrors >= 0)
                SelectedTabIndex = tabWithErrors;
        }

        /// <summary>
        /// Runs the sub-model's own validation, appends any broken rules it reports to this model's
        /// Errors, and returns false when there were any.
        /// </summary>
        private bool TryValidateViewModel(BaseViewModel<ReportDefinition> viewModel)
        {
            viewModel.Validate();

            if (viewModel.Errors != null && viewModel.Errors.Count > 0)
            {
                foreach (LormeNix.Foundation.Validation.BrokenRule rule in viewModel.Errors)
                    Errors.Add(rule);
                return false;
            }

            return true;
        }

        #endregion

        #region Commands

        private class OkCmd : BaseCommand<TableCreationAssistantViewModel>
        {
            public OkCmd(TableCreationAssistantViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                ViewModel.Validate();
                // With errors, the window stays open on the tab chosen by Validate.
                if (ViewModel.Errors.Count < 1)
                {
                    // The options are captured before Close, since Close deletes the table whose
                    // style TableProperties reads.
                    ViewModel.CreationOptions.ExtraParameters = ViewModel.TableProperties;
                    ViewModel.Close(true);
                }
            }
        }

        #endregion
    }
}
