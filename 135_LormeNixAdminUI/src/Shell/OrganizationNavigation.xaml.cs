/*
 * Code-behind for a WPF control that shows an organization tree. Unity property injection supplies
 * the view model, which is stored as the control's DataContext. A mouse-down handler toggles the
 * expansion of Tier1 items directly.
 */
using LormeNix.Common.UI;
using LormeNix.Common.UI.Navigation;
using Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Shell
{
    public partial class OrganizationNavigation : UserControl
    {
        public OrganizationNavigation()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after construction. The getter casts DataContext, so it returns null
        /// before injection.
        /// </summary>
        [Dependency]
        public OrganizationNavigationViewModel ViewModel
        {
            set
            {
                if(this.DataContext != value)
                {
                    this.DataContext = value;
                }
            }
            get
            {
                return (OrganizationNavigationViewModel)this.DataContext;
            }
        }

        private void TreeViewItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (null != element)
            {
                LormeNix.Common.UI.Navigation.NavigationItem navItem = element.DataContext as LormeNix.Common.UI.Navigation.NavigationItem;
                // Only Tier1 items toggle here; other tiers fall through to the tree's default
                // handling.
                if (null != navItem &&
                    TierLevel.Tier1 == navItem.TheTierLevel)
                {
                    // The tree's generator maps the bound NavigationItem back to the TreeViewItem
                    // it created for it.
                    TreeViewItem tvi = (TreeViewItem)_organizationTree
                                            .ItemContainerGenerator.ContainerFromItem(navItem);
                    tvi.IsExpanded = ! tvi.IsExpanded;
                    // Marking the event handled stops further routing, so no other handler acts on
                    // this press.
                    e.Handled = true;
                }
            }
            
        }
        
    }
}
