/*
 * Code-behind for the database-building window, exposing its DataContext as a typed
 * DatabaseBuildingViewModel that reads as null for any other DataContext.
 */
using System.Windows;
using LormeNix.MasterData.BLL.Common;
using System.Resources;
using System.Windows.Threading;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Interaction logic for DatabaseBuildingView.xaml
    /// </summary>
    public partial class DatabaseBuildingView : Window
    {
        public DatabaseBuildingView()
        {
            InitializeComponent();
        }

        public DatabaseBuildingViewModel ViewModel
        {
            get => DataContext as DatabaseBuildingViewModel;
            set { DataContext = value; }
        }
    }
}
