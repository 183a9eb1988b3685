/*
 * Edits the ordered list of group expressions of a DesignGrouping. The collection exposed to the
 * view is the grouping's own GroupExpressions, so the add, delete and move commands change that
 * grouping directly; in GroupingDataViewModel that grouping is the clone. Each command is a nested
 * class holding this view model, created on first use and then cached. Validate turns a missing or
 * blank expression into messages combined in a single BrokenRule.
 */
#region namespace using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;

#endregion

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// View Model Object for the Group Expressions.
    /// </summary>
    public class GroupingViewModel : BaseViewModel<ReportDefinition>
    {
        #region Private Fields

        /// <summary>
        /// Only consulted when the list is empty: an empty list is an error when this is true and
        /// valid when it is false.
        /// </summary>
        private Boolean _isExpressionRequired;
        private DesignGrouping _grouping;
        private DesignGroupExpression _selectedGroupExpression;

        private ICommand _deleteGroupExpressionCommand;
        private ICommand _addGroupExpressionCommand;
        private ICommand _moveGroupExpressionUpCommand;
        private ICommand _moveGroupExpressionDownCommand;
        private ICommand _designExpressionEditorCommand;
        #endregion
        #region Public Properties

        /// <summary> 
        /// The Grouping View Model items will get their value from here. 
        /// </summary>
        public ObservableCollection<DesignGroupExpression> GroupExpressions
        {
            get
            {
                // Returns the grouping's collection itself, so adding, removing or moving through
                // it changes the grouping.
                return _grouping.GroupExpressions;
            }
        }

        
        public DesignGrouping Grouping
        {
            get
            {
                return _grouping;
            }
        }

        
        public DesignGroupExpression SelectedGroupExpression
        {
            get
            {
                return _selectedGroupExpression;
            }
            set
            {
                // The change event fires only on a real change; the command classes read this
                // value to decide what to delete or move.
                if (_selectedGroupExpression != value)
                {
                    _selectedGroupExpression = value;
                    OnPropertyChanged("SelectedGroupExpression");
                }
            }
        }

        
        public ICommand DeleteGroupExpressionCommand
        {
            get
            {
                // Created lazily on the first read, with the same instance returned afterwards;
                // the other command properties follow the same pattern.
                return _deleteGroupExpressionCommand ?? (_deleteGroupExpressionCommand = new DeleteGroupExpressionCmd(this));
            }
        }

        
        public ICommand AddGroupExpressionCommand
        {
            get
            {
                return _addGroupExpressionCommand ?? (_addGroupExpressionCommand = new AddGroupExpressionCmd(this));
            }
        }
        
        public ICommand MoveGroupExpressionDownCommand
        {
            get
            {
                return _moveGroupExpressionDownCommand ?? (_moveGroupExpressionDownCommand = new MoveGroupExpressionDownCmd(this));
                            }
        }
        public ICommand MoveGroupExpressionUpCommand
        {
            get
            {
                return _moveGroupExpressionUpCommand ?? (_moveGroupExpressionUpCommand = new MoveGroupExpressionUpCmd(this));
            }
        }

        
        public ICommand DesignExpressionEditorCommand
        {
            get
            {
                return _designExpressionEditorCommand ?? (_designExpressionEditorCommand = new DesignExpressionEditorCmd(this));
            }
        }
        #endregion
        /// <summary>
        /// The base is given the entity of the report that the grouping belongs to.
        /// </summary>
        public GroupingViewModel(DesignGrouping grouping, Boolean isExpressionRequired) : base(grouping.GetDesignReport().ReportEntity, EditMode.View)
        {
            _isExpressionRequired = isExpressionRequired;
            _grouping = grouping;
        }
        /// <summary>
        /// Errors is cleared first so each pass reflects only the current list.
        /// </summary>
        public override void Validate()
        {
            Errors.Clear();
            List<BrokenRule> ruleList = Validation();
            if (ruleList != null && ruleList.Count > 0)
            {
                Errors.AddRange(ruleList.ToArray());
            }
        }

        /// <summary>
        /// Messages are gathered in a DataGridErrorMessageHelper and reported as one rule under
        /// "GroupExpressionErrors". An empty list adds a message only in the required case.
        /// Otherwise each expression with empty text adds one, so three expressions of which two
        /// are blank give two messages inside a single rule.
        /// </summary>
        private List<BrokenRule> Validation()
        {
            List<BrokenRule> rules = new List<BrokenRule>();
            DataGridErrorMessageHelper helper = new DataGridErrorMessageHelper();
            if (GroupExpressions.Count < 1)
            {
                if (_isExpressionRequired)
                {
                    helper.Append(ReportingResourceHelper.GetResourceString("DesignGroupExpressions_ExpressionRequired"));
                }
            }
            else
            {
                foreach (DesignGroupExpression expr in GroupExpressions)
                {
                    if (String.IsNullOrEmpty(expr.GroupExpression.Expression))
                    {
                        helper.Append(ReportingResourceHelper.GetResourceString("DesignGroupExpressions_FieldRequired"));
                    }
                }
            }

            if (helper.GotErrors)
            {
                rules.Add(new BrokenRule(Entity, "GroupExpressionErrors", helper.Messages));
            }
            return rules;
        }

        #region Commands
        internal class AddGroupExpressionCmd : BaseCommand<GroupingViewModel>
        {
            public AddGroupExpressionCmd(GroupingViewModel viewModel) : base(viewModel)
            {

            }

            public override void Execute(object parameter)
            {
                // The new expression is added to the list only when the editor dialog returns
                // true, and it then becomes the selection; on cancel this command adds nothing to
                // the list.
                DesignGroupExpression newGroupingExpression = ViewModel.Grouping.CreateDesignGroupExpression();
                var vmExpressionEditor = new ExpressionEditorViewModel(newGroupingExpression.GroupExpression, true);
                if (new ExpressionEditorWindow() { DataContext = vmExpressionEditor }.ShowDialog() == true)
                {
                    ViewModel.GroupExpressions.Add(newGroupingExpression);
                    ViewModel.SelectedGroupExpression = newGroupingExpression;
                }
            }
        }

        internal class DeleteGroupExpressionCmd : BaseCommand<GroupingViewModel>
        {
            public DeleteGroupExpressionCmd(GroupingViewModel viewModel) : base(viewModel)
            {

            }

            //Only execute this command if a GroupExpression is selected for deleting.
            public override bool CanExecute(object parameter)
            {
                if (ViewModel.SelectedGroupExpression == null)
                {
                    return false;
                }
                
                return true;
            }
            public override void Execute(object parameter)
            {
                // After removal the selection is cleared, which makes CanExecute false until
                // another item is chosen.
                ViewModel.GroupExpressions.Remove(ViewModel.SelectedGroupExpression);
                ViewModel.SelectedGroupExpression = null;
            }

        }

        internal class MoveGroupExpressionUpCmd : BaseCommand<GroupingViewModel>
        {
            public MoveGroupExpressionUpCmd(GroupingViewModel viewModel) : base(viewModel)
            {
            }

            /// <summary>
            /// True only for a selected item past index 0; IndexOf gives -1 for an item not in the
            /// list, which also yields false.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                bool result = false;
                if (!(ViewModel.SelectedGroupExpression == null))
                {
                    result = (ViewModel.GroupExpressions.IndexOf(ViewModel.SelectedGroupExpression) > 0);
                }
                return result;
            }

            public override void Execute(object parameter)
            {
                int index = ViewModel.GroupExpressions.IndexOf(ViewModel.SelectedGroupExpression);
                // Move shifts the item one place earlier, for example from index 2 to 1; the
                // selection change is then raised so the view's selection binding is re-read after
                // the move.
                ViewModel.GroupExpressions.Move(index, index - 1);
                ViewModel.OnNonEntityPropertyChanged("SelectedGroupExpression");
            }

        }

        internal class MoveGroupExpressionDownCmd : BaseCommand<GroupingViewModel>
        {
            public MoveGroupExpressionDownCmd(GroupingViewModel viewModel) : base(viewModel)
            {
            }
            /// <summary>
            /// With three expressions the maximum index is 2, so an item at 0 or 1 can move down
            /// and one at 2 cannot; with no selection the result is false.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                Boolean result = false;
                if (ViewModel.SelectedGroupExpression != null)
                {
                    int index = ViewModel.GroupExpressions.IndexOf(ViewModel.SelectedGroupExpression);
                    int maximum = ViewModel.GroupExpressions.Count - 1;
                    result = (index < maximum);
                }
                return result;
            }

            public override void Execute(object parameter)
            {
                int index = ViewModel.GroupExpressions.IndexOf(ViewModel.SelectedGroupExpression);
                // Mirrors the up command, moving the item one place later and then raising the
                // selection change.
                ViewModel.GroupExpressions.Move(index, index + 1);
                ViewModel.OnNonEntityPropertyChanged("SelectedGroupExpression");
            }
        }

        internal class DesignExpressionEditorCmd : BaseCommand<GroupingViewModel>
        {
            public DesignExpressionEditorCmd(GroupingViewModel viewModel) : base(viewModel)
            {

            }
            /// <summary>
            /// A parameter that is not a DesignExpression is ignored; only a dialog result of true
            /// raises the Expression change so that bindings refresh.
            /// </summary>
            public override void Execute(object parameter)
            {
                var expression = parameter as DesignExpression;
                if (expression != null)
                {
                    var vmExpressionEditor = new ExpressionEditorViewModel(expression, false);
                    var window = new ExpressionEditorWindow() { DataContext = vmExpressionEditor };
                    var r = window.ShowDialog();
                    if (r != null && r.Value)
                    {
                        expression.OnPropertyChanged("Expression");
                    }
                }
            }
        }

        #endregion

    }
}
