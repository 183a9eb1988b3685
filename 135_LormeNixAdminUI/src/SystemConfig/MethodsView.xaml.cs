/*
 * A tab page that gets its view model from the Unity container and uses it as its data context.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Interaction logic for MethodsView.xaml
    /// </summary>
    [FusionInjection("OperatingCompanyCalculations", 1)]
    public partial class MethodsView : TabItem
    {
        public MethodsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity fills this write-only property after the constructor runs, so the bindings set up
        /// in InitializeComponent resolve only once the view model arrives.
        /// </summary>
        [Dependency]
        public MethodsViewModel ViewModel
        {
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
