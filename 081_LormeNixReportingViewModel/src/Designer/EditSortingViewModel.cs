/*
 * Backs a dialog that edits a report item's sort criteria. The constructor fills an observable
 * list with Clone results of the given DesignSortBy items. Add, delete and move commands edit that
 * list and keep SelectedSortExpression pointing at an item, and the expression command opens the
 * editor on one sort expression. OkCommand requires every sort expression to be non-empty before
 * it closes with a true result; nothing in this class writes SortItems back to the parent or to
 * the sortCriteria collection it was given.
 */
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Utilities.Configuration;

namespace LormeNix.Reporting.ViewModel.Designer
{
  public class EditSortingViewModel : BaseViewModel<BusinessEntities.ReportDefinitions.ReportDefinition>
  {
    private ICommand _okCommand;
    private ICommand _designExpressionEditorCommand;
    private ICommand _addSortExpressionCommand;
    private ICommand _deleteSortExpressionCommand;
    private ICommand _moveSortExpressionUpCommand;
    private ICommand _moveSortExpressionDownCommand;

    /// <summary>
    /// Working list shown in the view; the move commands change its order.
    /// </summary>
    private ObservableCollection<DesignSortBy> _sortingItems;
    /// <summary>
    /// Current selection; it may be null, and it gates the delete and move commands.
    /// </summary>
    private DesignSortBy _selectedSortExpression;
    /// <summary>
    /// Item the sorting belongs to; new criteria are created against it.
    /// </summary>
    private BaseDesignItem _sortParent;

    /// <summary>
    /// Initializes a new instance of the <see cref="EditSortingViewModel"/> class.
    /// </summary>
    /// <param name="parent"> The parent. </param>
    public EditSortingViewModel(BaseDesignItem parent, ICollection<DesignSortBy> sortCriteria): base(parent.GetDesignReport().ReportEntity, EditMode.Edit)
    {
      _sortParent = parent;
      _sortingItems = new ObservableCollection<DesignSortBy>();
      // Items are cloned and added in the given order; a Clone result that is not a DesignSortBy
      // is added as null because of the as cast.
      foreach (DesignSortBy origValue in sortCriteria)
      {
        DesignSortBy valueTocopy = origValue.Clone() as DesignSortBy;
        _sortingItems.Add(valueTocopy);
      }
    }

    public Dictionary<SortDirectionEnum, String> SortDirections
    {
      // Maps each SortDirectionEnum value to its display text, fetched from ResourceKeys on every
      // read.
      get { return ResourceKeys.GetSortDirectionTextMapping(); }
    }

    public DesignSortBy SelectedSortExpression
    {
      get
      {
        return _selectedSortExpression;
      }
      set
      {
        // Notifies only on a real change, which is why the move commands raise the notice
        // themselves when the selected object stays the same.
        if (_selectedSortExpression != value)
        {
          _selectedSortExpression = value;
          OnNonEntityPropertyChanged("SelectedSortExpression");
        }
      }
    }

    public ObservableCollection<DesignSortBy> SortItems
    {
      get
      {
        return _sortingItems;
      }
    }

    public BaseDesignItem DesignParent
    {
      get
      {
        return _sortParent;
      }
    }    

    internal class OkCmd : BaseCommand<EditSortingViewModel>
    {
      public OkCmd(EditSortingViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        ViewModel.Validate();
        // If any sort expression is empty the dialog stays open; otherwise it closes without
        // copying SortItems anywhere.
        if (!ViewModel.HasErrors)
        {
          ViewModel.Close(true);
        }
      }
    }

    internal class DesignExpressionEditorCmd : BaseCommand<EditSortingViewModel>
    {
      public DesignExpressionEditorCmd (EditSortingViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        // Ignores parameters that are not a DesignExpression; after the editor is accepted the
        // Expression change is raised so bound cells re-read it.
        DesignExpression expression = parameter as DesignExpression;
        if (expression != null)
        {
          ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(expression, true);
          ExpressionEditorWindow dlg = new ExpressionEditorWindow { DataContext = viewModel };
          if (dlg.ShowDialog() == true)
          {
            expression.OnPropertyChanged("Expression");
          }
        }
      }
    }

    internal class AddSortExpressionCmd : BaseCommand<EditSortingViewModel>
    {
      public AddSortExpressionCmd(EditSortingViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        // The new criterion is built for the dialog's parent and is added only if the editor is
        // accepted; cancel discards it.
        DesignSortBy newValue = DesignSortBy.CreateInstance(ViewModel.DesignParent);
        ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(newValue.SortExpression,true);
        ExpressionEditorWindow dlg = new ExpressionEditorWindow { DataContext = viewModel };

        if (dlg.ShowDialog() == true)
        {
          ViewModel.SortItems.Add(newValue);
          ViewModel.SelectedSortExpression = newValue;          
        }
      }
    }

    internal class DeleteSortExpressionCmd : BaseCommand<EditSortingViewModel>
    {
      public DeleteSortExpressionCmd(EditSortingViewModel viewModel)
        : base(viewModel)
      {
      }

      public override bool CanExecute(object parameter)
      {
        return ViewModel.SelectedSortExpression != null;
      }

