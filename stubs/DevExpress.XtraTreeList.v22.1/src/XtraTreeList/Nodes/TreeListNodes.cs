// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNodes (DevExpress.XtraTreeList.v22.1): the child nodes of a tree list or of a node.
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
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            TreeList = treeList;
            ParentNode = parentNode;
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; }

        public int Count => _nodes.Count;

        public TreeListNode this[int index] => _nodes[index];

        internal void Add(TreeListNode node) => _nodes.Add(node);

        internal void Clear() => _nodes.Clear();

        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
