/*
 * Edits one grouping of a report item. The constructor clones the grouping so that the name and
 * group expressions are edited on the copy. It then builds child view models for group expressions
 * (on the clone), sorting and filters. Header, colour and subtotal values are read and written
 * straight through the IEditableGrouping wrapper, so those edits take effect at once. Validate
 * gathers errors from the name check, the header and subtotal expressions and the three child view
 * models, and CommitChanges copies the name, expressions, filters and sorting back onto the
 * original grouping.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;

#endregion

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class GroupingDataViewModel : BaseViewModel<ReportDefinition>
    {
        #region Private Fields

        /// <summary>
        /// Built on _clonedGrouping, so grid edits to group expressions stay off the original until
        /// CommitChanges.
        /// </summary>
        private GroupingViewModel _groupingViewModel;
        private SortingViewModel _sortingViewModel;
        private FiltersViewModel _filtersViewModel;
        private String _groupingName;
        /// <summary>
        /// Working copy of the original grouping; its GroupExpressions are what CommitChanges
        /// writes back.
        /// </summary>
        private DesignGrouping _clonedGrouping;
        /// <summary>
        /// Wrapper around the original grouping; also the source of the report, scope, header,
        /// colour, subtotal and sorting values used here.
        /// </summary>
        private IEditableGrouping _parentGrouping;

        #endregion
        #region Public Properties

        
        public GroupingViewModel GroupingViewModel
        {
            get
            {
                return _groupingViewModel;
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

        
        /// <summary>
        /// True only when the clone exists and holds at least one group expression; a null
        /// collection or an empty one gives false.
        /// </summary>
        public Boolean IsGroupingPopulated
        {
            get
            {
                return _clonedGrouping != null && _clonedGrouping.GroupExpressions != null && _clonedGrouping.GroupExpressions.Count > 0;
            }
        }
        
        public IEditableGrouping EditableGrouping
        {
            get
            {
                return _parentGrouping;
            }
        }
        
        /// <summary>
        /// Held locally and written to the grouping only in CommitChanges; the change event is
        /// raised only when the value actually differs.
        /// </summary>
        public String GroupingName
        {
            get
            {
                return _groupingName;
            }
            set
            {
                if (_groupingName != value)
                {
                    _groupingName = value;
                    OnPropertyChanged("GroupingName");
                }
            }
        }

        
        public String ScopeGroupName
        {
            get
            {
                return _parentGrouping.ScopeGroupName;
            }
        }

        
        public Boolean IsSubtotalAvailable
        {
            get
            {
                return _parentGrouping.HasSubtotal;
            }
        }
        
        /// <summary>
        /// Unlike the name, this writes to the wrapper at once rather than waiting for
        /// CommitChanges; SubtotalHeader is notified too, so any binding to it is re-read after the
        /// toggle.
        /// </summary>
        public Boolean IsSubtotalSelected
        {
            get
            {
                return _parentGrouping.IsSubtotalDefined;
            }
            set
            {
                if (_parentGrouping.IsSubtotalDefined != value)
                {
                    _parentGrouping.IsSubtotalDefined = value;
                    OnPropertyChanged("IsSubtotalSelected");
                    OnPropertyChanged("SubtotalHeader");
                }
            }
        }
        
        public DesignExpression SubtotalHeader
        {
            get
            {
                return _parentGrouping.SubtotalHeaderExpression;

            }
        }
        
        public String HeaderLabel
        {
            get
            {
                return _parentGrouping.HeaderLabel;
            }

        }
         
        public DesignExpression Header
        {
            get
            {
                return _parentGrouping.HeaderExpression;
            }
        }

        
        public Boolean IsColourAvailable
        {
            get
            {
                return _parentGrouping.HasColour;
            }
        }
        
        public String ColourLabel
        {
            get
            {
                return _parentGrouping.ColourLabel;
            }
            // Applied to the wrapper at once, not deferred to CommitChanges; setting the same
            // value again raises no event.
            set
            {
                if (_parentGrouping.ColourLabel != value)
                {
                    _parentGrouping.ColourLabel = value;
                    OnNonEntityPropertyChanged("ColourLabel");
                }
            }
        }

        
        public DesignExpression Colour
        {
            get
            {
                return _parentGrouping.ColourExpression;
            }
        }

        public ICommand EditExpressionCommand { get; private set; }
        #endregion
        #region ctor

        /// <summary>
        /// The base is given the parent report's entity in View mode. The clone must exist before
        /// the child view models are built, because the grouping view model binds to the clone's
        /// expression collection.
        /// </summary>
        public GroupingDataViewModel(IEditableGrouping editableGrouping) : base(editableGrouping.ParentReport.ReportEntity, EditMode.View)
        {
            _parentGrouping = editableGrouping;
            _groupingName = _parentGrouping.Grouping.Name;
            _clonedGrouping = _parentGrouping.Grouping.Clone() as DesignGrouping;
            // When the copy has no expressions and the wrapper requires one, a single blank
            // expression is added so the grid opens with a row to fill in; when none is required
            // the list stays empty.
            if (_clonedGrouping.GroupExpressions.Count == 0)
            {
                if (_parentGrouping.IsExpressionRequired)
                {
                    _clonedGrouping.GroupExpressions.Add(_clonedGrouping.CreateDesignGroupExpression());
                }
            }

            _groupingViewModel = new GroupingViewModel(_clonedGrouping, _parentGrouping.IsExpressionRequired);
            _sortingViewModel = new SortingViewModel(_parentGrouping.DesignItem, _parentGrouping.Sorting);
            // The filters view model receives the original grouping and its Filters list; its
            // Filters are pushed back through UpdateGroupingFilters on commit.
            _filtersViewModel = new FiltersViewModel(_parentGrouping.Grouping, _parentGrouping.Grouping.Filters, false);
            _filtersViewModel.UseReducedOperators = true;
            // Opens the expression editor for whichever DesignExpression the view passes as the
            // command parameter.
            EditExpressionCommand = new DelegateCommand(OnEditExpression);
        }

        #endregion
        #region Public Methods
        /// <summary> 
        /// Apply changes made on the new viewmodel object to the original grouping communication object
        /// </summary>
        public void CommitChanges()
        {
            // The original's expression list is cleared and refilled with the clone's
            // DesignGroupExpression objects themselves, so the order and the removals made in the
            // grid carry over.
            _parentGrouping.Grouping.Name = _groupingName;
            _parentGrouping.Grouping.GroupExpressions.Clear();
            foreach (DesignGroupExpression groupExpr in _clonedGrouping.GroupExpressions)
            {
                _parentGrouping.Grouping.GroupExpressions.Add(groupExpr);
            }
            _parentGrouping.UpdateGroupingFilters(_filtersViewModel.Filters);
            _parentGrouping.UpdateSorting(_sortingViewModel.SortItems);
            // This fallback runs after the expressions are copied: with two group expressions and
            // an unpopulated header, the header takes the first one's text, while with no
            // expressions the header is left as it is.
            if (!_parentGrouping.HeaderExpression.IsPopulated)
            {
                //If the header expression is not populated, use the first group expression as the value of the header
                if (_clonedGrouping.GroupExpressions.Count > 0)
                {
                    _parentGrouping.HeaderExpression.Expression = _clonedGrouping.GroupExpressions[0].GroupExpression.Expression;
                }
            }
        }
        #endregion

        #region Callback
        private void OnEditExpression(Object parameter)
        {
            // Any parameter that is not a DesignExpression, including null, is ignored.
            var expression = parameter as DesignExpression;
            if (expression != null)
            {
                var vmExpressionEditor = new ExpressionEditorViewModel(expression);
                var window = new ExpressionEditorWindow() { DataContext = vmExpressionEditor };
                // ShowDialog returns a nullable Boolean. Only an explicit true raises the
                // Expression change on the expression so that bindings re-read it; false or null
                // leave it untouched.
                var r = window.ShowDialog();
                if (r != null && r.Value)
                {
                    expression.OnPropertyChanged("Expression");
                }
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Checks the name in three cases: a null or empty name always fails; with no original
        /// grouping, the namespace's Contains check is run for the name and the clone; with an
        /// original, a check runs only when the name differs from the original's, through
        /// CanRenameClone. Each failure adds a BrokenRule to Errors under propertyName, with the
        /// name formatted into the uniqueness message, and makes the method return false.
        /// </summary>
        private Boolean ValidateGroupingName(DesignGroupingNames groupingNamespace, DesignGrouping original, DesignGrouping clone, String cloneName, String propertyName)
        {
            Boolean response = true;

            if (String.IsNullOrEmpty(cloneName))
            {
                Errors.Add(new BrokenRule(Entity, propertyName, ReportingResourceHelper.GetResourceString("EditChartData_ScopeCannotBeEmpty")));
                response = false;
            }
            else
                if (original == null)
                {
                    // adding a new item - make sure name is unique ....
                    if (groupingNamespace.Contains(cloneName, clone))
                    {
                        String error = ReportingResourceHelper.GetResourceString("EditChartData_ScopeMustBeUnique");
                        Errors.Add(new BrokenRule(Entity, propertyName, String.Format(error, cloneName)));
                        response = false;
                    }
                }
                else
                    if ((cloneName != original.Name) &&                                        // changing the name
                        (!groupingNamespace.CanRenameClone(original.Name, original, cloneName, clone)))     // new name is used
                    {
                        String error = ReportingResourceHelper.GetResourceString("EditChartData_ScopeMustBeUnique");
                        Errors.Add(new BrokenRule(Entity, propertyName, String.Format(error, cloneName)));
                        response = false;
                    }

            return response;
        }
        #endregion

        /// <summary>
        /// Errors is cleared before the base check so results from an earlier pass don't pile up.
        /// Name errors go into Errors directly, while the other rules are gathered in a local list
        /// and appended at the end, so name errors come first.
        /// </summary>
        public override void Validate()
        {
            Errors.Clear();
            base.Validate();

            DesignGroupingNames names = _parentGrouping.ParentReport.DesignGroupingNames;

            List<BrokenRule> rules = new List<BrokenRule>();

            ValidateGroupingName(names, _parentGrouping.Grouping, _clonedGrouping, _groupingName, "GroupingName");

            // A header with expression text while the grid holds no group expression is reported
            // under "Header"; an empty header passes this check whatever the list holds.
            if (!String.IsNullOrEmpty(Header.Expression) && _groupingViewModel.GroupExpressions.Count <= 0)
            {
                rules.Add(new BrokenRule(Entity, "Header", ReportingResourceHelper.GetResourceString("DesignGrouping_GroupLabelWithNoGroupExpression")));
            }

            // The wrapper's header check returns an error text; null, empty or whitespace means it
            // passed.
            String error = _parentGrouping.HeaderExpression.ValidateExpression();
            if (!String.IsNullOrWhiteSpace(error))
            {
                rules.Add(new BrokenRule(Entity, "Header", error));
            }

            rules.AddRange(ViewModelHelper.ValidateViewModel(_groupingViewModel));

            rules.AddRange(ViewModelHelper.ValidateViewModel(_sortingViewModel));

            rules.AddRange(ViewModelHelper.ValidateViewModel(_filtersViewModel));

            // The subtotal header is checked only when the wrapper offers a subtotal and it is
            // switched on.
            if (IsSubtotalAvailable && IsSubtotalSelected)
            {
                error = _parentGrouping.SubtotalHeaderExpression.ValidateExpression();
                if (!String.IsNullOrWhiteSpace(error))
                {
                    rules.Add(new BrokenRule(Entity, "SubtotalHeader", error));
                }
            }

            if (rules.Count > 0)
            {
                Errors.AddRange(rules.ToArray());
            }
        }
    }
}
