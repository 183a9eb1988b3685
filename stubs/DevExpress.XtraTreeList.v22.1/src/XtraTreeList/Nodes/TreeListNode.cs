// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNode (DevExpress.XtraTreeList.v22.1): a node of a tree list: its cell values, check state, children and the tree node it is shown as.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly Dictionary<object, object> _values = new Dictionary<object, object>();
        private CheckState _checkState;
        private bool _visible = true;

        internal TreeListNode(TreeList treeList, TreeListNode parentNode, int id, object dataRecord)
        {
            TreeList = treeList;
            ParentNode = parentNode;
            Id = id;
            DataRecord = dataRecord;
            Nodes = new TreeListNodes(treeList, this);
            DisplayNode = new TreeNode { Tag = this };
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; }

        public int Id { get; }

        public TreeListNodes Nodes { get; }

        public object Tag { get; set; }

        internal object DataRecord { get; }

        /// <summary>The Windows Forms node this node is shown as.</summary>
        internal TreeNode DisplayNode { get; }

        public bool HasChildren => Nodes.Count > 0;

        /// <summary>A cell value, by column, column name, field name or column index.</summary>
        public object this[object columnID]
        {
            get => _values.TryGetValue(TreeList.KeyOf(columnID), out object value) ? value : null;
            set => SetValue(columnID, value);
        }

        public object GetValue(object columnID) => this[columnID];

        public void SetValue(object columnID, object value)
        {
            _values[TreeList.KeyOf(columnID)] = value;
            TreeList.UpdateText(this);
        }

        public CheckState CheckState
        {
            get => _checkState;
            set
            {
                _checkState = value;
                DisplayNode.Checked = value == CheckState.Checked;
            }
        }

        public bool Checked
        {
            get => CheckState == CheckState.Checked;
            set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                TreeList.UpdateVisibility(this);
            }
        }

        public bool Expanded
        {
            get => DisplayNode.IsExpanded;
            set
            {
                if (value)
                    DisplayNode.Expand();
                else
                    DisplayNode.Collapse();
            }
        }

        public bool Selected
        {
            get => TreeList.Selection.Contains(this);
            set
            {
                if (value && !Selected)
                    TreeList.Selection.Add(this);
                else if (!value)
                    TreeList.Selection.Remove(this);
            }
        }
    }
}
