/*
 * Models one node of an editable planner tree that notifies on every property change through the
 * ObservableObject base class, with release nodes also carrying structure, pricing, reference and
 * scheduling data. Parent and Children are kept in step by the Parent setter, and HasParentLink
 * walks the subtree recursively. Most editable setters also raise the private _hasChanges flag.
 * The delivery and production dates can drive each other through their tracking point definitions'
 * offsets. SetLinkStatus records the node's bundle role and, for bundle members, finds the owning
 * release node among the candidates it is given.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    public class ProjectPlannerNode : ObservableObject
    {
        private Guid _id;
        private string _nodeName;
        private ProjectPlannerNode _parent;
        private NodeType _nodeType;
        private ApplicationSelectionListItem _selectedStructureCategory;
        private MgmtScheme _selectedImportPattern;
        private int _childCount;
        /// <summary>
        /// Fixed at construction, unlike Id, which has a public setter.
        /// </summary>
        private readonly bool _isNew;
        /// <summary>
        /// Created eagerly so Children is never null and the Parent setter and HasParentLink can
        /// use it without checks.
        /// </summary>
        private ObservableCollection<ProjectPlannerNode> _children = new ObservableCollection<ProjectPlannerNode>();
        private BaseEntity _associatedEntity;

        #region Release Node Only

        /// <summary>
        /// Starts true so nodes show expanded until the user collapses them.
        /// </summary>
        private bool _isExpanded = true;
        private string _structureName;
        private string _purchaseOrderNumber;
        private float _estimatedArea;
        private float _estimatedNominalVolume;
        private float _estimatedLinealLength;
        private decimal _contractPrice;
        private string _jobNumber;
        private DateTime? _deliveryDate;
        private DateTime? _productionDate;
        private TrackingPointDefinition _deliveryTrackingPointDefinition;
        private TrackingPointDefinition _productionTrackingPointDefinition;
        private bool _isDeliveryTrackingPointEditable;
        private bool _isProductionTrackingPointEditable;
        private decimal? _deliveryCharge;
        private string _otReference;
        /// <summary>
        /// Starts empty rather than null; ReferenceUnique treats both the same, since it tests with
        /// IsNullOrEmpty.
        /// </summary>
        private string _potentialReference = string.Empty;
        private string _otSequenceNumber;
        /// <summary>
        /// Backing flag that the editable setters write directly, so those writes raise no
        /// HasChanges notification of their own.
        /// </summary>
        private bool _hasChanges;
        /// <summary>
        /// Derived only in the SelectedStructureCategory setter; there is no public way to set it.
        /// </summary>
        private bool _isStructureCategorySet;
        private bool _isStructureCategoryRequired;
        /// <summary>
        /// Starts true, so price editing is open until a caller locks it.
        /// </summary>
        private bool _isPriceUnlocked = true;
        private StructureLinkStatus _structureLinkStatus;
        /// <summary>
        /// Assigned by SetLinkStatus when this node is a bundle member whose owning release node
        /// was found.
        /// </summary>
        private ProjectPlannerNode _multiLinkParent;

        #endregion

        public ProjectPlannerNode(string nodeName, NodeType nodeType, bool isNew)
        {
            // Each instance gets a fresh identifier; callers loading an existing node can
            // overwrite it through Id.
            _id = Guid.NewGuid();
            _nodeName = nodeName;
            _nodeType = nodeType;
            _isNew = isNew;
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => Set(ref _isExpanded, value);
        }

        public Guid Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public string NodeName
        {
            get => _nodeName;
            // Only NodeName flags a change based on Set's result; the other editable setters set
            // the flag even when the value is unchanged.
            set => _hasChanges |= Set(ref _nodeName, value);
        }

        public bool IsNew => _isNew;

        public bool IsReleaseNode => NodeType == NodeType.ReleaseNode;

        public StructureLinkStatus StructureLinkStatus
        {
            get => _structureLinkStatus;
            // The private setter leaves SetLinkStatus as the only way to change the status.
            private set => Set(ref _structureLinkStatus, value);
        }

        public bool HasParentLink
        {
            get
            {
                // A bundle owner answers true at once; otherwise the check recurses into every
                // descendant, so a root reports true if any node below it is a bundle owner.
                if(StructureLinkStatus == StructureLinkStatus.BundleOwner)
                {
                    return true;
                }

                return Children.Any(x => x.HasParentLink);
            }
        }

        public ApplicationSelectionListItem SelectedStructureCategory
        {
            get => _selectedStructureCategory;
            set
            {
                Set(ref _selectedStructureCategory, value);
                _hasChanges = true;

                // A null item and an item whose Value is a single space both count as no category
                // chosen.
                if (value != null && !value.Value.Equals(" "))
                {
                    // They have selected or changed the value of the Structure Category
                    _isStructureCategorySet = true;
                }
                else
                {
                    _isStructureCategorySet = false;
                }
                // The combined flag is computed, so it must be announced explicitly whenever
                // either input changes.
                OnPropertyChanged(nameof(IsStructureCategoryRequiredAndNotSet));
            }
        }

        public MgmtScheme SelectedImportPattern
        {
            get => _selectedImportPattern;
            set
            {
                Set(ref _selectedImportPattern, value);
                _hasChanges = true;
            }
        }

        public ObservableCollection<ProjectPlannerNode> Children => _children;

        public ProjectPlannerNode Parent
        {
            get => _parent;
            set
            {
                var oldParent = _parent;
                // Children are only moved when Set reports a real change; assigning the same
                // parent again leaves the collections as they are.
                if (Set(ref _parent, value))
                {
                    if (oldParent != null)
                    {
                        // Detaches from the old parent first, so the node is never listed under
                        // two parents at once.
                        oldParent.Children.Remove(this);
                    }
                    if (_parent != null)
                    {
                        // Adding directly to Children does not set Parent; only this setter keeps
                        // both sides consistent.
                        _parent.Children.Add(this);
                    }
                }
            }
        }

        public NodeType NodeType
        {
            get => _nodeType;
            set => Set(ref _nodeType, value);
        }

        /// <summary>
        /// A stored value that callers set; it is not derived from Children.Count.
        /// </summary>
        public int ChildCount
        {
            get => _childCount;
            set => Set(ref _childCount, value);
        }

        public BaseEntity AssociatedEntity
        {
            get => _associatedEntity;
            set => Set(ref _associatedEntity, value);
        }

        public string StructureName
        {
            get => _structureName;
            set
            {
                Set(ref _structureName, value);
                _hasChanges = true;
            }
        }

        public string PurchaseOrderNumber
        {
            get => _purchaseOrderNumber;
            set
            {
                Set(ref _purchaseOrderNumber, value);
                _hasChanges = true;
            }
        }

        public float EstimatedArea
        {
            get => _estimatedArea;
            set
            {
                Set(ref _estimatedArea, value);
                _hasChanges = true;
            }
        }

        public float EstimatedNominalVolume
        {
            get => _estimatedNominalVolume;
            set
            {
                Set(ref _estimatedNominalVolume, value);
                _hasChanges = true;
            }
        }

        public float EstimatedLinealLength
        {
            get => _estimatedLinealLength;
            set
            {
                Set(ref _estimatedLinealLength, value);
                _hasChanges = true;
            }
        }

        public decimal ContractPrice
        {
            get => _contractPrice;
            set
            {
                Set(ref _contractPrice, value);
                _hasChanges = true;
            }
        }

        public string JobNumber
        {
            get => _jobNumber;
            set
            {
                Set(ref _jobNumber, value);
                _hasChanges = true;
            }
        }

        public DateTime? DeliveryDate
        {
            get => _deliveryDate;
            set
            {
                if (_deliveryDate != value)
                {
                    _deliveryDate = value;
                    // Production follows delivery only when the production definition lists the
                    // delivery definition among its independent definitions.
                    if (_productionTrackingPointDefinition != null && _productionTrackingPointDefinition.IndependentTrackingPointDefinitions.Contains(_deliveryTrackingPointDefinition))
                    {
                        if (_productionTrackingPointDefinition.OffsetDays.HasValue && _deliveryDate.HasValue)
                        {
                            // For example, an OffsetDays of -5 puts production five days before
                            // the new delivery date. The field is written instead of the property
                            // so the ProductionDate setter's reverse rule cannot fire and feed
                            // back into delivery.
                            _productionDate = _deliveryDate.Value.AddDays(_productionTrackingPointDefinition.OffsetDays.Value);
                            OnPropertyChanged(nameof(ProductionDate));
                        }
                    }
                    // Clearing the date to null still flags a change but leaves the production
                    // date as it was.
                    _hasChanges = true;
                }
            }
        }

        public DateTime? ProductionDate
        {
            get => _productionDate;
            set
            {
                if (_productionDate != value)
                {
                    _productionDate = value;
                    // Mirror of the delivery rule: delivery follows production when the delivery
                    // definition lists the production definition among its independent
                    // definitions.
                    if (_deliveryTrackingPointDefinition != null && _deliveryTrackingPointDefinition.IndependentTrackingPointDefinitions.Contains(_productionTrackingPointDefinition))
                    {
                        if (_deliveryTrackingPointDefinition.OffsetDays.HasValue && _productionDate.HasValue)
                        {
                            // Written to the field for the same reason, so the two setters never
                            // call each other.
                            _deliveryDate = _productionDate.Value.AddDays(_deliveryTrackingPointDefinition.OffsetDays.Value);
                            OnPropertyChanged(nameof(DeliveryDate));
                        }
                    }
                    _hasChanges = true;
                }
            }
        }


        public TrackingPointDefinition DeliveryTrackingPointDefinition
        {
            get => _deliveryTrackingPointDefinition;
            // Changing a definition does not recompute either date; the offsets apply only on the
            // next date edit.
            set => Set(ref _deliveryTrackingPointDefinition, value);
        }

        public TrackingPointDefinition ProductionTrackingPointDefinition
        {
            get => _productionTrackingPointDefinition;
            set => Set(ref _productionTrackingPointDefinition, value);
        }

        /// <summary>
        /// Property that reflects whether the delivery tracking point is editable or not based on security
        /// </summary>
        public bool IsDeliveryTrackingPointEditable
        {
            get => _isDeliveryTrackingPointEditable;
            set => Set(ref _isDeliveryTrackingPointEditable, value);
        }

        /// <summary>
        /// Property that reflects whether the production tracking point is editable or not based on security
        /// </summary>
        public bool IsProductionTrackingPointEditable
        {
            get => _isProductionTrackingPointEditable;
            set => Set(ref _isProductionTrackingPointEditable, value);
        }

        public decimal? DeliveryCharge
        {
            get => _deliveryCharge;
            set
            {
                Set(ref _deliveryCharge, value);
                _hasChanges = true;
            }
        }


        public string OTReference
        {
            get => _otReference;
            set
            {
                Set(ref _otReference, value);
                _hasChanges = true;
            }
        }

        public string PotentialReference
        {
            get => _potentialReference;
            set
            {
                Set(ref _potentialReference, value);
                _hasChanges = true;
            }
        }

        public string OTSequenceNumber
        {
            get => _otSequenceNumber;
            set
            {
                Set(ref _otSequenceNumber, value);
                _hasChanges = true;
            }
        }

        public bool ReferenceUnique
        {
            get 
            {
                // Returns false only when both references are non-empty and differ. For example,
                // "A1" against "A2" gives false, while an empty potential reference against "A1"
                // gives true. The comparison is case-sensitive ordinal equality.
                if(!string.IsNullOrEmpty(_potentialReference) && !string.IsNullOrEmpty(_otReference))
                {
                    if (!_potentialReference.Equals(_otReference))
                    {
                        return false;
                    }
                }
                
                return true;
            }
        }

        public bool HasChanges
        {
            get => _hasChanges;
            set => Set(ref _hasChanges, value);
        }

        public bool IsPriceUnlocked
        {
            get => _isPriceUnlocked;
            set => Set(ref _isPriceUnlocked, value);
        }

        public bool IsStructureCategoryRequired
        {
            get => _isStructureCategoryRequired;
            set
            {
                Set(ref _isStructureCategoryRequired, value);
                OnPropertyChanged(nameof(IsStructureCategoryRequiredAndNotSet));
            }
        }

        public bool IsStructureCategoryRequiredAndNotSet
        {
            // True only while a category is required and no usable category has been selected.
            get => _isStructureCategoryRequired && !_isStructureCategorySet;
        }

        public ProjectPlannerNode MultiLinkParent
        {
            get => _multiLinkParent;
            set => Set(ref _multiLinkParent, value);
        }

        internal void SetLinkStatus(StructureLinkStatus linkStatus, long? linkedStructureDbId, IEnumerable<ProjectPlannerNode> releaseNodes)
        {
            // The status is always stored, even when no owning node is found below.
            StructureLinkStatus = linkStatus;

            // Find the ProjectPlannerNode that owns this bundle in release node
            if (linkStatus == StructureLinkStatus.BundleMember && linkedStructureDbId.HasValue)
            {
                // The owner is the first release node whose associated entity is an
                // OrderTransaction containing a structure with the given database id. Nodes with
                // other entity types are skipped.
                var parent = releaseNodes.FirstOrDefault(x => x.AssociatedEntity is OrderTransaction t && t.Structures.Any(y => y.DatabaseId == linkedStructureDbId));
                // When no owner matches, any previous MultiLinkParent is kept rather than cleared.
                if (parent != null)
                {
                    this.MultiLinkParent = parent;
                }
            }
        }
    }
}
