/*
 * Code-behind for the requested-products window: it loads its XAML, and the Unity-injected
 * ViewModel is stored in and read back from DataContext.
 */
using System.Windows;
using LormeNix.Management.Common.UI.Misc;
using Task = System.Threading.Tasks.Task;

namespace LormeNix.Projects.UI.Dialogs
{
    public partial class RequestedProductsWindow
    {
        public RequestedProductsWindow()
        {
            InitializeComponent();
        }

        #region Public Methods

        [Unity.Dependency]
        public RequestedProductsWindowViewModel ViewModel
        {
            // Casting a null DataContext yields null, so this returns null until injection has
            // run.
            get => (RequestedProductsWindowViewModel)DataContext;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
        #endregion
    }
}
