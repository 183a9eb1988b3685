// Stand-in for Aga.Controls' TreeViewAdv (the tree view of a model of nodes), on the Windows Forms
// tree view: a tree model (plain or sorted) of nodes with text, image and tag; the view builds a
// TreeNodeAdv, shown as a Windows Forms tree node, for each model node, rebuilds when the model's
// structure changes, and keeps the selection, the drop position while nodes are dragged, and the
// node controls (text and icon) whose text editor renames a node. Only the members the suite calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    public enum NodePosition { Inside, Before, After }

    public enum TreeSelectionMode { Single, Multi, MultiSameParent }

    public class TreePath
    {
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs(TreePath path)
        {
            Path = path;
        }

        public TreePath Path { get; }
    }

    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);
    }

    /// <summary>A node of a tree model.</summary>
    public class Node
    {
        public Node()
        {
            Nodes = new NodeCollection(this);
        }

        public Node(string text) : this()
        {
            Text = text;
        }

        public string Text { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public Node Parent { get; internal set; }
        public Collection<Node> Nodes { get; }

        private class NodeCollection : Collection<Node>
        {
            private readonly Node _owner;

            public NodeCollection(Node owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, Node item) { item.Parent = _owner; base.InsertItem(index, item); }
            protected override void SetItem(int index, Node item) { item.Parent = _owner; base.SetItem(index, item); }
            protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); }
            protected override void ClearItems() { foreach (Node n in this) n.Parent = null; base.ClearItems(); }
        }
    }

    public interface ITreeModel
    {
        IEnumerable<Node> GetChildren(Node parent);

        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    public class TreeModel : ITreeModel
    {
        private readonly Node _root = new Node();

        public Collection<Node> Nodes => _root.Nodes;

        public event EventHandler<TreePathEventArgs> StructureChanged;

        public IEnumerable<Node> GetChildren(Node parent) => (parent ?? _root).Nodes;

        public void OnStructureChanged(TreePathEventArgs args) => StructureChanged?.Invoke(this, args);
    }

    /// <summary>A model that shows the children of another model in the order of its Comparer.</summary>
    public class SortedTreeModel : ITreeModel
    {
        private readonly ITreeModel _innerModel;

        public SortedTreeModel(ITreeModel innerModel)
        {
            _innerModel = innerModel;
            _innerModel.StructureChanged += (s, e) => StructureChanged?.Invoke(this, e);
        }

        public IComparer Comparer { get; set; }

        public event EventHandler<TreePathEventArgs> StructureChanged;

        public IEnumerable<Node> GetChildren(Node parent)
        {
            var children = _innerModel.GetChildren(parent).ToList();
            if (Comparer != null)
                children.Sort((a, b) => Comparer.Compare(a, b));
            return children;
        }
    }

    /// <summary>The view's node for a model node (its Tag), shown as a Windows Forms tree node.</summary>
    public class TreeNodeAdv
    {
        private readonly List<TreeNodeAdv> _children = new List<TreeNodeAdv>();
        private readonly TreeViewAdv _tree;

        internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, Node tag)
        {
            _tree = tree;
            Parent = parent;
            Tag = tag;
            if (tag != null)
                TreeNode = new TreeNode(tag.Text) { Tag = this };
        }

        public object Tag { get; }
        public TreeNodeAdv Parent { get; }
        public ReadOnlyCollection<TreeNodeAdv> Children => _children.AsReadOnly();
        public int Index => Parent == null ? -1 : Parent._children.IndexOf(this);
        public TreeNodeAdv NextNode => Parent != null && Index + 1 < Parent._children.Count ? Parent._children[Index + 1] : null;
        public bool AutoExpandOnStructureChanged { get; set; }
        internal TreeNode TreeNode { get; }
        internal List<TreeNodeAdv> ChildList => _children;

        public bool IsSelected
        {
            get => _tree.IsSelected(this);
            set => _tree.SetSelected(this, value);
        }
    }

    public class DropPosition
    {
        public TreeNodeAdv Node { get; internal set; }
        public NodePosition Position { get; internal set; }
    }

    public class TreeViewAdv : TreeView
    {
        private readonly List<TreeNodeAdv> _selection = new List<TreeNodeAdv>();
        private ITreeModel _model;
        private TreeNodeAdv _root;
        private bool _changingSelection;

        public TreeViewAdv()
        {
            _root = new TreeNodeAdv(this, null, null);
            NodeControls = new NodeControlCollection(this);
            HideSelection = false;
        }

        public TreeNodeAdv Root => _root;
        public Collection<NodeControl> NodeControls { get; }
        public IToolTipProvider DefaultToolTipProvider { get; set; }
        public bool DisplayDraggingNodes { get; set; }
        public Color DragDropMarkColor { get; set; }
        public bool HighlightDropPosition { get; set; } = true;
        public int RowHeight { get => ItemHeight; set => ItemHeight = value; }
        public TreeSelectionMode SelectionMode { get; set; }
        public DropPosition DropPosition { get; } = new DropPosition();
        public ReadOnlyCollection<TreeNodeAdv> SelectedNodes => _selection.AsReadOnly();

        public event EventHandler SelectionChanged;

        public ITreeModel Model
        {
            get => _model;
            set
            {
                if (_model != null)
                    _model.StructureChanged -= OnStructureChanged;
                _model = value;
                if (_model != null)
                    _model.StructureChanged += OnStructureChanged;
                Rebuild();
            }
        }

        public new TreeNodeAdv SelectedNode
        {
            get => _selection.FirstOrDefault();
            set
            {
                _selection.Clear();
                if (value != null)
                    _selection.Add(value);
                OnSelectionChanged();
            }
        }

        public TreeNodeAdv FindNodeByTag(object tag) => All(_root).FirstOrDefault(n => n.Tag != null && n.Tag == tag);

        public void ClearSelection()
        {
            if (_selection.Count == 0)
                return;
            _selection.Clear();
            OnSelectionChanged();
        }

        public void EnsureVisible(TreeNodeAdv node) => node?.TreeNode?.EnsureVisible();

        public void ScrollTo(TreeNodeAdv node) => EnsureVisible(node);

        public void DoDragDropSelectedNodes(DragDropEffects allowedEffects)
        {
            if (_selection.Count > 0)
                DoDragDrop(_selection.ToArray(), allowedEffects);
        }

        internal bool IsSelected(TreeNodeAdv node) => _selection.Contains(node);

        internal void SetSelected(TreeNodeAdv node, bool selected)
        {
            if (selected == _selection.Contains(node))
                return;
            if (selected)
            {
                if (SelectionMode == TreeSelectionMode.Single)
                    _selection.Clear();
                _selection.Add(node);
            }
            else
            {
                _selection.Remove(node);
            }
            OnSelectionChanged();
        }

        private void OnSelectionChanged()
        {
            _changingSelection = true;
            base.SelectedNode = _selection.FirstOrDefault()?.TreeNode;
            _changingSelection = false;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (_changingSelection || !(e.Node?.Tag is TreeNodeAdv node))
                return;
            if (SelectionMode == TreeSelectionMode.Single || (ModifierKeys & Keys.Control) == 0)
                _selection.Clear();
            if (!_selection.Contains(node))
                _selection.Add(node);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            TreeNode target = GetNodeAt(PointToClient(new Point(drgevent.X, drgevent.Y)));
            DropPosition.Node = target?.Tag as TreeNodeAdv;
            if (target != null)
            {
                int y = PointToClient(new Point(drgevent.X, drgevent.Y)).Y - target.Bounds.Top;
                int third = Math.Max(1, target.Bounds.Height / 3);
                DropPosition.Position = y < third ? NodePosition.Before : (y >= 2 * third ? NodePosition.After : NodePosition.Inside);
            }
            base.OnDragOver(drgevent);
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            var editor = NodeControls.OfType<NodeTextBox>().FirstOrDefault();
            e.CancelEdit = editor == null || !editor.EditEnabled;
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            var editor = NodeControls.OfType<NodeTextBox>().FirstOrDefault();
            if (editor == null)
                return;
            var node = e.Node.Tag as TreeNodeAdv;
            if (e.Label != null)
            {
                var args = new NodeEditCancelEventArgs(node, e.Label);
                editor.OnValidating(args);
                if (args.Cancel)
                {
                    e.CancelEdit = true;
                    editor.ErrorText = args.ErrorText;
                    e.Node.BeginEdit();
                    return;
                }
                if (node?.Tag is Node modelNode)
                    modelNode.Text = e.Label;
            }
            editor.OnEditorHided();
        }

        private void OnStructureChanged(object sender, TreePathEventArgs e) => Rebuild();

        private void Rebuild()
        {
            var selectedTags = _selection.Select(n => n.Tag).ToList();
            bool expand = _root.AutoExpandOnStructureChanged;
            BeginUpdate();
            try
            {
                Nodes.Clear();
                _selection.Clear();
                _root = new TreeNodeAdv(this, null, null) { AutoExpandOnStructureChanged = expand };
                if (_model != null)
                    AddChildren(_root, Nodes);
                if (expand)
                    ExpandAll();
            }
            finally
            {
                EndUpdate();
            }
            foreach (object tag in selectedTags)
            {
                TreeNodeAdv node = FindNodeByTag(tag);
                if (node != null)
                    _selection.Add(node);
            }
        }

        private void AddChildren(TreeNodeAdv parent, TreeNodeCollection shown)
        {
            foreach (Node child in _model.GetChildren(parent.Tag as Node))
            {
                var node = new TreeNodeAdv(this, parent, child);
                parent.ChildList.Add(node);
                shown.Add(node.TreeNode);
                AddChildren(node, node.TreeNode.Nodes);
            }
        }

        private static IEnumerable<TreeNodeAdv> All(TreeNodeAdv node)
        {
            foreach (TreeNodeAdv child in node.Children)
            {
                yield return child;
                foreach (TreeNodeAdv descendant in All(child))
                    yield return descendant;
            }
        }

        internal void BeginLabelEdit()
        {
            LabelEdit = true;
            base.SelectedNode?.BeginEdit();
        }

        internal void EndLabelEdit(bool applyChanges)
        {
            base.SelectedNode?.EndEdit(!applyChanges);
        }

        private class NodeControlCollection : Collection<NodeControl>
        {
            private readonly TreeViewAdv _tree;

            public NodeControlCollection(TreeViewAdv tree)
            {
                _tree = tree;
            }

            protected override void InsertItem(int index, NodeControl item)
            {
                item.Tree = _tree;
                base.InsertItem(index, item);
            }
        }
    }
}

