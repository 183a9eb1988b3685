using System;
using System.ComponentModel;
using System.Windows;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.UserDefined
{
    public partial class HybridMaterialWindow : Window
    {
        public HybridMaterialWindow()
        {
            InitializeComponent();
        }

        public HybridMaterialWindow(UserDefinedViewModel parentViewModel)
        {
            InitializeComponent();
            // Guid.Empty marks that no existing material was selected for editing.
            DataContext = new HybridMaterialViewModel(this, parentViewModel, Guid.Empty);
            Loaded += new RoutedEventHandler(OnViewLoaded);
        }

        public HybridMaterialWindow(UserDefinedViewModel parentViewModel, UserMaterialHandle selectedMaterial)
        {
            InitializeComponent();
            DataContext = new HybridMaterialViewModel(this, parentViewModel, selectedMaterial.Id);
            Loaded += new RoutedEventHandler(OnViewLoaded);
        }

        /// <summary>
        /// When the view is loaded, initialize the view model.
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is HybridMaterialViewModel viewModel))
            {
                return;
            }

            // Runs on Loaded rather than in the constructor so the view model can work with the
            // fully built window.
            viewModel.InitModel(this);
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            // Only pending edits are saved here; a failed save returns early and keeps the dialog
            // open so the validation message stays visible.
            if (((HybridMaterialViewModel)DataContext).CanApply)
            {
                //make sure we validate so error message is displayed.
                if (!((HybridMaterialViewModel)DataContext).Save())
                {
                    return;
                }
            }

            // Reached when Save succeeds or when CanApply is false, so OK also closes a dialog
            // with nothing to apply; the result still reflects earlier applied changes.
            DialogResult = new Nullable<bool>(((HybridMaterialViewModel)DataContext).HaveChangesBeenMade);
        }

        /// <summary>
        /// The cancel button closes the dialog, reporting whether changes have been made.
        /// </summary>
        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = new Nullable<bool>(((HybridMaterialViewModel)DataContext).HaveChangesBeenMade);
        }

        /// <summary>
        /// When the window closes, report whether changes have been made.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Setting DialogResult while already closing keeps the closing going but records
            // whether anything changed.
            DialogResult = new Nullable<bool>(((HybridMaterialViewModel)DataContext).HaveChangesBeenMade);
        }
    }
}
