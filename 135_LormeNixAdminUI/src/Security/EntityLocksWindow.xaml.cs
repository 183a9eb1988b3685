/*
 * Code-behind for a WPF window that loads its XAML content and keeps its injected view model as
 * the data context.
 */
using LormeNix.Foundation.UI.Attributes;
using System.Windows;
using Unity;
using Unity;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Interaction logic for EntityLocksWindow.xaml
    /// </summary>
    [FusionInjection("EntityLocks")]
    public partial class EntityLocksWindow
    {
        public EntityLocksWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this property after construction, so the bindings see the view model only
        /// then.
        /// </summary>
        [Dependency]
        public EntityLocksViewModel ViewModel
        {
            get
            {
                // Gives null while DataContext is unset or holds another type.
                return DataContext as EntityLocksViewModel;
            }
            set
            {
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }
    }
}
