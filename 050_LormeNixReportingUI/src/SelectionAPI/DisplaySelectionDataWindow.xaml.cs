using System.Windows;
using LormeNix.Reporting.Helper;
using Unity;

namespace LormeNix.Reporting.UI.SelectionAPI
{
    /// <summary>
    /// Interaction logic for DisplaySelectionDataWindow.xaml
    /// </summary>
    public partial class DisplaySelectionDataWindow
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DisplaySelectionDataWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }

        //---- PUBLIC -------------------------------------------------------------

        /// <summary>
        /// Gets the view model
        /// </summary>
        [Dependency]
        public DisplaySelectionDataViewModel ViewModel
        {
            // Backed by DataContext, so the Unity [Dependency] injection sets the view model as
            // the binding source. The getter returns null when DataContext holds any other type.
            get { return DataContext as DisplaySelectionDataViewModel; }
            set { DataContext = value; }
        }
    }
}
