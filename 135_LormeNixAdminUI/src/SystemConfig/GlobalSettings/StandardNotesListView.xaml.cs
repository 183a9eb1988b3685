/*
 * Tab item for the standard notes list. Unity injects its view model, which the view keeps as its
 * DataContext so the XAML bindings use it.
 */
using System.Windows.Controls;
using Unity;
using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// Interaction logic for StandardNotesListView.xaml
    /// </summary>
    [FusionInjection("OperatingCompanyGlobalSettings", 3)]
    public partial class StandardNotesListView : TabItem
    {
        public StandardNotesListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading ViewModel casts the DataContext. Setting it with the instance already in place
        /// does nothing.
        /// </summary>
        [Dependency]
        public StandardNotesListViewModel ViewModel
        {
            get { return (StandardNotesListViewModel)DataContext; }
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
