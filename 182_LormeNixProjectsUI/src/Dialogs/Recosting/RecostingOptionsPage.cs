/*
 * Code-behind for a WPF navigation page of the recosting dialog. Its data context is a
 * RecostingViewModel, set either by the data constructor or by Unity through the ViewModel
 * property. After the project tree loads, if the view model's ExpandOnlyOTs flag is set, every
 * node under each root is walked. Nodes of any type other than OrderTransaction are collapsed, and
 * they are also disabled when their structure is restricted.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using LormeNix.Common.BusinessEntities.LevelsOfDetail;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.CustomControls;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// Interaction logic for RecostingOptionsPage.xaml
    /// </summary>
    public partial class RecostingOptionsPage : PageFunction<object>, IRecostingPageIdentifier
    {
        public RecostingOptionsPage()
        {
            InitializeComponent();
        }

        public RecostingOptionsPage(object data) : this()
        {
            DataContext = data;
        }


        public RecostingPageIdentifier PageIdentifier => RecostingPageIdentifier.RecostingOptions;

        /// <summary>
        /// Unity injects the view model through this property. The getter casts DataContext, so it
        /// throws if an object that is not a RecostingViewModel was passed to the data constructor.
        /// </summary>
        [Dependency]
        public RecostingViewModel ViewModel
        {
            get => (RecostingViewModel) DataContext;
            set
            {
                if (value == DataContext)
                    return;
                DataContext = value;
            }
        }

        private void ProjectTreeLoaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel.ExpandOnlyOTs)
            {
                foreach (BaseEntity qe in projectTree.Items)
                {
                    var node = projectTree.ItemContainerGenerator.ContainerFromItem(qe) as FsTreeViewItem;

                    foreach (FsTreeViewItem fsTreeViewItem in projectTree.GetAllNodesOfParent(node))
                    { 
                        // This compares exact types, so nodes of subclasses of OrderTransaction
                        // are collapsed too, while OrderTransaction nodes keep their expansion and
                        // enabled state.
                        if (fsTreeViewItem.DataContext.GetType() != typeof(OrderTransaction))
                        {
                            fsTreeViewItem.IsExpanded = false;
                            SetIsEnabled(fsTreeViewItem);
                        }
                    }
                }
            }
        }
        private void SetIsEnabled(FsTreeViewItem childItem)
        {
            var baseEntityItem = childItem.DataContext as BaseEntity;
            // The structure is looked up through the shared ManagerBCMapper instance. If no
            // structure is found, or it is not restricted, the item stays enabled.
            var structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetStructure(baseEntityItem);
                        
            if (structure != null && structure.IsRestricted)
                childItem.IsEnabled = false;
        }
    }
}
