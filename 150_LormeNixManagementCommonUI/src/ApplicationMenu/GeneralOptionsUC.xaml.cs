/*
 * WPF options control whose view model Unity injects through a property that stores it as the
 * control's DataContext, so bindings use it.
 */
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities;
using Unity;

namespace LormeNix.Management.Common.UI.ApplicationMenu
{
    /// <summary>
    /// Interaction logic for GeneralOptionsUC.xaml
    /// </summary>
    public partial class GeneralOptionsUC : UserControl
    {
        public GeneralOptionsUC()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Setting the same instance again leaves DataContext untouched; the getter's cast throws
        /// if DataContext holds another type.
        /// </summary>
        [Dependency]
        public GeneralOptionsUCViewModel ViewModel { get => (GeneralOptionsUCViewModel)this.DataContext; set { if (value != this.DataContext) this.DataContext = value; } }
    }
}
