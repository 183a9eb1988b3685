using System;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;
using ReportingResourceHelper = LormeNix.Reporting.Resources.ReportingResourceHelper;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The view model to control the edit chart dialog
    /// </summary>
    public class EditChartDataViewModel : BaseViewModel<ReportDefinition>
    {
        private DesignChart _chart;
        private Int32 _selectedTab;
        private ChartProfile _profile;

        private ChartDataViewModel _chartDataViewModel;
        private GroupingDataViewModel _categoriesGroupingViewModel;
        private GroupingDataViewModel _seriesGroupingViewModel;

        private ICommand _okCommand;

        /// <summary>
        /// Initializes a new instance of EditChartDataViewModel
        /// </summary>
        /// <param name="chart">The DesignChart being edited.</param>
        public EditChartDataViewModel(DesignChart chart)
            : base(chart.GetDesignReport().ReportEntity, EditMode.Edit)
        {
            this._chart = chart;
            // The profile decides whether categories are used and supplies tab labels, so it is
            // built before the grouping view models.
            this._profile = new ChartProfile(this._chart);
            this._chartDataViewModel = new ChartDataViewModel(this._profile);

            // The categories view model stays null when the profile uses no categories; every
            // later use checks UsesCategories first.
            if (this._profile.UsesCategories)
            {
                DesignDynamicCategories categoryGroupingEntity;

                //// If the category grouping has been created, then use it.
                //// Otherwise, create a new one based upon the chart
                if (this._chart.CategoryGroupings.Count > 0 && this._chart.CategoryGroupings[0].DynamicCategories != null)
                {
                    categoryGroupingEntity = this._chart.CategoryGroupings[0].DynamicCategories;
                }
                else
                {
                    categoryGroupingEntity = DesignDynamicCategories.CreateInstance(this._chart);
                }

                //// Make sure we have at least one dynamic category expression
                if (categoryGroupingEntity.Grouping.GroupExpressions.Count < 1)
                {
                    categoryGroupingEntity.Grouping.AddDesignGroupExpression(
                        categoryGroupingEntity.Grouping.CreateDesignGroupExpression());
                }

                this._categoriesGroupingViewModel = new GroupingDataViewModel(new EditableDynamicCategories(categoryGroupingEntity));
            }

            DesignDynamicSeries seriesGroupingEntity;

            // If the series grouping has been created, then use it.
            // Otherwise, create a new one based upon the chart
            if (this._chart.SeriesGroupings.Count > 0 && this._chart.SeriesGroupings[0].DynamicSeries != null)
            {
                seriesGroupingEntity = this._chart.SeriesGroupings[0].DynamicSeries;
            }
            else
            {
                seriesGroupingEntity = DesignDynamicSeries.CreateInstance(this._chart);
            }

            // Make sure we have at least one dynamic series expression
            if (seriesGroupingEntity.Grouping.GroupExpressions.Count < 1)
            {
                seriesGroupingEntity.Grouping.AddDesignGroupExpression(seriesGroupingEntity.Grouping.CreateDesignGroupExpression());
            }

            this._seriesGroupingViewModel = new GroupingDataViewModel(new EditableDynamicSeries(seriesGroupingEntity, this._profile.SeriesColourLabel));

            // Tab 0 holds categories and tab 1 series, so charts without categories open on the
            // series tab.
            this._selectedTab = this._chartDataViewModel.Profile.UsesCategories ? 0 : 1;
        }

        /// <summary>
        /// Gets the slice view model for this dialog
        /// </summary>
        public ChartDataViewModel ChartDataViewModel
        {
            get
            {
                return this._chartDataViewModel;
            }
        }

        /// <summary>
        /// Gets the categories grouping view model for this dialog
        /// </summary>
        public GroupingDataViewModel CategoriesGroupingViewModel
        {
            get
            {
                return this._categoriesGroupingViewModel;
            }
        }

        /// <summary>
        /// Gets the series grouping view model for this dialog
        /// </summary>
        public GroupingDataViewModel SeriesGroupingViewModel
        {
            get
            {
                return this._seriesGroupingViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected tab.
        /// </summary>
        public Int32 SelectedTab
        {
            get
            {
                return this._selectedTab;
            }
            set
            {
                if (this._selectedTab != value)
                {
                    this._selectedTab = value;
                    this.OnNonEntityPropertyChanged("SelectedTab");
                }
            }
        }

        /// <summary>
        /// Gets the chart profile
        /// </summary>
        public ChartProfile Profile
        {
            get
            {
                return this._profile;
            }
        }

        /// <summary>
        /// Gets the type of the chart.
        /// </summary>
        public ChartTypeEnum ChartType
        {
            get
            {
                return this._chart.Type;
            }
        }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this._okCommand == null)
                {
                    this._okCommand = new OkCmd(this);
                }
                return this._okCommand;
            }
        }

        /// <summary>
        /// First implementation of Validate
        /// </summary>
        public override void Validate()
        {
            // Errors are rebuilt on every call so fixed problems do not linger.
            this.Errors.Clear();

            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // -1 means no tab switch; the first failing check that sets it wins, in the order
            // categories, series, chart data.
            Int32 tabToSelect = -1;

            // If the chart uses categories, then either the category or series grouping needs to contain at least one item.
            // If they both contain no group expression, then there's no way of identifying any items in the slice,
            // and it is therefore invalid...

            if (_profile.UsesCategories)
            {
                // Either grouping is enough; only when both are empty is the slice unidentifiable,
                // and the error is raised on both fields.
                if (!this._categoriesGroupingViewModel.IsGroupingPopulated && !this._seriesGroupingViewModel.IsGroupingPopulated)
                {
                    String requiredMessage = ReportingResourceHelper.GetResourceString("EditChartData_CategoryOrSeriesExprMustBeSet");
                    this.Errors.Add(
                        new BrokenRule(
                            this.Entity,
                            "SeriesGroupingExpression",
                            String.Format(requiredMessage, this._profile.CategoryTabLabel, this._profile.SeriesTabLabel)));
                    this.Errors.Add(
                        new BrokenRule(
                            this.Entity,
                            "CategoryGroupingExpression",
                            String.Format(requiredMessage, this._profile.CategoryTabLabel, this._profile.SeriesTabLabel)));
                    // Points the user to the categories tab, which comes first.
                    tabToSelect = 0;
                }
            }
            else
            {
                if (!this._seriesGroupingViewModel.IsGroupingPopulated)
                {
                    String requiredMessage = ReportingResourceHelper.GetResourceString("EditChartData_GroupExprMustBeSet");
                    this.Errors.Add(
                        new BrokenRule(
                            this.Entity,
                            "SeriesGroupingExpression",
                            String.Format(requiredMessage, this._profile.SeriesTabLabel)));
                    tabToSelect = 1;
                }
            }

            // Check whether the popup grouping view models are valid
            if (this._profile.UsesCategories && !ViewModelHelper.IsValidViewModel(this._categoriesGroupingViewModel, brokenRules) && (tabToSelect < 0))
            {
                tabToSelect = 0;
            }

            if (!ViewModelHelper.IsValidViewModel(this._seriesGroupingViewModel, brokenRules) && (tabToSelect < 0))
            {
                tabToSelect = 1;
            }

            if (!ViewModelHelper.IsValidViewModel(this._chartDataViewModel, brokenRules) && (tabToSelect < 0))
            {
                tabToSelect = 2;
            }

            if (brokenRules.Count > 0)
            {
                this.Errors.AddRange(brokenRules.ToArray());
            }

            if (tabToSelect > -1)
            {
                this.SelectedTab = tabToSelect;
            }
        }

        /// <summary>
        /// First implementation of save
        /// </summary>
        /// <returns>Whether the save was successful</returns>
        public override Boolean Save()
        {
            // Series changes are committed first; the categories view model is touched only when
            // the profile uses categories, since it is null otherwise.
            this._seriesGroupingViewModel.CommitChanges();
            DesignDynamicSeries dynamicSeries = this._seriesGroupingViewModel.EditableGrouping.DesignItem as DesignDynamicSeries;

            DesignDynamicCategories dynamicCategories = null;
            if (this._profile.UsesCategories)
            {
                this._categoriesGroupingViewModel.CommitChanges();
                dynamicCategories = this._categoriesGroupingViewModel.EditableGrouping.DesignItem as DesignDynamicCategories;
            }

            // Categories are passed as null for charts without them.
            this._chart.UpdateChartData(dynamicCategories, dynamicSeries, this._chartDataViewModel.ChartDataValues);

            return true;
        }

        /// <summary>
        /// First implementation of CanClose
        /// </summary>
        /// <param name="closeResult">The dialog result of the close</param>
        /// <returns>Whether the close can take place</returns>
        public override Boolean CanClose(Boolean closeResult)
        {
            return true;
        }

        #region Commands

        /// <summary>
        /// Command implementation used to apply any changes and close the window.
        /// </summary>
        internal class OkCmd : BaseCommand<EditChartDataViewModel>
        {
            /// <summary>
            /// Initialises a new instance of the <see cref="OkCmd"/> class.
            /// </summary>
            /// <param name="viewModel">
            /// The view model.
            /// </param>
            public OkCmd(EditChartDataViewModel viewModel) : base(viewModel)
            {
            }

            /// <summary>
            /// Invokes command.
            /// </summary>
            /// <param name="parameter">
            /// Command parameter.
            /// </param>
            public override void Execute(Object parameter)
            {
                // Validate refreshes Errors, so HasErrors reflects the current input before
                // saving.
                this.ViewModel.Validate();

                if (this.ViewModel.HasErrors)
                {
                    // The dialog stays open on errors so the user can correct the selected tab.
                    BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(this.ViewModel.Errors, "InvalidChartParameters_HeadingText");
                }
                else if (this.ViewModel.Save())
                {
                    this.ViewModel.Close(true);
                }
            }
        }
        #endregion
    }
}
