/*
 * A WPF tab whose view model Unity injects through a property and stores as DataContext, so the
 * XAML bindings resolve against it.
 */
using System.Windows.Controls;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Interaction logic for GroupsOverviewView.xaml
    /// </summary>
    [FusionInjection("Groups")]
    public partial class GroupsOverviewView : TabItem
    {
        public GroupsOverviewView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after the constructor runs; the getter's cast throws if DataContext
        /// holds another type.
        /// </summary>
        [Dependency]
        public GroupsOverviewViewModel ViewModel
        {
            get => (GroupsOverviewViewModel) DataContext;
            set => DataContext = value;
        }
    }
}
