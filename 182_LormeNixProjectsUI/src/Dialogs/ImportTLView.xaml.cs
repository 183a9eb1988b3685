/*
 * Code-behind for a window whose DataContext is exposed as a view model that the Unity container
 * sets.
 */
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportTLView.xaml
    /// </summary>
    public partial class ImportTLView : Window
    {
        public ImportTLView()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public ImportTLViewModel ViewModel
        {
            // Returns null when DataContext holds another type.
            get { return DataContext as ImportTLViewModel; }
            set { DataContext = value; }
        }

    }
}
