/*
 * Code-behind for a user control whose DataContext is an OrganizationNavigationViewModel injected
 * by Unity through the ViewModel property; the getter casts directly, so a non-null DataContext of
 * another type throws InvalidCastException.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Materials.View.Navigation
{
    public partial class OrganizationNavigation : UserControl
    {
        public OrganizationNavigation()
        {
            InitializeComponent();
        }

        [Dependency]
        public OrganizationNavigationViewModel ViewModel
        {
            get
            {
                return (OrganizationNavigationViewModel)this.DataContext;
            }
            set
            {
                if (this.DataContext != value)
                {
                    this.DataContext = value;
                }
            }
        }

    }
}
