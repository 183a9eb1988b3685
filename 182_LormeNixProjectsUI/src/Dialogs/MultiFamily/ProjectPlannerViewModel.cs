/*
 * Backs the dialog that edits a tree of planner nodes (levels, phases and releases) for a
 * multi-family project, either while the project is being created or for an existing one.
 * Initialize must run first: it loads the tree, either seeds a new chain of nodes or applies
 * defaults and link statuses to existing releases, and reads facility, import-pattern and
 * numbering-system settings. The Add, Copy and Delete commands change the tree through the node
 * service. They record new subtrees in _addedNodes and confirmed deletions of saved nodes in
 * _deletedNodes. Ok validates the tree, removes the queued nodes from the database on a background
 * task, then passes the nodes to the job creation service and closes the dialog.
 */
namespace LormeNix.Projects.UI.Dialogs.MultiFamily;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using DevExpress.Mvvm;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.MultiFamily;

using Prism.Events;

public class ProjectPlannerViewModel : EmptyViewModel
{
    private readonly IApplicationSelectionListItemManagerBC _applicationSelectionListItemManagerBC;
    private readonly ICommonDialogService _dialogService;
    private readonly IEventAggregator _eventAggregator;
    private readonly LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.IFacilityManagerBC _facilityManagerBC;
    private readonly IMultiFamilyJobCreationService _multiFamilyJobCreationService;
    private readonly IMultiFamilyNodeService _multiFamilyNodeService;
    private readonly IMultiFamilyReferenceService _multiFamilyReferenceService;
    private readonly LormeNix.Administration.BusinessManagers.Integration.IMgmtSchemeManagerBC _mgmtSchemeManagerBC;
    private readonly IMultiFamilyLevelManagerBC _multiFamilyLevelManagerBC;
    private readonly IMultiFamilyPhaseManagerBC _multiFamilyPhaseManagerBC;
    private readonly LormeNix.Administration.BusinessManagers.SystemConfiguration.INumberingSystemManagerBC _numberingSystemManagerBC;
    private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
    private readonly IStructureManagerBC _structureManagerBC;
    private readonly IProjectsDialogService _projectsDialogService;
    private readonly DelegateCommand<ProjectPlannerNode> _addCommand;
    private readonly DelegateCommand _cancelCommand;
    private readonly DelegateCommand<ProjectPlannerNode> _copyCommand;
    private readonly DelegateCommand<ProjectPlannerNode> _deleteCommand;
    private readonly AsyncCommand _okCommand;
    private readonly DelegateCommand _showProjectDefaultsCommand;

    /// <summary>
    /// Root nodes bound by the view. The recursive checks and searches reach deeper nodes through
    /// each node's Children.
    /// </summary>
    private readonly EnhancedObservableCollection<ProjectPlannerNode> _nodes = new ();
    /// <summary>
    /// Saved nodes the user confirmed for deletion. The database is only touched for these in Ok,
    /// so cancelling leaves stored data as it was.
    /// </summary>
    private readonly HashSet<ProjectPlannerNode> _deletedNodes = new ();
    /// <summary>
    /// Filled only when editing an existing project. It holds the topmost node of each newly added
    /// or copied subtree, because HasParentBeenAdded skips any node whose ancestor is already
    /// recorded. CreateMultiFamilyProject appends these to the root nodes.
    /// </summary>
    private readonly HashSet<ProjectPlannerNode> _addedNodes = new ();

    private Project _project;
    private List<ApplicationSelectionListItem> _structureCategories;
    private List<LormeNix.Administration.BusinessEntities.Integration.MgmtScheme> _availableImportPatternsWithBlank;
    private bool _isCreatingProject;
    private ProjectPlannerNode _selectedNode;
    private LormeNix.Administration.BusinessEntities.SystemConfiguration.NumberingSystem _structureNumberingSystem;
    private bool _isStructureCategoryRequired;
    private Guid _shellId;
    private bool _deliveryDefinitionSet;
    private bool _productionDefinitionSet;
    private bool _showLinkStatusColumn;

