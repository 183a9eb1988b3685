/*
 * Code-behind for a window whose DataContext is its view model. The Unity container sets the view
 * model through the ViewModel property, which reads and writes DataContext.
 */
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportStructuresSelectSubstituteMaterialWindow.xaml
    /// </summary>
    public partial class ImportStructuresSelectSubstituteMaterialWindow : Window
    {
        public ImportStructuresSelectSubstituteMaterialWindow()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public ImportStructuresSelectSubstituteMaterialViewModel ViewModel
        {
            // This is a direct cast, so a DataContext of another type throws instead of yielding
            // null.
            get { return (ImportStructuresSelectSubstituteMaterialViewModel)DataContext; }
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
