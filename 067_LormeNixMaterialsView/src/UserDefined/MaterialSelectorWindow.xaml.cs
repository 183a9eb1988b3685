using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Interop;

using ApplicationCategoryHandle = LormeNix.Materials.ModelAccess.ApplicationCategoryHandle;
using BlockHandle = LormeNix.Materials.ModelAccess.BlockHandle;
using CostCategoryHandle = LormeNix.Materials.ModelAccess.CostCategoryHandle;

namespace LormeNix.Materials.View.UserDefined
{
  /// <summary>
  /// Interaction logic for MaterialSelectorWindow.xaml
  /// </summary>
  public partial class MaterialSelectorWindow : Window
  {
    #region public data members

    /// <summary>
    /// Gets the user defined material viewModel for this View.
    /// </summary>
    /// <value><see cref="LormeNix.Materials.View.UserDefined.MaterialSelectorViewModel"/></value>
    public MaterialSelectorViewModel ViewModel
    {
      get { return DataContext as MaterialSelectorViewModel; }
    }

    /// <summary>
    /// Gets the handle.
    /// </summary>
    /// <value>nint</value>
    public nint Handle
    {
      get { return new WindowInteropHelper(window: this).Handle; }
    }

    #endregion public data members

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MaterialSelectorWindow"/> class.
    /// </summary>
    public MaterialSelectorWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MaterialSelectorWindow"/> class.
    /// </summary>
    /// <param name="appCat">The application category.</param>
    /// <param name="block">The current block.</param>
    /// <param name="costCategory">The current cost category.</param>
    public MaterialSelectorWindow(ApplicationCategoryHandle appCat, BlockHandle block, CostCategoryHandle costCategory)
    {
      InitializeComponent();

      DataContext = new MaterialSelectorViewModel(view: this, appCat, block, costCategory);
      Loaded += OnLoaded;
      _availableMaterialDataGrid.SelectionChanging += OnMaterialSelectionChanging;
    }

    #endregion constructors

    #region methods

    internal void SetFocusOnMaterialName()
    {
      _txtBox_MaterialName.SelectAll();
      Keyboard.Focus(_txtBox_MaterialName);
    }

    #endregion methods

    #region event handlers

    // Rebinds the design values grid to the current design values whenever a binding target inside it updates.
    private void OnForceRefresh(object sender, DataTransferEventArgs e)
    {
      // Reassigning DataObject makes the property grid rebuild its rows for the new design values.
      _designValues.DataObject = ViewModel?.SelectedMaterialCategory?.DesignValues;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      SetFocusOnMaterialName();
    }

    private void OnMaterialSelectionChanging(object sender, CancelEventArgs e)
    {
      // Selecting another material is vetoed while the current one fails validation, keeping the
      // user on the invalid entry.
      if (ViewModel?.SelectedMaterialCategory?.ValidateCurrentMaterial() == false)
        e.Cancel = true;
    }

    private void OnValueUpdated(object sender, DataTransferEventArgs args)
    {
      // The templates use a single-child MultiBinding; forcing UpdateTarget after the source
      // update re-reads ValueAsString so the displayed text reflects what the source accepted.
      BindingOperations.GetMultiBindingExpression(target: args.TargetObject, dp: args.Property).UpdateTarget();
    }

    private void OnPropertyGridValidationError(object sender, ValidationErrorEventArgs e)
    {
      var viewModel = ViewModel;

      if (viewModel != null)
      {
        switch (e.Action)
        {
          case ValidationErrorEventAction.Added:
            // Errors from both property grids are collected in one list on the view model.
            viewModel.ValidationErrors.Add(e.Error);
            break;

          case ValidationErrorEventAction.Removed:
            viewModel.ValidationErrors.Remove(e.Error);
            break;
        }
      }
    }

    private void OnApplyButtonClick(object sender, RoutedEventArgs e)
    {
      ViewModel?.Save();
    }

    private void OnOKButtonClick(object sender, RoutedEventArgs e)
    {
      // The dialog closes only when Save reports success; otherwise it stays open showing the
      // failure.
      if (ViewModel?.Save() == true)
      {
        try
        {
          // Setting DialogResult throws when the window was not shown with ShowDialog, so the
          // catch falls back to closing it.
          DialogResult = true;
        }
        catch
        {
          Close();
        }
      }
    }

    private void OnCancelButtonClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

    #endregion event handlers
  }
}
