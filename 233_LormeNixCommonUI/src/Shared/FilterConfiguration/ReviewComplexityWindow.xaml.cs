using LormeNix.Foundation.UI.Controls;
using System.Windows;
using Unity;
using System.Windows.Controls;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for ReviewComplexityWindow.xaml
    /// </summary>
    public partial class ReviewComplexityWindow : Window
    {
        /// <summary>
        /// Creates a new instance of the ReviewComplexityWindow.
        /// </summary>
        public ReviewComplexityWindow()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Unity sets this property on build, and the view model becomes the window's DataContext;
        /// reading it returns null if the DataContext is any other type.
        /// </summary>
        [Dependency]
        public ReviewComplexityWindowViewModel ViewModel
        {
            get { return DataContext as ReviewComplexityWindowViewModel; }
            set { DataContext = value; }
        }
    }
}
