/*
 * Edits a products pattern as a tree: an XML string is parsed into ImportTemplateNode objects,
 * which are wrapped under a DisplayProductNode root whose children are exposed through
 * ListOfNodes. Initialize takes the XML from an OrderTransaction's product scheme, falling back to
 * the facility scheme with the same name, or from a MgmtScheme, or clears it for null. Each add,
 * remove, move, rename or checkbox change rebuilds the XML from the display tree, writes it into
 * the order's product scheme when there is one, and publishes a DataChangedEvent carrying the
 * shell id. The selected node decides which add, remove and move commands are enabled.
 * PropertyChanged handlers stay on loaded and added nodes until Cleanup or the next XML load
 * detaches them.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using Prism.Events;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using LormeNix.Infrastructure.Entity;
using System.Linq;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using System;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessEntities.EntityRelationship.ProjectRelationships;

namespace LormeNix.Management.Common.UI.UserControls
{
    public class ProductsPatternUCViewModel : ValidatableViewModel, ICleanupable
    {
        #region Private Fields

        /// <summary>
        /// Used only to publish a DataChangedEvent after each XML regeneration.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Included in every DataChangedEventArgs this view model publishes.
        /// </summary>
        private readonly Guid _shellId;
        private readonly DelegateCommand _checkBoxChangedCommand;
        private readonly DelegateCommand<DisplayImportTemplateNode> _selectedNodeChangedCommand;
        private readonly DelegateCommand _moveSelectedNodeLeftCommand;
        private readonly DelegateCommand _moveSelectedNodeRightCommand;
        private readonly DelegateCommand _moveSelectedNodeUpCommand;
        private readonly DelegateCommand _moveSelectedNodeDownCommand;
        private readonly string _productsPatternTreeStructureDefaultHeader = Resource.ProductsPatternTree_HeaderText;
        /// <summary>
        /// Set by each Initialize call. When it is null, regenerated XML is only published and is
        /// not written back to a scheme.
        /// </summary>
        private OrderTransaction _orderTransaction;
        private string _productsPatternName;
        private string _xml;
        /// <summary>
        /// Root wrapper built from the parsed XML; its Children are the top-level nodes shown in
        /// ListOfNodes. It stays null until XML is first set, which is why
        /// AddNodeToCurrentContainer throws before then.
        /// </summary>
        private DisplayProductNode _topProductNode;
        private bool _showProductsPatternName;
        private bool _canAddNode;
        private bool _canRemoveSelectedNode;
        private DisplayImportTemplateNode _selectedNode;
        private List<ImportTemplateNode> _importTemplateNodeList;
        private ICommand _doubleClickCommand;
        private bool _isEnabled = true;

        #endregion

        #region Private Readonly Fields

        /// <summary>
        /// Resolved once per instance and used only by Initialize's lookup of a facility scheme by
        /// name.
        /// </summary>
        private readonly ProjectManagerBC _projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();

        #endregion

        #region Constructors

        public ProductsPatternUCViewModel(IEventAggregator eventAggregator,  Guid shellId)
        {
            _eventAggregator = eventAggregator;
            _shellId = shellId;

            _checkBoxChangedCommand = new DelegateCommand(CheckBoxChanged);
            _selectedNodeChangedCommand = new DelegateCommand<DisplayImportTemplateNode>(SelectedNodeChanged);
            _moveSelectedNodeLeftCommand = new DelegateCommand(MoveSelectedNodeLeft, CanMoveSelectedNodeLeft);
            _moveSelectedNodeRightCommand = new DelegateCommand(MoveSelectedNodeRight, CanMoveSelectedNodeRight);
            _moveSelectedNodeUpCommand = new DelegateCommand(MoveSelectedNodeUp, CanMoveSelectedNodeUp);
            _moveSelectedNodeDownCommand = new DelegateCommand(MoveSelectedNodeDown, CanMoveSelectedNodeDown);
            // Starts as a command that does nothing. The public setter lets callers replace it and
            // raises change notification.
            _doubleClickCommand = new DelegateCommand(() => {return;});
        }

        #endregion

        #region Public Props

        public ICommand CheckBoxChangedCommand => _checkBoxChangedCommand;
        public ICommand SelectedNodeChangedCommand => _selectedNodeChangedCommand;
        public ICommand MoveSelectedNodeLeftCommand => _moveSelectedNodeLeftCommand;
        public ICommand MoveSelectedNodeRightCommand => _moveSelectedNodeRightCommand;
        public ICommand MoveSelectedNodeUpCommand => _moveSelectedNodeUpCommand;
        public ICommand MoveSelectedNodeDownCommand => _moveSelectedNodeDownCommand;
        
        public ICommand DoubleClickCommand
        {
            get => _doubleClickCommand;
            set => Set(ref _doubleClickCommand, value);
        }

        /// <summary>
        /// Also raises a change for ProductsPatternTreeStructureHeader, because that header
        /// includes this name when ShowProductsPatternName is true.
        /// </summary>
        public string ProductsPatternName
        {
            get => _productsPatternName;
            set
            {
                if (_productsPatternName != value)
                {
                    _productsPatternName = value;
                    OnPropertyChanged(() => ProductsPatternName);
                    OnPropertyChanged(() => ProductsPatternTreeStructureHeader);
                }
            }
        }

        /// <summary>
        /// Example: with ShowProductsPatternName true and the name Doors, this yields the resource
        /// header followed by " - Doors". When false, the name is ignored even if it is set.
        /// </summary>
        public string ProductsPatternTreeStructureHeader => ShowProductsPatternName ? $"{_productsPatternTreeStructureDefaultHeader} - {ProductsPatternName}" : _productsPatternTreeStructureDefaultHeader;

        public bool ShowProductsPatternName
        {
            get => _showProductsPatternName;
            set
            {
                if (Set(ref _showProductsPatternName, value))
                {
                    OnPropertyChanged(() => ProductsPatternTreeStructureHeader);
                }
            }
        }

        /// <summary>
        /// Any assignment that passes the check rebuilds the whole display tree and moves the
        /// selection to the first top-level node.
        /// </summary>
        public string XML
        {
            get => _xml;
            set
            {
                // WARNING: A null value for _xml should still cause this to run (HD 16950).
                if (_xml != value || value == null)
                {
                    // Without the null check, a first load with null XML would be skipped, because
                    // _xml also starts null. That would leave _topProductNode null, and
                    // AddNodeToCurrentContainer would throw.
                    InitializeXmlRelatedVariables(value);
                }
            }
        }

        /// <summary>
        /// Null until the first XML load, because _topProductNode is null until then.
        /// </summary>
        public EntityCollection<DisplayImportTemplateNode> ListOfNodes => _topProductNode?.Children;

        public DisplayImportTemplateNode SelectedNode
        {
            get => _selectedNode;
            private set
            {
                if (_selectedNode != value)
                {
                    _selectedNode = value;
                    OnPropertyChanged(() => SelectedNode);
                }
            }
        }

        /// <summary>
        /// Recomputed only by SetNodeButtons, not on its own when the tree changes.
        /// </summary>
        public bool CanAddNode
        {
            get => _canAddNode;
            private set
            {
                if (_canAddNode != value)
                {
                    _canAddNode = value;
                    OnPropertyChanged(() => CanAddNode);
                }
            }
        }

        public bool CanRemoveSelectedNode
        {
            get => _canRemoveSelectedNode;
            private set
            {
                if (_canRemoveSelectedNode != value)
                {
                    _canRemoveSelectedNode = value;
                    OnPropertyChanged(() => CanRemoveSelectedNode);
                }
            }
        }

        /// <summary>
        /// Only Initialize with an OrderTransaction changes this: false when the order has no
        /// product scheme, true when it has one. Other Initialize inputs leave it as it is.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            private set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(() => IsEnabled);
                }
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Accepts an OrderTransaction, a MgmtScheme or null. Any other object leaves the tree as
        /// it is; it only clears _orderTransaction and refreshes the node buttons.
        /// </summary>
        public void Initialize(object obj)
        {
            // Reassigned on every call, so passing a MgmtScheme or null also drops any earlier
            // order, and later edits are no longer written back to it.
            _orderTransaction = obj as OrderTransaction;
            if (_orderTransaction != null)
            {
                string xml = null;

                MgmtScheme productScheme = _orderTransaction.ProductScheme;

                if (productScheme != null)
                {
                    ProductsPatternName = productScheme.Name;
                    IsEnabled = true;

                    // The scheme's own XML takes priority. The facility lookup runs only when that
                    // XML is null and a non-blank name is set, so an empty string counts as XML
                    // here and skips the lookup.
                    if (productScheme.XML != null)
                    {
                        xml = productScheme.XML;
                    }
                    else if (!string.IsNullOrWhiteSpace(productScheme.Name))
                    {
                        // Loads the project and takes the first RequestedProducts scheme of its
                        // facility whose name matches case-insensitively. For example, a product
                        // scheme named "doors" picks up a facility scheme named "Doors".
                        MgmtScheme originalScheme = _projectManagerBC.Get(_orderTransaction.ProjectId, _orderTransaction.ProjectDbId, false).Facility.MgmtSchemes.FirstOrDefault(ms => ms.SchemeType == SchemeType.RequestedProducts && ms.Name.Equals(productScheme.Name, StringComparison.OrdinalIgnoreCase));

                        if (originalScheme != null)
                        {
                            xml = originalScheme.XML;
                        }
                    }
                }
                else
                {
                    IsEnabled = false;
                }

                // xml may still be null here; the XML setter rebuilds the tree for null as well.
                XML = xml;
            }
            else if (obj is MgmtScheme mgmtScheme)
            {
                XML = mgmtScheme.XML;
                ProductsPatternName = mgmtScheme.Name;
            }
            else if (obj == null)
            {
                // Uses empty strings rather than null, so a repeat call with null skips the
                // rebuild when _xml is already empty.
                XML = string.Empty;
                ProductsPatternName = string.Empty;
            }

            SetNodeButtons();
        }

        /// <summary>
        /// Detaches this view model's PropertyChanged handler from the displayed nodes so they stop
        /// calling back into it. The tree itself is kept.
        /// </summary>
        public void Cleanup()
        {
            if (_topProductNode != null)
            {
                RemoveNodePropertyChangedHandlers(_topProductNode.Children);
            }
        }

        /// <summary>
        /// Returns false without changes when node is null or CanAddNode is false; otherwise it
        /// returns true, even when the add yields no node to select. CanAddNode is the value cached
        /// by the last SetNodeButtons call.
        /// </summary>
        public bool AddNodeToCurrentContainer(ImportTemplateNode node)
        {
            if (_topProductNode == null)
            {
                throw new System.InvalidOperationException("Initialize must be called or the XML property must be set before calling this method.");
            }

            if (node == null || !CanAddNode)
            {
                return false;
            }

            DisplayImportTemplateNode nodeToSelect = null;
            DisplayImportTemplateNode parentContainerNode = null;

            // With nothing selected, FindAddNodeStatus allows adding only to an empty tree, so the
            // node becomes the first top-level child.
            if (_selectedNode == null)
            {
                nodeToSelect = _topProductNode.AddChildNode(node);
                parentContainerNode = _topProductNode;
            }
            else
            {
                // When CanAddNode is current, the selected node here is a DisplayProductNode, and
                // it also becomes the container whose tick state is refreshed.
                nodeToSelect = _selectedNode.AddSiblingNode(node);
                parentContainerNode = _selectedNode;
            }

            if (nodeToSelect != null)
            {
                if (parentContainerNode != null)
                {
                    // Assigning IsTicked its own value runs its setter again, so the container's
                    // tick state is re-applied now that it has a new child.
                    parentContainerNode.IsTicked = parentContainerNode.IsTicked;
                }

                // Only the new node gets the handler; nodes loaded from XML got theirs in
                // InitializeXmlRelatedVariables.
                nodeToSelect.PropertyChanged += ImportTemplateNode_PropertyChanged;

                UpdateUIAfterNodeStructureChanged(nodeToSelect);
            }

            return true;
        }

        /// <summary>
        /// Removes only a childless DisplayProductNode that has a parent. Returns the removed
        /// node's ImportTemplateNode, or null when removal isn't allowed or RemoveChildNode reports
        /// failure.
        /// </summary>
        public ImportTemplateNode RemoveSelectedNode()
        {
            // IsAbleToMove also guards the _selectedNode.Parent dereference against a null
            // selection or parent.
            if (IsAbleToMove(CanRemoveSelectedNode) && _selectedNode.Parent.RemoveChildNode(_selectedNode))
            {
                OnPropertyChanged(() => ListOfNodes);
                RefreshContainerCheckboxes(_topProductNode);
                RefreshXMLFromNodes();
                SetNodeButtons();
                // SelectedNode is not changed here, so it is still the removed node when its
                // ImportTemplateNode is read.
                return _selectedNode.ImportTemplateNode;
            }
            return null;
        }

        // Used to prevent window from closing while editing a node. Practically speaking, should not be used.
        public bool IsEditingNodeName()
        {
            return _selectedNode != null && _selectedNode.IsEditingName;
        }

        // Used when called from an external cancel function. This can be useful for rollbacks on windows that are cancelable.
        public void TurnOffNodeNameEditing()
        {
            if (_selectedNode != null)
            {
                _selectedNode.IsEditingName = false;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Stores the raw XML, parses it, and builds a new display tree around a fresh ProductNode
        /// root. The selection moves to the first top-level node, or to null when there is none.
        /// </summary>
        private void InitializeXmlRelatedVariables(string xml)
        {
            _xml = xml;

            _importTemplateNodeList = MgmtSchemeManagerBC.GetImportPatternNodesFromString(_xml);

            ProductNode productNode = new ProductNode();
            productNode.ChildImportTemplateNodes.AddRange(_importTemplateNodeList);

            // Old nodes are unhooked before the root is replaced; otherwise a rename on a
            // discarded node would still regenerate XML from the new tree.
            if (_topProductNode != null)
            {
                RemoveNodePropertyChangedHandlers(_topProductNode.Children);
            }

            _topProductNode = new DisplayProductNode(productNode);
            AddNodePropertyChangedHandlers(_topProductNode.Children);

            // Uses the private setter, so SetNodeButtons is not called here. Initialize calls it
            // afterwards, while a direct XML assignment leaves the button states as they were.
            SelectedNode = _topProductNode.Children.FirstOrDefault();

            OnPropertyChanged("XML");
            OnPropertyChanged("ListOfNodes");
        }

        /// <summary>
        /// Shared by add and the four moves. The XML is regenerated before the node is selected,
        /// and SetNodeButtons runs last because every status and CanExecute check reads
        /// _selectedNode.
        /// </summary>
        private void UpdateUIAfterNodeStructureChanged(DisplayImportTemplateNode nodeToSelect)
        {
            OnPropertyChanged(() => ListOfNodes);
            RefreshContainerCheckboxes(_topProductNode);
            RefreshXMLFromNodes();

            if (nodeToSelect != null)
            {
                nodeToSelect.IsSelectedNode = true;
                SelectedNode = nodeToSelect;
            }

            SetNodeButtons();
        }

        // This should be called recursively until all descendants i.e. children are ticked or fully unticked.
        private void RefreshContainerCheckboxes(DisplayImportTemplateNode container)
        {
            if (container == null) { return; }

            foreach (DisplayImportTemplateNode node in container.Children)
            {
                // Re-runs the IsTicked setter for each node, visiting each parent before its
                // children, depth first.
                node.IsTicked = node.IsTicked;

                if (node.Children.Any())
                {
                    RefreshContainerCheckboxes(node);
                }
            }
        }

        /// <summary>
        /// Writes _xml directly instead of through the XML setter, because the setter would rebuild
        /// the whole display tree and reset the selection.
        /// </summary>
        private void RefreshXMLFromNodes()
        {
            var templateList = GetTemplateFromDisplayNodes(_topProductNode.Children);

            _xml = MgmtSchemeManagerBC.GetStringFromImportPatternNodes(templateList);
            OnPropertyChanged(() => XML);

            NotifyHasChanges();
        }

        /// <summary>
        /// Copies the XML into the order's product scheme when there is one, then publishes the
        /// event. The event is also published without an order, with a null transaction.
        /// </summary>
        private void NotifyHasChanges()
        {
            if (_orderTransaction != null && _orderTransaction.ProductScheme != null)
            {
                _orderTransaction.ProductScheme.XML = _xml;
            }

            _eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, _orderTransaction, _shellId));
        }

        /// <summary>
        /// Reuses each display node's ImportTemplateNode object, clears its children and refills
        /// them recursively from the display children. The underlying objects are therefore changed
        /// in place, and the returned list follows the displayed order.
        /// </summary>
        private List<ImportTemplateNode> GetTemplateFromDisplayNodes(EntityCollection<DisplayImportTemplateNode> listOfDisplayNodes)
        {
            List<ImportTemplateNode> tempNodeList = new List<ImportTemplateNode>();

            foreach (DisplayImportTemplateNode item in listOfDisplayNodes)
            {
                ImportTemplateNode tempNode = item.ImportTemplateNode;
                tempNodeList.Add(tempNode);
                tempNode.ChildImportTemplateNodes.Clear();

                if (item.Children.Any())
                {
                    tempNode.ChildImportTemplateNodes.AddRange(GetTemplateFromDisplayNodes(item.Children));
                }
            }

            return tempNodeList;
        }

        #region Node Data Changed Event Handlers Management

        private void AddNodePropertyChangedHandlers(EntityCollection<DisplayImportTemplateNode> children)
        {
            foreach (DisplayImportTemplateNode node in children)
            {
                node.PropertyChanged += ImportTemplateNode_PropertyChanged;
                if (node.Children.Any())
                {
                    AddNodePropertyChangedHandlers(node.Children);
                }
            }
        }

        private void RemoveNodePropertyChangedHandlers(EntityCollection<DisplayImportTemplateNode> children)
        {
            foreach (DisplayImportTemplateNode node in children)
            {
                node.PropertyChanged -= ImportTemplateNode_PropertyChanged;
                if (node.Children.Any())
                {
                    RemoveNodePropertyChangedHandlers(node.Children);
                }
            }
        }

        /// <summary>
        /// Only Name changes regenerate the XML here; tick changes arrive through
        /// CheckBoxChangedCommand instead.
        /// </summary>
        private void ImportTemplateNode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                RefreshXMLFromNodes();
            }
        }

        #endregion

        #region Add Node functions

        private bool FindAddNodeStatus()
        {
            if (_selectedNode == null)
            {
                return ListOfNodes.Count == 0; // If this is not the last node, the top node has children and it will be a problem.
            }

            // Nodes can be added to container nodes only.
            if (_selectedNode is DisplayProductNode)
                return true;

            return false;
        }

        #endregion

        #region Remove Selected Node functions

        /// <summary>
        /// A non-container node, or a container that still has children, keeps the remove button
        /// off.
        /// </summary>
        private bool FindRemoveSelectedNodeStatus()
        {
            return _selectedNode is DisplayProductNode && _selectedNode.Children.Count == 0;
        }

        #endregion

        #region Methods to Update Node Edit Buttons

        /// <summary>
        /// Recomputes the add and remove flags and makes the four move commands re-query their
        /// can-execute methods. Call it after any change to the selection or to the tree's shape.
        /// </summary>
        private void SetNodeButtons()
        {
            CanAddNode = FindAddNodeStatus();
            CanRemoveSelectedNode = FindRemoveSelectedNodeStatus();
            SetCanMoveButtons();
        }

        /// <summary>
        /// True only when the selected node's parent and that parent's own parent are both
        /// DisplayProductNode.
        /// </summary>
        private bool CanMoveSelectedNodeLeft()
        {
            if (_selectedNode == null) { return false; }

            DisplayProductNode grandparent = null;
            if (_selectedNode.Parent is DisplayProductNode parent)
            {
                grandparent = parent.Parent as DisplayProductNode;
            }
            return grandparent != null;
        }

        /// <summary>
        /// True only when the parent is a DisplayProductNode and the sibling just before the
        /// selected node is also a DisplayProductNode.
        /// </summary>
        private bool CanMoveSelectedNodeRight()
        {
            if (_selectedNode == null) { return false; }

            DisplayImportTemplateNode node = null;
            if (_selectedNode.Parent is DisplayProductNode)
            {
                node = _selectedNode.FindPreviousSiblingNode();
            }
            return node is DisplayProductNode;
        }

        private bool CanMoveSelectedNodeUp()
        {
            if (_selectedNode == null) { return false; }

            var parent = _selectedNode.Parent as DisplayProductNode;
            // A null parent gives -1, so a node without a container parent cannot move up, and
            // neither can the first child at index 0.
            int index = parent?.Children.IndexOf(_selectedNode) ?? -1;
            return index > 0;
        }

        private bool CanMoveSelectedNodeDown()
        {
            if (_selectedNode == null) { return false; }

            var parent = _selectedNode.Parent as DisplayProductNode;
            int index = parent?.Children.IndexOf(_selectedNode) ?? -1;

            // When parent is null, the index check fails before parent is dereferenced. For
            // example, with three children, indexes 0 and 1 can move down but index 2 cannot.
            return index >= 0 && index < parent.Children.Count - 1;
        }

        private void SetCanMoveButtons()
        {
            _moveSelectedNodeLeftCommand.RaiseCanExecuteChanged();
            _moveSelectedNodeRightCommand.RaiseCanExecuteChanged();
            _moveSelectedNodeUpCommand.RaiseCanExecuteChanged();
            _moveSelectedNodeDownCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Command Methods

        private void CheckBoxChanged()
        {
            RefreshXMLFromNodes();
        }

        /// <summary>
        /// Refreshes the button states for the selection coming from the view.
        /// </summary>
        private void SelectedNodeChanged(DisplayImportTemplateNode parameter)
        {
            SelectedNode = parameter;
            SetNodeButtons();
        }

        /// <summary>
        /// Used only by RemoveSelectedNode.
        /// </summary>
        private bool IsAbleToMove(bool canMove)
        {
            return canMove && _selectedNode != null && _selectedNode.Parent != null;
        }

        /// <summary>
        /// Each move goes through the parent and refreshes the UI only when the parent reports
        /// success, keeping the same node selected.
        /// </summary>
        private void MoveSelectedNodeLeft()
        {
            if (_selectedNode.Parent.MoveChildNodeToParent(_selectedNode))
            {
                UpdateUIAfterNodeStructureChanged(_selectedNode);
            }
        }

        private void MoveSelectedNodeRight()
        {
            if (_selectedNode.Parent.MoveChildNodeToPreviousSibling(_selectedNode))
            {
                UpdateUIAfterNodeStructureChanged(_selectedNode);
            }
        }
        private void MoveSelectedNodeUp()
        {
            if (_selectedNode.Parent.MoveChildNodeUpOrDown(_selectedNode, true))
            {
                UpdateUIAfterNodeStructureChanged(_selectedNode);
            }
        }
        private void MoveSelectedNodeDown()
        {
            if (_selectedNode.Parent.MoveChildNodeUpOrDown(_selectedNode, false))
            {
                UpdateUIAfterNodeStructureChanged(_selectedNode);
            }
        }
        #endregion
        #endregion
    }
}
