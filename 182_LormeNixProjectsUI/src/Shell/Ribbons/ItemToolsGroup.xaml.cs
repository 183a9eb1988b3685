/*
 * Code-behind for a ribbon contextual tab group: Unity injects the view model through the property
 * setter, which stores it as the DataContext only when it differs from the current one.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    using System.Windows.Controls;

    public partial class ItemToolsGroup : ContextualTabGroup
    {
        public ItemToolsGroup()
        {
            InitializeComponent();
        }

        [Dependency]
        public ItemToolsGroupViewModel ViewModel
        {
            get => (ItemToolsGroupViewModel)DataContext;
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
