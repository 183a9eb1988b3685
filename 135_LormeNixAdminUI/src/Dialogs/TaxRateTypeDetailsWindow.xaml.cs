using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The dialog of a tax rate type's details (its name, options and effective dates), over its view model.
    /// </summary>
    public partial class TaxRateTypeDetailsWindow : Window
    {
        public TaxRateTypeDetailsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity injects the view model after construction; DataContext is its only store.
        /// </summary>
        [Dependency]
        public TaxRateTypeDetailsViewModel ViewModel
        {
            get { return (TaxRateTypeDetailsViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
