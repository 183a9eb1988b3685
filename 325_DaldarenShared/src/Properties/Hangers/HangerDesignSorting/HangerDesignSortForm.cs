using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Utilities;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
    /// <summary>
    /// Orders the hanger design list's sort criteria (dragged up and down) and sets each one's
    /// order (picked from the drop-down under it). OK gives the new order in SelectedCategory.
    /// </summary>
    public class HangerDesignSortForm : Form
    {
        private static readonly Dictionary<HangerDesignListSortCriteria, HangerDesignSortOrder[]> ValidOrders = new Dictionary<HangerDesignListSortCriteria, HangerDesignSortOrder[]>
        {
            { HangerDesignListSortCriteria.WebStiffener, new[] { HangerDesignSortOrder.Yes, HangerDesignSortOrder.No, HangerDesignSortOrder.NA } },
            { HangerDesignListSortCriteria.Filler, new[] { HangerDesignSortOrder.Yes, HangerDesignSortOrder.No, HangerDesignSortOrder.NA } },
            { HangerDesignListSortCriteria.BackerBlocks, new[] { HangerDesignSortOrder.Yes, HangerDesignSortOrder.No, HangerDesignSortOrder.NA } },
            { HangerDesignListSortCriteria.MatchSupportedMemberDepth, new[] { HangerDesignSortOrder.Yes, HangerDesignSortOrder.No, HangerDesignSortOrder.NA } },
            { HangerDesignListSortCriteria.FlangeType, new[] { HangerDesignSortOrder.Standard, HangerDesignSortOrder.Inverted } },
            { HangerDesignListSortCriteria.MountType, new[] { HangerDesignSortOrder.Face, HangerDesignSortOrder.Top } },
            { HangerDesignListSortCriteria.PriceCost, new[] { HangerDesignSortOrder.Ascending, HangerDesignSortOrder.Descending } },
        };

        private readonly HangerDesignListSortCategorys _categorys;
        private readonly TreeViewDragDropAndComboBox _tree;

        public HangerDesignSortForm(HangerDesignListSortCategorys categorys)
        {
            _categorys = new HangerDesignListSortCategorys(categorys);
            _tree = new TreeViewDragDropAndComboBox { Dock = DockStyle.Fill };
            foreach (HangerDesignCriteriaSubCategoryPair pair in _categorys.SortedCategorys)
            {
                TreeNode criteriaNode = new TreeNode(pair.SortCriteria.ExtractDisplayName() + " (" + pair.SelectedSortOrder.ExtractDisplayName() + ")") { Tag = pair };
                DropDownTreeNode orderNode = new DropDownTreeNode { Text = pair.SelectedSortOrder.ExtractDisplayName() };
                HangerDesignSortOrder[] orders;
                if (ValidOrders.TryGetValue(pair.SortCriteria, out orders))
                {
                    foreach (HangerDesignSortOrder order in orders)
                    {
                        int index = orderNode.ComboBox.Items.Add(new ComboBoxItem { Text = order.ExtractDisplayName(), Value = order });
                        if (order == pair.SelectedSortOrder)
                            orderNode.ComboBox.SelectedIndex = index;
                    }
                }
                criteriaNode.Nodes.Add(orderNode);
                _tree.Nodes.Add(criteriaNode);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            ok.Click += (sender, e) => SelectedCategory = CollectCategorys();
            Controls.Add(_tree);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            StartPosition = FormStartPosition.CenterParent;
            SelectedCategory = _categorys;
        }

        /// <summary>
        /// The criteria in the order the user left them, each with its order.
        /// </summary>
        public HangerDesignListSortCategorys SelectedCategory { get; private set; }

        private HangerDesignListSortCategorys CollectCategorys()
        {
            HangerDesignListSortCategorys result = new HangerDesignListSortCategorys(_categorys);
            result.SortedCategorys = _tree.Nodes.Cast<TreeNode>().Select(node => (HangerDesignCriteriaSubCategoryPair)node.Tag).ToList();
            return result;
        }
    }
}
