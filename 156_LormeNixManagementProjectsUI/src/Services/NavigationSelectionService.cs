/*
 * Holds the navigation state of the project tree: one loaded project, that project's order
 * transactions, the structures under the selected transaction, and which node is selected.
 * Selecting a node starts a chain of updates. A project or transaction that has children is
 * swapped for its first child. A change of transaction rebuilds the structure list and refreshes
 * each structure's loose-item, production-group and sync flags from one production-group unit of
 * work. ChangeProjectNavigationNode loads a project and resets the label cache, sort info and
 * transaction list. Labels are cached per node id.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Facilities;
using LormeNix.ProjectManagement.BusinessEntities.PropertiesSorting;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.ApplicationFramework;
using LormeNix.ManagementApp.Services;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.ProjectManagement.BusinessEntities.ClaimsDataManagers;



namespace LormeNix.Management.Projects.UI.Services
{
    /// <summary>
    /// The two selection setters call each other, so a single assignment can pass through both
    /// before SelectionChanged is raised.
    /// </summary>
    public sealed class NavigationSelectionService : ObservableObject, INavigationSelectionService
    {
        #region Fields

        private readonly ObservableCollection<IProjectNavigationNode> _projectNavigationNodes =
            new ObservableCollection<IProjectNavigationNode>();

        private readonly EnhancedObservableCollection<IOrderTransactionNavigationNode> _orderTransactionNavigationNodes
            = new EnhancedObservableCollection<IOrderTransactionNavigationNode>();

        private readonly EnhancedObservableCollection<IStructureNavigationNode> _structureNavigationNodes =
            new EnhancedObservableCollection<IStructureNavigationNode>();

        /// <summary>
        /// Label cache filled lazily by GetLabel and emptied whenever a new project is loaded.
        /// </summary>
        private readonly Dictionary<Guid, string> _nodeIdToNodeLabel = new Dictionary<Guid, string>();
        /// <summary>
        /// Sort info per owner id, reloaded in full by ChangeProjectNavigationNode.
        /// </summary>
        private readonly Dictionary<Guid, SortInfo> _nodeIdToSortInfo = new Dictionary<Guid, SortInfo>();

        private INavigationNode _selectedNavigationNode;
        private IOrderTransactionNavigationNode _selectedOrderTransaction;
        private readonly ISortInfoManager _sortInfoManager;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        #endregion Fields

        #region Constructors

        public NavigationSelectionService(ITreeLabelHelper labelHelper, ISortInfoManager sortInfoManager,
            IUnitOfWorkFactory unitOfWorkFactory)
        {
            LabelHelper = labelHelper;
            _sortInfoManager = sortInfoManager;
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        #endregion Constructors

        #region Properties

        public event EventHandler<IProjectNavigationNode> ProjectChanged;

        public event EventHandler SelectionChanged;

        public ITreeLabelHelper LabelHelper
        {
            get;
        }


        public IReadOnlyCollection<IOrderTransactionNavigationNode> OrderTransactionNavigationNodes
                => _orderTransactionNavigationNodes;

        public IReadOnlyCollection<IProjectNavigationNode> ProjectNavigationNodes => _projectNavigationNodes;

        public IReadOnlyCollection<IStructureNavigationNode> StructureNavigationNodes => _structureNavigationNodes;

        public INavigationNode SelectedNavigationNode
        {
            get => _selectedNavigationNode;
            // The project check runs before the transaction check, so a project with children
            // becomes its first transaction, and that transaction, if it has children, becomes its
            // first structure.
            set
            {
                //AutoSelect Functionality here to min clicks for user
                if (value is IProjectNavigationNode projectNode && projectNode.Children.Any())
                {
                    value = projectNode.Children.First();
                }

                if (value is IOrderTransactionNavigationNode transactionNode && transactionNode.Children.Any())
                {
                    value = transactionNode.Children.First();
                }
                // The rest runs only when Set reports a change, so assigning the node that is
                // already selected raises no SelectionChanged.
                if (Set(ref _selectedNavigationNode, value))
                {
                    if (_selectedNavigationNode is IStructureNavigationNode structureNode)
                    {
                        // If we select a structure node that is not on the same transaction as what we already have selected...
                        if (structureNode.OrderTransaction.Id != SelectedOrderTransaction?.Id)
                        {
                            // Select a different transaction.
                            SelectedOrderTransaction = structureNode.OrderTransaction;
                        }
                    }
                    else if (_selectedNavigationNode is IOrderTransactionNavigationNode orderTransactionNode)
                    {
                        if (orderTransactionNode.Id != SelectedOrderTransaction?.Id)
                        {
                            SelectedOrderTransaction = orderTransactionNode;
                        }
                    }
                    else if (_selectedNavigationNode is IProjectNavigationNode projectNavigationNode)
                    {
                        // Reached only for a project with no Children, because the auto-select
                        // above handles the other case; the list is rebuilt from FilteredChildren
                        // instead.
                        _orderTransactionNavigationNodes.Reset(projectNavigationNode.FilteredChildren);
                        SelectedOrderTransaction = _orderTransactionNavigationNodes.FirstOrDefault();
                        if (SelectedOrderTransaction == null)
                        {
                            // The backing field is cleared directly, without re-entering this
                            // setter, and the change is announced by hand.
                            _selectedNavigationNode = null;
                            OnPropertyChanged(nameof(SelectedNavigationNode));
                        }
                    }
                    // Nested assignments made during the chain may already have raised this event
                    // once before this point.
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public IOrderTransactionNavigationNode SelectedOrderTransaction
        {
            get => _selectedOrderTransaction;
            set
            {
                if (Set(ref _selectedOrderTransaction, value))
                {
                    if (_selectedOrderTransaction != null)
                    {
                        // The structure list is replaced before the flags are computed, so only
                        // the new transaction's structures are updated.
                        _structureNavigationNodes.Reset(_selectedOrderTransaction.Children);
                        // One unit of work serves every structure in the loop and is disposed
                        // after the last one.
                        using (ProductionGroupUnitOfWork unitOfWork =
                            _unitOfWorkFactory.Create<ProductionGroupUnitOfWork>())
                        {
                            foreach (StructureModel structure in _structureNavigationNodes.OfType<StructureModel>())
                            {
                                // Loose items of any type other than Item, Clip or Jig do not
                                // count here.
                                structure.HasLooseItems = unitOfWork.ProductionGroupItemRepository
                                    .GetLooseItemsForStructure(structure.DatabaseId)
                                    .Count(x => x.ItemType == LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Item
                                        || x.ItemType == LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Clip
                                        || x.ItemType == LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType.Jig) > 0;

                                structure.HasProductionGroups = unitOfWork
                                    .ProductionGroupRepository
                                    .GetProductionGroupCountByStructureId(structure.DatabaseId)
                                    > 0;

                                // Both times are rebuilt to whole seconds, so sub-second ticks and
                                // the Kind are dropped. For example, an external time of
                                // 10:00:00.900 and a saved time of 10:00:00.100 both become
                                // 10:00:00, so the external time is not newer.
                                DateTime modelSavedDateTime = new DateTime(
                                    structure.ModelSavedDateTime.Year,
                                    structure.ModelSavedDateTime.Month,
                                    structure.ModelSavedDateTime.Day,
                                    structure.ModelSavedDateTime.Hour,
                                    structure.ModelSavedDateTime.Minute,
                                    structure.ModelSavedDateTime.Second);

                                DateTime externalDateTime = new DateTime(
                                    structure.ExternalDateTime.Year,
                                    structure.ExternalDateTime.Month,
                                    structure.ExternalDateTime.Day,
                                    structure.ExternalDateTime.Hour,
                                    structure.ExternalDateTime.Minute,
                                    structure.ExternalDateTime.Second);

                                // A changed import pattern forces a sync even when the times are
                                // equal.
                                structure.IsSyncRequired = structure.HasImportPatternChanged ||
                                                           externalDateTime > modelSavedDateTime;
                            }
                        }


                        // A structure already chosen on this transaction is kept. Otherwise the
                        // first structure is selected, which is null when the transaction has no
                        // children.
                        if (SelectedNavigationNode == null ||
                            (SelectedNavigationNode is IStructureNavigationNode structureNode &&
                             structureNode.OrderTransaction.Id != _selectedOrderTransaction.Id))
                        {
                            SelectedNavigationNode = _structureNavigationNodes.FirstOrDefault();
                        }
                    }
                    else
                    {
                        // A null transaction empties the structure list and clears the node
                        // selection, which re-enters the node setter with null.
                        _structureNavigationNodes.Clear();
                        SelectedNavigationNode = null;
                    }
                }
            }
        }
        /// <summary>
        /// Set only when a project is loaded.
        /// </summary>
        public IFacilityNavigationNode Facility { get; private set; }

        public ProductionGroupModel SelectedProductionGroup { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads a project: builds label data, clears both caches, makes this project the only
        /// root, reloads sort info, fills transactions from Children, stores the facility and then
        /// raises ProjectChanged. The selection properties are not touched here.
        /// </summary>
        public void ChangeProjectNavigationNode(IProjectNavigationNode projectNavigationNode)
        {
            LabelHelper.CreateLabelData(
                projectNavigationNode.Id,
                projectNavigationNode.FacilityId,
                projectNavigationNode.CategoryId);

            _nodeIdToNodeLabel.Clear();

            _projectNavigationNodes.Clear();
            _projectNavigationNodes.Add(projectNavigationNode);

            _nodeIdToSortInfo.Clear();
            foreach (SortInfo sortInfo in _sortInfoManager.GetSortInfoForProject(projectNavigationNode.DatabaseId, false))
            {
                // Dictionary.Add throws ArgumentException if two entries share an OwnerId.
                _nodeIdToSortInfo.Add(sortInfo.OwnerId, sortInfo);
            }

            _orderTransactionNavigationNodes.Reset(projectNavigationNode.Children);

            Facility = projectNavigationNode.Facility;
            ProjectChanged?.Invoke(this, projectNavigationNode);
        }

        /// <summary>
        /// Gives the default value of SortInfo when the id has no entry.
        /// </summary>
        public SortInfo GetSortInfo(Guid id)
        {
            _nodeIdToSortInfo.TryGetValue(id, out SortInfo sortInfo);

            return sortInfo;
        }

        /// <summary>
        /// The first call for a node id builds the label and stores it. Later calls return the
        /// stored label until the next project load, even if the node's data has changed.
        /// </summary>
        public string GetLabel(INavigationNode node)
        {
            string label = string.Empty;

            if (_nodeIdToNodeLabel.TryGetValue(node.Id, out label) == false)
            {
                label = CreateLabel(node);
                _nodeIdToNodeLabel[node.Id] = label;
            }

            return label;
        }

        /// <summary>
        /// Only structures are handled; any other type leaves the selection unchanged.
        /// </summary>
        public void NavigateToNodeByIdAndType(long databaseId, BusinessObjectType type)
        {
            switch (type)
            {
                case BusinessObjectType.Structure:
                    // Searches only the structures of the transactions currently listed, and First
                    // throws InvalidOperationException when no structure has this database id.
                    SelectedNavigationNode = OrderTransactionNavigationNodes
                        .SelectMany(x => x.Children).First(y => y.DatabaseId == databaseId);
                    break;
            }
        }

        /// <summary>
        /// Prefers the label helper's display value for the node's type and id, falls back to
        /// Reference when it has none or gives an empty string, then strips trailing spaces and
        /// hyphens.
        /// </summary>
        private string CreateLabel(INavigationNode node)
        {
            string label = LabelHelper.TryGetDisplayValue(node.TreeBusinessObjectType, node.Id, out string foundLabel)
                ? foundLabel // See if label helper has the label, otherwise...
                : node.Reference; // use default.

            if (string.IsNullOrEmpty(label))
            {
                label = node.Reference;
            }

            // Trailing spaces and hyphens are removed in any mix, so "Beam 12 - " becomes "Beam
            // 12", while a hyphen inside, as in "A-B", is kept.
            label = label.TrimEnd(' ', '-');

            return label;
        }

        #endregion Methods
    }
}