    public ProjectPlannerViewModel(
        ICommonDialogService dialogService,
        IEventAggregator eventAggregator,
        LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.IFacilityManagerBC facilityManagerBC,
        IMultiFamilyJobCreationService multiFamilyJobCreationService,
        IMultiFamilyNodeService multiFamilyNodeService,
        IMultiFamilyReferenceService multiFamilyReferenceService,
        LormeNix.Administration.BusinessManagers.Integration.IMgmtSchemeManagerBC mgmtSchemeManagerBC,
        IMultiFamilyLevelManagerBC multiFamilyLevelManagerBC,
        IMultiFamilyPhaseManagerBC multiFamilyPhaseManagerBC,
        LormeNix.Administration.BusinessManagers.SystemConfiguration.INumberingSystemManagerBC numberingSystemManagerBC,
        IOrderTransactionManagerBC orderTransactionManagerBC,
        IStructureManagerBC structureManagerBC,
        IApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC,
        IProjectsDialogService projectsDialogService)
    {
        _dialogService = dialogService;
        _eventAggregator = eventAggregator;
        _multiFamilyJobCreationService = multiFamilyJobCreationService;
        _multiFamilyNodeService = multiFamilyNodeService;
        _multiFamilyReferenceService = multiFamilyReferenceService;
        _facilityManagerBC = facilityManagerBC;
        _mgmtSchemeManagerBC = mgmtSchemeManagerBC;
        _multiFamilyLevelManagerBC = multiFamilyLevelManagerBC;
        _multiFamilyPhaseManagerBC = multiFamilyPhaseManagerBC;
        _numberingSystemManagerBC = numberingSystemManagerBC;
        _orderTransactionManagerBC = orderTransactionManagerBC;
        _structureManagerBC = structureManagerBC;
        _applicationSelectionListItemManagerBC = applicationSelectionListItemManagerBC;
        _projectsDialogService = projectsDialogService;

        // The two tracking-point flags are read once here and only exposed read-only afterwards,
        // so they do not change while the dialog is open.
        _multiFamilyJobCreationService.CheckTrackingPointDefinitions(out _deliveryDefinitionSet, out _productionDefinitionSet);

        // Each handler checks its own Can predicate again, so calling Execute directly with an
        // unsuitable node does nothing.
        _addCommand = new DelegateCommand<ProjectPlannerNode>(this.Add, this.CanAdd);
        _cancelCommand = new DelegateCommand(this.Cancel);
        _copyCommand = new DelegateCommand<ProjectPlannerNode>(this.Copy, this.CanCopy);
        _deleteCommand = new DelegateCommand<ProjectPlannerNode>(this.Delete, this.CanDelete);
        _okCommand = new AsyncCommand(this.Ok);
        _showProjectDefaultsCommand = new DelegateCommand(this.ShowProjectDefaults);
    }

    public IReadOnlyCollection<ProjectPlannerNode> Nodes => _nodes;

    public Project Project => _project;

    public List<ApplicationSelectionListItem> StructureCategories => _structureCategories;

    public IEnumerable<LormeNix.Administration.BusinessEntities.Integration.MgmtScheme> AvailableImportPatternsWithBlank => _availableImportPatternsWithBlank;

    public ProductPropertyType AreaName => ProductPropertyType.LapSidingArea;

    public ProductPropertyType LinealLengthName => ProductPropertyType.LinealLength;

    public ProductPropertyType NominalVolumeName => ProductPropertyType.NominalBoardFoot_Volume;

    public bool IsCreatingProject
    {
        get => _isCreatingProject;
        private set => Set(ref _isCreatingProject, value);
    }

    public ProjectPlannerNode SelectedNode
    {
        get => _selectedNode;
        set
        {
            Set(ref _selectedNode, value);
            this.OnPropertyChanged(nameof(IsCopyEnabled));
        }
    }

