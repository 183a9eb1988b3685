namespace LormeNix.Reporting.ViewModel.Designer
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Windows.Input;
  using LormeNix.Foundation.Validation;
  using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
  using LormeNix.Reporting.Controls;
  using LormeNix.Reporting.DesignerModel.Expressions;
  using LormeNix.Reporting.DesignerModel.Facade;
  using LormeNix.Reporting.Resources;
  using LormeNix.Reporting.View.Designer;
  using LormeNix.Reporting.ViewModel;

  /// <summary>
  /// Class providing ViewModel for the Edit Precalculated Values dialog.
  /// </summary>
  /// <remarks>This is the domain model that is presented by the dialog editing process.</remarks>
  public class PrecalculatedValuesViewModel : BaseViewModel<ReportDefinition>
  {
    #region Fields

    // The original values for this viewmodel.
    private DesignPrecalculatedValues _originalValues;

    // The values maintained by this viewmodel.
    private ObservableCollection<DesignPrecalculatedValue> _values;

    // The currently selected value.
    private DesignPrecalculatedValue _selectedValue;
    #endregion Fields

    #region Properties

    /// <summary>
    /// Gets or sets the selected value.
    /// </summary>
    public DesignPrecalculatedValue SelectedValue
    {
      get
      {
        return _selectedValue;
      }

      set
      {
        this.UpdateNonEntityProperty("SelectedValue", ref _selectedValue, value);
      }
    }

    /// <summary>
    /// Gets a collection of the precalculated values being edited.
    /// </summary>
    public ICollection<DesignPrecalculatedValue> Values
    {
      get
      {
        return _values;
      }
    }

    #endregion Properties

    #region Commands
    /// <summary>
    /// Gets the command to add a new value.
    /// </summary>
    public ICommand AddValueCommand { get; private set; }

    /// <summary>
    /// Gets the command to delete the selected Precalculated value.
    /// </summary>
    public ICommand DeleteValueCommand { get; private set; }

    /// <summary>
    /// Gets the command to move the selected value up in the list.
    /// </summary>
    public ICommand MoveValueUpCommand { get; private set; }

    /// <summary>
    /// Gets the command to move the selected value down in the list.
    /// </summary>
    public ICommand MoveValueDownCommand { get; private set; }

    /// <summary>
    /// Gets the command to edit the name expression.
    /// </summary>
    public ICommand EditNameExpressionCommand { get; private set; }

    /// <summary>
    /// Gets the command to edit the value expression.
    /// </summary>
    public ICommand EditValueExpressionCommand { get; private set; }

    #endregion Commands

    /// <summary>
    /// Initializes a new instance of the <see cref="PrecalculatedValuesViewModel"/> class.
    /// </summary>
    /// <param name="precalcValues">The precalculated values being edited.</param>
    /// <param name="cloneValues">A value indicating whether to clone the contents into the ViewModel.</param>
    public PrecalculatedValuesViewModel(DesignPrecalculatedValues precalcValues, bool cloneValues)
        : base(precalcValues.DesignParent.GetDesignReport().ReportEntity, EditMode.None)
    {
      // Kept so CommitChanges can write back to the same collection and so new values are created
      // by it.
      _originalValues = precalcValues;

      // With cloning, edits stay on copies until CommitChanges; without it, the list holds the
      // original objects, so property edits take effect at once and only additions, removals and
      // order wait for commit.
      if (cloneValues)
      {
        _values = new System.Collections.ObjectModel.ObservableCollection<DesignPrecalculatedValue>();

        foreach (DesignPrecalculatedValue original in precalcValues)
        {
          var clonedValue = (DesignPrecalculatedValue)original.Clone();
          _values.Add(clonedValue);
        }
      }
      else
      {
        _values = new ObservableCollection<DesignPrecalculatedValue>(precalcValues);
      }

      this.AddValueCommand = new DelegateCommand(this.AddPrecalculatedValue);
      this.DeleteValueCommand = new DelegateCommand(this.DeleteValue, this.CanExecuteDeleteValue);
      this.MoveValueUpCommand = new DelegateCommand(this.MoveValueUp, this.CanMoveValueUp);
      this.MoveValueDownCommand = new DelegateCommand(this.MoveValueDown, this.CanMoveValueDown);
      this.EditNameExpressionCommand = new DelegateCommand(this.EditNameExpression);
      this.EditValueExpressionCommand = new DelegateCommand(this.EditValueExpression);
    }

    /// <summary>
    /// Applies the changes to the underlying domain model.
    /// </summary>
    public void CommitChanges()
    {
      // The original collection is replaced wholesale, so its final order and contents match the
      // edited list exactly, including deletions.
      _originalValues.Clear();

      foreach (DesignPrecalculatedValue pcV in _values)
      {
        _originalValues.Add(pcV);
      }
    }

    /// <summary>
    /// Override Validate() to check for broken rules.
    /// </summary>
    public override void Validate()
    {
      // Cleared first so errors from earlier runs do not pile up across repeated validation.
      this.Errors.Clear();

      base.Validate();

      var messageHelper = new DataGridErrorMessageHelper();

      foreach (DesignPrecalculatedValue pcV in _values)
      {
        ValidatePrecalculatedValue(pcV, messageHelper);
      }

      // All per-value messages are gathered into a single broken rule against the report entity
      // rather than one rule per value.
      if (messageHelper.GotErrors)
      {
        this.Errors.Add(new BrokenRule(this.Entity, "PrecalculatedValueErrors", messageHelper.Messages));
      }
    }

    /// <summary>
    /// Validate a Precalculated value.
    /// </summary>
    /// <param name="precalcValue">The precalculated value being validated.</param>
    /// <param name="messageHelper">The message helper.</param>
    private static void ValidatePrecalculatedValue(DesignPrecalculatedValue precalcValue, DataGridErrorMessageHelper messageHelper)
    {
      // A name is required, so a blank name is reported without parsing; a blank value expression
      // is allowed and skipped.
      if (string.IsNullOrWhiteSpace(precalcValue.ValueName.Expression))
      {
        messageHelper.Append(ReportingResourceHelper.GetResourceString("PrecalculatedValuesViewModel_NameBlank"));
      }
      else
      {
        string errorMessage = precalcValue.ValueName.ValidateExpression();

        if (!string.IsNullOrEmpty(errorMessage))
        {
          messageHelper.Append(errorMessage);
        }
      }

      if (!string.IsNullOrWhiteSpace(precalcValue.ValueExpression.Expression))
      {
        string errorMessage = precalcValue.ValueExpression.ValidateExpression();

        if (!string.IsNullOrEmpty(errorMessage))
        {
          messageHelper.Append(errorMessage);
        }
      }
    }

    /// <summary>
    /// Command handler to add a precalculated value.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    private void AddPrecalculatedValue(object parameter)
    {
      // Created through the original collection but only added to the edited list; it reaches the
      // original only on CommitChanges.
      DesignPrecalculatedValue newValue = _originalValues.CreatePrecalculatedValue();
      _values.Add(newValue);

      this.SelectedValue = newValue;
    }

    /// <summary>
    /// Determines whether deletion of the selected value is allowed.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    /// <returns>A value indicating whether deletion is allowed.</returns>
    private bool CanExecuteDeleteValue(object parameter)
    {
      return _selectedValue != null;
    }

    /// <summary>
    /// Command handler to delete the selected value.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    private void DeleteValue(object parameter)
    {
      // Checked again here because the command can run without CanExecute being queried first.
      if (_selectedValue != null)
      {
        int index = _values.IndexOf(_selectedValue);

        if (index >= 0)
        {
          var currentValue = _values[index];
          _values.RemoveAt(index);
          // Raised after removal so listeners learn the value was deleted.
          currentValue.OnPropertyChanged("Delete");
        }
      }
    }

    /// <summary>
    /// Determines whether it is possible to move the selected expression up one place.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    /// <returns>A value indicating whether the selected expression can be moved up.</returns>
    private bool CanMoveValueUp(object parameter)
    {
      return _selectedValue != null && _values.IndexOf(_selectedValue) > 0;
    }

    /// <summary>
    /// Moves the selected value up by one position.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    private void MoveValueUp(object parameter)
    {
      int index = _values.IndexOf(_selectedValue);

      if (index > 0)
      {
        // Move keeps the same object in the list, so the selection stays on it; the notification
        // lets bound rows refresh their position.
        _values.Move(index, index - 1);
        _values[index - 1].OnPropertyChanged("SelectedIndex");
      }
    }

    /// <summary>
    /// Determines whether it is possible to move the selected value down one place.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    /// <returns>A value indicating whether the selected value can be moved down.</returns>
    private bool CanMoveValueDown(object parameter)
    {
      if (_selectedValue != null)
      {
        int index = _values.IndexOf(_selectedValue);
        // IndexOf returns -1 when the selection is not in the list, which is rejected here.
        return index >= 0 && index < _values.Count - 1;
      }

      return false;
    }

    /// <summary>
    /// Moves the selected value down by one position.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    private void MoveValueDown(object parameter)
    {
      int index = _values.IndexOf(_selectedValue);

      if (index >= 0 && index < _values.Count - 1)
      {
        _values.Move(index, index + 1);
        _values[index + 1].OnPropertyChanged("SelectedIndex");
      }
    }

    /// <summary>
    /// Command handler to allow editing of the Name expression.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    private void EditNameExpression(object parameter)
    {
      if (_selectedValue != null)
      {
        var dialog = new ExpressionEditorWindow();
        // The expression object is edited in place; there is no OK/Cancel check on the dialog
        // result here.
        var viewModel = new ExpressionEditorViewModel(this.SelectedValue.ValueName);
        dialog.DataContext = viewModel;
        dialog.ShowDialog();
      }
    }

    /// <summary>
    /// Command handler to allow editing of the Value expression.
    /// </summary>
    /// <param name="parameter">The command parameter.</param>
    private void EditValueExpression(object parameter)
    {
      if (_selectedValue != null)
      {
        var dialog = new ExpressionEditorWindow();
        var viewModel = new ExpressionEditorViewModel(this.SelectedValue.ValueExpression);
        dialog.DataContext = viewModel;
        dialog.ShowDialog();
      }
    }
  }
}
