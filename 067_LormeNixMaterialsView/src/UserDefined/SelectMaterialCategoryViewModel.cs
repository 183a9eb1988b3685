using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Materials.View.UserDefined
{
  /// <summary>
  /// Result stays None until a command runs, so closing the window another way reads as neither OK
  /// nor Cancel.
  /// </summary>
  public class SelectMaterialCategoryViewModel : EmptyViewModel
  {
    #region Private fields  ===========================================================

    private List<MaterialCategoryItem> _materialCategories;
    private MaterialCategoryItem _selectedMaterialCategory;

    #endregion

    #region Public Properties  =========================================================

    /// <summary>
    /// Gets the result.
    /// </summary>
    /// <value>The result.</value>
    public MessageBoxEx.ResultValue Result { get; private set; }

    /// <summary>
    /// Gets the material categories.
    /// </summary>
    /// <value>The material categories.</value>
    public List<MaterialCategoryItem> MaterialCategories
    {
      get
      {
        return _materialCategories;
      }
    }

    /// <summary>
    /// Gets or sets the selected material category.
    /// </summary>
    /// <value>The selected material category.</value>
    public MaterialCategoryItem SelectedMaterialCategory
    {
      get { return _selectedMaterialCategory; }
      set
      {
        if (ReferenceEquals(value, _selectedMaterialCategory))
          return;

        _selectedMaterialCategory = value;

        OnPropertyChanged("SelectedMaterialCategory");
      }
    }

    #endregion

    #region Public Commands  ===========================================================

    /// <summary>
    /// Gets the OK command.
    /// </summary>
    /// <value>The OK command.</value>
    public DelegateCommand<object> OKCommand { get; private set; }

    /// <summary>
    /// Gets the cancel command.
    /// </summary>
    /// <value>The cancel command.</value>
    public DelegateCommand<object> CancelCommand { get; private set; }

    #endregion

    #region Public Application Methods  ================================================

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectMaterialCategoryViewModel"/> class.
    /// </summary>
    /// <param name="materialCategories">The material categories.</param>
    /// <exception cref="T:System.ArgumentNullException"></exception>
    public SelectMaterialCategoryViewModel(List<MaterialCategoryItem> materialCategories)
    {
      Result = MessageBoxEx.ResultValue.None;

      OKCommand = new DelegateCommand<object>(OnOK);
      CancelCommand = new DelegateCommand<object>(OnCancel);

      _materialCategories = materialCategories;
      // A predefined category is preferred; otherwise the first one is chosen. An empty list
      // throws at the index below, and a null list throws here.
      _selectedMaterialCategory = _materialCategories.FirstOrDefault(mc => mc.Handle.IsPredefined);
      if (_selectedMaterialCategory == null)
        _selectedMaterialCategory = _materialCategories[0];
    }

    #endregion

    #region Private Methods  ===========================================================

    private void OnOK(object parameter)
    {
      Result = MessageBoxEx.ResultValue.OK;
      // Result is set first so whoever handles the close request reads the final value.
      OnRequestClose();
    }

    private void OnCancel(object parameter)
    {
      Result = MessageBoxEx.ResultValue.Cancel;
      OnRequestClose();
    }

    #endregion
  }
}
