/*
 * Code-behind for a WPF dialog that creates or edits a user-defined material. Both data-taking
 * constructors go through ConstructorHelper, which builds a CommonMaterialViewModel as the
 * DataContext; the parameterless constructor sets no DataContext, so handlers read ViewModel
 * null-safely. Validation errors raised by the property grid are mirrored into the view model's
 * ValidationErrors collection. OK closes with a true DialogResult only when Save reports success,
 * while Cancel always closes with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.UserDefined
{
    /// <summary>
    /// Interaction logic for CommonMaterialWindow.xaml
    /// </summary>
    public partial class CommonMaterialWindow : Window
    {
        /// <summary>
        /// Yields null when no DataContext was set or it holds another type.
        /// </summary>
        private CommonMaterialViewModel ViewModel
        {
            get { return DataContext as CommonMaterialViewModel; }
        }

        public CommonMaterialWindow()
        {
            InitializeComponent();
        }

        public CommonMaterialWindow(UserDefinedViewModel parentViewModel,
                                    UserDefinedMaterialCategoryHandle selectedMaterialCategory,
                                    MaterialType materialType,
                                    IEnumerable<ApplicationCategoryItem> applicationCategories)
        {
            // Guid.Empty is passed in place of a material id, with the type given directly, unlike
            // the overload that reads both from an existing material handle.
            ConstructorHelper(parentViewModel,
                              selectedMaterialCategory,
                              materialType,
                              Guid.Empty,
                              applicationCategories);
        }

        public CommonMaterialWindow(UserDefinedViewModel parentViewModel,
                                    UserDefinedMaterialCategoryHandle selectedMaterialCategory,
                                    UserMaterialHandle selectedMaterial,
                                    IEnumerable<ApplicationCategoryItem> applicationCategories)
        {
            ConstructorHelper(parentViewModel,
                              selectedMaterialCategory,
                              selectedMaterial.MaterialType,
                              selectedMaterial.Id,
                              applicationCategories);
        }

        private void ConstructorHelper(UserDefinedViewModel parentViewModel,
                                       UserDefinedMaterialCategoryHandle selectedMaterialCategory,
                                       MaterialType materialType,
                                       Guid materialId,
                                       IEnumerable<ApplicationCategoryItem> applicationCategories)
        {
            // InitializeComponent must run before the view model is created, since the view model
            // receives this window.
            InitializeComponent();
            DataContext = new CommonMaterialViewModel(this, parentViewModel, selectedMaterialCategory, materialType, materialId, applicationCategories);
            // Only windows built with data subscribe to Loaded, so the parameterless constructor
            // does not focus the name box.
            Loaded += OnLoaded;
        }

        internal void SetFocusOnMaterialName()
        {
            // Selecting all before focusing lets typing replace the whole current name.
            _txtBox_MaterialName.SelectAll();
            Keyboard.Focus(_txtBox_MaterialName);
        }

        private void OnForceRefresh(object sender, DataTransferEventArgs e)
        {
            // Reassigns the grid's data object so it shows the current design values, or null
            // without a view model.
            _designValues.DataObject = ViewModel?.DesignValues;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetFocusOnMaterialName();
        }

        private void OnValueUpdated(object sender, DataTransferEventArgs args)
        {
            // Re-evaluates the multibinding from its sources and pushes the result back into the
            // target property.
            BindingOperations.GetMultiBindingExpression(args.TargetObject, args.Property).UpdateTarget();
        }

        private void OnPropertyGridValidationError(object sender, ValidationErrorEventArgs e)
        {
            CommonMaterialViewModel viewModel = ViewModel;
            if (viewModel != null)
            {
                // Other actions are ignored.
                if (e.Action == ValidationErrorEventAction.Added)
                {
                    viewModel.ValidationErrors.Add(e.Error);
                }
                else if (e.Action == ValidationErrorEventAction.Removed)
                {
                    viewModel.ValidationErrors.Remove(e.Error);
                }
            }
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            // A null view model or a failed save leaves the dialog open.
            if (ViewModel?.Save() == true)
            {
                CloseWindow(true);
            }
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            CloseWindow(false);
        }

        private void CloseWindow(bool dialogResult)
        {
            // Setting DialogResult requires the window to have been shown with ShowDialog.
            DialogResult = dialogResult;
            Close();
        }
    }
}
