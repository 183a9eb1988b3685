/*
 * Runs the dialog for creating or editing a composite material. Each constructor that takes
 * arguments builds a CompositeMaterialViewModel as the DataContext: it gets Guid.Empty when no
 * material is selected, or the selected material's Id otherwise. Once the window loads, the
 * material name box receives keyboard focus with its text selected. Binding validation errors
 * routed to the window are copied into the view model's ValidationErrors collection. OK closes
 * with DialogResult true only when the view model's Save succeeds, while Cancel always closes with
 * false.
 */
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Materials.View.Composite
{
    public partial class CompositeMaterialWindow : Window
    {
        /// <summary>
        /// Sets no DataContext and subscribes no Loaded handler, so the name box is not focused
        /// automatically.
        /// </summary>
        public CompositeMaterialWindow()
        {
            this.InitializeComponent();
        }

        public CompositeMaterialWindow(UserDefinedViewModel parentViewModel, CompositeMaterialCategoryHandle selectedMaterialCategory)
        {
            this.InitializeComponent();
            // Guid.Empty goes where the other constructor passes the selected material's Id.
            this.DataContext = new CompositeMaterialViewModel(this, parentViewModel, selectedMaterialCategory, Guid.Empty);
            this.Loaded += OnLoaded;
        }

        public CompositeMaterialWindow(UserDefinedViewModel parentViewModel, CompositeMaterialCategoryHandle selectedMaterialCategory, UserMaterialHandle selectedMaterial)
        {
            this.InitializeComponent();
            this.DataContext = new CompositeMaterialViewModel(this, parentViewModel, selectedMaterialCategory, selectedMaterial.Id);
            this.Loaded += OnLoaded;
        }

        internal void SetFocusOnMaterialName()
        {
            // Selecting the text before focusing means the first keystroke replaces the whole
            // existing name.
            _txtBox_MaterialName.SelectAll();

            Keyboard.Focus(_txtBox_MaterialName);
        }

        internal void SetMaterialListSelectedItem(object item)
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetFocusOnMaterialName();
        }

        private void OnValueUpdated(object sender, DataTransferEventArgs args)
        {
            // Makes the multibinding on the updated target property read its sources again, so its
            // displayed value is recomputed.
            BindingOperations.GetMultiBindingExpression(args.TargetObject, args.Property).UpdateTarget();
        }

        private void OnPropertyGridValidationError(object sender, ValidationErrorEventArgs e)
        {
            // If this method was hit, then there is an error with the settings. If that error has just been added, then it
            // will be 'e.Action == ValidationErrorEventAction.Added'
            var viewModel = DataContext as CompositeMaterialViewModel;
            if (viewModel == null)
                return;

            // Added and Removed keep the view model's collection in step with the errors currently
            // raised on the bindings.
            if (e.Action == ValidationErrorEventAction.Added)
                viewModel.ValidationErrors.Add(e.Error);
            else if (e.Action == ValidationErrorEventAction.Removed)
                viewModel.ValidationErrors.Remove(e.Error);
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            // When Save returns false the dialog stays open, so the user can correct the input.
            if (((CompositeMaterialViewModel)DataContext).Save())
            {
                DialogResult = true;
                Close();
            }
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
