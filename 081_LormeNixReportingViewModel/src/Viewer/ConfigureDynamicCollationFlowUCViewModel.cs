/*
 * Presents a collation flow as a flat, filterable list for editing dynamic inclusion and repeat
 * counts. The constructor clones the given flow and walks its tree depth-first into
 * CollationFlowNodeDescriptor objects that keep parent and child links. It wraps them in a
 * ListCollectionView that is filtered on each descriptor's IsVisible. ShowAll decides visibility;
 * when it is false, only descriptors with dynamic inclusion or dynamic repeat show. IsIncluded and
 * RepeatCount changes on descriptors are forwarded to registered CollationFlowChanged handlers,
 * and CommitChanges writes the included flags back into each descriptor's DynamicModifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Viewmodel in support of the Dynamic Collation control
    /// </summary>
    public class ConfigureDynamicCollationFlowUCViewModel : BaseViewModel
    {
        #region Events

        /// <summary>
        /// Handlers receive only the name of the node property that changed, either "IsIncluded" or
        /// "RepeatCount".
        /// </summary>
        internal delegate void CollationFlowChangedHandler(string propertyName);
        /// <summary>
        /// The event is private, so other code subscribes only through
        /// AddCollationFlowChangedHandler and RemoveCollationFlowChangedHandler, which also manage
        /// the per-node subscriptions.
        /// </summary>
        private event CollationFlowChangedHandler CollationFlowChanged;

        #endregion

        #region Fields

        private CollationFlow _collationFlow;
        private ListCollectionView _nodeDescriptors;
        private bool _showAll;
        private bool _isDynamicFlow;

        #endregion

        #region Constructor

        public ConfigureDynamicCollationFlowUCViewModel(CollationFlow originalCollationFlow)
        {
            // All later edits go to the object returned by Clone, which CustomCollationFlow
            // exposes; this includes RepeatModifier instances that descriptors add.
            // originalCollationFlow is only read here, and a null argument throws.
            _collationFlow = originalCollationFlow.Clone() as CollationFlow;

            // This is computed once from the flow, and IsDynamicFlow never changes afterwards.
            _isDynamicFlow = CollationProcessor.IsDynamicCollationFlow(_collationFlow);

            // Descriptors are built and given their first visibility before this subscription.
            // Later ShowAll changes then recompute IsVisible on those same descriptors.
            InitialiseNodes();
            PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChanged);
        }

        #endregion

        #region Properties

        public CollationFlow CustomCollationFlow
        {
            get { return _collationFlow; }
        }

        public ListCollectionView Nodes
        {
            get { return _nodeDescriptors; }
        }

        /// <summary>
        /// Changing ShowAll raises PropertyChanged, which OnViewModelPropertyChanged turns into a
        /// visibility refresh. Live filtering on IsVisible then updates Nodes.
        /// </summary>
        public bool ShowAll
        {
            get
            {
                return _showAll;
            }
            set
            {
                if (_showAll != value)
                {
                    _showAll = value;
                    OnPropertyChanged("ShowAll");
                }
            }
        }

        public bool IsDynamicFlow
        {
            get { return _isDynamicFlow; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies each descriptor's IsIncluded into its DynamicModifier. Until this runs, inclusion
        /// changes live only in the descriptors, whereas RepeatCount edits already go straight into
        /// the node's RepeatModifier.
        /// </summary>
        internal void CommitChanges()
        {
            foreach (CollationFlowNodeDescriptor descriptor in _nodeDescriptors)
            {
                descriptor.CommitChanges();
            }
        }

        /// <summary>
        /// Null handlers are ignored. Node subscriptions are attached only while the event has no
        /// handlers, so each descriptor holds a single OnFlowNodePropertyChanged subscription
        /// however many handlers are added.
        /// </summary>
        internal void AddCollationFlowChangedHandler(CollationFlowChangedHandler handler)
        {
            if (handler != null)
            {
                // If we do not yet have an event handler, add individual node handlers.
                if (CollationFlowChanged == null)
                {
                    foreach (CollationFlowNodeDescriptor descriptor in _nodeDescriptors.SourceCollection)
                    {
                        descriptor.PropertyChanged += new PropertyChangedEventHandler(OnFlowNodePropertyChanged);
                    }
                }

                CollationFlowChanged += handler;
            }
        }

        /// <summary>
        /// Removing a freshly created PropertyChangedEventHandler works because delegates compare
        /// equal by target and method. Node subscriptions are dropped only once the last external
        /// handler has been removed.
        /// </summary>
        internal void RemoveCollationFlowChangedHandler(CollationFlowChangedHandler handler)
        {
            if (handler != null)
            {
                CollationFlowChanged -= handler;

                // If we do not have any external event handlers, remove individual node handlers.
                if (CollationFlowChanged == null)
                {
                    foreach (CollationFlowNodeDescriptor descriptor in _nodeDescriptors.SourceCollection)
                    {
                        descriptor.PropertyChanged -= new PropertyChangedEventHandler(OnFlowNodePropertyChanged);
                    }
                }
            }
        }

        /// <summary>
        /// The root itself gets no descriptor, and its children start at level 0. Descriptors are
        /// added in depth-first preorder, so each parent comes before its descendants. The Filter
        /// is assigned after IsVisible is computed, so the first filter pass sees those values.
        /// </summary>
        private void InitialiseNodes()
        {
            List<CollationFlowNodeDescriptor> descriptors = new List<CollationFlowNodeDescriptor>();

            int level = 0;
            foreach (CollationFlowNode node in _collationFlow.Root.Children)
            {
                CreateNodeDescriptor(node, level, null, descriptors);
            }

            _nodeDescriptors = new ListCollectionView(descriptors);
            RefreshCollationNodesVisibility();
            _nodeDescriptors.Filter = CanDisplayNode;

            // With live filtering, the view re-evaluates CanDisplayNode whenever a descriptor
            // raises PropertyChanged for IsVisible, with no explicit Refresh.
            _nodeDescriptors.IsLiveFiltering = true;
            _nodeDescriptors.LiveFilteringProperties.Add("IsVisible");
        }

        /// <summary>
        /// Recursion depth equals tree depth. Example: for root → A → B, A gets level 0 and no
        /// parent, while B gets level 1 with A as parent, and B's constructor adds B to A.Children.
        /// </summary>
        private void CreateNodeDescriptor(CollationFlowNode node, int level, CollationFlowNodeDescriptor parent, List<CollationFlowNodeDescriptor> descriptors)
        {
            CollationFlowNodeDescriptor descriptor = new CollationFlowNodeDescriptor(node, level, parent);
            descriptors.Add(descriptor);

            if (node.ChildCount > 0)
            {
                foreach (CollationFlowNode child in node.Children)
                {
                    int childLevel = level + 1;
                    CreateNodeDescriptor(child, childLevel, descriptor, descriptors);
                }
            }
        }

        /// <summary>
        /// Iterates SourceCollection rather than the filtered view, so hidden descriptors are
        /// updated too and can reappear. Example: with ShowAll false, a node with neither dynamic
        /// inclusion nor dynamic repeat gets IsVisible false.
        /// </summary>
        private void RefreshCollationNodesVisibility()
        {
            foreach (object item in _nodeDescriptors.SourceCollection)
            {
                CollationFlowNodeDescriptor descriptor = item as CollationFlowNodeDescriptor;
                if (descriptor != null)
                {
                    descriptor.IsVisible = ShowAll || (descriptor.HasDynamicInclusion || descriptor.HasDynamicRepeat);
                }
            }
        }

        /// <summary>
        /// Filter callback for Nodes; items that are not descriptors are excluded.
        /// </summary>
        private bool CanDisplayNode(object listItem)
        {
            CollationFlowNodeDescriptor descriptor = listItem as CollationFlowNodeDescriptor;
            return (descriptor != null) && descriptor.IsVisible;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ShowAll")
            {
                RefreshCollationNodesVisibility();
            }
        }

        /// <summary>
        /// Only IsIncluded and RepeatCount are forwarded, and notifications such as IsVisible or
        /// the enabled-state properties are ignored. OnParentChanged re-raises IsIncluded on
        /// children, so toggling a parent also forwards one IsIncluded notification for each
        /// descendant.
        /// </summary>
        private void OnFlowNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Methodology is to display an indication that things have changed, and to save the changes, canceling will terminate the code, and close the form wth a cancel behaviour, thus restoring the
            // collation flow state to its original state (i.e. nothing visibly changes).

            if ((CollationFlowChanged != null) &&
                ((e.PropertyName == "IsIncluded") || (e.PropertyName == "RepeatCount")))
            {
                CollationFlowChanged(e.PropertyName);
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// Wraps one CollationFlowNode with the state the view binds to: the included flag, repeat
        /// count, tree level, parent and child links, and an optional image.
        /// </summary>
        public class CollationFlowNodeDescriptor : BaseObservable
        {
            #region Fields

            private bool _isDynamicNode;
            private DynamicModifier _dynamicModifier;
            private RepeatModifier _repeatModifier;
            private CollationFlowNodeDescriptor _parent;
            private List<CollationFlowNodeDescriptor> _children;
            private bool _isIncluded;
            private int _level;
            private SharedImage _image;
            private CollationFlowNode _collationFlowNode;
            private bool _isVisible;

            #endregion

            #region Constructor

            /// <summary>
            /// Registers itself in the parent's Children and listens to the parent's
            /// PropertyChanged. A parent must therefore be built before its children, which is the
            /// order CreateNodeDescriptor uses.
            /// </summary>
            public CollationFlowNodeDescriptor(CollationFlowNode node, int level, CollationFlowNodeDescriptor parent)
            {
                _collationFlowNode = node;
                _parent = parent;
                _level = level;

                _children = new List<CollationFlowNodeDescriptor>();
                if (_parent != null)
                {
                    _parent.Children.Add(this);
                    _parent.PropertyChanged += new PropertyChangedEventHandler(OnParentChanged);
                }

                // When the node has no DynamicModifier, a new instance is used so later reads
                // never touch null, and IsDynamicNode stays false.
                if (CollationFlowNodeBC.TryGetModifier<DynamicModifier>(node, out _dynamicModifier))
                {
                    _isDynamicNode = true;
                }
                else
                {
                    _dynamicModifier = new DynamicModifier();
                }

                // A node without dynamic inclusion counts as included.
                if (_dynamicModifier.HasDynamicInclusion)
                {
                    _isIncluded = _dynamicModifier.IsNodeIncluded;
                }
                else
                {
                    _isIncluded = true;
                }

                // A missing RepeatModifier is created and added to the node's editable modifiers.
                // Constructing a descriptor therefore changes the cloned flow even if nothing is
                // edited.
                if (!CollationFlowNodeBC.TryGetModifier<RepeatModifier>(node, out _repeatModifier))
                {
                    _repeatModifier = new RepeatModifier();
                    _collationFlowNode.GetEditableModifiers().Add(_repeatModifier);
                }

                // A null or empty ImageId leaves Image null. Otherwise the image is fetched
                // through the SharedImageManagerBC obtained from ManagerBCMapper.
                Guid imageId = _collationFlowNode.ImageId.GetValueOrDefault(Guid.Empty);
                if (imageId != Guid.Empty)
                {
                    SharedImageManagerBC imageManager = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
                    _image = imageManager.Get(imageId);
                }
            }

            #endregion

            #region Properties

            public SharedImage Image
            {
                get { return _image; }
            }

            public bool IsDynamicNode
            {
                get { return _isDynamicNode; }
            }

            /// <summary>
            /// True only when the node supports dynamic inclusion and every ancestor is included.
            /// </summary>
            public bool IsDynamicInclusionEnabled
            {
                get
                {
                    return _dynamicModifier.HasDynamicInclusion && IsParentNodeIncluded;
                }
            }

            /// <summary>
            /// Also requires the node itself to be included, on top of the inclusion conditions.
            /// </summary>
            public bool IsDynamicRepeatEnabled
            {
                get
                {
                    return _dynamicModifier.HasDynamicRepeat && IsIncluded && IsParentNodeIncluded;
                }
            }

            /// <summary>
            /// Walks up the ancestor chain and stops at the first excluded ancestor. Example: an
            /// included parent under an excluded grandparent gives false, while a top-level node
            /// with no parent gives true.
            /// </summary>
            public bool IsParentNodeIncluded
            {
                get
                {
                    bool enabled = true;
                    CollationFlowNodeDescriptor parent = _parent;

                    while (parent != null && enabled != false)
                    {
                        enabled &= parent.IsIncluded;
                        parent = parent._parent;
                    }

                    return enabled;
                }
            }

            public bool HasDynamicInclusion
            {
                get { return _dynamicModifier.HasDynamicInclusion; }
            }

            public bool HasDynamicRepeat
            {
                get { return _dynamicModifier.HasDynamicRepeat; }
            }

            internal RepeatModifier RepeatModifier
            {
                get
                {
                    return _repeatModifier;
                }
            }

            public bool IsIncluded
            {
                get { return _isIncluded; }
                // IsDynamicRepeatEnabled is raised because it depends on IsIncluded. Children
                // learn of the change through OnParentChanged, which listens for IsIncluded.
                set
                {
                    if (_isIncluded != value)
                    {
                        _isIncluded = value;
                        OnPropertyChanged("IsDynamicRepeatEnabled");
                        OnPropertyChanged("IsIncluded");
                    }
                }
            }

            /// <summary>
            /// Writes straight into the RepeatModifier attached to the node, so the change takes
            /// effect without CommitChanges.
            /// </summary>
            public int RepeatCount
            {
                get { return _repeatModifier.RepeatTimes; }
                set
                {
                    if (_repeatModifier.RepeatTimes != value)
                    {
                        _repeatModifier.RepeatTimes = value;
                        OnPropertyChanged("RepeatCount");
                    }
                }
            }

            public int Level
            {
                get { return _level; }
            }

            public CollationFlowNode CollationFlowNode
            {
                get { return _collationFlowNode; }
            }

            public List<CollationFlowNodeDescriptor> Children
            {
                get { return _children; }
            }

            public bool IsVisible
            {
                get { return _isVisible; }
                set
                {
                    if (_isVisible != value)
                    {
                        _isVisible = value;
                        OnPropertyChanged("IsVisible");
                    }
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// This descriptor re-raises IsIncluded even though its own flag is unchanged. That
            /// makes its children run this handler as well, so an inclusion change at any node
            /// refreshes the enabled states of the whole subtree below it.
            /// </summary>
            private void OnParentChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsIncluded")
                {
                    OnPropertyChanged("IsDynamicInclusionEnabled");
                    OnPropertyChanged("IsDynamicRepeatEnabled");
                    OnPropertyChanged("IsParentNodeIncluded");
                    OnPropertyChanged("IsIncluded");
                }
            }

            /// <summary>
            /// Commits the changes of this instance.
            /// </summary>
            internal void CommitChanges()
            {
                _dynamicModifier.IsNodeIncluded = _isIncluded;
            }

            #endregion
        }

        #endregion
    }
}
