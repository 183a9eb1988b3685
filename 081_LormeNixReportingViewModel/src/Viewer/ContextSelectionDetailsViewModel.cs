/*
 * Builds a two-level tree of the viewer's context selections for a selection dialog, and reports
 * the user's choice through properties that are read after the dialog closes. Each primary context
 * becomes a child of an unlabelled root node; when the current preview scheme needs secondary
 * context, that context's secondary parts become its children. The root then numbers every node
 * depth-first, which gives each node a distinct path. DataContextTreeNodeItemAdapter lets the
 * Actipro TreeListBox read and write expansion and selection on the nodes. Choosing a context
 * stores its position in the manager's list in NewContextSelectionIndex, while clearing sets
 * ClearContextSelections; both close the dialog with true.
 */
using ActiproSoftware.Windows.Controls.Grids;
using LormeNix.Foundation.Core.Utilities;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataGroup.DataPoints.Analysis;
using LormeNix.Reporting.ReportEngine.DataGroup.DataPoints.Drawing;
using LormeNix.Reporting.ReportEngine.DataGroup.DataPoints.Header;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ContextSelectionDetailsViewModel : BaseViewModel
    {
        #region ResolvableDataState

        /// <summary>
        /// Shows, for each node, whether secondary context or parameters apply: NotRequired when
        /// the scheme does not need them, otherwise Resolved or NotResolved taken from the
        /// descriptor.
        /// </summary>
        public enum ResolvableDataState
        {
            Resolved = 0,
            NotResolved,
            NotRequired
        }

        #endregion

        #region DataContextTreeNode

        public class DataContextTreeNode : BaseObservable
        {
            #region Constructors

            /// <summary>
            /// The root node starts with index 0 and path "0", and has no descriptor, so
            /// IsPrimaryContext is false for it.
            /// </summary>
            internal DataContextTreeNode()
            {
                _index = 0;
                _path = _index.ToString();
                _secondaryContextState = ResolvableDataState.NotRequired;
                _parametersState = ResolvableDataState.NotRequired;
            }

            /// <summary>
            /// Builds a node for a primary context. A flag counts as resolved only when it compares
            /// equal to true; any other value gives NotResolved.
            /// </summary>
            internal DataContextTreeNode(ContextDataDescriptor dataDescriptor, bool needsSecondaryContext, bool needsParameters)
            {
                _contextDescriptor = dataDescriptor;

                _contextLabel = _contextDescriptor.ContextLabel;
                _toolTip = _contextDescriptor.ContextDescription;
                _type = ContextTypeConverter.LookupLocalizedName(_contextDescriptor.PrimaryContext.ContextType);

                if (needsSecondaryContext)
                {
                    _secondaryContextState = _contextDescriptor.IsSecondaryContextResolved == true ? ResolvableDataState.Resolved : ResolvableDataState.NotResolved;
                }
                else
                {
                    _secondaryContextState = ResolvableDataState.NotRequired;
                }

                if (needsParameters)
                {
                    _parametersState = _contextDescriptor.AreParametersResolved == true ? ResolvableDataState.Resolved : ResolvableDataState.NotResolved;
                }
                else
                {
                    _parametersState = ResolvableDataState.NotRequired;
                }
            }

            /// <summary>
            /// Builds a node for a secondary context part. Its label is also used as its tooltip,
            /// both states are NotRequired, and with no descriptor it is never a primary context,
            /// so it cannot be chosen as a new context.
            /// </summary>
            internal DataContextTreeNode(DataContextPart secondaryContextPart, String contextLabel)
            {
                _secondaryContextPart = secondaryContextPart;

                _contextLabel = contextLabel;
                _toolTip = contextLabel;
                _type = ContextTypeConverter.LookupLocalizedName(_secondaryContextPart.ContextType);
                _secondaryContextState = ResolvableDataState.NotRequired;
                _parametersState = ResolvableDataState.NotRequired;
            }

            #endregion

            #region Fields

            /// <summary>
            /// Index and path are set by Label; until Label runs, nodes built with the other two
            /// constructors have index 0 and a null path.
            /// </summary>
            private int _index;
            private String _path;

            private bool _isExpanded;
            private bool _isSelected;
            /// <summary>
            /// Stays null until the first AddChild; the adapter treats null as meaning that the
            /// node has no children.
            /// </summary>
            private List<DataContextTreeNode> _children;

            private ContextDataDescriptor _contextDescriptor;
            private DataContextPart _secondaryContextPart;

            private String _contextLabel;
            private String _toolTip;
            private String _type;
            private ResolvableDataState _secondaryContextState;
            private ResolvableDataState _parametersState;
            private bool _isPreviewContext;

            #endregion

            #region Properties

            public int Index { get { return _index; } }
            public String Path { get { return _path; } }

            public bool IsExpanded
            {
                get { return _isExpanded; }
                set { base.UpdateProperty("IsExpanded", ref _isExpanded, value); }
            }
            public bool IsSelected
            {
                get { return _isSelected; }
                set { base.UpdateProperty("IsSelected", ref _isSelected, value); }
            }
            public List<DataContextTreeNode> Children { get { return _children; } }

            public String ContextLabel { get { return _contextLabel; } }
            public String ToolTip { get { return _toolTip; } }
            public String Type { get { return _type; } }
            /// <summary>
            /// True only for nodes built from a ContextDataDescriptor.
            /// </summary>
            public bool IsPrimaryContext { get { return (_contextDescriptor != null); } }

            public ResolvableDataState SecondaryContextState { get { return _secondaryContextState; } }

            public ResolvableDataState ParametersState { get { return _parametersState; } }

            public bool IsPreviewContext
            {
                get { return _isPreviewContext; }
                set { base.UpdateProperty("IsPreviewContext", ref _isPreviewContext, value); }
            }

            internal ContextDataDescriptor ContextDescriptor { get { return _contextDescriptor; } }

            #endregion

            #region Methods

            public void AddChild(DataContextTreeNode child)
            {
                if (_children == null)
                {
                    _children = new List<DataContextTreeNode>();
                }

                _children.Add(child);
            }

            /// <summary>
            /// Numbers this node and all its descendants in pre-order, starting from this node's
            /// current index. For example, a root with context A, which has parts a1 and a2, and
            /// context B gives root 0, A 1, a1 2, a2 3 and B 4. It must run after all children are
            /// added.
            /// </summary>
            public void Label()
            {
                int index = _index;
                Label(ref index);
            }

            /// <summary>
            /// The counter is passed by ref, so numbering continues across each sibling's subtree
            /// instead of restarting.
            /// </summary>
            private void Label(ref int index)
            {
                _index = index++;
                _path = _index.ToString();

                if (_children != null)
                {
                    foreach (DataContextTreeNode child in _children)
                    {
                        child.Label(ref index);
                    }
                }
            }

            #endregion
        }

        #endregion

        #region DataContextTreeNodeItemAdapter

        public class DataContextTreeNodeItemAdapter : TreeListBoxItemAdapter
        {
            public DataContextTreeNodeItemAdapter()
            {
                // These names tell the base adapter which node properties hold the expansion and
                // selection state.
                this.IsExpandedPath = "IsExpanded";
                this.IsSelectedPath = "IsSelected";
            }

            /// <summary>
            /// Leaf nodes keep a null Children list, so the tree shows no expander for them.
            /// </summary>
            public override bool CanHaveChildren(TreeListBox ownerControl, object item)
            {
                DataContextTreeNode node = item as DataContextTreeNode;
                return ((node != null) && (node.Children != null));
            }

            public override System.Collections.IEnumerable GetChildren(TreeListBox ownerControl, object item)
            {
                DataContextTreeNode node = item as DataContextTreeNode;

                return (node == null) ? null : node.Children;
            }

            /// <summary>
            /// Nodes cannot be dragged, edited or loaded lazily; every item can still be selected.
            /// </summary>
            public override bool GetIsDraggable(TreeListBox ownerControl, object item)
            {
                return false;
            }

            public override bool GetIsEditable(TreeListBox ownerControl, object item)
            {
                return false;
            }

            public override bool GetIsEditing(TreeListBox ownerControl, object item)
            {
                return false;
            }

            public override bool GetIsExpanded(TreeListBox ownerControl, object item)
            {
                DataContextTreeNode node = item as DataContextTreeNode;
                return (node == null) ? false : node.IsExpanded;
            }

            public override bool GetIsLoading(TreeListBox ownerControl, object item)
            {
                return false;
            }

            public override bool GetIsSelectable(TreeListBox ownerControl, object item)
            {
                return true;
            }

            public override bool GetIsSelected(TreeListBox ownerControl, object item)
            {
                DataContextTreeNode node = item as DataContextTreeNode;
                return (node == null) ? false : node.IsSelected;
            }

            /// <summary>
            /// The path set by Label gives each item its identity in the tree control.
            /// </summary>
            public override string GetPath(TreeListBox ownerControl, object item)
            {
                DataContextTreeNode node = item as DataContextTreeNode;
                return (node == null) ? null : node.Path;
            }

            public override void SetIsExpanded(TreeListBox ownerControl, object item, bool value)
            {
                DataContextTreeNode node = item as DataContextTreeNode;
                if (node != null)
                {
                    node.IsExpanded = value;
                }
            }

            public override void SetIsSelected(TreeListBox ownerControl, object item, bool value)
            {
                DataContextTreeNode node = item as DataContextTreeNode;
                if (node != null)
                {
                    node.IsSelected = value;
                }
            }
        }

        #endregion

        #region Fields

        private ViewerMainViewModel _viewerMainViewModel;
        private DataContextTreeNodeItemAdapter _treeNodeItemAdapter;
        private DataContextTreeNode _rootNode;
        private DataContextTreeNode _selectedNode;
        /// <summary>
        /// The caller reads these results once the dialog closes. The index stays -1 unless a new
        /// context was chosen.
        /// </summary>
        private bool _clearContextSelections;
        private int _newContextSelectionIndex;

        #endregion

        #region Construction

        internal ContextSelectionDetailsViewModel(ViewerMainViewModel viewerMainViewModel)
        {
            _viewerMainViewModel = viewerMainViewModel;

            // Building the tree depends only on _viewerMainViewModel, so it can run before the
            // index and the commands are set up.
            InitialiseContextSelectionTree();

            _newContextSelectionIndex = -1;

            SelectNewContextCommand = new DelegateCommand(SelectNewContext, CanSelectNewContext);
            ClearSelectionsCommand = new DelegateCommand(ClearSelections, CanClearSelections);
        }

        #endregion

        #region Properties

        public DataContextTreeNodeItemAdapter TreeNodeItemAdapter { get { return _treeNodeItemAdapter; } }
        public DataContextTreeNode RootNode { get { return _rootNode; } }

        public DataContextTreeNode SelectedNode
        {
            get { return _selectedNode; }
            set { base.UpdateProperty("SelectedNode", ref _selectedNode, value); }
        }

        /// <summary>
        /// Both checks are false when no scheme index is valid, which keeps the current preview
        /// scheme from being read.
        /// </summary>
        public bool IsSecondaryContextRequired { get { return _viewerMainViewModel.HasValidSchemeSelectionIndex && _viewerMainViewModel.CurrentPreviewSchemeRuntimeRequirements.NeedsSecondaryContextInput; } }
        public bool AreParametersRequired { get { return _viewerMainViewModel.HasValidSchemeSelectionIndex && _viewerMainViewModel.CurrentPreviewScheme.DeliveryDefinition.NeedsParameters; } }

        public bool ClearContextSelections { get { return _clearContextSelections; } }
        public int NewContextSelectionIndex { get { return _newContextSelectionIndex; } }

        public ICommand SelectNewContextCommand { get; private set; }
        public ICommand ClearSelectionsCommand { get; private set; }

        #endregion

        #region Private Methods

        private void InitialiseContextSelectionTree()
        {
            _rootNode = new DataContextTreeNode();
            
            // One context manager is used for the display data and the secondary labels of every
            // descriptor.
            LormeNix.Reporting.ReportEngine.DataProvider.IContextManager contextManager = _viewerMainViewModel.CurrentContextManager;

            foreach (ContextDataDescriptor contextDescriptor in _viewerMainViewModel.ContextSelectionManager.ContextSelections)
            {
                // This is called before the node constructor reads the descriptor's label,
                // description and resolution flags.
                contextDescriptor.BuildContextDisplayData(contextManager);

                DataContextTreeNode contextNode = new DataContextTreeNode(contextDescriptor, IsSecondaryContextRequired, AreParametersRequired);

                // Only the first descriptor equal to the preview descriptor is marked. It becomes
                // the selection and is flagged as the preview context, which disables
                // SelectNewContext while it stays selected.
                if ((SelectedNode == null) && (contextDescriptor == _viewerMainViewModel.ContextSelectionManager.PreviewDataContextDescriptor))
                {
                    SelectedNode = contextNode;
                    contextNode.IsPreviewContext = true;
                }

                if (IsSecondaryContextRequired && (contextDescriptor.SecondaryContext != null))
                {
                    foreach (DataContextPart secondaryContext in contextDescriptor.SecondaryContext)
                    {
                        String label = ContextDataDescriptor.FormatSecondaryContextLabel(contextManager, secondaryContext);

                        contextNode.AddChild(new DataContextTreeNode(secondaryContext, label));
                    }
                }
                _rootNode.AddChild(contextNode);
            }

            // Numbering runs once, after the whole tree is built; the root keeps 0.
            _rootNode.Label();

            // When no node matches the preview descriptor, the first primary context is selected.
            // This needs at least one context selection, because with none the root's Children
            // list is null.
            if (SelectedNode == null)
            {
                SelectedNode = _rootNode.Children[0];
            }

            _treeNodeItemAdapter = new DataContextTreeNodeItemAdapter();
        }

        private bool CanSelectNewContext(object parameter)
        {
            // Allowed only while a valid scheme is selected, and only for a primary context that
            // is not already the preview context; a node must be selected.
            return (_viewerMainViewModel.HasValidSchemeSelectionIndex && _selectedNode.IsPrimaryContext && (_selectedNode.IsPreviewContext == false));
        }

        private void SelectNewContext(object parameter)
        {
            // The condition is checked again because Execute can be called without CanExecute
            // having been checked first.
            if (CanSelectNewContext(parameter))
            {
                ContextDataDescriptor selectedContextDescriptor = _selectedNode.ContextDescriptor;
                List<ContextDataDescriptor> contextSelections = _viewerMainViewModel.ContextSelectionManager.ContextSelections;
                // The position in the manager's list is what the caller receives; IndexOf gives -1
                // if the descriptor is no longer in that list.
                _newContextSelectionIndex = contextSelections.IndexOf(selectedContextDescriptor);
                Close(true);
            }
        }

        private bool CanClearSelections(object parameter)
        {
            // Clearing is offered only when the tree holds at least one context.
            return (_rootNode.Children != null) && (_rootNode.Children.Count > 0);
        }

        private void ClearSelections(object parameter)
        {
            // The new selection index is left as it is, so a clear can be told apart from choosing
            // a context.
            _clearContextSelections = true;
            Close(true);
        }

        #endregion
    }
}
