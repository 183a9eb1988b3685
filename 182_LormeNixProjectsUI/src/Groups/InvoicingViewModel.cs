/*
 * Maintains an invoice group's delivery cost, its per-structure delivery assignments and its tax,
 * and checks entered amounts against what remains available on the order. The constructor takes a
 * clone of the controller's current order transaction, builds a delivery cost calculator for that
 * clone, takes the controller's pricing engine and then runs InitializeGroupStructureInfos. That
 * step batch loads the delivery cost settings and pricings for the group's container. When
 * delivery is distributed by individual structure, it wraps each structure in a container whose
 * IsSelected or Delivery changes push the selected total into the group's pricing, sync
 * GroupStructureInfos, recalculate tax and replace PricingWrapper. IsWithinAvailableRange reads
 * the same transaction and containers to validate amounts.
 */
namespace LormeNix.Projects.UI.Groups
{
    #region Using Directives

    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Common.UI.Services;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.ProjectManagement.BusinessEntities.Groups;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessLogic.Groups;
    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
    using LormeNix.ProjectManagement.BusinessManagers.Groups;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.Projects.UI.Rules;
    using LormeNix.Projects.UI.Services;
    using Prism.Events;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows.Data;
    using LormeNix.Projects.UI.Shared;
    using LormeNix.Projects.UI.Shared.Tracking;
    using LormeNix.Infrastructure.Entity;

    #endregion

    #region Using Statements

    #endregion

    /// <summary>
    /// Slightly different from the original InvoicingPricingViewModel
    /// Some additional information has been included to accomodate the changes such as retrieving existing
    /// order transactions for calculating available amounts, creating delivery cost calculation object for delivery calculation and etc ...
    /// </summary>
    public abstract class InvoicingViewModel : GroupViewModel
    {
        #region Class Level Declarations

        /// <summary>
        /// Set once in the constructor from Controller.PricingEngine and used to find the pricing
        /// that each availability check is measured against.
        /// </summary>
        private IPricingEngine _pricingEngine;
        /// <summary>
        /// Resolved from the mapper singleton when the field is initialized, before the constructor
        /// body runs, and used only for the non-structure availability amounts.
        /// </summary>
        private readonly InvoicingManagerBC _invoicingManagerBC = ManagerBCMapper.Instance.GetManagerBC<InvoicingManagerBC, ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Invoicing>();
        private readonly ITransactionTaxCalculator _transactionTaxCalculator;
        /// <summary>
        /// A clone of the controller's current transaction; its Structures, InvoiceGroupCollection
        /// and Invoicing feed every availability, delivery and tax calculation here.
        /// </summary>
        private readonly OrderTransaction _orderTransaction;
        private PricingWrapper _pricingWrapper;
        /// <summary>
        /// Loaded in InitializeGroupStructureInfos; its HideDelivery, DeliveryCostMethod and
        /// DistributionLevel decide whether delivery is zeroed or per-structure containers are
        /// built.
        /// </summary>
        private DeliveryCostCalculation _transactionDeliveryCostCalculation;
        private readonly IDeliveryCostCalculator _deliveryCostCalculator;
        /// <summary>
        /// Built only when delivery is distributed by individual structure, otherwise it stays
        /// null; the structure delivery check and the container change handler both rely on it.
        /// </summary>
        private ListCollectionView _groupStructureInfoContainers;

        #endregion

        #region Constructors

        protected InvoicingViewModel(IProjectsController controller,
                                     IStructureService structureService,
                                     IProjectsDialogService projectsDialogService,
                                     ICommonDialogService commonDialogService,
                                     IEventAggregator eventAggregator,
                                     ITransactionTaxCalculator transactionTaxCalculator,
                                     NewService newService,
                                     UserDefinedValuesHelper userDefinedValuesHelper,
                                     GroupService groupService,
                                     IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory, AuditManager auditManager,
                                     DefaultTrackingPointMessenger trackingPointMessenger,
                                     Group group = null)
            : base(controller,
                   structureService,
                   eventAggregator,
                   commonDialogService,
                   projectsDialogService,
                   newService,
                    ProjectManagement.Resources.Resource.InvoiceGroups_AvailableItemsHeader,
                    ProjectManagement.Resources.Resource.InvoiceGroups_AssignedItemsHeader,
                   userDefinedValuesHelper, groupService,
                   auditManager, trackingPointMessenger,
                   group)
        {
            // Must be assigned before the factory call and before InitializeGroupStructureInfos,
            // which read this transaction's structures and invoice groups.
            _orderTransaction = controller.ClonedCurrentOrderTransaction;
            _transactionTaxCalculator = transactionTaxCalculator;
            _deliveryCostCalculator = deliveryCostCalculatorFactory.Create(_orderTransaction);

            _pricingEngine = Controller.PricingEngine;
            // Runs last because it uses the delivery calculator, the transaction and the pricing
            // engine set just above.
            InitializeGroupStructureInfos();
        }

