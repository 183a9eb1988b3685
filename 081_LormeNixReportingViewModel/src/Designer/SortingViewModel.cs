/*
 * Edits the sort criteria of a report design item by working on clones of the incoming
 * DesignSortBy entries, kept in an observable list, so the collection passed in is never changed
 * here. Nested command classes reach that list and the current selection through their owning view
 * model. Adding and re-editing go through a modal expression editor window. Deleting and moving
 * act on SelectedSortExpression and then set or re-announce the selection. Validate rebuilds
 * Errors from scratch, reporting at most one broken rule that gathers a message for each entry
 * whose expression is empty.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Foundation.UI;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class SortingViewModel : BaseViewModel<ReportDefinition>
    {
        private ICommand _designExpressionEditorCommand;
        private ICommand _addSortExpressionCommand;
        private ICommand _deleteSortExpressionCommand;
        private ICommand _moveSortExpressionUpCommand;
        private ICommand _moveSortExpressionDownCommand;
        /// <summary>
        /// Holds the cloned entries; their order is what the move commands change, and it is the
        /// order the view sees.
        /// </summary>
        private ObservableCollection<DesignSortBy> _sortingItems;
        /// <summary>
        /// Current row; may be null, and the delete and move commands are disabled or do nothing
        /// while it is.
        /// </summary>
        private DesignSortBy _selectedSortExpression;
        private BaseDesignItem _sortParent;
        /// <summary>
        /// The base entity is the report entity of the parent's design report, opened in edit mode.
        /// sortCriteria must be non-null, and each element is cloned so edits here stay off the
        /// passed items.
        /// </summary>
        public SortingViewModel(BaseDesignItem parent, ICollection<DesignSortBy> sortCriteria)
            : base(parent.GetDesignReport().ReportEntity, EditMode.Edit)
        {
            _sortParent = parent;
            _sortingItems = new ObservableCollection<DesignSortBy>();
            foreach (DesignSortBy sortItem in sortCriteria)
            {
                DesignSortBy newSortItem = sortItem.Clone() as DesignSortBy;
                _sortingItems.Add(newSortItem);
            }
        }

        #region Binding Properties

        /// <summary>
        /// Looked up anew on every get, mapping each sort direction value to its display text.
        /// </summary>
        public Dictionary<LormeNix.Reporting.ReportEngine.Core.SortDirectionEnum, string> SortDirections
        {
            get { return ResourceKeys.GetSortDirectionTextMapping(); }
        }
        public DesignSortBy SelectedSortExpression 
        { 
            get => _selectedSortExpression;
            set
            {
                // Notifies only when the reference actually changes, so assigning the already
                // selected item raises nothing.
                if(_selectedSortExpression != value)
                {
                    _selectedSortExpression = value;
                    OnNonEntityPropertyChanged("SelectedSortExpression");
                }
            }
        }
        public ObservableCollection<DesignSortBy> SortItems { get => _sortingItems; }
        public BaseDesignItem DesignParent { get => _sortParent; }
        #endregion

        #region Command Properties
        /// <summary>
        /// Each command is created on its first get and cached, so every binding receives the same
        /// instance.
        /// </summary>
        public ICommand DesignExpressionEditorCommand
        {
            get
            {
                if (_designExpressionEditorCommand == null)
                {
                    _designExpressionEditorCommand = new DesignExpressionEditorCmd(this);
                }
                return _designExpressionEditorCommand;
            }
        }
        public ICommand AddSortExpressionCommand
        {
            get
            {
                if (_addSortExpressionCommand == null)
                {
                    _addSortExpressionCommand = new AddSortExpressionCmd(this);
                }
                return _addSortExpressionCommand;
            }
        }
        public ICommand DeleteSortExpressionCommand
        {
            get
            {
                if (_deleteSortExpressionCommand == null)
                {
                    _deleteSortExpressionCommand = new DeleteSortExpressionCmd(this);
                }
                return _deleteSortExpressionCommand;
            }
        }
        public ICommand MoveSortExpressionUpCommand
        {
            get
            {
                if (_moveSortExpressionUpCommand == null)
                {
                    _moveSortExpressionUpCommand = new MoveSortExpressionUpCmd(this);
                }
                return _moveSortExpressionUpCommand;
            }
        }
        public ICommand MoveSortExpressionDownCommand
        {
            get
            {
                if (_moveSortExpressionDownCommand == null)
                {
                    _moveSortExpressionDownCommand = new MoveSortExpressionDownCmd(this);
                }
                return _moveSortExpressionDownCommand;
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// Errors is cleared first so messages from an earlier run do not survive; an empty rule
        /// list leaves it empty.
        /// </summary>
        public override void Validate()
        {
            Errors.Clear();
            List<BrokenRule> brokenRuleCollection = Validation();
            if ((brokenRuleCollection != null) && (brokenRuleCollection.Count > 0))
            {
                Errors.AddRange(brokenRuleCollection.ToArray());
            }
        }

        private List<BrokenRule> Validation()
        {
            List<BrokenRule> Rules = new List<BrokenRule>();
            DataGridErrorMessageHelper errorMessageHelper = new DataGridErrorMessageHelper();

            // The same required-field message is appended once per entry with an empty or null
            // expression. For example, two blank rows append it twice. Each entry's SortExpression
            // must be non-null here.
            foreach (DesignSortBy sortItem in _sortingItems)
            {
                if (string.IsNullOrEmpty(sortItem.SortExpression.Expression))
                {
                    errorMessageHelper.Append(ReportingResourceHelper.GetResourceString("SortExpressions_FieldRequired"));
                }
            }

            if (errorMessageHelper.GotErrors)
            {
                // All collected messages go into a single rule named SortExpressionErrors against
                // the report entity, rather than one rule per row.
                Rules.Add(new BrokenRule(Entity, "SortExpressionErrors", errorMessageHelper.Messages));
            }

            return Rules;
        }
        #endregion

        #region Commands

        internal class DesignExpressionEditorCmd : BaseCommand<SortingViewModel>
        {
            public DesignExpressionEditorCmd(SortingViewModel viewModel)
                : base(viewModel) { }

            public override void Execute(object parameter)
            {
                // The type test already rejects null; the parameter is expected to be the
                // expression object of the row being edited.
                if (parameter is DesignExpression && parameter != null)                
                {
                    DesignExpression expression = parameter as DesignExpression;
                    // The editor view model receives this expression object itself rather than a
                    // copy made here.
                    var viewModel = new ExpressionEditorViewModel(expression, true);
                    ExpressionEditorWindow window = new ExpressionEditorWindow() { DataContext = viewModel };

                    // ShowDialog blocks until the window closes; only a true result raises the
                    // Expression change, so views bound to it re-read the value.
                    bool? result = window.ShowDialog();
                    if (result == true)
                    {
                        expression.OnPropertyChanged("Expression");
                    }
                }
            }
        }

        internal class AddSortExpressionCmd : BaseCommand<SortingViewModel>
        {

            #region Constructors
            public AddSortExpressionCmd(SortingViewModel viewModel)
                : base(viewModel) 
            {

            }
            #endregion

            public override void Execute(object parameter)
            {
                // The new entry is built for the design parent but stays out of the list until the
                // editor is confirmed, so cancelling leaves SortItems unchanged.
                DesignSortBy newSortExpression = DesignSortBy.CreateInstance(ViewModel.DesignParent);

                var viewModel = new ExpressionEditorViewModel(newSortExpression.SortExpression, true);
                ExpressionEditorWindow window = new ExpressionEditorWindow() { DataContext = viewModel };

                // A null dialog result, as when the window closes without setting one, counts as
                // cancelled.
                bool result = window.ShowDialog().GetValueOrDefault(false);
                if (result)
                {
                    ViewModel.SortItems.Add(newSortExpression);
                    // Selecting the new entry immediately lets delete and move act on it.
                    ViewModel.SelectedSortExpression = newSortExpression;
                }
            }
       }

        internal class DeleteSortExpressionCmd : BaseCommand<SortingViewModel>
        {

            #region Constructors
            public DeleteSortExpressionCmd(SortingViewModel viewModel)
                : base(viewModel) 
            {
            }
            #endregion

            /// <summary>
            /// Enabled whenever something is selected, with no check on the list's contents.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.SelectedSortExpression != null;
            }

            public override void Execute(object parameter)
            {
                if (ViewModel.SelectedSortExpression != null)
                {
                    // IndexOf returns -1 for a selection no longer in the list, which the check
                    // below turns into a no-op.
                    int index = ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression);
                    if (index >= 0)
                    {
                        ViewModel.SortItems.RemoveAt(index);

                        // Keep the select removed item index
                        if (index < ViewModel.SortItems.Count)
                        {
                            ViewModel.SelectedSortExpression = ViewModel.SortItems[index];
                        }
                        else if (ViewModel.SortItems.Count > 0)
                        {
                            ViewModel.SelectedSortExpression = ViewModel.SortItems[0];
                        }
                    }
                }
            }
        }

        internal class MoveSortExpressionUpCmd : BaseCommand<SortingViewModel>
        {

            #region Constructors
            public MoveSortExpressionUpCmd(SortingViewModel viewModel)
                : base(viewModel) 
            {
            }
            #endregion

            public override bool CanExecute(object parameter)
            {
                // Requires an index above 0, so the top item, or a selection missing from the list
                // with index -1, disables moving up.
                return ViewModel.SelectedSortExpression != null &&
                    ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression) > 0;
            }

            public override void Execute(object parameter)
            {
                if (ViewModel.SelectedSortExpression != null)
                {
                    int index = ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression);
                    if (index > 0)
                    {
                        // Move keeps the same object selected. The change is raised directly
                        // because the setter would stay silent for an unchanged reference, and
                        // listeners can then re-read the selection at its new position.
                        ViewModel.SortItems.Move(index, index - 1);
                        ViewModel.OnNonEntityPropertyChanged("SelectedSortExpression");
                       
                    }
                }
            }
        }

        internal class MoveSortExpressionDownCmd : BaseCommand<SortingViewModel>
        {

            #region Constructors
            public MoveSortExpressionDownCmd(SortingViewModel viewModel)
                : base(viewModel) 
            {
            }
            #endregion

            public override bool CanExecute(object parameter)
            {                
                if (ViewModel.SelectedSortExpression != null)
                {
                    // maxIndex is the last valid position. With three items, maxIndex is 2: a
                    // selection at index 1 can move down, one at index 2 cannot.
                    int index = ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression);
                    int maxIndex = ViewModel.SortItems.Count - 1;
                    return index < maxIndex;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                if (ViewModel.SelectedSortExpression != null)
                {
                    int index = ViewModel.SortItems.IndexOf( ViewModel.SelectedSortExpression );
                    int maxIndex = ViewModel.SortItems.Count - 1;
                    if (index < maxIndex)
                    {
                        ViewModel.SortItems.Move(index, index + 1);
                        // Raised directly for the same reason as in the move-up command, since the
                        // selected reference has not changed.
                        ViewModel.OnNonEntityPropertyChanged("SelectedSortExpression");
                    }
                }
            }
        }

        #endregion
    }

}
