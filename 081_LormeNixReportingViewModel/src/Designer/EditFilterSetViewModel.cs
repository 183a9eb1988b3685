/*
 * Backs a dialog that edits the list of values of a set-type DesignFilter. The constructor fills
 * an observable list with Clone results of the filter's values. Add, delete and move commands
 * change that list and keep SelectedValue pointing at a usable item, and the expression command
 * opens the editor on one value's expression. OkCommand checks that no two values share the same
 * expression text and, if none do, passes the whole list to the filter's UpdateValues and closes.
 */
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Utilities.Configuration;

namespace LormeNix.Reporting.ViewModel.Designer
{
  public class EditFilterSetViewModel : BaseViewModel<BusinessEntities.ReportDefinitions.ReportDefinition>
  {
    private DesignFilter _filter;
    /// <summary>
    /// Working list bound to the view; its order is the order handed to UpdateValues.
    /// </summary>
    private ObservableCollection<DesignFilterValue> _filterValues;
    /// <summary>
    /// Current list selection; it may be null and it drives CanExecute of the delete and move
    /// commands.
    /// </summary>
    private DesignFilterValue _selectedValue;
    private ICommand _okCommand;
    private ICommand _designExpressionEditorCommand;
    private ICommand _addValueExpressionCommand;
    private ICommand _deleteValueExpressionCommand;
    private ICommand _moveValueExpressionUpCommand;
    private ICommand _moveValueExpressionDownCommand;

    /// <summary>
    /// Each value is cloned and added in the filter's order; if Clone returns something that is not
    /// a DesignFilterValue, the as cast adds null to the list.
    /// </summary>
    public EditFilterSetViewModel(DesignFilter filter)
      : base(filter.GetDesignReport().ReportEntity, EditMode.Edit)
    {
      _filter = filter;
      _filterValues = new ObservableCollection<DesignFilterValue>();
      foreach (DesignFilterValue origValue in filter.FilterValues)
      {
        DesignFilterValue valueTocopy = origValue.Clone() as DesignFilterValue;
        _filterValues.Add(valueTocopy);
      }
    }

    public DesignFilter Filter
    {
      get
      {
        return _filter;
      }
    }

    public ObservableCollection<DesignFilterValue> FilterValues
    {
      get
      {
        return _filterValues;
      }
    }

    public DesignFilterValue SelectedValue
    {
      get
      {
        return _selectedValue;
      }
      set
      {
        // The notice is raised only on a real change, so setting the same item again does not
        // notify; for this reason the move commands raise it themselves.
        if (_selectedValue != value)
        {
          _selectedValue = value;
          OnNonEntityPropertyChanged("SelectedValue");
        }
      }
    }


    internal class OkCmd : BaseCommand<EditFilterSetViewModel>
    {
      public OkCmd(EditFilterSetViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        ViewModel.Validate();
        if (!ViewModel.HasErrors)
        {
          // The working collection itself is passed rather than a new list, and only after
          // validation finds no duplicate expressions.
          ViewModel.Filter.UpdateValues(ViewModel.FilterValues);
          ViewModel.Close(true);
        }
      }
    }

    internal class DesignExpressionEditorCmd : BaseCommand<EditFilterSetViewModel>
    {
      public DesignExpressionEditorCmd(EditFilterSetViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        // Parameters that are not a DesignExpression are ignored; after the editor is accepted the
        // Expression change is raised so bound cells refresh.
        DesignExpression expression = parameter as DesignExpression;
        if (expression != null)
        {
          ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(expression);
          ExpressionEditorWindow dlg = new ExpressionEditorWindow { DataContext = viewModel };
          if (dlg.ShowDialog() == true)
          {
            expression.OnPropertyChanged("Expression");
          }
        }
      }
    }

    internal class AddValueExpressionCmd : BaseCommand<EditFilterSetViewModel>
    {
      public AddValueExpressionCmd(EditFilterSetViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        // The filter creates the new value, but it joins the list only if the editor is accepted;
        // on cancel it is dropped.
        DesignFilterValue newValue = ViewModel.Filter.CreateDesignFilterValue();
        ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(newValue.FilterValueExpression);
        ExpressionEditorWindow dlg = new ExpressionEditorWindow { DataContext = viewModel };

        if (dlg.ShowDialog() == true)
        {
          ViewModel.FilterValues.Add(newValue);
          // Selecting the added value makes it the immediate target of the delete and move
          // commands.
          ViewModel.SelectedValue = newValue;
        }
      }
    }

    internal class DeleteValueExpressionCmd : BaseCommand<EditFilterSetViewModel>
    {
      public DeleteValueExpressionCmd(EditFilterSetViewModel viewModel)
        : base(viewModel)
      {
      }

      public override bool CanExecute(object parameter)
      {
        return ViewModel.SelectedValue != null;
      }

      public override void Execute(object parameter)
      {
        if (ViewModel.SelectedValue != null)
        {
          // A result of -1 means the selection is no longer in the list, and then nothing is
          // removed.
          int removeIndex = ViewModel.FilterValues.IndexOf(ViewModel.SelectedValue);
          if (removeIndex >= 0)
          {
            ViewModel.FilterValues.RemoveAt(removeIndex);

            // Attempt select next item in list
            if (removeIndex < ViewModel.FilterValues.Count)
            {
              // Example with three items: deleting index 1 selects the item that slid into index
              // 1. Deleting index 2 leaves two items, 2 is not below 2, so index 0 is selected.
              // Deleting the only item assigns no new selection.
              ViewModel.SelectedValue = ViewModel.FilterValues[removeIndex];
            }
            else if (ViewModel.FilterValues.Count > 0)
            {
              ViewModel.SelectedValue = ViewModel.FilterValues[0];
            }
          }
        }
      }
    }