    /// <summary>
    /// Same rule as CanCopy. The SelectedNode setter raises the change notification for this
    /// property.
    /// </summary>
    public bool IsCopyEnabled => _selectedNode is not null && _selectedNode.NodeType is not NodeType.EmptyNode and not NodeType.None;

    public bool DeliveryDefinitionSet => _deliveryDefinitionSet;

    public bool ProductionDefinitionSet => _productionDefinitionSet;

    public bool IsStructureCategoryRequired => _isStructureCategoryRequired;

    public bool ShowLinkStatusColumn
    {
        get => _showLinkStatusColumn;
        private set => Set(ref _showLinkStatusColumn, value);
    }

    public ICommand AddCommand => _addCommand;

    public ICommand CancelCommand => _cancelCommand;

    public ICommand CopyCommand => _copyCommand;

    public ICommand DeleteCommand => _deleteCommand;

    public ICommand OkCommand => _okCommand;

    public ICommand ShowProjectDefaultsCommand => _showProjectDefaultsCommand;

    public void Initialize(IEnumerable<ProjectPlannerNode> nodes, Project project, Guid shellId, bool isCreatingProject)
    {
        _nodes.Reset(nodes);
        _project = project;
        IsCreatingProject = isCreatingProject;
        // When creating, the first root node becomes the parent of the seeded nodes. With no root
        // nodes, or when editing, the else branch runs instead.
        var releaseParent = IsCreatingProject ? _nodes.FirstOrDefault() : null;
        if (releaseParent != null)
        {
            // Each new node is added beneath the one created just before it, which builds a chain
            // three levels deep under the first root.
            var level = _multiFamilyNodeService.AddNewNode(releaseParent);
            var phase = _multiFamilyNodeService.AddNewNode(level);
            _multiFamilyNodeService.AddNewNode(phase);
        }
        else
        {
            // Editing path: releases are collected from the whole tree, but the link-status column
            // is shown only if one of the root nodes has a parent link.
            var releaseNodes = GetAllReleaseNodes(nodes);

            this.SetReleaseNodeDefaults(releaseNodes);

            ShowLinkStatusColumn = _nodes.Any(x => x.HasParentLink);
        }

        _shellId = shellId;
        // First throws if the project's facility is not among the active facilities, so Initialize
        // fails for such a project.
        var facility = _facilityManagerBC.GetActiveFacilities(true).First(f => f.Id == project.FacilityId);
        _availableImportPatternsWithBlank = _mgmtSchemeManagerBC.GetActiveMgmtSchemesWithBlankItem(facility, LormeNix.Administration.BusinessEntities.Integration.SchemeType.Submit).ToList();

        _structureCategories = _applicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategoryType(ApplicationSelectionListCategoryType.EJSStructureCategories).ToList();
        _structureNumberingSystem = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, LormeNix.Administration.BusinessEntities.SystemConfiguration.CategoryType.Structure);
        // Required only when the structure numbering system has exactly one selected reference
        // item and that item's display name is "Structure Category Alias". For example, the items
        // {Structure Category Alias} give true, while {Structure Category Alias, plus one other
        // item} give false because the count is two.
        _isStructureCategoryRequired =
            _structureNumberingSystem.SelectedReferenceItems.Count == 1 &&
            _structureNumberingSystem.SelectedReferenceItems.Where(sri => sri.DisplayName.Equals("Structure Category Alias")).Any();
        OnPropertyChanged("IsStructureCategoryRequired");

        // The combination of a required category, sequential numbering and cycling owned by the
        // structure produces a warning through the numbering-system error display. Initialization
        // still continues afterwards.
        if (_isStructureCategoryRequired && _structureNumberingSystem.NumberingMethod == LormeNix.Administration.BusinessEntities.SystemConfiguration.NumberingMethod.Sequential &&
            _structureNumberingSystem.CyclingFrequencyOwner == LormeNix.Administration.BusinessEntities.SystemConfiguration.CyclingFrequencyOwner.Structure)
        {
            LormeNix.Administration.BusinessManagers.SystemConfiguration.NumberingSystemManagerBC.ShowErrorMessages(new LormeNix.Foundation.Validation.BrokenRule(_structureNumberingSystem, nameof(Resource.NumberingSystem_NoSequentialNumberWarning)), null);
        }