        #endregion

        #region Public Properties

        public IPricingEngine PricingEngine
        {
            get
            {
                return _pricingEngine;
            }
        }

        /// <summary>
        /// Slightly different wrapper object that contains information
        /// from Invoicing to be used specifically for tax calculation upon
        /// Tax checkbox toggled
        /// </summary>
        public PricingWrapper PricingWrapper
        {
            get
            {
                return _pricingWrapper;
            }
            set
            {
                Set(ref _pricingWrapper, value);
            }
        }

        /// <summary>
        /// Different from the one we originally created when generating Invoice Group
        /// This order transaction has been pre-loaded with necessary items from the database.
        /// ie. the PricingEngine is used for tax availability calculation and thus it requires some IProductItem object to
        /// be able to to do some lookups on the genereal costing pricings
        /// </summary>
        public OrderTransaction OrderTransaction
        {
            get
            {
                return _orderTransaction;
            }
        }

        /// <summary>
        /// Different from the one we originally created when generating Invoice Group
        /// This contains additional lookup tables that has been preloaded from the
        /// DB. It was used when we calculate customer projects availables based on
        /// location. Unlike for material orders we would use the ship to location
        /// </summary>
        public Facility MainFacility
        {
            get { return Facility; }
        }

        /// <summary>
        /// Contains the invoice group object so that we can configure our tax exemptions
        /// in regards to a specific invoice group
        /// </summary>
        public InvoiceGroup InvoiceGroup
        {
            // A direct cast, so it throws InvalidCastException when the base Group is not an
            // InvoiceGroup.
            get { return (InvoiceGroup)Group; }
        }

        public DeliveryCostCalculation TransactionDeliveryCostCalculation
        {
            get
            {
                return _transactionDeliveryCostCalculation;
            }
            private set
            {
                Set(ref _transactionDeliveryCostCalculation, value);
            }
        }

        public ListCollectionView GroupStructureInfoContainers
        {
            get
            {

                return _groupStructureInfoContainers;
            }
            private set
            {
                // Raises the change notification only when a different instance is assigned, not
                // when the same view is set again.
                if (!ReferenceEquals(_groupStructureInfoContainers, value))
                {
                    _groupStructureInfoContainers = value;
                    OnPropertyChanged("GroupStructureInfoContainers");
                }
            }
        }

        #endregion

        #region Protected Methods
        public override void Refresh()
        {
            RefreshView();
        }

        protected override void RefreshView()
        {
        }

        protected override void AddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
        }

        protected override void MoveWithinGroup(Tuple<int, int> moveIndexes)
        {
        }

        protected override void RemoveFromAssignedGroup(object groupItem)
        {
        }