    internal class MoveValueExpressionUpCmd : BaseCommand<EditFilterSetViewModel>
    {
      public MoveValueExpressionUpCmd(EditFilterSetViewModel viewModel)
        : base(viewModel)
      {
      }

      public override bool CanExecute(object parameter)
      {
        // False for the first item (index 0) and for a selection not found in the list (IndexOf
        // gives -1).
        return (ViewModel.SelectedValue != null && ViewModel.FilterValues.IndexOf(ViewModel.SelectedValue) > 0);
      }

      public override void Execute(object parameter)
      {
        if (ViewModel.SelectedValue != null)
        {
          int currentIndex = ViewModel.FilterValues.IndexOf(ViewModel.SelectedValue);
          if (currentIndex > 0)
          {
            // Shifts the item one place toward the top; A,B,C with B selected becomes B,A,C.
            ViewModel.FilterValues.Move(currentIndex, currentIndex - 1);
            // List box doesn't seem to pick up the new index, so we'll reselect the item again
            ViewModel.OnNonEntityPropertyChanged("SelectedValue");
          }
        }
      }
    }

    internal class MoveValueExpressionDownCmd : BaseCommand<EditFilterSetViewModel>
    {
      public MoveValueExpressionDownCmd(EditFilterSetViewModel viewModel)
        : base(viewModel)
      {
      }

      public override bool CanExecute(object parameter)
      {
        if (ViewModel.SelectedValue != null)
        {
          // Example: four items with the third selected give currentIndex 2 and lastIndex 3, so
          // moving down is allowed; for the last item 3 < 3 is false.
          int currentIndex = ViewModel.FilterValues.IndexOf(ViewModel.SelectedValue);
          int lastIndex = ViewModel.FilterValues.Count - 1;
          return (currentIndex < lastIndex);
        }
        return false;
      }

      public override void Execute(object parameter)
      {
        if (ViewModel.SelectedValue != null)
        {
          int currentIndex = ViewModel.FilterValues.IndexOf(ViewModel.SelectedValue);
          int lastIndex = ViewModel.FilterValues.Count - 1;
          if (currentIndex < lastIndex)
          {
            // Shifts the item one place down; A,B,C with B selected becomes A,C,B.
            ViewModel.FilterValues.Move(currentIndex, currentIndex + 1);
            // list box doesn't seem to pick up the new index, so we'll tell it to get the value again
            ViewModel.OnNonEntityPropertyChanged("SelectedValue");
          }
        }
      }
    }

    #region IEditableViewModel

    /// <summary>
    /// Each command property creates its command on first read and returns that same instance
    /// afterwards.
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

    public ICommand AddValueExpressionCommand
    {
      get
      {
        if (_addValueExpressionCommand == null)
        { _addValueExpressionCommand = new AddValueExpressionCmd(this); }

        return _addValueExpressionCommand;
      }
    }

    public ICommand DeleteValueExpressionCommand
    {
      get
      {
        if (_deleteValueExpressionCommand == null)
        { _deleteValueExpressionCommand = new DeleteValueExpressionCmd(this); }

        return _deleteValueExpressionCommand;
      }
    }

    public ICommand MoveValueExpressionUpCommand
    {
      get
      {
        if (_moveValueExpressionUpCommand == null)
        { _moveValueExpressionUpCommand = new MoveValueExpressionUpCmd(this); }

        return _moveValueExpressionUpCommand;
      }
    }

    public ICommand MoveValueExpressionDownCommand
    {
      get
      {
        if (_moveValueExpressionDownCommand == null)
        { _moveValueExpressionDownCommand = new MoveValueExpressionDownCmd(this); }

        return _moveValueExpressionDownCommand;
      }
    }

    public override void Validate()
    {
      // Errors is cleared and refilled on every call, so HasErrors reflects only the current list.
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
      // Uniqueness is judged by exact expression text with the default string comparer, so values
      // that differ only in case count as distinct.
      HashSet<string> validValues = new HashSet<string>();      //A 'set' of valid items, which won't contain duplicates
      DataGridErrorMessageHelper expressionErrors = new DataGridErrorMessageHelper();

      foreach (DesignFilterValue filterValue in _filterValues)
      {
        string valueExpression = filterValue.FilterValueExpression.Expression;
        // Example: expressions A, B, A give one message, for the third item; A, A, A give two,
        // because only the first A is stored in the set.
        if (validValues.Contains(valueExpression))
        {
          //Found a duplication
          
          expressionErrors.AppendFormat(ReportingResourceHelper.GetResourceString("DesignFilterValue_ValueNotUnique"), valueExpression);
        }
        else
        {
          validValues.Add(valueExpression);
        }     
      }

      List<BrokenRule> rules = new List<BrokenRule>();
      if (expressionErrors.GotErrors)
      {
        // All duplicate messages are gathered into a single rule under the ValueErrors key; an
        // empty or duplicate-free list yields no rules.
        rules.Add(new BrokenRule(Entity, "ValueErrors", expressionErrors.Messages));
      }

      return rules;
    }
    #endregion
  }
}