        _multiFamilyNodeService.SetStructureCategoryRequired(_isStructureCategoryRequired);
    }

    public void CreateMultiFamilyProject()
    {
        // A copy of the root list is used so appending the added subtrees does not change the
        // bound collection. When creating, only the root list is passed.
        var nodes = Nodes.ToList();
        if (!IsCreatingProject)
        {
            nodes.AddRange(_addedNodes);
        }

        _multiFamilyJobCreationService.CreateMultiFamilyProject(nodes, IsCreatingProject, _shellId);
    }

    public void CancelProjectReference()
    {
        _multiFamilyReferenceService.RemoveProjectReference();
    }

    public bool CheckReferenceUniqueness(string reference)
    {
        return _multiFamilyReferenceService.CheckReferenceUniqueness(reference);
    }

    public void RemoveOTReference(ProjectPlannerNode node)
    {
        _multiFamilyReferenceService.RemoveOTReference(node);
    }

    public void AddReference(string reference)
    {
        _multiFamilyReferenceService.AddReference(reference);
    }

    public void RemoveReference(string reference)
    {
        _multiFamilyReferenceService.RemoveReference(reference);
    }

    private bool CanAdd(ProjectPlannerNode parent)
    {
        // An empty node cannot take children; a node of type None passes this check.
        return parent is not null && parent.NodeType is not NodeType.EmptyNode;
    }

    private void Add(ProjectPlannerNode parent)
    {
        if (!this.CanAdd(parent))
        {
            return;
        }

        ProjectPlannerNode addedNode = null;
        // Adding on a release creates a sibling under the release's parent. A release with no
        // parent gets nothing added, and nothing is recorded.
        if (parent.NodeType is not NodeType.ReleaseNode)
        {
            addedNode = _multiFamilyNodeService.AddNewNode(parent);
        }
        else if (parent.Parent is not null)
        {
            addedNode = _multiFamilyNodeService.AddNewNode(parent.Parent);
        }

        // Nothing is recorded while creating, or when an ancestor is already in _addedNodes,
        // because that ancestor's subtree already includes the new node.
        if (!IsCreatingProject && addedNode is not null && !HasParentBeenAdded(addedNode))
        {
            _addedNodes.Add(addedNode);
        }
    }

    private bool CanCopy(ProjectPlannerNode node)
    {
        return node is not null && node.NodeType is not NodeType.EmptyNode and not NodeType.None;
    }

    private void Copy(ProjectPlannerNode node)
    {
        if (!this.CanCopy(node))
        {
            return;
        }

        // The copy is placed under the original's own parent, so it becomes a sibling of the
        // original.
        var copiedNode = this.CopyToNewParent(node, node.Parent);
        if (!IsCreatingProject && !HasParentBeenAdded(copiedNode))
        {
            _addedNodes.Add(copiedNode);
        }
    }

    /// <summary>
    /// Recursive deep copy. A new node is created under newParent. If the service makes it a
    /// release, the original's values are copied into it. Otherwise each child of the original is
    /// copied under the new node in turn, and the name is copied last. Example: a phase with two
    /// releases produces a new phase, then two new releases filled by CopyValues, and finally the
    /// phase's name. A null original or null parent returns null.
    /// </summary>
    private ProjectPlannerNode CopyToNewParent(ProjectPlannerNode originalNode, ProjectPlannerNode newParent)
    {
        ProjectPlannerNode copiedNode = null;
        if (originalNode is not null && newParent is not null)
        {
            copiedNode = _multiFamilyNodeService.AddNewNode(newParent);

            // The branch depends on the type of the node the service created under newParent, not
            // on the original's type.
            if (copiedNode.NodeType is NodeType.ReleaseNode)
            {
                _multiFamilyNodeService.CopyValues(copiedNode, originalNode);
            }
            else
            {
                foreach (var child in originalNode.Children)
                {
                    this.CopyToNewParent(child, copiedNode);
                }
            }

            copiedNode.NodeName = originalNode.NodeName;
        }

        return copiedNode;
    }

    private bool CanDelete(ProjectPlannerNode node)
    {
        // Nodes with a parent link cannot be deleted, on top of the rules used for copying.
        return node is not null && node.NodeType is not NodeType.EmptyNode and not NodeType.None && !node.HasParentLink;
    }

    private void Delete(ProjectPlannerNode node)
    {
        if (!this.CanDelete(node))
        {
            return;
        }

        // These values feed only the warning dialog. A release with an order transaction shows the
        // transaction's Reference instead of the node name. Node types other than phase, level or
        // such a release get an empty type name.
        string nodeType = string.Empty;
        string name = node.NodeName;
        if (node.NodeType == NodeType.PhaseNode)
        {
            nodeType = Resource.Phase_TypeName;
        }
        else if (node.NodeType == NodeType.LevelNode)
        {
            nodeType = Resource.Level_TypeName;
        }
        else if (node.NodeType == NodeType.ReleaseNode && node.AssociatedEntity is OrderTransaction orderTransaction)
        {
            nodeType = Resource.OrderTransaction_TypeName;
            name = orderTransaction.Reference;
        }

        // Unsaved nodes are removed at once without confirmation and are also dropped from
        // _addedNodes, so they are neither created nor deleted in the database.
        if (node.IsNew)
        {
            _multiFamilyNodeService.DeleteNode(node);
            _nodes.Remove(node);
            _addedNodes.Remove(node);
            return;
        }

        // Saved nodes leave the tree only after the user answers Yes. Their database deletion
        // waits until Ok.
        if (!node.IsNew && _projectsDialogService.ShowDeleteWarningDialog(nodeType, name) is LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue.Yes)
        {
            _multiFamilyNodeService.DeleteNode(node);
            _nodes.Remove(node);
            _deletedNodes.Add(node);
        }
    }

    private void Cancel()
    {
        // The project reference is released only while creating. Both paths close the dialog with
        // a false result.
        if (IsCreatingProject)
        {
            this.CancelProjectReference();
        }

        this.OnRequestClose(false);
    }

    private async Task Ok()
    {
        // Checks run in this order: at least one release, unique references, then structure
        // categories when they are required. The first failing check shows its warning and keeps
        // the dialog open.
        if (!this.CheckReleases())
        {
            _dialogService.ShowWarningMessage(Resource.ProjectPlanner_ReleaseRequired);
            return;
        }

        if (!this.CheckReferences(Nodes))
        {
            _dialogService.ShowWarningMessage(Resource.ProjectPlanner_OTReference);
            return;
        }

        if (IsStructureCategoryRequired && !this.CheckCategories(Nodes))
        {
            _dialogService.ShowWarningMessage(Resource.ProjectPlanner_StructureCategory);
            return;
        }

        if (_deletedNodes.Any())
        {
            // Deletions run on a thread-pool thread while the progress dialog is shown. The shared
            // list collects every node actually deleted, including descendants. A queued node that
            // was already deleted as part of an earlier queued ancestor is therefore skipped and
            // not deleted twice.
            var syncTask = Task.Run(() =>
            {
                var deletedNodes = new List<ProjectPlannerNode>();
                foreach (var node in _deletedNodes)
                {
                    this.DeleteNodeFromDatabase(node, deletedNodes);
                }

                if (deletedNodes.Any())
                {
                    // A single event carries every deleted node, and it is published only when at
                    // least one deletion happened.
                    _eventAggregator.GetEvent<ProjectTreeMultiFamilyNodeRemovedEvent>().Publish(new ProjectTreeMultiFamilyNodeRemovedEventArgs(_shellId, deletedNodes));
                }
            });
            _dialogService.ShowProgressDialog(syncTask, Resource.ProjectPlanner_Name, Resource.ProjectPlanner_Saving, 1000, false);
            await syncTask;
        }

        // Project creation or update starts only after the deletions have finished. The dialog
        // then closes with a true result.
        this.CreateMultiFamilyProject();
        this.OnRequestClose(true);
    }

    /// <summary>
    /// Recursive deletion. Nodes already in deletedNodes are skipped. A release deletes its order
    /// transaction. Other nodes delete their children first and then their own level or phase
    /// entity. Example: a level holding a phase with two releases is deleted in the order release,
    /// release, phase, level. The same list passed in is returned.
    /// </summary>
    private IReadOnlyCollection<ProjectPlannerNode> DeleteNodeFromDatabase(ProjectPlannerNode node, List<ProjectPlannerNode> deletedNodes)
    {
        if (deletedNodes.Contains(node))
        {
            return deletedNodes;
        }

        if (node.NodeType == NodeType.ReleaseNode && node.AssociatedEntity is OrderTransaction orderTransaction)
        {
            deletedNodes.Add(node);
            _orderTransactionManagerBC.Delete(orderTransaction);
        }
        else if (node.NodeType is not NodeType.None)
        {
            foreach (var child in node.Children)
            {
                this.DeleteNodeFromDatabase(child, deletedNodes);
            }

            if (node.NodeType == NodeType.LevelNode)
            {
                deletedNodes.Add(node);
                _multiFamilyLevelManagerBC.Delete(node.AssociatedEntity);
            }
            else if (node.NodeType == NodeType.PhaseNode)
            {
                deletedNodes.Add(node);
                _multiFamilyPhaseManagerBC.Delete(node.AssociatedEntity);
            }
        }

        return deletedNodes;
    }

    private void ShowProjectDefaults()
    {
        _multiFamilyJobCreationService.ShowOTInfo();
    }

    /// <summary>
    /// Depth-first search that returns false at the first release missing a required category. The
    /// children of a release are searched as well.
    /// </summary>
    private bool CheckCategories(IEnumerable<ProjectPlannerNode> nodes)
    {
        foreach (var node in nodes)
        {
            if (node.NodeType == NodeType.ReleaseNode && node.IsStructureCategoryRequiredAndNotSet)
            {
                return false;
            }

            if (!this.CheckCategories(node.Children))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns false if any release reports a non-unique reference, or if references repeat within
    /// the releases gathered at one level. Example: phase 1 and phase 2 each hold a release with
    /// reference A. Each phase passes its own check, but the root level collects [A, A], so
    /// Distinct gives 1 against a count of 2 and the method returns false. A null reference counts
    /// as a value, so two empty references also clash.
    /// </summary>
    private bool CheckReferences(IEnumerable<ProjectPlannerNode> nodes)
    {
        var allOrderTransactionReferenceNumbers = new List<string>();

        foreach (var node in nodes)
        {
            if (node.NodeType == NodeType.ReleaseNode)
            {
                allOrderTransactionReferenceNumbers.Add(node.OTReference);

                if (!node.ReferenceUnique)
                {
                    return false;
                }
            }
            else if (this.CheckReferences(node.Children))
            {
                // After a subtree passes its own check, its release references are added here.
                // Comparison at the root therefore covers the whole tree.
                allOrderTransactionReferenceNumbers.AddRange(this.GetAllReleaseNodes(node.Children).Select(x => x.OTReference));
            }
            else
            {
                return false;
            }
        }

        if (allOrderTransactionReferenceNumbers.Count != allOrderTransactionReferenceNumbers.Distinct().Count())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stops at the first root node that has a release anywhere below it.
    /// </summary>
    private bool CheckReleases()
    {
        var hasReleaseNodes = false;
        foreach (var node in Nodes)
        {
            hasReleaseNodes |= HasReleases(node);

            if (hasReleaseNodes)
            {
                break;
            }
        }

        return hasReleaseNodes;
    }

    /// <summary>
    /// Walks up through Parent and returns true if any ancestor is in _addedNodes. A null node,
    /// reached above the root, ends the walk with false.
    /// </summary>
    private bool HasParentBeenAdded(ProjectPlannerNode node)
    {
        var parentAdded = false;

        if (node is not null)
        {
            parentAdded = _addedNodes.Contains(node.Parent) || HasParentBeenAdded(node.Parent);
        }

        return parentAdded;
    }

    private bool HasReleases(ProjectPlannerNode node)
    {
        if (node.NodeType == NodeType.ReleaseNode)
        {
            return true;
        }

        // Subtrees under empty nodes are not searched for releases.
        if (node.NodeType == NodeType.EmptyNode)
        {
            return false;
        }

        foreach (var child in node.Children)
        {
            if (HasReleases(child))
            {
                return true;
            }
        }

        return false;
    }

    private void SetReleaseNodeDefaults(IEnumerable<ProjectPlannerNode> releaseNodes)
    {
        // Link statuses for every saved structure are fetched in one call and then looked up per
        // structure by database id.
        var structureLinkStatuses = this.GetStructureLinkStatuses(releaseNodes);

        var orderTransactionNodes = releaseNodes.Where(x => x.NodeType is NodeType.ReleaseNode);
        foreach (var node in orderTransactionNodes)
        {
            // Tracking-point definitions are applied to every release, including releases without
            // an order transaction.
            _multiFamilyJobCreationService.SetTrackingPointDefinitions(node);

            if (node.AssociatedEntity is OrderTransaction orderTransaction)
            {
                // Only structures with a database id can have a stored link status.
                foreach (var structure in orderTransaction.Structures.Where(x => x.DatabaseId.HasValue))
                {
                    if (structureLinkStatuses.TryGetValue(structure.DatabaseId.Value, out var linkData))
                    {
                        node.SetLinkStatus(linkData.StructureLinkStatus, linkData.ProjectId, releaseNodes);

                        // Only retrieve the Link Status for the first Structure only because multiple Structures are not supported here.
                        if (node.StructureLinkStatus is not StructureLinkStatus.NoStructures)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    private IDictionary<long, (StructureLinkStatus StructureLinkStatus, long ProjectId)> GetStructureLinkStatuses(IEnumerable<ProjectPlannerNode> releaseNodes)
    {
        var structureIds = this.GetStructureIds(releaseNodes);
        return _structureManagerBC.GetLinkStatusForManyStructures(structureIds);
    }

    /// <summary>
    /// Collects the database ids of saved structures from every release that carries an order
    /// transaction, in release order.
    /// </summary>
    private IEnumerable<long> GetStructureIds(IEnumerable<ProjectPlannerNode> releaseNodes)
    {
        var structureIds = new List<long>();

        foreach (var orderTransaction in releaseNodes.Where(x => x.NodeType == NodeType.ReleaseNode).Select(x => x.AssociatedEntity).OfType<OrderTransaction>())
        {
            structureIds.AddRange(orderTransaction.Structures.Where(x => x.DatabaseId.HasValue).Select(x => x.DatabaseId.Value));
        }

        return structureIds;
    }

    /// <summary>
    /// Depth-first collection. The children of a release are not searched, so only the topmost
    /// release on each branch is returned.
    /// </summary>
    private List<ProjectPlannerNode> GetAllReleaseNodes(IEnumerable<ProjectPlannerNode> nodes)
    {
        var releaseNodes = new List<ProjectPlannerNode>();

        foreach (var node in nodes)
        {
            if (node.NodeType == NodeType.ReleaseNode)
            {
                releaseNodes.Add(node);
            }
            else
            {
                releaseNodes.AddRange(this.GetAllReleaseNodes(node.Children));
            }
        }

        return releaseNodes;
    }
}
