/*
 * Backs a dialog that edits a two-value range filter: a minimum and a maximum expression taken
 * from positions 0 and 1 of a DesignFilter's FilterValues. The constructor fills both ends, either
 * from Clone results or with new values. The Minimum and Maximum properties expose their
 * expressions for binding, and EditExpressionCommand opens the expression editor on one of them.
 * OkCommand runs Validate, which requires both expressions to be populated, and only then calls
 * CommitChanges to hand the pair back to the filter and closes.
 */
using System.Collections.Generic;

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
  public class EditFilterRangeViewModel : BaseViewModel<BusinessEntities.ReportDefinitions.ReportDefinition>
  {
    /// <summary>
    /// Filter being edited; this class writes to it only through CommitChanges.
    /// </summary>
    private DesignFilter _filter;
    /// <summary>
    /// Working lower bound; never null once the constructor has run.
    /// </summary>
    private DesignFilterValue _minimum;
    private DesignFilterValue _maximum;
    private ICommand _okCommand;
    private ICommand _editExpressionCommand;

    /// <summary>
    /// With no existing values both ends are created new, and with one value only the maximum is
    /// new. Values past index 1 are never read, so CommitChanges passes back just two.
    /// </summary>
    public EditFilterRangeViewModel(DesignFilter filter)
      : base(filter.GetDesignReport().ReportEntity, EditMode.Edit)
    {
      _filter = filter;
      if (filter.FilterValues.Count > 0)
      {
        _minimum = filter.FilterValues[0].Clone() as DesignFilterValue;
        if (filter.FilterValues.Count > 1)
        {
          _maximum = filter.FilterValues[1].Clone() as DesignFilterValue;
        }
      }

      // Null here means either no value existed at that position or Clone returned something other
      // than a DesignFilterValue, since the as cast then yields null.
      if (_minimum == null)
      {
        _minimum = filter.CreateDesignFilterValue();
      }

      if (_maximum == null)
      {
        _maximum = filter.CreateDesignFilterValue();
      }
    }

    public DesignExpression Minimum
    {
      get
      {
        return _minimum.FilterValueExpression;
      }
    }

    public DesignExpression Maximum
    {
      get
      {
        return _maximum.FilterValueExpression;
      }
    }

    class OkCmd : BaseCommand<EditFilterRangeViewModel>
    {
      public OkCmd(EditFilterRangeViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        // Validate rebuilds Errors, so HasErrors reflects this click only; with errors the dialog
        // stays open and nothing is committed.
        ViewModel.Validate();
        if (!ViewModel.HasErrors)
        {
          ViewModel.CommitChanges();
          ViewModel.Close(true);
        }
      }
    }

    class EditExpressionCmd : BaseCommand<EditFilterRangeViewModel>
    {
      public EditExpressionCmd(EditFilterRangeViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        DesignExpression expression = parameter as DesignExpression;
        if (expression != null)
        {
          ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(expression, false);
          ExpressionEditorWindow dlg = new ExpressionEditorWindow { DataContext = viewModel };
          if (dlg.ShowDialog() == true)
          {
            // Raised only after the editor is accepted, so bindings showing this expression
            // re-read it; on cancel nothing is raised.
            expression.OnPropertyChanged("Expression");
          }
        }
      }
    }

    #region IEditableViewModel

    public ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
        { _okCommand = new OkCmd(this); }

        return _okCommand;
      }
    }

    public ICommand EditExpressionCommand
    {
      get
      {
        if (_editExpressionCommand == null)
        { _editExpressionCommand = new EditExpressionCmd(this); }

        return _editExpressionCommand;
      }
    }

    public override void Validate()
    {
      // Cleared first so errors that were fixed since an earlier click do not linger.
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
      if (!_minimum.FilterValueExpression.IsPopulated)
      {
        rules.Add(new BrokenRule(Entity, "Minimum", ReportingResourceHelper.GetResourceString("DesignFilterValue_MinimumRequired")));
      }

      if (!_maximum.FilterValueExpression.IsPopulated)
      {
        rules.Add(new BrokenRule(Entity, "Maximum", ReportingResourceHelper.GetResourceString("DesignFilterValue_MaximumRequired")));
      }

      return rules;
    }
    #endregion

    /// <summary>
    /// The list is built minimum first because the constructor reads index 0 as the minimum and
    /// index 1 as the maximum.
    /// </summary>
    public void CommitChanges()
    {
      List<DesignFilterValue> values = new List<DesignFilterValue>();
      values.Add(_minimum);
      values.Add(_maximum);
      _filter.UpdateValues(values);
    }
  }
}
