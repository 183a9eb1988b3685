/*
 * Code-behind for the Home ribbon tab; Unity injects HomeTabViewModel through ViewModel, which
 * becomes the DataContext. The getter uses a hard cast, so a DataContext of any other type throws
 * InvalidCastException.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Ribbons.Search;
using LormeNix.Configuration;
using Unity;
using Prism.Regions;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    public partial class HomeTab
    {
        public HomeTab()
        {
            InitializeComponent();
        }

        [Dependency]
        public HomeTabViewModel ViewModel
        {
            get
            {
                return (HomeTabViewModel)this.DataContext;
            }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
