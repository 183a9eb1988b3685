// Stand-in for DevExpress.XtraTreeList.TreeList (DevExpress.XtraTreeList.v22.1): a tree of nodes with cell values in columns, shown through a Windows Forms tree view (each node as the text of its cells).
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
    public class TreeList : TreeView
    {
        private int _nextId;
        private TreeListNode _focusedNode;
        private TreeListColumn _focusedColumn;
        private int _unboundLoad;
        private object _dataSource;
        private string _keyFieldName;
        private string _parentFieldName;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            HideSelection = false;
        }

        public new TreeListNodes Nodes { get; }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public TreeListBandCollection Bands { get; } = new TreeListBandCollection();

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();

        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();

        public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();

        public event NodeEventHandler AfterCheckNode;

        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;

        public event RowCellClickEventHandler RowCellClick;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public event FocusedColumnChangedEventHandler FocusedColumnChanged;

        /// <summary>Every node, at every level.</summary>
        private IEnumerable<TreeListNode> AllNodes => Descendants(Nodes);

        private static IEnumerable<TreeListNode> Descendants(TreeListNodes nodes) => nodes.SelectMany(n => new[] { n }.Concat(Descendants(n.Nodes)));

        public int AllNodesCount => AllNodes.Count();

        public TreeListNode FocusedNode
        {
            get => _focusedNode;
            set
            {
                if (_focusedNode == value)
                    return;
                TreeListNode old = _focusedNode;
                _focusedNode = value;
                if (value != null && value.Visible)
                    SelectedNode = value.DisplayNode;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
            }
        }

        public TreeListColumn FocusedColumn
        {
            get => _focusedColumn;
            set
            {
                if (_focusedColumn == value)
                    return;
                TreeListColumn old = _focusedColumn;
                _focusedColumn = value;
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(old, value));
            }
        }

        /// <summary>Adds a node under a parent (or at the top): its cell values are the array given, in column order, or the record itself.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(this, parentNode, _nextId++, nodeData);
            if (nodeData is object[] values)
            {
                for (int i = 0; i < values.Length && i < Columns.Count; i++)
                    node.SetValue(Columns[i], values[i]);
            }
            else if (nodeData != null)
            {
                foreach (TreeListColumn column in Columns)
                {
                    PropertyDescriptor property = TypeDescriptor.GetProperties(nodeData).Find(column.FieldName ?? string.Empty, true);
                    if (property != null)
                        node.SetValue(column, property.GetValue(nodeData));
                }
            }
            (parentNode?.Nodes ?? Nodes).Add(node);
            (parentNode?.DisplayNode.Nodes ?? base.Nodes).Add(node.DisplayNode);
            UpdateText(node);
            return node;
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, CheckState checkState)
        {
            TreeListNode node = AppendNode(nodeData, parentNode);
            node.CheckState = checkState;
            return node;
        }

        public void BeginUnboundLoad()
        {
            _unboundLoad++;
            BeginUpdate();
        }

        public void EndUnboundLoad()
        {
            if (_unboundLoad > 0)
                _unboundLoad--;
            EndUpdate();
        }

        public object GetDataRecordByNode(TreeListNode node) => node?.DataRecord;

        public void CheckAll()
        {
            foreach (TreeListNode node in AllNodes)
                node.CheckState = CheckState.Checked;
        }

        public void UncheckAll()
        {
            foreach (TreeListNode node in AllNodes)
                node.CheckState = CheckState.Unchecked;
        }

        public void ClearNodes()
        {
            Nodes.Clear();
            base.Nodes.Clear();
            Selection.Clear();
            FocusedNode = null;
        }

        public TreeListNode FindNodeByID(int nodeID) => AllNodes.FirstOrDefault(n => n.Id == nodeID);

        /// <summary>Bound mode: the records shown, one node each; without columns, a column for each of their properties.</summary>
        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                Bind();
            }
        }

        /// <summary>The record property that identifies a record.</summary>
        public string KeyFieldName
        {
            get => _keyFieldName;
            set
            {
                _keyFieldName = value;
                Bind();
            }
        }

        /// <summary>The record property that holds the key of its parent record; a record whose parent is none of the records is at the top.</summary>
        public string ParentFieldName
        {
            get => _parentFieldName;
            set
            {
                _parentFieldName = value;
                Bind();
            }
        }

        public TreeListNode FindNodeByKeyID(object keyID) => AllNodes.FirstOrDefault(n => Equals(FieldOf(n.DataRecord, KeyFieldName), keyID));

        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;

        public void SelectNode(TreeListNode node)
        {
            Selection.Clear();
            if (node != null)
                Selection.Add(node);
        }

        public object GetFocusedRow() => GetDataRecordByNode(FocusedNode);

        /// <summary>A node's text is as wide as its cells, so the columns fit already.</summary>
        public void BestFitColumns()
        {
        }

        public void BeginSort() => BeginUpdate();

        /// <summary>Binds the records again in the order of the sorted column.</summary>
        public void EndSort()
        {
            Bind();
            EndUpdate();
        }

        private static object FieldOf(object record, string fieldName) => record == null || string.IsNullOrEmpty(fieldName) ? null : TypeDescriptor.GetProperties(record).Find(fieldName, true)?.GetValue(record);

        private void Bind()
        {
            if (!(_dataSource is IEnumerable source))
                return;
            ClearNodes();
            List<object> records = source.Cast<object>().ToList();
            if (Columns.Count == 0 && records.Count > 0)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(records[0]))
                {
                    TreeListColumn column = Columns.Add();
                    column.FieldName = column.Name = column.Caption = property.Name;
                }
            }
            TreeListColumn sortColumn = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);
            if (sortColumn != null)
            {
                records = records.OrderBy(r => Convert.ToString(FieldOf(r, sortColumn.FieldName)), StringComparer.CurrentCulture).ToList();
                if (sortColumn.SortOrder == SortOrder.Descending)
                    records.Reverse();
            }
            var keys = new HashSet<object>(records.Select(r => FieldOf(r, KeyFieldName)).Where(k => k != null));
            var added = new HashSet<object>();
            void AddChildren(TreeListNode parent, object parentKey)
            {
                foreach (object record in records)
                {
                    object recordParent = FieldOf(record, ParentFieldName);
                    bool isChild = parent == null ? recordParent == null || !keys.Contains(recordParent) : Equals(recordParent, parentKey);
                    if (isChild && added.Add(record))
                        AddChildren(AppendNode(record, parent), FieldOf(record, KeyFieldName));
                }
            }
            BeginUnboundLoad();
            AddChildren(null, null);
            EndUnboundLoad();
        }

        /// <summary>The node at a point (the first column's cell), or nothing.</summary>
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeNode shown = GetNodeAt(pt);
            return new TreeListHitInfo { Node = shown?.Tag as TreeListNode, Column = shown == null ? null : Columns.FirstOrDefault() };
        }

        /// <summary>Selects the cells from one node and column to another, across the nodes in between and the columns in between.</summary>
        public void SelectCells(int startNodeId, string startColumn, int endNodeId, string endColumn)
        {
            var nodes = AllNodes.ToList();
            int first = nodes.FindIndex(n => n.Id == startNodeId);
            int last = nodes.FindIndex(n => n.Id == endNodeId);
            int firstColumn = Columns.FindIndex(c => c.Name == startColumn || c.FieldName == startColumn);
            int lastColumn = Columns.FindIndex(c => c.Name == endColumn || c.FieldName == endColumn);
            if (first < 0 || last < 0 || firstColumn < 0 || lastColumn < 0)
                return;
            for (int i = Math.Min(first, last); i <= Math.Max(first, last); i++)
                for (int c = Math.Min(firstColumn, lastColumn); c <= Math.Max(firstColumn, lastColumn); c++)
                    Selection.SelectCell(nodes[i], Columns[c]);
        }

        /// <summary>The key a cell value is kept under, from a column, its name or field name, or its index.</summary>
        internal object KeyOf(object columnID)
        {
            switch (columnID)
            {
                case TreeListColumn column: return column.Key;
                case int index when index >= 0 && index < Columns.Count: return Columns[index].Key;
                case string name: return Columns.FirstOrDefault(c => c.Name == name || c.FieldName == name)?.Key ?? name;
                default: return columnID;
            }
        }

        /// <summary>Shows a node as the text of its cells.</summary>
        internal void UpdateText(TreeListNode node)
        {
            var texts = Columns.Count == 0 ? new[] { Convert.ToString(node.DataRecord) } : Columns.Where(c => c.Visible).Select(c => Convert.ToString(node[c]));
            node.DisplayNode.Text = string.Join(" ", texts.Where(t => !string.IsNullOrEmpty(t)));
        }

        /// <summary>Shows or hides a node's tree node.</summary>
        internal void UpdateVisibility(TreeListNode node)
        {
            TreeNodeCollection owner = node.ParentNode?.DisplayNode.Nodes ?? base.Nodes;
            if (node.Visible && node.DisplayNode.TreeView == null)
            {
                TreeListNodes siblings = node.ParentNode?.Nodes ?? Nodes;
                int position = siblings.TakeWhile(n => n != node).Count(n => n.Visible);
                owner.Insert(position, node.DisplayNode);
            }
            else if (!node.Visible && node.DisplayNode.TreeView != null)
            {
                owner.Remove(node.DisplayNode);
            }
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (e.Node.Tag is TreeListNode node)
            {
                CheckState state = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked;
                if (node.CheckState != state)
                    node.CheckState = state;
                AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            FocusedNode = e.Node?.Tag as TreeListNode;
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Node.Tag is TreeListNode node)
            {
                TreeListColumn column = Columns.FirstOrDefault();
                var style = new GetCustomNodeCellStyleEventArgs(node, column, new AppearanceObject());
                NodeCellStyle?.Invoke(this, style);
                RowCellClick?.Invoke(this, new RowCellClickEventArgs(e, node, column, column == null ? null : node[column]));
            }
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (e.Node.Tag is TreeListNode node && CustomDrawNodeCell != null)
            {
                using (var cache = new GraphicsCache(e.Graphics))
                {
                    var args = new CustomDrawNodeCellEventArgs(cache, e.Bounds, node, Columns.FirstOrDefault(), () => e.DrawDefault = true);
                    CustomDrawNodeCell(this, args);
                    e.DrawDefault = !args.Handled || e.DrawDefault;
                }
            }
            else
            {
                e.DrawDefault = true;
            }
            base.OnDrawNode(e);
        }
    }
}