      public override void Execute(object parameter)
      {
        if (ViewModel.SelectedSortExpression != null)
        {
          // A result of -1 means the selection is not in the list, and then nothing is removed.
          int removeIndex = ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression);
          if (removeIndex >= 0)
          {
            ViewModel.SortItems.RemoveAt(removeIndex);

            // Attempt select next item in list
            if (removeIndex < ViewModel.SortItems.Count)
            {
              // Example with items A,B,C: deleting B selects C, now at index 1. Deleting C leaves
              // two items, 2 is not below 2, so A at index 0 is selected. Deleting the only item
              // sets no new selection.
              ViewModel.SelectedSortExpression = ViewModel.SortItems[removeIndex];
            }
            else if (ViewModel.SortItems.Count > 0)
            {
              ViewModel.SelectedSortExpression = ViewModel.SortItems[0];
            }
          }
        }
      }
    }

    internal class MoveSortExpressionUpCmd : BaseCommand<EditSortingViewModel>
    {
      public MoveSortExpressionUpCmd(EditSortingViewModel viewModel)
        : base(viewModel)
      {
      }

      public override bool CanExecute(object parameter)
      {
        // Disabled for the top item and for a selection not found in the list, where IndexOf gives
        // -1.
        return (ViewModel.SelectedSortExpression != null && ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression) > 0);
      }

      public override void Execute(object parameter)
      {
        if (ViewModel.SelectedSortExpression != null)
        {
          int currentIndex = ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression);
          if (currentIndex > 0)
          {
            // One step up: A,B,C with C selected becomes A,C,B.
            ViewModel.SortItems.Move(currentIndex, currentIndex - 1);
            // List box doesn't seem to pick up the new index, so we'll reselect the item again
            ViewModel.OnNonEntityPropertyChanged("SelectedSortExpression");
          }
        }
      }
    }

    internal class MoveSortExpressionDownCmd : BaseCommand<EditSortingViewModel>
    {
      public MoveSortExpressionDownCmd(EditSortingViewModel viewModel)
        : base(viewModel)
      {
      }

      public override bool CanExecute(object parameter)
      {
        if (ViewModel.SelectedSortExpression != null)
        {
          // Example: three items with the second selected give 1 < 2, so moving down is allowed;
          // the last item gives 2 < 2, not allowed.
          int currentIndex = ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression);
          int lastIndex = ViewModel.SortItems.Count - 1;
          return (currentIndex < lastIndex);
        }
        return false;
      }

      public override void Execute(object parameter)
      {
        if (ViewModel.SelectedSortExpression != null)
        {
          int currentIndex = ViewModel.SortItems.IndexOf(ViewModel.SelectedSortExpression);
          int lastIndex = ViewModel.SortItems.Count - 1;
          if (currentIndex < lastIndex)
          {
            // One step down: A,B,C with A selected becomes B,A,C.
            ViewModel.SortItems.Move(currentIndex, currentIndex + 1);
            // list box doesn't seem to pick up the new index, so we'll tell it to get the value again
            ViewModel.OnNonEntityPropertyChanged("SelectedSortExpression");
          }
        }
      }
    }

    #region IEditableViewModel

    /// <summary>
    /// Commands are created on first read, and the same instance is returned afterwards.
    /// </summary>
    public ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
        { _okCommand = new OkCmd(this); }

        return _okCommand;
      }
    }

    public ICommand DesignExpressionEditorCommand
    {
      get
      {
        if (_designExpressionEditorCommand == null)
        { _designExpressionEditorCommand = new DesignExpressionEditorCmd(this); }

        return _designExpressionEditorCommand;
      }
    }

    public ICommand AddSortExpressionCommand
    {
      get
      {
        if (_addSortExpressionCommand == null)
        { _addSortExpressionCommand = new AddSortExpressionCmd(this); }

        return _addSortExpressionCommand;
      }
    }

    public ICommand DeleteSortExpressionCommand
    {
      get
      {
        if (_deleteSortExpressionCommand == null)
        { _deleteSortExpressionCommand = new DeleteSortExpressionCmd(this); }

        return _deleteSortExpressionCommand;
      }
    }

    public ICommand MoveSortExpressionUpCommand
    {
      get
      {
        if (_moveSortExpressionUpCommand == null)
        { _moveSortExpressionUpCommand = new MoveSortExpressionUpCmd(this); }

        return _moveSortExpressionUpCommand;
      }
    }

    public ICommand MoveSortExpressionDownCommand
    {
      get
      {
        if (_moveSortExpressionDownCommand == null)
        { _moveSortExpressionDownCommand = new MoveSortExpressionDownCmd(this); }

        return _moveSortExpressionDownCommand;
      }
    }

    public override void Validate()
    {
      // Cleared first so errors that were fixed since the last click disappear.
      Errors.Clear();
      List<BrokenRule> rules = Validation();
      if (rules != null && rules.Count > 0)
      {
        Errors.AddRange(rules.ToArray());
      }
    }
    #endregion

    #region Validation

    private List<BrokenRule> Validation()
    {
      List<BrokenRule> rules = new List<BrokenRule>();
      DataGridErrorMessageHelper expressionErrors = new DataGridErrorMessageHelper();

      // Each criterion with a null or empty expression adds one message, while whitespace-only
      // text passes this check. Example: four items, two of them empty, give two messages.
      foreach (DesignSortBy sortExpression in _sortingItems)
      {
        if (String.IsNullOrEmpty(sortExpression.SortExpression.Expression))
        {
          expressionErrors.Append(ReportingResourceHelper.GetResourceString("SortExpressions_FieldRequired"));
        }
      }

      if (expressionErrors.GotErrors)
      {
         // All messages go into one rule under the SortExpressionErrors key; with no items or no
         // empty expressions no rule is added.
         rules.Add(new BrokenRule(Entity, "SortExpressionErrors", expressionErrors.Messages));
      }
     
      return rules;
    }
    #endregion
  }
}
