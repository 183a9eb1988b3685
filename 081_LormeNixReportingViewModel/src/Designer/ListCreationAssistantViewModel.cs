/*
 * Drives the assistant that creates a new list or flow list. The constructor creates a temporary
 * DesignList or DesignFlowList from the creation parameters. It then builds child view models on
 * it, one per tab: data set, flow layout (flow lists only), sorting, filters and grouping.
 * Validate runs every child, collects their errors and moves to the first tab with a problem. The
 * OK command validates and, when no errors remain, stores the settings from ListProperties in the
 * creation parameters before closing, and Close deletes the temporary list.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Commands;

#endregion

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class ListCreationAssistantViewModel : BaseViewModel<ReportDefinition>
    {
        #region Private Fields

        private DataSetAssistantViewModel _dataSetViewModel;
        private FlowLayoutAssistantViewModel _flowLayoutViewModel;
        private SortingViewModel _sortingViewModel;
        private FiltersViewModel _filtersViewModel;
        private GroupingAssistantViewModel _groupingViewModel;

        /// <summary>
        /// Index of the tab shown; Validate sets it to the first failing tab, numbered 0 data set,
        /// 1 flow layout, 2 sorting, 3 filters, 4 grouping.
        /// </summary>
        private Int32 _selectedTabIndex;

        private CreationParameters _createParams;
        /// <summary>
        /// Temporary list that the child view models work on; Close deletes it whatever the close
        /// result.
        /// </summary>
        private DesignList _designList;

        /// <summary>
        /// Set in the constructor from the requested type and never changed afterwards.
        /// </summary>
        private Boolean _isFlowList = false;
        private ICommand _okCommand;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the creation options.
        /// </summary>
        /// <value>The creation options.</value>
        
        public CreationParameters CreationOptions
        {
            get
            {
                return _createParams;
            }
        }

        public Boolean IsFlowList
        {
            get
            {
                return _isFlowList;
            }
        }

        
        public String WindowTitle
        {
            get
            {
                // Picks the resource key for the title by list kind.
                if(IsFlowList)
                    return ReportingResourceHelper.GetResourceString("NewFlowListAssistant_WindowTitle");
                return ReportingResourceHelper.GetResourceString("NewListAssistant_WindowTitle");
            }
        }

        
        public Int32 SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                if (_selectedTabIndex != value)
                {
                    _selectedTabIndex = value;
                    OnNonEntityPropertyChanged("SelectedTabIndex");
                }
            }
        }

        
        public DataSetAssistantViewModel DataSetViewModel
        {
            get
            {
                return _dataSetViewModel;
            }
        }

        
        public FlowLayoutAssistantViewModel FlowLayouViewModel
        {
            get
            {
                return _flowLayoutViewModel;
            }
        }

        
        public SortingViewModel SortingViewModel
        {
            get
            {
                return _sortingViewModel;
            }
        }

        
        public FiltersViewModel FiltersViewModel
        {
            get
            {
                return _filtersViewModel;
            }
        }

        
        public GroupingAssistantViewModel GroupingViewModel
        {
            get
            {
                return _groupingViewModel;
            }
        }

        
        public ICommand OkCommand
        {
            get
            {
                // Created on the first read and reused afterwards.
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }
                return _okCommand;
            }
        }

        
        /// <summary>
        /// Builds a new ListCreationOptions on every read. The name is always copied. Every other
        /// setting is copied only when a data set is selected, and the flow direction and repeat
        /// sizes only for a flow list, with both sizes converted to invariant format.
        /// </summary>
        public ListCreationOptions ListProperties
        {
            get
            {
                ListCreationOptions properties = new ListCreationOptions();
                properties.Name = _dataSetViewModel.ReportItemName;
                if (_dataSetViewModel.SelectedDataSet != null)
                {
                    properties.DataSetName = _dataSetViewModel.SelectedDataSet.Name;

                    properties.Fields.AddRange(_dataSetViewModel.SelectedFields);
                    properties.AddLabels = _dataSetViewModel.GenerateLabels;

                    properties.LabelStyle = _dataSetViewModel.SelectedLabelStyle;
                    properties.ApplyVerticalOrientation = _dataSetViewModel.ApplyVerticalOrientation;

                    if (_flowLayoutViewModel != null)
                    {
                        properties.FlowDirection = _flowLayoutViewModel.FlowDirection;

                        properties.RepeatWidth = RSize.ConvertSizeToInvariantFormat(_flowLayoutViewModel.RepeatWidth);
                        properties.RepeatHeight = RSize.ConvertSizeToInvariantFormat(_flowLayoutViewModel.RepeatHeight);
                    }
                    properties.Sorts.AddRange(_sortingViewModel.SortItems);
                    properties.Filters.AddRange(_filtersViewModel.Filters);

                    properties.GroupingName = _groupingViewModel.GroupName;
                    properties.GroupingExpressions.AddRange(_groupingViewModel.GroupExpressions);
                    properties.GroupingFilters.AddRange(_groupingViewModel.FilterExpressions);
                    properties.GroupingPageBreakAtStart = _groupingViewModel.PageBreakAtStartGroup;
                    properties.GroupingPageBreakAtEnd = _groupingViewModel.PageBreakAtEndGroup;
                }
                return properties;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Only an exact DesignFlowList type gives a flow list; any other type creates a plain
        /// DesignList and leaves the flow layout view model null.
        /// </summary>
        public ListCreationAssistantViewModel(CreationParameters createParams, Type dataType) : base(createParams.VisualParent.GetDesignReport().ReportEntity, EditMode.View)
        {
            _createParams = createParams;
            if (dataType == typeof(DesignFlowList))
            {
                _isFlowList = true;
                _designList = DesignFlowList.CreateInstance(createParams);
                _flowLayoutViewModel = new FlowLayoutAssistantViewModel((DesignFlowList)_designList);
            }
            else
            {
                _isFlowList = false;
                _designList = DesignList.CreateInstance(createParams);
                _flowLayoutViewModel = null;
            }
           

            _dataSetViewModel = new DataSetAssistantViewModel(_designList, true);
            // Sorting and filters start from new empty lists, and grouping is built on the
            // temporary list's ListGrouping.
            _sortingViewModel = new SortingViewModel(_designList, new List<DesignSortBy>());
            _filtersViewModel = new FiltersViewModel(_designList, new List<DesignFilter>(), false);
            _groupingViewModel = new GroupingAssistantViewModel(_designList.ListGrouping, false, true, true);

            // The field already defaults to 0, so this assignment raises no change event.
            SelectedTabIndex = 0;

        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Overridden Close allows us to cancel the temp items if we want it to.
        /// </summary>
        /// <param name="closeResult"></param>
        /// <returns></returns>
        public override Boolean CanClose(Boolean closeResult)
        {

            // Closing without a result is always allowed; a positive close defers to the base
            // check.
            if (!closeResult)
            {
                return true;
            }
            return base.CanClose(closeResult);
        }

        /// <summary>
        /// Overridden Close allows us to cancel the temp items if we want it to.
        /// </summary>
        /// <param name="closeResult"></param>
        /// <returns></returns>
        public override void Close(Boolean closeResult)
        {
            // The temporary list is deleted after the base close on both OK and cancel, so the
            // settings must already be in CreationOptions by then.
            base.Close(closeResult);
            _designList.Delete();
        }
        #endregion

        #region Overridden Validation Rules
        public override void Validate()
        {
            // Errors is cleared first. errorTabIndex stays null until the first failure, so later
            // failures can't overwrite it: if sorting and grouping both fail, tab 2 is selected.
            // Every child is still validated, so all their errors are collected.
            Errors.Clear();
            Int32? errorTabIndex = null;

            if (!TryValidateViewModel(_dataSetViewModel))
            {
                if (errorTabIndex == null)
                {
                    errorTabIndex = 0;
                }
            }
            // The flow layout tab is checked only for flow lists, so tab 1 is never picked for a
            // plain list.
            if (_flowLayoutViewModel != null)
            {
                if (!TryValidateViewModel(_flowLayoutViewModel))
                {
                    if (errorTabIndex == null)
                    {
                        errorTabIndex = 1;
                    }
                }
            }
            if (!TryValidateViewModel(_sortingViewModel))
            {
                if (errorTabIndex == null)
                {
                    errorTabIndex = 2;
                }
            }
            if (!TryValidateViewModel(_filtersViewModel))
            {
                if (errorTabIndex == null)
                {
                    errorTabIndex = 3;
                }
            }
            // Only when grouping validation passes is a group name equal to the list name also
            // rejected under "GroupName". The == test is ordinal and case-sensitive, so "List1"
            // and "list1" do not clash.
            if (TryValidateViewModel(_groupingViewModel))
            {
                // Additional validation
                if (_dataSetViewModel.ReportItemName == _groupingViewModel.GroupName)
                {
                    Errors.Add(new BrokenRule(Entity, "GroupName", ReportingResourceHelper.GetResourceString("DesignGrouping_NameNotUnique")));
                    if (errorTabIndex == null)
                    {
                        errorTabIndex = 4;
                    }
                }
            }
            else
            {
                if (errorTabIndex == null)
                {
                    errorTabIndex = 4;
                }
            }

            // When no check failed, the current tab is left unchanged.
            if (errorTabIndex != null)
            {
                SelectedTabIndex = (Int32)errorTabIndex;
            }

        }

        /// <summary>
        /// Runs the child's Validate, copies each of its errors into this view model's Errors, and
        /// returns false when there was any.
        /// </summary>
        private Boolean TryValidateViewModel(BaseViewModel<ReportDefinition> viewModel)
        {
            viewModel.Validate();
            if (viewModel.Errors != null && viewModel.Errors.Count > 0)
            {
                foreach (BrokenRule rule in viewModel.Errors)
                {
                    Errors.Add(rule);
                }
                return false;
            }
            return true;
        }
        #endregion


        #region Commands

        class OkCmd : BaseCommand<ListCreationAssistantViewModel>
        {
            public OkCmd(ListCreationAssistantViewModel viewModel) : base(viewModel)
            {

            }
            /// <summary>
            /// Validate may switch tabs. Only when Errors is empty are the options stored and the
            /// assistant closed with true; otherwise it stays open.
            /// </summary>
            public override void Execute(object parameter)
            {
                ViewModel.Validate();

                if (ViewModel.Errors.Count < 1)
                {
                    ViewModel.CreationOptions.ExtraParameters = ViewModel.ListProperties;
                    ViewModel.Close(true);
                }
            }
        }
        #endregion
    }
}
