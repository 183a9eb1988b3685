using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The dialog of a tax rate group's details (its name, types and other groups), over its view model.
    /// </summary>
    public partial class TaxRateGroupDetailsWindow : Window
    {
        public TaxRateGroupDetailsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity injects the view model after construction; DataContext is its only store.
        /// </summary>
        [Dependency]
        public TaxRateGroupDetailsViewModel ViewModel
        {
            get { return (TaxRateGroupDetailsViewModel)DataContext; }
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
