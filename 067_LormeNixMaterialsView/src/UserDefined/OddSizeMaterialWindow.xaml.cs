/*
 * Dialog that hosts an OddSizeMaterialViewModel, created either for a new material with an empty
 * id or for an existing one by its handle's id. Once the window has loaded, the view model
 * initializes its model from the window. OK, Cancel and closing all set DialogResult from
 * HaveChangesBeenMade, so the caller learns whether anything changed rather than which button was
 * pressed.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace LormeNix.Materials.View.UserDefined
{
    /// <summary>
    /// Interaction logic for OddSizeMaterialWindow.xaml
    /// </summary>
    public partial class OddSizeMaterialWindow : Window
    {
        /// <summary>
        /// Sets no DataContext and hooks no Loaded handler.
        /// </summary>
        public OddSizeMaterialWindow()
        {
            this.InitializeComponent();
        }

        public OddSizeMaterialWindow(UserDefinedViewModel parentViewModel)
        {
            this.InitializeComponent();
            // Guid.Empty stands where the other constructor passes the selected material's id.
            this.DataContext = new OddSizeMaterialViewModel(this, parentViewModel, Guid.Empty);
            this.Loaded += this.OnViewLoaded;
        }

        public OddSizeMaterialWindow(UserDefinedViewModel parentViewModel, LormeNix.Materials.ModelAccess.UserMaterialHandle selectedMaterial)
        {
            this.InitializeComponent();
            this.DataContext = new OddSizeMaterialViewModel(this, parentViewModel, selectedMaterial.Id);
            this.Loaded += this.OnViewLoaded;
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // Skips initialization when the DataContext is not an OddSizeMaterialViewModel, as
            // after the parameterless constructor.
            if (!(this.DataContext is OddSizeMaterialViewModel viewModel))
            {
                return;
            }

            viewModel.InitModel(this);
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            // Save runs only when CanApply is true, and a failed save returns before DialogResult
            // is set, so the window stays open. When CanApply is false, nothing is saved and the
            // dialog still closes.
            if (((OddSizeMaterialViewModel)this.DataContext).CanApply && !((OddSizeMaterialViewModel)this.DataContext).Save())
            {
                return;
            }
            DialogResult = ((OddSizeMaterialViewModel)this.DataContext).HaveChangesBeenMade;
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = ((OddSizeMaterialViewModel)this.DataContext).HaveChangesBeenMade;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            DialogResult = ((OddSizeMaterialViewModel)this.DataContext).HaveChangesBeenMade;
        }      
    }
}
