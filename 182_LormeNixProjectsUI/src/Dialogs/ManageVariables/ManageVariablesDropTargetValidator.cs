using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.UI.DragAndDrop;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
    /// <summary>
    /// Accepts the facility's variables dragged from the add variables list onto a node of the
    /// managed variables tree: a drop on a transaction or structure node, or on one of its
    /// variables, adds the dropped variables to that node (a variable the node already has is
    /// skipped by the node).
    /// </summary>
    public class ManageVariablesDropTargetValidator : DropTargetValidator
    {
        public override bool CanAcceptPayload(DropInfo dropInfo)
        {
            return GetDroppedValues(dropInfo).Any() && GetTargetNode(dropInfo) != null;
        }

        public override void ProcessDroppedObject(DropInfo dropInfo)
        {
            VariableValueNode targetNode = GetTargetNode(dropInfo);
            List<VariableValue> values = GetDroppedValues(dropInfo);
            if (targetNode != null && values.Any())
            {
                targetNode.CreateVariableValues(values);
            }
        }

        /// <summary>
        /// The dragged data is one variable or a list of them (a multiple selection).
        /// </summary>
        private static List<VariableValue> GetDroppedValues(DropInfo dropInfo)
        {
            object data = dropInfo.DragInfo?.Data ?? dropInfo.Data;
            if (data is VariableValue single)
            {
                return new List<VariableValue> { single };
            }

            return (data as IEnumerable)?.OfType<VariableValue>().ToList() ?? new List<VariableValue>();
        }

        /// <summary>
        /// The node under the cursor: the row's own node, or the node holding the variable row
        /// the drop is on.
        /// </summary>
        private static VariableValueNode GetTargetNode(DropInfo dropInfo)
        {
            object context = dropInfo.TargetItemContainer?.DataContext;
            if (context is VariableValueNode node)
            {
                return node;
            }

            TreeListNode treeNode = (context as TreeListRowData)?.Node ?? context as TreeListNode;
            if (treeNode == null)
            {
                return null;
            }

            return treeNode.Content as VariableValueNode ?? treeNode.ParentNode?.Content as VariableValueNode;
        }
    }
}
