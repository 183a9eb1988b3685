/*
 * Code-behind for the usage dialog; Unity fills the [Dependency] ViewModel property, which keeps
 * the view model as DataContext so the XAML bindings reach it.
 */
using System.Windows;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.Resources;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class ConstantUsageWindow 
    {
        public ConstantUsageWindow()

        {
            InitializeComponent();
        }

        [Dependency]
        public ConstantUsageViewModel ViewModel
        {
            get { return (ConstantUsageViewModel)DataContext; }
            // Only a different instance replaces DataContext.
            set { if (value != this.DataContext) DataContext = value; }
        }
    }
}
