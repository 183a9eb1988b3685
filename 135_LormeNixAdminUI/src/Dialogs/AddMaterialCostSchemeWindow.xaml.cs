/*
 * Code-behind for the material cost scheme picker. Unity injects the view model through the
 * ViewModel property, which stores it as the DataContext. On Loaded, the object type column is
 * shown or collapsed from the view model's DisplayCostSchemeType.
 */
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AddMaterialCostSchemeWindow.xaml
    /// </summary>
    public partial class AddMaterialCostSchemeWindow : Window
    {
        #region Constructors

        public AddMaterialCostSchemeWindow()
        {
            InitializeComponent();
            Loaded += Window_Loaded;
        }

        #endregion

        #region Methods

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ViewModel casts DataContext, so a view model must already be assigned when Loaded
            // fires, or this line throws.
            _objectTypeColumn.Visibility = ViewModel.DisplayCostSchemeType ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        [Dependency]
        public AddMaterialCostSchemeViewModel ViewModel
        {
            get { return (AddMaterialCostSchemeViewModel)this.DataContext; }
            set
            {
                // Reassigning the same instance is skipped, which leaves DataContext unchanged.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
