/*
 * Hosts the work stations view and treats its DataContext as the view model, which the Unity
 * container injects.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Scheduling.UI.Main
{
    /// <summary>
    /// Interaction logic for WorkStationsView.xaml
    /// </summary>
    public partial class WorkStationsView : UserControl
    {
        public WorkStationsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity assigns this property after construction because of the Dependency attribute.
        /// </summary>
        [Dependency]
        public WorkStationsViewModel ViewModel
        {
            get => (WorkStationsViewModel)DataContext; 
            set
            {
                // Skips reassignment when the same instance is supplied again.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
