/*
 * Backs an editable tree of import template nodes for a Structure or an MgmtScheme. It parses
 * pattern XML into model nodes and wraps them in a display tree under `_topContainerNode`, holding
 * seven group nodes in separate fields. Commands and public methods add, remove, move, rename and
 * configure nodes, then call `UpdateUIAfterNodeStructureChanged` or `RefreshXMLFromNodes`. Those
 * rebuild the model children from the display tree, serialize everything back into `_xml` and, for
 * a Structure opened in a shell, write it onto the Structure and publish a `DataChangedEvent`.
 * `Initialize`, or setting `XML`, must come before any node editing.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Management.Common.UI.UserControls
{
    /// <summary>
    /// View Model for the Import Pattern UserControl.
    /// </summary>
    public class ImportPatternUCViewModel : LormeNix.Foundation.UI.ViewModel.ValidatableViewModel, ICleanupable
    {
        private readonly IEventAggregator _eventAggregator;
        private Structure _structure;
        /// <summary>
        /// Manager used only while loading a Structure with no stored pattern, to resolve the
        /// owning project and hence its facility.
        /// </summary>
        private readonly ProjectManagerBC _projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
        /// <summary>
        /// Manager whose instance call lists application categories and resolves a structure's base
        /// pattern. Its static members parse and serialize pattern XML.
        /// </summary>
        private readonly MgmtSchemeManagerBC _mgmtSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>();
        private string _importPatternName;
        private string _xml;
        private DisplayContainerNode _topContainerNode;
        /// <summary>
        /// When this is `Guid.Empty`, `UpdateStructureImportXML` neither writes back to the
        /// Structure nor publishes a change event.
        /// </summary>
        private readonly Guid _shellId;
        private bool _showImportPatternName;
        private bool _canAddNode;
        private bool _canRemoveSelectedNode;
        private bool _canMoveSelectedNodeLeft;
        private bool _canMoveSelectedNodeRight;
        private bool _canMoveSelectedNodeUp;
        private bool _canMoveSelectedNodeDown;
        /// <summary>
        /// Starts empty rather than null, so serializing manual component settings before any
        /// Structure is loaded has a string to work with.
        /// </summary>
        private string _manualComponentSettingsXML = string.Empty;
        /// <summary>
        /// Tracks the user's current tree selection. Every Can* flag and the edit-name command
        /// depend on it, so changes go through the `SelectedNode` setter or `SetNodeButtons`.
        /// </summary>
        private DisplayImportTemplateNode _selectedNode;
        /// <summary>
        /// The seven group nodes live outside the display tree and are appended after the tree
        /// nodes by `RefreshXMLFromNodes`. Their fields are replaced each time new XML is parsed.
        /// </summary>
        private ImportGroupNode _levelGroupsNode;
        private ImportGroupNode _releaseGroupsNode;
        private ImportGroupNode _deliveryGroupsNode;
        private ImportGroupNode _productionGroupsNode;
        private ImportGroupNode _packagesGroupNode;
        private ImportGroupNode _bundlesGroupNode;
        private ImportGroupNode _consolidationGroupNode;  
        private readonly DelegateCommand _checkBoxChangedCommand;
        private readonly DelegateCommand _bundleCheckBoxChangedCommand;
        private readonly DelegateCommand<DisplayImportTemplateNode> _selectedNodeChangedCommand;
        private readonly DelegateCommand _moveSelectedNodeLeftCommand;
        private readonly DelegateCommand _moveSelectedNodeRightCommand;
        private readonly DelegateCommand _moveSelectedNodeUpCommand;
        private readonly DelegateCommand _moveSelectedNodeDownCommand;
        private readonly DelegateCommand _editNodeNameCommand;
        private readonly DelegateCommand _showManualComponentsCommand;
        private readonly DelegateCommand<DisplayApplicationCategoryNode> _openApplicationCategoryNodeSettingsDialogCommand;
        private readonly DelegateCommand _openPackageTypesSelectionDialogCommand;
        private readonly DelegateCommand _openBundleSelectionDialogCommand;
        private readonly DelegateCommand _openConsolidationSelectionDialogCommand;
        private readonly DelegateCommand _consolidationCheckBoxChangedCommand;
        private readonly DelegateCommand<DisplayImportTemplateNode> _openContainerNodeSettingsDialogCommand;
        /// <summary>
        /// Holds the top-level nodes as last parsed from XML. `RefreshXMLFromNodes` does not
        /// reassign it, but `ShowManualComponentButton` reads it.
        /// </summary>
        private List<ImportTemplateNode> _importTemplateNodeList;
        private readonly string _importPatternTreeStructureDefaultHeader = Resource.ImportPatternTree_HeaderText;
        /// <summary>
        /// Maps application category node type ids to display names. It is loaded once at
        /// construction and used to rename category nodes whose names lack their category name.
        /// </summary>
        private readonly Dictionary<Guid, string> _allAppCats;
        /// <summary>
        /// Passed through to the consolidation and application category dialogs and exposed to the
        /// view. It is set only by `Initialize`.
        /// </summary>
        private bool _isReportGroupsAvailable;
        private Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility _facility;

        /// <summary>
        /// ImportPatternUCViewModel constructor.
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="shellId"></param>
        public ImportPatternUCViewModel(IEventAggregator eventAggregator, Guid shellId)
        {
            // Only the edit-name command gets a CanExecute predicate. The other commands are
            // always enabled, and their handlers check the Can* flags or their own arguments
            // instead.
            _eventAggregator = eventAggregator;
            _shellId = shellId;

            _checkBoxChangedCommand = new DelegateCommand(CheckBoxChanged);
            _bundleCheckBoxChangedCommand = new DelegateCommand(BundleCheckBoxChanged);
            _selectedNodeChangedCommand = new DelegateCommand<DisplayImportTemplateNode>(SelectedNodeChanged);
            _moveSelectedNodeLeftCommand = new DelegateCommand(MoveSelectedNodeLeft);
            _moveSelectedNodeRightCommand = new DelegateCommand(MoveSelectedNodeRight);
            _moveSelectedNodeUpCommand = new DelegateCommand(MoveSelectedNodeUp);
            _moveSelectedNodeDownCommand = new DelegateCommand(MoveSelectedNodeDown);
            _editNodeNameCommand = new DelegateCommand(TurnOnNodeNameEditing, CanEditNodeName);
            _showManualComponentsCommand = new DelegateCommand(ShowManualComponentsDialog);
            _openApplicationCategoryNodeSettingsDialogCommand = new DelegateCommand<DisplayApplicationCategoryNode>(OpenAppCateNodeSettingsDialog);
            _openContainerNodeSettingsDialogCommand = new DelegateCommand<DisplayImportTemplateNode>(OpenContainerNodeSettingsDialog);
            _openPackageTypesSelectionDialogCommand = new DelegateCommand(OpenPackageTypesSelectionDialog);
            _openBundleSelectionDialogCommand = new DelegateCommand(OpenBundleSelectionDialog);
            _openConsolidationSelectionDialogCommand = new DelegateCommand(OpenConsolidationSelectionDialog);
            _consolidationCheckBoxChangedCommand = new DelegateCommand(ConsolidationCheckBoxChanged);
            // Categories are fetched once here, so categories added after construction are not
            // used when renaming nodes.
            _allAppCats = _mgmtSchemeManagerBC.GetAllApplicationCategories();
        }

        /// <summary>
        /// Import Pattern Name.
        /// </summary>
        public string ImportPatternName
        {
            get { return this._importPatternName; }
            set
            {
                // `Set` returns true only on an actual change, so the header is re-announced only
                // when the name really changes.
                if (Set(ref this._importPatternName, value, "ImportPatternName"))
                {
                    OnPropertyChanged(() => ImportPatternTreeStructureHeader);
                }
            }
        }

        /// <summary>
        /// Import Pattern Tree Structure Header.
        /// </summary>
        public string ImportPatternTreeStructureHeader
        {
            get
            {
                // With the flag on and a name of Main, the header is the resource text followed by
                // " - Main". With the flag off, the name is ignored.
                if (ShowImportPatternName)
                {
                    return _importPatternTreeStructureDefaultHeader + " - " + ImportPatternName;
                }
                else
                {
                    return _importPatternTreeStructureDefaultHeader;
                }
            }
        }

        /// <summary>
        /// Show Import Pattern Name.
        /// </summary>
        public bool ShowImportPatternName
        {
            get { return this._showImportPatternName; }
            set
            {
                if (Set(ref this._showImportPatternName, value, "ShowImportPatternName"))
                {
                    OnPropertyChanged(() => ImportPatternTreeStructureHeader);
                }
            }
        }

        /// <summary>
        /// XML property.
        /// </summary>
        public string XML
        {
            get { return this._xml; }
            set
            {
                // A null value always re-parses, even when the current XML is already null. Any
                // other value re-parses only when it differs by ordinal string equality, which
                // rebuilds the whole tree and clears the selection.
                if (this._xml != value || value == null)
                {
                    InitializeXmlRelatedVariables(value);
                }
            }
        }

        /// <summary>
        /// ManualSettingsXML property.
        /// </summary>
        public string ManualComponentSettingsXML
        {
            get { return this._manualComponentSettingsXML; }
            set { Set(ref this._manualComponentSettingsXML, value, "ManualComponentSettingsXML"); }
        }

        /// <summary>
        /// ListOfNodes property.
        /// </summary>
        public EntityCollection<DisplayImportTemplateNode> ListOfNodes
        {
            get
            {
                // Returns null until XML has been loaded for the first time. After that it returns
                // the root's children, not the root itself.
                return (_topContainerNode == null) ? null : _topContainerNode.Children;
            }
        }

        /// <summary>
        /// Selected Node property.
        /// </summary>
        public DisplayImportTemplateNode SelectedNode
        {
            get { return _selectedNode; }
            private set
            {
                // Reference comparison, so re-selecting the same display node raises nothing.
                if (_selectedNode != value)
                {
                    _selectedNode = value;
                    // Lets the bound edit-name button re-query `CanEditNodeName` for the new
                    // selection.
                    _editNodeNameCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged(() => SelectedNode);
                }
            }
        }

        /// <summary>
        /// LevelGroupsNode property.
        /// </summary>
        public ImportGroupNode LevelGroupsNode
        {
            get { return _levelGroupsNode; }
        }

        /// <summary>
        /// ReleaseGroupsNode property.
        /// </summary>
        public ImportGroupNode ReleaseGroupsNode
        {
            get { return _releaseGroupsNode; }
        }

        /// <summary>
        /// DeliveryGroupsNode property.
        /// </summary>
        public ImportGroupNode DeliveryGroupsNode
        {
            get { return _deliveryGroupsNode; }
        }

        /// <summary>
        /// ProductionGroupsNode property.
        /// </summary>
        public ImportGroupNode ProductionGroupsNode
        {
            get { return _productionGroupsNode; }
        }

        /// <summary>
        /// PackagesGroupNode property.
        /// </summary>
        public ImportGroupNode PackagesGroupNode
        {
            get { return _packagesGroupNode; }
        }

        /// <summary>
        /// BundlesGroupNode property.
        /// </summary>
        public ImportGroupNode BundlesGroupNode
        {
            get { return _bundlesGroupNode; }
        }

        /// <summary>
        /// OpenApplicationCategoryNodeSettingsDialogCommand property.
        /// </summary>
        public System.Windows.Input.ICommand OpenApplicationCategoryNodeSettingsDialogCommand
        {
            get { return _openApplicationCategoryNodeSettingsDialogCommand; }
        }

        /// <summary>
        /// OpenPackageTypesSelectionDialogCommand property.
        /// </summary>
        public System.Windows.Input.ICommand OpenPackageTypesSelectionDialogCommand
        {
            get { return _openPackageTypesSelectionDialogCommand; }
        }

        /// <summary>
        /// OpenBundleSelectionDialogCommand property.
        /// </summary>
        public System.Windows.Input.ICommand OpenBundleSelectionDialogCommand
        {
            get { return _openBundleSelectionDialogCommand; }
        }

        /// <summary>
        /// Check Box Changed Command property.
        /// </summary>
        public System.Windows.Input.ICommand CheckBoxChangedCommand
        {
            get { return _checkBoxChangedCommand; }
        }

        /// <summary>
        /// Bundle Check Box Changed Command.
        /// </summary>
        public System.Windows.Input.ICommand BundleCheckBoxChangedCommand
        {
            get { return _bundleCheckBoxChangedCommand; }
        }

        /// <summary>
        /// Edit Node Name command.
        /// </summary>
        public System.Windows.Input.ICommand EditNodeNameCommand
        {
            get { return _editNodeNameCommand; }
        }

        /// <summary>
        /// Selected Node Changed Command.
        /// </summary>
        public System.Windows.Input.ICommand SelectedNodeChangedCommand
        {
            get { return _selectedNodeChangedCommand; }
        }

        /// <summary>
        /// Move Selected Node Left Command.
        /// </summary>
        public System.Windows.Input.ICommand MoveSelectedNodeLeftCommand
        {
            get { return _moveSelectedNodeLeftCommand; }
        }

        /// <summary>
        /// Move Selected Node Right Command.
        /// </summary>
        public System.Windows.Input.ICommand MoveSelectedNodeRightCommand
        {
            get { return _moveSelectedNodeRightCommand; }
        }

        /// <summary>
        /// Move Selected Node Up Command.
        /// </summary>
        public System.Windows.Input.ICommand MoveSelectedNodeUpCommand
        {
            get { return _moveSelectedNodeUpCommand; }
        }

        /// <summary>
        /// Move Selected Node Down Command.
        /// </summary>
        public System.Windows.Input.ICommand MoveSelectedNodeDownCommand
        {
            get { return _moveSelectedNodeDownCommand; }
        }

        /// <summary>
        /// Show Manual Components Command.
        /// </summary>
        public System.Windows.Input.ICommand ShowManualComponentsCommand
        {
            get { return _showManualComponentsCommand; }
        }

        /// <summary>
        /// Consolidation Selection Dialog Command.
        /// </summary>
        public System.Windows.Input.ICommand OpenConsolidationSelectionDialogCommand
        {
            get { return _openConsolidationSelectionDialogCommand; }
        }

        /// <summary>
        /// Consolidation Check Box Changed Command.
        /// </summary>
        public System.Windows.Input.ICommand ConsolidationCheckBoxChangedCommand
        {
            get { return _consolidationCheckBoxChangedCommand; }
        }

        /// <summary>
        /// Open Container Node Settings Dialog Command.
        /// </summary>
        public System.Windows.Input.ICommand OpenContainerNodeSettingsDialogCommand
        {
            get { return _openContainerNodeSettingsDialogCommand; }
        }

        /// <summary>
        /// Can Add Node property.
        /// </summary>
        public bool CanAddNode
        {
            get { return _canAddNode; }
            private set { Set(ref this._canAddNode, value, "CanAddNode"); }
        }

        /// <summary>
        /// Can Remove Selected Node property.
        /// </summary>
        public bool CanRemoveSelectedNode
        {
            get { return _canRemoveSelectedNode; }
            private set { Set(ref this._canRemoveSelectedNode, value, "CanRemoveSelectedNode"); }
        }

        /// <summary>
        /// Can Move Selected Node Left property.
        /// </summary>
        public bool CanMoveSelectedNodeLeft
        {
            get { return _canMoveSelectedNodeLeft; }
            private set { Set(ref this._canMoveSelectedNodeLeft, value, "CanMoveSelectedNodeLeft"); }
        }

        /// <summary>
        /// Can Move Selected Node Right property.
        /// </summary>
        public bool CanMoveSelectedNodeRight
        {
            get { return _canMoveSelectedNodeRight; }
            private set { Set(ref this._canMoveSelectedNodeRight, value, "CanMoveSelectedNodeRight"); }
        }

        /// <summary>
        /// Can Move Selected Node Up property.
        /// </summary>
        public bool CanMoveSelectedNodeUp
        {
            get { return _canMoveSelectedNodeUp; }
            private set { Set(ref this._canMoveSelectedNodeUp, value, "CanMoveSelectedNodeUp"); }
        }

        /// <summary>
        /// Can Move Selected Node Down property.
        /// </summary>
        public bool CanMoveSelectedNodeDown
        {
            get { return _canMoveSelectedNodeDown; }
            private set { Set(ref this._canMoveSelectedNodeDown, value, "CanMoveSelectedNodeDown"); }
        }

        /// <summary>
        /// Show Manual Component Button property.
        /// </summary>
        public Visibility ShowManualComponentButton
        {
            get
            {
                // The button appears only for a Structure whose `ModelSyncDateTime` and
                // `ModelSavedDateTime` are both set away from `DateTime.MinValue`, and whose
                // parsed nodes include an application category of a manual-component type.
                if ((_structure != null) && (_structure.ModelSyncDateTime != DateTime.MinValue) && (_structure.ModelSavedDateTime != DateTime.MinValue))
                {
                    IEnumerable<ApplicationCategoryNode> appCats = _mgmtSchemeManagerBC.GetSelectedApplicationCategories(_importTemplateNodeList);
                    if (appCats != null)
                    {
                        if (appCats.Any(appCat => MgmtSchemeManagerBC.IsManualComponent(appCat.NodeTypeId)))
                        {
                            return Visibility.Visible;
                        }
                    }
                }

                // Uses Hidden rather than Collapsed, so in WPF the button keeps its layout space
                // while invisible.
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// ConsolidationGroupNode property.
        /// </summary>
        public ImportGroupNode ConsolidationGroupNode
        {
            get { return _consolidationGroupNode; }
        }

        /// <summary>
        /// IsReportGroupsAvailable.
        /// </summary>
        public bool IsReportGroupsAvailable
        {
            get { return _isReportGroupsAvailable; }
        }

        #region Public Methods

        /// <summary>
        /// The method to initialize parameters for the ImportPatternUC.
        /// </summary>
        /// <param name="obj"></param>        
        public void Initialize(object obj, bool isReportGroupsAvailable, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility)
        {
            // Both values are stored before the XML is loaded, because the dialogs that read them
            // may open at any time after initialization.
            _isReportGroupsAvailable = isReportGroupsAvailable;
            _facility = facility;

            // Three cases are handled: a Structure, an MgmtScheme, or null. Any other object
            // leaves the XML and name untouched, and only the button states are recomputed.
            _structure = obj as Structure;
            if (_structure != null)
            {
                // An empty value on the Structure keeps whatever manual component settings this
                // view model already held.
                if (!string.IsNullOrEmpty(_structure.ManualComponentSettingsXML))
                {
                    ManualComponentSettingsXML = _structure.ManualComponentSettingsXML;
                }
                var xmlRet = null as string;
                if (_structure.ModelImportPatternXML != null)
                {
                    xmlRet = _structure.ModelImportPatternXML;
                }
                // With no stored pattern, the structure's base pattern is looked up by name for
                // the facility of the project. That project is reached through the cached order
                // transaction. If no base pattern is found, `xmlRet` stays null or whitespace and
                // is loaded as-is.
                if (string.IsNullOrWhiteSpace(xmlRet))
                {
                    OrderTransaction orderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(_structure.TransactionsId);
                    Project project = _projectManagerBC.Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);
                    var basePattern = _mgmtSchemeManagerBC.GetStructureBasePattern(_structure.ModelImportPatternBasedOnName, project.FacilityId);
                    if (basePattern != null)
                    {
                        xmlRet = basePattern.XML;
                    }
                }
                // Assigning through `XML` rather than the field triggers parsing and rebuilding of
                // the display tree. A Structure never sets `ImportPatternName`.
                XML = xmlRet;
            }
            else if (obj is MgmtScheme)
            {
                MgmtScheme mgmtScheme = obj as MgmtScheme;
                XML = mgmtScheme.XML;
                ImportPatternName = mgmtScheme.Name;
            }
            else if (obj == null)
            {
                XML = string.Empty;
                ImportPatternName = string.Empty;
            }

            // Runs after the XML assignment because the flags depend on the freshly rebuilt tree
            // and the cleared selection.
            SetNodeButtons();
        }

        /// <summary>
        /// The method to cleanup.
        /// </summary>
        public void Cleanup()
        {
            // Detaches the rename handler from every display node, so stale nodes no longer
            // trigger XML refreshes on this instance.
            if (_topContainerNode != null)
            {
                RemoveNodePropertyChangedHandlers(_topContainerNode.Children);
            }
        }

        /// <summary>
        /// Method to add a node to the current container.
        /// </summary>
        /// <param name="node"></param>
        public void AddNodeToCurrentContainer(ImportTemplateNode node)
        {
            if (_topContainerNode == null)
            {
                // The check on `_topContainerNode` comes first, so calling this before any XML
                // load fails loudly instead of returning silently.
                throw new InvalidOperationException("Initialize must be called or the XML property must be set before calling this method.");
            }

            if (node == null || !CanAddNode)
            {
                return;
            }

            // A blank name is replaced with the node's full type name, which
            // `GenerateUniqueNodeName` then makes unique among its future siblings.
            if (string.IsNullOrWhiteSpace(node.Name))
            {
                node.Name = node.GetType().ToString();
            }

            DisplayImportTemplateNode nodeAdded = null;
            DisplayImportTemplateNode parentOfAddedNode = null;

            // With nothing selected, the node becomes a root child. A selected container receives
            // it as a child. A selected application category gets it as a sibling inside its own
            // parent. Any other selection adds nothing.
            if (SelectedNode == null)
            {
                node.Name = GenerateUniqueNodeName(node.Name, _topContainerNode.Children);
                nodeAdded = _topContainerNode.AddChildNode(node);
                parentOfAddedNode = _topContainerNode;
            }
            else if (SelectedNode is DisplayContainerNode)
            {
                node.Name = GenerateUniqueNodeName(node.Name, SelectedNode.Children);
                nodeAdded = SelectedNode.AddChildNode(node);
                parentOfAddedNode = SelectedNode as DisplayContainerNode;
            }
            else if (SelectedNode is DisplayApplicationCategoryNode)
            {
                node.Name = GenerateUniqueNodeName(node.Name, SelectedNode.Parent.Children);
                nodeAdded = SelectedNode.AddSiblingNode(node);
                parentOfAddedNode = SelectedNode.Parent;
            }

            if (nodeAdded != null)
            {
                if (parentOfAddedNode != null)
                {
                    // Reassigning `IsTicked` to itself forces the parent to re-evaluate its check
                    // state now that it has one more child.
                    parentOfAddedNode.IsTicked = parentOfAddedNode.IsTicked;
                }
                // Subscribing here means later renames of the new node re-serialize the XML, like
                // nodes loaded from XML.
                nodeAdded.PropertyChanged += ImportTemplateNode_PropertyChanged;
                UpdateUIAfterNodeStructureChanged(nodeAdded);
            }
        }

        /// <summary>
        /// Method to remove a node from its containing container based on SelectedNode.
        /// </summary>
        public void RemoveSelectedNode()
        {
            // Removal reuses the move guard, so a node without a parent is never removed even when
            // `CanRemoveSelectedNode` is true.
            if (IsAbleToMove(CanRemoveSelectedNode))
            {
                int indexOfRemovedNode = SelectedNode.Parent.Children.IndexOf(SelectedNode);

                // Picks the node to select afterwards. With children [A, B, C], removing C (index
                // 2) selects B at index 1, and removing A (index 0) selects B, which shifts into
                // index 0. Removing an only child gives −1, so the parent is selected instead.
                if (indexOfRemovedNode == (SelectedNode.Parent.Children.Count - 1))
                {
                    indexOfRemovedNode--;
                }

                if (SelectedNode.Parent.RemoveChildNode(SelectedNode))
                {
                    UpdateUIAfterNodeStructureChanged(indexOfRemovedNode < 0 ? SelectedNode.Parent : SelectedNode.Parent.Children[indexOfRemovedNode]);
                }
            }
        }

        /// <summary>
        /// Method to clear the selected node.
        /// </summary>
        public void ClearSelectedNode()
        {
            SelectedNode = null;
        }

        /// <summary>
        /// Returns true if the Selected Node is in edit mode.
        /// </summary>
        /// <returns></returns>
        public bool IsEditingNodeName()
        {
            // False when nothing is selected, so callers can test this without a null check.
            return (SelectedNode != null && SelectedNode.IsEditingName);
        }

        /// <summary>
        /// Turns on the Selected Node for editing.
        /// </summary>
        public void TurnOnNodeNameEditing()
        {
            // Repeats the command's CanExecute check because this method is public and can be
            // called without going through the command.
            if (CanEditNodeName())
            {
                SelectedNode.IsEditingName = true;
            }
        }

        /// <summary>
        /// Turns off the Selected Node for editing.
        /// </summary>
        public void TurnOffNodeNameEditing()
        {
            if (SelectedNode != null)
            {
                SelectedNode.IsEditingName = false;
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// The method to check if node has level in parents.
        /// </summary>
        /// <param name="selectedNode"></param>
        /// <returns></returns>
        public static bool HasLevelInParents(DisplayImportTemplateNode selectedNode)
        {
            // Recurses up through `Parent` links until one is null. The node itself is tested
            // first, so a Level node returns true even when none of its ancestors is a Level.
            if (selectedNode == null)
            {
                return false;
            }

            if (selectedNode.ImportTemplateNode.NodeTypeId == SystemSelectionListItemIds.Level)
            {
                return true;
            }
            else
            {
                if (HasLevelInParents(selectedNode.Parent))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Private Methods

        private void ShowManualComponentsDialog()
        {
            SelectManualComponentDialog manualComponentDialog = new SelectManualComponentDialog();
            // The settings are round-tripped through XML: parsed into a list for the dialog and,
            // on OK, serialized back into the field.
            var newList = MgmtSchemeManagerBC.GetManualComponentSettingNodesFromString(_manualComponentSettingsXML);
            manualComponentDialog.ViewModel = new SelectManualComponentViewModel(newList);
            manualComponentDialog.Owner = WindowHelper.GetActiveWindow();
            if (manualComponentDialog.ShowDialog().GetValueOrDefault())
            {
                // Assigned to the field rather than the property, so no change notification is
                // raised for `ManualComponentSettingsXML` here. `UpdateStructureImportXML` then
                // copies it onto the Structure.
                _manualComponentSettingsXML = MgmtSchemeManagerBC.GetStringFromManualComponentSettingNodes(manualComponentDialog.ViewModel.ManualComponentSettingsList);
                UpdateStructureImportXML();
            }
        }

        private void OpenPackageTypesSelectionDialog()
        {
            PackageTypeSelectionWindow packageTypeSelectionWindow = new PackageTypeSelectionWindow();
            // The window receives the same group node instance that `RefreshXMLFromNodes`
            // serializes, so only changes made on that object reach the XML when the dialog
            // returns true.
            packageTypeSelectionWindow.ViewModel = new PackageTypeSelectionWindowViewModel(_packagesGroupNode);
            packageTypeSelectionWindow.Owner = WindowHelper.GetActiveWindow();

            if (packageTypeSelectionWindow.ShowDialog().GetValueOrDefault())
            {
                RefreshXMLFromNodes();
                OnPropertyChanged(() => PackagesGroupNode);
            }
        }

        private void OpenBundleSelectionDialog()
        {
            BundleSelectionWindow bundleSelectionWindow = new BundleSelectionWindow();
            // As with packages, the bundle window works on the live `_bundlesGroupNode`, and the
            // XML is re-serialized only when `ShowDialog` returns true.
            bundleSelectionWindow.ViewModel = new BundleSelectionWindowViewModel(_bundlesGroupNode);
            bundleSelectionWindow.Owner = WindowHelper.GetActiveWindow();

            if (bundleSelectionWindow.ShowDialog().GetValueOrDefault())
            {
                RefreshXMLFromNodes();
                OnPropertyChanged(() => BundlesGroupNode);
            }
        }

        private void OpenConsolidationSelectionDialog()
        {
            ConsolidationSelectionWindowView consolidationSelectionWindow = new ConsolidationSelectionWindowView();
            // `GetTemplateFromDisplayNodes` also rebuilds every model node's child list from the
            // display tree, so the dialog sees the current structure rather than the last parsed
            // one.
            consolidationSelectionWindow.ViewModel = new ConsolidationSelectionWindowViewModel(_consolidationGroupNode, GetTemplateFromDisplayNodes(_topContainerNode.Children), _isReportGroupsAvailable, _facility);
            consolidationSelectionWindow.Owner = WindowHelper.GetActiveWindow();

            if (consolidationSelectionWindow.ShowDialog().GetValueOrDefault())
            {
                RefreshXMLFromNodes();
                OnPropertyChanged(() => ConsolidationGroupNode);
            }
        }

        private void OpenContainerNodeSettingsDialog(DisplayImportTemplateNode node)
        {
            // Only container nodes whose model implements `IConsolidationNode` open a dialog. Any
            // other node does nothing.
            IConsolidationNode consolidationNode = node.ImportTemplateNode as IConsolidationNode;

            if (consolidationNode == null)
            {
                return;
            }

            ConsolidationSelectionWindowView consolidationSelectionWindow = new ConsolidationSelectionWindowView();
            // The dialog gets the node's own model children, not the whole tree as in
            // `OpenConsolidationSelectionDialog`.
            consolidationSelectionWindow.ViewModel = new ConsolidationSelectionWindowViewModel(consolidationNode, node.ImportTemplateNode.ChildImportTemplateNodes, _isReportGroupsAvailable, _facility);
            consolidationSelectionWindow.Owner = WindowHelper.GetActiveWindow();

            if (consolidationSelectionWindow.ShowDialog().GetValueOrDefault())
            {
                RefreshXMLFromNodes();
                OnPropertyChanged(() => ConsolidationGroupNode);
            }
        }

        private void OpenAppCateNodeSettingsDialog(DisplayApplicationCategoryNode node)
        {
            // A null node returns immediately.
            if(node == null)
            {
                return;
            }

            // It would be nice if we didn't have to do something like this, but our code isn't set up to handle the interactions quite like that.
            WallMemberSettingsNode wallMemberSettingsNode = node.ImportTemplateNode as WallMemberSettingsNode;
            if (wallMemberSettingsNode != null)
            {
                // Runs before the snapshot below, so the snapshot and any later revert contain the
                // refreshed header categories.
                WallMemberSettingsNode.GetHeaderCategoryCollection(wallMemberSettingsNode);
            }

            // Get the MatCatFilter from the DB for the ApplicationCategory AppCatNode gui window. 
            var oAppCatNode = node.ImportTemplateNode as ApplicationCategoryNode;
            if(oAppCatNode != null)
            {
                if (oAppCatNode.AllowFilterByMaterialCategory)
                {
                    // Material category filters are loaded only for categories with filtering
                    // enabled. This happens before the snapshot, so a cancel also restores these
                    // loaded filters.
                    MgmtSchemeManagerBC.GetMaterialCategoryFilters(oAppCatNode);
                }
            }

            // A single-node XML snapshot taken before the dialog opens; on cancel, it is parsed
            // back and its first node restores the original state.
            var xmlBefore = MgmtSchemeManagerBC.GetStringFromImportPatternNodes(new List<ImportTemplateNode>() { node.ImportTemplateNode });

            ApplicationCategoryNodeSettingsWindow applicationCategoryNodeSettingsWindow = new ApplicationCategoryNodeSettingsWindow();
            applicationCategoryNodeSettingsWindow.ViewModel = new ApplicationCategoryNodeSettingsViewModel(node, _isReportGroupsAvailable);
            applicationCategoryNodeSettingsWindow.Owner = WindowHelper.GetActiveWindow();
            applicationCategoryNodeSettingsWindow.ShowDialog();

            // Saving is read from the dialog's view model rather than the `ShowDialog` result, so
            // closing the window by any path other than saving counts as cancel.
            if (applicationCategoryNodeSettingsWindow.ViewModel.IsSaving)
            {
                RefreshXMLFromNodes();
            }
            else
            {
                // The user didn't say save yet. Instead, they canceled out. As such, we want to not leave things in a last saved/canceled out state in spite of the window being canceled out.
                // If the user hasn't made changes, the xml will be the same as what they started with, so this won't make a difference.
                node.ResetImportTemplateNode(MgmtSchemeManagerBC.GetImportPatternNodesFromString(xmlBefore).First());
            }
        }

        private void InitializeXmlRelatedVariables(string xml)
        {
            // Stored directly because this method is the setter's work. Going through `XML` here
            // would recurse.
            _xml = xml;
            _importTemplateNodeList = MgmtSchemeManagerBC.GetImportPatternNodesFromString(_xml);
            _levelGroupsNode = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupLevels, _importTemplateNodeList);
            _releaseGroupsNode = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupRelease, _importTemplateNodeList);
            _deliveryGroupsNode = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupDelivery, _importTemplateNodeList);
            _productionGroupsNode = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupProduction, _importTemplateNodeList);
            _packagesGroupNode = MgmtSchemeManagerBC.GetPackageGroupNode(MgmtSchemeManagerBC.NodeTypeId_Packages, _importTemplateNodeList);
            _bundlesGroupNode = MgmtSchemeManagerBC.GetBundleGroupNode(MgmtSchemeManagerBC.NodeTypeId_Bundles, _importTemplateNodeList);
            // Each group node is extracted by its node type id from the parsed list.
            // `RefreshXMLFromNodes` later writes them back in this same order: levels, release,
            // delivery, production, packages, bundles, consolidation.
            _consolidationGroupNode = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_Consolidation, _importTemplateNodeList);

            // A fresh model root is created to hold the parsed top-level nodes. It is never
            // serialized itself; only its children are.
            ContainerNode topContainerNode = new ContainerNode();
            topContainerNode.ChildImportTemplateNodes.AddRange(_importTemplateNodeList);
            
            // Old handlers are removed before the root is replaced. Otherwise nodes of the
            // discarded tree would keep calling `RefreshXMLFromNodes` when renamed.
            if (_topContainerNode != null)
            {
                RemoveNodePropertyChangedHandlers(_topContainerNode.Children);
            }

            _topContainerNode = new DisplayContainerNode(topContainerNode);
            // The previous selection belonged to the discarded tree, so it is cleared before any
            // button state is computed.
            SelectedNode = null;
            // Runs before the handlers are attached, so renaming category nodes during load does
            // not trigger an XML refresh for each rename.
            UpdateAppCatNames(_topContainerNode);
            AddNodePropertyChangedHandlers(_topContainerNode.Children);

            // Announces every property that was rebuilt. The Can* flags are not recomputed here,
            // so code that sets `XML` directly must call `SetNodeButtons` itself, as `Initialize`
            // does.
            OnPropertyChanged(() => XML);
            OnPropertyChanged(() => ListOfNodes);
            OnPropertyChanged(() => LevelGroupsNode);
            OnPropertyChanged(() => ReleaseGroupsNode);
            OnPropertyChanged(() => DeliveryGroupsNode);
            OnPropertyChanged(() => ProductionGroupsNode);
            OnPropertyChanged(() => PackagesGroupNode);
            OnPropertyChanged(() => BundlesGroupNode);
            OnPropertyChanged(() => ConsolidationGroupNode);
        }

        private void UpdateUIAfterNodeStructureChanged(DisplayImportTemplateNode nodeToSelect)
        {
            // Ordered so the tree and checkboxes settle before the XML is serialized. The new
            // selection is applied afterwards, and the button flags are computed last because they
            // read `SelectedNode`.
            OnPropertyChanged(() => ListOfNodes);
            RefreshContainerCheckboxes(_topContainerNode);
            RefreshXMLFromNodes();

            if (nodeToSelect != null)
            {
                // Marks the node selected in the display tree as well as in `SelectedNode`,
                // keeping the view's highlight and the view model in step.
                nodeToSelect.IsSelectedNode = true;
                SelectedNode = nodeToSelect;
            }

            SetNodeButtons();
        }

        // Refreshes containers' IsTicked property from bottom up to update intermediate check condition
        private void RefreshContainerCheckboxes(DisplayImportTemplateNode container)
        {
            if (container == null)
            {
                return;
            }

            // Walks depth first: each child is re-ticked, then its own subtree is visited.
            foreach (var child in container.Children)
            {
                child.IsTicked = child.IsTicked; // Force set in case the value wasn't changed before

                if (child.Children.Any())
                {
                    RefreshContainerCheckboxes(child);
                }
            }
        }

        private void RefreshXMLFromNodes()
        {
            // Besides collecting the tree nodes, this rebuilds every model node's child list from
            // the display tree, so moves and removals reach the serialized output.
            List<ImportTemplateNode> outputNodeList = GetTemplateFromDisplayNodes(_topContainerNode.Children);
            outputNodeList.Add(_levelGroupsNode);
            outputNodeList.Add(_releaseGroupsNode);
            outputNodeList.Add(_deliveryGroupsNode);
            outputNodeList.Add(_productionGroupsNode);
            outputNodeList.Add(_packagesGroupNode);
            outputNodeList.Add(_bundlesGroupNode);
            outputNodeList.Add(_consolidationGroupNode);

            // It would be nice if we didn't have to do something like this, but our code isn't set up to handle the interactions quite like that.
            foreach (var wallMemberSettingsNode in outputNodeList.OfType<WallMemberSettingsNode>())
            {
                // Refreshes each wall member settings node among the top-level entries before
                // serialization. Nested nodes are not visited by `OfType`.
                WallMemberSettingsNode.GetHeaderCategoryCollection(wallMemberSettingsNode);
            }

            // Get the MatCatFilter from the DB for the ApplicationCategory AppCatNode(s) that have it turned on.
            foreach (var node in outputNodeList.OfType<ApplicationCategoryNode>())
            {
                if (node.AllowFilterByMaterialCategory)
                {
                    MgmtSchemeManagerBC.GetMaterialCategoryFilters(node);
                }
            }

            // Written to the field, not the `XML` setter, which would re-parse and rebuild the
            // tree and lose the selection. The change notification is raised by hand instead.
            _xml = MgmtSchemeManagerBC.GetStringFromImportPatternNodes(outputNodeList);
            OnPropertyChanged(() => XML);

            UpdateStructureImportXML();
        }

        private void UpdateStructureImportXML()
        {
            // Only a Structure opened in a shell is written back. Editing an MgmtScheme, or with a
            // null input, the new XML stays in `_xml` only.
            if (_shellId != Guid.Empty && _structure != null)
            {
                _structure.ModelImportPatternXML = _xml;
                _structure.ManualComponentSettingsXML = _manualComponentSettingsXML;

                // Re-announced because the button's visibility depends on the Structure's state
                // and the selected categories.
                OnPropertyChanged(() => ShowManualComponentButton);

                // Published with this view model as sender, so listeners for the same shell can
                // tell where the change came from.
                _eventAggregator.GetEvent<DataChangedEvent>()
                .Publish(new DataChangedEventArgs(this, _structure, _shellId));
            }
        }

        /// <summary>
        /// Produces model nodes mirroring the display tree, and mutates them on the way: each
        /// node's child list is cleared and refilled from its display children. For example, a
        /// display node with no children ends up with an empty model child list.
        /// </summary>
        private List<ImportTemplateNode> GetTemplateFromDisplayNodes(EntityCollection<DisplayImportTemplateNode> listOfDisplayNodes)
        {
            List<ImportTemplateNode> listOfNodes = new List<ImportTemplateNode>();

            foreach (var displayNode in listOfDisplayNodes)
            {
                var node = displayNode.ImportTemplateNode;
                listOfNodes.Add(node);

                node.ChildImportTemplateNodes.Clear();
                if (displayNode.Children.Any())
                {
                    node.ChildImportTemplateNodes.AddRange(GetTemplateFromDisplayNodes(displayNode.Children));
                }
            }

            return listOfNodes;
        }

        private string GenerateUniqueNodeName(string defaultName, EntityCollection<DisplayImportTemplateNode> nodesToCheck)
        {
            // Comparison is case-insensitive. With siblings "Wall" and "wall 1", a default of
            // "WALL" becomes "WALL 2". A whitespace-only default trims to empty, so it becomes "
            // 1", or " 2" and so on if that is taken.
            defaultName = defaultName.Trim();
            
            if (string.IsNullOrWhiteSpace(defaultName) || nodesToCheck.Any(ip => ip.Name.Equals(defaultName, StringComparison.InvariantCultureIgnoreCase)))
            {
                int i = 1;
                string nameToCheck;

                do
                {
                    // The counter starts at 1 and grows by one until no sibling has the generated
                    // name.
                    nameToCheck = string.Format("{0} {1}", defaultName, i++);
                }
                while (nodesToCheck.Any(ip => ip.Name.Equals(nameToCheck, StringComparison.InvariantCultureIgnoreCase)));

                return nameToCheck;
            }
            else
            {
                return defaultName;
            }
        }

        private void AddNodePropertyChangedHandlers(EntityCollection<DisplayImportTemplateNode> children)
        {
            foreach (var child in children)
            {
                // The same handler is attached to every node at every depth, so a rename anywhere
                // in the tree re-serializes the XML.
                child.PropertyChanged += ImportTemplateNode_PropertyChanged;

                if (child.Children.Any())
                {
                    AddNodePropertyChangedHandlers(child.Children);
                }
            }
        }

        private bool CanEditNodeName()
        {
            // Requires a selection whose `CanEditName` is true. The value is re-queried only when
            // `SelectedNode` changes, so a change to `CanEditName` alone does not refresh the
            // command.
            return (SelectedNode != null && SelectedNode.CanEditName);
        }

        private void RemoveNodePropertyChangedHandlers(EntityCollection<DisplayImportTemplateNode> children)
        {
            foreach (var child in children)
            {
                // Mirrors `AddNodePropertyChangedHandlers` depth for depth, so every handler
                // attached there is removed here.
                child.PropertyChanged -= ImportTemplateNode_PropertyChanged;

                if (child.Children.Any())
                {
                    RemoveNodePropertyChangedHandlers(child.Children);
                }
            }
        }

        private void ImportTemplateNode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only name changes trigger a refresh. Other property changes are persisted by the
            // commands and dialogs that cause them.
            if (e.PropertyName == "Name")
            {
                RefreshXMLFromNodes();
            }
        }

        private bool FindAddNodeStatus()
        {
            if (SelectedNode == null)
            {
                // With no selection, adding is allowed only while the tree is empty. Otherwise the
                // user must pick a container or a sibling first.
                return !ListOfNodes.Any();
            }
            else if (SelectedNode is DisplayContainerNode)
            {
                return SelectedNode.CanHaveChildren;
            }
            else if (SelectedNode is DisplayApplicationCategoryNode && SelectedNode.Parent != null)
            {
                // An application category gets a sibling through its parent, so a category without
                // a parent cannot receive one.
                return true;
            }

            return false;
        }

        private bool FindRemoveSelectedNodeStatus()
        {
            // A container can be removed only when empty, so removing it never discards a subtree.
            // Any application category can be removed, and any other node type or no selection
            // cannot.
            if (SelectedNode is DisplayContainerNode)
            {
                return !(SelectedNode.Children.Any());
            }
            else if (SelectedNode is DisplayApplicationCategoryNode)
            {
                return true;
            }

            return false;
        }

        private void SetNodeButtons()
        {
            // Recomputed together after every selection or structure change, because each flag
            // depends on both.
            CanAddNode = FindAddNodeStatus();
            CanRemoveSelectedNode = FindRemoveSelectedNodeStatus();
            SetCanMoveButtons();
        }

        private void SetCanMoveButtons()
        {
            if (SelectedNode == null)
            {
                CanMoveSelectedNodeLeft = false;
                CanMoveSelectedNodeRight = false;
                CanMoveSelectedNodeUp = false;
                CanMoveSelectedNodeDown = false;
                return;
            }

            DisplayContainerNode nextParent = null;
            DisplayContainerNode parentContainer = SelectedNode.Parent as DisplayContainerNode;
            if (parentContainer != null)
            {
                nextParent = parentContainer.Parent as DisplayContainerNode;
            }

            // Moving left lifts the node into its grandparent, so it needs a grandparent container
            // that can hold children.
            CanMoveSelectedNodeLeft = (nextParent != null && nextParent.CanHaveChildren);

            DisplayImportTemplateNode previousSibling = null;
            if (parentContainer != null)
            {
                previousSibling = SelectedNode.FindPreviousSiblingNode();
            }
            // Moving right nests the node into its previous sibling, so that sibling must be a
            // container that can hold children.
            CanMoveSelectedNodeRight = (previousSibling != null && previousSibling is DisplayContainerNode && previousSibling.CanHaveChildren);

            if (CanMoveSelectedNodeRight)
            {
                // A subtree holding a manual component or bill of materials may not be nested
                // under a previous sibling that is, or lies beneath, a Level node.
                if (ContainsManualComponent(SelectedNode) || ContainsBillOfMaterials(SelectedNode))
                {
                    if (HasLevelInParents(previousSibling))
                    {
                        CanMoveSelectedNodeRight = false;
                    }
                }
            }

            // The index is −1 when there is no parent container, which disables both up and down.
            // The `&&` then skips reading `parentContainer.Children`. With three siblings, index 0
            // allows only down and index 2 allows only up.
            int indexOfNode = (parentContainer == null ? -1 : parentContainer.Children.IndexOf(SelectedNode));

            CanMoveSelectedNodeUp = (indexOfNode > 0);
            CanMoveSelectedNodeDown = (indexOfNode >= 0 && indexOfNode < (parentContainer.Children.Count - 1));
        }

        private void CheckBoxChanged()
        {
            RefreshXMLFromNodes();
            // The checkbox is bound into the packages group node, so serializing it and
            // re-announcing it is all that is needed.
            OnPropertyChanged(() => PackagesGroupNode);
        }

        private void BundleCheckBoxChanged()
        {
            RefreshXMLFromNodes();
            OnPropertyChanged(() => BundlesGroupNode);
        }

        private void ConsolidationCheckBoxChanged()
        {
            RefreshXMLFromNodes();
            OnPropertyChanged(() => ConsolidationGroupNode);
        }

        private void SelectedNodeChanged(DisplayImportTemplateNode parameter)
        {
            // The view reports the new selection through this command, and the button states
            // follow it immediately.
            SelectedNode = parameter;
            SetNodeButtons();
        }

        /// <summary>
        /// Searches the node and its whole subtree depth first and stops at the first
        /// manual-component type. A null node counts as containing none.
        /// </summary>
        private bool ContainsManualComponent(DisplayImportTemplateNode selectedNode)
        {
            if (selectedNode == null)
            {
                return false;
            }

            if (MgmtSchemeManagerBC.IsManualComponent(selectedNode.ImportTemplateNode.NodeTypeId))
            {
                return true;
            }

            foreach (DisplayImportTemplateNode displayIpNode in selectedNode.Children)
            {
                if (ContainsManualComponent(displayIpNode))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same depth-first search as `ContainsManualComponent`, but for bill-of-materials node
        /// types.
        /// </summary>
        private bool ContainsBillOfMaterials(DisplayImportTemplateNode selectedNode)
        {
            if (selectedNode == null)
            {
                return false;
            }

            if (MgmtSchemeManagerBC.IsBillOfMaterials(selectedNode.ImportTemplateNode.NodeTypeId))
            {
                return true;
            }

            foreach (DisplayImportTemplateNode displayIpNode in selectedNode.Children)
            {
                if (ContainsBillOfMaterials(displayIpNode))
                {
                    return true;
                }
            }

            return false;
        }

        #region Manipulate Node

        private bool IsAbleToMove(bool canMove)
        {
            // The flag must be set, a node selected, and that node must have a parent, because
            // every move and removal is carried out by the parent.
            return (canMove && SelectedNode != null && SelectedNode.Parent != null);
        }

        private void MoveSelectedNodeLeft()
        {
            if (IsAbleToMove(CanMoveSelectedNodeLeft))
            {
                // The parent performs the move and reports success. Only then is the UI refreshed,
                // keeping the same node selected in its new place.
                if (SelectedNode.Parent.MoveChildNodeToParent(SelectedNode))
                {
                    UpdateUIAfterNodeStructureChanged(SelectedNode);
                }
            }
        }

        private void MoveSelectedNodeRight()
        {
            if (IsAbleToMove(CanMoveSelectedNodeRight))
            {
                // Nests the node as a child of its previous sibling. `SetCanMoveButtons` has
                // already checked the container and Level rules.
                if (SelectedNode.Parent.MoveChildNodeToPreviousSibling(SelectedNode))
                {
                    UpdateUIAfterNodeStructureChanged(SelectedNode);
                }
            }
        }

        private void MoveSelectedNodeUp()
        {
            if (IsAbleToMove(CanMoveSelectedNodeUp))
            {
                // `true` moves the node one place toward the start of its parent's children, and
                // `false` one place toward the end.
                if (SelectedNode.Parent.MoveChildNodeUpOrDown(SelectedNode, true))
                {
                    UpdateUIAfterNodeStructureChanged(SelectedNode);
                }
            }
        }

        private void MoveSelectedNodeDown()
        {
            if (IsAbleToMove(CanMoveSelectedNodeDown))
            {
                if (SelectedNode.Parent.MoveChildNodeUpOrDown(SelectedNode, false))
                {
                    UpdateUIAfterNodeStructureChanged(SelectedNode);
                }
            }
        }

        #endregion


        #region AppCat Node updates

        private void UpdateAppCatNames(DisplayContainerNode rootNodeList)
        {
            // Starts at the root's children. The invisible root itself is never renamed.
            if (rootNodeList.Children != null)
            {
                foreach (DisplayImportTemplateNode childNode in rootNodeList.Children)
                {
                    UpdateAppCatChildNodeName(childNode);
                }
            }
        }

        private void UpdateAppCatChildNodeName(DisplayImportTemplateNode node)
        {
            // Children are handled before their parent, so every subtree is renamed bottom up.
            if (node.Children != null)
            {
                foreach (DisplayImportTemplateNode childNode in node.Children)
                {
                    UpdateAppCatChildNodeName(childNode);
                }
            }

            if (_allAppCats.ContainsKey(node.ImportTemplateNode.NodeTypeId))
            {
                // A node keeps its name if it already contains its category name. The test uses a
                // culture-sensitive, case-sensitive `IndexOf`. For a category named Walls, "Walls
                // North" stays, while "North" becomes "Walls", or "Walls 1" when a sibling already
                // has that name.
                if (node.Name.IndexOf(_allAppCats[node.ImportTemplateNode.NodeTypeId]) < 0)
                {
                    var newAppCatName = GenerateUniqueNodeName(_allAppCats[node.ImportTemplateNode.NodeTypeId], node.Parent.Children);
                    // `CanEditName` is switched on for the assignment and restored afterwards, so
                    // locked nodes can still be renamed here. Both the display node and its model
                    // node get the new name.
                    var canEditName = node.CanEditName;
                    if (!canEditName)
                    {
                        node.CanEditName = true;
                    }
                    node.Name = newAppCatName;
                    node.ImportTemplateNode.Name = newAppCatName;
                    node.CanEditName = canEditName;
                }
            }
        }

        #endregion        
        
        #endregion
    }
}
