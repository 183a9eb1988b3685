/*
 * Code-behind for a dialog whose bindings resolve against an injected view model. The Unity
 * container sets the ViewModel property after construction, which stores it as the window's
 * DataContext, and reading ViewModel casts that DataContext back.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Management.Common.UI.Misc;
using LormeNix.Materials.BusinessEntities;
using LormeNix.Projects.Resources;
using LormeNix.Projects.UI.Services;
using System.Windows;
using Task = System.Threading.Tasks.Task;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for QuickAddMaterialsServicesWindow.xaml
    /// </summary>
    public partial class QuickAddMaterialsServicesWindow
    {
        public QuickAddMaterialsServicesWindow()
        {
            InitializeComponent();
        }

        #region Public Methods

        [Unity.Dependency]
        public QuickAddMaterialsServicesViewModel ViewModel
        {
            // Returns null before injection and throws if DataContext holds an object of another
            // type.
            get => (QuickAddMaterialsServicesViewModel)DataContext;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
        #endregion
    }
}