        /// <summary>
        /// Returns true when value fits within the amount still available for the field named by
        /// the rule's RulesPath, and always true when RulesPath is null or empty. For example, with
        /// a RulesPath ending in ".Deposit", an available deposit of 100 and a value of 120, this
        /// returns false.
        /// </summary>
        public bool IsWithinAvailableRange(CheckWithAvailableRule rule, decimal value)
        {
            var withinRange = true;
            if (!string.IsNullOrEmpty(rule.RulesPath))
            {
                // Takes the segment after the last dot in lower case; with no dot, LastIndexOf
                // gives -1, so the whole path is used.
                var property = rule.RulesPath.Substring(rule.RulesPath.LastIndexOf('.') + 1).ToLower();
                var group = Group as InvoiceGroup;

                Pricing pricingToCalculateAvailable;
                // Structure delivery is measured against the pricing owned by the rule's
                // structure, and every other field against the pricing of the group's container.
                if (property == "structuredelivery")
                {
                    // DatabaseId is nullable, so .Value throws InvalidOperationException when the
                    // structure has no database id.
                    pricingToCalculateAvailable = PricingEngine.GetPricingToCalculateAvailableAmount(((Structure)rule.DataItem).DatabaseId.Value, PricingOwnerType.Structure);
                }
                else
                {
                    pricingToCalculateAvailable = PricingEngine.GetPricingToCalculateAvailableAmount(group.GroupContainerDbId, PricingOwnerType.InvoiceGroup);
                }


                // Stays 0 for structure delivery when no container view or current item exists, so
                // in that case only values of 0 or less pass.
                decimal itemValue = default(decimal);
                if (property == "delivery")
                {
                    itemValue = _invoicingManagerBC.GetAvailableAmountFromOrderTransactionForInvoiceGroup(OrderTransaction.InvoiceGroupCollection,
                                                                                                          InvoiceGroupPricingFieldType.Delivery,
                                                                                                          group,
                                                                                                          pricingToCalculateAvailable,
                                                                                                          OrderTransaction.Invoicing);
                }
                else if (property == "deposit")
                {
                    itemValue = _invoicingManagerBC.GetAvailableAmountFromOrderTransactionForInvoiceGroup(OrderTransaction.InvoiceGroupCollection,
                                                                                                          InvoiceGroupPricingFieldType.Deposit,
                                                                                                          group,
                                                                                                          pricingToCalculateAvailable,
                                                                                                          OrderTransaction.Invoicing);
                }
                else if (property == "backcharge")
                {
                    itemValue = _invoicingManagerBC.GetAvailableAmountFromOrderTransactionForInvoiceGroup(OrderTransaction.InvoiceGroupCollection,
                                                                                                          InvoiceGroupPricingFieldType.Backcharge,
                                                                                                          group,
                                                                                                          pricingToCalculateAvailable,
                                                                                                          OrderTransaction.Invoicing);
                }
                else if (property == "paidamount")
                {
                    itemValue = _invoicingManagerBC.GetAvailableAmountFromOrderTransactionForInvoiceGroup(OrderTransaction.InvoiceGroupCollection,
                                                                                                          InvoiceGroupPricingFieldType.AmountPaid,
                                                                                                          group,
                                                                                                          pricingToCalculateAvailable,
                                                                                                          OrderTransaction.Invoicing);
                }
                else if (property == "structuredelivery")
                {
                    if (_groupStructureInfoContainers != null && _groupStructureInfoContainers.CurrentItem != null)
                    {
                        // Passes this group as the excluded group so its own current assignment is
                        // not subtracted from what it may use.
                        itemValue = GetAvailableDeliveryCostForStructure(OrderTransaction.InvoiceGroupCollection,
                                                                         ((Structure)rule.DataItem).DatabaseId.Value,
                                                                         pricingToCalculateAvailable,
                                                                         group);
                    }
                }
                else
                {
                    // Any other field compares equal to itself, so the check below passes.
                    itemValue = value; // will not check because it is the same value
                }

                // The second clause still accepts 0 when other groups have already over-used the
                // amount. For example, available -5 and value 0 gives true, while available -5 and
                // value 1 gives false.
                withinRange = (itemValue >= value) || (itemValue < 0 && value == 0);
            }

            return withinRange;
        }


        #endregion

        #region Internal Methods

