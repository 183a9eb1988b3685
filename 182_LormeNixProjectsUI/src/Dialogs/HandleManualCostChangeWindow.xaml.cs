/*
 * Code-behind for a dialog window whose data context is a HandleManualCostChangesViewModel. Unity
 * fills the ViewModel property after construction, and the getter returns null if the data context
 * holds some other type.
 */
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Unity;
using System.Windows;
using Microsoft.Win32;
using LormeNix.Common.BusinessEntities;


namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for HandleManualCostChangeWindow.xaml
    /// </summary>
    public partial class HandleManualCostChangeWindow : Window
    {
        public HandleManualCostChangeWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Setting this replaces DataContext, so the window's XAML bindings resolve against the
        /// injected view model.
        /// </summary>
        [Dependency]
        public HandleManualCostChangesViewModel ViewModel
        {
            get { return DataContext as HandleManualCostChangesViewModel; }
            set { DataContext = value; }
        }

    }
}
