using System.Windows.Forms;
using LormeNix.DisplayProperties;

namespace LormeNix.UI.Grids
{
    /// <summary>
    /// A property grid pane over a tree of display properties (a PropertyGridComplexListStyle): a
    /// tree of the style's properties and what they contain on the left, the grid of the node
    /// chosen on the right. The style's ItemSelectedInTree is chosen first (else the first node);
    /// choosing a node records it (and its parent) on the style. The root node is left out when
    /// the style asks.
    /// </summary>
    public class PropertyGridDynamicList : PropertyGridControl
    {
        private readonly TreeView _tree;
        private readonly SplitContainer _split;
        private PropertyGridComplexListStyle _complexStyle;
        private bool _filling;

        public PropertyGridDynamicList()
        {
            this.SuspendLayout();
            _tree = new TreeView();
            _tree.Name = "tree";
            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            _tree.AfterSelect += Tree_AfterSelect;

            _split = new SplitContainer();
            _split.Name = "split";
            _split.Dock = DockStyle.Fill;
            _split.SplitterDistance = 180;

            this.Controls.Remove(this.grid);
            _split.Panel1.Controls.Add(_tree);
            _split.Panel2.Controls.Add(this.grid);
            this.grid.Dock = DockStyle.Fill;
            this.Controls.Add(_split);
            _split.BringToFront();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The tree of the properties the pane shows.
        /// </summary>
        public TreeView Tree
        {
            get { return _tree; }
        }

        /// <summary>
        /// Fills the tree from the style's properties and shows the node the style chose.
        /// </summary>
        public override void InitializeForPropertyGridStyleBase(PropertyGridStyleBase gridStyle)
        {
            StoreGridStyle(gridStyle);
            this.Text = gridStyle != null ? gridStyle.CaptionText : string.Empty;
            _complexStyle = gridStyle as PropertyGridComplexListStyle;
            FillTree(gridStyle != null ? gridStyle.Properties : null);
        }

        public override void SetGridStyle(PropertyGridStyleBase gridStyle)
        {
            InitializeForPropertyGridStyleBase(gridStyle);
        }

        private void FillTree(DisplayPropertiesBase root)
        {
            _filling = true;
            _tree.BeginUpdate();
            TreeNode toSelect = null;
            try
            {
                _tree.Nodes.Clear();
                if (root != null)
                {
                    DisplayPropertiesBase chosen = _complexStyle != null ? _complexStyle.ItemSelectedInTree : null;
                    bool hideRoot = _complexStyle != null && _complexStyle.DynamicStyle_HideRootNode;
                    if (hideRoot)
                    {
                        foreach (IDisplayProperties child in root)
                        {
                            DisplayPropertiesBase dp = child as DisplayPropertiesBase;
                            if (dp != null)
                            {
                                _tree.Nodes.Add(MakeNode(dp, chosen, ref toSelect));
                            }
                        }
                    }
                    else
                    {
                        _tree.Nodes.Add(MakeNode(root, chosen, ref toSelect));
                    }
                    _tree.ExpandAll();
                }
            }
            finally
            {
                _tree.EndUpdate();
                _filling = false;
            }

            if (toSelect == null && _tree.Nodes.Count > 0)
            {
                toSelect = _tree.Nodes[0];
            }
            if (toSelect != null)
            {
                _tree.SelectedNode = toSelect;
                Show(toSelect);
            }
            else
            {
                SetSelectedGridObject(null);
            }
        }

        private static TreeNode MakeNode(DisplayPropertiesBase props, DisplayPropertiesBase chosen, ref TreeNode toSelect)
        {
            TreeNode node = new TreeNode(props.ToString());
            node.Tag = props;
            if (ReferenceEquals(props, chosen))
            {
                toSelect = node;
            }
            if (!(props is IMergedPropertiesDisplay))
            {
                foreach (IDisplayProperties child in props)
                {
                    DisplayPropertiesBase dp = child as DisplayPropertiesBase;
                    if (dp != null)
                    {
                        node.Nodes.Add(MakeNode(dp, chosen, ref toSelect));
                    }
                }
            }
            return node;
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!_filling && e.Node != null)
            {
                Show(e.Node);
            }
        }

        private void Show(TreeNode node)
        {
            DisplayPropertiesBase props = node.Tag as DisplayPropertiesBase;
            if (_complexStyle != null)
            {
                _complexStyle.ItemSelectedInTree = props;
                _complexStyle.ParentItemSelectedInTree = node.Parent != null ? node.Parent.Tag as DisplayPropertiesBase : null;
            }
            SetSelectedGridObject(props);
            RaiseActionStateChanged();
        }
    }
}