namespace Aga.Controls.Tree.NodeControls
{
    public enum ImageScaleMode { Clip, Fit, ScaleDown, AlwaysScale }

    public class NodeEditCancelEventArgs : EventArgs
    {
        public NodeEditCancelEventArgs(TreeNodeAdv node, string newLabel)
        {
            Node = node;
            NewLabel = newLabel;
        }

        public TreeNodeAdv Node { get; }
        public string NewLabel { get; }
        public bool Cancel { get; set; }
        public string ErrorText { get; set; }
    }

    /// <summary>A part of a node's row that shows one property of the model node (DataPropertyName).</summary>
    public abstract class NodeControl : System.ComponentModel.Component
    {
        public TreeViewAdv Tree { get; internal set; }
        public object ParentColumn { get; set; }
        public int LeftMargin { get; set; }
        public string DataPropertyName { get; set; }
    }

    public class NodeIcon : NodeControl
    {
        public ImageScaleMode ScaleMode { get; set; }
    }

    /// <summary>Shows a node's text; while EditEnabled, BeginEdit opens the editor on the selected node.</summary>
    public class NodeTextBox : NodeControl
    {
        public bool IncrementalSearchEnabled { get; set; }
        public bool EditEnabled { get; set; }
        public string ErrorText { get; internal set; }

        public event EventHandler<NodeEditCancelEventArgs> Validating;
        public event EventHandler EditorHided;

        public void BeginEdit()
        {
            if (EditEnabled)
                Tree?.BeginLabelEdit();
        }

        public void EndEdit(bool applyChanges)
        {
            Tree?.EndLabelEdit(applyChanges);
            EditEnabled = false;
        }

        internal void OnValidating(NodeEditCancelEventArgs e) => Validating?.Invoke(this, e);

        internal void OnEditorHided() => EditorHided?.Invoke(this, EventArgs.Empty);
    }
}
