/*
 * View model for choosing a formula. Initialize copies the given formulas into a collection view
 * that is sorted by name and filtered by the categories presentation model. SelectedFormula holds
 * the chosen item, and OkCommand asks the hosting view to close with a true result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public class FormulaPickerViewModel : EmptyViewModel, IFormulaPickerViewModel
  {
    #region Constructors

    /// <summary>
    /// The constructor. </summary>
    /// <param name="categoriesViewModel">Formulas categories view model.</param>
    public FormulaPickerViewModel(FormulaCategoriesPresentationModel categoriesViewModel)
    {
      if (categoriesViewModel == null)
        throw new ArgumentNullException(nameof(categoriesViewModel));

      _categoriesViewModel = categoriesViewModel;
      _okCommand = new DelegateCommand(OnClose);
    }
    #endregion // Constructors

    #region IFormulaPickerViewModel Members

    public ICommand OkCommand => _okCommand;

    public FormulaCategoriesPresentationModel FormulaCategoriesPresentationModel => _categoriesViewModel;

    public ICollectionView FormulasView => _formulasView;

    public Formula SelectedFormula
    {
      get { return _selectedFormula; }
      set { SetObject(ref _selectedFormula, value, nameof(SelectedFormula)); }
    }

    public void Initialize(IEnumerable<Formula> formulas)
    {
      if (formulas == null)
        throw new ArgumentNullException(nameof(formulas));

      // Copies the formulas into a list, so later changes to the passed sequence do not reach the
      // view; FormulasView stays null until this runs.
      _formulasView = new System.Windows.Data.ListCollectionView(formulas.ToList());
      // "Name" must match the Formula property name, because the collection view resolves the sort
      // property by name at runtime.
      _formulasView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
      // The lambda reads _formulasView each time it runs, so the categories model always gets the
      // view built by the latest Initialize call.
      _categoriesViewModel.Initialize(() => _formulasView);
      // The filter comes from the categories model and is applied after that model has received
      // the view accessor.
      _formulasView.Filter = _categoriesViewModel.FormulasFilter;
    }

    #endregion // IFormulaPickerViewModel Members

    #region Private Methods

    private void OnClose()
    {
      // Requests closing with true as the result.
      OnRequestClose(true);
    }
    #endregion // Private Methods

    #region Private fields

    private readonly FormulaCategoriesPresentationModel _categoriesViewModel;
    private readonly DelegateCommand _okCommand;
    private Formula _selectedFormula;
    private ICollectionView _formulasView;

    #endregion // Private fields
  }
}
