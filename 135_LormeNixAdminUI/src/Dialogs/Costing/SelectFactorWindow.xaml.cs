using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    /// <summary>
    /// The dialog of a choice of a labour cost calculation's factor, over its view model.
    /// </summary>
    public partial class SelectFactorWindow : Window
    {
        public SelectFactorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity injects the view model after construction; DataContext is its only store.
        /// </summary>
        [Dependency]
        public SelectFactorViewModel ViewModel
        {
            get { return (SelectFactorViewModel)DataContext; }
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