        /// <summary>
        /// Loads the delivery settings and pricings for the invoice group, then either zeroes the
        /// group's delivery or builds the per-structure containers and applies their initial
        /// selection.
        /// </summary>
        internal void InitializeGroupStructureInfos()
        {
            var loadedEntities = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().BatchLoadEntitiesToCalculateInvoicePricing(InvoiceGroup.GroupContainerDbId);
            // The batch must hold a DeliveryCostCalculation entry with at least one entity:
            // FirstOrDefault yields null when there is no entry, and First throws when the entry
            // is empty.
            TransactionDeliveryCostCalculation = loadedEntities.FirstOrDefault(e => e.EntityType == typeof(DeliveryCostCalculation))
                .Entities.First() as DeliveryCostCalculation;

            var availablePricing = loadedEntities.FirstOrDefault(e => e.EntityType == typeof(Pricing)).Entities.Cast<Pricing>();

            // When delivery is hidden or fixed, the group's delivery cost is set to 0 and no
            // containers are built, so GroupStructureInfoContainers stays null.
            if (_transactionDeliveryCostCalculation.HideDelivery || _transactionDeliveryCostCalculation.DeliveryCostMethod == DeliveryCostMethod.Fixed)
            {
                _deliveryCostCalculator.SetDeliveryCost(InvoiceGroup.Pricing, 0);
                return;
            }

            // Any other distribution level leaves the delivery cost untouched and builds no
            // containers.
            if (_transactionDeliveryCostCalculation.DistributionLevel == DistributionLevel.ByIndividualStructure)
            {
                GroupStructureInfoContainers = new ListCollectionView(
                    (System.Collections.IList)ConstructingGroupStructureInfoContainers(InvoiceGroup, availablePricing));

                // Calls the handler once as if IsSelected had changed, so the delivery total,
                // structure infos, tax and PricingWrapper match the loaded selection. The view
                // must already be assigned because the handler reads the field.
                OnGroupStructureInfoContainerPropertyChanged(null, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        /// <summary>
        /// Creates one container per structure in the transaction. A container starts selected with
        /// the group's stored delivery cost when the group already has an info for that structure's
        /// DatabaseId, and unselected with 0 otherwise.
        /// </summary>
        private IList<GroupStructureInfoContainer> ConstructingGroupStructureInfoContainers(InvoiceGroup group, IEnumerable<Pricing> pricingCollection)
        {
            var containers = new EntityCollection<GroupStructureInfoContainer>();

            foreach (var structure in OrderTransaction.Structures)
            {
                var groupStructureInfo = group.GroupStructureInfos.FirstOrDefault(item => item.StructuresDbId == structure.DatabaseId.Value);
                var container = new GroupStructureInfoContainer
                {
                    IsSelected = groupStructureInfo != null,
                    Delivery = groupStructureInfo != null ? groupStructureInfo.DeliveryCost : 0,
                    Structure = structure
                };

                // Pricing is matched on structure.Id, not DatabaseId; when no pricing matches,
                // Available keeps its default.
                var structurePricing = pricingCollection.FirstOrDefault(p => p.OwnerId == structure.Id);

                if (structurePricing != null)
                {
                    // No excluded group is passed here, so every group in the collection counts
                    // against the structure, unlike the check in IsWithinAvailableRange.
                    container.Available = GetAvailableDeliveryCostForStructure(OrderTransaction.InvoiceGroupCollection,
                                                                               structure.DatabaseId.Value,
                                                                               structurePricing);
                }

                // Subscribed after the initializer has set the properties, so building the
                // container raises no handler calls.
                container.PropertyChanged += OnGroupStructureInfoContainerPropertyChanged;
                containers.Add(container);
            }

            return containers;
        }

        /// <summary>
        /// For example, with A selected at 50, B selected at 30 and C unselected at 20, the group's
        /// delivery becomes 80 and any stored info for C is removed. At SchedulingLevel the
        /// delivery total is left alone, but infos, tax and the wrapper are still updated.
        /// </summary>
        private void OnGroupStructureInfoContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected" || e.PropertyName == "Delivery")
            {
                if (InvoiceGroup.SystemManageLevel != GroupManageLevel.SchedulingLevel)
                {
                    // Sums over SourceCollection so that sorting or filtering on the view cannot
                    // leave containers out of the total.
                    _deliveryCostCalculator.SetDeliveryCost(InvoiceGroup.Pricing,
                                                            _groupStructureInfoContainers.SourceCollection.Cast<GroupStructureInfoContainer>()
                                                            .Where(item => item.IsSelected)
                                                            .Sum(item => item.Delivery));
                }

                foreach (GroupStructureInfoContainer container in _groupStructureInfoContainers)
                {

                    // Lookup by the structure's DatabaseId, the same key
                    // ConstructingGroupStructureInfoContainers uses to set the initial selection.
                    var groupInfo = InvoiceGroup.GroupStructureInfos.FirstOrDefault(item => item.StructuresDbId == container.Structure.DatabaseId.Value);

                    if (container.IsSelected)
                    {
                        if (groupInfo != null)
                        {
                            groupInfo.DeliveryCost = container.Delivery;
                        }
                        else
                        {
                            // A selected structure with no stored info gets a new one tied to this
                            // group and the structure's ids and delivery.
                            InvoiceGroup.GetGroupStructureInfos().Add(new GroupStructureInfo
                            {
                                GroupsId = InvoiceGroup.Id,
                                StructuresDbId = container.Structure.DatabaseId.Value,
                                StructuresId = container.Structure.Id,
                                DeliveryCost = container.Delivery
                            });
                        }

                    }
                    else if (groupInfo != null)
                        InvoiceGroup.GetGroupStructureInfos().Remove(groupInfo);

                }

                // Runs after the delivery cost and structure infos have been updated, so the tax
                // sees the new values.
                _transactionTaxCalculator.CalculateInvoiceGroupTaxAmount(new[] { InvoiceGroup }, OrderTransaction);
                // A new wrapper is created on every change, so the property always receives a
                // different instance.
                PricingWrapper = new PricingWrapper(InvoiceGroup, Facility.Id);
            }


        }

        /// <summary>
        /// Available delivery is the structure pricing's DeliveryCost minus the delivery assigned
        /// to that structure by every group except excludedGroup, matched by Id. For example, with
        /// a pricing of 100, other groups at 40 and 30 and the excluded group at 20, the result is
        /// 30. The result can be negative.
        /// </summary>
        private decimal GetAvailableDeliveryCostForStructure(IEnumerable<InvoiceGroup> invoiceGroupCollection, long structureDbId, Pricing structurePricing,
            InvoiceGroup excludedGroup = null)
        {
            decimal totalAssigned = 0;

            foreach (var iGroup in excludedGroup == null ? invoiceGroupCollection :
                invoiceGroupCollection.Where(otherGroup => otherGroup.Id != excludedGroup.Id))
            {
                var groupInfo = iGroup.GroupStructureInfos.FirstOrDefault(info => info.StructuresDbId == structureDbId);

                if (groupInfo != null)
                    totalAssigned += groupInfo.DeliveryCost;
            }

            return structurePricing.DeliveryCost - totalAssigned;
        }
        #endregion

    }
}
