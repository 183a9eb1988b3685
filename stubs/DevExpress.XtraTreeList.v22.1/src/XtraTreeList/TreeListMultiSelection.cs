// Stand-in for DevExpress.XtraTreeList.TreeListMultiSelection (DevExpress.XtraTreeList.v22.1): the selected nodes of a tree list, and the selected cells.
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

namespace DevExpress.XtraTreeList
{
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private readonly HashSet<Tuple<TreeListNode, TreeListColumn>> _cells = new HashSet<Tuple<TreeListNode, TreeListColumn>>();

        public int Count => _nodes.Count;

        public bool Contains(TreeListNode node) => _nodes.Contains(node);

        public void Add(TreeListNode node)
        {
            if (!_nodes.Contains(node))
                _nodes.Add(node);
        }

        public void Remove(TreeListNode node)
        {
            _nodes.Remove(node);
            _cells.RemoveWhere(c => c.Item1 == node);
        }

        public void Clear()
        {
            _nodes.Clear();
            _cells.Clear();
        }

        public void SelectCell(TreeListNode node, TreeListColumn column)
        {
            Add(node);
            _cells.Add(Tuple.Create(node, column));
        }

        public void SelectCells(IEnumerable<TreeListNode> nodes, TreeListColumn column)
        {
            foreach (TreeListNode node in nodes)
                SelectCell(node, column);
        }

        public bool IsCellSelected(TreeListNode node, TreeListColumn column) => _cells.Contains(Tuple.Create(node, column));

        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
