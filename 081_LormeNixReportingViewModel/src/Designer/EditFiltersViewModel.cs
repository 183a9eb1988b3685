/*
 * Backs a dialog that edits a collection of filters by wrapping a FiltersViewModel built from the
 * given parent and filters. The OK command closes only when that inner model's validation yields
 * no errors; otherwise it copies the inner model's broken rules into this view model's Errors.
 */
using System.Collections.Generic;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
  public class EditFiltersViewModel : BaseViewModel<BusinessEntities.ReportDefinitions.ReportDefinition>
  {
    private FiltersViewModel _filtersViewModel;
    private System.Windows.Input.ICommand _okCommand;

    public EditFiltersViewModel(BaseDesignItem parent, ICollection<DesignFilter> filters)
      : base(parent.GetDesignReport().ReportEntity, EditMode.Edit)
    {
      _filtersViewModel = new FiltersViewModel(parent, filters, true);
    }

    public FiltersViewModel FiltersModel
    {
      get { return _filtersViewModel; }
    }

    public ICollection<DesignFilter> Filters
    {
      get { return _filtersViewModel.Filters; }
    }

    #region IEditableViewModel

    class OkCmd : BaseCommand<EditFiltersViewModel>
    {
      public OkCmd(EditFiltersViewModel viewModel)
        : base(viewModel)
      {
      }

      public override void Execute(object parameter)
      {
        // Validation is done by the inner model; a null Errors collection is treated the same as
        // an empty one.
        ViewModel.FiltersModel.Validate();
        if (ViewModel.FiltersModel.Errors == null || ViewModel.FiltersModel.Errors.Count < 1)
        {
          ViewModel.Close(true);
        }
        else
        {
          // Cleared before copying so that only the rules from this validation are shown.
          ViewModel.Errors.Clear();
          foreach (BrokenRule rule in ViewModel.FiltersModel.Errors)
          {
            ViewModel.Errors.Add(rule);
          }
        }
      }
    }

    public System.Windows.Input.ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
        { _okCommand = new OkCmd(this); }

        return _okCommand;
      }
    }
    #endregion
  }
}
