/*
 * Code-behind for an audit history tree view. Unity injects the view model through a property that
 * stores it as the DataContext, and the bar buttons and row double-click expand or collapse the
 * subtree under the focused node. Each handler does nothing when no node is focused.
 */
using DevExpress.Xpf.Bars;
using Unity;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Interaction logic for AuditHistoryTab.xaml
    /// </summary>
    public partial class AuditHistoryTab
    {
        public AuditHistoryTab()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Unity sets this property after construction, so the view model is attached only after
        /// InitializeComponent has run.
        /// </summary>
        [Dependency]
        public AuditHistoryViewModel ViewModel
        {
            // The direct cast throws if DataContext holds another type, and returns null when none
            // is set.
            get => (AuditHistoryViewModel)DataContext;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        private void ExpandAllButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var node = _auditHistoryView.FocusedNode;
            if (node != null)
                node.ExpandAll();
        }

        private void CollapseAllButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var node = _auditHistoryView.FocusedNode;
            if (node != null)
                node.CollapseAll();
        }

        private void _auditHistoryView_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            var node = _auditHistoryView.FocusedNode;
            if (node != null)
            {
                // The toggle acts on the whole subtree: a collapsed node opens with all
                // descendants, and an expanded one closes them all.
                if (node.IsExpanded)
                    node.CollapseAll();
                else
                    node.ExpandAll();
            }
        }
    }
}
