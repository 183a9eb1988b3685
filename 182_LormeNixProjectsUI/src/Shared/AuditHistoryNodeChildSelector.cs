/*
 * Gives the DevExpress grid each AuditHistoryNode's Children as its child rows; any other item
 * gets null.
 */
namespace LormeNix.Projects.UI.Shared
{
    public class AuditHistoryNodeChildSelector : DevExpress.Xpf.Grid.IChildNodesSelector
    {
        public System.Collections.IEnumerable SelectChildren(object item)
        {
            var node = item as AuditHistoryNode;
            return node == null ? null : node.Children;
            
        }
    }
}
