/*
 * Shows the diagram styles held in a FrameSettings object as a tree rooted at the default style,
 * and offers commands to create, edit and delete styles through a modal DiagramStyleWindow.
 * InitialiseDiagramStyleTree rebuilds the tree from the settings whenever the structure may have
 * changed, fills a map from style Id to node and chooses the selected node. The nested node class
 * holds expand, select and numbering state, and the adapter exposes that state to the
 * ActiproSoftware TreeListBox. The class is also the ILiveUpdater handed to its dialogs. It
 * forwards saves and previews to its own parent updater and refreshes nodes in place when a style
 * keeps its parent. Each dialog-opening method sets a wait cursor on the active window and
 * restores the saved cursor in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Grids;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    using DiagramStyleTreeNode = DiagramStylesViewModel.DiagramStyleTreeNode;

    public class DiagramStylesViewModel : BaseViewModel, ILiveUpdater
    {
        #region Constructor

        /// <summary>
        /// _database must be assigned before InitialiseDiagramStyleTree runs, because the tree is
        /// built from its DiagramStyles.
        /// </summary>
        public DiagramStylesViewModel(FrameSettings database, ILiveUpdater parentUpdater)
        {
            _database = database;
            _parentUpdater = parentUpdater;

            // Neater sorted tree structure.
            SortedDictionary<string, DiagramStyle> sortedStyles = new SortedDictionary<string, DiagramStyle>();
            foreach (DiagramStyle style in _database.DiagramStyles)
            {
                string sortKey = style.IsDefaultStyle ? string.Empty : style.DisplayName.ToUpperInvariant();
                // SortedDictionary.Add throws on a repeated key, so two default styles (both keyed
                // by the empty string) or two names equal apart from case make the constructor
                // throw.
                sortedStyles.Add(sortKey, style);
            }

            // Passing null means no style Id can match a child node, so the method's fallback
            // selects the root.
            InitialiseDiagramStyleTree(null);

            NewDiagramStyleCommand = new DelegateCommand(NewDiagramStyle);
            EditDiagramStyleCommand = new DelegateCommand(EditDiagramStyle, IsDiagramStyleSelected);
            DeleteDiagramStyleCommand = new DelegateCommand(DeleteDiagramStyle, CanDeleteDiagramStyle);
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Represents a diagram style in a hosting tree structure.
        /// </summary>
        public class DiagramStyleTreeNode : BaseObservable
        {
            #region Constructor

            /// <summary>
            /// Every node starts expanded, so the whole tree is open when first shown.
            /// </summary>
            internal DiagramStyleTreeNode(DiagramStyle diagramStyle)
            {
                _diagramStyle = diagramStyle;
                _isExpanded = true;
            }

            #endregion

            #region Properties

            /// <summary>
            /// The number is given by Label in depth-first pre-order; it is 0 until Label runs.
            /// </summary>
            public int Index
            {
                get
                {
                    return _index;
                }
            }

            /// <summary>
            /// Holds the node's index as text rather than a hierarchical path; the adapter uses it
            /// as the item's path.
            /// </summary>
            public string Path
            {
                get
                {
                    return _path;
                }
            }

            public bool IsExpanded
            {
                get
                {
                    return _isExpanded;
                }

                set
                {
                    UpdateProperty(nameof(IsExpanded), ref _isExpanded, value);
                }
            }

            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }

                set
                {
                    UpdateProperty(nameof(IsSelected), ref _isSelected, value);
                }
            }

            public bool HasChildren
            {
                get
                {
                    // False both when no child was ever added and the list is null, and when the
                    // list exists but is empty.
                    return (_children?.Count ?? 0) > 0;
                }
            }

            /// <summary>
            /// Stays null until the first AddChild, and the adapter treats null as "cannot have
            /// children".
            /// </summary>
            public List<DiagramStyleTreeNode> Children
            {
                get
                {
                    return _children;
                }
            }

            #endregion

            #region Properties linked to diagram style for binding

            public string Name
            {
                get
                {
                    return _diagramStyle.DisplayName;
                }
            }
            
            public string Description
            {
                get
                {
                    return _diagramStyle.Description;
                }
            }

            public bool IsUserDefined
            {
                get
                {
                    return _diagramStyle.IsUserDefined;
                }
            }

            /// <summary>
            /// Name and Description are read through the wrapped style, so swapping the style
            /// raises change notices for both as well as for this property.
            /// </summary>
            internal DiagramStyle DiagramStyle
            {
                get
                {
                    return _diagramStyle;
                }

                set
                {
                    if (UpdateProperty(nameof(DiagramStyle), ref _diagramStyle, value))
                    {
                        OnPropertyChanged(nameof(Name));
                        OnPropertyChanged(nameof(Description));
                    }
                }
            }

            #endregion

            #region Other methods

            /// <summary>
            /// The child list is created on first use, which keeps leaves with a null Children
            /// list.
            /// </summary>
            public void AddChild(DiagramStyleTreeNode child)
            {
                if (_children == null)
                {
                    _children = new List<DiagramStyleTreeNode>();
                }

                _children.Add(child);
            }

            /// <summary>
            /// Numbering starts from this node's current index (0 on a fresh root) and runs through
            /// a local counter passed by reference. For example, a root with children A (which has
            /// child A1) and B labels root 0, A 1, A1 2, B 3.
            /// </summary>
            public void Label()
            {
                int indexHolder = _index;
                Label(ref indexHolder);
            }

            private void Label(ref int index)
            {
                // Takes the counter's current value and then advances it, so the next node visited
                // in the pre-order walk gets the next number.
                _index = index++;
                _path = _index.ToString();

                if (_children != null)
                {
                    foreach (DiagramStyleTreeNode child in _children)
                    {
                        child.Label(ref index);
                    }
                }
            }

            #endregion

            #region Fields

            private DiagramStyle _diagramStyle;

            private int _index;

            private string _path;

            private bool _isExpanded;

            private bool _isSelected;

            private List<DiagramStyleTreeNode> _children;

            #endregion
        }

        /// <summary>
        /// Represents an item adapter to host diagram styles in tree structure.
        /// </summary>
        public class DiagramStyleTreeNodeItemAdapter : TreeListBoxItemAdapter
        {
            #region Constructor

            /// <summary>
            /// These names tell the control which node properties carry the expanded and selected
            /// state.
            /// </summary>
            public DiagramStyleTreeNodeItemAdapter()
            {
                IsExpandedPath = nameof(DiagramStyleTreeNode.IsExpanded);
                IsSelectedPath = nameof(DiagramStyleTreeNode.IsSelected);
            }

            #endregion

            #region Properties

            public override bool CanHaveChildren(TreeListBox ownerControl, object item)
            {
                // A node whose Children list was never created is shown as a leaf with no
                // expander.
                return (item is DiagramStyleTreeNode style) && style.Children != null;
            }

            /// <summary>
            /// Yields null for a leaf or for any item that is not a node.
            /// </summary>
            public override IEnumerable GetChildren(TreeListBox ownerControl, object item)
            {
                return (item as DiagramStyleTreeNode)?.Children;
            }

            public override bool GetIsDraggable(TreeListBox ownerControl, object item) { return false; }

            public override bool GetIsEditable(TreeListBox ownerControl, object item) { return false; }

            public override bool GetIsEditing(TreeListBox ownerControl, object item) { return false; }

            /// <summary>
            /// Non-node items report collapsed; the same pattern gives false in GetIsSelected.
            /// </summary>
            public override bool GetIsExpanded(TreeListBox ownerControl, object item) 
            {
                return (item is DiagramStyleTreeNode style) && style.IsExpanded;
            }

            public override bool GetIsLoading(TreeListBox ownerControl, object item) { return false; }

            public override bool GetIsSelectable(TreeListBox ownerControl, object item) { return true; }

            public override bool GetIsSelected(TreeListBox ownerControl, object item) 
            { 
                return (item is DiagramStyleTreeNode style) && style.IsSelected;
            }

            public override string GetPath(TreeListBox ownerControl, object item)
            {
                return (item as DiagramStyleTreeNode)?.Path;
            }

            public override void SetIsExpanded(TreeListBox ownerControl, object item, bool value)
            {
                if (item is DiagramStyleTreeNode style)
                {
                    style.IsExpanded = value;
                }
            }

            public override void SetIsSelected(TreeListBox ownerControl, object item, bool value)
            {
                if (item is DiagramStyleTreeNode style)
                {
                    style.IsSelected = value;
                }
            }

            #endregion
        }
        #endregion

        #region Properties
        public DiagramStyleTreeNodeItemAdapter TreeNodeItemAdapter
        {
            get
            {
                return _treeNodeItemAdapter;
            }
        }

        public DiagramStyleTreeNode RootNode
        {
            get
            {
                return _rootNode;
            }

            set
            {
                UpdateProperty(nameof(RootNode), ref _rootNode, value);
            }
        }

        public DiagramStyleTreeNode SelectedNode
        {
            get
            {
                return _selectedNode;
            }

            set
            {
                UpdateProperty(nameof(SelectedNode), ref _selectedNode, value);
            }
        }

        #region UICommands

        public DelegateCommand NewDiagramStyleCommand { get; private set; }
        public DelegateCommand EditDiagramStyleCommand { get; private set; }
        public DelegateCommand DeleteDiagramStyleCommand { get; private set; }

        #endregion
        #endregion

        #region Class Methods

        /// <summary>
        /// The style counts as new when its Owner's TryGetEntity finds no DiagramStyle with the
        /// same Id.
        /// </summary>
        public static bool EditDiagramStyle(ref DiagramStyle styleToEdit, ILiveUpdater parentUpdater)
        {
            bool isNew = !styleToEdit.Owner.TryGetEntity(typeof(DiagramStyle), styleToEdit.Id, out _);
            return EditDiagramStyle(ref styleToEdit, isNew, parentUpdater);
        }

        /// <summary>
        /// styleToEdit is replaced by the dialog's edited style only when the dialog is confirmed,
        /// and the method then returns true; on cancel the caller's reference is left as it was.
        /// </summary>
        public static bool EditDiagramStyle(ref DiagramStyle styleToEdit, bool isNew, ILiveUpdater parentUpdater)
        {
            // The cursor is restored on the owner window in the finally block even if the dialog
            // throws. The saved value comes from the owner window itself.
            Cursor savedCursor = null;
            System.Windows.Window owner = WindowHelper.GetActiveWindow();

            if (owner != null)
            {
                savedCursor = owner.Cursor;
                owner.Cursor = Cursors.Wait;
            }

            try
            {
                DiagramStyleViewModel viewModel = new DiagramStyleViewModel(styleToEdit, isNew, parentUpdater);
                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as a cancel.
                if (new DiagramStyleWindow() { DataContext = viewModel }.ShowDialog() == true)
                {
                    styleToEdit = viewModel.EditedDiagramStyle;
                    return true;
                }

                return false;
            }
            finally
            {
                if (owner != null)
                {
                    owner.Cursor = savedCursor;
                }
            }
        }

        /// <summary>
        /// Builds a fresh tree with the default style as root. The other styles are sorted by
        /// upper-cased name and attached in repeated passes, each time to a parent that is already
        /// in the map. Then the tree is labelled and the node for styleToSelect, or else the root,
        /// is selected. With no default style, RootNode and SelectedNode keep their earlier values
        /// while the map is emptied.
        /// </summary>
        private void InitialiseDiagramStyleTree(DiagramStyle styleToSelect)
        {
            Guid typeIDToSelect = styleToSelect?.Id ?? Guid.Empty;

            // A new map for each rebuild means styles removed from the settings drop out of
            // lookups.
            _treeNodeMap = new Dictionary<Guid, DiagramStyleTreeNode>();
            DiagramStyleTreeNode newRootNode = null;
            DiagramStyleTreeNode newSelectedNode = null;

            // Neater sorted tree structure.
            SortedDictionary<string, DiagramStyle> sortedStyles = new SortedDictionary<string, DiagramStyle>();
            foreach (DiagramStyle style in _database.DiagramStyles)
            {
                if (style.IsDefaultStyle)
                {
                    // The root is never compared with the Id to select; choosing the default style
                    // ends in the root-node fallback instead.
                    newRootNode = new DiagramStyleTreeNode(style);
                    _treeNodeMap.Add(style.Id, newRootNode);
                }
                else
                {
                    // Upper-casing makes the sort ignore case; two styles whose names differ only
                    // in case give the same key, and Add throws.
                    sortedStyles.Add(style.DisplayName.ToUpperInvariant(), style);
                }
            }

            // Attempt to build distinct tree.
            if (newRootNode != null)
            {
                List<DiagramStyle> orderedList = new List<DiagramStyle>(sortedStyles.Values);
                int nextAttemptIndex = 0;
                while (orderedList.Count > 0)
                {
                    DiagramStyle nextStyle = orderedList[nextAttemptIndex];
                    // Reads ParentStyle.Id directly, so every non-default style is expected to
                    // have a parent.
                    if (_treeNodeMap.TryGetValue(nextStyle.ParentStyle.Id, out DiagramStyleTreeNode parentNode))
                    {
                        DiagramStyleTreeNode child = new DiagramStyleTreeNode(nextStyle);
                        // Restarting the scan at 0 after each attach means the earliest remaining
                        // name that has become attachable goes next, so siblings are added in name
                        // order. Example: with "A" under the default and "B" under "A", A attaches
                        // first, then B.
                        nextAttemptIndex = 0;
                        parentNode.AddChild(child);
                        orderedList.Remove(nextStyle);
                        _treeNodeMap.Add(nextStyle.Id, child);
                        if (nextStyle.Id == typeIDToSelect)
                        {
                            newSelectedNode = child;
                        }
                    }
                    else
                    {
                        // A style whose parent has no node yet is skipped for now and retried on a
                        // later pass.
                        nextAttemptIndex++;
                    }

                    // Wraps back to the start when the scan passes the end, which also covers the
                    // list shrinking after a removal.
                    if (nextAttemptIndex >= orderedList.Count)
                    {
                        nextAttemptIndex = 0;
                    }
                }

                // Labels the whole new tree before it is published, so paths are ready when the
                // control reads them.
                newRootNode.Label();
                RootNode = newRootNode;
                if (newSelectedNode == null)
                {
                    newSelectedNode = newRootNode;
                }

                SelectedNode = newSelectedNode;
            }

            // The adapter is created once and kept across rebuilds.
            if (_treeNodeItemAdapter == null)
            {
                _treeNodeItemAdapter = new DiagramStyleTreeNodeItemAdapter();
            }
        }

        private bool IsDiagramStyleSelected(object parameter)
        {
            return SelectedNode != null;
        }

        private void NewDiagramStyle(object parameter)
        {
            // The new style is created against _database, but it is stored there only after the
            // dialog is confirmed.
            DiagramStyle newStyle = new DiagramStyle(_database);

            // Set the wait cursor.
            Cursor savedCursor = null;
            System.Windows.Window owner = WindowHelper.GetActiveWindow();
            if (owner != null)
            {
                savedCursor = owner.Cursor;
                owner.Cursor = Cursors.Wait;
            }

            try
            {
                // Show dialog with styles.
                DiagramStyleViewModel viewModel = new DiagramStyleViewModel(newStyle, true, this);

                if (new DiagramStyleWindow() { DataContext = viewModel }.ShowDialog() == true)
                {
                    DiagramStyle editedStyle = viewModel.EditedDiagramStyle;
                    _database.UpdateDiagramStyle(editedStyle);
                    // Rebuilding selects the new style's node, since it has no place in the
                    // current tree.
                    InitialiseDiagramStyleTree(editedStyle);
                    if (viewModel.HasAppliedUpdates)
                    {
                        // The parent is asked to save only when the dialog reports that it applied
                        // live updates.
                        _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
                    }
                }
            }
            finally
            {
                if (owner != null)
                {
                    owner.Cursor = savedCursor;
                }
            }
        }

        /// <summary>
        /// Opens the dialog for the selected style, then either refreshes its node in place or
        /// rebuilds the whole tree.
        /// </summary>
        private void EditDiagramStyle(object parameter)
        {
            if (SelectedNode != null)
            {
                DiagramStyle originalStyle = SelectedNode.DiagramStyle;

                // Set the wait cursor.
                Cursor savedCursor = null;
                System.Windows.Window owner = WindowHelper.GetActiveWindow();
                if (owner != null)
                {
                    savedCursor = owner.Cursor;
                    owner.Cursor = Cursors.Wait;
                }

                try
                {
                    // Show dialog with diagram style.
                    DiagramStyleWindow diagramStyleWindow = new DiagramStyleWindow();
                    DiagramStyleViewModel viewModel = new DiagramStyleViewModel(originalStyle, false, this);
                    diagramStyleWindow.DataContext = viewModel;

                    if (diagramStyleWindow.ShowDialog() == true)
                    {
                        bool reinitialiseTree;
                        DiagramStyle editedDiagramStyle = viewModel.EditedDiagramStyle;
                        if (editedDiagramStyle.Id == originalStyle.Id)
                        {
                            // The node is updated in place when the edited style has the same Id
                            // and the same parent, or when the original has no parent, as the root
                            // does; this avoids rebuilding the tree and losing expand state.
                            if (SelectedNode.DiagramStyle.ParentStyle == null || SelectedNode.DiagramStyle.ParentStyle.Id == editedDiagramStyle.ParentStyle.Id)
                            {
                                reinitialiseTree = false;
                                SelectedNode.DiagramStyle = editedDiagramStyle;
                            }
                            else
                            {
                                // Redisplay tree if we've changed the selected style's parent style.
                                reinitialiseTree = true;
                            }
                        }
                        else
                        {
                            // A different Id means the dialog returned another entity, so the tree
                            // is rebuilt around it.
                            reinitialiseTree = true;
                        }

                        // The settings are updated before any rebuild, because
                        // InitialiseDiagramStyleTree reads them.
                        _database.UpdateDiagramStyle(editedDiagramStyle);
                        if (reinitialiseTree)
                        {
                            InitialiseDiagramStyleTree(editedDiagramStyle);
                        }

                        if (viewModel.HasAppliedUpdates)
                        {
                            _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
                        }
                    }
                }
                finally
                {
                    if (owner != null)
                    {
                        owner.Cursor = savedCursor;
                    }
                }
            }
        }

        private bool CanDeleteDiagramStyle(object parameter)
        {
            // Deleting needs a selected leaf that is not the root (it has a parent style), and the
            // style must be user-defined or the current SecurityContext user must have
            // IsLormeNixUser.
            return SelectedNode != null && !SelectedNode.HasChildren && SelectedNode.DiagramStyle.ParentStyle != null && (SelectedNode.DiagramStyle.IsUserDefined || SecurityContext.Instance.IsLormeNixUser);
        }

        private void DeleteDiagramStyle(object parameter)
        {
            // The parent's node is looked up before the removal so the rebuilt tree can select the
            // parent in place of the deleted style.
            if (SelectedNode != null && !SelectedNode.HasChildren && _treeNodeMap.TryGetValue(SelectedNode.DiagramStyle.ParentStyle.Id, out DiagramStyleTreeNode nextNode))
            {
                _database.RemoveDiagramStyle(SelectedNode.DiagramStyle);
                InitialiseDiagramStyleTree(nextNode.DiagramStyle);
            }
        }

        #endregion
        #region ViewModel overrides

        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        #endregion
        #region ILiveUpdater implementation

        /// <summary>
        /// Both flags always report true, so dialogs using this updater always pass their live
        /// saves upward.
        /// </summary>
        public bool HasAppliedUpdates 
        {
            get { return true; }
        }

        public bool CanParentUpdate
        {
            get { return true; }
        }

        /// <summary>
        /// The preview state belongs to the parent updater; this class only relays it.
        /// </summary>
        public DiagramStyle PreviewedStyle 
        { 
            get 
            {
                return _parentUpdater.PreviewedStyle;
            } 
        }

        /// <summary>
        /// Only Save actions are handled; any other action is neither applied nor forwarded.
        /// </summary>
        public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
        {
            // This is called back regardless of whether our direct parent can update, due to the tandem 
            // nature of the "Diagram Styles" and "Style Settings" dialogs and the shared settings.
            if (action == LiveUpdateAction.Save)
            {
                bool reInitialiseTree = false;
                DiagramStyle clonedStyle = null;
                // Only entities that have a node in the current tree touch the tree; everything
                // else is just passed on to the parent.
                if (_treeNodeMap.TryGetValue(entity.Id, out DiagramStyleTreeNode targetNode))
                {
                    // The node keeps the object returned by Clone rather than the entity passed
                    // in.
                    clonedStyle = (DiagramStyle)entity.Clone();
                    // A missing ParentStyle, as on the default style, compares as having no
                    // parent.
                    if (clonedStyle.ParentStyle?.Id == targetNode.DiagramStyle.ParentStyle?.Id)
                    {
                        // This updates the UI via the DiagramStyle property.
                        targetNode.DiagramStyle = clonedStyle;
                    }
                    else
                    {
                        // We may have changed the tree structure for a style, which would force a reinitialise.
                        reInitialiseTree = true;
                    }
                }

                // Every Save is forwarded, whether or not the entity was found in the tree.
                _parentUpdater.SaveLiveChanges(entity, LiveUpdateAction.Save);

                // Reinitialise after the parent has been updated, so the tree is rebuilt against the new references.
                if (reInitialiseTree)
                {
                    // clonedStyle is set whenever reInitialiseTree is true, so the rebuild selects
                    // the moved style.
                    InitialiseDiagramStyleTree(clonedStyle);
                }
            }
        }

        /// <summary>
        /// Entity lookups come from the parent updater, not from _database.
        /// </summary>
        public System.Collections.ICollection GetAllEntities(Type entityType)
        {
            return _parentUpdater.GetAllEntities(entityType);
        }

        #endregion
        #region Fields

        /// <summary>
        /// The style collection the tree is built from; the commands add, update and remove styles
        /// in it.
        /// </summary>
        private readonly FrameSettings _database;

        /// <summary>
        /// Receives every forwarded Save and answers preview and entity queries.
        /// </summary>
        private readonly ILiveUpdater _parentUpdater;

        private DiagramStyleTreeNodeItemAdapter _treeNodeItemAdapter;

        private DiagramStyleTreeNode _rootNode;

        private DiagramStyleTreeNode _selectedNode;

        /// <summary>
        /// Maps style Id to the node in the current tree; it is replaced on each rebuild and used
        /// to find parents while building, deleting and handling live saves.
        /// </summary>
        private Dictionary<Guid, DiagramStyleTreeNode> _treeNodeMap;

        #endregion
    }
}
